/*
 * Records analytics events into a current pack and persists packs in PlayerPrefs as a numbered
 * queue. Key PACK_CONTENTS_PREFIX+n holds pack n, FIRST_PACK_ID holds the oldest pack not yet
 * uploaded, and CURRENT_PACK_ID holds the pack being filled. The static LogEvent overloads append
 * to the current pack and save it every few events. Update closes the pack when the send interval
 * has passed or its session differs, and a new pack replaces it. An uploader takes the oldest
 * closed pack from GetPackToUpload and advances the queue with ConfirmPackUploaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeDor.MicroAnalytics
{
	internal class MicroAnalytics : Singleton<MicroAnalytics>
	{
		private static string FIRST_PACK_ID = "MICROANALYTICS_FIRST_PACK_ID";

		private static string CURRENT_PACK_ID = "MICROANALYTICS_CURRENT_PACK_ID";

		private static string PACK_CONTENTS_PREFIX = "MICROANALYTICS_PACK_";

		private static string USER_ID_KEY = "MICROANALYTICS_USER_ID";

		[SerializeField]
		private bool isDebugMode;

		/// <summary>
		/// Packs firstPackId through currentPackId-1 are closed and waiting for upload, while
		/// currentPackId is the one being filled.
		/// </summary>
		private int firstPackId = 1;

		private int currentPackId;

		private EventsPack currentEventsPack;

		private int eventsBeforeSavingToDisk = 3;

		private DateTime lastTimeEventsSent;

		private string userID;

		private string gameBundleID;

		private string appVersion;

		private string sessionID;

		private bool isOptOut;

		protected override void Awakened()
		{
			// The defaults 1 and 0 make the first CreateNewEventsPack open pack 1, which leaves 1
			// - 1 = 0 packs waiting.
			firstPackId = PlayerPrefs.GetInt(FIRST_PACK_ID, 1);
			currentPackId = PlayerPrefs.GetInt(CURRENT_PACK_ID, 0);
			gameBundleID = Application.identifier;
			appVersion = Application.version;
			sessionID = Guid.NewGuid().ToString();
			lastTimeEventsSent = DateTime.UtcNow;
			userID = ((!isDebugMode) ? PlayerPrefs.GetString(USER_ID_KEY, string.Empty) : "ANDROID_TEST_USER");
			if (userID.Equals(string.Empty) || userID == null)
			{
				userID = CommonMethods.GetUserID();
				// A generated id is stored so that later launches reuse it.
				PlayerPrefs.SetString(USER_ID_KEY, userID);
			}
			// Each launch opens a new pack, so the pack saved under the previous launch's id
			// becomes a waiting pack.
			CreateNewEventsPack();
		}

		public void SetOptOut(bool isOptOut)
		{
			this.isOptOut = isOptOut;
		}

		private void Update()
		{
			// An empty pack is never closed, so once the interval has passed, this branch runs
			// each frame until an event arrives; that pack is then closed on the next frame.
			if (!isOptOut && (IsTimeToPushEvents() || currentEventsPack.SessionId != sessionID))
			{
				PushAllEvents();
			}
		}

		private bool IsTimeToPushEvents()
		{
			// Compares the interval in seconds: with a value of 300, a pack is closed 300 seconds
			// after it was opened.
			return (DateTime.UtcNow - lastTimeEventsSent).TotalSeconds >= Parameters.MicroAnalyticsSendTimeSpan;
		}

		private void CreateNewEventsPack()
		{
			lastTimeEventsSent = DateTime.UtcNow;
			currentEventsPack = new EventsPack(userID, gameBundleID, appVersion, sessionID);
			// The id is incremented and persisted before Save, so the new empty pack is written
			// under its own key and does not overwrite the previous pack.
			currentPackId++;
			PlayerPrefs.SetInt(CURRENT_PACK_ID, currentPackId);
			Save();
		}

		/// <summary>
		/// The CreateEvent overloads chain category and action, then the optional label, then the
		/// dictionary extras, then value; each adds to the current pack through the instance.
		/// </summary>
		private static Event CreateEvent(string category, string action, string label)
		{
			Event result = Singleton<MicroAnalytics>.Instance.CreateEventImpl();
			result.Add("category", category);
			result.Add("action", action);
			result.Add("label", label);
			return result;
		}

		private static Event CreateEvent(string category, string action, string label, Dictionary<string, object> dictionary)
		{
			Event result = CreateEvent(category, action, label);
			if (dictionary != null)
			{
				foreach (KeyValuePair<string, object> item in dictionary)
				{
					result.Add(item.Key, item.Value);
				}
			}
			return result;
		}

		private static Event CreateEvent(string category, string action, string label, float value, Dictionary<string, object> dictionary)
		{
			Event result = CreateEvent(category, action, label, dictionary);
			// value is added after the dictionary, so a "value" key in the dictionary is
			// overwritten.
			result.Add("value", value);
			return result;
		}

		/// <summary>
		/// Builds the event only when the user has not opted out; the event is then saved to disk
		/// only if the save threshold is hit.
		/// </summary>
		public static void LogEvent(string category, string action, string label, Dictionary<string, object> dictionary = null)
		{
			if (!Singleton<MicroAnalytics>.Instance.isOptOut)
			{
				CreateEvent(category, action, label, dictionary);
				Singleton<MicroAnalytics>.Instance.SaveIfDue();
			}
		}

		public static void LogEvent(string category, string action, string label, float value, Dictionary<string, object> dictionary = null)
		{
			if (!Singleton<MicroAnalytics>.Instance.isOptOut)
			{
				CreateEvent(category, action, label, value, dictionary);
				Singleton<MicroAnalytics>.Instance.SaveIfDue();
			}
		}

		public static void LogEvent(string category, string action, Dictionary<string, object> dictionary = null)
		{
			if (!Singleton<MicroAnalytics>.Instance.isOptOut)
			{
				CreateEvent(category, action, dictionary);
				Singleton<MicroAnalytics>.Instance.SaveIfDue();
			}
		}

		private void SaveIfDue()
		{
			// The pack is saved after every eventsBeforeSavingToDisk events.
			if (currentEventsPack.Length % eventsBeforeSavingToDisk == 0)
			{
				// With the threshold at 3, saves happen at lengths 3, 6 and 9, so events 1–2 and
				// 4–5 exist only in memory until then.
				Save();
			}
		}

		private static Event CreateEvent(string category, string action, Dictionary<string, object> dictionary)
		{
			Event result = CreateEvent(category, action);
			if (dictionary != null)
			{
				foreach (KeyValuePair<string, object> item in dictionary)
				{
					result.Add(item.Key, item.Value);
				}
			}
			return result;
		}

		private static Event CreateEvent(string category, string action)
		{
			Event result = Singleton<MicroAnalytics>.Instance.CreateEventImpl();
			result.Add("category", category);
			result.Add("action", action);
			return result;
		}

		/// <summary>
		/// Save first writes the events added since the last periodic save under the current id,
		/// and CreateNewEventsPack then moves the id on, which turns that pack into a waiting one.
		/// </summary>
		public static void PushAllEvents()
		{
			if (Singleton<MicroAnalytics>.Instance.currentEventsPack != null && Singleton<MicroAnalytics>.Instance.currentEventsPack.Length > 0)
			{
				Singleton<MicroAnalytics>.Instance.Save();
				Singleton<MicroAnalytics>.Instance.CreateNewEventsPack();
			}
		}

		private Event CreateEventImpl()
		{
			return currentEventsPack.CreateEvent();
		}

		public void Save()
		{
			PlayerPrefs.SetString(PACK_CONTENTS_PREFIX + currentPackId, currentEventsPack.GetJSON());
		}

		/// <summary>
		/// Returns the oldest waiting pack if it has events. An empty or unparseable pack is
		/// deleted and the queue advances, yet null is returned, so a caller gets null both when
		/// nothing waits and when a pack was skipped; the next call looks at the following pack.
		/// </summary>
		public EventsPack GetPackToUpload()
		{
			if (!isOptOut && firstPackId < currentPackId)
			{
				EventsPack eventsPack = new EventsPack(PlayerPrefs.GetString(PACK_CONTENTS_PREFIX + firstPackId, string.Empty));
				if (eventsPack.Length > 0)
				{
					return eventsPack;
				}
				firstPackId++;
				PlayerPrefs.SetInt(FIRST_PACK_ID, firstPackId);
				PlayerPrefs.DeleteKey(PACK_CONTENTS_PREFIX + (firstPackId - 1));
				return null;
			}
			return null;
		}

		public int GetNumberOfWaitingPacks()
		{
			// The number of closed packs still stored; the pack currently being filled is
			// excluded.
			return currentPackId - firstPackId;
		}

		/// <summary>
		/// Drops the oldest waiting pack whatever was actually sent, so it must only follow a
		/// successful upload of the pack returned by GetPackToUpload. It logs that pack's JSON
		/// before deleting it.
		/// </summary>
		public void ConfirmPackUploaded()
		{
			if (firstPackId < currentPackId)
			{
				Debug.Log(PlayerPrefs.GetString(PACK_CONTENTS_PREFIX + firstPackId, string.Empty));
				firstPackId++;
				PlayerPrefs.SetInt(FIRST_PACK_ID, firstPackId);
				PlayerPrefs.DeleteKey(PACK_CONTENTS_PREFIX + (firstPackId - 1));
			}
		}
	}
}
