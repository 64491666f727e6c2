using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Game.Example.Build;

namespace Game.Example
{
    /// <summary>
    /// The home screen: the status (level, rank, act, candy), the assessment countdown and boss,
    /// the walking character, the settings, the training select, the dialogs, the promo icon.
    /// </summary>
    public static class HomeSceneBuilder
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Common("HomeCanvas", out _);
            var home = Go<HomeScene>("HomeScene");

            Image("Background", canvas);

            // ---- the room and the character ----
            GameObject room = Go("Room", canvas);
            GameObject left = At("LeftPos", room, -1.5f, -1f);
            GameObject right = At("RightPos", room, 1.5f, -1f);
            GameObject memu = Characters.Memu("Memu", room);
            memu.transform.localPosition = new Vector3(0f, -1f, 0f);
            var action = memu.AddComponent<MemuHomeAction>();
            Set(action, "spine_", memu.GetComponent<MemuSpine>());
            Set(action, "leftPos_", left.transform);
            Set(action, "rightPos_", right.transform);
            // The tired balloon follows the character from outside it, so her flip leaves it upright.
            GameObject balloon = Image("TiredBalloon", room, false).gameObject;
            Set(balloon.AddComponent<ChaseObject>(), "chaseObject_", At("BalloonPos", memu, 0f, 1.2f));
            Tmp("Text", balloon, "つかれた…");
            Set(action, "jBallon_", balloon);
            Set(home, "memu_", action);

            // ---- status ----
            GameObject status = Go("Status", canvas);
            GameObject level = Go("Level", status);
            Tmp("Label", level, "じしんレベル");
            TextMeshProUGUI levelValue = Tmp("Value", level);
            levelValue.gameObject.AddComponent<UiOutline2D>();
            Set(home, "mmLvValueText_", levelValue);
            Set(home, "mmLvGauge_", Go<Slider>("Gauge", level));
            Set(home, "memuExpValue_", Tmp("Next", level));

            GameObject rank = Go("Rank", status);
            Tmp("Label", rank, "ランク");
            Set(home, "rankValueText_", Tmp("Value", rank));
            Set(home, "rankGauge_", Go<Slider>("Gauge", rank));
            Set(home, "rankExpValue_", Tmp("Next", rank));

            GameObject act = Go("Act", status);
            Tmp("Label", act, "やる気");
            Set(home, "actText_", Tmp("Value", act));
            Set(home, "actGauge_", Go<Slider>("Gauge", act));
            Set(home, "actTime_", Tmp("RecoveryTime", act));

            var candy = Go<Candy>("CandyButton", status);
            Image("Icon", candy.gameObject);
            Set(candy, "home_", home);
            Set(home, "candy_", candy);
            Set(home, "candyNumText_", Tmp("Count", candy.gameObject));

            // ---- the assessment: countdown, boss, balloons ----
            GameObject assessment = Go("Assessment", canvas);
            Tmp("Label", assessment, "査定まで");
            Set(home, "countdownText_", Tmp("Days", assessment));
            Set(home, "warningText_", Tmp("Warning", assessment, "査定がせまっています!", false));
            Image boss = Image("Boss", assessment);
            Set(home, "boss_", boss);
            Set(home, "bossLv_", Tmp("Level", boss.gameObject));
            Set(home, "bossWarning_", Image("BossWarning", assessment, false));
            GameObject red = Image("RedBalloon", assessment, false).gameObject;
            Tmp("Label", red, "あと");
            Set(home, "charangeLv_", Tmp("Gap", red));
            Set(home, "redBallon_", red);
            GameObject green = Image("GreenBalloon", assessment, false).gameObject;
            Tmp("Label", green, "いけるかも!");
            Set(home, "greenBallon_", green);
            Set(home, "Confidence_", new[] { Image("ConfidenceHigh", assessment, false).gameObject, Image("ConfidenceLow", assessment, false).gameObject });

            // The header bar repeats the countdown, the boss level and the recovery time.
            GameObject header = Go("Header", canvas);
            Set(home, "countdownInlineText_", Tmp("Days", header));
            Set(home, "bossLvInline_", Tmp("BossLevel", header));
            Set(home, "charangeLvInline_", Tmp("Gap", header));
            Set(home, "actTimeInline_", Tmp("RecoveryTime", header));

