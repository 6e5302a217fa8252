// Stand-in for Texture2D.LoadImage (Unity's ImageConversion), which the cross-promotion icon button
// calls on a cached icon file. Nothing is decoded: a PNG or JPEG gives the texture its size, as
// Unity would, and anything else is refused, leaving the texture as it was.
namespace UnityEngine
{
	public partial class Texture2D
	{
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 4)
				return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data[0] != 0xFF || data[1] != 0xD8)
				return false;
			// JPEG: walk the segments to the frame header (SOF0 to SOF15, except DHT, JPG and DAC).
			for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
			{
				int marker = data[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
			}
			return false;
		}
	}
}
