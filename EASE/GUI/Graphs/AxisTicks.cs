/*
 * Computes tick positions for a graph axis, marks which of them are major, and persists the tick
 * settings. In Auto mode the major spacing comes from the span and subticks are fixed at 10; in
 * Fixed mode the stored spacing and subtick count are used. The array overload of GetTicks does
 * the arithmetic, and the list overload wraps each value in a ChartTick and labels only the major
 * ones. Load and save use the same segment header as AxisSettings, followed by a mode, the spacing
 * and the subtick count.
 */
using System;
using System.Collections.Generic;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using S3.GUI;

namespace EASE.GUI.Graphs
{
	public class AxisTicks
	{
		private AxisTicks.AutoTicksEnum m_eAutoTicks = AxisTicks.AutoTicksEnum.Auto;
		private double m_dMajorTickSpacing = 1.0;
		private int m_nSubticks = 10;

		public AxisTicks()
		{
		}

		public AxisTicks(AxisTicks.AutoTicksEnum eAutoTicks, double dMajorTickSpacing, int nSubticks)
		{
			this.m_eAutoTicks = eAutoTicks;
			this.m_dMajorTickSpacing = dMajorTickSpacing;
			this.m_nSubticks = nSubticks;
		}

		public void CopyDeepTo(AxisTicks cAxisTicks)
		{
			cAxisTicks.AutoTicks = this.m_eAutoTicks;
			cAxisTicks.MajorTickSpacing = this.m_dMajorTickSpacing;
			cAxisTicks.NumberOfSubticks = this.m_nSubticks;
		}

		public AxisTicks CopyDeep()
		{
			AxisTicks cAxisTicks = new AxisTicks();
			this.CopyDeepTo(cAxisTicks);
			return cAxisTicks;
		}

		public AxisTicks.AutoTicksEnum AutoTicks
		{
			get
			{
				return this.m_eAutoTicks;
			}
			set
			{
				this.m_eAutoTicks = value;
			}
		}

		public double MajorTickSpacing
		{
			get
			{
				return this.m_dMajorTickSpacing;
			}
			set
			{
				this.m_dMajorTickSpacing = value;
			}
		}

		public int NumberOfSubticks
		{
			get
			{
				return this.m_nSubticks;
			}
			set
			{
				this.m_nSubticks = value;
			}
		}

		private double GetMajorTickSpacing(double dXMin, double dXMax)
		{
			if (this.m_eAutoTicks != AxisTicks.AutoTicksEnum.Auto)
				return this.m_dMajorTickSpacing;
			// Aims for about ten major intervals over the span. Example: span 0..37 gives
			// log10(3.7)=0.568, exponent 0, fraction 0.568 falls below log10(4), so spacing is
			// 2.5. A span of zero or less falls back to the stored spacing.
			if (!(dXMax > dXMin))
				return this.m_dMajorTickSpacing;
			double num2 = System.Math.Log10((dXMax - dXMin) / 10.0);
			int num3 = (int) System.Math.Floor(num2);
			double num4 = num2 - num3;
			if (num4 < System.Math.Log10(1.5))
				return 1.0 * System.Math.Pow(10.0, (double) num3);
			if (num4 < System.Math.Log10(2.25))
				return 2.0 * System.Math.Pow(10.0, (double) num3);
			if (num4 < System.Math.Log10(4.0))
				return 2.5 * System.Math.Pow(10.0, (double) num3);
			if (num4 < System.Math.Log10(8.0))
				return 5.0 * System.Math.Pow(10.0, (double) num3);
			// A fraction at or above log10(8) rounds up to the next power of ten: span 90 gives
			// log10(9)=0.954, so the spacing is 10.
			return 10.0 * System.Math.Pow(10.0, (double) num3);
		}

		/// <summary>
		/// Auto mode ignores the stored subtick count.
		/// </summary>
		private int GetNumberOfSubticks()
		{
			if (this.m_eAutoTicks == AxisTicks.AutoTicksEnum.Fixed)
				return this.m_nSubticks;
			return 10;
		}

