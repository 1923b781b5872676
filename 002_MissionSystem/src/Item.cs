using UnityEngine;

/// <summary>
/// Something on the road that the player can pick up; the player's Controller touching it picks it up.
/// </summary>
public class Item : MonoBehaviour
{
    public enum TypeItem
    {
        Null,
        ItemMagnet,
        ItemMultiplyX2,
        ItemMultiplyX5,
        ItemMultiplyX10,
        ItemShield,
        ItemCoinMultiplyX2,
        ItemCoinMultiplyX5,
        ItemCoinMultiplyX10,
        ItemBillMultiplyX2,
        ItemSprint,
        Vertical
    }

    public TypeItem itemType;
    public bool itemActive;
    public ParticleSystem[] particles;

    public virtual void Enable()
    {
        SetItemActive(true);
    }

    /// <summary>
    /// The controller picks the item up: an active item hides.
    /// </summary>
    public virtual void ItemGet(Controller controller)
    {
        if (itemActive)
        {
            HideObj();
        }
    }

    public void HideObj()
    {
        SetItemActive(false);
    }

    public void SetItemActive(bool active)
    {
        itemActive = active;
        gameObject.SetActive(active);
    }

    private void OnTriggerEnter(Collider other)
    {
        Controller controller = other.GetComponentInParent<Controller>();
        if (controller != null)
        {
            ItemGet(controller);
        }
    }
}
