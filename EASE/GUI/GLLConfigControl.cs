/*
 * Lets the user edit a system instance's configuration through a header that changes with the
 * system type, above a scrolling panel of per-box rows. SetData stores the system, the instance
 * and the shared filter bank editor. UpdateControls then fills the header from the configuration,
 * and BuildRows recreates the rows. Every header edit writes into the configuration, reruns
 * UpdateControls and BuildRows so the offered choices match the new state, and then raises
 * GLLConfigChanged. m_bRefreshing keeps programmatic changes to the header from being taken as
 * user edits. Rows ask for the filter bank editor to be shown or hidden; this control passes those
 * requests on as its own events and deactivates the other rows when one shows its bank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EASE.Base.GLL;
using EASE.Base.Instance;
using EASE.GUI.Config;

namespace EASE.GUI
{
	/// <summary>
	/// Configuration panel of a system instance. A line array shows its frame, box count, grid
	/// angle and one GLLLineArrayBoxControl per element; a cluster its cluster setup; a
	/// loudspeaker its box. Edits go straight into the instance's configuration and are reported
	/// through GLLConfigChanged.
	/// </summary>
	public class GLLConfigControl : UserControl
	{
		// events
		[Description("Raised when the configuration was changed")]
		public event EventHandler GLLConfigChanged;
		/// <summary>
		/// Raised only after an edit has been written into the configuration; SetData and the
		/// refreshes never raise it.
		/// </summary>
		protected virtual void OnGLLConfigChanged(EventArgs e)
		{
			if (GLLConfigChanged != null)
				GLLConfigChanged(this, e);
		}

		[Description("Raised when the Filter Bank Editor should be shown")]
		public event EventHandler ShowFilterBankEditor;
		protected virtual void OnShowFilterBankEditor(EventArgs e)
		{
			if (ShowFilterBankEditor != null)
				ShowFilterBankEditor(this, e);
		}

		[Description("Raised when the Filter Bank Editor should be hidden")]
		public event EventHandler HideFilterBankEditor;
		protected virtual void OnHideFilterBankEditor(EventArgs e)
		{
			if (HideFilterBankEditor != null)
				HideFilterBankEditor(this, e);
		}

		// data
		private GenSystem m_cGenSystem;
		/// <summary>
		/// Every edit is written into this instance's Setup.Config; it must be set by SetData
		/// before any handler runs.
		/// </summary>
		private GenSystemInstance m_cInstance;
		/// <summary>
		/// Handed to each row that BuildRows creates; this control itself only relays the rows'
		/// requests to show or hide it.
		/// </summary>
		private GenFilterBankEditorControl m_cFilterBankEditor;
		/// <summary>
		/// The rows in element order, so index n is element n; LayoutRows may display them
		/// reversed.
		/// </summary>
		private List<UserControl> m_lRows = new List<UserControl>();
		/// <summary>
		/// True while code sets the header controls, so their change handlers ignore the events
		/// this causes.
		/// </summary>
		private bool m_bRefreshing = false;

		// controls
		private System.Windows.Forms.Label m_pSetup_Label;
		private System.Windows.Forms.ComboBox m_pSetup_ComboBox;
		private System.Windows.Forms.Label m_pCount_Label;
		private System.Windows.Forms.ComboBox m_pCount_ComboBox;
		private System.Windows.Forms.Label m_pAngle_Label;
		private System.Windows.Forms.NumericUpDown m_pAngle_UpDown;
		private System.Windows.Forms.Panel m_pRows_Panel;

		// ---------------------------------------------------------------- 
		// Constructor
		// ---------------------------------------------------------------- 
		public GLLConfigControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read afresh on every access rather than cached.
		/// </summary>
		private GenSystemConfig Config
		{
			get { return m_cInstance.Setup.Config; }
		}

		private Database Database
		{
			get { return m_cGenSystem.Database; }
		}

		// ---------------------------------------------------------------- 
		// SetData: shows the instance's current configuration; the filter
		// bank editor belongs to no row of it yet, so it is hidden.
		// ---------------------------------------------------------------- 
		public void SetData(GenSystem cpGenSystem, GenSystemInstance cpInstance, GenFilterBankEditorControl cpFilterBankEditor)
		{
			m_cGenSystem = cpGenSystem;
			m_cInstance = cpInstance;
			m_cFilterBankEditor = cpFilterBankEditor;
			// Raised unconditionally here, whereas BuildRows hides the editor only when one of its
			// old rows was active.
			OnHideFilterBankEditor(EventArgs.Empty);
			// UpdateControls runs first because it sets the panel's Top and Height, and LayoutRows
			// inside BuildRows then places rows in that panel.
			UpdateControls();
			BuildRows();
		}

		// ---------------------------------------------------------------- 
		// UpdateControls: the setup list is the frames of a line array or
		// the cluster setups of a cluster; count and angle are line-array only
		// ---------------------------------------------------------------- 
		private void UpdateControls()
		{
			// The previous value is restored at the end rather than cleared, so a nested call does
			// not end the suppression of an outer refresh.
			bool bOldRefreshing = m_bRefreshing;
			m_bRefreshing = true;
			GenSystem.EType eType = m_cGenSystem.Type;
			// Clearing may raise SelectedIndexChanged, which the flag set above makes the handler
			// ignore.
			m_pSetup_ComboBox.Items.Clear();
			if (eType == GenSystem.EType.LineArray)
			{
				m_pSetup_Label.Text = "Frame";
				for (int n = 0; n < Database.Frames.Count; n++)
					m_pSetup_ComboBox.Items.Add(Database.Frames[n].Label);
				// The list items were added in Database.Frames order, so FindByKey's index selects
				// the configured frame.
				m_pSetup_ComboBox.SelectedIndex = Database.Frames.FindByKey(Config.GetFrameKey());
				ArrayBuilder cBuilder = new ArrayBuilder(Database, Config.GetFrameKey());
				// ValidateBoxCount applied to 0 and int.MaxValue gives the lowest and highest
				// count offered for this frame; the current element count is selected.
				SpreadFiller.FillCountCombo(m_pCount_ComboBox, cBuilder.ValidateBoxCount(0), cBuilder.ValidateBoxCount(int.MaxValue), Config.Elements.Count, false);
				// GridAngle is held in radians and shown in degrees rounded to one decimal, then
				// limited to the up-down's ±180 range so setting Value cannot throw; 0.5 rad gives
				// 28.6479, shown as 28.6.
				m_pAngle_UpDown.Value = (decimal)ALSAZO.Math.Base.EnforceLimits(Math.Round(Config.GridAngle * 180.0 / Math.PI, 1), -180, 180);
			}
			else if (eType == GenSystem.EType.Cluster)
			{
				m_pSetup_Label.Text = "Cluster";
				for (int n = 0; n < Database.ClusterSetups.Count; n++)
					m_pSetup_ComboBox.Items.Add(Database.ClusterSetups[n].Label);
				// a user-defined setup (from a configuration file) has no entry in the database
				if (Config.IsClusterSetupUserDefined)
					m_pSetup_ComboBox.Items.Add("User defined");
				// A user-defined setup selects the extra last entry; otherwise the database setup
				// matching the configuration's internal key is selected.
				m_pSetup_ComboBox.SelectedIndex = Config.IsClusterSetupUserDefined ?
					m_pSetup_ComboBox.Items.Count - 1 : Database.ClusterSetups.FindByKey(Config.GetInternalClusterSetupKey());
			}
			bool bLineArray = (eType == GenSystem.EType.LineArray);
			m_pSetup_Label.Visible = m_pSetup_ComboBox.Visible = (eType != GenSystem.EType.Loudspeaker);
			m_pCount_Label.Visible = m_pCount_ComboBox.Visible = bLineArray;
			m_pAngle_Label.Visible = m_pAngle_UpDown.Visible = bLineArray;
			// The panel starts below whatever header is visible: 75 below three control rows for a
			// line array, 27 below the setup row for a cluster, 0 for a loudspeaker.
			m_pRows_Panel.Top = bLineArray ? 75 : (eType != GenSystem.EType.Loudspeaker ? 27 : 0);
			// Recomputed because Top may have changed; Max keeps the height from going negative
			// when the control is shorter than the header.
			m_pRows_Panel.Height = Math.Max(0, ClientRectangle.Height - m_pRows_Panel.Top);
			m_bRefreshing = bOldRefreshing;
		}

		// ---------------------------------------------------------------- 
		// BuildRows: one row per line-array element, or the loudspeaker's box
		// ---------------------------------------------------------------- 
		private void BuildRows()
		{
			// Records whether any old row had its filter bank active, since that row is about to
			// disappear.
			bool bWasActivated = false;
			foreach (UserControl pRow in m_lRows)
			{
				bWasActivated |= IsRowActivated(pRow);
				// Removed from the panel before disposal so the panel never holds a disposed
				// control.
				m_pRows_Panel.Controls.Remove(pRow);
				pRow.Dispose();
			}
			m_lRows.Clear();
			if (bWasActivated)
				OnHideFilterBankEditor(EventArgs.Empty);
			// A cluster gets no rows; it is edited only through the setup list.
			if (m_cGenSystem.Type == GenSystem.EType.LineArray)
			{
				for (int n = 0; n < Config.Elements.Count; n++)
				{
					GLLLineArrayBoxControl pRow = new GLLLineArrayBoxControl();
					// Each row gets its element index n.
					pRow.SetData(Database, Config, n, m_cFilterBankEditor);
					pRow.BoxTypeChanged += new EventHandler(Row_BoxTypeChanged);
					pRow.BoxSetupChanged += new EventHandler(Row_BoxSetupChanged);
					pRow.ExpandedStateChanged += new EventHandler(Row_ExpandedStateChanged);
					pRow.ShowFilterBank += new EventHandler(Row_ShowFilterBank);
					pRow.HideFilterBank += new EventHandler(Row_HideFilterBank);
					m_lRows.Add(pRow);
				}
			}
			else if (m_cGenSystem.Type == GenSystem.EType.Loudspeaker)
			{
				// A loudspeaker has a single row without a BoxTypeChanged subscription, so its
				// edits never rebuild the rows.
				GLLLoudspeakerBoxControl pRow = new GLLLoudspeakerBoxControl();
				pRow.SetData(Database, Config, m_cFilterBankEditor);
				pRow.BoxSetupChanged += new EventHandler(Row_BoxSetupChanged);
				pRow.ExpandedStateChanged += new EventHandler(Row_ExpandedStateChanged);
				pRow.ShowFilterBank += new EventHandler(Row_ShowFilterBank);
				pRow.HideFilterBank += new EventHandler(Row_HideFilterBank);
				m_lRows.Add(pRow);
			}
			// Rows are added to the panel only after all of them are built and wired.
			foreach (UserControl pRow in m_lRows)
				m_pRows_Panel.Controls.Add(pRow);
			LayoutRows();
		}

		private static bool IsRowActivated(UserControl pRow)
		{
			GLLLineArrayBoxControl pLineArrayRow = pRow as GLLLineArrayBoxControl;
			// Any row that is not a line-array row is cast as a loudspeaker row; BuildRows creates
			// only those two kinds.
			return (pLineArrayRow != null) ? pLineArrayRow.IsActivated : ((GLLLoudspeakerBoxControl)pRow).IsActivated;
		}

		/// <summary>
		/// Stacks the rows as the boxes stand: a flown array hangs element 0 at the top, a ground
		/// stacked array puts it at the bottom.
		/// </summary>
		private void LayoutRows()
		{
			// Cluster and loudspeaker rows always run top-down.
			bool bBottomUp = false;
			if (m_cGenSystem.Type == GenSystem.EType.LineArray)
			{
				// A frame missing from the database counts as flown, so element 0 stays at the
				// top.
				Frame cFrame = Database.Frames.GetItemByKey(Config.GetFrameKey());
				bBottomUp = (cFrame != null) && !cFrame.TypeFlown;
			}
			// AutoScrollPosition is zero or negative when the panel is scrolled, so rows are
			// placed in scrolled coordinates; scrolled down 40 px, the first row gets Top −40.
			int nTop = m_pRows_Panel.AutoScrollPosition.Y;
			for (int n = 0; n < m_lRows.Count; n++)
			{
				// Bottom-up takes rows from the end: with three rows, element 2 is placed at the
				// top and element 0 at the bottom.
				UserControl pRow = m_lRows[bBottomUp ? m_lRows.Count - 1 - n : n];
				pRow.Left = m_pRows_Panel.AutoScrollPosition.X;
				pRow.Top = nTop;
				// Heights are read at layout time, so an expanded row pushes the rows after it
				// down.
				nTop += pRow.Height;
			}
		}

		// ---------------------------------------------------------------- 
		// events
		// ---------------------------------------------------------------- 

		private void m_pSetup_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bRefreshing)
				return;
			// For a line array this is a frame index, because the items were filled in
			// Database.Frames order.
			int nIndex = m_pSetup_ComboBox.SelectedIndex;
			if (m_cGenSystem.Type == GenSystem.EType.LineArray)
			{
				// a frame whose limits no box sequence fits is refused and the old frame stays
				if (!Config.SwitchToFrame(Database, nIndex))
				{
					// Puts the selection back on the configured frame, with no rebuild and no
					// change event.
					UpdateControls();
					return;
				}
			}
			else
			{
				// the "user defined" entry after the database setups is the current setup
				if (nIndex >= Database.ClusterSetups.Count)
					return;
				Config.SwitchConfigToCluster(nIndex, Database);
			}
			// The header and rows are rebuilt before the event is raised, so listeners see the
			// settled state.
			UpdateControls();
			BuildRows();
			OnGLLConfigChanged(EventArgs.Empty);
		}

		private void m_pCount_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bRefreshing)
				return;
			// The count list holds numbers as text, so the selected text is parsed; the rows are
			// then rebuilt from Config.Elements.
			Config.AdaptNumberOfElements(Database, int.Parse(m_pCount_ComboBox.Text));
			UpdateControls();
			BuildRows();
			OnGLLConfigChanged(EventArgs.Empty);
		}

		private void m_pAngle_UpDown_ValueChanged(object sender, EventArgs e)
		{
			if (m_bRefreshing)
				return;
			// This is the inverse of the conversion in UpdateControls: 90.0 degrees is stored as
			// π/2 ≈ 1.5708 rad.
			Config.GridAngle = (double)m_pAngle_UpDown.Value * Math.PI / 180.0;
			OnGLLConfigChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The box types and angles offered to the other elements depend on this one's type, so
		/// all rows are built again.
		/// </summary>
		private void Row_BoxTypeChanged(object sender, EventArgs e)
		{
			BuildRows();
			OnGLLConfigChanged(EventArgs.Empty);
		}

		private void Row_BoxSetupChanged(object sender, EventArgs e)
		{
			// Unlike a type change, this does not rebuild the rows.
			OnGLLConfigChanged(EventArgs.Empty);
		}

		private void Row_ExpandedStateChanged(object sender, EventArgs e)
		{
			// Only positions change when a row expands or collapses; the rows themselves are kept.
			LayoutRows();
		}

		/// <summary>
		/// The editor shows one filter bank at a time, so the other rows let theirs go.
		/// </summary>
		private void Row_ShowFilterBank(object sender, EventArgs e)
		{
			foreach (UserControl pRow in m_lRows)
			{
				if (pRow == sender)
					continue;
				if (pRow is GLLLineArrayBoxControl)
					((GLLLineArrayBoxControl)pRow).IsActivated = false;
				else
					((GLLLoudspeakerBoxControl)pRow).IsActivated = false;
			}
			OnShowFilterBankEditor(EventArgs.Empty);
		}

		private void Row_HideFilterBank(object sender, EventArgs e)
		{
			// Passed on without changing any row's activation.
			OnHideFilterBankEditor(EventArgs.Empty);
		}

		private void GLLConfigControl_Resize(object sender, EventArgs e)
		{
			m_pRows_Panel.Width = ClientRectangle.Width;
			// The height fills what remains below the Top set by UpdateControls, and never goes
			// negative.
			m_pRows_Panel.Height = Math.Max(0, ClientRectangle.Height - m_pRows_Panel.Top);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.m_pSetup_Label = new System.Windows.Forms.Label();
			this.m_pSetup_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_pCount_Label = new System.Windows.Forms.Label();
			this.m_pCount_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_pAngle_Label = new System.Windows.Forms.Label();
			this.m_pAngle_UpDown = new System.Windows.Forms.NumericUpDown();
			this.m_pRows_Panel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.m_pAngle_UpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pSetup_Label
			// 
			this.m_pSetup_Label.Location = new System.Drawing.Point(3, 3);
			this.m_pSetup_Label.Name = "m_pSetup_Label";
			this.m_pSetup_Label.Size = new System.Drawing.Size(80, 18);
			this.m_pSetup_Label.Text = "Frame";
			// 
			// m_pSetup_ComboBox
			// 
			this.m_pSetup_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pSetup_ComboBox.Location = new System.Drawing.Point(85, 0);
			this.m_pSetup_ComboBox.Name = "m_pSetup_ComboBox";
			this.m_pSetup_ComboBox.Size = new System.Drawing.Size(155, 21);
			this.m_pSetup_ComboBox.TabIndex = 0;
			this.m_pSetup_ComboBox.SelectedIndexChanged += new System.EventHandler(this.m_pSetup_ComboBox_SelectedIndexChanged);
			// 
			// m_pCount_Label
			// 
			this.m_pCount_Label.Location = new System.Drawing.Point(3, 27);
			this.m_pCount_Label.Name = "m_pCount_Label";
			this.m_pCount_Label.Size = new System.Drawing.Size(80, 18);
			this.m_pCount_Label.Text = "Boxes";
			// 
			// m_pCount_ComboBox
			// 
			this.m_pCount_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pCount_ComboBox.Location = new System.Drawing.Point(85, 24);
			this.m_pCount_ComboBox.Name = "m_pCount_ComboBox";
			this.m_pCount_ComboBox.Size = new System.Drawing.Size(60, 21);
			this.m_pCount_ComboBox.TabIndex = 1;
			this.m_pCount_ComboBox.SelectedIndexChanged += new System.EventHandler(this.m_pCount_ComboBox_SelectedIndexChanged);
			// 
			// m_pAngle_Label
			// 
			this.m_pAngle_Label.Location = new System.Drawing.Point(3, 51);
			this.m_pAngle_Label.Name = "m_pAngle_Label";
			this.m_pAngle_Label.Size = new System.Drawing.Size(80, 18);
			this.m_pAngle_Label.Text = "Angle / deg";
			// 
			// m_pAngle_UpDown
			// 
			this.m_pAngle_UpDown.DecimalPlaces = 1;
			this.m_pAngle_UpDown.Location = new System.Drawing.Point(85, 48);
			this.m_pAngle_UpDown.Maximum = new decimal(180);
			this.m_pAngle_UpDown.Minimum = new decimal(-180);
			this.m_pAngle_UpDown.Name = "m_pAngle_UpDown";
			this.m_pAngle_UpDown.Size = new System.Drawing.Size(60, 20);
			this.m_pAngle_UpDown.TabIndex = 2;
			this.m_pAngle_UpDown.ValueChanged += new System.EventHandler(this.m_pAngle_UpDown_ValueChanged);
			// 
			// m_pRows_Panel
			// 
			this.m_pRows_Panel.AutoScroll = true;
			this.m_pRows_Panel.Location = new System.Drawing.Point(0, 75);
			this.m_pRows_Panel.Name = "m_pRows_Panel";
			this.m_pRows_Panel.Size = new System.Drawing.Size(270, 378);
			this.m_pRows_Panel.TabIndex = 3;
			// 
			// GLLConfigControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pRows_Panel);
			this.Controls.Add(this.m_pAngle_UpDown);
			this.Controls.Add(this.m_pAngle_Label);
			this.Controls.Add(this.m_pCount_ComboBox);
			this.Controls.Add(this.m_pCount_Label);
			this.Controls.Add(this.m_pSetup_ComboBox);
			this.Controls.Add(this.m_pSetup_Label);
			this.Name = "GLLConfigControl";
			this.Size = new System.Drawing.Size(270, 453);
			this.Resize += new System.EventHandler(this.GLLConfigControl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.m_pAngle_UpDown)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
