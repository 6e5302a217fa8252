/*
 * Checks the game's event-pack uploads end to end. Each test points Parameters.MicroAnalyticsURL
 * at a local Collector, starts the example game from a temp folder, and steps frames with
 * StepUntil until the stored pack counters or the collected bodies reach the expected state. It
 * then compares the posted JSON and the PlayerPrefs keys left behind. Packs wait in PlayerPrefs
 * under PackPrefix plus a number from FirstPackId to CurrentPackId, and progress shows as
 * FirstPackId rising past each pack once it is finished with. The last test checks the SimpleJSON
 * reader and writer the tests use to read the bodies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using CrossPromoSimpleJSON;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnalyticsTests : IDisposable
{
    const string FirstPackId = "MICROANALYTICS_FIRST_PACK_ID";
    const string CurrentPackId = "MICROANALYTICS_CURRENT_PACK_ID";
    const string PackPrefix = "MICROANALYTICS_PACK_";

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own listener and an empty
    /// body list.
    /// </summary>
    readonly Collector collector = new Collector();
    /// <summary>
    /// Field initializers run before the constructor body, so these keep the settings as they were
    /// before the test changed them, for Dispose to put back.
    /// </summary>
    readonly string savedUrl = Parameters.MicroAnalyticsURL;
    readonly double savedSendTimeSpan = Parameters.MicroAnalyticsSendTimeSpan;
    /// <summary>
    /// A new random folder under the temp path for each test, so saved prefs are not shared between
    /// tests.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());

    public AnalyticsTests()
    {
        Parameters.MicroAnalyticsURL = collector.Url;
        Parameters.MicroAnalyticsSendTimeSpan = 0;
        UnityHost.Log = null;
    }

    public void Dispose()
    {
        UnityHost.Quit();
        collector.Dispose();
        Parameters.MicroAnalyticsURL = savedUrl;
        Parameters.MicroAnalyticsSendTimeSpan = savedSendTimeSpan;
    }

    /// <summary>Starts the app as the example does: the splash scene, which loads the game scene.</summary>
    void StartGame()
    {
        // Writes out the prefs set before the start, such as the packs from StorePacks, before the
        // host starts from the folder.
        PlayerPrefs.Save();
        Host.Start(folder);
    }

    // Steps frames until the condition holds; the uploads answer on other threads, so each frame
    // also gives them a moment of real time.
    static void StepUntil(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            // Fails after 20 s of real time instead of looping forever when the condition is not
            // met.
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            UnityHost.Step(1f / 60f);
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Stores the packs as numbers 1 to n, with FirstPackId 1 and CurrentPackId n; three packs give
    /// _PACK_1 to _PACK_3. A GDPR user id is stored beforehand, and the retry test then expects
    /// only the stored packs among the uploads, with no GDPR report.
    /// </summary>
    static void StorePacks(params string[] packs)
    {
        for (int i = 0; i < packs.Length; i++)
            PlayerPrefs.SetString(PackPrefix + (i + 1), packs[i]);
        PlayerPrefs.SetInt(FirstPackId, 1);
        PlayerPrefs.SetInt(CurrentPackId, packs.Length);
        PlayerPrefs.SetString("GDPRUserID", "REPORTED01");
    }

    /// <summary>
    /// Builds a minimal pack whose eventPackId and single event action both carry the given word,
    /// so uploads can be told apart by eventPackId alone.
    /// </summary>
    static string Pack(string action)
    {
        return "{\"userId\":\"device\",\"gameId\":\"com.game.racer\",\"appVersion\":\"1.0\",\"sessionId\":\"s\",\"eventPackId\":\"" + action
            + "\",\"eventPack\":{\"operatingSystem\":\"Android\",\"events\":[{\"eventTime\":\"2020-01-01T00:00:00.0000000Z\",\"category\":\"c\",\"action\":\"" + action + "\"}]}}";
    }

    [Fact]
    public void FirstStartReportsTheGdprUserIdOnceAndShowsIt()
    {
        StartGame();
        // FirstPackId going from 1 to 2 means the one GDPR report pack was sent and taken off the
        // queue.
        StepUntil(() => PlayerPrefs.GetInt(FirstPackId) == 2);

        string id = GDPRManager.GDPRUserID;
        Assert.Matches("^[A-Z0-9]{10}$", id);
        JSONNode pack = JSON.Parse(Assert.Single(collector.Bodies));
        JSONNode reported = Assert.Single(pack["eventPack"]["events"].Children);
        Assert.Equal(new[] { "Other:", "GDPR:", "UserID", id }, new[] { reported["category"].Value, reported["action"].Value, reported["label"].Value, reported["UserID"].Value });
        // The reported pack is no longer stored after its 200 answer.
        Assert.False(PlayerPrefs.HasKey(PackPrefix + 1));
        UnityHost.Quit();

        // A second start from the same folder must reuse the stored id, upload nothing more, and
        // show the id in the options menu.
        StartGame();
        Stopwatch clock = Stopwatch.StartNew();
        // One real second gives any late upload time to reach the collector before the single-body
        // check.
        StepUntil(() => clock.Elapsed.TotalSeconds > 1);
        new Commands(TextWriter.Null).Run("click OptionsButton");

        Assert.Equal(id, GDPRManager.GDPRUserID);
        Assert.Single(collector.Bodies);
        Assert.Equal("User id: " + id, GameObject.Find("OptionsMenu/UserIdText").GetComponent<Text>().text);
        Assert.Empty(UnityHost.Exceptions);
    }

    [Fact]
    public void WaitingPacksGoOldestFirstABadRequestDropsOneAndAFailureKeepsIt()
    {
        // Traced: first gets 500 and stays; first again gets 200 and is removed; second gets 400
        // and is dropped without a retry; third gets no answer (0). After the 55 s run third is
        // still stored, and its next send gets 200, leaving FirstPackId at 4.
        collector.Answers.Enqueue(500);
        collector.Answers.Enqueue(200);
        collector.Answers.Enqueue(400);
        collector.Answers.Enqueue(0);
        collector.Answers.Enqueue(200);
        UnityHost.Start(folder);
        StorePacks(Pack("first"), Pack("second"), Pack("third"));
        StartGame();

        StepUntil(() => collector.Bodies.Count == 1);
        // The 500 comes back within a moment; the pack then waits for its retry (10 s of game time).
        Stopwatch answered = Stopwatch.StartNew();
        StepUntil(() => answered.Elapsed.TotalSeconds > 0.3);
        Assert.Single(collector.Bodies);
        // The pack that got 500 is still stored while it waits.
        Assert.True(PlayerPrefs.HasKey(PackPrefix + 1));
        StepUntil(() => collector.Bodies.Count == 4);
        // While the request for the third pack hangs unanswered, 55 s of game time bring no new
        // upload.
        UnityHost.Run(55f);
        Assert.Equal(4, collector.Bodies.Count);
        Assert.True(PlayerPrefs.HasKey(PackPrefix + 3));
        StepUntil(() => PlayerPrefs.GetInt(FirstPackId) == 4);

        // Five bodies in order, with the retries of first and third repeated.
        Assert.Equal(new[] { "first", "first", "second", "third", "third" }, collector.Bodies.Select(b => JSON.Parse(b)["eventPackId"].Value));
        Assert.False(PlayerPrefs.HasKey(PackPrefix + 1) || PlayerPrefs.HasKey(PackPrefix + 2) || PlayerPrefs.HasKey(PackPrefix + 3));
        Assert.Empty(UnityHost.Exceptions);
    }

    [Fact]
    public void EmptyOrUnreadableStoredPacksAreSkipped()
    {
        UnityHost.Start(folder);
        // Five packs: an empty string, a cut-off JSON text, one good pack, a pack with no events
        // and a lone '#'. Only the good one is expected to be posted.
        StorePacks("", "{\"userId\":\"dev", Pack("kept"), "{\"userId\":\"device\",\"eventPack\":{\"events\":[]}}", "#");
        StartGame();

        // FirstPackId 6 is one past the fifth pack, so every stored pack has been taken off.
        StepUntil(() => PlayerPrefs.GetInt(FirstPackId) == 6);
        Stopwatch clock = Stopwatch.StartNew();
        // Half a second more of real time lets any late upload arrive before the body count is
        // checked.
        StepUntil(() => clock.Elapsed.TotalSeconds > 0.5);

        Assert.Equal("kept", JSON.Parse(Assert.Single(collector.Bodies))["eventPackId"].Value);
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => PlayerPrefs.HasKey(PackPrefix + i));
        Assert.Empty(UnityHost.Exceptions);
    }

    [Fact]
    public void JsonParsesAndPrintsNestedObjectsArraysAndEscapedText()
    {
        string text = "{ \"name\" : \"a \\\"quoted\\\" \\\\ path\\nnext\\tline \\u00e9\\u0001\",\n"
            + "  \"nested\" : { \"list\" : [ 1, -2.5, true, false, null, { \"deep\" : [ [ ] ] }, \"x\" ], \"empty\" : { } },\n"
            + "  \"n\" : 1e3 }";
        string compact = "{\"name\":\"a \\\"quoted\\\" \\\\ path\\nnext\\tline \u00e9\\u0001\","
            + "\"nested\":{\"list\":[1,-2.5,true,false,null,{\"deep\":[[]]},\"x\"],\"empty\":{}},\"n\":1000}";

        JSONNode node = JSON.Parse(text);

        Assert.Equal("a \"quoted\" \\ path\nnext\tline \u00e9\u0001", node["name"].Value);
        Assert.Equal(7, node["nested"]["list"].Count);
        Assert.Equal(-2.5f, node["nested"]["list"][1].AsFloat);
        Assert.True(node["nested"]["list"][2].AsBool);
        // Both a JSON null and a missing key are expected to compare equal to null.
        Assert.True(node["nested"]["list"][4] == null && node["missing"] == null);
        Assert.Equal(compact, node.ToString());
        // Parsing the printout gives the same printout again.
        Assert.Equal(compact, JSON.Parse(compact).ToString());
        // A value missing after the colon is expected to make Parse return null rather than throw.
        Assert.Null(JSON.Parse("{\"a\":}"));
    }

    // A listener on 127.0.0.1 that keeps each posted body and answers with the next queued status
    // (200 when none is queued; 0 leaves the request unanswered).
    sealed class Collector : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Contexts answered with status 0 are kept here and never closed, so the game's request
        /// stays open.
        /// </summary>
        readonly List<HttpListenerContext> held = new List<HttpListenerContext>();
        readonly List<string> bodies = new List<string>();
        public readonly Queue<int> Answers = new Queue<int>();
        public readonly string Url;

        public Collector()
        {
            string root = GameTest.LoopbackUrl();
            // Bodies are posted to the events path under the loopback root the listener serves.
            Url = root + "events";
            listener.Prefixes.Add(root);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public List<string> Bodies
        {
            // Returns a copy taken under the lock, because Serve appends from its own thread.
            get { lock (bodies) return new List<string>(bodies); }
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    int status;
                    lock (bodies)
                    {
                        bodies.Add(body);
                        // The status is taken under the same lock as the body is added, so the nth
                        // body gets the nth queued status.
                        status = Answers.Count > 0 ? Answers.Dequeue() : 200;
                    }
                    if (status == 0)
                    {
                        held.Add(context);
                        continue;
                    }
                    context.Response.StatusCode = status;
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        public void Dispose()
        {
            // Closing the listener makes the blocked GetContext in Serve throw, which ends the
            // thread through the catch.
            listener.Close();
        }
    }
}
