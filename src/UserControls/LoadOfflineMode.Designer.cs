namespace AlnoRel.UserControls
{
    partial class LoadOfflineMode
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleHeaderLabel = new System.Windows.Forms.Label();
            this.spinnerPictureBox = new System.Windows.Forms.PictureBox();
            this.unzipMinimumTimer = new System.Windows.Forms.Timer(this.components);
            this.instalationButton = new AlnoRel.Helpers.RoundedEdgeButton();
            this.cancelUpdateButton = new AlnoRel.Helpers.RoundedEdgeButton();
            this.infoTextLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.spinnerPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // titleHeaderLabel
            // 
            this.titleHeaderLabel.AutoEllipsis = true;
            this.titleHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold);
            this.titleHeaderLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.titleHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.titleHeaderLabel.Margin = new System.Windows.Forms.Padding(0);
            this.titleHeaderLabel.Name = "titleHeaderLabel";
            this.titleHeaderLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.titleHeaderLabel.Size = new System.Drawing.Size(450, 63);
            this.titleHeaderLabel.TabIndex = 30;
            this.titleHeaderLabel.Text = "Offline Mode";
            this.titleHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.titleHeaderLabel.UseCompatibleTextRendering = true;
            // 
            // spinnerPictureBox
            // 
            this.spinnerPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.spinnerPictureBox.Image = global::AlnoRel.Properties.Resources.spinner_loader;
            this.spinnerPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.spinnerPictureBox.Location = new System.Drawing.Point(208, 461);
            this.spinnerPictureBox.Name = "spinnerPictureBox";
            this.spinnerPictureBox.Size = new System.Drawing.Size(27, 24);
            this.spinnerPictureBox.TabIndex = 50;
            this.spinnerPictureBox.TabStop = false;
            this.spinnerPictureBox.Visible = false;
            // 
            // unzipMinimumTimer
            // 
            this.unzipMinimumTimer.Interval = 2000;
            this.unzipMinimumTimer.Tick += new System.EventHandler(this.UnzippingMinTimer_Tick);
            // 
            // instalationButton
            // 
            this.instalationButton.BackColor = System.Drawing.Color.FromArgb(255, 89, 0);
            this.instalationButton.FlatAppearance.BorderSize = 0;
            this.instalationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.instalationButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.instalationButton.ForeColor = System.Drawing.Color.White;
            this.instalationButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.instalationButton.Location = new System.Drawing.Point(45, 448);
            this.instalationButton.Name = "instalationButton";
            this.instalationButton.Size = new System.Drawing.Size(343, 47);
            this.instalationButton.TabIndex = 43;
            this.instalationButton.Text = "TRY AGAIN";
            this.instalationButton.UseCompatibleTextRendering = true;
            this.instalationButton.UseVisualStyleBackColor = false;
            this.instalationButton.Visible = false;
            this.instalationButton.Click += new System.EventHandler(this.InstallationButton_Click);
            // 
            // cancelUpdateButton
            // 
            this.cancelUpdateButton.BackColor = System.Drawing.Color.White;
            this.cancelUpdateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelUpdateButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 238, 230);
            this.cancelUpdateButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(255, 248, 245);
            this.cancelUpdateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelUpdateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.cancelUpdateButton.ForeColor = System.Drawing.Color.FromArgb(255, 89, 0);
            this.cancelUpdateButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelUpdateButton.Location = new System.Drawing.Point(45, 501);
            this.cancelUpdateButton.Name = "cancelUpdateButton";
            this.cancelUpdateButton.Size = new System.Drawing.Size(343, 47);
            this.cancelUpdateButton.TabIndex = 31;
            this.cancelUpdateButton.Text = "Cancel";
            this.cancelUpdateButton.UseCompatibleTextRendering = true;
            this.cancelUpdateButton.UseVisualStyleBackColor = false;
            this.cancelUpdateButton.Click += new System.EventHandler(this.CancelUpdateButtonLabel_Click);
            // 
            // infoTextLabel
            // 
            this.infoTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.infoTextLabel.AutoSize = true;
            this.infoTextLabel.BackColor = System.Drawing.Color.Transparent;
            this.infoTextLabel.Location = new System.Drawing.Point(43, 88);
            this.infoTextLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.infoTextLabel.MaximumSize = new System.Drawing.Size(345, 0);
            this.infoTextLabel.MinimumSize = new System.Drawing.Size(345, 0);
            this.infoTextLabel.Name = "infoTextLabel";
            this.infoTextLabel.Size = new System.Drawing.Size(345, 13);
            this.infoTextLabel.TabIndex = 51;
            this.infoTextLabel.TabStop = true;
            this.infoTextLabel.Text = "linkLabel1";
            // 
            // LoadOfflineMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.infoTextLabel);
            this.Controls.Add(this.cancelUpdateButton);
            this.Controls.Add(this.titleHeaderLabel);
            this.Controls.Add(this.spinnerPictureBox);
            this.Controls.Add(this.instalationButton);
            this.Name = "LoadOfflineMode";
            this.Size = new System.Drawing.Size(450, 693);
            this.Load += new System.EventHandler(this.LoadOfflineMode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spinnerPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AlnoRel.Helpers.RoundedEdgeButton cancelUpdateButton;
        private System.Windows.Forms.Label titleHeaderLabel;
        private AlnoRel.Helpers.RoundedEdgeButton instalationButton;
        private System.Windows.Forms.PictureBox spinnerPictureBox;
        private System.Windows.Forms.Timer unzipMinimumTimer;
        private System.Windows.Forms.LinkLabel infoTextLabel;
    }
}
