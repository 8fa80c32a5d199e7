/*
 * Covers the leaderboard button, the countdown clock, and the shared services the features use:
 * the confirm dialog, the waiting overlay, localization, the wallet and stored timestamps. The
 * constructor clears PlayerPrefs and logs Facebook out before every test. The countdown tests step
 * frames by hand with Engine.Frame and use real sleeps where an interval is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// L1 leaderboard button, T1 countdown clock, and the rules of the shared services that the jobs rest on.
public class SharedTests
{
    public SharedTests()
    {
        PlayerPrefs.DeleteAll();
        FB.IsLoggedIn = false;
    }

    static void Tap(LeaderboardNew board)
    {
        // OnMouseUpAsButton is non-public, so a click is simulated by calling it through
        // reflection.
        typeof(LeaderboardNew).GetMethod("OnMouseUpAsButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(board, null);
    }

    [Fact]
    public void L1_LeaderboardShowsNewButtonOrOpensBoardWhenLoggedIn()
    {
        var board = (LeaderboardNew)Scenes.Build("LeaderboardNew");
        Tap(board);
        // When logged out, the tap shows the new button and plays the click sound.
        Assert.True(board.NewBotton.activeSelf);
        Assert.True(GameObject.Find("SoundClick").GetComponent<AudioSource>().isPlaying);

        FB.IsLoggedIn = true;
        board = (LeaderboardNew)Scenes.Build("LeaderboardNew");
        Tap(board);
        Assert.False(board.NewBotton.activeSelf);
        // When logged in, the tap hides the button and loads the board scene, which is checked
        // after one frame.
        Engine.Frame();
        Assert.Equal("NewLeaderBoard", SceneManager.loaded.Last());
    }

    [Fact]
    public void T1_CountDownReportsDownToMinusOneOncePerTickThenStops()
    {
        var counts = new List<int>();
        CountDownNumber clock = CountDownNumber.CreateClockInstance(false);
        // With a zero interval the clock reports once per frame, from 1 down to -1, and stops; the
        // extra frames add nothing.
        clock.StartCount(0, 1, counts.Add);
        for (int i = 0; i < 5; i++) Engine.Frame();
        Assert.Equal(new[] { 1, 0, -1 }, counts);
        Assert.False(clock.IsCounting);

        counts.Clear();
        // With a 0.2-second interval, two frames after 250 ms give only the first report. Another
        // 250 ms give the next, so extra frames cannot speed the count up.
        clock.StartCount(0.2f, 1, counts.Add);
        Thread.Sleep(250);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(new[] { 1 }, counts);
        Thread.Sleep(250);
        Engine.Frame();
        Assert.Equal(new[] { 1, 0 }, counts);
    }

    [Fact]
    public void CountDownPausesResumesAndStops()
    {
        var counts = new List<int>();
        CountDownNumber clock = CountDownNumber.CreateClockInstance(false);
        clock.StartCount(0, 5, counts.Add);
        Engine.Frame();
        // While paused, a frame adds nothing; resuming gives 4, and after StopCount no further
        // values arrive.
        clock.PauseCount();
        Engine.Frame();
        Assert.Equal(new[] { 5 }, counts);
        clock.ResumeCount();
        Engine.Frame();
        clock.StopCount();
        Engine.Frame();
        Assert.Equal(new[] { 5, 4 }, counts);
    }

    [Fact]
    public void ConfirmShowsNoOnlyForAQuestionAndRunsActionAfterClosing()
    {
        Scenes.Build("LeaderboardNew");
        DialogConfirm dialog = DialogConfirm.Instance;
        // With only a message, Show hides the No button.
        dialog.Show("Done");
        Assert.False(dialog.btnNo.gameObject.activeSelf);
        bool openWhenRun = true;
        // The action records whether the dialog is still active. False means Yes closes the dialog
        // before running the action.
        dialog.Show("Sure?", () => openWhenRun = dialog.gameObject.activeSelf);
        Assert.Equal("Sure?", dialog.txtMessage.text);
        Assert.True(dialog.btnNo.gameObject.activeSelf);
        dialog.btnYes.onClick.Invoke();
        Assert.False(openWhenRun);

        bool yes = false, no = false;
        dialog.Show("Sure?", () => yes = true, () => no = true);
        Assert.True(dialog.btnNo.gameObject.activeSelf);
        // No closes the dialog and runs only the second action.
        dialog.btnNo.onClick.Invoke();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(no);
        Assert.False(yes);
    }

    [Fact]
    public void WaitingHideShowsOnlyAMessageGiven()
    {
        Scenes.Build("LeaderboardNew");
        UIWating.Instance.Show();
        // Hiding with an empty message opens no dialog; a non-empty one is shown in the confirm
        // dialog.
        UIWating.Instance.Hide("");
        Assert.False(UIWating.Instance.gameObject.activeSelf);
        Assert.False(DialogConfirm.Instance.gameObject.activeSelf);
        UIWating.Instance.Show();
        UIWating.Instance.Hide("Done");
        Assert.True(DialogConfirm.Instance.gameObject.activeSelf);
        Assert.Equal("Done", DialogConfirm.Instance.txtMessage.text);
    }

    [Fact]
    public void LocalizationFormatsArgumentsAndGivesUnknownKeyBack()
    {
        LocalizationManager texts = LocalizationManager.Instance;
        Assert.Contains("70000", texts.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000));
        Assert.DoesNotContain("{0}", texts.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 4));
        // An unknown key is returned as is, and its arguments are ignored.
        Assert.Equal("no_such_key", texts.GetLocalizedValue("no_such_key", 1));
    }

    [Fact]
    public void WalletAddsAmountAsGivenAndChecksWhatIsHeld()
    {
        PlayerPrefs.SetInt("Gold", 500);
        // A negative amount subtracts: 500 - 200 = 300.
        GoldInapp.Instance.UpdateGold(-200, SpendGold.DonateClan);
        GoldInapp.Instance.UpdateCrystal(3, CollectCrystal.Event);
        Assert.Equal(300, PlayerPrefs.GetInt("Gold"));
        // The checks are inclusive: holding exactly 300 passes for 300 but not for 301.
        Assert.True(GoldInapp.Instance.CheckGold(300));
        Assert.False(GoldInapp.Instance.CheckGold(301));
        Assert.True(GoldInapp.Instance.CheckCrystal(3));
        Assert.False(GoldInapp.Instance.CheckCrystal(4));
    }

    [Fact]
    public void TimestampReadsDefaultUntilWritten()
    {
        DateTime now = DateTime.UtcNow, later = now.AddSeconds(300);
        // Until the key is written, the default passed in is returned.
        Assert.Equal(now, ItemManager.Instance.ReadTimestamp("T", now));
        ItemManager.Instance.WriteTimestamp("T", later);
        Assert.Equal(later, ItemManager.Instance.ReadTimestamp("T", now));
    }
}
