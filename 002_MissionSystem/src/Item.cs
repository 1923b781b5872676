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
        Vertical_Coins
    }

    public TypeItem itemType;
    public bool itemActive;
    public ParticleSystem[] particles;

    /// <summary>
    /// The seconds that a sprint, magnet or score multiplier picked up lasts.
    /// </summary>
    [SerializeField] private float seconds;

    /// <summary>
    /// The road pattern the item was laid with.
    /// </summary>
    public int currentPatternIndex;

    public bool IsItemActive()
    {
        return itemActive;
    }

    /// <summary>
    /// The corners of the item's collider box.
    /// </summary>
    public Vector3 GetBoxMin()
    {
        return GetComponentInChildren<Collider>().bounds.min;
    }

    public Vector3 GetBoxMax()
    {
        return GetComponentInChildren<Collider>().bounds.max;
    }

    public virtual void Enable()
    {
        SetItemActive(true);
    }

    /// <summary>
    /// The player's own controller picks the item up: a power-up starts its timer, and an active
    /// item is reported and hides. Enemies' controllers are subclasses and pick nothing up.
    /// </summary>
    public virtual void ItemGet(Controller controller)
    {
        if (controller.GetType() == typeof(Controller) && itemActive)
        {
            switch (itemType)
            {
                case TypeItem.ItemSprint:
                    controller.timeSprint = seconds;
                    break;
                case TypeItem.ItemMagnet:
                    controller.timeMagnet = seconds;
                    break;
                case TypeItem.ItemMultiplyX2:
                case TypeItem.ItemMultiplyX5:
                case TypeItem.ItemMultiplyX10:
                    controller.timeMultiply = seconds;
                    break;
            }
            Controller.OnPlayerGotItem(this);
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
