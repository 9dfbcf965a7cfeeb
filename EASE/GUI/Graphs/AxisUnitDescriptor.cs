/*
 * Holds the unit labels and value bounds of an axis, which default to 0..1 and empty labels.
 * EnforceLimits bounds a value to [min, max], and EnforceRange bounds a span to [0, max - min], so
 * min -20 and max 100 allow spans up to 120.
 */
using System;

namespace EASE.GUI.Graphs
{
	public class AxisUnitDescriptor
	{
		private double m_dMinValue;
		private string m_sUnitLabel = "";
		private string m_sRangeUnitLabel = "";
		private double m_dMaxValue = 1.0;

		public AxisUnitDescriptor()
		{
		}

		/// <summary>
		/// Note the argument order: max comes before min.
		/// </summary>
		public AxisUnitDescriptor(string sUnitLabel, string sRangeUnitLabel, double dMax, double dMin)
		{
			this.m_sUnitLabel = sUnitLabel;
			this.m_sRangeUnitLabel = sRangeUnitLabel;
			this.m_dMaxValue = dMax;
			this.m_dMinValue = dMin;
		}

		public double MaxValue
		{
			get
			{
				return this.m_dMaxValue;
			}
			set
			{
				this.m_dMaxValue = value;
			}
		}

		public double MinValue
		{
			get
			{
				return this.m_dMinValue;
			}
			set
			{
				this.m_dMinValue = value;
			}
		}

		public string UnitLabel
		{
			get
			{
				return this.m_sUnitLabel;
			}
			set
			{
				this.m_sUnitLabel = value;
			}
		}

		public string RangeUnitLabel
		{
			get
			{
				return this.m_sRangeUnitLabel;
			}
			set
			{
				this.m_sRangeUnitLabel = value;
			}
		}

		public double EnforceLimits(double dValue)
		{
			return ALSAZO.Math.Base.EnforceLimits(dValue, this.m_dMinValue, this.m_dMaxValue);
		}

		public double EnforceRange(double dValue)
		{
			return ALSAZO.Math.Base.EnforceLimits(dValue, 0.0, this.m_dMaxValue - this.m_dMinValue);
		}

		/// <summary>
		/// An empty label still yields the brackets, "[]".
		/// </summary>
		public string GetUnitLabelInBrackets()
		{
			return "[" + this.m_sUnitLabel + "]";
		}

		public string GetRangeUnitLabelInBrackets()
		{
			return "[" + this.m_sRangeUnitLabel + "]";
		}
	}
}
