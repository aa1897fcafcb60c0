/*
 * Shows the about box: the designer method builds the controls, then Initialize fills in the
 * application name, distribution URL and icon notice and wires up the handlers. The link label
 * carries one link that spans its whole text and stores the URL as link data, and the click
 * handler passes that data to Process.Start to open it. A failure to launch is written to standard
 * error and not shown to the user.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Selraren.Applications.DirectoryAnalyzer;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class AboutDialog : Form {
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label labelApplication;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.LinkLabel linkLabelDistPage;
    private System.Windows.Forms.TextBox textBoxNotice;

    public AboutDialog()
    {
      InitializeComponent();
      Initialize();
    }
    
    private void Initialize()
    {
      this.StartPosition = FormStartPosition.CenterParent;
      this.labelApplication.Text = DirectoryAnalyzer.VersionedApplicationName +
                                   Environment.NewLine +
                                   DirectoryAnalyzer.ApplicationDistributionUrl;
      this.linkLabelDistPage.Text = DirectoryAnalyzer.ApplicationDistributionUrl;
      // The link runs from character 0 to the end of the text, so a click anywhere on the label
      // fires it, and the URL stored as link data is read back in the handler.
      this.linkLabelDistPage.Links.Add(0, this.linkLabelDistPage.Text.Length, this.linkLabelDistPage.Text);
      this.linkLabelDistPage.LinkClicked += (object sender, LinkLabelLinkClickedEventArgs e) => {
        e.Link.Visited = true;
        var startInfo = new ProcessStartInfo {
          FileName = e.Link.LinkData as string,
        };

        try {
          using (var process = Process.Start(startInfo))
          {
            // Process.Start may return null when no new process is started, so Close is called
            // only on a real process.
            if(process != null)
              process.Close();
          }
        }
        catch(Exception ex) {
          // Any launch failure, such as no program registered for the URL, is logged and swallowed
          // so the dialog stays open.
          Console.Error.WriteLine("Couldn't open link {0}: {1}", startInfo.FileName, ex);
        }
      };
      
      var noticeText = new StringBuilder();
      
      noticeText.AppendFormat("{0}ではアイコンの一部に'Silk icon'を使用しています。", DirectoryAnalyzer.ApplicationName);
      noticeText.AppendLine();
      noticeText.AppendLine("Silk icon set 1.3 (famfamfam.com)");
      noticeText.AppendLine("http://www.famfamfam.com/lab/icons/silk/");
      
      this.textBoxNotice.Text = noticeText.ToString();
      // OK only closes the form; this handler sets no DialogResult.
      this.buttonOk.Click += (sender, e) => Close();
    }

    /// <summary>
    /// 使用されているすべてのリソースを解放します。
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows フォーム デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.labelApplication = new System.Windows.Forms.Label();
      this.buttonOk = new System.Windows.Forms.Button();
      this.linkLabelDistPage = new System.Windows.Forms.LinkLabel();
      this.textBoxNotice = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(12, 12);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(48, 48);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // labelApplication
      // 
      this.labelApplication.Location = new System.Drawing.Point(66, 12);
      this.labelApplication.Name = "labelApplication";
      this.labelApplication.Size = new System.Drawing.Size(224, 48);
      this.labelApplication.TabIndex = 0;
      // 
      // buttonOk
      // 
      this.buttonOk.Location = new System.Drawing.Point(123, 169);
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Size = new System.Drawing.Size(63, 21);
      this.buttonOk.TabIndex = 3;
      this.buttonOk.Text = "OK";
      this.buttonOk.UseVisualStyleBackColor = true;
      // 
      // linkLabelDistPage
      // 
      this.linkLabelDistPage.Location = new System.Drawing.Point(12, 63);
      this.linkLabelDistPage.Name = "linkLabelDistPage";
      this.linkLabelDistPage.Size = new System.Drawing.Size(278, 31);
      this.linkLabelDistPage.TabIndex = 1;
      // 
      // textBoxNotice
      // 
      this.textBoxNotice.Location = new System.Drawing.Point(12, 97);
      this.textBoxNotice.Multiline = true;
      this.textBoxNotice.Name = "textBoxNotice";
      this.textBoxNotice.ReadOnly = true;
      this.textBoxNotice.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxNotice.Size = new System.Drawing.Size(278, 66);
      this.textBoxNotice.TabIndex = 2;
      // 
      // AboutDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(302, 202);
      this.Controls.Add(this.textBoxNotice);
      this.Controls.Add(this.linkLabelDistPage);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.labelApplication);
      this.Controls.Add(this.pictureBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutDialog";
      this.ShowInTaskbar = false;
      this.Text = "About DirectoryAnalyzer";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
