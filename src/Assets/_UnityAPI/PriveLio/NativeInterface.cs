using System;
using System.Globalization;
using System.Text;

namespace PriveLio
{
	// the device's native side is not here: it answers for no device
	public static class NativeInterface
	{
		public static string EncodeWithKey (string text, string key)
		{
			byte[] data = Encoding.UTF8.GetBytes (text);
			byte[] mask = Encoding.UTF8.GetBytes (key);
			for (int i = 0; i < data.Length; ++i) {
				data [i] ^= mask [i % mask.Length];
			}
			return Convert.ToHexString (data);
		}

		public static string AdvertiserIdentifier ()
		{
			return string.Empty;
		}

		public static string GetCurrentLocaleID ()
		{
			return CultureInfo.CurrentCulture.Name;
		}
	}
}
