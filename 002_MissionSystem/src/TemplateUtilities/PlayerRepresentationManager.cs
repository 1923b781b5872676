using CustomExtensions;
using Purchases;
using UnityEngine;

namespace TemplateUtilities {

	public static class PlayerRepresentationManager {

		/// <summary>
		/// Verifies if a pack of the given id is available.
		/// This method returns true if characters aren't available.
		/// </summary>
		/// <param name="packId"> The id of the pack you want to check. </param>
		/// <returns>True if the pack with the given id is available or characters are not available. </returns>
		public static bool IsPackAvailable(string packId) {
			return PurchasesManager.Instance.CharactersAvailable || !PurchasesManager.Instance.GetPackWithId(packId).UnlocksCharacters;
		}

		/// <summary>
		/// Sets the character of the player as child of the given parent if characters are enabled.
		/// </summary>
		/// <param name="parent">The gameObject that will be used as parent to the player representation.</param>
		/// <param name="animationName"> Name of the animation that should be played in the model character in case it has an animation, default is empty.</param>
		public static void SetCharacterModelAsChildIfNecessary(GameObject parent, string animationName = "") {
			// Shows nothing when characters are disabled; callers wanting a vehicle then should
			// use SetPlayerRepresentationAsChildOf.
			if (!PurchasesManager.Instance.CharactersAvailable)
			{
				return;
			}

			SetModelAsChildWithAnimation(parent, PurchasesManager.Instance.CharactersUseCommonModel ? PurchasesManager.Instance.CharacterCommonModel : ShopCharacter.Instance.SelectedCharacterModel, animationName);
		}

		public static void SetCharacterAtVehicleIfNecessary(GameObject parent, string animationName = "") {
			// Vehicles carry a rider only when each character has its own model.
			if (!PurchasesManager.Instance.CharactersAvailable || PurchasesManager.Instance.CharactersUseCommonModel)
			{
				return;
			}

			SetModelAsChildWithAnimation(parent, ShopCharacter.Instance.SelectedCharacterModel, animationName);
		}

		public static void SetCharacterPilotAtVehicleIfNecessary() {
			if (PurchasesManager.Instance.CharactersAvailable && !PurchasesManager.Instance.CharactersUseCommonModel)
			{
				GameObject pilot = ShopCharacter.Instance.GetPlayer().GetComponent<Controller>().pilot;
				pilot.transform.SetModelAsChild(ShopCharacter.Instance.SelectedCharacterModel, true);
			}
		}

		public static void SetPlayerRepresentationAsChildOf(GameObject parent, string animationName = "") {
			if (PurchasesManager.Instance.CharactersAvailable)
			{
				SetCharacterModelAsChildIfNecessary(parent, animationName);
			}
			else
			{
				SetVehicleModelAsChildWithAnimation(parent, ShopCharacter.Instance.SelectedVehicleModel, animationName);
			}
		}

		public static void SetVehicleModelAsChildWithAnimation(GameObject parent, GameObject model, string animationName = "") {
			// The model must contain a VehicleInShopAtrezzoManager in its children, or this line
			// throws.
			model.GetComponentInChildren<VehicleInShopAtrezzoManager>().DisableElementsInShop();
			SetModelAsChildWithAnimation(parent, model, animationName);
		}

		public static void SetModelAsChildWithAnimation(GameObject parent, GameObject model, string animationName = "") {
			parent.transform.SetModelAsChild(model, true);
			// Animators are searched under the parent, so any other animated child of the parent
			// also gets the animation.
			playAnimationOnModelIfPossible(parent, animationName);
		}

		private static void playAnimationOnModelIfPossible(GameObject model, string animationName) {
			if (!string.IsNullOrEmpty(animationName))
			{
				Animator[] animators = model.GetComponentsInChildren<Animator>();
				for (int i = 0; i < animators.Length; i++)
				{
					animators[i].Play(animationName);
				}
			}
		}
	}

}
