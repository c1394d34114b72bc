// The scenes and the Resources prefabs, built in code as the Unity editor would have laid them
// out, with every public field wired as the inspector would. Art is a blank placeholder: names,
// positions, colliders and materials only; positions keep the scripts' own numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// One clickable UI element and what pressing it calls. Any of the three actions may be null.
/// </summary>
public class UIButton
{
    public GameObject Target;
    public Action Click, Down, Up;
}

public static class Scenes
{
    public const int ItemLayer = 8, RowLayer = 9, ButtonLayer = 10;

    // The UI buttons of the loaded scene and what each calls, as wired in the editor.
    public static readonly List<UIButton> Buttons = new List<UIButton>();

    public static void Register()
    {
        Host.AddScene(0, "Splash", Splash);
        Host.AddScene(1, "Game", Game);
        Host.AddScene(2, "GA UUI - Demo00 (960x600px)", Demo00Scene);
        Host.AddScene(3, "GA UUI - Demo01 (960x600px)", () => MainCamera(0, 0, -10));
        Host.AddResource("VendingMachineItems/SurpriseBall", SurpriseBall);
        Host.AddResource("VendingMachineItems/Can", () => Item("Can", Engine.Can));
    }

    static void Splash()
    {
        MainCamera(0, 0, -10);
        Fader(Obj("Canvas", null));
        Add<MoveToGameScene>(Obj("MoveToGameScene", null));
        Add<FCMBridge>(Obj("FCMBridge", null));
    }

    static void Demo00Scene()
    {
        MainCamera(0, 0, -10);
        Add<GUIAnimSystem>(Obj("GUIAnimSystem", null));
        Add<Demo00>(Obj("Demo00", null));
    }

    static void Game()
    {
        // Only this scene fills Buttons, so clearing here keeps a reload of Game from leaving the
        // previous load's buttons in the list.
        Buttons.Clear();
        MainCamera(-5, 14, -40);

        GameObject gmObj = Obj("GameManager", null);
        // GameManager, ClawController, SoundManager and the ad handlers share one object, so
        // GetComponent on any of them finds the others.
        GameManager gm = Add<GameManager>(gmObj);
        ClawController cc = Add<ClawController>(gmObj);
        gm.SM = Add<SoundManager>(gmObj);
        Add<AudioSource>(gmObj);
        Add<VideoAdHandler>(gmObj);
        Add<AdsHandler>(gmObj);
        Add<vg_interstitial>(gmObj);
        // Every AudioClip field of SoundManager gets a clip named after the field, so none is left
        // null.
        foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
            f.SetValue(gm.SM, new AudioClip(f.Name));
        }
        gm.S = Add<Socials>(Obj("Socials", null));

        gm.Cam_Front = Obj("Cam_Front", null, -15, 16.5f, -30).transform;
        gm.Cam_Top = Obj("Cam_Top", null, -15, 40, -1).transform;
        gm.Cam_Top.eulerAngles = new Vector3(90, 0, 0);
        gm.Cam_Side = Obj("Cam_Side", null, 10, 14, -1).transform;
        gm.Cam_Side.eulerAngles = new Vector3(0, 270, 0);
        gm.MenuView = Obj("MenuView", null, -5, 14, -40).transform;

        // The UI
        GameObject canvas = Obj("Canvas", null);

        gm.UI_MainMenu = Obj("UI_MainMenu", canvas);
        Button("LevelSelect", gm.UI_MainMenu, gm.ShowLevelSelection);
        Button("Rate", gm.UI_MainMenu, gm.S.RateGame);
        Button("MoreGames", gm.UI_MainMenu, gm.S.MoreGames);
        Button("Facebook", gm.UI_MainMenu, gm.S.OpenFacebook);
        Button("Twitter", gm.UI_MainMenu, gm.S.OpenTwitter);
        Button("Quit", gm.UI_MainMenu, gm.S.QuitGame);
        GameObject houseAds = Obj("HouseAds", gm.UI_MainMenu);
        EnableWhenStart ews = Add<EnableWhenStart>(houseAds);
        GameObject houseAd = Obj("HouseAd", houseAds);
        Add<Image>(houseAd);
        Add<HouseAdsScaler>(houseAd);
        ews.objects = new[] { houseAd };
        ews.objects1 = Button("MoreApps", houseAds, ews.TurnOn);

