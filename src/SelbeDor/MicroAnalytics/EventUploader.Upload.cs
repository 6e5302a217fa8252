using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace SelbeDor.MicroAnalytics
{
	internal partial class EventUploader
	{
		private static float RETRY_DELAY = 10f;

		/// <summary>
		/// Sends the oldest waiting pack, one at a time, for as long as uploading is enabled. A pack
		/// the server took (200) or will never take (400) is confirmed, so the next one goes;
		/// after any other answer, or none, the same pack is sent again later.
		/// </summary>
		private IEnumerator UploadMicroAnalyticsPack()
		{
			while (isEnabled)
			{
				packCurrentlyUploaded = microAnalytics.GetPackToUpload();
				if (packCurrentlyUploaded == null)
				{
					yield return null;
					continue;
				}
				byte[] body = Encoding.UTF8.GetBytes(new EventsPackRequest(packCurrentlyUploaded).GetJSON());
				requestInProgress = new UnityWebRequest(analyticsUrl, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
				requestInProgress.SetRequestHeader("Content-Type", "application/json");
				uploadStartTime = Time.time;
				yield return requestInProgress.SendWebRequest();
				long responseCode = requestInProgress.responseCode;
				requestInProgress.Dispose();
				requestInProgress = null;
				packCurrentlyUploaded = null;
				if (responseCode == RESPONSE_OK || responseCode == RESPONSE_BAD_REQUEST)
				{
					microAnalytics.ConfirmPackUploaded();
				}
				else
				{
					yield return new WaitForSeconds(RETRY_DELAY);
				}
			}
		}
	}
}
