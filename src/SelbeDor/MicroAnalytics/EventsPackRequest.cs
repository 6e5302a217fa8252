/*
 * Prepares a pack for sending by stamping its JSON with the current UTC time as sentTime.
 */
using System;
using CrossPromoSimpleJSON;

namespace SelbeDor.MicroAnalytics
{
	internal class EventsPackRequest
	{
		private static string SENT_TIME_KEYWORD = "sentTime";

		private static string EVENTS_PACK_KEYWORD = "eventPack";

		private JSONNode rootNode = new JSONObject();

		public EventsPackRequest(EventsPack eventsPack)
		{
			// GetRoot returns the pack's own root node, so sentTime is also written into the
			// EventsPack that was passed in.
			rootNode = eventsPack.GetRoot();
			rootNode[SENT_TIME_KEYWORD] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
		}

		public string GetJSON()
		{
			return rootNode.ToString();
		}
	}
}
