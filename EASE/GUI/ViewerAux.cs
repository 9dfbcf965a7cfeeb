using System;

using FarPoint.Win.Spread;
using ALSAZO.Base.Generic;
using ALSAZO.Base.GUI;
using ALSAZO.Base.IO;
using S3.Image;
using S3.GUI;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;
using ALSAZO.Math;

using System.Windows.Forms;
using System.IO;
using System.Drawing;

using EASE.Base.GLL;
using EASE.Base;
using EASE.Base.Viewer;

namespace EASE.GUI
  {
  /// <summary>
  /// Contains methods that are useful within EASE.GUI.ViewerForm framework and its implementations.
  /// 
  /// Since these methods are not thread-safe and associated with graphical output they only reside in
  /// this GUI-related DLL.
  /// </summary>
  public class ViewerAux
    {
    /// <summary>
    /// Plots images from EASEGenSystem to picture boxes left and right or to panel background.
    /// 
    /// It loads images from GenSystem's data files into streams that are either displayed left or right or which
    /// are set to the log panels background.
    /// </summary>
    /// <param name="CpMyGenSystem">Source of image data.</param>
    /// <param name="CMyStreamBitmapLeft">Stream that will contain bitmap left image. 
    /// Has to be saved temporarily because of Image.FromStream() construction.</param>
    /// <param name="CMyStreamBitmapRight">Dito for right images.</param>
    /// <param name="LeftPictureBox">Left picture box to show left image.</param>
    /// <param name="RightPictureBox">Right picture box to show right image.</param>
    /// <param name="LogoPanel">Panel to show information logo and right pictures.</param>
    public static void PrepareBitmaps(GenSystem CpMyGenSystem, out MemoryStream CMyStreamBitmapLeft, out MemoryStream CMyStreamBitmapRight, PictureBox LeftPictureBox, PictureBox RightPictureBox, Panel LogoPanel)
      {
      // Clean the bitmap pictureboxes...
      LeftPictureBox.Image = null;

      // Add left image...
      byte[] inputBytesL = CpMyGenSystem.Database.DataFiles[0].Bytes;
      // DataFiles[0] is taken as the left image and DataFiles[1] as the right, so at least two
      // data files must exist. The stream is always created, even without bytes, so the out
      // parameter is never null and can always be passed to ReleaseBitmapsStreamsIf.
      CMyStreamBitmapLeft = new MemoryStream();
      if(inputBytesL !=null && inputBytesL.Length != 0)
        {
        // The stream must stay open while the image is shown, because GDI+ reads from it for the
        // lifetime of an Image made by Image.FromStream. The caller owns it and releases it later.
        CMyStreamBitmapLeft.Write(inputBytesL,0,inputBytesL.Length);
        // Write leaves the position at the end, so the stream is rewound before decoding.
        CMyStreamBitmapLeft.Seek(0, SeekOrigin.Begin);
        try
          {
          LeftPictureBox.Image  = Image.FromStream(CMyStreamBitmapLeft);
          }
        catch
          {
          LeftPictureBox.Image  = null;
          }
        }

      // Clean the bitmap pictureboxes...
      RightPictureBox.Image = null;

      // Add right image...
      byte[] inputBytesR = CpMyGenSystem.Database.DataFiles[1].Bytes;
      CMyStreamBitmapRight = new MemoryStream();
      if(inputBytesR!=null && inputBytesR.Length != 0)
        {
        CMyStreamBitmapRight.Write(inputBytesR,0,inputBytesR.Length);
        CMyStreamBitmapRight.Seek(0, SeekOrigin.Begin);
        try
          {
          RightPictureBox.Image  = Image.FromStream(CMyStreamBitmapRight);
          }
        catch
          {
          RightPictureBox.Image  = null;
          }
        }

      // Show background color...
      LogoPanel.BackColor = Color.FromArgb(255, Color.FromArgb(CpMyGenSystem.BackgroundColor));
      }

    /// <summary>
    /// Disposes given memory streams.
    /// 
    /// Memory streams CMyStreamBitmapLeft and CMyStreamBitmapRight are disposed if they are not null.
    /// </summary>
    /// <param name="CMyStreamBitmapLeft">Left memory stream to close.</param>
    /// <param name="CMyStreamBitmapRight">Right memory stream to close.</param>
    public static void ReleaseBitmapsStreamsIf(ref MemoryStream CMyStreamBitmapLeft, ref MemoryStream CMyStreamBitmapRight)
      {
      // Each stream is set to null after closing, so repeated calls and calls with null streams do
      // nothing.
      if (CMyStreamBitmapLeft != null)
        {
        CMyStreamBitmapLeft.Close();
        CMyStreamBitmapLeft = null;
        }
      if (CMyStreamBitmapRight != null)
        {
        CMyStreamBitmapRight.Close();
        CMyStreamBitmapRight = null;
        }
      }

    /// <summary>
    /// Lets user select an embedded data file and starts it.
    /// 
    /// The method writes the selected one of cpGenSystem's data files to the user selected folder and starts it in its
    /// default environment, e.g. Microsoft Word for Office files.
    /// </summary>
    /// <param name="cOwner">Calling dialog.</param>
    /// <param name="cpGenSystem">GenSystem object containing embedded data files.</param>
    public static void SelectEmbeddedDataFile(IWin32Window cOwner, GenSystem cpGenSystem)
      {
      // With no include files, a message is shown and no dialog opens.
      if (cpGenSystem.Database.IncludeFiles.Count < 1)
        {
        MessageBox.Show(GLLText.Get(20849));
        return;
        }

      ListDialog CMyDlg = new ListDialog();
      // The labels are listed in IncludeFiles order, so the index returned by the dialog maps
      // straight back to the file.
      string[] CaOutputFiles = new string[cpGenSystem.Database.IncludeFiles.Count];
      for (int i=0; i < cpGenSystem.Database.IncludeFiles.Count; i++)
        CaOutputFiles[i] = cpGenSystem.Database.IncludeFiles[i].Label;

      int CMyFileNr = CMyDlg.ShowSelectOne(CaOutputFiles, 0, GLLText.Get(20830));
      // A negative result is treated as no selection.
      if (CMyFileNr < 0)
        return;

      string sMyPath = "";
      int CMyCreateFolder = 0;
      string CMyLocalFileName = cpGenSystem.Database.IncludeFiles[CMyFileNr].Filename;
      // The save dialog starts with the embedded file's name and may change both folder and name
      // through the ref arguments.
      if (WindowsCommonDialogs.ShowSaveFileDialog(cOwner, ref sMyPath, ref CMyLocalFileName, "", ref CMyCreateFolder, GLLText.Get(20657), true))
        {
        try
          {
          string CMyFilePath = FileSystem.AddDirSeparator(sMyPath) + CMyLocalFileName;
          FileSystem.SaveBytes(CMyFilePath, cpGenSystem.Database.IncludeFiles[CMyFileNr].Bytes);
          // The written file is opened with the application associated with its type.
          System.Diagnostics.Process.Start(CMyFilePath);
          }
        catch (Exception ee)
          {
          MessageBox.Show(cOwner, GLLText.Get(20612) + ee.ToString());
          }
        }
      }

    /// <summary>
    /// Converts log spectrum definition into linear double array.
    /// 
    /// The center frequency of each log band is written to the returned array.
    /// </summary>
    /// <param name="cLogSpectrum">Log spectrum to convert.</param>
    /// <param name="daMyFrequenciesLog">Returned array of frequencies.</param>
    private static void GetFrequencies(LogSpectrumDefinition cLogSpectrum, out double[] daMyFrequenciesLog)
      {
      // Create frequency Data...
      double[] daMyFrequencies = new double[cLogSpectrum.NumberOfBands];

      // Calculate center frequency of each log band...
      for (int i=0; i<cLogSpectrum.NumberOfBands; i++)
        daMyFrequencies[i] = cLogSpectrum.GetLogFreqFromBand(i);

      // The result has NumberOfBands entries; with no bands, it is empty.
      daMyFrequenciesLog = daMyFrequencies;
      }

    /// <summary>
    /// Converts phases from radians to degrees.
    /// 
    /// If bRemoveDelay is true then in addition a relative delay is subtracted and the phases are normalized
    /// to [-180,180] degrees. Otherwise a comment string describing the delay is returned.
    /// </summary>
    /// <param name="cLogSpectrum">Log spectrum definition of the phases.</param>
    /// <param name="daMyPhasesLog">Phases to convert.</param>
    /// <param name="dPhaseSlope">Delay to subtract in seconds.</param>
    /// <param name="bRemoveDelay">If true, delay is subtracted.</param>
    /// <param name="daMyOutput">Returned array of phases.</param>
    /// <param name="cMyOutput">Returned comment string describing the delay.</param>
    private static void GetPhases(LogSpectrumDefinition cLogSpectrum, double[] daMyPhasesLog, double dPhaseSlope, bool bRemoveDelay, out double[] daMyOutput, out string cMyOutput)
      {
      // Data is assumed to be valid...
      daMyOutput = daMyPhasesLog;
      // daMyOutput refers to the same array as daMyPhasesLog, so the degree conversion and delay
      // removal are also visible through the caller's array.
      ArrayMath.Multiply(daMyOutput, 180/Math.PI);

      // Subtract delay of phases for better reading left..
      if (bRemoveDelay)
        {
        // A slope of zero or NaN skips the delay step. The phases are then only converted to
        // degrees and are not normalized.
        if(dPhaseSlope != 0 && !double.IsNaN(dPhaseSlope))
          {
          for (int i=0; i<daMyOutput.Length; i++)
            daMyOutput[i] = ALSAZO.Math.Base.NormalizeSymmetric((daMyOutput[i] - dPhaseSlope*cLogSpectrum.GetFrequency(i)*360), 180);
          }
        }
      // The comment stays empty whenever delay removal was requested, even if the slope was zero
      // or NaN.
      cMyOutput = "";

      if (!bRemoveDelay)
        {
        // The comment describes the slope, formatted with 6 digits.
        VariableDigitFormatter cMySlopeStr = new VariableDigitFormatter(6, GLLText.Get(20632));
        cMyOutput = GLLText.Get(20634) + cMySlopeStr.PrintDouble(dPhaseSlope) + GLLText.Get(20708);
        }
      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a complex log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and either magnitude or phases along the y-axis.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveLvlPhs(ComplexSpectrum cLogSpectrum, string sLabel, bool bIsStepped, Color cColor)
      {
      // Short form: plots levels, with no delay handling or label extension.
      return GetCurveLvlPhs(cLogSpectrum, false, false, false, sLabel, bIsStepped, cColor);
      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a complex log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and either magnitude or phases along the y-axis.
    /// 
    /// If bAddDelayToPhaseData is true then the phase curve will be unwrapped according to a specified delay.
    /// The delay comment is appended to the curve's label if bAddDelayToPhaseLabel is true.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="bUsePhaseInsteadOfLevel">If true, data is taken from phases instead of levels.</param>
    /// <param name="bAddDelayToPhaseData">Remove delay of phase response.</param>
    /// <param name="bAddDelayToPhaseLabel">Add phase delay text in phase curve.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveLvlPhs(ComplexSpectrum cLogSpectrum, bool bUsePhaseInsteadOfLevel, bool bAddDelayToPhaseData, bool bAddDelayToPhaseLabel, string sLabel, bool bIsStepped, Color cColor)
      {
      LogSpectrumDefinition cMyLogSpectrumDef;
      double[] A;
      double[] B;
      double dPhaseSlope;
      cLogSpectrum.GetLevelPhase(out cMyLogSpectrumDef, out A, out B, out dPhaseSlope);

      double[] daMyFrequenciesLog;
      GetFrequencies(cMyLogSpectrumDef, out daMyFrequenciesLog);

      // Levels are the default data and are replaced by phases only when requested.
      double[] daChartData = A;

      if (bUsePhaseInsteadOfLevel)
        {
        string sMyComment = "";
        GetPhases(cMyLogSpectrumDef, B, dPhaseSlope, bAddDelayToPhaseData, out daChartData, out sMyComment);
        if (bAddDelayToPhaseLabel)
          {
          // The comment is non-empty only when the delay was not removed, so the label grows only
          // in that case.
          sLabel = sLabel + sMyComment;
          }
        }

      // The first argument tells the curve whether its data holds phases.
      return new Chart2DCurve(bUsePhaseInsteadOfLevel, daMyFrequenciesLog, daChartData, sLabel, bIsStepped, cColor);

      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a real log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and the levels along the y-axis.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveLvl(RealSpectrum cLogSpectrum, string sLabel, bool bIsStepped, Color cColor)
      {
      LogSpectrumDefinition cMyLogSpectrumDef;
      double[] MyLevel;
      cLogSpectrum.GetLevel(out cMyLogSpectrumDef, out MyLevel);

      double[] MyFrequenciesLog;
      GetFrequencies(cMyLogSpectrumDef, out MyFrequenciesLog);
      double[] daChartData = MyLevel;

      // A real spectrum carries no phase, so the curve is always marked as level data.
      return new Chart2DCurve(false, MyFrequenciesLog, daChartData, sLabel, bIsStepped, cColor);
      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a complex log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and either magnitude or phases along the y-axis.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveMagPhs(ComplexSpectrum cLogSpectrum, string sLabel, bool bIsStepped, Color cColor)
      {
      return GetCurveMagPhs(cLogSpectrum, false, false, false, sLabel, bIsStepped, cColor);
      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a complex log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and either magnitude or phases along the y-axis.
    /// 
    /// If bAddDelayToPhaseData is true then the phase curve will be unwrapped according to a specified delay.
    /// The delay comment is appended to the curve's label if bAddDelayToPhaseLabel is true.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="bUsePhaseInsteadOfLevel">If true, data is taken from phases instead of levels.</param>
    /// <param name="bAddDelayToPhaseData">Remove delay of phase response.</param>
    /// <param name="bAddDelayToPhaseLabel">Add phase delay text in phase curve.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveMagPhs(ComplexSpectrum cLogSpectrum, bool bUsePhaseInsteadOfLevel, bool bAddDelayToPhaseData, bool bAddDelayToPhaseLabel, string sLabel, bool bIsStepped, Color cColor)
      {
      LogSpectrumDefinition cMyLogSpectrumDef;
      double[] A;
      double[] B;
      double dPhaseSlope;
      // Same steps as GetCurveLvlPhs, but A holds magnitudes instead of levels.
      cLogSpectrum.GetMagPhase(out cMyLogSpectrumDef, out A, out B, out dPhaseSlope);

      double[] daMyFrequenciesLog;
      GetFrequencies(cMyLogSpectrumDef, out daMyFrequenciesLog);

      double[] daChartData = A;

      if (bUsePhaseInsteadOfLevel)
        {
        string sMyComment = "";
        GetPhases(cMyLogSpectrumDef, B, dPhaseSlope, bAddDelayToPhaseData, out daChartData, out sMyComment);
        if (bAddDelayToPhaseLabel)
          {
          sLabel = sLabel + sMyComment;
          }
        }

      return new Chart2DCurve(bUsePhaseInsteadOfLevel, daMyFrequenciesLog, daChartData, sLabel, bIsStepped, cColor);
      }

    /// <summary>
    /// Return chart data from log spectrum.
    /// 
    /// Converts a real log spectrum into a data container suitable for a Chart2D control. The container plots
    /// the frequencies on the x-axis and the magnitudes along the y-axis.
    /// </summary>
    /// <param name="cLogSpectrum">Input spectrum.</param>
    /// <param name="sLabel">Output curve's label.</param>
    /// <param name="bIsStepped">If true, output curve is plotted with steps.</param>
    /// <param name="cColor">Color of output curve.</param>
    /// <returns>Ready-for-plotting curve.</returns>
    public static Chart2DCurve GetCurveMag(RealSpectrum cLogSpectrum, string sLabel, bool bIsStepped, Color cColor)
      {
      LogSpectrumDefinition cMyLogSpectrumDef;
      double[] MyLevel;
      cLogSpectrum.GetMag(out cMyLogSpectrumDef, out MyLevel);

      double[] MyFrequenciesLog;
      GetFrequencies(cMyLogSpectrumDef, out MyFrequenciesLog);
      double[] daChartData = MyLevel;

      return new Chart2DCurve(false, MyFrequenciesLog, daChartData, sLabel, bIsStepped, cColor);
      }


    }
  }
