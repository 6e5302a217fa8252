/*
 * Builds the ship store UI at Awake. It first writes each definition's price from a static table
 * keyed by the ship enum name. It then creates one ship item per definition under shipStoreHolder
 * and fills in its texts, icon and enum. Each ship gets one upgrade item per upgrade, plus
 * disabled placeholders up to three slots. Other code asks it for the ship count and for upgrade
 * definitions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipStoreBuildier : MonoBehaviour
{
    public RectTransform shipStoreHolder;
    public GameObject shipStoreItemPrefab;

    public GameObject upgradeStoreItemPrefab;
    public GameObject upgradeStoreItemDisabledPrefab;

    public List<ShipDefinition> shipDefinitionList;

    public UpgradeDefinitionContainer upgradeDefinitionContainer;

    /// <summary>
    /// Static, so every instance shares it. The constructor fills it only while it is empty,
    /// because adding an existing key to a Dictionary throws.
    /// </summary>
    private static Dictionary<string, int> pirceMap = new Dictionary<string, int>();

    public ShipStoreBuildier() {
        if (pirceMap.Count > 0) {
            return;
        }
        pirceMap.Add("Ship_08", 2400);
        pirceMap.Add("Ship_07", 1800);
        pirceMap.Add("Ship_06", 1200);
        pirceMap.Add("Ship_05", 800);
        pirceMap.Add("FourthShip", 600);
        pirceMap.Add("SecondShip", 200);
        pirceMap.Add("FirstShip", 100);
        pirceMap.Add("ThirdShip", 400);
    }

	private void Awake()
	{
        // Prices must be set before BuildStore, which copies Price into each item's price text.
        SetPriceFromGTM();
		BuildStore();
	}

    private void SetPriceFromGTM()
    {
        foreach (ShipDefinition def in shipDefinitionList)
        {
            // Looked up by enum name, and a name missing from the table gets price 0.
            if ( pirceMap.ContainsKey( def.ShipEnum.ToString() ) ) {
                def.Price = pirceMap[def.ShipEnum.ToString()];
            }
            else
            {
                def.Price = 0;
            }
        }
    }

	private void BuildStore()
	{
		for(int i = 0; i<shipDefinitionList.Count; i++)
		{
            ShipDefinition shipDefinition = shipDefinitionList[i];

			GameObject item = GameObject.Instantiate(shipStoreItemPrefab);
			// Passing true keeps the world transform, which alters localScale under a scaled
			// parent. The next line restores the prefab's scale.
			item.transform.SetParent(shipStoreHolder, true);

			//quick fix
			item.transform.localScale = shipStoreItemPrefab.GetComponent<RectTransform>().localScale;

            List<Upgrade> upgradeList = shipDefinitionList[i].UpgradeList;

            ShipStoreVisual visual = item.GetComponent<ShipStoreVisual>();
            ShipStoreInteraction interaction = item.GetComponent<ShipStoreInteraction>();

            visual.nameText.text = shipDefinition.ShipName;
            visual.iconIamge.sprite = shipDefinition.ShipIcon;
            visual.priceText.text = shipDefinition.Price.ToString();

            // RoundedScroll finds items by matching ShipStoreVisual.shipEnum, and
            // ShipStoreInteraction buys by its own copy of the enum.
            visual.shipEnum = shipDefinition.ShipEnum;
            interaction.shipEnum = shipDefinition.ShipEnum;

			for(int j = 0; j<upgradeList.Count; j++)
			{
				Upgrade upgrade = upgradeList[j];
				GameObject upgradeItem = GameObject.Instantiate(upgradeStoreItemPrefab);
				upgradeItem.transform.SetParent(visual.upgradeHolder, true);

				//quick fix
				upgradeItem.transform.localScale = upgradeStoreItemPrefab.GetComponent<RectTransform>().localScale;
	
				UpgradeStoreVisual storeVisual = upgradeItem.GetComponent<UpgradeStoreVisual>();
                UpgradeStoreInteraction storeInteraction = upgradeItem.GetComponent<UpgradeStoreInteraction>();

                UpgradeDefinition upgradeDef = GetUpgradeDefinition(upgrade.Type);

                storeInteraction.upgradeEnum = upgrade.Type;
                // Both components of the upgrade item point back to the ship visual that owns
                // them.
                storeInteraction.SetOwner(visual);

                storeVisual.upgradeEnum = upgrade.Type;
				storeVisual.SetProgressBar(upgrade.MinValue, upgrade.MaxValue);
                storeVisual.SetOwner(visual);

				storeVisual.iconImage.sprite = upgradeDef.Icon;
				storeVisual.nameText.text = upgradeDef.Name;

				visual.AddToUpgradeStoreVisualList(storeVisual);
			}

			// Starts at the real upgrade count, so a ship with one upgrade gets two disabled slots
			// and a ship with three or more gets none.
			for(int j = upgradeList.Count; j<3; j++)
			{
				GameObject upgradeItem = GameObject.Instantiate(upgradeStoreItemDisabledPrefab);
				upgradeItem.transform.SetParent(visual.upgradeHolder, true);
				
				//quick fix
				upgradeItem.transform.localScale = upgradeStoreItemDisabledPrefab.GetComponent<RectTransform>().localScale;
			}
		}
	}

	public int GetShipsAmount()
	{
		return shipDefinitionList.Count;
	}

	public UpgradeDefinition GetUpgradeDefinition(UpgradeEnum upgradeEnum)
	{
		return upgradeDefinitionContainer.GetUpgradeDefinition(upgradeEnum);
	}

}
