/*
 * Holds numbered, named records that pair a name with a 3D position, in a list buffer that can
 * deep-copy itself. A record saves itself as a size-prefixed segment with release and coding
 * version 0. Loading seeks to the segment end once the size is known, so unread trailing bytes are
 * skipped.
 */
namespace EASE.Base.GLL
{
	using System.Collections;

	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;

	#region Library Pattern element
	//	----------------------------------------------------------------------
	public class EdgeRecordList : ObjectLSCBuffer<EdgeRecord>
	{
		/// <summary>
		/// The cast only succeeds if the base deep copy is created with this list's runtime type;
		/// otherwise it throws InvalidCastException.
		/// </summary>
		public new EdgeRecordList CopyDeep()
		{
			return (EdgeRecordList)base.CopyDeep();
		}
		public int AddRecord(EdgeRecord record)
		{
			// Adds through the buffer's non-generic IList.Add and returns that call's result.
			return ((IList)this).Add(record);
		}
	}
	//	----------------------------------------------------------------------
	/// <summary>
	/// Defines a pattern and its attenuation for a specific vector of emission
	/// </summary>
	public class EdgeRecord : IObjectLSC
	{
		private int number;
		private string name;
		private Vector3D position = new Vector3D();

		public EdgeRecord()
		{
		}
		public EdgeRecord(string strPattern, double d1, double d2, double d3)
		{
			name = strPattern;
			position.Set(d1, d2, d3);
		}
		public EdgeRecord CopyDeep()
		{
			EdgeRecord wsCopy = new EdgeRecord();
			// The position is copied deeply, so the copy and the original never share a Vector3D.
			// The name string is shared, which is harmless because strings are immutable.
			wsCopy.Position = position.CopyDeep();
			wsCopy.Number = number;
			wsCopy.Name = name;
			return wsCopy;
		}
		public double this[int iCoord]
		{
			get { return position[iCoord]; }
			set { position[iCoord] = value; }
		}
		/// <summary>
		/// The setter stores the given vector itself, not a copy, so later changes to that vector
		/// show through this record and its indexer.
		/// </summary>
		public Vector3D Position { get { return position; } set { position = value; } }
		public int Number { get { return number; } set { number = value; } }
		public string Name { get { return name; } set { name = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			long nPos = reader.GetAddr();
			// The size is counted from nPos, the address before the size field, so each seek to
			// nPos + nFieldSize lands just past the whole segment. A size of zero or less returns
			// -1 and leaves the reader just after the size field.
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
			// A negative coding version skips every field but still returns 0, leaving number,
			// position and name as they were.
			if (iCodingVersion >= 0)
			{
				// The order is number, position, name, matching SaveToTarget.
				number = reader.GetInt32();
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
	#endregion Library Pattern element
	//	----------------------------------------------------------------------
}
