// Stand-in for GooglePlayResult of the Android native Google Play plug-in: the outcome of a Google
// Play Games call.
public class GooglePlayResult : SA.Common.Models.Result
{
	public GooglePlayResult(string error) : base(error)
	{
	}
}
