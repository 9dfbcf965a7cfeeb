using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALSAZO.Drawing;
using ALSAZO.Drawing3D;
using ALSAZO.Math;
using EASE.GUI;
using S3.GUI;
using Xunit;

public class DrawingColorLegendTests
{
    [Fact]
    public void MinMidAndMaxTakeTheRampEndsAndMiddle()
    {
        ColorLegend cLegend = new ColorLegend("", "dB", -40, 0);
        Assert.Equal(Color.Blue.ToArgb(), cLegend.GetColorD(-40).ARGBValue);
        // The middle of the -40 to 0 scale, -20, takes the middle colour of the ramp.
        Assert.Equal(Color.Lime.ToArgb(), cLegend.GetColorD(-20).ARGBValue);
        Assert.Equal(Color.Red.ToArgb(), cLegend.GetColorD(0).ARGBValue);
        // Beyond the scale the colours of its ends are kept.
        Assert.Equal(Color.Red.ToArgb(), cLegend.GetColorD(6).ARGBValue);
        Assert.Equal(Color.Blue.ToArgb(), cLegend.GetColorD(-90).ARGBValue);
    }
}

public class DrawingChartTests
{
    static bool IsRed(Color c)
    {
        // The bounds allow for anti-aliased edges that mix red with the background.
        return c.R > 180 && c.G < 110 && c.B < 110;
    }

    [Fact]
    public void CurveIsDrawnWhereTheAxesPutIt()
    {
        LogSpecLPChart2D cChart = new LogSpecLPChart2D();
        cChart.SetChart2DAxes(1.0, 4.0, -50, 50, "");
        cChart.PhaseVisible = false;
        cChart.Curves.Add(new Chart2DCurve(false, new double[] { 1.0, 4.0 }, new double[] { -25, 25 }, "", false, Color.Red));
        Rectangle rChart = Rectangle.Empty;
        LayerForChart cProbe = new LayerForChart() { LayerType = LayerType.Front };
        // A front layer's paint event gives the chart rectangle actually used, from which pixel
        // positions are computed.
        cProbe.LayerPaint += delegate(object o, LayerPaintEventArgs e) { rChart = e.ChartRect; };
        cChart.Layers.Add(cProbe);

        using (Bitmap cBitmap = new Bitmap(500, 400))
        {
            using (Graphics g = Graphics.FromImage(cBitmap))
                cChart.DrawToGraphics(g, cBitmap.Width, cBitmap.Height);
            Assert.True(rChart.Width > 200 && rChart.Height > 150);
            foreach (double dX in new double[] { 1.5, 2.5, 3.5 })
            {
                // The straight line from (1, -25) to (4, 25); at x 2.5 it gives 0.
                double dY = -25 + 50 * (dX - 1.0) / 3.0;
                int x = (int)Math.Round(rChart.Left + (dX - 1.0) / 3.0 * rChart.Width);
                // Bitmap y grows downwards, so the value is measured up from the bottom; 0 lies
                // halfway between -50 and 50.
                double y = rChart.Bottom - (dY + 50) / 100 * rChart.Height;
                bool bFound = false;
                // One pixel up or down allows for rounding and line width.
                for (int dy = -1; dy <= 1; dy++)
                    bFound |= IsRed(cBitmap.GetPixel(x, (int)Math.Round(y) + dy));
                Assert.True(bFound, "no curve pixel at x " + x + ", y " + y);
                // Away from the curve the chart is not red.
                Assert.False(IsRed(cBitmap.GetPixel(x, (int)Math.Round(y) + 20)));
            }
        }
    }

    [Fact]
    public void PolarCurveOfConstantLevelIsACircle()
    {
        PolarCurve cCurve = new PolarCurve(72);
        for (int i = 0; i < 72; i++)
            cCurve.SetRadius(i, 87.5);
        double dMax = cCurve.GetMaxRadius();
        // The maximum maps to 0 and 40 dB below it to -40; with equal radii every value becomes 0.
        cCurve.NormalizeTo(dMax, dMax - 40, 0, -40, false, true);
        double[] daValues;
        cCurve.GetData(out daValues);
        double[] daAngles = new double[daValues.Length];
        for (int i = 0; i < daAngles.Length; i++)
            daAngles[i] = 360.0 * i / daAngles.Length;

        PolarChart2D cChart = new PolarChart2D();
        cChart.SetChart2D(-40, 20);
        cChart.ChartMargin = new Padding(20);
        cChart.Curves = new Chart2DCurveBuffer() { new Chart2DCurve(false, daAngles, daValues, "", false, Color.Red) };
        using (Bitmap cBitmap = new Bitmap(300, 300))
        {
            using (Graphics g = Graphics.FromImage(cBitmap))
                cChart.DrawToGraphics(g, 300, 300);
            // Circle of radius 130 about (150, 150); the level 0 lies at 40/60 of it.
            double dExpected = 130.0 * 40 / 60;
            int nRed = 0;
            for (int x = 20; x < 280; x++)
            {
                for (int y = 20; y < 280; y++)
                {
                    double dDist = Math.Sqrt((x + 0.5 - 150) * (x + 0.5 - 150) + (y + 0.5 - 150) * (y + 0.5 - 150));
                    // Pixel centres are at +0.5; pixels near the outer edge of the plot are left
                    // out.
                    if (dDist < 128 && IsRed(cBitmap.GetPixel(x, y)))
                    {
                        nRed++;
                        Assert.InRange(dDist, dExpected - 2.5, dExpected + 2.5);
                    }
                }
            }
            // The red pixels must at least fill the circumference, 2 * π * 86.7 = 545, so the
            // circle is closed.
            Assert.True(nRed > 2 * Math.PI * dExpected, "only " + nRed + " curve pixels");
        }
    }
}

