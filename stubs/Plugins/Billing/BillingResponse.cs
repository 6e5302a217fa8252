// Stand-in for BillingResponse of the Android native plug-in's in-app billing: the answer codes
// of Google Play billing that the stand-in gives.
public enum BillingResponse
{
	OK = 0,
	USER_CANCELED = 1
}
