/// <summary>
/// A column of coins on the road, worth Value coins.
/// </summary>
public class VerticalCoins : Item
{
    public int Value = 1;

    /// <summary>
    /// The player picking the column up earns its coins, times the race's coin multiplier.
    /// </summary>
    public override void ItemGet(Controller controller)
    {
        if (controller.GetType() == typeof(Controller) && itemActive)
        {
            GameAttribute.Instance.coin += GameController.Instance.CurrenCoinMultiplier * Value;
        }
        base.ItemGet(controller);
    }
}
