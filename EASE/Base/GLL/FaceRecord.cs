/*
 * Keeps named, numbered records that tie a name to a 3D position, in a buffer that can deep-copy
 * itself and add records. Each record writes its number, position and name inside a 32-bit size
 * segment with release and coding version 0. Reading seeks to the segment end once a positive size
 * has been read.
 */
namespace EASE.Base.GLL
{
	using System.Collections;

	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;

	#region Library Directivity index
	public class FaceRecordList : ObjectLSCBuffer<FaceRecord>
	{
		public new FaceRecordList CopyDeep()
		{
			// Throws InvalidCastException unless the base deep copy is created with this list's
			// runtime type.
			return (FaceRecordList)base.CopyDeep();
		}
		public int AddRecord(FaceRecord record)
		{
			// Returns whatever the buffer's non-generic IList.Add returns.
			return ((IList)this).Add(record);
		}
	}
	//	===============================================================================
	#endregion Library Directivity index
	//	===============================================================================
	#region Library Directivity Index element
	//	----------------------------------------------------------------------
	public class FaceRecord : IObjectLSC
	{
		private int number;
		private string name;
		private Vector3D position = new Vector3D();

		public FaceRecord()
		{
		}
		public FaceRecord(string strDI, double d1, double d2, double d3)
		{
			name = strDI;
			position.Set(d1, d2, d3);
		}
		public FaceRecord CopyDeep()
		{
			FaceRecord diCopy = new FaceRecord();
			// The vector is deep-copied, so moving the copy's position leaves the original in
			// place. The name string is shared, but strings are immutable.
			diCopy.Position = position.CopyDeep();
			diCopy.Number = number;
			diCopy.Name = name;
			return diCopy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		/// <summary>
		/// The setter keeps the given vector itself, so later edits to it change this record,
		/// including values read through the indexer.
		/// </summary>
		public Vector3D Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			long nPos = reader.GetAddr();
			// nFieldSize counts from nPos, the address before the size field, so nPos + nFieldSize
			// is the first byte after the segment. A size of zero or less returns -1 without
			// seeking.
			int nFieldSize = reader.GetInt32();
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.GetInt16();
			// A non-zero release version skips the whole segment and returns -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.SetAddr(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.GetInt16();
			if (iCodingVersion >= 0)
			{
				// The order is number, position, name, matching SaveToTarget.
				number = reader.GetInt32();
				// If the position fails, the reader still moves to the segment end and -1 is
				// returned, but number has already been overwritten.
				if (position.LoadFromSource(reader) != 0)
				{
					reader.SetAddr(nPos + nFieldSize);
					return -1;
				}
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
			position.SaveToTarget(writer);
			writer.PutString(name);
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}
	//	----------------------------------------------------------------------
	#endregion Library Directivity Index element
	//	----------------------------------------------------------------------
}
