using System;
using UnityEngine;

/// <summary>
/// The player's save (game data, user data, gifts, the act recovery time) as JsonUtility text in
/// PlayerPrefs, read on first use; a new player when there is none. Also holds what one scene hands
/// the next.
/// </summary>
[Prefab("Singleton/UserDataManager")]
public class UserDataManager : Singleton<UserDataManager>
{
    [Serializable]
    private class DeliveriesList
    {
        public DeliveriesData[] list;
    }

    [SerializeField] private SoundPlayer sound_ = null;

    private const string GAME_DATA_KEY = "gameData";
    private const string USER_DATA_KEY = "userData";
    private const string DELIVERIES_KEY = "deliveries";

    // ID前段の固定分 (15文字)
    private const string ID_PREFIX = "game-player-id-";
    private const string DATE_FORMAT = "yyyy/MM/dd HH:mm:ss";

    private GameData gameData_;
    private UserData userData_;
    private DeliveriesData[] deliveriesDataList_;
    private ActRecovery act_;
    private SceneDeliveryData sceneDeliveryData_;

    // 前のシーンの結果 (HomeScene shows it once)
    private GameData deliveryData_;

    public SoundPlayer sound
    {
        get { return sound_; }
    }

    public GameData gameData
    {
        get { Load(); return gameData_; }
    }

    public UserData userData
    {
        get { Load(); return userData_; }
    }

    public DeliveriesData[] deliveriesDataList
    {
        get { Load(); return deliveriesDataList_; }
    }

    public ActRecovery act
    {
        get { Load(); return act_; }
    }

    public SceneDeliveryData sceneDeliveryData
    {
        get
        {
            if (sceneDeliveryData_ == null)
            {
                sceneDeliveryData_ = new SceneDeliveryData();
            }
            return sceneDeliveryData_;
        }
    }

    private void Update()
    {
        act.Hold();
    }

    /// <summary>
    /// Leaving the game saves; coming back reads the real time again for the act recovery.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveGameData();
        }
        else
        {
            act.Resync();
        }
    }

    public void SaveGameData()
    {
        Load();
        PlayerPrefs.SetString(GAME_DATA_KEY, JsonUtility.ToJson(gameData_));
        PlayerPrefs.SetString(USER_DATA_KEY, JsonUtility.ToJson(userData_));
        PlayerPrefs.SetString(DELIVERIES_KEY, JsonUtility.ToJson(new DeliveriesList { list = deliveriesDataList_ }));
        act_.Save();
        PlayerPrefs.Save();
    }

    public void SetAssessmentDeliveryData(GameData data)
    {
        deliveryData_ = data;
    }

    /// <summary>
    /// Returns the changes handed over once, then null.
    /// </summary>
    public GameData GetDeliveryData()
    {
        GameData data = deliveryData_;
        deliveryData_ = null;
        return data;
    }

    private void Load()
    {
        if (gameData_ != null)
        {
            return;
        }

        gameData_ = PlayerPrefs.HasKey(GAME_DATA_KEY)
            ? JsonUtility.FromJson<GameData>(PlayerPrefs.GetString(GAME_DATA_KEY))
            : CreateGameData();

        userData_ = PlayerPrefs.HasKey(USER_DATA_KEY)
            ? JsonUtility.FromJson<UserData>(PlayerPrefs.GetString(USER_DATA_KEY))
            : CreateUserData();
        userData_.lastLoginAt = DateTime.Now.ToString(DATE_FORMAT);

        deliveriesDataList_ = PlayerPrefs.HasKey(DELIVERIES_KEY)
            ? JsonUtility.FromJson<DeliveriesList>(PlayerPrefs.GetString(DELIVERIES_KEY)).list
            : new DeliveriesData[0];

        // gameData_ is set above, so the level lookup inside can read it.
        act_ = new ActRecovery(gameData_);

        SaveGameData();
    }

    /// <summary>
    /// 新規プレイヤー: the first boss, level 1's act, the first costume worn.
    /// </summary>
    private GameData CreateGameData()
    {
        BossData boss = MasterTable<BossTable>.instance.bosses[0];

        GameData data = new GameData
        {
            bossId = boss.id,
            assessment = boss.assessment_days,
            itemList = new int[MasterTable<ItemTable>.instance.items.Count],
            avatarList = new int[MasterTable<ClothingTable>.instance.clothings.Count],
            tutorialList = new int[Enum.GetValues(typeof(TutorialType)).Length],
            scoreData = new ScoreData(),
        };
        data.avatarList[0] = 1;
        data.act = MasterTable<LevelTable>.instance.levels.Find(n => n.level == 1).act;

        return data;
    }

    private UserData CreateUserData()
    {
        return new UserData
        {
            id = ID_PREFIX + Guid.NewGuid().ToString("N"),
            createdAt = DateTime.Now.ToString(DATE_FORMAT),
        };
    }
}
