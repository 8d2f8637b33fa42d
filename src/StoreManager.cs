using UnityEngine;

/// <summary>
/// The coin total, kept in PlayerPrefs "totalCoins".
/// </summary>
public static class StoreManager
{
    public static int RewardAmount = 500;

    public static void ADDCOINS(int amount)
    {
        PlayerPrefs.SetInt("totalCoins", GET_COINS() + amount);
    }

    public static int GET_COINS()
    {
        return PlayerPrefs.GetInt("totalCoins", 0);
    }
}
