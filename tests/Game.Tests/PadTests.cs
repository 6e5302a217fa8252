/*
 * Drives the game's gamepad support through GameTest.Run command strings: connecting a pad, moving
 * the sticks and d-pad, and pressing buttons. It then checks which button the screen's PadMenu has
 * selected, which ship the store scroll has centred, the saved steering and vibration settings,
 * and how the ship moves. Where a direction must stay held over several frames, the tests set the
 * named input axes directly with UnityHost.SetAxis.
 */
using UnityEngine;
using Xunit;

public class PadTests : GameTest
{
    static ShipEnum Centred()
    {
        // The ship of the store item nearest the scroll's centre, the one a press of a acts on.
        return Object.FindObjectOfType<RoundedScroll>().GetClosestCenterItem().GetComponent<ShipStoreVisual>().shipEnum;
    }

    static PadMenu PadMenuOf(string screen)
    {
        return Screen(screen).GetComponentInChildren<PadMenu>();
    }

    [Fact]
    public void OnTheMainMenuTheStickAndTheAcceptButtonStartTheSelectedButton()
    {
        Start();
        // A stick y of 1 moves the selection down one place to StoreButton, and the zero stick
        // releases it.
        Run("pad connect", "wait 0.5", "pad stick 0 1", "pad stick 0 0");
        Assert.Equal("StoreButton", PadMenuOf("MainMenu").Selected.name);

        Run("pad press a", "wait 1");

        Assert.True(IsUp("ShipStoreMenu"));
    }

    [Fact]
    public void InTheStoreThePadMovesToTheNextShipAndBuysIt()
    {
        Start();
        GameManager.TotalCredits = 1000;
        Run("pad connect", "click StoreButton", "wait 1");
        Assert.Equal(ShipEnum.FirstShip, Centred());

        Run("pad stick 0 1", "pad stick 0 0", "wait 1");
        Assert.Equal(ShipEnum.SecondShip, Centred());
        Run("pad press a", "wait 0.5");

        Assert.True(GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).isBought);
        // 1000 credits before and 800 after put the SecondShip price at 200.
        Assert.Equal(800, GameManager.TotalCredits);
        // A second press on the now bought ship makes it the active one and opens WorldMenu.
        Run("pad press a", "wait 1");
        Assert.Equal(ShipEnum.SecondShip, GameManager.ShipsInfo.activeShip);
        Assert.True(IsUp("WorldMenu"));
    }

    /// <summary>Pushes both sticks up (-1) or down (1) for a frame, then lets go.</summary>
    void BothSticks(int y)
    {
        // The right stick is moved only through its axis and the left one through the pad command;
        // both are released after one frame.
        UnityHost.SetAxis("RightStickY", y);
        Run("pad stick 0 " + y);
        UnityHost.SetAxis("RightStickY", 0f);
        Run("pad stick 0 0", "wait 1");
    }

    [Fact]
    public void BothSticksStepTwoShipsButNotPastTheFirst()
    {
        Start();
        Run("pad connect", "click StoreButton", "wait 1");
        // From FirstShip, one push of both sticks moves two ships, to ThirdShip.
        BothSticks(1);
        Assert.Equal(ShipEnum.ThirdShip, Centred());
        BothSticks(-1);
        Assert.Equal(ShipEnum.FirstShip, Centred());

        // From FirstShip a two-step push back would go before Classic_Ship, so the selection stops
        // there.
        BothSticks(-1);

        Assert.Equal(ShipEnum.Classic_Ship, Centred());
    }

    [Fact]
    public void PadDetectionSetsTouchSteeringAndSwitchesVibrationsOff()
    {
        Start();
        Run("click OptionsButton", "click TiltSteering/Button", "click VibrationsButton");
        // Vibrations is set on directly after the clicks, so the pad starts from vibrations on
        // whatever the button left.
        PlayerPrefs.SetFloat("Vibrations", 1f);

        Run("pad connect", "wait 0.5");

        Assert.Equal(PlayerInput.TOUCH_INPUT, (int)PlayerPrefs.GetFloat("Steering"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Vibrations"));
        // The steering option is gone while a pad is connected and comes back after it
        // disconnects.
        Assert.Null(GameObject.Find("OptionsMenu/Steering"));
        Run("pad disconnect", "wait 0.5");
        Assert.NotNull(GameObject.Find("OptionsMenu/Steering"));
    }

    [Fact]
    public void TheSticksSteerTheShip()
    {
        Start();
        Run("pad connect", "click PlayButton", "wait 3");
        float x = GameManager.Player.transform.position.x;

        // Full left for half a second must carry the ship more than 3 units to the left.
        Run("pad stick -1 0", "wait 0.5", "pad stick 0 0");

        Assert.True(GameManager.Player.transform.position.x < x - 3f);
    }

    [Fact]
    public void OnePressMakesOneStepHoweverLongItIsHeld()
    {
        Start();
        Run("pad connect", "wait 0.5");
        UnityHost.SetAxis("DPadY", -1f);
        Run("wait 0.5");
        UnityHost.SetAxis("DPadY", 0f);
        // The d-pad was held for 0.5 s and then released, yet only one step, to StoreButton, is
        // expected.
        Run("wait 0.1");

        Assert.Equal("StoreButton", PadMenuOf("MainMenu").Selected.name);
    }

    [Fact]
    public void AHeldStickRepeatsAfterItsDelay()
    {
        Start();
        Run("pad connect", "wait 0.5");
        // The held stick gives one step right away and none more by 0.1 s, then a second by 0.4 s,
        // so the repeat delay lies between 0.1 and 0.4 s.
        UnityHost.SetAxis("LeftStickY", 1f);
        Run("wait 0.1");
        Assert.Equal("StoreButton", PadMenuOf("MainMenu").Selected.name);
        Run("wait 0.3");
        Assert.Equal("WorldsButton", PadMenuOf("MainMenu").Selected.name);
    }

    [Fact]
    public void RightWhereTheWayIsClosedKeepsTheSelection()
    {
        Start();
        // World 1 is bought, so its buy button is hidden: right from start leads down to back,
        // and right from back, with nothing below it, stays there.
        Run("pad connect", "click WorldsButton", "wait 1", "pad dpad right");
        Assert.Equal("BackButton", PadMenuOf("WorldMenu").Selected.name);

        Run("pad dpad right");

        Assert.Equal("BackButton", PadMenuOf("WorldMenu").Selected.name);
        Run("pad dpad up");
        Assert.Equal("StartButton", PadMenuOf("WorldMenu").Selected.name);
    }
}
