// Stand-in for Unibill, a billing and virtual-currency library (not the library): nothing can be
// bought; balances are kept in PlayerPrefs and start at 0, so only the game's own credits raise them.
using System.Globalization;
using UnityEngine;

public static class Unibiller
{
    /// <summary>Whether Initialise has run since the last reset.</summary>
    public static bool Initialised { get; private set; }

    static Unibiller() { EngineHost.Resetting += () => Initialised = false; }

    public static void Initialise(object listener) { Initialised = true; }

    public static decimal GetCurrencyBalance(string currencyId)
    {
        return decimal.Parse(PlayerPrefs.GetString("Unibiller." + currencyId, "0"), CultureInfo.InvariantCulture);
    }

    public static void CreditBalance(string currencyId, decimal amount) { SetBalance(currencyId, GetCurrencyBalance(currencyId) + amount); }

    // Refuses a debit that the balance does not cover.
    public static bool DebitBalance(string currencyId, decimal amount)
    {
        if (GetCurrencyBalance(currencyId) < amount) return false;
        SetBalance(currencyId, GetCurrencyBalance(currencyId) - amount);
        return true;
    }

    static void SetBalance(string currencyId, decimal balance)
    {
        PlayerPrefs.SetString("Unibiller." + currencyId, balance.ToString(CultureInfo.InvariantCulture));
    }
}
