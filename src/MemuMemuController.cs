/*
 * Moves a character between positions read from the move table of the chosen training, and turns
 * ball catches into points. Init stores the training data, hooks the two catch colliders to
 * CatchGood and CatchJust, builds the action list and starts MemuMove. SetMemu must have run
 * before that, because the catch pose uses the arm object it creates. MemuMove loops forever: it
 * picks an action by chain or by weight, counts down through idle, walk and run poses, and then
 * moves toward the action's target. A catch sets a flag that Update turns into points, a floating
 * text and a 0.8 s pose, and movement pauses during that pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the move table: a target position, a speed, a pick weight, a wait time and the id of
/// the action to chain to next. The loop in MemuMove treats a next id of 0 as "pick by weight".
/// </summary>
[System.Serializable]
public class MemuMemuActionData
{
    public float Id;
    public float PosX;
    public float PosY;
    public float Speed;
    public float Weight;
    public float Wait;
    public int NextActionId;

    public MemuMemuActionData(int id, float posX, float posY, float speed, float weight, float wait, int nextActionId)
    {
        Id = id;
        PosX = posX;
        PosY = posY;
        Speed = speed;
        Weight = weight;
        Wait = wait;
        NextActionId = nextActionId;
    }
}

public class MemuMemuController : MonoBehaviour
{
    // オブジェクト
    [SerializeField] private GameObject memuObject_;
    [SerializeField] private MemuSpine moveObject_;
    [SerializeField] private SwipeController swipe_;
    [SerializeField] public PointController Point;

    // あたり判定用のオブジェクト
    [SerializeField] private MemuCollider good_;
    [SerializeField] private MemuCollider just_;
    [SerializeField] private GameObject goodText_;
    [SerializeField] private GameObject justText_;

    private List<MemuMemuActionData> actionDataList_ = new List<MemuMemuActionData>();

    private Coroutine runningCoroutine_;
    /// <summary>
    /// True during CatchAction's 0.8 s pose; both movement loops in MemuMove wait while it is set.
    /// </summary>
    private bool isCatch_;
    /// <summary>
    /// Set by the collider callbacks and cleared by Update on the next frame, which awards the
    /// points.
    /// </summary>
    private bool isJust_;
    private bool isGood_;

    public bool isCookie_;

    [SerializeField] public float Speed = 0.1f;
    [SerializeField] public float Wait = 1.0f;

    private GameObject objMemuBall_;

    private readonly string PREFAB_ARM = "Prefabs/ArmImage";

    /// <summary>
    /// trainingLevel is set to 1 by Init and scales the timing and speed in MemuMove;
    /// trainingLevel_ holds the level passed to Init and only goes to the point calculation.
    /// </summary>
    private int trainingLevel;
    private int trainingLevel_;
    private float levelSpeed_ = 0.1f;

    private TrainingData tData_;

    private void Start()
    {
        isCookie_ = Singleton<UserDataManager>.instance.sceneDeliveryData.GetIsCookie();
        Point.Init();
    }

    public void SetMemu(TrainingData data)
    {
        // Training id 2 uses the normal face and every other id uses the panic face; MemuMove
        // repeats this choice for each pose.
        if (data.id == 2)
        {
            moveObject_.SetAnimation(MemuFace.normal, MemuBody.idle);
        }
        else
        {
            moveObject_.SetAnimation(MemuFace.panic, MemuBody.idle);
        }

        // Creates the arm object under the skeleton's transform and hides it; CatchAction shows it
        // during a catch pose.
        GameObject armImage = (GameObject)Resources.Load(PREFAB_ARM);
        objMemuBall_ = Instantiate(armImage, transform.position, Quaternion.identity);
        objMemuBall_.transform.parent = moveObject_.gameObject.GetComponent<MemuAvatar>().GetSpine().transform;
        objMemuBall_.GetComponent<ArmBone>().SetBoneActive(false);
    }

    public void Init(int level, TrainingData data)
    {
        tData_ = data;

        // Resets the point total for the new session.
        Point.Init();

        trainingLevel = 1;
        trainingLevel_ = level;

        // あたり判定のコールバックを設定する
        good_.Init(CatchGood);
        just_.Init(CatchJust);

        // The list must be built before the coroutine starts, because MemuMove reads it on its
        // first pass.
        CreateDataList(data);

        runningCoroutine_ = StartCoroutine(MemuMove());

        Point.Init();
    }

    public void Stop()
    {
        // The handle is null if Init never ran, so the check lets Stop be called at any time; the
        // character is then returned to the origin.
        if (runningCoroutine_ != null)
        {
            StopCoroutine(runningCoroutine_);
        }
        memuObject_.transform.position = new Vector2(0.0f, 0.0f);
    }

    /// <summary>
    /// データリストの作成
    /// </summary>
    /// <returns></returns>
    private void CreateDataList(TrainingData data)
    {
        actionDataList_ = new List<MemuMemuActionData>();

        // Only the rows for this training's id are loaded, replacing any earlier list.
        List<MoveData> datas = MasterTable<MoveTable>.instance.getTextData(data.id);

        foreach(MoveData d in datas)
        {
            actionDataList_.Add(new MemuMemuActionData(d.move_no, d.pos_x, d.pos_y, d.speed, d.move_weight, d.wait, d.next_move_no));
        }
    }

    /// <summary>
    /// メム君の動き
    /// </summary>
    /// <returns></returns>
    private IEnumerator MemuMove()
    {
        // Declared outside the loop, so the last action, its target and its chain id carry over to
        // the next cycle.
        MemuMemuActionData hitData = null;
        Vector3 dataPos = new Vector3();
        int nextId = 0;

        while (true)
        {
            // Weights are truncated to int before summing, so a weight of 2.7 counts as 2.
            int totalWeight = 0;

            foreach (var data in actionDataList_)
            {
                totalWeight += (int)data.Weight;
            }

            // A non-zero chain id from the last action is followed by Id; if no row matches, the
            // previous action and target are used again.
            if (nextId != 0)
            {
                foreach (var data in actionDataList_)
                {
                    if (data.Id == nextId)
                    {
                        hitData = data;
                        dataPos = new Vector3(data.PosX, data.PosY, 0);
                        nextId = data.NextActionId;
                        break;
                    }
                }
            }
            else 

            if (totalWeight != 0)
            {
                // This is the else-branch of the chain check above, so a weighted pick is made
                // only when there is no chain to follow.
                foreach (var data in actionDataList_)
                {
                    // Each row draws a new number below the remaining total, and the row's weight
                    // is subtracted when it is passed over. With weights 3 and 1, the first row
                    // wins on draws 0 to 2 of 0 to 3 (3/4); otherwise the total drops to 1 and the
                    // second row wins with the draw 0, so the picks stay proportional to weight.
                    if ((int)data.Weight > Random.Range(0, totalWeight))
                    {
                        hitData = data;
                        dataPos = new Vector3(data.PosX, data.PosY, 0);
                        nextId = data.NextActionId;
                        break;
                    }

                    totalWeight -= (int)data.Weight;
                }
            }
            else
            {
                // When every weight truncates to zero, the first row is always used.
                hitData = actionDataList_[0];
                dataPos = new Vector3(hitData.PosX, hitData.PosY, 0);
                nextId = actionDataList_[0].NextActionId;
            }


            if (hitData != null)
            {
                if (tData_.id == 2)
                {
                    moveObject_.SetAnimation(MemuFace.normal, MemuBody.idle);
                }
                else
                {
                    moveObject_.SetAnimation(MemuFace.panic, MemuBody.idle);
                }
                
                // With trainingLevel 1 and levelSpeed_ 0.1 this is 1.8 × Wait; for a Wait of 1,
                // the timer starts at 1.8 and counts down by 0.1 every 0.1 s.
                float time = hitData.Wait * 2 * (1 - levelSpeed_ * trainingLevel);
                bool iswalk = false;

                while (true)
                {
                    // The countdown is frozen while a catch pose plays.
                    while(isCatch_)
                    {
                        yield return null;
                    }

                    // When the timer reaches Wait, the walk pose starts, here after about 0.8 s
                    // for a Wait of 1; it starts only once.
                    if(time <= hitData.Wait && iswalk == false)
                    {
                        // Flips the sprite toward the target; if the target has the same x, the
                        // current facing is kept.
                        if (dataPos.x < memuObject_.transform.position.x)
                        {

                            moveObject_.transform.localScale = new Vector2(-1, moveObject_.transform.localScale.y);
                        }
                        else if (dataPos.x > memuObject_.transform.position.x)
                        {
                            moveObject_.transform.localScale = new Vector2(1, moveObject_.transform.localScale.y);
                        }

                        if (tData_.id == 2)
                        {
                            moveObject_.SetAnimation(MemuFace.normal, MemuBody.walk);
                        }
                        else
                        {
                            moveObject_.SetAnimation(MemuFace.panic, MemuBody.walk);
                        }

                        iswalk = true;
                    }

                    // When the timer runs out, the run pose starts and the move below begins.
                    if (time <= 0)
                    {
                        if (tData_.id == 2)
                        {
                            moveObject_.SetAnimation(MemuFace.normal, MemuBody.run);
                        }
                        else
                        {
                            moveObject_.SetAnimation(MemuFace.panic, MemuBody.run);
                        }

                        break;
                    }

                    time -= 0.1f;

                    yield return new WaitForSeconds(0.1f);
                }
            }

            while (true)
            {
                while (isCatch_)
                {
                    yield return null;
                }

                // The step per frame is 1.1 × the row's speed at trainingLevel 1; a speed of 0.05
                // moves 0.055 units per frame.
                float speed = (1 + levelSpeed_ * trainingLevel) * hitData.Speed;

                // Movement stops once the target is within one step, so the character ends up
                // short of the exact point by less than that step.
                if (Vector3.Distance(memuObject_.transform.position, dataPos) > speed)
                {
                    memuObject_.transform.position = Vector3.MoveTowards(memuObject_.transform.position, dataPos, speed);
                }
                else
                {
                    break;
                }

                yield return null;
            }

            // Keeps at least one frame between cycles.
            yield return null;
        }
    }

    /// <summary>
    /// うまくとれた処理
    /// </summary>
    private void CatchJust()
    {
        // Tells the swipe side that the ball was caught; the points are awarded in Update.
        swipe_.SetIsCatch(true);
        isJust_ = true;
    }

    /// <summary>
    /// とれた処理
    /// </summary>
    private void CatchGood()
    {
        swipe_.SetIsCatch(true);
        isGood_ = true;
    }

    private void Update()
    {
        // If both flags are set in the same frame, the just catch wins and the good catch is
        // dropped.
        if (isJust_)
        {
            StartCoroutine(CatchAction());
            StartCoroutine(CatchText(justText_));
            // A just catch awards the training's just_exp; a good catch awards its exp.
            Point.UpdatePoint(tData_.just_exp, isCookie_, isJust_, tData_.id, trainingLevel_);
            isJust_ = false;
            isGood_ = false;
        }
        else if(isGood_)
        {
            StartCoroutine(CatchAction());
            StartCoroutine(CatchText(goodText_));
            Point.UpdatePoint(tData_.exp, isCookie_, isJust_, tData_.id, trainingLevel_);
            isJust_ = false;
            isGood_ = false;
        }
    }

    private IEnumerator CatchAction()
    {
        isCatch_ = true;

        // Passes whether the sprite faces left, which is true when its x scale is negative.
        objMemuBall_.GetComponent<ArmBone>().SetBoneTraining(moveObject_.transform.localScale.x < 0, tData_.id - 1, tData_.id);
        objMemuBall_.GetComponent<ArmBone>().SetBoneActive(true);

        // The current pose is saved so it can be restored after the joy pose; both branches show
        // the same joy pose.
        MemuFace face = moveObject_.GetFace();
        MemuBody body = moveObject_.GetBody();

        if (tData_.id == 2)
        {
            moveObject_.SetAnimation(MemuFace.normal, MemuBody.joy);
        }
        else
        {
            moveObject_.SetAnimation(MemuFace.normal, MemuBody.joy);
        }

        yield return new WaitForSeconds(0.8f);

        // Restores the saved pose, then hides the arm and lets movement resume.
        moveObject_.SetAnimation(face,body);

        objMemuBall_.GetComponent<ArmBone>().SetBoneActive(false);

        isCatch_ = false;
    }

    private IEnumerator CatchText(GameObject textObject)
    {
        textObject.SetActive(true);
        // The text starts at the character's position and rises from there.
        textObject.transform.position = memuObject_.transform.position;

        int time = 0;

        while (true)
        {
            time++;

            // The rise shrinks each frame as 0.1 divided by the frame count: 0.1, then 0.05, then
            // about 0.033, and so on.
            textObject.transform.position += new Vector3(0, 0.1f / time, 0);

            // The text moves for 16 frames, about 0.34 units in total, and is then hidden.
            if (time > 15)
            {
                textObject.SetActive(false);
                break;
            }

            yield return null;
        }
    }
}
