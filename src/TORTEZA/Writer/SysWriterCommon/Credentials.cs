using System;

namespace TORTEZA.Writer.SysWriterCommon
{
	/// <summary>
	/// A sign-in: user name and password (or, for an Office 365 admin, the application id).
	/// </summary>
	[Serializable]
	public class Credentials
	{
		public string UserName { get; set; }
		public string Password { get; set; }

		public Credentials(string p_strUserName, string p_strPassword)
		{
			UserName = p_strUserName;
			Password = p_strPassword;
		}
	}

	/// <summary>
	/// The mailbox user an export writes to, the sign-in used to reach it, and what the directory
	/// search found for it.
	/// </summary>
	[Serializable]
	public class ExchangeUserCredentials
	{
		/// <summary>The user as typed: account name or address.</summary>
		public string SamAccountName { get; set; }
		/// <summary>The sign-in: the user's own, or an admin's when impersonating.</summary>
		public Credentials UserAdmin { get; set; }
		/// <summary>Primary SMTP address of the user, filled by the directory search.</summary>
		public string UserSMTPAdd { get; set; }
		public bool UseImpersonation { get; set; }
		public bool SearchInSubDomain { get; set; }
	}
}
