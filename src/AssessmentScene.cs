/*
 * Runs a timed boss round. The first tap spins the reels, and each later tap stops the next reel
 * that is still spinning. Each stopped picture lowers the anger time by an amount taken from the
 * boss data. StartReel polls the timer every frame and ends the round as a loss at the anger
 * limit; StartTimer ends it as a win when the countdown finishes, and a third Hyouta picture also
 * wins. GameEnd writes drops, experience and penalties into the shared game data, saves it and
 * passes a summary on. After the end animation, a tap leads to the clear scenario or home.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections;

using System.Collections.Generic;

using TMPro;



public class AssessmentScene : MonoBehaviour {

    // 遷移先のシーン名

    public static string SCENE_NAME = "AssessmentScene";



    // カンバス

    [SerializeField]

    private GameObject canvas_;

    // タイマー

    [SerializeField]

    private TimerController timer_;

    // スロットリール

    [SerializeField]

    private SlotReelController[] reelList_;

    // 怒りゲージ

    [SerializeField]

    private Slider slider_;



    // テキスト画像

    [SerializeField]

    private GameObject textImageBase_;

    [SerializeField]

    private Image textImage_;

    [SerializeField]

    private Sprite[] textImageSpriteList_;

    // テキスト画像

    private enum textImage {

        /// <summary>
        /// These values index textImageSpriteList_. Win (3) and Lose (4) are shown at the round's
        /// end, and the first three slots are picked in Start by boss type minus one.
        /// </summary>
        Senpai,

        Syotyou,

        Sensei,

        Win,

        Lose

    }



    [SerializeField]

    private TextMeshProUGUI debugText_;



    // ムメールアニメーション

    [SerializeField]

    private GameObject memuBase_;

    [SerializeField]

    private MemuSpine memuSpine_;

    [SerializeField]

    private SpriteRenderer memuHide_;

    [SerializeField]

    private Sprite[] memuHideSpriteList_;

    [SerializeField]

    private GameObject memuCheer_;

    [SerializeField]

    private GameObject memuLose_;

    [SerializeField]

    private Transform memuBackPos_;

    [SerializeField]

    private Transform senpaiBackPos_;



    // テキストボックス

    [SerializeField]

    private GameObject actionTextBox_;

    // アクションテキスト

    [SerializeField]

    private Text actionText_;

    // ボスの名前

    [SerializeField]

    private TextMeshProUGUI bossName_;



    // 黒フェード

    [SerializeField]

    private FadeActive blackBase_;



    // ひょうたんアニメーション

    [SerializeField]

    private HyoutaAnimation hyouta_;



    // タイマーのコルーチン

    private Coroutine currentCoroutine_;

    // スタートしているか

    private bool isStart = false;

    // ゲーム終わったか

    private bool isEnd = false;

    // 勝ってるかどうか

    private bool isWin = false;

    // ひょうたんの呼び出した回数

    private int HyoutaCount = 0;



    // ボスのデータ

    private BossData bData_;

    // プレイヤーとボスのレベル差

    private float levelDiff_;

    // ゲームのデータ

    private GameData gData_;



    // ボスたち

    [SerializeField]

    public GameObject[] bossObj_;

    /// <summary>
    /// The Spine component of the boss object activated in Start; StartReel, WinAnimation and
    /// LoseAnimation change its animation.
    /// </summary>
    private BossSpine boss_;



    // タップを受け付けるか

    private bool isTap = true;



    // Use this for initialization
    void Start() {

        // BGMセット

        Singleton<UserDataManager>.instance.sound.PlayBgm(BgmEnum.assessment);



        // gData_ refers to the manager's own GameData object, so everything GameEnd writes into it
        // changes the manager's data before SaveGameData is called.
        gData_ = Singleton<UserDataManager>.instance.gameData;



        // ボスのデータを取得

        bData_ = MasterTable<BossTable>.instance.getBossData(gData_.bossId);



        // ボスをセット

        bossObj_[bData_.type - 1].SetActive(true);

        // Boss type is 1-based: type 1 activates bossObj_[0].
        boss_ = bossObj_[bData_.type - 1].GetComponent<BossSpine>();



        // むめーるの表情を通常に

        memuSpine_.SetAnimation(MemuFace.serious, MemuBody.idle);



        // テキスト画像セット

        textImageBase_.SetActive(true);

        // The same type minus one picks the intro text sprite, so the first sprites in
        // textImageSpriteList_ must follow boss type order.
        textImage_.sprite = textImageSpriteList_[bData_.type - 1];



        // ボスの名前をセット

        bossName_.text = string.Format("{0}  Lv{1}", bData_.name, bData_.level);



        // レベルの差分を計算する

        levelDiff_ = ((MasterTable<LevelTable>.instance.getLevelData(gData_.exp).level - bData_.level) / 10.0f);

        // levelDiff_ is the player level (looked up from gData_.exp) minus the boss level, divided
        // by 10. Only a deficit adds starting anger: player 5 against boss 12 gives -0.7, times 10
        // is -7, clamped to -4.8, so 4.8 is added, while a player at or above the boss level adds
        // 0. levelDiff_ is also added to every reduction in ReelStopAction.
        timer_.AddAngryTime(-Mathf.Clamp(levelDiff_ * 10.0f, -4.8f, 0.0f));

        // 怒りのゲージをセット

        slider_.value = timer_.GetAngryTime();

    }



    /// <summary>

    /// 初期化

    /// </summary>

    private void Init() {

        textImageBase_.SetActive(false);

        StartCoroutine(StartReel());

    }



    /// <summary>

    /// リールスタート

    /// </summary>

    /// <returns></returns>

    private IEnumerator StartReel() {



        // Taps are ignored while the reels start one after another, 0.5 seconds apart, and until
        // the first reel is highlighted.
        isTap = false;



        foreach (var reel in reelList_) {

            yield return new WaitForSeconds(0.5f);

            Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.ReelStart);

            // Each reel calls ReelStopAction with its centre picture once it has slowed to a stop
            // after a tap.
            reel.Init(ReelStopAction);

        }



        yield return new WaitForSeconds(0.5f);



        // 最初のリールを選択状態にする

        reelList_[0].SetActiveGreyScale(false);

        reelList_[0].SetActiveOutline(true);

        isTap = true;



        // The gauge now spans 0 to the anger limit, so its value can be set straight from the
        // timer's anger time.
        slider_.maxValue = timer_.LimitTimeAngry;

        slider_.normalizedValue = 1.0f;



        // StartTimer runs alongside this loop: a finished countdown ends the round as a win, and
        // this loop ends it as a loss.
        StartCoroutine(StartTimer());



        // Runs each frame until the round ends. It updates the gauge, checks for a loss, then
        // picks the boss animation. With a limit of 20, anger of 15 or more plays anger01, 10 to
        // under 15 plays anger00, and below 10 plays idle.
        while (true) {



            slider_.value = timer_.GetAngryTime();



            // 怒りの時間がリミットを超えたらゲームオーバーに

            if (!isEnd && timer_.GetAngryTime() >= timer_.LimitTimeAngry) {

                GameEnd(false);

                yield break;

            }



            // 途中でゲームが終わっていたら終了する

            if (isEnd) {

                // Leaving before the animation choice keeps this loop from overriding the win or
                // lose animation that GameEnd starts on the boss.
                yield break;

            }



            // 怒ったモーションを再生

            if (timer_.GetAngryTime() >= timer_.LimitTimeAngry * 0.75) {

                boss_.SetAnimation(BossMove.anger01);

            } else if (timer_.GetAngryTime() >= timer_.LimitTimeAngry * 0.5) {

                boss_.SetAnimation(BossMove.anger00);

            } else {

                boss_.SetAnimation(BossMove.idle);

            }



            yield return null;

        }

    }



    /// <summary>

    /// タイマー表示

    /// </summary>

    /// <returns></returns>

    private IEnumerator StartTimer() {

        // The countdown handle is kept so that GameEnd and WaitText can stop it; GameEnd(true)
        // below runs once the countdown coroutine finishes.
        yield return currentCoroutine_ = StartCoroutine(timer_.CountdownAssessment());

        // 時間切れまで耐えたらゲームクリアに

        GameEnd(true);

    }



    /// <summary>

    /// タップ時の処理

    /// </summary>

    public void OnTap() {

        Debug.Log("Tap");



        // タップを受け付けない状態なら何もしない

        if (!isTap) {

            // isTap is false while the reels start, between a stop tap and that reel's
            // ReelStopAction, and from GameEnd until WinAnimation or LoseAnimation re-enables it.
            return;

        }



        if (isEnd) {

            // isWin is set only at the end of WinAnimation, so after a lost round a tap goes home.
            if (isWin) {

                // 査定クリアシーンに遷移

                blackBase_.SetActiveFade(true, false);

                var clearObj = (GameObject)Resources.Load(ScenarioController.PREFAB_NAME);

                var obj = Instantiate(clearObj, transform.position, Quaternion.identity) as GameObject;

                // The scenario prefab is parented to the canvas with unit scale and zero local
                // position so it sits over the scene UI. ClearCalback is passed to its Init as the
                // callback.
                obj.transform.parent = canvas_.transform;

                obj.transform.localScale = Vector3.one;

                obj.transform.localPosition = Vector3.zero;

                obj.GetComponent<ScenarioController>().Init("ASSESSMENT_CLEAR_0", ClearCalback, true);

            } else {

                // ホームシーンに遷移

                Singleton<LoadingManager>.instance.ChangeScene(HomeScene.SCENE_NAME);

            }

            

            return;

        }



        // はじめだったら継続する

        if (isStart == false) {

            Init();

            isStart = true;

            // 始まっていたら、リールをストップする

        } else {

            // Stops only the first reel in array order that is still spinning, then blocks taps
            // until its ReelStopAction runs, so one tap stops one reel. A tap after every reel has
            // stopped does nothing.
            foreach (var reel in reelList_) {

                if (reel.isStop_ == false) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.ReelStart);

                    reel.StopReel();

                    isTap = false;

                    break;

                }

            }

        }

    }



    /// <summary>

    /// 査定クリアの処理

    /// </summary>

    private void ClearCalback() {

        // Boss type 2, for example, stores the key ASSESSMENT_CLEAR_2 before the scenario scene is
        // loaded.
        Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey(string.Format("ASSESSMENT_CLEAR_{0}", bData_.type));

        Singleton<LoadingManager>.instance.ChangeScene(ScenarioScene.SCENE_NAME);

    }



    /// <summary>

    /// リールが止まったときの動作

    /// </summary>

    /// <param name="type"></param>

    public void ReelStopAction(PictureType type) {



        // Each picture's reduction is the boss's stat for it plus levelDiff_. For example,
        // apologize 3 with levelDiff_ -0.7 gives 2.3 seconds off the anger time. Apologize 1 with
        // levelDiff_ -1.5 gives -0.5, which is raised to 0.1 because the stat is above 0.
        float decreaseTime = 0.0f;



        // 止まったリールに合わせて行動する

        switch (type) {

            case PictureType.Apologize:

                decreaseTime = bData_.apologize + levelDiff_;

                if(bData_.apologize > 0 && decreaseTime < 0.1f) {

                    decreaseTime = 0.1f;

                }

                // The sound tier follows the raw stat, not the adjusted amount: 4 or more plays
                // VeryGood, 2 up to under 4 plays Good, and anything lower plays Bad.
                if (bData_.apologize >= 4) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.VeryGood);

                } else if (bData_.apologize >= 2) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Good);

                } else {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Bad);

                }

                // With a stat of 0 no floor applies, so a negative levelDiff_ makes decreaseTime
                // negative and this call adds anger instead; levelDiff_ -0.7, for example, adds
                // 0.7.
                timer_.AddAngryTime(-decreaseTime);

                actionTextBox_.SetActive(true);

                actionText_.text = "あやまる";

                memuSpine_.SetAnimation(MemuFace.bow, MemuBody.bow, MemuMoveCalback);

                break;

            case PictureType.Hide:



                decreaseTime = bData_.hide + levelDiff_;

                if (bData_.hide > 0 && decreaseTime < 0.1f) {

                    decreaseTime = 0.1f;

                }

                if (bData_.hide >= 4) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.VeryGood);

                } else if (bData_.hide >= 2) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Good);

                } else {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Bad);

                }

                timer_.AddAngryTime(-decreaseTime);

                actionTextBox_.SetActive(true);

                actionText_.text = "かくれる";

                // HideAnimation moves the character away and back. WaitText, started below, also
                // hides memuHide_ and re-shows the spine after 2 seconds.
                StartCoroutine(HideAnimation());

                break;

            case PictureType.Coax:

                decreaseTime = bData_.coax + levelDiff_;

                if (bData_.coax > 0 && decreaseTime < 0.1f) {

                    decreaseTime = 0.1f;

                }

                if (bData_.coax >= 4) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.VeryGood);

                } else if (bData_.coax >= 2) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Good);

                } else {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Bad);

                }

                timer_.AddAngryTime(-decreaseTime);

                actionTextBox_.SetActive(true);

                actionText_.text = "おだてる";

                memuCheer_.SetActive(true);

                memuSpine_.SetAnimation(MemuFace.shy, MemuBody.idle, MemuMoveCalback);

                break;

            case PictureType.Hyouta:

                // Hyouta uses a fixed base of 2.0 plus levelDiff_, with no 0.1 floor; only the
                // first two Hyouta results apply it.
                decreaseTime = 2.0f + levelDiff_;

                HyoutaCount++;

                // From the third Hyouta on, no anger is removed. WaitText sees the count, stops
                // the countdown and, after 2 seconds, ends the round as a win unless it has
                // already ended.
                if (HyoutaCount >= 3) {

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.VeryGood);

                    hyouta_.StartHyoutaAnimation();

                } else {

                    timer_.AddAngryTime(-decreaseTime);

                    Singleton<UserDataManager>.instance.sound.PlaySe(SeEnum.Good);

                    hyouta_.StartBalloonAnimation();

                }

                break;

        }



        // isTap is restored here rather than after WaitText, so the next reel can be stopped while
        // the action text is still showing.
        StartCoroutine(WaitText());

        isTap = true;



        // 次のペタが表示されるとこにアウトラインを表示して、それ以降のペタは暗くする

        foreach (var reel in reelList_) {

            if (reel.isStop_ == false) {

                reel.SetActiveOutline(true);

                reel.SetActiveGreyScale(false);

                break;

            }

        }

    }



    /// <summary>

    /// むめ～るを通常状態にもどす

    /// </summary>

    private void MemuMoveCalback() {

        memuSpine_.SetAnimation(MemuFace.serious, MemuBody.idle);

    }



    /// <summary>

    /// wait for seconds

    /// </summary>

    /// <returns></returns>

    private IEnumerator WaitText() {

        // Halts the countdown as soon as the third Hyouta lands, before the 2-second wait that
        // precedes GameEnd(true) below.
        if(HyoutaCount >= 3 && currentCoroutine_ != null) {

            StopCoroutine(currentCoroutine_);

        }

        yield return new WaitForSeconds(2);

        // アクションテキストを非表示にする

        actionTextBox_.SetActive(false);

        hyouta_.SetActiveBalloon(false);

        if (HyoutaCount >= 3 && !isEnd) {

            GameEnd(true);

        }

        actionTextBox_.SetActive(false);

        memuCheer_.SetActive(false);

        memuHide_.gameObject.SetActive(false);

        // The character spine is re-shown only while the round is running, since FinishMoveCalback
        // hides it for the lose animation.
        if (isEnd == false) {

            memuSpine_.gameObject.SetActive(true);

        }

    }



    /// <summary>

    /// 隠れるアニメーション

    /// </summary>

    /// <returns></returns>

    private IEnumerator HideAnimation() {



        bool isRun = false;



        // アバターのIDから画像を変更する

        switch (gData_.avaterId) {

            // Avatar ids 0 to 2 share hiding sprite 0, 3 to 5 use sprite 1, 6 uses sprite 2 and 7
            // uses sprite 3. Each of these swaps the spine for the still sprite; any other id runs
            // off flipped, with isRun set so the rotation is undone later.
            case 0:

            case 1:

            case 2:

                memuHide_.gameObject.SetActive(true);

                memuHide_.sprite = memuHideSpriteList_[0];

                memuSpine_.gameObject.SetActive(false);

                break;



            case 3:

            case 4:

            case 5:

                memuHide_.gameObject.SetActive(true);

                memuHide_.sprite = memuHideSpriteList_[1];

                memuSpine_.gameObject.SetActive(false);

                break;

            case 6:

                memuHide_.gameObject.SetActive(true);

                memuHide_.sprite = memuHideSpriteList_[2];

                memuSpine_.gameObject.SetActive(false);

                break;

            case 7:

                memuHide_.gameObject.SetActive(true);

                memuHide_.sprite = memuHideSpriteList_[3];

                memuSpine_.gameObject.SetActive(false);

                break;

            default:

                memuSpine_.SetAnimation(MemuFace.panic, MemuBody.run);

                memuBase_.transform.rotation = Quaternion.Euler(0f, 180.0f, 0f);

                isRun = true;

                break;

        }



        var startPos = memuBase_.transform.localPosition;



        yield return new WaitForSeconds(0.2f);



        // 移動を開始する

        while (true) {

            // Moves 0.25 units toward memuBackPos_ each frame, so the trip's length in time
            // depends on frame rate, then snaps onto the target once within 0.25.
            if (Vector3.Distance(memuBase_.transform.position, memuBackPos_.position) > 0.25f) {

                memuBase_.transform.position = Vector3.MoveTowards(memuBase_.transform.position, memuBackPos_.position, 0.25f);

            } else {

                memuBase_.transform.position = memuBackPos_.position;

                break;

            }

            yield return null;

        }



        yield return new WaitForSeconds(0.6f);



        // After a 0.6-second pause the spine returns in its running pose, moves back 0.2 units per
        // frame and ends in the idle pose.
        memuHide_.gameObject.SetActive(false);

        memuSpine_.gameObject.SetActive(true);

        memuSpine_.SetAnimation(MemuFace.panic, MemuBody.run);

        if (isRun) {

            memuBase_.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

        }



        // 移動を開始する

        while (true) {

            if (Vector3.Distance(memuBase_.transform.position, startPos) > 0.2f) {

                memuBase_.transform.position = Vector3.MoveTowards(memuBase_.transform.position, startPos, 0.2f);

            } else {

                memuBase_.transform.position = startPos;

                memuSpine_.SetAnimation(MemuFace.serious, MemuBody.idle);

                break;

            }

            yield return null;

        }



    }



    /// <summary>

    /// ゲーム終了時の処理

    /// </summary>

    private void GameEnd(bool isWin) {

        if(currentCoroutine_ != null) {

            StopCoroutine(currentCoroutine_);

        }

        // isEnd stops the StartReel loop on its next frame and switches OnTap to scene changes.
        isEnd = true;

        isTap = false;



        int plusExp = 0;

        // Stopped reels end their coroutine without calling ReelStopAction, so no further picture
        // effects apply.
        foreach (var reel in reelList_) {

            reel.Stop();

        }



        if (isWin) {

            StartCoroutine(WinAnimation());

        } else {

            StartCoroutine(LoseAnimation());

        }



        int plusAct = 0;

        int num = 0;



        // 一体倒したので査定期間を更新

        int assessmentDays = 0;



        // ドロップ情報

        int[] clothingId = new int[MasterTable<ClothingTable>.instance.clothings.Count];

        // clothingId and itemId are flag arrays indexed by id, where a 1 marks this round's drop,
        // and they are passed on in the result data. Drop ids must be below the table counts.
        int[] itemId = new int[MasterTable<ItemTable>.instance.items.Count];



        // 査定に勝ったならドロップ判定を行う

        if (isWin == true) {



            // 特殊着物ドロップ判定

            // 査定中は特殊も取れない

            if ((Random.Range(0, 2) > 0) && gData_.missAssessment == 0) {



                // The candidates are the clothings with drop_type 1. The draw only happens when
                // Random.Range(0, 2) returns 1, which is half the time, and when missAssessment is
                // 0; a win resets that count and a loss raises it.
                List<ClothingData> clows = new List<ClothingData>();

                foreach (var i in MasterTable<ClothingTable>.instance.clothings) {

                    // 特殊衣装なら抽選リストに入れる

                    if (i.drop_type == 1) {

                        clows.Add(i);

                    }

                }



                num = clows.Count;

                // 衣装を判定する

                foreach (var i in clows) {

                    // Picks one candidate uniformly, since each wins with chance 1 over the number
                    // of candidates left. With 3 candidates, the first wins 1/3 of the time and
                    // the second 2/3 × 1/2 = 1/3. The last is reached 1/3 of the time and then
                    // always wins, because Random.Range(0, 1) is 0. The winner is counted, worn as
                    // the avatar and flagged.
                    if (1 > Random.Range(0, num)) {

                        gData_.avatarList[i.id]++;

                        gData_.avaterId = i.id;

                        clothingId[i.id] = 1;

                        break;

                    } else {

                        num--;

                    }

                }

            }



            // アイテムドロップ判定

            if (Random.Range(0, 2) > 0) {

                var items = MasterTable<ItemTable>.instance.items;

                num = items.Count;

                // num becomes the count of items whose is_droppable is 1. With flags of only 0 and
                // 1, the next loop picks one of them uniformly, as in the clothing draw.
                foreach (var i in items) {

                    if (i.is_droppable != 1) {

                        num--;

                    }

                }

                foreach (var i in items) {

                    // Non-droppable items never win here and leave num as it is.
                    if (1 > Random.Range(0, num) && i.is_droppable > 0) {

                        gData_.itemList[i.id]++;

                        itemId[i.id] = 1;

                        break;

                    } else if (i.is_droppable > 0) {

                        num--;

                    }

                }

            }



            // IDを進める

            var bossData = MasterTable<BossTable>.instance.getBossData(gData_.bossId);

            // Advances to the next boss, and the new assessment period comes from that next boss;
            // a loss keeps the current boss's period.
            gData_.bossId = bossData.next_id;



            assessmentDays = MasterTable<BossTable>.instance.getBossData(bData_.next_id).assessment_days;

            gData_.exp = 0;

            gData_.missAssessment = 0;

            gData_.scoreData.loop++;



            // 経験値を入手する

            var rankData = MasterTable<RankTable>.instance.getRankData(gData_.playerExp);

            // Rank is looked up from the experience before this gain; rank 3, for example, adds
            // 15.
            plusExp += rankData.rank * 5;

            gData_.playerExp += plusExp;



            // クリアしたのでリザルト表示フラグを立てる

            Singleton<UserDataManager>.instance.sceneDeliveryData.SetIsAssessment(true);

        } else {

            assessmentDays = MasterTable<BossTable>.instance.getBossData(bData_.id).assessment_days;

            gData_.missAssessment++;

            plusAct = -5;

        }



        // resultGameData holds only this round's changes (act, period, drop flags and experience
        // gained), not totals. A loss's -5 act is applied to the saved act with a floor of 0, so
        // act 3 becomes 0.
        var resultGameData = new GameData {

            act = plusAct,

            assessment = assessmentDays,

            avatarList = clothingId,

            itemList = itemId,

            playerExp = plusExp

        };



        gData_.act += plusAct;

        if (gData_.act < 0) {

            gData_.act = 0;

        }

        gData_.assessment = assessmentDays;

        gData_.scoreData.assessment++;



        // データを保存

        Singleton<UserDataManager>.instance.SaveGameData();



        // シーン遷移でデータを引き継ぐ

        Singleton<UserDataManager>.instance.SetAssessmentDeliveryData(resultGameData);



    }



    /// <summary>

    /// 負けた場合のアニメーション

    /// </summary>

    /// <returns></returns>

    private IEnumerator LoseAnimation() {

        // FinishMoveCalback is the callback given with the finishing move; the Lose text and taps
        // follow after 4 seconds.
        boss_.SetAnimation(BossMove.finish_move, FinishMoveCalback);

        memuCheer_.SetActive(false);

        memuHide_.gameObject.SetActive(false);

        yield return new WaitForSeconds(4.0f);



        textImageBase_.SetActive(true);

        textImage_.sprite = textImageSpriteList_[(int)textImage.Lose];

        isTap = true;

    }



    /// <summary>

    /// 食べ終わった後の処理

    /// </summary>

    private void FinishMoveCalback() {

        memuSpine_.gameObject.SetActive(false);

        memuLose_.gameObject.SetActive(true);



        StartCoroutine(MoveGhost());

    }



    /// <summary>

    /// 勝った場合のアニメーション

    /// </summary>

    /// <returns></returns>

    private IEnumerator WinAnimation() {

        boss_.SetAnimation(BossMove.idle);



        // 移動を開始する

        while (true) {

            // The boss slides 0.1 units per frame toward senpaiBackPos_ and snaps there once it is
            // closer than 0.1.
            if (Vector3.Distance(boss_.transform.position, senpaiBackPos_.position) > 0.1f) {

                boss_.transform.position = Vector3.MoveTowards(boss_.transform.position, senpaiBackPos_.position, 0.1f);

            } else {

                boss_.transform.position = senpaiBackPos_.position;

                break;

            }

            yield return null;

        }



        yield return new WaitForSeconds(2.0f);



        memuSpine_.SetAnimation(MemuFace.normal, MemuBody.joy, null, false);



        // テキストを戻す

        textImageBase_.SetActive(true);

        textImage_.sprite = textImageSpriteList_[(int)textImage.Win];

        isTap = true;

        // isWin is set last, together with isTap, so OnTap opens the clear scenario only after
        // this animation ends.
        isWin = true;

    }



    /// <summary>

    /// ゴーストたちを動かす

    /// </summary>

    /// <returns></returns>

    private IEnumerator MoveGhost() {

        var startTime = Time.timeSinceLevelLoad;

        var startPosition = memuLose_.transform.position;

        // The ghost rises about 1 unit over 2 seconds along an eased path. It lerps toward
        // sharpPos, which itself slides from 2 units up to 1 unit up, so the offset is rate × (2 −
        // rate). At rate 0.5 that is 0.75 units. z is set to 0.
        var endPosition = new Vector3(memuLose_.transform.position.x, memuLose_.transform.position.y + 1, 0);

        var sharpPos = new Vector3(endPosition.x, endPosition.y + 1, endPosition.z);

        var startSharpPos = sharpPos;

        var moveTime = 2.0f;



        while (true) {

            var diff = Time.timeSinceLevelLoad - startTime;

            if (diff > moveTime) {

                break;

            }



            var rate = diff / moveTime;



            sharpPos = Vector3.Lerp(startSharpPos, endPosition, rate);

            memuLose_.transform.position = Vector3.Lerp(startPosition, sharpPos, rate); ;



            yield return null;

        }

    }

}
