using UnityEngine;

/// <summary>
/// あめだまボタン, on the button itself: shown while the player has candy and act is below full;
/// eating one fills act.
/// </summary>
public class Candy : MonoBehaviour
{
    [SerializeField] private HomeScene home_ = null;

    public void CheckCandy()
    {
        GameData gameData = Singleton<UserDataManager>.instance.gameData;
        int maxAct = MasterTable<LevelTable>.instance.getLevelData(gameData.exp).act;

        gameObject.SetActive(gameData.candy > 0 && gameData.act < maxAct);
    }

    public void OnTapCandy()
    {
        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

        GameData gameData = Singleton<UserDataManager>.instance.gameData;
        gameData.act = MasterTable<LevelTable>.instance.getLevelData(gameData.exp).act;
        gameData.candy--;
        Singleton<UserDataManager>.instance.SaveGameData();

        home_.refresh();
    }
}
