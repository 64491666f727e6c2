/*
 * Sets up the scenario scene from the scenario id stored in the user data manager. Start picks the
 * background music, background sprite, visible characters and the scene to load afterwards. It
 * then places the scenario controller prefab under the canvas and starts it after a 1 s pause. The
 * controller is started with its end animation turned off, so when the last line finishes it calls
 * OnHome or OnAssessment at once and the scene change replaces everything here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioScene : MonoBehaviour
{
    public static string SCENE_NAME = "ScenarioScene";

    [SerializeField] private GameObject canvas_ = null;
    [SerializeField] private FadeActive charactorArea_ = null;
    [SerializeField] private Image backImage_ = null;
    /// <summary>
    /// Indexed by the backImage enum values, so the array order must match the enum: home at 0 and
    /// the other background at 1.
    /// </summary>
    [SerializeField] private Sprite[] backImageSprite_ = null;
    /// <summary>
    /// Indexed by the charactor enum values, so the array order must follow the enum from 0 to 10.
    /// </summary>
    [SerializeField] private GameObject[] charactorImage_ = null;
    [SerializeField] private GameObject bossCenter_ = null;
    [SerializeField] private GameObject bossBase_ = null;

    private enum backImage
    {
        home = 0 ,
        makai = 1
    }

    private enum charactor
    {
        anzu = 0 ,
        syotyou = 1 ,
        senpai = 2 ,
        memu = 3 ,
        chief = 4 ,
        familiar = 5,
        oya = 6,
        oruru = 7,
        doal = 8,
        majin = 9,
        takeshi = 10
    }

    /// <summary>
    /// Runs as a coroutine, so it can wait a frame after activating an avatar and pause before and
    /// after starting the controller.
    /// </summary>
    private IEnumerator Start()
    {

        string textKey = Singleton<UserDataManager>.instance.sceneDeliveryData.GetScenarioID();
        System.Action callback = null;

        // An unlisted key changes nothing here and leaves callback null.
        switch (textKey)
        {
            // The tutorial keeps the default background image and tints it black. It starts no
            // music.
            case "TUTORIAL":
                backImage_.color = Color.black;
                callback = OnHome;
                break;

            case "GOKINJYO_NORMAL_0":
            case "GOKINJYO_SUCCESS_0":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.anzu].SetActive(true);
                callback = OnHome;
                break;
            case "GOKINJYO_NORMAL_1":
            case "GOKINJYO_SUCCESS_1":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.oya].SetActive(true);
                callback = OnHome;
                break;
            case "GOKINJYO_NORMAL_2":
            case "GOKINJYO_SUCCESS_2":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.oruru].SetActive(true);
                callback = OnHome;
                break;
            case "GOKINJYO_NORMAL_3":
            case "GOKINJYO_SUCCESS_3":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.doal].SetActive(true);
                callback = OnHome;
                break;
            case "GOKINJYO_NORMAL_4":
            case "GOKINJYO_SUCCESS_4":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.majin].SetActive(true);
                callback = OnHome;
                break;
            case "GOKINJYO_NORMAL_5":
            case "GOKINJYO_SUCCESS_5":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.room);
                backImage_.sprite = backImageSprite_[(int)backImage.home];
                charactorImage_[(int)charactor.takeshi].SetActive(true);
                callback = OnHome;
                break;
            // The spine animation is set one frame after activation, which gives the newly active
            // avatar time to start up. Only this first assessment key also resets the assessment
            // value to 0 and saves it at once.
            case "ASSESSMENT_START_0":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.memu].SetActive(true);
                yield return null;
                charactorImage_[(int)charactor.memu].GetComponent<MemuSpine>().SetAnimation(MemuFace.panic, MemuBody.idle, null, true);
                callback = OnHome;
                Singleton<UserDataManager>.instance.gameData.assessment = 0;
                Singleton<UserDataManager>.instance.SaveGameData();
                break;
            case "ASSESSMENT_START_1":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.senpai].SetActive(true);
                charactorImage_[(int)charactor.memu].SetActive(true);
                yield return null;
                charactorImage_[(int)charactor.memu].GetComponent<MemuSpine>().SetAnimation(MemuFace.panic, MemuBody.idle, null, true);
                // The later start scenarios go on to the assessment scene instead of home.
                callback = OnAssessment;
                break;
            case "ASSESSMENT_START_2":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.chief].SetActive(true);
                charactorImage_[(int)charactor.memu].SetActive(true);
                yield return null;
                charactorImage_[(int)charactor.memu].GetComponent<MemuSpine>().SetAnimation(MemuFace.panic, MemuBody.idle, null, true);
                callback = OnAssessment;
                break;
            case "ASSESSMENT_START_3":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.familiar].SetActive(true);
                charactorImage_[(int)charactor.memu].SetActive(true);
                yield return null;
                charactorImage_[(int)charactor.memu].GetComponent<MemuSpine>().SetAnimation(MemuFace.panic, MemuBody.idle, null, true);
                callback = OnAssessment;
                break;
            case "ASSESSMENT_CLEAR_1":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.senpai].SetActive(true);
                // Clear scenarios activate no Memu avatar and move the boss group to the centre
                // anchor.
                bossBase_.transform.position = bossCenter_.transform.position;
                callback = OnHome;
                break;
            case "ASSESSMENT_CLEAR_2":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.chief].SetActive(true);
                bossBase_.transform.position = bossCenter_.transform.position;
                callback = OnHome;
                break;
            case "ASSESSMENT_CLEAR_3":
                Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);
                backImage_.sprite = backImageSprite_[(int)backImage.makai];
                charactorImage_[(int)charactor.familiar].SetActive(true);
                bossBase_.transform.position = bossCenter_.transform.position;
                callback = OnHome;
                break;
        }




        GameObject prefab = (GameObject)Resources.Load(ScenarioController.PREFAB_NAME);
        GameObject obj = Instantiate(prefab, transform.position, Quaternion.identity);
        obj.transform.parent = canvas_.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        // Fixed 1 s pause before the controller begins sliding in its header and footer.
        yield return new WaitForSeconds( 1.0f );

        // Passing false skips the controller's slide-out, so callback runs as soon as the text
        // ends.
        obj.GetComponent<ScenarioController>().Init( textKey , callback , false );

        yield return new WaitForSeconds( 0.5f );

        // Switches the character area through its fade 0.5 s after the controller starts, while
        // the controller's 0.3 s slide-in is running.
        charactorArea_.SetActiveFade( true , false );
    }

    void OnHome()
    {
        Singleton<LoadingManager>.instance.ChangeScene( HomeScene.SCENE_NAME );
    }

    void OnAssessment()
    {
        Singleton<LoadingManager>.instance.ChangeScene(AssessmentScene.SCENE_NAME);
    }

}
