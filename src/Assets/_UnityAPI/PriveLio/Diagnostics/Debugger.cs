using System;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert (bool condition, string message = "Assertion failed")
		{
			if (!condition) {
				throw new Exception (message);
			}
		}
	}
}
