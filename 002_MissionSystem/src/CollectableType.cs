/// <summary>
/// An item the player collects.
/// </summary>
public class CollectableType : Item
{
}