        gm.UI_InGame = Obj("UI_InGame", canvas);
        Button("Pause", gm.UI_InGame, gm.PauseTheGame);
        GameObject camMode = Button("CameraMode", gm.UI_InGame, gm.SwitchCameraModeNow);
        Add<CamModeUnlockedtext>(Label("CameraModeText", camMode, "Locked").gameObject);
        Button("Skins", gm.UI_InGame, gm.ShowSkinsMenu);
        gm.NewSkinsTextObject = Label("NewSkins", gm.UI_InGame, "New skins!").gameObject;
        Button("ClearItems", gm.UI_InGame, gm.ClearItems);
        cc.ButtonControls = Obj("ButtonControls", gm.UI_InGame);
        // The arrows have no Click, only Down and Up actions; "hold Up 1" keeps Up down for one
        // second.
        Button("Up", cc.ButtonControls, null, cc.UD, cc.UU);
        Button("Down", cc.ButtonControls, null, cc.DD, cc.DU);
        Button("Left", cc.ButtonControls, null, cc.LD, cc.LU);
        Button("Right", cc.ButtonControls, null, cc.RD, cc.RU);
        cc.JoystickControls = Obj("JoystickControls", gm.UI_InGame);
        cc.J = Add<Joystick>(cc.JoystickControls);
        cc.ControlsMenu = Obj("ControlsMenu", canvas);
        Button("Buttons", cc.ControlsMenu, cc.SwitchToButtonControls);
        Button("Joystick", cc.ControlsMenu, cc.SwitchToJoystickControls);

        gm.UI_PauseMenu = Obj("UI_PauseMenu", canvas);
        Button("Resume", gm.UI_PauseMenu, gm.PauseTheGame);
        Button("MainMenu", gm.UI_PauseMenu, gm.BackToMainMenu);

        gm.UI_LevelFinished = Obj("UI_LevelFinished", canvas);
        // NextContinueLevelButton gets the Text inside the Next button, not the button object.
        gm.NextContinueLevelButton = Label("NextText", Button("Next", gm.UI_LevelFinished, gm.NextLevel), "Next Level");
        Button("Replay", gm.UI_LevelFinished, gm.ReplayLevel);
        Button("MainMenu", gm.UI_LevelFinished, gm.BackToMainMenu);

        gm.UI_LevelFailed = Obj("UI_LevelFailed", canvas);
        Button("Replay", gm.UI_LevelFailed, gm.ReplayLevel);
        Button("MainMenu", gm.UI_LevelFailed, gm.BackToMainMenu);

        gm.UI_Tutorial = Obj("UI_Tutorial", canvas);
        // Labels UI_Tut_1 to UI_Tut_5 in hint order, all hidden along with their parent.
        GameObject[] tut = new[] { "Move the claw", "Drop the claw", "Watch the arrow", "Catch the prize", "Open your prize" }
            .Select((hint, i) => Label("UI_Tut_" + (i + 1), gm.UI_Tutorial, hint).gameObject).ToArray();
        gm.UI_Tut_1 = tut[0];
        gm.UI_Tut_2 = tut[1];
        gm.UI_Tut_3 = tut[2];
        gm.UI_Tut_4 = tut[3];
        gm.UI_Tut_5 = tut[4];
        foreach (GameObject t in tut.Append(gm.UI_Tutorial)) {
            t.SetActive(false);
        }

        gm.UI_RotatingBG = Obj("UI_RotatingBG", canvas);
        ObjectRotater bg = Add<ObjectRotater>(gm.UI_RotatingBG);
        bg.Yaxis = false;
        bg.Zaxis = true;
        bg.DeactivateOnStart = false;
        gm.UI_RotatingBG.SetActive(false);