            // The promo icon bounces while shown; IconAnimation.OnTap opens its page.
            Go<IconAnimation>("PromoIcon", canvas).gameObject.AddComponent<Image>().sprite = Sprite("PromoIcon");

            // ---- panels and dialogs (later ones are drawn on top) ----
            GameObject select = TrainingSelectPanel(canvas, out TrainingSelect trainingSelect);
            Set(home, "select_", trainingSelect);
            Set(home, "settings_", SettingsPanel(canvas));
            TextDialog dialog = Dialog(canvas);
            Set(trainingSelect, "textDialog_", dialog);
            Set(home, "textDialog_", dialog);
            Set(home, "resultDialog_", ResultDialogPanel(canvas));
            Set(home, "purchase_", Go<PurchaseItem>("Purchase"));
        }

        /// <summary>とっくん選択: a row per training (name, act cost, lock), the cookie count and choice.</summary>
        private static GameObject TrainingSelectPanel(GameObject canvas, out TrainingSelect select)
        {
            select = Go<TrainingSelect>("TrainingSelect", canvas, false);
            GameObject root = select.gameObject;
            Tmp("Title", root, "とっくん");
            int count = MasterTable<TrainingTable>.instance.Trainings.Count;
            var names = new TextMeshProUGUI[count];
            var acts = new TextMeshProUGUI[count];
            var locks = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                GameObject row = Go("Training_" + (i + 1), root);
                names[i] = Tmp("Name", row);
                acts[i] = Tmp("Act", row);
                locks[i] = Image("Lock", row, false).gameObject;
                Tmp("Label", locks[i], "ロック中");
            }
            Set(select, "nameText_", names);
            Set(select, "actText_", acts);
            Set(select, "lock_", locks);
            GameObject cookie = Go("Cookie", root);
            Tmp("Label", cookie, "クッキー");
            Set(select, "cookieNumText_", Tmp("Count", cookie));
            GameObject check = Image("Check", cookie, false).gameObject;
            Tmp("Label", check, "クッキーをつかう");
            Set(select, "cookieCheck_", check);
            return root;
        }

        /// <summary>
        /// Settings: the menu, the contact form (name, address, question, each an InputField with
        /// InputCheck) and the three pages, all on one object that is also the settings base.
        /// </summary>
        private static GameObject SettingsPanel(GameObject canvas)
        {
            var setting = Go<Setting>("Settings", canvas, false);
            GameObject root = setting.gameObject;
            Set(setting, "settingBase_", root);
            Tmp("Title", root, "せってい");

            GameObject menu = Go("Menu", root);
            Tmp("Question", menu, "お問い合わせ");
            Tmp("TermsOfService", menu, "利用規約");
            Tmp("PrivacyPolicy", menu, "プライバシーポリシー");
            Tmp("CommercialCode", menu, "特定商取引法に基づく表記");
            Tmp("OfficialSite", menu, "公式サイト");
            Set(setting, "buttonBase_", menu);

            GameObject question = Go("QuestionPage", root, false);
            Tmp("Title", question, "お問い合わせ");
            Set(setting, "nameText_", MailField(question, "Name", "お名前"));
            Set(setting, "adressText_", MailField(question, "Address", "メールアドレス"));
            Set(setting, "questionText_", MailField(question, "Question", "お問い合わせ内容"));
            Tmp("Send", question, "メールを送る");
            Set(setting, "questionBase_", question);

            Set(setting, "ermsOfServiceBase_", Page(root, "TermsOfServicePage", "利用規約"));
            Set(setting, "privacyPolicyBase_", Page(root, "PrivacyPolicyPage", "プライバシーポリシー"));
            Set(setting, "commercialCodeBase_", Page(root, "CommercialCodePage", "特定商取引法に基づく表記"));
            Set(setting, "iosErmsOfServiceBase_", Page(root, "IosTermsOfServicePage", "利用規約"));
            return root;
        }

        /// <summary>A mail form field: the InputField (with InputCheck) whose text component the form reads.</summary>
        private static Text MailField(GameObject parent, string name, string first)
        {
            InputField input = Input(name, parent, first);
            input.gameObject.AddComponent<InputCheck>();
            return TextOf(input);
        }

        private static GameObject Page(GameObject parent, string name, string title)
        {
            GameObject page = Go(name, parent, false);
            Tmp("Title", page, title);
            Tmp("Body", page, title + "の本文");
            return page;
        }

        /// <summary>The message dialog: title, text, one OK button or the yes/no pair.</summary>
        public static TextDialog Dialog(GameObject canvas)
        {
            var dialog = Go<TextDialog>("TextDialog", canvas, false);
            GameObject root = dialog.gameObject;
            Set(dialog, "title_", Tmp("Title", root));
            Set(dialog, "text_", Text("Message", root));
            GameObject ok = Go("OkButton", root, false);
            Tmp("Label", ok, "OK");
            GameObject yesNo = Go("YesNoButtons", root, false);
            Tmp("Yes", yesNo, "はい");
            Tmp("No", yesNo, "いいえ");
            Set(dialog, "button_", ok);
            Set(dialog, "buttons_", yesNo);
            return dialog;
        }

        /// <summary>
        /// The result dialog: the result (exp, rank exp, act, days, the orange band), level-up and
        /// rank-up areas, and the get dialog with the costume picture, the item icons and the count.
        /// </summary>
        private static ResultDialog ResultDialogPanel(GameObject canvas)
        {
            var dialog = Go<ResultDialog>("ResultDialog", canvas, false);
            GameObject root = dialog.gameObject;

            GameObject resultBase = Go("ResultBase", root, false);
            Set(dialog, "resultBase_", resultBase);
            Set(dialog, "ResultTitleText_", Tmp("Title", resultBase));
            GameObject band = Image("AssessmentClearBand", resultBase, false).gameObject;
            Tmp("Label", band, "査定クリア!");
            Set(dialog, "orangeBaseObject_", band);

            GameObject area = Go("ResultArea", resultBase, false);
            Set(dialog, "resultArea_", area);
            ResultRow(dialog, area, "Exp", "じしん", "expObject_", "expText_");
            ResultRow(dialog, area, "PlayerExp", "ランク", "playerExpObject_", "playerExpText_");
            ResultRow(dialog, area, "Act", "やる気", "actObject_", "actText_");
            ResultRow(dialog, area, "Assessment", "査定まで", "assessmentObject_", "assessmentText_");

            GameObject levelUp = Go("LevelUpArea", resultBase, false);
            Set(dialog, "levelUpArea_", levelUp);
            Set(dialog, "levelUpText_", Text("Levels", levelUp));
            GameObject rankUp = Go("RankUpArea", resultBase, false);
            Set(dialog, "rankUpArea_", rankUp);
            Set(dialog, "rankUpText_", Text("Ranks", rankUp));
            Set(dialog, "newTrainingText_", Tmp("NewTraining", rankUp, "", false));
            Set(dialog, "imagePos_", Go("ImagePos", resultBase));

            GameObject getBase = Go("GetBase", root, false);
            Set(dialog, "getBase_", getBase);
            Set(dialog, "getTitleText_", Tmp("Title", getBase));
            Set(dialog, "memuIconList_", CostumeImage(getBase));
            var icons = Go<IconList>("ItemIcons", getBase);
            string[] iconNames = { "item_1", "item_2", "item_3", "item_4", "item_5", "item_6", "candy", "cookie" };
            var iconList = new GameObject[iconNames.Length];
            for (int i = 0; i < iconNames.Length; i++)
            {
                iconList[i] = Picture("Icon_" + i, icons.gameObject, iconNames[i], false).gameObject;
            }
            Set(icons, "iconList_", iconList);
            Set(dialog, "itemIconList_", icons);
            Set(dialog, "itemNumText_", Tmp("Count", getBase, "", false));
            Set(dialog, "getText_", Text("Message", getBase));
            return dialog;
        }

        private static void ResultRow(ResultDialog dialog, GameObject area, string name, string label, string objectField, string textField)
        {
            GameObject row = Go(name, area, false);
            Tmp("Label", row, label);
            Set(dialog, objectField, row);
            Set(dialog, textField, Tmp("Value", row));
        }

        /// <summary>A costume's picture (MemuUIImage, ClothingTable id order), hidden until shown.</summary>
        public static MemuUIImage CostumeImage(GameObject parent)
        {
            var costume = Go<MemuUIImage>("CostumeImage", parent);
            int count = MasterTable<ClothingTable>.instance.clothings.Count;
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Sprite("costume_" + i);
            }
            Set(costume, "image_", Go<Image>("Image", costume.gameObject, false));
            Set(costume, "spriteList_", sprites);
            return costume;
        }
    }
}
