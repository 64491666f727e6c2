/*
 * Animates one slot reel. Each step scrolls the strip down by one cell height over moveTime_, then
 * moves the last sibling cell to the front so the strip loops. After StopReel, each step lowers
 * stopCount_ and multiplies moveTime_ by stopMotionRate_, so the reel slows. When stopCount_
 * reaches zero, the cell at sibling index ReelCenter is passed to callback_. Init must run before
 * Stop.
 */
using System.Collections;

using UnityEngine;



public class SlotReelController : MonoBehaviour {



    // 画像のリスト

    [SerializeField]

    private ReelPicture[] pictureList_;



    // 選択したことを表すフレーム

    [SerializeField]

    private GameObject outlineImage;

    [SerializeField]

    private GameObject greyScale;



    // リールを止めるかどうか

    public bool isStop_ = false;



    // ストップモーションを行う回数

    private int stopCount_;



    // 停止した時に実行するコールバック

    public delegate void StopDelegate(PictureType type);

    public StopDelegate callback_ = null;



    // 中心の画像

    private readonly int ReelCenter = 2;



    // 移動時間

    [SerializeField]

    float moveTime_ = 0.2f;



    // ストップモーション時の時間の増え方

    [SerializeField]

    private float stopMotionRate_ = 2.0f;



    // 初期ポジション

    private Vector3 startPosition_ = new Vector3();



    // タイマーのコルーチン

    private Coroutine currentCoroutine_;



    public void Init(StopDelegate callback) {

        callback_ = callback;

        startPosition_ = transform.position;

        // The reel makes one slowed step per cell after a stop tap. With 5 cells and the defaults
        // 0.2 and 2.0, those steps last 0.4, 0.8, 1.6, 3.2 and 6.4 seconds before the callback.
        stopCount_ = pictureList_.Length;

        currentCoroutine_ = StartCoroutine(StartSlot());

    }



    public void Stop() {

        // Ends the scroll without calling callback_.
        StopCoroutine(currentCoroutine_);

    }



    /// <summary>

    /// スロットのように動かす

    /// </summary>

    /// <returns></returns>

    IEnumerator StartSlot() {

        while (true) {

            // リールを一コマ分動かす

            var startTime = Time.timeSinceLevelLoad;

            while (true) {



                var diff = Time.timeSinceLevelLoad - startTime;



                // rate holds the y offset, going from 0 to minus one cell height as diff reaches
                // moveTime_; with 100-high cells at half time it is -50.
                var rate = diff / moveTime_ * -pictureList_[0].GetComponent<RectTransform>().sizeDelta.y;

                transform.position = startPosition_;

                transform.localPosition = new Vector3(transform.localPosition.x, rate, 0);



                if (diff > moveTime_) {

                    startTime = Time.timeSinceLevelLoad;

                    break;

                }

                yield return null;



            }



            // 移動が終わったら、見えなくなってるやつを下に下げる

            foreach (var pic in pictureList_) {

                // Only the cell in the last sibling slot is moved to slot 0, and the break keeps
                // it to one move per step.
                if (pictureList_.Length <= pic.transform.GetSiblingIndex() + 1) {

                    pic.transform.SetSiblingIndex(0);

                    break;

                }

            }



            transform.position = startPosition_;



            // ピクチャがストップしたらリターンする

            if(stopCount_ <= 0) {

                foreach(var pic in pictureList_) {

                    // The cell at sibling index 2 is the one reported. The outline is hidden and
                    // the coroutine ends, so callback_ runs once per Init.
                    if(pic.transform.GetSiblingIndex() == ReelCenter) {

                        outlineImage.SetActive(false);

                        callback_(pic.GetPicture());

                        yield break;

                    }

                }

            }



            if (isStop_ == true) {

                stopCount_--;



                moveTime_ *= stopMotionRate_;

            }
        }
    }



    /// <summary>

    /// リールストップ

    /// </summary>

    public void StopReel() {

        isStop_ = true;

    }



    /// <summary>

    /// アウトラインセット

    /// </summary>

    /// <param name="active"></param>

    public void SetActiveOutline(bool active) {

        outlineImage.SetActive(active);

    }



    /// <summary>

    /// グレースケールをセット

    /// </summary>

    /// <param name="active"></param>

    public void SetActiveGreyScale(bool active) {



        greyScale.SetActive(active);

    }

}
