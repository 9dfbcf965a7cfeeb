/*
 * Stores a number and a name as a length-prefixed binary record, and NumberedRecordList holds such
 * records in a buffer that copies and serializes them together. LoadFromSource accepts only
 * release version 0 and reads the fields for any coding version of zero or more. On every path
 * past the length check it finishes by seeking to the record start plus its stored length, so
 * trailing data from a longer record is skipped.
 */
namespace EASE.Base.GLL
{
	using System.Collections;

	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	#region Library Horizontal Pattern
	public class NumberedRecord : IObjectLSC
	{
		private int number;
		private string name;

		public NumberedRecord()
		{
		}
		public NumberedRecord(string strPattern)
		{
			name = strPattern;
		}
		/// <summary>
		/// Both fields are an int and an immutable string, so copying the values gives a fully
		/// independent record.
		/// </summary>
		public NumberedRecord CopyDeep()
		{
			NumberedRecord copy = new NumberedRecord();
			copy.Number = number;
			copy.Name = name;
			return copy;
		}
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			long nPos = reader.GetAddr();
			int nFieldSize = reader.GetInt32();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.GetInt16();
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.SetAddr(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.GetInt16();
			// A negative coding version reads nothing but still returns 0, leaving number and name
			// as they were.
			if (iCodingVersion >= 0)
			{
				// Number is read before name, matching the order in SaveToTarget.
				number = reader.GetInt32();
				name = reader.GetString();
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
			writer.PutInt32(number);
			writer.PutString(name);
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}

	public class NumberedRecordList : ObjectLSCBuffer<NumberedRecord>
	{
		public new NumberedRecordList CopyDeep()
		{
			return (NumberedRecordList)base.CopyDeep();
		}
		/// <summary>
		/// Returns whatever Add returns for the added record.
		/// </summary>
		public int AddRecord(NumberedRecord record)
		{
			return ((IList)this).Add(record);
		}
	}
	//	===============================================================================
	#endregion Library Horizontal Pattern
	//	===============================================================================
}
