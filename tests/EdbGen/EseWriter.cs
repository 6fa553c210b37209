using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.EdbGen
{
	/// <summary>JET column types (the ColtypOrPgnoFDP value of a column row in MSysObjects).</summary>
	internal static class JetType
	{
		public const int Bit = 1, UnsignedByte = 2, Short = 3, Long = 4, Currency = 5, IEEESingle = 6, IEEEDouble = 7, DateTime = 8,
			Binary = 9, Text = 10, LongBinary = 11, LongText = 12, UnsignedLong = 14, LongLong = 15, Guid = 16, UnsignedShort = 17;
	}

	/// <summary>A column of a table: an id below 128 is fixed, 128 to 255 variable (Text or Binary only, ids without gaps), 256 and up tagged.</summary>
	internal class EseColumn
	{
		public int Id, Type, Size, CodePage;
		public string Name;

		public bool IsLong { get { return Type == JetType.LongBinary || Type == JetType.LongText; } }
		public bool IsText { get { return Type == JetType.Text || Type == JetType.LongText; } }
	}

	/// <summary>A tagged value written as it is after the flag byte given (for example 0x02, compressed), in the record or, with Apart, in the long-value tree.</summary>
	internal class TaggedValue
	{
		public byte Flag;
		public byte[] Data;
		public bool Apart;
	}

	/// <summary>A table as data: its columns and its rows (a key and values by column name).</summary>
	internal class EseTable
	{
		public string Name;
		public readonly List<EseColumn> Columns = new List<EseColumn>();
		public readonly List<KeyValuePair<byte[], Dictionary<string, object>>> Rows = new List<KeyValuePair<byte[], Dictionary<string, object>>>();

		public EseTable(string p_strName)
		{
			Name = p_strName;
		}

		/// <summary>Adds a column; text is UTF-16 (code page 1200) unless 1252 is given. A size of 0 takes the type's width.</summary>
		public EseTable Col(int p_iId, string p_strName, int p_iType, int p_iSize = 0, int p_iCodePage = 1200)
		{
			Columns.Add(new EseColumn { Id = p_iId, Name = p_strName, Type = p_iType, Size = p_iSize != 0 ? p_iSize : EseWriter.TypeSize(p_iType), CodePage = p_iCodePage });
			return this;
		}

		/// <summary>Adds a row: its key, then column names and values in pairs (null values are left out).</summary>
		public EseTable Row(byte[] p_arrKey, params object[] p_arrNameValue)
		{
			Dictionary<string, object> l_dicValues = new Dictionary<string, object>();
			for (int i = 0; i < p_arrNameValue.Length; i += 2)
				if (p_arrNameValue[i + 1] != null)
					l_dicValues[(string)p_arrNameValue[i]] = p_arrNameValue[i + 1];
			Rows.Add(new KeyValuePair<byte[], Dictionary<string, object>>(p_arrKey, l_dicValues));
			return this;
		}
	}

	/// <summary>
	/// Writes an ESE database (format 0x620, revision 9, small-page layout: flags in the page tags, XOR page checksums):
	/// file header and shadow, the database root (page 1), the catalog MSysObjects (page 4) and its shadow (page 24),
	/// then per table a B+ tree of records and, for long values stored apart, a long-value tree.
	/// A tree is a root leaf, or a root branch over linked leaves. 8 KB pages take the same layout. With an 80-byte page
	/// header (the 16 and 32 KB stores of format revision 0x11 and later) the large-page layout is written: tags of 15-bit
	/// size and offset with no flags (node flags would stand in the top bits of the key-length word; none are written),
	/// the page number again at 64 in the extended header, and a flag byte before every tagged value.
	/// </summary>
	internal class EseWriter
	{
		private const uint c_uiSignature = 0x89ABCDEF;
		private const int c_iPageRoot = 1, c_iPageLeaf = 2, c_iPageBranch = 4, c_iPageLongValue = 0x80, c_iPageRecordFormat = 0x800;

		private readonly int m_iPageSize, m_iHeaderSize;
		private readonly bool m_bLargePage;
		private readonly Dictionary<int, byte[]> m_dicPages = new Dictionary<int, byte[]>();
		private int m_iNextPage = 5;

		/// <summary>Tagged long values longer than this go to the table's long-value tree.</summary>
		public int LongValueInlineMost = 1024;

		/// <summary>Size of one long-value segment.</summary>
		public int LongValueChunk;

		/// <summary>Most nodes a tree's page takes; with fewer, a level of branch pages stands between root and leaves.</summary>
		public int NodesPerPage = int.MaxValue;

		/// <summary>The root page of each table written, by table name.</summary>
		public readonly Dictionary<string, int> RootPages = new Dictionary<string, int>();

		/// <summary>Format revision in the file header: 9 for the small-page layout, 0x11 (Exchange 2010) for the large one.</summary>
		public int FormatRevision;

		/// <summary>The catalog's own layout (fixed columns 1 to 7, the name as variable column 128).</summary>
		private static readonly EseTable s_objCatalog = new EseTable("MSysObjects")
			.Col(1, "ObjidTable", JetType.Long).Col(2, "Type", JetType.Short).Col(3, "Id", JetType.Long).Col(4, "ColtypOrPgnoFDP", JetType.Long)
			.Col(5, "SpaceUsage", JetType.Long).Col(6, "Flags", JetType.Long).Col(7, "PagesOrLocale", JetType.Long).Col(128, "Name", JetType.Text, 255, 1252);

		public EseWriter(int p_iPageSize, int p_iHeaderSize)
		{
			m_iPageSize = p_iPageSize;
			m_iHeaderSize = p_iHeaderSize;
			m_bLargePage = p_iHeaderSize == 80;
			FormatRevision = m_bLargePage ? 0x11 : 9;
			LongValueChunk = (p_iPageSize - p_iHeaderSize - 64) & ~3;
		}

		/// <summary>Width of a fixed value of the type; 255 (the most) for Text and Binary, 0 for the long types.</summary>
		public static int TypeSize(int p_iType)
		{
			switch (p_iType)
			{
				case JetType.Bit: case JetType.UnsignedByte: return 1;
				case JetType.Short: case JetType.UnsignedShort: return 2;
				case JetType.Long: case JetType.UnsignedLong: case JetType.IEEESingle: return 4;
				case JetType.Currency: case JetType.IEEEDouble: case JetType.DateTime: case JetType.LongLong: return 8;
				case JetType.Guid: return 16;
				case JetType.Text: case JetType.Binary: return 255;
				default: return 0;
			}
		}

		/// <summary>Writes the tables to a new database file.</summary>
		public void Write(string p_strPath, IEnumerable<EseTable> p_lstTables)
		{
			List<KeyValuePair<byte[], byte[]>> l_lstCatalog = new List<KeyValuePair<byte[], byte[]>>();
			int l_iObjid = 10;
			foreach (EseTable l_objTable in p_lstTables)
			{
				int l_iTableObjid = ++l_iObjid;
				List<KeyValuePair<byte[], byte[]>> l_lstLongValues = new List<KeyValuePair<byte[], byte[]>>();
				List<KeyValuePair<byte[], byte[]>> l_lstRecords = l_objTable.Rows
					.Select(r => new KeyValuePair<byte[], byte[]>(r.Key, Record(l_objTable, r.Value, l_lstLongValues))).ToList();
				int l_iRoot = RootPages[l_objTable.Name] = NewPage();
				WriteTree(l_iRoot, l_iTableObjid, l_lstRecords, 0);
				l_lstCatalog.Add(CatalogRow(l_iTableObjid, 1, l_iTableObjid, l_iRoot, 80, 0, 1, l_objTable.Name));
				foreach (EseColumn l_objColumn in l_objTable.Columns)
					l_lstCatalog.Add(CatalogRow(l_iTableObjid, 2, l_objColumn.Id, l_objColumn.Type, l_objColumn.IsLong ? 0 : l_objColumn.Size,
						l_objColumn.Id < 128 ? 1 : l_objColumn.Id >= 256 ? 2 : 0, l_objColumn.IsText ? l_objColumn.CodePage : 0, l_objColumn.Name));
				if (l_lstLongValues.Count > 0)
				{
					int l_iLongValueRoot = NewPage();
					WriteTree(l_iLongValueRoot, ++l_iObjid, l_lstLongValues, c_iPageLongValue);
					l_lstCatalog.Add(CatalogRow(l_iTableObjid, 4, l_iObjid, l_iLongValueRoot, 80, 0, 1, "LV"));
				}
			}
			WriteTree(1, 1, new List<KeyValuePair<byte[], byte[]>>(), 0);
			WriteTree(4, 2, l_lstCatalog, 0);
			WriteTree(24, 3, l_lstCatalog, 0);

			byte[] l_arrHeader = new byte[m_iPageSize];
			Put(l_arrHeader, 4, c_uiSignature, 4);
			Put(l_arrHeader, 8, 0x620, 4);
			Put(l_arrHeader, 16, 1, 8);
			Put(l_arrHeader, 52, 3, 4);
			Put(l_arrHeader, 212, l_iObjid, 4);
			Put(l_arrHeader, 232, FormatRevision, 4);
			Put(l_arrHeader, 236, m_iPageSize, 4);
			Put(l_arrHeader, 0, Checksum(l_arrHeader), 4);

			int l_iLastPage = Math.Max(25, m_dicPages.Keys.Max());
			using (FileStream l_objFile = File.Create(p_strPath))
			{
				l_objFile.Write(l_arrHeader, 0, m_iPageSize);
				l_objFile.Write(l_arrHeader, 0, m_iPageSize);
				for (int l_iPage = 1; l_iPage <= l_iLastPage; l_iPage++)
					l_objFile.Write(m_dicPages.ContainsKey(l_iPage) ? m_dicPages[l_iPage] : new byte[m_iPageSize], 0, m_iPageSize);
			}
		}

		/// <summary>A catalog row, keyed by (ObjidTable, Type, Id) so rows stand in that order.</summary>
		private KeyValuePair<byte[], byte[]> CatalogRow(int p_iObjidTable, int p_iType, int p_iId, int p_iColtypOrPgnoFDP, int p_iSpaceUsage, int p_iFlags, int p_iPagesOrLocale, string p_strName)
		{
			Dictionary<string, object> l_dicValues = new Dictionary<string, object> {
				{ "ObjidTable", p_iObjidTable }, { "Type", p_iType }, { "Id", p_iId }, { "ColtypOrPgnoFDP", p_iColtypOrPgnoFDP },
				{ "SpaceUsage", p_iSpaceUsage }, { "Flags", p_iFlags }, { "PagesOrLocale", p_iPagesOrLocale }, { "Name", p_strName } };
			return new KeyValuePair<byte[], byte[]>(BigEndian(p_iObjidTable, 4).Concat(BigEndian(p_iType, 2)).Concat(BigEndian(p_iId, 4)).ToArray(),
				Record(s_objCatalog, l_dicValues, null));
		}

		private int NewPage()
		{
			if (m_iNextPage == 24)
				m_iNextPage = 26;
			return m_iNextPage++;
		}

		#region Records

		/// <summary>The bytes of a value as the column stores it.</summary>
		private static byte[] Encode(EseColumn p_objColumn, object p_objValue)
		{
			if (p_objValue is TaggedValue)
				return ((TaggedValue)p_objValue).Data;
			if (p_objValue is byte[])
				return (byte[])p_objValue;
			if (p_objValue is string)
				return p_objColumn.CodePage == 1252 ? Encoding.GetEncoding(1252).GetBytes((string)p_objValue) : Encoding.Unicode.GetBytes((string)p_objValue);
			if (p_objValue is bool)
				return new byte[] { (bool)p_objValue ? (byte)0xFF : (byte)0 };
			return BitConverter.GetBytes(Convert.ToInt64(p_objValue)).Take(TypeSize(p_objColumn.Type)).ToArray();
		}

		/// <summary>
		/// A record: last fixed id, last variable id, offset of the variable area; the fixed values in id order and the NULL
		/// bitmap; the variable end offsets (0x8000 for NULL) and values; the tagged directory (id, offset, 0x4000 when a flag
		/// byte leads the value) and values. Long values carry flag 0x01 inline, or flag 0x04 and a long-value id when longer
		/// than LongValueInlineMost (then written into p_lstLongValues). On large pages every tagged value has a flag byte
		/// (0 for the other types) and the offsets no 0x4000; a value given as a TaggedValue keeps its own flag byte.
		/// </summary>
		private byte[] Record(EseTable p_objTable, Dictionary<string, object> p_dicValues, List<KeyValuePair<byte[], byte[]>> p_lstLongValues)
		{
			Dictionary<int, EseColumn> l_dicColumns = p_objTable.Columns.ToDictionary(c => c.Id);
			Dictionary<int, byte[]> l_dicData = p_objTable.Columns.Where(c => p_dicValues.ContainsKey(c.Name)).ToDictionary(c => c.Id, c => Encode(c, p_dicValues[c.Name]));
			int l_iLastFixed = l_dicData.Keys.Where(i => i < 128).DefaultIfEmpty(0).Max();
			int l_iLastVariable = l_dicData.Keys.Where(i => i >= 128 && i < 256).DefaultIfEmpty(127).Max();

			MemoryStream l_objFixed = new MemoryStream();
			byte[] l_arrNullBits = new byte[(l_iLastFixed + 7) / 8];
			for (int l_iId = 1; l_iId <= l_iLastFixed; l_iId++)
			{
				byte[] l_arrValue;
				if (!l_dicData.TryGetValue(l_iId, out l_arrValue))
				{
					l_arrValue = new byte[l_dicColumns[l_iId].Size];
					l_arrNullBits[(l_iId - 1) / 8] |= (byte)(1 << ((l_iId - 1) % 8));
				}
				l_objFixed.Write(l_arrValue, 0, l_dicColumns[l_iId].Size);
			}
			l_objFixed.Write(l_arrNullBits, 0, l_arrNullBits.Length);

			MemoryStream l_objRecord = new MemoryStream();
			l_objRecord.WriteByte((byte)l_iLastFixed);
			l_objRecord.WriteByte((byte)l_iLastVariable);
			Write(l_objRecord, 4 + (int)l_objFixed.Length, 2);
			l_objFixed.WriteTo(l_objRecord);
			MemoryStream l_objVariable = new MemoryStream();
			for (int l_iId = 128; l_iId <= l_iLastVariable; l_iId++)
			{
				byte[] l_arrValue;
				bool l_bNull = !l_dicData.TryGetValue(l_iId, out l_arrValue);
				if (!l_bNull)
					l_objVariable.Write(l_arrValue, 0, l_arrValue.Length);
				Write(l_objRecord, (int)l_objVariable.Length | (l_bNull ? 0x8000 : 0), 2);
			}
			l_objVariable.WriteTo(l_objRecord);

			List<int> l_lstTagged = l_dicData.Keys.Where(i => i >= 256).OrderBy(i => i).ToList();
			MemoryStream l_objTagged = new MemoryStream();
			foreach (int l_iId in l_lstTagged)
			{
				byte[] l_arrValue = l_dicData[l_iId];
				bool l_bFlag = l_dicColumns[l_iId].IsLong;
				TaggedValue l_objOwnFlag = p_dicValues[l_dicColumns[l_iId].Name] as TaggedValue;
				Write(l_objRecord, l_iId, 2);
				Write(l_objRecord, (4 * l_lstTagged.Count + (int)l_objTagged.Length) | (l_bFlag && !m_bLargePage ? 0x4000 : 0), 2);
				if (l_objOwnFlag != null)
				{
					l_objTagged.WriteByte(l_objOwnFlag.Flag);
					if (l_objOwnFlag.Apart)
						Write(l_objTagged, StoreApart(l_arrValue, p_lstLongValues), 4);
					else
						l_objTagged.Write(l_arrValue, 0, l_arrValue.Length);
				}
				else if (l_bFlag && l_arrValue.Length > (p_lstLongValues == null ? int.MaxValue : LongValueInlineMost))
				{
					l_objTagged.WriteByte(0x04);
					Write(l_objTagged, StoreApart(l_arrValue, p_lstLongValues), 4);
				}
				else
				{
					if (l_bFlag || m_bLargePage)
						l_objTagged.WriteByte(l_bFlag ? (byte)0x01 : (byte)0);
					l_objTagged.Write(l_arrValue, 0, l_arrValue.Length);
				}
			}
			l_objTagged.WriteTo(l_objRecord);
			return l_objRecord.ToArray();
		}

		/// <summary>Puts a long value into the long-value tree: a root node keyed by the big-endian id (reference count, size), and segments keyed by id and offset.</summary>
		private int StoreApart(byte[] p_arrValue, List<KeyValuePair<byte[], byte[]>> p_lstLongValues)
		{
			int l_iId = p_lstLongValues.Count(n => n.Key.Length == 4) + 1;
			p_lstLongValues.Add(new KeyValuePair<byte[], byte[]>(BigEndian(l_iId, 4), BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(p_arrValue.Length)).ToArray()));
			for (int l_iOffset = 0; l_iOffset < p_arrValue.Length; l_iOffset += LongValueChunk)
				p_lstLongValues.Add(new KeyValuePair<byte[], byte[]>(BigEndian(l_iId, 4).Concat(BigEndian(l_iOffset, 4)).ToArray(),
					p_arrValue.Skip(l_iOffset).Take(LongValueChunk).ToArray()));
			return l_iId;
		}

		#endregion Records

		#region Pages

		/// <summary>
		/// Writes a B+ tree of (key, data) nodes sorted by key: one root leaf when they fit, else linked leaves under a root
		/// branch whose entries hold the first key of the next leaf and the child page (the last entry has an empty key).
		/// </summary>
		private void WriteTree(int p_iRoot, int p_iObjid, List<KeyValuePair<byte[], byte[]>> p_lstNodes, int p_iFlags)
		{
			List<byte[]> l_lstValues = p_lstNodes.OrderBy(n => n.Key, ByteOrder.Instance)
				.Select(n => BitConverter.GetBytes((short)n.Key.Length).Concat(n.Key).Concat(n.Value).ToArray()).ToList();
			byte[] l_arrRootHeader = new byte[16];
			Put(l_arrRootHeader, 0, 1, 4);
			Put(l_arrRootHeader, 4, p_iRoot == 1 ? 0 : 1, 4);
			int l_iBody = m_iPageSize - m_iHeaderSize;
			if (l_lstValues.Sum(v => v.Length + 4) <= l_iBody - 16 - 4 && l_lstValues.Count <= NodesPerPage)
			{
				m_dicPages[p_iRoot] = Page(p_iRoot, p_iObjid, 0, 0, c_iPageRecordFormat | c_iPageRoot | c_iPageLeaf | p_iFlags, l_arrRootHeader, l_lstValues);
				return;
			}
			List<List<byte[]>> l_lstLeaves = new List<List<byte[]>> { new List<byte[]>() };
			int l_iUsed = 4;
			foreach (byte[] l_arrValue in l_lstValues)
			{
				if ((l_iUsed + l_arrValue.Length + 4 > l_iBody || l_lstLeaves.Last().Count == NodesPerPage) && l_lstLeaves.Last().Count > 0)
				{
					l_lstLeaves.Add(new List<byte[]>());
					l_iUsed = 4;
				}
				l_lstLeaves.Last().Add(l_arrValue);
				l_iUsed += l_arrValue.Length + 4;
			}
			int[] l_arrPages = l_lstLeaves.Select(l => NewPage()).ToArray();
			List<byte[]> l_lstEntries = new List<byte[]>();
			for (int i = 0; i < l_lstLeaves.Count; i++)
			{
				m_dicPages[l_arrPages[i]] = Page(l_arrPages[i], p_iObjid, i > 0 ? l_arrPages[i - 1] : 0, i + 1 < l_arrPages.Length ? l_arrPages[i + 1] : 0,
					c_iPageRecordFormat | c_iPageLeaf | p_iFlags, new byte[0], l_lstLeaves[i]);
				byte[] l_arrKey = i + 1 < l_lstLeaves.Count ? NodeKey(l_lstLeaves[i + 1][0]) : new byte[0];
				l_lstEntries.Add(BranchEntry(l_arrKey, l_arrPages[i]));
			}
			if (l_lstEntries.Count > NodesPerPage)
			{
				// Each branch page between takes NodesPerPage entries; the root's entry for it has the key of its last entry.
				List<byte[]> l_lstUpper = new List<byte[]>();
				for (int i = 0; i < l_lstEntries.Count; i += NodesPerPage)
				{
					List<byte[]> l_lstChunk = l_lstEntries.Skip(i).Take(NodesPerPage).ToList();
					int l_iPage = NewPage();
					m_dicPages[l_iPage] = Page(l_iPage, p_iObjid, 0, 0, c_iPageRecordFormat | c_iPageBranch | p_iFlags, new byte[0], l_lstChunk);
					l_lstUpper.Add(BranchEntry(NodeKey(l_lstChunk.Last()), l_iPage));
				}
				l_lstEntries = l_lstUpper;
			}
			if (l_lstEntries.Sum(v => v.Length + 4) > l_iBody - 16 - 4)
				throw new NotSupportedException("tree deeper than a root branch over leaves");
			m_dicPages[p_iRoot] = Page(p_iRoot, p_iObjid, 0, 0, c_iPageRecordFormat | c_iPageRoot | c_iPageBranch | p_iFlags, l_arrRootHeader, l_lstEntries);
		}

		/// <summary>A branch entry: the key's length and the key, then the child page.</summary>
		private static byte[] BranchEntry(byte[] p_arrKey, int p_iChild)
		{
			return BitConverter.GetBytes((short)p_arrKey.Length).Concat(p_arrKey).Concat(BitConverter.GetBytes(p_iChild)).ToArray();
		}

		private static byte[] NodeKey(byte[] p_arrNode)
		{
			return p_arrNode.Skip(2).Take(p_arrNode[0] | p_arrNode[1] << 8).ToArray();
		}

		/// <summary>A page: header (checksum, page number, previous and next page, owning object, free space, tag count, flags; on large pages the page number again at 64), values from the body start, tags (size, offset) from the page end backwards, tag 0 first.</summary>
		private byte[] Page(int p_iPage, int p_iObjid, int p_iPrevious, int p_iNext, int p_iFlags, byte[] p_arrTag0, List<byte[]> p_lstValues)
		{
			byte[] l_arrPage = new byte[m_iPageSize];
			int l_iOffset = 0, l_iTag = 0;
			foreach (byte[] l_arrValue in new[] { p_arrTag0 }.Concat(p_lstValues))
			{
				Buffer.BlockCopy(l_arrValue, 0, l_arrPage, m_iHeaderSize + l_iOffset, l_arrValue.Length);
				Put(l_arrPage, m_iPageSize - 4 * ++l_iTag, l_arrValue.Length, 2);
				Put(l_arrPage, m_iPageSize - 4 * l_iTag + 2, l_iOffset, 2);
				l_iOffset += l_arrValue.Length;
			}
			Put(l_arrPage, 4, p_iPage, 4);
			Put(l_arrPage, 16, p_iPrevious, 4);
			Put(l_arrPage, 20, p_iNext, 4);
			Put(l_arrPage, 24, p_iObjid, 4);
			Put(l_arrPage, 28, m_iPageSize - m_iHeaderSize - l_iOffset - 4 * l_iTag, 2);
			Put(l_arrPage, 32, l_iOffset, 2);
			Put(l_arrPage, 34, l_iTag, 2);
			Put(l_arrPage, 36, p_iFlags, 4);
			if (m_bLargePage)
				Put(l_arrPage, 64, p_iPage, 8);
			Put(l_arrPage, 0, Checksum(l_arrPage), 4);
			return l_arrPage;
		}

		/// <summary>XOR of the 32-bit words after the checksum field, seeded with the signature.</summary>
		private static uint Checksum(byte[] p_arrPage)
		{
			uint l_uiSum = c_uiSignature;
			for (int i = 4; i < p_arrPage.Length; i += 4)
				l_uiSum ^= BitConverter.ToUInt32(p_arrPage, i);
			return l_uiSum;
		}

		#endregion Pages

		private static void Put(byte[] p_arrTarget, int p_iOffset, long p_lValue, int p_iSize)
		{
			Buffer.BlockCopy(BitConverter.GetBytes(p_lValue), 0, p_arrTarget, p_iOffset, p_iSize);
		}

		private static void Write(Stream p_objStream, long p_lValue, int p_iSize)
		{
			p_objStream.Write(BitConverter.GetBytes(p_lValue), 0, p_iSize);
		}

		public static byte[] BigEndian(long p_lValue, int p_iSize)
		{
			return BitConverter.GetBytes(p_lValue).Take(p_iSize).Reverse().ToArray();
		}

		private class ByteOrder : IComparer<byte[]>
		{
			public static readonly ByteOrder Instance = new ByteOrder();

			public int Compare(byte[] x, byte[] y)
			{
				for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
					if (x[i] != y[i])
						return x[i].CompareTo(y[i]);
				return x.Length.CompareTo(y.Length);
			}
		}
	}
}
