/*
 * Lays the children of a content object out on a curved path driven by one number, phaseOffset.
 * Each item's phase is 0.5 plus phaseOffset minus its index times phaseSpacing, and that phase
 * sets the item's screen position from x and y curves, its scale, its alpha and its upgrade
 * animation target. Input code calls MoveScroll, SetVelocity, SetSnapTarget, SetSnapEnabled and
 * GetShipToCenter. FixedUpdate turns those calls into motion by applying inertia, then snapping,
 * then clamping overshoot, and Update redraws the items from the resulting phases. Every tuning
 * value is blended between a 16:9 set and a 4:3 set by the factor read from RatioScaler.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoundedScroll : MonoBehaviour
{

    /// <summary>
    /// One tuning set. The inspector holds one per aspect ratio, and CalculateValues builds a
    /// blended copy at run time. That copy leaves its curves unset because the curves are blended
    /// when they are evaluated.
    /// </summary>
    [System.Serializable]
	public class RoundedScrollValues
	{
		public AnimationCurve xCurve;
		public AnimationCurve yCurve;

		/// <summary>
		/// Divided by 5000 in MoveScroll, so the default of 5 turns one pixel of drag into 0.001 of
		/// phase.
		/// </summary>
		public float sensitivity = 5;
		public float phaseSpacing = 0.15f;
		
		/// <summary>
		/// An item at phase 0.5 gets zoomScale, and the scale eases to normalScale as the item's
		/// phase moves maxZoomOffset away from 0.5.
		/// </summary>
		public float zoomScale = 0.75f;
		public float normalScale = 0.3f;
		public float maxZoomOffset = 0.15f;

		/// <summary>
		/// Items fade in across fadeMaxPhase from the points fadeEdgeSpacing inside each end of the
		/// 0..1 phase range.
		/// </summary>
		public float fadeMaxPhase = 0.2f;
		public float fadeEdgeSpacing = 0.125f;

		public float snapSpeed = 10;

		public float restrictOffset = 0.1f;

		public float velocityDrag = 1;
		/// <summary>
		/// Snap stays idle while the absolute inertia is above this value and no snap target is
		/// set.
		/// </summary>
		public float velocitySnapEnableEdge = 0.3f;

		/// <summary>
		/// An item whose phase is within this distance of 0.5 gets animation target 1.
		/// </summary>
		public float animationEdgeSpacing = 0.03f;
		public float phaseVelocityAnimationEdge = 0.003f;
	}

    public PadController pc;

	public bool DEBUGMODE;

	public RoundedScrollValues values16_9;
	public RoundedScrollValues values4_3;

	private RoundedScrollValues values;

	public GameObject content;
	private RatioScaler scrollScaler;
	

    /// <summary>
    /// Kept in PlayerPrefs so it survives sessions, and it reads 0 when it was never set.
    /// </summary>
    public int timesStoreVisited
    {
        get
        {
            return PlayerPrefs.GetInt("timesStoreVisited", 0);
        }
        set
        {
            PlayerPrefs.SetInt("timesStoreVisited", value);
        }
    }

	/// <summary>
	/// The phase that zoom, snap and the closest-centre search treat as the centre.
	/// </summary>
	private float startPhaseOffset = 0.5f;
	private float slowMoveTime = 0.5f;

	/// <summary>
	/// Filled in Start in child order. Zoom later changes the children's sibling order but not this
	/// list, so indices stay tied to the ship order.
	/// </summary>
	private List<RectTransform> itemList;
	/// <summary>
	/// Where SetItemPosition parks items whose phase lies outside 0..1.
	/// </summary>
	private Vector3 offScreenPosition;

	private float inertiaVelocity;
	private float slowMoveTimer;
	private RectTransform snapTarget;

	/// <summary>
	/// The only scroll state. Setting it to k times phaseSpacing puts item k at phase 0.5.
	/// </summary>
	private float phaseOffset;
	private float lastPhaseOffset;

	private float ratioFactor;

	private bool initialized;

	private bool snapEnabled = true;

	/// <summary>
	/// CalculateValues runs here so later steps read a filled values object. It needs a RatioScaler
	/// in the scene, because scrollScaler is used without a null check.
	/// </summary>
	void Awake()
	{
		scrollScaler = FindObjectOfType<RatioScaler>();

		CalculateValues();
	}

	void Start ()
	{
		offScreenPosition = new Vector3(-1000,-1000,-1000);
		
		itemList = new List<RectTransform>();
		// Start runs after the first OnEnable, which is why OnEnable waits for initialized.
		for(int i = 0; i<content.transform.childCount; i++)
		{
			Transform child = content.transform.GetChild(i);
			itemList.Add(child.GetComponent<RectTransform>());
		}

		initialized = true;
	}

	/// <summary>
	/// OnEnable increments the counter only after this call, so the first two openings (counts 0
	/// and 1) centre item 1. Later openings centre the item whose ShipStoreVisual matches the
	/// active ship.
	/// </summary>
	private void SetOffsetOnEntering()
	{
        if (timesStoreVisited < 2)
        {
            SetScrollOnItem(1);
        }
        else
        {
            int index = GetItemIndexFromShipEnum(GameManager.ShipsInfo.activeShip);
            SetScrollOnItem(index);
        }
        
	}

	void OnEnable()
	{

		//store will be disabled at first
		if(!initialized)
		{
			// Invoke calls this method again by name after 0.01 s and keeps retrying until Start
			// has filled itemList.
			Invoke("OnEnable", 0.01f);
			return;
		}

		SetOffsetOnEntering();
        

        timesStoreVisited++;

        // Sets the animation targets for the new scroll position, then has each visual take them
        // at once through StickToAnimationFactor.
        SetUpgradeVisualFactor();
		StickToAnimationFactor();
	}
	
	void Update ()
	{
		// Zoom also moves the centre item to the last sibling, and it runs before positions are
		// set each frame.
		Zoom();
		FadeOutAndIn();
		SetUpgradeVisualFactor();

		SetItemsPosition();
	}

	void FixedUpdate()
	{
		// In debug mode the blended values are rebuilt every step so inspector edits take effect
		// while playing.
		if(DEBUGMODE)
		{
			CalculateValues();
		}

		// Order matters: velocity moves the phase, Snap may cancel velocity and pull the phase,
		// and Restrict clamps last. Time.deltaTime here is the fixed step.
		ApplyVelocity();
		Snap();
		Restrict();

		lastPhaseOffset = phaseOffset;
	}


	private void CalculateValues()
	{
		// Weight for every blend, with 0 giving the 16:9 set. Mathf.Lerp clamps it to 0..1; for
		// example, 0.5 with zoomScale 0.75 and 0.65 gives 0.7.
		ratioFactor = scrollScaler.GetScaleFactor();

		values = new RoundedScrollValues();

		values.animationEdgeSpacing = Mathf.Lerp(values16_9.animationEdgeSpacing, values4_3.animationEdgeSpacing, ratioFactor);
		values.fadeEdgeSpacing = Mathf.Lerp(values16_9.fadeEdgeSpacing, values4_3.fadeEdgeSpacing, ratioFactor);
		values.fadeMaxPhase = Mathf.Lerp(values16_9.fadeMaxPhase, values4_3.fadeMaxPhase, ratioFactor);
		values.maxZoomOffset = Mathf.Lerp(values16_9.maxZoomOffset, values4_3.maxZoomOffset, ratioFactor);
		values.normalScale = Mathf.Lerp(values16_9.normalScale, values4_3.normalScale, ratioFactor);
		values.phaseSpacing = Mathf.Lerp(values16_9.phaseSpacing, values4_3.phaseSpacing, ratioFactor);
		values.phaseVelocityAnimationEdge = Mathf.Lerp(values16_9.phaseVelocityAnimationEdge, values4_3.phaseVelocityAnimationEdge, ratioFactor);
		values.restrictOffset = Mathf.Lerp(values16_9.restrictOffset, values4_3.restrictOffset, ratioFactor);
		values.sensitivity = Mathf.Lerp(values16_9.sensitivity, values4_3.sensitivity, ratioFactor);
		values.snapSpeed = Mathf.Lerp(values16_9.snapSpeed, values4_3.snapSpeed, ratioFactor);
		values.velocityDrag = Mathf.Lerp(values16_9.velocityDrag, values4_3.velocityDrag, ratioFactor);
		values.velocitySnapEnableEdge = Mathf.Lerp(values16_9.velocitySnapEnableEdge, values4_3.velocitySnapEnableEdge, ratioFactor);
		values.zoomScale = Mathf.Lerp(values16_9.zoomScale, values4_3.zoomScale, ratioFactor);
	}


	private float EvaluateXCurve(float value)
	{
		return EvaluateAvgCurve(values16_9.xCurve, values4_3.xCurve, value);
	}

	private float EvaluateYCurve(float value)
	{
		return EvaluateAvgCurve(values16_9.yCurve, values4_3.yCurve, value);
	}

	/// <summary>
	/// Weighted sum of the two curves without clamping the weight. With ratioFactor 0.25 and curve
	/// values 0.4 and 0.8, the result is 0.3 + 0.2 = 0.5.
	/// </summary>
	private float EvaluateAvgCurve(AnimationCurve firstCurve, AnimationCurve secondCurve, float value)
	{
		float firstCurveValue = firstCurve.Evaluate(value) * (1f - ratioFactor);
		float secondCurveValue = secondCurve.Evaluate(value) * ratioFactor;
		return firstCurveValue + secondCurveValue;
	}

	private void SetUpgradeVisualFactor()
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			// With the default spacings of 0.03 and 0.15, at most one item is in range at a time.
			float upgradeTarget = Mathf.Abs( GetPhaseOffsetFromCenter(i) ) < values.animationEdgeSpacing ? 1 : 0;
			itemList[i].GetComponent<ShipStoreVisual>().SetAnimationFactor( upgradeTarget );
		}
	}

	private void StickToAnimationFactor()
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			itemList[i].GetComponent<ShipStoreVisual>().StickToAnimationFactor();
		}
	}

	private float GetPhaseOffsetFromCenter(int index)
	{
		// Equals GetItemPhase(index) minus startPhaseOffset, which is the item's signed distance
		// from 0.5.
		return phaseOffset - index * values.phaseSpacing;
	}

	private void ApplyVelocity()
	{
		phaseOffset += inertiaVelocity * Time.deltaTime;
		// Lerping toward 0 by drag times the step removes a fixed share each step (drag 1 at 0.02
		// s removes 2%). Velocity never reaches exactly 0 on its own; Snap or Restrict sets it to
		// 0.
		inertiaVelocity = Mathf.Lerp(inertiaVelocity, 0, values.velocityDrag * Time.deltaTime);
	}

	/// <summary>
	/// The allowed range is 0 to (count − 1) × phaseSpacing. The phase may overshoot by up to
	/// restrictOffset and is clamped beyond that, with inertia dropped. With 8 items, 0.15 and 0.1,
	/// the phase stops at 1.15.
	/// </summary>
	private void Restrict()
	{
		float firstRestrictValue = 0;
		float secondRestrictValue = (itemList.Count -1) * values.phaseSpacing;
		float restrictDistance;

		if(phaseOffset < firstRestrictValue)
		{
			restrictDistance = Mathf.Abs(phaseOffset - firstRestrictValue);

			if(phaseOffset < firstRestrictValue - values.restrictOffset )
			{
				phaseOffset = firstRestrictValue - values.restrictOffset;
				inertiaVelocity = 0;
			}
		}
		else if(phaseOffset > secondRestrictValue)
		{
			restrictDistance = Mathf.Abs(phaseOffset - secondRestrictValue);

			if(phaseOffset > secondRestrictValue + values.restrictOffset)
			{
				phaseOffset = secondRestrictValue + values.restrictOffset;
				inertiaVelocity = 0;
			}
		}
		else
		{
			restrictDistance = 0;
		}
	}

	/// <summary>
	/// Damps drags that push further past an end. For example, 0.05 past the end with
	/// restrictOffset 0.1 gives 0.5, and Lerp's clamp gives 0 at or beyond the full offset. Drags
	/// back toward the range always get 1.
	/// </summary>
	private float GetRestrictFactor(float move)
	{
		float firstRestrictValue = 0;
		float secondRestrictValue = (itemList.Count -1) * values.phaseSpacing;
		float restrictDistance;
		bool avaiableForRestrict = false;

		if(phaseOffset < firstRestrictValue)
		{
			restrictDistance = Mathf.Abs(phaseOffset - firstRestrictValue);

			if(move < 0)
			{
				avaiableForRestrict = true;
			}
		}
		else if(phaseOffset > secondRestrictValue)
		{
			restrictDistance = Mathf.Abs(phaseOffset - secondRestrictValue);
			if(move > 0)
			{
				avaiableForRestrict = true;
			}
		}
		else
		{
			restrictDistance = 0;
		}

		return !avaiableForRestrict ? 1 : Mathf.Lerp(1,0, restrictDistance / values.restrictOffset);
	}

	private void Snap()
	{
		if(!snapEnabled)
		{
			return;
		}

		// A fast free fling coasts until drag brings it under the edge. A set target snaps at once
		// whatever the speed.
		if(Mathf.Abs(inertiaVelocity) > values.velocitySnapEnableEdge && snapTarget == null)
		{
			return;
		}

		inertiaVelocity = 0;
		
		//snap target not set -> get center most item
		float snapPhase = startPhaseOffset;
		// Finds the item nearest phase 0.5; a strict < means ties keep the lower index. With
		// phaseOffset 0.2 and spacing 0.15, item phases are 0.7, 0.55 and 0.4, so item 1 wins and
		// snapPhase is 0.15.
		if(snapTarget == null)
		{
			float minDist = float.PositiveInfinity;
			for(int i = 0; i<itemList.Count; i++)
			{
				float dist = Mathf.Abs( GetItemPhase( i ) - startPhaseOffset );
				if(dist < minDist)
				{
					snapPhase = i * values.phaseSpacing;
					minDist = dist;
				}
			}
		}
		else
		{
			snapPhase = GetItemIndex(snapTarget) * values.phaseSpacing;
			// Clearing the target once it is the centre item hands the rest of the approach to the
			// nearest-item branch and lets the inertia check apply again.
			if(snapTarget == GetClosestCenterItem())
			{
				//fix from "freeze" (snap target == center item but center is not in right position) after drag ends
				snapTarget = null;
			}
		}		

		// Closes a share of the gap each step. A snapSpeed of 10 at 0.02 s moves 20% of the
		// remaining distance.
		phaseOffset = Mathf.Lerp(phaseOffset, snapPhase, values.snapSpeed * Time.deltaTime);
	}

	public void SetSnapTarget(Vector2 inputPosition)
	{
		// The nearest item is measured from Input.mousePosition, but it is kept only if
		// inputPosition lies inside its button; otherwise Snap falls back to the nearest centre
		// item.
		snapTarget = GetClosestMouseItem();
		if(!snapTarget.GetComponent<ShipStoreInteraction>().IsIntersecting(inputPosition))
		{
			snapTarget = null;
		}
	}

	private void Zoom()
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			float phaseDifference = Mathf.Abs( GetItemPhase( i ) - startPhaseOffset );
			// Lerp clamps the weight. At the defaults, a phase distance of 0 gives 0.75, 0.075
			// gives 0.525, and 0.15 or more gives 0.3.
			float zoomOffset = Mathf.Lerp(values.zoomScale, values.normalScale, phaseDifference / values.maxZoomOffset);

			itemList[i].localScale = new Vector3(zoomOffset, zoomOffset, zoomOffset);
		}
		
		RectTransform centerItem = GetClosestCenterItem();
		// Making the centre item the last sibling draws it above the others in the UI.
		centerItem.SetSiblingIndex( centerItem.transform.parent.childCount -1);
	}

	private void FadeOutAndIn()
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			float phase = GetItemPhase(i);
			float offset;
			// Inside the band, alpha grows with the distance to the nearer band edge. With edge
			// spacing 0.125 and fadeMaxPhase 0.2, phase 0.2 gives 0.075 / 0.2 = 0.375, and phase
			// 0.5 gives 1.
			if(phase > values.fadeEdgeSpacing && phase < 1 -values.fadeEdgeSpacing)
			{
				offset = Mathf.Min( Mathf.Abs(phase- values.fadeEdgeSpacing),  Mathf.Abs(phase-(1 - values.fadeEdgeSpacing)) );
			}
			else
			{
				offset = 0;
			}

			float alpha = Mathf.Lerp(0,1, offset / values.fadeMaxPhase);
			SetAlphaToChildren(itemList[i], alpha);
		}
	}

	private void SetItemsPosition()
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			SetItemPosition(itemList[i], i);
		}
	}

	public void SetSnapEnabled(bool value)
	{
		snapEnabled = value;
	}

	private void SetItemPosition(RectTransform item, int index)
	{
		float phase = GetItemPhase(index);
		Vector3 pos;
		// The curves return screen fractions, which are scaled by the screen size in pixels.
		// Phases 0 and 1 are still drawn.
		if(phase >= 0 && phase <= 1)
		{
			pos = new Vector3( EvaluateXCurve(phase),  EvaluateYCurve(phase), 0 );
			pos.x *= Screen.width;
			pos.y *= Screen.height;
		}
		else
		{
			pos = offScreenPosition;
		}

		item.position = pos;
	}

	/// <summary>
	/// Uses the same nearest-to-0.5 search as Snap, so both agree on which item is the centre.
	/// </summary>
	public RectTransform GetClosestCenterItem()
	{
		int closestItem = 0;
		float minPhase = float.PositiveInfinity;
		for(int i = 0; i<itemList.Count; i++)
		{
			float phase = Mathf.Abs( GetItemPhase(i) - startPhaseOffset );
			if(phase <  minPhase)
			{
				minPhase = phase;
				closestItem = i;
			}
		}

		return itemList[closestItem];
	}

	private void SetScrollOnItem(int index)
	{
		phaseOffset = index * values.phaseSpacing;
	}

	private RectTransform GetClosestMouseItem()
	{
		int closestItem = 0;
		float minPosition = float.PositiveInfinity;
		for(int i = 0; i<itemList.Count; i++)
		{
			// Compares world positions with mouse pixels, which treats the item positions as
			// screen coordinates. Parked items at −1000 rarely win.
			float distanceFromMouse = Vector2.Distance( (Vector2)itemList[i].transform.position, Input.mousePosition );
			if(distanceFromMouse < minPosition)
			{
				minPosition = distanceFromMouse;
				closestItem = i;
			}
		}

		return itemList[closestItem];
	}

	private int GetItemIndex(RectTransform rectTransform)
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			if(itemList[i] == rectTransform)
			{
				return i;
			}
		}
		// Returned when the transform is not in itemList.
		return -1;
	}

	public void GetShipToCenter(ShipEnum value)
	{
		// Snap then moves to this item over the following steps whatever the inertia.
		snapTarget = itemList[GetItemIndexFromShipEnum(value)];
	}

	private int GetItemIndexFromShipEnum(ShipEnum shipEnum)
	{
		for(int i = 0; i<itemList.Count; i++)
		{
			if( itemList[i].GetComponent<ShipStoreVisual>().shipEnum == shipEnum)
			{
				return i;
			}
		}
		
		return -1;
	}

	private float GetItemPhase(int index)
	{
		// For example, phaseOffset 0.15 and spacing 0.15 put item 1 at 0.5 and item 0 at 0.65.
		return startPhaseOffset + phaseOffset - index * values.phaseSpacing;	
	}

	public void MoveScroll(float xMove, float yMove)
	{
		// Both axes are summed, so diagonal drags add up. A 100-pixel drag at sensitivity 5 moves
		// the phase by 0.1 before the restrict factor is applied.
		phaseOffset += (xMove + yMove) * values.sensitivity / 5000f * GetRestrictFactor(xMove + yMove);
	}

	public void SetVelocity(float value)
	{
		inertiaVelocity = value;
	}

	private void SetAlphaToChildren(RectTransform parent, float alpha)
	{
		Image[] images = parent.GetComponentsInChildren<Image>();
		foreach(Image im in images)
		{
			// An IgnoreFade image keeps its alpha; the others still fade.
			if(im.tag == "IgnoreFade")
			{
				continue;
			}
			
			Color color = im.color;
			color.a = alpha;
			im.color = color;
		}
		
		// Texts follow the same IgnoreFade rule as images.
		Text[] texts = parent.GetComponentsInChildren<Text>();
		foreach(Text im in texts)
		{
			if(im.tag == "IgnoreFade")
			{
				continue;
			}
			
			Color color = im.color;
			color.a = alpha;
			im.color = color;
		}
	}
	
}
