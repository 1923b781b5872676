/*
 * Holds the catalogue of vehicles, characters and packs as one asset, loaded from Resources on
 * first use of Instance. The id lookups return positions in the arrays, and UnlockVehicle and
 * UnlockCharacter take those same positions, save the unlock through PurchaseInfo.Unlock and then
 * raise the matching event with the index. Both events start with an empty handler, so raising
 * them needs no null check.
 */
using System;
using UnityEngine;

namespace Purchases
{
    /// <summary>
    /// The catalogue of vehicles, characters and packs, read from the "Purchases Manager" asset in a
    /// Resources folder.
    /// </summary>
    public class PurchasesManager : ScriptableObject
    {
        public VehicleData[] Vehicles;
        public CharacterData[] Characters;
        public Pack[] CoinPacks;
        public Pack[] BuckPacks;
        public Pack[] Packs;
        public bool HideGameCurrencyPurchasesModel;

        /// <summary>
        /// Whether the game has characters to choose, and whether they all share one model.
        /// </summary>
        public bool CharactersAvailable;
        public bool CharactersUseCommonModel;
        public GameObject CharacterCommonModel;

        public event Action<int> OnVehicleUnlocked = index => { };
        public event Action<int> OnCharacterUnlocked = index => { };

        private static PurchasesManager instance;

        /// <summary>
        /// If no asset of that name loads, instance stays null, so the next call tries to load it
        /// again.
        /// </summary>
        public static PurchasesManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<PurchasesManager>("Purchases Manager");
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns -1 when no vehicle has the id, and UnlockVehicle does not accept that as an
        /// index.
        /// </summary>
        public int GetVehicleIndex(string id)
        {
            return Array.FindIndex(Vehicles, vehicle => vehicle.Id == id);
        }

        public int GetCharacterIndex(string id)
        {
            return Array.FindIndex(Characters, character => character.Id == id);
        }

        public Pack GetPackWithId(string id)
        {
            Predicate<Pack> withId = pack => pack.Id == id;
            // Packs is searched first, then CoinPacks, then BuckPacks. An id that appears in
            // several arrays resolves to the first match, and an unknown id gives null.
            return Array.Find(Packs, withId) ?? Array.Find(CoinPacks, withId) ?? Array.Find(BuckPacks, withId);
        }

        public void UnlockVehicle(int index)
        {
            // The unlock is saved before the event is raised, so listeners already see IsUnlocked
            // as true.
            Vehicles[index].Unlock();
            OnVehicleUnlocked(index);
        }

        public void UnlockCharacter(int index)
        {
            Characters[index].Unlock();
            OnCharacterUnlocked(index);
        }
    }
}
