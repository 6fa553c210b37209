/*
 * Storage kinds an extent line can declare: flat raw data or sparse grains.
 */
namespace VMDKStreamReader
{
	internal enum ExtentType
	{
		FLAT = 0,
		SPARSE = 1
	}
}
