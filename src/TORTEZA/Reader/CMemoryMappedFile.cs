using System;
using System.IO;

namespace TORTEZA.Reader
{
	/// <summary>
	/// Reads blocks of a (possibly very large) file at any offset, for the page sweeps of the
	/// advance scan.
	/// </summary>
	public class CMemoryMappedFile : IDisposable
	{
		private FileStream m_objStream;

		public CMemoryMappedFile(string p_strFilePath, string p_strMapName)
		{
			m_objStream = new FileStream(p_strFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		/// <summary>
		/// Reads p_iSize bytes from p_lngStartingOffset; bytes past the end of the file read as
		/// zeros. p_lngPos is the offset after the read.
		/// </summary>
		public void ReadData(out byte[] p_arrData, long p_lngStartingOffset, int p_iSize, out long p_lngPos)
		{
			p_arrData = new byte[p_iSize];
			lock (m_objStream)
			{
				m_objStream.Seek(p_lngStartingOffset, SeekOrigin.Begin);
				int iRead = 0, iCount;
				while (iRead < p_iSize && (iCount = m_objStream.Read(p_arrData, iRead, p_iSize - iRead)) > 0)
					iRead += iCount;
			}
			p_lngPos = p_lngStartingOffset + p_iSize;
		}

		public void Dispose()
		{
			if (m_objStream != null)
				m_objStream.Dispose();
			m_objStream = null;
		}
	}
}
