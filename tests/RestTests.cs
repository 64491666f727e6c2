/*
 * Tests the settings mail form and links, the promo icon's bounce, gifts delivered from a
 * hand-written save, the Android reminder calls, the Api post against a local HTTP listener, the
 * lottery debug screen and several small UI helpers. Some tests type commands through Play.Do and
 * read the printed lines. Others step the engine one frame at a time with Host.Step and sample
 * positions, vertices or colours. Obj finds objects by their full hierarchy path, and Opened pulls
 * the one URL a command opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Game.Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RestTests
{
    /// <summary>
    /// Matches the whole path from Player.PathOf, so objects with the same name under different
    /// parents stay apart; First throws when none matches.
    /// </summary>
    private static GameObject Obj(string path) => Host.LiveObjects.First(g => Player.PathOf(g) == path);

    /// <summary>
    /// Single requires exactly one OpenURL line in the output; Substring(9) drops the "OpenURL: "
    /// prefix.
    /// </summary>
    private static string Opened(string output) => output.Split('\n').Single(l => l.StartsWith("OpenURL: ")).Substring(9);

    [Fact]
    public void ContactMailCarriesTheFormAndThePlayer()
    {
        Play.Fresh();
        Play.Home();
        // The question text holds an escaped tab and newline plus & and ?, to show what is
        // stripped and what is escaped.
        string shown = Play.Do("HomeScene.OnClickSettings", "Setting.OnTapQuestion",
            "set Setting.nameText_ やまだ たろう", "set Setting.adressText_ taro@example.com",
            "set Setting.questionText_ 押せ\\tません\\n&?", "Setting.OnTapMailer");
        string url = Opened(shown);
        Assert.StartsWith("mailto:support@app-support.example?subject=" + Uri.EscapeDataString("メムメムちゃんお問い合わせ") + "&body=", url);
        // Exactly two &-separated parts means the & typed in the body was percent-escaped, leaving
        // only subject and body in the query.
        Assert.Equal(2, url.Split('&').Length);
        string body = Uri.UnescapeDataString(url.Split("&body=")[1]);
        // The mail shows the user id without its first 15 characters.
        string id = Singleton<UserDataManager>.instance.userData.id.Substring(15);
        // The tab and newline typed in the question are gone, while & and ? survive.
        Assert.Contains("【お名前】\nやまだ たろう\n【返信してほしいメールアドレス】\ntaro@example.com\n【あなたのID】\n" + id
            + "\n【ご利用OS】\n" + SystemInfo.operatingSystem + "\n【ご利用端末】\n" + SystemInfo.deviceModel
            + "\n【アプリのバージョン】\n" + Application.version + "\n【お問い合わせ内容】\n押せません&?\n", body);

        // nothing left after the strip: the field's first text comes back
        Assert.Contains("QuestionPage/Name: お名前", Play.Do("set Setting.nameText_ \\t\\n"));
    }

    [Fact]
    public void LinksOpenAndThePromoIconHopsLower()
    {
        Play.Fresh();
        Play.Home();
        Assert.Equal("http://app-support.example/", Opened(Play.Do("HomeScene.OnClickSettings", "Setting.OnTapOfficialSite")));
        // Closing the settings first leaves the promo icon free to be tapped.
        Assert.StartsWith("https://app.adjust.com/", Opened(Play.Do("HomeScene.OnClickSettingsClose", "IconAnimation.OnTap")));

        // a whole cycle: the hops, then the rest
        Transform icon = Obj("HomeCanvas/PromoIcon").transform;
        float rest = icon.position.y;
        var ys = new List<float>();
        // Records the icon's height above its resting place for 360 steps.
        for (int i = 0; i < 6 * 60; i++) { Host.Step(); ys.Add(icon.position.y - rest); }
        // Looks for the first rise from step 200 on, then goes back one step so the hop starts
        // from rest.
        int from = ys.FindIndex(200, y => y > 0f) - 1;
        var hop = ys.Skip(from).Take(90).ToList();
        // A peak is a sample higher than the one before and no lower than the one after.
        var peaks = Enumerable.Range(1, hop.Count - 2).Where(i => hop[i] > hop[i - 1] && hop[i] >= hop[i + 1]).Select(i => hop[i]).ToArray();
        // Each hop is lower than the one before: 0.4, then 0.25, 0.15, 0.06 and 0.03, rounded to
        // three places.
        Assert.Equal(new[] { 0.4f, 0.25f, 0.15f, 0.06f, 0.03f }, peaks.Select(p => (float)Math.Round(p, 3)));
        // No step between two samples exceeds 0.1, so the motion never jumps.
        Assert.All(hop.Zip(hop.Skip(1)), p => Assert.True(Math.Abs(p.First - p.Second) < 0.1f));
        // Ninety samples after the hops start, the icon is back at rest.
        Assert.Equal(0f, hop.Last());

        // Hidden mid-hop and shown again, it goes on hopping.
        while (icon.position.y - rest < 0.1f) Host.Step();
        // Turned off and on while it is more than 0.1 up.
        icon.gameObject.SetActive(false);
        icon.gameObject.SetActive(true);
        ys.Clear();
        for (int i = 0; i < 60; i++) { Host.Step(); ys.Add(icon.position.y); }
        // A spread of 0.3 to 0.5 within 60 steps shows the hops carry on after the toggle.
        Assert.InRange(ys.Max() - ys.Min(), 0.3f, 0.5f);
    }

    [Fact]
    public void GiftsFromTheSaveShowOneAfterAnotherOnce()
    {
        // Created before Fresh so the prefs file can be written before the game reads it.
        string save = Directory.CreateTempSubdirectory("game-test").FullName;
        // Builds one delivery entry whose isSend flag is the string "true".
        string Gift(string item, int n) => "{\"isSend\":\"true\",\"titleText\":\"T" + item + "\",\"itemId\":\"" + item + "\",\"quantity\":" + n + ",\"detailText\":\"D" + item + "\"}";
        // The third entry has isSend "false" and must never appear.
        string list = "{\"list\":[" + Gift("CANDY", 3) + "," + Gift("COOKIE", 2) + ",{\"isSend\":\"false\",\"itemId\":\"ITEM_1\"}," + Gift("ITEM_2", 1) + "," + Gift("MEMU_3", 4) + "]}";
        // The list is serialized again as a JSON string, so deliveries holds the list as text, not
        // as an object.
        File.WriteAllText(Path.Combine(save, "PlayerPrefs.json"), "{\"deliveries\":" + System.Text.Json.JsonSerializer.Serialize(list) + "}");
        Play.Fresh(save);
        Play.Home();
        // A tenth of a second lets the first dialog open; the four Next taps step through the four
        // gifts.
        Play.Do("wait 0.1", "ResultDialog.OnTapNext", "ResultDialog.OnTapNext", "ResultDialog.OnTapNext", "ResultDialog.OnTapNext");
        string shown = Play.Shown;
        string g = "HomeCanvas/ResultDialog/GetBase/";
        var steps = new[] { ("CANDY", "ItemIcons/Icon_6: [candy]", 3), ("COOKIE", "ItemIcons/Icon_7: [cookie]", 2), ("ITEM_2", "ItemIcons/Icon_1: [item_2]", 1), ("MEMU_3", "CostumeImage/Image: [costume_2]", 4) };
        int at = 0;
        foreach (var (item, icon, n) in steps)
        {
            foreach (string line in new[] { "Title: T" + item, icon, "Count: <size=40>×</size>" + n, "Message: D" + item })
            {
                // Each search starts where the previous match was found, so the lines must appear
                // in this order, gift after gift.
                at = shown.IndexOf(g + line, at);
                Assert.True(at >= 0, item + ": " + line);
            }
        }
        Assert.DoesNotContain("ITEM_1", shown);
        Assert.False(Obj("HomeCanvas/ResultDialog").activeSelf);
        Play.Do("pause");
        // After the pause the saved file holds no escaped "true", so no delivered entry is still
        // flagged to send.
        Assert.DoesNotContain("\\\"true\\\"", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
    }

    [Fact]
    public void AndroidRemindsWhenActWillBeFullAndOnlyThere()
    {
        Play.Fresh();
        // Set before Home so the Android path is taken when the scene opens.
        Host.Platform = RuntimePlatform.Android;
        Play.Home(d => d.act = 1);
        Assert.Contains("Android new ClientPlugin", Play.Output);
        Assert.Contains(Play.Output, l => l.StartsWith("Android call Init("));
        int sec = Singleton<UserDataManager>.instance.act.GetActTime();
        // With act at 1, more than 180 seconds remain until act is full.
        Assert.True(sec > 180);
        // Pausing schedules reminder 0 for exactly the seconds left until act is full; resuming
        // cancels it.
        Assert.Contains("Android call SetLocalNotification(0, \"やる気が全回復しました\", \"がんばれ! メムメムちゃん\", " + sec + ")", Play.Do("pause"));
        Assert.Contains("Android call CancelLocalNotification(0)", Play.Do("resume"));
        Play.Data.act = MasterTable<LevelTable>.instance.getLevelData(Play.Data.exp).act;
        // With act already full, a pause schedules nothing.
        Assert.DoesNotContain("SetLocalNotification", Play.Do("pause"));

        Play.Fresh();
        Play.Home(d => d.act = 1);
        Play.Do("pause", "resume");
        // This run never sets Android, and nothing Android is printed.
        Assert.DoesNotContain(Play.Output, l => l.StartsWith("Android"));
    }

    [Fact]
    public async Task ApiPostsJsonAndReadsTheBodyWhateverTheStatus()
    {
        Play.Fresh();
        // Binding to port 0 gets a free port from the system; it is released at once for the
        // HttpListener.
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string method = null, type = null, path = null, body = null;
        // The listener takes one request, records it and answers with status 500 and a JSON body.
        Task server = Task.Run(() =>
        {
            HttpListenerContext ctx = listener.GetContext();
            method = ctx.Request.HttpMethod;
            type = ctx.Request.ContentType;
            path = ctx.Request.Url.AbsolutePath;
            body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            ctx.Response.StatusCode = 500;
            byte[] answer = Encoding.UTF8.GetBytes("{\"resultCode\":7}");
            ctx.Response.OutputStream.Write(answer);
            ctx.Response.Close();
        });
        Host.ServerAddress = "127.0.0.1:" + port;
        try
        {
            var api = new Api<ResponseData>();
            var post = api.Post(new PostData { api = "login", uuid = "u-1" });
            // Post is an enumerator; it runs to the end here without a frame loop.
            while (post.MoveNext()) { }
            // The five-second limit makes a missing request fail instead of hang.
            await server.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal(("POST", "application/json", "/provisional"), (method, type, path));
            Assert.Equal("{\"api\":\"login\",\"uuid\":\"u-1\"}", body);
            // The result code is read from the body even though the status is 500.
            Assert.Equal(7, api.response.resultCode);
            Assert.Contains("Status Code: 500", Play.Output);
        }
        finally { listener.Stop(); }
    }

    [Fact]
    public void LotteryDebugScreenShowsChancesAndDraws()
    {
        Play.Fresh();
        Play.Home();
        string shown = Play.Do("LoadingManager.ChangeScene DebugLotteryScene", "wait 1");
        string row = "DebugLotteryCanvas/DebugLottery/";
        // Default chances: Suka 50 percent and Event4 12.5.
        Assert.Contains(row + "Suka/Percent: 50", shown);
        Assert.Contains(row + "Event4/Percent: 12.5", shown);
        shown = Play.Do("set DebugLottery.suka_ 10", "set DebugLottery.event1_ 2 3 5");
        // weights 10, 17, 5, 5, 5 of 42; rounded up to a tenth
        Assert.Contains(row + "Suka/Percent: 23.9", shown);
        // Traced: 10/42 is 23.81, rounded up to 23.9; 17/42 is 40.48, rounded up to 40.5; 5/42 is
        // 11.90, rounded up to 12.
        Assert.Contains(row + "Event1/Percent: 40.5", shown);
        Assert.Contains(row + "Event2/Percent: 12", shown);
        Play.Do("DebugLottery.OnButton", "DebugLottery.OnButton");
        // Two draws leave two single digits, each after a space.
        Assert.Matches(@"^ \d \d$", Obj(row + "Result").GetComponent<Text>().text);
        // Every weight is zero except one 9, so all the chance goes to Event3.
        shown = Play.Do("set DebugLottery.suka_ 0", "set DebugLottery.event1_ 0 0 0", "set DebugLottery.event2_ 0 0 0", "set DebugLottery.event4_ 0 9 0");
        Assert.Contains(row + "Event3/Percent: 100", shown);
        Play.Do("DebugLottery.OnButton", "DebugLottery.OnButton");
        // With one outcome left, both draws give 3.
        Assert.EndsWith(" 3 3", Obj(row + "Result").GetComponent<Text>().text);
    }

    [Fact]
    public void HomeHelpersOutlineChaseAndDebugPoses()
    {
        Play.Fresh();
        Play.Home(d => d.act = 0);
        // UiOutline2D on the level value: a copy for each offset within radius 4, the original last
        var outline = Obj("HomeCanvas/Status/Level/Value").GetComponent<UiOutline2D>();
        var vh = new VertexHelper();
        // A quad: four vertices, two triangles.
        for (int i = 0; i < 4; i++) vh.AddVert(new Vector3(i, 10 * i, 0), new Color32(9, 9, 9, 128), new Vector2(0, 0));
        vh.AddTriangle(0, 1, 2); vh.AddTriangle(2, 3, 0);
        outline.ModifyMesh(vh);
        Assert.Equal(49 * 4, vh.currentVertCount);
        Assert.Equal(49 * 6, vh.currentIndexCount);
        UIVertex v = default;
        vh.PopulateUIVertex(ref v, 1);
        // Vertex 1 sits at (1,10); the first copy moves it by (0,-4) to (1,6), takes red and keeps
        // alpha 128.
        Assert.Equal((new Vector3(1, 6, 0), new Color32(255, 0, 0, 128)), (v.position, v.color));
        vh.PopulateUIVertex(ref v, 48 * 4 + 1);
        // The last block of four is the original, unchanged.
        Assert.Equal((new Vector3(1, 10, 0), new Color32(9, 9, 9, 128)), (v.position, v.color));

        // ChaseObject: the tired balloon keeps to its place over the character
        GameObject balloon = Obj("HomeCanvas/Room/TiredBalloon");
        Assert.True(balloon.activeSelf);
        Obj("HomeCanvas/Room/Memu").transform.position = new Vector3(0.7f, -0.2f, 0);
        Host.Step();
        // The balloon keeps the character's x and sits 1.2 higher: -0.2 becomes 1.
        Assert.Equal(new Vector3(0.7f, 1f, 0), balloon.transform.position);

        // Face 2 with body 4 prints the costume line; setting both back to 0 removes it.
        Assert.Contains("Memu/Costume_0: (joy 02_cry)", Play.Do("MemuSpine.SetFaceDebug 2", "MemuSpine.SetBodyDebug 4"));
        Assert.DoesNotContain("Costume_0", Play.Do("MemuSpine.SetFaceDebug 0", "MemuSpine.SetBodyDebug 0"));
    }

    [Fact]
    public void SceneHelpersMeshOutlineAndHand()
    {
        Play.Fresh();
        Play.Open(AssessmentScene.SCENE_NAME);
        var outline = UnityEngine.Object.FindObjectOfType<MeshOutline>();
        GameObject boss = outline.transform.parent.gameObject;
        // The outline shares its parent's mesh instance.
        Assert.Same(boss.GetComponent<MeshFilter>().mesh, outline.GetComponent<MeshFilter>().mesh);
        var materials = new[] { new Material() };
        boss.GetComponent<MeshRenderer>().materials = materials;
        Host.Step();
        // After one step the outline holds the parent's materials array itself.
        Assert.Same(materials, outline.GetComponent<MeshRenderer>().materials);

        Play.Fresh();
        // The training id is set before the scene loads so the swipe hint appears.
        Play.Open(TrainingScene.SCENE_NAME, d => Singleton<UserDataManager>.instance.sceneDeliveryData.SetTrainingId(1));
        Transform hand = Obj("TrainingCanvas/SwipeHint/Hand").transform;
        var ys = new List<float>();
        for (int i = 0; i < 150; i++) { Host.Step(); ys.Add(hand.position.y); }
        // from the start (-3) to the end (-1) in 0.5 s, a rest, and again
        Assert.Equal(-3f, ys.Min());
        Assert.Equal(-1f, ys.Max());
        // At least once, the hand jumps from the end straight back to the start.
        Assert.True(ys.Zip(ys.Skip(1)).Count(p => p.First == -1f && p.Second == -3f) >= 1);
        // Apart from that jump, it rises by less than 0.2 each step.
        Assert.True(ys.Zip(ys.Skip(1)).All(p => p.Second - p.First < 0.2f));
    }

    [Fact]
    public void OwnHelpersTraceWaitAutoFixAndOutlineAlpha()
    {
        Play.Fresh();
        var from = new GameObject("From").AddComponent<TextMeshProUGUI>();
        var to = new GameObject("To");
        to.SetActive(false);
        // The field is set while the object is inactive, before TraceText can run.
        Build.Set(to.AddComponent<TraceText>(), "fromText", from);
        to.AddComponent<TextMeshProUGUI>();
        to.SetActive(true);
        from.text = "123";
        Host.Step();
        Assert.Equal("123", to.GetComponent<TextMeshProUGUI>().text);

        var wait = new GameObject("Wait");
        var waitText = wait.AddComponent<TextMeshProUGUI>();
        wait.AddComponent<WaitText>();
        var seen = new List<string>();
        // Records each new text over 300 steps; the dots grow to three and then start over.
        for (int i = 0; i < 5 * 60; i++) { Host.Step(); if (seen.LastOrDefault() != waitText.text) seen.Add(waitText.text); }
        Assert.Equal(new[] { "つうしん中", "つうしん中.", "つうしん中..", "つうしん中...", "つうしん中" }, seen);

        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        canvas.AddComponent<CanvasScreenAutoFix>();
        canvas.SetActive(true);
        Assert.Equal(0f, canvas.GetComponent<CanvasScaler>().matchWidthOrHeight);   // 750 × 1334 is narrower than 9:16

        // UiOutline2D's alpha: the groups above multiplied, up to one that ignores its parents; 255·a²
        var outer = new GameObject("Outer").AddComponent<CanvasGroup>();
        var inner = new GameObject("Inner").AddComponent<CanvasGroup>();
        inner.transform.SetParent(outer.transform, false);
        var text = new GameObject("Text");
        text.transform.SetParent(inner.transform, false);
        text.AddComponent<Image>();
        var outline = text.AddComponent<UiOutline2D>();
        Host.Step();
        outer.alpha = 0.5f;
        // 0.5 squared is 0.25, times 255 is 63.75, kept as 63; with both groups at 0.5, a is 0.25
        // and 255·0.0625 is 15.9, kept as 15; ignoring parents brings it back to 63.
        Assert.Equal(63, outline.Color.a);
        inner.alpha = 0.5f;
        Assert.Equal(15, outline.Color.a);
        inner.ignoreParentGroups = true;
        Assert.Equal(63, outline.Color.a);
    }
}
