/*
 * Component that uploads stored analytics packs. Awake reads the enabled flag and the endpoint
 * from Parameters, finds the MicroAnalytics on the same object and starts the upload coroutine.
 * FixedUpdate then aborts any request that runs past the timeout.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace SelbeDor.MicroAnalytics
{
	internal partial class EventUploader : MonoBehaviour
	{
		private static long RESPONSE_OK = 200L;

		private static long RESPONSE_BAD_REQUEST = 400L;

		private MicroAnalytics microAnalytics;

		private EventsPack packCurrentlyUploaded;

		private UnityWebRequest requestInProgress;

		private float uploadStartTime;

		/// <summary>
		/// Seconds, compared against Time.time.
		/// </summary>
		private float TIMEOUT = 60f;

		private string analyticsUrl = "https://events-collector.example/events";

		private bool isEnabled = true;

		private void Awake()
		{
			isEnabled = Parameters.IsMicroAnalyticsEnabled;
			analyticsUrl = Parameters.MicroAnalyticsURL;
			microAnalytics = base.transform.GetComponent<MicroAnalytics>();
			StartCoroutine(UploadMicroAnalyticsPack());
		}

		private void FixedUpdate()
		{
			// For a request started at Time.time 10, this aborts it at the first fixed step after
			// 70.
			if (requestInProgress != null && Time.time > uploadStartTime + TIMEOUT)
			{
				requestInProgress.Abort();
			}
		}
	}
}
