using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
	/// <summary>Each test lays out a disk folder the way VMDKStreamReader finds its descriptor and extents.</summary>
	public class VmdkTests : IDisposable
	{
		private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public VmdkTests()
		{
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			Directory.Delete(m_strFolder, true);
		}

		private static byte[] Pattern(int p_iSize, int p_iSeed)
		{
			return Enumerable.Range(0, p_iSize).Select(i => (byte)((i * 7 + p_iSeed) % 251 + 1)).ToArray();
		}

		private static string Descriptor(string p_strCreateType, string p_strExtents)
		{
			return "# Disk DescriptorFile\nversion=1\nCID=fffffffe\nparentCID=ffffffff\ncreateType=\"" + p_strCreateType
				+ "\"\n\n# Extent description\n" + p_strExtents + "\n# The Disk Data Base\n#DDB\n";
		}

		private byte[] Read(long p_lOffset, int p_iCount)
		{
			byte[] arrBuffer;
			new VMDKStreamReader.VMDKStreamReader(m_strFolder).Read(out arrBuffer, p_lOffset, p_iCount);
			return arrBuffer;
		}

		[Fact]
		public void MonolithicFlatReadsFromItsFlatExtent()
		{
			byte[] arrDisk = Pattern(4096, 3);
			File.WriteAllText(Path.Combine(m_strFolder, "disk.vmdk"), Descriptor("monolithicFlat", "RW 8 FLAT \"disk-flat.vmdk\" 0\n"));
			File.WriteAllBytes(Path.Combine(m_strFolder, "disk-flat.vmdk"), arrDisk);
			Assert.Equal(arrDisk.Skip(1000).Take(16), Read(1000, 16));
		}

		[Fact]
		public void TwoGbMaxExtentFlatReadCrossesIntoTheNextExtent()
		{
			byte[] arrFirst = Pattern(4096, 5), arrSecond = Pattern(4096, 9);
			File.WriteAllText(Path.Combine(m_strFolder, "disk.vmdk"), Descriptor("twoGbMaxExtentFlat", "RW 8 FLAT \"disk-f001.vmdk\" 0\nRW 8 FLAT \"disk-f002.vmdk\" 0\n"));
			File.WriteAllBytes(Path.Combine(m_strFolder, "disk-f001.vmdk"), arrFirst);
			File.WriteAllBytes(Path.Combine(m_strFolder, "disk-f002.vmdk"), arrSecond);
			Assert.Equal(arrFirst.Skip(4090).Concat(arrSecond.Take(6)), Read(4090, 12));
			Assert.Equal(arrSecond.Skip(100).Take(8), Read(4096 + 100, 8));
		}

		[Fact]
		public void AMissingExtentGivesNoBuffer()
		{
			File.WriteAllText(Path.Combine(m_strFolder, "disk.vmdk"), Descriptor("twoGbMaxExtentFlat", "RW 8 FLAT \"disk-f001.vmdk\" 0\nRW 8 FLAT \"disk-f002.vmdk\" 0\n"));
			File.WriteAllBytes(Path.Combine(m_strFolder, "disk-f001.vmdk"), Pattern(4096, 5));
			Assert.Null(Read(4096 + 100, 8));
		}

		[Fact]
		public void UnknownCreateTypeGivesAZeroedBuffer()
		{
			File.WriteAllText(Path.Combine(m_strFolder, "disk.vmdk"), Descriptor("vmfsSparse", "RW 8 FLAT \"disk-flat.vmdk\" 0\n"));
			File.WriteAllBytes(Path.Combine(m_strFolder, "disk-flat.vmdk"), Pattern(4096, 3));
			Assert.Equal(new byte[16], Read(0, 16));
		}

		/// <summary>
		/// A hosted sparse extent of 1024 grains of 8 sectors (two grain tables): header, descriptor at
		/// sector 1, redundant and primary grain directories and tables alike, grains 0, 1 and 512 written
		/// at sectors 24, 32 and 40; grain 511 never written.
		/// </summary>
		[Fact]
		public void MonolithicSparseFindsGrainsThroughDirectoryAndTables()
		{
			byte[] arrGrain0 = Pattern(4096, 1), arrGrain1 = Pattern(4096, 2), arrGrain512 = Pattern(4096, 4);
			using (BinaryWriter objWriter = new BinaryWriter(File.Create(Path.Combine(m_strFolder, "disk.vmdk"))))
			{
				objWriter.Write(0x564D444Bu);
				objWriter.Write(1u);
				objWriter.Write(3u);
				foreach (long lSectors in new long[] { 8192, 8, 1, 2 })
				{
					objWriter.Write(lSectors);
				}
				objWriter.Write(512u);
				foreach (long lSectors in new long[] { 3, 12, 24 })
				{
					objWriter.Write(lSectors);
				}
				objWriter.Write(new byte[] { 0, (byte)'\n', (byte)' ', (byte)'\r', (byte)'\n', 0, 0 });
				objWriter.Seek(512, SeekOrigin.Begin);
				objWriter.Write(Encoding.ASCII.GetBytes(Descriptor("monolithicSparse", "RW 8192 SPARSE \"disk.vmdk\"\n")));
				foreach (int iDir in new[] { 3, 12 })
				{
					objWriter.Seek(iDir * 512, SeekOrigin.Begin);
					objWriter.Write(iDir + 1);
					objWriter.Write(iDir + 5);
					objWriter.Seek((iDir + 1) * 512, SeekOrigin.Begin);
					objWriter.Write(24);
					objWriter.Write(32);
					objWriter.Seek((iDir + 5) * 512, SeekOrigin.Begin);
					objWriter.Write(40);
				}
				objWriter.Seek(24 * 512, SeekOrigin.Begin);
				objWriter.Write(arrGrain0);
				objWriter.Write(arrGrain1);
				objWriter.Write(arrGrain512);
			}
			Assert.Equal(arrGrain0.Skip(4000).Concat(arrGrain1.Take(200)), Read(4000, 296));
			Assert.Equal(new byte[10].Concat(arrGrain512.Take(6)), Read(512 * 4096 - 10, 16));
		}
	}
}