		public void GetTicks(double dMin, double dMax, out double[] daTicks, out bool[] baIsMajorTick)
		{
			double num1 = this.GetMajorTickSpacing(dMin, dMax);
			int num2 = this.GetNumberOfSubticks();
			double num3 = num1;
			// num3 is the subtick step; a count of zero or less leaves it equal to the major
			// spacing, and below it marks every tick as major.
			if (num2 > 0)
				num3 /= (double) num2;
			// The ticks run from the step multiple at or below dMin to the one at or above dMax:
			// 0..37 with step 0.25 gives 148 - 0 + 1 = 149 ticks.
			int num4 = (int) ((System.Math.Ceiling(dMax / num3) - System.Math.Floor(dMin / num3) + 1.0));
			daTicks = new double[num4];
			baIsMajorTick = new bool[num4];
			double num5 = System.Math.Floor(dMin / num3) * num3;
			double num6 = System.Math.Floor(dMin / num1);
			// num7 is the index of the first major tick at or below dMin, counted from the first
			// tick. Example: dMin 1.1, major 2.5 and step 0.25 give a first tick of 1.0 and a
			// major at 0, so num7 = -4 and index 6 (value 2.5) is the next major.
			int num7 = (int) System.Math.Round((num6 * num1 - num5) / num3);
			for (int index = 0; index < num4; ++index)
			{
				// Each value is computed from its index instead of by summing steps, so rounding
				// error does not build up.
				daTicks[index] = System.Math.Floor(dMin / num3 + (double) index) * num3;
				baIsMajorTick[index] = true;
				if (num2 > 0 && (index - num7) % num2 != 0)
					baIsMajorTick[index] = false;
			}
		}

		/// <summary>
		/// Ticks start as subticks with empty labels; major ones get the value's ToString text, in
		/// the current culture, and the MajorTick flag.
		/// </summary>
		public List<ChartTick> GetTicks(double dMin, double dMax)
		{
			double[] daTicks;
			bool[] baIsMajorTick;
			this.GetTicks(dMin, dMax, out daTicks, out baIsMajorTick);
			List<ChartTick> chartTickList = new List<ChartTick>();
			for (int index = 0; index < daTicks.Length; ++index)
			{
				double ctickValue = daTicks[index];
				string str = "";
				TickPriorities startPriority = TickPriorities.Subtick;
				TickPriorities endPriority = TickPriorities.Subtick;
				ChartTick chartTick = new ChartTick(ctickValue, str, startPriority, endPriority);
				if (baIsMajorTick[index])
				{
					chartTick.TickLabel = daTicks[index].ToString();
					chartTick.Priority = chartTick.Priority | TickPriorities.MajorTick;
				}
				chartTickList.Add(chartTick);
			}
			return chartTickList;
		}

		public int LoadFromSource(ILoadSource cSource)
		{
			long addr = cSource.GetAddr();
			int length = cSource.GetInt32();
			if (length <= 0)
				return -1;
			short num1 = cSource.GetInt16();
			if (num1 != 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			if (cSource.GetInt16() < (short) 0)
			{
				cSource.SetAddr(addr + (long) length);
				return -1;
			}
			// 0 means Fixed and 1 means Auto; any other stored value also loads as Auto.
			switch (cSource.GetInt32())
			{
				case 0:
					this.m_eAutoTicks = AxisTicks.AutoTicksEnum.Fixed;
					break;
				case 1:
					this.m_eAutoTicks = AxisTicks.AutoTicksEnum.Auto;
					break;
				default:
					this.m_eAutoTicks = AxisTicks.AutoTicksEnum.Auto;
					break;
			}
			// The spacing and subtick count are taken as stored, with no range checks.
			this.m_dMajorTickSpacing = cSource.GetDouble();
			this.m_nSubticks = cSource.GetInt32();
			cSource.SetAddr(addr + (long) length);
			return 0;
		}

		public void SaveToTarget(ISaveTarget cTarget)
		{
			SaveSegment32 saveSegment32 = new SaveSegment32(cTarget);
			saveSegment32.Open();
			short num1 = 0;
			cTarget.PutInt16(num1);
			short num2 = 0;
			cTarget.PutInt16(num2);
			int nMode = 0;
			switch (this.m_eAutoTicks)
			{
				case AxisTicks.AutoTicksEnum.Fixed:
					nMode = 0;
					break;
				case AxisTicks.AutoTicksEnum.Auto:
					nMode = 1;
					break;
			}
			cTarget.PutInt32(nMode);
			cTarget.PutDouble(this.m_dMajorTickSpacing);
			cTarget.PutInt32(this.m_nSubticks);
			saveSegment32.Close();
		}

		public enum AutoTicksEnum
		{
			Fixed,
			Auto,
		}
	}
}
