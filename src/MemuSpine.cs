/*
 * Drives a Spine skeleton given through SetSpine, with body animations on track 0 and face
 * animations on track 1. SetAnimation records the face and body it is given, so GetFace and
 * GetBody can return them, for example to restore a pose after a temporary one. It also routes the
 * skeleton's Complete event to an optional callback. SetFace, SetBody and the two debug setters
 * change the tracks directly and leave the recorded values alone.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// メム君のスパインアニメーション管理
/// </summary>
public class MemuSpine : MonoBehaviour
{
    private SkeletonAnimation animation_;

    // 戻るアクション
    private System.Action Callback;

    public MemuFace currentFace;
    public MemuBody currentBody;

    /// <summary>
    /// スパインをセットする
    /// </summary>
    /// <param name="data"></param>
    public void SetSpine(SkeletonAnimation data)
    {
        // Starts the new skeleton in the normal idle pose, which also records that pose as
        // current.
        animation_ = data;
        SetAnimation(MemuFace.normal, MemuBody.idle);
    }

    /// <summary>
    /// アニメーションをセットする
    /// </summary>
    /// <param name="face"></param>
    /// <param name="body"></param>
    public void SetAnimation(MemuFace face = MemuFace.none, MemuBody body = MemuBody.none, System.Action callback = null, bool isLoop = true) {
        // Until SetSpine supplies a skeleton, every call is ignored and the recorded face and body
        // stay unchanged.
        if (animation_ == null)
        {
            return;
        }
        // 現在のステータスをセットする
        currentFace = face;
        currentBody = body;

        // 終了コールの設定
        Callback = callback;

        // Takes off an EndMove left from an earlier call first, so only one handler runs the
        // callback.
        animation_.AnimationState.Complete -= EndMove;
        animation_.AnimationState.Complete += EndMove;

        // MemuBody.none leaves the body track playing what it was; the face check below works the
        // same way.
        if (body != MemuBody.none)
        {
            animation_.state.SetAnimation(0, body.ToString(), isLoop);
        }

        // Face animation names are built from the enum: a value of 3 named N gives "03_N", while a
        // value of 10 or more would give "010_N".
        if (face != MemuFace.none)
        {
            animation_.state.SetAnimation(1, "0" + (int)face + "_" + face.ToString(), isLoop);
        }
    }

    public MemuFace GetFace()
    {
        return currentFace; 
    }

    public MemuBody GetBody()
    {
        return currentBody;
    }

    /// <summary>
    /// 終了コール
    /// </summary>
    /// <param name="trackIndex"></param>
    private void EndMove(TrackEntry trackIndex)
    {
        // 終了コールがあったら呼ぶ
        if (Callback != null)
        {
            // 終了コール
            Callback();
        }

        // コールバックイベントが呼ばれたら消す
        animation_.AnimationState.Complete -= EndMove;
    }


    /// <summary>
    /// Unlike SetAnimation, this does not update currentFace, so GetFace still returns the last
    /// face passed to SetAnimation; SetBody works the same way for the body.
    /// </summary>
    public void SetFace(MemuFace face)
    {
        if (face != MemuFace.none)
        {
            animation_.state.SetAnimation(1, "0" + (int)face + "_" + face.ToString(), true);
        }
    }

    public void SetBody(MemuBody body = MemuBody.none)
    {
        if (body != MemuBody.none)
        {
            animation_.state.SetAnimation(0, body.ToString(), true);
        }
    }

    /// <summary>
    /// 顔ポーズ
    /// </summary>
    /// <param name="type"></param>
    [EnumAction(typeof(MemuFace))]
    public void SetFaceDebug(int type)
    {
        // Takes an int and casts it to the enum; the animation name is built in the same way as in
        // SetAnimation.
        MemuFace faceType = (MemuFace)type;

        if (faceType != MemuFace.none)
        {
            animation_.state.SetAnimation(1, "0" + (int)faceType + "_" + faceType.ToString(), true);
        }
    }

    /// <summary>
    /// 体ポーズ
    /// </summary>
    /// <param name="type"></param>
    [EnumAction(typeof(MemuBody))]
    public void SetBodyDebug(int type)
    {
        MemuBody bodyType = (MemuBody)type;

        if (bodyType != MemuBody.none)
        {
            animation_.state.SetAnimation(0, bodyType.ToString(), true);
        }
    }
}
