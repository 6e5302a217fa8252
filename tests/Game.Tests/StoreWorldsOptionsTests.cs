/*
 * End-to-end tests that drive the running game through scripted UI steps (clicks, swipes, waits,
 * tilt, holds) and then check GameManager state, saved PlayerPrefs and scene objects. Every test
 * calls Start() first. The store tests share StoreAtSecondShip, which sets the balance, opens the
 * store and stops on SecondShip. The expected balances encode the prices the game charges, so a
 * price change breaks these asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreWorldsOptionsTests : GameTest
{
    /// <summary>
    /// Takes the carousel item nearest the centre and returns the ship it shows. It relies on one
    /// RoundedScroll in the scene and on that item carrying a ShipStoreVisual.
    /// </summary>
    static ShipEnum Centred()
    {
        return Object.FindObjectOfType<RoundedScroll>().GetClosestCenterItem().GetComponent<ShipStoreVisual>().shipEnum;
    }

    /// <summary>Opens the store with credits and swipes to the second ship.</summary>
    void StoreAtSecondShip(int credits)
    {
        // The balance is written straight to GameManager before the store opens. A single swipe
        // left must move the carousel from the first ship to SecondShip, and the assert confirms
        // this before any test clicks a buy button.
        GameManager.TotalCredits = credits;
        Run("click StoreButton", "wait 1", "swipe left", "wait 1");
        Assert.Equal(ShipEnum.SecondShip, Centred());
    }

    [Fact]
    public void ATapOutsideTheCarouselAfterASwipeDoesNotFlingIt()
    {
        Start();
        StoreAtSecondShip(0);

        // Records the centred ship's x after the swipe has had a second to settle.
        Transform ship = Object.FindObjectOfType<RoundedScroll>().GetClosestCenterItem().transform;
        float x = ship.position.x;

        // A touch at mid-width and 95% of the screen height lands outside the carousel. It is held
        // for 0.1 s and released, and the ship's x must then match to one decimal place.
        UnityHost.Touch(0, new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.95f));
        Run("wait 0.1");
        UnityHost.Release(0);
        Run("wait 0.1");

        Assert.Equal(x, ship.position.x, 1);
    }

    [Fact]
    public void TheShipPreviewIsDrawnIntoItsWindow()
    {
        Start();
        Run("click StoreButton", "wait 0.5");

        RectTransform window = GameObject.Find("ShipStoreMenu/ShipPreview").GetComponent<RectTransform>();
        Rect rect = Object.FindObjectOfType<ShipRenderCamera>().cameraSource.rect;
        // Converts the preview window's top edge to a fraction of the screen height. For example,
        // a window centred at y 400 with height 200 on a 1000-pixel screen gives 0.5. The camera's
        // viewport top (y + height) must equal that to four decimals.
        Assert.Equal((window.position.y + window.sizeDelta.y / 2) / UnityEngine.Screen.height, rect.y + rect.height, 4);
    }

    [Fact]
    public void BuyingAShipTakesItsPriceAndIsKeptAfterARestart()
    {
        Start();
        StoreAtSecondShip(1000);

        Run("click BuyButton", "wait 0.5");

        // Going from 1000 to 800 credits means SecondShip costs 200.
        Assert.Equal(800, GameManager.TotalCredits);
        Assert.True(GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).isBought);
        Run("click BackButton");
        // The values are checked again after the restart, so the balance and the purchase must
        // have been saved.
        Restart();
        Assert.Equal(800, GameManager.TotalCredits);
        Assert.True(GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).isBought);
    }

    [Fact]
    public void AnUpgradeRaisesTheLevelAndTakesTheNextLevelsPrice()
    {
        Start();
        StoreAtSecondShip(1000);
        Run("click BuyButton", "wait 0.5");

        Run("click BuyUpgradeButton#2", "wait 0.5");

        Assert.Equal(2, GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).GetUpgradeInfo(UpgradeEnum.Multiplier).value);
        // The expected balance is 1000 minus the 200 ship price minus 80 for the Multiplier
        // level-2 upgrade.
        Assert.Equal(1000 - 200 - 80, GameManager.TotalCredits);
    }

    [Fact]
    public void ConfirmingMakesTheCentredBoughtShipActiveAndTheRaceUsesIt()
    {
        Start();
        StoreAtSecondShip(1000);
        Run("click BuyButton", "click BuyUpgradeButton#3", "wait 0.5");

        Run("click ConfirmButton", "wait 1");

        Assert.Equal(ShipEnum.SecondShip, GameManager.ShipsInfo.activeShip);
        Assert.True(IsUp("WorldMenu"));
        Run("click StartButton", "wait 3");
        // Unity names instantiated copies with a "(Clone)" suffix, so this finds the chosen ship
        // model under the player.
        Assert.NotNull(GameManager.Player.transform.Find("ShipModel_SecondShip(Clone)"));
        // The ship's Battery upgrade (level 2) is the race's.
        Assert.Equal(1.2f, PowerupManager.GetMultiplier(UpgradeEnum.Battery), 3);
    }

    [Fact]
    public void AWorldUnlocksByThePreviousRecordOrByCoins()
    {
        Start();
        // A record of 250 in world 1 must open world 2 as soon as the worlds menu shows, while
        // world 3 stays locked.
        GameManager.WorldsInfo.GetWorldItemInfo(1).record = 250;
        GameManager.TotalCredits = 1300;
        Run("click WorldsButton", "wait 1");
        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(2).isBought);
        Assert.False(GameManager.WorldsInfo.GetWorldItemInfo(3).isBought);

        Run("click World3", "wait 1", "click BuyCoinsButton", "wait 0.5");

        Assert.True(GameManager.WorldsInfo.GetWorldItemInfo(3).isBought);
        // Going from 1300 to 100 credits means the coin purchase of world 3 costs 1200. The bought
        // world also becomes the selected one.
        Assert.Equal(100, GameManager.TotalCredits);
        Assert.Equal(3, GameManager.SelectedWorldID);
        Run("click StartButton", "wait 3");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
    }

    [Fact]
    public void TiltSteeringMakesTheShipFollowTheDevice()
    {
        Start();
        // Tilt steering is switched on in the options before the race starts.
        Run("click OptionsButton", "click TiltSteering/Button", "click BackButton");
        Run("click PlayButton", "wait 3");
        float x = GameManager.Player.transform.position.x;

        Run("tilt -0.1", "wait 0.5");

        // Tilting to -0.1 for half a second must move the ship more than 3 units left of where it
        // started.
        Assert.True(GameManager.Player.transform.position.x < x - 3f);
        Run("hold right", "wait 0.2");
        // A short hold on the right control must not bring the ship back within those 3 units
        // while tilt steering is on.
        Assert.True(GameManager.Player.transform.position.x < x - 3f);
    }

    [Fact]
    public void TheSoundSliderAndMuteChangeTheSavedVolumes()
    {
        Start();
        Run("click OptionsButton");
        // The slider value is set directly instead of through a click, and the saved volume must
        // update at once.
        GameObject.Find("SoundSlider").GetComponent<Slider>().value = 0.5f;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));

        Run("click SoundButton");
        // Muting writes 0, and the second click must restore the earlier 0.5.
        Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume"));
        Run("click SoundButton");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
        Run("click MusicButton");
        Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
    }

    [Fact]
    public void WhatTheCreditsDoNotCoverIsRefusedAndTheBalanceStays()
    {
        Start();
        // A balance of 150 is below the 200 ship price, so the purchase must fail.
        StoreAtSecondShip(150);
        Run("click BuyButton", "wait 0.5");
        Assert.False(GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).isBought);
        Assert.Equal(150, GameManager.TotalCredits);
        // Short of credits, the player is offered the premium shop.
        Assert.True(IsUp("PremiumShop"));
        Run("click PremiumShop/BackButton", "wait 0.5");
        // Back in the store, the carousel is on the active ship again.
        Run("swipe left", "wait 1", "swipe left", "wait 1");
        Assert.Equal(ShipEnum.SecondShip, Centred());

        GameManager.TotalCredits = 250;
        // With 250 credits, the ship takes 200, leaving 50 after the upgrade click and Magnet at
        // level 1.
        Run("click BuyButton", "wait 0.5", "click BuyUpgradeButton#1", "wait 0.5");
        Assert.Equal(1, GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).GetUpgradeInfo(UpgradeEnum.Magnet).value);
        Assert.Equal(50, GameManager.TotalCredits);
    }

    [Fact]
    public void TheMaxLevelCannotBePassed()
    {
        Start();
        StoreAtSecondShip(100000);
        Run("click BuyButton", "wait 0.5");
        // Ten clicks exceed the cap. Magnet ends at 6, and TryBuyUpgrade is refused even though
        // plenty of credits remain, so the refusal comes from the cap and not the balance.
        for (int i = 0; i < 10; i++)
            Run("click BuyUpgradeButton#1");

        var store = Object.FindObjectOfType<ShipStoreManager>();
        Assert.Equal(6, GameManager.ShipsInfo.GetShipItemInfo(ShipEnum.SecondShip).GetUpgradeInfo(UpgradeEnum.Magnet).value);
        Assert.True(store.HasMaxLevel(ShipEnum.SecondShip, UpgradeEnum.Magnet));
        Assert.False(store.TryBuyUpgrade(ShipEnum.SecondShip, UpgradeEnum.Magnet));
    }

    [Fact]
    public void TheNewAffordableBadgeShowsOnlyForItemsNotYetSeen()
    {
        Start();
        Assert.False(GameObject.Find("StoreButton/NewBadge") != null);

        GameManager.TotalCredits = 150;
        // Going to Options and back redraws the main menu with the new balance, and the badge must
        // then appear.
        Run("click OptionsButton", "click BackButton");
        Assert.NotNull(GameObject.Find("StoreButton/NewBadge"));

        Run("click StoreButton", "wait 1", "click BackButton", "wait 0.5");
        // Opening the store marks its items as seen, so the badge must be gone afterwards.
        Assert.Null(GameObject.Find("StoreButton/NewBadge"));
    }
}
