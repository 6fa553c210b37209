// Stand-in for the MailBee.NET library's MailMessage (the library is not served by any registry
// here), for its received date alone. MimeKit reads the header block and parses the date.
using System;
using MimeKit;
using MimeKit.Utils;

namespace MailBee.Mime
{
	public class MailMessage
	{
		#region MemberVariables
		HeaderList m_objHeaders = null;
		#endregion MemberVariables

		#region Properties
		/// <summary>
		/// The date of the topmost Received header (the text after its last ';') in local time;
		/// DateTime.MinValue when there is no Received header or its date cannot be read.
		/// </summary>
		public DateTime DateReceived
		{
			get
			{
				DateTimeOffset l_dtoReceived;
				string l_strReceived = m_objHeaders == null ? null : m_objHeaders[HeaderId.Received];
				if (l_strReceived == null || l_strReceived.IndexOf(';') < 0)
					return DateTime.MinValue;
				if (!DateUtils.TryParse(l_strReceived.Substring(l_strReceived.LastIndexOf(';') + 1), out l_dtoReceived))
					return DateTime.MinValue;
				return l_dtoReceived.LocalDateTime;
			}
		}
		#endregion Properties

		#region Public_Methods
		/// <summary>
		/// Reads the header block of the file; false when it cannot be read.
		/// </summary>
		public bool LoadMessage(string p_strEmlPath)
		{
			try
			{
				m_objHeaders = HeaderList.Load(p_strEmlPath);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		public void Dispose()
		{
			m_objHeaders = null;
		}
		#endregion Public_Methods
	}
}
