using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The training: the character (moved by MemuMemuController) with her just and good catch
    /// boxes, the ball with its shadow and landing box (SwipeController), the points, the
    /// countdown, the neighbourhood lottery and the debug panel.
    /// </summary>
    public static class TrainingSceneBuilder
    {
        /// <summary>Where the ball starts: a swipe of (dx, dy) pixels lands it at this + (dx, dy) / BallWeight.</summary>
        public static readonly Vector3 BallStart = new Vector3(0f, -3f, 0f);

        public static void Build()
        {
            GameObject canvas = Scenes.Common("TrainingCanvas", out GameObject camera);
            var scene = Go<TrainingScene>("TrainingScene");
            Set(scene, "canvas_", canvas);
            Image("Background", canvas);

            // ---- the field: the character and her catch boxes ----
            GameObject field = Go("Field");
            GameObject mover = At("MemuMover", field, 0f, 0f);
            GameObject memu = Characters.Memu("Memu", mover);
            // Just is the hands above her head, good her body, a little apart (the boxes must not
            // touch each other: the physics stand-in has no rigidbodies to tell them apart). A ball
            // on both counts as just.
            BoxCollider2D just = CatchBox("JustCollider", mover, 0f, 0.45f, new Vector2(0.8f, 0.3f));
            BoxCollider2D good = CatchBox("GoodCollider", mover, 0f, -0.15f, new Vector2(1.0f, 0.7f));
            GameObject justText = Go("JustText", field, false);
            Tmp("Text", justText, "うまくとれた!");
            GameObject goodText = Go("GoodText", field, false);
            Tmp("Text", goodText, "とれた!");

            // ---- the ball ----
            var swipe = Go<SwipeController>("Swipe", field);
            GameObject shadow = Image("BallShadow", field).gameObject;
            shadow.transform.localPosition = BallStart + new Vector3(0f, -0.2f, 0f);
            GameObject ball = At("Ball", field, BallStart.x, BallStart.y);
            var ballImage = ball.AddComponent<Image>();
            ballImage.sprite = Sprite("Ball");
            var ballChange = ball.AddComponent<BallChange>();
            Set(ballChange, "imageBase_", ballImage);
            Set(ballChange, "imageSpriteList_", Sprites("Ball", "book", "ball", "towel"));
            var landing = Go<BoxCollider2D>("BallCollider", field, false);
            landing.gameObject.AddComponent<Rigidbody2D>();
            Set(swipe, "ball_", ball.transform);
            Set(swipe, "ballImage_", ballChange);
            Set(swipe, "shadow_", shadow.transform);
            Set(swipe, "collider_", landing);
            Set(scene, "swipe_", swipe);

            // The swipe hint loops over the field.
            var hand = Go<HandAnimation>("SwipeHint", canvas);
            Set(hand, "hand_", Image("Hand", hand.gameObject).gameObject);
            Set(hand, "startPos_", At("HandStart", hand.gameObject, 0f, -3f));
            Set(hand, "endPos_", At("HandEnd", hand.gameObject, 0f, -1f));

            // ---- points, time, lottery ----
            var point = Go<PointController>("Points", canvas);
            Set(point, "pointNum_", Tmp("Exp", point.gameObject));
            Set(point, "pointBase_", Go("Markers", point.gameObject));

            var timer = Go<TimerController>("Timer", canvas);
            Set(timer, "timeText_", Tmp("Time", timer.gameObject));
            Set(scene, "timer_", timer);
            Set(scene, "lottery_", Go<ScenarioLotteryController>("Lottery"));

            var controller = Go<MemuMemuController>("MemuController");
            Set(controller, "memuObject_", mover);
            Set(controller, "moveObject_", memu.GetComponent<MemuSpine>());
            Set(controller, "swipe_", swipe);
            controller.Point = point;
            Set(controller, "good_", good.GetComponent<MemuCollider>());
            Set(controller, "just_", just.GetComponent<MemuCollider>());
            Set(controller, "goodText_", goodText);
            Set(controller, "justText_", justText);
            Set(scene, "memu_", controller);

            DebugPanel(canvas, camera, timer, swipe, controller, good, just, landing);
        }

        private static BoxCollider2D CatchBox(string name, GameObject parent, float x, float y, Vector2 size)
        {
            GameObject go = At(name, parent, x, y);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            go.AddComponent<MemuCollider>();
            return box;
        }

        /// <summary>
        /// The training debug panel: the button, the panel with the ball, character and time values
        /// and the catch box sizes to type, and the view of the boxes.
        /// </summary>
        private static void DebugPanel(GameObject canvas, GameObject camera, TimerController timer, SwipeController swipe,
            MemuMemuController memu, BoxCollider2D good, BoxCollider2D just, BoxCollider2D ball)
        {
            var debug = Go<DebugController>("Debug", canvas);
            GameObject root = debug.gameObject;
            Set(debug, "timer_", timer);
            Set(debug, "swipe_", swipe);
            Set(debug, "memu_", memu);
            Set(debug, "camera_", camera);

            GameObject button = Go("DebugButton", root);
            Tmp("Label", button, "DEBUG");
            Set(debug, "buttonBase_", button);

            GameObject panel = Go("DebugPanel", root, false);
            Set(debug, "debugBase_", panel);
            (string field, string label)[] values =
            {
                ("ballWeight_", "ボールの重さ"), ("throwInterval_", "投げる間隔"), ("moveTime_", "飛ぶ時間"),
                ("maxScale_", "最大の大きさ"), ("depthScale_", "奥の大きさ"), ("shadowMoveRate_", "影の動き"),
                ("colliderSize_", "あたり判定"), ("memuSpeed_", "メムメムの速さ"), ("memuWait_", "メムメムの待ち"),
                ("time_", "時間"),
            };
            foreach (var value in values)
            {
                GameObject row = Go(char.ToUpperInvariant(value.field[0]) + value.field.Substring(1).TrimEnd('_'), panel);
                Tmp("Label", row, value.label);
                Set(debug, value.field, Text("Value", row));
            }
            string[] inputs = { "goodX_", "goodY_", "justX_", "justY_", "ballX_", "ballY_" };
            foreach (string input in inputs)
            {
                Set(debug, input, Input(char.ToUpperInvariant(input[0]) + input.Substring(1).TrimEnd('_'), panel));
            }

            GameObject view = Go("ColliderView", root, false);
            Set(debug, "colliderBase_", view);
            Set(debug, "goodCollider_", good);
            Set(debug, "goodImage_", Image("GoodBox", view));
            Set(debug, "justCollider_", just);
            Set(debug, "justImage_", Image("JustBox", view));
            Set(debug, "ballCollider_", ball);
            Set(debug, "ballImage_", Image("BallBox", view));
        }
    }
}
