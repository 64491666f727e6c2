using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The scene files, made in code: a builder per scene, registered under the scene's name.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The scene holding the lottery debug screen (DebugLottery).</summary>
        public const string DebugLotteryScene = "DebugLotteryScene";

        public static void RegisterAll()
        {
            Host.RegisterScene(TitleScene.SCENE_NAME, BuildTitle);
            Host.RegisterScene(HomeScene.SCENE_NAME, HomeSceneBuilder.Build);
            Host.RegisterScene(ScenarioScene.SCENE_NAME, ScenarioSceneBuilder.Build);
            Host.RegisterScene(AssessmentScene.SCENE_NAME, AssessmentSceneBuilder.Build);
            Host.RegisterScene(TrainingScene.SCENE_NAME, TrainingSceneBuilder.Build);
            Host.RegisterScene(DebugLotteryScene, BuildDebugLottery);
        }

        /// <summary>What every scene has: the camera, the event system and the UI canvas (returned).</summary>
        public static GameObject Common(string canvasName, out GameObject camera)
        {
            camera = Go("Main Camera");
            camera.transform.position = new Vector3(0f, 0f, -10f);
            Go<EventSystem>("EventSystem");
            return Canvas(canvasName);
        }

        /// <summary>The title: it goes on by itself.</summary>
        public static void BuildTitle()
        {
            GameObject canvas = Common("TitleCanvas", out _);
            Image("Background", canvas);
            Image("Logo", canvas);
            Go<TitleScene>("TitleScene");
        }

        /// <summary>
        /// The lottery debug screen: for the plain result (id 0) its weight, for events 1-4 base,
        /// count and rate (weight = base + count × rate), each id's chance, and the drawn ids.
        /// </summary>
        public static void BuildDebugLottery()
        {
            GameObject canvas = Common("DebugLotteryCanvas", out _);
            var lottery = Go<DebugLottery>("DebugLottery", canvas);
            Set(lottery, "lot_", Go<ScenarioLotteryController>("Lottery", lottery.gameObject));

            var percent = new Text[5];
            GameObject row = Go("Suka", lottery.gameObject);
            Tmp("Label", row, "はずれ");
            Set(lottery, "suka_", new[] { Input("Weight", row, "20") });
            percent[0] = Text("Percent", row);

            string[] fields = { "event1_", "event2_", "event3_", "event4_" };
            for (int i = 0; i < fields.Length; i++)
            {
                row = Go("Event" + (i + 1), lottery.gameObject);
                Tmp("Label", row, "イベント" + (i + 1));
                Set(lottery, fields[i], new[] { Input("Base", row, "0"), Input("Count", row, "1"), Input("Rate", row, "5") });
                percent[i + 1] = Text("Percent", row);
            }
            Set(lottery, "percent_", percent);
            Set(lottery, "result_", Text("Result", lottery.gameObject));
        }
    }
}
