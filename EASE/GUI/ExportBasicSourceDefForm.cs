/*
 * Runs a modal dialog in which the user picks an export file format for a source definition, a log
 * band range and, for one format, descriptive info texts, and then writes the file. ExportFile is
 * the static entry point: it prepares default info texts, calls ShowForm, asks for a target path,
 * and either converts and saves through BasicSourceDefinition or writes a GSS file. ShowForm fills
 * two parallel lists, m_cFormat and the items of m_cFormatTypeLspk, and stores the source's valid
 * band range, angular resolution and tolerated bandwidth in fields. Every helper finds the current
 * format by indexing m_cFormat with the combo's SelectedIndex. UpdateFormat shows the group box
 * for that format, UpdateLogResolutionRange fills its range combos and m_cExportRange, and
 * UpdateResolution computes m_cExportResolution; ShowForm reads these back after OK.
 */
using System;
using System.Collections.Generic;

using System.Drawing;


using System.Windows.Forms;

using EASE.Base.GLL;
using ALSAZO.Base.GUI;
using ALSAZO.Math.Balloon;
using ALSAZO.SignalProc;

namespace EASE.GUI
{
	/// <summary>
	///Summary description for ExportBasicSourceDefForm.	
	/// </summary>
	public class ExportBasicSourceDefForm : System.Windows.Forms.Form
	{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Public so callers can show the same note; ShowForm writes it into the title label,
		/// replacing the designer text.
		/// </summary>
		public const string ExportNoteText = "Important Note: The target file format is a conventional balloon data format. During export, GLL/GSS data will be adapted accordingly.";
		private const string LoadTemplateTitle = "Load Template";
		private const string ExportFileTitle = "Export File";
		/// <summary>
		/// Shown after a successful save for every balloon format except
		/// Balloon_LogSpec_LspkOctavesAndThirds, which gets FileSavedSpeakerBaseText instead.
		/// </summary>
		private const string FileSavedText = "The file was saved. Please verify and authorize the data with the associated software program.";
		private const string FileSavedSpeakerBaseText = "The file was saved. Please verify and authorize the data in EASE SpeakerBase.";
		private const string ExportDataTitle = "Export Data";

		/// <summary>
		/// Set only by OnButtonOK, so closing the dialog any other way makes ShowForm return false.
		/// </summary>
		private bool m_bSuccess=false;
		/// <summary>
		/// Parallel to the items of m_cFormatTypeLspk: entry i is the format whose label is combo
		/// item i. ShowForm adds to both lists in the same order, and every lookup relies on that
		/// match.
		/// </summary>
		private List<EASE.Base.GLL.BasicSourceDefinition.FileFormat> m_cFormat=new List<EASE.Base.GLL.BasicSourceDefinition.FileFormat>();

		/// <summary>
		/// Band definition of the source data, set by ShowForm; its lowest and highest band edges
		/// bound the choices offered in the range combos.
		/// </summary>
		private LogSpectrumDefinition		m_cValidRange=null;
		/// <summary>
		/// Angular resolution and symmetry of the source data; UpdateBalloonResolution copies parts
		/// of it depending on the format.
		/// </summary>
		private ResolutionDescriptor		m_cValidResolution=null;
		/// <summary>
		/// Tolerated bandwidth limits given to ShowForm; they clamp the default range selection for
		/// every format except Source.
		/// </summary>
		private double						m_dToleratedBandwidthFrom;
		private double						m_dToleratedBandwidthTo;

		/// <summary>
		/// Band definition that covers exactly the items of the current range combos, rebuilt by
		/// UpdateLogResolutionRange; combo index 0 is band 0 here.
		/// </summary>
		private LogSpectrumDefinition		m_cExportRange;
		/// <summary>
		/// Resolution chosen for the current format by UpdateResolution and handed to the caller
		/// after OK.
		/// </summary>
		private ResolutionDescriptor		m_cExportResolution;
		/// <summary>
		/// Info texts owned by the caller; the dialog edits this object in place for
		/// Balloon_LogSpec_LspkOctaves.
		/// </summary>
		private EASE.Base.GLL.SourceDefInfoData m_cInfoData;

		private System.Windows.Forms.Button m_cButtonCancel;
		private System.Windows.Forms.Button m_cButtonOK;
		private System.Windows.Forms.Label m_cLabelTitle;
		private System.Windows.Forms.GroupBox m_cGroupBoxLogResCommon;
		private System.Windows.Forms.RadioButton m_cBandsPerOctaveThird;
		private System.Windows.Forms.RadioButton m_cBandsPerOctaveOctave;
		private System.Windows.Forms.ComboBox m_cFormatTypeLspk;
		private System.Windows.Forms.GroupBox m_cGroupBoxBalloonLspkThirds;
		private System.Windows.Forms.Label m_cLabelNoteLspkThirds;
		private System.Windows.Forms.GroupBox m_cGroupBoxBalloonUncorrectedThirds;
		private System.Windows.Forms.Label m_cLabelNoteThirdsUncorrected;
		private System.Windows.Forms.GroupBox m_cGroupBoxBalloonLspkOt;
		private System.Windows.Forms.Label m_cLabelLogResSPK;
		private System.Windows.Forms.GroupBox m_cGroupBoxBalloonUncorrected;
		private System.Windows.Forms.Label m_cLabelLogResEvaluation;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedOctavesBalloon;
		private System.Windows.Forms.Label m_cLabelResolutionUsedOctavesBalloon;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedOctavesBalloon;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox m_cRangeToBalloonOctaves;
		private System.Windows.Forms.ComboBox m_cRangeFromBalloonOctaves;
		private System.Windows.Forms.TabControl m_cGroupBoxMainTab;
		private System.Windows.Forms.TabPage tabPageMainTab;
		private System.Windows.Forms.TabPage tabPageLimit;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange1;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedExportedLspk;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.ComboBox m_cRangeToExportedLspk;
		private System.Windows.Forms.ComboBox m_cRangeFromExportedLspk;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions1;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedExportedLspk;
		private System.Windows.Forms.Label m_cLabelResolutionUsedExportedLspk;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageRangeOctFreqB;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange4;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedUncorrectedOct;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ComboBox m_cRangeToUncorrectedOctaves;
		private System.Windows.Forms.ComboBox m_cRangeFromUncorrectedOctaves;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions4;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedUncorrectedOct;
		private System.Windows.Forms.Label m_cLabelResolutionUsedOctavesBalloonUncorrected;
		private System.Windows.Forms.TabControl tabControl3;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange2;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedLspk;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.ComboBox m_cRangeToLspk;
		private System.Windows.Forms.ComboBox m_cRangeFromLspk;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions2;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedLspk;
		private System.Windows.Forms.Label m_cLabelResolutionUsedLspk;
		private System.Windows.Forms.TabControl tabControl5;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange5;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedThirdsUncorrected;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label46;
		private System.Windows.Forms.ComboBox m_cRangeToThirdsUncorrected;
		private System.Windows.Forms.ComboBox m_cRangeFromThirdsUncorrected;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions5;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedThirdsUncorrected;
		private System.Windows.Forms.Label m_cLabelResolutionUsedThirdsUncorrected;
		private System.Windows.Forms.TextBox m_cEditColO;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox m_cEditWeight;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox m_cEditMounting;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button m_cButtonLoadTemplateSPK;
		private System.Windows.Forms.TextBox m_cEditInfoOnAxis;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox m_cEditInfoImpedance;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.TextBox m_cEditInfoAxial;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.GroupBox m_cGroupBoxBalloonGSS;
		private System.Windows.Forms.TabControl tabControl4;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.GroupBox m_cGroupBoxRange3;
		private System.Windows.Forms.Label m_cLabelLogRangeUsedGss;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.ComboBox m_cRangeToGss;
		private System.Windows.Forms.ComboBox m_cRangeFromGss;
		private System.Windows.Forms.GroupBox m_cGroupBoxResolutions3;
		private System.Windows.Forms.Label m_cLabelSymmetryUsedGss;
		private System.Windows.Forms.Label m_cLabelResolutionUsedGss;
		private System.Windows.Forms.TabPage tabPageLimitGss;
		private System.Windows.Forms.TextBox m_cEditInfoImpedanceGss;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.TextBox m_cEditInfoAxialGss;
		private System.Windows.Forms.Label label51;
		private System.Windows.Forms.Button m_cButtonLoadTemplateGss;
		private System.Windows.Forms.TextBox m_cEditInfoOnAxisGss;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.TextBox m_cEditWeightGss;
		private System.Windows.Forms.Label label54;
		private System.Windows.Forms.TextBox m_cEditMountingGss;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.TextBox m_cEditColOGss;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.Label m_cLabelNoteGss;

		/// <summary>
		/// The combos and lists are still empty here; ShowForm must run before any handler can use
		/// them.
		/// </summary>
		public ExportBasicSourceDefForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Returns preferred log spectrum for resolution requirements
		/// </summary>
		private LogSpectrumDefinition GetPreferredLogSpecDef(EASE.Base.GLL.BasicSourceDefinition.FileFormat eFormat,bool bForceOctaveBands)
		{
			// Stays null for formats that no case below handles.
			LogSpectrumDefinition def=null;

			if (eFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
			{	
				// Source keeps the source's own band layout, so a deep copy is returned and later
				// changes do not touch m_cValidRange.
				return m_cValidRange.CopyDeep();
			}

			if (bForceOctaveBands)
			{
				switch (eFormat)
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: def=new LogSpectrumDefinition(125,1,7);break;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: def=new LogSpectrumDefinition(62.5,1,9);break;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: def=new LogSpectrumDefinition(15.625,1,11);break;
				}
				return def;
			}

			// Third-octave layouts start at 1000*2^(-k/3) so that 1000 Hz lies on a band. Here k =
			// 10 gives about 99.2 Hz, and 21 bands end at 1000*2^(10/3), about 10079 Hz.
			switch (eFormat)
			{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds:
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds:
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves:
						def=new LogSpectrumDefinition(1000*System.Math.Pow(2,-3.33333333333333333333),3,21);//100--10000
					break;

					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves:
						// Starts at about 12.4 Hz; 33 bands end at 1000*2^(13/3), about 20159 Hz.
						def=new LogSpectrumDefinition(1000*System.Math.Pow(2,-6.33333333333333333333),3,33);
					break;

					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves:
						// Starts at about 49.6 Hz; 27 bands again end near 20159 Hz.
						def=new LogSpectrumDefinition(1000*System.Math.Pow(2,-4.33333333333333333333),3,27);//50--20000
					break;
			}
			return def;
		}

