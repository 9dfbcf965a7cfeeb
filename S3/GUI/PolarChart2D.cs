using System.Drawing;

namespace S3.GUI
{
	/// <summary>
	/// The value range of a polar chart: CenterValue at the centre, OuterValue on the rim.
	/// </summary>
	public class PolarAxisValues
	{
		float m_fCenterValue = -40;
		float m_fOuterValue = 0;

		public float CenterValue
		{
			get { return m_fCenterValue; }
			set { m_fCenterValue = value; }
		}

		public float OuterValue
		{
			get { return m_fOuterValue; }
			set { m_fOuterValue = value; }
		}
	}

	/// <summary>
	/// Closed curves over the full circle in the largest circle inside ChartMargin: a curve's
	/// ValuesX are angles in degrees, 0 at the top and growing clockwise, its ValuesY the values,
	/// held within the axis range. Rings mark the values (in dB), spokes every 30 degrees.
	/// </summary>
	public class PolarChart2D : Chart2D
	{
		PolarAxisValues m_cAxisValues = new PolarAxisValues();
		Chart2DCurveBuffer m_cCurves = new Chart2DCurveBuffer();

		public void SetChart2D(double dCenterValue, double dOuterValue)
		{
			m_cAxisValues.CenterValue = (float)dCenterValue;
			m_cAxisValues.OuterValue = (float)dOuterValue;
			Invalidate();
		}

		public PolarAxisValues AxisValues
		{
			get { return m_cAxisValues; }
		}

		public Chart2DCurveBuffer Curves
		{
			get { return m_cCurves; }
			set { m_cCurves = value; }
		}

		/// <summary>
		/// The point of a value at an angle in degrees; values beyond the range stay on the centre
		/// or the rim.
		/// </summary>
		PointF GetPoint(PointF pCenter, float fRadius, double dAngleDeg, double dValue)
		{
			double dSpan = m_cAxisValues.OuterValue - m_cAxisValues.CenterValue;
			double dRel = dSpan != 0 ? (dValue - m_cAxisValues.CenterValue) / dSpan : 0;
			double dRadius = fRadius * ALSAZO.Math.Base.EnforceLimits(dRel, 0.0, 1.0);
			double dAngle = dAngleDeg * System.Math.PI / 180;
			return new PointF((float)(pCenter.X + dRadius * System.Math.Sin(dAngle)), (float)(pCenter.Y - dRadius * System.Math.Cos(dAngle)));
		}

		protected override void DrawChart(Graphics g, Rectangle rArea)
		{
			float fRadius = 0.5f * System.Math.Min(rArea.Width, rArea.Height);
			PointF pCenter = new PointF(rArea.Left + 0.5f * rArea.Width, rArea.Top + 0.5f * rArea.Height);
			float fCenterValue = m_cAxisValues.CenterValue;
			float fOuterValue = m_cAxisValues.OuterValue;
			using (Brush cBrush = new SolidBrush(BackColorChart))
				g.FillEllipse(cBrush, pCenter.X - fRadius, pCenter.Y - fRadius, 2 * fRadius, 2 * fRadius);

			// Rings at the multiples of a step between centre and rim, labelled along the 0 degree spoke.
			double dStep = GetNiceStep(System.Math.Abs(fOuterValue - fCenterValue), 4);
			double dLow = System.Math.Min(fCenterValue, fOuterValue);
			double dHigh = System.Math.Max(fCenterValue, fOuterValue);
			for (double i = System.Math.Ceiling(dLow / dStep); dStep > 0 && i * dStep <= dHigh + 1e-9 * dStep; i++)
			{
				float r = pCenter.Y - GetPoint(pCenter, fRadius, 0, i * dStep).Y;
				g.DrawEllipse(Pens.Silver, pCenter.X - r, pCenter.Y - r, 2 * r, 2 * r);
				g.DrawString(System.Math.Round(i * dStep, 9).ToString() + " dB", Font, Brushes.Black, pCenter.X + 2, pCenter.Y - r);
			}
			using (StringFormat cFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				SizeF cSize = g.MeasureString("000°", Font);
				for (int nAngle = 0; nAngle < 360; nAngle += 30)
				{
					PointF pRim = GetPoint(pCenter, fRadius, nAngle, fOuterValue);
					g.DrawLine(Pens.Silver, pCenter, pRim);
					PointF pLabel = GetPoint(pCenter, fRadius + 0.6f * cSize.Width, nAngle, fOuterValue);
					g.DrawString(nAngle.ToString() + "°", Font, Brushes.Black, pLabel, cFormat);
				}
			}
			g.DrawEllipse(Pens.Black, pCenter.X - fRadius, pCenter.Y - fRadius, 2 * fRadius, 2 * fRadius);

			int nTextHeight = Static.GetTextHeight("X", Font);
			for (int i = 0; i < m_cCurves.Count; i++)
			{
				Chart2DCurve cCurve = m_cCurves[i];
				PointF[] paPoints = new PointF[cCurve.ValuesX.Length];
				for (int j = 0; j < paPoints.Length; j++)
					paPoints[j] = GetPoint(pCenter, fRadius, cCurve.ValuesX[j], cCurve.ValuesY[j]);
				using (Pen cPen = new Pen(cCurve.Color, 2))
				{
					if (paPoints.Length > 1)
						g.DrawPolygon(cPen, paPoints);
					// Legend entries in the upper right corner.
					float y = rArea.Top + (i + 0.5f) * nTextHeight;
					float fWidth = g.MeasureString(cCurve.Label, Font).Width;
					g.DrawLine(cPen, rArea.Right - fWidth - 20, y, rArea.Right - fWidth - 6, y);
					g.DrawString(cCurve.Label, Font, Brushes.Black, rArea.Right - fWidth, y, Static.StringFormatNearCenter);
				}
			}
		}
	}
}
