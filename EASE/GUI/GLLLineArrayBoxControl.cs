/*
 * Provides a Windows Forms control that edits one element of a line array configuration: its box
 * type, gain, splay angle to the neighbouring box, and, when expanded, its input setup through a
 * nested input configuration control. SetData must run before the user touches the control,
 * because it supplies the database, configuration, element index and frame flag that Update uses
 * to fill the three combo boxes. Every refill runs with mIsLocked set, so selection changes made
 * by code return early instead of writing back to the element. Changes made by the user write
 * directly into the shared Element object and then raise BoxTypeChanged or BoxSetupChanged.
 * Expanding, collapsing and filter bank requests from the nested control are forwarded through
 * this control's own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EASE.Base;
using EASE.Base.GLL;
using EASE.Base.Instance.ArrayBuilding;
using ALSAZO.Base.Generic;

namespace EASE.GUI
{
    /// <summary>
    /// LineArrayBox Control for Editing Line Array Boxes
    /// </summary>
    public class GLLLineArrayBoxControl : UserControl
    {
        //////////////////////////////////////////////////////////////////////////
        #region Constant

        private readonly double[] mGains = new double[] {0, -1, -2, -3, -4, -5, -6, -7, -8, -9, -10, -11, -12, -15, -18, -24, -30, -60, -90, -120, -150};

        #endregion


        #region Events

        /// <summary>
        /// Raised when the Box Type was changed
        /// </summary>
        [Description("Raised when the Box Type was changed")]
        public event EventHandler BoxTypeChanged;
        /// <summary>
        /// Raises the <see cref="BoxTypeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBoxTypeChanged(EventArgs e) {
            // The null check skips raising when nothing is subscribed. The other raisers below
            // follow the same pattern.
            if (BoxTypeChanged != null) {
                BoxTypeChanged(this, e);
            }
        }

        /// <summary>
        /// Raised when the Box Setup was changed
        /// </summary>
        [Description("Raised when the Box Setup was changed")]
        public event EventHandler BoxSetupChanged;
        /// <summary>
        /// Raises the <see cref="BoxSetupChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBoxSetupChanged(EventArgs e) {
            if (BoxSetupChanged != null) {
                BoxSetupChanged(this, e);
            }
        }

        /// <summary>
        /// Raised when the control was expanded or collapsed
        /// </summary>
        [Description("Raised when the control was expanded or collapsed")]
        public event EventHandler ExpandedStateChanged;
        /// <summary>
        /// Raises the <see cref="ExpandedStateChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnExpandedStateChanged(EventArgs e) {
            if (ExpandedStateChanged != null) {
                ExpandedStateChanged(this, e);
            }
        }

        /// <summary>
        /// Raised when the FilterBank should be shown
        /// </summary>
        [Description("Raised when the FilterBank should be shown")]
        public event EventHandler ShowFilterBank;
        /// <summary>
        /// Raises the <see cref="ShowFilterBank"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnShowFilterBank(EventArgs e) {
            if (ShowFilterBank != null) {
                ShowFilterBank(this, e);
            }
        }

        /// <summary>
        /// Raised when the Filter Bank should be hidden
        /// </summary>
        [Description("Raised when the Filter Bank should be hidden")]
        public event EventHandler HideFilterBank;
        /// <summary>
        /// Raises the <see cref="HideFilterBank"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnHideFilterBank(EventArgs e) {
            if (HideFilterBank != null) {
                HideFilterBank(this, e);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set while code fills or selects combo items, so that the SelectedIndexChanged handlers
        /// ignore those changes. Each method that sets it saves the previous value and restores it,
        /// so a nested call does not clear the lock early.
        /// </summary>
        private bool mIsLocked;
        private Database mDatabase;
        private GenSystemConfig mConfig;
        private int mElementIndex;
        /// <summary>
        /// Taken from mConfig.Elements, and changed in place by the handlers.
        /// </summary>
        private Element mElement;
        String mFrameKey = "";
        /// <summary>
        /// Read from the frame found by mFrameKey. It decides which vertical offsets Update gives
        /// to the controls.
        /// </summary>
        private bool mTypeFlown;
        private GenFilterBankEditorControl mGenFilterBankControl;
        private bool mIsExpanded;
        #endregion

        /// <summary>
        /// GUI Constructor
        /// </summary>
        public GLLLineArrayBoxControl() {
            // At this point mConfig and mDatabase are still null, so Update only sets the label to
            // "1:" and fixes the collapsed size.
            this.InitializeComponent();
            this.Update();
        }

        /// <summary>
        /// Initialise control with constructor-initialised components
        /// </summary>
        public void SetData(
            Database cpLibDatabase,
            GenSystemConfig cpConfig,
            int iElementIndex,
            GenFilterBankEditorControl cpGenFilterBankControl)
        {
            // All four values are kept for later refills and handlers. mElement and the frame's
            // TypeFlown are looked up once here, so a later change of element index or frame needs
            // another SetData call.
            mDatabase = cpLibDatabase;
            mConfig = cpConfig;
            mElementIndex = iElementIndex;
            mElement = mConfig.Elements[mElementIndex];
            mFrameKey = mConfig.GetFrameKey();
            mTypeFlown = mDatabase.Frames.GetItemByKey(mFrameKey).TypeFlown;
            mGenFilterBankControl = cpGenFilterBankControl;
            this.Update();
        }

        /// <summary>
        /// Returns the location if the Box Type combo box
        /// </summary>
        public Point GetBoxTypeComboLocation() {
            return cmbBoxType.Location;
        }

        /// <summary>
        /// Returns the size of the Box Type combo box
        /// </summary>
        public Size GetBoxTypeComboSize() {
            return cmbBoxType.Size;
        }

        /// <summary>
        /// Returns true if the control is in expanded state;
        /// </summary>
        public bool Expanded {
            get { return mIsExpanded; }
        }

        /// <summary>
        /// Passes straight through to the nested input configuration control. When the control
        /// collapses, this flag decides whether HideFilterBank is raised.
        /// </summary>
        public bool IsActivated {
            get { return cpBoxInputConfigControl.IsActivated; }
            set { cpBoxInputConfigControl.IsActivated = value; }
        }

        /// <summary>
        /// Find the index where the value is closest
        /// </summary>
        private int FindClosestValue(double[] da, double dValue) {
            // Starts from the first entry and replaces it only on a strictly smaller distance, so
            // a tie keeps the earlier index. An empty array returns 0. For example, with mGains
            // and -13.4, -12 (index 12) is 1.4 away and -15 is 1.6 away, so the result is 12. A
            // value of -13.5 ties and also gives 12.
            int iIndex = 0;
            for (int i = 1; i < da.Length; i++) {
                if (Math.Abs(dValue - da[i]) < Math.Abs(dValue - da[iIndex])) {
                    iIndex = i;
                }
            }
            return iIndex;
        }

        /// <summary>
        /// Updates the display to reflect the current Element
        /// </summary>
        private void Update() {
            bool _isLocked = mIsLocked;
            this.mIsLocked = true;
            // Integer addition runs before the string concatenation, so element index 0 shows as
            // "1:".
            lblElementIndexLabel.Text = mElementIndex + 1 + ":";
            if (mConfig != null && mDatabase != null) {
                UpdateBoxTypes();
                UpdateConnections();
                UpdateGains();
                int nTop = 0;
                int nLabelTop = 5;
                // A flown frame keeps the designer layout, with the connection combo at top 0 and
                // the other controls at 5. Otherwise the two offsets swap.
                if (!mTypeFlown) {
                    nTop = 5;
                    nLabelTop = 0;
                }
                cmbConnections.Top = nTop;
                lblElementIndexLabel.Top = nLabelTop;
                cmbBoxType.Top = nLabelTop;
                cmbGains.Top = nLabelTop;
                btnOutputConfigGainConnect.Top = nLabelTop;
            }
            // Runs whether or not the data is set, so the constructor also gets a valid size.
            this.UpdateSize();
            this.mIsLocked = _isLocked;
        }

        /// <summary>
        /// Updates the box types
        /// </summary>
        private void UpdateBoxTypes() {
            bool _isLocked = mIsLocked;
            mIsLocked = true;
            List<string> boxTypesLabelsList;
            string strCurrentBoxtypeLabel;
            //Setup Combo Box
            this.GetProposedBoxTypes(out boxTypesLabelsList, out strCurrentBoxtypeLabel);
            this.PopulateBoxTypesCombo(boxTypesLabelsList, strCurrentBoxtypeLabel);
            mIsLocked = _isLocked;
        }

        private void GetProposedBoxTypes(out List<string> cpBoxTypeLabels, out string strCurrentBoxtypeLabel) {
            // 1st, find out about box positions
            string strPreviousStackBoxType;
            // The second out value is the key of the element at this index. The first is the box
            // type of the element before it. Both feed the compatibility search below.
            mConfig.GetPrevNext(mElementIndex, out strPreviousStackBoxType, out strCurrentBoxtypeLabel);
            var cpMechDB = new EASE.Base.Instance.MechanicalDatabase(mDatabase, mFrameKey);
            var cpLogic = new BoxSequenceLogic(cpMechDB, new MaximumLengthCalculator(cpMechDB));
            // The second argument counts the elements from this one to the end of the list. For
            // example, 8 elements and index 2 give 6.
            cpBoxTypeLabels = cpLogic.FindCompatibleBoxTypesForSecondPosition(strPreviousStackBoxType, mConfig.Elements.Count - mElementIndex);
        }

        /// <summary>
        /// Populates the BoxType combo
        /// </summary>
        private void PopulateBoxTypesCombo(List<string> cpBoxTypeLabels, string strCurrentBoxtypeLabel) {
            List<int> cpBoxTypeIndices;
            int iSelectedIndex;
            // The labels are turned into database indices before the lock is taken, because that
            // step does not touch any combo.
            GetBoxTypeIndices(cpBoxTypeLabels, strCurrentBoxtypeLabel, out cpBoxTypeIndices, out iSelectedIndex);
            bool _isLocked = mIsLocked;
            mIsLocked = true;
            cmbBoxType.Items.Clear();
            for (int i = 0; i < cpBoxTypeIndices.Count; i++) {
                string strLabel = mDatabase.BoxTypes[cpBoxTypeIndices[i]].Label;
                cmbBoxType.Items.Add(strLabel);
            }
            // The Tag holds database indices parallel to the items, so
            // cmbBoxType_SelectedIndexChanged can map a combo position back to a BoxTypes index.
            cmbBoxType.Tag = new ArrayList(cpBoxTypeIndices);
            // If the current box type is not among the proposals, item 0 is selected, but the
            // element itself is not changed. An empty proposal list would leave no item for index
            // 0.
            cmbBoxType.SelectedIndex = iSelectedIndex;
            // The tooltip shows the full selected label, which may be wider than the 76-pixel
            // combo.
            mtpBoxTypes.SetToolTip(cmbBoxType, cmbBoxType.Text);
            mtpBoxTypes.ShowAlways = true;
            mIsLocked = _isLocked;
        }

        /// <summary>
        /// Converts the box type keys into database indices and finds the position of the current box type
        /// </summary>
        private void GetBoxTypeIndices(List<string> cpBoxTypeLabels, string strCurrentBoxtypeLabel, out List<int> cpBoxTypeIndices, out int iSelectedIndex) {
            iSelectedIndex = 0;
            cpBoxTypeIndices = new List<int>();
            for (int i = 0; i < cpBoxTypeLabels.Count; i++) {
                cpBoxTypeIndices.Add(mDatabase.BoxTypes.FindByKey(cpBoxTypeLabels[i]));
                // When a label appears more than once, the last match decides the selected
                // position.
                if (cpBoxTypeLabels[i] == strCurrentBoxtypeLabel) {
                    iSelectedIndex = cpBoxTypeIndices.Count - 1;
                }
            }
        }

        /// <summary>
        /// Returns the Index of the Connector relevant for the target position
        /// </summary>
        /// <returns>Connector Index or -1 for invalid Index</returns>
        private int GetConnectorIndexForPosition(int ePosition) {
            string strPreviousStackBoxTypeKey, strNextStackBoxTypeKey;
            mConfig.GetPrevNext(ePosition, out strPreviousStackBoxTypeKey, out strNextStackBoxTypeKey);
            // The connector is chosen by the box type keys on both sides of the position within
            // the current frame. Because of this, it has to be looked up again after a box type
            // changes.
            return mDatabase.FindConnector(strPreviousStackBoxTypeKey, strNextStackBoxTypeKey, mFrameKey);
        }

        /// <summary>
        /// Updates the Connectors Combo
        /// </summary>
        private void UpdateConnections() {
            bool _isLocked = mIsLocked;
            mIsLocked = true;
            {
                cmbConnections.Items.Clear();
                int nConnectorIndex = GetConnectorIndexForPosition(mElementIndex);
                // If no connector fits the neighbours, the combo stays empty and no angle is
                // selected.
                if (nConnectorIndex >= 0) {
                    for (int i = 0; i < ((ObjectLSCBuffer<LabeledValueD>)mDatabase.Connectors[nConnectorIndex].Angles).Count; i++) {
                        cmbConnections.Items.Add(((ObjectLSCBuffer<LabeledValueD>)mDatabase.Connectors[nConnectorIndex].Angles)[i].Label);
                    }
                    // The selection comes from the element's stored splay angle as interpreted by
                    // the connector, not from any earlier selection in the combo.
                    cmbConnections.SelectedIndex = mDatabase.Connectors[nConnectorIndex].FindConnectorAngle(mElement.SplayAngle);
                }
            }
            mIsLocked = _isLocked;
        }

        /// <summary>
        /// Updates the Gains Combo
        /// </summary>
        private void UpdateGains() {
            bool _isLocked = mIsLocked;
            mIsLocked = true;
            {
                cmbGains.Items.Clear();
                for (int i = 0; i < mGains.Length; i++) {
                    cmbGains.Items.Add(mGains[i].ToString());
                }
                // A stored gain that is not in the table is shown as its nearest entry. The
                // element keeps its exact value until the user picks a gain.
                int iClosestValueIndex = FindClosestValue(mGains, mElement.Gain);
                cmbGains.SelectedIndex = iClosestValueIndex;
            }
            mIsLocked = _isLocked;
        }

        private void btnExpandOutputConfiguraton_Click(object sender, EventArgs e) {
            mIsExpanded = !mIsExpanded;
            btnOutputConfigGainConnect.Text = (mIsExpanded) ? ">" : "<";
            if (!mIsExpanded) {
                // When the control collapses, a filter bank opened by the active nested control is
                // asked to hide, since its editor is no longer visible.
                if (cpBoxInputConfigControl.IsActivated) {
                    OnHideFilterBank(EventArgs.Empty);
                }
            }
            else {
                // The nested control gets the current element only when the control expands, so it
                // shows up-to-date data each time it opens.
                cpBoxInputConfigControl.SetData(mDatabase, mElement, mGenFilterBankControl);
            }
            UpdateSize();
            OnExpandedStateChanged(EventArgs.Empty);
        }

        private void cmbGains_SelectedIndexChanged(object sender, EventArgs e) {
            if (mIsLocked) {
                return;
            }
            // Items were added in mGains order, so the selected index reads the matching dB value.
            mElement.Gain = mGains[cmbGains.SelectedIndex];
            OnBoxSetupChanged(EventArgs.Empty);
        }

        private void cmbConnections_SelectedIndexChanged(object sender, EventArgs e) {
            if (mIsLocked) {
                return;
            }
            // The connector is looked up again so the index matches the list that
            // UpdateConnections last put into the combo. BoxSetupChanged is raised even when no
            // connector is found and the angle stays unchanged.
            int nConnectorIndex = this.GetConnectorIndexForPosition(mElementIndex);
            if (nConnectorIndex >= 0) {
                int iConnectorAngleIndex = cmbConnections.SelectedIndex;
                mElement.SplayAngle = ((ObjectLSCBuffer<LabeledValueD>)mDatabase.Connectors[nConnectorIndex].Angles)[iConnectorAngleIndex].Value;
            }
            OnBoxSetupChanged(EventArgs.Empty);
        }

        private void cmbBoxType_SelectedIndexChanged(object sender, EventArgs e) {
            if (mIsLocked) {
                return;
            }
            // Converts the combo position into a database index through the list stored in Tag by
            // PopulateBoxTypesCombo.
            int iIndex = (int)((ArrayList)cmbBoxType.Tag)[cmbBoxType.SelectedIndex];
            int value = iIndex;
            this.SetBoxType(value);
            OnBoxTypeChanged(EventArgs.Empty);
        }

        private void SetBoxType(int iIndex) {
            // The element gets the new key together with that box type's source count.
            mElement.SetBoxType(mDatabase.BoxTypes[iIndex].Key, mDatabase.BoxTypes[iIndex].Sources.Count);
            //obtain angle
            int ePosition = mElementIndex;
            // The neighbour pair has changed, so the connector is found again. The angle is
            // replaced by the list entry at the index FindConnectorAngle returns, which makes
            // SplayAngle a value the new connector offers.
            int nConnectorIndex = this.GetConnectorIndexForPosition(ePosition);
            if (nConnectorIndex >= 0) {
                int eAngleIndex = mDatabase.Connectors[nConnectorIndex].FindConnectorAngle(mElement.SplayAngle);
                mElement.SplayAngle = ((ObjectLSCBuffer<LabeledValueD>)mDatabase.Connectors[nConnectorIndex].Angles)[eAngleIndex].Value;
            }
            // Default input settings and filters are applied last, after the box type and angle
            // are already set on the element.
            mDatabase.SetDefaultInputConfigAndFilters(mElement);
        }

        private void cpBoxInputConfigElement_BoxInputFilterChanged(object sender, EventArgs e) {
            OnBoxSetupChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Wired to the nested control's BoxInputConfigChanged. It resizes the control and reports
        /// both a layout change and a setup change.
        /// </summary>
        private void cpBoxInputConfigControl_ExpandedStateChanged(object sender, EventArgs e) {
            UpdateSize();
            OnExpandedStateChanged(EventArgs.Empty);
            OnBoxSetupChanged(EventArgs.Empty);
        }

        private void UpdateSize() {
            if (mIsExpanded) {
                // The expanded height reaches just below the nested control. With the designer
                // values, top 30 plus height 104 plus 3 gives 137, which matches the designer
                // size.
                this.Height = cpBoxInputConfigControl.Top + cpBoxInputConfigControl.Height + 3;
            }
            else {
                // The collapsed height shows only the single row of combos and the button.
                this.Height = 29;
            }
            // The width ends 4 pixels past the connection combo. With the designer values, 191
            // plus 45 plus 4 gives 240.
            this.Width = cmbConnections.Left + cmbConnections.Width + 4;
        }

        /// <summary>
        /// This is attached to this control's own Resize event, despite its name, so any outside
        /// change of size is replaced by the computed size.
        /// </summary>
        private void cpBoxInputConfigControl_Resize(object sender, EventArgs e) {
            this.UpdateSize();
        }

        private void cpBoxInputConfigControl_ShowFilterBank(object sender, EventArgs e) {
            OnShowFilterBank(EventArgs.Empty);
        }

        private void cpBoxInputConfigControl_HideFilterBank(object sender, EventArgs e) {
            OnHideFilterBank(EventArgs.Empty);
        }

        #region Windows Form Designer generated code
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Components
        /// <summary>
        /// Holds the tooltip so it is disposed together with this control in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOutputConfigGainConnect;
        private System.Windows.Forms.ComboBox cmbBoxType;
        private System.Windows.Forms.ComboBox cmbConnections;
        private System.Windows.Forms.ComboBox cmbGains;
        private System.Windows.Forms.Label lblElementIndexLabel;
        /// <summary>
        /// A nested editor whose BoxInputConfigChanged, BoxInputFilterChanged, ShowFilterBank and
        /// HideFilterBank events are routed to the handlers above.
        /// </summary>
        private BoxInputConfigControl cpBoxInputConfigControl;
        private System.Windows.Forms.ToolTip mtpBoxTypes;
        #endregion

        /// <summary>
        /// Required method for Designer support - 
        /// do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnOutputConfigGainConnect = new System.Windows.Forms.Button();
            this.cmbBoxType = new System.Windows.Forms.ComboBox();
            this.cmbConnections = new System.Windows.Forms.ComboBox();
            this.cmbGains = new System.Windows.Forms.ComboBox();
            this.lblElementIndexLabel = new System.Windows.Forms.Label();
            this.mtpBoxTypes = new System.Windows.Forms.ToolTip(this.components);
            this.cpBoxInputConfigControl = new EASE.GUI.BoxInputConfigControl();
            this.SuspendLayout();
            // 
            // btnOutputConfigGainConnect
            // 
            this.btnOutputConfigGainConnect.Location = new System.Drawing.Point(25, 5);
            this.btnOutputConfigGainConnect.Name = "btnOutputConfigGainConnect";
            this.btnOutputConfigGainConnect.Size = new System.Drawing.Size(28, 20);
            this.btnOutputConfigGainConnect.TabIndex = 0;
            this.btnOutputConfigGainConnect.Text = "<";
            this.btnOutputConfigGainConnect.UseVisualStyleBackColor = true;
            this.btnOutputConfigGainConnect.Click += new System.EventHandler(this.btnExpandOutputConfiguraton_Click);
            // 
            // cmbBoxType
            // 
            this.cmbBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxType.FormattingEnabled = true;
            this.cmbBoxType.Location = new System.Drawing.Point(59, 5);
            this.cmbBoxType.Name = "cmbBoxType";
            this.cmbBoxType.Size = new System.Drawing.Size(76, 21);
            this.cmbBoxType.TabIndex = 1;
            this.cmbBoxType.SelectedIndexChanged += new System.EventHandler(this.cmbBoxType_SelectedIndexChanged);
            // 
            // cmbConnections
            // 
            this.cmbConnections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnections.FormattingEnabled = true;
            this.cmbConnections.Location = new System.Drawing.Point(191, 0);
            this.cmbConnections.Name = "cmbConnections";
            this.cmbConnections.Size = new System.Drawing.Size(45, 21);
            this.cmbConnections.TabIndex = 3;
            this.cmbConnections.SelectedIndexChanged += new System.EventHandler(this.cmbConnections_SelectedIndexChanged);
            // 
            // cmbGains
            // 
            this.cmbGains.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGains.FormattingEnabled = true;
            this.cmbGains.Location = new System.Drawing.Point(141, 5);
            this.cmbGains.Name = "cmbGains";
            this.cmbGains.Size = new System.Drawing.Size(44, 21);
            this.cmbGains.TabIndex = 2;
            this.cmbGains.SelectedIndexChanged += new System.EventHandler(this.cmbGains_SelectedIndexChanged);
            // 
            // lblElementIndexLabel
            // 
            this.lblElementIndexLabel.Location = new System.Drawing.Point(2, 5);
            this.lblElementIndexLabel.Name = "lblElementIndexLabel";
            this.lblElementIndexLabel.Size = new System.Drawing.Size(25, 20);
            this.lblElementIndexLabel.TabIndex = 19;
            this.lblElementIndexLabel.Text = "1:";
            this.lblElementIndexLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cpBoxInputConfigControl
            // 
            this.cpBoxInputConfigControl.IsActivated = false;
            this.cpBoxInputConfigControl.Location = new System.Drawing.Point(25, 30);
            this.cpBoxInputConfigControl.Name = "cpBoxInputConfigControl";
            this.cpBoxInputConfigControl.OnBoxInputConfigChangedEventHandler = null;
            this.cpBoxInputConfigControl.OnBoxInputFilterChangedEventHandler = null;
            this.cpBoxInputConfigControl.Size = new System.Drawing.Size(214, 104);
            this.cpBoxInputConfigControl.TabIndex = 4;
            this.cpBoxInputConfigControl.BoxInputConfigChanged += new System.EventHandler(this.cpBoxInputConfigControl_ExpandedStateChanged);
            this.cpBoxInputConfigControl.BoxInputFilterChanged += new System.EventHandler(this.cpBoxInputConfigElement_BoxInputFilterChanged);
            this.cpBoxInputConfigControl.ShowFilterBank += new System.EventHandler(this.cpBoxInputConfigControl_ShowFilterBank);
            this.cpBoxInputConfigControl.HideFilterBank += new System.EventHandler(this.cpBoxInputConfigControl_HideFilterBank);
            // 
            // GLLLineArrayBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cpBoxInputConfigControl);
            this.Controls.Add(this.btnOutputConfigGainConnect);
            this.Controls.Add(this.cmbBoxType);
            this.Controls.Add(this.cmbConnections);
            this.Controls.Add(this.cmbGains);
            this.Controls.Add(this.lblElementIndexLabel);
            this.Name = "GLLLineArrayBoxControl";
            this.Size = new System.Drawing.Size(240, 137);
            this.Resize += new System.EventHandler(this.cpBoxInputConfigControl_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
