/*
 * Lays out and paints a two-axis chart. DrawToGraphics, which OnPaint also uses, raises
 * BeforePaint, fills the background and passes the area inside ChartMargin to DrawChart. DrawChart
 * resolves the tick lists and sizes the margins around the plot rectangle from label widths and
 * text height. It then paints in a fixed order: title, plot background, grid, Back layers scaled
 * to the left y axis, Data layers scaled to the right y axis, frame, axes, and last the Front
 * layers in pixels. ToPixel and IsInside place ticks and grid lines, and GetNiceStep chooses
 * automatic tick spacing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace S3.GUI
{
	/// <summary>
	/// A chart with an x axis and a left and a right y axis; its content comes from its layers. The
	/// title, tick labels and axis captions lie inside ChartMargin. Each axis takes its ticks from
	/// SetManualLabels..., or chooses them itself while those are null.
	/// </summary>
	public class Chart2D : Control
	{
		/// <summary>
		/// Length of the longest tick in pixels; labels are always placed past this length,
		/// whatever a tick's own length.
		/// </summary>
		const int c_nTickLength = 8;
		const int c_nGap = 3;

		ChartAxis m_cAxisX = new ChartAxis();
		ChartAxis m_cAxisYLeft = new ChartAxis();
		ChartAxis m_cAxisYRight = new ChartAxis();
		List<ChartTick> m_lstLabelsX;
		List<ChartTick> m_lstLabelsY1;
		List<ChartTick> m_lstLabelsY2;
		List<LayerForChart> m_lstLayers = new List<LayerForChart>();
		LayerForChart m_cGridLayer;
		string m_sTitle = "";
		bool m_bDownscaleTitleToFit;
		bool m_bShowRightAxis = true;
		Padding m_padChartMargin = new Padding(5);
		Color m_clrBackColorChart = Color.White;
		/// <summary>
		/// Nesting depth of SuspendUpdates calls.
		/// </summary>
		int m_nSuspended;

		public event BeforePaintEventHandler BeforePaint;

		public Chart2D()
		{
			// Double-buffered and fully owner-drawn, and repainted on every resize because the
			// layout depends on the client size.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
		}

		#region Properties

		public ChartAxis AxisX
		{
			get { return m_cAxisX; }
		}

		public ChartAxis AxisYLeft
		{
			get { return m_cAxisYLeft; }
		}

		public ChartAxis AxisYRight
		{
			get { return m_cAxisYRight; }
		}

		public List<LayerForChart> Layers
		{
			get { return m_lstLayers; }
		}

		/// <summary>
		/// The grid is drawn just before this layer; without one, before all layers.
		/// </summary>
		public LayerForChart GridLayer
		{
			get { return m_cGridLayer; }
			set { m_cGridLayer = value; }
		}

		public string Title
		{
			get { return m_sTitle; }
			set { m_sTitle = value ?? ""; }
		}

		public bool DownscaleTitleToFit
		{
			get { return m_bDownscaleTitleToFit; }
			set { m_bDownscaleTitleToFit = value; }
		}

		public bool ShowRightAxis
		{
			get { return m_bShowRightAxis; }
			set { m_bShowRightAxis = value; }
		}

		public Padding ChartMargin
		{
			get { return m_padChartMargin; }
			set { m_padChartMargin = value; }
		}

		public Color BackColorChart
		{
			get { return m_clrBackColorChart; }
			set { m_clrBackColorChart = value; }
		}

		#endregion

		/// <summary>
		/// The list is kept by reference and read at each paint, so later changes to it show up
		/// then; nothing is invalidated here.
		/// </summary>
		public void SetManualLabelsX(List<ChartTick> lstTicks)
		{
			m_lstLabelsX = lstTicks;
		}

		public void SetManualLabelsYPlot1(List<ChartTick> lstTicks)
		{
			m_lstLabelsY1 = lstTicks;
		}

		public void SetManualLabelsYPlot2(List<ChartTick> lstTicks)
		{
			m_lstLabelsY2 = lstTicks;
		}

		public void SuspendUpdates()
		{
			m_nSuspended++;
		}

		public void ResumeUpdates()
		{
			// Extra calls are ignored, so the count never goes below zero; two suspends then two
			// resumes repaint once, on the second resume.
			if (m_nSuspended > 0 && --m_nSuspended == 0)
				Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawToGraphics(e.Graphics, ClientSize.Width, ClientSize.Height);
			base.OnPaint(e);
		}

		/// <summary>
		/// Draws the whole chart onto g as a control of nWidth x nHeight pixels, e.g. into a
		/// metafile or a bitmap.
		/// </summary>
		public void DrawToGraphics(Graphics g, int nWidth, int nHeight)
		{
			// Raised before any layout, so handlers can change layers, axes or labels that this
			// paint then uses.
			if (BeforePaint != null)
				BeforePaint(this, new BeforePaintEventArgs());
			using (Brush cBrush = new SolidBrush(BackColor))
				g.FillRectangle(cBrush, 0, 0, nWidth, nHeight);
			Rectangle rArea = new Rectangle(m_padChartMargin.Left, m_padChartMargin.Top,
				nWidth - m_padChartMargin.Horizontal, nHeight - m_padChartMargin.Vertical);
			// A margin larger than the size leaves only the background.
			if (rArea.Width > 0 && rArea.Height > 0)
				DrawChart(g, rArea);
		}

		/// <summary>
		/// Draws the chart into rArea, the control's area inside ChartMargin.
		/// </summary>
		protected virtual void DrawChart(Graphics g, Rectangle rArea)
		{
			// With a text height of 15 the bottom margin is 8 + 3 + 15 = 26 pixels, plus 15 when
			// the x axis has a caption.
			int nTextHeight = Static.GetTextHeight("X", Font);
			List<ChartTick> lstX = GetTicks(m_cAxisX, m_lstLabelsX);
			List<ChartTick> lstY1 = GetTicks(m_cAxisYLeft, m_lstLabelsY1);
			List<ChartTick> lstY2 = GetTicks(m_cAxisYRight, m_lstLabelsY2);
			int nWidestX = 0;
			foreach (ChartTick cTick in lstX)
				nWidestX = System.Math.Max(nWidestX, Static.GetTextWidth(cTick.TickLabel, Font));
			int nLeft = GetAxisWidth(m_cAxisYLeft, lstY1, nTextHeight);
			// Without a right axis only half the widest x label is kept free, enough for a label
			// centred on the right edge.
			int nRight = m_bShowRightAxis ? GetAxisWidth(m_cAxisYRight, lstY2, nTextHeight) : nWidestX / 2;
			// Half a text line lets the topmost y label, centred on its tick, fit; a title adds a
			// line and a gap above that.
			int nTop = (m_sTitle != "" ? nTextHeight + c_nGap : 0) + nTextHeight / 2;
			int nBottom = c_nTickLength + c_nGap + nTextHeight + (m_cAxisX.Caption != "" ? nTextHeight : 0);
			Rectangle rChart = Rectangle.FromLTRB(rArea.Left + nLeft, rArea.Top + nTop, rArea.Right - nRight, rArea.Bottom - nBottom);
			// Too little room skips everything after the background, the title included.
			if (rChart.Width <= 0 || rChart.Height <= 0)
				return;

			DrawTitle(g, rArea);
			using (Brush cBrush = new SolidBrush(m_clrBackColorChart))
				g.FillRectangle(cBrush, rChart);
			// With a GridLayer the grid is drawn only when the Back pass reaches that layer, so a
			// GridLayer that is not a Back layer in Layers leaves the chart with no grid.
			if (m_cGridLayer == null)
				DrawGrid(g, rChart, lstX, lstY1);
			foreach (LayerForChart cLayer in GetLayers(LayerType.Back))
			{
				if (cLayer == m_cGridLayer)
					DrawGrid(g, rChart, lstX, lstY1);
				PaintScaledLayer(g, cLayer, rChart, m_cAxisYLeft);
			}
			// Data layers use the right y axis even when ShowRightAxis is false.
			foreach (LayerForChart cLayer in GetLayers(LayerType.Data))
				PaintScaledLayer(g, cLayer, rChart, m_cAxisYRight);

			// Frame and axes come after the Back and Data layers so they stay on top of the
			// plotted content.
			g.DrawRectangle(Pens.Black, rChart);
			DrawAxisX(g, rChart, lstX, nTextHeight);
			DrawAxisY(g, rArea, rChart, m_cAxisYLeft, lstY1, true);
			if (m_bShowRightAxis)
				DrawAxisY(g, rArea, rChart, m_cAxisYRight, lstY2, false);
			// Front layers get plain pixel coordinates with no clip set by the chart, so they can
			// also draw on the margins.
			foreach (LayerForChart cLayer in GetLayers(LayerType.Front))
				cLayer.Paint(this, new LayerPaintEventArgs(g, rChart));
		}

		#region Drawing helpers

		List<LayerForChart> GetLayers(LayerType eType)
		{
			return m_lstLayers.FindAll(delegate(LayerForChart c) { return c.LayerType == eType; });
		}

		/// <summary>
		/// Paints a layer with x and cAxisY mapped onto the chart area; an empty axis range paints
		/// nothing.
		/// </summary>
		void PaintScaledLayer(Graphics g, LayerForChart cLayer, Rectangle rChart, ChartAxis cAxisY)
		{
			// The matrix maps x to fScaleX * x + (Left - MinValue * fScaleX), putting MinValue on
			// the left edge and MaxValue on the right; the negative y scale puts the y MinValue at
			// the bottom. Example: a width of 400 and x from 0 to 100 give a scale of 4, so 25
			// lands 100 pixels right of rChart.Left.
			float fScaleX = rChart.Width / (m_cAxisX.MaxValue - m_cAxisX.MinValue);
			float fScaleY = -rChart.Height / (cAxisY.MaxValue - cAxisY.MinValue);
			// Equal MinValue and MaxValue give an infinite or NaN scale, and the layer is then
			// skipped.
			if (float.IsInfinity(fScaleX) || float.IsNaN(fScaleX) || float.IsInfinity(fScaleY) || float.IsNaN(fScaleY))
				return;
			// Save and Restore undo the clip and transform, so later drawing is in pixels again;
			// MultiplyTransform keeps any transform the caller had already set.
			GraphicsState cState = g.Save();
			g.SetClip(rChart);
			g.MultiplyTransform(new Matrix(fScaleX, 0, 0, fScaleY, rChart.Left - m_cAxisX.MinValue * fScaleX, rChart.Bottom - cAxisY.MinValue * fScaleY));
			cLayer.Paint(this, new LayerPaintEventArgs(g, rChart));
			g.Restore(cState);
		}

		void DrawTitle(Graphics g, Rectangle rArea)
		{
			if (m_sTitle == "")
				return;
			Font cFont = Font;
			float fWidth = g.MeasureString(m_sTitle, cFont).Width;
			// The font shrinks in proportion: size 9, an area 200 wide and a measured title of 300
			// give size 6.
			if (m_bDownscaleTitleToFit && fWidth > rArea.Width)
				cFont = new Font(Font.FontFamily, Font.Size * rArea.Width / fWidth, Font.Style);
			using (StringFormat cFormat = new StringFormat() { Alignment = StringAlignment.Center })
				g.DrawString(m_sTitle, cFont, Brushes.Black, rArea.Left + 0.5f * rArea.Width, rArea.Top, cFormat);
			// Only a font created here is disposed, never the control's Font.
			if (cFont != Font)
				cFont.Dispose();
		}

		void DrawGrid(Graphics g, Rectangle rChart, List<ChartTick> lstX, List<ChartTick> lstY)
		{
			// Grid lines follow only the x ticks and the left y axis ticks; a tick outside the
			// range or without a grid pen draws no line.
			foreach (ChartTick cTick in m_cAxisX.GridVisible ? lstX : new List<ChartTick>())
			{
				float x = ToPixel(m_cAxisX, cTick.Position, rChart.Left, rChart.Right);
				if (IsInside(m_cAxisX, cTick.Position) && GetGridPen(cTick) != null)
					g.DrawLine(GetGridPen(cTick), x, rChart.Top, x, rChart.Bottom);
			}
			foreach (ChartTick cTick in m_cAxisYLeft.GridVisible ? lstY : new List<ChartTick>())
			{
				float y = ToPixel(m_cAxisYLeft, cTick.Position, rChart.Bottom, rChart.Top);
				if (IsInside(m_cAxisYLeft, cTick.Position) && GetGridPen(cTick) != null)
					g.DrawLine(GetGridPen(cTick), rChart.Left, y, rChart.Right, y);
			}
		}

		void DrawAxisX(Graphics g, Rectangle rChart, List<ChartTick> lstTicks, int nTextHeight)
		{
			// Right edge of the last drawn label. Example: labels 40 wide at x = 100 and 130: the
			// first spans 80 to 120, the second would start at 110, not beyond 123, so it is
			// dropped.
			float fLastRight = float.MinValue;
			foreach (ChartTick cTick in lstTicks)
			{
				if (!IsInside(m_cAxisX, cTick.Position))
					continue;
				float x = ToPixel(m_cAxisX, cTick.Position, rChart.Left, rChart.Right);
				g.DrawLine(Pens.Black, x, rChart.Bottom, x, rChart.Bottom + GetTickLength(cTick));
				float fWidth = g.MeasureString(cTick.TickLabel, Font).Width;
				// A label that would overlap the one before it is left out.
				if (cTick.TickLabel != "" && x - fWidth / 2 > fLastRight + c_nGap)
				{
					g.DrawString(cTick.TickLabel, Font, Brushes.Black, x - fWidth / 2, rChart.Bottom + c_nTickLength + c_nGap);
					fLastRight = x + fWidth / 2;
				}
			}
			using (StringFormat cFormat = new StringFormat() { Alignment = StringAlignment.Center })
				g.DrawString(m_cAxisX.Caption, Font, Brushes.Black, rChart.Left + 0.5f * rChart.Width, rChart.Bottom + c_nTickLength + c_nGap + nTextHeight, cFormat);
		}

		void DrawAxisY(Graphics g, Rectangle rArea, Rectangle rChart, ChartAxis cAxis, List<ChartTick> lstTicks, bool bLeft)
		{
			float xAxis = bLeft ? rChart.Left : rChart.Right;
			// Ticks and labels point away from the chart: leftwards for the left axis, rightwards
			// for the right one.
			int nOut = bLeft ? -1 : 1;
			// y grows downwards, so a label is drawn only if its bottom lies above the top of the
			// last label drawn in list order.
			float fLastTop = float.MaxValue;
			foreach (ChartTick cTick in lstTicks)
			{
				if (!IsInside(cAxis, cTick.Position))
					continue;
				float y = ToPixel(cAxis, cTick.Position, rChart.Bottom, rChart.Top);
				g.DrawLine(Pens.Black, xAxis, y, xAxis + nOut * GetTickLength(cTick), y);
				SizeF cSize = g.MeasureString(cTick.TickLabel, Font);
				if (cTick.TickLabel != "" && y + cSize.Height / 2 < fLastTop)
				{
					float x = bLeft ? xAxis - c_nTickLength - c_nGap - cSize.Width : xAxis + c_nTickLength + c_nGap;
					g.DrawString(cTick.TickLabel, Font, Brushes.Black, x, y - cSize.Height / 2);
					fLastTop = y - cSize.Height / 2;
				}
			}
			// The caption reads upwards along the left edge, downwards along the right one.
			GraphicsState cState = g.Save();
			g.TranslateTransform(bLeft ? rArea.Left : rArea.Right, rChart.Top + 0.5f * rChart.Height);
			g.RotateTransform(bLeft ? -90 : 90);
			using (StringFormat cFormat = new StringFormat() { Alignment = StringAlignment.Center })
				g.DrawString(cAxis.Caption, Font, Brushes.Black, 0, 0, cFormat);
			g.Restore(cState);
		}

		/// <summary>
		/// Tick length, a gap on each side of the widest label, and one text height for the rotated
		/// caption. Example: labels 30 wide with a caption and a text height of 15 give 8 + 6 + 30
		/// + 15 = 59.
		/// </summary>
		int GetAxisWidth(ChartAxis cAxis, List<ChartTick> lstTicks, int nTextHeight)
		{
			int nWidth = 0;
			foreach (ChartTick cTick in lstTicks)
				nWidth = System.Math.Max(nWidth, Static.GetTextWidth(cTick.TickLabel, Font));
			return c_nTickLength + 2 * c_nGap + nWidth + (cAxis.Caption != "" ? nTextHeight : 0);
		}

		static bool IsInside(ChartAxis cAxis, double dValue)
		{
			return dValue >= System.Math.Min(cAxis.MinValue, cAxis.MaxValue) && dValue <= System.Math.Max(cAxis.MinValue, cAxis.MaxValue);
		}

		static float ToPixel(ChartAxis cAxis, double dValue, float fPixelMin, float fPixelMax)
		{
			// Linear map of MinValue to fPixelMin and MaxValue to fPixelMax; for y, callers pass
			// Bottom then Top so that values grow upwards.
			return (float)(fPixelMin + (dValue - cAxis.MinValue) * (fPixelMax - fPixelMin) / (cAxis.MaxValue - cAxis.MinValue));
		}

		static int GetTickLength(ChartTick cTick)
		{
			// The first matching flag in this order wins: Long or MajorTick 8 pixels, Medium 6,
			// Short 4, anything else 2.
			if ((cTick.Priority & (TickPriorities.Long | TickPriorities.MajorTick)) != 0)
				return c_nTickLength;
			if ((cTick.Priority & TickPriorities.Medium) != 0)
				return 6;
			if ((cTick.Priority & TickPriorities.Short) != 0)
				return 4;
			return 2;
		}

		/// <summary>
		/// Strong lines for Long, Grid and major ticks, lighter ones for Medium and Short, none else.
		/// </summary>
		static Pen GetGridPen(ChartTick cTick)
		{
			if ((cTick.GridPriority & (TickPriorities.Long | TickPriorities.Grid)) != 0 || (cTick.Priority & TickPriorities.MajorTick) != 0)
				return Pens.DarkGray;
			if ((cTick.GridPriority & TickPriorities.Medium) != 0)
				return Pens.Silver;
			if ((cTick.GridPriority & TickPriorities.Short) != 0)
				return Pens.Gainsboro;
			return null;
		}

		/// <summary>
		/// Ticks at multiples of a 1-2-2.5-5 step that gives about nCount intervals over dRange.
		/// </summary>
		internal static double GetNiceStep(double dRange, int nCount)
		{
			// Example: a range of 100 over 8 intervals gives 12.5, power 10, mantissa 1.25,
			// rounded up to 2, step 20; a range of 7 gives 0.875, power 0.1, mantissa 8.75, step
			// 1. A zero range ends in a step of 0, so callers check the range first.
			double dRaw = dRange / nCount;
			double dPower = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(dRaw)));
			double dMantissa = dRaw / dPower;
			return dPower * (dMantissa <= 1 ? 1 : dMantissa <= 2 ? 2 : dMantissa <= 2.5 ? 2.5 : dMantissa <= 5 ? 5 : 10);
		}

		static List<ChartTick> GetTicks(ChartAxis cAxis, List<ChartTick> lstManual)
		{
			// Manual lists are returned unchanged, without checking them against the axis range.
			if (lstManual != null)
				return lstManual;
			List<ChartTick> lstTicks = new List<ChartTick>();
			double dMin = System.Math.Min(cAxis.MinValue, cAxis.MaxValue);
			double dMax = System.Math.Max(cAxis.MinValue, cAxis.MaxValue);
			// The negated test also returns no ticks for NaN bounds.
			if (!(dMax > dMin))
				return lstTicks;
			double dStep = GetNiceStep(dMax - dMin, 8);
			// The 1e-9 step tolerance keeps a tick that lands on dMax despite rounding, and
			// rounding labels to 9 decimals hides binary noise such as 0.30000000000000004.
			// Example: 0 to 7 gives step 1 and ticks 0 through 7.
			for (double i = System.Math.Ceiling(dMin / dStep); i * dStep <= dMax + 1e-9 * dStep; i++)
				lstTicks.Add(new ChartTick(i * dStep, System.Math.Round(i * dStep, 9).ToString(), TickPriorities.MajorTick));
			return lstTicks;
		}

		#endregion
	}
}
