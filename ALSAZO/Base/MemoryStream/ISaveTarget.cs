namespace ALSAZO.Base.MemoryStream
{
	/// <summary>
	/// Binary target written at a movable byte address; writing inside the data overwrites it.
	/// </summary>
	public interface ISaveTarget
	{
		long GetAddr();
		void SetAddr(long nAddr);
		void PutByte(byte nValue);
		void PutInt16(short nValue);
		void PutInt32(int nValue);
		void PutInt64(long nValue);
		void PutSingle(float fValue);
		void PutDouble(double dValue);
		void PutString(string sValue);
		void PutStringFixed(string sValue, int nBytes);
	}
}
