/*
 * Shows one row per input of an element's chosen input configuration and writes each edit into the
 * element at once. SetData must come first; InternalRefresh then rebuilds the list and the rows,
 * keeping m_lInputControls and m_lInputs in step so that a row's index finds its BoxInput. A row's
 * filter and filter bank act on the box type source of the input's first link. m_nActiveInput
 * names the row holding the filter bank editor, and the owner learns of changes, and of showing or
 * hiding the editor, through this control's events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EASE.Base.GLL;

namespace EASE.GUI
{
	/// <summary>
	/// Input configuration of one element: the choice among its box type's input configurations
	/// and one InputFilterControl per input of the chosen one. Edits go straight into the element;
	/// an input's filter bank button hands the element's external filter of the input's source to
	/// the filter bank editor.
	/// </summary>
	public class BoxInputConfigControl : UserControl
	{
		// events
		private EventHandler m_BoxInputConfigChanged;
		private EventHandler m_BoxInputFilterChanged;

		[Description("Raised when the input configuration was changed")]
		public event EventHandler BoxInputConfigChanged
		{
			add { m_BoxInputConfigChanged += value; }
			remove { m_BoxInputConfigChanged -= value; }
		}

		/// <summary>
		/// Exposes the delegate behind BoxInputConfigChanged; setting it replaces every handler
		/// added through the event, and null removes them all.
		/// </summary>
		public EventHandler OnBoxInputConfigChangedEventHandler
		{
			get { return m_BoxInputConfigChanged; }
			set { m_BoxInputConfigChanged = value; }
		}

		[Description("Raised when an input filter or its filter bank was changed")]
		public event EventHandler BoxInputFilterChanged
		{
			add { m_BoxInputFilterChanged += value; }
			remove { m_BoxInputFilterChanged -= value; }
		}

		public EventHandler OnBoxInputFilterChangedEventHandler
		{
			get { return m_BoxInputFilterChanged; }
			set { m_BoxInputFilterChanged = value; }
		}

		[Description("Raised when the Filter Bank should be shown")]
		public event EventHandler ShowFilterBank;

		[Description("Raised when the Filter Bank should be hidden")]
		public event EventHandler HideFilterBank;

		private void Raise(EventHandler cHandler)
		{
			if (cHandler != null)
				cHandler(this, EventArgs.Empty);
		}

		// data
		private Database m_cDatabase;
		private Element m_cElement;
		private BoxType m_cBoxType;
		private GenFilterBankEditorControl m_cFilterBankEditor;
		private List<InputFilterControl> m_lInputControls = new List<InputFilterControl>();
		/// <summary>
		/// Parallel to m_lInputControls: the same index gives a row and its BoxInput.
		/// </summary>
		private List<BoxInput> m_lInputs = new List<BoxInput>();
		/// <summary>
		/// Index of the row whose filter bank is shown, or -1 for none.
		/// </summary>
		private int m_nActiveInput = -1;
		/// <summary>
		/// Set while InternalRefresh fills the list, so the SelectedIndexChanged it fires does not
		/// write the element.
		/// </summary>
		private bool m_bRefreshing = false;

		// controls
		private System.Windows.Forms.Label m_pConfig_Label;
		private System.Windows.Forms.ComboBox m_pConfig_ComboBox;

		// ---------------------------------------------------------------- 
		// Constructor
		// ---------------------------------------------------------------- 
		public BoxInputConfigControl()
		{
			InitializeComponent();
		}

		// ---------------------------------------------------------------- 
		// SetData
		// ---------------------------------------------------------------- 
		public void SetData(Database cpDatabase, Element cpElement, GenFilterBankEditorControl cpFilterBankEditor)
		{
			m_cDatabase = cpDatabase;
			m_cElement = cpElement;
			m_cFilterBankEditor = cpFilterBankEditor;
			// The box type is fetched once here and used by every later refresh and source lookup.
			m_cBoxType = m_cDatabase.BoxTypes.GetItemByKey(m_cElement.GetBoxTypeKey());
			// An old row index would point into the rows that are about to be rebuilt.
			m_nActiveInput = -1;
			InternalRefresh();
		}

		// ---------------------------------------------------------------- 
		// IsActivated: one of the inputs has the filter bank editor
		// ---------------------------------------------------------------- 
		public bool IsActivated
		{
			get
			{
				foreach (InputFilterControl pInput in m_lInputControls)
					if (pInput.IsActivated)
						return true;
				return false;
			}
			set
			{
				// Only the active row can be switched on; with m_nActiveInput at -1 every row is
				// switched off.
				for (int n = 0; n < m_lInputControls.Count; n++)
					m_lInputControls[n].IsActivated = value && (n == m_nActiveInput);
			}
		}

		/// <summary>
		/// The index of the source that an input drives: its first link.
		/// </summary>
		private int GetSourceIndex(BoxInput cInput)
		{
			string sSourceKey, sFilterGroupKey;
			cInput.GetFirstLink(out sSourceKey, out sFilterGroupKey);
			// Only the first link's source is used; its filter group key is read but not used
			// here.
			return m_cBoxType.Sources.FindByKey(sSourceKey);
		}

		// ---------------------------------------------------------------- 
		// InternalRefresh = rebuilds the config list and the input rows
		// ---------------------------------------------------------------- 
		private void InternalRefresh()
		{
			// The previous value is restored at the end, so a refresh nested inside another leaves
			// the flag set.
			bool bOldRefreshing = m_bRefreshing;
			m_bRefreshing = true;
			SuspendLayout();
			foreach (InputFilterControl pInput in m_lInputControls)
			{
				// Old rows are removed and disposed before new ones are built, since both lists
				// are rebuilt from index 0.
				Controls.Remove(pInput);
				pInput.Dispose();
			}
			m_lInputControls.Clear();
			m_lInputs.Clear();
			m_pConfig_ComboBox.Items.Clear();
			for (int n = 0; n < m_cBoxType.InputConfigs.Count; n++)
				m_pConfig_ComboBox.Items.Add(m_cBoxType.InputConfigs[n].Label);
			// With a negative index the list shows no selection and no rows are built.
			int nConfig = m_cBoxType.InputConfigs.FindByKey(m_cElement.InputConfigKey);
			m_pConfig_ComboBox.SelectedIndex = nConfig;
			m_pConfig_ComboBox.Enabled = (m_pConfig_ComboBox.Items.Count > 1);
			if (nConfig >= 0)
			{
				BoxInputBuffer cInputs = m_cBoxType.InputConfigs[nConfig].Inputs;
				for (int n = 0; n < cInputs.Count; n++)
				{
					string sSourceKey, sFilterGroupKey;
					cInputs[n].GetFirstLink(out sSourceKey, out sFilterGroupKey);
					int nSource = GetSourceIndex(cInputs[n]);
					// the override shows while any source of the input has its internal filter
					// overridden
					bool bOverride = false;
					string sOverrideLabel = "";
					foreach (string sKey in cInputs[n].GetOverridableKeys())
					{
						int nOther = m_cBoxType.Sources.FindByKey(sKey);
						// The !bOverride test keeps the label of the first overridden source in
						// key order.
						if (nOther >= 0 && !bOverride && m_cElement.GetIsOverrideInternalFilter(nOther))
						{
							bOverride = true;
							sOverrideLabel = m_cElement.GetInternalFilterOverrideLabel(nOther);
						}
					}
					InputFilterControl pInput = new InputFilterControl();
					// Rows sit 24 px apart under the list, starting at y 27; the height set below
					// follows the same layout, e.g. 3 inputs give 27 + 72 + 3 = 102.
					pInput.Location = new Point(7, 27 + 24 * n);
					pInput.SetData(cInputs[n], m_cDatabase.FilterGrps.GetItemByKey(sFilterGroupKey),
						m_cElement.GetFilterDefKey(nSource), bOverride, sOverrideLabel);
					pInput.InputFilterChanged += new EventHandler(Input_InputFilterChanged);
					pInput.ShowFilterBank += new EventHandler(Input_ShowFilterBank);
					pInput.HideFilterBank += new EventHandler(Input_HideFilterBank);
					m_lInputControls.Add(pInput);
					m_lInputs.Add(cInputs[n]);
					Controls.Add(pInput);
				}
			}
			Height = 27 + 24 * m_lInputControls.Count + 3;
			ResumeLayout();
			m_bRefreshing = bOldRefreshing;
		}

		// ---------------------------------------------------------------- 
		// events
		// ---------------------------------------------------------------- 

		/// <summary>
		/// Another input configuration resets the element's filters to that configuration's
		/// defaults and rebuilds the input rows; a filter bank shown from an old row is hidden.
		/// </summary>
		private void m_pConfig_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bRefreshing)
				return;
			// Read before the refresh disposes the rows, since afterwards no row is activated.
			bool bWasActivated = IsActivated;
			m_cDatabase.SetInputConfigAndFilters(m_cElement, m_pConfig_ComboBox.SelectedIndex);
			m_nActiveInput = -1;
			InternalRefresh();
			if (bWasActivated)
				Raise(HideFilterBank);
			// Raised after the rebuild, so handlers see the new rows.
			Raise(m_BoxInputConfigChanged);
		}

		/// <summary>
		/// A filter chosen from the list replaces the input's filter definition and ends an
		/// override of its sources' internal filters.
		/// </summary>
		private void Input_InputFilterChanged(object sender, EventArgs e)
		{
			InputFilterControl pInput = (InputFilterControl)sender;
			// The sender's index in m_lInputControls finds its BoxInput in the parallel list.
			BoxInput cInput = m_lInputs[m_lInputControls.IndexOf(pInput)];
			string sFilterDefKey;
			pInput.GetData(out sFilterDefKey);
			m_cElement.SetFilterDefKey(GetSourceIndex(cInput), sFilterDefKey);
			// The override is ended for every overridable source the box type knows, not only for
			// the first link's source.
			foreach (string sKey in cInput.GetOverridableKeys())
			{
				int nOther = m_cBoxType.Sources.FindByKey(sKey);
				if (nOther >= 0)
					m_cElement.ResetInternalFilterOverride(nOther);
			}
			// The row is given the new key with no override and no label, matching the reset
			// above.
			pInput.UpdateFilterSelection(sFilterDefKey, false, "");
			Raise(m_BoxInputFilterChanged);
		}

		private void Input_ShowFilterBank(object sender, EventArgs e)
		{
			m_nActiveInput = m_lInputControls.IndexOf((InputFilterControl)sender);
			// Switches this row on and every other row off.
			IsActivated = true;
			m_cFilterBankEditor.GenFilterBank = m_cElement.GetExternalFilter(GetSourceIndex(m_lInputs[m_nActiveInput]));
			// Assigned after the filter bank is handed over, so the editor's change notices reach
			// FilterBank_Changed and are passed on as BoxInputFilterChanged.
			m_cFilterBankEditor.OnFilterBankChangedEventHandler = new EventHandler(FilterBank_Changed);
			Raise(ShowFilterBank);
		}

		private void Input_HideFilterBank(object sender, EventArgs e)
		{
			// m_nActiveInput still names the old row here, but false switches every row off before
			// the index is cleared.
			IsActivated = false;
			m_nActiveInput = -1;
			Raise(HideFilterBank);
		}

		private void FilterBank_Changed(object sender, EventArgs e)
		{
			Raise(m_BoxInputFilterChanged);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.m_pConfig_Label = new System.Windows.Forms.Label();
			this.m_pConfig_ComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// m_pConfig_Label
			// 
			this.m_pConfig_Label.Location = new System.Drawing.Point(3, 3);
			this.m_pConfig_Label.Name = "m_pConfig_Label";
			this.m_pConfig_Label.Size = new System.Drawing.Size(66, 18);
			this.m_pConfig_Label.TabIndex = 0;
			this.m_pConfig_Label.Text = "Inputs";
			// 
			// m_pConfig_ComboBox
			// 
			this.m_pConfig_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pConfig_ComboBox.FormattingEnabled = true;
			this.m_pConfig_ComboBox.Location = new System.Drawing.Point(72, 0);
			this.m_pConfig_ComboBox.Name = "m_pConfig_ComboBox";
			this.m_pConfig_ComboBox.Size = new System.Drawing.Size(135, 21);
			this.m_pConfig_ComboBox.TabIndex = 1;
			this.m_pConfig_ComboBox.SelectedIndexChanged += new System.EventHandler(this.m_pConfig_ComboBox_SelectedIndexChanged);
			// 
			// BoxInputConfigControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pConfig_ComboBox);
			this.Controls.Add(this.m_pConfig_Label);
			this.Name = "BoxInputConfigControl";
			this.Size = new System.Drawing.Size(214, 102);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
