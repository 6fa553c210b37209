/*
 * Declares an empty internal class with no members or behaviour.
 */
using System.Runtime.CompilerServices;

namespace VMDKStreamReader
{
	internal class Globals
	{
	}
}
