namespace ALSAZO.Base.MemoryStream
{
	/// <summary>
	/// Binary source read at a movable byte address.
	/// </summary>
	public interface ILoadSource
	{
		long GetAddr();
		void SetAddr(long nAddr);
		byte GetByte();
		byte[] GetByteArray(int nBytes);
		short GetInt16();
		int GetInt32();
		long GetInt64();
		float GetSingle();
		double GetDouble();
		string GetString();
		string GetStringFixed(int nBytes);
	}
}
