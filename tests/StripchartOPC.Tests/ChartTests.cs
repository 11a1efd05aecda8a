/*
 * Exercises the main form and the plot control through their real controls: moving and removing
 * plot tabs, copying legend formats, numeric entry boxes, stored chart settings, date/time axis
 * labels, Tools menu switches and the custom status message. Before each test the constructor sets
 * LicenseShowMessages to false, turns off nags and clears the dirty flag. This keeps any prompt or
 * box from stopping a test while it waits for input. Private controls are reached by their field
 * names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    [Collection("UI")]
    public class ChartTests
    {
        public ChartTests()
        {
            Environment.SetEnvironmentVariable("LicenseShowMessages", "false");
            clsStatic.SetNags(false);
            // isDirty is static, so a value left behind by an earlier test would otherwise carry
            // into this one.
            clsData1405.isDirty = false;
        }

        [Fact]
        public void PagesStayInStepWithTheirTabsWhenAddedMovedAndRemoved()
        {
            using (clsfrmMain form = Open())
            {
                TabControl tabs = Field<TabControl>(form, "tabControl");
                clsData1405 d = form.Data;
                // Two more pages, as the last tab's branch adds them (its text is hidden).
                foreach (string name in new[] { "B", "C" })
                {
                    // The data page and its tab are added separately, with the tab placed before
                    // the last one, so each tab between the first and the last matches one plot
                    // page.
                    d.AddPlotPage();
                    tabs.TabPages.Insert(tabs.TabPages.Count - 1, new TabPage(name));
                }
                // Each tab's page object and a per-page value of every pen, to follow through the moves.
                var page = new Dictionary<string, clsPlotPage>();
                var hi = new Dictionary<string, double>();
                // Tab t maps to plot page t - 1 because tab 0 is not a plot page; each page gets
                // its own high limit of 100 + t, so with tabs Defaults, B and C the pens' _PlotHi
                // becomes 101, 102 and 103.
                for (int t = 1; t < tabs.TabPages.Count - 1; t++)
                {
                    page[tabs.TabPages[t].Text] = d.PlotSetup.PlotPages[t - 1];
                    hi[tabs.TabPages[t].Text] = 100 + t;
                    foreach (clsPenSetup1405 pen in d.Pens) pen._PlotHi[t - 1] = 100 + t;
                }
                // After each change, every tab must still point to the same page object, and every
                // pen must still hold that page's high limit and one show flag per page, so the
                // per-pen lists move with their pages.
                Action inStep = () =>
                {
                    Assert.Equal(tabs.TabPages.Count - 2, d.PlotSetup.PlotPages.Count);
                    for (int t = 1; t < tabs.TabPages.Count - 1; t++)
                    {
                        Assert.Same(page[tabs.TabPages[t].Text], d.PlotSetup.PlotPages[t - 1]);
                        foreach (clsPenSetup1405 pen in d.Pens)
                        {
                            Assert.Equal(d.PlotSetup.PlotPages.Count, pen._Show.Count);
                            Assert.Equal(hi[tabs.TabPages[t].Text], pen._PlotHi[t - 1]);
                        }
                    }
                };

                // With Defaults, B and C at indexes 1 to 3, moving C left puts it at index 2 and
                // keeps it selected.
                tabs.SelectedIndex = 3;
                Field<ToolStripMenuItem>(form, "moveLeftMenuItem").PerformClick();
                Assert.Equal("C", tabs.SelectedTab.Text);
                Assert.Equal(2, tabs.SelectedIndex);
                inStep();

                // Moving Defaults right from index 1 swaps it with C, which gives the order C,
                // Defaults, B.
                tabs.SelectedIndex = 1;
                Field<ToolStripMenuItem>(form, "moveRightMenuItem").PerformClick();
                Assert.Equal(new[] { "C", "Defaults", "B" }, new[] { tabs.TabPages[1].Text, tabs.TabPages[2].Text, tabs.TabPages[3].Text });
                inStep();
                // The page shown is the moved tab's own.
                Assert.Equal(1, d.SelectedPlot);

                // Removing the selected tab takes the count from five to four, and the remaining
                // pages must still line up with their tabs.
                Field<ToolStripMenuItem>(form, "removeTabMenuItem").PerformClick();
                Assert.Equal(4, tabs.TabPages.Count);
                inStep();
                form.Close();
            }
        }

        [Fact]
        public void LegendCopyFormatCopiesShowAndTheLineFromTheLastSelectedCell()
        {
            using (clsfrmMain form = Open())
            {
                // Pen 0 gets a distinct colour, width and dash, and pen 1 a cleared Show, so a
                // copy from either one changes the others.
                List<clsPenSetup1405> pens = form.Data.Pens.GetRange(0, 3);
                foreach (clsPenSetup1405 pen in pens) pen.Enable = true;
                pens[0].LinePen.Color = Color.Red;
                pens[0].LinePen.Width = 3;
                pens[0].LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                pens[1].Show = false;
                clsPlotControl plot = Field<clsPlotControl>(form, "plotControl");
                plot.ShowPlot(0);
                clsDGVPenLegend legend = plot.dgvPenLegend;
                Func<clsPenSetup1405, string> line = p => p.LinePen.Color.ToArgb() + " " + p.LinePen.Width + " " + p.LinePen.DashStyle;
                string[] lines = pens.Select(line).ToArray();
                // The menu's item click, as a mouse click on the shown item raises it (under Mono
                // PerformClick does not).
                Action copyFormat = () => typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(legend.ContextMenuStrip, new object[] { new ToolStripItemClickedEventArgs(legend.ContextMenuStrip.Items[0]) });

                // Show boxes: the last selected one's value goes to the others, and no pen's line changes.
                foreach (int r in new[] { 0, 2, 1 }) legend.Rows[r].Cells["Show"].Selected = true;
                // The source row is read from the end of SelectedCells, the cell the copy takes
                // its value from, rather than assumed from the selection order above.
                int from = legend.SelectedCells[legend.SelectedCells.Count - 1].RowIndex;
                copyFormat();
                Assert.Equal(new[] { pens[from].Show, pens[from].Show, pens[from].Show }, pens.Select(p => p.Show));
                Assert.Equal(lines, pens.Select(line));

                // Line images: the last selected one's colour, width and dash go to the others.
                legend.ClearSelection();
                // The selection was cleared first so the Show cells do not join the Linea cells in
                // this second copy.
                foreach (int r in new[] { 1, 2, 0 }) legend.Rows[r].Cells["Linea"].Selected = true;
                from = legend.SelectedCells[legend.SelectedCells.Count - 1].RowIndex;
                copyFormat();
                Assert.Equal(new[] { lines[from], lines[from], lines[from] }, pens.Select(line));
                form.Close();
            }
        }

        [Fact]
        public void SampleBoxesTakeTheNumberSetOrEnteredWhileFocused()
        {
            using (clsfrmMain form = Open())
            {
                clstbSpecial duration = Field<clstbSpecial>(form, "tbDuration"), pre = Field<clstbSpecial>(form, "tbPreTrigger");
                // A number set by code while the box has the focus.
                duration.Focus();
                // Setting Value must update both the box's own value and Data.Duration, even while
                // the box has the focus.
                duration.Value = 60;
                Assert.Equal(60, duration.Value);
                Assert.Equal(60, form.Data.Duration);

                // While sampling Max Count is locked, as StartOPC leaves it (StartOPC itself stops
                // here at a hidden column name), so Enter in the pre-trigger box finds no
                // next box to take the focus. Two numbers typed one after the other, the second
                // below the low limit of 0.
                Field<clstbSpecial>(form, "tbCount").Enabled = false;
                pre.Focus();
                // Each pair is the typed text and the value expected back: 300 is kept, and -5 is
                // raised to the low limit, so after Enter the box reads 0.
                foreach (var typed in new[] { ("300", 300), ("-5", 0) })
                {
                    pre.Text = typed.Item1;
                    typeof(TextBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pre, new object[] { new KeyPressEventArgs((char)13) });
                    Assert.True(pre.Focused);
                    Assert.Equal(typed.Item2.ToString(), pre.Text);
                    Assert.Equal(typed.Item2, pre.Value);
                    Assert.Equal(typed.Item2, form.Data.PreTrigger);
                }
                form.Close();
            }
        }

        [Fact]
        public void SettingsReadBackAsStoredAndChartTakesThemAtStart()
        {
            // The three stored settings are read first so the finally block can put them back;
            // nags are reset to off there, the state the other test classes set up.
            bool dark = clsStatic.GetDarkBackground(), mode = clsStatic.GetCursorMode(), dt = clsStatic.GetDTFormat();
            try
            {
                // Each setting must read back both false and true, so a getter that returns a
                // fixed value, or a setter that ignores its input, makes the test fail.
                var pairs = new (Action<bool> set, Func<bool> get)[] {
                    (clsStatic.SetDarkBackground, clsStatic.GetDarkBackground), (clsStatic.SetNags, clsStatic.GetNags),
                    (clsStatic.SetCursorMode, clsStatic.GetCursorMode), (clsStatic.SetDTFormat, clsStatic.GetDTFormat) };
                foreach (var p in pairs)
                {
                    p.set(false);
                    Assert.False(p.get());
                    p.set(true);
                    Assert.True(p.get());
                }

                // Pan off and the date/time axis on, as the check boxes left them in an earlier run.
                clsStatic.SetCursorMode(false);
                TabControl tc = new TabControl();
                tc.TabPages.Add("Sample");
                using (clsPlotControl plot = new clsPlotControl())
                {
                    // DTFormat was left true by the loop above and cursor mode was just set false,
                    // so Init must carry both values into the graph.
                    plot.Init(new clsData1405(tc));
                    Assert.False(plot.zgPlot.Pan);
                    Assert.True(plot.zgPlot.DTFormat);
                }
            }
            finally
            {
                clsStatic.SetDarkBackground(dark);
                clsStatic.SetCursorMode(mode);
                clsStatic.SetDTFormat(dt);
                clsStatic.SetNags(false);
            }
        }

        [Fact]
        public void DateTimeAxisLabelsTellApartTimesAnHourApart()
        {
            TabControl tc = new TabControl();
            tc.TabPages.Add("Sample");
            using (clsPlotControl plot = new clsPlotControl())
            {
                clsData1405 d = new clsData1405(tc);
                plot.Init(d);
                plot.zgPlot.DTFormat = true;
                // A two-hour trend: its eleven labels lie 12 minutes apart.
                plot.zgPlot.GraphPane.XAxis.Scale.Min = 0;
                plot.zgPlot.GraphPane.XAxis.Scale.Max = 7200;
                plot.zgPlot.XAxisStepUpdate();

                List<string> labels = Field<List<ZedGraph.TextObj>>(plot.zgPlot, "XAxisTicks").ConvertAll(t => t.Text);
                Assert.Equal(11, new HashSet<string>(labels).Count);
                Assert.StartsWith(d.StartTime.AddHours(1).ToString("HH:mm:ss"), labels[5]);
            }
        }

        [Fact]
        public void ToolsMenuSwitchesDarkChartAndStopsThePromptWhenMessagesAreOff()
        {
            bool dark = clsStatic.GetDarkBackground();
            // Dark background and nags both start on, so the menu clicks below must turn each one
            // off.
            clsStatic.SetDarkBackground(true);
            clsStatic.SetNags(true);
            try
            {
                using (clsfrmMain form = Open())
                {
                    clsPlotControl plot = Field<clsPlotControl>(form, "plotControl");
                    Assert.Equal(SystemColors.ControlText, plot.zgPlot.GraphPane.Chart.Fill.Color);
                    Field<ToolStripMenuItem>(form, "darkBackgroundMenuItem").PerformClick();
                    Assert.False(clsStatic.GetDarkBackground());
                    Assert.Equal(SystemColors.Window, plot.zgPlot.GraphPane.Chart.Fill.Color);

                    Field<ToolStripMenuItem>(form, "nagsMenuItem").PerformClick();
                    Assert.False(clsStatic.GetNags());
                    clsData1405.isDirty = true;
                    // With nags off, NagPrompt returns true even for unsaved data, so no question
                    // is asked.
                    Assert.True(clsData1405.NagPrompt());
                    form.Close();
                }
            }
            finally
            {
                clsData1405.isDirty = false;
                clsStatic.SetNags(false);
                clsStatic.SetDarkBackground(dark);
            }
        }

        [Fact]
        public void CustomMessageGoesToTheStatusBarAndDefaultResetsIt()
        {
            using (clsfrmMain form = Open())
            {
                // The shared dialog is shown by the menu and then filled in through its private
                // fields, as a user would type and pick.
                Field<ToolStripMenuItem>(form, "customSelectMenuItem").PerformClick();
                clsfrmCustomStatus dlg = clsfrmCustomStatus.frmCustomStatus;
                Assert.True(dlg.Visible);
                Field<TextBox>(dlg, "txtMessage").Text = "Line 4";
                Field<ColorDialog>(dlg, "colorDialog").Color = Color.Yellow;
                // The status label and the strip colour must already show the new values once OK
                // returns, because the StatusChange handler runs within the click.
                Field<Button>(dlg, "btnOK").PerformClick();

                Assert.False(dlg.Visible);
                Assert.Equal("Line 4", form.Data.MenuText);
                Assert.Equal("Line 4", Field<ToolStripStatusLabel>(form, "lblCustomText").Text);
                Assert.Equal(Color.Yellow.ToArgb(), Field<StatusStrip>(form, "statusStrip").BackColor.ToArgb());

                Field<ToolStripMenuItem>(form, "customDefaultMenuItem").PerformClick();
                Assert.Equal("<none>", Field<ToolStripStatusLabel>(form, "lblCustomText").Text);
                Assert.Equal(SystemColors.Control.ToArgb(), Field<StatusStrip>(form, "statusStrip").BackColor.ToArgb());
                form.Close();
            }
        }
    }
}
