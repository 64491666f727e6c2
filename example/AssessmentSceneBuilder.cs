using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The assessment round: the bosses (one per boss type, each with BossSpine, its skeleton, mesh
    /// renderer, finish-move effects and an outline), three reels of four pictures, the anger gauge,
    /// the timer, the text images, the character with her hide, cheer and ghost pictures, and the
    /// gourd (Hyouta) effects.
    /// </summary>
    public static class AssessmentSceneBuilder
    {
        /// <summary>Seconds of the round: running out wins. Long enough for three reel stops (about 6 s each).</summary>
        public const int LimitTime = 24;
        /// <summary>Anger that loses the round (it grows one a second, actions lower it).</summary>
        public const float LimitTimeAngry = 22f;

        /// <summary>Length of the bosses' animations and of the finish move's effects, in seconds.</summary>
        public const float BossAnimationLength = 1f;
        public const float EffectLength = 2f;

        public static void Build()
        {
            GameObject canvas = Scenes.Common("AssessmentCanvas", out _);
            var scene = Go<AssessmentScene>("AssessmentScene");
            Set(scene, "canvas_", canvas);

            // ---- the stage ----
            GameObject stage = Go("Stage");
            var bosses = new GameObject[3];
            for (int i = 0; i < bosses.Length; i++)
            {
                bosses[i] = Boss("Boss_" + (i + 1), stage);
            }
            Set(scene, "bossObj_", bosses);
            Set(scene, "senpaiBackPos_", At("BossBackPos", stage, 2.5f, 1f).transform);

            GameObject memuBase = At("MemuBase", stage, -1.2f, -0.5f);
            Set(scene, "memuBase_", memuBase);
            GameObject memu = Characters.Memu("Memu", memuBase);
            Set(scene, "memuSpine_", memu.GetComponent<MemuSpine>());
            var hide = Go<SpriteRenderer>("MemuHide", memuBase, false);
            hide.sprite = Sprite("MemuHide");
            Set(scene, "memuHide_", hide);
            Set(scene, "memuHideSpriteList_", Sprites("MemuHide", Numbers(4)));
            Set(scene, "memuCheer_", Picture("MemuCheer", memuBase, "cheer", false).gameObject);
            Set(scene, "memuLose_", Picture("MemuGhost", memuBase, "ghost", false).gameObject);
            Set(scene, "memuBackPos_", At("MemuBackPos", stage, -2.5f, -0.5f).transform);

            var hyouta = Go<HyoutaAnimation>("Hyouta", stage);
            GameObject balloon = At("Balloon", hyouta.gameObject, -0.6f, 0.8f);
            GameObject balloonBase = Image("BalloonBase", balloon, false).gameObject;
            Set(hyouta, "balloon_", balloon);
            Set(hyouta, "balloonBase_", balloonBase);
            Set(hyouta, "balloonFace_", Picture("BalloonFace", balloonBase, "hyouta_face", false).gameObject);
            // The gourd waits off screen at its start until the third Hyouta brings it in.
            GameObject gourd = Image("HyoutaBody", hyouta.gameObject).gameObject;
            gourd.transform.localPosition = new Vector3(-3f, 2f, 0f);
            Set(hyouta, "hyouta_", gourd);
            Set(hyouta, "hyoutaStartPos_", At("HyoutaStartPos", hyouta.gameObject, -3f, 2f));
            Set(hyouta, "hyoutaEndPos_", At("HyoutaEndPos", hyouta.gameObject, -0.6f, 0.8f));
            Set(scene, "hyouta_", hyouta);

            // ---- the UI ----
            Set(scene, "bossName_", Tmp("BossName", canvas));
            var timer = Go<TimerController>("Timer", canvas);
            timer.LimitTime = LimitTime;
            timer.LimitTimeAngry = LimitTimeAngry;
            Set(timer, "timeText_", Tmp("Time", timer.gameObject));
            Set(scene, "timer_", timer);
            GameObject gauge = Go("AngerGauge", canvas);
            Tmp("Label", gauge, "いかり");
            Set(scene, "slider_", gauge.AddComponent<Slider>());

            GameObject reels = Go("Reels", canvas);
            var reelList = new SlotReelController[3];
            for (int i = 0; i < reelList.Length; i++)
            {
                reelList[i] = Reel("Reel_" + i, reels, i);
            }
            Set(scene, "reelList_", reelList);

            GameObject textImageBase = Go("TextImageBase", canvas, false);
            Set(scene, "textImageBase_", textImageBase);
            Set(scene, "textImage_", Image("TextImage", textImageBase));
            Set(scene, "textImageSpriteList_", Sprites("TextImage", "Senpai", "Syotyou", "Sensei", "Win", "Lose"));

            GameObject actionBox = Image("ActionTextBox", canvas, false).gameObject;
            Set(scene, "actionTextBox_", actionBox);
            Set(scene, "actionText_", Text("ActionText", actionBox));
            Set(scene, "debugText_", Tmp("Debug", canvas));
            Set(scene, "blackBase_", Fade("Black", canvas, false, 0f));
        }

        /// <summary>
        /// A boss: BossSpine on its skeleton (with mesh renderer), two finish-move effect skeletons
        /// (off until the finish move) and an outline sharing its mesh; off until its type is chosen.
        /// </summary>
        private static GameObject Boss(string name, GameObject parent)
        {
            SkeletonAnimation skeleton = Skeleton(name, parent, false, BossAnimationLength);
            GameObject boss = skeleton.gameObject;
            boss.transform.localPosition = new Vector3(1.2f, 0.3f, 0f);
            boss.GetComponent<MeshRenderer>().sortingOrder = 4;
            var spine = boss.AddComponent<BossSpine>();
            Set(spine, "effectList_", new[]
            {
                Skeleton("EffectFront", boss, false, EffectLength),
                Skeleton("EffectBack", boss, false, EffectLength),
            });

            GameObject outline = Go("Outline", boss);
            outline.AddComponent<MeshFilter>();
            outline.AddComponent<MeshRenderer>();
            Set(outline.AddComponent<MeshOutline>(), "mesh_", boss.GetComponent<MeshFilter>());
            return boss;
        }

        /// <summary>
        /// A reel: its frame holds the strip (SlotReelController, whose only children are the four
        /// pictures, rotated by sibling order; index 2 is the centre), the selection outline and the
        /// grey cover. Each reel starts its pictures one step further round.
        /// </summary>
        private static SlotReelController Reel(string name, GameObject parent, int index)
        {
            GameObject frame = At(name, parent, (index - 1) * 1.2f, -2.5f);
            var strip = Go<SlotReelController>("Strip", frame);
            var types = new[] { PictureType.Apologize, PictureType.Hide, PictureType.Coax, PictureType.Hyouta };
            var pictures = new ReelPicture[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                PictureType type = types[(i + index) % types.Length];
                var picture = Go<ReelPicture>("Picture_" + type, strip.gameObject);
                picture.gameObject.AddComponent<Image>().sprite = Sprite("Picture_" + type);
                picture.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
                picture.transform.localPosition = new Vector3(0f, 1f - i, 0f);
                picture.SetPicture(type);
                pictures[i] = picture;
            }
            Set(strip, "pictureList_", pictures);

            Image outline = Image("Outline", frame, false);
            outline.gameObject.AddComponent<UiOutline2D>();
            Set(strip, "outlineImage", outline.gameObject);
            Set(strip, "greyScale", Image("GreyScale", frame).gameObject);
            return strip;
        }
    }
}
