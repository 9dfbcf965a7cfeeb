/*
 * Keeps a named 3D position and stores it as a versioned binary record, and PinpointBuffer holds
 * many of them and copies them through each element's CopyDeep. SaveToTarget always writes coding
 * version 1. LoadFromSource also reads coding version 0 records, which carry two extra 32-bit
 * integers between the name and the position.
 */
namespace EASE.Base.GLL
{
	using ALSAZO.Base.Generic;
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;
	using ALSAZO.Math;

	public class Pinpoint : IObjectLSC
	{
		/// <summary>
		/// Starts empty rather than null, so a default-constructed point saves an empty name.
		/// </summary>
		private string name = "";
		private Vector3D position = new Vector3D();

		public Pinpoint()
		{
		}
		public Pinpoint(string strLoudspeaker, double dAngle0, double dAngle1, double dAngle2)
		{
			name = strLoudspeaker;
			position.Set(dAngle0, dAngle1, dAngle2);
		}
		public Pinpoint CopyDeep()
		{
			Pinpoint speakerCopy = new Pinpoint();
			// A new vector is taken from CopyDeep, so the copy does not share the original's
			// position object.
			speakerCopy.Position = position.CopyDeep();
			speakerCopy.Name = name;
			return speakerCopy;
		}
		public Vector3D Position { get { return position; } set { position = value; } }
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
			if (iCodingVersion >= 0)
			{
				name = reader.GetString();
				// Reading these two integers moves the reader on to the position data; their
				// values are not kept.
				if (iCodingVersion == 0)
				{
					int nX = reader.GetInt32();
					int nY = reader.GetInt32();
				}
				// A failed position read seeks past the record and returns -1, but the name
				// already read stays set.
				if (position.LoadFromSource(reader) != 0)
				{
					reader.SetAddr(nPos + nFieldSize);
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
			short iCodingVersion = 1;
			writer.PutInt16(iCodingVersion);
			//	Object-Attributes
			writer.PutString(name);
			position.SaveToTarget(writer);
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}

	public class PinpointBuffer : ObjectLSCBuffer<Pinpoint>
	{
		public new PinpointBuffer CopyDeep()
		{
			return (PinpointBuffer)base.CopyDeep();
		}
	}
}
