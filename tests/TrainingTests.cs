/*
 * These xUnit tests drive the training flow through the Play/Host harness, from the selection list
 * through the opening scenario, swipe throws and scoring, time-up saving, the drawn neighbour
 * event and the result shown at home. Training() resets the game and opens TrainingScene with the
 * delivery data set. SkipScenario() must run next so that swipes land once the countdown is
 * running. Most assertions are substring checks on the text that Play.Do or Play.Shown reports.
 * One test appends rows to the shared MoveTable master list and removes them in a finally block,
 * so later tests see the table unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Example;
using UnityEngine;
using Xunit;

public class TrainingTests
{
    /// <summary>
    /// Expression-bodied, so it is evaluated on every access rather than cached, and each test
    /// reads whichever instance is current at that moment.
    /// </summary>
    private static UserDataManager Manager => Singleton<UserDataManager>.instance;

    /// <summary>
    /// Returns null when no such object is active, which lets the tests assert that a destroyed
    /// ScenarioController is gone.
    /// </summary>
    private static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Matches an exact name, and First throws if no live object has it, so a misnamed object fails
    /// the test at this call.
    /// </summary>
    private static GameObject Named(string name) => Host.LiveObjects.First(o => o.name == name);

    /// <summary>Opens the training as TrainingSelect hands it over (rank 1, costume 0 unless set).</summary>
    private static void Training(int id, bool cookie = false, Action<GameData> setup = null)
    {
        Play.Fresh();
        Play.Open(TrainingScene.SCENE_NAME, data =>
        {
            // Every tutorial flag is set to 1 here, before setup runs, so a test can reset one of
            // them, as Job4 does with TutorialType.Result.
            data.scoreData.loop = 1;
            for (int i = 0; i < data.tutorialList.Length; i++) data.tutorialList[i] = 1;
            // These are the same delivery-data values that Job1 reads back after going through the
            // real select screen.
            Manager.sceneDeliveryData.SetTrainingId(id);
            Manager.sceneDeliveryData.SetIsCookie(cookie);
            // Runs last inside the callback, so its edits override the defaults above.
            setup?.Invoke(data);
        });
    }

    /// <summary>Taps through the pre-training lines; returns when the countdown has just started.</summary>
    private static string SkipScenario()
    {
        string all = "";
        // The cap of 100 taps keeps a stuck scenario from hanging the test. It then fails at the
        // assert below instead of looping forever.
        for (int i = 0; i < 100 && !all.Contains("Timer/Time"); i++) all += Play.Do("tap", "wait 0.1") + "\n";
        // 30 is the default training time, and Job5 reads the same value as Time/Value: 30 in the
        // debug panel.
        Assert.Contains("Timer/Time: 30", all);
        return all;
    }

    // She stands at (0, 0) for 2 s after the start; the ball starts at (0, -3) and a swipe of
    // (dx, dy) pixels lands it (dx, dy) / 100 further.
    private const string AtHerFeet = "swipe 375 200 375 450";   // (0, -0.5): the good box only
    /// <summary>
    /// The vertical delta is the end y minus the start y. For AtHerFeet, 450 − 200 = 250 lands at
    /// −3 + 2.5 = −0.5. Here, 545 − 200 = 345 lands at −3 + 3.45 = 0.45.
    /// </summary>
    private const string OnBothBoxes = "swipe 375 200 375 545"; // (0, 0.45): good and just
    /// <summary>
    /// 775 − 375 = 400 gives x = 4, and 500 − 200 = 300 gives y = −3 + 3 = 0.
    /// </summary>
    private const string Away = "swipe 375 200 775 500";        // (4, 0): nothing

    [Fact]
    public void Job1_SelectListsLocksChecksActAndStartsTheTraining()
    {
        Play.Fresh();
        // With 25 exp the player is past the 20 needed for rank 2, so training 2 is open and
        // training 3 stays locked.
        Play.Home(data => { data.playerExp = 25; data.act = 2; data.cookie = 1; });
        string shown = Play.Do("HomeScene.OnTraining");
        Assert.Contains("Training_2/Name: ボールキャッチ", shown);
        Assert.Contains("Training_3/Act: やる気5", shown);
        Assert.Contains("Training_3/Lock/Label: ロック中", shown);
        Assert.DoesNotContain("Training_2/Lock", shown);
        Assert.Contains("Cookie/Count: 1", shown);

        // Selecting the locked training must not bring up the shortage dialog, while training 1
        // with only 2 act does.
        Assert.DoesNotContain("やる気が足りません", Play.Do("TrainingSelect.OnSelect 3"));
        Assert.Contains("TextDialog/Message: やる気が足りません。", Play.Do("TrainingSelect.OnSelect 1"));

        // Act is raised before the dialog is dismissed, so the cookie toggle and training 2
        // selection go through. The wait 2 lets the scene change finish.
        Play.Data.act = 12;
        Play.Do("TextDialog.OnYes", "TrainingSelect.OnTapCookie", "TrainingSelect.OnSelect 2", "wait 2");
        Assert.Equal(TrainingScene.SCENE_NAME, Play.Scene);
        Assert.Equal(2, Manager.sceneDeliveryData.GetTrainingId());
        Assert.True(Manager.sceneDeliveryData.GetIsCookie());
    }

    [Fact]
    public void Job2_PreTrainingScenarioPlaysThenTheRoundStarts()
    {
        // The jersey (costume 2) replaces the first line of BOOK and CAT, not of BALL.
        Training(3, setup: data => data.avaterId = 2);
        // Five seconds lets the opening lines and animations play before Play.Shown is read.
        Play.Do("wait 5");
        string played = Play.Shown;
        Assert.Contains("Line: メムメム「ジャージなら動きやすい！ いくぞー！」", played);
        Assert.Contains("CatAnimation(Clone)/Cat: [Cat_turned]", played);
        Assert.Contains("MemuNew(Clone)/Costume_2: (idle 03_panic)", played);
        played = SkipScenario() + Play.Do("wait 1");
        Assert.Contains("Field/Ball: [Ball_towel]", played);
        Assert.Null(Find<ScenarioController>()); // slid out and gone

        // Back in the usual suit, the table's own first line comes back.
        Training(3);
        Assert.Contains("Line: メムメム「ねこさんと なかよくなるとっくん…そーっと…。」", Play.Do("wait 5"));

        Training(2, setup: data => data.avaterId = 2);
        Play.Do("wait 5");
        played = Play.Shown;
        Assert.Contains("Line: ユズ「メムメム、起きて！ キャッチボールのとっくんだよ！」", played);
        Assert.Contains("MemuNew(Clone)/Yuzu/ArmImage(Clone)/Item: [Item_ball]", played);

        // Given only its key, a scenario still slides out and goes at its end.
        Play.Fresh();
        Play.Home();
        // Instantiates the prefab directly and inits it with only a key, with no training scene
        // around it.
        UnityEngine.Object.Instantiate((GameObject)Resources.Load(ScenarioController.PREFAB_NAME)).GetComponent<ScenarioController>().Init("TRAINING_BALL_1");
        // Taps until the controller destroys itself, giving up after 50 tries so that the Null
        // assert below reports the failure.
        for (int i = 0; i < 50 && Find<ScenarioController>() != null; i++) Play.Do("tap", "wait 0.2");
        Assert.Null(Find<ScenarioController>());
    }

    [Fact]
    public void Job3_ASwipeThrowsAndACatchScores()
    {
        Training(1);
        SkipScenario();
        // 0.6 s gives the thrown ball time to land on her and score.
        string caught = Play.Do(AtHerFeet, "wait 0.6");
        Assert.Contains("GoodText/Text: とれた!", caught);
        Assert.Contains("Costume_0: (joy 01_normal)", caught);
        Assert.Contains("ArmImage(Clone)/Item: [Item_book]", caught);
        Assert.Contains("Points/Exp: けいけんち 10", caught);
        Assert.Contains("Markers/GoodBall(Clone): [GoodBall_book]", caught);
        // Eight half-second waits give 4 s of concatenated output. Since Contains matches
        // substrings, "Timer/Time: 2" is met by any shown time from 20 to 29.
        string moved = string.Concat(Enumerable.Range(0, 8).Select(_ => Play.Do("wait 0.5")));
        Assert.Contains("(walk 03_panic)", moved);
        Assert.Contains("(run 03_panic)", moved);
        Assert.Contains("Timer/Time: 2", moved);
    }

    [Fact]
    public void Job4_TheEndSavesDrawsTheNeighbourAndShowsTheResultAtHome()
    {
        // Rank 1 with 15 of the 20 to rank 2: the training's 5 unlocks ボールキャッチ.
        Training(1, cookie: true, setup: data => { data.playerExp = 15; data.act = 10; data.cookie = 1; data.tutorialList[(int)TutorialType.Result] = 0; });
        SkipScenario();
        // One catch scores, then the nine throws aimed away miss until time runs out.
        Play.Do(AtHerFeet, "wait 1.3");
        string end = "";
        for (int i = 0; i < 9; i++) end += Play.Do(Away, "wait 1.3");
        end += Play.Do("wait 5");
        Assert.Contains("GOKINJYO_NORMAL_0", end); // no items: only id 0 has weight
        Assert.Contains("Title: アンズとばったり", end);
        // Exp ends at 50, and the single cookie is spent.
        Assert.Equal(50, Play.Data.exp);
        Assert.Equal(0, Play.Data.cookie);

        string home = "";
        // Taps up to 40 times through the event and result screens until HomeScene is reached.
        for (int i = 0; i < 40 && Play.Scene != HomeScene.SCENE_NAME; i++) home += Play.Do("tap", "wait 0.5");
        home += Play.Do("wait 1");
        Assert.Contains("ResultArea/Exp/Value: +50", home);
        Assert.Contains("ResultArea/Act/Value: -3", home);
        Assert.Contains("ResultArea/Assessment/Value: -1日", home);
        Assert.Contains("TextDialog/Message: くりかえしとっくんして", home);
        // The first OK closes the level-up dialog and the second closes the rank-up one.
        string rank = Play.Do("ResultDialog.OnTapOk", "ResultDialog.OnTapOk"); // level-up, then rank-up
        Assert.Contains("RankUpArea/Ranks: 1 → 2", rank);
        Assert.Contains("新しいとっくん「ボールキャッチ」が", rank);
    }

    [Fact]
    public void Job5_DebugPanelShowsStepsAndAppliesTypedSizes()
    {
        Training(1);
        string shown = Play.Do("DebugController.OnDebugButton");
        Assert.Contains("BallWeight/Value: 100", shown);
        Assert.Contains("MemuSpeed/Value: 10", shown);
        Assert.Contains("Time/Value: 30", shown);
        Assert.Contains("DebugPanel/GoodX: 1", shown);
        Assert.Contains("BallWeight/Value: 110", Play.Do("DebugController.OnTapWeightPlus"));
        Assert.Contains("ColliderSize/Value: 55", Play.Do("DebugController.OnTapColliderMinus"));
        Assert.Contains("Time/Value: 29", Play.Do("DebugController.OnTapTimeMinus"));
        // Compared as a float, this confirms that the plus button wrote through to SwipeController
        // and not only to the label.
        Assert.Equal(110f, Find<SwipeController>().BallWeight);

        // The "set" commands write private fields directly. Reopening the panel then applies them
        // to the colliders.
        Play.Do("set DebugController.goodX_ 2", "set DebugController.justY_ 0.5", "DebugController.OnDebugButton");
        // Only the x of the good box changes to goodX_ 2, and its y stays 0.7. The just box takes
        // justY_ 0.5 as its height.
        Assert.Equal(new Vector2(2f, 0.7f), Named("GoodCollider").GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector2(0.8f, 0.5f), Named("JustCollider").GetComponent<BoxCollider2D>().size);

        Play.Do("DebugController.OnDebugButton", "DebugController.OnCloseButton");
        Assert.False(Named("DebugPanel").activeSelf);
        Assert.True(Named("DebugButton").activeSelf);
        // A second close, with the panel already shut, hides the debug button itself.
        Play.Do("DebugController.OnCloseButton");
        Assert.False(Named("DebugButton").activeSelf);
    }

    [Fact]
    public void PointsFollowCookieLevelAndCostumeRoundedUp()
    {
        Training(1, setup: data => data.avaterId = 2); // boost_experience 0.1
        var point = Find<PointController>();
        point.Init();
        point.UpdatePoint(10, true, false, 1, 3);  // 10 × 5 × 1.2 × 1.1 = 66
        Assert.Equal(66, point.GetPoint());
        // The result rounds up rather than to nearest: 8.47 becomes 9, and 66 + 9 = 75.
        point.UpdatePoint(7, false, true, 3, 2);   // 7 × 1.1 × 1.1 = 8.47 → 9
        Assert.Equal(75, point.GetPoint());
        string shown = Play.Do("wait 0.1");
        Assert.Contains("Points/Exp: けいけんち 75", shown);
        Assert.Contains("Markers/GoodBall(Clone): [GoodBall_book]", shown);
        Assert.Contains("Markers/JustBall(Clone): [JustBall_towel]", shown);
        // Init clears the running total back to 0.
        point.Init();
        Assert.Equal(0, point.GetPoint());
    }

    [Fact]
    public void ALandingOnBothBoxesIsJustAndAMissScoresNothing()
    {
        // 20 exp on top of 30 puts her at level 2, so points are multiplied by 1.1.
        Training(2, setup: data => { data.playerExp = 20; data.exp = 30; }); // level 2: × 1.1
        SkipScenario();
        string caught = Play.Do(OnBothBoxes, "wait 0.6");
        Assert.Contains("JustText/Text: うまくとれた!", caught);
        Assert.DoesNotContain("GoodText", caught);
        Assert.Contains("Points/Exp: けいけんち 28", caught); // 25 × 1.1 = 27.5 → 28
        Assert.Contains("Markers/JustBall(Clone): [JustBall_ball]", caught);
        Play.Do("wait 0.6");
        // A miss adds no exp line, and the total stays at 28.
        Assert.DoesNotContain("けいけんち", Play.Do(Away, "wait 1"));
        Assert.Equal(28, Find<PointController>().GetPoint());
    }

    [Fact]
    public void MovesFollowTheirChainAndArePickedByWholeWeights()
    {
        // A weighs 3, B 1 and is chained to C (weight 0); D's 0.5 is cut to 0.
        var rows = MasterTable<MoveTable>.instance.param;
        var a = new Vector2(-1f, 0f); var b = new Vector2(1f, 0f); var c = new Vector2(0f, 1f); var d = new Vector2(0f, -1f);
        var added = new List<MoveData>
        {
            new MoveData { training_id = 99, move_no = 1, pos_x = a.x, pos_y = a.y, speed = 0.1f, wait = 0.1f, move_weight = 3 },
            new MoveData { training_id = 99, move_no = 2, pos_x = b.x, pos_y = b.y, speed = 0.1f, wait = 0.1f, move_weight = 1, next_move_no = 3 },
            new MoveData { training_id = 99, move_no = 3, pos_x = c.x, pos_y = c.y, speed = 0.1f, wait = 0.1f, move_weight = 0 },
            new MoveData { training_id = 99, move_no = 4, pos_x = d.x, pos_y = d.y, speed = 0.1f, wait = 0.1f, move_weight = 0.5f },
        };
        try
        {
            rows.AddRange(added);
            Training(1);
            var memu = Find<MemuMemuController>();
            var data = new TrainingData { id = 99 };
            // SetMemu and Init rebind the controller to id 99, so it moves only through the added
            // rows.
            memu.SetMemu(data);
            memu.Init(1, data);

            // The distinct places she stops at, in order.
            Transform mover = Named("MemuMover").transform;
            Vector2[] places = { a, b, c, d };
            var stops = new List<int>();
            Vector3 last = mover.position;
            // 60 × 90 = 5400 steps, enough for the at-least-30 picks after C checked below.
            for (int frame = 0; frame < 60 * 90; frame++)
            {
                Host.Step();
                Vector3 now = mover.position;
                // A position unchanged between two frames counts as a stop. The 0.12 tolerance
                // matches it to one of the four places.
                if (now == last)
                {
                    int at = Array.FindIndex(places, p => Vector3.Distance(new Vector3(p.x, p.y, 0f), now) < 0.12f);
                    // Repeats are skipped, so a long wait at one place counts as a single stop.
                    if (at >= 0 && (stops.Count == 0 || stops[stops.Count - 1] != at)) stops.Add(at);
                }
                last = now;
            }

            // D never appears, because its 0.5 weight is cut to 0.
            Assert.DoesNotContain(3, stops);
            for (int i = 1; i < stops.Count; i++)
            {
                if (stops[i] == 2) Assert.Equal(1, stops[i - 1]);      // C only after B
                if (stops[i - 1] == 1) Assert.Equal(2, stops[i]);      // B always goes on to C
            }
            // After C the next pick is A three times in four.
            var afterC = Enumerable.Range(1, stops.Count - 1).Where(i => stops[i - 1] == 2).Select(i => stops[i]).ToList();
            Assert.True(afterC.Count >= 30, "only " + afterC.Count + " picks after C");
            double toA = afterC.Count(s => s == 0) / (double)afterC.Count;
            // A weighs 3 and B weighs 1, and C and D weigh 0, so A is expected 3/4 = 0.75 of the
            // time. The range 0.6–0.9 allows for random spread.
            Assert.InRange(toA, 0.6, 0.9);
        }
        finally
        {
            // Removes exactly the appended rows, whether the test passed or failed.
            rows.RemoveAll(added.Contains);
        }
    }

    [Fact]
    public void LotteryWeighsItemCountsCappedAtNine()
    {
        Play.Fresh();
        Boot.StartPersistent();
        var lottery = new GameObject("Lottery").AddComponent<ScenarioLotteryController>();
        // With the starting item counts, 50 draws all give id 0.
        Assert.All(Enumerable.Range(0, 50), _ => Assert.Equal(0, lottery.Lottery()));

        // id 0: 20 + 3 × (20 + 10) = 110; id 3: 5 × 9 = 45; id 13: 3 × 9 = 27 (of 182).
        Play.Data.itemList[2] = 20;
        Play.Data.itemList[5] = 10;
        // The expected shares are 110/182 ≈ 0.604, 45/182 ≈ 0.247 and 27/182 ≈ 0.148, and the
        // ranges below bracket each one.
        var counts = Enumerable.Range(0, 4000).Select(_ => lottery.Lottery()).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count() / 4000.0);
        Assert.Equal(new[] { 0, 3, 13 }, counts.Keys.OrderBy(k => k));
        Assert.InRange(counts[0], 0.58, 0.63);
        Assert.InRange(counts[3], 0.22, 0.27);
        Assert.InRange(counts[13], 0.13, 0.17);
    }

    [Fact]
    public void TimeUpAppliesTheTrainingAndPlaysTheDrawnEvent()
    {
        Training(3, cookie: true, setup: data =>
        {
            data.exp = 100; data.playerExp = 60; data.act = 10; data.assessment = 5; data.cookie = 2;
            data.scoreData.totalExp = 7;
            for (int i = 0; i < 4; i++) data.itemList[i] = 9;
        });
        SkipScenario();
        // Stopping her movement leaves the lottery as the only Random user, so a seed replays the
        // same draw.
        Find<MemuMemuController>().Stop(); // nothing else draws from Random now

        // A seed whose draw is a SUCCESS id, to see the key TrainingScene makes of it.
        var lottery = Find<ScenarioLotteryController>();
        // Finds the first seed from 1 to 100 whose draw is 10 or more, then resets the seed to
        // read that id. It resets once more so the scene's own draw at time-up repeats it.
        int seed = Enumerable.Range(1, 100).First(s => { Host.SetSeed(s); return lottery.Lottery() >= 10; });
        Host.SetSeed(seed);
        int id = lottery.Lottery();
        Host.SetSeed(seed);

        string end = Play.Do("wait 35");
        // The key uses id − 10, so for example a drawn 12 becomes GOKINJYO_SUCCESS_2.
        Assert.Contains("GOKINJYO_SUCCESS_" + (id - 10), end);
        Assert.Equal(ScenarioScene.SCENE_NAME, Play.Scene);
        GameData data = Play.Data;
        // exp stays at 100 and playerExp goes from 60 to 72. act goes from 10 to 5, assessment
        // from 5 to 3, and cookie from 2 to 1. The training count becomes 1, and totalExp stays at
        // 7.
        Assert.Equal((100, 72, 5, 3, 1, 1, 7), (data.exp, data.playerExp, data.act, data.assessment, data.cookie, data.scoreData.training, data.scoreData.totalExp));

        // Saved: a new start reads the same.
        string save = Host.SaveFolder;
        // Restarting from the same save folder and booting reloads the saved data. The values must
        // match those just applied.
        Play.Fresh(save);
        Boot.StartPersistent();
        Assert.Equal((72, 5, 3, 1, 1), (Play.Data.playerExp, Play.Data.act, Play.Data.assessment, Play.Data.cookie, Play.Data.scoreData.training));
    }
}
