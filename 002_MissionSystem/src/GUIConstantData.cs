using Purchases;

/// <summary>
/// Names of the GUI atlas sprites the screens share.
/// </summary>
public static class GUIConstantData
{
    public static string GetSpriteForCurrencyType(CurrencyType type)
    {
        return "icon_" + type.ToString().ToLowerInvariant();
    }
}
