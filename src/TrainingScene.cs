using System.Collections;
using UnityEngine;

/// <summary>
/// とっくん: the pre-training scenario, then the throws against the countdown; at time-up or when
/// the balls are spent the result is saved and handed home, and a neighbourhood event is drawn.
/// </summary>
public class TrainingScene : MonoBehaviour
{
    public static string SCENE_NAME = "TrainingScene";

    [SerializeField] private GameObject canvas_ = null;
    [SerializeField] private MemuMemuController memu_ = null;
    [SerializeField] private SwipeController swipe_ = null;
    [SerializeField] private TimerController timer_ = null;
    [SerializeField] private ScenarioLotteryController lottery_ = null;

    // とっくんID順 (1, 2, 3)
    private readonly string[] PreTrainingKeys = { "TRAINING_BOOK_1", "TRAINING_BALL_1", "TRAINING_CAT_1" };

    private TrainingData tData_;
    private Coroutine timerCoroutine_;
    private bool isEnd_ = false;

    IEnumerator Start()
    {
        // Objects made before the old scene is unloaded would go into it and be destroyed with it.
        while (Singleton<LoadingManager>.instance.isLoading)
        {
            yield return null;
        }

        tData_ = MasterTable<TrainingTable>.instance.getTrainingData(Singleton<UserDataManager>.instance.sceneDeliveryData.GetTrainingId());

        GameObject prefab = (GameObject)Resources.Load(ScenarioController.PREFAB_NAME);
        GameObject obj = Instantiate(prefab, transform.position, Quaternion.identity);
        obj.transform.parent = canvas_.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        obj.GetComponent<ScenarioController>().Init(PreTrainingKeys[tData_.id - 1], StartTraining, true);
    }

    /// <summary>
    /// シナリオが終わったらとっくん開始
    /// </summary>
    private void StartTraining()
    {
        GameData gData = Singleton<UserDataManager>.instance.gameData;

        memu_.SetMemu(tData_);
        memu_.Init(MasterTable<LevelTable>.instance.getLevelData(gData.exp).level, tData_);

        swipe_.Init(tData_, End);

        timer_.LimitTime = tData_.time;
        timerCoroutine_ = StartCoroutine(StartTimer());
    }

    private IEnumerator StartTimer()
    {
        yield return StartCoroutine(timer_.Countdown());

        timerCoroutine_ = null;
        End();
    }

    /// <summary>
    /// とっくん終了: the changes are saved and handed to HomeScene's result dialog.
    /// </summary>
    private void End()
    {
        if (isEnd_)
        {
            return;
        }
        isEnd_ = true;

        if (timerCoroutine_ != null)
        {
            StopCoroutine(timerCoroutine_);
        }
        swipe_.Stop();
        memu_.Stop();

        GameData gData = Singleton<UserDataManager>.instance.gameData;
        int point = memu_.Point.GetPoint();

        gData.exp += point;
        gData.playerExp += tData_.total_exp;
        gData.act -= tData_.act_cost;
        gData.assessment -= tData_.day_cost;
        gData.scoreData.training++;
        gData.scoreData.totalExp += point;
        if (Singleton<UserDataManager>.instance.sceneDeliveryData.GetIsCookie())
        {
            gData.cookie--;
        }

        Singleton<UserDataManager>.instance.SaveGameData();

        // 変化量だけをホームに渡す
        Singleton<UserDataManager>.instance.SetAssessmentDeliveryData(new GameData
        {
            exp = point,
            playerExp = tData_.total_exp,
            act = -tData_.act_cost,
            assessment = -tData_.day_cost,
        });
        Singleton<UserDataManager>.instance.sceneDeliveryData.SetIsAssessment(false);

        // ごきんじょイベント: id k < 10 is NORMAL_k, 10 + k is SUCCESS_k
        int id = lottery_.Lottery();
        string key = id < 10 ? string.Format("GOKINJYO_NORMAL_{0}", id) : string.Format("GOKINJYO_SUCCESS_{0}", id - 10);
        Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey(key);

        Singleton<LoadingManager>.instance.ChangeScene(ScenarioScene.SCENE_NAME);
    }
}
