/*
 * Stores an axis range, caption and grid switch in plain properties; the setters check nothing, so
 * the minimum may exceed the maximum.
 */
namespace S3.GUI
{
	/// <summary>
	/// Range, caption and grid switch of a chart axis.
	/// </summary>
	public class ChartAxis
	{
		/// <summary>
		/// A new axis spans 0 to 1, with an empty caption and the grid hidden.
		/// </summary>
		float m_fMinValue = 0;
		float m_fMaxValue = 1;
		string m_sCaption = "";
		bool m_bGridVisible;

		public float MinValue
		{
			get { return m_fMinValue; }
			set { m_fMinValue = value; }
		}

		public float MaxValue
		{
			get { return m_fMaxValue; }
			set { m_fMaxValue = value; }
		}

		public string Caption
		{
			get { return m_sCaption; }
			set { m_sCaption = value; }
		}

		public bool GridVisible
		{
			get { return m_bGridVisible; }
			set { m_bGridVisible = value; }
		}
	}
}
