using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// とっくん選択: lists the trainings with their act cost, locked above the player's rank, and the
/// cookie to use; a chosen training starts in TrainingScene.
/// </summary>
public class TrainingSelect : MonoBehaviour
{
    // TrainingTableの行順
    [SerializeField] private TextMeshProUGUI[] nameText_ = null;
    [SerializeField] private TextMeshProUGUI[] actText_ = null;
    [SerializeField] private GameObject[] lock_ = null;

    [SerializeField] private TextMeshProUGUI cookieNumText_ = null;
    [SerializeField] private GameObject cookieCheck_ = null;

    [SerializeField] private TextDialog textDialog_ = null;

    private readonly string ActText = "やる気{0}";

    private bool isCookie_ = false;

    public void refresh()
    {
        GameData gameData = Singleton<UserDataManager>.instance.gameData;
        int rank = MasterTable<RankTable>.instance.getRankData(gameData.playerExp).rank;

        List<TrainingData> table = MasterTable<TrainingTable>.instance.Trainings;
        for (int i = 0; i < table.Count; ++i)
        {
            nameText_[i].text = table[i].name;
            actText_[i].text = string.Format(ActText, table[i].act_cost);
            lock_[i].SetActive(table[i].unlock_level > rank);
        }

        isCookie_ = false;
        cookieCheck_.SetActive(false);
        cookieNumText_.text = gameData.cookie.ToString();
    }

    /// <summary>
    /// クッキーを使うかどうか; only while the player has one.
    /// </summary>
    public void OnTapCookie()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

        isCookie_ = !isCookie_ && Singleton<UserDataManager>.instance.gameData.cookie > 0;
        cookieCheck_.SetActive(isCookie_);
    }

    /// <summary>
    /// id: the training's id in TrainingTable.
    /// </summary>
    public void OnSelect(int id)
    {
        GameData gameData = Singleton<UserDataManager>.instance.gameData;
        TrainingData data = MasterTable<TrainingTable>.instance.getTrainingData(id);

        // ロック中は選べない
        if (data.unlock_level > MasterTable<RankTable>.instance.getRankData(gameData.playerExp).rank)
        {
            return;
        }

        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

        if (gameData.act < data.act_cost)
        {
            textDialog_.Init("とっくん", "やる気が足りません。", null, false);
            return;
        }

        Singleton<UserDataManager>.instance.sceneDeliveryData.SetTrainingId(id);
        Singleton<UserDataManager>.instance.sceneDeliveryData.SetIsCookie(isCookie_);

        Singleton<LoadingManager>.instance.ChangeScene(TrainingScene.SCENE_NAME);
    }
}
