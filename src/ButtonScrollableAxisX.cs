/*
 * Tells a tap from a horizontal drag on the shop scroll. StartDrag stores the pointer position,
 * and EndDrag compares the x travel with tolerateDistance. On a tap it clicks the centred item if
 * the pointer is over it, and otherwise snaps the scroll to the item under the pointer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonScrollableAxisX : MonoBehaviour {
	
	public float tolerateDistance;

	Vector2 startPos;
	Vector2 endPos;

	ShopScroll shopScroll;

	// Use this for initialization
	void Start () {
		shopScroll = GetComponent<ShopScroll>();
		// Scales the threshold by screen width over the reference width, so it stays the same
		// share of the screen at any resolution.
		tolerateDistance *= Screen.width / GameManager.ReferenceResoultion.x;
	}

	public void StartDrag()
	{
		startPos = Input.mousePosition;
	}
	public void EndDrag()
	{

		endPos = Input.mousePosition;

		float distance = Mathf.Abs(startPos.x - endPos.x);
		if(distance < tolerateDistance){
			WorldItemInteraction item = shopScroll.GetClosestItem().GetComponent<WorldItemInteraction>();
			Bounds rectBoundsScaled = GetRectBounds(item.GetComponent<RectTransform>());
			if(rectBoundsScaled.Contains(endPos)){
				item.Clicked();
			}else{
				List<RectTransform> rectList = shopScroll.GetItemList();
				foreach (RectTransform rect in rectList) {
					if(GetRectBounds(rect).Contains(endPos)){
						shopScroll.SetSnapTarget(rect);
						return;
					}
				}
			}
		}

	}

	Bounds GetRectBounds(RectTransform rectTransform)
	{
		return new Bounds(rectTransform.position,Vector3.Scale(rectTransform.sizeDelta, rectTransform.lossyScale));
	}


}
