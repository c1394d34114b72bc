/*
 * Drives the game through Play and Host by starting a session, sending it scripted steps (button
 * presses, keys, stick moves, waits, touches, messages) and then checking GameManager and claw
 * fields, active panels, stored PlayerPrefs and printed output. Test parallelization is turned off
 * for the whole assembly because every test goes through the static Play, Host and PlayerPrefs,
 * and tests run at the same time would mix that state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules, branches and error paths that play rests on.
/// </summary>
public class GameManagerTests
{
    [Fact]
    public void MoneyShowsAsDollarsAndCentsUpTo9999Cents()
    {
        Play.Start();
        GameManager GM = Play.GM;

        // Cents are split into two-digit groups around a comma: 5 gives 00,05 and 1234 gives
        // 12,34, while 12300 shows that CentsToString itself does not cap large amounts.
        Assert.Equal("$:00,05", GM.CentsToString(5));
        Assert.Equal("$:12,34", GM.CentsToString(1234));
        Assert.Equal("$:123,00", GM.CentsToString(12300));

        // The vending display is expected to stop at $: 99,99, written with a space, once 10000
        // cents have been added.
        GM.AddMoney(10000);
        Assert.Equal("$: 99,99", GM.MoneyInVendingMachineTxt.text);
    }

    [Fact]
    public void FirstStartGrantsFiveCoinsOnlyOnce()
    {
        // The first start shows five coins. Play.Again starts over with the stored coinss of 2
        // still there, and the five coins are not granted a second time.
        Assert.Contains("Coins: 5", Play.Start() + Play.Do("show"));
        PlayerPrefs.SetInt("coinss", 2);

        Assert.Contains("Coins: 2", Play.Again() + Play.Do("show"));
    }

    [Fact]
    public void EnterCoinWithNoCoinsOnlyShowsNoMoney()
    {
        Play.Start("1", "first_time i 1\ncoinss i 0");
        Play.Do("press EnterCoin", "wait 0.5");

        // With no coins, EnterCoin shows only the NoMoney panel: the count stays 0, no coin enters
        // the machine and the main menu stays open.
        Assert.True(Play.Obj("NoMoney").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("coinss"));
        Assert.False(Play.Claw.coinInMachine);
        Assert.True(Play.GM.UI_MainMenu.activeSelf);
    }

    [Fact]
    public void NextTutorialAdvancesOnlyWhenPanelAndStepAgree()
    {
        Play.Start();
        GameManager GM = Play.GM;
        GM.ShowLevel();
        GM.StartTutorial();

        // Without money, step one does not advance. After 100 cents are added it moves to panel 2,
        // and the later tutorialint values check which step number each panel accepts.
        GM.NextTutorial();
        Assert.True(GM.UI_Tut_1.activeSelf);
        GM.AddMoney(100);
        GM.NextTutorial();
        Assert.True(GM.UI_Tut_2.activeSelf);

        GM.tutorialint = 2;
        GM.NextTutorial();
        Assert.True(GM.UI_Tut_2.activeSelf);

        GM.tutorialint = 7;
        GM.NextTutorial();
        Assert.False(GM.UI_Tut_2.activeSelf);

        foreach (int step in new[] { 8, 2, 3 }) {
            GM.tutorialint = step;
            GM.NextTutorial();
        }
        Assert.True(GM.UI_Tut_5.activeSelf);
        GM.tutorialint = 4;
        GM.NextTutorial();
        Assert.False(GM.UI_Tutorial.activeSelf);
    }

    [Fact]
    public void GrabNeedsACoinAndAfterADropOnlyReopensTheClaw()
    {
        Play.Playing();
        // Without a coin, pressing Space twice with a wait between leaves the claw up and not
        // grabbing.
        Play.Do("key Space", "wait 4", "key Space");
        Assert.True(Play.Claw.ClawIsUp);
        Assert.False(Play.Claw.Grabbing);

        Play.Claw.coinInMachine = true;
        Play.Do("key Space");
        Assert.False(Play.Claw.ClawIsUp);
        Assert.False(Play.Claw.Grabbing);
        Assert.True(Play.Claw.coinInMachine);

        // Touching an item with HookCol during the drop ends the downward move and starts closing
        // the hooks while the hook is still above a height of 10.
        Play.Do("key Space", "wait 0.3", "touch Item HookCol");
        Assert.False(Play.Claw.GrabDown);
        Assert.True(Play.Claw.Hooks[0].Closing);
        Assert.True(Play.Claw.ClawHook.position.y > 10);
    }

    [Fact]
    public void TheClawStaysInBoundsAndStillWhileDroppingOrPaused()
    {
        Play.Start();
        Play.Do("press EnterCoin", "wait 0.5", "press Joystick", "axis -1 -1 5");
        // Holding the stick toward one corner and then the other ends at the limits on both axes,
        // within the small ranges these asserts allow.
        Assert.InRange(Play.Claw.Claw.position.x, -7.55f, -7.4f);
        Assert.InRange(Play.Claw.Claw.position.z, 2.85f, 3.05f);

        Play.Do("axis 1 1 10");
        Assert.InRange(Play.Claw.Claw.position.x, -22.5f, -22.4f);
        Assert.InRange(Play.Claw.Claw.position.z, -5.7f, -5.55f);

        // Stick input while paused and while dropping must leave x where it was.
        Play.Do("key Escape", "axis -1 0 1", "key Escape", "key Space", "axis -1 0 1");
        Assert.InRange(Play.Claw.Claw.position.x, -22.5f, -22.4f);
    }

    [Fact]
    public void APrizeCaughtWhilePausedIsJustRemoved()
    {
        Play.Start();
        GameObject item = Host.Objects.First(o => o.CompareTag("Item"));
        Host.Touch(item, Play.Obj("Catcher"));
        Play.Do("wait 0.01");

        // item == null holds once the item is destroyed, because the Object equality operator
        // treats a destroyed object as null.
        Assert.True(item == null);
        Assert.Equal(0, Play.GM.ItemsBought);
        Assert.Equal(GameManager.CameraMode.MenuView, Play.GM.CurrentCameraMode);
    }

    [Fact]
    public void EscapeIsIgnoredOnResultMenuLevelAndSkinsScreens()
    {
        Play.Start();
        GameManager GM = Play.GM;
        // Escape leaves the level select, main menu and skins screens open. On the level finished
        // screen it does not open the pause menu.
        Play.Do("key Escape", "press LevelSelect", "key Escape");
        Assert.True(GM.UI_LevelSelection.activeSelf);

        Play.Do("press Back", "key Escape");
        Assert.True(GM.UI_MainMenu.activeSelf);

        Play.Do("press EnterCoin", "wait 0.5", "press Buttons", "press Skins", "key Escape");
        Assert.True(GM.UI_SkinsMenu.activeSelf);

        GM.CloseAllMenus_UI();
        GM.UI_LevelFinished.SetActive(true);
        Play.Do("key Escape");
        Assert.False(GM.UI_PauseMenu.activeSelf);
    }

    /// <summary>
    /// Returns the first item on the given row that has not been bought. First throws if the row
    /// has none left, so each call must leave at least one item available.
    /// </summary>
    static VendingItem ItemOf(VendingRow row) =>
        Host.Objects.Select(o => o.GetComponent<VendingItem>()).First(i => i != null && i.VR == row && !i.Bought);

    [Fact]
    public void FinishingALevelKeepsAHigherUnlockAndAsksForARatingEveryThirdTime()
    {
        Play.Start("1", "Game_LevelsUnlocked i 5\nShowRateMe i 2");
        GameManager GM = Play.GM;
        GM.CurrentLevel = 1;
        GM.ShowLevel();

        ItemOf(GM.VendingRows[0]).RemoveItem();
        Play.Do("wait 0.5");
        Assert.False(GM.UI_LevelFinished.activeSelf);

        ItemOf(GM.VendingRows[1]).RemoveItem();
        // Starting with ShowRateMe 2, this finish shows the rate prompt. Game_LevelsUnlocked stays
        // 5 instead of dropping to the level just played.
        Assert.Contains("rate prompt shown", Play.Do("wait 0.5"));
        Assert.True(GM.UI_LevelFinished.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("Game_LevelsUnlocked"));

        GM.CurrentLevel = 3;
        GM.ShowLevel();
        GM.VendingRows.Where(r => r.IsLevelItem).ToList().ForEach(r => ItemOf(r).RemoveItem());
        // The next finish shows the house interstitial instead of a rate prompt.
        string output = Play.Do("wait 0.5");
        Assert.Contains("house interstitial", output);
        Assert.DoesNotContain("rate prompt", output);
    }

    [Fact]
    public void NextLevelAfterTheLastLevelPlaysTheLastAgain()
    {
        Play.Start("1", "Game_LevelsUnlocked i 5");
        Play.Do("press LevelSelect", "press Level 5", "wait 0.5", "press Buttons");
        GameManager GM = Play.GM;
        GM.VendingRows.Where(r => r.IsLevelItem).ToList().ForEach(r => ItemOf(r).RemoveItem());
        Play.Do("wait 0.5");
        Assert.Equal("Next Level", GM.NextContinueLevelButton.text);

        // After choosing button Level 5, pressing Next keeps CurrentLevel at 4 with the two
        // level-item rows set up again, which is the last level replaying.
        Assert.DoesNotContain("cannot do", Play.Do("press Next"));
        Assert.Equal(4, GM.CurrentLevel);
        Assert.Equal(2, GM.VendingRows.Count(r => r.IsLevelItem));
        Assert.True(GM.UI_InGame.activeSelf);
    }

    [Fact]
    public void EndlessModeFinishesAfterTheFourthItemWithContinue()
    {
        Play.Start();
        GameManager GM = Play.GM;
        GM.EndlessMode = true;

        // In endless mode, three items from the first row do not finish the level, but a fourth
        // from the second row does.
        for (int i = 0; i < 3; i++) {
            ItemOf(GM.VendingRows[0]).RemoveItem();
            Play.Do("wait 0.01");
        }
        Play.Do("wait 0.5");
        Assert.False(GM.UI_LevelFinished.activeSelf);

        ItemOf(GM.VendingRows[1]).RemoveItem();
        Play.Do("wait 0.5");
        Assert.True(GM.UI_LevelFinished.activeSelf);
        Assert.Equal("Continue", GM.NextContinueLevelButton.text);
        // Endless mode offers Continue instead of Next Level, and Game_LevelsUnlocked reads 1
        // afterwards.
        Assert.Equal(1, PlayerPrefs.GetInt("Game_LevelsUnlocked"));
    }

    [Fact]
    public void MessagesWithoutTitleOrBodyAreNotShownButFlaggedOnce()
    {
        Play.Start("0");
        // This read clears any received flag left over from earlier tests.
        FCMBridge.CheckNotificationReceivedFlag();

        // A message with an empty title and one with an empty body never reach sendNotification.
        // The flag is still raised, and reading it clears it, so the second read is false.
        Assert.DoesNotContain("sendNotification", Play.Do("message  | Body", "message Title |"));
        Assert.True(FCMBridge.CheckNotificationReceivedFlag());
        Assert.False(FCMBridge.CheckNotificationReceivedFlag());
    }
}
