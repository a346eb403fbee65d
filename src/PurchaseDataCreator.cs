using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset listing the coin packs on sale.
/// </summary>
public class PurchaseDataCreator : ScriptableObject
{
    public List<PurchaseData> purchaseDataList;
}
