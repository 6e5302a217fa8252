/*
 * Owns the list of world cards under worldHolder and handles buying them. Refresh runs on enable
 * and after each purchase: it marks a world bought when it is free or when the previous world's
 * record beats its distanceToWin, then asks the world menu to refresh. Each frame the play button
 * is enabled only for a bought world at the scroll centre, and both buy methods act on that same
 * centred world.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WorldSelectManager : MonoBehaviour {

	public GameObject worldHolder;

	public Image playButtonImage;
	public ButtonOnceClicked playButtonScript;

	public Sprite playButtonNormalSprite;
	public Sprite playButtonDisabledSprite;

	List<WorldItemInteraction> worldItemInteractionList;

	LevelChanger levelChanger;
	ShopScroll shopScroll;
	WorldMenu worldMenu;

	void Awake () {

		worldMenu = FindObjectOfType<WorldMenu>();
		shopScroll = FindObjectOfType<ShopScroll>();
		levelChanger = FindObjectOfType<LevelChanger>();

		worldItemInteractionList = new List<WorldItemInteraction>();

		for (int i = 0; i < worldHolder.transform.childCount; i++) {

			WorldItemInteraction worldItemInteraction = worldHolder.transform.GetChild(i).GetComponent<WorldItemInteraction>();
			// Only children that carry WorldItemInteraction are kept, so other objects under
			// worldHolder are ignored.
			if(worldItemInteraction != null){
				worldItemInteractionList.Add(worldItemInteraction);
			}

		}

	}

	void OnEnable () {
		
		Refresh();

	}
	
	// Update is called once per frame
	void Update () {

		RefreshPlayButton();

	}

	public void SelectNewWorld()
	{
		levelChanger.SelectWorld(GameManager.SelectedWorldID);
	}

	public void Refresh()
	{
		foreach (WorldItemInteraction item in worldItemInteractionList) {

			WorldItemInfo itemInfo = GameManager.WorldsInfo.GetWorldItemInfo(item.worldID);

			if(!itemInfo.isBought && !item.locked){
				
				if(item.priceCoins == 0){
					itemInfo.isBought = true;
				}else{
					// Example: world 3 with distanceToWin 500 unlocks once world 2's record
					// reaches 501 or more; a record equal to 500 does not count.
					if( GameManager.WorldsInfo.GetWorldItemInfo(item.worldID-1).record > item.distanceToWin){
						itemInfo.isBought = true;
					}
				}

			}
		}

		worldMenu.RefreshItemStatus();

	}

	void RefreshPlayButton()
	{

		int selectedWorldID = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>().worldID;
		bool available = GameManager.WorldsInfo.GetWorldItemInfo(selectedWorldID).isBought;

		if(available){
			playButtonImage.sprite = playButtonNormalSprite;
			playButtonScript.enabled = true;
		}else{
			playButtonImage.sprite = playButtonDisabledSprite;
			playButtonScript.enabled = false;
		}




	}

	public void WinByDistancePopUp()
	{
		
	}

	public void BuyWithCoins()
	{
		int worldID = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>().worldID;

		int price = worldItemInteractionList.Find(x => x.worldID == worldID).priceCoins;

		// A purchase needs enough credits and an unlocked card. It marks the world bought, deducts
		// the price, re-runs Refresh and saves.
		if(GameManager.TotalCredits >= price && !this.GetWorldItemInteraction(worldID).locked){
			GameManager.WorldsInfo.GetWorldItemInfo(worldID).isBought = true;
			GameManager.TotalCredits -= price;
			Refresh();
			GameManager.SaveWorldsInfo();
		}
		else{
			// Without enough credits, the premium shop opens only when no pads are counted.
			if(GameManager.PadC.PadCount() == 0)
				GameManager.OnShowPremiumShopStatic(); //open shop because not enough money
		}

	}

	public void BuyWithRealCash()
	{
		int worldID = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>().worldID;

		int price = worldItemInteractionList.Find(x => x.worldID == worldID).priceDollars;

		Debug.Log("Buy world for " + price + " dollars");

		bool success = true;

		if(success){
			WorldItemInfo itemInfo = GameManager.WorldsInfo.GetWorldItemInfo(worldID);
			itemInfo.isBought = true;
			Refresh();
			GameManager.SaveWorldsInfo();
		}

	}

	public WorldItemInteraction GetWorldItemInteraction(int id)
	{
		return worldItemInteractionList.Find(x => x.worldID == id);
	}

	public int GetWorldQuantity()
	{
		// Counts active WorldItemInteraction components at any depth under worldHolder, unlike the
		// list that Awake builds from direct children.
		return worldHolder.transform.GetComponentsInChildren<WorldItemInteraction>().Length;
	}

}
