/*
 * Plays a three-step countdown before play resumes from pause. Unpause starts it, and each frame
 * hides objectsToDesactivate while the current number shrinks from its default scale to zero.
 * After the third number, Reset is scheduled, which restores the HUD, the pause button and the
 * background dimming. Pause disables the pad menu and the pause button beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnpauseCounting : MonoBehaviour
{
	public GameObject[] numbers;

	public GameObject[] objectsToDesactivate;

	public PadMenu hudPadMenu;

	public GameObject pauseButton;

	public GameObject background;

	private float scaleCounter;

	private float defaultScaleX;

	private float defaultScaleY;

	private int digitIndex;

	private bool counterStarted;

	public bool unpause = true;

	private void Start()
	{
		foreach (GameObject gameObject in numbers)
		{
			gameObject.SetActive(false);
			// The loop keeps the scale of the last element, and that scale is used for every
			// number.
			defaultScaleX = gameObject.transform.localScale.x;
			defaultScaleY = gameObject.transform.localScale.y;
		}
	}

	private void Update()
	{
		if (!counterStarted)
		{
			return;
		}
		foreach (GameObject gameObject in objectsToDesactivate)
		{
			gameObject.SetActive(false);
		}
		// A ping plays at the start of each step. The sound chosen depends on Time.timeScale,
		// which is set elsewhere.
		if (scaleCounter == 0f && Time.timeScale <= 0f)
		{
			SoundManager.ResetPickupAudioPitch();
			SoundManager.PlaySfx(SoundManager.SoundEffects.COUNT_PING);
		}
		if (scaleCounter == 0f && Time.timeScale == 1f)
		{
			SoundManager.ResetPickupAudioPitch();
			SoundManager.PlaySfx(SoundManager.SoundEffects.COUNT_PING_LAST);
		}
		// Unscaled time keeps counting while the game is paused; at 1.8 per second, each number
		// lasts about 0.99 / 1.8 ≈ 0.55 s.
		scaleCounter += Time.unscaledDeltaTime * 1.8f;
		if (unpause)
		{
			background.GetComponent<Image>().color = new Color(background.GetComponent<Image>().color.r, background.GetComponent<Image>().color.g, background.GetComponent<Image>().color.b, 0f);
			// Indexes 0 to 2 are used, so numbers needs at least three entries.
			numbers[digitIndex].SetActive(true);
			numbers[digitIndex].transform.localScale = new Vector2(Mathf.Lerp(defaultScaleX, 0f, scaleCounter), Mathf.Lerp(defaultScaleY, 0f, scaleCounter));
			if (scaleCounter >= 0.99f)
			{
				scaleCounter = 0f;
				if (digitIndex == 2)
				{
					// Clearing unpause stops further steps until Reset runs 0.2 s later and sets
					// it back to true.
					unpause = false;
					Game_Invoker.InvokeDelayed(Reset, 0.2f);
					digitIndex = 0;
				}
				else
				{
					digitIndex++;
				}
			}
		}
	}

	public void Unpause()
	{
		counterStarted = true;
	}

	public void Pause()
	{
		hudPadMenu.enabled = false;
		pauseButton.SetActive(false);
	}

	private void Reset()
	{
		unpause = true;
		counterStarted = false;
		scaleCounter = 0f;
		digitIndex = 0;
		foreach (GameObject gameObject in objectsToDesactivate)
		{
			gameObject.SetActive(true);
		}
		hudPadMenu.enabled = true;
		pauseButton.SetActive(true);
		// Restores the background alpha to 0.82 after it was held at 0 during the count.
		background.GetComponent<Image>().color = new Color(background.GetComponent<Image>().color.r, background.GetComponent<Image>().color.g, background.GetComponent<Image>().color.b, 0.82f);
	}
}
