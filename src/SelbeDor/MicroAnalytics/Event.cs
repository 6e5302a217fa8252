/*
 * Builds one analytics event as a JSON object that is stamped with its UTC creation time and that
 * stores every added field as a string.
 */
using System;
using CrossPromoSimpleJSON;

namespace SelbeDor.MicroAnalytics
{
	internal class Event : JSONObject
	{
		public Event()
		{
			this["eventTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ");
		}

		public Event Add(string key, object value)
		{
			// bool.ToString gives "True" and "False", so booleans are written in lowercase here;
			// every other value goes through ToString, and a null value throws at GetType.
			// Returning this lets callers chain Add calls.
			if (value.GetType() == typeof(bool))
			{
				this[key] = (((bool)value) ? "true" : "false");
			}
			else
			{
				this[key] = value.ToString();
			}
			return this;
		}
	}
}
