/*
 * Plays the game through text commands such as "tap x y", "click Name", "wait seconds", "drag",
 * "key", "net" and "quit" passed to Program.Run, then checks the scene, the PlayerPrefs file,
 * Engine.Log and static game state. Every test calls Start first, which points PlayerPrefs at a
 * temp file holding only a Money line and reloads the scene. Run sends commands one at a time, and
 * Count and Active read the shared log and scene. Parallel runs are disabled because all tests
 * share this global state and one prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew on the example's scene, with its own PlayerPrefs file, and plays
/// it through the example's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// One file shared by every test; Start overwrites it each time, so saved keys such as Items do
    /// not carry over from an earlier test.
    /// </summary>
    private static readonly string Prefs = Path.Combine(Path.GetTempPath(), "dummy-tests-prefs.txt");
    /// <summary>
    /// The tests treat Hips as a hit on the dummy (it pays and sticks under a bone) and Wall as a
    /// miss that lands on the background.
    /// </summary>
    private const string Hips = "tap 400 216";
    private const string Wall = "tap 100 400";

    /// <summary>
    /// The variable and file are written before Scene.Load, so they are in place when the scene
    /// starts.
    /// </summary>
    private static void Start(int money = 0)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        File.WriteAllText(Prefs, "Money=" + money + "\n");
        Scene.Load();
    }

    /// <summary>
    /// The log is checked after each command rather than once at the end, so a failure points at
    /// the command that logged the exception.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
        }
    }

    /// <summary>
    /// Matches by substring, so a command that logs the same text twice counts twice.
    /// </summary>
    private static int Count(string logged)
    {
        return Engine.Log.Count(l => l.Contains(logged));
    }

    /// <summary>
    /// Used both for destroyed objects and for ones the game hides.
    /// </summary>
    private static bool Active(string name)
    {
        return Scene.Find(name) != null;
    }

    [Fact]
    public void StartLoadsProgressSetsUpTheStoreAndSpawnsTheDummy()
    {
        // Seeded money shows on the label at once, and the product list is received exactly once
        // per start.
        Start(120);
        Assert.Equal("120", Scene.Find("Money").GetComponent<UILabel>().text);
        Assert.Equal("com.example.dummy.pack1", Billing.Products[0]);
        Assert.Equal(1, Count("Product list received"));
        Assert.True(Active("Dummy(Clone)"));
        Assert.Equal(5, GameController.Character.Bones.Length);
    }

    [Fact]
    public void ThrowOnTheDummyScreamsBleedsPaysAndSticks()
    {
        Start();
        // The short wait lets the throw land: one hit on the hips pays 4 and leaves the weapon
        // under the Spine bone.
        Run(Hips, "wait 0.1");
        Assert.Equal(4, PlayerParams.Money.Value);
        Assert.Equal("4", Scene.Find("Money").GetComponent<UILabel>().text);
        Assert.Equal("Spine", GameController.Character.Weapons.Single().transform.parent.name);
        Assert.Equal(1, Count("Sound: throw"));
        Assert.Equal(1, Count("Sound: scream"));
        Assert.True(Active("Blood(Clone)"));

        // Without the "Weapon" object a tap neither throws nor pays, so the throw sound count and
        // money stay as they were.
        UnityEngine.Object.Destroy(Scene.Find("Weapon"));
        Run(Hips, "wait 0.1");
        Assert.Equal(1, Count("Sound: throw"));
        Assert.Equal(4, PlayerParams.Money.Value);
    }

    [Fact]
    public void PastThirtyStuckWeaponsTheOldestGoes()
    {
        Start();
        Run(Hips);
        GameObject first = GameController.Character.Weapons[0];
        // 31 throws in all; the list stays at 30 and the first is destroyed, which the Unity
        // equality check below reports as null.
        for (int i = 0; i < 30; i++)
            Run(Hips);
        Assert.Equal(30, GameController.Character.Weapons.Count);
        Assert.True(first == null);
    }

    [Fact]
    public void WeaponsThatDoNotStickAreRemovedAfterTheirDelay()
    {
        Start();
        // A miss stays until somewhere between 1.9 and 2.2 seconds after the tap.
        Run(Wall, "wait 1.9");
        Assert.True(Active("Shuriken1(Clone)"));
        Run("wait 0.3");
        Assert.False(Active("Shuriken1(Clone)"));

        ThrowingWeapon prefab = WeaponController.Instance.ThrowPrefab.GetComponent<ThrowingWeapon>();
        // This changes the prefab, so every later throw in this test uses the flag.
        prefab.DontStuck = true;
        Run(Hips, "wait 1.9");
        Assert.True(Active("Shuriken1(Clone)"));
        Run("wait 0.3");
        Assert.False(Active("Shuriken1(Clone)"));

        // The explosive throw is gone within 0.14 s and sticks nothing; money is 8 because the
        // DontStuck hit and this hit each paid 4.
        prefab.IsExplosive = true;
        Run(Hips, "wait 0.14");
        Assert.False(Active("Shuriken1(Clone)"));
        Assert.Equal(1, Count("Sound: explosion"));
        Assert.Empty(GameController.Character.Weapons);
        Assert.Equal(8, PlayerParams.Money.Value);
    }

    [Fact]
    public void MaceAndSpearPlayAtTheTapPayOnTheDummyAndHideWhenDone()
    {
        Start(1000);
        // The 0.5 s wait lets the shop close first (taps 0.4 s after closing are ignored, as the
        // UI test shows). 1000 minus the mace's 500 plus a 4 hit gives 504.
        Run("click ShopButton", "click MACE", "wait 0.5", Hips);
        Assert.True(Active("MaceRoot"));
        Assert.Equal(504, PlayerParams.Money.Value);
        Run("wait 0.6");
        Assert.False(Active("MaceRoot"));

        // The spear also costs 500: 504 − 500 = 4, and the Wall tap pays nothing until the Hips
        // tap adds 4.
        Run("click ShopButton", "click SPEAR 1", "wait 0.5", Wall);
        Assert.True(Active("PeakRoot"));
        Assert.Equal(4, PlayerParams.Money.Value);
        Run(Hips, "wait 0.6");
        Assert.Equal(8, PlayerParams.Money.Value);
        Assert.False(Active("PeakRoot"));
    }

    [Fact]
    public void GunShotsNeedAmmoAndReloadPayOnTheDummyAndMarkTheWall()
    {
        Start(2000);
        // Caps the wall marks at three for the count below.
        WeaponController.Instance.WallDecals.MaxDecals = 3;
        Run("click ShopButton", "click CARBINE", "wait 0.5", Hips);
        // 2000 minus the carbine's price plus the hit's pay leaves 10.
        Assert.Equal(10, PlayerParams.Money.Value);
        Assert.True(Active("ShotFlash(Clone)"));
        // Six taps so far give five shot sounds, so one tap fired nothing; four wall shots leave
        // three marks because of the cap.
        Run(Wall, Wall, Wall, Wall, Wall);
        Assert.Equal(5, Count("Sound: shot"));
        Assert.Equal(3, Scene.Find("Background").transform.childCount);
        // After a second of waiting, a shot fires again.
        Run("wait 1", Wall);
        Assert.Equal(6, Count("Sound: shot"));
    }

    [Fact]
    public void TenPaidHitsShowWoundsThenStartASavedCooldown()
    {
        Start();
        GameObject[] wounds = GameController.Character.Decals;
        Run("wait 1", Hips, Hips, Hips);
        // Three paid hits show only the first wound.
        Assert.Equal(new[] { true, false, false, false }, wounds.Select(w => w.activeSelf));
        // Ten paid hits at 4 each give 40, which is saved, and start a cooldown whose timer reads
        // 0:49 shortly after.
        Run(Hips, Hips, Hips, Hips, Hips, Hips, Hips, "wait 0.04");
        Assert.Equal("0:49", Scene.Find("Timer").GetComponent<UILabel>().text);
        Assert.Contains("Money=40", File.ReadAllLines(Prefs));
        // A hit during the cooldown pays nothing.
        Run(Hips, "wait 1.1");
        Assert.Equal(40, PlayerParams.Money.Value);
        Assert.Equal("0:48", Scene.Find("Timer").GetComponent<UILabel>().text);
        // Once the timer is gone, hits pay again and the wounds are hidden.
        Run("wait 49");
        Assert.False(Active("Timer"));
        Run(Hips);
        Assert.Equal(44, PlayerParams.Money.Value);
        Assert.False(wounds[0].activeSelf);
    }

    [Fact]
    public void TheModeCheckboxSwitchesToDraggingWhichStaysWithinRadiusWhileChained()
    {
        Start();
        // With the Mode checkbox on, a drag moves the dummy instead of throwing.
        Run("click Mode", "drag 400 216 600 216");
        Assert.True(Active("DragOn"));
        Assert.Equal(0, Count("Sound: throw"));
        float x = GameController.Character.transform.position.x;
        // While chained, x stays between 0.1 and √1.2, about 1.095.
        Assert.InRange(x, 0.1f, (float)Math.Sqrt(1.2));

        // The two taps break both chains, as the chain test shows, so the next drag moves the
        // dummy more than 3 units.
        Run("tap 362 384", "tap 438 384", "drag 440 216 640 216");
        Assert.True(GameController.Character.transform.position.x > x + 3);

        // With Mode off again, a tap throws.
        Run("click Mode", "tap 650 216");
        Assert.Equal(1, Count("Sound: throw"));
    }

    [Fact]
    public void ChainsBreakLinkByLinkUntilNeitherSideIsWhole()
    {
        Start();
        // Breaking one side leaves IsChain true; it turns false only after both sides are broken.
        Run("tap 362 384");
        Assert.False(Active("LeftChain0"));
        Assert.True(RagdollController.Instance.IsChain);
        Run("tap 438 384");
        Assert.False(Active("RightChain0"));
        Assert.False(RagdollController.Instance.IsChain);
    }

    [Fact]
    public void ShopPagesBuyingSelectingAndClosing()
    {
        Start(1100);
        // Two OnLeft clicks on the first page do not move past page 0.
        Run("click ShopButton", "click ShopPanel OnLeft", "click ShopPanel OnLeft");
        PageContaner pages = Scene.Find("Weapons").GetComponent<PageContaner>();
        Assert.Equal(7, pages.Pages.Count);
        Assert.Same(pages.Pages[0].gameObject, pages.CenterController.centeredObject);
        // Seven OnRight clicks from page 0 stop on the last of the seven pages.
        for (int i = 0; i < 7; i++)
            Run("click ShopPanel OnRight");
        Assert.Same(pages.Pages[6].gameObject, pages.CenterController.centeredObject);

        // Clicking KUNAI here neither buys it nor closes the shop.
        Run("click KUNAI");
        Assert.True(Active("ShopPanel"));
        Assert.Equal(1100, PlayerParams.Money.Value);
        // Buying SHURIKEN2 closes the shop, equips that prefab and saves it under Items.
        Run("click SHURIKEN2");
        Assert.False(Active("ShopPanel"));
        Assert.True(Active("GamePanel"));
        Assert.Equal("Shuriken2", WeaponController.Instance.ThrowPrefab.name);
        Assert.Contains("Items=Shuriken2", File.ReadAllLines(Prefs));

        // 1100 − 500 for Shuriken2 − 500 for Zombie leaves 100, and only the second detail group
        // is active.
        Run("click SkinsButton", "click ZOMBIE");
        SkinController skin = ((GameObject)Resources.Load("Skins/Zombie")).GetComponent<SkinController>();
        Assert.Equal("Zombie", skin.Material.mainTexture.name);
        Assert.Equal(new[] { false, true, false }, GameController.Character.DetalsGroup.Select(d => d.activeSelf));
        Assert.Equal(100, PlayerParams.Money.Value);
    }

    [Fact]
    public void CoinPacksNeedTheInternetAndOnlyAPaidPurchaseAddsCoins()
    {
        Start();
        // With the network off, the message box reports no internet access.
        Run("click CoinsButton", "net off", "click Pack1");
        Assert.Equal("No internet access", Scene.Find("Message").GetComponent<UILabel>().text);
        // With the network on but purchases not paying, the result is an error and no coins.
        Run("click MessageBox OnClose", "net on", "click Pack1");
        Assert.Equal("Purchase Error", Scene.Find("Caption").GetComponent<UILabel>().text);
        Assert.Equal(0, PlayerParams.Money.Value);

        // A paid Pack2 closes the window, adds 3000, updates the coins label and saves the money.
        IAP.PurchasesPay = true;
        Run("click MessageBox OnClose", "click Pack2");
        Assert.False(Active("Window"));
        Assert.Equal(3000, PlayerParams.Money.Value);
        Assert.Equal("[$]3000", Scene.Find("CoinsMoney").GetComponent<UILabel>().text);
        Assert.Contains("Money=3000", File.ReadAllLines(Prefs));
    }

    [Fact]
    public void MoneyWeaponsAndSkinsSurviveAQuitAndANewStart()
    {
        Start(1500);
        // SHURIKEN3 and CLOWN cost 1500 together, so one hit leaves 4.
        Run("click ShopButton", "click SHURIKEN3", "click SkinsButton", "click CLOWN", "wait 0.5", Hips, "quit");
        Assert.True(Engine.Quitting);
        // Reloading without Start keeps the prefs file, so money and bought items return; bought
        // items show price 0.
        Scene.Load();
        Assert.Equal(4, PlayerParams.Money.Value);
        Run("click ShopButton");
        Assert.Equal(0, Scene.Find("SHURIKEN3").GetComponent<ShopItem>().Price);
        Assert.Equal(500, Scene.Find("SHURIKEN2").GetComponent<ShopItem>().Price);
        Run("click ShopPanel OnClose", "click SkinsButton");
        Assert.Equal(0, Scene.Find("CLOWN").GetComponent<ShopItem>().Price);
    }

    [Fact]
    public void RecoverClearsTheDummyAndRecoverLinksKeepsStuckWeaponsOnTheirBones()
    {
        Start();
        // RecoverDummy removes stuck weapons, thrown objects and wounds.
        Run(Hips, Hips, Hips, "click GameController RecoverDummy");
        Assert.Empty(GameController.Character.Weapons);
        Assert.False(Active("Shuriken1(Clone)"));
        Assert.False(GameController.Character.Decals[0].activeSelf);

        Run(Hips, "tap 410 160");
        Character old = GameController.Character;
        // RecoverLinks replaces the character and puts each stuck weapon, in order, on the new
        // character's bone of the same name.
        Run("click GameController RecoverLinks");
        Assert.True(old == null);
        Assert.Equal(new[] { "Spine", "Hips" }, GameController.Character.Weapons.Select(w => w.transform.parent.name));
        Assert.All(GameController.Character.Weapons, w => Assert.Same(GameController.Character.transform, w.transform.parent.parent));

        // Generate starts over with no weapons and the chains restored.
        Run("click GameController Generate");
        Assert.Empty(GameController.Character.Weapons);
        Assert.True(RagdollController.Instance.IsChain);
    }

    [Fact]
    public void TheBackKeyClosesTheShopAndQuitsUnlessAnInterstitialWasClosed()
    {
        Start();
        GameObject actions = Scene.Find("HardBackActions");
        HardBackActions quit = actions.GetComponent<HardBackActions>();
        // Closing the quit message hides it.
        quit.QuitMessage.SetActive(true);
        Run("click HardBackActions OnQuitMessageClose");
        Assert.False(quit.QuitMessage.activeSelf);

        // Even with HardBackActions off, escape closes the shop, but nothing quits.
        actions.SetActive(false);
        Run("click ShopButton", "key escape");
        Assert.False(Active("ShopPanel"));
        Assert.True(Active("GamePanel"));
        Assert.False(Engine.Quitting);
        actions.SetActive(true);
        // With HardBackActions active again, escape quits.
        Run("key escape");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void MessageBoxShowsAndClosesAndMoreGamesOpensTheAdStandIn()
    {
        Start();
        MessageBox.ShowSomethingWrong();
        Assert.Equal("Error", Scene.Find("Caption").GetComponent<UILabel>().text);
        Run("click MessageBox OnClose");
        Assert.False(Active("Window"));
        // MoreGames and StarGame both open more apps, so two entries; only StarGame logs its
        // Flurry event.
        Run("click GameController MoreGames", "click GameController StarGame");
        Assert.Equal(2, Count("Chartboost: more apps"));
        Assert.Equal(1, Count("Flurry event: StarGame"));
    }

    [Fact]
    public void AWomanScreamsFromHerListAndTheFloorScreamsOncePerEnable()
    {
        Start();
        // IsWoman is set back to false after one hit so the later screams are the ordinary sound.
        Sounds.Instance.IsWoman = true;
        Run(Hips);
        Assert.Equal(1, Count("Sound: woman_scream"));
        Sounds.Instance.IsWoman = false;

        // After the chains break, two drags onto the floor give only one scream.
        Run("tap 362 384", "tap 438 384", "click Mode", "drag 400 216 400 20", "drag 400 60 400 0");
        Assert.Equal(1, Count("Sound: scream"));
        GameObject floor = Scene.Find("Floor");
        // Disabling and re-enabling the floor lets it scream once more.
        floor.SetActive(false);
        floor.SetActive(true);
        Run("drag 400 60 400 0");
        Assert.Equal(2, Count("Sound: scream"));
    }

    [Fact]
    public void SmallUiPiecesAndTheUiLayerKeepTheirRules()
    {
        Start();
        UISprite record = Scene.Find("Record").GetComponent<UISprite>();
        // The record sprite is on at 0.04 s and off by 0.54 s.
        Run("wait 0.04");
        Assert.Equal("rec_on", record.spriteName);
        Run("wait 0.5");
        Assert.Equal("rec_off", record.spriteName);
        Assert.True(Scene.Find("Look").transform.eulerAngles == Vector3.zero);
        Run("click Tween OnFinish");
        Assert.True(Active("TweenTarget"));

        // A tap on the UI layer throws nothing.
        Run("tap 688 432");
        Assert.Equal(0, Count("Sound: throw"));
        // After the shop closes, a tap 0.4 s later is ignored and one 0.5 s later throws.
        Run("click ShopButton", "click ShopPanel OnClose", "wait 0.4", Hips);
        Assert.Equal(0, Count("Sound: throw"));
        Run("wait 0.1", Hips);
        Assert.Equal(1, Count("Sound: throw"));
    }

    [Fact]
    public void ATamperedMoneyValueIsRestoredFromItsSaltedCopy()
    {
        Start(250);
        // Overwrites only the private value by reflection; after 0.1 s the game puts 250 back,
        // updates the label and logs "Param Cheat".
        typeof(ProtectedParameter).GetField("_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(PlayerParams.Money, 999999);
        Run("wait 0.1");
        Assert.Equal(250, PlayerParams.Money.Value);
        Assert.Equal("250", Scene.Find("Money").GetComponent<UILabel>().text);
        Assert.True(Count("Param Cheat") > 0);
    }
}