public class DrawingBalloonTests
{
    /// <summary>Keeps the vertices a scene object sends; everything else is ignored.</summary>
    class VertexRecorder : IRenderer3D
    {
        public List<Vector3D> Vertices = new List<Vector3D>();
        public void Vertex3d(double x, double y, double z) { Vertices.Add(new Vector3D(x, y, z)); }
        public void Vertex3f(float x, float y, float z) { Vertex3d(x, y, z); }
        public void BeginMode(BeginMode e) { }
        public void EndMode() { }
        public void Color3f(float r, float g, float b) { }
        public void Color3fv(float[] rgb) { }
        public void EdgeFlag(bool b) { }
        public void PolygonMode(DrawBufferMode eFace, PolygonMode eMode) { }
        public void FrontFace(FrontFaceDirection e) { }
        public void MatrixMode(ViewMatrixMode e) { }
        public void LoadIdentity() { }
        public void Ortho(double l, double r, double b, double t, double n, double f) { }
        public void Frustum(double l, double r, double b, double t, double n, double f) { }
        public void Rotatef(float a, float x, float y, float z) { }
        public void Translatef(double x, double y, double z) { }
        public void ViewPort(int x, int y, int w, int h) { }
        public int GenLists(int range) { return 1; }
        public void NewList(int list, ListMode e) { }
        public void EndList() { }
        public void CallList(int list) { }
        public void DeleteLists(int list, int range) { }
        public void fntPrintAt(ref string s, ref float x, ref float y, ref float z) { }
    }

    [Fact]
    public void BalloonVerticesLieAtRadiiInProportionToTheirLevels()
    {
        // Levels in dB on 8 meridians x 5 parallels, one value per pole; as the viewer does, the
        // balloon is normalised to 0 dB at its maximum over a range of 40 dB.
        int nMer = 8, nPar = 5;
        // The poles give 90 and 62 dB; inner parallels fall 2 dB per meridian. For i 3, j 2: 90 -
        // 14 - 6 = 70, radius (70 - 90 + 40) / 40 = 0.5.
        Func<int, int, double> fLevel = (i, j) => 90 - 7 * j - (j > 0 && j < nPar - 1 ? 2 * i : 0);
        WireframeBalloon cBalloon = new WireframeBalloon(nMer, nPar);
        for (int i = 0; i < nMer; i++)
            for (int j = 0; j < nPar; j++)
                cBalloon.SetRadius(i, j, fLevel(i, j));
        double dMax = cBalloon.GetMaxRadius();
        cBalloon.NormalizeTo(dMax, dMax - 40, 0, -40, false, true);
        double[,] daData;
        cBalloon.GetData(out daData);

        SphericalMap3D cMap = new SphericalMap3D();
        cMap.SetData(daData, -40, 40);
        cMap.GlobeRadius = 1;
        cMap.RenderStyle = SphericalMap3D.ERenderStyle.BalloonPainted;
        VertexRecorder cRecorder = new VertexRecorder();
        cMap.Render(cRecorder, new Scene3D());

        // Four vertices for each of the nMer * (nPar - 1) = 32 cells gives 128.
        Assert.Equal(4 * nMer * (nPar - 1), cRecorder.Vertices.Count);
        foreach (Vector3D v in cRecorder.Vertices)
        {
            // The grid point is found from the vertex' direction: parallels from -y, meridians from +x towards +z.
            double dRadius = v.Length;
            // The angle from -y in steps of 45° gives the parallel, 0 at one pole and 4 at the
            // other.
            int j = (int)Math.Round(Math.Acos(-v[1] / dRadius) / (Math.PI / (nPar - 1)));
            // Adding nMer before the modulo keeps negative angles in range: -45° gives -1 + 8 = 7.
            int i = (int)Math.Round(Math.Atan2(v[2], v[0]) / (2 * Math.PI / nMer) + nMer) % nMer;
            // The test expects -40 dB at the centre and 0 dB at the globe radius of 1.
            Assert.Equal((fLevel(i, j) - dMax + 40) / 40, dRadius, 9);
        }
    }
}
