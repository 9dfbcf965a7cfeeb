using System;
using System.Windows.Forms;

using EASE.Base.GLL;

namespace EASE.GUI
  {
  /// <summary>
  /// The GLL info form.
  /// 
  /// This form prints info about the measurement system defined by a GenSystem instance.
  /// </summary>
  public class GLLInfoForm : Form
    {
    public GLLInfoForm()
      {
      // Builds the controls with placeholder texts; they show real values only after ShowForm
      // fills them.
      InitializeComponent();
      }

    /// <summary>
    /// Arranges all items in the form.
    /// 
    /// Called by the resize event. The form's buttons and static text elements are arranged in an automated,
    /// size-dependent manner.
    /// </summary>
    private void ArrangeItems()
      {
      // The four arrays are read by the same index as one row each, a caption from this group and
      // a value from the next, so they must keep the same length and order.
      Label[] CaArrangeGroup1 = new Label[] { labelTitle, label_Version, label_Company, label_Copyright, label_Support, label_Website, label_WebsiteValue, label_Email, label_License };
      Label[] CaArrangeGroup2 = new Label[] { label_Title, label_VersionValue, label_CompanyValue, label_InfoText, label_CopyrightValue, label_SupportValue, linkLabel_Website, label_EmailValue, label_LicenseValue };
      // A row with 1.0 may grow into all vertical space left over below it; a row with 0.0 keeps a
      // single text line.
      double[] CaMultipliers = new double[] { 0.0, 0.0, 0.0, 1.0, 1.0, 1.0, 0.0, 0.0, 1.0 };
      int[] CaMarging = new int[] { 7, 2, 2, 7, 7, 7, 7, 2, 7 };

      // Compute internal sizes and positions...
      System.Drawing.SizeF CMySizeF = CpPanel.CreateGraphics().MeasureString(GLLText.Get(20469), CpPanel.Font);
      // One row's base height is the measured height of a sample text in the panel font plus 2
      // pixels.
      int CMyBoxHeight = (int)CMySizeF.Height + 2;
      int CMyValueWidth = 100;
      int CMyInsideMargin = 5;

      // Set panel border values...
      CpPanel.Left = CMyInsideMargin;
      CpPanel.Top = CMyInsideMargin;
      CpPanel.Width = this.ClientRectangle.Width - 2*CMyInsideMargin;
      // The main panel fills the client area minus the inner margin on each side and the button
      // panel's height.
      CpPanel.Height = this.ClientRectangle.Height - CpButtonPanel.Height - 2*CMyInsideMargin;

      // Set button panel border values...
      CpButtonPanel.Left = 0;
      CpButtonPanel.Top = CpPanel.Top + CpPanel.Height;
      CpButtonPanel.Width = CpPanel.Width;

      // Do arrange main items...
      for (int i=0; i<CaArrangeGroup1.Length; i++)
        {
        CaArrangeGroup1[i].Left = 0;

        // The first row sits one margin below the top. Each later row starts below the previous
        // value label's actual height, so a tall value label pushes all later rows down.
        if (i == 0)
          CaArrangeGroup1[0].Top = CaMarging[0];
        else
          CaArrangeGroup1[i].Top = CaArrangeGroup2[i-1].Top + CaArrangeGroup2[i-1].Height + CaMarging[i];

        CaArrangeGroup1[i].Width = CMyValueWidth;
        CaArrangeGroup1[i].Height = CMyBoxHeight;

        CaArrangeGroup2[i].Left = CaArrangeGroup1[i].Left + CaArrangeGroup1[i].Width + CMyInsideMargin;
        CaArrangeGroup2[i].Top = CaArrangeGroup1[i].Top;
        CaArrangeGroup2[i].Width = CpPanel.ClientRectangle.Width - CaArrangeGroup2[i].Left;

        // Compute height of last item...
        int CMyLastItemsHeight = (CaArrangeGroup2.Length - i)*CMyBoxHeight;
        for (int j=i+1; j<CaArrangeGroup1.Length; j++)
          CMyLastItemsHeight += CaMarging[j];

        int CMyLastTop = CpPanel.ClientRectangle.Height - CMyLastItemsHeight - CaArrangeGroup2[i].Top;
        int CMyMinHeight = CMyBoxHeight + (int)(CaMultipliers[i]*CMyLastTop);
        // Measures the value text wrapped at the label's width to get the height the text needs.
        CMySizeF = CaArrangeGroup2[i].CreateGraphics().MeasureString(CaArrangeGroup2[i].Text, CaArrangeGroup2[i].Font, CaArrangeGroup2[i].Width);

        int CMyMinHeightByMeasureString = (int)CMySizeF.Height + 2;
        // The smaller height wins, so a growing row takes only as much spare space as its wrapped
        // text needs. In the example, 15+115 = 130 is cut to the measured height if that is less.
        if (CMyMinHeight > CMyMinHeightByMeasureString)
          CMyMinHeight = CMyMinHeightByMeasureString;
        CaArrangeGroup2[i].Height = CMyMinHeight;
        }

      // Do arrange items of button panel (just the OK button)...
      CpButton.Left = (CpButtonPanel.ClientRectangle.Width - CpButton.Width)/2;
      }

    /// <summary>
    /// Shows the dialog.
    /// 
    /// The given GenSystem instance is used to set all information strings.
    /// </summary>
    /// <param name="cGenSystem">The system to display.</param>
    public void ShowForm(GenSystem cGenSystem)
      {
      label_Title.Text = cGenSystem.Label;
      // The version is formatted with a format string taken from the text table.
      label_VersionValue.Text = cGenSystem.Version.ToString(GLLText.Get(20470));
      label_CompanyValue.Text = cGenSystem.Company;
      label_InfoText.Text = cGenSystem.InfoText;
      label_CopyrightValue.Text = cGenSystem.CopyrightText; 
      label_SupportValue.Text = cGenSystem.SupportText;
      linkLabel_Website.Text = cGenSystem.WebsiteText;
      label_EmailValue.Text = cGenSystem.EmailText;
      // This default text stays unless the file checksum matched after loading.
      label_LicenseValue.Text = GLLText.Get(20477);

      // Write license info...
      if (cGenSystem.FileCheckSumMatchAfterLoad)
        {
        // Two blank lines separate this company authorization line from the next block.
        string CMyLicenseInfos = GLLText.Get(20429) + (cGenSystem.IsAuthorizedByCompany() ? GLLText.Get(20272) + cGenSystem.Company : GLLText.Get(20271)) + System.Environment.NewLine + System.Environment.NewLine;
        string CMyLicencingCompany = "";
        // Takes the company of the first authorization entry flagged as certified-lab authorized.
        // If no entry has that flag, the name stays empty.
        if (cGenSystem.IsAuthorizedByCertifiedLab)
          {
          for (int i=0; i<cGenSystem.AuthorizationInfos.Count; i++)
            {
            if (cGenSystem.AuthorizationInfos[i].IsAuthorizedByCertifiedLab)
              {
              CMyLicencingCompany = cGenSystem.AuthorizationInfos[i].Company;
              break;
              }
            }
          }

        CMyLicenseInfos += GLLText.Get(20281) + (cGenSystem.IsAuthorizedByCertifiedLab ? GLLText.Get(20272) + CMyLicencingCompany : GLLText.Get(20271)) + System.Environment.NewLine + System.Environment.NewLine;

        // Write custom box info...
        if (cGenSystem.AuthorizationInfos.Count > 0)
          {
          // Lists one description line per authorization entry, but only when there is at least
          // one entry.
          CMyLicenseInfos += GLLText.Get(20250) + System.Environment.NewLine;
          for (int i=0; i<cGenSystem.AuthorizationInfos.Count; i++)
            CMyLicenseInfos += cGenSystem.AuthorizationInfos[i].GetDescription() + System.Environment.NewLine;
          }
        label_LicenseValue.Text = CMyLicenseInfos;
        }

      // Layout must run after the texts are set, because row heights depend on the measured text.
      // ShowDialog then blocks until the form closes.
      ArrangeItems();
      this.ShowDialog();
      }

    /// <summary>
    /// Handles the button pressed event.
    /// 
    /// Closes the form.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event object.</param>
    private void OnButton(object sender, EventArgs e)
      {
      // Closing the form returns from the ShowDialog call in ShowForm.
      this.Close();
      }

    /// <summary>
    /// Handles LinkClicked events.
    /// 
    /// Navigates to the link via ShellExecute().
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event object.</param>
    private void linkLabel_Website_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      string CMyLink = linkLabel_Website.Text;
      if(string.IsNullOrEmpty(CMyLink))
        return;              

      // Only web addresses are opened; plain host names are taken as http links...
      Uri CMyUri;
      // Text that does not parse as an absolute address, such as a bare host name, is tried again
      // with an http prefix.
      if (!Uri.TryCreate(CMyLink.Trim(), UriKind.Absolute, out CMyUri))
        Uri.TryCreate("http://" + CMyLink.Trim(), UriKind.Absolute, out CMyUri);
      // If both parses fail, the address is null. Any scheme other than http or https, such as
      // file or mailto, is ignored.
      if (CMyUri == null || (CMyUri.Scheme != Uri.UriSchemeHttp && CMyUri.Scheme != Uri.UriSchemeHttps))
        return;

      linkLabel_Website.LinkVisited = true;
      // Starts the system's default handler for the address.
      System.Diagnostics.Process.Start(CMyUri.AbsoluteUri);
      }

    /// <summary>
    /// Handles resize events.
    /// 
    /// Performs auto arrangement.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event object.</param>
    private void OnResize(object sender, EventArgs e)
      {
      // Wired to the form's Resize event in InitializeComponent, so the layout follows every size
      // change.
      ArrangeItems();
      }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// The labels come in caption and value pairs that ArrangeItems matches by array index, not by
    /// these names.
    /// </summary>
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Label label_Title;
    private System.Windows.Forms.Label label_VersionValue;
    private Label label_Version;
    private Label label_InfoText;
    private Label label_Copyright;
    private Button CpButton;
    private Label label_CopyrightValue;
    private Label label_Support;
    private Label label_SupportValue;
    private Label label_Website;
    private Label label_WebsiteValue;
    private LinkLabel linkLabel_Website;
    private Label label_EmailValue;
    private Label label_Email;
    private Label label_Company;
    private Label label_License;
    /// <summary>
    /// The main panel holds all labels, and the button panel holds only the button.
    /// </summary>
    private Panel CpPanel;
    private Panel CpButtonPanel;
    private Label label_CompanyValue;
    private Label label_LicenseValue;

    /// <summary>
    /// Disposes of used resources.
    /// </summary>
    /// <param name="disposing">If true, all managed resources will be disposed.</param>
    protected override void Dispose(bool disposing)
      {
      // Managed resources are released only on explicit disposal; the base class then disposes the
      // child controls.
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    /// <summary>
    /// Initializes the form.
    /// 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GLLInfoForm));
      this.labelTitle = new System.Windows.Forms.Label();
      this.label_Title = new System.Windows.Forms.Label();
      this.label_VersionValue = new System.Windows.Forms.Label();
      this.label_Version = new System.Windows.Forms.Label();
      this.label_Copyright = new System.Windows.Forms.Label();
      this.CpButton = new System.Windows.Forms.Button();
      this.label_CopyrightValue = new System.Windows.Forms.Label();
      this.label_Support = new System.Windows.Forms.Label();
      this.label_SupportValue = new System.Windows.Forms.Label();
      this.label_Website = new System.Windows.Forms.Label();
      this.label_WebsiteValue = new System.Windows.Forms.Label();
      this.linkLabel_Website = new System.Windows.Forms.LinkLabel();
      this.label_EmailValue = new System.Windows.Forms.Label();
      this.label_Email = new System.Windows.Forms.Label();
      this.label_Company = new System.Windows.Forms.Label();
      this.label_License = new System.Windows.Forms.Label();
      this.CpPanel = new System.Windows.Forms.Panel();
      this.label_LicenseValue = new System.Windows.Forms.Label();
      this.label_InfoText = new System.Windows.Forms.Label();
      this.label_CompanyValue = new System.Windows.Forms.Label();
      this.CpButtonPanel = new System.Windows.Forms.Panel();

      this.CpPanel.SuspendLayout();
      this.CpButtonPanel.SuspendLayout();

      this.SuspendLayout();

      // labelTitle
      // 
      this.labelTitle.Location = new System.Drawing.Point(3, 11);
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new System.Drawing.Size(101, 18);
      this.labelTitle.TabIndex = 0;
      this.labelTitle.Text = GLLText.Get(20347);

      // label_Title
      // 
      this.label_Title.Location = new System.Drawing.Point(110, 11);
      this.label_Title.Name = "label_Title";
      this.label_Title.Size = new System.Drawing.Size(382, 18);
      this.label_Title.TabIndex = 1;
      this.label_Title.Text = GLLText.Get(20306);
      this.label_Title.UseMnemonic = false;

      // label_VersionValue
      // 
      this.label_VersionValue.Location = new System.Drawing.Point(110, 29);
      this.label_VersionValue.Name = "label_VersionValue";
      this.label_VersionValue.Size = new System.Drawing.Size(382, 18);
      this.label_VersionValue.TabIndex = 3;
      this.label_VersionValue.Text = GLLText.Get(20306);
      this.label_VersionValue.UseMnemonic = false;

      // label_Version
      // 
      this.label_Version.Location = new System.Drawing.Point(3, 29);
      this.label_Version.Name = "label_Version";
      this.label_Version.Size = new System.Drawing.Size(101, 18);
      this.label_Version.TabIndex = 2;
      this.label_Version.Text = GLLText.Get(20096);

      // label_InfoText
      // 
      this.label_InfoText.Location = new System.Drawing.Point(110, 86);
      this.label_InfoText.Name = "label_InfoText";
      this.label_InfoText.Size = new System.Drawing.Size(382, 32);
      this.label_InfoText.TabIndex = 5;
      this.label_InfoText.Text = GLLText.Get(20306);
      this.label_InfoText.UseMnemonic = false;

      // label_Copyright
      // 
      this.label_Copyright.Location = new System.Drawing.Point(3, 86);
      this.label_Copyright.Name = "label_Copyright";
      this.label_Copyright.Size = new System.Drawing.Size(101, 18);
      this.label_Copyright.TabIndex = 4;
      this.label_Copyright.Text = GLLText.Get(20208);

      // CpButton
      //
      this.CpButton.Location = new System.Drawing.Point(190, 8);
      this.CpButton.Name = "CpButton";
      this.CpButton.Size = new System.Drawing.Size(96, 26);
      this.CpButton.TabIndex = 6;
      this.CpButton.Text = GLLText.Get(20170);
      this.CpButton.UseVisualStyleBackColor = true;
      this.CpButton.Click += new System.EventHandler(this.OnButton);

      // label_CopyrightValue
      // 
      this.label_CopyrightValue.Location = new System.Drawing.Point(110, 118);
      this.label_CopyrightValue.Name = "label_CopyrightValue";
      this.label_CopyrightValue.Size = new System.Drawing.Size(382, 32);
      this.label_CopyrightValue.TabIndex = 8;
      this.label_CopyrightValue.Text = GLLText.Get(20306);
      this.label_CopyrightValue.UseMnemonic = false;

      // label_Support
      // 
      this.label_Support.Location = new System.Drawing.Point(3, 118);
      this.label_Support.Name = "label_Support";
      this.label_Support.Size = new System.Drawing.Size(101, 18);
      this.label_Support.TabIndex = 7;
      this.label_Support.Text = GLLText.Get(20018);

      // label_SupportValue
      // 
      this.label_SupportValue.Location = new System.Drawing.Point(110, 150);
      this.label_SupportValue.Name = "label_SupportValue";
      this.label_SupportValue.Size = new System.Drawing.Size(382, 32);
      this.label_SupportValue.TabIndex = 10;
      this.label_SupportValue.Text = GLLText.Get(20306);
      this.label_SupportValue.UseMnemonic = false;

      // label_Website
      // 
      this.label_Website.Location = new System.Drawing.Point(2, 150);
      this.label_Website.Name = "label_Website";
      this.label_Website.Size = new System.Drawing.Size(101, 18);
      this.label_Website.TabIndex = 9;
      this.label_Website.Text = GLLText.Get(19998);

      // label_WebsiteValue
      // 
      this.label_WebsiteValue.Location = new System.Drawing.Point(3, 182);
      this.label_WebsiteValue.Name = "label_WebsiteValue";
      this.label_WebsiteValue.Size = new System.Drawing.Size(101, 18);
      this.label_WebsiteValue.TabIndex = 11;
      this.label_WebsiteValue.Text = GLLText.Get(20087);

      // linkLabel_Website
      // 
      this.linkLabel_Website.Location = new System.Drawing.Point(110, 182);
      this.linkLabel_Website.Name = "linkLabel_Website";
      this.linkLabel_Website.Size = new System.Drawing.Size(382, 18);
      this.linkLabel_Website.TabIndex = 12;
      this.linkLabel_Website.TabStop = true;
      this.linkLabel_Website.Text = GLLText.Get(20054);
      this.linkLabel_Website.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Website_LinkClicked);

      // label_EmailValue
      // 
      this.label_EmailValue.Location = new System.Drawing.Point(110, 200);
      this.label_EmailValue.Name = "label_EmailValue";
      this.label_EmailValue.Size = new System.Drawing.Size(382, 18);
      this.label_EmailValue.TabIndex = 14;
      this.label_EmailValue.Text = GLLText.Get(20306);
      this.label_EmailValue.UseMnemonic = false;

      // label_Email
      // 
      this.label_Email.Location = new System.Drawing.Point(3, 200);
      this.label_Email.Name = "label_Email";
      this.label_Email.Size = new System.Drawing.Size(101, 18);
      this.label_Email.TabIndex = 13;
      this.label_Email.Text = GLLText.Get(20927);

      // label_Company
      // 
      this.label_Company.Location = new System.Drawing.Point(3, 47);
      this.label_Company.Name = "label_Company";
      this.label_Company.Size = new System.Drawing.Size(101, 18);
      this.label_Company.TabIndex = 17;
      this.label_Company.Text = GLLText.Get(20929);

      // label_CompanyValue
      // 
      this.label_CompanyValue.Location = new System.Drawing.Point(110, 47);
      this.label_CompanyValue.Name = "label_CompanyValue";
      this.label_CompanyValue.Size = new System.Drawing.Size(382, 18);
      this.label_CompanyValue.TabIndex = 18;
      this.label_CompanyValue.Text = GLLText.Get(20306);
      this.label_CompanyValue.UseMnemonic = false;

      // label_License
      // 
      this.label_License.Location = new System.Drawing.Point(3, 233);
      this.label_License.Name = "label_License";
      this.label_License.Size = new System.Drawing.Size(101, 18);
      this.label_License.TabIndex = 15;
      this.label_License.Text = GLLText.Get(20888);

      // label_LicenseValue
      // 
      this.label_LicenseValue.Location = new System.Drawing.Point(110, 233);
      this.label_LicenseValue.Name = "label_LicenseValue";
      this.label_LicenseValue.Size = new System.Drawing.Size(382, 58);
      this.label_LicenseValue.TabIndex = 16;
      this.label_LicenseValue.Text = GLLText.Get(20782);
      this.label_LicenseValue.UseMnemonic = false;

      // CpPanel
      //
      this.CpPanel.Controls.Add(this.label_Company);
      this.CpPanel.Controls.Add(this.label_CompanyValue);
      this.CpPanel.Controls.Add(this.label_LicenseValue);
      this.CpPanel.Controls.Add(this.labelTitle);
      this.CpPanel.Controls.Add(this.label_Title);
      this.CpPanel.Controls.Add(this.label_License);
      this.CpPanel.Controls.Add(this.label_Version);
      this.CpPanel.Controls.Add(this.label_EmailValue);
      this.CpPanel.Controls.Add(this.label_VersionValue);
      this.CpPanel.Controls.Add(this.label_Email);
      this.CpPanel.Controls.Add(this.label_Copyright);
      this.CpPanel.Controls.Add(this.linkLabel_Website);
      this.CpPanel.Controls.Add(this.label_InfoText);
      this.CpPanel.Controls.Add(this.label_WebsiteValue);
      this.CpPanel.Controls.Add(this.label_Support);
      this.CpPanel.Controls.Add(this.label_SupportValue);
      this.CpPanel.Controls.Add(this.label_CopyrightValue);
      this.CpPanel.Controls.Add(this.label_Website);
                                                             
      this.CpPanel.Location = new System.Drawing.Point(3, 3);
      this.CpPanel.Name = "CpPanel";
      this.CpPanel.Size = new System.Drawing.Size(502, 295);
      this.CpPanel.TabIndex = 0;

      // CpButtonPanel
      //
      this.CpButtonPanel.Controls.Add(this.CpButton);

      this.CpButtonPanel.Location = new System.Drawing.Point(3, 304);
      this.CpButtonPanel.Name = "CpButtonPanel";
      this.CpButtonPanel.Size = new System.Drawing.Size(502, 41);
      this.CpButtonPanel.TabIndex = 1;

      // GLLInfoForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(504, 346);
      this.Controls.Add(this.CpButtonPanel);
      this.Controls.Add(this.CpPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(512, 380);
      this.Name = "GLLInfoForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "About / Version info";

      this.Resize += new System.EventHandler(this.OnResize);

      this.CpPanel.ResumeLayout(false);
      this.CpButtonPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      }
    #endregion
    }
  }
