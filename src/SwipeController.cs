using System.Collections;
using UnityEngine;

/// <summary>
/// Throws the training's balls by swipe. The ball flies the swipe's way for MoveTime, as far as the
/// swipe is long over BallWeight, growing toward MaxScale at the top of its arc and ending at
/// DepthMaxScale; its collider appears where it lands, and a catch there is told by SetIsCatch.
/// </summary>
public class SwipeController : MonoBehaviour
{
    // ボール
    [SerializeField] private Transform ball_ = null;
    [SerializeField] private BallChange ballImage_ = null;
    [SerializeField] private Transform shadow_ = null;
    // 着地点のあたり判定
    [SerializeField] private BoxCollider2D collider_ = null;

    // 投球用の値
    // スワイプ何ピクセルで1飛ぶか
    [SerializeField] public float BallWeight = 100.0f;
    [SerializeField] public float ThrowInterval = 0.5f;
    [SerializeField] public float MoveTime = 0.6f;
    [SerializeField] public float MaxScale = 1.5f;
    [SerializeField] public float DepthMaxScale = 0.5f;
    [SerializeField] public float ShadowMoveRate = 0.5f;
    // あたり判定の大きさ (1/100)
    [SerializeField] public float ColliderSize = 60.0f;

    // 着地してからキャッチを待つ時間
    private readonly float CatchWait = 0.1f;

    private Vector3 ballStart_;
    private Vector3 shadowStart_;
    private Vector3 swipeStart_;

    private int ballNum_;
    private bool isReady_ = false;
    private bool isPress_ = false;
    private bool isCatch_ = false;

    private System.Action callback_;
    private Coroutine throwCoroutine_;

    /// <summary>
    /// Readies data.ball_num throws of its item; callback runs when the last one is over.
    /// </summary>
    public void Init(TrainingData data, System.Action callback)
    {
        ballNum_ = data.ball_num;
        callback_ = callback;

        ballStart_ = ball_.position;
        shadowStart_ = shadow_.position;
        ballImage_.Init(data.id);
        collider_.gameObject.SetActive(false);

        isReady_ = true;
    }

    /// <summary>
    /// Takes no more swipes and ends the throw in the air.
    /// </summary>
    public void Stop()
    {
        isReady_ = false;
        if (throwCoroutine_ != null)
        {
            StopCoroutine(throwCoroutine_);
        }
        collider_.gameObject.SetActive(false);
    }

    public void SetIsCatch(bool isCatch)
    {
        isCatch_ = isCatch;
    }

    private void Update()
    {
        if (!isReady_)
        {
            isPress_ = false;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            isPress_ = true;
            swipeStart_ = Input.mousePosition;
        }
        else if (isPress_ && Input.GetMouseButtonUp(0))
        {
            isPress_ = false;
            Vector3 swipe = Input.mousePosition - swipeStart_;

            // 上向きのスワイプだけ投げる
            if (swipe.y > 0.0f)
            {
                throwCoroutine_ = StartCoroutine(Throw(swipe));
            }
        }
    }

    private IEnumerator Throw(Vector3 swipe)
    {
        isReady_ = false;
        isCatch_ = false;

        ballNum_--;

        Vector3 target = ballStart_ + swipe.normalized * (swipe.magnitude / BallWeight);
        Vector3 shadowTarget = shadowStart_ + (target - ballStart_) * ShadowMoveRate;

        float startTime = Time.timeSinceLevelLoad;
        while (true)
        {
            float rate = Mathf.Min((Time.timeSinceLevelLoad - startTime) / MoveTime, 1.0f);

            ball_.position = Vector3.Lerp(ballStart_, target, rate);
            shadow_.position = Vector3.Lerp(shadowStart_, shadowTarget, rate);

            // 弧の頂点でMaxScale倍, 奥へ行くほどDepthMaxScaleへ
            float scale = Mathf.Lerp(1.0f, DepthMaxScale, rate) * Mathf.Lerp(1.0f, MaxScale, Mathf.Sin(rate * Mathf.PI));
            ball_.localScale = new Vector3(scale, scale, 1.0f);

            if (rate >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        // 着地点であたり判定: good and just both fire here when she is under it
        collider_.transform.position = target;
        collider_.size = new Vector2(ColliderSize, ColliderSize) / 100.0f;
        collider_.gameObject.SetActive(true);

        float landTime = Time.timeSinceLevelLoad;
        do
        {
            yield return null;
        } while (!isCatch_ && Time.timeSinceLevelLoad - landTime < CatchWait);

        collider_.gameObject.SetActive(false);
        ball_.gameObject.SetActive(false);
        shadow_.gameObject.SetActive(false);

        yield return new WaitForSeconds(ThrowInterval);

        ball_.position = ballStart_;
        ball_.localScale = Vector3.one;
        shadow_.position = shadowStart_;
        ball_.gameObject.SetActive(true);
        shadow_.gameObject.SetActive(true);

        throwCoroutine_ = null;
        if (ballNum_ <= 0)
        {
            callback_();
            yield break;
        }

        isReady_ = true;
    }
}
