/*
 * Tests the balloon import tools. A descriptor lists the measurement files for a grid, and the
 * importer reads their text responses and levels each meridian against its own on-axis file. A
 * spectrum table form clamps edits and returns a new table on OK, and a drawer marks the measured
 * arc of a grid in red. NewFolder gives each run its own empty temp folder ending in a separator,
 * so file names can be appended directly.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ALSAZO.Base;
using ALSAZO.Base.GUI.Busy;
using ALSAZO.Math.Balloon;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using EASE.Base.GLL;
using EASE.GUI;
using EASE.GUI.BalloonImport;
using S3;
using Xunit;

public class ImportTests
{
	private static string NewFolder()
	{
		string sPath = Path.Combine(Path.GetTempPath(), "ImportTests" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(sPath);
		return sPath;
	}

	[Fact]
	public void ImporterBuildsTheBalloonFromTextFilesRelativeToEachMeridiansAxisFile()
	{
		BalloonImportDescriptor cDescr = new BalloonImportDescriptor();
		cDescr.BalloonResolution = new ResolutionDescriptor(Symmetry.Quarter, true, 90, 90);
		cDescr.FileFormat = AudioFile.Format.LMS;
		short[] naPar, naMer;
		string[] saFiles = cDescr.GenerateFileList(out naPar, out naMer);
		// With quarter symmetry, front half only and a 90 degree grid, the list walks meridian 0
		// outward and then meridian 90 back inward; naPar and naMer hold each file's parallel and
		// meridian indices in the same order.
		Assert.Equal(new string[] { "m00_p00", "m00_p90", "m90_p90", "m90_p00" }, Array.ConvertAll(saFiles, Path.GetFileNameWithoutExtension));

		// the on-axis file of meridian 1 lies 4 dB below that of meridian 0
		string sPath = NewFolder();
		for (int i = 0; i < saFiles.Length; i++)
		{
			// Levels: m00_p00 is 90, m00_p90 is 80, m90_p90 is 90 − 4 − 10 − 2 = 74 and m90_p00 is
			// 86 dB; the cross term makes the off-axis drop depend on the meridian.
			double dLevel = 90 - 4 * naMer[i] - 10 * naPar[i] - 2 * naMer[i] * naPar[i];
			// Each file is a header plus two rows, 20 Hz and 20 kHz, at one flat level with zero
			// phase; the invariant culture keeps the number format independent of the machine.
			File.WriteAllText(sPath + saFiles[i], "Freq  dB  Deg\n" + string.Format(CultureInfo.InvariantCulture, "20 {0} 0\n20000 {0} 0\n", dLevel));
		}
		BalloonData cBalloon;
		string sError;
		new BalloonImporter().ImportBalloonData(cDescr, sPath, 0, out cBalloon, out sError);

		Assert.Equal("", sError);
		// Referenced to its own axis file, meridian 0 gives 0 and 80 − 90 = −10 dB, and meridian 1
		// gives 74 − 86 = −12 dB; referencing it to meridian 0's axis would give −16 instead.
		Assert.Equal(0.0, cBalloon.GetResponse(0, 0).GetLevelMax(), 9);
		Assert.Equal(-10.0, cBalloon.GetResponse(0, 1).GetLevelMax(), 9);
		Assert.Equal(-12.0, cBalloon.GetResponse(1, 1).GetLevelMin(), 9);
	}

	[Fact]
	public void SpectrumTableEditIsClampedAndReturnedOnOk()
	{
		DataTable cTable = new DataTable();
		cTable.Columns.Add("Band", typeof(string));
		DataColumn cColumn = cTable.Columns.Add("Level", typeof(double));
		// The Level column's extended properties carry the display precision and the clamp limits
		// the form applies to edits.
		cColumn.ExtendedProperties["Precision"] = 1;
		cColumn.ExtendedProperties["MinimumLimit"] = -20.0;
		cColumn.ExtendedProperties["MaximumLimit"] = 20.0;
		cTable.Rows.Add("1k", 3.0);
		// The original reference is kept so the test can check that ShowForm hands back a
		// different table and leaves this one unchanged.
		DataTable cOriginal = cTable;

		SpectrumTableForm cForm = new SpectrumTableForm();
		// The handler runs once the form is shown: it types an out-of-range value, checks that the
		// value was clamped to 20 and formatted with one decimal, and presses OK to end ShowForm.
		cForm.Shown += delegate
		{
			DataGridView pGrid = (DataGridView)cForm.Controls.Find("fpSpread1", true)[0].Controls[0];
			pGrid[0, 0].Value = "55";
			Assert.Equal(new CDataFormatter(1).PrintDouble(20.0), pGrid[0, 0].Value);
			((Button)cForm.Controls.Find("butOK", true)[0]).PerformClick();
		};

		// ShowForm returns 0 after OK and replaces cTable with the edited copy holding 20, while
		// the original row keeps 3.
		Assert.Equal(0, cForm.ShowForm(ref cTable));
		Assert.Equal(20.0, (double)cTable.Rows[0][1]);
		Assert.Equal(3.0, (double)cOriginal.Rows[0][1]);
	}

	[Fact]
	public void ResolutionDrawerMarksTheMeasuredArcInRed()
	{
		Bitmap cBitmap = new Bitmap(200, 200);
		PictureBox pPicture = new PictureBox();
		pPicture.Size = cBitmap.Size;
		using (Graphics cGraphics = Graphics.FromImage(cBitmap))
			BalloonResolutionDrawer.DrawParallelPlot(cGraphics, pPicture, new ResolutionDescriptor(Symmetry.Quarter, false, 10, 10),
				BalloonImportDescriptor.StartingPoint.Left, new ALSAZO.Drawing3D.IRenderableIn2D[0]);

		// Only pixels that are exactly red are counted; more than twenty of them show that an arc
		// was drawn and not just a stray point.
		int nRed = 0;
		for (int x = 0; x < cBitmap.Width; x++)
			for (int y = 0; y < cBitmap.Height; y++)
				if (cBitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
					nRed++;
		Assert.True(nRed > 20);
	}
}
