using System;

namespace Start
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			return 0;
		}
	}
}
