/*
 * Shows a progress window while pen tags are remapped onto items found by browsing an OPC server.
 * AutoMap connects if needed, disables the first open form, centres this window on it, and then
 * tries each pen's tag in a sync IO group. Tags that the group rejects are rebuilt from browsed
 * item names, and a pen whose rebuilt tag is also rejected is disabled. UpdateText logs each step
 * and advances the bar. Closing the window or pressing Escape only hides this single static
 * instance and enables the first form again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using StripchartOPC.Apps;

namespace StripchartOPC.clsForms
{
    /// <summary>
    /// Summary description for clsfrmAutoMap.
    /// </summary>
    public class clsfrmAutoMap : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox rtbUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar;
        /// <summary>
        /// The one shared instance. Closing hides it rather than disposing it, so it can be shown
        /// again.
        /// </summary>
        public static clsfrmAutoMap frmAutoMap = new clsfrmAutoMap();

        #region Constructor/Distructor/Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(clsfrmAutoMap));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.rtbUpdate = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(13, 32);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4);
            this.progressBar.Maximum = 20;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(684, 28);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 9);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Progress";
            // 
            // rtbUpdate
            // 
            this.rtbUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbUpdate.Location = new System.Drawing.Point(13, 67);
            this.rtbUpdate.Name = "rtbUpdate";
            this.rtbUpdate.ReadOnly = true;
            this.rtbUpdate.Size = new System.Drawing.Size(684, 200);
            this.rtbUpdate.TabIndex = 2;
            this.rtbUpdate.Text = "";
            // 
            // clsfrmAutoMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(716, 279);
            this.Controls.Add(this.rtbUpdate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "clsfrmAutoMap";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Automatic Tag Mapping";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public clsfrmAutoMap()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // KeyPreview lets OnKeyDown see Escape even when the text box has focus.
            this.KeyPreview = true;
        }
        #endregion // Constructor/Distructor/Windows Form Designer generated code

        /// <summary>
        /// Changes Tag and Enable on the pens in place. A nonzero result from Connect ends the call
        /// before anything is shown. After an early return inside the try, the window stays open
        /// and the first form stays disabled until the user closes the window or presses Escape.
        /// </summary>
        public void AutoMap(List<clsPenSetup1405> Pens, clsOPCread OPCRead)
        {
            if (OPCRead.Status() != "Connected")
            {
                if (OPCRead.Connect() != 0) { return; }
            }
            rtbUpdate.Clear();
            // Application.OpenForms[0] is treated as the main form. It stays disabled for the
            // whole mapping, and only OnClosing or OnKeyDown enables it again.
            Form frmParent = Application.OpenForms[0];
            frmParent.Enabled = false;
            this.Location = new Point(frmParent.Location.X+(frmParent.Width-this.Width)/2, frmParent.Location.Y+(frmParent.Height-this.Height)/2);
            this.Show();
            Application.OpenForms[0].Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            OPCDA.NET.SyncIOGroup myGroup = null;

            try
            {
                // Finds the first pen whose tag contains "opc:". With three pens and none
                // matching, indexes 0, 1 and 2 are checked and the method reports that there is
                // nothing to map. An empty list throws here and reaches the catch.
                String mTagRoot = Pens[0].Tag;
                int i = 1;
                while (!mTagRoot.Contains("opc:"))
                {
                    if (i >= Pens.Count)
                    {
                        this.Cursor = Cursors.Arrow;
                        rtbUpdate.Text = "No OPC tags to map.";
                        return;
                    }
                    mTagRoot = Pens[i].Tag;
                    i++;
                }
                string mFind = "";
                myGroup = OPCRead.Srv.AddSyncIOGroup();
                int mUnfound=0;
                int mFound=0;
                int mErr=0;
                string mAutoTag = "";
                string[] ItemNames = new string[0];
                string mBrowsed = "";
                string[] BrowseNames;
                foreach (clsPenSetup1405 cx in Pens)
                {
                    if (cx.Tag.Length > 0)
                    {
                        // A tag the group accepts is left unchanged and only logged. Only rejected
                        // tags are remapped.
                        mErr = myGroup.Add(cx.Tag);
                        if (mErr == 0)
                        {
                            UpdateText("\tUnmapped: " + cx.Tag);
                        }
                        else
                        {
                            // The server name is the text between the leading character and the
                            // first ']', so "[abc]x_y.z" gives "abc".
                            mFind = cx.Tag.Split(']')[0].Remove(0,1);
                            // Browsed names are reused while the server stays the same, so
                            // consecutive pens on one server browse only once.
                            if (ItemNames.Length == 0 || mBrowsed != mFind)
                            {
                                mBrowsed = mFind;
                                // Browsing restarts from the root before going down into the
                                // server, because an earlier browse leaves the position inside a
                                // branch. If the server cannot be entered, the whole mapping
                                // stops.
                                mErr = OPCRead.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_TO, "");
                                mErr = OPCRead.Srv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_BRANCH, "", null, OPCDA.OPCACCESSRIGHTS.OPC_UNKNOWN, out BrowseNames);
                                mErr = OPCRead.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, mFind);
                                if (mErr != 0)
                                {
                                    this.Cursor = Cursors.Arrow;
                                    UpdateText("\tProblem finding OPC server " + mFind);
                                    return;
                                }
                                // Item names come from the "FIELD_OPC" branch. If it lists none,
                                // the "I_O" branch of the same server is tried.
                                mErr = OPCRead.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, "FIELD_OPC");
                                mErr = OPCRead.Srv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_BRANCH, "", typeof(string), OPCDA.OPCACCESSRIGHTS.OPC_UNKNOWN, out ItemNames);
                                if (ItemNames.Length == 0)
                                {
                                    mErr = OPCRead.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_UP, mFind);
                                    mErr = OPCRead.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, "I_O");
                                    mErr = OPCRead.Srv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_BRANCH, "", typeof(string), OPCDA.OPCACCESSRIGHTS.OPC_UNKNOWN, out ItemNames);
                                }
                            }
                            // If neither branch gives names, the mapping stops for all remaining
                            // pens.
                            if (ItemNames.Length == 0)
                            {
                                this.Cursor = Cursors.Arrow;
                                UpdateText("\tCan not browse server " + mFind);
                                return;
                            }

                            // The tag text after ']' is cut at '_' to a prefix, and a prefix of
                            // "dot" keeps the next part too, so "dot_5_x" gives "dot_5". The first
                            // browsed name that starts with this prefix is used.
                            mTagRoot = cx.Tag.Split(']')[1];
                            string[] mTagArr = mTagRoot.Split('_');
                            string mTagName = mTagArr[0];
                            if (mTagName == "dot")
                            {
                                mTagName = mTagName + "_" + mTagArr[1];
                            }

                            for (i = 0; i < ItemNames.Length; i++)
                            {
                                if (ItemNames[i].StartsWith(mTagName))
                                {
                                    // The candidate is "§server§item§suffix", where suffix is the
                                    // text after the tag's first '.'. A tag without '.' throws and
                                    // ends in the catch.
                                    mAutoTag = "§" + mFind + "§" + ItemNames[i] + "§" + cx.Tag.Split('.')[1];
                                    mErr = myGroup.Add(mAutoTag);
                                    // Variants are tried in turn until one is accepted: as built,
                                    // with "DLO" removed, with "DLO" appended, and then with "DLO"
                                    // removed and "§1132§" in front.
                                    if (mErr != 0 )
                                    {
                                        mAutoTag = mAutoTag.Replace("DLO","");
                                        mErr = myGroup.Add(mAutoTag);
                                    }
                                    if (mErr != 0 )
                                    {
                                        mAutoTag = mAutoTag + "DLO";
                                        mErr = myGroup.Add(mAutoTag);
                                    }
                                    if (mErr != 0 )
                                    {
                                        mAutoTag = "§1132§" + mAutoTag.Replace("DLO","");
                                        mErr = myGroup.Add(mAutoTag);
                                    }

                                    // Only the first matching item is tried. If no browsed name
                                    // matches, the pen is neither changed nor counted.
                                    if (mErr == 0)
                                    {
                                        UpdateText("Remapped: " + cx.Tag + " to " + mAutoTag);
                                        cx.Tag = mAutoTag;
                                        mFound++;
                                    }
                                    else 
                                    {
                                        UpdateText("\tUnmapped: " + cx.Tag + " disabling " + cx.Label);
                                        cx.Enable = false;
                                        mUnfound++;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Setting the group to null after disposing it keeps the finally block from
                // disposing it a second time.
                myGroup.Dispose();
                myGroup = null;
                UpdateText("OPC remap completed.");
                UpdateText(mUnfound.ToString() + " unmapped tags disabled.");
                UpdateText(mFound.ToString() + " tags mapped to SIS OPC server.");
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                // The error is shown in a message box, while this window stays shown and the first
                // form stays disabled.
                this.Cursor = Cursors.Arrow;
                MessageBox.Show("Error encountered while mapping tags.\r\n" + ex.Message, "Stipchart AutoMapping");
            }
            finally
            {
                if (myGroup != null) myGroup.Dispose();
            }
        }

        /// <summary>
        /// Appends a line, advances the bar one step and scrolls to the end. The bar's maximum is
        /// 20, so after 20 messages it stays full. Refresh repaints at once because the mapping
        /// loop runs on the UI thread.
        /// </summary>
        private void UpdateText(string sMessage)
        {
            rtbUpdate.Text += sMessage + "\r";
            progressBar.PerformStep();
            progressBar.Refresh();
            rtbUpdate.SelectionStart = rtbUpdate.Text.Length;
            rtbUpdate.ScrollToCaret();
            Invalidate(true);
        }

        #region Event Functions
        /// <summary>
        /// Cancels the close so the shared instance survives. The window is hidden instead, and the
        /// first form is enabled again.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            this.Hide();
            Application.OpenForms[0].Enabled = true;
            Application.OpenForms[0].Focus();
            this.Cursor = Cursors.Arrow;
            e.Cancel = true;
            base.OnClosing(e);
        }

        /// <summary>
        /// Escape hides the window and enables the first form, as closing does, without raising the
        /// close event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
                Application.OpenForms[0].Enabled = true;
                Application.OpenForms[0].Focus();
                this.Cursor = Cursors.Arrow;
            }
            base.OnKeyDown(e);
        }
        #endregion // Event Functions
    }
}
