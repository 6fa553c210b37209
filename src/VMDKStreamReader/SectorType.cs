/*
 * Holds a 32-bit sector count and converts it to bytes at 512 per sector, e.g. 128 sectors give
 * 65536 bytes.
 */
using System;
using System.Runtime.CompilerServices;

namespace VMDKStreamReader
{
	[Serializable]
	internal struct SectorType
	{
		internal ulong SectToBytes
		{
			get
			{
				return Sectors * 512uL;
			}
		}
		internal uint Sectors;
	}
}
