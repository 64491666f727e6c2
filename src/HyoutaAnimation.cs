/*
 * Shows the Hyouta effects. StartBalloonAnimation pops the balloon face up and then makes the
 * balloon jitter. StartHyoutaAnimation hides the balloon, slides the gourd between two marker
 * objects and then runs the same pop-and-shake. Each entry point first stops every coroutine on
 * this component, and the shake centre startPos_ is captured only before the first shake, via
 * isShake_.
 */
using UnityEngine;

using System.Collections;



public class HyoutaAnimation : MonoBehaviour


{

    [SerializeField]

    private GameObject balloon_;

    [SerializeField]

    private GameObject balloonBase_;

    [SerializeField]

    private GameObject balloonFace_;

    [SerializeField]

    private GameObject hyouta_;

    [SerializeField]

    private GameObject hyoutaStartPos_;

    [SerializeField]

    private GameObject hyoutaEndPos_;



    // 初期ポジション

    private Vector3 startPos_;

    // 振動中か
    private bool isShake_ = false;





    public void StartBalloonAnimation() {

        balloonFace_.SetActive(true);

        // A shake still running is stopped; the new one keeps its centre, where the balloon was
        // before the first shake.
        StopAllCoroutines();
        if (!isShake_) {
            startPos_ = balloon_.transform.position;
        }

        StartCoroutine(BallonAnimation());

    }





    public void StartHyoutaAnimation() {

        // The balloon hidden here is shown again and re-scaled from zero by BallonAnimation once
        // the gourd arrives.
        balloonBase_.SetActive(false);

        balloonFace_.SetActive(false);

        StopAllCoroutines();
        if (!isShake_) {
            startPos_ = balloon_.transform.position;
        }

        StartCoroutine(HyoutaMoveAnimation());

    }



    public void SetActiveBalloon(bool active) {

        balloonBase_.gameObject.SetActive(active);

    }



    // 振動みたいにガクガクさせて表現するコルーチン

    private IEnumerator BallonAnimation() {



        balloonBase_.SetActive(true);

        var startTime = Time.timeSinceLevelLoad;



        // The first phase grows balloonBase_ from zero to full scale over 0.3 seconds; at 0.15
        // seconds it is at half scale.
        Vector3 startScale = Vector3.zero;

        Vector3 endScale = Vector3.one;



        float moveTime = 0.3f;

        float endTime = 2.0f;



        while (true) {



            var diff = Time.timeSinceLevelLoad - startTime;

            if (diff > moveTime) {

                balloonBase_.transform.localScale = endScale;

                break;

            }



            var rate = diff / moveTime;



            balloonBase_.transform.localScale = Vector3.Lerp(startScale, endScale, rate);

            yield return null;

        }



        // Shakes up to 0.05 units on X and Y each frame around startPos_, and only stops when this
        // object is deactivated or another animation starts.
        isShake_ = true;
        // The shake has no time limit, which is why both entry points call StopAllCoroutines
        // before starting anything new.
        while (true) {

            var diff = Time.timeSinceLevelLoad - startTime;



            var rndX = Random.Range(-0.05f, 0.05f);

            var rndY = Random.Range(-0.05f, 0.05f);



            balloon_.transform.position = new Vector3(startPos_.x + rndX, startPos_.y + rndY, startPos_.z);



            if(this.gameObject.activeSelf == false) {

                yield break;

            }



            yield return null;

        }

    }



    private IEnumerator HyoutaMoveAnimation() {



        var startTime = Time.timeSinceLevelLoad;

        var startPosition = hyoutaStartPos_.transform.position;

        var endPosition = hyoutaEndPos_.transform.position;

        var moveTime = 0.3f;



        while (true) {

            var diff = Time.timeSinceLevelLoad - startTime;

            // When the 0.3-second slide is over, the gourd is placed exactly at the end marker and
            // the balloon pop-and-shake starts.
            if (diff > moveTime) {

                hyouta_.transform.localPosition = endPosition;



                StartCoroutine(BallonAnimation());

                break;

            }



            var rate = diff / moveTime;



            hyouta_.transform.localPosition = Vector3.Lerp(startPosition, endPosition, rate);



            yield return null;

        }

    }

}
