namespace PriveLio.Store
{
	// purchases: billing is not here, so nothing is bought; only a test's own call sets it
	public static class UncleBill
	{
		public static bool IsRich { get; internal set; }
	}
}
