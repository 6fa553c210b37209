namespace PrinoVex.Recovery.Edb
{
	/// <summary>
	/// Page sizes of the 80-byte page header versions (see EdbEngine.PageSize) and the zero that
	/// key and prefix lengths are compared with.
	/// </summary>
	static class EdbConstants
	{
		public static int GP_16K = 16384;
		public static int GP_32K = 32768;
		public static short ZERO = 0;
	}
}
