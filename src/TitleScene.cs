using System.Collections;
using UnityEngine;

/// <summary>
/// タイトル: a player who has never reached home goes through the tutorial scenario, others go
/// straight home.
/// </summary>
public class TitleScene : MonoBehaviour
{
    public static string SCENE_NAME = "TitleScene";

    IEnumerator Start()
    {
        Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);

        // LoadingManager's Start hides its fade canvas, so it must have run before the first change.
        LoadingManager loading = Singleton<LoadingManager>.instance;
        yield return null;

        if (Singleton<UserDataManager>.instance.gameData.scoreData.loop == 0)
        {
            Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey("TUTORIAL");
            loading.ChangeScene(ScenarioScene.SCENE_NAME);
        }
        else
        {
            loading.ChangeScene(HomeScene.SCENE_NAME);
        }
    }
}
