/*
 * Runs one scenario screen. Init looks up the scenario row for a text key, passes it to the text
 * controller and starts StartScenario. StartScenario prepares the line list, shows the header,
 * footer and title styles the row asks for, and slides the header and footer in over 0.3 s. It can
 * also fade a black cover out, and then it starts the text controller with OnEndAnimation as its
 * completion callback. Depending on the flag given to Init, OnEndAnimation either slides
 * everything back out and destroys this object, or only calls the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScenarioController : MonoBehaviour
{
    public static readonly string PREFAB_NAME = "Prefabs/Scenario/ScenarioBase";

    /// <summary>
    /// Values match base_color_id in the scenario table. Each value maps to index value minus 1 of
    /// headerType_ and footerType_.
    /// </summary>
    private enum BaseColor
    {
        Pink = 1,
        Yellow = 2,
        Purple = 3,
    }

    /// <summary>
    /// Values match title_type. None shows no title, and Circle and Bar use index 0 and 1 of the
    /// three title arrays.
    /// </summary>
    private enum TitleType
    {
        None = 0,
        Circle = 1,
        Bar = 2,
    }

    [SerializeField] private GameObject headerBase_ = null;
    /// <summary>
    /// Index 0 is the on-screen anchor and index 1 the off-screen one. The slide-in lerps from 1 to
    /// 0 and the slide-out from 0 to 1, and footerPosList_ follows the same order.
    /// </summary>
    [SerializeField] private GameObject[] headerPosList_ = null;
    [SerializeField] private GameObject[] headerType_ = null;

    [SerializeField] private GameObject footerBase_ = null;
    [SerializeField] private GameObject[] footerPosList_ = null;
    [SerializeField] private GameObject[] footerType_ = null;

    [SerializeField] private GameObject[] titleBase_ = null;
    [SerializeField] private TextMeshProUGUI[] titleNumber_ = null;
    [SerializeField] private TextMeshProUGUI[] titleText_ = null;


    [SerializeField] private TextController text_=null;

    [SerializeField] private FadeActive blackBase_ = null;

    private System.Action callback_;

    /// <summary>
    /// Set when the black cover was shown at the start, so that EndAnimation fades it back in.
    /// </summary>
    private bool isBlackFirst = false; 
    private bool isEndAnimation_ = true;

    /// <summary>
    /// With isEndAnimation false, OnEndAnimation invokes callback without a null check, so a
    /// callback must be supplied in that case.
    /// </summary>
    public void Init(string textKey, System.Action callback = null , bool isEndAnimation = true)
    {
        isEndAnimation_ = isEndAnimation;
        callback_ = callback;

        Debug.Log(textKey);
        ScenarioData scenarioData = MasterTable<ScenarioTable>.instance.getScenarioData(textKey);
        text_.SetAnimation(scenarioData);

        StartCoroutine(StartScenario(scenarioData));
    }

    private IEnumerator StartScenario(ScenarioData sData)
    {
        // Copied into a new list, and the first line into a new TextData when its text is replaced,
        // so the table's own lines stay as they are.
        List<TextData> tData = new List<TextData>(MasterTable<TextTable>.instance.getTextDataList(sData.text_key));
        // For these two keys, the current outfit's pre-training text replaces the first line's
        // text. An empty value in the clothing row keeps the table's text.
        if(sData.text_key == "TRAINING_BOOK_1" || sData.text_key == "TRAINING_CAT_1")
        {
            ClothingData clothData = MasterTable<ClothingTable>.instance.getClothingData(Singleton<UserDataManager>.instance.gameData.avaterId);
            if (clothData.change_pre_training_text != string.Empty)
            {
                TextData first = tData[0];
                tData[0] = new TextData { text_key = first.text_key, text_no = first.text_no, text = clothData.change_pre_training_text,
                                          baloon_type = first.baloon_type, se_id = first.se_id, is_fadeout = first.is_fadeout };
            }
        }

        if( sData.text_key == "TUTORIAL" || 
            sData.text_key == "TRAINING_BOOK_1" || 
            sData.text_key == "TRAINING_BALL_1" || 
            sData.text_key == "TRAINING_CAT_1" )
        {
            isBlackFirst = true;
            blackBase_.gameObject.SetActive( true );
        }

        // A base_color_id outside 1 to 3 shows no header or footer style.
        switch ( sData.base_color_id )
        {
            case (int)BaseColor.Pink :
                headerType_[0].SetActive(true);
                footerType_[0].SetActive(true);
                break;

            case (int)BaseColor.Yellow :
                headerType_[1].SetActive(true);
                footerType_[1].SetActive(true);
                 break;

            case (int)BaseColor.Purple :
                headerType_[2].SetActive(true);
                footerType_[2].SetActive(true);
                break;
        }

        switch( sData.title_type )
        {
            case (int)TitleType.Circle :
                titleBase_[ 0 ].SetActive( true );
                titleNumber_[ 0 ].text = sData.senario_no_text;
                // Turns literal backslash-n sequences stored in the table into real line breaks.
                titleText_[ 0 ].text = sData.scenario_title.Replace("\\n","\n");
                break;

            case (int)TitleType.Bar :
                titleBase_[ 1 ].SetActive( true );
                titleNumber_[ 1 ].text = sData.senario_no_text;
                titleText_[ 1 ].text = sData.scenario_title.Replace("\\n", "\n");
                break;
        }

        float startTime = Time.timeSinceLevelLoad;
        float MoveTime = 0.3f;
        // Slide-in, one step per frame. At diff 0.15 s the rate is 0.5, so the header and footer
        // sit halfway between their off-screen and on-screen anchors.
        while (true)
        {
            float diff = (Time.timeSinceLevelLoad - startTime);

            // Once past 0.3 s, the positions are snapped to the on-screen anchors, because the
            // last lerped frame can stop short of rate 1.
            if (diff > MoveTime)
            {
                headerBase_.transform.position = headerPosList_[0].transform.position;
                footerBase_.transform.position = footerPosList_[0].transform.position;
                if(isBlackFirst)
                {
                    yield return new WaitForSeconds( 0.5f );
                    blackBase_.SetActiveFade( false , true );
                }

                yield return new WaitForSeconds( 0.5f );

                // This call is not awaited. This coroutine ends here, and OnEndAnimation takes
                // over when the text controller finishes.
                StartCoroutine( text_.Init( tData , OnEndAnimation ) );

                yield break;
            }
            else
            {
                float rate = diff / MoveTime;
                headerBase_.transform.position = Vector3.Lerp(headerPosList_[1].transform.position, headerPosList_[0].transform.position, rate);
                footerBase_.transform.position = Vector3.Lerp(footerPosList_[1].transform.position, footerPosList_[0].transform.position, rate);
            }
            yield return null;
        }
    }


    /// <summary>
    /// Completion callback passed to the text controller.
    /// </summary>
    public void OnEndAnimation()
    {
        if(isEndAnimation_)
        {
            StartCoroutine(EndAnimation());
        }
        else
        {
            callback_.Invoke();
        }

    }

    /// <summary>
    /// Mirror of the slide-in. It fades the black cover back if one was used and moves the header
    /// and footer to their off-screen anchors over 0.3 s. It then calls the callback, waits 0.5 s,
    /// ends the text controller's animation and destroys this object.
    /// </summary>
    private IEnumerator EndAnimation()
    {
        float startTime = Time.timeSinceLevelLoad;
        float MoveTime = 0.3f;
        if(isBlackFirst)
        {
            blackBase_.SetActiveFade( true , false );
        }
        while (true)
        {
            float diff = (Time.timeSinceLevelLoad - startTime);
            if (diff > MoveTime)
            {
                headerBase_.transform.position = headerPosList_[1].transform.position;
                footerBase_.transform.position = footerPosList_[1].transform.position;

                // Callback (if any) runs before the 0.5 s wait, so a scene change it starts may
                // destroy this object before the last two steps.
                callback_?.Invoke();
                yield return new WaitForSeconds(0.5f);
                text_.EndAnimation();
                Destroy( gameObject );
                yield break;
            }
            else
            {
                float rate = diff / MoveTime;
                headerBase_.transform.position = Vector3.Lerp(headerPosList_[0].transform.position, headerPosList_[1].transform.position, rate);
                footerBase_.transform.position = Vector3.Lerp(footerPosList_[0].transform.position, footerPosList_[1].transform.position, rate);
            }
            yield return null;
        }
    }


}
