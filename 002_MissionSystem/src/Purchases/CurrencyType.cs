namespace Purchases
{
    /// <summary>
    /// The game's currencies; their names are part of saved keys.
    /// </summary>
    public enum CurrencyType
    {
        Coin,
        Buck,
        CommonPiece,
        RarePiece,
        EpicPiece,
        Token,
        RealMoney
    }
}
