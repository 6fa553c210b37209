/*
 * Converts descriptor extent lines into VMExtent values. ParseExtents skips empty lines and passes
 * each other line to ParseExtline, which reads access, size and kind from space-separated tokens
 * and the file name from between double quotes.
 */
using Logger;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace VMDKStreamReader
{
	internal class VMHelper
	{
		internal static ExceptionLogger m_objLogFile;

		static VMHelper()
		{
			m_objLogFile = new ExceptionLogger("");
		}

		/// <summary>
		/// Builds a new list every time; lines that ParseExtline rejects (fewer than four tokens)
		/// are dropped, while a malformed size number throws out of this method.
		/// </summary>
		internal void ParseExtents(ref ArrayList p_arrExtentInfo, out ArrayList p_arrExtents)
		{
			p_arrExtents = new ArrayList();
			if (p_arrExtentInfo != null && p_arrExtentInfo.Count > 0)
			{
				foreach (string text in p_arrExtentInfo)
				{
					if (string.Empty == text)
					{
						continue;
					}
					VMExtent extent;
					if (ParseExtline(text, out extent))
					{
						p_arrExtents.Add(extent);
					}
				}
			}
		}

		/// <summary>
		/// Returns the text between the first two double quotes, or empty when there are fewer than
		/// two; RW 10 FLAT "a b.vmdk" 0 gives a b.vmdk.
		/// </summary>
		private string getDoubleQuottedString(string p_strToParse)
		{
			string result = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(p_strToParse))
				{
					string value = "\"";
					int num = -1;
					int num2 = -1;
					int num3 = 0;
					num = p_strToParse.IndexOf(value);
					if (-1 != num)
					{
						num++;
						num2 = p_strToParse.IndexOf(value, num);
						if (-1 != num2)
						{
							num3 = num2 - num;
							result = p_strToParse.Substring(num, num3);
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMHelper", "getDoubleQuottedString", ex);
			}
			return result;
		}

		private bool ParseExtline(string extInfo, out VMExtent extent)
		{
			bool result = false;
			extent = default(VMExtent);
			char[] separator = " ".ToCharArray();
			string[] array = extInfo.Split(separator);
			if (array != null && array.Length >= 4)
			{
				string text = array[0];
				if (text != null)
				{
					// An unrecognized access or kind word keeps the value from default(VMExtent),
					// which is RW and FLAT.
					if (text == "RW")
					{
						extent.extAccess = Access.RW;
					}
					else if (text == "RDONLY")
					{
						extent.extAccess = Access.RDONLY;
					}
					else if (text == "NOACCESS")
					{
						extent.extAccess = Access.NOACCESS;
					}
				}
				extent.Size.Sectors = uint.Parse(array[1]);
				text = array[2];
				if (text != null)
				{
					if (text == "SPARSE")
					{
						extent.extType = ExtentType.SPARSE;
					}
					else if (text == "FLAT")
					{
						extent.extType = ExtentType.FLAT;
					}
				}
				// The name is taken from the whole line rather than array[3], so a name containing
				// spaces survives the split; the FLAT offset is likewise read from the last token.
				extent.FileName = getDoubleQuottedString(extInfo);
				if (extent.extType == ExtentType.FLAT)
				{
					extent.Offset = long.Parse(array[array.Length - 1]);
				}
				result = true;
			}
			return result;
		}
    }
}
