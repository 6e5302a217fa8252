/*
 * A countdown to a timed gift, measured on the system uptime clock in milliseconds and stored in
 * PlayerPrefs so that it outlasts app restarts. ChooseNewTime stores the uptime at which the wait
 * ends and the length of the wait. checkTime rebuilds the remaining span from those values, and
 * Update reduces it each frame and shows it in a child Text. Awake adds uniqeName to both keys, so
 * each instance needs a distinct name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeFromReboot : MonoBehaviour
{
	private const string TIME_FROOM_REBOOT = "TimeFromReboot";

	[SerializeField]
	private string uniqeName;

	[Header("In Minutes")]
	[HideInInspector]
	public float minTimeToCountWhenApply;

	[HideInInspector]
	public float maxTimeToCountWhenApply;

	[HideInInspector]
	public float minTimeToCountWhenSkip;

	[HideInInspector]
	public float maxTimeToCountWhenSkip;

	private Text timeText;

	private bool counting;

	private TimeSpan timeSpan;

	private bool isInitialized;

	private bool paused;

	private bool isDone;

	private string TIME_TO_WAIT = "TimeToWait";

	private string NEXT_FREE_GIFT_TIME = "NextFreeGiftTime";

	private float minTime;

	private float maxTime;

	private float timeFromLastReboot
	{
		get
		{
			return getTimeFromLastReboot();
		}
	}

	public bool IsCountingDone
	{
		get
		{
			return isDone;
		}
	}

	private float nextFreeGiftTime
	{
		get
		{
			if (!PlayerPrefs.HasKey(NEXT_FREE_GIFT_TIME))
			{
				// The first read stores now plus minTime, so it depends on InitAfterConf having
				// set minTime.
				PlayerPrefs.SetFloat(NEXT_FREE_GIFT_TIME, GetInMiliseconds(minTime) + timeFromLastReboot);
			}
			return PlayerPrefs.GetFloat(NEXT_FREE_GIFT_TIME, GetInMiliseconds(minTime) + timeFromLastReboot);
		}
		set
		{
			PlayerPrefs.SetFloat(NEXT_FREE_GIFT_TIME, value);
		}
	}

	private float timeToWait
	{
		get
		{
			if (!PlayerPrefs.HasKey(TIME_TO_WAIT))
			{
				PlayerPrefs.SetFloat(TIME_TO_WAIT, GetInMiliseconds(minTime));
			}
			return PlayerPrefs.GetFloat(TIME_TO_WAIT, GetInMiliseconds(minTime));
		}
		set
		{
			PlayerPrefs.SetFloat(TIME_TO_WAIT, value);
		}
	}

	private void Awake()
	{
		// The suffix is added once here, before any stored value is read.
		NEXT_FREE_GIFT_TIME += uniqeName;
		TIME_TO_WAIT += uniqeName;
		timeText = GetComponentInChildren<Text>();
	}

	public void InitAfterConf()
	{
		// The default wait is the shorter of the two minimums: with apply 30 and skip 10, it is 10
		// minutes.
		minTime = Mathf.Min(minTimeToCountWhenApply, minTimeToCountWhenSkip);
		maxTime = Mathf.Min(maxTimeToCountWhenApply, maxTimeToCountWhenSkip);
	}

	private void Start()
	{
		isInitialized = true;
	}

	private void Update()
	{
		if (counting)
		{
			counterTick();
			// The cast truncates, so the count ends once less than one second remains.
			if ((int)timeSpan.TotalSeconds == 0)
			{
				counting = false;
				isDone = true;
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// No frames tick while the app is paused, so on resume the remaining time is rebuilt from
		// the stored clock.
		if (!pause && paused)
		{
			checkTime();
			setTimeText(timeSpan.ToString());
		}
		paused = pause;
	}

	public void ChooseNewTime(bool wasApplied)
	{
		// Minutes are drawn from the apply or the skip range, and the count starts from the whole
		// wait. A zero draw leaves the timer and stored values untouched.
		float minutes = ((!wasApplied) ? UnityEngine.Random.Range(minTimeToCountWhenSkip, maxTimeToCountWhenSkip) : UnityEngine.Random.Range(minTimeToCountWhenApply, maxTimeToCountWhenApply));
		if (!Mathf.Approximately(minutes, 0f))
		{
			// The end point is stored as an absolute uptime so that it can be rechecked after a
			// restart.
			nextFreeGiftTime = timeFromLastReboot + GetInMiliseconds(minutes);
			timeToWait = GetInMiliseconds(minutes);
			timeSpan = TimeSpan.FromMilliseconds(timeToWait);
			isDone = false;
			counting = true;
		}
	}

	public TimeSpan TimeToNextGift()
	{
		checkTime();
		return timeSpan;
	}

	private void checkTime()
	{
		isInitialized = true;
		if (timeFromLastReboot >= nextFreeGiftTime)
		{
			setTimeText(TimeSpan.FromMinutes(0.0).ToString());
			timeSpan = TimeSpan.FromMilliseconds(0.0);
			isDone = true;
			counting = false;
		}
		else
		{
			// The uptime clock restarts after a reboot, so a stored end point can lie beyond now
			// plus the full wait, and the remaining time is then clamped to at most timeToWait.
			// For example, with a wait of 600000, an uptime of 5000 and a stored end of 9000000,
			// the remaining time is 595000 and the new end is 600000.
			if (nextFreeGiftTime > timeFromLastReboot + timeToWait)
			{
				float remaining = timeToWait - timeFromLastReboot;
				remaining = Mathf.Clamp(remaining, 0f, timeToWait);
				nextFreeGiftTime = timeFromLastReboot + remaining;
				remaining = nextFreeGiftTime - timeFromLastReboot;
				timeSpan = TimeSpan.FromMilliseconds(remaining);
			}
			else
			{
				// In the normal case, the remaining time is the stored end point minus the current
				// uptime.
				timeSpan = TimeSpan.FromMilliseconds(nextFreeGiftTime - timeFromLastReboot);
			}
			counting = true;
			isDone = false;
		}
	}

	private void counterTick()
	{
		// Subtracts the frame time in milliseconds.
		timeSpan = timeSpan.Subtract(TimeSpan.FromMilliseconds(Time.deltaTime * 1000f));
		// Removes the milliseconds part so that the text shows whole seconds.
		TimeSpan t = timeSpan - TimeSpan.FromMilliseconds(timeSpan.Milliseconds);
		setTimeText(t.ToString());
	}

	private float getTimeFromLastReboot()
	{
		// Milliseconds since the system started, which restart from zero after a reboot.
		return Environment.TickCount64;
	}

	private float GetInMiliseconds(float inMinutes)
	{
		// For example, 2.5 minutes gives 150000 ms.
		return inMinutes * 60f * 1000f;
	}

	public bool IsReady()
	{
		// Rechecks the stored clock on each call and refreshes the text.
		checkTime();
		setTimeText(timeSpan.ToString());
		return isDone;
	}

	private void setTimeText(string time)
	{
		if (timeText)
		{
			timeText.text = time;
			// TimeSpan text looks like "01:02:03", which becomes "1:02:03". When the second
			// character is '0', the minutes and seconds are kept instead, so "00:09:55" becomes
			// "09:55".
			bool hasHours = time[1] > '0';
			timeText.text = ((!hasHours) ? time.Substring(3, 5) : time.Substring(1, 7));
		}
	}
}
