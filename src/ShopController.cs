/*
 * Builds and runs the shop. Start fills the weapon pages from a fixed list and the avatar pages
 * from a JSON file of skins, then selects the default weapon and the first skin. Clicking an item
 * runs OnSelectWeapon or OnSelectAvatar, which charge PlayerParams.Money for an unowned item,
 * record ownership, save, apply the choice and close the shop. The money label follows the balance
 * each frame, and OnLeft and OnRight page through whichever list is visible.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class ShopController : MonoBehaviour
{

    /// <summary>
    /// Holds the decoded contents of Skins/info, shared statically; each entry is a table with
    /// prefab, name and price keys.
    /// </summary>
    public static ArrayList Skins;

    public UILabel Money;

    private int _money;

    public GameObject GamePanel;

    public PageContaner Weapons;

    public PageContaner Avatars;

    public GameObject AvatarsPage;

    public GameObject WeaponsPage;

    public WeaponItem DefaultWeapon;

    private WeaponItem _selectedWeapon;

    private ShopItem _selectedAvatar;

    public void Start()
    {
        // Each call gives the prefab name, the shown name, the price, the coins value later passed
        // to WeaponController, the weapon type and an optional icon scale. Shuriken1 costs nothing
        // and is the default.
        DefaultWeapon = AddWeapon("Shuriken1", "SHURIKEN1", 0, 4, WeaponType.Throw); 
        AddWeapon("Shuriken2", "SHURIKEN2", 500, 4, WeaponType.Throw);
        AddWeapon("Shuriken3", "SHURIKEN3", 500, 4, WeaponType.Throw); 
        AddWeapon("Mace", "MACE", 500, 4, WeaponType.Mace);
        AddWeapon("Spear1", "SPEAR 1", 500, 4, WeaponType.Peak);
        AddWeapon("Knife_1", "KNIFE 1", 500, 4, WeaponType.Throw);
        AddWeapon("Knife_2", "KNIFE 2", 500, 4, WeaponType.Throw);
        AddWeapon("Knife_3", "KNIFE 3", 500, 4, WeaponType.Throw);
        AddWeapon("Knife_4", "KNIFE 4", 500, 4, WeaponType.Throw);
        AddWeapon("Asteroid", "ASTEROID", 500, 4, WeaponType.Throw, 0.7f);
        AddWeapon("Crystal", "CRYSTAL", 500, 4, WeaponType.Throw);
        AddWeapon("GoldTub", "GOLDTUB", 500, 4, WeaponType.Throw);
        AddWeapon("Skull", "SKULL", 500, 4, WeaponType.Throw, 0.7f);
        AddWeapon("Bomb_1", "BOMB", 500, 4, WeaponType.Throw);
        AddWeapon("Bomb_2", "BOMB", 500, 4, WeaponType.Throw);
        AddWeapon("Knife_5", "KNIFE_5", 1000, 7, WeaponType.Throw);
        AddWeapon("Shuriken4", "SHURIKEN4", 1000, 7, WeaponType.Throw);
        AddWeapon("DungFork", "DUNGFORK", 1000, 7, WeaponType.Peak);
        AddWeapon("WarAxe", "WARAXE", 1000, 7, WeaponType.Mace);
        AddWeapon("Bat", "BAT", 1000, 7, WeaponType.Mace);
        AddWeapon("PinkMountain", "PINK MOUNTAIN", 1000, 7, WeaponType.Throw);
        AddWeapon("Spikes", "SPIKES", 1000, 7, WeaponType.Throw);
        AddWeapon("Stone", "STONE", 1000, 7, WeaponType.Throw);
        AddWeapon("Crowbar", "CROWBAR", 1000, 7, WeaponType.Mace);
        AddWeapon("WarHammer", "WAR HAMMER", 1000, 7, WeaponType.Mace);
        AddWeapon("Scimitar", "SCIMITAR", 1000, 7, WeaponType.Mace);
        AddWeapon("BarrelTnt", "BARREL TNT", 1000, 7, WeaponType.Throw);
        AddWeapon("OldDynamite", "OLD DYNAMITE", 1000, 7, WeaponType.Throw);
        AddWeapon("NailBat", "NAIL BAT", 2000, 10, WeaponType.Mace);
        AddWeapon("SledgeHammer", "SLEDGE HAMMER", 2000, 10, WeaponType.Mace);
        AddWeapon("Kunai", "KUNAI", 2000, 13, WeaponType.Throw);
        AddWeapon("FireAxe", "FIREAXE", 2000, 13, WeaponType.Mace);
        AddWeapon("Dynamite", "DYNAMITE", 2000, 10, WeaponType.Throw);
        AddWeapon("Grenade_1", "RGD-5", 2000, 10, WeaponType.Throw);
        AddWeapon("TntBarrel", "TNT BARREL", 2000, 10, WeaponType.Throw);
        AddWeapon("Carbine", "CARBINE", 2000, 10, WeaponType.Shoot);
        AddWeapon("DesertEagle", "DESERTEAGLE", 2000, 10, WeaponType.Shoot,0.85f);
        AddWeapon("DualDesertEagle", "DUAL DESERTEAGLE", 2000, 10, WeaponType.Shoot,0.85f);
        AddWeapon("MG4", "MG4", 2000, 10, WeaponType.Shoot);

        SelectWeapon(DefaultWeapon);

        LoadSkins();
        // The first skin is selected on every start, whatever its price; the later skins are only
        // listed.
        for (int i = 0; i < Skins.Count; i++)
        {
            Hashtable item = (Hashtable)Skins[i];
            if (i == 0)
            {
                SelectAvatar(AddAvatar(item["prefab"].ToString(), item["name"].ToString(), MyExtension.ToInt(item["price"])));
            }
            else
            {
                AddAvatar(item["prefab"].ToString(), item["name"].ToString(), MyExtension.ToInt(item["price"]));
            }
        }
    }

    public static void LoadSkins()
    {
        var data = Resources.Load("Skins/info", typeof(TextAsset)) as TextAsset;

        // The file must decode to a JSON array, since the result is cast to ArrayList.
        Skins = (ArrayList)MiniJSON.jsonDecode(data.text);
    }

    public void Update()
    {
        // The cached value lets the label be rewritten only when the balance changes.
        if (_money != PlayerParams.Money)
        {
            _money = PlayerParams.Money.Value;
            if (Money != null)
                Money.text = "[$]" + PlayerParams.Money;
        }
    }

    public void OnEnable()
    {
        if (Money != null)
            Money.text = "[$]" + PlayerParams.Money;
        GamePanel.SetActive(false);
    }

    public WeaponItem AddWeapon(string prefab, string itemName, int price, int coins, WeaponType type, float scale = 1)
    {
        // The Weapons container's item prefab must carry a WeaponItem, since the cast otherwise
        // yields null.
        var item = Weapons.Add() as WeaponItem;
        item.Type = type;
        item.Name = itemName;
        item.Prefab = prefab;
        // Prefabs already listed in PlayerParams.Items count as owned and get price 0.
        item.Price = PlayerParams.Items.Contains(prefab) ? 0 : price;
        item.Coins = coins;
        item.OnSelect = OnSelectWeapon;
        item.Selected = false;
        // A scale such as 0.7 shrinks only the icon, to 70 percent of its size.
        if (scale != 1)
            item.Scale(scale);
        return item;
    }

    public void OnSelectWeapon(ShopItem item)
    {
        if (item.Price > 0)
        {
            // When the balance is short, the method returns before selecting or closing, so the
            // shop stays open unchanged. For example, a price of 500 with a balance of 300 does
            // nothing.
            if (item.Price > PlayerParams.Money) return;
            PlayerParams.Money.Value -= item.Price;
            item.Price = 0;

            // PlayerParams.Items is the list AddWeapon checks when it prices an item at 0.
            PlayerParams.Items.Add(item.Prefab);
            PlayerParams.Save();
        }

        SelectWeapon(item as WeaponItem);

        OnClose();
    }

    private void SelectWeapon(WeaponItem item)
    {
        // Only one weapon carries the selection mark, because the previous one is cleared first.
        if (_selectedWeapon != null)
            _selectedWeapon.Selected = false;

        item.Selected = true;
      
        _selectedWeapon = item;

        // Coins comes from the AddWeapon call, for example 4 for the weapons priced 500.
        WeaponController.Instance.Set(item.Prefab, item.Type, item.Coins);
    }

    public ShopItem AddAvatar(string prefab, string itemName, int price)
    {
        var item = Avatars.Add();
      
        item.Name = itemName;
        item.Prefab = prefab;
        // Skin ownership is checked in PlayerParams.Avatars, separately from weapons.
        item.Price = PlayerParams.Avatars.Contains(prefab) ? 0 : price;
        item.OnSelect = OnSelectAvatar;
        item.Selected = false;
        return item;
    }

    public void OnSelectAvatar(ShopItem item)
    {
        if (item.Price > 0)
        {
            // Purchases follow the same rule as weapons, but ownership is recorded in
            // PlayerParams.Avatars.
            if (item.Price > PlayerParams.Money) return;
            PlayerParams.Money.Value -= item.Price;
            item.Price = 0;

            PlayerParams.Avatars.Add(item.Prefab);
            PlayerParams.Save();
        }

        SelectAvatar(item);

        OnClose();
    }

    private void SelectAvatar(ShopItem item)
    {
        if (_selectedAvatar != null)
            _selectedAvatar.Selected = false;

        item.Selected = true;

        _selectedAvatar = item;

        // The skin prefab is loaded from Resources under Skins/ by its prefab name, and every
        // SkinBase component on it is applied in order.
        GameObject prefab = Resources.Load("Skins/" + item.Prefab, typeof(GameObject)) as GameObject;

        SkinBase[] bases = prefab.GetComponents<SkinBase>();

        foreach (var skin in bases) skin.Apply();
    }

    public void OnLeft()
    {
        // Whether the avatars page is active decides which list pages; otherwise the weapons list
        // moves.
        if (AvatarsPage.activeSelf)
        {
            Avatars.Prev();
        }
        else
        {
            Weapons.Prev();
        }

    }

    public void OnRight()
    {
        if (AvatarsPage.activeSelf)
        {
            Avatars.Next();
        }
        else
        {
            Weapons.Next();
        }
    }

    public void OnClose()
    {
        // Closing hides the shop and both pages and shows the game panel, reversing ShopActivator
        // and OnEnable.
        gameObject.SetActive(false);
        GamePanel.SetActive(true);
        WeaponsPage.SetActive(false);
        AvatarsPage.SetActive(false);
        
    }
}
