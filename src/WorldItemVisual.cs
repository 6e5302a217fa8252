/*
 * Shows or hides groups of child RectTransforms from three flags: bought, selected and affordable.
 * Every change first clears all four lists. For an unbought world it then enables the not-bought
 * list together with either the affordable or the not-affordable list, and for an unselected world
 * it enables the not-selected list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WorldItemVisual : MonoBehaviour 
{

	bool isBought = false;
	bool isSelected = false;
	bool isAffordable = false;

	public List<RectTransform> notSelectedList;
	public List<RectTransform> notBoughtList;
	public List<RectTransform> affordableList;
	public List<RectTransform> notAffordableList;


	bool initialized = false;

	void Start () 
	{

		SetLists();

		initialized = true;

	}

	void OnEnable () {

		// Before Start has run, OnEnable skips the rebuild and leaves it to Start.
		if(initialized){
			SetLists();
		}

	}

	public void SetIsSelected(bool value)
	{
		
		// Unchanged values return early, so repeated calls don't rebuild the lists.
		if(isSelected == value){
			return;
		}
		isSelected = value;
		SetLists();
	}

	public void SetIsBought(bool value)
	{
		
		if(isBought == value){
			return;
		}
		isBought = value;
		SetLists();
	}

	public void SetIsAffordable(bool value)
	{
		
		if(isAffordable == value){
			return;
		}
		isAffordable = value;
		SetLists();
	}

	void SetLists()
	{
		
		SetAllInactive();
		if(!isBought){
			SetActiveList(notBoughtList, true);
			if(isAffordable)
			{
				SetActiveList(affordableList,true);
			}else{
				SetActiveList(notAffordableList,true);
			}
		}

		if(!isSelected){
			SetActiveList(notSelectedList, true);
		}

	}

	void SetActiveList(List<RectTransform> list, bool value)
	{
		for (int i = 0; i < list.Count; i++) {
			if(list[i] != null){
				list[i].gameObject.SetActive(value);
			}
		}
	}

	void SetAllInactive()
	{
		SetActiveList(notSelectedList, false);
		SetActiveList(notBoughtList, false);
		SetActiveList(affordableList, false);
		SetActiveList(notAffordableList, false);
	}

	bool isWorldBought(){

		return isBought;

	}

}
