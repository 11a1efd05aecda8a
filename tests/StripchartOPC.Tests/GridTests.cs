/*
 * Drives the pen setup grid and the plot legend of a freshly opened main window through the grid's
 * own methods, then checks the results on the form's pen list. Each test opens the form with Open
 * and finds controls by field name with Field, both from the static import of UI. It selects rows
 * or cells with Select, then calls CutCopyDelete, Paste, InsertRow, AppendRow, MakeSame or
 * ToggleAll and reads form.Data.Pens back. Copy and paste share data only through clipboard text,
 * so the order must be copy, select the target, then paste. The asserts show the default list
 * holds 20 pens: 22 after pasting two rows, 18 after deleting two.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.Cntls;
using StripchartOPC.clsForms;
using Xunit;
using static StripchartOPC.Tests.UI;

namespace StripchartOPC.Tests
{
    /// <summary>
    /// The pen setup grid and the legend, on the main window as the program builds them. The
    /// clipboard is the X11 one under Mono; copy and paste go through it as in the program.
    /// </summary>
    [Collection("UI")]
    public class GridTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so these resets run before each one.
        /// </summary>
        public GridTests()
        {
            // Keeps a failed licence check from opening a modal message box that would stop the
            // test.
            Environment.SetEnvironmentVariable("LicenseShowMessages", "false");
            clsStatic.SetNags(false);
            // The dirty flag is static, so a change left by one test would still be set when the
            // next test opens its form.
            clsData1405.isDirty = false;
        }

        /// <summary>
        /// A null column selects whole rows, otherwise only the cell in that column. Rows are
        /// selected in the order given. The tests rely on this for bottom-up selections and for
        /// which cell counts as the last selected.
        /// </summary>
        static void Select(clsDGVPenSetup grid, string column, params int[] rows)
        {
            grid.ClearSelection();
            foreach (int r in rows)
            {
                if (column == null) grid.Rows[r].Selected = true;
                else grid.Rows[r].Cells[column].Selected = true;
            }
        }

        /// <summary>
        /// Each column's DataPropertyName is looked up as a property of the pen by reflection. The
        /// legend grid is checked the same way, so its columns must name pen properties too. Image
        /// cells are only checked to hold an image, because the drawn bitmap is not compared with
        /// the pen's value.
        /// </summary>
        static void AssertShows(DataGridView grid, int row, clsPenSetup1405 pen)
        {
            foreach (DataGridViewColumn c in grid.Columns)
            {
                PropertyInfo p = typeof(clsPenSetup1405).GetProperty(c.DataPropertyName);
                if (c.Name == "Trend") { Assert.Null(p); continue; }   // the Max/Min button
                object shown = grid.Rows[row].Cells[c.Index].Value;
                if (p.PropertyType == typeof(Image)) Assert.IsAssignableFrom<Image>(shown);
                else Assert.Equal(p.GetValue(pen), shown);
            }
        }

        [Fact]
        public void EveryColumnShowsThePenFieldItIsBoundTo()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                clsPenSetup1405 pen = form.Data.Pens[1];
                // Gives many fields distinct values so that a column bound to the wrong field
                // shows up as a mismatch. Refresh makes the grid read the new values.
                pen.Group = "G"; pen.Tag = "Sim.T"; pen.DataLo = "4"; pen.EUHi = "50"; pen.TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                grid.Refresh();
                string[] setup = { "ExpandString", "Group", "Tag", "Label", "Enable", "LineImage", "DataLo", "DataHi",
                    "EULo", "EUHi", "PlotLo", "PlotHi", "TriggerType", "TriggerValue" };
                // Both lists are sorted, so only the set of bound fields is checked, not the
                // column order.
                Assert.Equal(setup.OrderBy(s => s), grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName).OrderBy(s => s));
                AssertShows(grid, 1, pen);
                // Typing a plot low above the high is refused by the pen.
                grid.Rows[1].Cells["Lo"].Value = "200";
                // The column named Lo writes PlotLo. The value stays at its default "0" after the
                // refused edit.
                Assert.Equal("0", pen.PlotLo);

                // The legend in both cursor modes, on an enabled pen with no samples yet.
                pen.Enable = true;
                clsPlotControl plot = Field<clsPlotControl>(form, "plotControl");
                // cursormode is static on clszgPlot and shared by every plot, so it is saved here
                // and restored in finally.
                clszgPlot.CursorModes mode = clszgPlot.cursormode;
                try
                {
                    var legendFields = new System.Collections.Generic.HashSet<string>();
                    foreach (clszgPlot.CursorModes m in new[] { clszgPlot.CursorModes.Rect, clszgPlot.CursorModes.Cursor })
                    {
                        clszgPlot.cursormode = m;
                        // ShowPlot rebuilds the legend for the current cursor mode. The columns
                        // differ by mode, so their names are gathered across both runs.
                        plot.ShowPlot(0);
                        AssertShows(plot.dgvPenLegend, 0, pen);
                        foreach (DataGridViewColumn c in plot.dgvPenLegend.Columns) legendFields.Add(c.DataPropertyName);
                    }
                    legendFields.Remove("Trend");
                    // The expected set is the union over both modes, with the Trend button column
                    // removed.
                    Assert.Equal(new[] { "Delta", "Label", "LineImage", "PlotHi", "PlotLo", "Show", "Value", "ValueBlue" }, legendFields.OrderBy(s => s));
                }
                finally { clszgPlot.cursormode = mode; }
            }
        }

        /// <summary>
        /// Copies rows 0 and 1 and inserts them at row 5. The count goes from 20 to 22, the copies
        /// land at 5 and 6, and the old fifth pen moves to 7.
        /// </summary>
        [Fact]
        public void CopiedRowsPasteInsertedWithAllTheirSettings()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                var pens = form.Data.Pens;
                pens[0].Group = "G"; pens[0].Tag = "Sim.A"; pens[0].Label = "A"; pens[0].EULo = "-5"; pens[0].PlotHi = "80";
                pens[0].TriggerType = clsPenSetup1405.enumTriggerType.Falling; pens[0].TriggerValue = "42";
                pens[0].LinePen.Color = Color.Orange; pens[0].LinePen.Width = 3; pens[0].LinePen.DashStyle = DashStyle.Dot;
                pens[1].Tag = "Sim.B";
                clsPenSetup1405 fifth = pens[5];
                grid.Refresh();

                Select(grid, null, 0, 1);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Copy);
                Assert.StartsWith("\n", Clipboard.GetText());
                Select(grid, null, 5);
                grid.Paste(true);

                Assert.Equal(22, pens.Count);
                clsPenSetup1405 p = pens[5];
                // Comparing two arrays reports every field in one assert. Colours are compared by
                // ToArgb, because Color equality also compares whether the colour is a named one.
                Assert.Equal(new object[] { "G", "Sim.A", "A", "-5", "80", clsPenSetup1405.enumTriggerType.Falling, "42", Color.Orange.ToArgb(), 3f, DashStyle.Dot },
                    new object[] { p.Group, p.Tag, p.Label, p.EULo, p.PlotHi, p.TriggerType, p.TriggerValue, p.LinePen.Color.ToArgb(), p.LinePen.Width, p.LinePen.DashStyle });
                Assert.Equal("Sim.B", pens[6].Tag);
                Assert.Same(fifth, pens[7]);

                // Pasting rows without insert writes over the rows from the selection on.
                Select(grid, null, 10);
                // An overwrite paste keeps the count at 22. Rows 10 and 11 take the two copied
                // pens' tags.
                grid.Paste(false);
                Assert.Equal(22, pens.Count);
                Assert.Equal(new[] { "Sim.A", "Sim.B" }, new[] { pens[10].Tag, pens[11].Tag });

                // Rows copied before a chart page is added paste onto pens with one more plot entry.
                pens[0]._Show[0] = false; pens[0]._PlotLo[0] = 5;
                Select(grid, null, 0, 1);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Copy);
                form.Data.AddPlotPage();
                Select(grid, null, 12);
                grid.Paste(true);
                Assert.Equal(24, pens.Count);
                Assert.Equal(new object[] { "Sim.A", false, 5.0, true, "Sim.B" },
                    new object[] { pens[12].Tag, pens[12]._Show[0], pens[12]._PlotLo[0], pens[12]._Show[1], pens[13].Tag });
            }
        }

        /// <summary>
        /// Counts traced: delete 2 takes 20 to 18, cut 1 gives 17, deleting two rows chosen
        /// bottom-up gives 15, and cutting two rows chosen apart gives 13.
        /// </summary>
        [Fact]
        public void CutAndDeleteRemoveTheSelectedRowsOnlyCutFillsTheClipboard()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                var pens = form.Data.Pens;
                clsPenSetup1405 a = pens[2], b = pens[3], after = pens[4];
                Clipboard.SetText("kept");
                Select(grid, null, 2, 3);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Delete);
                Assert.Equal(18, pens.Count);
                Assert.DoesNotContain(a, pens);
                Assert.DoesNotContain(b, pens);
                // With rows 2 and 3 removed, the pen that was at 4 moves down to 2.
                Assert.Same(after, pens[2]);
                // Delete leaves the clipboard as it was; only cut and copy write to it.
                Assert.Equal("kept", Clipboard.GetText());

                pens[2].Tag = "Sim.C";
                Select(grid, null, 2);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Cut);
                Assert.Equal(17, pens.Count);
                Assert.Contains("Sim.C", Clipboard.GetText());

                // Rows chosen from the bottom up are removed just the same.
                a = pens[4]; b = pens[5]; after = pens[6];
                Select(grid, null, 5, 4);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Delete);
                Assert.Equal(15, pens.Count);
                Assert.DoesNotContain(a, pens);
                Assert.DoesNotContain(b, pens);
                Assert.Same(after, pens[4]);

                // Rows chosen apart (Ctrl+click) are cut, and go to the clipboard, without the rows between.
                pens[1].Tag = "Sim.1"; pens[2].Tag = "Sim.2"; pens[3].Tag = "Sim.3";
                clsPenSetup1405 between = pens[2];
                Select(grid, null, 1, 3);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Cut);
                Assert.Equal(13, pens.Count);
                // Only rows 1 and 3 are removed, so the pen that was between them moves up to
                // index 1.
                Assert.Same(between, pens[1]);
                Assert.Equal(new[] { true, false, true }, new[] { "Sim.1", "Sim.2", "Sim.3" }.Select(t => Clipboard.GetText().Contains(t)));
            }
        }

        /// <summary>
        /// Column names differ from the pen property names: Trigger sets TriggerType, Math sets
        /// TriggerValue, and the Units paste is checked against DataHi.
        /// </summary>
        [Fact]
        public void CellsCopyCutAndPasteByTheirType()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                var pens = form.Data.Pens;
                pens[3].Tag = "Sim.D"; pens[3].TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                pens[3].LinePen.Width = 4; pens[3].LinePen.DashStyle = DashStyle.Dash;
                grid.Refresh();

                // The line pen goes through the clipboard as text and lands on the other pen.
                Select(grid, "LinePen", 3);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Copy);
                Select(grid, "LinePen", 0);
                // The width and dash style are parsed back from the clipboard text onto pen 0. The
                // colour must match pen 3's colour as an ARGB value.
                grid.Paste(false);
                Assert.Equal(new object[] { pens[3].LinePen.Color.ToArgb(), 4f, DashStyle.Dash },
                    new object[] { pens[0].LinePen.Color.ToArgb(), pens[0].LinePen.Width, pens[0].LinePen.DashStyle });

                Select(grid, "Trigger", 3);
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Copy);
                Select(grid, "Trigger", 0);
                grid.Paste(false);
                Assert.Equal(clsPenSetup1405.enumTriggerType.Rising, pens[0].TriggerType);

                // One value fills a larger target; text that is no number leaves a range as it was.
                Clipboard.SetText("42");
                // One clipboard value is pasted into three selected cells and fills each of them.
                Select(grid, "Math", 0, 1, 2);
                grid.Paste(false);
                Assert.All(pens.Take(3), p => Assert.Equal("42", p.TriggerValue));
                Clipboard.SetText("abc");
                Select(grid, "Units", 0);
                grid.Paste(false);
                // DataHi keeps its default "100" because "abc" is not a number.
                Assert.Equal("100", pens[0].DataHi);

                // Cut clears each cell by its type and keeps the rows.
                Select(grid, "Name", 3);
                grid.Rows[3].Cells["LinePen"].Selected = true;
                grid.Rows[3].Cells["Trigger"].Selected = true;
                // The selection covers three cells of row 3, so the clipboard text begins with the
                // tag and a tab. Each cell is then cleared to its type's default: empty tag, the
                // pen's default colour from GetColors(3), width 2, solid line, and no trigger. The
                // row count stays 20.
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Cut);
                Assert.StartsWith("Sim.D\t", Clipboard.GetText());
                Assert.Equal(20, pens.Count);
                Assert.Equal(new object[] { "", clsPenSetup1405.GetColors(3), 2f, DashStyle.Solid, clsPenSetup1405.enumTriggerType.None },
                    new object[] { pens[3].Tag, pens[3].LinePen.Color, pens[3].LinePen.Width, pens[3].LinePen.DashStyle, pens[3].TriggerType });
            }
        }

        [Fact]
        public void InsertAndAppendRowsTakeTheGroupAroundTheSelection()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                var pens = form.Data.Pens;
                pens[2].Group = "G2"; pens[3].Group = "G3";
                clsPenSetup1405 second = pens[2];
                Select(grid, null, 2, 3);
                // Two rows are selected, so two pens are inserted before row 2, both in G2, the
                // group of the first selected row. The pen that was at 2 moves to 4.
                grid.InsertRow();
                Assert.Equal(22, pens.Count);
                Assert.Equal(new[] { "G2", "G2" }, new[] { pens[2].Group, pens[3].Group });
                Assert.Same(second, pens[4]);

                Select(grid, null, 4, 5);
                // Rows 4 and 5 now hold the G2 and G3 pens. Two pens are appended after row 5, at
                // 6 and 7, taking G3 from the last selected row.
                grid.AppendRow();
                Assert.Equal(24, pens.Count);
                Assert.Equal(new[] { "G3", "G3" }, new[] { pens[6].Group, pens[7].Group });

                // With no row chosen, Append adds one pen at the end in the last pen's group.
                pens[23].Group = "G9";
                grid.ClearSelection();
                grid.AppendRow();
                Assert.Equal(25, pens.Count);
                Assert.Equal("G9", pens[24].Group);

                // With every row deleted there is no current cell: a key press does nothing, and
                // Append starts the list again.
                Select(grid, null, Enumerable.Range(0, pens.Count).ToArray());
                grid.CutCopyDelete(clsDGVPenSetup.enumCutMode.Delete);
                Assert.Empty(pens);
                // OnKeyPress is protected on DataGridView, so it is called by reflection. The test
                // passes if the call does not throw while no cell is current.
                typeof(DataGridView).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new KeyPressEventArgs('a') });
                // Append on an empty list adds exactly one pen.
                grid.AppendRow();
                Assert.Single(pens);
            }
        }

        [Fact]
        public void EditMenuAndGridMenuFollowTheSelection()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                Func<string, bool> menu = n => Field<ToolStripMenuItem>(form, n).Enabled;
                // Context menu items are found by their display text. First throws if no item has
                // that text.
                Func<string, bool> gridMenu = t => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == t).Enabled;

                // With one cell selected, only cut and copy are enabled in the edit menu.
                // Row-level actions and Make Same need whole rows.
                Select(grid, "Name", 1);
                Assert.Equal(new[] { false, false, false, true, true, false },
                    new[] { menu("insertMenuItem"), menu("appendMenuItem"), menu("deleteMenuItem"), menu("cutMenuItem"), menu("copyMenuItem"), menu("makeSameMenuItem") });
                Assert.Equal(new[] { false, false, true, false },
                    new[] { gridMenu("PasteAppend"), gridMenu("AppendX"), gridMenu("Cut"), gridMenu("Make Same") });

                Select(grid, null, 1, 2);
                // With two whole rows selected, every row action and Make Same are enabled.
                Assert.Equal(new[] { true, true, true, true },
                    new[] { menu("insertMenuItem"), menu("appendMenuItem"), menu("deleteMenuItem"), menu("makeSameMenuItem") });
                Assert.Equal(new[] { true, true, true }, new[] { gridMenu("PasteAppend"), gridMenu("AppendX"), gridMenu("Make Same") });
            }
        }

        [Fact]
        public void MakeSameCopiesTheLastCellAndToggleFlipsTheRange()
        {
            using (clsfrmMain form = Open())
            {
                clsDGVPenSetup grid = Field<clsDGVPenSetup>(form, "dgvPenSetup");
                var pens = form.Data.Pens;
                Select(grid, "LinePen", 4, 5, 6);
                // The last selected cell is the source that Make Same copies from. Here it is the
                // row-6 line pen cell.
                DataGridViewCell source = grid.SelectedCells[grid.SelectedCells.Count - 1];
                Color colour = pens[source.RowIndex].LinePen.Color;
                grid.MakeSame();
                Assert.All(new[] { 4, 5, 6 }, r => Assert.Equal(colour, pens[r].LinePen.Color));

                // Read-only columns other than the line pen are refused.
                pens[4].TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                Select(grid, "Trigger", 4, 5);
                grid.MakeSame();
                // The two triggers still differ because the Trigger column is refused, so row 5
                // did not take Rising.
                Assert.NotEqual(pens[4].TriggerType, pens[5].TriggerType);

                // Make Same writes only to cells of the source's value type that may be edited.
                pens[3].Tag = "Sim.S"; pens[2].Group = "G"; pens[3].Group = "G";
                grid.Refresh();
                Select(grid, "BarGroup", 2);
                grid.Rows[2].Cells["Trigger"].Selected = true;
                grid.Rows[2].Cells["Name"].Selected = true;
                grid.Rows[3].Cells["Name"].Selected = true;
                // The last selected cell is row 3's Name ("Sim.S"), so that text is the source.
                Assert.Equal("Name", grid.SelectedCells[grid.SelectedCells.Count - 1].OwningColumn.Name);
                grid.MakeSame();
                // Only row 2's Name takes "Sim.S". The Trigger cell holds another value type and
                // stays None. The group cell stays "G", so it was not written either.
                Assert.Equal(new object[] { "Sim.S", clsPenSetup1405.enumTriggerType.None, "G" },
                    new object[] { pens[2].Tag, pens[2].TriggerType, pens[2].Group });

                pens[8].Enable = true;
                Select(grid, "LongName", 7, 8, 9);
                // The range starts mixed, with only row 8 on, and every row ends up on.
                grid.ToggleAll();
                Assert.Equal(new[] { true, true, true }, new[] { pens[7].Enable, pens[8].Enable, pens[9].Enable });
            }
        }
    }
}
