using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using AlnoRel.Properties;

namespace AlnoRel.UserControls
{
    public class About : UserControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        public About()
        {
            InitializeComponent();
            this.Height = 693;
            this.infoFlowLayoutPanel.Height = 553;

            var appVersion = Application.ProductVersion.ToString();
            appVersionLabel.Text = "Version: " + appVersion;
            licenseTextbox.Text = Resources.LicenseTextFile;
        }

        /// <summary>
        /// Open Browser -> apache.org/licenses
        /// </summary>
        private void ApacheLinkLabel_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.apache.org/licenses/LICENSE-2.0");
        }

        private void About_MouseEnter(object sender, EventArgs e)
        {
            this.infoFlowLayoutPanel.Focus();
        }

        private void licenseTextbox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.appVersionLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.headerInfoTextLabel = new System.Windows.Forms.Label();
            this.infoFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.referralsTitleLabel = new System.Windows.Forms.Label();
            this.infoReferralsLabel = new System.Windows.Forms.Label();
            this.copyrightTitleLabel = new System.Windows.Forms.Label();
            this.copyrightTextLabel = new System.Windows.Forms.Label();
            this.apacheLinkLabel = new System.Windows.Forms.Label();
            this.finalInfoLabel = new System.Windows.Forms.Label();
            this.licenseTextbox = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.infoFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // appVersionLabel
            // 
            resources.ApplyResources(this.appVersionLabel, "appVersionLabel");
            this.appVersionLabel.ForeColor = System.Drawing.Color.Black;
            this.appVersionLabel.Name = "appVersionLabel";
            this.appVersionLabel.UseCompatibleTextRendering = true;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::AlnoRel.Properties.Resources.mainLogo;
            resources.ApplyResources(this.logoPictureBox, "logoPictureBox");
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.TabStop = false;
            // 
            // headerInfoTextLabel
            // 
            resources.ApplyResources(this.headerInfoTextLabel, "headerInfoTextLabel");
            this.headerInfoTextLabel.ForeColor = System.Drawing.Color.Black;
            this.headerInfoTextLabel.Name = "headerInfoTextLabel";
            this.headerInfoTextLabel.UseCompatibleTextRendering = true;
            //
            // infoFlowLayoutPanel
            //
            resources.ApplyResources(this.infoFlowLayoutPanel, "infoFlowLayoutPanel");
            this.infoFlowLayoutPanel.Controls.Add(this.headerInfoTextLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.referralsTitleLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.infoReferralsLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.copyrightTitleLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.copyrightTextLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.apacheLinkLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.finalInfoLabel);
            this.infoFlowLayoutPanel.Controls.Add(this.licenseTextbox);
            this.infoFlowLayoutPanel.Name = "infoFlowLayoutPanel";
            //
            // referralsTitleLabel
            //
            resources.ApplyResources(this.referralsTitleLabel, "referralsTitleLabel");
            this.referralsTitleLabel.ForeColor = System.Drawing.Color.Black;
            this.referralsTitleLabel.Name = "referralsTitleLabel";
            // 
            // infoReferralsLabel
            // 
            resources.ApplyResources(this.infoReferralsLabel, "infoReferralsLabel");
            this.infoReferralsLabel.ForeColor = System.Drawing.Color.Black;
            this.infoReferralsLabel.Name = "infoReferralsLabel";
            this.infoReferralsLabel.UseCompatibleTextRendering = true;
            // 
            // copyrightTitleLabel
            // 
            resources.ApplyResources(this.copyrightTitleLabel, "copyrightTitleLabel");
            this.copyrightTitleLabel.ForeColor = System.Drawing.Color.Black;
            this.copyrightTitleLabel.Name = "copyrightTitleLabel";
            this.copyrightTitleLabel.UseCompatibleTextRendering = true;
            // 
            // copyrightTextLabel
            // 
            resources.ApplyResources(this.copyrightTextLabel, "copyrightTextLabel");
            this.copyrightTextLabel.ForeColor = System.Drawing.Color.Black;
            this.copyrightTextLabel.Name = "copyrightTextLabel";
            this.copyrightTextLabel.UseCompatibleTextRendering = true;
            // 
            // apacheLinkLabel
            // 
            resources.ApplyResources(this.apacheLinkLabel, "apacheLinkLabel");
            this.apacheLinkLabel.ForeColor = System.Drawing.Color.Blue;
            this.apacheLinkLabel.Name = "apacheLinkLabel";
            this.apacheLinkLabel.Click += new System.EventHandler(this.ApacheLinkLabel_Click);
            // 
            // finalInfoLabel
            // 
            resources.ApplyResources(this.finalInfoLabel, "finalInfoLabel");
            this.finalInfoLabel.ForeColor = System.Drawing.Color.Black;
            this.finalInfoLabel.Name = "finalInfoLabel";
            this.finalInfoLabel.UseCompatibleTextRendering = true;
            // 
            // licenseTextbox
            // 
            this.licenseTextbox.BackColor = System.Drawing.SystemColors.Window;
            this.licenseTextbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.licenseTextbox, "licenseTextbox");
            this.licenseTextbox.Name = "licenseTextbox";
            this.licenseTextbox.ReadOnly = true;
            this.licenseTextbox.TabStop = false;
            this.licenseTextbox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.licenseTextbox_LinkClicked);
            // 
            // About
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.infoFlowLayoutPanel);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.appVersionLabel);
            this.Name = "About";
            this.MouseEnter += new System.EventHandler(this.About_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.infoFlowLayoutPanel.ResumeLayout(false);
            this.infoFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

        private System.Windows.Forms.Label appVersionLabel;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.Windows.Forms.Label headerInfoTextLabel;
        private System.Windows.Forms.FlowLayoutPanel infoFlowLayoutPanel;
        private System.Windows.Forms.Label referralsTitleLabel;
        private System.Windows.Forms.Label infoReferralsLabel;
        private System.Windows.Forms.Label copyrightTitleLabel;
        private System.Windows.Forms.Label finalInfoLabel;
        private System.Windows.Forms.Label apacheLinkLabel;
        private System.Windows.Forms.Label copyrightTextLabel;
        private System.Windows.Forms.RichTextBox licenseTextbox;
    }
}
