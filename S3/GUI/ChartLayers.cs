using System;
using System.Drawing;

namespace S3.GUI
{
	/// <summary>
	/// Back layers are painted first (the grid with the chart's GridLayer), then Data, then Front.
	/// Back layers get a Graphics in units of the x and the left y axis, Data layers of the x and
	/// the right y axis, both clipped to the chart area; Front layers get pixels.
	/// </summary>
	public enum LayerType
	{
		Back,
		Data,
		Front
	}

	public class LayerPaintEventArgs : EventArgs
	{
		Graphics m_cGraphics;
		Rectangle m_rChartRect;

		public LayerPaintEventArgs(Graphics cGraphics, Rectangle rChartRect)
		{
			m_cGraphics = cGraphics;
			m_rChartRect = rChartRect;
		}

		public Graphics Graphics
		{
			get { return m_cGraphics; }
		}

		/// <summary>
		/// The plot area in pixels.
		/// </summary>
		public Rectangle ChartRect
		{
			get { return m_rChartRect; }
		}
	}

	public delegate void LayerPaintEventHandler(object sender, LayerPaintEventArgs e);

	public class LayerForChart
	{
		LayerType m_eLayerType = LayerType.Data;

		public event LayerPaintEventHandler LayerPaint;

		public LayerType LayerType
		{
			get { return m_eLayerType; }
			set { m_eLayerType = value; }
		}

		internal void Paint(object cSender, LayerPaintEventArgs cArgs)
		{
			if (LayerPaint != null)
				LayerPaint(cSender, cArgs);
		}
	}

	/// <summary>
	/// Raised before a chart is drawn, so its owner can hand it the current curves.
	/// </summary>
	public class BeforePaintEventArgs : EventArgs
	{
	}

	public delegate void BeforePaintEventHandler(object sender, BeforePaintEventArgs e);
}
