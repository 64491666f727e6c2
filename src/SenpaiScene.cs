/*
 * Holds a text controller, a black overlay and two one-entry text arrays. Next starts wait, which
 * calls the overlay's SetActiveFade with false, false and then holds 2 s. OnHome loads the
 * assessment scene, not the home scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SenpaiScene : MonoBehaviour
{
    public static string SCENE_NAME = "SenpaiScene";

    [SerializeField] private TextController text_ = null;
    [SerializeField] private FadeActive black_ = null;

    string[] scenarioListBallon_ =
    {
        "成果をみせなさい",
    };

    string[] scenarioListBox_ =
    {
        "先輩があらわれた！",
    };

    void Start()
    {

    }

    void Next()
    {
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        black_.SetActiveFade( false , false );
        yield return new WaitForSeconds( 2f );

    }

    void OnHome()
    {
        Singleton<LoadingManager>.instance.ChangeScene(AssessmentScene.SCENE_NAME);
    }

}
