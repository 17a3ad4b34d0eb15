/*
 * A callback that is handed the selected CashStoreData entry.
 */
using UnityEngine;

public delegate void PaymentClickDel(CashStoreData _pData);
