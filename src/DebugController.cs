/*
 * Debug panel that shows the throw values from the swipe controller, the movement values from the
 * memu controller, the time limit and the sizes of three hit colliders, and lets each one be
 * changed at run time. OnDebugButton opens and closes the panel. Opening it calls Init, which
 * copies the current values into the texts. Closing it calls OnClose, which reads the edited input
 * fields back into the collider sizes. Each plus or minus button changes one value on its source
 * object and then calls Init again so the shown text follows. Update runs every frame and lays an
 * image over each collider so its area can be seen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugController : MonoBehaviour
{
    // 必要なオブジェクト
    [SerializeField] private TimerController timer_;
    /// <summary>
    /// Source of the throw values that the panel shows and steps.
    /// </summary>
    [SerializeField] private SwipeController swipe_;
    [SerializeField] private MemuMemuController memu_;

    // デバッグ用のオブジェクトたち
    [SerializeField] private GameObject debugBase_;
    /// <summary>
    /// Bar holding the debug buttons; OnCloseButton hides it only when the panel is already closed.
    /// </summary>
    [SerializeField] private GameObject buttonBase_;


    // 投球用の値たち
    [SerializeField] private Text ballWeight_;
    [SerializeField] private Text throwInterval_;
    [SerializeField] private Text moveTime_;
    [SerializeField] private Text maxScale_;
    [SerializeField] private Text depthScale_;
    [SerializeField] private Text shadowMoveRate_;
    [SerializeField] private Text colliderSize_;

    [SerializeField] private Text memuSpeed_;
    [SerializeField] private Text memuWait_;

    [SerializeField] private Text time_;

    // あたり判定のチェック
    [SerializeField] private GameObject colliderBase_;
    /// <summary>
    /// Each collider's size is copied into its pair of input fields by Init and written back from
    /// them by OnClose; Update draws the matching image over it.
    /// </summary>
    [SerializeField] private BoxCollider2D goodCollider_;
    [SerializeField] private Image goodImage_;
    [SerializeField] private BoxCollider2D justCollider_;
    [SerializeField] private Image justImage_;
    [SerializeField] private BoxCollider2D ballCollider_;
    [SerializeField] private Image ballImage_;
    /// <summary>
    /// Only this object's x position is used, as an extra x shift for each overlay image.
    /// </summary>
    [SerializeField] private GameObject camera_;

    // 当たり判定テキスト
    [SerializeField] private InputField goodX_;
    [SerializeField] private InputField goodY_;
    [SerializeField] private InputField justX_;
    [SerializeField] private InputField justY_;
    [SerializeField] private InputField ballX_;
    [SerializeField] private InputField ballY_;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // 投球関係
        ballWeight_.text = (Mathf.Floor(swipe_.BallWeight * 10) / 10).ToString();
        // Each swipe value is floored to one decimal before display: 1.26 becomes 12.6, is floored
        // to 12 and is shown as 1.2.
        throwInterval_.text = (Mathf.Floor(swipe_.ThrowInterval * 10) / 10).ToString();
        moveTime_.text = (Mathf.Floor(swipe_.MoveTime * 10) / 10).ToString();
        maxScale_.text = (Mathf.Floor(swipe_.MaxScale * 10) / 10).ToString();
        depthScale_.text = (Mathf.Floor(swipe_.DepthMaxScale * 10) / 10).ToString();
        shadowMoveRate_.text = (Mathf.Floor(swipe_.ShadowMoveRate * 10) / 10).ToString();
        colliderSize_.text = (Mathf.Floor(swipe_.ColliderSize * 10) / 10).ToString();

        // Speed is shown scaled by 100 and floored, so 0.1 shows as 10 and each 0.01 step of the
        // buttons moves it by 1.
        memuSpeed_.text = Mathf.Floor(memu_.Speed * 100).ToString();
        memuWait_.text = (Mathf.Floor(memu_.Wait * 10) / 10).ToString();

        // The time limit is shown as it is, without rounding.
        time_.text = timer_.LimitTime.ToString();

        // あたり判定
        goodX_.text = goodCollider_.size.x.ToString();
        // Collider sizes are shown unrounded, because OnClose parses these same fields back into
        // the colliders.
        goodY_.text = goodCollider_.size.y.ToString();
        justX_.text = justCollider_.size.x.ToString();
        justY_.text = justCollider_.size.y.ToString();
        ballX_.text = ballCollider_.size.x.ToString();
        ballY_.text = ballCollider_.size.y.ToString();
    }


    /// <summary>
    /// Applies the edited sizes in order good, just, ball; float.Parse throws on text that is not a
    /// number, and any collider after the failing one keeps its old size.
    /// </summary>
    private void OnClose()
    {
        goodCollider_.size = new Vector2(float.Parse(goodX_.text), float.Parse(goodY_.text));
        justCollider_.size = new Vector2(float.Parse(justX_.text), float.Parse(justY_.text));
        ballCollider_.size = new Vector2(float.Parse(ballX_.text), float.Parse(ballY_.text));
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Each overlay is placed at the collider's transform position plus the camera's x plus the
        // collider offset, and is scaled to the collider's world bounds.
        var pos = goodCollider_.transform.position;
        pos += new Vector3(camera_.transform.position.x, 0f, 0f);
        pos += new Vector3(goodCollider_.offset.x, goodCollider_.offset.y, 0f);
        goodImage_.transform.position = pos;
        Vector3 size = new Vector3(goodCollider_.bounds.size.x, goodCollider_.bounds.size.y, 0f);
        goodImage_.transform.localScale = size;

        pos = justCollider_.transform.position;
        pos += new Vector3(camera_.transform.position.x, 0f, 0f);
        pos += new Vector3(justCollider_.offset.x, justCollider_.offset.y, 0f);
        justImage_.transform.position = pos;
        size = new Vector3(justCollider_.bounds.size.x, justCollider_.bounds.size.y, 0f);
        justImage_.transform.localScale = size;

        pos = ballCollider_.transform.position;
        pos += new Vector3(camera_.transform.position.x, 0f, 0f);
        pos += new Vector3(ballCollider_.offset.x, ballCollider_.offset.y, 0f);
        ballImage_.transform.position = pos;
        // The ball overlay is rescaled only while its bounds have a positive width; otherwise it
        // keeps its last scale.
        if (ballCollider_.bounds.size.x > 0)
        {
            size = new Vector3(ballCollider_.bounds.size.x, ballCollider_.bounds.size.y, 0f);
            ballImage_.transform.localScale = size;
        }
    }

    /// <summary>
    /// デバッグボタン
    /// </summary>
    public void OnDebugButton()
    {
        // The new active state decides the action: opening refreshes the texts from live values,
        // and closing applies the edited collider sizes.
        debugBase_.SetActive(!debugBase_.activeSelf);

        // アクティブ切り替えのタイミングで処理する
        if (debugBase_.activeSelf)
        {
            // 有効化
            Init();
        }
        else
        {
            // 無効化
            OnClose();
        }
    }

    /// <summary>
    /// デバッグボタンを隠す
    /// </summary>
    public void OnCloseButton()
    {
        // Works in two stages: while the panel is open, this closes it and applies the sizes as
        // OnDebugButton does; only when the panel is already closed does it hide the button bar.
        if(debugBase_.activeSelf)
        {
            debugBase_.SetActive(!debugBase_.activeSelf);
            OnClose();
        }
        else
        {
            buttonBase_.SetActive(false);
        }
    }

    /// <summary>
    /// あたり判定更新
    /// </summary>
    public void OnColliderButton()
    {
        // Only shows or hides the overlays; Update keeps moving and scaling them either way.
        colliderBase_.SetActive(!colliderBase_.activeSelf);
    }

    /// <summary>
    /// Each step button changes one source value by a fixed amount, with no clamp here, and then
    /// calls Init so every shown text is refreshed; weight moves by 10 and most others by 0.1.
    /// </summary>
    public void OnTapWeightMinus()
    {
        swipe_.BallWeight -= 10.0f;
        Init();
    }
    public void OnTapWeightPlus()
    {
        swipe_.BallWeight += 10.0f;
        Init();
    }
    public void OnTapIntervalMinus()
    {
        swipe_.ThrowInterval -= 0.1f;
        Init();
    }
    public void OnTapIntervalPlus()
    {
        swipe_.ThrowInterval += 0.1f;
        Init();
    }
    public void OnTapMoveTimeMinus()
    {
        swipe_.MoveTime -= 0.1f;
        Init();
    }
    public void OnTapMoveTimePlus()
    {
        swipe_.MoveTime += 0.1f;
        Init();
    }
    public void OnTapMaxScaleMinus()
    {
        swipe_.MaxScale -= 0.1f;
        Init();
    }
    public void OnTapMaxScalePlus()
    {
        swipe_.MaxScale += 0.1f;
        Init();
    }
    public void OnTapDepthScaleMinus()
    {
        swipe_.DepthMaxScale -= 0.1f;
        Init();
    }
    public void OnTapDepthScalePlus()
    {
        swipe_.DepthMaxScale += 0.1f;
        Init();
    }
    public void OnTapShadowMinus()
    {
        swipe_.ShadowMoveRate -= 0.1f;
        Init();
    }
    public void OnTapShadowPlus()
    {
        swipe_.ShadowMoveRate += 0.1f;
        Init();
    }
    /// <summary>
    /// Collider size moves in steps of 5.
    /// </summary>
    public void OnTapColliderMinus()
    {
        swipe_.ColliderSize -= 5f;
        Init();
    }
    public void OnTapColliderPlus()
    {
        swipe_.ColliderSize += 5f;
        Init();
    }

    /// <summary>
    /// Moves in steps of 0.01, which the ×100 display shows as 1.
    /// </summary>
    public void OnTapMemuSpeedMinus()
    {
        memu_.Speed -= 0.01f;
        Init();
    }
    public void OnTapMemuSpeedPlus()
    {
        memu_.Speed += 0.01f;
        Init();
    }
    public void OnTapMemuWaitMinus()
    {
        memu_.Wait -= 0.1f;
        Init();
    }
    public void OnTapMemuWaitPlus()
    {
        memu_.Wait += 0.1f;
        Init();
    }

    /// <summary>
    /// The time limit moves by whole units.
    /// </summary>
    public void OnTapTimeMinus()
    {
        timer_.LimitTime --;
        Init();
    }
    public void OnTapTimePlus()
    {
        timer_.LimitTime ++;
        Init();
    }
}
