/*
 * A fixed-size dialog with a title, a message label inside a panel and one orange button.
 * ErrorHandler fills in the three texts and the position, then shows it modally. Fonts come from
 * the FontStyle passed to the constructor and are applied on Load, after InitializeComponent has
 * applied the resources. As a result they replace the resource fonts on the button and the
 * message, while the title keeps its resource font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoRel.Helpers
{
    internal class CustomMessageBox : Form
    {
        private FontStyle _fontStyle;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel informationLabelPanel;
        internal System.Windows.Forms.Label informationLabel;
        internal RoundedEdgeButton restartButton;
        internal System.Windows.Forms.Label titleLabel;

        public CustomMessageBox(FontStyle fontStyle)
        {
            InitializeComponent();
            _fontStyle = fontStyle;
        }

        private void CustomMessageBox_Load(object sender, EventArgs e)
        {
            _fontStyle.AllocateFontToControl(restartButton, 12, System.Drawing.FontStyle.Bold, Constants.RobotoBoldFont);
            _fontStyle.AllocateFontToControl(informationLabel, 12, System.Drawing.FontStyle.Regular, Constants.RobotoRegularFont);
        }

        /// <summary>
        /// Whatever text ErrorHandler puts on the button, clicking it only closes the dialog, which
        /// returns control to the ShowDialog call that opened it.
        /// </summary>
        private void RestartButton_Click(object sender, EventArgs e)
        {
            Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomMessageBox));
            this.informationLabelPanel = new System.Windows.Forms.Panel();
            this.informationLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.restartButton = new RoundedEdgeButton();
            this.informationLabelPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.informationLabelPanel, "informationLabelPanel");
            this.informationLabelPanel.Controls.Add(this.informationLabel);
            this.informationLabelPanel.Name = "informationLabelPanel";

            resources.ApplyResources(this.informationLabel, "informationLabel");
            this.informationLabel.BackColor = Color.FromArgb(56, 70, 81);
            this.informationLabel.ForeColor = Color.White;
            this.informationLabel.Name = "informationLabel";
            this.informationLabel.UseCompatibleTextRendering = true;

            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.AutoEllipsis = true;
            this.titleLabel.ForeColor = Color.White;
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Tag = "Title Label";
            this.titleLabel.UseCompatibleTextRendering = true;

            resources.ApplyResources(this.restartButton, "restartButton");
            this.restartButton.BackColor = Color.FromArgb(255, 89, 0);
            this.restartButton.FlatAppearance.BorderSize = 0;
            this.restartButton.ForeColor = Color.White;
            this.restartButton.Name = "restartButton";
            this.restartButton.UseCompatibleTextRendering = true;
            this.restartButton.UseVisualStyleBackColor = false;
            this.restartButton.Click += new EventHandler(this.RestartButton_Click);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(56, 70, 81);
            this.ControlBox = false;
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.restartButton);
            this.Controls.Add(this.informationLabelPanel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomMessageBox";
            this.Load += new EventHandler(this.CustomMessageBox_Load);
            this.informationLabelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
