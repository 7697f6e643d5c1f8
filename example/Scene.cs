using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene that Unity would load, built in code: the objects that the scripts look up, wired as
/// their fields say, with blank named placeholders for art and sound, and the prefabs that
/// Resources.Load is asked for. The main camera sees the world at 48 pixels a unit on an 800x480
/// screen, so the dummy's hips are at pixel (400, 216); the UI camera sees the panels 100 units
/// to the right.
/// </summary>
public static class Scene
{
    private static Dictionary<FieldInfo, object> _initial;

    public static void Load()
    {
        Restart();
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        GameObject prefabs = Make("Prefabs", scene);
        prefabs.SetActive(false);

        Make("MainCamera", scene, 0, 0, -10).AddComponent<Camera>().gameObject.tag = "MainCamera";
        Camera uiCamera = Make("UICamera", scene, 100, 0, -10).AddComponent<Camera>();
        Box(Make("Background", scene, 0, 0, 5), 12, 1000, 1000, 1);
        Box(Make("DragPlane", scene, 0, 0, -0.5f), 10, 1000, 1000, 0.02f).isTrigger = true;
        GameObject floor = Make("Floor", scene, 0, -4.5f, 0);
        Box(floor, 0, 1000, 1, 4);
        floor.AddComponent<SoundTrigger>();

        Material material = new Material { name = "DummyMaterial" };
        GameObject dummy = Make("Dummy", prefabs);
        dummy.AddComponent<Rigidbody>().useGravity = false;
        Character character = dummy.AddComponent<Character>();
        character.Bones = new[]
        {
            Bone("Head", dummy, 0, 2, 1, 1), Bone("Spine", dummy, 0, 0.75f, 1.4f, 1.5f), Bone("Hips", dummy, 0, -0.5f, 1.4f, 1),
            Bone("LeftLeg", dummy, -0.4f, -1.75f, 0.6f, 1.5f), Bone("RightLeg", dummy, 0.4f, -1.75f, 0.6f, 1.5f)
        };
        character.Head = character.Bones[0];
        character.Decals = Enumerable.Range(1, 4).Select(i => Make("Wound" + i, character.Bones[1].gameObject)).ToArray();
        ShopController.LoadSkins();
        character.DetalsGroup = Enumerable.Range(0, ShopController.Skins.Count).Select(i => Make("Details" + i, dummy)).ToArray();
        foreach (GameObject go in character.Decals.Concat(character.DetalsGroup.Skip(1)))
            go.SetActive(false);
        for (int i = 0; i < ShopController.Skins.Count; i++)
        {
            GameObject skin = Make(((Hashtable)ShopController.Skins[i])["prefab"].ToString(), prefabs);
            SkinController skinController = skin.AddComponent<SkinController>();
            skinController.Material = material;
            skinController.SkinTexture = new Texture2D { name = skin.name };
            skin.AddComponent<SkinObjects>().ModelDetalsGroup = i;
            Engine.Assets["Skins/" + skin.name] = skin;
        }
        Engine.MakeAsset = path => path.StartsWith("Weapons/") ? Weapon(path.Substring(8), prefabs) : null;

        Sounds sounds = Make("Sounds", scene).AddComponent<Sounds>();
        sounds.Source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.ThrowSound = Clip("throw");
        sounds.ScreamSounds = new[] { Clip("scream1"), Clip("scream2") };
        sounds.WomanScreamSounds = new[] { Clip("woman_scream1"), Clip("woman_scream2") };
        sounds.ShootSound = Clip("shot");
        sounds.Explosive = Clip("explosion");

        InputController input = Make("Input", scene).AddComponent<InputController>();
        input.Mask = (1 << 9) | (1 << 11) | (1 << 12);
        input.UICam = uiCamera;

        RagdollController ragdoll = Make("Ragdoll", scene).AddComponent<RagdollController>();
        ragdoll.Joint = Make("Joint", ragdoll.gameObject).transform;
        ragdoll.Joint.gameObject.AddComponent<SpringJoint>();
        ragdoll.Joint.gameObject.SetActive(false);
        ragdoll.Mask = 1 << 9;
        ragdoll.IsDisable = true;

        ChainController chains = Make("Chains", scene).AddComponent<ChainController>();
        chains.LeftChains = Enumerable.Range(0, 3).Select(i => Chain("LeftChain" + i, chains.gameObject, -0.8f, 3 + 0.6f * i)).ToList();
        chains.RightChains = Enumerable.Range(0, 3).Select(i => Chain("RightChain" + i, chains.gameObject, 0.8f, 3 + 0.6f * i)).ToList();

        WeaponController weapon = Make("Weapon", scene).AddComponent<WeaponController>();
        weapon.BloodEffect = Make("Blood", prefabs);
        weapon.BloodFountainEffect = Make("BloodFountain", prefabs);
        weapon.ShootEffect = Make("ShotFlash", prefabs);
        weapon.ExplosiveEffect = Make("Explosion", prefabs);
        weapon.MaceRoot = Make("MaceRoot", weapon.gameObject);
        weapon.MaceAnim = Make("Mace", weapon.MaceRoot).AddComponent<Animation>();
        weapon.PeakRoot = Make("PeakRoot", weapon.gameObject);
        weapon.PeakAnim = Make("Peak", weapon.PeakRoot).AddComponent<Animation>();
        weapon.MaceRoot.SetActive(false);
        weapon.PeakRoot.SetActive(false);
        weapon.ShootRoot = Make("ShootRoot", weapon.gameObject, 0, -3.5f, -2);
        weapon.WallDecals = Make("WallDecals", weapon.gameObject).AddComponent<BulletDecal>();
        weapon.WallDecals.DecalPrefab = Make("BulletHole", prefabs);
        weapon.ThrowPrefab = Resources.Load("Weapons/Shuriken1") as GameObject;

        GameObject ui = Make("UI", scene, 100, 0, 0);
        GameObject gamePanel = Make("GamePanel", ui);
        GameObject shopPanel = Make("ShopPanel", ui);
        GameObject coinsPanel = Make("CoinsPanel", ui);
        GameController game = Make("GameController", scene).AddComponent<GameController>();
        game.Weapon = weapon;
        game.PrefabPlayerContaner = dummy;
        game.AppBundle = "com.example.dummy";
        game.Money = Label("Money", gamePanel, "0", -6, 4);
        game.TimerLabel = Label("Timer", gamePanel, "", -6, 3);
        game.TimerLabel.gameObject.SetActive(false);

        ShopController shop = shopPanel.AddComponent<ShopController>();
        shop.GamePanel = gamePanel;
        shop.Money = Label("ShopMoney", shopPanel, "", -6, 4);
        shop.WeaponsPage = Make("WeaponsPage", shopPanel);
        shop.AvatarsPage = Make("AvatarsPage", shopPanel);
        GameObject page = Make("Page", prefabs);
        page.AddComponent<ShopPage>().Grid = Make("Grid", page).AddComponent<UIGrid>();
        page.GetComponent<ShopPage>().Grid.cellWidth = 1.5f;
        shop.Weapons = Pages("Weapons", shop.WeaponsPage, page, Item<WeaponItem>("WeaponItem", prefabs));
        shop.Avatars = Pages("Avatars", shop.AvatarsPage, page, Item<ShopItem>("SkinItem", prefabs));
        shop.WeaponsPage.SetActive(false);
        shop.AvatarsPage.SetActive(false);
        HardBack back = shopPanel.AddComponent<HardBack>();
        back.Target = shopPanel;
        back.OnBack = "OnClose";
        shopPanel.AddComponent<UIControlDisableWeapon>();

        ShopButton("ShopButton", gamePanel, 6, 4, shopPanel, shop.WeaponsPage);
        game.SkinButton = ShopButton("SkinsButton", gamePanel, 6, 3, shopPanel, shop.AvatarsPage).gameObject.AddComponent<UIImageButton>();
        ShopButton("CoinsButton", gamePanel, 6, 2, coinsPanel, coinsPanel);
        GameObject mode = Button("Mode", gamePanel, 6, 1);
        mode.AddComponent<UICheckbox>();
        SceneController modeController = mode.AddComponent<SceneController>();
        modeController.OnActiveState = Make("DragOn", mode);
        modeController.OnDeactiveState = Make("WeaponsOn", mode);
        modeController.OnActiveState.SetActive(false);
        modeController.Weapon = weapon;
        modeController.Ragdoll = ragdoll;
        Button("MoreGames", gamePanel, 6, 0);
        Button("Recover", gamePanel, 6, -1);
        Button("NewDummy", gamePanel, 6, -2);

        MoneyCotroller coins = coinsPanel.AddComponent<MoneyCotroller>();
        coins.Game = gamePanel;
        coins.Shop = shopPanel;
        coins.Money = Label("CoinsMoney", coinsPanel, "", -6, 4);
        int[] packs = { 1000, 3000, 7000, 15000, 40000 };
        for (int i = 0; i < packs.Length; i++)
        {
            MoneyButton pack = Button("Pack" + (i + 1), coinsPanel, 0, 3 - 1.5f * i).AddComponent<MoneyButton>();
            pack.Code = i;
            pack.Money = packs[i];
        }
        ShopButton("CoinsShopButton", coinsPanel, 6, 4, shopPanel, shop.WeaponsPage);
        shopPanel.SetActive(false);
        coinsPanel.SetActive(false);

        MessageBox box = Make("MessageBox", ui).AddComponent<MessageBox>();
        box.Window = Make("Window", box.gameObject);
        box.Caption = Label("Caption", box.Window, "", 0, 1);
        box.Message = Label("Message", box.Window, "", 0, 0);
        box.Window.SetActive(false);
        HardBackActions quit = Make("HardBackActions", scene).AddComponent<HardBackActions>();
        quit.QuitMessage = Make("QuitMessage", quit.gameObject);
        quit.QuitMessage.SetActive(false);

        RecordAnimation record = Make("Record", ui, -6, -4).AddComponent<RecordAnimation>();
        record.Sprite = record.gameObject.AddComponent<UISprite>();
        record.Sprites = new[] { "rec_on", "rec_off" };
        record.Speed = 0.5f;
        GameObject turned = Make("Turned", ui, -4, -4);
        Make("Look", turned).AddComponent<SpriteLook>();
        turned.transform.localEulerAngles = new Vector3(0, 0, 30);
        TweenCallbackActivator tween = Make("Tween", ui, 8, -4).AddComponent<TweenCallbackActivator>();
        tween.Control = tween.transform;
        tween.Target = Make("TweenTarget", tween.gameObject);
        tween.Target.SetActive(false);

        scene.SetActive(true);
        Engine.Step();
    }

