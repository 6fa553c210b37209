/*
 * Access modes an extent line can declare: read-write, read-only or none.
 */
namespace VMDKStreamReader
{
	internal enum Access
	{
		RW = 0,
		RDONLY = 1,
		NOACCESS = 2
	}
}
