// Stand-in for the Chilkat .NET library's Email class (the library is not served by any
// registry here). MimeKit parses and writes the MIME; this class sorts the parts the way the
// callers read them: the plain and HTML bodies, the attachments, the related items (parts of a
// multipart/related other than its root, such as images the HTML names by cid) and the attached
// messages (message/rfc822), each kind counted apart from the others.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Chilkat
{
	public class Email
	{
		#region MemberVariables
		MimeMessage m_objMessage = new MimeMessage();
		int m_iSize = 0;
		TextPart m_objTextBody = null;
		TextPart m_objHtmlBody = null;
		List<MimePart> m_lstAttachments = new List<MimePart>();
		List<MimePart> m_lstRelated = new List<MimePart>();
		List<MessagePart> m_lstAttachedMessages = new List<MessagePart>();
		/// <summary>
		/// Each attached message's bytes as the loaded mail holds them.
		/// </summary>
		Dictionary<MessagePart, byte[]> m_dicAttachedBytes = new Dictionary<MessagePart, byte[]>();
		/// <summary>
		/// Set by the writing members; SaveEml then builds the body from the parts held here.
		/// </summary>
		bool m_bBodyChanged = false;
		string m_strCharset = null;
		#endregion MemberVariables

		#region Properties
		public bool VerboseLogging { get; set; }

		/// <summary>
		/// The first sender as "Name &lt;address&gt;", or the address alone when it has no name.
		/// Setting it writes the From header as given.
		/// </summary>
		public string From
		{
			get
			{
				MailboxAddress l_objFrom = m_objMessage.From.Mailboxes.FirstOrDefault();
				return l_objFrom == null ? "" : FormatMailbox(l_objFrom);
			}
			set { m_objMessage.Headers[HeaderId.From] = value ?? ""; }
		}

		public string FromName
		{
			get
			{
				MailboxAddress l_objFrom = m_objMessage.From.Mailboxes.FirstOrDefault();
				return l_objFrom == null ? "" : l_objFrom.Name ?? "";
			}
			set { SetFrom(value, FromAddress); }
		}

		public string FromAddress
		{
			get
			{
				MailboxAddress l_objFrom = m_objMessage.From.Mailboxes.FirstOrDefault();
				return l_objFrom == null ? "" : l_objFrom.Address ?? "";
			}
			set { SetFrom(FromName, value); }
		}

		/// <summary>
		/// The addresses of the Reply-To header joined by ", ", empty when there is none.
		/// </summary>
		public string ReplyTo
		{
			get { return string.Join(", ", m_objMessage.ReplyTo.Mailboxes.Select(m => m.Address)); }
		}

		public string Subject
		{
			get { return m_objMessage.Subject ?? ""; }
			set { m_objMessage.Subject = value ?? ""; }
		}

		/// <summary>
		/// The Date header in UTC; DateTime.MinValue when the mail has no readable date. A local
		/// time set here is written with the local offset, any other with +0000.
		/// </summary>
		public DateTime EmailDate
		{
			get { return m_objMessage.Date == DateTimeOffset.MinValue ? DateTime.MinValue : m_objMessage.Date.UtcDateTime; }
			set
			{
				if (value.Kind == DateTimeKind.Local)
					m_objMessage.Date = new DateTimeOffset(value);
				else
					m_objMessage.Date = new DateTimeOffset(DateTime.SpecifyKind(value, DateTimeKind.Utc));
			}
		}

		/// <summary>
		/// The Date header in local time; DateTime.MinValue when the mail has no readable date.
		/// </summary>
		public DateTime LocalDate
		{
			get { return m_objMessage.Date == DateTimeOffset.MinValue ? DateTime.MinValue : m_objMessage.Date.LocalDateTime; }
		}

		/// <summary>
		/// The top header block as text, the mail's own headers and then its body's Content-*
		/// headers, each as read (folding kept) and ending in its line break.
		/// </summary>
		public string Header
		{
			get
			{
				StringBuilder l_sbHeader = new StringBuilder();
				IEnumerable<Header> l_objHeaders = m_objMessage.Headers;
				if (m_objMessage.Body != null)
					l_objHeaders = l_objHeaders.Concat(m_objMessage.Body.Headers);
				foreach (Header l_objHeader in l_objHeaders)
					l_sbHeader.Append(l_objHeader.Field).Append(':').Append(Encoding.UTF8.GetString(l_objHeader.RawValue));
				return l_sbHeader.ToString();
			}
		}

		/// <summary>
		/// The size in bytes of the mail as loaded.
		/// </summary>
		public int Size
		{
			get { return m_iSize; }
		}

		/// <summary>
		/// The HTML body when there is one, else the plain-text body. Setting it sets the
		/// plain-text body.
		/// </summary>
		public string Body
		{
			get { return m_objHtmlBody != null ? m_objHtmlBody.Text : (m_objTextBody != null ? m_objTextBody.Text : ""); }
			set
			{
				m_objTextBody = new TextPart("plain") { Text = value };
				m_bBodyChanged = true;
			}
		}

		/// <summary>
		/// The charset of the HTML body: the one named by the meta tag of HTML given to
		/// SetHtmlBody, or the one given to SetMbHtmlBody; null until either names one.
		/// </summary>
		public string Charset
		{
			get { return m_strCharset; }
			set { m_strCharset = value; }
		}

		public int NumTo
		{
			get { return m_objMessage.To.Mailboxes.Count(); }
		}

		public int NumCC
		{
			get { return m_objMessage.Cc.Mailboxes.Count(); }
		}

		public int NumBcc
		{
			get { return m_objMessage.Bcc.Mailboxes.Count(); }
		}

		public int NumAttachments
		{
			get { return m_lstAttachments.Count; }
		}

		public int NumRelatedItems
		{
			get { return m_lstRelated.Count; }
		}

		public int NumAttachedMessages
		{
			get { return m_lstAttachedMessages.Count; }
		}
		#endregion Properties

		#region Private_Methods
		/// <summary>
		/// Makes the From header one mailbox with the name and address given.
		/// </summary>
		private void SetFrom(string p_strName, string p_strAddress)
		{
			m_objMessage.From.Clear();
			m_objMessage.From.Add(new MailboxAddress(p_strName ?? "", p_strAddress ?? ""));
		}

		/// <summary>
		/// "Name &lt;address&gt;", or the address alone when the name is empty.
		/// </summary>
		private static string FormatMailbox(MailboxAddress p_objMailbox)
		{
			if (string.IsNullOrEmpty(p_objMailbox.Name))
				return p_objMailbox.Address;
			return p_objMailbox.Name + " <" + p_objMailbox.Address + ">";
		}

		private static byte[] DecodeContent(MimePart p_objPart)
		{
			using (MemoryStream l_objStream = new MemoryStream())
			{
				if (p_objPart.Content != null)
					p_objPart.Content.DecodeTo(l_objStream);
				return l_objStream.ToArray();
			}
		}

		/// <summary>
		/// Parses the raw mail and sorts its parts.
		/// </summary>
		private void Load(byte[] p_btMime)
		{
			using (MemoryStream l_objStream = new MemoryStream(p_btMime))
			{
				MimeParser l_objParser = new MimeParser(l_objStream, MimeFormat.Entity);
				l_objParser.MimeMessageEnd += (s, e) => { if (e.Parent != null) m_dicAttachedBytes[e.Parent] = p_btMime.Skip((int)e.BeginOffset).Take((int)(e.EndOffset - e.BeginOffset)).ToArray(); };
				m_objMessage = l_objParser.ParseMessage();
			}
			m_iSize = p_btMime.Length;
			SortParts(m_objMessage.Body, false);
		}

		/// <summary>
		/// Walks the MIME tree without entering attached messages. The first inline plain and HTML
		/// text parts that carry no file name are the bodies; parts of a multipart/related other
		/// than its root are related items; any other part is an attachment, save further unnamed
		/// inline plain or HTML text, which is body text.
		/// </summary>
		private void SortParts(MimeEntity p_objEntity, bool p_bRelated)
		{
			if (p_objEntity is MessagePart)
			{
				m_lstAttachedMessages.Add((MessagePart)p_objEntity);
				return;
			}
			MultipartRelated l_objRelated = p_objEntity as MultipartRelated;
			if (l_objRelated != null)
			{
				MimeEntity l_objRoot = l_objRelated.Root;
				foreach (MimeEntity l_objChild in l_objRelated)
					SortParts(l_objChild, p_bRelated || l_objChild != l_objRoot);
				return;
			}
			Multipart l_objMultipart = p_objEntity as Multipart;
			if (l_objMultipart != null)
			{
				foreach (MimeEntity l_objChild in l_objMultipart)
					SortParts(l_objChild, p_bRelated);
				return;
			}
			MimePart l_objPart = p_objEntity as MimePart;
			if (l_objPart == null)
				return;
			TextPart l_objText = l_objPart as TextPart;
			bool l_bBodyText = l_objText != null && (l_objText.IsPlain || l_objText.IsHtml)
				&& !l_objPart.IsAttachment && l_objPart.FileName == null;
			if (l_bBodyText && l_objText.IsPlain && m_objTextBody == null)
				m_objTextBody = l_objText;
			else if (l_bBodyText && l_objText.IsHtml && m_objHtmlBody == null)
				m_objHtmlBody = l_objText;
			else if (p_bRelated)
				m_lstRelated.Add(l_objPart);
			else if (!l_bBodyText)
				m_lstAttachments.Add(l_objPart);
		}

		/// <summary>
		/// The body SaveEml writes: the plain and HTML bodies (as multipart/alternative when both
		/// are set), with the attachments after them in a multipart/mixed.
		/// </summary>
		private MimeEntity BuildBody()
		{
			MimeEntity l_objBody = m_objTextBody ?? (MimeEntity)m_objHtmlBody;
			if (m_objTextBody != null && m_objHtmlBody != null)
				l_objBody = new MultipartAlternative { m_objTextBody, m_objHtmlBody };
			if (m_lstAttachments.Count > 0)
			{
				Multipart l_objMixed = new Multipart("mixed");
				if (l_objBody != null)
					l_objMixed.Add(l_objBody);
				foreach (MimePart l_objAttachment in m_lstAttachments)
					l_objMixed.Add(l_objAttachment);
				l_objBody = l_objMixed;
			}
			return l_objBody ?? new TextPart("plain") { Text = "" };
		}

		private bool AddRecipient(InternetAddressList p_objList, string p_strFriendlyName, string p_strEmailAddress)
		{
			if (p_strEmailAddress == null)
				return false;
			try
			{
				p_objList.Add(new MailboxAddress(p_strFriendlyName, p_strEmailAddress));
			}
			catch (ParseException)
			{
				// Not an address (a name given in its place): the recipient is still listed, as a
				// group of that name with no address.
				p_objList.Add(new GroupAddress(string.IsNullOrEmpty(p_strFriendlyName) ? p_strEmailAddress : p_strFriendlyName));
			}
			return true;
		}
		#endregion Private_Methods

		#region Public_Methods
		/// <summary>
		/// Reads and parses the file; false when it cannot be read.
		/// </summary>
		public bool LoadEml(string p_strTempEMLPath)
		{
			byte[] l_btMime;
			try
			{
				l_btMime = File.ReadAllBytes(p_strTempEMLPath);
			}
			catch (Exception)
			{
				return false;
			}
			Load(l_btMime);
			return true;
		}

		public string GetTo(int i)
		{
			return FormatMailbox(m_objMessage.To.Mailboxes.ElementAt(i));
		}

		public string GetCC(int i)
		{
			return FormatMailbox(m_objMessage.Cc.Mailboxes.ElementAt(i));
		}

		public string GetBcc(int i)
		{
			return FormatMailbox(m_objMessage.Bcc.Mailboxes.ElementAt(i));
		}

		public bool HasPlainTextBody()
		{
			return m_objTextBody != null;
		}

		public string GetPlainTextBody()
		{
			return m_objTextBody != null ? m_objTextBody.Text : null;
		}

		public bool HasHtmlBody()
		{
			return m_objHtmlBody != null;
		}

		public string GetHtmlBody()
		{
			return m_objHtmlBody != null ? m_objHtmlBody.Text : null;
		}

		public string GetAttachmentFilename(int i)
		{
			return m_lstAttachments[i].FileName;
		}

		/// <summary>
		/// The attachment's content, transfer encoding undone.
		/// </summary>
		public byte[] GetAttachmentData(int i)
		{
			return DecodeContent(m_lstAttachments[i]);
		}

		public string GetAttachmentContentID(int i)
		{
			return m_lstAttachments[i].ContentId;
		}

		public string GetRelatedFilename(int i)
		{
			return m_lstRelated[i].FileName;
		}

		public byte[] GetRelatedData(int i)
		{
			return DecodeContent(m_lstRelated[i]);
		}

		public string GetRelatedContentID(int i)
		{
			return m_lstRelated[i].ContentId;
		}

		/// <summary>
		/// A new Email parsed from the attached message's own bytes as the file holds them, so
		/// disposing it leaves this one whole; its Size is their length.
		/// </summary>
		public Email GetAttachedMessage(int i)
		{
			Email l_objEmail = new Email();
			l_objEmail.Load(m_dicAttachedBytes[m_lstAttachedMessages[i]]);
			return l_objEmail;
		}

		/// <summary>
		/// The file name the message/rfc822 part carries, null when it has none.
		/// </summary>
		public string GetAttachedMessageFilename(int i)
		{
			MessagePart l_objPart = m_lstAttachedMessages[i];
			return l_objPart.ContentDisposition != null && l_objPart.ContentDisposition.FileName != null
				? l_objPart.ContentDisposition.FileName : l_objPart.ContentType.Name;
		}

		/// <summary>
		/// Adds a header line; a null value is written empty.
		/// </summary>
		public void AddHeaderField(string fieldName, string fieldValue)
		{
			m_objMessage.Headers.Add(fieldName, fieldValue ?? "");
		}

		/// <summary>
		/// Sets the HTML body; a charset named by a meta tag in it becomes the Charset.
		/// </summary>
		public void SetHtmlBody(string html)
		{
			Match l_objMatch = Regex.Match(html, "<meta[^>]*charset\\s*=\\s*[\"']?([A-Za-z0-9_.:-]+)", RegexOptions.IgnoreCase);
			if (l_objMatch.Success)
				m_strCharset = l_objMatch.Groups[1].Value;
			m_objHtmlBody = new TextPart("html") { Text = html };
			m_bBodyChanged = true;
		}

		/// <summary>
		/// Sets the HTML body to bytes already in the given charset; they are written unchanged,
		/// labelled with that charset.
		/// </summary>
		public void SetMbHtmlBody(string charset, byte[] p_btMessageBody)
		{
			m_objHtmlBody = new TextPart("html");
			m_objHtmlBody.ContentType.Charset = charset;
			m_objHtmlBody.Content = new MimeContent(new MemoryStream(p_btMessageBody));
			m_strCharset = charset;
			m_bBodyChanged = true;
		}

		/// <summary>
		/// Adds an attachment, its type guessed from the file name's extension.
		/// </summary>
		public void AddDataAttachment(string p_strAttachmentFileName, byte[] p_btAttachmentData)
		{
			MimePart l_objPart = new MimePart(MimeTypes.GetMimeType(p_strAttachmentFileName ?? ""));
			l_objPart.Content = new MimeContent(new MemoryStream(p_btAttachmentData ?? new byte[0]));
			l_objPart.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
			if (p_strAttachmentFileName != null)
				l_objPart.FileName = p_strAttachmentFileName;
			m_lstAttachments.Add(l_objPart);
			m_bBodyChanged = true;
		}

		/// <summary>
		/// Adds a recipient; false when the address is null. A value that is not an address is
		/// listed as a group of that name with no members.
		/// </summary>
		public bool AddTo(string friendlyName, string emailAddress)
		{
			return AddRecipient(m_objMessage.To, friendlyName, emailAddress);
		}

		public bool AddCC(string friendlyName, string emailAddress)
		{
			return AddRecipient(m_objMessage.Cc, friendlyName, emailAddress);
		}

		public bool AddBcc(string friendlyName, string emailAddress)
		{
			return AddRecipient(m_objMessage.Bcc, friendlyName, emailAddress);
		}

		/// <summary>
		/// Writes the mail, 7-bit safe, to the file; false when it cannot be written.
		/// </summary>
		public bool SaveEml(string p_strEmlPath)
		{
			if (m_bBodyChanged)
				m_objMessage.Body = BuildBody();
			m_objMessage.Prepare(EncodingConstraint.SevenBit);
			try
			{
				m_objMessage.WriteTo(p_strEmlPath);
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			return true;
		}

		public void Dispose()
		{
			m_objMessage.Dispose();
		}
		#endregion Public_Methods
	}
}
