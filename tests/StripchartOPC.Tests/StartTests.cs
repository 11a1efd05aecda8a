/*
 * Opens the main form and checks its layout: three tab pages, twenty pens with as many setup grid
 * rows, a scan timer, and that selecting the chart page moves the plot control onto it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StripchartOPC.Cntls;
using StripchartOPC.clsForms;
using Xunit;
using static StripchartOPC.Tests.UI;

namespace StripchartOPC.Tests
{
    [Collection("UI")]
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithItsParts()
        {
            // Set for the whole process and never restored; the UI collection keeps these tests
            // from running in parallel.
            Environment.SetEnvironmentVariable("LicenseShowMessages", "false");
            using (clsfrmMain form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606)))
            {
                form.Show();
                Application.DoEvents();

                // Field, from UI, fetches the named member from form.
                TabControl tabs = Field<TabControl>(form, "tabControl");
                Assert.Equal(3, tabs.TabPages.Count);
                Assert.Equal("Sample", tabs.TabPages[0].Text);
                Assert.Equal("+", tabs.TabPages[2].Text);
                Assert.Equal(20, form.Data.Pens.Count);
                Assert.Equal(20, Field<clsDGVPenSetup>(form, "dgvPenSetup").Rows.Count);
                Assert.NotNull(Field<Timer>(form, "tmrScan"));

                // Choosing the chart page puts the plot control with its legend there.
                tabs.SelectedIndex = 1;
                // Pumps messages so the tab change is handled before the plot's parent is checked.
                Application.DoEvents();
                clsPlotControl plot = Field<clsPlotControl>(form, "plotControl");
                Assert.Same(tabs.TabPages[1], plot.Parent);
                Assert.NotNull(plot.dgvPenLegend);
                form.Close();
            }
        }
    }
}
