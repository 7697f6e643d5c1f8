using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress: the money and the prefab names of the bought weapons and skins, kept in
/// PlayerPrefs. Load and Save always handle all three; SaveMoney only the money.
/// </summary>
public static class PlayerParams
{
    public static ProtectedParameter Money = new ProtectedParameter();
    public static List<string> Items = new List<string>();
    public static List<string> Avatars = new List<string>();

    public static void Load()
    {
        Money.Value = PlayerPrefs.GetInt("Money", 0);
        Items = new List<string>(PlayerPrefs.GetString("Items", "").Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries));
        Avatars = new List<string>(PlayerPrefs.GetString("Avatars", "").Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries));
    }

    public static void Save()
    {
        PlayerPrefs.SetString("Items", string.Join(",", Items.ToArray()));
        PlayerPrefs.SetString("Avatars", string.Join(",", Avatars.ToArray()));
        SaveMoney();
    }

    public static void SaveMoney()
    {
        PlayerPrefs.SetInt("Money", Money.Value);
        PlayerPrefs.Save();
    }
}
