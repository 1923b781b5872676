/// <summary>
/// A column of coins on the road, worth Value coins.
/// </summary>
public class VerticalCoins : Item
{
    public int Value = 1;
}
