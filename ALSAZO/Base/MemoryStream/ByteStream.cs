using System;

namespace ALSAZO.Base.MemoryStream
{
	/// <summary>
	/// Growable byte buffer that is both a load source and a save target. Numbers are stored in
	/// the byte order chosen at construction (little endian by default). A string is stored as its
	/// 16-bit byte count followed by its bytes in the stream's encoding (Latin-1 unless another is
	/// given); a fixed string takes exactly the given number of bytes, cut or padded with zeros.
	/// </summary>
	public class ByteStream : ILoadSource, ISaveTarget
	{
		private byte[] m_baData = new byte[256];
		private int m_nLength;
		private int m_nAddr;
		private bool m_bLittleEndian = true;
		private System.Text.Encoding m_cEncoding = System.Text.Encoding.GetEncoding(28591);

		public ByteStream()
		{
		}

		public ByteStream(bool bLittleEndian)
		{
			m_bLittleEndian = bLittleEndian;
		}

		public ByteStream(System.Text.Encoding cEncoding)
		{
			m_cEncoding = cEncoding;
		}

		/// <summary>
		/// Takes the bytes as the stream's content and moves to address 0.
		/// </summary>
		public void SetBytes(byte[] baData)
		{
			m_baData = baData == null ? new byte[0] : (byte[])baData.Clone();
			m_nLength = m_baData.Length;
			m_nAddr = 0;
		}

		/// <summary>
		/// Returns a copy of the content, up to the highest address ever written.
		/// </summary>
		public byte[] GetBytes()
		{
			byte[] baData = new byte[m_nLength];
			Array.Copy(m_baData, baData, m_nLength);
			return baData;
		}

		public long GetAddr()
		{
			return m_nAddr;
		}

		public void SetAddr(long nAddr)
		{
			m_nAddr = (int)nAddr;
		}

		#region Reading

		public byte[] GetByteArray(int nBytes)
		{
			if (nBytes < 0 || m_nAddr + nBytes > m_nLength)
				throw new IndexOutOfRangeException("ByteStream: read beyond the end of the data");
			byte[] baData = new byte[nBytes];
			Array.Copy(m_baData, m_nAddr, baData, 0, nBytes);
			m_nAddr += nBytes;
			return baData;
		}

		private byte[] GetNumber(int nBytes)
		{
			byte[] baData = GetByteArray(nBytes);
			if (m_bLittleEndian != BitConverter.IsLittleEndian)
				Array.Reverse(baData);
			return baData;
		}

		public byte GetByte()
		{
			return GetByteArray(1)[0];
		}

		public short GetInt16()
		{
			return BitConverter.ToInt16(GetNumber(2), 0);
		}

		public int GetInt32()
		{
			return BitConverter.ToInt32(GetNumber(4), 0);
		}

		public long GetInt64()
		{
			return BitConverter.ToInt64(GetNumber(8), 0);
		}

		public float GetSingle()
		{
			return BitConverter.ToSingle(GetNumber(4), 0);
		}

		public double GetDouble()
		{
			return BitConverter.ToDouble(GetNumber(8), 0);
		}

		public string GetString()
		{
			int nBytes = (ushort)GetInt16();
			return m_cEncoding.GetString(GetByteArray(nBytes));
		}

		/// <summary>
		/// Reads exactly nBytes bytes; the text ends at the first zero byte.
		/// </summary>
		public string GetStringFixed(int nBytes)
		{
			string sText = m_cEncoding.GetString(GetByteArray(nBytes));
			int nEnd = sText.IndexOf('\0');
			return nEnd < 0 ? sText : sText.Substring(0, nEnd);
		}

		#endregion

		#region Writing

		private void PutByteArray(byte[] baData)
		{
			if (m_nAddr + baData.Length > m_baData.Length)
				Array.Resize(ref m_baData, System.Math.Max(2 * m_baData.Length, m_nAddr + baData.Length));
			Array.Copy(baData, 0, m_baData, m_nAddr, baData.Length);
			m_nAddr += baData.Length;
			m_nLength = System.Math.Max(m_nLength, m_nAddr);
		}

		private void PutNumber(byte[] baData)
		{
			if (m_bLittleEndian != BitConverter.IsLittleEndian)
				Array.Reverse(baData);
			PutByteArray(baData);
		}

		public void PutByte(byte nValue)
		{
			PutByteArray(new byte[] { nValue });
		}

		public void PutInt16(short nValue)
		{
			PutNumber(BitConverter.GetBytes(nValue));
		}

		public void PutInt32(int nValue)
		{
			PutNumber(BitConverter.GetBytes(nValue));
		}

		public void PutInt64(long nValue)
		{
			PutNumber(BitConverter.GetBytes(nValue));
		}

		public void PutSingle(float fValue)
		{
			PutNumber(BitConverter.GetBytes(fValue));
		}

		public void PutDouble(double dValue)
		{
			PutNumber(BitConverter.GetBytes(dValue));
		}

		public void PutString(string sValue)
		{
			byte[] baText = m_cEncoding.GetBytes(sValue ?? "");
			PutInt16((short)baText.Length);
			PutByteArray(baText);
		}

		public void PutStringFixed(string sValue, int nBytes)
		{
			byte[] baText = m_cEncoding.GetBytes(sValue ?? "");
			Array.Resize(ref baText, nBytes);
			PutByteArray(baText);
		}

		#endregion
	}
}
