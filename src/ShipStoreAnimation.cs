/*
 * Eases actualAnimationFactor toward animationFactor each frame and drives animateStuff from it.
 * The x position comes from xMoveCurve times xMaxValue, and the scale comes from scaleCurve mapped
 * between startScale and endScale. StickToAnimationFactor skips the easing.
 */
using UnityEngine;

public class ShipStoreAnimation : MonoBehaviour
{
	[Range(0,1)]
	public float animationFactor;
	public float animationSpeed;

	public AnimationCurve xMoveCurve;
	public float xMaxValue;
	public AnimationCurve scaleCurve;
	public float startScale;
	public float endScale;

	[Header("References")]
	public RectTransform animateStuff;


	private float actualAnimationFactor;


	public void StickToAnimationFactor()
	{
		actualAnimationFactor = animationFactor;
	}

	private void Update()
	{
		actualAnimationFactor = Mathf.Lerp( actualAnimationFactor, animationFactor, animationSpeed * Time.deltaTime );
		// Below 0.001 the object is deactivated instead of drawn. A speed of 5 at 60 fps closes
		// about 8% of the gap per frame.
		if(actualAnimationFactor < 0.001f)
		{
			animateStuff.gameObject.SetActive(false);
			return;
		}
		animateStuff.gameObject.SetActive(true);

		Vector3 pos = animateStuff.localPosition;
		pos.x = xMoveCurve.Evaluate(actualAnimationFactor) * xMaxValue;
		animateStuff.localPosition = pos;

		float scale = scaleCurve.Evaluate(actualAnimationFactor);
		scale = Mathf.Lerp(startScale, endScale, scale);
		animateStuff.localScale = new Vector3(scale,scale,scale);
	}
}
