using System;
using System.Drawing;
using System.Windows.Forms;
using MainFlow = AlnoRel.MainFlow;

namespace AlnoRel.UserControls
{
    partial class HomeScreen
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label startViewHeaderTitleLabel;
        private Button btnAmironWireless;
        private Button btnXelentoWireless;
        private System.Windows.Forms.Label upperDelimiterLabel;
        private System.Windows.Forms.Label underDelimiterLabel;
        private Button btnAventhoWireless;
        private System.Windows.Forms.Panel informationLabelPanel;
        private System.Windows.Forms.Label informationLabel;
        private System.Windows.Forms.Label upperDelimiterLabel2;
        private Button btnLagoonAnc;
        private System.Windows.Forms.Label underDelimiterLabel2;
        private Button btnPhonum;
        private System.Windows.Forms.Label underDelimiterLabel3;
        private System.Windows.Forms.Panel offlineModePanel;
        private System.Windows.Forms.Label offlineModeTitle;
        private System.Windows.Forms.Label offlineModeInfoLabel;
        private Helpers.RoundedEdgeButton disableOfflineModeButton;
        private Button btnSpace;
        private System.Windows.Forms.Label underDelimiterLabel4;
        private Button btnSpaceDongle;
        private System.Windows.Forms.Label underDelimiterLabel5;
        private System.Windows.Forms.Label underDelimiterLabel6;
        private Button btnSpacePro;
        private Button btnMMX200;
        private Button btnMMX170;
        private Button btnLLDongle;
        private System.Windows.Forms.Label underDelimiterLabel7;
        private System.Windows.Forms.Label underDelimiterLabel8;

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