		/// <summary>
		/// Returns preferred log spectrum for the currently selected file format
		/// </summary>
		private LogSpectrumDefinition GetPreferredLogSpecDef()
		{
			// Needs a valid selection; with SelectedIndex -1 the list lookup throws, so ShowForm
			// sets the index before any update runs.
			EASE.Base.GLL.BasicSourceDefinition.FileFormat fileFormat=m_cFormat[m_cFormatTypeLspk.SelectedIndex];
			bool bForceOctaveBands=false;

			// Octave layouts are chosen for the exported format always, for LspkOctaves when the
			// octave radio button is checked, and for UncorrectedOctaves when the source itself
			// has one band per octave. Every other case gets third-octave bands.
			if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves)
				bForceOctaveBands=true;
			else if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves&&m_cBandsPerOctaveOctave.Checked)
				bForceOctaveBands=true;
			else if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves&&((LogSpectrumResolution)m_cValidRange).BandsPerOctave==1)
				bForceOctaveBands=true;

			return GetPreferredLogSpecDef(fileFormat,bForceOctaveBands);
		}

		/// <summary>
		/// Returns range label for available file format
		/// </summary>
		private Label LabelLogRangeUsed
		{
			get
			{
				// This and the next four properties map the selected format to the controls inside
				// its own group box. Each group box has its own copies of the range and resolution
				// controls, so updates must go through these properties. They return null for a
				// format that no case handles.
				switch (m_cFormat[m_cFormatTypeLspk.SelectedIndex])
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds: return m_cLabelLogRangeUsedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: return m_cLabelLogRangeUsedExportedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: return m_cLabelLogRangeUsedOctavesBalloon;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds: return m_cLabelLogRangeUsedThirdsUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: return m_cLabelLogRangeUsedUncorrectedOct;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source: return m_cLabelLogRangeUsedGss;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns band selection control for available file format
		/// </summary>
		private ComboBox ComboBoxLogRangeFrom
		{
			get
			{
				switch (m_cFormat[m_cFormatTypeLspk.SelectedIndex])
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds: return m_cRangeFromLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: return m_cRangeFromExportedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: return m_cRangeFromBalloonOctaves;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds: return m_cRangeFromThirdsUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: return m_cRangeFromUncorrectedOctaves;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source: return m_cRangeFromGss;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns band selection control for available file format
		/// </summary>
		private ComboBox ComboBoxLogRangeTo
		{
			get
			{
				switch (m_cFormat[m_cFormatTypeLspk.SelectedIndex])
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds: return m_cRangeToLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: return m_cRangeToExportedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: return m_cRangeToBalloonOctaves;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds: return m_cRangeToThirdsUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: return m_cRangeToUncorrectedOctaves;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source: return m_cRangeToGss;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns resolution control for available file format
		/// </summary>
		private Label LabelResolutionUsed
		{
			get
			{
				switch (m_cFormat[m_cFormatTypeLspk.SelectedIndex])
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds: return m_cLabelResolutionUsedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: return m_cLabelResolutionUsedExportedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: return m_cLabelResolutionUsedOctavesBalloon;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds: return m_cLabelResolutionUsedThirdsUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: return m_cLabelResolutionUsedOctavesBalloonUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source: return m_cLabelResolutionUsedGss;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns symmetry control for available file format
		/// </summary>
		private Label LabelSymmetryUsed
		{
			get
			{
				switch (m_cFormat[m_cFormatTypeLspk.SelectedIndex])
				{
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds: return m_cLabelSymmetryUsedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves: return m_cLabelSymmetryUsedExportedLspk;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves: return m_cLabelSymmetryUsedOctavesBalloon;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds: return m_cLabelSymmetryUsedThirdsUncorrected;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves: return m_cLabelSymmetryUsedUncorrectedOct;
					case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source: return m_cLabelSymmetryUsedGss;
				}
				return null;
			}
		}

		/// <summary>
		/// Fills band selection controls for available file format
		/// </summary>
		private void UpdateLogResolutionRange()
		{
			//get preferred band definition for resolution requirements
			EASE.Base.GLL.BasicSourceDefinition.FileFormat fileFormat=m_cFormat[m_cFormatTypeLspk.SelectedIndex];

			// This preferred layout can differ from the source layout, so source frequencies are
			// converted to band indices in it below.
			LogSpectrumDefinition range=GetPreferredLogSpecDef();

			//range limited to frequency range of GLL to handle
			double dValidFrom=((LogSpectrumResolution)m_cValidRange).GetFrequencyLower(0);
			// Upper edge of the last source band; together with dValidFrom it gives the full span
			// the source covers.
			double dValidTo=((LogSpectrumResolution)m_cValidRange).GetFrequencyUpper(m_cValidRange.NumberOfBands-1);

			
			// Combo item i stands for band nFromIndex + i of the preferred layout, so every index
			// stored later is shifted by nFromIndex.
			int nFromIndex=range.GetBandIndex(dValidFrom);
			int nToIndex=range.GetBandIndex(dValidTo);

			//remove all unvalid bands
			ComboBoxLogRangeFrom.Items.Clear();
			ComboBoxLogRangeTo.Items.Clear();

			// Both combos list the same bands and offer the whole span covered by the source,
			// before any clamping. The clamping below only moves the default selection.
			for (int i=nFromIndex;i<=nToIndex;i++)
			{
				ComboBoxLogRangeFrom.Items.Add(((LogSpectrumResolution)range).GetFrequencyISOLabel(i,true));
				ComboBoxLogRangeTo.Items.Add(((LogSpectrumResolution)range).GetFrequencyISOLabel(i,true));
			}
			
			//limit to uncorrected frequency range of balloons
			if (fileFormat!=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
			{
				// Source exports keep the full source span, so only the other formats are narrowed
				// to the tolerated bandwidth.
				dValidFrom=System.Math.Max(m_dToleratedBandwidthFrom,dValidFrom);
				dValidTo=System.Math.Min(m_dToleratedBandwidthTo,dValidTo);
			}

			//limit to balloon export "normal" limits
			if (fileFormat!=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds&&
				fileFormat!=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds&&
				fileFormat!=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
			{
				// Single-file balloon formats are further limited to 125–8000 Hz in octaves or
				// 100–10000 Hz in thirds. For example, a source band span of 50–16000 Hz with a
				// tolerated bandwidth of 80–12000 Hz yields a default selection of 125–8000 Hz for
				// octave output.
				if (((LogSpectrumResolution)range).BandsPerOctave==1)
				{
					dValidFrom=System.Math.Max(125,dValidFrom);
					dValidTo=System.Math.Min(8000,dValidTo);
				}
				else
				{
					dValidFrom=System.Math.Max(100,dValidFrom);
					dValidTo=System.Math.Min(10000,dValidTo);
				}
			}


			// If clamping moved a limit outside the listed bands, the resulting index is out of
			// range and the SelectedIndex setter throws.
			ComboBoxLogRangeFrom.SelectedIndex=range.GetBandIndex(dValidFrom)-nFromIndex;
			ComboBoxLogRangeTo.SelectedIndex=range.GetBandIndex(dValidTo)-nFromIndex;

			// For Source the range is fixed to the source span, so both combos are disabled.
			if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
			{
				ComboBoxLogRangeFrom.Enabled=false;
			}
			if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
			{
				ComboBoxLogRangeTo.Enabled=false;
			}

			
			//obtain effective range used
			m_cExportRange=new LogSpectrumDefinition(((LogSpectrumResolution)range).GetFrequency(nFromIndex),((LogSpectrumResolution)range).BandsPerOctave,nToIndex-nFromIndex+1);
			LabelLogRangeUsed.Text="Used range (bands per octave: "+((LogSpectrumResolution)m_cExportRange).BandsPerOctave.ToString()+")";
		}

		/// <summary>
		/// Returns balloon resolution for the selected file format
		/// </summary>
		private ResolutionDescriptor UpdateBalloonResolution()
		{
			//default resolution
			ResolutionDescriptor res=new ResolutionDescriptor(Symmetry.None,false,5,5);


			//apply limits depending on output format
			EASE.Base.GLL.BasicSourceDefinition.FileFormat fileFormat=m_cFormat[m_cFormatTypeLspk.SelectedIndex];

			// The two ...OctavesAndThirds formats have no case, so they keep the default of 5°, 5°
			// and no symmetry.
			switch (fileFormat)
			{

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves:
					// LspkOctaves ties the angle to the band choice: 10° for octave bands, 5° for
					// third-octave bands.
					if (m_cBandsPerOctaveOctave.Checked==true)
					{
						res.ParRes=10;res.MerRes=10;
					}
					else
					{
						res.ParRes=5;res.MerRes=5;
					}

					//apply former symmetries if possible
					if (m_cValidResolution.Symmetry==Symmetry.None||
					    m_cValidResolution.Symmetry==Symmetry.Quadrant||
						m_cValidResolution.Symmetry==Symmetry.Vert||
						m_cValidResolution.Symmetry==Symmetry.Horz||
						m_cValidResolution.Symmetry==Symmetry.Center)
					res.Symmetry=m_cValidResolution.Symmetry;
					// Symmetries outside the five listed stay at None.
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves:
				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves:

				if (m_cValidResolution.Symmetry==Symmetry.None||
				    m_cValidResolution.Symmetry==Symmetry.Quadrant||
					m_cValidResolution.Symmetry==Symmetry.Vert||
					m_cValidResolution.Symmetry==Symmetry.Horz||
					m_cValidResolution.Symmetry==Symmetry.Center	)
				res.Symmetry=m_cValidResolution.Symmetry;

				// Only matching 5°/5° or 10°/10° source resolutions are taken over; any other
				// combination keeps the 5° default.
				if (m_cValidResolution.ParRes==5&&m_cValidResolution.MerRes==5)
				{
					res.ParRes=5;res.MerRes=5;
				}
				else if (m_cValidResolution.ParRes==10&&m_cValidResolution.MerRes==10)
				{
					res.ParRes=10;res.MerRes=10;
				}
					

				break;

				// Source reuses the source resolution unchanged through a deep copy, so the caller
				// cannot alter m_cValidResolution through the result.
				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source:
					
					//apply former resolution and symmetry
					res=m_cValidResolution.CopyDeep();

				break;
			}

			return res;
		}

		/// <summary>
		/// Updates export resolution and its labels
		/// </summary>
		private void UpdateResolution()
		{
			// The order matters: the labels below read the field that this line sets.
			m_cExportResolution=UpdateBalloonResolution();

			//format label
			LabelResolutionUsed.Text="Resolution: "+m_cExportResolution.ParRes.ToString()+"°";

			LabelSymmetryUsed.Text="Symmetry: "+ALSAZO.Math.Balloon.ResolutionDescriptor.GetSymmetryLabel(m_cExportResolution.Symmetry);
		}


		private void UpdateFormat()
		{
			EASE.Base.GLL.BasicSourceDefinition.FileFormat fileFormat=m_cFormat[m_cFormatTypeLspk.SelectedIndex];
			// All six group boxes share one position, so each one is hidden first and only the one
			// for the current format is shown.
			m_cGroupBoxBalloonLspkThirds.Visible=false;
			m_cGroupBoxBalloonUncorrectedThirds.Visible=false;
			m_cGroupBoxBalloonLspkOt.Visible=false;
			m_cGroupBoxBalloonUncorrected.Visible=false;
			m_cGroupBoxLogResCommon.Visible=false;
			m_cGroupBoxBalloonGSS.Visible=false;

			switch (fileFormat)
			{
				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds:
					m_cGroupBoxBalloonLspkThirds.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxBalloonLspkThirds.Visible=true;
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds:
					m_cGroupBoxBalloonUncorrectedThirds.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxBalloonUncorrectedThirds.Visible=true;
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves:
					m_cGroupBoxBalloonUncorrected.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxBalloonUncorrected.Visible=true;
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves:
					m_cGroupBoxBalloonLspkOt.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxBalloonLspkOt.Visible=true;
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves:
					m_cGroupBoxLogResCommon.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxLogResCommon.Visible=true;
					// Resets the band choice to octaves each time this format is selected. If the
					// check state changes, CheckedChanged triggers its own range and resolution
					// update.
					m_cBandsPerOctaveOctave.Checked=true;

					//retrieve infos
					m_cEditMounting.Text=m_cInfoData.Mounting;
					m_cEditColO.Text=m_cInfoData.ColorsAvailable;
					m_cEditWeight.Text=m_cInfoData.Weight;

					m_cEditInfoOnAxis.Text=m_cInfoData.SensitivityInfo;
					m_cEditInfoAxial.Text=m_cInfoData.AxialInfo;
					m_cEditInfoImpedance.Text=m_cInfoData.ImpedanceInfo;
					break;

				case EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source:
					m_cGroupBoxBalloonGSS.Text="SPK options - Log format "+BasicSourceDefinition.GetFormatLabel(fileFormat);
					m_cGroupBoxBalloonGSS.Visible=true;
					// The config page is not used for Source. Once removed, later calls find no
					// page with that key.
					tabControl4.TabPages.RemoveByKey(tabPageLimitGss.Name);
					break;
			}
			// Range first and then resolution, because both read the group box selected above
			// through the helper properties.
			UpdateLogResolutionRange();
			UpdateResolution();
		}

		/// <summary>
		/// Builds the user's chosen sub-range. For example, if m_cExportRange has 21 bands and the
		/// user picks items 2 to 10, the result starts at band 2 and has 9 bands. Returns null for
		/// Source, whose range is not selectable.
		/// </summary>
		private LogSpectrumDefinition GetSelectedLogSpecDefUsed()
		{
			if (m_cFormat[m_cFormatTypeLspk.SelectedIndex]!=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
				return new LogSpectrumDefinition(((LogSpectrumResolution)m_cExportRange).GetFrequency(ComboBoxLogRangeFrom.SelectedIndex),
												 ((LogSpectrumResolution)m_cExportRange).BandsPerOctave,
												 ComboBoxLogRangeTo.SelectedIndex-ComboBoxLogRangeFrom.SelectedIndex+1);
			else
				return null;
		}

		/// <summary>
		/// Writes the edit fields back into the caller's info object, but only for the format whose
		/// group box holds them.
		/// </summary>
		private void PrepareExportSettings()
		{
			EASE.Base.GLL.BasicSourceDefinition.FileFormat fileFormat=m_cFormat[m_cFormatTypeLspk.SelectedIndex];

			//updates SourceInfo with GUI values - if visible
			if (fileFormat==EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves)
			{
				m_cInfoData.Mounting=m_cEditMounting.Text;
				m_cInfoData.ColorsAvailable=m_cEditColO.Text;
				m_cInfoData.Weight=m_cEditWeight.Text;

				m_cInfoData.SensitivityInfo=m_cEditInfoOnAxis.Text;
				m_cInfoData.AxialInfo=m_cEditInfoAxial.Text;
				m_cInfoData.ImpedanceInfo=m_cEditInfoImpedance.Text;
			}
		}

		/// <summary>
		/// Shows dialog and overrides given results with user input if user has confirmed export by pressing OK. 
		/// </summary>
		public bool ShowForm(double dBandwidthFrom,double dBandWidthTo,
							 EASE.Base.GLL.BasicSourceDefinition.FileFormat eLastFormatUsed,
							 ResolutionDescriptor cBallResDescrData, LogSpectrumDefinition cLogSpecDefData,EASE.Base.GLL.SourceDefInfoData cInfoDataExport,
							 bool bAllowGSSExport,bool bAllowBalloonExport,
							 out EASE.Base.GLL.BasicSourceDefinition.FileFormat eFormatExport,
							 out ResolutionDescriptor cBallResDescrExport, out LogSpectrumDefinition cLogSpecDefExport)
		{
			eFormatExport=eLastFormatUsed;
			cBallResDescrExport=null;
			cLogSpecDefExport=null;

			// The caller's objects are stored by reference; m_cInfoData is changed in place after
			// OK.
			m_cInfoData=cInfoDataExport;

			//get valid band log definition for available file formats
			m_cValidRange=cLogSpecDefData;

			//get effective balloon resolutions for available file formats
			m_cValidResolution=cBallResDescrData;

			m_dToleratedBandwidthFrom=dBandwidthFrom;
			m_dToleratedBandwidthTo=dBandWidthTo;
			
			eFormatExport=EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds;

			// Items are appended, not replaced, so a form instance supports only one ShowForm
			// call. Each Add pair keeps the combo items and m_cFormat in the same order.
			if (bAllowGSSExport)
			{
				m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source));
				m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source);
			}

			// Balloon_LogSpec_LspkOctavesAndThirds is always offered, so the list is never empty.
			m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds));
			m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds);

			if (bAllowBalloonExport)
			{
				m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds));
				m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctavesAndThirds);

				m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves));
				m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_UncorrectedOctaves);

				m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves));
				m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkExportedOctaves);

				m_cFormatTypeLspk.Items.Add(BasicSourceDefinition.GetFormatLabel(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves));
				m_cFormat.Add(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves);
			}


			// Preselects the last used format if it is offered; otherwise the first entry is
			// selected. With GSS allowed, that first entry is Source.
			int nComboBoxLoadTypeLspkSelect=0;
			for (int i=0;i<m_cFormat.Count;i++)
			{
				if (m_cFormat[i]==eLastFormatUsed)
				{
					nComboBoxLoadTypeLspkSelect=i;
					break;
				}
			} 

			// Setting the index raises SelectedIndexChanged, which already runs UpdateFormat once
			// before the explicit call below.
			m_cFormatTypeLspk.SelectedIndex=nComboBoxLoadTypeLspkSelect;
			m_cLabelTitle.Text=ExportNoteText;

			UpdateFormat();

			// Blocks until OnButtonOK or OnButtonCancel closes the form, or the user closes it
			// from the window frame.
			ShowDialog();

			//apply user selection 
			if (!m_bSuccess)
				return false;

			// The info texts are copied back first, then the format, range and resolution are read
			// while the controls still hold the user's choice.
			PrepareExportSettings();

			eFormatExport=m_cFormat[m_cFormatTypeLspk.SelectedIndex];
			cLogSpecDefExport=GetSelectedLogSpecDefUsed();

			cBallResDescrExport=m_cExportResolution;

			return true;
		}

		private void OnButtonOK(object sender, System.EventArgs e)
		{
			m_bSuccess=true;
			Close();
		}


		private void OnButtonCancel(object sender, System.EventArgs e)
		{
			Close();
		}


		/// <summary>
		/// Attached to the format combo only; a new format needs a different group box, range and
		/// resolution.
		/// </summary>
		private void OnSelectionRangeOrFormatChanged(object sender, System.EventArgs e)
		{
			UpdateFormat();
		}

		/// <summary>
		/// Fires for the octave radio button; the paired third-octave button uses the handler below
		/// with the same body, so either toggle rebuilds range and resolution.
		/// </summary>
		private void OnResolutionChanged(object sender, EventArgs e)
		{
			UpdateLogResolutionRange();
			UpdateResolution();
		}

		private void OnSymmetricReChanged(object sender, EventArgs e)
		{
			UpdateLogResolutionRange();
			UpdateResolution();
		}

		/// <summary>
		/// Asks for a template file and loads it
		/// </summary>
		private bool LoadTemplateFile(EASE.Base.GLL.BasicSourceDefinition.FileFormat eFormat,out BasicSourceDefinition cSourceDef)
		{
			// The out value stays null on every false return.
			cSourceDef=null;
			string sPath="";
			string sFile="";
			string sFilter=BasicSourceDefinition.GetFormatFilterText(eFormat);
			int nFilterIndex=0;

			// Aborts quietly if the user cancels the file dialog.
			if (!WindowsCommonDialogs.ShowOpenFileDialog(this,ref sPath,ref sFile,sFilter,ref nFilterIndex,LoadTemplateTitle,true))
				return false;

			try
			{
				string sStatus="";
				// A load that reports failure shows its status text; an exception is caught below,
				// so a broken template never escapes into the click handler.
				if (!BasicSourceDefinition.LoadFile(sPath+sFile,out cSourceDef,out sStatus))
				{
					MessageBox.Show(this,sStatus,LoadTemplateTitle);
					return false;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Loading the template failed: "+e.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads info labels from a template file
		/// </summary>
		private void OnButtonLoadTemplateLimitLoad(object sender, EventArgs e)
		{
			BasicSourceDefinition SourceDef;
			// Templates are always read as Balloon_LogSpec_LspkOctaves, the only format whose edit
			// fields this button fills.
			if (!LoadTemplateFile(EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves,out SourceDef))
				return;

			// Defaults to taking all six fields from the template; this holds when every edit
			// field is empty.
			bool[] bReadSelection ={true,true,true,true,true,true};
			// The loop body runs exactly once.
			do
			{
				bool bShowSelection=false;
				if (m_cEditMounting.Text!="")
					bShowSelection=true;

				if (m_cEditWeight.Text!="")
					bShowSelection=true;

				if (m_cEditColO.Text!="")
					bShowSelection=true;

				if (m_cEditInfoOnAxis.Text!="")
					bShowSelection=true;

				if (m_cEditInfoAxial.Text!="")
					bShowSelection=true;

				if (m_cEditInfoImpedance.Text!="")
					bShowSelection=true;


				// If any field already has text, the user chooses which fields to replace. Empty
				// fields are pre-checked, and a negative dialog result leaves all fields as they
				// are.
				if (bShowSelection)
				{
					// The order of sTopics and bSelectTopicList must match the index checks below:
					// 0 Mounting, 1 Weight, 2 Colors, 3 on axis, 4 off axis, 5 Impedance.
					String[] sTopics={"Mounting",
									  "Weight",
									  "Colors available",
									  "Info on axis output",
									  "Info off axis output",
									  "Impedance"};
					bool[] bSelectTopicList={ m_cEditMounting.Text=="",
											  m_cEditWeight.Text=="",
											  m_cEditColO.Text=="",
											  m_cEditInfoOnAxis.Text=="",
											  m_cEditInfoAxial.Text=="",
											  m_cEditInfoImpedance.Text==""};

					ListDialog cDialog=new ListDialog();
					if (cDialog.ShowSelectMultiChecked(sTopics,bSelectTopicList,"Specification of default labels - please select")<0)
						return;
					else  bReadSelection=bSelectTopicList;
				} 
			} 
			while (false);
					
			if (bReadSelection[0]==true)
				m_cEditMounting.Text=SourceDef.InfoData.Mounting;
			
			if (bReadSelection[1]==true)
				m_cEditWeight.Text=SourceDef.InfoData.Weight;

			if (bReadSelection[2]==true)
				m_cEditColO.Text=SourceDef.InfoData.ColorsAvailable;

			if (bReadSelection[3]==true)
				m_cEditInfoOnAxis.Text=SourceDef.InfoData.SensitivityInfo;

			if (bReadSelection[4]==true)
				m_cEditInfoAxial.Text=SourceDef.InfoData.AxialInfo;

			if (bReadSelection[5]==true)
				m_cEditInfoImpedance.Text=SourceDef.InfoData.ImpedanceInfo;
		}

		/// <summary>
		/// Static entry point for a whole export. It returns false if the dialog or the save dialog
		/// is cancelled, or if an exception occurs during writing. On a successful balloon save it
		/// updates eLastLspkBalloonExportFormat, and it may create cDefaultSourceDefInfoData for
		/// the caller.
		/// </summary>
		public static bool ExportFile(System.Windows.Forms.IWin32Window cOwner,SourceDefinition cSourceDef,
										ref EASE.Base.GLL.BasicSourceDefinition.FileFormat eLastLspkBalloonExportFormat,
										bool bAllowGSSExport,bool bAllowBalloonExportOtherThanSPK,
										ref SourceDefInfoData cDefaultSourceDefInfoData,string sDefaultPath,string sDefaultFile)
		{
			// A new info object is created and handed back through the ref parameter, so later
			// exports reuse the caller's values.
			if (cDefaultSourceDefInfoData == null)
			{
				cDefaultSourceDefInfoData = new SourceDefInfoData();
				cDefaultSourceDefInfoData.Weight = "";
				cDefaultSourceDefInfoData.Mounting = "";
				cDefaultSourceDefInfoData.ColorsAvailable = "";
				cDefaultSourceDefInfoData.ImpedanceInfo = "";
			} 
			
			// Both texts are overwritten on every export, whatever the caller stored. With a
			// distance of 1 and a voltage of 2.83, the text reads "...distance of 1.0m and applied
			// 2.8V".
			cDefaultSourceDefInfoData.SensitivityInfo="Data unevaluated. Off axis request for a distance of "+cSourceDef.MeasuredOnAxisDistance.ToString("F1")+"m and applied "+cSourceDef.MeasuredOnAxisVoltage.ToString("F1")+"V";
			cDefaultSourceDefInfoData.AxialInfo="Data unevaluated. Off axis request for a distance of "+cSourceDef.MeasuredOnAxisDistance.ToString("F1")+"m and applied "+cSourceDef.MeasuredOnAxisVoltage.ToString("F1")+"V";

			ResolutionDescriptor cBallResDescrData=null;
			LogSpectrumDefinition cLogSpecDefData=null;

			// A fresh form each time, because ShowForm appends to the format lists.
			ExportBasicSourceDefForm dlg=new ExportBasicSourceDefForm();

			EASE.Base.GLL.BasicSourceDefinition.FileFormat eFormatExport;
			if (!dlg.ShowForm(cSourceDef.NominalBandwidthFrom,cSourceDef.NominalBandwidthTo,
								eLastLspkBalloonExportFormat,
								cSourceDef.BalloonCorrectionData.AngularResolution.CopyDeep(),
								CLogSpectrum.GetStandardDefinition(cSourceDef.GetLogRes()),
								cDefaultSourceDefInfoData,
								bAllowGSSExport,bAllowBalloonExportOtherThanSPK,						 
								out eFormatExport,
								out cBallResDescrData,out cLogSpecDefData))
				return false;

			string sDefaultSelectFilterIndex=EASE.Base.GLL.BasicSourceDefinition.GetFormatFilterText(eFormatExport);
			int nFilterIndex=0;

			// This if has no braces, so its body is the whole if/else below: the O or T prefix is
			// applied only for Balloon_LogSpec_LspkOctaves, where cLogSpecDefData is never null.
			// The check ignores case, so "oBox" keeps its name and "Box" becomes "OBox" for octave
			// bands.
			if (eFormatExport == EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctaves) 

			if ( ((LogSpectrumResolution)cLogSpecDefData).BandsPerOctave==1)
			{
					if (!sDefaultFile.ToUpper().StartsWith("O"))
						sDefaultFile="O"+sDefaultFile;
			}
			else
			{
					if (!sDefaultFile.ToUpper().StartsWith("T"))
						sDefaultFile="T"+sDefaultFile;
			}

			// The default name and path are copied because the save dialog updates them through
			// ref.
			string sFile=sDefaultFile;
			string sPath=sDefaultPath;
			if (!WindowsCommonDialogs.ShowSaveFileDialog(cOwner,ref sPath,ref sFile,
															 sDefaultSelectFilterIndex, ref nFilterIndex,"Export source definition",false))
				return false;

			try
			{
				// Every balloon format goes through a conversion first; Source writes the
				// in-memory definition directly.
				if (eFormatExport != EASE.Base.GLL.BasicSourceDefinition.FileFormat.Source)
				{
					EASE.Base.GLL.BasicSourceDefinition outGLL=null;
					string sError;
					string sStatus;

					// Passes a copy of the info data, so later changes to the caller's object do
					// not reach the converted definition.
					BasicSourceDefinition.ConvertToBasicSourceDefinition(cSourceDef,
															cDefaultSourceDefInfoData.CopyDeep(),
															cBallResDescrData,cLogSpecDefData, out outGLL);


					if (!BasicSourceDefinition.SaveFile(outGLL, eFormatExport, sPath+sFile, out sError, out sStatus))
					{
						MessageBox.Show(cOwner,sError,ExportDataTitle);		
					}
					else
					{
						string sMSG=FileSavedText;

						if (eFormatExport == EASE.Base.GLL.BasicSourceDefinition.FileFormat.Balloon_LogSpec_LspkOctavesAndThirds) sMSG=FileSavedSpeakerBaseText;
						// Adds the save status text under the success message only when it is not
						// empty.
						if (sStatus!="")
							sMSG+=Environment.NewLine+Environment.NewLine+"SPK: "+sStatus;

						MessageBox.Show(cOwner,sMSG,ExportDataTitle);
						// Only a successful balloon save updates the remembered format, so the
						// next dialog preselects it. Source exports and failed saves leave it
						// unchanged.
						eLastLspkBalloonExportFormat=eFormatExport;
					}
				}
				else
				{
					// No success message is shown for this path.
					EASE.Base.GLL.FileGSS.SaveFile(sPath+sFile, cSourceDef);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(cOwner,"Export was unable to process the request: "+e.ToString(),ExportDataTitle);	
				return false;						
			}

			// Reached whenever no exception occurred, including after a SaveFile failure reported
			// above.
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportBasicSourceDefForm));
            this.m_cButtonCancel = new System.Windows.Forms.Button();
            this.m_cButtonOK = new System.Windows.Forms.Button();
            this.m_cLabelTitle = new System.Windows.Forms.Label();
            this.m_cGroupBoxLogResCommon = new System.Windows.Forms.GroupBox();
            this.m_cGroupBoxMainTab = new System.Windows.Forms.TabControl();
            this.tabPageMainTab = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedOctavesBalloon = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cRangeToBalloonOctaves = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromBalloonOctaves = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedOctavesBalloon = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedOctavesBalloon = new System.Windows.Forms.Label();
            this.tabPageLimit = new System.Windows.Forms.TabPage();
            this.m_cEditInfoImpedance = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.m_cEditInfoAxial = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.m_cButtonLoadTemplateSPK = new System.Windows.Forms.Button();
            this.m_cEditInfoOnAxis = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.m_cEditWeight = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.m_cEditMounting = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.m_cEditColO = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_cBandsPerOctaveThird = new System.Windows.Forms.RadioButton();
            this.m_cBandsPerOctaveOctave = new System.Windows.Forms.RadioButton();
            this.m_cFormatTypeLspk = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxBalloonLspkThirds = new System.Windows.Forms.GroupBox();
            this.tabControl3 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange2 = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedLspk = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.m_cRangeToLspk = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromLspk = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions2 = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedLspk = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedLspk = new System.Windows.Forms.Label();
            this.m_cLabelNoteLspkThirds = new System.Windows.Forms.Label();
            this.m_cGroupBoxBalloonUncorrectedThirds = new System.Windows.Forms.GroupBox();
            this.tabControl5 = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange5 = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedThirdsUncorrected = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.m_cRangeToThirdsUncorrected = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromThirdsUncorrected = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions5 = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedThirdsUncorrected = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedThirdsUncorrected = new System.Windows.Forms.Label();
            this.m_cLabelNoteThirdsUncorrected = new System.Windows.Forms.Label();
            this.m_cGroupBoxBalloonLspkOt = new System.Windows.Forms.GroupBox();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange1 = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedExportedLspk = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.m_cRangeToExportedLspk = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromExportedLspk = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions1 = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedExportedLspk = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedExportedLspk = new System.Windows.Forms.Label();
            this.m_cLabelLogResSPK = new System.Windows.Forms.Label();
            this.m_cGroupBoxBalloonUncorrected = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageRangeOctFreqB = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange4 = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedUncorrectedOct = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.m_cRangeToUncorrectedOctaves = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromUncorrectedOctaves = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions4 = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedUncorrectedOct = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected = new System.Windows.Forms.Label();
            this.m_cLabelLogResEvaluation = new System.Windows.Forms.Label();
            this.m_cGroupBoxBalloonGSS = new System.Windows.Forms.GroupBox();
            this.m_cLabelNoteGss = new System.Windows.Forms.Label();
            this.tabControl4 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.m_cGroupBoxRange3 = new System.Windows.Forms.GroupBox();
            this.m_cLabelLogRangeUsedGss = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.m_cRangeToGss = new System.Windows.Forms.ComboBox();
            this.m_cRangeFromGss = new System.Windows.Forms.ComboBox();
            this.m_cGroupBoxResolutions3 = new System.Windows.Forms.GroupBox();
            this.m_cLabelSymmetryUsedGss = new System.Windows.Forms.Label();
            this.m_cLabelResolutionUsedGss = new System.Windows.Forms.Label();
            this.tabPageLimitGss = new System.Windows.Forms.TabPage();
            this.m_cEditInfoImpedanceGss = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.m_cEditInfoAxialGss = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.m_cButtonLoadTemplateGss = new System.Windows.Forms.Button();
            this.m_cEditInfoOnAxisGss = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.m_cEditWeightGss = new System.Windows.Forms.TextBox();
            this.label54 = new System.Windows.Forms.Label();
            this.m_cEditMountingGss = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.m_cEditColOGss = new System.Windows.Forms.TextBox();
            this.label56 = new System.Windows.Forms.Label();
            this.m_cGroupBoxLogResCommon.SuspendLayout();
            this.m_cGroupBoxMainTab.SuspendLayout();
            this.tabPageMainTab.SuspendLayout();
            this.m_cGroupBoxRange.SuspendLayout();
            this.m_cGroupBoxResolutions.SuspendLayout();
            this.tabPageLimit.SuspendLayout();
            this.m_cGroupBoxBalloonLspkThirds.SuspendLayout();
            this.tabControl3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.m_cGroupBoxRange2.SuspendLayout();
            this.m_cGroupBoxResolutions2.SuspendLayout();
            this.m_cGroupBoxBalloonUncorrectedThirds.SuspendLayout();
            this.tabControl5.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.m_cGroupBoxRange5.SuspendLayout();
            this.m_cGroupBoxResolutions5.SuspendLayout();
            this.m_cGroupBoxBalloonLspkOt.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.m_cGroupBoxRange1.SuspendLayout();
            this.m_cGroupBoxResolutions1.SuspendLayout();
            this.m_cGroupBoxBalloonUncorrected.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageRangeOctFreqB.SuspendLayout();
            this.m_cGroupBoxRange4.SuspendLayout();
            this.m_cGroupBoxResolutions4.SuspendLayout();
            this.m_cGroupBoxBalloonGSS.SuspendLayout();
            this.tabControl4.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.m_cGroupBoxRange3.SuspendLayout();
            this.m_cGroupBoxResolutions3.SuspendLayout();
            this.tabPageLimitGss.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cButtonCancel
            // 
            this.m_cButtonCancel.Location = new System.Drawing.Point(335, 394);
            this.m_cButtonCancel.Name = "m_cButtonCancel";
            this.m_cButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.m_cButtonCancel.TabIndex = 4;
            this.m_cButtonCancel.Text = "Cancel";
            this.m_cButtonCancel.Click += new System.EventHandler(this.OnButtonCancel);
            // 
            // m_cButtonOK
            // 
            this.m_cButtonOK.Location = new System.Drawing.Point(249, 394);
            this.m_cButtonOK.Name = "m_cButtonOK";
            this.m_cButtonOK.Size = new System.Drawing.Size(80, 24);
            this.m_cButtonOK.TabIndex = 3;
            this.m_cButtonOK.Text = "OK";
            this.m_cButtonOK.Click += new System.EventHandler(this.OnButtonOK);
            // 
            // m_cLabelTitle
            // 
            this.m_cLabelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cLabelTitle.Location = new System.Drawing.Point(12, 9);
            this.m_cLabelTitle.Name = "m_cLabelTitle";
            this.m_cLabelTitle.Size = new System.Drawing.Size(410, 47);
            this.m_cLabelTitle.TabIndex = 39;
            this.m_cLabelTitle.Text = "Export single source definition";
            // 
            // m_cGroupBoxLogResCommon
            // 
            this.m_cGroupBoxLogResCommon.Controls.Add(this.m_cGroupBoxMainTab);
            this.m_cGroupBoxLogResCommon.Controls.Add(this.m_cBandsPerOctaveThird);
            this.m_cGroupBoxLogResCommon.Controls.Add(this.m_cBandsPerOctaveOctave);
            this.m_cGroupBoxLogResCommon.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxLogResCommon.Name = "m_cGroupBoxLogResCommon";
            this.m_cGroupBoxLogResCommon.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxLogResCommon.TabIndex = 1;
            this.m_cGroupBoxLogResCommon.TabStop = false;
            this.m_cGroupBoxLogResCommon.Text = "Resolution options - Log format ";
            // 
            // m_cGroupBoxMainTab
            // 
            this.m_cGroupBoxMainTab.Controls.Add(this.tabPageMainTab);
            this.m_cGroupBoxMainTab.Controls.Add(this.tabPageLimit);
            this.m_cGroupBoxMainTab.Location = new System.Drawing.Point(9, 76);
            this.m_cGroupBoxMainTab.Name = "m_cGroupBoxMainTab";
            this.m_cGroupBoxMainTab.SelectedIndex = 0;
            this.m_cGroupBoxMainTab.Size = new System.Drawing.Size(394, 220);
            this.m_cGroupBoxMainTab.TabIndex = 2;
            // 
            // tabPageMainTab
            // 
            this.tabPageMainTab.Controls.Add(this.m_cGroupBoxRange);
            this.tabPageMainTab.Controls.Add(this.m_cGroupBoxResolutions);
            this.tabPageMainTab.Location = new System.Drawing.Point(4, 22);
            this.tabPageMainTab.Name = "tabPageMainTab";
            this.tabPageMainTab.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMainTab.Size = new System.Drawing.Size(386, 194);
            this.tabPageMainTab.TabIndex = 0;
            this.tabPageMainTab.Text = "Common";
            this.tabPageMainTab.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange
            // 
            this.m_cGroupBoxRange.Controls.Add(this.m_cLabelLogRangeUsedOctavesBalloon);
            this.m_cGroupBoxRange.Controls.Add(this.label3);
            this.m_cGroupBoxRange.Controls.Add(this.label4);
            this.m_cGroupBoxRange.Controls.Add(this.m_cRangeToBalloonOctaves);
            this.m_cGroupBoxRange.Controls.Add(this.m_cRangeFromBalloonOctaves);
            this.m_cGroupBoxRange.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange.Name = "m_cGroupBoxRange";
            this.m_cGroupBoxRange.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange.TabIndex = 0;
            this.m_cGroupBoxRange.TabStop = false;
            this.m_cGroupBoxRange.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedOctavesBalloon
            // 
            this.m_cLabelLogRangeUsedOctavesBalloon.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedOctavesBalloon.Name = "m_cLabelLogRangeUsedOctavesBalloon";
            this.m_cLabelLogRangeUsedOctavesBalloon.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedOctavesBalloon.TabIndex = 4;
            this.m_cLabelLogRangeUsedOctavesBalloon.Text = "Loaded range: ";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(169, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "to";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 20);
            this.label4.TabIndex = 2;
            this.label4.Text = "From:";
            // 
            // m_cRangeToBalloonOctaves
            // 
            this.m_cRangeToBalloonOctaves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToBalloonOctaves.FormattingEnabled = true;
            this.m_cRangeToBalloonOctaves.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToBalloonOctaves.Name = "m_cRangeToBalloonOctaves";
            this.m_cRangeToBalloonOctaves.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToBalloonOctaves.TabIndex = 1;
            // 
            // m_cRangeFromBalloonOctaves
            // 
            this.m_cRangeFromBalloonOctaves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromBalloonOctaves.FormattingEnabled = true;
            this.m_cRangeFromBalloonOctaves.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromBalloonOctaves.Name = "m_cRangeFromBalloonOctaves";
            this.m_cRangeFromBalloonOctaves.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromBalloonOctaves.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions
            // 
            this.m_cGroupBoxResolutions.Controls.Add(this.m_cLabelSymmetryUsedOctavesBalloon);
            this.m_cGroupBoxResolutions.Controls.Add(this.m_cLabelResolutionUsedOctavesBalloon);
            this.m_cGroupBoxResolutions.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions.Name = "m_cGroupBoxResolutions";
            this.m_cGroupBoxResolutions.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions.TabIndex = 1;
            this.m_cGroupBoxResolutions.TabStop = false;
            this.m_cGroupBoxResolutions.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedOctavesBalloon
            // 
            this.m_cLabelSymmetryUsedOctavesBalloon.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedOctavesBalloon.Name = "m_cLabelSymmetryUsedOctavesBalloon";
            this.m_cLabelSymmetryUsedOctavesBalloon.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedOctavesBalloon.TabIndex = 6;
            this.m_cLabelSymmetryUsedOctavesBalloon.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedOctavesBalloon
            // 
            this.m_cLabelResolutionUsedOctavesBalloon.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedOctavesBalloon.Name = "m_cLabelResolutionUsedOctavesBalloon";
            this.m_cLabelResolutionUsedOctavesBalloon.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedOctavesBalloon.TabIndex = 5;
            this.m_cLabelResolutionUsedOctavesBalloon.Text = "Resolution: 10°";
            // 
            // tabPageLimit
            // 
            this.tabPageLimit.Controls.Add(this.m_cEditInfoImpedance);
            this.tabPageLimit.Controls.Add(this.label31);
            this.tabPageLimit.Controls.Add(this.m_cEditInfoAxial);
            this.tabPageLimit.Controls.Add(this.label30);
            this.tabPageLimit.Controls.Add(this.m_cButtonLoadTemplateSPK);
            this.tabPageLimit.Controls.Add(this.m_cEditInfoOnAxis);
            this.tabPageLimit.Controls.Add(this.label28);
            this.tabPageLimit.Controls.Add(this.m_cEditWeight);
            this.tabPageLimit.Controls.Add(this.label15);
            this.tabPageLimit.Controls.Add(this.m_cEditMounting);
            this.tabPageLimit.Controls.Add(this.label13);
            this.tabPageLimit.Controls.Add(this.m_cEditColO);
            this.tabPageLimit.Controls.Add(this.label9);
            this.tabPageLimit.Location = new System.Drawing.Point(4, 22);
            this.tabPageLimit.Name = "tabPageLimit";
            this.tabPageLimit.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLimit.Size = new System.Drawing.Size(386, 194);
            this.tabPageLimit.TabIndex = 1;
            this.tabPageLimit.Text = "Config data";
            this.tabPageLimit.UseVisualStyleBackColor = true;
            // 
            // m_cEditInfoImpedance
            // 
            this.m_cEditInfoImpedance.Location = new System.Drawing.Point(125, 135);
            this.m_cEditInfoImpedance.Name = "m_cEditInfoImpedance";
            this.m_cEditInfoImpedance.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoImpedance.TabIndex = 5;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(6, 138);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(87, 13);
            this.label31.TabIndex = 34;
            this.label31.Text = "Impedance:";
            // 
            // m_cEditInfoAxial
            // 
            this.m_cEditInfoAxial.Location = new System.Drawing.Point(125, 109);
            this.m_cEditInfoAxial.Name = "m_cEditInfoAxial";
            this.m_cEditInfoAxial.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoAxial.TabIndex = 4;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(6, 112);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(56, 13);
            this.label30.TabIndex = 32;
            this.label30.Text = "Info off axis output:";
            // 
            // m_cButtonLoadTemplateSPK
            // 
            this.m_cButtonLoadTemplateSPK.Location = new System.Drawing.Point(234, 166);
            this.m_cButtonLoadTemplateSPK.Name = "m_cButtonLoadTemplateSPK";
            this.m_cButtonLoadTemplateSPK.Size = new System.Drawing.Size(140, 22);
            this.m_cButtonLoadTemplateSPK.TabIndex = 6;
            this.m_cButtonLoadTemplateSPK.Text = "Load Template";
            this.m_cButtonLoadTemplateSPK.UseVisualStyleBackColor = true;
            this.m_cButtonLoadTemplateSPK.Click += new System.EventHandler(this.OnButtonLoadTemplateLimitLoad);
            // 
            // m_cEditInfoOnAxis
            // 
            this.m_cEditInfoOnAxis.Location = new System.Drawing.Point(125, 83);
            this.m_cEditInfoOnAxis.Name = "m_cEditInfoOnAxis";
            this.m_cEditInfoOnAxis.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoOnAxis.TabIndex = 3;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(6, 86);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(81, 13);
            this.label28.TabIndex = 30;
            this.label28.Text = "Info on axis output:";
            // 
            // m_cEditWeight
            // 
            this.m_cEditWeight.Location = new System.Drawing.Point(125, 31);
            this.m_cEditWeight.Name = "m_cEditWeight";
            this.m_cEditWeight.Size = new System.Drawing.Size(249, 20);
            this.m_cEditWeight.TabIndex = 1;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 34);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(47, 13);
            this.label15.TabIndex = 8;
            this.label15.Text = "Weight:";
            // 
            // m_cEditMounting
            // 
            this.m_cEditMounting.Location = new System.Drawing.Point(125, 5);
            this.m_cEditMounting.Name = "m_cEditMounting";
            this.m_cEditMounting.Size = new System.Drawing.Size(249, 20);
            this.m_cEditMounting.TabIndex = 0;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(57, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "Mounting:";
            // 
            // m_cEditColO
            // 
            this.m_cEditColO.Location = new System.Drawing.Point(125, 57);
            this.m_cEditColO.Name = "m_cEditColO";
            this.m_cEditColO.Size = new System.Drawing.Size(249, 20);
            this.m_cEditColO.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 60);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(88, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Colors avail.:";
            // 
            // m_cBandsPerOctaveThird
            // 
            this.m_cBandsPerOctaveThird.AutoSize = true;
            this.m_cBandsPerOctaveThird.Location = new System.Drawing.Point(9, 51);
            this.m_cBandsPerOctaveThird.Name = "m_cBandsPerOctaveThird";
            this.m_cBandsPerOctaveThird.Size = new System.Drawing.Size(219, 17);
            this.m_cBandsPerOctaveThird.TabIndex = 1;
            this.m_cBandsPerOctaveThird.Text = "1/3-Octave band resolution";
            this.m_cBandsPerOctaveThird.UseVisualStyleBackColor = true;
            this.m_cBandsPerOctaveThird.CheckedChanged += new System.EventHandler(this.OnSymmetricReChanged);
            // 
            // m_cBandsPerOctaveOctave
            // 
            this.m_cBandsPerOctaveOctave.AutoSize = true;
            this.m_cBandsPerOctaveOctave.Checked = true;
            this.m_cBandsPerOctaveOctave.Location = new System.Drawing.Point(9, 28);
            this.m_cBandsPerOctaveOctave.Name = "m_cBandsPerOctaveOctave";
            this.m_cBandsPerOctaveOctave.Size = new System.Drawing.Size(196, 17);
            this.m_cBandsPerOctaveOctave.TabIndex = 0;
            this.m_cBandsPerOctaveOctave.TabStop = true;
            this.m_cBandsPerOctaveOctave.Text = "Octave band resolution";
            this.m_cBandsPerOctaveOctave.UseVisualStyleBackColor = true;
            this.m_cBandsPerOctaveOctave.CheckedChanged += new System.EventHandler(this.OnResolutionChanged);
            // 
            // m_cFormatTypeLspk
            // 
            this.m_cFormatTypeLspk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cFormatTypeLspk.FormattingEnabled = true;
            this.m_cFormatTypeLspk.Location = new System.Drawing.Point(12, 59);
            this.m_cFormatTypeLspk.Name = "m_cFormatTypeLspk";
            this.m_cFormatTypeLspk.Size = new System.Drawing.Size(409, 21);
            this.m_cFormatTypeLspk.TabIndex = 0;
            this.m_cFormatTypeLspk.SelectedIndexChanged += new System.EventHandler(this.OnSelectionRangeOrFormatChanged);
            // 
            // m_cGroupBoxBalloonLspkThirds
            // 
            this.m_cGroupBoxBalloonLspkThirds.Controls.Add(this.tabControl3);
            this.m_cGroupBoxBalloonLspkThirds.Controls.Add(this.m_cLabelNoteLspkThirds);
            this.m_cGroupBoxBalloonLspkThirds.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxBalloonLspkThirds.Name = "m_cGroupBoxBalloonLspkThirds";
            this.m_cGroupBoxBalloonLspkThirds.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxBalloonLspkThirds.TabIndex = 1;
            this.m_cGroupBoxBalloonLspkThirds.TabStop = false;
            this.m_cGroupBoxBalloonLspkThirds.Text = "Resolution options - Log format ";
            // 
            // tabControl3
            // 
            this.tabControl3.Controls.Add(this.tabPage2);
            this.tabControl3.Location = new System.Drawing.Point(9, 76);
            this.tabControl3.Name = "tabControl3";
            this.tabControl3.SelectedIndex = 0;
            this.tabControl3.Size = new System.Drawing.Size(394, 220);
            this.tabControl3.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.m_cGroupBoxRange2);
            this.tabPage2.Controls.Add(this.m_cGroupBoxResolutions2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(386, 194);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "Common";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange2
            // 
            this.m_cGroupBoxRange2.Controls.Add(this.m_cLabelLogRangeUsedLspk);
            this.m_cGroupBoxRange2.Controls.Add(this.label37);
            this.m_cGroupBoxRange2.Controls.Add(this.label38);
            this.m_cGroupBoxRange2.Controls.Add(this.m_cRangeToLspk);
            this.m_cGroupBoxRange2.Controls.Add(this.m_cRangeFromLspk);
            this.m_cGroupBoxRange2.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange2.Name = "m_cGroupBoxRange2";
            this.m_cGroupBoxRange2.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange2.TabIndex = 0;
            this.m_cGroupBoxRange2.TabStop = false;
            this.m_cGroupBoxRange2.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedLspk
            // 
            this.m_cLabelLogRangeUsedLspk.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedLspk.Name = "m_cLabelLogRangeUsedLspk";
            this.m_cLabelLogRangeUsedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedLspk.TabIndex = 4;
            this.m_cLabelLogRangeUsedLspk.Text = "Loaded range: ";
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(169, 49);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(36, 20);
            this.label37.TabIndex = 3;
            this.label37.Text = "to";
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(6, 49);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(53, 20);
            this.label38.TabIndex = 2;
            this.label38.Text = "From:";
            // 
            // m_cRangeToLspk
            // 
            this.m_cRangeToLspk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToLspk.FormattingEnabled = true;
            this.m_cRangeToLspk.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToLspk.Name = "m_cRangeToLspk";
            this.m_cRangeToLspk.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToLspk.TabIndex = 1;
            // 
            // m_cRangeFromLspk
            // 
            this.m_cRangeFromLspk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromLspk.FormattingEnabled = true;
            this.m_cRangeFromLspk.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromLspk.Name = "m_cRangeFromLspk";
            this.m_cRangeFromLspk.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromLspk.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions2
            // 
            this.m_cGroupBoxResolutions2.Controls.Add(this.m_cLabelSymmetryUsedLspk);
            this.m_cGroupBoxResolutions2.Controls.Add(this.m_cLabelResolutionUsedLspk);
            this.m_cGroupBoxResolutions2.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions2.Name = "m_cGroupBoxResolutions2";
            this.m_cGroupBoxResolutions2.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions2.TabIndex = 1;
            this.m_cGroupBoxResolutions2.TabStop = false;
            this.m_cGroupBoxResolutions2.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedLspk
            // 
            this.m_cLabelSymmetryUsedLspk.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedLspk.Name = "m_cLabelSymmetryUsedLspk";
            this.m_cLabelSymmetryUsedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedLspk.TabIndex = 6;
            this.m_cLabelSymmetryUsedLspk.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedLspk
            // 
            this.m_cLabelResolutionUsedLspk.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedLspk.Name = "m_cLabelResolutionUsedLspk";
            this.m_cLabelResolutionUsedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedLspk.TabIndex = 5;
            this.m_cLabelResolutionUsedLspk.Text = "Resolution: 10°";
            // 
            // m_cLabelNoteLspkThirds
            // 
            this.m_cLabelNoteLspkThirds.Location = new System.Drawing.Point(9, 28);
            this.m_cLabelNoteLspkThirds.Name = "m_cLabelNoteLspkThirds";
            this.m_cLabelNoteLspkThirds.Size = new System.Drawing.Size(394, 21);
            this.m_cLabelNoteLspkThirds.TabIndex = 5;
            this.m_cLabelNoteLspkThirds.Text = "Note: resolution settings are fixed for this file format.";
            // 
            // m_cGroupBoxBalloonUncorrectedThirds
            // 
            this.m_cGroupBoxBalloonUncorrectedThirds.Controls.Add(this.tabControl5);
            this.m_cGroupBoxBalloonUncorrectedThirds.Controls.Add(this.m_cLabelNoteThirdsUncorrected);
            this.m_cGroupBoxBalloonUncorrectedThirds.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxBalloonUncorrectedThirds.Name = "m_cGroupBoxBalloonUncorrectedThirds";
            this.m_cGroupBoxBalloonUncorrectedThirds.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxBalloonUncorrectedThirds.TabIndex = 1;
            this.m_cGroupBoxBalloonUncorrectedThirds.TabStop = false;
            this.m_cGroupBoxBalloonUncorrectedThirds.Text = "Resolution options - Log format ";
            // 
            // tabControl5
            // 
            this.tabControl5.Controls.Add(this.tabPage5);
            this.tabControl5.Location = new System.Drawing.Point(9, 76);
            this.tabControl5.Name = "tabControl5";
            this.tabControl5.SelectedIndex = 0;
            this.tabControl5.Size = new System.Drawing.Size(394, 220);
            this.tabControl5.TabIndex = 0;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.m_cGroupBoxRange5);
            this.tabPage5.Controls.Add(this.m_cGroupBoxResolutions5);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(386, 194);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "Common";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange5
            // 
            this.m_cGroupBoxRange5.Controls.Add(this.m_cLabelLogRangeUsedThirdsUncorrected);
            this.m_cGroupBoxRange5.Controls.Add(this.label45);
            this.m_cGroupBoxRange5.Controls.Add(this.label46);
            this.m_cGroupBoxRange5.Controls.Add(this.m_cRangeToThirdsUncorrected);
            this.m_cGroupBoxRange5.Controls.Add(this.m_cRangeFromThirdsUncorrected);
            this.m_cGroupBoxRange5.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange5.Name = "m_cGroupBoxRange5";
            this.m_cGroupBoxRange5.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange5.TabIndex = 0;
            this.m_cGroupBoxRange5.TabStop = false;
            this.m_cGroupBoxRange5.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedThirdsUncorrected
            // 
            this.m_cLabelLogRangeUsedThirdsUncorrected.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedThirdsUncorrected.Name = "m_cLabelLogRangeUsedThirdsUncorrected";
            this.m_cLabelLogRangeUsedThirdsUncorrected.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedThirdsUncorrected.TabIndex = 4;
            this.m_cLabelLogRangeUsedThirdsUncorrected.Text = "Loaded range: ";
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(169, 49);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(36, 20);
            this.label45.TabIndex = 3;
            this.label45.Text = "to";
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(6, 49);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(53, 20);
            this.label46.TabIndex = 2;
            this.label46.Text = "From:";
            // 
            // m_cRangeToThirdsUncorrected
            // 
            this.m_cRangeToThirdsUncorrected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToThirdsUncorrected.FormattingEnabled = true;
            this.m_cRangeToThirdsUncorrected.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToThirdsUncorrected.Name = "m_cRangeToThirdsUncorrected";
            this.m_cRangeToThirdsUncorrected.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToThirdsUncorrected.TabIndex = 1;
            // 
            // m_cRangeFromThirdsUncorrected
            // 
            this.m_cRangeFromThirdsUncorrected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromThirdsUncorrected.FormattingEnabled = true;
            this.m_cRangeFromThirdsUncorrected.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromThirdsUncorrected.Name = "m_cRangeFromThirdsUncorrected";
            this.m_cRangeFromThirdsUncorrected.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromThirdsUncorrected.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions5
            // 
            this.m_cGroupBoxResolutions5.Controls.Add(this.m_cLabelSymmetryUsedThirdsUncorrected);
            this.m_cGroupBoxResolutions5.Controls.Add(this.m_cLabelResolutionUsedThirdsUncorrected);
            this.m_cGroupBoxResolutions5.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions5.Name = "m_cGroupBoxResolutions5";
            this.m_cGroupBoxResolutions5.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions5.TabIndex = 1;
            this.m_cGroupBoxResolutions5.TabStop = false;
            this.m_cGroupBoxResolutions5.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedThirdsUncorrected
            // 
            this.m_cLabelSymmetryUsedThirdsUncorrected.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedThirdsUncorrected.Name = "m_cLabelSymmetryUsedThirdsUncorrected";
            this.m_cLabelSymmetryUsedThirdsUncorrected.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedThirdsUncorrected.TabIndex = 6;
            this.m_cLabelSymmetryUsedThirdsUncorrected.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedThirdsUncorrected
            // 
            this.m_cLabelResolutionUsedThirdsUncorrected.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedThirdsUncorrected.Name = "m_cLabelResolutionUsedThirdsUncorrected";
            this.m_cLabelResolutionUsedThirdsUncorrected.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedThirdsUncorrected.TabIndex = 5;
            this.m_cLabelResolutionUsedThirdsUncorrected.Text = "Resolution: 10°";
            // 
            // m_cLabelNoteThirdsUncorrected
            // 
            this.m_cLabelNoteThirdsUncorrected.Location = new System.Drawing.Point(9, 28);
            this.m_cLabelNoteThirdsUncorrected.Name = "m_cLabelNoteThirdsUncorrected";
            this.m_cLabelNoteThirdsUncorrected.Size = new System.Drawing.Size(394, 21);
            this.m_cLabelNoteThirdsUncorrected.TabIndex = 5;
            this.m_cLabelNoteThirdsUncorrected.Text = "Note: resolution settings are fixed for this file format.";
            // 
            // m_cGroupBoxBalloonLspkOt
            // 
            this.m_cGroupBoxBalloonLspkOt.Controls.Add(this.tabControl2);
            this.m_cGroupBoxBalloonLspkOt.Controls.Add(this.m_cLabelLogResSPK);
            this.m_cGroupBoxBalloonLspkOt.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxBalloonLspkOt.Name = "m_cGroupBoxBalloonLspkOt";
            this.m_cGroupBoxBalloonLspkOt.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxBalloonLspkOt.TabIndex = 1;
            this.m_cGroupBoxBalloonLspkOt.TabStop = false;
            this.m_cGroupBoxBalloonLspkOt.Text = "Resolution options - Log format ";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Location = new System.Drawing.Point(9, 76);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(394, 220);
            this.tabControl2.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_cGroupBoxRange1);
            this.tabPage1.Controls.Add(this.m_cGroupBoxResolutions1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(386, 194);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Common";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange1
            // 
            this.m_cGroupBoxRange1.Controls.Add(this.m_cLabelLogRangeUsedExportedLspk);
            this.m_cGroupBoxRange1.Controls.Add(this.label41);
            this.m_cGroupBoxRange1.Controls.Add(this.label42);
            this.m_cGroupBoxRange1.Controls.Add(this.m_cRangeToExportedLspk);
            this.m_cGroupBoxRange1.Controls.Add(this.m_cRangeFromExportedLspk);
            this.m_cGroupBoxRange1.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange1.Name = "m_cGroupBoxRange1";
            this.m_cGroupBoxRange1.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange1.TabIndex = 0;
            this.m_cGroupBoxRange1.TabStop = false;
            this.m_cGroupBoxRange1.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedExportedLspk
            // 
            this.m_cLabelLogRangeUsedExportedLspk.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedExportedLspk.Name = "m_cLabelLogRangeUsedExportedLspk";
            this.m_cLabelLogRangeUsedExportedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedExportedLspk.TabIndex = 4;
            this.m_cLabelLogRangeUsedExportedLspk.Text = "Loaded range: ";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(169, 49);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(36, 20);
            this.label41.TabIndex = 3;
            this.label41.Text = "to";
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(6, 49);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(53, 20);
            this.label42.TabIndex = 2;
            this.label42.Text = "From:";
            // 
            // m_cRangeToExportedLspk
            // 
            this.m_cRangeToExportedLspk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToExportedLspk.FormattingEnabled = true;
            this.m_cRangeToExportedLspk.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToExportedLspk.Name = "m_cRangeToExportedLspk";
            this.m_cRangeToExportedLspk.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToExportedLspk.TabIndex = 1;
            // 
            // m_cRangeFromExportedLspk
            // 
            this.m_cRangeFromExportedLspk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromExportedLspk.FormattingEnabled = true;
            this.m_cRangeFromExportedLspk.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromExportedLspk.Name = "m_cRangeFromExportedLspk";
            this.m_cRangeFromExportedLspk.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromExportedLspk.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions1
            // 
            this.m_cGroupBoxResolutions1.Controls.Add(this.m_cLabelSymmetryUsedExportedLspk);
            this.m_cGroupBoxResolutions1.Controls.Add(this.m_cLabelResolutionUsedExportedLspk);
            this.m_cGroupBoxResolutions1.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions1.Name = "m_cGroupBoxResolutions1";
            this.m_cGroupBoxResolutions1.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions1.TabIndex = 1;
            this.m_cGroupBoxResolutions1.TabStop = false;
            this.m_cGroupBoxResolutions1.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedExportedLspk
            // 
            this.m_cLabelSymmetryUsedExportedLspk.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedExportedLspk.Name = "m_cLabelSymmetryUsedExportedLspk";
            this.m_cLabelSymmetryUsedExportedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedExportedLspk.TabIndex = 6;
            this.m_cLabelSymmetryUsedExportedLspk.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedExportedLspk
            // 
            this.m_cLabelResolutionUsedExportedLspk.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedExportedLspk.Name = "m_cLabelResolutionUsedExportedLspk";
            this.m_cLabelResolutionUsedExportedLspk.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedExportedLspk.TabIndex = 5;
            this.m_cLabelResolutionUsedExportedLspk.Text = "Resolution: 10°";
            // 
            // m_cLabelLogResSPK
            // 
            this.m_cLabelLogResSPK.Location = new System.Drawing.Point(9, 28);
            this.m_cLabelLogResSPK.Name = "m_cLabelLogResSPK";
            this.m_cLabelLogResSPK.Size = new System.Drawing.Size(394, 21);
            this.m_cLabelLogResSPK.TabIndex = 5;
            this.m_cLabelLogResSPK.Text = "Note: this file format does not include resolution information.";
            // 
            // m_cGroupBoxBalloonUncorrected
            // 
            this.m_cGroupBoxBalloonUncorrected.Controls.Add(this.tabControl1);
            this.m_cGroupBoxBalloonUncorrected.Controls.Add(this.m_cLabelLogResEvaluation);
            this.m_cGroupBoxBalloonUncorrected.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxBalloonUncorrected.Name = "m_cGroupBoxBalloonUncorrected";
            this.m_cGroupBoxBalloonUncorrected.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxBalloonUncorrected.TabIndex = 1;
            this.m_cGroupBoxBalloonUncorrected.TabStop = false;
            this.m_cGroupBoxBalloonUncorrected.Text = "Resolution options - Log format ";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageRangeOctFreqB);
            this.tabControl1.Location = new System.Drawing.Point(9, 76);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(394, 220);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageRangeOctFreqB
            // 
            this.tabPageRangeOctFreqB.Controls.Add(this.m_cGroupBoxRange4);
            this.tabPageRangeOctFreqB.Controls.Add(this.m_cGroupBoxResolutions4);
            this.tabPageRangeOctFreqB.Location = new System.Drawing.Point(4, 22);
            this.tabPageRangeOctFreqB.Name = "tabPageRangeOctFreqB";
            this.tabPageRangeOctFreqB.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRangeOctFreqB.Size = new System.Drawing.Size(386, 194);
            this.tabPageRangeOctFreqB.TabIndex = 0;
            this.tabPageRangeOctFreqB.Text = "Common";
            this.tabPageRangeOctFreqB.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange4
            // 
            this.m_cGroupBoxRange4.Controls.Add(this.m_cLabelLogRangeUsedUncorrectedOct);
            this.m_cGroupBoxRange4.Controls.Add(this.label22);
            this.m_cGroupBoxRange4.Controls.Add(this.label17);
            this.m_cGroupBoxRange4.Controls.Add(this.m_cRangeToUncorrectedOctaves);
            this.m_cGroupBoxRange4.Controls.Add(this.m_cRangeFromUncorrectedOctaves);
            this.m_cGroupBoxRange4.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange4.Name = "m_cGroupBoxRange4";
            this.m_cGroupBoxRange4.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange4.TabIndex = 0;
            this.m_cGroupBoxRange4.TabStop = false;
            this.m_cGroupBoxRange4.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedUncorrectedOct
            // 
            this.m_cLabelLogRangeUsedUncorrectedOct.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedUncorrectedOct.Name = "m_cLabelLogRangeUsedUncorrectedOct";
            this.m_cLabelLogRangeUsedUncorrectedOct.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedUncorrectedOct.TabIndex = 4;
            this.m_cLabelLogRangeUsedUncorrectedOct.Text = "Loaded range: ";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(169, 49);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(36, 20);
            this.label22.TabIndex = 3;
            this.label22.Text = "to";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(6, 49);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(53, 20);
            this.label17.TabIndex = 2;
            this.label17.Text = "From:";
            // 
            // m_cRangeToUncorrectedOctaves
            // 
            this.m_cRangeToUncorrectedOctaves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToUncorrectedOctaves.FormattingEnabled = true;
            this.m_cRangeToUncorrectedOctaves.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToUncorrectedOctaves.Name = "m_cRangeToUncorrectedOctaves";
            this.m_cRangeToUncorrectedOctaves.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToUncorrectedOctaves.TabIndex = 1;
            // 
            // m_cRangeFromUncorrectedOctaves
            // 
            this.m_cRangeFromUncorrectedOctaves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromUncorrectedOctaves.FormattingEnabled = true;
            this.m_cRangeFromUncorrectedOctaves.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromUncorrectedOctaves.Name = "m_cRangeFromUncorrectedOctaves";
            this.m_cRangeFromUncorrectedOctaves.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromUncorrectedOctaves.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions4
            // 
            this.m_cGroupBoxResolutions4.Controls.Add(this.m_cLabelSymmetryUsedUncorrectedOct);
            this.m_cGroupBoxResolutions4.Controls.Add(this.m_cLabelResolutionUsedOctavesBalloonUncorrected);
            this.m_cGroupBoxResolutions4.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions4.Name = "m_cGroupBoxResolutions4";
            this.m_cGroupBoxResolutions4.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions4.TabIndex = 1;
            this.m_cGroupBoxResolutions4.TabStop = false;
            this.m_cGroupBoxResolutions4.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedUncorrectedOct
            // 
            this.m_cLabelSymmetryUsedUncorrectedOct.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedUncorrectedOct.Name = "m_cLabelSymmetryUsedUncorrectedOct";
            this.m_cLabelSymmetryUsedUncorrectedOct.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedUncorrectedOct.TabIndex = 6;
            this.m_cLabelSymmetryUsedUncorrectedOct.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedOctavesBalloonUncorrected
            // 
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected.Name = "m_cLabelResolutionUsedOctavesBalloonUncorrected";
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected.TabIndex = 5;
            this.m_cLabelResolutionUsedOctavesBalloonUncorrected.Text = "Resolution: 10°";
            // 
            // m_cLabelLogResEvaluation
            // 
            this.m_cLabelLogResEvaluation.Location = new System.Drawing.Point(9, 28);
            this.m_cLabelLogResEvaluation.Name = "m_cLabelLogResEvaluation";
            this.m_cLabelLogResEvaluation.Size = new System.Drawing.Size(394, 21);
            this.m_cLabelLogResEvaluation.TabIndex = 5;
            this.m_cLabelLogResEvaluation.Text = "Limit resolution";
            // 
            // m_cGroupBoxBalloonGSS
            // 
            this.m_cGroupBoxBalloonGSS.Controls.Add(this.m_cLabelNoteGss);
            this.m_cGroupBoxBalloonGSS.Controls.Add(this.tabControl4);
            this.m_cGroupBoxBalloonGSS.Location = new System.Drawing.Point(12, 86);
            this.m_cGroupBoxBalloonGSS.Name = "m_cGroupBoxBalloonGSS";
            this.m_cGroupBoxBalloonGSS.Size = new System.Drawing.Size(410, 302);
            this.m_cGroupBoxBalloonGSS.TabIndex = 40;
            this.m_cGroupBoxBalloonGSS.TabStop = false;
            this.m_cGroupBoxBalloonGSS.Text = "Resolution options - Log format ";
            // 
            // m_cLabelNoteGss
            // 
            this.m_cLabelNoteGss.Location = new System.Drawing.Point(9, 28);
            this.m_cLabelNoteGss.Name = "m_cLabelNoteGss";
            this.m_cLabelNoteGss.Size = new System.Drawing.Size(394, 21);
            this.m_cLabelNoteGss.TabIndex = 6;
            this.m_cLabelNoteGss.Text = "Note: resolution settings are taken from the source data.";
            // 
            // tabControl4
            // 
            this.tabControl4.Controls.Add(this.tabPage3);
            this.tabControl4.Controls.Add(this.tabPageLimitGss);
            this.tabControl4.Location = new System.Drawing.Point(9, 76);
            this.tabControl4.Name = "tabControl4";
            this.tabControl4.SelectedIndex = 0;
            this.tabControl4.Size = new System.Drawing.Size(394, 220);
            this.tabControl4.TabIndex = 2;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.m_cGroupBoxRange3);
            this.tabPage3.Controls.Add(this.m_cGroupBoxResolutions3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(386, 194);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Common";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // m_cGroupBoxRange3
            // 
            this.m_cGroupBoxRange3.Controls.Add(this.m_cLabelLogRangeUsedGss);
            this.m_cGroupBoxRange3.Controls.Add(this.label40);
            this.m_cGroupBoxRange3.Controls.Add(this.label32);
            this.m_cGroupBoxRange3.Controls.Add(this.m_cRangeToGss);
            this.m_cGroupBoxRange3.Controls.Add(this.m_cRangeFromGss);
            this.m_cGroupBoxRange3.Location = new System.Drawing.Point(6, 6);
            this.m_cGroupBoxRange3.Name = "m_cGroupBoxRange3";
            this.m_cGroupBoxRange3.Size = new System.Drawing.Size(374, 81);
            this.m_cGroupBoxRange3.TabIndex = 0;
            this.m_cGroupBoxRange3.TabStop = false;
            this.m_cGroupBoxRange3.Text = "Log band range";
            // 
            // m_cLabelLogRangeUsedGss
            // 
            this.m_cLabelLogRangeUsedGss.Location = new System.Drawing.Point(6, 22);
            this.m_cLabelLogRangeUsedGss.Name = "m_cLabelLogRangeUsedGss";
            this.m_cLabelLogRangeUsedGss.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelLogRangeUsedGss.TabIndex = 4;
            this.m_cLabelLogRangeUsedGss.Text = "Loaded range: ";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(169, 49);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(36, 20);
            this.label40.TabIndex = 3;
            this.label40.Text = "to";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(6, 49);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(53, 20);
            this.label32.TabIndex = 2;
            this.label32.Text = "From:";
            // 
            // m_cRangeToGss
            // 
            this.m_cRangeToGss.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeToGss.FormattingEnabled = true;
            this.m_cRangeToGss.Location = new System.Drawing.Point(211, 46);
            this.m_cRangeToGss.Name = "m_cRangeToGss";
            this.m_cRangeToGss.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeToGss.TabIndex = 1;
            // 
            // m_cRangeFromGss
            // 
            this.m_cRangeFromGss.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cRangeFromGss.FormattingEnabled = true;
            this.m_cRangeFromGss.Location = new System.Drawing.Point(65, 46);
            this.m_cRangeFromGss.Name = "m_cRangeFromGss";
            this.m_cRangeFromGss.Size = new System.Drawing.Size(90, 21);
            this.m_cRangeFromGss.TabIndex = 0;
            // 
            // m_cGroupBoxResolutions3
            // 
            this.m_cGroupBoxResolutions3.Controls.Add(this.m_cLabelSymmetryUsedGss);
            this.m_cGroupBoxResolutions3.Controls.Add(this.m_cLabelResolutionUsedGss);
            this.m_cGroupBoxResolutions3.Location = new System.Drawing.Point(6, 93);
            this.m_cGroupBoxResolutions3.Name = "m_cGroupBoxResolutions3";
            this.m_cGroupBoxResolutions3.Size = new System.Drawing.Size(374, 93);
            this.m_cGroupBoxResolutions3.TabIndex = 1;
            this.m_cGroupBoxResolutions3.TabStop = false;
            this.m_cGroupBoxResolutions3.Text = "Resolutions";
            // 
            // m_cLabelSymmetryUsedGss
            // 
            this.m_cLabelSymmetryUsedGss.Location = new System.Drawing.Point(6, 57);
            this.m_cLabelSymmetryUsedGss.Name = "m_cLabelSymmetryUsedGss";
            this.m_cLabelSymmetryUsedGss.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelSymmetryUsedGss.TabIndex = 6;
            this.m_cLabelSymmetryUsedGss.Text = "Symmetric: inactive";
            // 
            // m_cLabelResolutionUsedGss
            // 
            this.m_cLabelResolutionUsedGss.Location = new System.Drawing.Point(6, 27);
            this.m_cLabelResolutionUsedGss.Name = "m_cLabelResolutionUsedGss";
            this.m_cLabelResolutionUsedGss.Size = new System.Drawing.Size(362, 21);
            this.m_cLabelResolutionUsedGss.TabIndex = 5;
            this.m_cLabelResolutionUsedGss.Text = "Resolution: 10°";
            // 
            // tabPageLimitGss
            // 
            this.tabPageLimitGss.Controls.Add(this.m_cEditInfoImpedanceGss);
            this.tabPageLimitGss.Controls.Add(this.label50);
            this.tabPageLimitGss.Controls.Add(this.m_cEditInfoAxialGss);
            this.tabPageLimitGss.Controls.Add(this.label51);
            this.tabPageLimitGss.Controls.Add(this.m_cButtonLoadTemplateGss);
            this.tabPageLimitGss.Controls.Add(this.m_cEditInfoOnAxisGss);
            this.tabPageLimitGss.Controls.Add(this.label52);
            this.tabPageLimitGss.Controls.Add(this.m_cEditWeightGss);
            this.tabPageLimitGss.Controls.Add(this.label54);
            this.tabPageLimitGss.Controls.Add(this.m_cEditMountingGss);
            this.tabPageLimitGss.Controls.Add(this.label55);
            this.tabPageLimitGss.Controls.Add(this.m_cEditColOGss);
            this.tabPageLimitGss.Controls.Add(this.label56);
            this.tabPageLimitGss.Location = new System.Drawing.Point(4, 22);
            this.tabPageLimitGss.Name = "tabPageLimitGss";
            this.tabPageLimitGss.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLimitGss.Size = new System.Drawing.Size(386, 194);
            this.tabPageLimitGss.TabIndex = 1;
            this.tabPageLimitGss.Text = "Config data";
            this.tabPageLimitGss.UseVisualStyleBackColor = true;
            // 
            // m_cEditInfoImpedanceGss
            // 
            this.m_cEditInfoImpedanceGss.Location = new System.Drawing.Point(125, 135);
            this.m_cEditInfoImpedanceGss.Name = "m_cEditInfoImpedanceGss";
            this.m_cEditInfoImpedanceGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoImpedanceGss.TabIndex = 5;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(6, 138);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(87, 13);
            this.label50.TabIndex = 34;
            this.label50.Text = "Impedance:";
            // 
            // m_cEditInfoAxialGss
            // 
            this.m_cEditInfoAxialGss.Location = new System.Drawing.Point(125, 109);
            this.m_cEditInfoAxialGss.Name = "m_cEditInfoAxialGss";
            this.m_cEditInfoAxialGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoAxialGss.TabIndex = 4;
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(6, 112);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(56, 13);
            this.label51.TabIndex = 32;
            this.label51.Text = "Info off axis output:";
            // 
            // m_cButtonLoadTemplateGss
            // 
            this.m_cButtonLoadTemplateGss.Location = new System.Drawing.Point(234, 166);
            this.m_cButtonLoadTemplateGss.Name = "m_cButtonLoadTemplateGss";
            this.m_cButtonLoadTemplateGss.Size = new System.Drawing.Size(140, 22);
            this.m_cButtonLoadTemplateGss.TabIndex = 6;
            this.m_cButtonLoadTemplateGss.Text = "Load Template";
            this.m_cButtonLoadTemplateGss.UseVisualStyleBackColor = true;
            // 
            // m_cEditInfoOnAxisGss
            // 
            this.m_cEditInfoOnAxisGss.Location = new System.Drawing.Point(125, 83);
            this.m_cEditInfoOnAxisGss.Name = "m_cEditInfoOnAxisGss";
            this.m_cEditInfoOnAxisGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditInfoOnAxisGss.TabIndex = 3;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(6, 86);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(81, 13);
            this.label52.TabIndex = 30;
            this.label52.Text = "Info on axis output:";
            // 
            // m_cEditWeightGss
            // 
            this.m_cEditWeightGss.Location = new System.Drawing.Point(125, 31);
            this.m_cEditWeightGss.Name = "m_cEditWeightGss";
            this.m_cEditWeightGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditWeightGss.TabIndex = 1;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(6, 34);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(47, 13);
            this.label54.TabIndex = 8;
            this.label54.Text = "Weight:";
            // 
            // m_cEditMountingGss
            // 
            this.m_cEditMountingGss.Location = new System.Drawing.Point(125, 5);
            this.m_cEditMountingGss.Name = "m_cEditMountingGss";
            this.m_cEditMountingGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditMountingGss.TabIndex = 0;
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(6, 8);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(57, 13);
            this.label55.TabIndex = 6;
            this.label55.Text = "Mounting:";
            // 
            // m_cEditColOGss
            // 
            this.m_cEditColOGss.Location = new System.Drawing.Point(125, 57);
            this.m_cEditColOGss.Name = "m_cEditColOGss";
            this.m_cEditColOGss.Size = new System.Drawing.Size(249, 20);
            this.m_cEditColOGss.TabIndex = 2;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(6, 60);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(88, 13);
            this.label56.TabIndex = 0;
            this.label56.Text = "Colors avail.:";
            // 
            // ExportBasicSourceDefForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 427);
            this.Controls.Add(this.m_cGroupBoxBalloonGSS);
            this.Controls.Add(this.m_cFormatTypeLspk);
            this.Controls.Add(this.m_cLabelTitle);
            this.Controls.Add(this.m_cButtonCancel);
            this.Controls.Add(this.m_cButtonOK);
            this.Controls.Add(this.m_cGroupBoxLogResCommon);
            this.Controls.Add(this.m_cGroupBoxBalloonUncorrectedThirds);
            this.Controls.Add(this.m_cGroupBoxBalloonUncorrected);
            this.Controls.Add(this.m_cGroupBoxBalloonLspkOt);
            this.Controls.Add(this.m_cGroupBoxBalloonLspkThirds);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportBasicSourceDefForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export data";
            this.m_cGroupBoxLogResCommon.ResumeLayout(false);
            this.m_cGroupBoxLogResCommon.PerformLayout();
            this.m_cGroupBoxMainTab.ResumeLayout(false);
            this.tabPageMainTab.ResumeLayout(false);
            this.m_cGroupBoxRange.ResumeLayout(false);
            this.m_cGroupBoxResolutions.ResumeLayout(false);
            this.tabPageLimit.ResumeLayout(false);
            this.tabPageLimit.PerformLayout();
            this.m_cGroupBoxBalloonLspkThirds.ResumeLayout(false);
            this.tabControl3.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.m_cGroupBoxRange2.ResumeLayout(false);
            this.m_cGroupBoxResolutions2.ResumeLayout(false);
            this.m_cGroupBoxBalloonUncorrectedThirds.ResumeLayout(false);
            this.tabControl5.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.m_cGroupBoxRange5.ResumeLayout(false);
            this.m_cGroupBoxResolutions5.ResumeLayout(false);
            this.m_cGroupBoxBalloonLspkOt.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.m_cGroupBoxRange1.ResumeLayout(false);
            this.m_cGroupBoxResolutions1.ResumeLayout(false);
            this.m_cGroupBoxBalloonUncorrected.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageRangeOctFreqB.ResumeLayout(false);
            this.m_cGroupBoxRange4.ResumeLayout(false);
            this.m_cGroupBoxResolutions4.ResumeLayout(false);
            this.m_cGroupBoxBalloonGSS.ResumeLayout(false);
            this.tabControl4.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.m_cGroupBoxRange3.ResumeLayout(false);
            this.m_cGroupBoxResolutions3.ResumeLayout(false);
            this.tabPageLimitGss.ResumeLayout(false);
            this.tabPageLimitGss.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
