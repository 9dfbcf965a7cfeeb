/*
 * Shows one input's label, a drop-down of the filter definitions from a FilterGroup, and a toggle
 * button, and reports user actions through events. The owner pushes state in with SetData or
 * UpdateFilterSelection, each ending in InternalRefresh, which rebuilds the list while
 * m_bRefreshing suppresses the selection handler. A user pick of a real definition stores its key,
 * which GetData returns, and raises InputFilterChanged. The button raises ShowFilterBank or
 * HideFilterBank depending on IsActivated, whose state lives in the button's background colour and
 * is not set anywhere in this class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EASE.Base;
using EASE.Base.GLL;

namespace EASE.GUI
{
	public class InputFilterControl : UserControl
	{
		// events
		[Description("Raised when the Input Filter was changed")]
		public event EventHandler InputFilterChanged;
		/// <summary>
		/// Each raiser skips the call when no handler is attached.
		/// </summary>
		protected virtual void OnInputFilterChanged( EventArgs e )
		{ if (InputFilterChanged != null) InputFilterChanged( this,e ); }

		[Description("Raised when the Filter Bank should be shown")]
		public event EventHandler ShowFilterBank;
		protected virtual void OnShowFilterBank( EventArgs e )
		{ if (ShowFilterBank != null) ShowFilterBank( this,e ); }

		[Description("Raised when the Filter Bank should be hidden")]
		public event EventHandler HideFilterBank;
		protected virtual void OnHideFilterBank( EventArgs e )
		{ if (HideFilterBank != null) HideFilterBank( this,e ); }

		// data
		private BoxInput m_cBoxInput = new BoxInput(m.bos(11499)/*"Default Mike"*/, "", "");
		/// <summary>
		/// Null is accepted by InternalRefresh, which then lists no definitions.
		/// </summary>
		private FilterGroup m_cFilterGrp = new FilterGroup();
		/// <summary>
		/// If this key matches no definition, the first item is shown but the key itself is left
		/// unchanged.
		/// </summary>
		private string m_sCurFilterKey = "";

		private bool m_bUseFilterOverride = false;
		private string m_sFilterOverrideLabel = "";
		/// <summary>
		/// True while InternalRefresh repopulates the combo box, so the SelectedIndexChanged events
		/// it causes are ignored.
		/// </summary>
		private bool m_bRefreshing = false;
		/// <summary>
		/// IsActivated compares against this exact value, alpha 120 OrangeRed.
		/// </summary>
		private Color m_cActiveColor = Color.FromArgb(120, Color.OrangeRed);
		private Color m_cUnactiveColor = SystemColors.Control;

		// controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label m_pLabel;
		private System.Windows.Forms.ComboBox m_pFilter_ComboBox;
		private System.Windows.Forms.Button m_pDlgButton;

		// ---------------------------------------------------------------- 
		// Constructor
		// ---------------------------------------------------------------- 
		public InputFilterControl()
		{
			InitializeComponent();
			// Takes the button's designer colour as the inactive colour, so IsActivated reads
			// false until it is set.
			m_cUnactiveColor = m_pDlgButton.BackColor;
			InternalRefresh();
		}


		// ---------------------------------------------------------------- 
		// SetData:
		// ---------------------------------------------------------------- 
		public void SetData(
			BoxInput cpBoxInput, 
			FilterGroup cpFilterGrp,
			string sFilterDefKey,
			bool bUseOverride,
			string sOverrideLabel )
		{
			m_cBoxInput						= cpBoxInput;
			m_cFilterGrp					= cpFilterGrp;
			m_sCurFilterKey					= sFilterDefKey;
			m_bUseFilterOverride			= bUseOverride;
			m_sFilterOverrideLabel			= sOverrideLabel;
			InternalRefresh();
		}

		// ---------------------------------------------------------------- 
		// UpdateFilterSelection:
		// use this to update what can change without the user action
		// ---------------------------------------------------------------- 
		public void UpdateFilterSelection(
			string sFilterDefKey,
			bool bUseOverride,
			string sOverrideLabel )
		{
			// Keeps the BoxInput and FilterGroup from SetData and changes only the selection
			// state.
			m_sCurFilterKey					= sFilterDefKey;
			m_bUseFilterOverride			= bUseOverride;
			m_sFilterOverrideLabel			= sOverrideLabel;
			InternalRefresh();
		}

		// ---------------------------------------------------------------- 
		// GetData:
		// ---------------------------------------------------------------- 
		public void GetData( out string sFilterDefKey )
		{
			sFilterDefKey = m_sCurFilterKey; 
		}

		// ---------------------------------------------------------------- 
		// IsActivated
		// ---------------------------------------------------------------- 
		public bool IsActivated
		{
			// Read back from the button colour, so any other change to BackColor also changes this
			// value.
			get { return m_pDlgButton.BackColor == m_cActiveColor; }
			set { 
					if (value)
							m_pDlgButton.BackColor = m_cActiveColor;
					else
						m_pDlgButton.BackColor = m_cUnactiveColor;
				}
		}


		// ---------------------------------------------------------------- 
		// InternalRefresh = updates display
		// ---------------------------------------------------------------- 
		private void InternalRefresh()
		{
			// Restores the previous flag value instead of clearing it, so a nested call does not
			// re-enable the selection handler early.
			bool bOldRefreshing = m_bRefreshing; 
			m_bRefreshing = true;

			// mike name
			m_pLabel.Text = m_cBoxInput.Label;

			// filter list
			m_pFilter_ComboBox.Items.Clear();
			int nDefSelIdx = -1; 
			if (m_cFilterGrp != null) {
				for (int n=0; n<m_cFilterGrp.FilterDefs.Count; n++)
				{
					m_pFilter_ComboBox.Items.Add( m_cFilterGrp.FilterDefs[n].Label );
					if (m_sCurFilterKey == m_cFilterGrp.FilterDefs[n].Key)
						nDefSelIdx = n;
				}
			}
			// The override label is appended last and always selected, e.g. three definitions give
			// four items with index 3 selected.
			if (m_bUseFilterOverride)
			{
				m_pFilter_ComboBox.Items.Add( m_sFilterOverrideLabel );
				nDefSelIdx = m_pFilter_ComboBox.Items.Count-1;
			}
			// With no definitions and no override, a single placeholder item is shown; a single
			// item also leaves the combo box disabled below.
			if (m_pFilter_ComboBox.Items.Count == 0) {
				m_pFilter_ComboBox.Items.Add(m.bos(11505)/*"Element has no filters"*/);
			}
			if (nDefSelIdx < 0) {
				nDefSelIdx = 0;
			}
			m_pFilter_ComboBox.SelectedIndex = nDefSelIdx;
			m_pFilter_ComboBox.Enabled = (m_pFilter_ComboBox.Items.Count>1);

			m_bRefreshing = bOldRefreshing;
		}

		// ---------------------------------------------------------------- 
		// events
		// ---------------------------------------------------------------- 

		private void m_pDlgButton_Click(object sender, EventArgs e)
		{
			// Only raises an event; IsActivated is not changed here.
			if (!IsActivated)
				OnShowFilterBank( EventArgs.Empty );
			else
				OnHideFilterBank( EventArgs.Empty );
		}


		private void m_pFilter_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bRefreshing)
				return;

			string sKeyAtix = "";
			// The key stays empty when the selection lies past the definitions, as the override
			// item does.
			if (m_cFilterGrp != null && m_cFilterGrp.FilterDefs.Count > 0) {
				if (m_pFilter_ComboBox.SelectedIndex < m_cFilterGrp.FilterDefs.Count)
					sKeyAtix = m_cFilterGrp.FilterDefs[m_pFilter_ComboBox.SelectedIndex].Key;
			}
			// the "override" item has no filter key to save
			if ((m_bUseFilterOverride || m_sCurFilterKey != sKeyAtix)
				&& m_pFilter_ComboBox.SelectedIndex < m_cFilterGrp.FilterDefs.Count)
			{
				// Reached only for a real definition whose key differs from the stored one, or for
				// any real pick while an override is listed. For example, with [A, B, override],
				// choosing B raises even if B's key is already stored; the override item itself
				// never raises.
				m_sCurFilterKey = sKeyAtix;
				OnInputFilterChanged( EventArgs.Empty );
			}
		}

		private void InputFilterControl_Resize(object sender, EventArgs e)
		{
			// Sets the same constant size on every resize, so any resize ends at that size.
			Size = new System.Drawing.Size(241, 28);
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

		#region Component Designer generated code
		/// <summary>
		/// UseVisualStyleBackColor is false on m_pDlgButton so that its BackColor, which encodes
		/// IsActivated, is drawn. DropDownList limits the combo box to listed items.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pLabel = new System.Windows.Forms.Label();
			this.m_pFilter_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_pDlgButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_pLabel
			// 
			this.m_pLabel.Location = new System.Drawing.Point(3, 3);
			this.m_pLabel.Name = m.bos(11517);
			this.m_pLabel.Size = new System.Drawing.Size(59, 18);
			this.m_pLabel.TabIndex = 0;
			this.m_pLabel.Text = m.bos(11462);
			// 
			// m_pFilter_ComboBox
			// 
			this.m_pFilter_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pFilter_ComboBox.FormattingEnabled = true;
			this.m_pFilter_ComboBox.Location = new System.Drawing.Point(65, 0);
			this.m_pFilter_ComboBox.Name = m.bos(11471);
			this.m_pFilter_ComboBox.Size = new System.Drawing.Size(91, 21);
			this.m_pFilter_ComboBox.TabIndex = 1;
			this.m_pFilter_ComboBox.SelectedIndexChanged += new System.EventHandler(this.m_pFilter_ComboBox_SelectedIndexChanged);
			// 
			// m_pDlgButton
			// 
			this.m_pDlgButton.BackColor = System.Drawing.SystemColors.Control;
			this.m_pDlgButton.Location = new System.Drawing.Point(159, 0);
			this.m_pDlgButton.Name = m.bos(11484);
			this.m_pDlgButton.Size = new System.Drawing.Size(40, 21);
			this.m_pDlgButton.TabIndex = 2;
			this.m_pDlgButton.Text = m.bos(11307);
			this.m_pDlgButton.UseVisualStyleBackColor = false;
			this.m_pDlgButton.Click += new System.EventHandler(this.m_pDlgButton_Click);
			// 
			// InputFilterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pDlgButton);
			this.Controls.Add(this.m_pFilter_ComboBox);
			this.Controls.Add(this.m_pLabel);
			this.MaximumSize = new System.Drawing.Size(200, 21);
			this.MinimumSize = new System.Drawing.Size(200, 21);
			this.Name = m.bos(11312);
			this.Size = new System.Drawing.Size(200, 21);
			this.Resize += new System.EventHandler(this.InputFilterControl_Resize);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
