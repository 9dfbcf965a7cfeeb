using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;

namespace ALSAZO.Base.Generic
{
	/// <summary>
	/// A double value with a label.
	/// </summary>
	public class LabeledValueD : IObjectLSC
	{
		public string Label { get; set; }
		public double Value { get; set; }

		public LabeledValueD()
		{
			Label = "";
		}

		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 cSegment = new SaveSegment32(cTarget);
			cSegment.Open();
			cTarget.PutInt16(0);	// object id
			cTarget.PutInt16(0);	// version
			cTarget.PutString(Label);
			cTarget.PutDouble(Value);
			cSegment.Close();
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long nAddr = cSource.GetAddr();
			int nSize = cSource.GetInt32();
			if (nSize <= 0)
				return -1;
			int nResult = -1;
			if (cSource.GetInt16() == 0 && cSource.GetInt16() >= 0)
			{
				Label = cSource.GetString();
				Value = cSource.GetDouble();
				nResult = 0;
			}
			cSource.SetAddr(nAddr + nSize);
			return nResult;
		}

		public object CopyDeep()
		{
			LabeledValueD cCopy = new LabeledValueD();
			cCopy.Label = Label;
			cCopy.Value = Value;
			return cCopy;
		}
	}
}
