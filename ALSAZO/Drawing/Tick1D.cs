/*
 * Holds one axis tick as fixed data. The constructor stores the tick's location, line depth, label
 * text with the label's pixel size, and its line and text colours, and the read-only properties
 * return them unchanged.
 */
namespace ALSAZO.Drawing
{
	/// <summary>
	/// A tick along one axis: its position, its line length (depth) and its label with the label's
	/// size in pixels.
	/// </summary>
	public class Tick1D
	{
		string m_sText;
		double m_dLocation;
		double m_dDepth;
		/// <summary>
		/// The label's size is kept in pixels as floats, the same form Tick3D takes for its label
		/// size.
		/// </summary>
		float m_fTextWidthInPixels;
		float m_fTextHeightInPixels;
		ColorD m_cLineColor;
		ColorD m_cTextColor;

		/// <summary>
		/// No argument is checked, so a null text or colour is stored as given.
		/// </summary>
		public Tick1D(string sText, double dLocation, double dDepth, float fTextWidthInPixels, float fTextHeightInPixels, ColorD cLineColor, ColorD cTextColor)
		{
			m_sText = sText;
			m_dLocation = dLocation;
			m_dDepth = dDepth;
			m_fTextWidthInPixels = fTextWidthInPixels;
			m_fTextHeightInPixels = fTextHeightInPixels;
			m_cLineColor = cLineColor;
			m_cTextColor = cTextColor;
		}

		public string Text
		{
			get { return m_sText; }
		}

		public double Location
		{
			get { return m_dLocation; }
		}

		public double Depth
		{
			get { return m_dDepth; }
		}

		public float TextWidthInPixels
		{
			get { return m_fTextWidthInPixels; }
		}

		public float TextHeightInPixels
		{
			get { return m_fTextHeightInPixels; }
		}

		public ColorD LineColor
		{
			get { return m_cLineColor; }
		}

		public ColorD TextColor
		{
			get { return m_cTextColor; }
		}
	}
}
