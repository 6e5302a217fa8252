// Stand-in for SA.Common.Models.Result of the Android native Google Play plug-in: the outcome of a
// call the plug-in answers asynchronously.
namespace SA.Common.Models
{
	public class Result
	{
		private readonly string m_error;

		/// <summary>
		/// A null error is a success.
		/// </summary>
		public Result(string error)
		{
			m_error = error;
		}

		public bool isSuccess
		{
			get { return m_error == null; }
		}

		/// <summary>
		/// Why the call failed; null on success.
		/// </summary>
		public string Error
		{
			get { return m_error; }
		}
	}
}
