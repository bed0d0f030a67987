namespace PriveLio
{
	// what the game's objects find one another by
	public static class Context
	{
		public static AdManager BADManager;
		public static Platform BMPlatform;
	}
}
