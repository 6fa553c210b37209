/*
 * Opens a VMDK disk kept in one folder and serves byte reads at disk offsets. The constructor
 * finds the .vmdk files and reads the descriptor text, either embedded after a sparse header or
 * from the smallest file. From that text it records createType and the extent lines, parses them
 * into extents and, for the sparse layout, stores the grain directory offset and grain size. Each
 * Read opens every extent file, dispatches on the layout (split flat, single flat or sparse
 * grains) and closes all streams before returning, so no handle outlives a call. Errors are logged
 * rather than thrown.
 */
using Logger;
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace VMDKStreamReader
{
	[Serializable]
	public class VMDKStreamReader
	{
		private static ExceptionLogger m_objLogFile;

		/// <summary>
		/// Folder holding the .vmdk files; extent file names are resolved against it on every Read.
		/// </summary>
		private string m_FolderPath;

		/// <summary>
		/// Set by the constructor's createType dispatch; it stays None for any other createType,
		/// and Read then matches no case and returns its zero-filled buffer.
		/// </summary>
		internal VMDKType m_VMDiskType;

		/// <summary>
		/// Parsed extents in descriptor order; index i here is index i in the stream array that
		/// OpenExtents builds.
		/// </summary>
		internal ArrayList m_arrExtents;

		/// <summary>
		/// Byte offset of the grain directory walked by ReadGrains; set only for the sparse layout.
		/// </summary>
		private long m_lGDOffset;

		/// <summary>
		/// Grain size in bytes, e.g. 128 sectors × 512 = 65536; set only for the sparse layout.
		/// </summary>
		private int m_iGrainSize;

		static VMDKStreamReader()
		{
			m_objLogFile = new ExceptionLogger("VMDKStreamReader");
		}

		/// <summary>
		/// Resets every field before detection; a null or empty folder skips detection, and
		/// exceptions are logged, so a failed detection shows only as a disk type of None.
		/// </summary>
		public VMDKStreamReader(string p_FolderPath)
		{
			m_FolderPath = null;
			m_VMDiskType = VMDKType.None;
			m_arrExtents = null;
			m_lGDOffset = 0L;
			m_iGrainSize = 0;
			string empty = "VMDKStreamReader";
			try
			{
				m_FolderPath = p_FolderPath;
				if (!string.IsNullOrEmpty(p_FolderPath))
				{
					DiskInfoParams p_infoParams = new DiskInfoParams(p_FolderPath);
					SparseExtentHeader p_header = p_infoParams.m_SparseHeader;
					if (getVMDiskType(ref p_infoParams, out p_header))
					{
						// Matching is exact and case-sensitive after quotes and spaces are
						// stripped; twoGbMaxExtentSparse or any other value leaves the type None.
						switch (p_infoParams.createType)
						{
							case "monolithicFlat":
								MonolithicFlat(p_infoParams);
								break;
							case "twoGbMaxExtentFlat":
								TwoGBMaxExtentFlat(p_infoParams);
								break;
							case "monolithicSparse":
								MonolithicSparse(p_infoParams);
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", empty, ex);
			}
		}

		/// <summary>
		/// The buffer starts zero-filled, so a range that fails a bounds check returns zeros; a
		/// null buffer means an extent file could not be opened. Streams are opened here and closed
		/// in finally on every call.
		/// </summary>
		public void Read(out byte[] p_objBuffer, long p_lngStartOffset, int p_iSize)
		{
			p_objBuffer = new byte[p_iSize];
			FileStream[] p_ExtentStreams = null;
			FileStream p_SingleStream = null;
			try
			{
				// Streams made but OpenExtents false: an extent listed in the descriptor could not be opened.
				if (!OpenExtents(m_FolderPath, out p_ExtentStreams, out p_SingleStream) && p_ExtentStreams != null)
				{
					p_objBuffer = null;
					return;
				}
				switch (m_VMDiskType)
				{
					case VMDKType.twoGbMaxExtentFlat:
						long relativeOffset;
						// E.g. extents of 4194304 sectors (2147483648 bytes) and offset 3000000000
						// give index 1 and relativeOffset 852516352.
						int num = getExtentIndex(p_lngStartOffset, out relativeOffset);
						if (-1 != num && num < p_ExtentStreams.Length)
						{
							FileStream fileStream = p_ExtentStreams[num];
							// An offset at or past the end of this extent's file leaves the buffer
							// zeroed.
							if (fileStream != null && fileStream.Length > relativeOffset)
							{
								p_objBuffer = new byte[p_iSize];
								fileStream.Position = relativeOffset;
								// num2 is the end of the range inside this extent; past the file's
								// length the read is split across this extent and the next.
								long num2 = relativeOffset + p_iSize;
								if (fileStream.Length < num2)
								{
									// E.g. p_iSize 4096 with relativeOffset 1024 bytes before the
									// end: count 1024 comes from this file, count2 3072 from the
									// next.
									int count = (int)(fileStream.Length - relativeOffset);
									if (fileStream.Read(p_objBuffer, 0, count) > 0)
									{
										int count2 = p_iSize - count;
										// The next stream was just opened, so its Position is 0
										// and the remainder comes from its start.
										num++;
										fileStream = p_ExtentStreams[num];
										fileStream.Read(p_objBuffer, count, count2);
									}
								}
								else
								{
									fileStream.Read(p_objBuffer, 0, p_iSize);
								}
							}
						}
						break;
					case VMDKType.monolithicFlat:
						// The whole range must fit in the one file; the disk offset is used
						// directly as the file offset.
						if (p_SingleStream != null && p_SingleStream.Length >= p_lngStartOffset + p_iSize)
						{
							p_objBuffer = new byte[p_iSize];
							p_SingleStream.Position = p_lngStartOffset;
							p_SingleStream.Read(p_objBuffer, 0, p_iSize);
						}
						break;
					case VMDKType.monoithicSparse:
						// The bound is the descriptor's extent size in bytes, not the file length,
						// which for the sparse layout is not the disk size.
						if (p_SingleStream != null && (long)((VMExtent)m_arrExtents[0]).Size.SectToBytes >= p_lngStartOffset + p_iSize)
						{
							ReadGrains(p_SingleStream, p_objBuffer, p_lngStartOffset, p_iSize);
						}
						break;
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", "Read", ex);
			}
			finally
			{
				// p_SingleStream is the same object as p_ExtentStreams[0] (see initStreams), so
				// that stream is closed twice; FileStream allows repeated Close.
				if (null != p_ExtentStreams)
				{
					for (int i = 0; i < p_ExtentStreams.Length; i++)
					{
						if (null != p_ExtentStreams[i])
						{
							p_ExtentStreams[i].Close();
						}
						p_ExtentStreams[i] = null;
					}
				}
				if (null != p_SingleStream)
				{
					p_SingleStream.Close();
					p_SingleStream = null;
				}
			}
		}

		/// <summary>
		/// With exactly one .vmdk file, it reads a binary header and then the descriptor text at
		/// descriptorOffset, and returns false if the magic value does not match. With several
		/// files, the smallest is read as a plain-text descriptor. processDescLines sets the
		/// result, which is true only when a createType line was found.
		/// </summary>
		private bool getVMDiskType(ref DiskInfoParams p_infoParams, out SparseExtentHeader p_header)
		{
			bool result = false;
			p_header = new SparseExtentHeader();
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(p_infoParams.m_VMFolderPath);
				FileInfo[] files = directoryInfo.GetFiles("*.vmdk");
				string[] array = null;
				if (files != null && files.Length == 1)
				{
					FileInfo fileInfo = files[0];
					FileStream p_fileStream = null;
					BinaryReader p_binReader = null;
					if (getStream(fileInfo.FullName, out p_fileStream, out p_binReader))
					{
						// SparseExtentHeader is a class, so the fields read below land in
						// p_infoParams.m_SparseHeader, where GrainStream reads them later.
						p_header = p_infoParams.m_SparseHeader;
						// Fields are read in on-disk order with BinaryReader's little-endian
						// encoding; each read advances the stream, so the sequence must not
						// change.
						p_header.magicNumber = p_binReader.ReadUInt32();
						if (1447904331 == p_header.magicNumber)
						{
							p_header.Version = p_binReader.ReadUInt32();
							p_header.flags = p_binReader.ReadUInt32();
							p_header.capacity.Sectors = (uint)p_binReader.ReadInt64();
							p_header.grainSize.Sectors = (uint)p_binReader.ReadUInt64();
							p_header.descriptorOffset.Sectors = (uint)p_binReader.ReadInt64();
							p_header.descriptorSize.Sectors = (uint)p_binReader.ReadInt64();
							p_header.numGTEPerGT = p_binReader.ReadUInt32();
							p_header.rgdOffset.Sectors = (uint)p_binReader.ReadInt64();
							p_header.gdOffset.Sectors = (uint)p_binReader.ReadInt64();
							p_header.overHead.Sectors = (uint)p_binReader.ReadInt64();
							p_header.uncleanShutdown = p_binReader.ReadByte();
							p_header.singleEndLineChar = p_binReader.ReadChar();
							p_header.nonEndLineChar = p_binReader.ReadChar();
							p_header.doubleEndLineChar1 = p_binReader.ReadChar();
							p_header.doubleEndLineChar2 = p_binReader.ReadChar();
							p_header.compressAlgorithm = p_binReader.ReadUInt16();
							// descriptorOffset and descriptorSize are sector counts, so both pass
							// through SectToBytes; an offset of 1 sector means byte 512.
							p_fileStream.Position = (long)p_header.descriptorOffset.SectToBytes;
							int count = (int)p_header.descriptorSize.SectToBytes;
							byte[] bytes = p_binReader.ReadBytes(count);
							string @string = Encoding.ASCII.GetString(bytes);
							// Splitting on each character of the newline string leaves empty
							// entries between \r and \n on Windows; ParseExtents skips empty
							// strings.
							array = @string.Split(Environment.NewLine.ToCharArray());
							result = processDescLines(p_infoParams, array);
						}
					}
				}
				else
				{
					// The smallest file is taken as the text descriptor; on a tie the strict
					// comparison keeps the first one in enumeration order.
					long num = 0L;
					string empty = string.Empty;
					num = files[0].Length;
					empty = files[0].FullName;
					FileInfo[] array2 = files;
					foreach (FileInfo fileInfo2 in array2)
					{
						FileInfo fileInfo3 = fileInfo2;
						if (num > fileInfo3.Length)
						{
							num = fileInfo3.Length;
							empty = fileInfo3.FullName;
						}
					}
					if (string.Empty != empty)
					{
						array = File.ReadAllLines(empty);
						result = processDescLines(p_infoParams, array);
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", "getVMDiskType", ex);
			}
			return result;
		}

		/// <summary>
		/// Opens read-only with shared read access; on failure both outputs stay null and false is
		/// returned after logging.
		/// </summary>
		private bool getStream(string filePath, out FileStream p_fileStream, out BinaryReader p_binReader)
		{
			bool result = false;
			p_fileStream = null;
			p_binReader = null;
			try
			{
				p_fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				p_binReader = new BinaryReader(p_fileStream);
				result = true;
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", "getStream", ex);
			}
			return result;
		}

		/// <summary>
		/// Collects createType and the extent lines into p_infoParams; e.g.
		/// createType="monolithicFlat" splits on '=' and, with quotes and spaces removed, becomes
		/// monolithicFlat.
		/// </summary>
		private bool processDescLines(DiskInfoParams p_infoParams, string[] p_descFilelines)
		{
			bool result = false;
			bool flag = false;
			try
			{
				for (int i = 0; i < p_descFilelines.Length; i++)
				{
					string text = p_descFilelines[i];
					if (text.StartsWith("createType"))
					{
						result = true;
						char[] separator = "=".ToCharArray();
						string[] array = text.Split(separator);
						p_infoParams.createType = array[1].Replace("\"", "");
						p_infoParams.createType = p_infoParams.createType.Replace(" ", "");
					}
					// Lines after this marker and before the database marker are the extent lines;
					// continue keeps the marker itself out of the list.
					if (text.StartsWith("# Extent description"))
					{
						flag = true;
						continue;
					}
					// Stops here so no database line is ever collected as an extent.
					if (text.StartsWith("# The Disk Data Base"))
					{
						break;
					}
					// Lines are kept verbatim, blanks included; ParseExtents filters out the empty
					// ones.
					if (flag)
					{
						p_infoParams.m_arrExtentInfo.Add(text);
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", "processDescLines", ex);
			}
			return result;
		}

		/// <summary>
		/// Divides by the first extent's byte size, so every extent is treated as that size.
		/// Returns -1 with relativeOffset 0 when there are no extents; a zero size throws inside
		/// the try, is logged and also yields -1.
		/// </summary>
		private int getExtentIndex(long p_lFileOffset, out long relativeOffset)
		{
			int result = -1;
			relativeOffset = 0L;
			try
			{
				if (m_arrExtents != null && m_arrExtents.Count > 0)
				{
					VMExtent vMExtent = (VMExtent)m_arrExtents[0];
					result = (int)(p_lFileOffset / (long)vMExtent.Size.SectToBytes);
					relativeOffset = p_lFileOffset % (long)vMExtent.Size.SectToBytes;
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.LogError("VMDKStreamReader", "getExtentIndex", ex);
			}
			return result;
		}

		/// <summary>
		/// Replaces m_arrExtents with extents parsed from the collected lines; a parse exception
		/// propagates up to the constructor's catch.
		/// </summary>
		private void init(DiskInfoParams infoParams)
		{
			VMHelper vMHelper = new VMHelper();
			vMHelper.ParseExtents(ref infoParams.m_arrExtentInfo, out m_arrExtents);
		}

		private void TwoGBMaxExtentFlat(DiskInfoParams infoParams)
		{
			m_VMDiskType = VMDKType.twoGbMaxExtentFlat;
			init(infoParams);
		}

		private void MonolithicFlat(DiskInfoParams p_infoParams)
		{
			m_VMDiskType = VMDKType.monolithicFlat;
			init(p_infoParams);
		}

		private void MonolithicSparse(DiskInfoParams p_infoParams)
		{
			m_VMDiskType = VMDKType.monoithicSparse;
			GrainStream(p_infoParams, m_VMDiskType);
		}

		/// <summary>
		/// Converts the header's rgdOffset and grainSize from sectors to bytes for ReadGrains.
		/// These are zero unless getVMDiskType read a binary header.
		/// </summary>
		private void GrainStream(DiskInfoParams infoParams, VMDKType p_VMDkType)
		{
			m_VMDiskType = p_VMDkType;
			init(infoParams);
			m_lGDOffset = (long)infoParams.m_SparseHeader.rgdOffset.SectToBytes;
			m_iGrainSize = (int)infoParams.m_SparseHeader.grainSize.SectToBytes;
		}

		/// <summary>
		/// Reads p_iSize bytes of the disk at p_lStartOffset from a hosted sparse extent: each grain
		/// is found through the grain directory and its grain table (512 entries each); a grain
		/// table entry of 0 is a grain never written, which reads as zeros.
		/// </summary>
		private void ReadGrains(FileStream p_SparseStream, byte[] p_objBuffer, long p_lStartOffset, int p_iSize)
		{
			BinaryReader binaryReader = new BinaryReader(p_SparseStream);
			int num = 0;
			while (num < p_iSize)
			{
				// E.g. grain size 65536, p_lStartOffset 200000, p_iSize 100: num2 200000, num3 3,
				// offset in grain 3392, num4 min(62144, 100) = 100; directory entry 0, table entry
				// 3, one pass.
				long num2 = p_lStartOffset + num;
				long num3 = num2 / m_iGrainSize;
				int num4 = (int)Math.Min(m_iGrainSize - num2 % m_iGrainSize, p_iSize - num);
				// First lookup: the 4-byte directory entry, one per 512 grains, holding the sector
				// of that grain table.
				p_SparseStream.Position = m_lGDOffset + num3 / 512 * 4;
				// Second lookup: the 4-byte table entry for this grain, holding the sector of the
				// grain's data.
				p_SparseStream.Position = binaryReader.ReadUInt32() * 512L + num3 % 512 * 4;
				uint num5 = binaryReader.ReadUInt32();
				if (num5 != 0)
				{
					// Data lies at the grain's sector in bytes plus the offset inside the grain.
					p_SparseStream.Position = num5 * 512L + num2 % m_iGrainSize;
					p_SparseStream.Read(p_objBuffer, num, num4);
				}
				num += num4;
			}
		}

		/// <summary>
		/// Returns the first opened stream or null; for single-file layouts this is the disk's only
		/// file, and the same object as element 0.
		/// </summary>
		private FileStream initStreams(ref FileStream[] p_FileStreams)
		{
			FileStream result = null;
			try
			{
				if (p_FileStreams != null && p_FileStreams.Length > 0 && null != p_FileStreams[0])
				{
					result = p_FileStreams[0];
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Both paths are made absolute (GetFullPath also resolves .. segments), and the folder
		/// gets a trailing separator so that disk2\x does not pass for folder disk; case is
		/// ignored. An empty folder means the current directory.
		/// </summary>
		private static bool IsWithinFolder(string p_strFolder, string p_strPath)
		{
			string folder = Path.GetFullPath(string.IsNullOrEmpty(p_strFolder) ? "." : p_strFolder);
			if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				folder += Path.DirectorySeparatorChar;
			}
			return Path.GetFullPath(p_strPath).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Opens one read-only stream per extent in m_arrExtents order, so indexes match
		/// getExtentIndex. Any failure, including a name that resolves outside the folder, is
		/// swallowed and returns false with the array partly filled; Read then returns null and
		/// closes what was opened. With no extents both outputs stay null.
		/// </summary>
		private bool OpenExtents(string p_strVMFldPath, out FileStream[] p_ExtentStreams, out FileStream p_SingleStream)
		{
			bool result = false;
			p_ExtentStreams = null;
			p_SingleStream = null;
			try
			{
				if (m_arrExtents != null && m_arrExtents.Count > 0)
				{
					p_ExtentStreams = new FileStream[m_arrExtents.Count];
					int num = 0;
					foreach (VMExtent arrExtent in m_arrExtents)
					{
						// A rooted FileName replaces the folder in Path.Combine; IsWithinFolder
						// catches that as well as .. segments.
						string path = Path.Combine(p_strVMFldPath, arrExtent.FileName);
						if (!IsWithinFolder(p_strVMFldPath, path))
						{
							throw new UnauthorizedAccessException("Extent file is outside the disk folder: " + arrExtent.FileName);
						}
						p_ExtentStreams[num] = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
						num++;
					}
					p_SingleStream = initStreams(ref p_ExtentStreams);
					result = true;
				}
			}
			catch (Exception)
			{
			}
			return result;
		}
    }

	/// <summary>
	/// Filled in declaration order by getVMDiskType; descriptorOffset and descriptorSize locate the
	/// descriptor, and grainSize and rgdOffset feed GrainStream.
	/// </summary>
	internal class SparseExtentHeader
	{
		internal uint magicNumber;

		internal uint Version;

		internal uint flags;

		internal SectorType capacity;

		internal SectorType grainSize;

		internal SectorType descriptorOffset;

		internal SectorType descriptorSize;

		internal uint numGTEPerGT;

		internal SectorType rgdOffset;

		internal SectorType gdOffset;

		internal SectorType overHead;

		internal byte uncleanShutdown;

		internal char singleEndLineChar;

		internal char nonEndLineChar;

		internal char doubleEndLineChar1;

		internal char doubleEndLineChar2;

		internal ushort compressAlgorithm;
	}

	/// <summary>
	/// Carries detection results from getVMDiskType to the layout methods: createType, which starts
	/// empty, the raw extent lines and the header.
	/// </summary>
	internal class DiskInfoParams
	{
		internal string m_VMFolderPath;

		internal ArrayList m_arrExtentInfo;

		internal SparseExtentHeader m_SparseHeader;

		internal string createType;

		internal DiskInfoParams(string p_VMFolderPath)
		{
			createType = null;
			m_VMFolderPath = p_VMFolderPath;
			m_arrExtentInfo = new ArrayList();
			m_SparseHeader = new SparseExtentHeader();
			createType = string.Empty;
		}
	}
}
