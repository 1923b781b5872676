/*
 * Typing a digit key spawns the booster prefab ahead of the player, along world forward by
 * distanceFromPlayerToBooster. The digit picks the one child object that stays active. That
 * child's Item, if it has one, is enabled, and all other children are switched off.
 */
using UnityEngine;

public class BoosterDebug : MonoBehaviour
{
    public GameObject genericBoosterPrefab;

    public float distanceFromPlayerToBooster = 50;

	void Update ()
    {
        string input = Input.inputString;

        if(input.Length > 0)
        {
            // Only the first character typed this frame counts, and '7' becomes index 7 by
            // subtracting '0'.
            if(input[0] >= '0' && input[0] <= '9')
            {
                ForceBooster(input[0] - '0');
            }
        }

	}

    public void ForceBooster(int boosterIndex)
    {
        // With no player there is no spawn position, so nothing is created.
        if(GameController.Instance.player == null)
        {
            return;
        }

        GameObject generic = Instantiate(genericBoosterPrefab, GameController.Instance.player.transform.position, Quaternion.identity) as GameObject;

        generic.transform.position += Vector3.forward * distanceFromPlayerToBooster;

        int childCount = generic.transform.childCount;

        for(int i = 0; i < childCount; ++i)
        {
            GameObject child = generic.transform.GetChild(i).gameObject;

            // If the index is past the last child, for example 9 with four children, every child
            // ends up inactive.
            if(i == boosterIndex)
            {
                child.SetActive(true);

                activateBooster(child);
            }
            else
            {
                child.SetActive(false);
            }
        }

        Debug.Log("INCOMING BOOSTEEER", generic);
    }

    private void activateBooster(GameObject go)
    {
        Item item = go.GetComponent<Item>();

        if(item != null)
        {
            item.Enable();
        }
    }
}
