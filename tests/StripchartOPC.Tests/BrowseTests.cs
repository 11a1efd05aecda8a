/*
 * Drives the main form's browse dialog end to end. It writes a server file into a temporary folder
 * named by OPC_STANDIN_DIR, opens the main form and clicks Browse. It checks that this file is the
 * only server listed, that Connect records it as the data's server and favourite, and that
 * selecting tree nodes lists their items. It also checks that Enter on an item, or a drop on the
 * pen grid, inserts pens at the selected or pointed-to row. The finally block hides and unhooks
 * the shared browse window, disconnects, and restores the variable and the folder so later UI
 * tests start clean.
 */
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
        /// <summary>
        /// Searches all descendant controls by name and takes the first match; an empty result
        /// throws at the index, which fails the test.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void BrowseListsServersConnectsAndEnterOrDropAddsPensAtTheRow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "browse" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Each line names a branch path and an item; the tree checks below expect "Area" to
            // hold Area.C and its child "Unit" to hold U.A and U.B.
            File.WriteAllText(Path.Combine(dir, "Test.Srv"),
                "Area | Area.C | 3\nArea/Unit | U.A | 1\nArea/Unit | U.B | 2\n");
            string oldDir = Environment.GetEnvironmentVariable("OPC_STANDIN_DIR");
            Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", dir);
            clsfrmMain form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606));
            try
            {
                form.Show();
                Application.DoEvents();
                // Behind the licence check, as a passed check would go on.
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
                // Area sits one level below the tree's first root node.
                TreeNode area = tree.Nodes[0].Nodes[0];
                Assert.Equal("Area", area.Text);
                tree.SelectedNode = area;
                Assert.Equal(new[] { "Area.C" }, items.Items.Cast<GListBoxItem>().Select(i => i.Text));
                tree.SelectedNode = area.Nodes[0];
                Assert.Equal(new[] { "U.A", "U.B" }, items.Items.Cast<GListBoxItem>().Select(i => i.Text));

                clsDGVPenSetup grid = Find<clsDGVPenSetup>(form, "dgvPenSetup");
                int pens = form.Data.Pens.Count;
                // Row 2 is selected, so the two items go in at rows 2 and 3, as the
                // Skip(2).Take(2) check expects.
                grid.Rows[2].Selected = true;
                MethodInfo keyPress = typeof(GListBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int n = 0; n < 2; n++)
                {
                    // Only item n is selected before each Enter, so each key press adds one pen
                    // and the count grows by two in all.
                    items.ClearSelected();
                    items.SelectedIndex = n;
                    keyPress.Invoke(items, new object[] { new KeyPressEventArgs((char)13) });
                }

                Assert.Equal(pens + 2, form.Data.Pens.Count);
                Assert.Equal(new[] { "U.A", "U.B" }, form.Data.Pens.Skip(2).Take(2).Select(p => p.Tag));
                Assert.Equal(form.Data.Pens.Count, grid.Rows.Count);
                Assert.Contains(grid.Rows[3].Cells.Cast<DataGridViewCell>(), c => "U.B".Equals(c.Value));

                // Items dropped on the grid go in at the row under the pointer.
                System.Drawing.Point at = grid.PointToScreen(grid.GetCellDisplayRectangle(3, 1, false).Location);
                DataObject nodes = new DataObject(items.Items.Cast<GListBoxItem>().Select(i => i.Node).ToList());
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                    new object[] { new DragEventArgs(nodes, 0, at.X + 5, at.Y + 5, DragDropEffects.Copy, DragDropEffects.Copy) });
                // U.A and U.B go in before row 1, which pushes that row's empty pen down to row 3
                // and gives this order for the first four pens.
                Assert.Equal(new[] { "", "U.A", "U.B", "" }, form.Data.Pens.Take(4).Select(p => p.Tag));
            }
            finally
            {
                clsfrmConBrowse.frmConBrowse.Hide();
                // The shared window leaves Application.OpenForms (the program takes OpenForms[0] for
                // its main form) and so owns no later message box (under Mono such a box fails at
                // exit); it gets a new handle when shown again.
                typeof(Control).GetMethod("DestroyHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clsfrmConBrowse.frmConBrowse, null);
                // The server link is dropped without the reader's Disconnected event, whose handler
                // fails on a hidden column name and reports it in a box.
                if (form.OPCRead.Srv != null) form.OPCRead.Srv.Disconnect();
                form.Dispose();
                Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", oldDir);
                Directory.Delete(dir, true);
            }
        }
    }
}
