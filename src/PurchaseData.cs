/// <summary>
/// One coin pack: coins, bonus coins and the shown price per region.
/// </summary>
[System.Serializable]
public class PurchaseData
{
    /// <summary>
    /// Index into the product ids.
    /// </summary>
    public int Idx;

    public int Coin;

    public int Bounes;

    public string Price_CN;

    public string Price_JP;

    public string Price_US;
}
