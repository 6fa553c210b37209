/*
 * Builds a TORTEZA Mail from one message record, supplied as a dictionary that maps column names
 * to value lists, and reads element 0 of each list. SetMessageTableFields has two branches. When
 * an F6659 value is present, it extracts raw EML bytes through Stm, writes them to a temporary
 * file with CreateEml and parses that file with Chilkat in ConvertEmlToEdbMsgObj. Otherwise it
 * reads the columns one by one into the Mail passed in, mostly each inside its own try.
 * SetMessageTableFields_2013 walks named columns into m_oMail and hands property blobs to
 * SetProperties_2013, while SetPropertiesFromViewTable fills gaps in m_oMail from a view row. The
 * caller must set m_oMail and m_messageID before these run, and the stop flag in m_appVariables
 * can abort the long steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TORTEZA.SysMessagingItems;
using log4net;


namespace PrinoVex.Recovery.Edb
{
	/// <summary>
	/// Per-message worker: the property wrappers hold values that some parsing steps consult
	/// (strSubject, From, Importance), while most parsed data is written to the Mail passed by
	/// reference or to m_oMail.
	/// </summary>
	public class EmailItemWorker
	{
		//variables
		private EdbEngine.ApplicationVariables m_appVariables;
		internal static ILog m_objLogFile = LogManager.GetLogger("");

		/// <summary>
		/// Target of SetMessageTableFields_2013, SetProperties_2013 and SetPropertiesFromViewTable;
		/// none of them creates it, so the caller must assign it first.
		/// </summary>
		internal Mail m_oMail;
		internal EdbEngine.EdbMessageOffset m_edbMessageOffset;
		/// <summary>
		/// Replaced with a new list whenever attachment ids are found; gets one AttachmentOffset
		/// per attachment that was read, in the same order the attachments were added to the mail.
		/// </summary>
		internal ArrayList m_attachOffsetList;
		/// <summary>
		/// Message identifier written into each AttachmentOffset and copied into the MailID when a
		/// MessageId column is seen; set by the caller.
		/// </summary>
		internal string m_messageID;

		private string m_Subject = null;
		private EdbRecipient[] m_objTo;
		private EdbRecipient[] m_objCC;
		private EdbRecipient[] m_objBCC;
		private EdbRecipient m_objFrom;
		private string m_strSenderEmail;
		private string m_mailBoxID;

		private DateTime m_SentOn;

		private string m_RTFBody;

		private int m_Importance;

		internal string m_Body = null;
		internal EdbAttachment[] objAttachment;

		private string m_strMessageID;

		private string m_strTransportHeader;
		/// <summary>
		/// A non-empty value here blocks SetMessageTableFields from taking the subject (S70) and
		/// the size (Le08) from the columns.
		/// </summary>
		public string strSubject
		{
			get
			{
				return m_Subject;
			}
			internal set
			{
				m_Subject = value;
			}
		}

		public EdbRecipient[] To
		{
			get
			{
				return m_objTo;
			}
			internal set
			{
				m_objTo = value;
			}
		}

		public EdbRecipient[] CC
		{
			get
			{
				return m_objCC;
			}
			internal set
			{
				m_objCC = value;
			}
		}

		public EdbRecipient[] BCC
		{
			get
			{
				return m_objBCC;
			}
			internal set
			{
				m_objBCC = value;
			}
		}

		/// <summary>
		/// When set, its name and email seed the sender fields in SetMessageTableFields before the
		/// N67b6 column is decoded.
		/// </summary>
		public EdbRecipient From
		{
			get
			{
				return m_objFrom;
			}
			internal set
			{
				m_objFrom = value;
			}
		}

		public string strSenderEmail
		{
			get
			{
				return m_strSenderEmail;
			}
			internal set
			{
				m_strSenderEmail = value;
			}
		}

		public string strMailBoxID
		{
			get
			{
				return m_mailBoxID;
			}
			internal set
			{
				m_mailBoxID = value;
			}
		}

		public DateTime SentOn
		{
			get
			{
				return m_SentOn;
			}
			set
			{
				m_SentOn = value;
			}
		}

		public string RTFBody
		{
			get
			{
				return m_RTFBody;
			}
			set
			{
				m_RTFBody = value;
			}
		}

		/// <summary>
		/// SetMessageTableFields stores the parsed L26 value plus one here before copying it to the
		/// mail.
		/// </summary>
		public int Importance
		{
			get
			{
				return m_Importance;
			}
			set
			{
				m_Importance = value;
			}
		}

		public string MessageBody
		{
			get
			{
				return m_Body;
			}
			internal set
			{
				m_Body = value;
			}
		}

		public EdbAttachment[] Attachments
		{
			get
			{
				return objAttachment;
			}
			internal set
			{
				objAttachment = value;
			}
		}

		/// <summary>
		/// The application variables supply the Stm path, the stop flag and the mailbox table used
		/// by the parsing methods.
		/// </summary>
		public EmailItemWorker(EdbEngine.ApplicationVariables p_appVariables)
		{
			m_appVariables = p_appVariables;
		}

		public string strMessageID
		{
			get
			{
				return m_strMessageID;
			}
			internal set
			{
				m_strMessageID = value;
			}
		}

		public string strTransportHeader
		{
			get
			{
				return m_strTransportHeader;
			}
			internal set
			{
				m_strTransportHeader = value;
			}
		}
		/// <summary>
		/// Writes the EML bytes to a temporary file, loads that file into a Chilkat Email and
		/// copies attachments, recipients, sender, date, subject, size, bodies and header into the
		/// mail. Any exception is swallowed, which leaves the mail partly filled. The temporary
		/// path is returned in every case, and the file is deleted only when loading succeeded and
		/// the end of the copy was reached.
		/// </summary>
		private string ConvertEmlToEdbMsgObj(object p_objEmldata, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
		{
			string emlPath = null;
			int i = 0;
			int cntAttach = 0;
			try
			{
				// Passing true makes CreateEml cast the object to byte[]; if that cast fails
				// CreateEml returns "", and LoadEml is given an empty path.
				emlPath = CreateEml(p_objEmldata, true);
				Chilkat.Email chilkatEmail = new Chilkat.Email();
				if (chilkatEmail.LoadEml(emlPath))
				{

					cntAttach = chilkatEmail.NumAttachments;
					// The Attachments list is replaced only when the EML has at least one
					// attachment; otherwise whatever the mail held is kept.
					if (cntAttach > 0)
					{
						p_emailItem.Attachments = new ArrayList();
						for (i = 0; i < cntAttach; i++)
						{
							Attachment objAttachment = new Attachment();
							objAttachment.FileName = chilkatEmail.GetAttachmentFilename(i);
							try
							{
								// Extension lookup failures are ignored so that an attachment with
								// an unusual file name is still added.
								if (!string.IsNullOrEmpty(objAttachment.FileName))
									objAttachment.Extension = System.IO.Path.GetExtension(objAttachment.FileName);
							}
							catch
							{ }

							objAttachment.AsArray = chilkatEmail.GetAttachmentData(i);
							if (objAttachment.AsArray != null)
								objAttachment.FileSize = objAttachment.AsArray.Length;

							objAttachment.ContentID = chilkatEmail.GetAttachmentContentID(i);

							p_emailItem.Attachments.Add(objAttachment);
						}
					}

					// cntAttach is reused as the count for each recipient kind in turn.
					cntAttach = chilkatEmail.NumBcc;

					if (cntAttach > 0)
					{
						for (i = 0; i < cntAttach; i++)
						{
							// Appends to whatever BCC already holds. For example, an empty BCC
							// with Bcc entries a and b becomes "a;b;" and then "a;b" after
							// TrimEnd.
							p_emailItem.BCC = p_emailItem.BCC + chilkatEmail.GetBcc(i) + ";";
						}

						if (!string.IsNullOrEmpty(p_emailItem.BCC))
							p_emailItem.BCC = p_emailItem.BCC.TrimEnd(';');
					}

					cntAttach = chilkatEmail.NumCC;
					if (cntAttach > 0)
					{
						for (i = 0; i < cntAttach; i++)
						{
							p_emailItem.CC = p_emailItem.CC + chilkatEmail.GetCC(i) + ";";
						}

						if (!string.IsNullOrEmpty(p_emailItem.CC))
							p_emailItem.CC = p_emailItem.CC.TrimEnd(';');
					}

					cntAttach = chilkatEmail.NumTo;
					if (cntAttach > 0)
					{
						for (i = 0; i < cntAttach; i++)
						{
							p_emailItem.To = p_emailItem.To + chilkatEmail.GetTo(i) + ";";
						}

						if (!string.IsNullOrEmpty(p_emailItem.To))
							p_emailItem.To = p_emailItem.To.TrimEnd(';');
					}

					// Sender name and address are overwritten only when the From header is
					// non-empty.
					if (!string.IsNullOrEmpty(chilkatEmail.From))
					{
						p_emailItem.SenderEmailAddress = chilkatEmail.FromAddress;
						p_emailItem.SenderName = chilkatEmail.FromName;
					}

					// The EML carries one date, so the received time mirrors the sent time.
					if (p_objEmldata != null)
					{
						p_emailItem.SentOn = chilkatEmail.EmailDate;
						p_emailItem.ReceivedDateTime = p_emailItem.SentOn;
					}

					// NUL characters in the subject become spaces.
					p_emailItem.Subject = chilkatEmail.Subject.Replace('\0', ' ');

					try
					{
						p_emailItem.Size = chilkatEmail.Size;
					}
					catch (Exception ex)
					{ }

					if (chilkatEmail.HasPlainTextBody())
						p_emailItem.Body = chilkatEmail.GetPlainTextBody();

					// The HTML is wrapped when its tags are missing, so "<p>hi</p>" becomes
					// "<html><p>hi</p></html>". The Contains check is case-sensitive, so a body
					// with "<HTML>" still gets the lowercase tags added. The result is stored as
					// UTF-8 bytes.
					if (chilkatEmail.HasHtmlBody())
					{
						string HtmlBody = null;
						HtmlBody = chilkatEmail.GetHtmlBody();
						if (!string.IsNullOrEmpty(HtmlBody))
						{
							if (!HtmlBody.Contains("<html>"))
								HtmlBody = "<html>" + HtmlBody;
							if (!HtmlBody.Contains("</html>"))
								HtmlBody = HtmlBody + "</html>";
							p_emailItem.ByteArrHtmlBody = new System.Text.UTF8Encoding().GetBytes(HtmlBody);
						}
					}

					p_emailItem.TransportMessageHeader = chilkatEmail.Header;

					if (System.IO.File.Exists(emlPath))
						System.IO.File.Delete(emlPath);
				}
			}
			catch (Exception ex)
			{

			}
			return emlPath;
		}

		/// <summary>
		/// Returns true once every step has run without an exception escaping to the outer handler.
		/// It returns false when the dictionary is null, when the stop flag is raised, or when an
		/// outer exception occurs. A byte[] cell is recognised by its runtime type name and is then
		/// used raw or turned into hex, depending on the column.
		/// </summary>
		internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
		{
			bool blnRetVal = false;
			string strValue = "";
			p_strEmlPath = "";
			System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
			System.Text.UnicodeEncoding Unicodeencoding = new System.Text.UnicodeEncoding();
			ArrayList arlstTempValue = null;
			EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
			if (p_dictColVal == null)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields()");
				return false;
			}
			try
			{
				p_emailItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.ipmMail;
				#region "Get EML from Stm"
				// A byte[] value becomes uppercase hex without dashes, so {0x0A, 0xFF} gives
				// "0AFF".
				if (p_dictColVal.ContainsKey("F6659"))
				{

					arlstTempValue = p_dictColVal["F6659"];
					if (arlstTempValue != null)
					{
						if (arlstTempValue[0] != null)
						{
							if (arlstTempValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
								strValue = BitConverter.ToString(((byte[])(arlstTempValue[0]))).Replace("-", "");
							else
								strValue = arlstTempValue[0].ToString();
						}
					}
				}

				// A non-empty value means the whole message is taken from the Stm file, and none
				// of the column-by-column branch below runs.
				if (strValue != "")
				{
					F6659 f6659 = new F6659();
					f6659.Init(strValue);
					byte[] arrMessage = null;
					p_dictColVal.TryGetValue("T836e", out arlstTempValue);
					// The stop flag is checked before and after the extraction, and the method
					// returns false without filling the mail further.
					if (m_appVariables.isStopEventRaised)
						return false;
					Stm.ExtractEml(ref f6659, out arrMessage, m_appVariables.strStmPath);
					if (m_appVariables.isStopEventRaised)
						return false;
					p_strEmlPath = ConvertEmlToEdbMsgObj(arrMessage, ref p_emailItem);
					EdbEngine.ObjectHolder.m_objLogFile.Info("Message In Stm!!!");
				}
				#endregion
				else
				{
					string strTemp = "";

					#region "Html"

					// A byte[] HTML value is used directly; any other value is treated as hex text
					// and converted to bytes.
					try
					{
						if (p_dictColVal.ContainsKey("N1013"))
						{
							arlstTempValue = null;
							arlstTempValue = p_dictColVal["N1013"];
							if (arlstTempValue[0] != null)
							{
								if (arlstTempValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
									p_emailItem.ByteArrHtmlBody = (byte[])arlstTempValue[0];
								else
									p_emailItem.ByteArrHtmlBody = EdbHelper.HexStringToByteArray(arlstTempValue[0].ToString());
							}
						}
					}
					catch (Exception)
					{
					}
					#endregion

					try
					{
						// S1000 is used as the plain body only when no HTML body was found. A
						// byte[] value is stored as hex text rather than being decoded, and the
						// raw value is also logged.
						if (p_emailItem.ByteArrHtmlBody == null)
						{
							arlstTempValue = null;
							if (p_dictColVal.ContainsKey("S1000"))
							{
								arlstTempValue = p_dictColVal["S1000"];
								if (arlstTempValue[0] != null)
								{
									EdbEngine.ObjectHolder.m_objLogFile.Info("Ascii Html");
									EdbEngine.ObjectHolder.m_objLogFile.Info(arlstTempValue[0].ToString());
									if (arlstTempValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
										p_emailItem.Body = BitConverter.ToString(((byte[])(arlstTempValue[0]))).Replace("-", "");
									else
										p_emailItem.Body = arlstTempValue[0].ToString();
								}
							}
						}
					}
					catch (Exception)
					{
					}
					#region "Body Ascii"
					try
					{
						// N827b is a fallback used only when there is neither an HTML nor a plain
						// body. Its bytes are decoded as ASCII, so any byte above 0x7F becomes
						// '?'.
						if (p_emailItem.ByteArrHtmlBody == null && (p_emailItem.Body == null || p_emailItem.Body == ""))
						{
							arlstTempValue = null;
							if (p_dictColVal.ContainsKey("N827b"))
							{
								arlstTempValue = p_dictColVal["N827b"];
								if (arlstTempValue[0] != null)
								{
									try
									{
										byte[] tmpByteArray = null;
										if (arlstTempValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
											tmpByteArray = (byte[])arlstTempValue[0];
										else
											tmpByteArray = EdbHelper.HexStringToByteArray(arlstTempValue[0].ToString());
										if (tmpByteArray != null)
											p_emailItem.Body = encoding.GetString(tmpByteArray);
										tmpByteArray = null;
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
					catch (Exception)
					{
					}
					#endregion
					#region RTF Body
					try
					{
						// The last body fallback: under the same condition, N1009 is decompressed
						// by LzfuDecoderVersion2 and stored as the RTF body only when decoding
						// succeeds.
						if (p_emailItem.ByteArrHtmlBody == null && (p_emailItem.Body == null || p_emailItem.Body == ""))
						{
							arlstTempValue = null;
							if (p_dictColVal.ContainsKey("N1009"))
							{
								arlstTempValue = p_dictColVal["N1009"];
								if (arlstTempValue[0] != null)
								{
									try
									{

										EdbEngine.ObjectHolder.m_objLogFile.Info("RTF");
										byte[] tmpByteArray = null;
										if (arlstTempValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
											tmpByteArray = (byte[])arlstTempValue[0];
										else
											tmpByteArray = EdbHelper.HexStringToByteArray(arlstTempValue[0].ToString());
										string strRTFTmp = "";
										if (LzfuDecoderVersion2(tmpByteArray, out strRTFTmp))
											p_emailItem.RTFBody = strRTFTmp;
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
					catch (Exception)
					{
					}
					#endregion

					try
					{
						if (p_dictColVal.ContainsKey("S70"))
						{
							arlstTempValue = p_dictColVal["S70"];
							// The subject is taken only while this worker's strSubject is empty,
							// and NULs are replaced with spaces.
							if (arlstTempValue[0] != null && string.IsNullOrEmpty(strSubject))
							{
								strTemp = arlstTempValue[0].ToString();
								p_emailItem.Subject = strTemp;
								p_emailItem.Subject = p_emailItem.Subject.Replace('\0', ' ');
							}
						}
					}
					catch (Exception)
					{ }


					try
					{
						if (p_dictColVal.ContainsKey("Le08"))
						{
							arlstTempValue = p_dictColVal["Le08"];
							// Size uses the same strSubject guard; a value that is not a number
							// throws and is silently ignored.
							if (arlstTempValue[0] != null && string.IsNullOrEmpty(strSubject))
							{
								strTemp = arlstTempValue[0].ToString();
								p_emailItem.Size = Convert.ToInt32(strTemp);
							}
						}
					}
					catch (Exception)
					{ }
					try
					{
						ArrayList arlstValue = null;
						// The stored importance is incremented by one, so 0 becomes 1 and 2
						// becomes 3. A missing column or a null value gives 1, while an empty
						// string leaves the mail's importance unchanged.
						if (p_dictColVal.TryGetValue("L26", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								string strIMPORTANCEValue = arlstValue[0].ToString();
								if (strIMPORTANCEValue != null && strIMPORTANCEValue != "")
								{
									this.Importance = int.Parse(strIMPORTANCEValue);
									this.Importance = this.Importance + 1;
									p_emailItem.Importance = Importance;
								}
							}
							else
							{
								p_emailItem.Importance = 1;
							}
						}
						else
						{
							p_emailItem.Importance = 1;
						}
					}
					catch (Exception)
					{ }

					#region Flag Status
					// The four flag-status columns are tried in order L8076, L80cb, L8120, L8146,
					// and each successful parse overwrites the last, so the last one present wins.
					// For example, L8076=1 and L8146=2 give 2.
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("L8076", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagStatus = int.Parse(strTemp);
								}
							}
						}
					}
					catch (Exception)
					{ }
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("L80cb", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagStatus = int.Parse(strTemp);
								}
							}
						}
					}
					catch (Exception)
					{ }
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("L8120", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagStatus = int.Parse(strTemp);
								}
							}
						}
					}
					catch (Exception)
					{ }
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("L8146", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagStatus = int.Parse(strTemp);
								}
							}
						}
					}
					catch (Exception)
					{ }
					#endregion

					#region Flag Request
					// As with flag status, S802a overwrites S8027 when both hold text.
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("S8027", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagRequest = strTemp;
								}
							}
						}
					}
					catch (Exception)
					{ }
					try
					{
						ArrayList arlstValue = null;
						if (p_dictColVal.TryGetValue("S802a", out arlstValue))
						{
							if (arlstValue[0] != null)
							{
								strTemp = arlstValue[0].ToString();
								if (!string.IsNullOrEmpty(strTemp))
								{
									p_emailItem.FlagRequest = strTemp;
								}
							}
						}
					}
					catch (Exception)
					{ }
					#endregion

					// Attachment ids are parsed from N67b3, and both the mail's Attachments and
					// m_attachOffsetList are reset. If the stop flag is raised inside the loop,
					// the method returns false with the attachments read so far already added.
					try
					{
						if (p_dictColVal.ContainsKey("N67b3"))
						{
							ArrayList arlstValue = null;
							arlstValue = p_dictColVal["N67b3"];
							if (arlstValue[0] != null)
							{
								EdbEngine.ObjectHolder.m_objLogFile.Info("N67b3 attachments");
								strTemp = arlstValue[0].ToString();
								string[] arrArrayStrID = null;
								if (EdbAttachment.GetAttachmentIds(strTemp, out arrArrayStrID))
								{
									if (arrArrayStrID != null)
									{
										if (arrArrayStrID != null && arrArrayStrID.Length > 0)
										{
											m_attachOffsetList = new ArrayList();
											p_emailItem.Attachments = new ArrayList();
											EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment cnt " + arrArrayStrID.Length);
											for (int i = 0; i < arrArrayStrID.Length; i++)
											{
												if (m_appVariables.isStopEventRaised)
													return false;
												TORTEZA.SysMessagingItems.Attachment attchmentObj = null;
												// When the table is "Msg", the lookup is given
												// "1-23" as the table name; any other table name is
												// passed through as it is.
												if (p_strTableName == "Msg")
													EdbAttachment.GetAttachment(arrArrayStrID[i], false, "1-23", out attchmentObj, m_appVariables);
												else
													EdbAttachment.GetAttachment(arrArrayStrID[i], false, p_strTableName, out attchmentObj, m_appVariables);

												if (attchmentObj != null)
												{
													// The id goes into the last slot of AttachmentID,
													// and the offset record keeps table, id, message id
													// and file name so the attachment can be found
													// again.
													attchmentObj.Attachment_ID = new TORTEZA.SysMessagingItems.AttachmentID("", "", "", "", arrArrayStrID[i]);
													p_emailItem.Attachments.Add(attchmentObj);
													EdbEngine.AttachmentOffset attchOffset = new EdbEngine.AttachmentOffset(p_strTableName, arrArrayStrID[i], m_messageID, attchmentObj.FileName);
													m_attachOffsetList.Add(attchOffset);
												}
												else
													EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
											}
											EdbEngine.ObjectHolder.m_objLogFile.Info("Return from attachment");
										}
									}
								}
							}
						}
					}
					catch (Exception)
					{ }


					// The value is parsed as a Windows FILETIME count and converted to local time;
					// for example "0" gives 1601-01-01 UTC shifted to the local zone. A year
					// starting with "8" is only logged, and the value is kept. A parse failure
					// logs this worker's SentOn, not the mail's.
					if (p_dictColVal.TryGetValue("T836e", out arlstTempValue))
					{
						try
						{
							if (arlstTempValue[0] != null)
							{
								string strDate = arlstTempValue[0].ToString();
								p_emailItem.SentOn = DateTime.FromFileTime(long.Parse(strDate));
								p_emailItem.ReceivedDateTime = p_emailItem.SentOn;
								int i = p_emailItem.SentOn.Year;
								if (i.ToString().StartsWith("8"))
								{
									EdbEngine.ObjectHolder.m_objLogFile.Info("wrong date");
								}
								else
								{
									EdbEngine.ObjectHolder.m_objLogFile.Info("date");
								}
							}
						}
						catch (Exception ex)
						{
							EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
							EdbEngine.ObjectHolder.m_objLogFile.Info("Sent on " + SentOn.ToString());
						}
					}
					#region "From. value"
					// The recipient data is used only when its hex text is non-empty and does not
					// start with "0000"; EdbRecipient.GetRecepients then fills the mail from it.
					if (p_dictColVal.ContainsKey("N67b4"))
					{
						try
						{
							ArrayList arlstValue = null;
							arlstValue = p_dictColVal["N67b4"];
							if (arlstValue[0] != null)
							{
								if (arlstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
									strTemp = BitConverter.ToString(((byte[])(arlstValue[0]))).Replace("-", "");
								else
									strTemp = arlstValue[0].ToString();

								if (strTemp.StartsWith("0000") == false && strTemp != "")
								{
									EdbRecipient.GetRecepients(strTemp, ref p_emailItem);
								}
							}
						}
						catch (Exception)
						{ }
					}
					#endregion
					#region "From name"
					// Sender fields are first seeded from this.From, then N67b6 is decoded with
					// the code page taken from L3fde. The L3fde lookup uses the indexer, so a
					// missing key throws and the sender stays as seeded.
					try
					{
						string strFromName = "";
						string strFromEmail = "";
						if (this.From != null)
						{
							strFromName = this.From.strName;
							p_emailItem.SenderName = strFromName;
							strFromEmail = this.From.strEmail;
							p_emailItem.SenderEmailAddress = strFromEmail;
						}
						if (p_dictColVal.ContainsKey("N67b6"))
						{
							ArrayList arlstValue = null;
							arlstValue = p_dictColVal["N67b6"];
							if (arlstValue[0] != null)
							{
								EdbRecipient objRecipient = null;
								EdbEngine.ObjectHolder.m_objLogFile.Info("From");
								ArrayList arlstValueTmpCodePage = null;
								EdbEngine.ObjectHolder.m_objLogFile.Info(arlstValue[0].ToString());
								byte[] tmpByteArray = null;
								if (arlstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
									tmpByteArray = (byte[])arlstValue[0];
								else
									tmpByteArray = EdbHelper.HexStringToByteArray(arlstValue[0].ToString());

								arlstValueTmpCodePage = p_dictColVal["L3fde"];
								if (arlstValueTmpCodePage != null && arlstValueTmpCodePage[0] != null)
								{
									p_emailItem.InternetCodepage = int.Parse(arlstValueTmpCodePage[0].ToString());
								}
								if (N67b6.GetFromValueWithCodePage(tmpByteArray, out objRecipient, p_emailItem.InternetCodepage))
								{
									// SenderName takes the decoded email when it is present and
									// falls back to the decoded name.
									if (objRecipient.strEmail != "")
										p_emailItem.SenderName = objRecipient.strEmail;
									else
										p_emailItem.SenderName = objRecipient.strName;
									p_emailItem.SenderEmailAddress = objRecipient.strEmail;
									if (strFromName != "" && strFromName != this.From.strName)
										p_emailItem.SenderName = strFromName;
								}
							}
						}

						// NULs at either end of the sender name are trimmed.
						if (!string.IsNullOrEmpty(p_emailItem.SenderName))
							p_emailItem.SenderName = p_emailItem.SenderName.Trim('\0');

					}
					catch (Exception)
					{ }
					#endregion

					if (p_dictColVal.TryGetValue("S7d", out arlstTempValue))
					{
						try
						{
							if (arlstTempValue[0] != null)
								p_emailItem.TransportMessageHeader = arlstTempValue[0].ToString();
						}
						catch (Exception ex)
						{
							EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
							EdbEngine.ObjectHolder.m_objLogFile.Info("TransportMessageHeader " + SentOn.ToString());
						}
					}
				}
				// Reaching this point counts as success even when individual column blocks above
				// failed and were ignored.
				blnRetVal = true;
			}
			catch (Exception ex1)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex1.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex1.StackTrace);
			}
			return blnRetVal;
		}

		/// <summary>
		/// Fills m_oMail from a view row. A missing column makes the DataRow indexer throw, which
		/// is logged and skips the remaining fields. A DBNull cell passes the != null checks; its
		/// empty text then fails DateTime.Parse in the same way.
		/// </summary>
		internal void SetPropertiesFromViewTable(DataRow p_dtRow)
		{
			try
			{
				if (p_dtRow != null)
				{
					// The row date is used only when the parsed SentOn is before 1950; for
					// example, the default DateTime has year 1.
					if (m_oMail.SentOn.Year < 1950 && p_dtRow["Date"] != null)
					{
						m_oMail.SentOn = DateTime.Parse(p_dtRow["Date"].ToString());
						m_oMail.ReceivedDateTime = m_oMail.SentOn;
					}
					if (p_dtRow["Subject"] != null)
					{
						// The subject is always replaced from the row when the cell is present,
						// and NULs become spaces.
						m_oMail.Subject = p_dtRow["Subject"].ToString();
						m_oMail.Subject = m_oMail.Subject.Replace('\0', ' ');
					}

					if (string.IsNullOrEmpty(m_oMail.SenderEmailAddress) && p_dtRow["From"] != null)
					{
						m_oMail.SenderEmailAddress = p_dtRow["From"].ToString();
					}

					if (string.IsNullOrEmpty(m_oMail.InternetMessageID) && p_dtRow["MessageID"] != null)
					{
						m_oMail.InternetMessageID = p_dtRow["MessageID"].ToString();
					}
					// Size is applied only when the cell's text is non-empty.
					if (p_dtRow["Size"] != null && !string.IsNullOrEmpty(p_dtRow["Size"].ToString()))
						m_oMail.Size = Convert.ToInt32(p_dtRow["Size"].ToString());
				}
			}
			catch (Exception ex)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
			}
		}
		/// <summary>
		/// Writes the raw bytes to a new file at the path from EdbHelper.GenerateEmlPath and
		/// returns that path. Null data produces an empty file. A non-raw request or any exception
		/// returns "".
		/// </summary>
		private string CreateEml(object p_objEmlData, bool p_boolIsRaw)
		{
			string retVal = "";
			try
			{
				if (p_boolIsRaw)
				{
					byte[] emlData = (byte[])p_objEmlData;
					retVal = EdbHelper.GenerateEmlPath();

					System.IO.FileStream fileStream = new System.IO.FileStream(retVal, System.IO.FileMode.Create);
					System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fileStream);
					if (emlData != null)
						writer.Write(emlData);
					writer.Close();
				}
			}
			catch (Exception ex)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
				retVal = "";
			}

			return retVal;
		}

		/// <summary>
		/// Like SetMessageTableFields but column-name driven, writing into m_oMail rather than
		/// p_emailItem; only the class type goes to p_emailItem. Each column is handled inside its
		/// own try, so a bad column is logged and the loop continues. It returns true unless the
		/// dictionary is null or an outer exception occurs, and p_strEmlPath is only ever set to
		/// "".
		/// </summary>
		internal bool SetMessageTableFields_2013(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath, ref TORTEZA.SysMessagingItems.Mail p_emailItem, string p_strMailBoxID)
		{
			bool blnRetVal = false;
			System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
			System.Text.UnicodeEncoding Unicodeencoding = new System.Text.UnicodeEncoding();
			int internetCodepage = 1252;
			int bodytype = 3;//default value for compressed rtf not available as it is not in byte form
			ArrayList arlstTempValue = null;
			TORTEZA.SysMessagingItems.MailID objMessageID = null;
			TORTEZA.SysMessagingItems.FolderID objFolderID = null;
			byte[] brrTemp = null;
			EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
			p_strEmlPath = "";
			if (p_dictColVal == null)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields_2013()");
				return false;
			}


			try
			{
				p_emailItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.ipmMail;
				objMessageID = new TORTEZA.SysMessagingItems.MailID();
				objFolderID = new TORTEZA.SysMessagingItems.FolderID();

				ArrayList arlstValue = null;
				//Codepage & bodytype
				if (p_dictColVal.ContainsKey("CodePage"))
				{
					arlstValue = p_dictColVal["CodePage"];
					if (arlstValue != null)
					{
						try
						{
							internetCodepage = Convert.ToInt32(arlstValue[0].ToString());
						}
						catch (Exception)
						{
							internetCodepage = 1252;
						}
						m_oMail.InternetCodepage = internetCodepage;
					}
				}

				if (p_dictColVal.ContainsKey("BodyType"))
				{
					arlstValue = p_dictColVal["BodyType"];
					if (arlstValue != null)
					{
						try
						{
							bodytype = Convert.ToInt32(arlstValue[0].ToString());
						}
						catch (Exception)
						{
							bodytype = 3;
						}
						m_oMail.BodyFormat = bodytype;
					}
				}
				// Dictionary enumeration order decides which column wins when two columns write
				// the same field, as Content and NativeBody do.
				foreach (string strColumn in p_dictColVal.Keys)
				{

					arlstValue = p_dictColVal[strColumn];
					try
					{
						string strTmp;
						switch (strColumn)
						{
							case "DateSent":
								m_oMail.SentOn = DateTime.Parse(arlstValue[0].ToString());
								break;
							case "DateReceived":
								m_oMail.ReceivedDateTime = DateTime.Parse(arlstValue[0].ToString());
								break;
							// Only "true", in any case, marks the message as read; any other value
							// leaves it unread.
							case "IsRead":
								if (arlstValue[0].ToString().ToLower().Equals("true"))
									m_oMail.UnRead = false;
								else
									m_oMail.UnRead = true;
								break;
							case "MessageFlagsActual":
								m_oMail.Flags = int.Parse(arlstValue[0].ToString());
								break;
							// Decoding is tried in three ways: LZFu data detected by EdbHelper,
							// then a first byte of 0x18 decompressed and hex-encoded, then plain
							// text in the mail's code page. BodyFormat 1 stores the text as plain,
							// 2 as RTF, and any other value as HTML.
							case "Content":
							case "NativeBody":
								strTmp = "";
								if (arlstValue[0] != null)
								{
									if (arlstValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
										brrTemp = (byte[])arlstValue[0];
									else
										brrTemp = EdbHelper.HexStringToByteArray(arlstValue[0].ToString());
									if (brrTemp != null)
									{
										if (EdbHelper.isLzfuDecoderVersion2Data(brrTemp))
											EdbHelper.LzfuDecoderVersion2(brrTemp, out strTmp);
										else
										{
											if (brrTemp[0] == 0x18) //means raw compressed RTF
											{
												byte[] btDecompressRTFData = null;
												EdbHelper.DecompressWin2k3(ref brrTemp, out btDecompressRTFData);
												if (btDecompressRTFData != null)
													strTmp = BitConverter.ToString(btDecompressRTFData).Replace("-", "");

											}
											else
											{
												// An unsupported code page makes
												// Encoding.GetEncoding throw, and the column's catch
												// then leaves the body unset.
												System.Text.Encoding enc = System.Text.Encoding.GetEncoding(m_oMail.InternetCodepage);
												if (enc != null)
													strTmp = enc.GetString(brrTemp);
											}
										}
									}
								}

								switch (m_oMail.BodyFormat)
								{
									case 1:
										m_oMail.Body = strTmp;
										break;
									case 2:
										m_oMail.RTFBody = strTmp;
										break;
									default:
										m_oMail.HTMLBody = strTmp;
										break;
								}
								break;
							// The importance is incremented by one, so a stored 1 becomes 2.
							case "Importance":
								try
								{
									m_oMail.Importance = int.Parse(arlstValue[0].ToString());
									m_oMail.Importance = m_oMail.Importance + 1;
								}
								catch (Exception ex)
								{
									EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
									EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
								}
								break;
							// Both blob kinds feed SetProperties_2013, so a later blob can
							// overwrite fields set by an earlier one, except where
							// SetProperties_2013 only fills empty fields.
							case "PropertyBlob":
								brrTemp = null;
								if (arlstValue[0] != null)
								{
									if (arlstValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
										brrTemp = (byte[])arlstValue[0];
									else
										brrTemp = EdbHelper.HexStringToByteArray(arlstValue[0].ToString());
								}
								//Read propertyblob
								if (brrTemp != null)
									SetProperties_2013(brrTemp, p_strMailBoxID);
								break;
							case "OffPagePropertyBlob":
								brrTemp = null;
								if (arlstValue[0] != null)
								{
									if (arlstValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
										brrTemp = (byte[])arlstValue[0];
									else
										brrTemp = EdbHelper.HexStringToByteArray(arlstValue[0].ToString());
								}
								//Read offpropertyblob
								if (brrTemp != null)
									SetProperties_2013(brrTemp, p_strMailBoxID);
								break;
							// The column value itself is ignored; the MailID takes m_messageID.
							case "MessageId":
								objMessageID.m_strMailID = m_messageID;
								break;
							case "FolderId":
								objFolderID.m_strFolderID = arlstValue[0].ToString();
								objMessageID.m_objFolderID = objFolderID;
								break;
							// The attachment table name is built from this worker's strMailBoxID
							// property, not from p_strMailBoxID; a mailbox id "101" gives
							// "Attachment_101". The lists are reset only when ids were parsed.
							case "SubobjectsBlob":
								ArrayList arlstValueSubobjectsBlob = null;
								string[] arrArrayStrID = null;
								TORTEZA.SysMessagingItems.Attachment objAttachment = null;

								try
								{
									arlstValueSubobjectsBlob = p_dictColVal["SubobjectsBlob"];
									if (arlstValueSubobjectsBlob[0] != null)
									{
										string strTemp = string.Empty;
										if (arlstValueSubobjectsBlob[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
											strTemp = BitConverter.ToString(((byte[])(arlstValueSubobjectsBlob[0]))).Replace("-", "");
										else
											strTemp = arlstValueSubobjectsBlob[0].ToString();
										arrArrayStrID = null;
										if (!string.IsNullOrEmpty(strTemp))
											EdbAttachment.GetAttachmentIds_2013(strTemp, out arrArrayStrID);
										if (arrArrayStrID != null)
										{
											m_oMail.Attachments = new ArrayList();
											m_attachOffsetList = new ArrayList();
											for (int i = 0; i < arrArrayStrID.Length; i++)
											{
												objAttachment = null;
												string strTableNameTmp = "Attachment_" + strMailBoxID;
												EdbAttachment.GetAttachment_2013(arrArrayStrID[i], strMailBoxID, false, strTableNameTmp, out objAttachment, m_appVariables);
												if (objAttachment != null)
												{
													objAttachment.Attachment_ID = new TORTEZA.SysMessagingItems.AttachmentID("", "", "", "", arrArrayStrID[i]);
													m_oMail.Attachments.Add(objAttachment);
													EdbEngine.AttachmentOffset attchOffset = new EdbEngine.AttachmentOffset(strTableNameTmp, arrArrayStrID[i], m_messageID, objAttachment.FileName);
													m_attachOffsetList.Add(attchOffset);
												}
												else
													EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
											}
										}
									}
								}
								catch (Exception ex)
								{
									EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
									EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);

								}
								finally
								{
									arlstValueSubobjectsBlob = null;
									arrArrayStrID = null;
									objAttachment = null;
								}
								break;
							case "Size":
								m_oMail.Size = int.Parse(arlstValue[0].ToString());
								break;
							case "MessageClass":
								m_oMail.MessageClass = arlstValue[0].ToString();
								break;
							// A byte[] value is hex-encoded before parsing. To, CC and BCC are
							// assigned even when they stay null, which clears any earlier values.
							case "RecipientList":
								try
								{
									string strTo = null;
									string strCC = null;
									string strBCC = null;
									string arlstRecipient = null;
									if (arlstValue[0] != null)
									{
										if (arlstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
											arlstRecipient = BitConverter.ToString(((byte[])(arlstValue[0]))).Replace("-", "");
										else
											arlstRecipient = arlstValue[0].ToString();
									}

									if (arlstRecipient != null)
										EdbRecipient.GetRecepients(arlstRecipient, ref strTo, ref strCC, ref strBCC);
									m_oMail.To = strTo;
									m_oMail.CC = strCC;
									m_oMail.BCC = strBCC;
									arlstRecipient = null;
									strTo = null;
									strCC = null;
									strBCC = null;
								}
								catch (Exception ex)
								{
									EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
									EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
								}
								break;
							default:
								break;
						}
					}
					catch (Exception ex)
					{
						EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
						EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
					}
				} //For Fields
				m_oMail.m_objMail_ID = objMessageID;
				blnRetVal = true;
			}
			catch (Exception ex1)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex1.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(ex1.StackTrace);
			}
			return blnRetVal;
		}

		/// <summary>
		/// Parses a property blob as read here: skip 6 bytes, read a ushort entry count, then read
		/// 8-byte entries of type, property id and offset. Each entry's value is read according to
		/// its type, the id is remapped through the mailbox's extended-name table, and selected ids
		/// are copied to m_oMail. retVal is never set to true, so every path returns false.
		/// </summary>
		internal bool SetProperties_2013(byte[] p_btData, string p_strMailboxId)
		{
			bool retVal = false;
			System.IO.MemoryStream reader2Memstream = new System.IO.MemoryStream(p_btData);
			System.IO.BinaryReader objReader = new System.IO.BinaryReader(reader2Memstream);

			ushort ushortCnt = 0;
			uint uintOffset = 0;

			ushort PtypeType = 0; ushort PropID = 0;
			ulong FILETIME = 0; uint uintNameStringOffset = 0;


			DateTime dtTmp = DateTime.Now; string strValue = "";
			ushort ushortCurrPos = 0; double dValue = 0.0; byte[] tempValue = null;

			try
			{
				EdbMailbox objMailbox = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;
				// Nothing is parsed unless the mailbox table yields an EdbMailbox for this id.
				if (objMailbox != null)
				{

					reader2Memstream.Position = reader2Memstream.Position + 6;//Record set Count (4) + Record set Memory usage (2)			
					ushortCnt = objReader.ReadUInt16();
					// The loop stops when the count reaches zero or fewer than 8 bytes remain. An
					// entry that throws is logged without decrementing the count, so the loop
					// reads further entries until the count is met or the bytes run out.
					while (ushortCnt > 0 && (objReader.BaseStream.Length - objReader.BaseStream.Position >= 8))
					{
						try
						{
							PtypeType = objReader.ReadUInt16();
							PropID = objReader.ReadUInt16();
							uintOffset = objReader.ReadUInt32();

							// For these two types only the offset is recorded; no value is read,
							// and strValue keeps its previous contents.
							if (PtypeType == 0x1818 || PtypeType == 0x0808)
							{
								uintNameStringOffset = uintOffset;
							}
							else if (PtypeType == 0x3838)
							{
								// The current position is saved, the reader jumps to offset + 1 to
								// read 8 bytes, and the position is then restored so the next
								// entry is read from the right place.
								ushortCurrPos = (ushort)objReader.BaseStream.Position;
								dtTmp = DateTime.Now;
								objReader.BaseStream.Position = uintOffset + 1;
								FILETIME = objReader.ReadUInt64();
								try
								{
									if (objReader.BaseStream.Length - objReader.BaseStream.Position >= 8)
										dtTmp = DateTime.FromFileTime((long)FILETIME);
								}
								catch (Exception ex) { }
								objReader.BaseStream.Position = ushortCurrPos;
							}
							else if (PtypeType == 0xC8C8)
							{
								EdbHelper.ReadMultivaluedData_2013(p_btData, uintOffset, out strValue);
							}
							else if (PtypeType == 0x4848)
							{
								EdbHelper.ReadRecord(p_btData, uintOffset, m_oMail.InternetCodepage, out strValue);
							}
							else if (PtypeType == 0x5050)
							{
								EdbHelper.ReadRecord(p_btData, uintOffset, m_oMail.InternetCodepage, out strValue);
							}
							else if (PtypeType == 0x3030)
							{
								ushortCurrPos = (ushort)objReader.BaseStream.Position;
								uintNameStringOffset = 0;
								// Reads a double at offset + 1 using the same save-and-restore
								// pattern.
								objReader.BaseStream.Position = uintOffset + 1;
								dValue = objReader.ReadDouble();
								objReader.BaseStream.Position = ushortCurrPos;
							}
							else
							{ }

							// The mapping is keyed by the decimal text of PropID: 0x8005 is looked
							// up as "32773", and the mapped text is parsed back as a decimal
							// ushort that replaces PropID.
							if (objMailbox.m_extendedPropertyNameMapping != null && objMailbox.m_extendedPropertyNameMapping.ContainsKey(PropID.ToString()))
							{
								try
								{
									string tmpStrTomage = objMailbox.m_extendedPropertyNameMapping[PropID.ToString()] as string;
									if (!string.IsNullOrEmpty(tmpStrTomage))
										PropID = Convert.ToUInt16(tmpStrTomage);
								}
								catch (Exception) { }
							}

							switch (PropID)
							{
								case 0x001A:
									m_oMail.MessageClass = strValue;
									break;
								case 0x0037:
									m_oMail.Subject = strValue;
									break;
								// This id fills the subject only when it is still empty, while
								// 0x0037 always overwrites it.
								case 0x0E1D:
									if (string.IsNullOrEmpty(m_oMail.Subject))
										m_oMail.Subject = strValue;
									break;
								case 0x0C1A:
									m_oMail.SenderName = strValue;
									break;
								case 0x0C1E:
									m_oMail.SenderEmailType = strValue;
									break;
								case 0x0C1F:
								case 0x5D01:
								case 0x5D02:
									if (string.IsNullOrEmpty(m_oMail.SenderEmailAddress))
									{
										m_oMail.SenderEmailAddress = strValue;
										if (m_oMail.SenderEmailAddress.IndexOf("@") != -1)
											m_oMail.SenderEmailType = "SMTP";
									}
									else
									{
										if (m_oMail.SenderEmailAddress.IndexOf("@") == -1)
										{
											m_oMail.SenderEmailAddress = strValue;
											m_oMail.SenderEmailType = "SMTP";
										}
									}
									break;
							}

							ushortCnt--;
						}
						catch (Exception Ex)
						{
							EdbEngine.ObjectHolder.m_objLogFile.Error("in loop");
							EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
							EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
						}
					}
				}
			}
			catch (Exception Ex)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
			}

			return retVal;
		}
		/// <summary>
		/// Reads a 16-byte header of compressed size, uncompressed size, magic and crc; the crc is
		/// not checked. The first magic value selects decompression, the second copies the bytes
		/// after the header unchanged, and any other value returns false. Exceptions, including
		/// reads past the end of the input, are caught and also return false.
		/// </summary>
		private bool LzfuDecoderVersion2(byte[] p_InBufferArr, out string p_StrValue)
		{
			p_StrValue = null;
			string StrprefixTemparr = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0\\blue0\r\n\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";
			byte[] tarrOutputBuffer = null;
			byte[] wordBuffer = new byte[4096];
			byte[] wordBuffertemp = null;
			System.IO.MemoryStream reader2Memstream = new System.IO.MemoryStream(p_InBufferArr);
			System.IO.BinaryReader objReader = new System.IO.BinaryReader(reader2Memstream);

			try
			{
				int compressedSize = objReader.ReadInt32();
				int uncompressedSize = objReader.ReadInt32();
				int magic = objReader.ReadInt32();
				int crc = objReader.ReadInt32();

				if (magic == 0x75465A4C)
				{
					// every 17 input bytes (flag byte + 8 references) expand to at most 136 output bytes
					long maxUncompressedSize = (long)p_InBufferArr.Length * 8;
					// A negative size, or one beyond eight times the input length, is rejected
					// before the output buffer is allocated.
					if (uncompressedSize < 0 || uncompressedSize > maxUncompressedSize)
					{
						EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Invalid uncompressed size " + uncompressedSize);
						return false;
					}
					tarrOutputBuffer = new byte[uncompressedSize];
					//initialize dictionary
					int tOutputPosition = 0;
					int dictionaryend;
					int loopcount;

					try
					{
						wordBuffertemp = System.Text.Encoding.UTF8.GetBytes(StrprefixTemparr);
						// The prefix is ASCII, so its UTF-8 byte count equals its character count;
						// the 4096-byte dictionary starts seeded with it.
						System.Array.Copy(wordBuffertemp, 0, wordBuffer, 0, StrprefixTemparr.Length);
					}
					catch (Exception ex)
					{
						EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
						EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
					}
					// New dictionary bytes are written just after the prefix and wrap modulo 4096.
					dictionaryend = StrprefixTemparr.Length;

					loopcount = 16;
					// Decoding starts after the header at index 16. Each flag byte controls up to
					// eight tokens, lowest bit first: a 1 bit means a 2-byte reference, a 0 bit a
					// literal byte.
					while ((loopcount < p_InBufferArr.Length - 2) && (tOutputPosition < tarrOutputBuffer.Length))
					{
						int flagByte = p_InBufferArr[loopcount++] & 0xff;
						for (int i = 0; i < 8 && tOutputPosition < tarrOutputBuffer.Length; i++)
						{
							bool isReference = ((flagByte & 0x1) == 1);
							flagByte >>= 1;

							if (isReference)
							{
								int tIntTemp = ((p_InBufferArr[loopcount++] & 0xFF));
								int tIntTemp1 = ((p_InBufferArr[loopcount++] & 0xFF));
								// The offset is 12 bits and the length is the low nibble plus 2.
								// For example, bytes 0x12, 0x34 give offset 0x123 (291) and length
								// 6.
								int refOffset = (tIntTemp << 4) | (tIntTemp1 >> 4);
								int refSize = (tIntTemp1 & 0xf) + 2;

								try
								{
									int tPosition = refOffset;
									for (int j = 0; j < refSize && tOutputPosition < tarrOutputBuffer.Length; j++)
									{
										tarrOutputBuffer[tOutputPosition++] = wordBuffer[tPosition];
										// Each copied byte is also appended to the dictionary, so
										// a reference may overlap the bytes it is producing.
										wordBuffer[dictionaryend] = wordBuffer[tPosition];
										dictionaryend = (dictionaryend + 1) % 4096;
										tPosition = (tPosition + 1) % 4096;
									}
								}
								catch (Exception ex)
								{
									EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
									EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
								}

							}
							else
							{
								//write to dictionary
								wordBuffer[dictionaryend] = p_InBufferArr[loopcount];
								dictionaryend = (dictionaryend + 1) % 4096;

								tarrOutputBuffer[tOutputPosition++] = p_InBufferArr[loopcount++];
							}
						}
					}

					// A size mismatch is only logged; the result is still returned, with any
					// unfilled tail left as zero bytes.
					if (tOutputPosition != uncompressedSize)
					{
						EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Expected " + uncompressedSize + " bytes, got " + tOutputPosition + "bytes");
					}

					p_StrValue = System.Text.Encoding.UTF8.GetString(tarrOutputBuffer);
					return true;
				}
				else if (magic == 0x414C454D) //may contain RTF uncompressed data also
				{

					// For the uncompressed form, every byte after the 16-byte header is decoded as
					// UTF-8.
					tarrOutputBuffer = new byte[p_InBufferArr.Length - 16];
					System.Array.Copy(p_InBufferArr, 16, tarrOutputBuffer, 0, p_InBufferArr.Length - 16);
					p_StrValue = System.Text.Encoding.UTF8.GetString(tarrOutputBuffer);
					return true;
				}
			}
			catch (Exception Ex)
			{ }
			finally
			{
				// The reader and the stream are closed on every path, including the early returns.
				if (objReader != null)
				{
					objReader.Close();
					objReader = null;
				}

				if (reader2Memstream != null)
				{
					reader2Memstream.Close();
					reader2Memstream = null;
				}

				tarrOutputBuffer = null;
				wordBuffertemp = null;
				wordBuffer = null;
			}
			return false;
		}
	}
}
