/*
 * Builds the home screen from the shared game data and keeps it current. Start loads data, opens
 * any pending result or present dialogs and tutorial prompts, calls refresh to draw every gauge
 * and label, and logs analytics. refresh is the single place that redraws the UI and picks the
 * character's mood. Update redraws the stamina countdown each frame and calls refresh again when
 * the timer wraps. OnSkip spends stamina and hands a scenario key to the next scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;

public class HomeScene : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI mmLvValueText_;
    [SerializeField]
    TextMeshProUGUI rankValueText_;
    [SerializeField]
    TextMeshProUGUI countdownText_;
    [SerializeField]
    TextMeshProUGUI countdownInlineText_;
    [SerializeField]
    TextMeshProUGUI warningText_;
    [SerializeField]
    TextMeshProUGUI actText_;
    [SerializeField]
    TextMeshProUGUI memuExpValue_;
    [SerializeField]
    TextMeshProUGUI rankExpValue_;
    [SerializeField]
    Candy candy_;
    [SerializeField]
    TextMeshProUGUI candyNumText_;
    [SerializeField]
    Slider actGauge_;
    [SerializeField]
    Slider rankGauge_;
    [SerializeField]
    Slider mmLvGauge_;
    [SerializeField]
    Image boss_;
    [SerializeField]
    Image bossWarning_;
    [SerializeField]
    MemuHomeAction memu_;
    [SerializeField]
    GameObject settings_;
    [SerializeField]
    TrainingSelect select_;

    [SerializeField]
    GameObject redBallon_;
    [SerializeField]
    GameObject greenBallon_;
    [SerializeField]
    TextMeshProUGUI bossLv_;
    [SerializeField]
    TextMeshProUGUI bossLvInline_;
    [SerializeField]
    TextMeshProUGUI charangeLv_;
    [SerializeField]
    TextMeshProUGUI charangeLvInline_;
    [SerializeField]
    TextMeshProUGUI actTime_;
    [SerializeField]
    TextMeshProUGUI actTimeInline_;

    [SerializeField]
    ResultDialog resultDialog_;

    public static string SCENE_NAME = "HomeScene";

    private bool isMax_ = false;
    /// <summary>
    /// Starts far above any timer value, so the first Update never reads as a wrap and never calls
    /// refresh.
    /// </summary>
    private int currentTime_ = 99999999;

    /// <summary>
    /// Format for the recovery countdown: {0} is minutes and {1} is zero-padded seconds.
    /// </summary>
    private static readonly string RECOVERY_TEXT = "あと{0}:{1}";

    private GameData gameData_;

    private LevelData lvData_;

    [SerializeField]
    GameObject[] Confidence_;

    [SerializeField]
    TextDialog textDialog_;

    [SerializeField]
    PurchaseItem purchase_;

    // Use this for initialization
    void Start()
    {
        Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);

        gameData_ = Singleton<UserDataManager>.instance.gameData;

        lvData_ = MasterTable<LevelTable>.instance.getLevelData(gameData_.exp);

        // Non-null when a previous scene left results to show; the result dialog runs as its own
        // coroutine alongside the rest of Start.
        var delivery = Singleton<UserDataManager>.instance.GetDeliveryData();
        if (delivery != null)
        {
            resultDialog_.gameObject.SetActive(true);
            StartCoroutine(resultDialog_.Init(delivery));
        }

        purchase_.Check();

        // Runs alongside the result dialog above; both use the same resultDialog_ object.
        StartCoroutine(FirstDialog());

        // Each tutorial block runs only when CheckTutorial.Check returns true for its type and its
        // game-state test holds. The Start tutorial also resets the loop counter to 1.
        if (CheckTutorial.Check(TutorialType.Start))
        {
            gameData_.scoreData.loop = 1;
            textDialog_.Init("チュートリアル", "まずはメムメムちゃんを\nとっくんしましょう", null, false);
        }

        if ((gameData_.act < 3) && CheckTutorial.Check(TutorialType.Result))
        {
            textDialog_.Init("チュートリアル", "しばらく休むか、\nあめだまを食べると\nやる気が復活します", null, false);
        }

        if ((gameData_.scoreData.training > 0) && CheckTutorial.Check(TutorialType.Result))
        {
            textDialog_.Init("チュートリアル", "くりかえしとっくんして、\nじしんレベルをあげよう！", null, false);
        }

        if ((gameData_.assessment <= 0) && CheckTutorial.Check(TutorialType.Yabai))
        {
            textDialog_.Init("チュートリアル", "次のとっくん後に\n査定があるかも…！？", null, false);
        }

        if ((gameData_.scoreData.loop > 1) && CheckTutorial.Check(TutorialType.Creal))
        {
            textDialog_.Init("チュートリアル", "じしんをうしなったメムメムちゃんを鍛えなおそう。扱いは上手になったはず！", null, false);
        }

        // Cleared so that Update starts tracking stamina again for this scene.
        isMax_ = false;

        refresh();
        
        FirebaseAnalytics.LogEvent("user_data", new[] {
            new Parameter("level", MasterTable<LevelTable>.instance.getLevelData(gameData_.exp).level),
            new Parameter("rank", MasterTable<RankTable>.instance.getRankData(gameData_.playerExp).rank),
        });

        // Requires itemList to hold at least 6 entries and avatarList at least 17, or the indexing
        // throws before the event is logged.
        FirebaseAnalytics.LogEvent("user_item", new[] {
            new Parameter("candy", gameData_.candy),
            new Parameter("cookie", gameData_.cookie),
            new Parameter("item_1", gameData_.itemList[0]),
            new Parameter("item_2", gameData_.itemList[1]),
            new Parameter("item_3", gameData_.itemList[2]),
            new Parameter("item_4", gameData_.itemList[3]),
            new Parameter("item_5", gameData_.itemList[4]),
            new Parameter("item_6", gameData_.itemList[5]),
            new Parameter("avatar_1", gameData_.avatarList[0]),
            new Parameter("avatar_2", gameData_.avatarList[1]),
            new Parameter("avatar_3", gameData_.avatarList[2]),
            new Parameter("avatar_4", gameData_.avatarList[3]),
            new Parameter("avatar_5", gameData_.avatarList[4]),
            new Parameter("avatar_6", gameData_.avatarList[5]),
            new Parameter("avatar_7", gameData_.avatarList[6]),
            new Parameter("avatar_8", gameData_.avatarList[7]),
            new Parameter("avatar_9", gameData_.avatarList[8]),
            new Parameter("avatar_10", gameData_.avatarList[9]),
            new Parameter("avatar_11", gameData_.avatarList[10]),
            new Parameter("avatar_12", gameData_.avatarList[11]),
            new Parameter("avatar_13", gameData_.avatarList[12]),
            new Parameter("avatar_14", gameData_.avatarList[13]),
            new Parameter("avatar_15", gameData_.avatarList[14]),
            new Parameter("avatar_16", gameData_.avatarList[15]),
            new Parameter("avatar_17", gameData_.avatarList[16]),
        });
    }
    
    /// <summary>
    /// Redraws every stat from gameData_ and master tables and hides the settings and training
    /// panels. Call it after any change to exp, act, rank exp, candy, assessment or boss.
    /// </summary>
    public void refresh()
    {
        LevelData levelData = MasterTable<LevelTable>.instance.getLevelData(gameData_.exp);

        mmLvValueText_.SetText(levelData.level.ToString());

        LevelData nextLevelData = MasterTable<LevelTable>.instance.getNextLevelData(gameData_.exp);

        // Gauge is progress within the current level. Example: level starts at 100 exp, next level
        // at 200, player has 150 → (150−100)/(200−100) = 0.5.
        mmLvGauge_.value = ((float)gameData_.exp - (float)levelData.exp) / ((float)nextLevelData.exp - (float)levelData.exp);

        // Reduces to next.exp − exp; with the numbers above it is 50. Zero or less means no
        // further level, so the label shows MAX.
        int diffExp = (nextLevelData.exp - levelData.exp) - (gameData_.exp - levelData.exp);

        if (diffExp <= 0)
        {
            memuExpValue_.SetText("MAX");
        }
        else
        {
            memuExpValue_.SetText("あと{0}", diffExp);
        }

        actText_.SetText("{0}/{1}", gameData_.act, levelData.act);

        // Uses this level's act cap as the full-gauge value, so act 6 of 12 fills half.
        actGauge_.value = (float)gameData_.act / (float)levelData.act;

        RankData rankData = MasterTable<RankTable>.instance.getRankData(gameData_.playerExp);

        rankValueText_.SetText(rankData.rank.ToString());

        RankData nextrankData = MasterTable<RankTable>.instance.getNextRankData(gameData_.playerExp);

        rankGauge_.value = ((float)gameData_.playerExp - (float)rankData.exp) / ((float)nextrankData.exp - (float)rankData.exp);

        // Same remaining-exp rule as the level gauge, applied to player rank.
        int diffRankExp = (nextrankData.exp - rankData.exp) - (gameData_.playerExp - rankData.exp);

        if (diffRankExp <= 0)
        {
            rankExpValue_.SetText("MAX");
        }
        else
        {
            rankExpValue_.SetText("あと{0}", diffRankExp);
        }

        candy_.CheckCandy();

        candyNumText_.text = gameData_.candy.ToString();

        //査定用UI
        var isAssessment = gameData_.assessment <= 0;
        countdownText_.SetText(gameData_.assessment.ToString());
        countdownText_.gameObject.SetActive(!isAssessment);
        countdownInlineText_.SetText(gameData_.assessment.ToString());
        countdownInlineText_.gameObject.SetActive(!isAssessment);
        boss_.gameObject.SetActive(!isAssessment);
        warningText_.gameObject.SetActive(isAssessment);
        bossWarning_.gameObject.SetActive(isAssessment);

        BossData bossData = MasterTable<BossTable>.instance.getBossData(gameData_.bossId);
        bossLv_.text = "Lv" + bossData.level.ToString();
        bossLvInline_.text = "Lv" + bossData.level.ToString();

        // At or above the boss level, the green balloon and Confidence_[0] show. Below it, the red
        // balloon and Confidence_[1] show along with the gap, e.g. boss 12 and level 9 give "3Lv".
        // Confidence_ needs at least two entries.
        if (levelData.level >= bossData.level)
        {
            redBallon_.SetActive(false);
            greenBallon_.SetActive(true);
            Confidence_[0].SetActive(true);
            Confidence_[1].SetActive(false);
        }
        else
        {
            redBallon_.SetActive(true);
            greenBallon_.SetActive(false);
            Confidence_[0].SetActive(false);
            Confidence_[1].SetActive(true);
            charangeLv_.text = (bossData.level - levelData.level).ToString() + "Lv";
            charangeLvInline_.text = charangeLv_.text;
        }

        settings_.SetActive(false);
        select_.gameObject.SetActive(false);

        // Priority order: act under 3 gives Tired, even when an assessment is due; otherwise a due
        // assessment gives Warning; otherwise Walk.
        memu_.SetViewType(gameData_.act < 3 ? HomeAction.Tired : gameData_.assessment <= 0 ? HomeAction.Warning : HomeAction.Walk);
    }

    public void OnClickSettings()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);
        settings_.SetActive(true);
    }

    public void OnClickSettingsClose()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);
        settings_.SetActive(false);
    }

    /// <summary>
    /// とっくん
    /// </summary>
    public void OnTraining()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);
        select_.gameObject.SetActive(true);

        select_.refresh();
    }

    /// <summary>
    /// 査定スキップ確認
    /// </summary>
    public void OnSkipCheck()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);
        // OnSkip is passed as the confirm callback, so stamina is only checked and spent after the
        // player agrees.
        textDialog_.Init("査定を受ける", "やる気10消費して査定を受けますか？", OnSkip, true);
    }

    /// <summary>
    /// 次のシーンに進む
    /// </summary>
    public void OnSkip()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);
        // The 10-point cost here must match the amount in the confirmation text in OnSkipCheck.
        if (gameData_.act < 10)
        {
            textDialog_.Init("査定を受ける", "やる気が足りません。", null, false);
        }
        else
        {
            // Stamina is deducted before the scene change starts.
            gameData_.act -= 10;

            int bossType = 0;

            bossType = MasterTable<BossTable>.instance.getBossData(gameData_.bossId).type;

            // The scenario key carries the boss type, e.g. type 2 gives "ASSESSMENT_START_2".
            Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey(string.Format("ASSESSMENT_START_{0}", bossType));

            Singleton<LoadingManager>.instance.ChangeScene(ScenarioScene.SCENE_NAME);
        }
    }

    /// <summary>
    /// Shows the stamina recovery countdown until act reaches the cap cached in lvData_. After that
    /// isMax_ stops all further work until Start runs again.
    /// </summary>
    void Update()
    {
        if (isMax_)
        {
            return;
        }

        // Fallback lookups in case Update runs before Start has filled these fields.
        if (gameData_ == null)
        {
            gameData_ = Singleton<UserDataManager>.instance.gameData;
        }

        if (lvData_ == null)
        {
            lvData_ = MasterTable<LevelTable>.instance.getLevelData(gameData_.exp);
        }

        if (gameData_.act >= lvData_.act)
        {
            actText_.SetText("{0}/{1}", gameData_.act, lvData_.act);
            actGauge_.value = (float)gameData_.act / (float)lvData_.act;
            actTime_.gameObject.SetActive(false);
            actTimeInline_.gameObject.SetActive(false);

            isMax_ = true;
        }
        else
        {
            int seconds = Singleton<UserDataManager>.instance.act.GetSec();
            // Example: 125 seconds gives minute 2 and sec "05".
            int minute = seconds / 60;
            int second = seconds % 60;
            string sec = second < 10 ? "0" + second : second.ToString();

            // A larger value than last frame means the countdown wrapped, i.e. stamina has
            // probably recovered, so the whole screen is redrawn.
            if (currentTime_ < seconds)
            {
                this.refresh();
            }

            currentTime_ = seconds;

            actTime_.text = string.Format(RECOVERY_TEXT, minute, sec);
        }
        // Runs on both branches so the inline copy always matches actTime_.
        actTimeInline_.text = actTime_.text;
    }

    /// <summary>
    /// Shows, one at a time, each delivery whose isSend string is "true". It waits for each present
    /// dialog to finish before hiding it and marks the entry "false" so it is not shown again.
    /// </summary>
    IEnumerator FirstDialog()
    {
        DeliveriesData[] deliverys = Singleton<UserDataManager>.instance.deliveriesDataList;
        foreach (DeliveriesData data in deliverys)
        {
            if (data.isSend == "true")
            {
                resultDialog_.gameObject.SetActive(true);

                yield return StartCoroutine(resultDialog_.GetPresentDialog(data));

                resultDialog_.gameObject.SetActive(false);

                data.isSend = "false";
            }
        }
    }
}
