/*
 * One parsed extent line: access, size in sectors, storage kind, file name and, for flat extents,
 * a starting offset.
 */
using System;

namespace VMDKStreamReader
{
	[Serializable]
	internal struct VMExtent
	{
		internal Access extAccess;

		internal SectorType Size;

		internal ExtentType extType;

		internal string FileName;

		internal long Offset;
	}
}
