/*
 * Shows at most one of three special buttons each time the object is re-enabled. The priority is
 * the Facebook button when it is ready and no pads exist, then the free gift, then the gift for
 * watching an ad, then the free gift if it could be shown. Disabling hides all three.
 */
using UnityEngine;

public class SpecialButtonActivator : MonoBehaviour
{
	private bool isInitialized;

	[SerializeField]
	private IsReadyAble facebookButton;

	[SerializeField]
	private IsReadyAble freeGiftButton;

	[SerializeField]
	private IsReadyAble giftForWachingAdButton;

	private PadController padController;

	private void Awake()
	{
		padController = UnityEngine.Object.FindObjectOfType<PadController>();
	}

	private void OnEnable()
	{
		// The first enable only marks the component as initialized, so a button is chosen only
		// from the second enable on.
		if (isInitialized)
		{
			setButtonsState(false);
			chooseButton();
		}
		isInitialized = true;
	}

	private void OnDisable()
	{
		setButtonsState(false);
	}

	private void setButtonsState(bool state)
	{
		facebookButton.gameObject.SetActive(state);
		freeGiftButton.gameObject.SetActive(state);
		giftForWachingAdButton.gameObject.SetActive(state);
	}

	private void chooseButton()
	{
		if (facebookButton.IsReady() && padController.PadCount() < 1)
		{
			facebookButton.gameObject.SetActive(true);
			return;
		}
		if (freeGiftButton.IsReady())
		{
			freeGiftButton.gameObject.SetActive(true);
			return;
		}
		if (giftForWachingAdButton.IsReady())
		{
			giftForWachingAdButton.gameObject.SetActive(true);
			return;
		}
		if (freeGiftButton.CouldBeShow())
		{
			freeGiftButton.gameObject.SetActive(true);
		}
	}
}
