/*
 * Provides a small shared window that renames a tab page. Init binds a TabPage and copies its
 * caption into the text box. When the box passes validation, its text is written back to the page
 * and the window hides. Escape or closing also just hides it, so the static instance can be
 * reused.
 */
using System;
using System.Windows.Forms;

using StripchartOPC.Cntls;

namespace StripchartOPC.clsForms
{
    public class clsfrmTabRename : Form
    {
        public static clsfrmTabRename frmTabRename = new clsfrmTabRename();

        public clsfrmTabRename()
        {
            InitializeComponent();
            TopMost = true;
        }

        /// <summary>
        /// Must run before validation can commit anything; until then tabPage is null and the
        /// handler only hides the window.
        /// </summary>
        public void Init(TabPage Tabpage)
        {
            tabPage = Tabpage;
            txtName.Text = tabPage.Text;
        }

        /// <summary>
        /// Validated fires after focus leaves the box with accepted input, so the rename is
        /// committed at that point and not on each keystroke.
        /// </summary>
        private void txtName_Validated(object sender, EventArgs e)
        {
            if (tabPage != null)
            {
                tabPage.Text = txtName.Text;
            }
            this.Hide();
        }

        private void clsfrmTabRename_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Cancelling and hiding keeps the shared instance alive for the next rename.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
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
            this.txtName = new clstbSpecial();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.HighLimit = 1000000000;
            this.txtName.isNumeric = false;
            this.txtName.Location = new System.Drawing.Point(12, 12);
            this.txtName.LowLimit = -1000000000;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(223, 20);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "0";
            this.txtName.Value = 0;
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            // 
            // frmTabRename
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 41);
            this.Controls.Add(this.txtName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTabRename";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Tab Name";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.clsfrmTabRename_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private clstbSpecial txtName;
        private TabPage tabPage;
       
        #endregion
    }
}
