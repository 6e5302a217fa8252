/*
 * Tests the remote-configuration parts of the game scene. These are the Google Tag Manager plugin
 * with its editor-mode container values, data layer and experiment draw; the cross-promotion list
 * CustomAdsManager reads from PlayerPrefs and icon files in the data folder; and the HttpRequest
 * component against a local HttpListener. Each test builds a minimal scene with LoadScene in a new
 * data folder from GameTest.NewDataFolder and reaches the plugin through
 * Singleton<GoogleTagManagerPlugin>.Instance. Starting the host again on the same folder shows
 * what carries over to a later start.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RemoteConfigTests
{
    // A JPEG header: start of image and a frame header for a 64 x 48 picture.
    static readonly byte[] IconJpeg = { 0xFF, 0xD8, 0xFF, 0xC0, 0x00, 0x11, 0x08, 0x00, 0x30, 0x00, 0x40, 0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01, 0xFF, 0xD9 };

    /// <summary>
    /// Two games: NeonDrift with probability 0, and SpaceDash with probability 1 and an icon, so
    /// the tests expect SpaceDash to be picked.
    /// </summary>
    const string GamesList = "[{\"GameName\":\"NeonDrift\",\"GameID\":\"com.example.neondrift\",\"Probability\":0,\"Version\":1},"
        + "{\"GameName\":\"SpaceDash\",\"GameID\":\"com.example.spacedash\",\"HaveIcon\":true,\"Probability\":1,\"Version\":2}]";

    // The objects as the game scene holds them (a LevelManager, which CustomAdsManager wakes with).
    static void LoadScene()
    {
        UnityHost.Load(() =>
        {
            // Disabled right after AddComponent, so its Awake and OnEnable have run but its Update
            // does not.
            new GameObject("LevelManager").AddComponent<LevelManager>().enabled = false;
            var canvas = new GameObject("Canvas", typeof(Canvas));
            var mainMenu = new GameObject("MainMenu", typeof(RectTransform));
            mainMenu.transform.SetParent(canvas.transform, false);
            RemoteConfigScene.AddToGameScene(canvas.transform, mainMenu.transform);
        });
    }

    [Fact]
    public void TagManagerGivesTheContainersValuesByType()
    {
        GameTest.NewDataFolder();
        LoadScene();
        GoogleTagManagerPlugin gtm = Singleton<GoogleTagManagerPlugin>.Instance;

        Assert.Equal(3, gtm.GetInt("coinAmmountPerSection"));
        Assert.Equal(120L, gtm.GetLong("interstitialFromInstallTime"));
        Assert.Equal(90.5, gtm.GetDouble("interstitialBetweenTime"));
        Assert.True(gtm.GetBool("IsMicroAnalyticsEnabled"));
        Assert.Equal("3000", gtm.GetString("ShipPrice-FourthShip"));   // value collection
        Assert.Equal("A", gtm.GetString("expKey"));                    // experiment
        Assert.Equal("", gtm.GetString("screenName"));                 // a data layer variable is not a value
        // One frame lets the scene's GTMTest text fill in with the container values.
        UnityHost.Step(1 / 60f);
        Assert.Contains("videoGiftMaxApplyTime: 45", GameObject.Find("Canvas/GTMTest").GetComponent<Text>().text);
        Assert.Empty(UnityHost.Exceptions);
    }

    [Fact]
    public void TagManagerKeepsAValueCachedUntilForced()
    {
        GameTest.NewDataFolder();
        LoadScene();
        GoogleTagManagerPlugin gtm = Singleton<GoogleTagManagerPlugin>.Instance;
        GoogleTagEditorMode container = Object.FindObjectOfType<GoogleTagEditorMode>();

        Assert.Equal(3, gtm.GetInt("coinAmmountPerSection"));
        // Changing the container under the plugin does not show until the second argument forces a
        // new read, which also replaces the cached value.
        container.editorValues.Find(v => v.key == "coinAmmountPerSection").value = "5";
        Assert.Equal(3, gtm.GetInt("coinAmmountPerSection"));
        Assert.Equal(5, gtm.GetInt("coinAmmountPerSection", true));
        Assert.Equal(5, gtm.GetInt("coinAmmountPerSection"));
    }

    [Fact]
    public void TagManagerPushesAndReadsTheDataLayer()
    {
        string folder = GameTest.NewDataFolder();
        LoadScene();
        GoogleTagManagerPlugin gtm = Singleton<GoogleTagManagerPlugin>.Instance;
        // A new folder counts as a new player that has never had an experiment.
        Assert.Equal("True", gtm.GetValueFromDataLayer("IsNewPlayer"));
        Assert.Equal("True", gtm.GetValueFromDataLayer("NeverHadExp"));
        gtm.PushValueToDataLayer("screenName", "ShipStore");
        Assert.Equal("ShipStore", gtm.GetValueFromDataLayer("screenName"));
        // A key never pushed reads as null, not as an empty string.
        Assert.Null(gtm.GetValueFromDataLayer("level"));
        UnityHost.Quit();

        // On a later start from the same folder the flags read False and the pushed screenName is
        // gone.
        UnityHost.Start(folder);
        LoadScene();
        gtm = Singleton<GoogleTagManagerPlugin>.Instance;
        Assert.Equal("False", gtm.GetValueFromDataLayer("IsNewPlayer"));
        Assert.Equal("False", gtm.GetValueFromDataLayer("NeverHadExp"));
        Assert.Null(gtm.GetValueFromDataLayer("screenName"));
    }

    [Fact]
    public void TagManagerAssignsAnExperimentByTheWeights()
    {
        // The container weighs experiment 1 at 1 and experiment 2 at 3; each first start picks one.
        string folder = GameTest.NewDataFolder();
        // Seed 7 makes the 400 draws repeatable.
        Random.InitState(7);
        int second = 0;
        string expID = null;
        for (int i = 0; i < 400; i++)
        {
            UnityHost.Start(folder);
            LoadScene();
            expID = Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("expID");
            Assert.Contains(expID, new[] { "1", "2" });
            Assert.Equal(expID, PlayerPrefs.GetString("GTM_EXP_ID"));
            if (expID == "2")
                second++;
        }
        Random.InitState(System.Environment.TickCount);   // the other tests draw unseeded again
        // Weights 1 and 3 give experiment 2 three quarters of the draws: 300 of 400 are expected,
        // with 30 either way allowed.
        Assert.InRange(second, 270, 330);
        UnityHost.Quit();

        // Later starts keep the stored experiment.
        UnityHost.Start(folder);
        LoadScene();
        // The experiment from the last draw is kept in GTM_EXP_ID and reused, and expKey still
        // reads A.
        Assert.Equal(expID, PlayerPrefs.GetString("GTM_EXP_ID"));
        Assert.Equal(expID, Singleton<GoogleTagManagerPlugin>.Instance.GetValueFromDataLayer("expID"));
        Assert.Equal("A", Singleton<GoogleTagManagerPlugin>.Instance.GetString("expKey"));
    }

    [Fact]
    public void CachedGamesListLeadsToAPickedGameAndItsIconButton()
    {
        string folder = GameTest.NewDataFolder();
        PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", GamesList);
        // Full-screen images for both games and SpaceDash's icon are written into the data folder,
        // named by prefix plus game name.
        File.WriteAllBytes(Path.Combine(folder, "FullScreenNeonDrift.jpg"), IconJpeg);
        File.WriteAllBytes(Path.Combine(folder, "FullScreenSpaceDash.jpg"), IconJpeg);
        File.WriteAllBytes(Path.Combine(folder, "IconSpaceDash.jpg"), IconJpeg);
        LoadScene();

        Assert.Equal("FullScreenSpaceDash", Object.FindObjectOfType<CustomAdsManager>().FullScreenAdsGameName);
        GameObject button = GameObject.Find("MainMenu/CrossPromoButton");
        Sprite icon = button.GetComponent<Image>().sprite;
        Assert.Equal("IconSpaceDash", icon.name);
        // The width comes from the JPEG bytes, which shows the sprite was loaded from the file.
        Assert.Equal(64, icon.texture.width);
        // Invoking onClick directly skips the pointer path; the store link must carry SpaceDash's
        // GameID.
        button.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("market://details?id=com.example.spacedash", UnityHost.OpenedUrls.Single());
        Assert.Empty(UnityHost.Exceptions);
    }

    [Fact]
    public void MissingIconFileClearsTheGamesList()
    {
        // The same list without IconSpaceDash.jpg: the missing icon makes the whole cached list be
        // dropped, even though both full-screen images exist.
        string folder = GameTest.NewDataFolder();
        PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", GamesList);
        File.WriteAllBytes(Path.Combine(folder, "FullScreenNeonDrift.jpg"), IconJpeg);
        File.WriteAllBytes(Path.Combine(folder, "FullScreenSpaceDash.jpg"), IconJpeg);
        LoadScene();

        Assert.Empty(Object.FindObjectOfType<CustomAdsManager>().gamesInfo);
        Assert.Equal("", PlayerPrefs.GetString("CROSSPROMO_GAMES_INFO_JSON_STRING"));
        Assert.Null(GameObject.Find("MainMenu/CrossPromoButton"));
        Assert.Empty(UnityHost.Exceptions);
    }

    // A server on 127.0.0.1: /icon.jpg is a file, /slow never answers, anything else is 404.
    static HttpListener StartServer(out string url)
    {
        url = GameTest.LoopbackUrl();
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (System.ObjectDisposedException) { return; }
                // The /slow context is neither answered nor closed, so the client's request hangs
                // until its own timeout.
                if (context.Request.Url.AbsolutePath == "/slow")
                    continue;
                if (context.Request.Url.AbsolutePath == "/icon.jpg")
                    context.Response.OutputStream.Write(IconJpeg, 0, IconJpeg.Length);
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        });
        // The caller disposes the listener, which stops it and ends the task.
        return listener;
    }

    static HttpRequest Send(string url, float timeout, ref int finished)
    {
        HttpRequest request = new GameObject("HttpRequest").AddComponent<HttpRequest>();
        // Counts how often the finished event fires, so the tests can check that it fires exactly
        // once.
        int count = 0;
        request.OnRequestFinished += () => count++;
        request.SendRequest(url, timeout);
        // At most 600 frames, 10 s of game time at 1/60 s a frame, while the request is loading.
        // The 5 ms sleeps give the network side real time.
        for (int frame = 0; frame < 600 && request.p_loading; frame++)
        {
            UnityHost.Step(1 / 60f);
            Thread.Sleep(5);
        }
        finished = count;
        return request;
    }

    [Fact]
    public void HttpRequestGetsAFileFromALocalServer()
    {
        GameTest.NewDataFolder();
        string url;
        using (StartServer(out url))
        {
            int finished = 0;
            HttpRequest request = Send(url + "icon.jpg", 10f, ref finished);
            Assert.Equal(HttpRequest.RequestError.NONE, request.p_error);
            Assert.Equal(IconJpeg, request.p_fileData);
            // A successful request raises the finished event once.
            Assert.Equal(1, finished);
        }
    }

    [Fact]
    public void HttpRequestReportsATimeoutAndAnError()
    {
        GameTest.NewDataFolder();
        string url;
        using (StartServer(out url))
        {
            int finished = 0;
            // A half-second timeout against /slow, which never answers.
            HttpRequest slow = Send(url + "slow", 0.5f, ref finished);
            Assert.Equal(HttpRequest.RequestError.TIMEOUT, slow.p_error);
            Assert.Equal("REQUEST TIMEOUT", slow.p_errorMessage);
            Assert.Equal(1, finished);

            // finished is reused here; for the 404 only the error kind, the message and the
            // missing data are checked.
            HttpRequest missing = Send(url + "missing.jpg", 10f, ref finished);
            Assert.Equal(HttpRequest.RequestError.OTHER, missing.p_error);
            Assert.StartsWith("404", missing.p_errorMessage);
            Assert.Null(missing.p_fileData);
        }
    }
}