        #region Vom Komponentendesigner generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeScreen));
            this.startViewHeaderTitleLabel = new System.Windows.Forms.Label();
            this.upperDelimiterLabel = new System.Windows.Forms.Label();
            this.underDelimiterLabel = new System.Windows.Forms.Label();
            this.btnAventhoWireless = new System.Windows.Forms.Button();
            this.btnXelentoWireless = new System.Windows.Forms.Button();
            this.btnAmironWireless = new System.Windows.Forms.Button();
            this.informationLabelPanel = new System.Windows.Forms.Panel();
            this.informationLabel = new System.Windows.Forms.Label();
            this.upperDelimiterLabel2 = new System.Windows.Forms.Label();
            this.btnLagoonAnc = new System.Windows.Forms.Button();
            this.underDelimiterLabel2 = new System.Windows.Forms.Label();
            this.btnPhonum = new System.Windows.Forms.Button();
            this.underDelimiterLabel3 = new System.Windows.Forms.Label();
            this.offlineModePanel = new System.Windows.Forms.Panel();
            this.offlineModeInfoLabel = new System.Windows.Forms.Label();
            this.offlineModeTitle = new System.Windows.Forms.Label();
            this.btnSpace = new System.Windows.Forms.Button();
            this.underDelimiterLabel4 = new System.Windows.Forms.Label();
            this.btnSpaceDongle = new System.Windows.Forms.Button();
            this.underDelimiterLabel5 = new System.Windows.Forms.Label();
            this.underDelimiterLabel6 = new System.Windows.Forms.Label();
            this.btnSpacePro = new System.Windows.Forms.Button();
            this.btnMMX200 = new System.Windows.Forms.Button();
            this.btnMMX170 = new System.Windows.Forms.Button();
            this.btnLLDongle = new System.Windows.Forms.Button();
            this.underDelimiterLabel7 = new System.Windows.Forms.Label();
            this.underDelimiterLabel8 = new System.Windows.Forms.Label();
            this.disableOfflineModeButton = new Helpers.RoundedEdgeButton();
            this.informationLabelPanel.SuspendLayout();
            this.offlineModePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // startViewHeaderTitleLabel
            // 
            this.startViewHeaderTitleLabel.AutoEllipsis = true;
            resources.ApplyResources(this.startViewHeaderTitleLabel, "startViewHeaderTitleLabel");
            this.startViewHeaderTitleLabel.Name = "startViewHeaderTitleLabel";
            this.startViewHeaderTitleLabel.UseCompatibleTextRendering = true;
            // 
            // upperDelimiterLabel
            // 
            this.upperDelimiterLabel.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.upperDelimiterLabel, "upperDelimiterLabel");
            this.upperDelimiterLabel.Name = "upperDelimiterLabel";
            // 
            // underDelimiterLabel
            // 
            this.underDelimiterLabel.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel, "underDelimiterLabel");
            this.underDelimiterLabel.Name = "underDelimiterLabel";
            // 
            // btnAventhoWireless
            // 
            this.btnAventhoWireless.BackColor = System.Drawing.Color.Transparent;
            this.btnAventhoWireless.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAventhoWireless.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnAventhoWireless.FlatAppearance.BorderSize = 0;
            this.btnAventhoWireless.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnAventhoWireless.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnAventhoWireless, "btnAventhoWireless");
            this.btnAventhoWireless.Image = global::AlnoRel.Properties.Resources.img_aventhowireless_brown;
            this.btnAventhoWireless.Name = "btnAventhoWireless";
            this.btnAventhoWireless.TabStop = false;
            this.btnAventhoWireless.UseCompatibleTextRendering = true;
            this.btnAventhoWireless.UseVisualStyleBackColor = false;
            this.btnAventhoWireless.Click += new System.EventHandler(this.btnAventhoWireless_Click);
            // 
            // btnXelentoWireless
            // 
            this.btnXelentoWireless.BackColor = System.Drawing.Color.Transparent;
            this.btnXelentoWireless.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnXelentoWireless.FlatAppearance.BorderSize = 0;
            this.btnXelentoWireless.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnXelentoWireless.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnXelentoWireless, "btnXelentoWireless");
            this.btnXelentoWireless.Image = global::AlnoRel.Properties.Resources.img_xelentowireless;
            this.btnXelentoWireless.Name = "btnXelentoWireless";
            this.btnXelentoWireless.TabStop = false;
            this.btnXelentoWireless.UseCompatibleTextRendering = true;
            this.btnXelentoWireless.UseVisualStyleBackColor = false;
            this.btnXelentoWireless.Click += new System.EventHandler(this.btnXelentoWireless_Click);
            // 
            // btnAmironWireless
            // 
            this.btnAmironWireless.BackColor = System.Drawing.Color.Transparent;
            this.btnAmironWireless.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAmironWireless.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnAmironWireless.FlatAppearance.BorderSize = 0;
            this.btnAmironWireless.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnAmironWireless.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnAmironWireless, "btnAmironWireless");
            this.btnAmironWireless.Image = global::AlnoRel.Properties.Resources.img_amironwireless;
            this.btnAmironWireless.Name = "btnAmironWireless";
            this.btnAmironWireless.TabStop = false;
            this.btnAmironWireless.UseCompatibleTextRendering = true;
            this.btnAmironWireless.UseVisualStyleBackColor = false;
            this.btnAmironWireless.Click += new System.EventHandler(this.btnAmironWireless_Click);
            // 
            // informationLabelPanel
            // 
            this.informationLabelPanel.Controls.Add(this.informationLabel);
            resources.ApplyResources(this.informationLabelPanel, "informationLabelPanel");
            this.informationLabelPanel.Name = "informationLabelPanel";
            // 
            // informationLabel
            // 
            resources.ApplyResources(this.informationLabel, "informationLabel");
            this.informationLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(86)))));
            this.informationLabel.Name = "informationLabel";
            this.informationLabel.UseCompatibleTextRendering = true;
            // 
            // upperDelimiterLabel2
            // 
            this.upperDelimiterLabel2.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.upperDelimiterLabel2, "upperDelimiterLabel2");
            this.upperDelimiterLabel2.Name = "upperDelimiterLabel2";
            // 
            // btnLagoonAnc
            // 
            this.btnLagoonAnc.BackColor = System.Drawing.Color.Transparent;
            this.btnLagoonAnc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLagoonAnc.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnLagoonAnc.FlatAppearance.BorderSize = 0;
            this.btnLagoonAnc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnLagoonAnc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnLagoonAnc, "btnLagoonAnc");
            this.btnLagoonAnc.Image = global::AlnoRel.Properties.Resources.img_lagoon_anc_brown;
            this.btnLagoonAnc.Name = "btnLagoonAnc";
            this.btnLagoonAnc.TabStop = false;
            this.btnLagoonAnc.UseCompatibleTextRendering = true;
            this.btnLagoonAnc.UseVisualStyleBackColor = false;
            this.btnLagoonAnc.Click += new System.EventHandler(this.btnLagoon_Click);
            // 
            // underDelimiterLabel2
            // 
            this.underDelimiterLabel2.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel2, "underDelimiterLabel2");
            this.underDelimiterLabel2.Name = "underDelimiterLabel2";
            // 
            // btnPhonum
            // 
            this.btnPhonum.BackColor = System.Drawing.Color.Transparent;
            this.btnPhonum.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPhonum.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPhonum.FlatAppearance.BorderSize = 0;
            this.btnPhonum.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnPhonum.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnPhonum, "btnPhonum");
            this.btnPhonum.Image = global::AlnoRel.Properties.Resources.img_phonum;
            this.btnPhonum.Name = "btnPhonum";
            this.btnPhonum.TabStop = false;
            this.btnPhonum.UseCompatibleTextRendering = true;
            this.btnPhonum.UseVisualStyleBackColor = false;
            this.btnPhonum.Click += new System.EventHandler(this.btnPhonum_Click);
            // 
            // underDelimiterLabel3
            // 
            this.underDelimiterLabel3.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel3, "underDelimiterLabel3");
            this.underDelimiterLabel3.Name = "underDelimiterLabel3";
            // 
            // offlineModePanel
            // 
            this.offlineModePanel.BackColor = System.Drawing.SystemColors.Menu;
            this.offlineModePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.offlineModePanel.Controls.Add(this.disableOfflineModeButton);
            this.offlineModePanel.Controls.Add(this.offlineModeInfoLabel);
            this.offlineModePanel.Controls.Add(this.offlineModeTitle);
            resources.ApplyResources(this.offlineModePanel, "offlineModePanel");
            this.offlineModePanel.Name = "offlineModePanel";
            // 
            // offlineModeInfoLabel
            // 
            resources.ApplyResources(this.offlineModeInfoLabel, "offlineModeInfoLabel");
            this.offlineModeInfoLabel.Name = "offlineModeInfoLabel";
            // 
            // offlineModeTitle
            // 
            resources.ApplyResources(this.offlineModeTitle, "offlineModeTitle");
            this.offlineModeTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(95)))), ((int)(((byte)(9)))));
            this.offlineModeTitle.Name = "offlineModeTitle";
            // 
            // btnSpace
            // 
            this.btnSpace.BackColor = System.Drawing.Color.Transparent;
            this.btnSpace.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSpace.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSpace.FlatAppearance.BorderSize = 0;
            this.btnSpace.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnSpace.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnSpace, "btnSpace");
            this.btnSpace.Image = global::AlnoRel.Properties.Resources.img_space;
            this.btnSpace.Name = "btnSpace";
            this.btnSpace.TabStop = false;
            this.btnSpace.UseCompatibleTextRendering = true;
            this.btnSpace.UseVisualStyleBackColor = false;
            this.btnSpace.Click += new System.EventHandler(this.btnSpace_Click);
            // 
            // underDelimiterLabel4
            // 
            this.underDelimiterLabel4.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel4, "underDelimiterLabel4");
            this.underDelimiterLabel4.Name = "underDelimiterLabel4";
            // 
            // btnSpaceDongle
            // 
            this.btnSpaceDongle.BackColor = System.Drawing.Color.Transparent;
            this.btnSpaceDongle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSpaceDongle.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSpaceDongle.FlatAppearance.BorderSize = 0;
            this.btnSpaceDongle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnSpaceDongle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnSpaceDongle, "btnSpaceDongle");
            this.btnSpaceDongle.Image = global::AlnoRel.Properties.Resources.img_spaceDongle;
            this.btnSpaceDongle.Name = "btnSpaceDongle";
            this.btnSpaceDongle.TabStop = false;
            this.btnSpaceDongle.UseCompatibleTextRendering = true;
            this.btnSpaceDongle.UseVisualStyleBackColor = false;
            this.btnSpaceDongle.Click += new System.EventHandler(this.btnSpaceDongle_Click);
            // 
            // underDelimiterLabel5
            // 
            this.underDelimiterLabel5.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel5, "underDelimiterLabel5");
            this.underDelimiterLabel5.Name = "underDelimiterLabel5";
            // 
            // underDelimiterLabel6
            // 
            this.underDelimiterLabel6.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel6, "underDelimiterLabel6");
            this.underDelimiterLabel6.Name = "underDelimiterLabel6";
            // 
            // btnSpacePro
            // 
            this.btnSpacePro.BackColor = System.Drawing.Color.Transparent;
            this.btnSpacePro.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSpacePro.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSpacePro.FlatAppearance.BorderSize = 0;
            this.btnSpacePro.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnSpacePro.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnSpacePro, "btnSpacePro");
            this.btnSpacePro.Image = global::AlnoRel.Properties.Resources.img_spacepro;
            this.btnSpacePro.Name = "btnSpacePro";
            this.btnSpacePro.TabStop = false;
            this.btnSpacePro.UseCompatibleTextRendering = true;
            this.btnSpacePro.UseVisualStyleBackColor = false;
            this.btnSpacePro.Click += new System.EventHandler(this.btnSpacePro_Click);
            // 
            // btnMMX200
            // 
            this.btnMMX200.BackColor = System.Drawing.Color.Transparent;
            this.btnMMX200.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMMX200.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnMMX200.FlatAppearance.BorderSize = 0;
            this.btnMMX200.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnMMX200.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnMMX200, "btnMMX200");
            this.btnMMX200.Image = global::AlnoRel.Properties.Resources.img_MMX200;
            this.btnMMX200.Name = "btnMMX200";
            this.btnMMX200.TabStop = false;
            this.btnMMX200.UseCompatibleTextRendering = true;
            this.btnMMX200.UseVisualStyleBackColor = false;
            this.btnMMX200.Click += new System.EventHandler(this.btnMMX200_Click);
            // 
            // btnMMX170
            // 
            this.btnMMX170.BackColor = System.Drawing.Color.Transparent;
            this.btnMMX170.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMMX170.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnMMX170.FlatAppearance.BorderSize = 0;
            this.btnMMX170.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnMMX170.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnMMX170, "btnMMX170");
            this.btnMMX170.Image = global::AlnoRel.Properties.Resources.img_MMX170;
            this.btnMMX170.Name = "btnMMX170";
            this.btnMMX170.TabStop = false;
            this.btnMMX170.UseCompatibleTextRendering = true;
            this.btnMMX170.UseVisualStyleBackColor = false;
            this.btnMMX170.Click += new System.EventHandler(this.btnMMX170_Click);
            // 
            // btnLLDongle
            // 
            this.btnLLDongle.BackColor = System.Drawing.Color.Transparent;
            this.btnLLDongle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLLDongle.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnLLDongle.FlatAppearance.BorderSize = 0;
            this.btnLLDongle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(237)))), ((int)(((byte)(229)))));
            this.btnLLDongle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(245)))), ((int)(((byte)(242)))));
            resources.ApplyResources(this.btnLLDongle, "btnLLDongle");
            this.btnLLDongle.Image = global::AlnoRel.Properties.Resources.img_LLDongle;
            this.btnLLDongle.Name = "btnLLDongle";
            this.btnLLDongle.TabStop = false;
            this.btnLLDongle.UseCompatibleTextRendering = true;
            this.btnLLDongle.UseVisualStyleBackColor = false;
            this.btnLLDongle.Click += new System.EventHandler(this.btnLLDongle_Click);
            // 
            // underDelimiterLabel7
            // 
            this.underDelimiterLabel7.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel7, "underDelimiterLabel7");
            this.underDelimiterLabel7.Name = "underDelimiterLabel7";
            // 
            // underDelimiterLabel8
            // 
            this.underDelimiterLabel8.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.underDelimiterLabel8, "underDelimiterLabel8");
            this.underDelimiterLabel8.Name = "underDelimiterLabel8";
            // 
            // disableOfflineModeButton
            // 
            resources.ApplyResources(this.disableOfflineModeButton, "disableOfflineModeButton");
            this.disableOfflineModeButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(89)))), ((int)(((byte)(0)))));
            this.disableOfflineModeButton.FlatAppearance.BorderSize = 0;
            this.disableOfflineModeButton.ForeColor = System.Drawing.Color.White;
            this.disableOfflineModeButton.Name = "disableOfflineModeButton";
            this.disableOfflineModeButton.UseCompatibleTextRendering = true;
            this.disableOfflineModeButton.UseVisualStyleBackColor = false;
            this.disableOfflineModeButton.Click += new System.EventHandler(this.disableOfflineModeButton_Click);
            // 
            // HomeScreen
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.offlineModePanel);
            this.Controls.Add(this.btnMMX170);
            this.Controls.Add(this.btnLLDongle);
            this.Controls.Add(this.underDelimiterLabel8);
            this.Controls.Add(this.underDelimiterLabel7);
            this.Controls.Add(this.btnMMX200);
            this.Controls.Add(this.btnPhonum);
            this.Controls.Add(this.informationLabelPanel);
            this.Controls.Add(this.underDelimiterLabel2);
            this.Controls.Add(this.underDelimiterLabel3);
            this.Controls.Add(this.upperDelimiterLabel2);
            this.Controls.Add(this.btnLagoonAnc);
            this.Controls.Add(this.upperDelimiterLabel);
            this.Controls.Add(this.underDelimiterLabel);
            this.Controls.Add(this.startViewHeaderTitleLabel);
            this.Controls.Add(this.btnAventhoWireless);
            this.Controls.Add(this.btnXelentoWireless);
            this.Controls.Add(this.btnAmironWireless);
            this.Controls.Add(this.btnSpacePro);
            this.Controls.Add(this.underDelimiterLabel6);
            this.Controls.Add(this.underDelimiterLabel5);
            this.Controls.Add(this.btnSpaceDongle);
            this.Controls.Add(this.btnSpace);
            this.Controls.Add(this.underDelimiterLabel4);
            resources.ApplyResources(this, "$this");
            this.Name = "HomeScreen";
            this.Load += new System.EventHandler(this.HomeScreen_Load);
            this.informationLabelPanel.ResumeLayout(false);
            this.offlineModePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
