using UnityEngine;

namespace GaldaRa
{
	public static class Utils
	{
		/// <summary>
		/// "RRGGBBAA", as NGUI colour markup takes it; e.g. red at alpha 0.4 gives "FF000066".
		/// </summary>
		public static string ColorRGBAToHex(Color color)
		{
			return ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + ToHex(color.a);
		}

		private static string ToHex(float channel)
		{
			return ((int)(Mathf.Clamp01(channel) * 255 + 0.5f)).ToString("X2");
		}
	}
}
