/*
 * Edits the custom status-bar message and its colour through one shared dialog instance that is
 * hidden rather than closed. Each time it becomes visible it reloads the text and colour from the
 * main form's current data. The colour button edits the colour dialog together with the shared
 * custom colours. OK copies both values back and raises StatusChange before hiding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using StripchartOPC.Apps;

namespace StripchartOPC.clsForms
{
    /// <summary>
    /// Custom status-bar message and colour. The main form shows it without Init, so the data is
    /// taken from the main form each time it is shown (Open may have replaced it). OK writes
    /// Data.MenuText and Data.MenuColor, then raises StatusChange so the main form can refresh.
    /// </summary>
    public class clsfrmCustomStatus : Form
    {
        /// <summary>
        /// This is the one instance the program shows; because OnClosing cancels every close, the
        /// form is never disposed by its close box and this reference stays usable for the whole
        /// run.
        /// </summary>
        public static clsfrmCustomStatus frmCustomStatus = new clsfrmCustomStatus();

        /// <summary>
        /// Only OK raises this, and only after MenuText and MenuColor hold the new values, so
        /// handlers read the updated data; Cancel and closing raise nothing.
        /// </summary>
        public event EventHandler StatusChange;

        private clsData1405 data;

        public clsfrmCustomStatus()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                data = ((StripchartOPC.clsForms.clsfrmMain)Application.OpenForms[0]).Data;
                txtMessage.Text = data.MenuText;
                // MenuColor is kept as a packed ARGB int; Color.FromArgb here and ToArgb in
                // btnOK_Click convert between the two forms.
                colorDialog.Color = Color.FromArgb(data.MenuColor);
            }
            base.OnVisibleChanged(e);
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // The custom colours live in data, shared with the line dialog.
            colorDialog.CustomColors = data.CustomColors;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                data.CustomColors = colorDialog.CustomColors;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            data.MenuText = txtMessage.Text;
            data.MenuColor = colorDialog.Color.ToArgb();
            if (StatusChange != null)
            {
                StatusChange(this, new EventArgs());
            }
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
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.btnColor = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(12, 12);
            this.txtMessage.MaxLength = 20;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(160, 20);
            this.txtMessage.TabIndex = 0;
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(178, 11);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(75, 23);
            this.btnColor.TabIndex = 1;
            this.btnColor.Text = "Color...";
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(97, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(178, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmCustomStatus
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(265, 79);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomStatus";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Custom Message";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        #endregion
    }
}
