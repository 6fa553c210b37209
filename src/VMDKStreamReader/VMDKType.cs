/*
 * Disk layouts the reader tells apart; None means no handled createType was found.
 */
namespace VMDKStreamReader
{
	internal enum VMDKType
	{
		None = 0,
		twoGbMaxExtentSparse = 1,
		twoGbMaxExtentFlat = 2,
		monolithicFlat = 3,
		monoithicSparse = 4
	}
}
