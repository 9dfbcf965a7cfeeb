/*
 * A collapsible row for one loudspeaker box: a header with an expand button and the box label, and
 * a BoxInputConfigControl below it. SetData hands in the database, the system config and a shared
 * filter bank editor. The child is bound to the config element at m_nBoxIndex only when the row is
 * expanded. Child events are passed upward as BoxSetupChanged, ExpandedStateChanged,
 * ShowFilterBank and HideFilterBank. Each expand, collapse or child config change resizes the row
 * before listeners are notified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EASE.GUI.Config
{
	public class GLLLoudspeakerBoxControl : UserControl
	{
		/// <summary>
		/// Set to true while UpdateControls runs and then restored to its prior value, so a nested
		/// call does not clear it early.
		/// </summary>
		private bool m_bUpdating;
		private EASE.Base.GLL.Database m_cDatabase;
		private EASE.Base.GLL.GenSystemConfig m_cConfig;
		private int m_nBoxIndex;
		private GenFilterBankEditorControl m_cFilterBankControl;
		private bool m_bExpanded;
		/// <summary>
		/// Backing delegates for the four public events; the custom add and remove accessors only
		/// combine into these.
		/// </summary>
		private EventHandler m_BoxSetupChanged;
		private EventHandler m_ExpandedStateChanged;
		private EventHandler m_ShowFilterBank;
		private EventHandler m_HideFilterBank;
		private IContainer components;
		private BoxInputConfigControl boxInputConfigControl;
		private Button expandButtion;
		private Label boxLabelLabel;

		[Description("Raised when the Box Setup was changed")]
		public event EventHandler BoxSetupChanged
		{
			add
			{
				m_BoxSetupChanged += value;
			}
			remove
			{
				m_BoxSetupChanged -= value;
			}
		}

		protected virtual void OnBoxSetupChanged(EventArgs e)
		{
			if (m_BoxSetupChanged == null)
				return;
			this.m_BoxSetupChanged((object) this, e);
		}

		[Description("Raised when the control was expanded or collapsed")]
		public event EventHandler ExpandedStateChanged
		{
			add
			{
				m_ExpandedStateChanged += value;
			}
			remove
			{
				m_ExpandedStateChanged -= value;
			}
		}

		protected virtual void OnExpandedStateChanged(EventArgs e)
		{
			if (this.m_ExpandedStateChanged == null)
				return;
			this.m_ExpandedStateChanged((object) this, e);
		}

		[Description("Raised when the FilterBank should be shown")]
		public event EventHandler ShowFilterBank
		{
			add
			{
				m_ShowFilterBank += value;
			}
			remove
			{
				m_ShowFilterBank -= value;
			}
		}

		protected virtual void OnShowFilterBank(EventArgs e)
		{
			if (m_ShowFilterBank == null)
				return;
			this.m_ShowFilterBank((object) this, e);
		}

		[Description("Raised when the Filter Bank should be hidden")]
		public event EventHandler HideFilterBank
		{
			add
			{
				m_HideFilterBank += value;
			}
			remove
			{
				m_HideFilterBank -= value;
			}
		}

		protected virtual void OnHideFilterBank(EventArgs e)
		{
			if (this.m_HideFilterBank == null)
				return;
			m_HideFilterBank((object) this, e);
		}

		public GLLLoudspeakerBoxControl()
		{
			InitializeComponent();
			// This runs before SetData, so only the size is applied; with m_bExpanded false the
			// designer height of 137 shrinks to the collapsed 240 by 26.
			UpdateControls();
		}

		/// <summary>
		/// Call this before expanding, because UpdateExpandedState reads m_cConfig.Elements. The
		/// expanded state is left as it is.
		/// </summary>
		public void SetData(EASE.Base.GLL.Database cpLibDatabase, EASE.Base.GLL.GenSystemConfig cpConfig, GenFilterBankEditorControl cpGenFilterBankControl)
		{
			m_cDatabase = cpLibDatabase;
			m_cConfig = cpConfig;
			m_cFilterBankControl = cpGenFilterBankControl;
			UpdateControls();
		}

		/// <summary>
		/// The setter always runs UpdateExpandedState, even when the value is unchanged, so each
		/// set rebinds the child and raises ExpandedStateChanged.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return m_bExpanded;
			}
			set
			{
				m_bExpanded = value;
				UpdateExpandedState();
			}
		}

		public bool IsActivated
		{
			get
			{
				return this.boxInputConfigControl.IsActivated;
			}
			set
			{
				boxInputConfigControl.IsActivated = value;
			}
		}

		private void UpdateControls()
		{
			bool bWasUpdating = this.m_bUpdating;
			this.m_bUpdating = true;
			// The label is filled only once both the config and the database are set.
			if (this.m_cConfig != null && this.m_cDatabase != null)
				boxLabelLabel.Text = this.m_cDatabase.BoxTypes[this.m_nBoxIndex].Label;
			this.UpdateSize();
			this.m_bUpdating = bWasUpdating;
		}

		private void UpdateExpandedState()
		{
			this.expandButtion.Text = !this.m_bExpanded ? "▲" : "▼";
			// Expanding rebinds the child to its config element; collapsing while the child is
			// activated raises HideFilterBank.
			if (this.m_bExpanded)
				this.boxInputConfigControl.SetData(this.m_cDatabase, this.m_cConfig.Elements[this.m_nBoxIndex], this.m_cFilterBankControl);
			else if (this.IsActivated)
				this.OnHideFilterBank(EventArgs.Empty);
			this.UpdateSize();
			this.OnExpandedStateChanged(EventArgs.Empty);
		}

		private void ExpandCollapseButton_Click(object sender, EventArgs e)
		{
			m_bExpanded = !m_bExpanded;
			UpdateExpandedState();
		}

		private void Setup_Changed(object sender, EventArgs e)
		{
			OnBoxSetupChanged(EventArgs.Empty);
		}

		/// <summary>
		/// A child config change can alter the child's height, so the row is resized and both
		/// layout and setup listeners are told.
		/// </summary>
		private void BoxInputConfig_Changed(object sender, EventArgs e)
		{
			this.UpdateSize();
			this.OnExpandedStateChanged(EventArgs.Empty);
			OnBoxSetupChanged(EventArgs.Empty);
		}

		/// <summary>
		/// When collapsed, both width and height are fixed; when expanded, only the height is set,
		/// to the child's bottom plus 3, e.g. Top 27 and Height 102 give 132.
		/// </summary>
		private void UpdateSize()
		{
			if (!this.m_bExpanded)
				this.Size = new Size(240, 26);
			else
				this.Height = this.boxInputConfigControl.Top + this.boxInputConfigControl.Height + 3;
		}

		private void GLLLoudspeakerBoxControl_Resize(object sender, EventArgs e)
		{
			UpdateSize();
		}

		private void BoxInputConfig_OnShowFilterBankHandler(object sender, EventArgs e)
		{
			OnShowFilterBank(EventArgs.Empty);
		}

		private void BoxInputConfig_OnHideFilterBankHandler(object sender, EventArgs e)
		{
			OnHideFilterBank(EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.boxInputConfigControl = new BoxInputConfigControl();
			this.expandButtion = new Button();
			this.boxLabelLabel = new Label();
			this.SuspendLayout();
			this.boxInputConfigControl.IsActivated = false;
			this.boxInputConfigControl.Location = new Point(25, 27);
			this.boxInputConfigControl.Name = "boxInputConfigControl";
			this.boxInputConfigControl.OnBoxInputConfigChangedEventHandler = null;
			this.boxInputConfigControl.OnBoxInputFilterChangedEventHandler = null;
			this.boxInputConfigControl.Size = new Size(214, 102);
			this.boxInputConfigControl.TabIndex = 28;
			this.boxInputConfigControl.BoxInputFilterChanged += new EventHandler(this.Setup_Changed);
			this.boxInputConfigControl.BoxInputConfigChanged += new EventHandler(this.BoxInputConfig_Changed);
			this.boxInputConfigControl.HideFilterBank += new EventHandler(this.BoxInputConfig_OnHideFilterBankHandler);
			this.boxInputConfigControl.ShowFilterBank += new EventHandler(this.BoxInputConfig_OnShowFilterBankHandler);
			this.expandButtion.Location = new Point(25, 0);
			this.expandButtion.Name = "expandButtion";
			this.expandButtion.Size = new Size(28, 21);
			this.expandButtion.TabIndex = 27;
			this.expandButtion.Text = "▲";
			this.expandButtion.UseVisualStyleBackColor = true;
			this.expandButtion.Click += new EventHandler(this.ExpandCollapseButton_Click);
			this.boxLabelLabel.BorderStyle = BorderStyle.FixedSingle;
			this.boxLabelLabel.Location = new Point(59, 0);
			this.boxLabelLabel.Name = "boxLabelLabel";
			this.boxLabelLabel.Size = new Size(176, 21);
			this.boxLabelLabel.TabIndex = 29;
			this.boxLabelLabel.Text = "Box";
			this.boxLabelLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add((Control) this.boxLabelLabel);
			this.Controls.Add((Control) this.boxInputConfigControl);
			this.Controls.Add((Control) this.expandButtion);
			this.Name = "GLLLoudspeakerBoxControl";
			this.Size = new Size(240, 137);
			this.Resize += new EventHandler(this.GLLLoudspeakerBoxControl_Resize);
			this.ResumeLayout(false);
		}
	}
}
