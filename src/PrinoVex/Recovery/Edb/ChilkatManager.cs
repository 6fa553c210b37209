/*
 * Builds an EML file on disk from an EdbMessage with the Chilkat email library and reports whether
 * the save succeeded. The static CreateEml copies the subject, sent date, a FlagRequest header and
 * a priority header onto a new Chilkat.Email. It then sets the body, attachments, To, CC and BCC
 * recipients and the sender in turn, and saves to the given path. Any exception is logged and
 * makes the method return false.
 */
using System;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
	internal class ChilkatManager
	{
		public ChilkatManager()
		{
		}
		internal static bool CreateEml(string	p_strEmlPath, EdbMessage p_objMessage)
		{
			bool						status			= false;
			Chilkat.Email				m_objEmail		= null;

			try
			{
				m_objEmail = new Chilkat.Email();
			
				m_objEmail.VerboseLogging	= true;
				m_objEmail.Subject			= p_objMessage.strSubject;
				DateTime	dtSentOn		= p_objMessage.SentOn;
				
				m_objEmail.EmailDate		= dtSentOn;

				//create new header fiels FlagRequest to store flag request of the mail message, used by outlook
				m_objEmail.AddHeaderField("FlagRequest", p_objMessage.FlagRequest);


				// Importance 0 becomes X-Priority 5, 1 becomes 1 and 2 becomes 3. Any other value
				// adds no priority header.
				switch (p_objMessage.Importance.ToString())
				{
					case "0":
						m_objEmail.AddHeaderField("X-Priority", "5"); //as per RFC2076 standards 
					break;
					case "1":
						m_objEmail.AddHeaderField("X-Priority", "1");
					break;
					case "2":
						m_objEmail.AddHeaderField("X-Priority", "3");
					break;
				}
				// Only one body source is used: the text body if it is non-empty, otherwise the
				// raw body bytes, otherwise the RTF string.
				if(p_objMessage.m_strMessageBody != "" && p_objMessage.m_strMessageBody != null)
				{
					EdbEngine.ObjectHolder.m_objLogFile.Info("Case 1");
					EdbEngine.ObjectHolder.m_objLogFile.Info(p_objMessage.m_strMessageBody);
					m_objEmail.Body				= p_objMessage.m_strMessageBody;
				}
				else if (p_objMessage.m_btMessageBody != null)
				{
					EdbEngine.ObjectHolder.m_objLogFile.Info("Case 2");
					System.Text.ASCIIEncoding	objASCIIEncoding	= new ASCIIEncoding();				
					// The charset read after setting the ASCII-decoded HTML is used to set the
					// body again from the raw bytes. utf-8 is used when that charset is empty or
					// null.
					m_objEmail.SetHtmlBody(objASCIIEncoding.GetString(p_objMessage.m_btMessageBody));
					string charset		= m_objEmail.Charset;
					m_objEmail.SetHtmlBody("");
					if(charset == "" || charset == null )
						m_objEmail.SetMbHtmlBody("utf-8", p_objMessage.m_btMessageBody);
					else
						m_objEmail.SetMbHtmlBody(charset, p_objMessage.m_btMessageBody);
				}
				else if (p_objMessage.RTFBody != null && p_objMessage.RTFBody != "")
				{
					EdbEngine.ObjectHolder.m_objLogFile.Info("Case 3");
					EdbEngine.ObjectHolder.m_objLogFile.Info(p_objMessage.RTFBody);
					m_objEmail.Body				= p_objMessage.RTFBody;
				}

				if (p_objMessage.objAttachment != null)
				{
					foreach(object	objTemp	in p_objMessage.objAttachment)
					{
						EdbAttachment	objAtt	= (EdbAttachment)objTemp;
						if (objAtt != null)
						{
							// Attachments whose file name is empty are skipped, and so are null
							// entries.
							if(objAtt.m_strAttachmentFileName != "")
							{
								m_objEmail.AddDataAttachment
									(objAtt.m_strAttachmentFileName, objAtt.m_btAttachmentData);
							}
						}
					}
				}

				if (p_objMessage.To != null)
				{
					for (int	nLoop = 0; nLoop < p_objMessage.To.Length; nLoop++)
					{
						EdbRecipient	recEmail	= p_objMessage.To[nLoop];

						bool	blnStatus	= false;

						// A recipient with no address gets its display name as the address as
						// well. CC and BCC follow the same rule below.
						if (recEmail.strEmail == null || recEmail.strEmail == "")
							blnStatus		= m_objEmail.AddTo(recEmail.strName, recEmail.strName);
						else
							blnStatus		= m_objEmail.AddTo(recEmail.strName, recEmail.strEmail);
					}
				}
				
				if (p_objMessage.CC != null)
				{
					for (int	nLoop = 0; nLoop < p_objMessage.CC.Length; nLoop++)
					{
						EdbRecipient	recEmail	= p_objMessage.CC[nLoop];

						bool	blnStatus	= false;

						if (recEmail.strEmail == null || recEmail.strEmail == "")
							blnStatus		= m_objEmail.AddCC(recEmail.strName, recEmail.strName);
						else
							blnStatus		= m_objEmail.AddCC(recEmail.strName, recEmail.strEmail);
					}
				}

				if (p_objMessage.BCC != null)
				{
					for (int	nLoop = 0; nLoop < p_objMessage.BCC.Length; nLoop++)
					{
						EdbRecipient	recEmail	= p_objMessage.BCC[nLoop];

						bool	blnStatus	= false;

						if (recEmail.strEmail == null || recEmail.strEmail == "")
							blnStatus		= m_objEmail.AddBcc(recEmail.strName, recEmail.strName);
						else
							blnStatus		= m_objEmail.AddBcc(recEmail.strName, recEmail.strEmail);
					}
				}

				if	(p_objMessage.From != null)
				{
					// With no address, only the sender's display name is written to From.
					if (p_objMessage.From.strEmail == null || p_objMessage.From.strEmail == "")
						m_objEmail.From	= p_objMessage.From.strName;
					else
					{
						m_objEmail.FromName		= p_objMessage.From.strName;
						m_objEmail.FromAddress	= p_objMessage.From.strEmail;
					}
				}

				// status becomes true only when SaveEml reports success. An exception raised
				// earlier leaves it false and is logged at Info level.
				status = m_objEmail.SaveEml(p_strEmlPath);
			}
			catch(Exception exc)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
			}


			return status;
		}
	}
}
