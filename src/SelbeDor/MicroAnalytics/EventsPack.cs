/*
 * Holds one batch of analytics events as a JSON tree. The top level carries the user, game, app
 * version, session and a fresh pack id, while the nested eventPack node carries the operating
 * system and the events array. A pack is either built new for recording or parsed back from stored
 * JSON for upload. CreateEvent appends an Event to the array and returns it, so the caller fills
 * in a node that already sits inside the tree.
 */
using System;
using CrossPromoSimpleJSON;

namespace SelbeDor.MicroAnalytics
{
	internal class EventsPack
	{
		private static string USER_ID_KEYWORD = "userId";

		private static string OS_KEYWORD = "operatingSystem";

		private static string GAME_ID_KEYWORD = "gameId";

		private static string APP_VERSION_KEYWORD = "appVersion";

		private static string SESSION_ID = "sessionId";

		private static string GUID_KEYWORD = "eventPackId";

		private static string EVENTS_PACK_KEYWORD = "eventPack";

		private static string EVENTS_KEYWORD = "events";

		private static string VARIANTS_KEYWORD = "variants";

		private JSONNode rootNode = new JSONObject();

		public EventsPack(string jsonData)
		{
			JSONNode node = JSONNode.Parse(jsonData);
			// If parsing yields null, the empty object created by the field initializer stays as
			// the root, so callers never get a null root.
			if (node != null)
			{
				rootNode = node;
			}
		}

		public EventsPack(string userId, string gameId, string appVersion, string sessionId)
		{
			rootNode[USER_ID_KEYWORD] = userId;
			rootNode[GAME_ID_KEYWORD] = gameId;
			rootNode[APP_VERSION_KEYWORD] = appVersion;
			rootNode[SESSION_ID] = sessionId;
			rootNode[GUID_KEYWORD] = Guid.NewGuid().ToString();
			// Assigning through rootNode[EVENTS_PACK_KEYWORD] creates the nested eventPack object,
			// which later holds the events array.
			rootNode[EVENTS_PACK_KEYWORD][OS_KEYWORD] = "Android";
		}

		public string UserID
		{
			get
			{
				return rootNode[USER_ID_KEYWORD];
			}
		}

		public string GameId
		{
			get
			{
				return rootNode[GAME_ID_KEYWORD];
			}
		}

		public string AppVersion
		{
			get
			{
				return rootNode[APP_VERSION_KEYWORD];
			}
		}

		public string SessionId
		{
			get
			{
				return rootNode[SESSION_ID];
			}
		}

		public string GetJSON()
		{
			return rootNode.ToString();
		}

		public JSONNode GetRoot()
		{
			return rootNode;
		}

		public int Length
		{
			get
			{
				// Counts only the entries of eventPack.events, so a pack with metadata but no
				// events has a length of 0.
				return rootNode[EVENTS_PACK_KEYWORD][EVENTS_KEYWORD].AsArray.Count;
			}
		}

		public Event CreateEvent()
		{
			Event @event = new Event();
			// Event is a JSONObject added by reference, so fields the caller adds to the returned
			// event afterwards appear in this pack's JSON.
			rootNode[EVENTS_PACK_KEYWORD][EVENTS_KEYWORD].AsArray.Add(@event);
			return @event;
		}
	}
}
