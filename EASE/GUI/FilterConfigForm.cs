/*
 * A modal dialog that lets the user edit a copy of a generic filter bank and returns it only when
 * OK is pressed. ShowForm restores the last window bounds, gives the editor control a deep copy,
 * lays out the controls and blocks in ShowDialog. The OK click sets a flag that ShowForm reads
 * after the dialog closes. Window bounds are kept in a static field shared by all instances.
 */
#region using...
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace EASE.GUI {
  /// <summary>
  /// Form for viewing and editing a generic filter bank.
  /// </summary>
  public class FilterConfigForm : System.Windows.Forms.Form {
    public enum DialogResult {
      FilterChanged,
      Cancelled
    }

    private static Rectangle lastBounds = new Rectangle();
    private bool filterAccepted = false;

    private System.ComponentModel.IContainer components;
    private GenFilterBankEditorControl genFilterBankEditorControl1;
    private System.Windows.Forms.Button cmd_ok;
    private System.Windows.Forms.Button cmd_cancel;
    private System.Windows.Forms.Panel control_panel;

    public FilterConfigForm() {
      InitializeComponent();
    }

    public FilterConfigForm.DialogResult ShowForm(
      ref ALSAZO.SignalProc.GenericFilterBank cGenFilter) {
      filterAccepted = false;
      // A zero height means no dialog has closed yet, so the designer's default placement is kept.
      if (lastBounds.Height != 0) {
        StartPosition = FormStartPosition.Manual;
        Left = lastBounds.Left;
        Top = lastBounds.Top;
        Width = lastBounds.Width;
        Height = lastBounds.Height;
      }
      // Editing a deep copy leaves the caller's bank untouched when the dialog is cancelled.
      genFilterBankEditorControl1.GenFilterBank = cGenFilter.CopyDeep();
      // Lays out the controls for the restored size before showing; the handler ignores its null
      // arguments.
      FilterConfigForm_Resize(null, null);
      ShowDialog();

      lastBounds = new Rectangle(Left, Top, Width, Height);

      if (filterAccepted) {
        // Replaces the caller's reference with the edited copy.
        cGenFilter = genFilterBankEditorControl1.GenFilterBank;
        return FilterConfigForm.DialogResult.FilterChanged;
      } return FilterConfigForm.DialogResult.Cancelled;
    }

    #region EventHandlers...
    private void cmd_ok_Click(object sender, EventArgs e) {
      this.filterAccepted = true;
      this.Close();
    }

    private void cmd_cancel_Click(object sender, EventArgs e) {
      this.Close();
    }

    private void FilterConfigForm_Resize(object sender, EventArgs e) {
      genFilterBankEditorControl1.Left = 0;
      genFilterBankEditorControl1.Top = 0;
      genFilterBankEditorControl1.Width = this.ClientRectangle.Width;
      genFilterBankEditorControl1.Height = this.ClientRectangle.Height - control_panel.Height;
      control_panel.Left = 0;
      control_panel.Top = genFilterBankEditorControl1.Top + genFilterBankEditorControl1.Height;
      control_panel.Width = this.ClientRectangle.Width;
      // The buttons straddle the centre. At width 466, OK's right edge is at 223 (Left 105), and
      // Cancel's Left is 242.
      cmd_ok.Left = (int)(0.48 * this.ClientRectangle.Width - cmd_ok.Width);
      cmd_cancel.Left = (int)(0.52 * this.ClientRectangle.Width);
    }
    #endregion

    #region Component Designer generated code...
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
        typeof(FilterConfigForm));
      this.cmd_ok = new System.Windows.Forms.Button();
      this.cmd_cancel = new System.Windows.Forms.Button();
      this.control_panel = new System.Windows.Forms.Panel();
      this.genFilterBankEditorControl1 = new GenFilterBankEditorControl();
      this.control_panel.SuspendLayout();
      this.SuspendLayout();
      // cmd_ok
      this.cmd_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.cmd_ok.Location = new System.Drawing.Point(45, 15);
      this.cmd_ok.Name = "cmd_ok";
      this.cmd_ok.Size = new System.Drawing.Size(118, 24);
      this.cmd_ok.TabIndex = 1;
      this.cmd_ok.Text = "OK";
      this.cmd_ok.UseVisualStyleBackColor = true;
      this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
      // cmd_cancel
      this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmd_cancel.Location = new System.Drawing.Point(169, 14);
      this.cmd_cancel.Name = "cmd_cancel";
      this.cmd_cancel.Size = new System.Drawing.Size(118, 24);
      this.cmd_cancel.TabIndex = 2;
      this.cmd_cancel.Text = "Cancel";
      this.cmd_cancel.UseVisualStyleBackColor = true;
      this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
      // control_panel
      this.control_panel.Controls.Add(this.cmd_cancel);
      this.control_panel.Controls.Add(this.cmd_ok);
      this.control_panel.Location = new System.Drawing.Point(0, 343);
      this.control_panel.Name = "control_panel";
      this.control_panel.Size = new System.Drawing.Size(338, 47);
      this.control_panel.TabIndex = 3;
      // genFilterBankEditorControl1
      this.genFilterBankEditorControl1.GenFilterBank = null;
      this.genFilterBankEditorControl1.Location = new System.Drawing.Point(0, -1);
      this.genFilterBankEditorControl1.Name = "genFilterBankEditorControl1";
      this.genFilterBankEditorControl1.OnFilterBankChangedEventHandler = null;
      this.genFilterBankEditorControl1.Size = new System.Drawing.Size(465, 338);
      this.genFilterBankEditorControl1.TabIndex = 0;
      // FilterConfigForm
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(466, 395);
      this.Controls.Add(this.control_panel);
      this.Controls.Add(this.genFilterBankEditorControl1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FilterConfigForm";
      this.Text = "Generic Filter Configuration";
      this.Resize += new System.EventHandler(this.FilterConfigForm_Resize);
      this.control_panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
