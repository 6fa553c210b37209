using System;

namespace Start
{
	internal static partial class Program
	{
		/// <summary>vmdk FOLDER OFFSET COUNT: reads COUNT bytes of the disk at OFFSET, printed as hex.</summary>
		private static int Vmdk(string[] args)
		{
			if (args.Length < 4)
			{
				Console.Error.WriteLine("usage: Start.exe vmdk FOLDER OFFSET COUNT");
				return 2;
			}
			VMDKStreamReader.VMDKStreamReader objReader = new VMDKStreamReader.VMDKStreamReader(args[1]);
			byte[] arrBuffer;
			objReader.Read(out arrBuffer, long.Parse(args[2]), int.Parse(args[3]));
			if (arrBuffer == null)
			{
				Console.WriteLine("could not open the extents of " + args[1]);
				return 1;
			}
			Console.WriteLine(BitConverter.ToString(arrBuffer).Replace("-", " "));
			return 0;
		}
	}
}
