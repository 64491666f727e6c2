/*
 * Drives the boss assessment through the Play and Host helpers. Each test starts with Play.Fresh,
 * sets GameData fields in the Home or Open callback, runs named actions and waits through Play.Do,
 * and checks the text they produce, the saved GameData and the scene reached. Where a random draw
 * decides the outcome, the seed is fixed first with Host.SetSeed. Several tests call
 * ReelStopAction or AddAngryTime directly instead of tapping, to reach exact anger values. One
 * test edits a shared boss table entry and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AssessmentTests
{
    /// <summary>
    /// These are looked up on every access, so after Play.Fresh or a scene change they find the
    /// objects that exist at that moment, not stale ones.
    /// </summary>
    private static AssessmentScene Round => UnityEngine.Object.FindObjectOfType<AssessmentScene>();
    private static TimerController Timer => UnityEngine.Object.FindObjectOfType<TimerController>();
    private static UserDataManager Manager => Singleton<UserDataManager>.instance;

    /// <summary>Taps through scenario lines until the scene is reached.</summary>
    private static void TapUntil(string scene)
    {
        // At most 12 taps, each followed by 5 seconds, so a scenario that never reaches the scene
        // fails the assert below instead of looping forever.
        for (int i = 0; i < 12 && Play.Scene != scene; i++) Play.Do("tap", "wait 5");
        Assert.Equal(scene, Play.Scene);
    }

    /// <summary>A round against the first boss, opened straight away (reels not started).</summary>
    private static void OpenRound(Action<GameData> setup = null)
    {
        // loop is set before the caller's setup runs, so a setup can still override it.
        Play.Open(AssessmentScene.SCENE_NAME, data =>
        {
            data.scoreData.loop = 1;
            setup?.Invoke(data);
        });
    }

    [Fact]
    public void SkipAsksThenNeedsTenActAndPlaysTheBossScenario()
    {
        Play.Fresh();
        Play.Home(data => data.act = 9);
        Assert.Contains("やる気10消費して査定を受けますか？", Play.Do("HomeScene.OnSkipCheck"));
        Play.Do("TextDialog.OnNo");
        // With act at 9 the Yes answer is refused and act stays unchanged; the next step shows
        // that 10 is enough and is spent down to 0.
        Assert.Contains("やる気が足りません。", Play.Do("HomeScene.OnSkipCheck", "TextDialog.OnYes"));
        Assert.Equal(9, Play.Data.act);

        Play.Data.act = 10;
        // The 6-second wait gives the scenario scene time to open before its output is checked.
        string text = Play.Do("HomeScene.OnSkipCheck", "TextDialog.OnYes", "wait 6");
        Assert.Equal(0, Play.Data.act);
        Assert.Equal(ScenarioScene.SCENE_NAME, Play.Scene);
        Assert.Equal("ASSESSMENT_START_1", Manager.sceneDeliveryData.GetScenarioID());
        Assert.Contains("♪ BGM bgm_assessment", text);
        Assert.Contains("Chara_senpai: [senpai]", text);
        Assert.Contains("Chara_memu/Costume_0: (idle 03_panic)", text);
        Assert.Contains("VS オニ課長", text);
        TapUntil(AssessmentScene.SCENE_NAME);
    }

    [Fact]
    public void FirstTapStartsTheReelsAndEachLaterTapStopsTheNext()
    {
        Play.Fresh();
        OpenRound(data => data.exp = 90);
        Assert.Contains("BossName: オニ課長  Lv3", Play.Shown);
        string text = Play.Do("AssessmentScene.OnTap", "wait 2.35");
        // Splitting on the sound line and subtracting one counts its occurrences: one start sound
        // for each of the three reels.
        Assert.Equal(3, text.Split("♪ SE se_ReelStart").Length - 1);
        Assert.Contains("Timer/Time: 24", text);

        text = Play.Do("AssessmentScene.OnTap", "wait 7");
        Assert.Contains("ActionText: あやまる", text);
        Assert.Contains("♪ SE se_VeryGood", text);
        // Anger grew with the time and the apology (stat 4, same level) took 4 off.
        var reels = Host.LiveObjects.Select(go => go.GetComponent<SlotReelController>()).Where(r => r != null).ToList();
        // Three reels exist, and the second tap has stopped exactly one of them.
        Assert.Equal((3, 1), (reels.Count, reels.Count(r => r.isStop_)));
        Assert.InRange(Timer.GetAngryTime(), 7.55f - 4f - 0.2f, 7.55f - 4f + 0.2f);

        // A pose asked for twice before it ends calls back once.
        MemuSpine memu = UnityEngine.Object.FindObjectOfType<MemuSpine>();
        int ends = 0;
        memu.SetAnimation(MemuFace.shy, MemuBody.idle, () => ends++);
        memu.SetAnimation(MemuFace.shy, MemuBody.idle, () => ends++);
        Host.Run(3f);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void WinAdvancesTheBossSavesAndGoesHomeThroughTheClearScenarios()
    {
        Play.Fresh();
        OpenRound(data => { data.exp = 90; data.playerExp = 60; data.missAssessment = 0; data.assessment = -1; });
        // The first tap starts the reels, the second stops one, and the 26-second wait lets the
        // round run to its win.
        string text = Play.Do("AssessmentScene.OnTap", "wait 2.35", "AssessmentScene.OnTap", "wait 26");
        Assert.Contains("TextImage: [TextImage_Win]", text);
        GameData data = Play.Data;
        // The win moves to boss 2, clears exp and missAssessment, and raises loop from 1 to 2.
        Assert.Equal((2, 0, 0, 2), (data.bossId, data.exp, data.missAssessment, data.scoreData.loop));
        // The 60 set up plus 3 * 5 = 15 gives an expected 75.
        Assert.Equal(60 + 3 * 5, data.playerExp);
        Assert.Equal(6, data.assessment);
        Assert.Equal(1, data.scoreData.assessment);
        // The save is checked as raw JSON text under the gameData key, which proves it was
        // written, not just changed in memory.
        Assert.Contains("\"bossId\":2", PlayerPrefs.GetString("gameData"));

        text = Play.Do("AssessmentScene.OnTap", "wait 8");
        Assert.Contains("ASSESSMENT_CLEAR_0", text);
        Assert.Contains("ScenarioBase(Clone)/Footer/TextBox/Line", text);
        TapUntil(ScenarioScene.SCENE_NAME);
        Assert.Equal("ASSESSMENT_CLEAR_1", Manager.sceneDeliveryData.GetScenarioID());
        TapUntil(HomeScene.SCENE_NAME);
    }

    [Fact]
    public void LoseShowsTheFinishMoveCostsActAndGoesHome()
    {
        Play.Fresh();
        OpenRound(data => data.act = 3);
        // With no second tap no reel stops, so the round runs on until the boss's finish move
        // plays.
        string text = Play.Do("AssessmentScene.OnTap", "wait 23");
        Assert.Contains("Boss_1: (finish_move)", text);
        Assert.Contains("EffectFront: (finish_move)", text);
        text = Play.Do("wait 4");
        Assert.Contains("MemuGhost: [ghost]", text);
        Assert.Contains("TextImage: [TextImage_Lose]", text);
        GameData data = Play.Data;
        // Act falls from 3 to 0, the miss count goes to 1, and the boss stays at 1.
        Assert.Equal((0, 1, 5, 1, 1), (data.act, data.missAssessment, data.assessment, data.bossId, data.scoreData.assessment));

        // Each finish move calls back once, whatever came before and for both its effects.
        BossSpine boss = UnityEngine.Object.FindObjectOfType<BossSpine>();
        int ends = 0;
        for (int i = 1; i <= 2; i++)
        {
            boss.SetAnimation(BossMove.idle);
            boss.SetAnimation(BossMove.finish_move, () => ends++);
            Host.Run(3f);
            Assert.Equal(i, ends);
        }

        text = Play.Do("AssessmentScene.OnTap", "wait 2");
        Assert.Equal(HomeScene.SCENE_NAME, Play.Scene);
        // The dialog shows the full cost of 5 although act only fell from 3 to 0.
        Assert.Contains("Act/Value: -5", text);
        Assert.Contains("Assessment/Value: +5日", text);
        Assert.DoesNotContain("査定クリア!", text);
    }

    [Fact]
    public void ResultDialogShowsTheDropsThenTheResultThenTheRankUp()
    {
        Play.Fresh();
        Play.Home(data =>
        {
            data.playerExp = 20;
            // The result holds one costume (index 14) and one item (index 0); each gives a "get"
            // page before the result page.
            var result = new GameData { playerExp = 5, assessment = 6, avatarList = new int[17], itemList = new int[6] };
            result.avatarList[14] = 1;
            result.itemList[0] = 1;
            Manager.SetAssessmentDeliveryData(result);
            // This flag marks the result as coming from an assessment, which is what makes the
            // clear band appear.
            Manager.sceneDeliveryData.SetIsAssessment(true);
        });
        string text = Play.Shown;
        Assert.Contains("GetBase/Title: 衣装ゲット!", text);
        Assert.Contains("「ドレス」を手に入れた!", text);
        text = Play.Do("ResultDialog.OnTapNext");
        Assert.Contains("GetBase/Title: どうぐゲット!", text);
        Assert.Contains("「おまんじゅう」を手に入れた!", text);
        text = Play.Do("ResultDialog.OnTapNext");
        Assert.Contains("ResultBase/Title: 結果", text);
        Assert.Contains("PlayerExp/Value: +5", text);
        Assert.Contains("Assessment/Value: +6日", text);
        Assert.Contains("AssessmentClearBand/Label: 査定クリア!", text);
        // The result adds 5 player exp to the 20 set up, and closing it shows the rank change from
        // 1 to 2.
        text = Play.Do("ResultDialog.OnTapOk");
        Assert.Contains("ランクアップ!", text);
        Assert.Contains("Ranks: 1 → 2", text);
        Assert.Contains("新しいとっくん「ボールキャッチ」が", text);
        Play.Do("ResultDialog.OnTapOk", "wait 1");
        Assert.StartsWith("! ", Play.Do("ResultDialog.OnTapOk"));
        Assert.Equal(HomeScene.SCENE_NAME, Play.Scene);

        // A round lost later in the session hands over its changes as GameEnd does: no band then.
        Manager.SetAssessmentDeliveryData(new GameData { act = -5, assessment = 5 });
        text = Play.Do("LoadingManager.ChangeScene HomeScene", "wait 2");
        Assert.Contains("Act/Value: -5", text);
        Assert.DoesNotContain("査定クリア!", text);
    }

    [Fact]
    public void AngerStartsFromTheLevelGapAndActionsLowerItByStatPlusGapWithAFloor()
    {
        // The table entry is a shared object, so the level change reaches the round and must be
        // undone in the finally block, or later tests would face a level-12 boss.
        BossData boss = MasterTable<BossTable>.instance.getBossData(3);
        int level = boss.level;
        boss.level = 12; // the player (level 1) 11 below: gap -1.1
        try
        {
            Play.Fresh();
            OpenRound(data => data.bossId = 3);
            Assert.Equal(4.8f, Timer.GetAngryTime(), 3); // the start is capped at 4.8
            (PictureType type, float anger, string se)[] steps =
            {
                (PictureType.Hide, 4.7f, "se_Bad"),         // 1 - 1.1 < 0.1: the floor 0.1
                (PictureType.Apologize, 3.8f, "se_Good"),   // 2 - 1.1
                (PictureType.Hyouta, 2.9f, "se_Good"),      // 2 - 1.1, first gourd: a balloon
                (PictureType.Coax, 0f, "se_VeryGood"),      // 4 - 1.1, anger never below 0
            };
            foreach (var step in steps)
            {
                // The output count is recorded before each step, so only the sounds that step
                // produced are searched.
                int from = Play.Output.Count;
                Round.ReelStopAction(step.type);
                Assert.Equal(step.anger, Timer.GetAngryTime(), 3);
                Assert.Contains("♪ SE " + step.se, Play.Output.Skip(from));
            }
        }
        finally
        {
            boss.level = level;
        }

        // A player above the boss (level 9 against 3) starts calm, and the gap adds to the stat.
        Play.Fresh();
        OpenRound(data => data.exp = 1080);
        Assert.Equal(0f, Timer.GetAngryTime());
        // A player above the boss starts at 0 anger, so anger is raised to 10 first so that the
        // reduction can be measured.
        Timer.AddAngryTime(10f);
        Round.ReelStopAction(PictureType.Coax);
        Assert.Equal(10f - 1.6f, Timer.GetAngryTime(), 3);
    }

    [Fact]
    public void ThirdGourdWinsAndTheDrawGivesDropCostumesAndDroppableItemsOnly()
    {
        var costumes = new HashSet<int>();
        var items = new HashSet<int>();
        int rounds = 0, withCostume = 0;
        for (int k = 1; k <= 24; k++)
        {
            // Rounds 21 to 24 run with a previous miss; the costume check below asserts that these
            // never get a costume.
            bool missed = k > 20;
            Play.Fresh();
            Host.SetSeed(k * 7919 * 7919 + 13); // spread over the int range: nearby seeds draw alike
            OpenRound(data => data.missAssessment = missed ? 1 : 0);
            Play.Do("AssessmentScene.OnTap", "wait 2.5");
            // Three gourds, 2.2 seconds apart, win the round without tapping.
            for (int i = 0; i < 3; i++)
            {
                Round.ReelStopAction(PictureType.Hyouta);
                Host.Run(2.2f);
            }
            GameData data = Play.Data, result = Manager.GetDeliveryData();
            Assert.Equal(2, data.bossId);
            rounds++;

            // IndexOf gives -1 when no costume was drawn, which skips the checks.
            int costume = Array.IndexOf(result.avatarList, 1);
            if (costume >= 0)
            {
                Assert.False(missed);
                Assert.Equal(1, MasterTable<ClothingTable>.instance.getClothingData(costume).drop_type);
                Assert.Equal((costume, 1), (data.avaterId, data.avatarList[costume]));
                costumes.Add(costume);
                withCostume++;
            }
            int item = Array.IndexOf(result.itemList, 1);
            if (item >= 0)
            {
                Assert.Equal(1, MasterTable<ItemTable>.instance.getItemData(item).is_droppable);
                Assert.Equal(1, data.itemList[item]);
                items.Add(item);
            }
            // At most one costume and one item drop per round: each list sums to 1 if something
            // dropped, else 0.
            Assert.Equal(costume >= 0 ? 1 : 0, result.avatarList.Sum());
            Assert.Equal(item >= 0 ? 1 : 0, result.itemList.Sum());
        }
        // Over all the seeds every drop costume (14 to 16) and every droppable item (0 to 3) must
        // appear at least once.
        Assert.Equal(new[] { 14, 15, 16 }, costumes.OrderBy(i => i));
        Assert.Equal(new[] { 0, 1, 2, 3 }, items.OrderBy(i => i));
        // With 24 rounds, between 3 and 21 of them give a costume, so both outcomes occur at least
        // 3 times.
        Assert.InRange(withCostume, 3, rounds - 3);
    }

    [Fact]
    public void TimeRunningOutAsAngerReachesTheLimitEndsTheRoundOnce()
    {
        Play.Fresh();
        OpenRound(data => data.exp = 90);
        Play.Do("AssessmentScene.OnTap", "wait 2.5");
        // Up to 60 * 30 frames are stepped, keeping anger down each frame, until the assessment
        // count changes from 0.
        for (int i = 0; i < 60 * 30 && Play.Data.scoreData.assessment == 0; i++)
        {
            Timer.AddAngryTime(-100f);
            Host.Step();
        }
        // The frame time ran out (a win), the anger reaches the limit too.
        Timer.AddAngryTime(100f);
        Host.Run(8f);
        Assert.Equal((1, 0, 2), (Play.Data.scoreData.assessment, Play.Data.missAssessment, Play.Data.bossId));
        // After the win, no finish move follows.
        Assert.DoesNotContain("finish_move", Play.Do("wait 0.1"));

        // A reel stopped in the two seconds after the third gourd: still one end.
        Play.Fresh();
        OpenRound();
        Play.Do("AssessmentScene.OnTap", "wait 2.5");
        // The fourth stop comes within a second of the third gourd, during the round's ending.
        foreach (var type in new[] { PictureType.Hyouta, PictureType.Hyouta, PictureType.Hyouta, PictureType.Apologize })
        {
            Round.ReelStopAction(type);
            Host.Run(1f);
        }
        Host.Run(3f);
        // The assessment count is 1, not 2, and the boss advanced only once.
        Assert.Equal((1, 2), (Play.Data.scoreData.assessment, Play.Data.bossId));
    }

    [Fact]
    public void ResultValuesKeepTheirSignAndZeroRowsHide()
    {
        Play.Fresh();
        Play.Home(data =>
        {
            data.exp = 50;
            data.assessment = 1;
            Manager.SetAssessmentDeliveryData(new GameData { exp = 30, act = -3, assessment = -2 });
        });
        string text = Play.Shown;
        Assert.Contains("Exp/Value: +30", text);
        Assert.Contains("Act/Value: -3", text);
        Assert.Contains("Assessment/Value: -2日", text);
        Assert.DoesNotContain("PlayerExp/Value", text);
        Assert.DoesNotContain("査定クリア!", text);
        text = Play.Do("ResultDialog.OnTapOk");
        Assert.Contains("レベルアップ!", text);
        Assert.Contains("Levels: 1 → 2", text);
    }

    [Fact]
    public void AfterTheResultAnOverdueAssessmentBringsTheBossByChance()
    {
        var seen = new HashSet<string>();
        // Seeds are tried until both scenario keys have been seen; without a costume the chance is
        // 70 each time.
        for (int seed = 1; seed <= 12 && seen.Count < 2; seed++)
        {
            seen.Add(BossChance(seed, 0, out int hit));
            Assert.Equal(70, hit);
        }
        Assert.Equal(2, seen.Count);
        // The worn costume's boost: 70 + 30 always brings the boss.
        Assert.Equal("ASSESSMENT_START_1", BossChance(1, 16, out int boosted));
        Assert.Equal(100, boosted);
    }

    /// <summary>
    /// Closes a result at home with the assessment overdue; checks the key against the draw and,
    /// for "no boss", that the scenario sets the assessment to 0, saves and goes home.
    /// </summary>
    private static string BossChance(int seed, int costume, out int hit)
    {
        Play.Fresh();
        Host.SetSeed(seed);
        Play.Home(data =>
        {
            data.assessment = -1;
            data.avaterId = costume;
            data.avatarList[costume] = 1;
            Manager.SetAssessmentDeliveryData(new GameData { assessment = -2 });
        });
        // The draw line holds two space-separated tokens; the number after the first four
        // characters of each is the roll and the chance.
        string draw = Play.Do("ResultDialog.OnTapOk", "wait 2").Split('\n').First(l => l.StartsWith("rnd:"));
        int rnd = int.Parse(draw.Split(' ')[0].Substring(4));
        hit = int.Parse(draw.Split(' ')[1].Substring(4));
        string key = Manager.sceneDeliveryData.GetScenarioID();
        Assert.Equal(ScenarioScene.SCENE_NAME, Play.Scene);
        // The boss comes only when the roll is below the chance: a roll of 69 against 70 brings
        // it, 70 does not.
        Assert.Equal(rnd < hit ? "ASSESSMENT_START_1" : "ASSESSMENT_START_0", key);
        if (key == "ASSESSMENT_START_0")
        {
            // The "no boss" path sets the overdue assessment from -1 to 0 and saves it, so the
            // next result does not draw again.
            Assert.Equal(0, Play.Data.assessment);
            Assert.Contains("\"assessment\":0,", PlayerPrefs.GetString("gameData"));
            TapUntil(HomeScene.SCENE_NAME);
        }
        else
        {
            TapUntil(AssessmentScene.SCENE_NAME);
        }
        return key;
    }
}
