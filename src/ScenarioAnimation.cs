/*
 * Builds and drives the per-scenario animation set for a scenario text key. Init loads the prefabs
 * that key needs and places them. The later calls each switch on the same key to play sound
 * effects, change avatar faces and bodies, wait set times and finally destroy the avatars. Init
 * must run first, because every other method reads scenarioData_ and textDataList_, which are set
 * there. Keys outside the four handled cases create nothing, and the later calls then only play
 * the sound effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioAnimation : MonoBehaviour
{
    private ScenarioData scenarioData_ = null;

    /// <summary>
    /// obj_ holds the scenario's own animation prefab, parented under this object. The avatar
    /// objects below are not parented here, which is why EndAnimation destroys them itself.
    /// </summary>
    private GameObject obj_ = null;
    private GameObject objMemu_ = null;
    private GameObject objYuzu_ = null;
    /// <summary>
    /// WaitSetBone moves each arm object under an avatar's spine, so the arm is destroyed along
    /// with that avatar.
    /// </summary>
    private GameObject objMemuBall_ = null;
    private GameObject objYuzuBall_ = null;

    private readonly string PREFAB_TUTORIAL = "Prefabs/Scenario/TutorialAnimation";
    private readonly string PREFAB_BOOK = "Prefabs/Scenario/BookAnimation";
    private readonly string PREFAB_CAT = "Prefabs/Scenario/CatAnimation";
    private readonly string PREFAB_MEMU = "Prefabs/MemuNew";
    private readonly string PREFAB_ARM = "Prefabs/ArmImage";

    /// <summary>
    /// The left and right avatar slots are mirror images at the same height, with x at -1.42 and
    /// 1.42. The sign of the scale's x turns the avatar to face the other way.
    /// </summary>
    private Vector3 memuPosLeft  = new Vector3(-1.42f, -0.43f, 0.0f);
    private Vector3 memuPosRight = new Vector3(1.42f, -0.43f, 0.0f);
    private Vector3 memuScaleLeft = new Vector3(-1.0f, 1.0f, 0.0f);
    private Vector3 memuScaleRight = new Vector3(1.0f, 1.0f, 0.0f);

    /// <summary>
    /// The scenario's lines, indexed by the id the text calls pass in. FirstText and NextText index
    /// this list directly, so it must hold at least one line and each id must be in range.
    /// </summary>
    private List<TextData> textDataList_ = new List<TextData>();

    public void Init(ScenarioData data)
    {
        scenarioData_ = data;
        textDataList_ = MasterTable<TextTable>.instance.getTextDataList(scenarioData_.text_key);

        switch (data.text_key)
        {
            // The tutorial uses only its own prefab and gets no avatar.
            case "TUTORIAL":
                GameObject prefab = (GameObject)Resources.Load(PREFAB_TUTORIAL);
                obj_ = Instantiate(prefab, transform.position, Quaternion.identity);
                obj_.transform.parent = transform;
                obj_.transform.localScale = Vector3.one;
                obj_.transform.localPosition = Vector3.zero;
                break;

            case "TRAINING_BOOK_1":
                prefab = (GameObject)Resources.Load(PREFAB_BOOK);
                obj_ = Instantiate(prefab, transform.position, Quaternion.identity);
                obj_.transform.parent = transform;
                obj_.transform.localScale = Vector3.one;
                obj_.transform.localPosition = Vector3.zero;

                GameObject memuPrefab = (GameObject)Resources.Load(PREFAB_MEMU);
                objMemu_ = Instantiate(memuPrefab, transform.position, Quaternion.identity);
                objMemu_.transform.localScale = memuScaleLeft;
                objMemu_.transform.position = memuPosLeft;
                StartCoroutine(WaitAnimation(MemuFace.panic, MemuBody.idle));
                break;

            // Both avatars come from the same prefab. The right one stays as it is, and the left
            // one is switched to the other character by SetYuzu. Each avatar gets its own arm
            // object. The left avatar's arm binds to the right bone and shows at once, while the
            // right avatar's arm is attached hidden and is only shown in EndAllText.
            case "TRAINING_BALL_1":
                memuPrefab = (GameObject)Resources.Load(PREFAB_MEMU);
                objMemu_ = Instantiate(memuPrefab, transform.position, Quaternion.identity);
                objMemu_.transform.localScale = memuScaleRight;
                objMemu_.transform.position = memuPosRight;
                StartCoroutine(WaitAnimation(MemuFace.sleep,MemuBody.idle));

                memuPrefab = (GameObject)Resources.Load(PREFAB_MEMU);
                objYuzu_ = Instantiate(memuPrefab, transform.position, Quaternion.identity);
                objYuzu_.transform.localScale = memuScaleLeft;
                objYuzu_.transform.position = memuPosLeft;
                objYuzu_.GetComponent<MemuAvatar>().SetYuzu();

                GameObject ballPrefab = (GameObject)Resources.Load(PREFAB_ARM);
                objYuzuBall_ = Instantiate(ballPrefab, transform.position, Quaternion.identity);
                StartCoroutine(WaitSetBone(objYuzu_, objYuzuBall_, true, true));

                ballPrefab = (GameObject)Resources.Load(PREFAB_ARM);
                objMemuBall_ = Instantiate(ballPrefab, transform.position, Quaternion.identity);
                StartCoroutine(WaitSetBone(objMemu_, objMemuBall_, false, false));
                break;

            case "TRAINING_CAT_1":
                prefab = (GameObject)Resources.Load(PREFAB_CAT);
                obj_ = Instantiate(prefab, transform.position, Quaternion.identity);
                obj_.transform.parent = transform;
                obj_.transform.localScale = Vector3.one;
                obj_.transform.localPosition = Vector3.zero;

                memuPrefab = (GameObject)Resources.Load(PREFAB_MEMU);
                objMemu_ = Instantiate(memuPrefab, transform.position, Quaternion.identity);
                objMemu_.transform.localScale = memuScaleLeft;
                objMemu_.transform.position = memuPosLeft;
                StartCoroutine(WaitAnimation(MemuFace.serious, MemuBody.idle));
                break;
        }
    }

    /// <summary>
    /// Waits one frame so the newly instantiated avatar has gone through its own startup. Then it
    /// gives objMemu_'s spine a looping face and body animation.
    /// </summary>
    private IEnumerator WaitAnimation(MemuFace face, MemuBody body)
    {
        yield return null;
        objMemu_.GetComponent<MemuAvatar>().spine_.SetAnimation(face, body, null, true);
    }

    /// <summary>
    /// After a one-frame wait, moves the arm object under the avatar's spine transform. It then
    /// tells the arm's ArmBone which side to bind to and whether to show it. EndAllText calls it a
    /// second time on an already attached pair just to switch the arm visible.
    /// </summary>
    private IEnumerator WaitSetBone(GameObject parent_, GameObject child_, bool isRight, bool isActive)
    {
        yield return null;
        child_.transform.parent = parent_.GetComponent<MemuAvatar>().GetSpine().transform;
        child_.GetComponent<ArmBone>().SetBone(isRight);
        child_.GetComponent<ArmBone>().SetBoneActive(isActive);
    }

    /// <summary>
    /// Handed to CatAnimation.Init in FirstText. When invoked, it switches the avatar to a looping
    /// panic face.
    /// </summary>
    private void CatCallback()
    {
        objMemu_.GetComponent<MemuAvatar>().spine_.SetAnimation(MemuFace.panic, MemuBody.idle, null, true);
    }

    /// <summary>
    /// Lead-in before the first line. The tutorial waits 1 s, starts its first animation without
    /// waiting for it, then waits another 1 s, for 2 s in all. The training keys just wait 1.5 s.
    /// </summary>
    public IEnumerator BeforeStart()
    {
        switch (scenarioData_.text_key)
        {
            case "TUTORIAL":
                yield return new WaitForSeconds(1f);
                StartCoroutine(obj_.GetComponent<TutorialAnimation>().FirstAnimation());
                yield return new WaitForSeconds(1f);
                break;

            case "TRAINING_BOOK_1":
                yield return new WaitForSeconds(1.5f);
                break;
            
            case "TRAINING_BALL_1":
                yield return new WaitForSeconds(1.5f);
                break;

            case "TRAINING_CAT_1":
                yield return new WaitForSeconds(1.5f);
                break;
        }
    }

    /// <summary>
    /// se_id is one-based, with 0 meaning no sound, so an se_id of 3 plays sound effect index 2.
    /// </summary>
    public void FirstText()
    {
        if(textDataList_[0].se_id > 0 )
        {
            Singleton<UserDataManager>.instance.sound.PlaySe(textDataList_[0].se_id - 1);
        }
        // Sets each scenario's pose for its first line. In the cat scenario the panic face only
        // appears later, when CatAnimation calls CatCallback.
        switch (scenarioData_.text_key)
        {
            case "TUTORIAL":
                StartCoroutine(obj_.GetComponent<TutorialAnimation>().SetAnimation(0));
                break;

            case "TRAINING_BOOK_1":
                objMemu_.GetComponent<MemuAvatar>().spine_.SetAnimation(MemuFace.cry, MemuBody.idle, null, true);
                break;
            
            case "TRAINING_BALL_1":
                objYuzu_.GetComponent<MemuAvatar>().spine_.SetAnimation(MemuFace.normal, MemuBody.joy, null, false);
                break;

            case "TRAINING_CAT_1":
                obj_.GetComponent<CatAnimation>().Init(CatCallback);
                break;
        }
    }

    /// <summary>
    /// Applies the same sound-effect rule to line id and changes no pose.
    /// </summary>
    public void NextText(int id)
    {
        if (textDataList_[id].se_id > 0)
        {
            Singleton<UserDataManager>.instance.sound.PlaySe(textDataList_[id].se_id - 1);
        }
    }

    public IEnumerator TapTextAnimation(int id)
    {
        switch (scenarioData_.text_key)
        {
            case "TUTORIAL":
                StartCoroutine(obj_.GetComponent<TutorialAnimation>().SetAnimation(id));
                if(id == 1)
                {
                    yield return new WaitForSeconds(3f);
                }
                yield return new WaitForSeconds(1f);
                break;
        }
    }

    /// <summary>
    /// Closing beat after the last line. In the ball scenario it yields on WaitSetBone, so the
    /// right avatar's arm is attached and visible before the joy pose starts, and then it holds for
    /// 2 s.
    /// </summary>
    public IEnumerator EndAllText()
    {
        switch (scenarioData_.text_key)
        {
            case "TRAINING_BOOK_1":
                yield return new WaitForSeconds(1f);
                break;

            case "TRAINING_BALL_1":
                yield return StartCoroutine(WaitSetBone(objMemu_, objMemuBall_, false, true));
                objMemu_.GetComponent<MemuAvatar>().spine_.SetAnimation(MemuFace.serious, MemuBody.joy, null, false);

                yield return new WaitForSeconds(2f);
                break;

            case "TRAINING_CAT_1":
                yield return new WaitForSeconds(1f);
                break;
        }
    }

    /// <summary>
    /// Destroys the avatars this object created, and their arm objects go with them as spine
    /// children. obj_ is left to go with this object, so the tutorial has nothing to destroy here.
    /// </summary>
    public void EndAnimation()
    {
        switch (scenarioData_.text_key)
        {
            case "TRAINING_BOOK_1":
                Destroy(objMemu_);
                break;
            
            case "TRAINING_BALL_1":
                Destroy(objMemu_);
                Destroy(objYuzu_);
                break;

            case "TRAINING_CAT_1":
                Destroy(objMemu_);
                break;
        }
    }
}
