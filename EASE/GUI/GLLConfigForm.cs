/*
 * Runs a modal editor for the configuration held in a GenSystemInstance's Setup. The left side
 * holds the configuration control, the right side a viewer above a collapsible filter bank editor,
 * and a button row sits below. ShowForm binds the system and instance into the child controls,
 * prepares the header bitmaps, lays out the form and blocks in ShowDialog. After the dialog closes
 * it releases the bitmap streams and reports whether the OK handler ran. While the dialog is open,
 * edits from the control, loaded files and chosen presets are written straight into the Setup,
 * each followed by UpdateBoxes, SetUpdateComponentsFlag and a viewer refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EASE;
using EASE.Base;
using EASE.Base.GLL;
using ALSAZO.Base.GUI;
using ALSAZO.Base.Generic;
using ALSAZO.SignalProc;

namespace EASE.GUI
{
	/// <summary>
	/// Summary description for GLLConfigForm.
	/// </summary>
	public class GLLConfigForm : System.Windows.Forms.Form
	{
		// data
		private bool m_bOK;
		/// <summary>
		/// System passed to ShowForm; every handler below uses it for box updates, file load and
		/// save, presets and the info dialogs.
		/// </summary>
		private GenSystem m_pGenSystem;
		/// <summary>
		/// Instance being edited; its Setup is changed in place by the config-changed, load and
		/// preset handlers.
		/// </summary>
		private GenSystemInstance m_pArray3D;
		/// <summary>
		/// Filled by ViewerAux.PrepareBitmaps before the dialog opens and handed by reference to
		/// ReleaseBitmapsStreamsIf after it closes.
		/// </summary>
		private MemoryStream m_memBmHor;
		private MemoryStream m_memBmVer;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private EASE.GUI.GLLConfigControl m_pGLLControl;
		private System.Windows.Forms.Panel m_pApplyCancelPanel;
		private System.Windows.Forms.Button m_pOK;
		/// <summary>
		/// The button stored here carries DialogResult.OK and runs m_pOK_Click, while m_pOK carries
		/// DialogResult.Cancel and runs m_pCancel_Click. FixFormLayout places m_pCancel to the left
		/// of m_pOK.
		/// </summary>
		private System.Windows.Forms.Button m_pCancel;
		private System.Windows.Forms.Button m_pLoad;
		private System.Windows.Forms.Button m_pSaveAs;
		private System.Windows.Forms.Panel m_pHeader;
		private System.Windows.Forms.PictureBox m_pPicBoxFront;
		private System.Windows.Forms.PictureBox m_pPicBoxBack;
		private EASE.GUI.BalloonViewerControl m_pViewerControl;
		private System.Windows.Forms.SplitContainer m_pViewerEditor_SC;
		private EASE.GUI.GenFilterBankEditorControl m_pFilterBankEditorControl;
		private System.Windows.Forms.Button m_pInfo;
		private System.Windows.Forms.Button m_pFromPreset;
		private System.Windows.Forms.Button m_pEmbeddedData;

		public GLLConfigForm()
		{
			//
			// Required for Windows Form Designer support
			//
			Application.EnableVisualStyles();
			InitializeComponent();
			// Needs InitializeComponent to have created the viewer first; the viewer starts in
			// wireframe case drawing.
			m_pViewerControl.SetViewMode( BalloonViewerControl.ViewMode.CaseDrawing, BalloonViewerControl.ViewSubMode.Wireframe );
		}

		// ---------------------------------------------------------------- 
		// ShowForm:
		// Handles showing the configuration form. 
		// ---------------------------------------------------------------- 
		public bool ShowForm( GenSystem cGenSystem, GenSystemInstance cArray3D )
		{
			// These are stored before SetData and PrepareBitmaps read them, and the handlers keep
			// using them while the dialog is open.
			m_pGenSystem	= cGenSystem;
			m_pArray3D		= cArray3D;
			
			// update the GLL config control
			m_pGLLControl.SetData( m_pGenSystem, m_pArray3D, m_pFilterBankEditorControl );

			// update the viewer
			m_pViewerControl.Boxes = m_pArray3D.Setup.Boxes;

			// prepare the bitmaps for the viewer
			m_bOK = false;
	
			// prepare the viewer
			ViewerAux.PrepareBitmaps( m_pGenSystem, out m_memBmHor, out m_memBmVer, m_pPicBoxFront, m_pPicBoxBack, m_pHeader );
			// Lays the form out once before it is shown; the handler ignores its null arguments.
			WinForms_resize( null, null );

			// Blocks until the form closes. The returned DialogResult is not used; only m_bOK
			// decides the result.
			ShowDialog();	// modal

			// release the bitmaps

			ViewerAux.ReleaseBitmapsStreamsIf( ref m_memBmHor, ref m_memBmVer );

			// m_bOK is set only by m_pOK_Click, so closing through the other button or the title
			// bar returns false. The Setup was already edited in place while the dialog was open.
			if (!m_bOK)
				return false;

			return true;
		}

		// ---------------------------------------------------------------- 
		// UpdateInfosFromSetup
		// ---------------------------------------------------------------- 
		private void UpdateInfosFromSetup()
		{
			// update the viewer
			m_pViewerControl.Boxes = m_pArray3D.Setup.Boxes;
			// refresh this info			
			Refresh();
		}

		// ---------------------------------------------------------------- 
		// FixViewerEditorLayout
		// ---------------------------------------------------------------- 
		private void FixViewerEditorLayout()
		{
			// Layout		
			m_pViewerEditor_SC.SuspendLayout();
			// Each child fills the client area of its own split panel (Panel1 or Panel2). It has
			// to be rerun whenever the splitter moves or Panel2 collapses or expands.
			m_pViewerControl.Left = 0; 
			m_pViewerControl.Top  = 0;
			m_pViewerControl.Width = m_pViewerControl.Parent.ClientRectangle.Width - m_pViewerControl.Left;
			m_pViewerControl.Height= m_pViewerControl.Parent.ClientRectangle.Height- m_pViewerControl.Top;
			m_pFilterBankEditorControl.Left = 0;
			m_pFilterBankEditorControl.Top  = 0;
			m_pFilterBankEditorControl.Width = m_pFilterBankEditorControl.Parent.ClientRectangle.Width - m_pFilterBankEditorControl.Left;
			m_pFilterBankEditorControl.Height= m_pFilterBankEditorControl.Parent.ClientRectangle.Height- m_pFilterBankEditorControl.Top;
			m_pViewerEditor_SC.ResumeLayout();
		}

		// ---------------------------------------------------------------- 
		// FixFormLayout
		// ---------------------------------------------------------------- 
		private void FixFormLayout()
		{
			// Header
			m_pHeader.Height = 62;
			// The header spans the full client width. The left control, split container and button
			// panel are placed in this order from values computed before them.
			m_pHeader.Left = 0;
			m_pHeader.Top = 0;
			m_pHeader.Width = ClientRectangle.Width;

				m_pPicBoxFront.Left = 0;
				m_pPicBoxFront.Top = 0;
				// Fixed header art sizes: the back box starts right after the front one at x = 0 +
				// 468 and ends at 702.
				m_pPicBoxFront.Width = 468;
				m_pPicBoxFront.Height = 60;
				m_pPicBoxBack.Left = m_pPicBoxFront.Left + m_pPicBoxFront.Width;
				m_pPicBoxBack.Top = 0;
				m_pPicBoxBack.Width = 234;
				m_pPicBoxBack.Height = 60;

			// Left control

			m_pGLLControl.Left = m_pHeader.Left;
			// Keeps the designer width of 270 and fills the height between header and button
			// panel. With a 546-high client and a 39-high panel that is 546 − 62 − 39 = 445.
			m_pGLLControl.Top  = m_pHeader.Top + m_pHeader.Height;
			m_pGLLControl.Height = m_pGLLControl.Parent.ClientRectangle.Height - m_pGLLControl.Top - m_pApplyCancelPanel.Height;

			// Viewer-Editor splitcontainer

			m_pViewerEditor_SC.Left = m_pGLLControl.Left + m_pGLLControl.Width;
			// Takes the width right of the left control, e.g. 742 − 270 = 472 for a 742-wide
			// client, and the same height as the left control.
			m_pViewerEditor_SC.Top  = m_pGLLControl.Top;
			m_pViewerEditor_SC.Width = m_pViewerEditor_SC.Parent.ClientRectangle.Width - m_pViewerEditor_SC.Left;
			m_pViewerEditor_SC.Height = m_pViewerEditor_SC.Parent.ClientRectangle.Height - m_pViewerEditor_SC.Top - m_pApplyCancelPanel.Height;
			FixViewerEditorLayout();

			// bottom control panel

			m_pApplyCancelPanel.Left = m_pGLLControl.Left;
			// Sits directly under the left control, so it depends on the height just computed
			// above.
			m_pApplyCancelPanel.Top = m_pGLLControl.Top + m_pGLLControl.Height;
			m_pApplyCancelPanel.Width = m_pApplyCancelPanel.Parent.ClientRectangle.Width - m_pApplyCancelPanel.Left;

			const int cDist = 6;
			// Right-aligns the two 105-wide buttons with 6 px gaps. For a 742-wide panel,
			// m_pCancel goes to 742 − 105 − 105 − 12 = 520 and m_pOK to 520 + 105 + 6 = 631,
			// leaving 6 px at the right edge.
			m_pCancel.Left = m_pCancel.Parent.ClientRectangle.Width - m_pOK.Width - m_pCancel.Width - 2*cDist;
			m_pOK.Left = m_pCancel.Left + m_pCancel.Width + cDist;
		}


		// ---------------------------------------------------------------- 
		// WinForms_resize
		// ---------------------------------------------------------------- 
		private void WinForms_resize(object sender, System.EventArgs e)
		{
			FixFormLayout();
		}

		
		/// <summary>
		/// Runs for the button held in m_pCancel and is the only place m_bOK becomes true.
		/// </summary>
		private void m_pOK_Click(object sender, System.EventArgs e)
		{
			m_bOK = true;
			this.Close();
		}

		/// <summary>
		/// Runs for the button held in m_pOK and closes without touching m_bOK.
		/// </summary>
		private void m_pCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		// ---------------------------------------------------------------- 
		// m_pGLLControl_GLLConfigChanged
		// ---------------------------------------------------------------- 
		private void m_pGLLControl_GLLConfigChanged(object sender, System.EventArgs e)
		{
			// Boxes must be recomputed before UpdateInfosFromSetup copies Setup.Boxes into the
			// viewer.
			m_pArray3D.Setup.UpdateBoxes( m_pGenSystem );
			m_pArray3D.SetUpdateComponentsFlag();

			UpdateInfosFromSetup();
		}

		// ---------------------------------------------------------------- 
		// m_pGLLControl_ShowFilterBankEditor
		// ---------------------------------------------------------------- 
		private void m_pGLLControl_ShowFilterBankEditor(object sender, System.EventArgs e)
		{
			// Expands the editor pane; FixViewerEditorLayout then sizes both children to the new
			// panel sizes.
			m_pViewerEditor_SC.Panel2Collapsed = false;
			m_pFilterBankEditorControl.Visible = true;
			FixViewerEditorLayout();
		}

		// ---------------------------------------------------------------- 
		// m_pGLLControl_HideFilterBankEditor
		// ---------------------------------------------------------------- 
		private void m_pGLLControl_HideFilterBankEditor(object sender, System.EventArgs e)
		{
			m_pViewerEditor_SC.Panel2Collapsed = true;
			m_pFilterBankEditorControl.Visible = false;
			FixViewerEditorLayout();
		}

		// ---------------------------------------------------------------- 
		// m_pViewerEditor_SC_SplitterMoved
		// ---------------------------------------------------------------- 
		private void m_pViewerEditor_SC_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			FixViewerEditorLayout();
		}

		// ---------------------------------------------------------------- 
		// LoadConfig:
		// tries to load the given file, switches the setup to the loaded
		// configuration and updates the GLLControl and the viewer.
		// ---------------------------------------------------------------- 
		private void LoadConfig( string sPath, string sFile )
		{
			GenSystemConfig cConfig = null;
			try 
			{
				// The variable holds the wait cursor, not the previous one. The Default cursor is
				// restored on the failure path and in the catch block.
				Cursor cOldCursor = Cursors.WaitCursor;
				Cursor.Current = cOldCursor;
				string sErrRet, sMsgRet;
				// The path is joined by plain concatenation, so sPath has to end with a directory
				// separator. On a false result, messages and errors are shown together and the
				// Setup is not switched.
				bool bLoaded = FileXGLC.LoadFile( sPath + sFile, m_pGenSystem, out sErrRet, out sMsgRet, out cConfig );
				Cursor.Current = Cursors.Default;
				if (!bLoaded)
				{
					MessageBox.Show( sMsgRet + m.bos(11078)/*"\nErrors:\n"*/ + sErrRet );
					return;
				}
			}
			catch ( Exception e1 )
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show( m.bos(11095)/*"Failed to load file: "*/ + e1.Message );
				return;				
			}
			// switch the setup to new config
			string sErr = "";
			// Runs only after a successful load. If the switch is refused, its error text is shown
			// and no box, flag or control update follows.
			if (!m_pArray3D.Setup.TrySwitchToNewConfig( m_pGenSystem, cConfig, out sErr ))
			{
				MessageBox.Show( sErr );
				return;
			}
			// os boxes foram atualizadas na switch...
			m_pArray3D.Setup.UpdateBoxes( m_pGenSystem );
			m_pArray3D.SetUpdateComponentsFlag();

			// update controls			
			m_pGLLControl.SetData( m_pGenSystem, m_pArray3D, m_pFilterBankEditorControl );

			// SetData has just rebound the left control to the switched Setup, so the viewer is
			// refreshed last.
			UpdateInfosFromSetup();
		}

		// ---------------------------------------------------------------- 
		// m_pLoad_Click:
		// loads a configuration file (GLC type)
		// ---------------------------------------------------------------- 
		private void m_pLoad_Click(object sender, System.EventArgs e)
		{
			string sDir = "";
			string sFile = "";
			string sFilter = m.bos(10922);
			int nFilterIndex = 0;
			string sDefExt = m.bos(10898);
			// The dialog returns the directory and file by reference; on a false result nothing is
			// loaded.
			if (!WindowsCommonDialogs.ShowOpenFileDialog( 
				this, ref sDir, ref sFile, sFilter,
				ref nFilterIndex, sDefExt, true ))
			{
				return;
			}			
			LoadConfig( sDir, sFile );
		}

		// ---------------------------------------------------------------- 
		// SaveConfigAs:
		// saves the current configuration to the given file.
		// ---------------------------------------------------------------- 
		private void SaveConfigAs( string sInputPath, string sInputFileName )
		{
			try {
				// Saves the Setup's current Config. Any exception is shown in a message box and
				// not rethrown, so the caller gets no success result.
				FileXGLC.SaveFile( sInputPath + sInputFileName, 
					m_pGenSystem, m_pArray3D.Setup.Config );
			}
			catch (Exception e2) {
				MessageBox.Show( m.bos(10990)/*"Failed to save file: "*/ + e2.Message );
			}
		}

		// ---------------------------------------------------------------- 
		// m_pSaveAs_Click
		// ---------------------------------------------------------------- 
		private void m_pSaveAs_Click(object sender, System.EventArgs e)
		{
			string sSavePath = "";
			string sFileName = "";
			string sFilter = m.bos(10949);
			int nFilterIndex = 0;
			string sDefExt = m.bos(10797);
			if (!WindowsCommonDialogs.ShowSaveFileDialog( 
				this, ref sSavePath, ref sFileName,
				sFilter, ref nFilterIndex,
				sDefExt, true ))
			{
				return;
			}

			SaveConfigAs( sSavePath, sFileName );
		}

		// ---------------------------------------------------------------- 
		// m_pFromPreset_Click
		// ---------------------------------------------------------------- 
		private void m_pFromPreset_Click(object sender, System.EventArgs e)
		{
			// get presets list
			int nPresets = m_pGenSystem.Database.Presets.Count;
			// With no presets, the list dialog is never shown.
			if (nPresets < 1) {
				MessageBox.Show( m.bos(10761)/*"There are no presets to select from"*/ );
				return;
			}
			// show a dialog so the user can select which one he wants			
			ListDialog sform = new ListDialog();
			// Labels are listed in preset order, so the returned index addresses Database.Presets
			// directly.
			string[]	sPershList = new string[ m_pGenSystem.Database.Presets.Count ];
			for (int n=0; n<m_pGenSystem.Database.Presets.Count; n++)
				sPershList[n] = m_pGenSystem.Database.Presets[n].Label;
			int nSelIdx = 0;
			String sTitle = m.bos(10870)/*"Select a preset"*/;
			nSelIdx = sform.ShowSelectOne( sPershList, nSelIdx, sTitle );
			// A negative index returns before the Setup is touched.
			if (nSelIdx < 0)
				return;
			// try to switch
			string sErr = "";
			// The preset's Config goes through CopyDeep() before the switch. The steps after it
			// match LoadConfig after its load step.
			if (!m_pArray3D.Setup.TrySwitchToNewConfig( 
				m_pGenSystem, m_pGenSystem.Database.Presets[nSelIdx].Config.CopyDeep(), out sErr ))
			{
				MessageBox.Show( sErr );
				return;
			}
			// os boxes foram atualizadas na switch...
			m_pArray3D.Setup.UpdateBoxes( m_pGenSystem );
			m_pArray3D.SetUpdateComponentsFlag();
			// update controls			
			m_pGLLControl.SetData( m_pGenSystem, m_pArray3D, m_pFilterBankEditorControl );

			UpdateInfosFromSetup();
		}

		// ---------------------------------------------------------------- 
		// OnInfoClick
		// ---------------------------------------------------------------- 
		private void OnInfoClick(object sender, EventArgs e)
		{
			// Shows information for the system only; the edited instance is not passed.
			GLLInfoForm ifrm = new GLLInfoForm();
			ifrm.ShowForm( m_pGenSystem );
		}

		// ---------------------------------------------------------------- 
		// OnEmbeddedDataClick:
		// lets the user select an embedded data file.
		// ---------------------------------------------------------------- 
		private void OnEmbeddedDataClick(object sender, EventArgs e)
		{
			ViewerAux.SelectEmbeddedDataFile( this, m_pGenSystem );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			ALSAZO.SignalProc.GenericFilterBank dataCP = new ALSAZO.SignalProc.GenericFilterBank();
			ALSAZO.SignalProc.GenericBaseFilterBuffer dataBF = new ALSAZO.SignalProc.GenericBaseFilterBuffer();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof( GLLConfigForm));
			this.m_pApplyCancelPanel = new System.Windows.Forms.Panel();
			this.m_pEmbeddedData = new System.Windows.Forms.Button();
			this.m_pInfo = new System.Windows.Forms.Button();
			this.m_pFromPreset = new System.Windows.Forms.Button();
			this.m_pSaveAs = new System.Windows.Forms.Button();
			this.m_pLoad = new System.Windows.Forms.Button();
			this.m_pOK = new System.Windows.Forms.Button();
			this.m_pCancel = new System.Windows.Forms.Button();
			this.m_pHeader = new System.Windows.Forms.Panel();
			this.m_pPicBoxBack = new System.Windows.Forms.PictureBox();
			this.m_pPicBoxFront = new System.Windows.Forms.PictureBox();
			this.m_pViewerEditor_SC = new System.Windows.Forms.SplitContainer();
			this.m_pViewerControl = new EASE.GUI.BalloonViewerControl();
			this.m_pFilterBankEditorControl = new EASE.GUI.GenFilterBankEditorControl();
			this.m_pGLLControl = new EASE.GUI.GLLConfigControl();
			this.m_pApplyCancelPanel.SuspendLayout();
			this.m_pHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pPicBoxBack)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pPicBoxFront)).BeginInit();
			this.m_pViewerEditor_SC.Panel1.SuspendLayout();
			this.m_pViewerEditor_SC.Panel2.SuspendLayout();
			this.m_pViewerEditor_SC.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pApplyCancelPanel
			// 
			this.m_pApplyCancelPanel.Controls.Add(this.m_pEmbeddedData);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pInfo);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pFromPreset);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pSaveAs);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pLoad);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pOK);
			this.m_pApplyCancelPanel.Controls.Add(this.m_pCancel);
			this.m_pApplyCancelPanel.Location = new System.Drawing.Point(1, 512);
			this.m_pApplyCancelPanel.Name = m.bos(10820)/*"m_pApplyCancelPanel"*/;
			this.m_pApplyCancelPanel.Size = new System.Drawing.Size(671, 39);
			this.m_pApplyCancelPanel.TabIndex = 1;
			// 
			// m_pEmbeddedData
			// 
			this.m_pEmbeddedData.Location = new System.Drawing.Point(317, 6);
			this.m_pEmbeddedData.Name = m.bos(10832)/*"m_pEmbeddedData"*/;
			this.m_pEmbeddedData.Size = new System.Drawing.Size(95, 27);
			this.m_pEmbeddedData.TabIndex = 4;
			this.m_pEmbeddedData.Text = m.bos(11680)/*"Embedded Data"*/;
			this.m_pEmbeddedData.UseVisualStyleBackColor = true;
			this.m_pEmbeddedData.Click += new System.EventHandler(this.OnEmbeddedDataClick);
			// 
			// m_pInfo
			// 
			this.m_pInfo.Location = new System.Drawing.Point(216, 6);
			this.m_pInfo.Name = m.bos(11696)/*"m_pInfo"*/;
			this.m_pInfo.Size = new System.Drawing.Size(95, 27);
			this.m_pInfo.TabIndex = 3;
			this.m_pInfo.Text = m.bos(11651)/*"Balloon Info"*/;
			this.m_pInfo.UseVisualStyleBackColor = true;
			this.m_pInfo.Click += new System.EventHandler(this.OnInfoClick);
			// 
			// m_pFromPreset
			// 
			this.m_pFromPreset.Location = new System.Drawing.Point(3, 6);
			this.m_pFromPreset.Name = m.bos(11662)/*"m_pFromPreset"*/;
			this.m_pFromPreset.Size = new System.Drawing.Size(65, 27);
			this.m_pFromPreset.TabIndex = 0;
			this.m_pFromPreset.Text = m.bos(11676)/*"Preset"*/;
			this.m_pFromPreset.UseVisualStyleBackColor = true;
			this.m_pFromPreset.Click += new System.EventHandler(this.m_pFromPreset_Click);
			// 
			// m_pSaveAs
			// 
			this.m_pSaveAs.Location = new System.Drawing.Point(145, 6);
			this.m_pSaveAs.Name = m.bos(11751);
			this.m_pSaveAs.Size = new System.Drawing.Size(65, 27);
			this.m_pSaveAs.TabIndex = 2;
			this.m_pSaveAs.Text = m.bos(11768);
			this.m_pSaveAs.UseVisualStyleBackColor = true;
			this.m_pSaveAs.Click += new System.EventHandler(this.m_pSaveAs_Click);
			// 
			// m_pLoad
			// 
			this.m_pLoad.Location = new System.Drawing.Point(74, 6);
			this.m_pLoad.Name = m.bos(11712);
			this.m_pLoad.Size = new System.Drawing.Size(65, 27);
			this.m_pLoad.TabIndex = 1;
			this.m_pLoad.Text = m.bos(11733);
			this.m_pLoad.UseVisualStyleBackColor = true;
			this.m_pLoad.Click += new System.EventHandler(this.m_pLoad_Click);
			// 
			// m_pOK
			// 
			this.m_pOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pOK.Location = new System.Drawing.Point(557, 6);
			this.m_pOK.Name = m.bos(11741)/*"m_pOK"*/;
			this.m_pOK.Size = new System.Drawing.Size(105, 27);
			this.m_pOK.TabIndex = 6;
			this.m_pOK.Text = m.bos(11566)/*"Cancel"*/;
			this.m_pOK.UseVisualStyleBackColor = true;
			this.m_pOK.Click += new System.EventHandler(this.m_pCancel_Click);
			// 
			// m_pCancel
			// 
			this.m_pCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_pCancel.Location = new System.Drawing.Point(446, 6);
			this.m_pCancel.Name = m.bos(11574)/*"m_pCancel"*/;
			this.m_pCancel.Size = new System.Drawing.Size(105, 27);
			this.m_pCancel.TabIndex = 5;
			this.m_pCancel.Text = m.bos(11521)/*"OK"*/;
			this.m_pCancel.UseVisualStyleBackColor = true;
			this.m_pCancel.Click += new System.EventHandler(this.m_pOK_Click);
			// 
			// m_pHeader
			// 
			this.m_pHeader.BackColor = System.Drawing.Color.Black;
			this.m_pHeader.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pHeader.Controls.Add(this.m_pPicBoxBack);
			this.m_pHeader.Controls.Add(this.m_pPicBoxFront);
			this.m_pHeader.Location = new System.Drawing.Point(1, 1);
			this.m_pHeader.Name = m.bos(11525)/*"m_pHeader"*/;
			this.m_pHeader.Size = new System.Drawing.Size(651, 60);
			this.m_pHeader.TabIndex = 3;
			// 
			// m_pPicBoxBack
			// 
			this.m_pPicBoxBack.BackColor = System.Drawing.Color.Black;
			this.m_pPicBoxBack.Location = new System.Drawing.Point(172, 14);
			this.m_pPicBoxBack.Name = m.bos(11535)/*"m_pPicBoxBack"*/;
			this.m_pPicBoxBack.Size = new System.Drawing.Size(86, 32);
			this.m_pPicBoxBack.TabIndex = 1;
			this.m_pPicBoxBack.TabStop = false;
			// 
			// m_pPicBoxFront
			// 
			this.m_pPicBoxFront.BackColor = System.Drawing.Color.Black;
			this.m_pPicBoxFront.Location = new System.Drawing.Point(27, 12);
			this.m_pPicBoxFront.Name = m.bos(11551)/*"m_pPicBoxFront"*/;
			this.m_pPicBoxFront.Size = new System.Drawing.Size(86, 32);
			this.m_pPicBoxFront.TabIndex = 0;
			this.m_pPicBoxFront.TabStop = false;
			// 
			// m_pViewerEditor_SC
			// 
			this.m_pViewerEditor_SC.Location = new System.Drawing.Point(291, 67);
			this.m_pViewerEditor_SC.Name = m.bos(11628)/*"m_pViewerEditor_SC"*/;
			this.m_pViewerEditor_SC.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// m_pViewerEditor_SC.Panel1
			// 
			this.m_pViewerEditor_SC.Panel1.Controls.Add(this.m_pViewerControl);
			// 
			// m_pViewerEditor_SC.Panel2
			// 
			this.m_pViewerEditor_SC.Panel2.Controls.Add(this.m_pFilterBankEditorControl);
			this.m_pViewerEditor_SC.Size = new System.Drawing.Size(381, 439);
			this.m_pViewerEditor_SC.SplitterDistance = 226;
			this.m_pViewerEditor_SC.TabIndex = 26;
			this.m_pViewerEditor_SC.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.m_pViewerEditor_SC_SplitterMoved);
			// 
			// m_pViewerControl
			// 
			this.m_pViewerControl.HorAngleDeg = 60;
			this.m_pViewerControl.Location = new System.Drawing.Point(3, 3);
			this.m_pViewerControl.Name = m.bos(11642)/*"m_pViewerControl"*/;
			this.m_pViewerControl.ShowNeedsRecalc = false;
			this.m_pViewerControl.Size = new System.Drawing.Size(378, 220);
			this.m_pViewerControl.TabIndex = 4;
			this.m_pViewerControl.TFOverlayMode = EASE.GUI.BalloonViewerControl.TFOverlaySubMode.Bottom;
			this.m_pViewerControl.VerAngleDeg = 30;
			// 
			// m_pFilterBankEditorControl
			// 
			dataCP.ByPass = false;
			dataCP.Delay = 0;
			dataCP.Filters = dataBF;
			dataCP.Gain = 0;
			dataCP.InvertPolarity = false;
			dataCP.MuteInput = false;
			this.m_pFilterBankEditorControl.GenFilterBank = dataCP;
			this.m_pFilterBankEditorControl.Location = new System.Drawing.Point(2, 3);
			this.m_pFilterBankEditorControl.Name = m.bos(11600)/*"m_pFilterBankEditorControl"*/;
			this.m_pFilterBankEditorControl.OnFilterBankChangedEventHandler = null;
			this.m_pFilterBankEditorControl.Size = new System.Drawing.Size(372, 203);
			this.m_pFilterBankEditorControl.TabIndex = 5;
			// 
			// m_pGLLControl
			// 
			this.m_pGLLControl.Location = new System.Drawing.Point(4, 67);
			this.m_pGLLControl.MinimumSize = new System.Drawing.Size(270, 180);
			this.m_pGLLControl.Name = m.bos(11436)/*"m_pGLLControl"*/;
			this.m_pGLLControl.Size = new System.Drawing.Size(270, 436);
			this.m_pGLLControl.TabIndex = 0;
			this.m_pGLLControl.GLLConfigChanged += new System.EventHandler(this.m_pGLLControl_GLLConfigChanged);
			this.m_pGLLControl.ShowFilterBankEditor += new System.EventHandler(this.m_pGLLControl_ShowFilterBankEditor);
			this.m_pGLLControl.HideFilterBankEditor += new System.EventHandler(this.m_pGLLControl_HideFilterBankEditor);
			// 
			// GLLConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(742, 546);
			this.Controls.Add(this.m_pViewerEditor_SC);
			this.Controls.Add(this.m_pGLLControl);
			this.Controls.Add(this.m_pHeader);
			this.Controls.Add(this.m_pApplyCancelPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(m.bos(11454)/*"$this.Icon"*/)));
			this.MinimumSize = new System.Drawing.Size(750, 580);
			this.Name = m.bos(11403)/*"GLLConfigForm"*/;
			this.Text = m.bos(11417)/*"EASE GLL Editor"*/;
			this.Resize += new System.EventHandler(this.WinForms_resize);
			this.m_pApplyCancelPanel.ResumeLayout(false);
			this.m_pHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pPicBoxBack)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pPicBoxFront)).EndInit();
			this.m_pViewerEditor_SC.Panel1.ResumeLayout(false);
			this.m_pViewerEditor_SC.Panel2.ResumeLayout(false);
			this.m_pViewerEditor_SC.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
