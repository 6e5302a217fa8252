/*
 * Drives the buy panel for the world item that sits closest to the shop scroll's snap point. Each
 * frame Update takes that item and rewrites the price, distance and previous-world texts only when
 * the world has changed. Refresh then shows the panel only for worlds that are neither bought nor
 * locked, fades it as the item moves off centre, and enables the coin button according to whether
 * the player can afford it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyButtonsVisual : MonoBehaviour {

	public Text coinPriceText;
	public Text dollarPriceText;
	public Text distanceText;
	public Text worldText;

	public Image buyCoinsImage;

	public Button buyCoinsButton;

	public Sprite normalBuyCoins;
	public Sprite disabledBuyCoins;

	public WorldItemInfo actualWorldItemInfo;

	ShopScroll shopScroll;
	List<GameObject> childList;

	public WorldSelectManager worldSelectManager;
	public WorldItemInteraction actualWorldItemInteraction;

	Image[] childImageList;
	Text[] childTextList;

	void Awake () {
		shopScroll = FindObjectOfType<ShopScroll>();
		childList = new List<GameObject>();


		worldSelectManager = FindObjectOfType<WorldSelectManager>();
		childImageList = GetComponentsInChildren<Image>();
		childTextList = GetComponentsInChildren<Text>();

		for (int i = 0; i < transform.childCount; i++) {
			childList.Add(transform.GetChild(i).gameObject);
		}
	}

	void Update () {
		
		WorldItemInteraction item = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>();

		// The texts are rebuilt on the first frame, while actualWorldItemInfo is still null, and
		// after that only when the closest world changes.
		if(actualWorldItemInfo == null || item.worldID != actualWorldItemInfo.worldID){
			actualWorldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(item.worldID);

			WorldItemInteraction worldInteraction = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID);

			coinPriceText.text = worldInteraction.priceCoins.ToString();
			distanceText.text = worldInteraction.distanceToWin.ToString() + " 米";
			// World 1 has no previous world, so worldText keeps its earlier value there.
			if(worldInteraction.worldID > 1){
				worldText.text = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID-1).name;
			}

		}

		Refresh();


	}

	void Refresh()
	{
		actualWorldItemInteraction = worldSelectManager.GetWorldItemInteraction(actualWorldItemInfo.worldID);

		SetActiveChildren(!actualWorldItemInfo.isBought && !actualWorldItemInteraction.locked);

		if(!actualWorldItemInfo.isBought && !actualWorldItemInteraction.locked ){

			// Example: a distance factor of 0.2 gives 0.8, and 0.8 × 1.5 = 1.2, which Lerp clamps
			// to full opacity. A factor of 0.6 gives 0.4 × 1.5 = 0.6 alpha.
			float alpha = 1 - shopScroll.GetDistanceFactorOfClosestItem();
			alpha = Mathf.Lerp(0,1, alpha * 1.5f);
			SetAlphaToChildren(alpha);

			// When no pads are counted, the coin button stays enabled with the normal sprite even
			// if credits are short.
			if(GameManager.PadC.PadCount() == 0){
				buyCoinsButton.enabled = true;
				buyCoinsImage.sprite = normalBuyCoins;
				return;
			}

			bool isAffordableCoins = actualWorldItemInteraction.priceCoins <= GameManager.TotalCredits;
			buyCoinsButton.enabled = isAffordableCoins;
			if(isAffordableCoins){
				buyCoinsImage.sprite = normalBuyCoins;
			}else{
				buyCoinsImage.sprite = disabledBuyCoins;
			}

		}

	}

	void SetActiveChildren(bool value)
	{

		for (int i = 0; i < childList.Count; i++) {
			childList[i].SetActive(value);
		}

	}
	void SetAlphaToChildren(float alpha)
	{
		for (int i = 0; i < childImageList.Length; i++) {
			Color color = childImageList[i].color;
			color.a = alpha;
			childImageList[i].color = color;
		}
		for (int i = 0; i < childTextList.Length; i++) {
			Color color = childTextList[i].color;
			color.a = alpha;
			childTextList[i].color = color;
		}



	}


}
