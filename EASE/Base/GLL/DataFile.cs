/*
 * Stores a named byte array and round-trips it through a length-prefixed record. SaveToTarget
 * writes a release version, a coding version, the name, a byte count and the bytes inside a
 * SaveSegment32. LoadFromSource reads the same fields back and seeks to the record's end.
 * DataFileBuffer is the typed list of these items that Database holds.
 */
namespace EASE.Base.GLL
{
	using System;

	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	public class DataFile : IObjectLSC
	{
		private byte[] data;
		private string name = "";

		public DataFile()
		{
			data = null;
		}
		public DataFile CopyDeep()
		{
			DataFile textCopy = new DataFile();

			// A null byte array stays null in the copy; otherwise the copy gets its own array,
			// while the immutable name string is shared.
			if (data != null)
			{
				textCopy.Bytes = (byte[])data.Clone();
			}
			textCopy.DataPathFile = name;

			return textCopy;
		}
		public byte[] Bytes { get { return data; } set { data = value; } }
		public string DataPathFile { get { return name; } set { name = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			// nPos + nFieldSize is the record's end, used both to skip the record and to bound the
			// byte count.
			long nPos = reader.GetAddr();
			int nFieldSize = reader.GetInt32();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.GetInt16();
			// Only release version 0 is readable; any other value skips the whole record.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.SetAddr(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.GetInt16();
			// A negative coding version reads no fields and still returns 0, leaving name and data
			// unchanged.
			if (iCodingVersion >= 0)
			{
				name = reader.GetString();
				int nBuffSize = reader.GetInt32();
				// The byte count may not exceed what remains in the record: with nPos 100,
				// nFieldSize 50 and the reader at 130, at most 20 bytes are accepted.
				if (nBuffSize > nPos + nFieldSize - reader.GetAddr())
				{
					return -1;
				}
				if (nBuffSize > 0)
				{
					data = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
					for (int j=0; j<nBuffSize; j++)
					{
						data.SetValue(reader.GetByte(), j);
					}
				}
				else if (nBuffSize == 0)
				{
					data = (byte[])Array.CreateInstance(typeof(byte), nBuffSize);
				}
				else
				{
					return -1;
				}
			}
			reader.SetAddr(nPos + nFieldSize);
			return 0;
		}
		public void SaveToTarget(ISaveTarget writer)
		{
			SaveSegment32 objectSeg = new SaveSegment32(writer);
			objectSeg.Open();
			//	Object
			short iReleaseVersion = 0;
			writer.PutInt16(iReleaseVersion);
			short iCodingVersion = 0;
			writer.PutInt16(iCodingVersion);
			//	Object-Attributes
			writer.PutString(name);
			// A null array is written as length 0, so it reloads as an empty array, not null.
			if (data == null || data.Length == 0)
			{
				writer.PutInt32(0);
			}
			else
			{
				writer.PutInt32(data.Length);
				for (int k=0; k<data.Length; k++)
				{
					writer.PutByte((byte)data.GetValue(k));
				}
			}
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}

	public class DataFileBuffer : ObjectLSCBuffer<DataFile>
	{
		public new DataFileBuffer CopyDeep()
		{
			return (DataFileBuffer)base.CopyDeep();
		}
	}
}
