using UnityEngine;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The story scene: the backdrop, the characters ScenarioScene switches on (in its charactor
    /// enum's order, the character at index 3), the boss base and centre; the scenario overlay is
    /// put on its canvas.
    /// </summary>
    public static class ScenarioSceneBuilder
    {
        /// <summary>ScenarioScene's characters, in its enum's order.</summary>
        public static readonly string[] CharacterNames =
        {
            "anzu", "syotyou", "senpai", "memu", "chief", "familiar", "oya", "oruru", "doal", "majin", "takeshi",
        };

        private const int MemuIndex = 3;

        public static void Build()
        {
            GameObject canvas = Scenes.Common("ScenarioCanvas", out _);
            var scene = Go<ScenarioScene>("ScenarioScene");
            Set(scene, "canvas_", canvas);

            Set(scene, "backImage_", Image("Back", canvas));
            Set(scene, "backImageSprite_", Sprites("Back", "home", "makai"));

            // On and transparent: characters switched on at the start get going at once, and
            // ScenarioScene fades the area in.
            FadeActive area = Fade("Characters", canvas, true, 0f);
            Set(scene, "charactorArea_", area);
            GameObject bossBase = Go("BossBase", area.gameObject);
            bossBase.transform.localPosition = new Vector3(1.2f, 0f, 0f);
            Set(scene, "bossBase_", bossBase);
            Set(scene, "bossCenter_", At("BossCenter", canvas, 0f, 0f));

            var characters = new GameObject[CharacterNames.Length];
            for (int i = 0; i < CharacterNames.Length; i++)
            {
                string name = "Chara_" + CharacterNames[i];
                if (i == MemuIndex)
                {
                    characters[i] = Characters.Memu(name, area.gameObject, false);
                    characters[i].transform.localPosition = new Vector3(-1.2f, -0.5f, 0f);
                }
                else
                {
                    // The bosses of the assessment scenarios stand on the boss base.
                    bool isBoss = CharacterNames[i] == "senpai" || CharacterNames[i] == "chief" || CharacterNames[i] == "familiar";
                    characters[i] = Picture(name, isBoss ? bossBase : area.gameObject, CharacterNames[i], false).gameObject;
                    if (!isBoss)
                    {
                        characters[i].transform.localPosition = new Vector3(1.2f, 0f, 0f);
                    }
                }
            }
            Set(scene, "charactorImage_", characters);
        }
    }
}
