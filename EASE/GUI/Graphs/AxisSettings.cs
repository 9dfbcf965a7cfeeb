/*
 * Bundles an AxisRange and an AxisTicks for one graph axis and stores them as a length-prefixed
 * segment. SaveToTarget writes two zero Int16 headers, then the range, then the ticks;
 * LoadFromSource reads them in the same order and returns 0 on success or -1 on failure.
 */
using ALSAZO.Base.MemoryStream;
using S3.GUI;
using System;

namespace EASE.GUI.Graphs
{
	public class AxisSettings
	{
		private AxisRange _Range;
		private AxisTicks m_axisticks;

		public AxisSettings()
		{
			this._Range = new AxisRange();
			this.m_axisticks = new AxisTicks();
		}

		/// <summary>
		/// The given objects are kept by reference and replace the defaults made by this().
		/// </summary>
		public AxisSettings(AxisRange cRange, AxisTicks cTicks) : this()
		{
			this._Range = cRange;
			this.m_axisticks = cTicks;
		}

		/// <summary>
		/// The target receives fresh copies, so it shares no range or tick object with this
		/// instance.
		/// </summary>
		public void CopyDeepTo(AxisSettings cAxisSettings)
		{
			cAxisSettings.Range = this._Range.CopyDeep();
			cAxisSettings.Ticks = this.m_axisticks.CopyDeep();
		}

		public AxisSettings CopyDeep()
		{
			AxisSettings cAxisSettings = new AxisSettings();
			CopyDeepTo(cAxisSettings);
			return cAxisSettings;
		}

		public AxisRange Range
		{
			get
			{
				return this._Range;
			}
			set
			{
				this._Range = value;
			}
		}

		public AxisTicks Ticks
		{
			get
			{
				return this.m_axisticks;
			}
			set
			{
				this.m_axisticks = value;
			}
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long addr = cSource.GetAddr();
			int length = cSource.GetInt32();
			// A non-positive length returns without seeking; every later failure first seeks to
			// the segment end, so the caller can continue after it.
			if (length <= 0)
				return -1;
			short version = cSource.GetInt16();
			if (version != 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			if (cSource.GetInt16() < 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			if (this._Range.LoadFromSource(cSource) != 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			if (this.m_axisticks.LoadFromSource(cSource) != 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			cSource.SetAddr(addr + (long) length);
			return 0;
		}

		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 saveSegment32 = new SaveSegment32(cTarget);
			saveSegment32.Open();
			short num1 = 0;
			cTarget.PutInt16(num1);
			short num3 = 0;
			cTarget.PutInt16(num3);
			this._Range.SaveToTarget(cTarget);
			this.m_axisticks.SaveToTarget(cTarget);
			saveSegment32.Close();
		}
	}
}
