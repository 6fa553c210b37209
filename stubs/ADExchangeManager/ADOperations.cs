// Stand-in for the directory (Active Directory), Exchange and Office 365 sign-in operations of
// the TORTEZA.ADExchangeManager library, which no registry serves and whose servers are not
// rebuilt here. It answers from a small directory file instead of the servers: the file named by
// the environment variable ADEXCHANGE_DIRECTORY, else ExchangeDirectory.xml beside the program.
// The file lists users (Name, Smtp, Password) and admins (Smtp, Password, ApplicationId):
//   <Directory><User Name="alice" Smtp="alice@example.com" Password="..."/>
//   <Admin Smtp="admin@example.com" Password="..." ApplicationId="..."/></Directory>
// A sign-in passes only with the password (or application id) the file holds; no network call.
using System;
using System.IO;
using System.Xml;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.ADExchangeManager
{
	public class ADOperations
	{
		/// <summary>Environment variable naming the directory file.</summary>
		public const string DirectoryVariable = "ADEXCHANGE_DIRECTORY";
		private readonly XmlDocument m_objDirectory = new XmlDocument();
		/// <summary>Address of the account of the last sign-in that passed.</summary>
		private string m_strSignedIn;

		public ADOperations()
		{
			string l_strFile = Environment.GetEnvironmentVariable(DirectoryVariable);
			if (string.IsNullOrEmpty(l_strFile))
				l_strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExchangeDirectory.xml");
			m_objDirectory.Load(l_strFile);
		}

		/// <summary>
		/// Signs in with p_objExchangeUserCredentials.UserAdmin (an admin's when UseImpersonation
		/// is set, else a user's own) and looks up SamAccountName by account name or address; a
		/// user found gets UserSMTPAdd. The stand-in's directory has one domain, so
		/// p_blSearchInSubDomain finds no more.
		/// </summary>
		public bool SearchUser(ref ExchangeUserCredentials p_objExchangeUserCredentials, bool p_blSearchInSubDomain)
		{
			Credentials l_objSignIn = p_objExchangeUserCredentials.UserAdmin;
			if (l_objSignIn == null || !SignIn(l_objSignIn.UserName, l_objSignIn.Password, p_objExchangeUserCredentials.UseImpersonation))
				return false;
			XmlElement l_objUser = Find("User", p_objExchangeUserCredentials.SamAccountName);
			if (l_objUser == null)
				return false;
			p_objExchangeUserCredentials.UserSMTPAdd = l_objUser.GetAttribute("Smtp");
			return true;
		}

		/// <summary>
		/// Office 365: signs in as p_strUserName with p_strPassword (an admin when impersonating,
		/// else the user) and checks that the mailbox samAccountName exists.
		/// </summary>
		public bool ValidateOffice365EmailID(string samAccountName, string userName, string password, bool p_UseImpersonationO365)
		{
			return SignIn(userName, password, p_UseImpersonationO365) && Find("User", samAccountName) != null;
		}

		/// <summary>An admin of the given address with the given application id signs in.</summary>
		public bool ValidateAdminWithClientId(string p_strAdminName, string p_strAdminPassword)
		{
			XmlElement l_objAdmin = Find("Admin", p_strAdminName);
			if (l_objAdmin == null || l_objAdmin.GetAttribute("ApplicationId") != p_strAdminPassword)
				return false;
			m_strSignedIn = l_objAdmin.GetAttribute("Smtp");
			return true;
		}

		/// <summary>The address the token of the last sign-in was issued to.</summary>
		public string GetTokenInfo()
		{
			if (m_strSignedIn == null)
				throw new InvalidOperationException("No sign-in has passed.");
			return m_strSignedIn;
		}

		/// <summary>p_blAdmin: an admin signs in with its password or application id; else a user with its password.</summary>
		private bool SignIn(string p_strName, string p_strSecret, bool p_blAdmin)
		{
			XmlElement l_objAccount = p_blAdmin ? Find("Admin", p_strName) : Find("User", p_strName);
			if (l_objAccount == null || string.IsNullOrEmpty(p_strSecret))
				return false;
			if (p_strSecret != l_objAccount.GetAttribute("Password") && !(p_blAdmin && p_strSecret == l_objAccount.GetAttribute("ApplicationId")))
				return false;
			m_strSignedIn = l_objAccount.GetAttribute("Smtp");
			return true;
		}

		/// <summary>The entry of the kind whose Name or Smtp is p_strName, letter case aside.</summary>
		private XmlElement Find(string p_strKind, string p_strName)
		{
			if (string.IsNullOrEmpty(p_strName))
				return null;
			foreach (XmlElement l_objEntry in m_objDirectory.GetElementsByTagName(p_strKind))
			{
				if (string.Equals(l_objEntry.GetAttribute("Name"), p_strName, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(l_objEntry.GetAttribute("Smtp"), p_strName, StringComparison.OrdinalIgnoreCase))
					return l_objEntry;
			}
			return null;
		}
	}
}

namespace TORTEZA.ADExchangeManager.ExchangeCommon
{
}

namespace MailEXaminer.Services
{
}
