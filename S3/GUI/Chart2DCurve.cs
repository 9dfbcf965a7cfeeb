/*
 * Holds one curve's data, namely paired x and y arrays, legend label, colour and the stepped,
 * dashed and second-axis flags, and Chart2DCurveBuffer gathers curves as a plain list, as
 * PolarChart2D.Curves does.
 */
using System.Collections.Generic;
using System.Drawing;

namespace S3.GUI
{
	/// <summary>
	/// A curve of a chart: its points, legend label and style; SecondAxis curves use the right axis.
	/// </summary>
	public class Chart2DCurve
	{
		string m_sLabel = "";
		Color m_cColor = Color.Black;
		/// <summary>
		/// Empty arrays and an empty label let a default curve be drawn as nothing; a drawer pairs
		/// ValuesX[j] with ValuesY[j].
		/// </summary>
		double[] m_daValuesX = new double[0];
		double[] m_daValuesY = new double[0];
		bool m_bSecondAxis;
		bool m_bStepped;
		bool m_bDashed;

		public Chart2DCurve()
		{
		}

		public Chart2DCurve(bool bSecondAxis, double[] daValuesX, double[] daValuesY, string sLabel, bool bStepped, Color cColor)
		{
			m_bSecondAxis = bSecondAxis;
			// The arrays are stored by reference, not copied.
			m_daValuesX = daValuesX;
			m_daValuesY = daValuesY;
			m_sLabel = sLabel;
			m_bStepped = bStepped;
			m_cColor = cColor;
		}

		/// <summary>
		/// This constructor always leaves SecondAxis false, and the other one leaves Dashed false.
		/// </summary>
		public Chart2DCurve(double[] daValuesX, double[] daValuesY, string sLabel, bool bStepped, Color cColor, bool bDashed)
			: this(false, daValuesX, daValuesY, sLabel, bStepped, cColor)
		{
			m_bDashed = bDashed;
		}

		public string Label
		{
			get { return m_sLabel; }
			set { m_sLabel = value; }
		}

		public Color Color
		{
			get { return m_cColor; }
			set { m_cColor = value; }
		}

		public double[] ValuesX
		{
			get { return m_daValuesX; }
			set { m_daValuesX = value; }
		}

		public double[] ValuesY
		{
			get { return m_daValuesY; }
			set { m_daValuesY = value; }
		}

		public bool SecondAxis
		{
			get { return m_bSecondAxis; }
			set { m_bSecondAxis = value; }
		}

		public bool Stepped
		{
			get { return m_bStepped; }
			set { m_bStepped = value; }
		}

		public bool Dashed
		{
			get { return m_bDashed; }
			set { m_bDashed = value; }
		}
	}

	public class Chart2DCurveBuffer : List<Chart2DCurve>
	{
	}
}
