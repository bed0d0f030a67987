using System;
using UnityEngine;

namespace PriveLio
{
	public static class BMTool
	{
		// 7 inches and more
		public static bool IsTablet ()
		{
			return Math.Sqrt ((double)Screen.width * Screen.width + (double)Screen.height * Screen.height) / Screen.dpi >= 7.0;
		}
	}
}
