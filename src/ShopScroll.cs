/*
 * Runs a horizontal snapping carousel over the ScrollRect content children tagged ScrollItem. Each
 * frame it finds the item nearest the snap point on x and pulls the content towards it once
 * scrolling slows below enableSnapVelocity, or towards a target set with SetSnapTarget. It then
 * scales items up near the centre, records a bought centred world as selected, and fades items by
 * their vertical distance. FindClosestItem runs first each frame because the later steps and
 * outside callers read closestItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopScroll : MonoBehaviour {

	public int debugInt;

	public RectTransform snapPoint;

	public Sprite normalSprite;
	public Sprite selectedSprite;

	public float snapSpeed = 7.5f;

	ScrollRect scrollRect;
	List<RectTransform> itemList;
	RectTransform holder;
	RectTransform closestItem;

	public bool snap = true;

	public bool zoom = true;
	public bool changeSelected = true;
	public bool showSelectedStuff = true;
	public float zoomScale = 1.5f;
	public float zoomDistance = 50f;

	float closestItemDistance;

	public float enableSnapVelocity = 200;

	bool snapOverride;
	RectTransform snapOverrideTarget;

	// Use this for initialization
	void Start () {

		scrollRect = GetComponent<ScrollRect>();


		itemList = new List<RectTransform>();
		holder = scrollRect.content;

		foreach (RectTransform rt in holder.GetComponentsInChildren<RectTransform>()) {
			if(rt.tag == "ScrollItem"){
				itemList.Add(rt);
			}
		}

		// SelectedWorldID counts from 1 while itemList counts from 0, so world 1 centres item 0.
		// Center ignores indices out of range.
		Center(GameManager.SelectedWorldID - 1);

	}

	void Update () {

		FindClosestItem();
		Snap();
		Zoom();
		ChangeSelected();
		ShowSelectedStuff();

	}

	void ShowSelectedStuff()
	{
		if(!showSelectedStuff){
			return;
		}


		foreach(RectTransform item in itemList){

			RectTransform itemInfo = GetSelectedStuff(item);

			float distance = Mathf.Abs(itemInfo.position.y-snapPoint.position.y);
			// Example with zoomDistance 50: an item 25 units off vertically gets scale Lerp(0.5,
			// 1, 0.5) = 0.75 and alpha 0.5. At 50 units or more both clamp, to scale 0.5 and alpha
			// 0.
			float newScale = Mathf.Lerp(0.5f, 1f, 1 - (distance/zoomDistance) );
			itemInfo.localScale = new Vector3(newScale,newScale,newScale);
			float newAlpha = Mathf.Lerp(0f, 1f, 1 - (distance/zoomDistance) *1f );
			SetAllImagesAlpha(itemInfo,newAlpha);
			

		}

	}

	void ChangeSelected()
	{
		if(!changeSelected){
			return;
		}
			
		if(GameManager.WorldsInfo.GetWorldItemInfo(closestItem.GetComponent<WorldItemInteraction>().worldID).isBought){
			GameManager.SelectedWorldID = closestItem.GetComponent<WorldItemInteraction>().worldID;
		}


	}

	void Snap()
	{
		if(!snap){
			return;
		}

		Vector2 velocity = scrollRect.velocity;
		// A fast fling is left alone until it slows, but an override target snaps at any speed.
		if(Mathf.Abs(velocity.x) > enableSnapVelocity && !snapOverride){
			return;
		}	

		scrollRect.velocity = Vector2.zero;

		RectTransform item = closestItem;

		if(snapOverride){
			item = snapOverrideTarget;
			// The override ends once its target has become the closest item.
			if(item == closestItem){
				snapOverride = false;
			}
		}


			Vector3 from = item.position;
			Vector3 to = snapPoint.position;
			// The Lerp factor scales with screen width over the reference width, so each frame
			// closes a share of the remaining gap rather than a fixed distance.
			Vector3 toPos = Vector3.Lerp(from, to, Screen.currentResolution.width / GameManager.ReferenceResoultion.x * snapSpeed* Time.deltaTime);

			Vector3 diff = toPos - item.position;
			// Only horizontal movement is applied to the content.
			diff.y = 0;

			holder.position += diff;

	}

	void Zoom()
	{
		if(!zoom){
			return;
		}

		for (int i = 0; i < itemList.Count; i++) {

			float distance = Mathf.Abs(itemList[i].position.x - snapPoint.position.x);
			float newScale = Mathf.Lerp(1f, zoomScale, 1 - (distance/zoomDistance) );
			itemList[i].localScale = new Vector3(newScale,newScale,newScale);

			// Lifts the item by half of its added height; height 100 at scale 1.5 gives 25.
			float offsetY = (itemList[i].sizeDelta.y * (newScale - 1)/2);

			itemList[i].localPosition = new Vector3(itemList[i].localPosition.x, offsetY, itemList[i].localPosition.z);


		}

		// Making the closest item the last sibling draws it over its neighbours.
		closestItem.transform.SetSiblingIndex (holder.childCount - 1);

	}

	public void SetSnap(bool value)
	{
		snap = value;
	}

	public void FindClosestItem()
	{

		float closestItemDist = Mathf.Infinity;
		// Ties keep the earlier item, since only a strictly smaller distance replaces it.
		int closestItemIndex = 0;

		for (int i = 0; i < itemList.Count; i++) {
			float distance = Mathf.Abs(itemList[i].position.x - snapPoint.position.x);
			if(distance < closestItemDist){
				closestItemDist = distance;
				closestItemIndex = i;
			}
		}

		closestItem = itemList[closestItemIndex];
		closestItemDistance = closestItemDist;

	}

	public void SetSnapTarget(RectTransform item)
	{
		snapOverride = true;
		snapOverrideTarget = item;
	}
	public void Center(int index)
	{
		if(index < 0 || index > itemList.Count - 1){
			return;
		}

		RectTransform itemToCenter = itemList[index];

		Vector3 diff = snapPoint.position - itemToCenter.position;
		diff.y = 0;

		holder.position += diff;

	}

	public RectTransform GetClosestItem(){
		return closestItem;
	}
	public float GetDistanceFactorOfClosestItem(){
		return closestItemDistance / zoomDistance;
	}

	public List<RectTransform> GetItemList(){
		return itemList;
	}

	RectTransform GetIdleStuff(RectTransform parent)
	{
		foreach (RectTransform item in parent.GetComponentsInChildren<RectTransform>()) {
			if(item.tag == "ScrollIdleStuff"){
				return item;
			}
		}
		return null;
	}

	RectTransform GetSelectedStuff(RectTransform item)
	{

	
		return item;
	}

	void SetAllImagesAlpha(Transform parent, float newAlpha)
	{
		foreach (Image image in parent.GetComponentsInChildren<Image>()) {
			Color color = image.color;
			color.a = newAlpha;
			image.color = color;
		}
	}


}
