using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// チュートリアルのボスモノローグ用のスパイン
/// </summary>
public class BossSpine : MonoBehaviour
{
    // スパインアニメーション
    private SkeletonAnimation bossSpine_;
    // エフェクト用のスパイン
    [SerializeField] private SkeletonAnimation[] effectList_;


    // 戻るアクション
    private System.Action Callback;

    /// <summary>
    /// Default sorting order that EndFinishMove puts back after the finish move.
    /// </summary>
    private int LAYER = 4;

    /// <summary>
    /// Sorting order that draws the finish move in front, above LAYER.
    /// </summary>
    private int FINISH_LAYER = 7;

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Start()
    {
        bossSpine_ = GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// アニメーションをセットする
    /// </summary>
    /// <param name="move"></param>
    public void SetAnimation(BossMove move, System.Action callback = null)
    {
        // Compares against the track 0 name, so asking again for the running move does not restart
        // it.
        if(bossSpine_.AnimationName == move.ToString())
        {
            // 現在と同じだったら処理しない
            return;
        }

        // Only finish_move plays once and reports its end. Every other move loops and never calls
        // back.
        if(move == BossMove.finish_move)
        {
            // フィニッシュムーブのみ終了コール
            Callback = callback;

            bossSpine_.state.SetAnimation(0, move.ToString(), false);

            // 手前に持ってくる
            bossSpine_.gameObject.GetComponent<MeshRenderer>().sortingOrder = FINISH_LAYER;

            // エフェクトも表示する
            foreach(var effect in effectList_)
            {
                effect.gameObject.SetActive(true);

                // エフェクトにも終了コールを実装
                effect.AnimationState.Complete += EndFinishMove;

                effect.state.SetAnimation(0, move.ToString(), false);
            }
        }
        else
        {
            bossSpine_.state.SetAnimation(0, move.ToString(), true);
        }
    }

    /// <summary>
    /// フィニッシュムーブの終了コール
    /// </summary>
    /// <param name="trackIndex"></param>
    private void EndFinishMove(TrackEntry trackIndex)
    {
        bossSpine_.gameObject.GetComponent<MeshRenderer>().sortingOrder = LAYER;

        // Every effect's handler is taken off at the first end, so the callback runs once per
        // finish move.
        foreach (var effect in effectList_)
        {
            effect.gameObject.SetActive(false);
            effect.AnimationState.Complete -= EndFinishMove;
        }

        // 終了コールがあったら呼ぶ
        if (Callback != null)
        {
            // 終了コール
            Callback();
        }

        // コールバックイベントが呼ばれたら消す
        bossSpine_.AnimationState.Complete -= EndFinishMove;
    }
}
