/*
 * A collectable spawn point that, when enabled, hides all of its booster items and may show one of
 * them. It appears only if its own item type is off cooldown and a 1–100 roll passes
 * appearanceProbability. Then a second roll walks the cumulative weights to choose an item.
 * Showing an item stamps the current race time as last-used for both the chosen item's type and
 * this booster's type, restarting both cooldowns.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class GenericBooster : CollectableType {
    public float appearanceProbability;
    public TypeProbability[] boosterTypeProbabilities;

    [Serializable]
    public class TypeProbability {
        public Item item;
        public float probability;
    }
    public override void Enable() {
        DisableAllObjects();
        if (CheckTime() && CheckProbability()) {
            SelectBooster();
        }
    }
    
    private bool CheckTime() {
        float booterUsedLastTime = BoosterManager.Instance.BoosterTimeTracker[itemType].TimeSinceLastUsed;
        float cooldown = BoosterManager.Instance.BoosterTimeTracker[itemType].Cooldown;
        float timeSinceLastUse = GameController.Instance.raceTime - booterUsedLastTime;
        return timeSinceLastUse > cooldown;
    }

    private bool CheckProbability() {
        float number = UnityEngine.Random.Range(1f, 100f);
        // With appearanceProbability 30, rolls from 1 to 30 pass, about 30% of the 1–100 range.
        return number <= appearanceProbability;
    }

	void SelectBooster()
	{
		float number = UnityEngine.Random.Range (1f, 100f);
		float totalProb = 0;
		for (int i = 0; i < boosterTypeProbabilities.Length; i++) {
			totalProb += boosterTypeProbabilities [i].probability;
			// Example: weights 20, 50, 30 and a roll of 45. The running total goes 20, then 70, so
			// the second entry is picked. If the weights sum to less than the roll, no item is
			// shown.
			if (number <= totalProb) {

				if (CheckBoosterAvailability (boosterTypeProbabilities [i].item)) {
					SetBooster (boosterTypeProbabilities [i].item);
				} else if (Array.Exists (boosterTypeProbabilities, entry => entry.probability > 0 && CheckBoosterAvailability (entry.item))) {
					// An unavailable pick starts a fresh draw rather than moving to the next
					// entry, while some weighted entry is still available.
					SelectBooster ();
				}
				return;
			}
		}
	}

	bool CheckBoosterAvailability(Item type)
	{
        // A sprint booster is never offered while the player's head start is active.
        if (type.itemType == Item.TypeItem.ItemSprint)
        {
            Controller player = GameController.Instance.GetPlayerController();
            if (player.IsHeadStartActive())
            {
                return false;
            }
        }
        BoosterManager.BoosterTimes times;
		if(BoosterManager.Instance.BoosterTimeTracker.TryGetValue(type.itemType, out times))
		{
            // Available only once more than Cooldown seconds of race time have passed since last
            // use. Types missing from the tracker count as unavailable.
            if (GameController.Instance.raceTime - times.TimeSinceLastUsed > times.Cooldown)
            {
				return true;
			}
        }
		return false;
	}

	protected void SetBooster(Item item)
	{
		SetNewTimes(item);
        itemActive = true;
        gameObject.SetActive(true);
		item.Enable();
	}

	void SetNewTimes(Item item)
	{
        BoosterManager.Instance.BoosterTimeTracker[item.itemType].TimeSinceLastUsed = GameController.Instance.raceTime;
        BoosterManager.Instance.BoosterTimeTracker[itemType].TimeSinceLastUsed = GameController.Instance.raceTime;
	}

	void DisableAllObjects()
	{
		for (int i = 0; i < boosterTypeProbabilities.Length; i++) {
			boosterTypeProbabilities [i].item.SetItemActive (false);
		}
	}

    public override void ItemGet(Controller controller)
    {
        
    }

}
