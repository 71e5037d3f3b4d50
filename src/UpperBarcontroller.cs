/*
 * Shows the silver and gold balances from Unibiller. Awake stores this object in the static
 * instance, replacing any earlier one, and Start fills both texts once. Each call to UpdateStats
 * rereads both balances.
 */
using UnityEngine;

/// <summary>The menu's upper bar with the silver and gold balances.</summary>
public class UpperBarcontroller : MonoBehaviour
{
    public static UpperBarcontroller instance;

    public TextMesh NormalCoins;
    public TextMesh GoldCoins;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateStats();
    }

    public void UpdateStats()
    {
        NormalCoins.text = Unibiller.GetCurrencyBalance(CurrencyEnum.NormalCoins.ToString()).ToString();
        GoldCoins.text = Unibiller.GetCurrencyBalance(CurrencyEnum.GoldCoins.ToString()).ToString();
    }
}
