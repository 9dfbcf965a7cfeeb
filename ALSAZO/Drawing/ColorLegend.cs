namespace ALSAZO.Drawing
{
	/// <summary>
	/// Maps values onto a colour ramp: Min is blue, then cyan, green (the middle), yellow, and Max
	/// is red. Values outside Min..Max take the colour of the nearer end. DisplayMin/DisplayMax
	/// are the part of the scale a legend shows.
	/// </summary>
	public class ColorLegend
	{
		static readonly ColorD[] s_caRamp = new ColorD[]
		{
			new ColorD(0, 0, 1), new ColorD(0, 1, 1), new ColorD(0, 1, 0), new ColorD(1, 1, 0), new ColorD(1, 0, 0)
		};

		string m_sTitle = "";
		string m_sUnit = "";
		double m_dMin = 0;
		double m_dMax = 1;
		double m_dDisplayMin = 0;
		double m_dDisplayMax = 1;

		public ColorLegend()
		{
		}

		public ColorLegend(string sTitle, string sUnit, double dMin, double dMax)
		{
			m_sTitle = sTitle;
			m_sUnit = sUnit;
			m_dMin = m_dDisplayMin = dMin;
			m_dMax = m_dDisplayMax = dMax;
		}

		public string Unit
		{
			get { return m_sUnit; }
		}

		public double Min
		{
			get { return m_dMin; }
			set { m_dMin = value; }
		}

		public double Max
		{
			get { return m_dMax; }
			set { m_dMax = value; }
		}

		public double DisplayMin
		{
			get { return m_dDisplayMin; }
			set { m_dDisplayMin = value; }
		}

		public double DisplayMax
		{
			get { return m_dDisplayMax; }
			set { m_dDisplayMax = value; }
		}

		public ColorD GetColorD(double dValue)
		{
			// Position on the ramp 0..1; an empty scale shows everything at its low end.
			double dPos = m_dMax > m_dMin ? (dValue - m_dMin) / (m_dMax - m_dMin) : 0;
			dPos = Math.Base.EnforceLimits(dPos, 0.0, 1.0) * (s_caRamp.Length - 1);
			int i = System.Math.Min((int)dPos, s_caRamp.Length - 2);
			double f = dPos - i;
			ColorD c0 = s_caRamp[i];
			ColorD c1 = s_caRamp[i + 1];
			return new ColorD(c0.RedD + f * (c1.RedD - c0.RedD), c0.GreenD + f * (c1.GreenD - c0.GreenD), c0.BlueD + f * (c1.BlueD - c0.BlueD));
		}
	}
}
