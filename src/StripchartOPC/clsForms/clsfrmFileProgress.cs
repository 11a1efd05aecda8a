/*
 * Provides a single shared, always-on-top progress window for reading and saving files. Callers
 * reuse one static instance: closing the window only hides it, so the same form can be shown again
 * for the next file.
 */
using System;
using System.Windows.Forms;

namespace StripchartOPC.clsForms
{
    /// <summary>
    /// Progress window for reading and saving files. The readers set pbReadProgress.Maximum to the
    /// number of items and call PerformStep once per item, so the bar steps by one.
    /// </summary>
    public class clsfrmFileProgress : Form
    {
        /// <summary>
        /// Created once when the class is first used, and shared by every caller, so all progress
        /// updates go to this one form.
        /// </summary>
        public static clsfrmFileProgress frmProgress = new clsfrmFileProgress();

        public clsfrmFileProgress()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The shared instance is reused for every file, so each showing starts from an empty
            // bar.
            if (Visible) pbReadProgress.Value = 0;
            base.OnVisibleChanged(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding the form keeps frmProgress undisposed; without this,
            // the next file's progress would go to a closed form.
            e.Cancel = true;
            this.Hide();
            base.OnClosing(e);
        }

        #region ----------- Designer --------------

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
            this.lblReadingData = new System.Windows.Forms.Label();
            this.pbReadProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblReadingData
            // 
            this.lblReadingData.AutoSize = true;
            this.lblReadingData.Location = new System.Drawing.Point(12, 9);
            this.lblReadingData.Name = "lblReadingData";
            this.lblReadingData.Size = new System.Drawing.Size(87, 13);
            this.lblReadingData.TabIndex = 0;
            this.lblReadingData.Text = "Reading Data ->";
            // 
            // pbReadProgress
            // 
            this.pbReadProgress.Location = new System.Drawing.Point(12, 28);
            this.pbReadProgress.Name = "pbReadProgress";
            this.pbReadProgress.Size = new System.Drawing.Size(260, 20);
            this.pbReadProgress.Step = 1;
            this.pbReadProgress.TabIndex = 1;
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 60);
            this.ControlBox = false;
            this.Controls.Add(this.pbReadProgress);
            this.Controls.Add(this.lblReadingData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "File";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose only disposes the
        /// base form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ProgressBar pbReadProgress;
        public System.Windows.Forms.Label lblReadingData;

        #endregion
    }
}
