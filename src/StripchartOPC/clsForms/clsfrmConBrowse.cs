/*
 * Browse window that connects to an OPC server through clsOPCread and turns chosen items into pens
 * in clsData1405. The host fields are written back into data.Host before every find or connect.
 * The server combo box keeps data.OPCServer and the stored favourite in step. Selecting a tree
 * node walks the browse position down from the root before listing branches and items. Items reach
 * AddPens either by Enter in lstItems or through the pen grid's DroppedNodesEvent after a drag
 * from lstItems.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.Cntls;

namespace StripchartOPC.clsForms
{
    /// <summary>
    /// OPC server and tag browser. Init must run before it is shown: the host, the server list and
    /// the pens it adds to come from the objects passed there. Items chosen with Enter, or dragged
    /// onto the pen grid, become pens whose Tag is the item ID.
    /// </summary>
    public class clsfrmConBrowse : Form
    {
        /// <summary>
        /// One shared instance. Closing only hides it, so the same form is reused.
        /// </summary>
        public static clsfrmConBrowse frmConBrowse = new clsfrmConBrowse();

        private clsData1405 data;
        /// <summary>
        /// Kept so that Init can tell whether DroppedNodesEvent is already hooked to this grid.
        /// </summary>
        private clsDGVPenSetup dgvpensetup;
        private clsOPCread opcread;

        public clsfrmConBrowse()
        {
            InitializeComponent();
            // Image 0 of imlItems, the blue dot that every item row in lstItems uses.
            Bitmap tag = new Bitmap(16, 16);
            Graphics gr = Graphics.FromImage(tag);
            gr.FillEllipse(Brushes.SteelBlue, 3, 3, 10, 10);
            imlItems.Images.Add(tag);
        }

        public void Init(clsData1405 Data, clsDGVPenSetup dgvPenSetup, clsOPCread OPCRead)
        {
            data = Data;
            opcread = OPCRead;
            // The grid is the same control on every call, so its handler is attached only once.
            if (dgvpensetup != dgvPenSetup)
            {
                dgvpensetup = dgvPenSetup;
                dgvpensetup.DroppedNodesEvent += new clsDGVPenSetup.DropNodeEventHandler(AddPens);
            }
            txtDomain.Text = data.Host.Domain;
            txtHost.Text = data.Host.HostName;
            txtUser.Text = data.Host.UserName;
            txtPassword.Text = data.Host.Password;
            tvBranches.Nodes.Clear();
            lstItems.Items.Clear();
            // A connection that is still open is browsed again at once.
            if (opcread.Srv != null)
                tvBranches.SelectedNode = tvBranches.Nodes.Add(data.OPCServer);
            // btnFind_Click writes the text boxes, just filled from data.Host, back into it and
            // refills the server list.
            btnFind_Click(this, new EventArgs());
        }

        /// <summary>
        /// Lists the servers of the host. The setup's server is preselected, or the last one
        /// chosen when the setup has none.
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            StoreHost();
            cbServer.Items.Clear();
            string[] servers = opcread.Browse();
            // A null result from Browse leaves the combo box empty.
            if (servers == null) return;
            cbServer.Items.AddRange(servers);
            // For example, with data.OPCServer empty and the stored favourite in the list, the
            // favourite is selected; that raises cbServer_SelectedIndexChanged, which copies it
            // into data.OPCServer.
            string fav = data.OPCServer != "" ? data.OPCServer : clsStatic.GetFavServer();
            if (cbServer.Items.Contains(fav))
                cbServer.SelectedItem = fav;
        }

        private void cbServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection becomes both the setup's server and the stored favourite that later
            // finds use.
            data.OPCServer = cbServer.Text;
            clsStatic.SetFavServer(cbServer.Text);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            StoreHost();
            tvBranches.Nodes.Clear();
            lstItems.Items.Clear();
            // A non-zero result from Connect leaves the tree and the list empty.
            if (opcread.Connect() != 0) return;
            // The root node stands for the server itself, so items at the root can be listed too.
            tvBranches.SelectedNode = tvBranches.Nodes.Add(data.OPCServer);
        }

        private void StoreHost()
        {
            data.Host.Domain = txtDomain.Text;
            data.Host.HostName = txtHost.Text;
            data.Host.UserName = txtUser.Text;
            data.Host.Password = txtPassword.Text;
        }

        /// <summary>
        /// Browses to the selected branch, adds its sub-branches to the tree the first time and
        /// lists its items.
        /// </summary>
        private void tvBranches_AfterSelect(object sender, TreeViewEventArgs e)
        {
            lstItems.Items.Clear();
            List<string> path = new List<string>();
            // The root node is left out because it has no parent: selecting Tanks under Area1
            // under the root gives the path [Area1, Tanks], browsed down in that order.
            for (TreeNode node = e.Node; node.Parent != null; node = node.Parent)
                path.Insert(0, node.Text);
            string[] names;
            try
            {
                // Resetting to the root first makes the walk down correct whatever position the
                // last selection left.
                opcread.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_TO, "");
                foreach (string branch in path)
                    opcread.Srv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, branch);
                // Sub-branches are fetched only while the node has no children, so a branch
                // without sub-branches is queried again on each selection, while a filled one is
                // never refreshed.
                if (e.Node.Nodes.Count == 0)
                {
                    opcread.Srv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_BRANCH, "", null, OPCDA.OPCACCESSRIGHTS.OPC_UNKNOWN, out names);
                    foreach (string name in names)
                        e.Node.Nodes.Add(name);
                    e.Node.Expand();
                }
                opcread.Srv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_LEAF, "", null, OPCDA.OPCACCESSRIGHTS.OPC_UNKNOWN, out names);
                foreach (string name in names)
                    lstItems.Items.Add(new GListBoxItem(new TreeNode(name), 0));
            }
            catch (Exception ex)
            {
                // Any failure, such as Srv being null before a connection, is shown in a message
                // box and leaves the list as cleared above.
                MessageBox.Show(ex.Message, "OPC Browse Error");
            }
        }

        private void lstItems_ItemSelected(TreeNode Node)
        {
            // A structural change first needs ClearData to succeed, as for the grid's own inserts.
            if (!data.ClearData()) return;
            AddPens(new List<TreeNode>(new TreeNode[] { Node }));
        }

        /// <summary>
        /// Dragging the selected items carries their tree nodes, which the pen grid accepts.
        /// </summary>
        private void lstItems_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts on any move with the left button held while rows are selected;
            // MultiExtended selection lets several items go at once.
            if (e.Button != MouseButtons.Left || lstItems.SelectedItems.Count == 0) return;
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (GListBoxItem item in lstItems.SelectedItems)
                nodes.Add(item.Node);
            lstItems.DoDragDrop(nodes, DragDropEffects.Copy);
        }

        /// <summary>
        /// New pens for the nodes, in their order, at the first selected row of the grid (at the
        /// end with none selected). The row after them is selected, so further tags follow them.
        /// </summary>
        private void AddPens(List<TreeNode> Nodes)
        {
            int start, mincol, maxrow, maxcol;
            // Example: with 5 pens, row 2 selected and 3 nodes, three pens are inserted at 2 with
            // pen 2's group, pens 2 to 4 get the tags, and row 5 is then selected.
            StripchartOPC.Tools.clsTools.DGVSelRange(dgvpensetup, out start, out mincol, out maxrow, out maxcol);
            if (maxrow < 0) start = data.Pens.Count;
            // Appending at the end gives the new pens an empty group, since no pen exists at that
            // index.
            data.Insert(start, Nodes.Count, start < data.Pens.Count ? data.Pens[start].Group : "");
            for (int n = 0; n < Nodes.Count; n++)
                data.Pens[start + n].Tag = Nodes[n].Text;
            dgvpensetup.Refresh();
            // The check keeps the row index in range when the new pens are the last rows of the
            // grid.
            if (start + Nodes.Count < dgvpensetup.Rows.Count)
                dgvpensetup.Rows[start + Nodes.Count].Selected = true;
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape reaches this handler even when a child
        /// control has the focus.
        /// </summary>
        private void clsfrmConBrowse_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the shared instance alive so it can be shown again.
            e.Cancel = true;
            this.Hide();
            base.OnClosing(e);
        }

        #region ---------------------- Designer --------------------------------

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
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.cbServer = new System.Windows.Forms.ComboBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.tvBranches = new System.Windows.Forms.TreeView();
            this.lstItems = new StripchartOPC.Cntls.GListBox();
            this.imlItems = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(12, 15);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(43, 13);
            this.lblDomain.TabIndex = 0;
            this.lblDomain.Text = "Domain";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(75, 12);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(150, 20);
            this.txtDomain.TabIndex = 1;
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(12, 41);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(29, 13);
            this.lblHost.TabIndex = 2;
            this.lblHost.Text = "Host";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(75, 38);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(150, 20);
            this.txtHost.TabIndex = 3;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(245, 15);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(29, 13);
            this.lblUser.TabIndex = 4;
            this.lblUser.Text = "User";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(310, 12);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(150, 20);
            this.txtUser.TabIndex = 5;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(245, 41);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(310, 38);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(150, 20);
            this.txtPassword.TabIndex = 7;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 71);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(38, 13);
            this.lblServer.TabIndex = 8;
            this.lblServer.Text = "Server";
            // 
            // cbServer
            // 
            this.cbServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbServer.Location = new System.Drawing.Point(75, 67);
            this.cbServer.Name = "cbServer";
            this.cbServer.Size = new System.Drawing.Size(230, 21);
            this.cbServer.TabIndex = 9;
            this.cbServer.SelectedIndexChanged += new System.EventHandler(this.cbServer_SelectedIndexChanged);
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(310, 66);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(72, 23);
            this.btnFind.TabIndex = 10;
            this.btnFind.Text = "Find";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(388, 66);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(72, 23);
            this.btnConnect.TabIndex = 11;
            this.btnConnect.Text = "Connect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // tvBranches
            // 
            this.tvBranches.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.tvBranches.HideSelection = false;
            this.tvBranches.Location = new System.Drawing.Point(12, 100);
            this.tvBranches.Name = "tvBranches";
            this.tvBranches.Size = new System.Drawing.Size(213, 300);
            this.tvBranches.TabIndex = 12;
            this.tvBranches.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvBranches_AfterSelect);
            // 
            // lstItems
            // 
            this.lstItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstItems.BackColor = System.Drawing.SystemColors.Window;
            this.lstItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstItems.ImageList = this.imlItems;
            this.lstItems.ItemHeight = 16;
            this.lstItems.LeftImage = false;
            this.lstItems.Location = new System.Drawing.Point(231, 100);
            this.lstItems.Name = "lstItems";
            this.lstItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstItems.Size = new System.Drawing.Size(229, 300);
            this.lstItems.TabIndex = 13;
            this.lstItems.ItemSelected += new StripchartOPC.Cntls.GListBox.ItemSelectedEventHandler(this.lstItems_ItemSelected);
            this.lstItems.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lstItems_MouseMove);
            // 
            // imlItems
            // 
            this.imlItems.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imlItems.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // clsfrmConBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 412);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.tvBranches);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.cbServer);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.lblDomain);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "clsfrmConBrowse";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Browse OPC Servers and Tags";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.clsfrmConBrowse_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.ComboBox cbServer;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.TreeView tvBranches;
        private StripchartOPC.Cntls.GListBox lstItems;
        private System.Windows.Forms.ImageList imlItems;

        #endregion
    }
}
