/*
 * Replaces a search text with a new text in the tag of every pen of the given data, then redraws
 * the pen setup grid so it shows the new tags. One shared instance is hidden rather than closed.
 * Init must supply the data and the grid before Replace is pressed, since both fields start null.
 */
using System;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.Cntls;

namespace StripchartOPC.clsForms
{
    /// <summary>
    /// Change Topic Text: replaces a piece of text in every pen's tag. Init must run before it is
    /// shown.
    /// </summary>
    public class clsfrmReplace : Form
    {
        public static clsfrmReplace frmReplace = new clsfrmReplace();

        private clsData1405 data;
        private clsDGVPenSetup dgvPenSetup;

        public clsfrmReplace()
        {
            InitializeComponent();
        }

        public void Init(clsData1405 Data, clsDGVPenSetup DgvPenSetup)
        {
            data = Data;
            dgvPenSetup = DgvPenSetup;
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            // string.Replace refuses an empty search text.
            if (txtFind.Text == "") return;
            foreach (clsPenSetup1405 pen in data.Pens)
            {
                // Every occurrence in each tag is replaced with a case-sensitive match; for
                // example, find "Area1" and replace "Area2" turns "Area1.Flow" into "Area2.Flow",
                // and a tag without the text stays as it is.
                pen.Tag = pen.Tag.Replace(txtFind.Text, txtReplace.Text);
            }
            // The pens were changed in data, so the grid is redrawn to show their new tags.
            dgvPenSetup.Refresh();
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the shared instance alive so it can be shown again.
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
            this.lblFind = new System.Windows.Forms.Label();
            this.txtFind = new System.Windows.Forms.TextBox();
            this.lblReplace = new System.Windows.Forms.Label();
            this.txtReplace = new System.Windows.Forms.TextBox();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFind
            // 
            this.lblFind.Location = new System.Drawing.Point(12, 15);
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(80, 13);
            this.lblFind.Text = "Find";
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(98, 12);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(180, 20);
            this.txtFind.TabIndex = 0;
            // 
            // lblReplace
            // 
            this.lblReplace.Location = new System.Drawing.Point(12, 41);
            this.lblReplace.Name = "lblReplace";
            this.lblReplace.Size = new System.Drawing.Size(80, 13);
            this.lblReplace.Text = "Replace with";
            // 
            // txtReplace
            // 
            this.txtReplace.Location = new System.Drawing.Point(98, 38);
            this.txtReplace.Name = "txtReplace";
            this.txtReplace.Size = new System.Drawing.Size(180, 20);
            this.txtReplace.TabIndex = 1;
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new System.Drawing.Point(122, 70);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(75, 23);
            this.btnReplace.TabIndex = 2;
            this.btnReplace.Text = "Replace";
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(203, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmReplace
            // 
            this.AcceptButton = this.btnReplace;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(290, 105);
            this.Controls.Add(this.lblFind);
            this.Controls.Add(this.txtFind);
            this.Controls.Add(this.lblReplace);
            this.Controls.Add(this.txtReplace);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReplace";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Change Topic Text";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblFind;
        private System.Windows.Forms.TextBox txtFind;
        private System.Windows.Forms.Label lblReplace;
        private System.Windows.Forms.TextBox txtReplace;
        private System.Windows.Forms.Button btnReplace;
        private System.Windows.Forms.Button btnCancel;

        #endregion
    }
}
