/*
 * Represents one world card in the selector. It sets the coin price from the world id, shows the
 * name and record, and toggles a lock image by purchase state. Clicked presses the world menu's
 * start button only when the world is unlocked and bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldItemInteraction : MonoBehaviour {

	public int worldID;
	public string name;
	public int distanceToWin;

	[HideInInspector] public int priceCoins = 999;
	[HideInInspector] public int priceDollars = 9;

	public bool locked;

	public Text worldNameText;
	public Text worldRecordText;
	public GameObject lockImageObject;

	WorldItemInfo worldItemInfo;
	WorldMenu worldMenu;


	void Awake () {

		// The price grows by 600 coins per world, so world 1 is free and world 3 costs 1200.
		priceCoins = (worldID - 1) * 600;

	}

	void Start () {

		worldNameText.text = "\t" + name;

		worldMenu = FindObjectOfType<WorldMenu>();
	
	}

	void OnEnable () {

		if(!locked){

			worldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(worldID);

			worldRecordText.text = worldItemInfo.record.ToString();

		}else{
			lockImageObject.SetActive(false);
		}


	}

	void Update () {

		if(!locked){
			lockImageObject.SetActive(!worldItemInfo.isBought);
			worldItemInfo = GameManager.WorldsInfo.GetWorldItemInfo(worldID);

			worldRecordText.text = worldItemInfo.record.ToString();
		}

	}

	public void Clicked()
	{
		if(!locked && worldItemInfo.isBought){
			worldMenu.startButton.onClick.Invoke();
		}
	}

}
