using System;
using System.IO;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
	/// <summary>
	/// Turns the mail items that the readers build into files.
	/// </summary>
	public class MailManipulator
	{
		/// <summary>
		/// Writes the mail, with its sender, recipients, subject, dates, bodies and attachments, as
		/// an .eml file at p_strEmlFilePath (a bare file name goes into p_strDestFolderPath).
		/// </summary>
		public void convertEmailItemToEml(ref Mail p_objMailItem, string p_strEmlFilePath, string p_strDestFolderPath)
		{
			MimeMessage objMessage = new MimeMessage();
			AddAddresses(objMessage.From, string.IsNullOrEmpty(p_objMailItem.SenderEmailAddress) ? p_objMailItem.SenderName : p_objMailItem.SenderEmailAddress, p_objMailItem.SenderName);
			AddAddresses(objMessage.To, p_objMailItem.To, null);
			AddAddresses(objMessage.Cc, p_objMailItem.CC, null);
			AddAddresses(objMessage.Bcc, p_objMailItem.BCC, null);
			objMessage.Subject = p_objMailItem.Subject ?? string.Empty;
			if (p_objMailItem.SentOn != DateTime.MinValue)
				objMessage.Date = p_objMailItem.SentOn;
			if (!string.IsNullOrEmpty(p_objMailItem.InternetMessageID))
				objMessage.MessageId = p_objMailItem.InternetMessageID.Trim('<', '>');

			BodyBuilder objBody = new BodyBuilder();
			objBody.TextBody = p_objMailItem.Body;
			objBody.HtmlBody = p_objMailItem.HTMLBody ?? (p_objMailItem.ByteArrHtmlBody == null ? null : System.Text.Encoding.GetEncoding(p_objMailItem.InternetCodepage > 0 ? p_objMailItem.InternetCodepage : 65001).GetString(p_objMailItem.ByteArrHtmlBody));
			if (p_objMailItem.Attachments != null)
			{
				foreach (object objItem in p_objMailItem.Attachments)
				{
					Attachment objAttachment = objItem as Attachment;
					if (objAttachment == null || objAttachment.AsArray == null)
						continue;
					MimeEntity objEntity = objBody.Attachments.Add(string.IsNullOrEmpty(objAttachment.FileName) ? "attachment" : objAttachment.FileName, objAttachment.AsArray);
					((MimePart)objEntity).ContentTransferEncoding = ContentEncoding.Base64;
					if (!string.IsNullOrEmpty(objAttachment.ContentID))
						objEntity.ContentId = objAttachment.ContentID;
				}
			}
			objMessage.Body = objBody.ToMessageBody();

			string strPath = p_strEmlFilePath.IndexOfAny(new char[] { '\\', '/' }) >= 0 || string.IsNullOrEmpty(p_strDestFolderPath) ? p_strEmlFilePath : Path.Combine(p_strDestFolderPath, p_strEmlFilePath);
			// Lines end in CR LF as RFC 5322 has them (MimeKit's default is the platform's); attachments go in base64, so they keep their bytes.
			FormatOptions objFormat = FormatOptions.Default.Clone();
			objFormat.NewLineFormat = NewLineFormat.Dos;
			objMessage.WriteTo(objFormat, strPath);
		}

		private static void AddAddresses(InternetAddressList p_objList, string p_strAddresses, string p_strName)
		{
			if (string.IsNullOrEmpty(p_strAddresses))
				return;
			foreach (string strAddress in p_strAddresses.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				InternetAddress objAddress;
				if (InternetAddress.TryParse(strAddress.Trim(), out objAddress))
				{
					if (!string.IsNullOrEmpty(p_strName) && string.IsNullOrEmpty(objAddress.Name))
						objAddress.Name = p_strName;
					p_objList.Add(objAddress);
				}
				else
					p_objList.Add(new MailboxAddress(strAddress.Trim(), string.Empty));
			}
		}
	}
}
