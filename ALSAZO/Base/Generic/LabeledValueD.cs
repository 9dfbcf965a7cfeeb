/*
 * Stores a labelled double as one segment opened and closed by SaveSegment32: release version 0,
 * coding version 0, the label, then the value. Loading reads the segment size first, so that it
 * can jump to the segment end. LabeledValueDBuffer saves a list of these through ObjectLSCBuffer.
 */
namespace ALSAZO.Base.Generic
{
	using ALSAZO.Base.Interfaces;
	using ALSAZO.Base.MemoryStream;

	#region Library Value
	public class LabeledValueD : IObjectLSC
	{
		private double value;
		private string name = "";

		public LabeledValueD()
		{
		}
		public LabeledValueD(string strString, double dMms)
		{
			name = strString;
			value = dMms;
		}
		public LabeledValueD CopyDeep()
		{
			LabeledValueD wavelengthCopy = new LabeledValueD();
			wavelengthCopy.Value = value;
			wavelengthCopy.Label = name;
			return wavelengthCopy;
		}
		public double Value { get { return this.value; } set { this.value = value; } }
		public string Label { get { return name; } set { name = value; } }
		public int LoadFromSource(ILoadSource reader)
		{
			long nPos = reader.GetAddr();
			int nFieldSize = reader.GetInt32();
			// A size of zero or less returns -1 without seeking, so the reader stays just past the
			// size field.
			if (nFieldSize <= 0)
			{
				return -1;
			}
			short iReleaseVersion = reader.GetInt16();
			// Only release 0 is read. Any other release is skipped whole and returns -1.
			if (iReleaseVersion < 0 || iReleaseVersion > 0)
			{
				reader.SetAddr(nPos+nFieldSize);
				return -1;
			}
			short iCodingVersion = reader.GetInt16();
			// A negative coding version reads no fields and keeps the old label and value, yet
			// still returns 0.
			if (iCodingVersion >= 0)
			{
				name = reader.GetString();
				value = reader.GetDouble();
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
			//	Object-Identity
			writer.PutString(name);
			//	Object-Attributes
			writer.PutDouble(value);
			objectSeg.Close();
		}
		object ICopyDeepProvider.CopyDeep()
		{
			return CopyDeep();
		}
	}

	public class LabeledValueDBuffer : ObjectLSCBuffer<LabeledValueD>
	{
		/// <summary>
		/// The cast holds because the base creates its copy with
		/// Activator.CreateInstance(GetType()).
		/// </summary>
		public new LabeledValueDBuffer CopyDeep()
		{
			return (LabeledValueDBuffer)base.CopyDeep();
		}
	}
	//	===============================================================================
	#endregion Library Value
}
