using UnityEngine;

/// <summary>
/// タイトル: a tap starts; a player who has never reached home goes through the tutorial scenario.
/// </summary>
public class TitleScene : MonoBehaviour
{
    public static string SCENE_NAME = "TitleScene";

    private bool isTap_ = false;

    void Start()
    {
        Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);

        // Made before the first scene change: LoadingManager's Start hides its fade canvas.
        LoadingManager loading = Singleton<LoadingManager>.instance;
    }

    void Update()
    {
        if (isTap_ || !Input.GetMouseButtonDown(0))
        {
            return;
        }
        isTap_ = true;

        Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Select);

        if (Singleton<UserDataManager>.instance.gameData.scoreData.loop == 0)
        {
            Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey("TUTORIAL");
            Singleton<LoadingManager>.instance.ChangeScene(ScenarioScene.SCENE_NAME);
        }
        else
        {
            Singleton<LoadingManager>.instance.ChangeScene(HomeScene.SCENE_NAME);
        }
    }
}