        gm.UI_LevelSelection = Obj("UI_LevelSelection", canvas);
        // One Level button per entry: five buttons, "Level 1" to "Level 5", each with a LevelLock
        // child.
        gm.Levels = new[] { 1, 2, 1, 2, 2 };
        for (int i = 1; i <= gm.Levels.Length; i++) {
            GameObject level = Obj("Level " + i, gm.UI_LevelSelection);
            Obj("LevelLock", level);
            // Registered directly, since the click goes to the button's own Game_LevelButton.
            Buttons.Add(new UIButton { Target = level, Click = Add<Game_LevelButton>(level).LevelButtonPressed });
        }
        Button("Back", gm.UI_LevelSelection, gm.BackToMainMenu);

        gm.UI_SkinsMenu = Obj("UI_SkinsMenu", canvas);
        // Four materials and four skin buttons, "Skin (1)" to "Skin (4)", one per material.
        // Material 0 is the machine's starting look.
        gm.VendingMachineMaterials = new[] { "Classic", "Red", "Blue", "Gold" }.Select(n => new Material(n)).ToArray();
        for (int i = 1; i <= gm.VendingMachineMaterials.Length; i++) {
            GameObject skin = Obj("Skin (" + i + ")", gm.UI_SkinsMenu);
            VendingMachineSkinButton sb = Add<VendingMachineSkinButton>(skin);
            sb.SelectUnlockButtonText = Label("Label", skin, "");
            Buttons.Add(new UIButton { Target = skin, Click = sb.SelectOrUnlockVendingMachineSkin });
        }
        Button("CloseSkins", gm.UI_SkinsMenu, gm.CloseSkinsMenu);

        GameObject coinUI = Obj("CoinHandler", canvas);
        CoinHandler ch = Add<CoinHandler>(coinUI);
        ch.gm = gm;
        ch.txtCoins = Label("CoinsText", coinUI, "");
        ch.txtCoinsMinus1 = Label("MinusOne", coinUI, "-1");
        ch.txtEnterToPlay = Label("EnterToPlay", coinUI, "Enter a coin to play");
        ch.tut = Label("CoinHint", coinUI, "Drop the claw with Space").gameObject;
        ch.btn = Button("EnterCoin", coinUI, ch.EnterCoin);
        ch.shopBtn = Button("CoinsForVideo", coinUI, () => ch.AddCoins(5));
        ch.noMoney = Label("NoMoney", coinUI, "Not enough coins").gameObject;
        // CloseNoMoney is a child of NoMoney, so it is hidden with it, and pressing it then
        // reports "not shown".
        Button("CloseNoMoney", ch.noMoney, () => ch.noMoney.SetActive(false));
        ch.noMoney.SetActive(false);

        Fader(canvas);

        // The claw
        GameObject rails = Obj("Rails", null, -15, 18, -1);
        cc.Rails = Add<Rigidbody>(rails);
        GameObject claw = Obj("Claw", null, -15, 17.5f, -1);
        cc.Claw = Add<Rigidbody>(claw);
        cc.line = Add<LineRenderer>(claw);
        cc.LineMaterial = new Material("Rope");
        cc.Claw_Stablize = Add<Rigidbody>(Obj("Claw_Stablize", claw, -15, 17, -1));
        Add<WheelRotation>(Obj("Wheel", rails, -15, 18, -1)).RB = cc.Claw;
        GameObject hook = Obj("ClawHook", claw, -15, 16.5f, -1);
        cc.ClawHook = Add<Rigidbody>(hook);
        Box(Obj("Hook_Connector", hook, -15, 17.2f, -1), 0.8f);
        GameObject hookCol = Obj("HookCol", hook, -15, 15.8f, -1);
        Box(hookCol, 0.8f).isTrigger = true;
        Add<HookCol>(hookCol);
        // Three hooks 0.4 apart, at x -15.4, -15 and -14.6, centred under the claw. Each gets its
        // HingeJoint before its Hook.
        cc.Hooks = Enumerable.Range(0, 3).Select(i => Obj("Hook " + (i + 1), hook, -15.4f + 0.4f * i, 15.8f, -1)).Select(h => {
            Add<HingeJoint>(h);
            return Add<Hook>(h);
        }).ToArray();
        cc.RopeStart = claw.transform;
        cc.RopeEnd = hook.transform;
        cc.Speed = 5;

