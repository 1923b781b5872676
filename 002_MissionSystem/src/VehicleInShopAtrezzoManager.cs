using UnityEngine;

/// <summary>
/// The parts of a vehicle model that only the race shows, hidden in the shop.
/// </summary>
public class VehicleInShopAtrezzoManager : MonoBehaviour
{
    [SerializeField] private GameObject[] raceOnlyElements = new GameObject[0];

    public void DisableElementsInShop()
    {
        foreach (GameObject element in raceOnlyElements)
        {
            element.SetActive(false);
        }
    }
}
