// Stand-in for the MailBee.NET library's licence key holder (the library is not served by any
// registry here). It accepts no key: every key set is refused, so licence checks stay unpassed.
using System;

namespace MailBee
{
	public static class Global
	{
		public static string LicenseKey
		{
			get { return null; }
			set { throw new InvalidOperationException("MailBee stand-in: licence key refused"); }
		}
	}
}

namespace MailBee.Security
{
}
