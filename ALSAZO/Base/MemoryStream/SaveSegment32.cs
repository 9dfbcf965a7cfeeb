namespace ALSAZO.Base.MemoryStream
{
	/// <summary>
	/// Size-prefixed segment: Open reserves a 32-bit size field, Close writes into it the byte count
	/// from the start of that field to the current address. A loader reads the size at address A
	/// and continues at A + size, which skips whatever a later version appended.
	/// </summary>
	public class SaveSegment32
	{
		private ISaveTarget m_cTarget;
		private long m_nAddrStart;

		public SaveSegment32(ISaveTarget cTarget)
		{
			m_cTarget = cTarget;
		}

		public void Open()
		{
			m_nAddrStart = m_cTarget.GetAddr();
			m_cTarget.PutInt32(0);
		}

		public void Close()
		{
			long nAddrEnd = m_cTarget.GetAddr();
			m_cTarget.SetAddr(m_nAddrStart);
			m_cTarget.PutInt32((int)(nAddrEnd - m_nAddrStart));
			m_cTarget.SetAddr(nAddrEnd);
		}
	}
}
