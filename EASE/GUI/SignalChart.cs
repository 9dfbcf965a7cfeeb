/*
 * Draws level and angle curves over a log-frequency axis and fills spreadsheet grids and combo
 * boxes with formatted numbers. LogSpecChart2D.SetChart2D sets up the X axis with octave-band
 * ticks, a left level axis and a right angle axis, and registers four paint layers. The layers
 * read the shared curve buffer and overlay settings at paint time: left-axis curves, second-axis
 * curves, a frequency marker with shaded frequency gaps, and a legend. The two derived charts only
 * choose level ranges, ticks and captions. SpreadFiller is a separate static helper that writes
 * spectra, data tables and cluster box placements into a sheet and then widens its columns to fit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using S3.GUI;
using ALSAZO.Math;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.GUI.Graphs;

namespace EASE.GUI
	{
	////////////////////////////////////////////////////////////////////////////////
	//  LogSpecChart2D - base class for displaying log. level over frequency
	//                   in Level-dB and angles-deg over filter-bands in 1/3 oct.
	// 
	//  This class is primarily making the base for LogSpecMPChart2D and 
	//    LogSpecLPChart2D.
	////////////////////////////////////////////////////////////////////////////////
	public class LogSpecChart2D : S3.GUI.Chart2D
    {
        /// <summary>
        /// Return a ticklist with the frequencies of a standard frequency spectrum
        /// </summary>
        /// <returns></returns>
        public static List<ChartTick> GetFrequencyTicks()
        {
            // The standard octave-band definition supplies each tick's position and label,
            // whatever range the chart later shows.
            LogSpectrumDefinition cspecDef = CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.OctaveBand);
            List<ChartTick> clstTicks = new List<ChartTick>();
            // create the ticks
            for (int i = 0; i < cspecDef.NumberOfBands; i++)
            {
                double dFreq = cspecDef.GetFrequency(i);
                string sFreq = "";
                double pow = 1e3;
                // Bands below 1000 Hz take the definition's ISO label text; higher bands show the
                // ISO frequency in kHz with no decimals, so 2000 Hz becomes "2".
                if (dFreq < pow)
                {
                    sFreq = cspecDef.GetFrequencyISOLabel(i, false);
                }
                else
                    sFreq = string.Format("{0:0}", 0.001 * cspecDef.GetISOFrequency(i));
                // Ticks sit at the band's log frequency, the same unit the X axis min/max and the
                // overlay drawing use.
                double dLog = cspecDef.GetLogFreqFromBand(i);

                ChartTick ctk = new ChartTick(dLog, sFreq, TickPriorities.Tiny, TickPriorities.Short);
                // In C#, % keeps the sign of a negative left operand, so bands below 1, 4 or 7
                // never match these tests. Band 16 matches all three: (15 % 3), (12 % 6) and (9 %
                // 9) are all 0, so it gets short, medium and long priority.
                if ((i - 1) % 3 == 0)
                {
                    ctk.Priority |= TickPriorities.Short;
                    ctk.GridPriority |= TickPriorities.Medium | TickPriorities.Long;
                }
                if ((i - 4) % 6 == 0)
                {
                    ctk.Priority |= TickPriorities.Medium;
                }
                if ((i - 7) % 9 == 0)
                {
                    ctk.Priority |= TickPriorities.Long;
                }

                clstTicks.Add(ctk);
            }
            return clstTicks;
        }
        /// <summary>
        /// Shared by all paint handlers; they read it on every repaint, so curves added or removed
        /// show up on the next paint.
        /// </summary>
        private Chart2DCurveBuffer casCurvesToPlot = new Chart2DCurveBuffer();

        /// <summary>
        /// Hides the base SetChart2D. Each call adds four more layers, so the paint handlers are
        /// registered again each time it runs.
        /// </summary>
        protected new void SetChart2D(
            double dFreqStart, double dFreqStop,
            double dLvlMagStart, double dLvlMagStop,
            string sTitle)
            {
            // Updates stay suspended until every axis and layer is set, so no repaint runs on a
            // half-configured chart.
            SuspendUpdates();

            Title = sTitle;
            DownscaleTitleToFit = true;

            AxisX.MinValue = (float)dFreqStart;
            AxisX.MaxValue = (float)dFreqStop;

            AxisX.Caption = "Frequency / kHz";
            AxisX.GridVisible = true;
            SetManualLabelsX(GetFrequencyTicks());

            // Left Axis
            AxisYLeft.MinValue = (float)dLvlMagStart;
            AxisYLeft.MaxValue = (float)dLvlMagStop;
            AxisYLeft.GridVisible = true;

            // Right Axis
            AxisYRight.MinValue = -180;
            AxisYRight.MaxValue = 180;
            AxisYRight.GridVisible = true;

            // define layers
            Layers.Add(new LayerForChart());
            Layers[Layers.Count - 1].LayerType = LayerType.Back;
            Layers[Layers.Count - 1].LayerPaint += new LayerPaintEventHandler(doCurvePaintLeft);
            GridLayer = Layers[Layers.Count - 1];

            Layers.Add(new LayerForChart());
            Layers[Layers.Count - 1].LayerType = LayerType.Data;
            Layers[Layers.Count - 1].LayerPaint += new LayerPaintEventHandler(doCurvePaintRight);

            Layers.Add(new LayerForChart());
            Layers[Layers.Count - 1].LayerType = LayerType.Back;
            Layers[Layers.Count - 1].LayerPaint += new LayerPaintEventHandler(doOverlayPaint);

            Layers.Add(new LayerForChart());
            Layers[Layers.Count - 1].LayerType = LayerType.Front;
            Layers[Layers.Count - 1].LayerPaint += new LayerPaintEventHandler(doLegend);

            ResumeUpdates();
        }

        public void ConfigureAxisY(GraphSettingsBase cSettings, double dMinExact, double dMaxExact)
        {
            // The settings range turns the exact data limits into the graph limits. Manual tick
            // labels are built only when the ticks are set to Auto; otherwise null is passed.
            AxisRange barRange = cSettings.AxisY.Range;
            barRange.GetGraphMinMax(dMinExact, dMaxExact, out double dMin, out double dMax);
            AxisYLeft.MinValue = (float)dMin;
            AxisYLeft.MaxValue = (float)dMax;

            if (cSettings.AxisY.Ticks.AutoTicks == AxisTicks.AutoTicksEnum.Auto)
            {
                SetManualLabelsYPlot1(cSettings.AxisY.Ticks.GetTicks(dMin, dMax));
			}
			else SetManualLabelsYPlot1(null);
        }

        /// <summary> Configures the 2nd Y axis using the graph settings</summary>
        /// <param name="cSettings">The graph settings object.</param>
        /// <param name="dMinExact">The exact value of the start of the graph</param>
        /// <param name="dMaxExact">The exact value of the end of the graph</param>
        public void ConfigureAxisY2(GraphSettingsBase cSettings, double dMinExact, double dMaxExact)
        {
            // Same steps as ConfigureAxisY, but using the AxisY2 settings and the right axis.
            AxisRange barRange = cSettings.AxisY2.Range;
            barRange.GetGraphMinMax(dMinExact, dMaxExact, out double dMin, out double dMax);
            AxisYRight.MinValue = (float)dMin;
            AxisYRight.MaxValue = (float)dMax;

            if (cSettings.AxisY2.Ticks.AutoTicks == AxisTicks.AutoTicksEnum.Auto)
            {
                SetManualLabelsYPlot2(cSettings.AxisY2.Ticks.GetTicks(dMin, dMax));
            }
            else SetManualLabelsYPlot2(null);
        }

        /// <summary>
        /// Replacing the buffer takes effect at the next paint, because every handler reads the
        /// field directly.
        /// </summary>
        public Chart2DCurveBuffer Curves
        {
            get { return casCurvesToPlot; }
            set { casCurvesToPlot = value; }
        }

        /// <summary>
        /// Sets whether the right axis is visible and thus  
        /// whether the phase curves (second axis) are being plotted.
        /// </summary>
        public bool PhaseVisible
        {
            // Only toggles the right axis. doCurvePaintRight does not check this flag, so
            // second-axis curves are still drawn.
            get { return ShowRightAxis; }
            set { ShowRightAxis = value; }
        }

        #region Freq Line
        private bool mbShowFreqLine = false;
        public bool ShowFreqLine
        {
            get { return mbShowFreqLine; }
            set { mbShowFreqLine = value; }
        }

        /// <summary>
        /// Held in Hz and converted to log frequency at paint time; a value of 0 or below draws no
        /// line.
        /// </summary>
        private double mdFreqLineInHz = 0;
        public double FreqLineInHz
        {
            get { return mdFreqLineInHz; }
            set { mdFreqLineInHz = value; }
        }
        #endregion

        private bool mbShowFreqLimits = false;
        public bool ShowFreqLimits
        {
            get { return mbShowFreqLimits; }
            set { mbShowFreqLimits = value; }
        }

        /// <summary>
        /// The overlay shades the gaps outside these ranges, not the ranges themselves.
        /// </summary>
        private MultiSectionRange mrgFqLimits = new MultiSectionRange();
        public MultiSectionRange FrequencyRange
        {
            get { return mrgFqLimits; }
            set { mrgFqLimits = value; }
        }

    #region Paint

        private void doOverlayPaint(object sender, LayerPaintEventArgs e)
        {
            if (mbShowFreqLine)
            {
                // Scaling the pen by the inverse of the world transform's X and Y scale (M11, M22)
                // keeps its width independent of the axis scaling.
                Pen penFreq = new Pen(Color.OrangeRed);
                penFreq.ScaleTransform(1.0f/e.Graphics.Transform.Elements[0],
                    1.0f/e.Graphics.Transform.Elements[3]);
                if (mdFreqLineInHz > 0)
                {
                    double dNewFreq = LogSpectrumResolution.GetLogFrequency(mdFreqLineInHz);
                    try
                    {
                        // A vertical line spanning the left axis from its max to its min; any
                        // exception from DrawLine is caught and the line is skipped.
                        e.Graphics.DrawLine(penFreq, (float) dNewFreq,
                            AxisYLeft.MaxValue, (float) dNewFreq, AxisYLeft.MinValue);
                    }
                    catch { }
                }
                penFreq.Dispose();
            }

            if (mbShowFreqLimits)
			{
                // Alpha 35 gives a translucent blue, so curves stay visible under the shading.
                Brush cbrChFqLim = new SolidBrush(Color.FromArgb(35, 0, 0, 255));

                // Runs Count + 1 times to shade each gap: axis start to the first Start, each Stop
                // to the next Start, and the last Stop to axis end. With ranges 100–1000 and
                // 2000–8000 Hz, it shades min→100, 1000→2000 and 8000→max. With no ranges, the
                // whole axis is shaded once.
                for (int i = 0; i <= mrgFqLimits.Ranges.Count; i++)
                {
					double dStart = AxisX.MinValue;
                    if (i > 0)
                        dStart = LogSpectrumResolution.GetLogFrequency(mrgFqLimits.Ranges[i - 1].Stop);
                    double dStop = AxisX.MaxValue;
                    if (i < mrgFqLimits.Ranges.Count)
                        dStop = LogSpectrumResolution.GetLogFrequency(mrgFqLimits.Ranges[i].Start);
                    e.Graphics.FillRectangle(cbrChFqLim,
                       (float)dStart,
                       AxisYLeft.MinValue,
                       (float)(dStop - dStart),
                       AxisYLeft.MaxValue - AxisYLeft.MinValue);
                }
                cbrChFqLim.Dispose();
			}
        }

        /// <summary>
        /// Curves are split by SecondAxis: this handler draws the rest in the back layer, and
        /// doCurvePaintRight draws the second-axis ones in the data layer.
        /// </summary>
        private void doCurvePaintLeft(object sender, LayerPaintEventArgs e)
        {
            for (int j = 0; j < casCurvesToPlot.Count; j++ )
            if (!casCurvesToPlot[j].SecondAxis) 
                doCurvePaint(e, casCurvesToPlot[j]);
        }

        private void doCurvePaintRight(object sender, LayerPaintEventArgs e)
        {
            for (int j = 0; j < casCurvesToPlot.Count; j++)
                if (casCurvesToPlot[j].SecondAxis)
                    doCurvePaint(e, casCurvesToPlot[j]);
        }

        private void doLegend(object sender, LayerPaintEventArgs e)
        {
            // No legend is drawn for an empty buffer or for a single curve with an empty label.
            if (casCurvesToPlot.Count == 0) return;
            if (casCurvesToPlot.Count == 1 && casCurvesToPlot[0].Label == "") return;

            // The width of three spaces is the minimum text box, so short labels still give a
            // usable legend.
            SizeF cszLegendLine = Static.GetTextSize("   ", Font);
            SizeF cszMaxLegendText = cszLegendLine;
            for (int i = 0; i < casCurvesToPlot.Count; i++)
            {
                SizeF cszLegendText = Static.GetTextSize(casCurvesToPlot[i].Label, Font);
                if (cszLegendText.Width > cszMaxLegendText.Width)
                    cszMaxLegendText.Width = cszLegendText.Width;
                if (cszLegendText.Height > cszMaxLegendText.Height)
                    cszMaxLegendText.Height = cszLegendText.Height;
            }

            // The extra 20 pixels hold the colour swatch (x+2 to x+14) and the gap before the text
            // at x+16. The height allows 0.2 of a row as spare: three curves with 13-pixel text
            // give 3.2 × 13 = 41.6, truncated to 41.
            int ilLegendWidth = 20 + (int)Math.Ceiling((double)cszMaxLegendText.Width);
            int ilLegendHeight = (int)((0.2 + casCurvesToPlot.Count) *
                Math.Ceiling((double)cszMaxLegendText.Height));

            // Anchored to the chart's top-right corner with a 5-pixel inset.
            Rectangle crectLegend = new Rectangle(
                e.ChartRect.Right - ilLegendWidth - 5, e.ChartRect.Y + 5,
                ilLegendWidth, ilLegendHeight);

            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255, 255)), crectLegend);
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(128, 0, 0, 0)), crectLegend);

            for (int i = 0; i < casCurvesToPlot.Count; i++)
            {
                // Each row's centre line is (i + 0.5) row heights below the top, and both the text
                // and the swatch are aligned to it.
                float dY = (float)(crectLegend.Y +
                    ((float)i + 0.5) * Math.Ceiling((double)cszMaxLegendText.Height));
                e.Graphics.DrawString(casCurvesToPlot[i].Label,
                    Font, Brushes.Black, crectLegend.Left + 16,
                    dY,
                    Static.StringFormatNearCenter);

                e.Graphics.DrawLine(new Pen(
                    casCurvesToPlot[i].Color, 2),
                    crectLegend.Left + 2, dY, crectLegend.Left + 14, dY);
            }
        }

        private void doCurvePaint(LayerPaintEventArgs e,
            Chart2DCurve cCurve)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // define the path
            GraphicsPath cpthCurve = new GraphicsPath();
            // Needs at least one point, and stepped curves need two because the first step width
            // is taken from points 0 and 1.
            double dPrevX = cCurve.ValuesX[0];
            double dPrevY = cCurve.ValuesY[0];

            for (int j = 0; j < cCurve.ValuesX.Length; j++)
            {
                double dX = cCurve.ValuesX[j];
                double dY = cCurve.ValuesY[j];

                // Each point becomes a flat step centred on its x, with a riser halfway to the
                // previous x. For x = 1, 2, 3, the first previous x is extrapolated to 0. This
                // gives flats at 0.5–1.5, 1.5–2.5 and 2.5–3.5 and risers at 1.5 and 2.5.
                if (cCurve.Stepped)
                {
                    if (j == 0)
                    {
                        dPrevX = cCurve.ValuesX[0] - (cCurve.ValuesX[1] - cCurve.ValuesX[0]);
                    }
                    double dDist = dX - dPrevX;
                    cpthCurve.AddLine((float)(dX - 0.5 * dDist), (float)dPrevY,
                        (float)(dX - 0.5 * dDist), (float)dY);
                    cpthCurve.AddLine((float)(dX - 0.5 * dDist), (float)dY,
                        (float)(dX + 0.5 * dDist), (float)dY);
                }
                else
                {
                    // Point 0 only seeds the previous values; lines start from point 1.
                    if (j > 0)
                        cpthCurve.AddLine(
                        (float)dPrevX, (float)dPrevY,
                        (float)dX, (float)dY);
                }

                dPrevY = dY;
                dPrevX = dX;
            }

            Pen cpnCurve = new Pen(cCurve.Color);
            if (cCurve.Dashed)
            {
                cpnCurve.DashStyle = DashStyle.Custom;
                // Dash lengths are multiples of the pen width, so 0.1 gives a very fine dash
                // pattern.
                cpnCurve.DashPattern = new float[] { 0.1f, 0.1f };
            }
            cpnCurve.ScaleTransform(1.0f / e.Graphics.Transform.Elements[0],
                1.0f / e.Graphics.Transform.Elements[3]);

            e.Graphics.DrawPath(cpnCurve, cpthCurve);

            cpnCurve.Dispose();
        }

    #endregion

	#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public LogSpecChart2D()
		{
		}
	#endregion
    }

	public class LogSpecMPChart2D : LogSpecChart2D
	{
		public void SetChart2D(
			float dFreqStart, float dFreqEnd,
			string sTitle, string sAxisPlot1)
		{
			// The level axis is fixed at 0–60; the caller chooses only the frequency range, the
			// title and the left caption.
			SetChart2D(dFreqStart, dFreqEnd, 0, 60, sTitle);
			AxisYLeft.Caption = sAxisPlot1;
		}
	}
	
	public class LogSpecLPChart2D : LogSpecChart2D
	{
		public void SetChart2DAxesWithTicks(
			double dFreqStart, double dFreqEnd,
			double dLevelStart, double dLevelStop, string sTitle)
		{
			SetChart2D(dFreqStart, dFreqEnd, dLevelStart, dLevelStop, sTitle);

			List<ChartTick> cTicksP1 = new List<ChartTick>();
			List<ChartTick> cTicksP2 = new List<ChartTick>();
			// Ticks every 5 from the truncated start level. Each angle tick is the level × 6, so a
			// level axis of −30 to 30 lines up with ±180° on the right.
			for (int i = (int) dLevelStart; i <= (int)dLevelStop; i += 5)
			{
				ChartTick ct = new ChartTick(
					(double)i, i.ToString(), TickPriorities.Tiny);
				int iAngle = i * 6;
				ChartTick ctP2 = new ChartTick(
					(double)iAngle, iAngle.ToString(), TickPriorities.Tiny);

				// Level 30 gets short, medium, long, grid and label priority. Level 15 gets short
				// and long plus grid. Because −30 % 30 is 0, negative multiples match too.
				if (i % 5 == 0) 
					ct.Priority |= TickPriorities.Short;
				if (i % 10 == 0) 
					ct.Priority |= TickPriorities.Medium;
				if (i % 15 == 0) 
				{
					ct.Priority |= TickPriorities.Long;
					ct.GridPriority |= TickPriorities.Grid;
				}
				if (i % 30 == 0) 
					ct.Priority |= TickPriorities.Label;
				// The angle tick copies only the draw priority, not the grid priority, so grid
				// lines come from the level ticks alone.
				ctP2.Priority = ct.Priority;
				cTicksP1.Add(ct);
				cTicksP2.Add(ctP2);

			}
			SetManualLabelsYPlot1(cTicksP1);
			SetManualLabelsYPlot2(cTicksP2);
			AxisYLeft.Caption = "Level / dB";
			AxisYRight.Caption = "Angle / deg";
		}
		public void SetChart2DAxes(
			double dFreqStart, double dFreqEnd, 
			double dLevelStart, double dLevelStop, string sTitle)
		{
			SetChart2D(dFreqStart, dFreqEnd, dLevelStart, dLevelStop, sTitle);
			AxisYLeft.Caption = "Level / dB";
			// The right axis keeps the ±180 range from SetChart2D; only its caption changes.
			AxisYRight.Caption = "Time / ms";
		}
	}
	public class SpreadFiller
	{
		/// <summary>
		/// The private constructor means the class is used only through its static methods.
		/// </summary>
		private SpreadFiller(){}

		public static void ResizeSpread(FarPoint.Win.Spread.SheetView csprSheet)
		{
			for (int i = 0; i < csprSheet.ColumnCount; i++)
			{
				FarPoint.Win.Spread.Column cColumn = csprSheet.Columns[i];
				// Widens each column to 110% of its preferred width plus 2, truncated, with a
				// 40-pixel floor. A preferred width of 30 gives 35, raised to 40; 100 gives 112.
				float dWidth = (int) (1.1*csprSheet.GetPreferredColumnWidth(i, false) + 2);
				cColumn.Width = dWidth;
				{
					float dActualWidth = csprSheet.Columns[i].Width;
					if (dActualWidth < 40f)
						csprSheet.Columns[i].Width = 40f;
				}
			}
		}

		public static void FillSpread(FarPoint.Win.Spread.SheetView csprSheet,
			TransferFunctionLsPs cSpectrum,
			IDataFormatter cfmtX,
			IDataFormatter cfmtY1, IDataFormatter cfmtY2)
		{
			LogSpectrumDefinition cDef;
			double[] dLevels, dAngles;
			double dAvgTimeShift;
			// Requires the level and angle arrays to have at least NumberOfBands entries, because
			// rows are indexed by band.
			cSpectrum.GetLevelPhase(out cDef, out dLevels, out dAngles,	out dAvgTimeShift);

			FarPoint.Win.Spread.CellType.TextCellType ctType = 
				new FarPoint.Win.Spread.CellType.TextCellType() 
				as FarPoint.Win.Spread.CellType.TextCellType;			

			csprSheet.ColumnCount = 2;

			csprSheet.RowCount = cDef.NumberOfBands;
			csprSheet.ColumnHeader.Cells[0, 0, 0, 1].CellType = ctType;
			csprSheet.ColumnHeader.Cells[0, 0].Text = "Level / dB";
			csprSheet.ColumnHeader.Cells[0, 1].Text = "Angle / deg";

			csprSheet.RowHeader.Columns[0].Width = 50;
			for (int i = 0; i < cDef.NumberOfBands; i++)
			{
				csprSheet.Cells[i, 0, i, 1].CellType = ctType;
			
				csprSheet.RowHeader.Cells[i, 0].Text =
					cfmtX.PrintDouble(cDef.GetISOFrequency(i));
				csprSheet.SetText(i, 0, 
					cfmtY1.PrintDouble(dLevels[i]));
				// Angles arrive in radians and are shown in degrees.
				csprSheet.SetText(i, 1,
					cfmtY2.PrintDouble(dAngles[i]*180.0 / Math.PI));
			}
			ResizeSpread(csprSheet);
		}

		public static void FillSpreadWithTable(FarPoint.Win.Spread.SheetView csprSheet,
			System.Data.DataTable cTable)
		{
			FarPoint.Win.Spread.CellType.TextCellType ctType = 
				new FarPoint.Win.Spread.CellType.TextCellType() 
				as FarPoint.Win.Spread.CellType.TextCellType;			

			// The table's first column becomes the row header, so the sheet gets one column fewer
			// than the table.
			csprSheet.ColumnCount = cTable.Columns.Count - 1;

			csprSheet.RowCount = cTable.Rows.Count;
			csprSheet.ColumnHeader.Cells[0, 0, 0, csprSheet.ColumnCount-1].CellType = ctType;

			for (int i = 0; i < cTable.Columns.Count - 1; i++)
				csprSheet.ColumnHeader.Cells[0, i].Text =
					cTable.Columns[i + 1].Caption;
			csprSheet.RowHeader.Columns[0].Width = 60;
			for (int i = 0; i < cTable.Rows.Count; i++)
			{
				csprSheet.Cells[i, 0, i, csprSheet.ColumnCount-1].CellType = ctType;

				// The row header cell must hold a string, and each data cell a double, or the
				// casts throw.
				csprSheet.RowHeader.Cells[i, 0].Text = (string)cTable.Rows[i][0];
				for (int j = 0; j < cTable.Columns.Count - 1; j++)
				{
					// Each data column needs an integer "Precision" extended property, which sets
					// how many digits that column is formatted with.
					CDataFormatter cfmt = new CDataFormatter(
						(int)cTable.Columns[j + 1].ExtendedProperties["Precision"]);

					csprSheet.SetText(i, j,
						cfmt.PrintDouble((double)cTable.Rows[i][j + 1]));
				}
			}
			ResizeSpread(csprSheet);
		}

		public static void FillSpread(FarPoint.Win.Spread.SheetView csprSheet,
			EASE.Base.GLL.ClusterBoxBuffer cBoxes,
			IDataFormatter cfmtXYZ, IDataFormatter cfmtHVR)
		{

			FarPoint.Win.Spread.CellType.TextCellType ctType =
				new FarPoint.Win.Spread.CellType.TextCellType()
				as FarPoint.Win.Spread.CellType.TextCellType;

			// One row per cluster box: label, type key, position and three angles converted from
			// radians to degrees.
			csprSheet.ColumnCount = 8;

			csprSheet.RowCount = cBoxes.Count;
			csprSheet.ColumnHeader.Cells[0, 0, 0, 7].CellType = ctType;
			csprSheet.ColumnHeader.Cells[0, 0].Text = "Beam";
			csprSheet.ColumnHeader.Cells[0, 1].Text = "Name";
			csprSheet.ColumnHeader.Cells[0, 2].Text = "X / m";
			csprSheet.ColumnHeader.Cells[0, 3].Text = "Y / m";
			csprSheet.ColumnHeader.Cells[0, 4].Text = "Z / m";
			csprSheet.ColumnHeader.Cells[0, 5].Text = "H / deg";
			csprSheet.ColumnHeader.Cells[0, 6].Text = "V / deg";
			csprSheet.ColumnHeader.Cells[0, 7].Text = "R / deg";

			for (int i = 0; i < cBoxes.Count; i++)
			{
				csprSheet.Cells[i, 0, i, csprSheet.ColumnCount - 1].CellType = ctType;

				csprSheet.SetText(i, 0, cBoxes[i].Label);
				csprSheet.SetText(i, 1, cBoxes[i].BoxTypeKey);
				csprSheet.SetText(i, 2,
					cfmtXYZ.PrintDouble(cBoxes[i].System.Position[0]));
				csprSheet.SetText(i, 3,
					cfmtXYZ.PrintDouble(cBoxes[i].System.Position[1]));
				csprSheet.SetText(i, 4,
					cfmtXYZ.PrintDouble(cBoxes[i].System.Position[2]));
				csprSheet.SetText(i, 5,
					cfmtHVR.PrintDouble(cBoxes[i].System.Angles[0] * 180.0 / Math.PI));
				csprSheet.SetText(i, 6,
					cfmtHVR.PrintDouble(cBoxes[i].System.Angles[1] * 180.0 / Math.PI));
				csprSheet.SetText(i, 7,
					cfmtHVR.PrintDouble(cBoxes[i].System.Angles[2] * 180.0 / Math.PI));
			}
			ResizeSpread(csprSheet);
		}

		public static void FillCountCombo(ComboBox ccmbCount,
			int lMin, int lMax, int lSel,
			bool bOnlyFillIfEmpty)
		{
			// The combo is refilled unless it already has items and the caller asked to fill only
			// when empty.
			if (!(ccmbCount.Items.Count != 0 && bOnlyFillIfEmpty == true))
			{
				ccmbCount.Items.Clear();
				for (int i = lMin; i <= lMax; i++)
					ccmbCount.Items.Add(i.ToString());
			}
			// The index assumes the items start at lMin: with lMin = 1 and lSel = 4, index 3 is
			// selected. A value outside lMin–lMax leaves the current selection unchanged.
			if (lSel >= lMin && lSel <= lMax)
				ccmbCount.SelectedIndex = lSel-lMin;
		}
	}
}
