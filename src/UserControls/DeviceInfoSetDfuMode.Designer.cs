using AlnoRel.Helpers;
using AlnoRel.Properties;
using System.Drawing;

namespace AlnoRel.UserControls
{
    public class DeviceInfoSetDfuMode : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label StartViewHeaderTitleLabel;
        private AlnoRel.Helpers.FontStyle _fontStyle;

        public DeviceInfoSetDfuMode(AlnoRel.Helpers.FontStyle fontStyle)
        {
            InitializeComponent();
            _fontStyle = fontStyle;
        }

        internal void UpdateImage(string type)
        {
            switch (type)
            {
                case "Aventho wireless":
                    pictureBoxDeviceDFUInfo.Image = Resources.Aventho_verbinden_2x;
                    break;
                case "Amiron wireless":
                    pictureBoxDeviceDFUInfo.Image = Resources.Amiron_verbinden_2x;
                    break;
                case "Xelento wireless":
                    pictureBoxDeviceDFUInfo.Image = Resources.Xelento_verbinden_2x;
                    infoTextLabel.Text = AlnoRel.Properties.Resources.DeviceInfoSetDfuMode_XelentoInformationLabel;
                    break;
                case "Lagoon ANC":
                    pictureBoxDeviceDFUInfo.Image = Resources.Lagoon_verbinden_2x;
                    break;
                case "MMX 200":
                    pictureBoxDeviceDFUInfo.Image = Resources.MMX200_verbinden_2x;
                    break;
                case "MMX 170":
                    pictureBoxDeviceDFUInfo.Image = Resources.MMX170_verbinden_2x;
                    break;
            }
        }

        private void DeviceInfoSetDfuMode_Load(object sender, System.EventArgs e)
        {
            _fontStyle.AllocateFontToControl(StartViewHeaderTitleLabel, 20, System.Drawing.FontStyle.Bold, Constants.MontBoldFont);
            _fontStyle.AllocateFontToControl(infoTextLabel, 13, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
            _fontStyle.AllocateFontToControl(dfuLabel2xClick, 13, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInfoSetDfuMode));
            this.StartViewHeaderTitleLabel = new System.Windows.Forms.Label();
            this.dfuLabel2xClick = new System.Windows.Forms.Label();
            this.pictureBoxDeviceDFUInfo = new System.Windows.Forms.PictureBox();
            this.infoTextPanel = new System.Windows.Forms.Panel();
            this.infoTextLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).BeginInit();
            this.infoTextPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // StartViewHeaderTitleLabel
            // 
            this.StartViewHeaderTitleLabel.AutoEllipsis = true;
            resources.ApplyResources(this.StartViewHeaderTitleLabel, "StartViewHeaderTitleLabel");
            this.StartViewHeaderTitleLabel.Name = "StartViewHeaderTitleLabel";
            this.StartViewHeaderTitleLabel.UseCompatibleTextRendering = true;
            // 
            // dfuLabel2xClick
            // 
            resources.ApplyResources(this.dfuLabel2xClick, "dfuLabel2xClick");
            this.dfuLabel2xClick.Name = "dfuLabel2xClick";
            this.dfuLabel2xClick.UseCompatibleTextRendering = true;
            // 
            // pictureBoxDeviceDFUInfo
            // 
            resources.ApplyResources(this.pictureBoxDeviceDFUInfo, "pictureBoxDeviceDFUInfo");
            this.pictureBoxDeviceDFUInfo.Image = AlnoRel.Properties.Resources.Aventho_verbinden_2x;
            this.pictureBoxDeviceDFUInfo.Name = "pictureBoxDeviceDFUInfo";
            this.pictureBoxDeviceDFUInfo.TabStop = false;
            // 
            // infoTextPanel
            // 
            this.infoTextPanel.Controls.Add(this.dfuLabel2xClick);
            this.infoTextPanel.Controls.Add(this.infoTextLabel);
            this.infoTextPanel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.infoTextPanel, "infoTextPanel");
            this.infoTextPanel.Name = "infoTextPanel";
            // 
            // infoTextLabel
            // 
            resources.ApplyResources(this.infoTextLabel, "infoTextLabel");
            this.infoTextLabel.ForeColor = Color.FromArgb(86, 86, 86);
            this.infoTextLabel.Name = "infoTextLabel";
            this.infoTextLabel.UseCompatibleTextRendering = true;
            // 
            // DeviceInfoSetDfuMode
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.infoTextPanel);
            this.Controls.Add(this.StartViewHeaderTitleLabel);
            this.Controls.Add(this.pictureBoxDeviceDFUInfo);
            this.Name = "DeviceInfoSetDfuMode";
            this.Load += new System.EventHandler(this.DeviceInfoSetDfuMode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDeviceDFUInfo)).EndInit();
            this.infoTextPanel.ResumeLayout(false);
            this.infoTextPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBoxDeviceDFUInfo;
        private System.Windows.Forms.Label dfuLabel2xClick;
        private System.Windows.Forms.Panel infoTextPanel;
        private System.Windows.Forms.Label infoTextLabel;

    }
}
