// Stand-in for the Aspose.Email library's licence loader (the library is not served by any
// registry here). It refuses every licence.
using System;
using System.IO;

namespace Aspose.Email
{
	public class License
	{
		public void SetLicense(MemoryStream ms)
		{
			throw new InvalidOperationException("Aspose.Email stand-in: licence refused");
		}
	}
}