    /// <summary>
    /// The active object of that name, else the parent of the active label with that text: the
    /// button that NGUI would send a touch to.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        UILabel label = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UILabel>()).FirstOrDefault(l => l != null && l.text == name);
        return found ?? (label == null ? null : label.transform.parent.gameObject);
    }

    /// <summary>
    /// A new start of the program: the static fields of the game and of the engine stand-ins go back
    /// to the values they first had, as the tests start the game many times in one process.
    /// </summary>
    private static void Restart()
    {
        Type[] types = typeof(GameController).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters).ToArray();
        if (_initial == null)
            _initial = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Fresh(f.GetValue(null)));
        foreach (KeyValuePair<FieldInfo, object> field in _initial)
            field.Key.SetValue(null, Fresh(field.Value));
    }

    private static object Fresh(object value)
    {
        if (value is Array)
            return ((Array)value).Clone();
        if (!(value is IList) && !(value is IDictionary))
            return value;
        object copy = Activator.CreateInstance(value.GetType());
        foreach (object item in (IEnumerable)value)
            if (copy is IList) ((IList)copy).Add(item); else ((IDictionary)copy).Add(((DictionaryEntry)item).Key, ((DictionaryEntry)item).Value);
        return copy;
    }

    private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static BoxCollider Box(GameObject go, int layer, float width, float height, float depth)
    {
        go.layer = layer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    private static Transform Bone(string name, GameObject dummy, float x, float y, float width, float height)
    {
        GameObject bone = Make(name, dummy, x, y);
        Box(bone, 9, width, height, 1);
        return bone.transform;
    }

    private static GameObject Chain(string name, GameObject parent, float x, float y)
    {
        GameObject link = Make(name, parent, x, y);
        link.tag = "chain";
        Box(link, 11, 0.3f, 0.5f, 0.3f);
        link.AddComponent<Rigidbody>().isKinematic = true;
        return link;
    }

    /// <summary>
    /// One plain placeholder for every weapon name, carrying what each weapon type's code looks up.
    /// </summary>
    private static GameObject Weapon(string name, GameObject prefabs)
    {
        GameObject weapon = Make(name, prefabs);
        Box(weapon, 0, 0.2f, 0.2f, 0.2f);
        weapon.AddComponent<Rigidbody>().useGravity = false;
        weapon.AddComponent<ThrowingWeapon>();
        ShootWeapon gun = weapon.AddComponent<ShootWeapon>();
        gun.AmmoClip = gun.Ammo = 5;
        gun.ReloadTime = 1;
        gun.EffectRoot = Make("EffectRoot", weapon);
        return weapon;
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static UILabel Label(string name, GameObject parent, string text, float x, float y)
    {
        UILabel label = Make(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    private static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject button = Make(name, parent, x, y);
        Box(button, 13, 2, 0.8f, 1);
        return button;
    }

    private static ShopActivator ShopButton(string name, GameObject parent, float x, float y, GameObject shop, GameObject shopPage)
    {
        ShopActivator activator = Button(name, parent, x, y).AddComponent<ShopActivator>();
        activator.Shop = shop;
        activator.ShopPage = shopPage;
        return activator;
    }

    private static GameObject Item<T>(string name, GameObject prefabs) where T : ShopItem, new()
    {
        GameObject item = Button(name, prefabs, 0, 0);
        T shopItem = item.AddComponent<T>();
        shopItem.ItemName = Label("Name", item, "", 0, 0.3f);
        shopItem.ItemPrice = Label("Price", item, "", 0, -0.3f);
        shopItem.ItemIcon = Make("Icon", item).AddComponent<UISprite>();
        shopItem.SelectMark = Make("Selected", item);
        shopItem.SelectMark.SetActive(false);
        return item;
    }

    private static PageContaner Pages(string name, GameObject parent, GameObject page, GameObject item)
    {
        PageContaner pages = Make(name, parent).AddComponent<PageContaner>();
        pages.cellWidth = 10;
        pages.PagePrefab = page;
        pages.ItemPrefab = item;
        pages.MaxPageItems = 6;
        pages.CenterController = pages.gameObject.AddComponent<UICenterOnChild>();
        return pages;
    }
}
