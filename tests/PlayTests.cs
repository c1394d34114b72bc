/*
 * Runs each feature of the game end to end through the Play helper. Every test starts a fresh game
 * with Play.Start or Play.Playing, which reset the Host, point PlayerPrefs at a new temporary file
 * and load a scene. It then drives the game with text commands such as press, click, key, hold,
 * touch and wait. Assertions read either the console text that Play.Do captures and returns, or
 * live state: GameManager, ClawController, named objects and PlayerPrefs. Play keeps the prefs
 * path and Host in static state, so these tests rely on xUnit running the methods of one class one
 * after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each thing the game does, started as the player starts it, through the
/// example's scenes and commands.
/// </summary>
public class PlayTests
{
    [Fact]
    public void SplashLoadsTheGameOnceTheFaderCoversTheScreen()
    {
        Play.Start("0");
        // After 3.1 seconds the splash scene must still be current, and the load message must
        // appear within the next 0.2 seconds, so the scene change falls between 3.1 and 3.3
        // seconds.
        Play.Do("wait 3.1");
        Assert.Equal(0, Host.SceneIndex);
        Assert.Contains("scene 1 loaded: Game", Play.Do("wait 0.2"));
    }

    [Fact]
    public void GameStartsPausedOnTheMainMenuWithTheSavedSkinAndFilledRows()
    {
        // Play.Start turns these spaces into tabs before writing the prefs file, so each line
        // holds tab-separated fields. The assertion below reads the selected material index 2 as
        // "Blue".
        string screen = Play.Start("1", "SelectedMaterial i 2\nVendingMachineSkin_2_Unlocked i 1") + Play.Do("show");

        Assert.True(Play.GM.PauseGame);
        Assert.True(Play.GM.UI_MainMenu.activeSelf);
        Assert.Contains("camera: MenuView", screen);
        Assert.Equal("Blue", Play.GM.VendingMachineRenderer.material.name);
        Assert.Equal(2 * (3 + 123), Host.Objects.Count(o => o.CompareTag("Item")));
        Assert.Contains("MoneyDisplay: $:00,00", screen);
        // The prefs hold no coin entry, so this shows the starting count of five that later tests
        // build on.
        Assert.Contains("CoinsText: Coins: 5", screen);
    }

    [Fact]
    public void EnteringACoinStartsAPlay()
    {
        Play.Start();
        Play.Do("press EnterCoin");

        // The key is read as "coinss", exactly as written. Five starting coins minus the one
        // entered gives 4.
        Assert.Equal(4, PlayerPrefs.GetInt("coinss"));
        Assert.True(Play.Obj("MinusOne").activeSelf);
        Assert.Equal(GameManager.CameraMode.FrontView, Play.GM.CurrentCameraMode);
        Assert.True(Play.Claw.coinInMachine);
        // GetComponentsInChildren includes the RandomBox transform itself, so a length of 2 means
        // exactly one child object sits under it.
        Assert.Equal(2, Play.Obj("RandomBox").GetComponentsInChildren<Transform>().Length);

        Play.Do("wait 2");
        Assert.False(Play.Obj("MinusOne").activeSelf);
        Assert.True(Play.GM.UI_InGame.activeSelf);
        Assert.True(Play.Claw.ControlsMenu.activeSelf);
    }

    [Fact]
    public void AVideoGivesFiveCoins()
    {
        Play.Start();
        // "show" runs in the same Do call, so its screen text is part of the returned string. Ten
        // coins is the starting five plus five from the video.
        Assert.Contains("Coins: 10", Play.Do("press CoinsForVideo", "show"));
    }

    [Fact]
    public void ChoosingControlsShowsThemAndStartsTheTutorial()
    {
        Play.Start();
        // This is the same sequence Play.Playing uses, with Joystick pressed instead of Buttons.
        Play.Do("press EnterCoin", "wait 0.5", "press Joystick");

        Assert.True(Play.Claw.JoystickControls.activeSelf);
        Assert.False(Play.Claw.ButtonControls.activeSelf);
        Assert.False(Play.GM.PauseGame);
        Assert.True(Play.GM.UI_Tut_1.activeSelf);
    }

    [Fact]
    public void TheArrowButtonsMoveTheClawWithMirroredAxes()
    {
        Play.Playing();
        Play.Do("hold Up 0.4", "hold Left 0.4");

        // The precision argument rounds both values to one decimal place. Pressing Up moves the
        // claw along negative z and pressing Left moves it to x of -13, which is the mirroring the
        // test name refers to.
        Assert.Equal(-3, Play.Claw.Claw.position.z, 1);
        Assert.Equal(-13, Play.Claw.Claw.position.x, 1);
        Assert.True(Play.GM.UI_Tut_2.activeSelf);
    }

    [Fact]
    public void ClickingTheHookConnectorDropsTheClawAndPullsItUp()
    {
        Play.Playing();
        Play.Do("click Hook_Connector", "wait 1.5");

        Assert.False(Play.Claw.coinInMachine);
        // After 1.5 seconds the hook is down at height 10 and every hook motor is set to 50. After
        // 2.5 more seconds it is back at 16.5 and reported as up.
        Assert.Equal(10, Play.Claw.ClawHook.position.y, 2);
        Assert.All(Play.Claw.Hooks, h => Assert.Equal(50, h.HJ.motor.targetVelocity));

        Play.Do("wait 2.5");
        Assert.Equal(16.5f, Play.Claw.ClawHook.position.y, 2);
        Assert.True(Play.Claw.ClawIsUp);

        Play.Do("key LeftShift");
        // LeftShift is only pressed once the claw is up, and it sets every hook to opening.
        Assert.All(Play.Claw.Hooks, h => Assert.True(h.Opening));
    }

    [Fact]
    public void WinCheckTellsAWinOrGoesBackToTheMenu()
    {
        Play.Playing();
        // A Space press with nothing touching CheckWin reports a loss after 8.3 seconds and brings
        // back the menu and the EnterCoin button, so a new coin can be entered for the second
        // round.
        string lost = Play.Do("key Space", "wait 8.3");
        Assert.Contains("DID NOT WIN!", lost);
        Assert.Contains("camera: MenuView", Play.Do("show"));
        Assert.True(Play.Obj("EnterCoin").activeSelf);

        // The touch command brings an Item into contact with the object named CheckWin before the
        // 8.3 second check runs.
        Play.Do("press EnterCoin", "wait 0.5", "press Buttons", "key Space", "key Space", "touch Item CheckWin");
        string won = Play.Do("wait 8.3");
        Assert.Contains("DID WIN!", won);
        // Checks that a win does not also print the loss message.
        Assert.DoesNotContain("DID NOT WIN!", won);
    }

    [Fact]
    public void APrizeInTheCatcherIsReviewedOpenedAndCollected()
    {
        Play.Playing();
        // Unity names instantiated copies with a "(Clone)" suffix. Host.Touch is called directly
        // here instead of through the touch command.
        GameObject ball = Host.Objects.First(o => o.name == "SurpriseBall(Clone)");
        Host.Touch(ball, Play.Obj("Catcher"));
        Play.Do("wait 2.5");

        Assert.True(Vector3.Distance(Play.GM.ItemReviewPos.position, ball.transform.position) < 0.25f);
        Assert.True(ball.GetComponent<ObjectRotater>().enabled);
        Assert.True(Play.GM.UI_RotatingBG.activeSelf);

        Play.Do("click Item");
        // The first click on the reviewed ball leaves exactly one of its toys active. The second
        // click collects it.
        Assert.Single(ball.GetComponent<Egg>().Items, toy => toy.activeSelf);

        Play.Do("click Item", "wait 0.01");
        Assert.Equal(1, PlayerPrefs.GetFloat("SurpriseBall"));
        // Unity's == reports destroyed objects as null. The 0.01 second wait lets the destruction
        // take effect first.
        Assert.True(ball == null);
        Assert.Equal(GameManager.CameraMode.MenuView, Play.GM.CurrentCameraMode);
    }

    [Fact]
    public void TheTutorialFollowsThePlayAndClosesElevenSecondsAfterItStarts()
    {
        Play.Playing();
        Play.Do("hold Right 0.1", "key Space", "touch Item CheckWin", "wait 2.6", "touch Item CheckHit");
        Assert.True(Play.GM.UI_Tut_3.activeSelf);

        Play.Do("touch Item DisableArrow");
        Assert.True(Play.GM.UI_Tut_4.activeSelf);

        // The tutorial opened when Buttons was pressed. The hold of 0.1 plus waits of 2.6 and 7.9
        // give 10.6 seconds, when it is still shown. The next 0.4 seconds bring the total to 11.0,
        // when it must be gone.
        Play.Do("wait 7.9");
        Assert.True(Play.GM.UI_Tutorial.activeSelf);
        Play.Do("wait 0.4");
        Assert.False(Play.GM.UI_Tutorial.activeSelf);
    }

    [Fact]
    public void CoinsFlyIntoTheVendingMachineAndAddTheirValue()
    {
        Play.Playing();
        string played = Play.Do("key Keypad1", "click Coin_10c", "key Keypad3", "wait 1", "show");

        Assert.Contains("MoneyDisplay: $:01,60", played);
        // Trim removes any carriage return, so each "sound: InsertCash" line counts once: one per
        // coin inserted.
        Assert.Equal(3, played.Split('\n').Count(l => l.Trim() == "sound: InsertCash"));
        Assert.All(Play.GM.Pool_Coins_1d, c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void ClearCashEmptiesTheMachineAndFlashes()
    {
        Play.Playing();
        Play.Do("key Keypad1", "wait 1", "click ClearCash");

        Assert.Equal("$:00,00", Play.GM.MoneyInVendingMachineTxt.text);
        Assert.Equal(Color.yellow, Play.Obj("ClearCash").GetComponent<MeshRenderer>().material.color);
        Play.Do("wait 1.1");
        // The button turns yellow on the click and is red again 1.1 seconds later.
        Assert.Equal(Color.red, Play.Obj("ClearCash").GetComponent<MeshRenderer>().material.color);

        Play.Do("click NumberButton");
        Assert.Equal(Color.yellow, Play.Obj("NumberButton").GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void ClickingAPriceTagBuysOnlyWithEnoughMoney()
    {
        Play.Playing();
        Play.Do("key Keypad1", "wait 1", "click PriceTag2");

        Assert.Equal(50, Play.GM.MoneyInVendingMachine);
        GameObject bought = Assert.Single(Play.GM.DroppedItems);
        // PriceTag2 drops its item at the drop position of VendingRows[1].
        Assert.Equal(Play.GM.VendingRows[1].ItemDropPosition.position, bought.transform.position);
        Assert.True(bought.GetComponent<VendingItem>().Bought);
        Assert.True(Play.Obj("Handle").GetComponent<HandleRotation>().enabled);

        Play.Do("click PriceTag1");
        // With 50 left, clicking PriceTag1 changes neither the money nor the dropped items.
        Assert.Equal(50, Play.GM.MoneyInVendingMachine);
        Assert.Single(Play.GM.DroppedItems);
    }

    [Fact]
    public void OnlyOneBoughtItemStaysOnReview()
    {
        Play.Playing();
        Play.Do("key Keypad1", "wait 1", "click PriceTag2", "click PriceTag2", "click Item", "wait 2");
        GameObject first = Play.GM.LastReviewedItem.gameObject;

        // Reviewing the second bought item destroys the first one, so only one item is left with
        // GoToItemReview set.
        Play.Do("click Item 2", "wait 0.01");
        Assert.True(first == null);
        Assert.Single(Host.Objects, o => o.GetComponent<VendingItem>()?.GoToItemReview == true);
    }

    [Fact]
    public void CameraViewsUnlockWithAVideoThenCycle()
    {
        Play.Playing();
        Play.Do("press CameraMode");
        Assert.Equal(1, PlayerPrefs.GetInt("CameraModeUnlocked"));
        // The first press only unlocks camera views through a video and leaves the view unchanged.
        // Later presses cycle Top, Side and Front.
        Assert.Equal(GameManager.CameraMode.FrontView, Play.GM.CurrentCameraMode);

        Assert.Contains("camera: Cam_Top", Play.Do("press CameraMode", "show"));
        Assert.Contains("CameraModeText: Unlocked", Play.Do("show"));
        Assert.Contains("camera: Cam_Side", Play.Do("press CameraMode", "show"));
        Assert.Contains("camera: Cam_Front", Play.Do("press CameraMode", "show"));
        Assert.Contains("camera: Cam_Top", Play.Do("key K", "show"));
        Assert.Contains("camera: Cam_Front", Play.Do("key L", "show"));
    }

    [Fact]
    public void SkinsUnlockWithAVideoAndApply()
    {
        Play.Playing();
        Play.Do("press Skins");
        // With default prefs, only the first skin offers Select.
        Assert.Equal(new[] { "Select", "Unlock", "Unlock", "Unlock" }, Enumerable.Range(1, 4).Select(i => Play.Obj("Skin (" + i + ")").transform.Find("Label").GetComponent<Text>().text));

        Assert.Contains("VideoAdHandler: rewarded video watched", Play.Do("press Skin (2)"));
        // Skin (2) is stored under index 1. Unlocking it applies it at once.
        Assert.Equal(1, PlayerPrefs.GetInt("VendingMachineSkin_1_Unlocked"));
        Assert.Equal("Red", Play.GM.VendingMachineRenderer.material.name);

        // An already unlocked skin applies without a video and saves its index as the selection.
        Assert.DoesNotContain("VideoAdHandler", Play.Do("press Skin (1)"));
        Assert.Equal("Classic", Play.GM.VendingMachineRenderer.material.name);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedMaterial"));

        Assert.True(Play.GM.NewSkinsTextObject.activeSelf);
        Play.Do("press Skin (3)", "press Skin (4)");
        // The new-skins notice stays on until Skin (3) and Skin (4) are unlocked as well.
        Assert.False(Play.GM.NewSkinsTextObject.activeSelf);
    }

    [Fact]
    public void PauseTogglesThePauseMenuAndTheMainMenuPauses()
    {
        Play.Playing();
        Play.Do("key Escape");
        Assert.True(Play.GM.PauseGame);
        Assert.True(Play.GM.UI_PauseMenu.activeSelf);

        Play.Do("press Resume");
        Assert.False(Play.GM.PauseGame);
        Assert.True(Play.GM.UI_InGame.activeSelf);

        Play.Do("press Pause", "press MainMenu");
        Assert.True(Play.GM.PauseGame);
        Assert.True(Play.GM.UI_MainMenu.activeSelf);
    }

    [Fact]
    public void ALevelMarksRowsAndFinishesWhenTheirItemsAreCollected()
    {
        Play.Start();
        Play.Do("press LevelSelect");
        // Only Level 1 starts without its lock shown.
        Assert.False(Play.Obj("Level 1").transform.Find("LevelLock").gameObject.activeSelf);
        Assert.True(Play.Obj("Level 2").transform.Find("LevelLock").gameObject.activeSelf);

        Play.Do("press Level 1", "wait 0.5", "press Buttons");
        // Exactly one row is marked as the level item for Level 1, and it shows its arrow.
        VendingRow marked = Assert.Single(Play.GM.VendingRows, r => r.IsLevelItem);
        Assert.True(marked.Arrow.activeSelf);

        Play.Do("key Keypad1", "key Keypad1", "wait 1", "click " + marked.PriceTxt.name, "click Item", "wait 2");
        Play.Do("click PriceTag1", "click Item 2", "wait 0.5");
        Assert.True(Play.GM.UI_LevelFinished.activeSelf);
        Assert.Equal("Next Level", Play.GM.NextContinueLevelButton.text);
        // Collecting the marked row's item finishes the level and saves two levels as unlocked.
        Assert.Equal(2, PlayerPrefs.GetInt("Game_LevelsUnlocked"));

        Play.Do("press Next");
        Assert.Equal(1, Play.GM.CurrentLevel);
        // After Next, CurrentLevel reads 1 and two rows are marked.
        Assert.Equal(2, Play.GM.VendingRows.Count(r => r.IsLevelItem));
    }

    [Fact]
    public void ClearItemsDestroysDroppedItemsAndTogglesPause()
    {
        Play.Playing();
        Play.Do("key Keypad1", "wait 1", "click PriceTag2");
        GameObject bought = Play.GM.DroppedItems[0];

        Play.Do("press ClearItems");
        Assert.True(bought == null);
        Assert.Empty(Play.GM.DroppedItems);
        // ClearItems also opens the pause menu, as the test name says it toggles pause.
        Assert.True(Play.GM.UI_PauseMenu.activeSelf);
    }

    [Fact]
    public void SocialButtonsOpenTheirPagesAndQuit()
    {
        Play.Start();
        string output = Play.Do("press Rate", "press MoreGames", "press Facebook", "press Twitter", "press Quit");

        Assert.Contains("rate prompt shown", output);
        Assert.Contains("more games shown", output);
        Assert.Contains("Application.OpenURL https://www.facebook.com/", output);
        Assert.Contains("Application.OpenURL https://twitter.com/", output);
        Assert.Contains("Application.Quit", output);
    }

    [Fact]
    public async Task APushTokenIsRegisteredOnTheServerAndAMessageNotifies()
    {
        // Port 0 lets the system choose a free port. The house ads link is pointed at it so the
        // registration request reaches this listener.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        vg_interstitial.houseadslink = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
        Play.Start("0");
        Play.Do("token T1");

        // WaitAsync fails after ten seconds instead of hanging when no request arrives. Only the
        // request line is read.
        using (TcpClient client = await server.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10))) {
            Assert.StartsWith("GET /androidpush.php?savedevicecode=T1&bid=", new StreamReader(client.GetStream()).ReadLine());
        }
        server.Stop();
        Assert.Contains("global", FirebaseMessaging.Topics);
        // The text before and after the bar becomes the two arguments of the notification.
        Assert.Contains("FCMManager.sendNotification(Sale, Today)", Play.Do("message Sale | Today"));
    }

    [Fact]
    public void TheUIAnimationDemoTurnsAutoAnimationOffAndLoadsDemo01()
    {
        // Starting the demo scene prints the animation notice, and Host.SceneName shows that the
        // next demo scene was loaded.
        Assert.Contains("GUIAnimSystem: auto animation off", Play.Start("GA UUI - Demo00 (960x600px)"));
        Assert.Equal("GA UUI - Demo01 (960x600px)", Host.SceneName);
    }

    [Fact]
    public void MotionComponentsMoveTheirObjects()
    {
        Play.Playing();
        Assert.False(Play.Obj("Glass").GetComponent<MeshRenderer>().enabled);

        Play.Do("hold Left 0.2");
        // Holding Left also turns the wheel away from a zero x angle.
        Assert.NotEqual(0, Play.Obj("Wheel").transform.eulerAngles.x);

        Play.Do("press Pause", "press MainMenu");
        Assert.False(Play.Obj("HouseAd").activeSelf);
        Play.Do("press MoreApps", "wait 0.5");
        Assert.True(Play.Obj("HouseAd").activeSelf);
        Assert.False(Play.Obj("MoreApps").activeSelf);
        // Half a second after MoreApps, the house ad is shown and scaled past 1, and the MoreApps
        // button is hidden.
        Assert.True(Play.Obj("HouseAd").transform.localScale.x > 1);
    }
}
