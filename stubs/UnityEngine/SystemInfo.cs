// Stand-in for UnityEngine.SystemInfo, the part the analytics call: the device's unique identifier.
// This stand-in's device is its data folder, so the identifier (32 hex digits, as Unity gives on
// Android) is a hash of Application.persistentDataPath: the same on every start with that folder.
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static partial class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (MD5 md5 = MD5.Create())
				{
					byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Application.persistentDataPath));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in hash)
						sb.Append(b.ToString("x2"));
					return sb.ToString();
				}
			}
		}
	}
}
