/*
 * Drives the home screen through the Play helper: each test starts from Play.Fresh, opens or boots
 * into a scene with a save shaped by a setup delegate, then types commands and checks the printed
 * lines, the saved GameData and which objects are active. Some tests keep the save folder that
 * Fresh returns and call Fresh again on it, so they can check what survives a pause and a restart.
 * Most checks match printed text by label path and wording, so renaming a label or changing its
 * text breaks them.
 */
using System;
using System.IO;
using System.Linq;
using Game.Example;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// First throws when no live object has the name, so a missing object fails the test at once
    /// instead of yielding null.
    /// </summary>
    static GameObject Find(string name) => Host.LiveObjects.First(go => go.name == name);

    /// <summary>
    /// Read on each use, so it follows whatever Play.Data.exp holds at that moment.
    /// </summary>
    static int MaxAct => MasterTable<LevelTable>.instance.getLevelData(Play.Data.exp).act;

    [Fact]
    public void NewPlayerPlaysTheTutorialThenComesHome()
    {
        Play.Fresh();
        // Boot.Start is used here rather than StartPersistent, and the tutorial path follows from
        // it.
        Boot.Start();
        string shown = Play.Do("wait 6");
        Assert.Equal(ScenarioScene.SCENE_NAME, Play.Scene);
        Assert.Contains("TUTORIAL", shown);
        Assert.Contains("Panel_0", shown);
        // Taps at most eight times and stops as soon as home is active; every tap's output is
        // appended so the later checks see all panels shown along the way.
        for (int i = 0; i < 8 && Play.Scene != HomeScene.SCENE_NAME; i++) shown += Play.Do("tap", "wait 6");
        Assert.Contains("Panel_3", shown);
        Assert.Equal(HomeScene.SCENE_NAME, Play.Scene);
        Assert.Contains("まずはメムメムちゃんを", shown);
        Assert.Equal(1, Play.Data.scoreData.loop);
    }

    [Fact]
    public void ReturningPlayerGoesStraightHome()
    {
        Play.Fresh();
        Boot.StartPersistent();
        // Set after boot but before the title scene loads, so the title scene reads a returning
        // player.
        Play.Data.scoreData.loop = 1;
        Host.LoadScene(TitleScene.SCENE_NAME);
        string shown = Play.Do("wait 3");
        Assert.Equal(HomeScene.SCENE_NAME, Play.Scene);
        Assert.DoesNotContain("TUTORIAL", shown);
    }

    [Fact]
    public void HomeShowsTheSavedStatus()
    {
        Play.Fresh();
        // With exp 100 the level table gives level 3 with 80 left to the next, and act 4 shows
        // against a cap of 12 for that level.
        Play.Home(d => { d.exp = 100; d.playerExp = 25; d.act = 4; d.candy = 2; d.assessment = 3; });
        string shown = Play.Shown;
        Assert.Contains("Level/Value: 3", shown);
        Assert.Contains("Level/Next: あと80", shown);
        Assert.Contains("Act/Value: 4/12", shown);
        Assert.Contains("Rank/Value: 2", shown);
        Assert.Contains("Rank/Next: あと35", shown);
        Assert.Contains("CandyButton/Count: 2", shown);
        Assert.Contains("Assessment/Days: 3", shown);
        Assert.Contains("Boss/Level: Lv3", shown);
        Assert.True(Find("GreenBalloon").activeSelf);
        Assert.Contains("MemuType:Walk", shown);

        Play.Fresh();
        // Second case on a new engine: low act, assessment 0 and a large playerExp, which shows
        // the rank as MAX, the warning and the tired pose.
        Play.Home(d => { d.act = 2; d.assessment = 0; d.playerExp = 1000; });
        shown = Play.Shown;
        Assert.Contains("RedBalloon/Gap: 2Lv", shown);
        Assert.Contains("Rank/Next: MAX", shown);
        Assert.True(Find("Warning").activeSelf);
        Assert.Contains("MemuType:Tired", shown);
    }

    [Fact]
    public void EachHintShowsOnceAndIsKept()
    {
        // The save folder is kept so the second half can restart on the same save.
        string save = Play.Fresh();
        Play.Open(HomeScene.SCENE_NAME, d => { d.scoreData.loop = 2; d.assessment = 0; d.tutorialList[0] = 1; });
        string shown = Play.Shown;
        Assert.Contains("じしんをうしなった", shown);
        // Showing the hint marks it in tutorialList; the array is the whole list after this one
        // visit.
        Assert.Equal(new[] { 1, 0, 1, 1 }, Play.Data.tutorialList);
        // Pausing before the restart writes the marks to the save folder.
        Play.Do("pause");

        Play.Fresh(save);
        Play.Open(HomeScene.SCENE_NAME, d => d.scoreData.training = 1);
        shown = Play.Shown;
        Assert.Contains("くりかえしとっくんして", shown);
        // The first visit's hint stays hidden because its mark was kept across the restart.
        Assert.DoesNotContain("じしんをうしなった", shown);
        Assert.True(CheckTutorial.Check(TutorialType.Result) == false);
    }

    [Fact]
    public void ActComesBackWithTimeEvenWhileClosed()
    {
        string save = Play.Fresh();
        Play.Home(d => d.act = 4);
        Assert.Contains("RecoveryTime: あと2:59", Play.Shown);
        Assert.Contains("RecoveryTime: あと2:58", Play.Do("wait 1"));
        Assert.Contains("Act/Value: 5/10", Play.Do("wait 180"));
        var act = Singleton<UserDataManager>.instance.act;
        // Act shows 5 of 10, so five points are missing: the seconds left on the current one plus
        // four full recovery periods.
        Assert.Equal(act.GetSec() + 4 * ActRecovery.RECOVERY_SEC, act.GetActTime());
        Play.Do("pause");

        string prefs = Path.Combine(save, "PlayerPrefs.json");
        string hoursAgo = DateTime.UtcNow.AddHours(-5).ToString("o");
        // Rewrites the saved actTime to five hours ago, so after the restart the time spent closed
        // has to refill act on its own.
        File.WriteAllText(prefs, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(prefs), "\"actTime\":\\s*\"[^\"]*\"", "\"actTime\":\"" + hoursAgo + "\""));
        Play.Fresh(save);
        Play.Home();
        Assert.Equal(MaxAct, Play.Data.act);
        Assert.Equal(0, Singleton<UserDataManager>.instance.act.GetActTime());
        Assert.False(Find("RecoveryTime").activeSelf);
        // After the skip, the remaining time is MaxAct full recovery periods, the time an empty
        // bar needs.
        Play.Do("wait 600", "HomeScene.OnSkip");
        Assert.Equal(MaxAct * ActRecovery.RECOVERY_SEC, Singleton<UserDataManager>.instance.act.GetActTime());
    }

    [Fact]
    public void TapsWalkThenRunThenBowAndRest()
    {
        Play.Fresh();
        Play.Home();
        // The first tap walks, the next nine run, the eleventh bows, the twelfth does nothing, and
        // after five seconds a tap walks again.
        string shown = Play.Do("MemuHomeAction.TapMemu");
        Assert.Contains("MemuType:Walk", shown);
        for (int i = 0; i < 9; i++) Assert.Contains("MemuType:Run", Play.Do("MemuHomeAction.TapMemu"));
        Assert.Contains("MemuType:Dogeza", Play.Do("MemuHomeAction.TapMemu"));
        Assert.DoesNotContain("MemuType:", Play.Do("MemuHomeAction.TapMemu"));
        Play.Do("wait 5");
        Assert.Contains("MemuType:Walk", Play.Do("MemuHomeAction.TapMemu"));
    }

    [Fact]
    public void SettingsPagesOpenAndClose()
    {
        Play.Fresh();
        Play.Home();
        GameObject settings = Find("Settings");
        Play.Do("HomeScene.OnClickSettings");
        Assert.True(settings.activeSelf);
        // Each page replaces the menu, and cancel brings the menu back.
        foreach (string page in new[] { "Question", "TermsOfService", "PrivacyPolicy", "CommercialCode" })
        {
            Play.Do("Setting.OnTap" + page);
            Assert.True(Find(page + "Page").activeSelf);
            Assert.False(Find("Menu").activeSelf);
            Play.Do("Setting.OnTapCancel");
            Assert.False(Find(page + "Page").activeSelf);
            Assert.True(Find("Menu").activeSelf);
        }
        // Cancel from the menu closes the settings, and the close button does the same.
        Play.Do("Setting.OnTapCancel");
        Assert.False(settings.activeSelf);
        Play.Do("HomeScene.OnClickSettings", "HomeScene.OnClickSettingsClose");
        Assert.False(settings.activeSelf);
    }

    [Fact]
    public void CandyFillsActOnlyWhileThereIsCandy()
    {
        string save = Play.Fresh();
        Play.Home(d => { d.act = 3; d.candy = 2; });
        Assert.True(Find("CandyButton").activeSelf);
        // One candy fills act to the cap and uses one candy; with act full, the button hides.
        Assert.Contains("Act/Value: 10/10", Play.Do("Candy.OnTapCandy"));
        Assert.Equal(1, Play.Data.candy);
        Assert.False(Find("CandyButton").activeSelf);

        Play.Fresh(save);
        Play.Home(d => d.act = MaxAct - 1);
        Assert.True(Find("CandyButton").activeSelf);
        // 181 seconds bring back the one missing point, so act is full and the button hides.
        Play.Do("wait 181");
        Assert.False(Find("CandyButton").activeSelf);
        Assert.Contains("no active Candy", Play.Do("Candy.OnTapCandy"));
        Assert.Equal(1, Play.Data.candy);
        Play.Data.act = 3;
        Play.Data.candy = 0;
        // With no candy and act below the cap, the button stays hidden after the scene reloads.
        Play.Do("LoadingManager.ChangeScene HomeScene", "wait 2");
        Assert.False(Find("CandyButton").activeSelf);
    }

    [Fact]
    public void OnlyPaidPurchasesAreDelivered()
    {
        Play.Fresh();
        Play.Home();
        Assert.Equal(0, Play.Data.candy);
        Store.Billing.MarkPaid("CANDY", 3);
        UnityEngine.Object.FindObjectOfType<PurchaseItem>().Check();
        Assert.Equal(3, Play.Data.candy);
        // A second check delivers nothing more, so a paid purchase is delivered once.
        UnityEngine.Object.FindObjectOfType<PurchaseItem>().Check();
        Assert.Equal(3, Play.Data.candy);
    }

    [Fact]
    public void EnteringHomeLogsTheSavedValues()
    {
        Play.Fresh();
        // The log keys count from one: itemList[5] is logged as item_6 and avatarList[16] as
        // avatar_17.
        Play.Home(d => { d.exp = 100; d.candy = 4; d.itemList[5] = 2; d.avatarList[16] = 1; });
        string shown = Play.Shown;
        Assert.Contains("analytics user_data level=3 rank=1", shown);
        Assert.Contains("candy=4 cookie=0 item_1=0", shown);
        Assert.Contains("item_6=2 avatar_1=1", shown);
        Assert.Contains("avatar_17=1", shown);
    }
}
