/*
 * On contact with the player, reports which tutorial step this item belongs to.
 */
using UnityEngine;

public class TutorialStepCollider : Item
{
	void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			for (int j = 0; j < PatternSystem.Instance.tutorialPattern.Length; ++j)
			{
				// The first entry matching this item's pattern index wins; if nothing matches, no
				// step is reported.
				if (PatternSystem.Instance.tutorialPattern[j].itemPattern == currentPatternIndex)
				{
					GameController.Instance.PassColliderStep(j);
					break;
				}
			}
		}
	}
}