        // Inside the claw machine
        GameObject box = Obj("RandomBox", null, -15, 7, -1);
        foreach (string n in new[] { "Box A", "Box B", "Box C" }) {
            Obj(n, box);
        }
        Add<RandomRotation>(box);
        Add<CheckWin>(Trigger("CheckWin", -20, 5, -5));
        Trigger("Catcher", -20, 2, -8).tag = "Catcher";
        Add<CheckHit>(Trigger("CheckHit", -20, 8, -4));
        Add<DisableArrow>(Trigger("DisableArrow", -15, 13, -1));
        GameObject glass = Obj("Glass", null, -15, 11, -6);
        Add<MeshRenderer>(glass);
        Add<DisableOnStart>(glass);
        gm.ItemReviewPos = Obj("ItemReviewPos", null, -15, 15, -22).transform;
        gm.CoinRemover = Add<ParticleSystem>(Obj("CoinRemover", null));

        // The vending machine
        GameObject vm = Obj("VendingMachine", null, 6, 8, 2);
        Add<VendingMachine>(vm);
        gm.VendingMachineRenderer = Add<MeshRenderer>(vm);
        gm.VendingMachineRenderer.material = gm.VendingMachineMaterials[0];
        gm.MoneyInVendingMachineTxt = Add<TextMesh>(Obj("MoneyDisplay", vm, 11, 14, -4));
        Add<HandleRotation>(Obj("Handle", vm, 11, 4, -4));
        VendingButton("ClearCash", 11, 11).AddComponent<ClearCash>();
        VendingButton("NumberButton", 11, 12).AddComponent<ClearCash>();
        // VendingButton tags each button with its own name, so a coin button can be matched by tag
        // or by name.
        VendingButton("Coin_1d", 13, 12);
        VendingButton("Coin_10c", 13, 10);
        VendingButton("Coin_50c", 13, 8);
        gm.CoinSpawnPos = Obj("CoinSpawnPos", null, 13, 6, -6).transform;
        Transform slot = Obj("CoinSlot", vm, 11, 8, -5).transform, slotIn = Obj("CoinSlotIn", vm, 11, 8, -3.5f).transform;
        // Three pooled coins per value, all hidden: 100, 10 and 50 cents.
        gm.Pool_Coins_1d = Coins("Coin 1d", 100, slot, slotIn);
        gm.Pool_Coins_10c = Coins("Coin 10c", 10, slot, slotIn);
        gm.Pool_Coins_50c = Coins("Coin 50c", 50, slot, slotIn);
        GameObject[] items = { (GameObject)Resources.Load("VendingMachineItems/SurpriseBall"), (GameObject)Resources.Load("VendingMachineItems/Can") };
        Transform drop = Obj("ItemDropPosition", vm, 0, 9, -14).transform;
        // Row 1 at y 12 costs 100 with the ball first; row 2 at y 7 costs 50 with the can first.
        // Reverse is LINQ's and returns a copy, so items itself stays in order.
        gm.VendingRows = new[] { Row(1, 12, 100, items, drop, vm), Row(2, 7, 50, items.Reverse().ToArray(), drop, vm) };
        // Layer bit masks. RowMask is 1 << 9 = 512. ItemMask is 256 | 1024 = 1280, covering items
        // and vending buttons.
        gm.RowMask = 1 << RowLayer;
        gm.ItemMask = (1 << ItemLayer) | (1 << ButtonLayer);
    }

    /// <summary>
    /// Builds one shelf row at height y: three spawn points, a price tag on RowLayer with a 1-unit
    /// box, and a hidden arrow.
    /// </summary>
    static VendingRow Row(int n, float y, int price, GameObject[] items, Transform drop, GameObject vm)
    {
        VendingRow row = new VendingRow { Items = items, Price = price, ItemDropPosition = drop };
        row.ItemSpawns = Enumerable.Range(0, 3).Select(i => Obj("ItemSpawn " + n + "." + (i + 1), vm, 3 + 2.5f * i, y, 0).transform).ToArray();
        row.ItemSpawn = Obj("ItemSpawn " + n, vm, 8, y, 1.5f).transform;
        // The price tag sits 2.8 below the row and the arrow 1.8 below, so the arrow is one unit
        // above the tag.
        GameObject tag = Obj("PriceTag" + n, vm, 5.5f, y - 2.8f, -4);
        tag.layer = RowLayer;
        Box(tag, 1);
        row.PriceTxt = Add<TextMesh>(tag);
        row.Arrow = Obj("Arrow" + n, vm, 5.5f, y - 1.8f, -4);
        Add<ObjectScaler>(row.Arrow);
        row.Arrow.SetActive(false);
        return row;
    }

    /// <summary>
    /// Three inactive coins named "&lt;name&gt; 1" to "&lt;name&gt; 3", all of the same value and
    /// all aimed at the same slot points.
    /// </summary>
    static GameObject[] Coins(string name, int cents, Transform target, Transform target2)
    {
        return Enumerable.Range(1, 3).Select(i => {
            GameObject go = Obj(name + " " + i, null);
            Coin coin = Add<Coin>(go);
            coin.Target = target;
            coin.Target2 = target2;
            coin.CoinValueInCents = cents;
            Add<ObjectRotater>(go).DeactivateOnStart = false;
            go.SetActive(false);
            return go;
        }).ToArray();
    }

    static GameObject VendingButton(string name, float x, float y)
    {
        GameObject go = Obj(name, null, x, y, -4);
        go.tag = name;
        go.layer = ButtonLayer;
        Box(go, 0.8f);
        Add<MeshRenderer>(go).material = new Material(name);
        return go;
    }

    /// <summary>
    /// The ball is a normal Item with an Egg: two shells, the top 0.3 above, three colours and
    /// three toy children.
    /// </summary>
    static GameObject SurpriseBall()
    {
        GameObject ball = Item("SurpriseBall", Engine.SurpriseBall);
        ball.GetComponent<VendingItem>().IsSurpriseBall = true;
        Egg egg = Add<Egg>(ball);
        egg.MR = Add<MeshRenderer>(Obj("Bottom", ball));
        GameObject top = Obj("Top", ball, 0, 0.3f, 0);
        egg.MR2 = Add<MeshRenderer>(top);
        egg.Top = top.transform;
        egg.Mats = new[] { "Red", "Green", "Blue" }.Select(n => new Material(n)).ToArray();
        egg.Items = new[] { "Toy Car", "Toy Duck", "Toy Robot" }.Select(n => Obj(n, ball)).ToArray();
        return ball;
    }

    static GameObject Item(string name, Engine kind)
    {
        GameObject go = Obj(name, null);
        // The tag Item lets commands find items by tag; ItemLayer puts them in ItemMask.
        go.tag = "Item";
        go.layer = ItemLayer;
        Box(go, 1);
        Add<Rigidbody>(go);
        Add<MeshRenderer>(go);
        Add<ObjectRotater>(go);
        Add<VendingItem>(go).ItemNr = kind;
        return go;
    }

    static Camera MainCamera(float x, float y, float z)
    {
        GameObject go = Obj("Main Camera", null, x, y, z);
        go.tag = "MainCamera";
        return Add<Camera>(go);
    }

    static void Fader(GameObject canvas)
    {
        GameObject go = Obj("Fader", canvas);
        Image image = Add<Image>(go);
        image.color = new Color(0, 0, 0);
        Add<ScreenFader>(go).Fader = image;
    }

    static GameObject Trigger(string name, float x, float y, float z)
    {
        GameObject go = Obj(name, null, x, y, z);
        Box(go, 3).isTrigger = true;
        return go;
    }

    /// <summary>
    /// The position is set before the parent, and setting the parent keeps the world position, so
    /// x, y, z are world coordinates. Hook_Connector at 17.2 under ClawHook at 16.5 sits 0.7 above
    /// it locally.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.parent = parent?.transform;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    static BoxCollider Box(GameObject go, float size)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(size, size, size);
        return box;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(Obj(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>
    /// Registers the button and returns its object, so callers can hang labels or controls under
    /// it.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action click, Action down = null, Action up = null)
    {
        GameObject go = Obj(name, parent);
        Buttons.Add(new UIButton { Target = go, Click = click, Down = down, Up = up });
        return go;
    }
}
