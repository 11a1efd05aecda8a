using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.Cntls;
using StripchartOPC.clsForms;
using Xunit;

namespace StripchartOPC.Tests
{
    [Collection("UI")]
    public class BrowseTests
    {
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void BrowseListsServersConnectsAndEnterAddsPensAtSelectedRow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "browse" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Test.Srv"),
                "Area | Area.C | 3\nArea/Unit | U.A | 1\nArea/Unit | U.B | 2\n");
            string oldDir = Environment.GetEnvironmentVariable("OPC_STANDIN_DIR");
            Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", dir);
            clsfrmMain form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606));
            // Closes the licence check's notice when it comes; the test starts behind the check
            // as a passed check would.
            int closed = 0;
            Timer closer = new Timer { Interval = 50 };
            closer.Tick += (o, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { box.Close(); closed++; } };
            closer.Start();
            try
            {
                form.Show();
                for (DateTime end = DateTime.Now.AddSeconds(10); closed == 0 && DateTime.Now < end; )
                    Application.DoEvents();
                new StripchartOPC.Init.clsOpcInit(form);
                clsStatic.SetNags(false);
                Find<Button>(form, "btnBrowse").PerformClick();

                clsfrmConBrowse browse = clsfrmConBrowse.frmConBrowse;
                ComboBox cbServer = Find<ComboBox>(browse, "cbServer");
                Assert.Equal(new object[] { "Test.Srv" }, cbServer.Items.Cast<object>().ToArray());
                cbServer.SelectedItem = "Test.Srv";
                Find<Button>(browse, "btnConnect").PerformClick();
                Assert.Equal("Test.Srv", form.Data.OPCServer);
                Assert.Equal("Test.Srv", clsStatic.GetFavServer());

                TreeView tree = Find<TreeView>(browse, "tvBranches");
                GListBox items = Find<GListBox>(browse, "lstItems");
                TreeNode area = tree.Nodes[0].Nodes[0];
                Assert.Equal("Area", area.Text);
                tree.SelectedNode = area;
                Assert.Equal(new[] { "Area.C" }, items.Items.Cast<GListBoxItem>().Select(i => i.Text));
                tree.SelectedNode = area.Nodes[0];
                Assert.Equal(new[] { "U.A", "U.B" }, items.Items.Cast<GListBoxItem>().Select(i => i.Text));

                clsDGVPenSetup grid = Find<clsDGVPenSetup>(form, "dgvPenSetup");
                int pens = form.Data.Pens.Count;
                grid.Rows[2].Selected = true;
                MethodInfo keyPress = typeof(GListBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int n = 0; n < 2; n++)
                {
                    items.ClearSelected();
                    items.SelectedIndex = n;
                    keyPress.Invoke(items, new object[] { new KeyPressEventArgs((char)13) });
                }

                Assert.Equal(pens + 2, form.Data.Pens.Count);
                Assert.Equal(new[] { "U.A", "U.B" }, form.Data.Pens.Skip(2).Take(2).Select(p => p.Tag));
                Assert.Equal(form.Data.Pens.Count, grid.Rows.Count);
                Assert.Contains(grid.Rows[3].Cells.Cast<DataGridViewCell>(), c => "U.B".Equals(c.Value));
            }
            finally
            {
                clsfrmConBrowse.frmConBrowse.Hide();
                // Under Mono a live window with a handle can become the owner of later message
                // boxes, which then fail at exit; the shared window gets a new handle when shown.
                typeof(Control).GetMethod("DestroyHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clsfrmConBrowse.frmConBrowse, null);
                // The server link is dropped without the reader's Disconnected event, whose handler
                // fails on a hidden column name and reports it in a box.
                if (form.OPCRead.Srv != null) form.OPCRead.Srv.Disconnect();
                form.Dispose();
                closer.Dispose();
                Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", oldDir);
                Directory.Delete(dir, true);
            }
        }
    }
}
