using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The prefab files the code loads through Resources.Load, made in code. Each builder makes the
    /// asset once; the game instantiates copies of it.
    /// </summary>
    public static class Prefabs
    {
        public const string UserDataManager = "Singleton/UserDataManager";
        public const string LoadingManager = "Singleton/LoadingManager";
        public const string ScenarioBase = "Prefabs/Scenario/ScenarioBase";
        public const string TutorialAnimation = "Prefabs/Scenario/TutorialAnimation";
        public const string BookAnimation = "Prefabs/Scenario/BookAnimation";
        public const string CatAnimation = "Prefabs/Scenario/CatAnimation";
        public const string MemuNew = "Prefabs/MemuNew";
        public const string ArmImage = "Prefabs/ArmImage";
        public const string GoodBall = "Prefabs/GoodBall";
        public const string JustBall = "Prefabs/JustBall";

        /// <summary>Length of each fade state of the loading screen, in seconds.</summary>
        public const float FadeLength = 0.3f;

        public static void RegisterAll()
        {
            Host.RegisterPrefab(UserDataManager, BuildUserDataManager);
            Host.RegisterPrefab(LoadingManager, BuildLoadingManager);
            Host.RegisterPrefab(ScenarioBase, BuildScenarioBase);
            Host.RegisterPrefab(TutorialAnimation, BuildTutorialAnimation);
            Host.RegisterPrefab(BookAnimation, BuildBookAnimation);
            Host.RegisterPrefab(CatAnimation, BuildCatAnimation);
            Host.RegisterPrefab(MemuNew, () => Characters.Memu("MemuNew", null));
            Host.RegisterPrefab(ArmImage, BuildArmImage);
            Host.RegisterPrefab(GoodBall, () => BuildBall("GoodBall"));
            Host.RegisterPrefab(JustBall, () => BuildBall("JustBall"));
        }

        /// <summary>The save and the sounds: UserDataManager with its SoundPlayer and two audio sources.</summary>
        public static GameObject BuildUserDataManager()
        {
            GameObject root = Go("UserDataManager");
            var manager = root.AddComponent<global::UserDataManager>();
            var sound = root.AddComponent<SoundPlayer>();
            Set(manager, "sound_", sound);

            var bgm = Go<AudioSource>("Bgm", root);
            var se = Go<AudioSource>("Se", root);
            Set(sound, "bgmSource_", bgm);
            Set(sound, "seSource_", se);
            Set(sound, "bgmList_", Clips("bgm", "room", "assessment"));

            // SeEnum's effects, then the scenario's own (TextTable se_id - 1) up to the highest id used.
            int count = System.Enum.GetValues(typeof(SeEnum)).Length;
            foreach (TextData text in MasterTable<TextTable>.instance.texts)
            {
                count = Mathf.Max(count, text.se_id);
            }
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = i < System.Enum.GetValues(typeof(SeEnum)).Length ? ((SeEnum)i).ToString() : "scenario_" + (i + 1);
            }
            Set(sound, "seList_", Clips("se", names));
            return root;
        }

        private static AudioClip[] Clips(string prefix, params string[] names)
        {
            var clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                clips[i] = Clip(prefix + "_" + names[i]);
            }
            return clips;
        }

        /// <summary>
        /// The scene changer: LoadingManager on the root, its fade canvas a child whose Animator has
        /// the FadeOut and FadeIn states, each with a LoadingStateBehaviour of that fade type.
        /// </summary>
        public static GameObject BuildLoadingManager()
        {
            GameObject root = Go("LoadingManager");
            var manager = root.AddComponent<global::LoadingManager>();

            GameObject canvas = Go("FadeCanvas", root);
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<CanvasGroup>();
            Image("Black", canvas).color = Color.black;
            var animator = canvas.AddComponent<Animator>();
            AddFadeState(animator, "FadeOut", FadeType.Out);
            AddFadeState(animator, "FadeIn", FadeType.In);
            Set(manager, "canvasAnimator_", animator);
            return root;
        }

        /// <summary>
        /// The scenario overlay: header and footer bars with their shown and hidden positions and
        /// colour types, the two title bases, the text box (TextController with FadeActive and
        /// CanvasGroup, its balloons, the line text and the ScenarioAnimation) and the black covers.
        /// </summary>
        public static GameObject BuildScenarioBase()
        {
            GameObject root = Go("ScenarioBase");
            var controller = root.AddComponent<ScenarioController>();

            // Scene props of the scenario go under the animation, behind the text.
            GameObject animationObj = Go("Animation", root);
            var animation = animationObj.AddComponent<ScenarioAnimation>();

            GameObject header = At("Header", root, 0f, 6f);
            string[] colors = { "Pink", "Yellow", "Purple" };
            Set(controller, "headerBase_", header);
            Set(controller, "headerPosList_", new[] { At("HeaderShownPos", root, 0f, 4f), At("HeaderHiddenPos", root, 0f, 6f) });
            Set(controller, "headerType_", Children(header, "HeaderType", false, colors));

            GameObject footer = At("Footer", root, 0f, -6f);
            Set(controller, "footerBase_", footer);
            Set(controller, "footerPosList_", new[] { At("FooterShownPos", root, 0f, -4f), At("FooterHiddenPos", root, 0f, -6f) });
            Set(controller, "footerType_", Children(footer, "FooterType", false, colors));

            GameObject circle = Go("TitleCircle", header, false);
            GameObject bar = Go("TitleBar", header, false);
            Set(controller, "titleBase_", new[] { circle, bar });
            Set(controller, "titleNumber_", new[] { Tmp("Number", circle), Tmp("Number", bar) });
            Set(controller, "titleText_", new[] { Tmp("Title", circle), Tmp("Title", bar) });

            // The text box is on (transparent) so its coroutines can run; Init fades it in.
            GameObject textObj = Go("TextBox", footer);
            textObj.AddComponent<CanvasGroup>().alpha = 0f;
            textObj.AddComponent<FadeActive>();
            var text = textObj.AddComponent<TextController>();
            Set(text, "box_", Image("Box", textObj, false).gameObject);
            Set(text, "baloon_", Image("Balloon", textObj, false).gameObject);
            Set(text, "baloonRight_", Image("BalloonRight", textObj, false).gameObject);
            Set(text, "uiText_", Tmp("Line", textObj));
            Set(text, "animation_", animation);
            Set(text, "blackBase_", Fade("FadeOutBlack", root, false, 0f));
            Set(controller, "text_", text);

            Set(controller, "blackBase_", Fade("Black", root, false, 1f));
            return root;
        }

        /// <summary>The tutorial's four comic panels, its black cover and where panel 3 slides to.</summary>
        public static GameObject BuildTutorialAnimation()
        {
            GameObject root = Go("TutorialAnimation");
            var tutorial = root.AddComponent<global::TutorialAnimation>();
            var koma = new GameObject[4];
            for (int i = 0; i < koma.Length; i++)
            {
                koma[i] = Picture("Panel_" + i, root, "tutorial_" + i, false).gameObject;
            }
            koma[3].transform.localPosition = new Vector3(3f, 0f, 0f);
            Set(tutorial, "koma_", koma);
            Set(tutorial, "black_", Fade("Black", root, false, 0f));
            Set(tutorial, "dest_", At("PanelDest", root, 0f, 0f).transform);
            return root;
        }

        /// <summary>The book training's prop.</summary>
        public static GameObject BuildBookAnimation()
        {
            GameObject root = Go("BookAnimation");
            Image("Book", root);
            return root;
        }

        /// <summary>The cat training's prop: the cat hops while its shadow slides, then turns.</summary>
        public static GameObject BuildCatAnimation()
        {
            GameObject root = Go("CatAnimation");
            var cat = root.AddComponent<global::CatAnimation>();
            GameObject shadow = Image("CatShadow", root).gameObject;
            shadow.transform.localPosition = new Vector3(1f, -1f, 0f);
            GameObject catImage = Image("Cat", root).gameObject;
            catImage.transform.localPosition = new Vector3(1f, -0.8f, 0f);
            Set(cat, "cat_", catImage);
            Set(cat, "shadow_", shadow);
            Set(cat, "sprite_", Sprite("Cat_turned"));
            return root;
        }

        /// <summary>The held item: ArmBone and the item with its three pictures (training ids 1-3).</summary>
        public static GameObject BuildArmImage()
        {
            GameObject root = Go("ArmImage");
            var arm = root.AddComponent<ArmBone>();
            GameObject item = At("Item", root, 0.3f, 0f);
            var image = item.AddComponent<SpriteRenderer>();
            image.sprite = Sprite("Item_ball");
            Set(arm, "item_", item);
            Set(arm, "itemImage_", image);
            Set(arm, "itemImageList_", Sprites("Item", "book", "ball", "towel"));
            return root;
        }

        /// <summary>A catch marker: BallChange with one picture per training id.</summary>
        public static GameObject BuildBall(string name)
        {
            GameObject root = Go(name);
            var image = root.AddComponent<Image>();
            var ball = root.AddComponent<BallChange>();
            Set(ball, "imageBase_", image);
            Set(ball, "imageSpriteList_", Sprites(name, "book", "ball", "towel"));
            return root;
        }
    }
}
