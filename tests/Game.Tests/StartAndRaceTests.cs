/*
 * Boots the game and races in it, checking that saved progress reloads to the main menu, that
 * track is built ahead of the ship, and that holding a side of the screen steers. A fade is run on
 * a bare object built by hand. Saves written with older PlayerPrefs keys are migrated on restart:
 * implausible credits and records are reset, and an old record distance is taken over only when it
 * is plausible.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartAndRaceTests : GameTest
{
    [Fact]
    public void BootsFromSavedProgressToTheMainMenu()
    {
        Start();
        GameManager.TotalCredits = 1234;
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 777;
        // SaveWorldsInfo writes the record before the restart so that it can be read back.
        GameManager.SaveWorldsInfo();
        Restart();

        Assert.True(IsUp("MainMenu"));
        Assert.Equal(GameManager.GameState.InMenus, GameManager.CurrentState);
        Assert.Equal(1234, GameManager.TotalCredits);
        Assert.Equal(777, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
    }

    [Fact]
    public void ARaceReachesPlayingAndBuildsTrackAheadOfTheShip()
    {
        Start();
        Run("click PlayButton", "wait 2");

        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.True(GameManager.MenuSystem.HUD.gameObject.activeInHierarchy);
        float shipZ = GameManager.Player.transform.position.z;
        // Track must already reach more than 200 units past the ship, and still does after the
        // ship has moved on by over 100.
        Assert.True(FarthestBlockZ() > shipZ + 200f);

        Run("wait 1");
        Assert.True(GameManager.Player.transform.position.z > shipZ + 100f);
        Assert.True(FarthestBlockZ() > GameManager.Player.transform.position.z + 200f);
        Assert.True(GameManager.LevelManager.TotalDistance > 0);
        // The lamps by the track spin about their upright axis, as their Y curve says, until the
        // ship comes near and they sway.
        Rotation[] lamps = Object.FindObjectsOfType<Rotation>().Where(lamp => lamp.transform.position.z > GameManager.Player.transform.position.z + 200f).ToArray();
        // A tilt of under 0.1° from upright shows that only the Y axis turns, while at least one
        // lamp facing away from forward shows that the spin is running.
        Assert.All(lamps, lamp => Assert.True(Vector3.Angle(lamp.transform.up, Vector3.up) < 0.1f));
        Assert.Contains(lamps, lamp => Vector3.Angle(lamp.transform.forward, Vector3.forward) > 1f);
    }

    [Fact]
    public void AFadeWithoutRepeatEndsOnItsTargetColour()
    {
        UnityHost.Log = null;
        UnityHost.Start(DataFolder);
        var badge = new GameObject("NewRecord");
        badge.SetActive(false);
        var text = badge.AddComponent<UnityEngine.UI.Text>();
        var fader = badge.AddComponent<GraphicObjectsFader>();
        Example.Build.Set(fader, "images_textsToFade", new UnityEngine.UI.MaskableGraphic[] { text });
        Example.Build.Set(fader, "fadingCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
        // The object is kept inactive while the fields are set, so the components' Awake and
        // OnEnable run only once those fields are in place.
        badge.SetActive(true);

        fader.StartFade();
        for (int frame = 0; frame < 8; frame++)
            UnityHost.Step(0.1f);

        // The colours are compared through ToString, so tiny float differences from the fade's
        // steps do not fail the match.
        Assert.Equal(Color.green.ToString(), text.color.ToString());
    }

    static float FarthestBlockZ()
    {
        // Max throws when there are no blocks at all, so an empty track fails the test.
        return Object.FindObjectsOfType<BlockDetails>().Max(b => b.transform.position.z);
    }

    [Theory]
    [InlineData("left", -1)]
    [InlineData("right", 1)]
    public void HoldingASideOfTheScreenSteersTheShipThatWay(string side, int direction)
    {
        Start();
        Run("click PlayButton", "wait 3");
        float x = GameManager.Player.transform.position.x;

        Run("hold " + side, "wait 1");

        // The sign of the change in x gives the direction, -1 for left and 1 for right, and the
        // ship must move more than 5 units in a second.
        Assert.Equal(direction, System.Math.Sign(GameManager.Player.transform.position.x - x));
        Assert.True(System.Math.Abs(GameManager.Player.transform.position.x - x) > 5f);
    }

    /// <summary>A save from before version 1.4.1: the old keys and a player who has run the app before.</summary>
    void OldSave(int credits, int record)
    {
        PlayerPrefs.DeleteAll();
        // A TotalRunAppTimes of 5 marks a player who has run the app before, under the old
        // TotalCredits and WorldsInfo keys.
        PlayerPrefs.SetInt("TotalRunAppTimes", 5);
        PlayerPrefs.SetInt("TotalCredits", credits);
        var worlds = new WorldsInfo(3);
        worlds.GetWorldItemInfo(1).record = record;
        PlayerPrefs.SetString("WorldsInfo", Serializer.SaveToString(worlds));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 49999 credits and a record of 30000 are kept, while 50000 and 30001 both reset to 0.
    /// </summary>
    [Theory]
    [InlineData(49999, 30000, 49999, 30000)]
    [InlineData(50000, 30001, 0, 0)]
    public void MigrationTo141ResetsImplausibleCreditsAndRecords(int credits, int record, int expectedCredits, int expectedRecord)
    {
        Start();
        OldSave(credits, record);
        Restart();

        Assert.Equal(expectedCredits, GameManager.TotalCredits);
        Assert.Equal(expectedRecord, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
        // The migration marker key is written whether or not anything was reset.
        Assert.True(PlayerPrefs.HasKey("__VERSION1_4_1"));
    }

    /// <summary>
    /// An old record distance of 2500 replaces the record of 100 and its key is deleted; 30000 is
    /// ignored, leaving 100 and the key.
    /// </summary>
    [Theory]
    [InlineData(2500f, 2500)]
    [InlineData(30000f, 100)]
    public void TheOldRecordDistanceIsRecoveredWhenPlausible(float oldRecord, int expected)
    {
        Start();
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 100;
        GameManager.SaveWorldsInfo();
        PlayerPrefs.SetFloat("RecordDistance", oldRecord);
        Restart();

        Assert.Equal(expected, GameManager.WorldsInfo.GetWorldItemInfo(1).record);
        Assert.Equal(expected == 2500, !PlayerPrefs.HasKey("RecordDistance"));
    }
}
