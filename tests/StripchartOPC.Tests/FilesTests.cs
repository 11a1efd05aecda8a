using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.clsForms;
using Xunit;
using ZedGraph;

namespace StripchartOPC.Tests
{
    [Collection("UI")]
    public class FilesTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FilesTests" + Guid.NewGuid().ToString("N"));

        public FilesTests()
        {
            Directory.CreateDirectory(dir);
            clsStatic.SetNags(false);
            clsData1405.isDirty = false;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A setup as the main form holds it: tab 0 is the fixed page, then plot pages, then "+".
        private static clsData1405 NewData()
        {
            TabControl tc = new TabControl();
            tc.TabPages.Add("Sample");
            return new clsData1405(tc);
        }

        private const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

        private static TabControl Tabs(clsData1405 d)
        {
            return (TabControl)typeof(clsPlotSetup).GetField("TabMain", Hidden).GetValue(d.PlotSetup);
        }

        private static byte[] BE(byte[] b)
        {
            Array.Reverse(b);
            return b;
        }

        [Fact]
        public void SavedSetupOpensAgainWhenNamedAtStart()
        {
            clsData1405 d = NewData();
            TabControl tc = Tabs(d);
            // a second page, as the "+" tab adds one
            d.AddPlotPage();
            tc.TabPages.Insert(tc.TabPages.Count - 1, new TabPage("Page2"));
            tc.TabPages[1].Text = "Flow";
            d.PlotSetup.PlotPages[1].SelectedGroup = "G1";
            d.PlotSetup.PlotPages[1].ShowAllPens = false;
            clsPenSetup1405 p = d.Pens[1];
            p.Tag = "Demo.Sim.Ramp";
            p.Label = "Ramp";
            p.Group = "G1";
            p.DataHi = "200";
            p.EULo = "-5";
            p.TriggerType = clsPenSetup1405.enumTriggerType.Falling;
            p.TriggerValue = "12.5";
            p.LinePen.Color = Color.FromArgb(255, 1, 2, 3);
            p.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            p._PlotHi[1] = 50;
            p._Show[1] = false;
            p.Points.Add(1.5, 2.5);
            p.Points.Add(3.5, 4.5);
            d.Scan = 500; d.Duration = 60; d.PreTrigger = 5; d.Count = 1000;
            d.Note = "a note"; d.OPCServer = "Demo.Sim"; d.Host.HostName = "plant1";
            d.MenuText = "Line 3"; d.MenuColor = Color.Yellow.ToArgb();
            d.StartTime = new DateTime(2020, 5, 6, 7, 8, 9);
            string file = Path.Combine(dir, "setup.sfs");
            clsFileIO.Save(file, d);

            clsfrmMain f = new clsfrmMain(file);
            try
            {
                f.Show();
                clsData1405 o = f.Data;
                Assert.Equal(20, o.Pens.Count);
                clsPenSetup1405 q = o.Pens[1];
                Assert.Equal(new object[] { "Demo.Sim.Ramp", "Ramp", "G1", 200.0, -5.0, clsPenSetup1405.enumTriggerType.Falling, "12.5", Color.FromArgb(255, 1, 2, 3).ToArgb(), System.Drawing.Drawing2D.DashStyle.Dot },
                    new object[] { q.Tag, q.Label, q.Group, q._DataHi, q._EULo, q.TriggerType, q.TriggerValue, q.LinePen.Color.ToArgb(), q.LinePen.DashStyle });
                Assert.Equal(new[] { 1.5, 2.5, 3.5, 4.5 }, new[] { q.Points[0].X, q.Points[0].Y, q.Points[1].X, q.Points[1].Y });
                Assert.Equal(new[] { 100.0, 50.0 }, q._PlotHi);
                Assert.Equal(new[] { true, false }, q._Show);
                TabControl ot = Tabs(o);
                Assert.Equal(new[] { "Flow", "Page2", "+" }, new[] { ot.TabPages[1].Text, ot.TabPages[2].Text, ot.TabPages[3].Text });
                Assert.Equal("G1", o.PlotSetup.PlotPages[1].SelectedGroup);
                Assert.False(o.PlotSetup.PlotPages[1].ShowAllPens);
                Assert.Equal(new object[] { 500, 60, 5, 1000, "a note", "Demo.Sim", "plant1", "Line 3", Color.Yellow.ToArgb(), d.StartTime },
                    new object[] { o.Scan, o.Duration, o.PreTrigger, o.Count, o.Note, o.OPCServer, o.Host.HostName, o.MenuText, o.MenuColor, o.StartTime });
                Assert.Equal(file, ((ToolStripStatusLabel)typeof(clsfrmMain).GetField("lblFilePath", Hidden).GetValue(f)).Text);
            }
            finally
            {
                f.Dispose();
            }
        }

        [Fact]
        public void Version1403FileIsReadWithTheCurrentLayout()
        {
            clsData1405 d = NewData();
            d.Pens[2].Tag = "Old.Tag";
            d.Pens[2].Enable = true;
            d.Pens[2].Points.Add(7, 8);
            d.Note = "from 1403";
            string file = Path.Combine(dir, "old.sfs");
            clsFileIO.Save(file, d);
            byte[] bytes = File.ReadAllBytes(file);
            BitConverter.GetBytes(1403).CopyTo(bytes, 0);
            File.WriteAllBytes(file, bytes);

            clsData1405 o = NewData();
            Assert.True(clsFileIO.Open(ref o, file));
            Assert.Equal("from 1403", o.Note);
            Assert.Equal("Old.Tag", o.Pens[2].Tag);
            Assert.True(o.Pens[2].Enable);
            Assert.False(o.Pens[1].Enable);
            Assert.Equal(8, o.Pens[2].Points[0].Y);
        }

        [Fact]
        public void St3FileIsReadBigEndian()
        {
            string file = Path.Combine(dir, "chart.st3");
            using (FileStream fs = File.Create(file))
            {
                BinaryWriter w = new BinaryWriter(fs);
                w.Write(new byte[0x2F4]);
                w.Write(BE(BitConverter.GetBytes(3600.0)));
                w.Write(BE(BitConverter.GetBytes((short)250)));
                w.Write(BE(BitConverter.GetBytes(1)));
                // pen: eu hi, tag, enable, label, bottom, trigger flag 1, pad, trigger value, flag 2, second tag
                w.Write(BE(BitConverter.GetBytes(1.5)));
                w.Write(BE(BitConverter.GetBytes(2)));
                w.Write(new byte[] { (byte)'T', (byte)'1', 1 });
                w.Write(BE(BitConverter.GetBytes(2)));
                w.Write(new byte[] { (byte)'L', (byte)'1' });
                w.Write(BE(BitConverter.GetBytes(20.0)));
                w.Write(new byte[] { 1, 0 });
                w.Write(BE(BitConverter.GetBytes(42.0)));
                w.Write((byte)0);
                w.Write(BE(BitConverter.GetBytes(3)));
                w.Write(new byte[] { (byte)'D', (byte)'e', (byte)'v' });
                // one row: time and the pen's value
                w.Write(BE(BitConverter.GetBytes(1)));
                w.Write(BE(BitConverter.GetBytes(2)));
                w.Write(BE(BitConverter.GetBytes(10.0)));
                w.Write(BE(BitConverter.GetBytes(33.0)));
            }

            clsData1405 o = NewData();
            Assert.True(clsFileIO.Open(ref o, file));
            clsPenSetup1405 q = Assert.Single(o.Pens);
            Assert.Equal(new object[] { "Dev : T1", "L1", true, clsPenSetup1405.enumTriggerType.Rising, "42", 150.0, -20.0, 80.0, 250 },
                new object[] { q.Tag, q.Label, q.Enable, q.TriggerType, q.TriggerValue, q._EUHi, q._DataLo, q._DataHi, o.Scan });
            Assert.Equal(new DateTime(1903, 12, 31, 18, 0, 0), o.StartTime);
            Assert.Equal(33, q.Points[0].Y);
        }

        [Fact]
        public void Version1300FileIsConverted()
        {
            Stripchart.clsPenSetup pen = new Stripchart.clsPenSetup();
            pen.Tag = "Old.Flow"; pen.Label = "Flow"; pen.euLo = 0; pen.euHi = 10; pen.dataLo = 0; pen.dataHi = 100;
            pen.penEnable = true; pen.Trigger = "Rising"; pen.trigval = 3;
            pen.penLine = new Stripchart.clsPenLine();
            pen.penLine.Color = Color.Blue; pen.penLine.Width = 3; pen.penLine.DashStyle = 1;
            Stripchart.clsTrendData trend = new Stripchart.clsTrendData();
            trend.EUData.Add(5, 6);
            string file = Path.Combine(dir, "v1300.sfs");
            using (FileStream fs = File.Create(file))
            {
                BinaryFormatter bf = new BinaryFormatter();
                foreach (object o in new object[] { "Demo.Sim", "dom", "host", "user", "pw", "300", 10.0, 2.0, new DateTime(2010, 1, 2),
                    new List<Stripchart.clsPenSetup> { pen }, new List<Stripchart.clsTrendData> { trend } })
                    bf.Serialize(fs, o);
            }

            clsData1405 d = NewData();
            Assert.True(clsFileIO.Open(ref d, file));
            clsPenSetup1405 q = Assert.Single(d.Pens);
            Assert.Equal(new object[] { "Old.Flow", "Flow", true, clsPenSetup1405.enumTriggerType.Rising, "3", System.Drawing.Drawing2D.DashStyle.Dash, 6.0 },
                new object[] { q.Tag, q.Label, q.Enable, q.TriggerType, q.TriggerValue, q.LinePen.DashStyle, q.Points[0].Y });
            Assert.Equal(new object[] { "Demo.Sim", "host", 300, 10, 2, new DateTime(2010, 1, 2) },
                new object[] { d.OPCServer, d.Host.HostName, d.Scan, d.Duration, d.PreTrigger, d.StartTime });
        }

        // The full open of a file that is not a chart file ends in the 1300 reader's message box,
        // so only the two readers before it are tried here: both refuse it without a box.
        [Fact]
        public void FileThatIsNoChartIsRefusedByTheCurrentAnd1403Readers()
        {
            string file = Path.Combine(dir, "notes.txt");
            File.WriteAllBytes(file, new byte[] { 1, 0, 0, 0, 9, 9 });
            clsData1405 d = NewData();
            using (FileStream fs = File.Open(file, FileMode.Open))
                Assert.False(d.Open(fs));
            Assert.False(clsData.Read1403(ref d, file));
        }

        // Runs a job while a timer answers its Save dialog with the file name and closes any
        // other box, keeping its text.
        private static List<string> Answering(string file, Action job)
        {
            List<string> boxes = new List<string>();
            const System.Reflection.BindingFlags all = Hidden | System.Reflection.BindingFlags.Public;
            using (Timer t = new Timer { Interval = 50 })
            {
                t.Tick += delegate
                {
                    foreach (Form box in new List<Form>(Application.OpenForms.Cast<Form>().Where(f => f.Modal)))
                    {
                        System.Reflection.FieldInfo owner = box.GetType().GetField("owner", all);
                        FileDialog dlg = owner == null ? null : owner.GetValue(box) as FileDialog;
                        if (dlg == null)
                        {
                            System.Reflection.FieldInfo text = box.GetType().GetField("msgbox_text", all);
                            boxes.Add(text == null ? box.Text : (string)text.GetValue(box));
                            box.Close();
                            continue;
                        }
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", all).GetValue(dlg)).Text = file;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", all).GetValue(dlg)).PerformClick();
                    }
                };
                t.Start();
                job();
            }
            return boxes;
        }

        // Each label sits quoted in its pen's column, under its tag, and numbers keep a '.' in
        // any culture.
        [Fact]
        public void CsvExportKeepsLabelsAndValuesInTheirColumns()
        {
            clsData1405 d = NewData();
            d.Pens[0].Tag = "T.Flow"; d.Pens[0].Label = "Flow, \"main\""; d.Pens[0].Enable = true;
            d.Pens[1].Tag = "T.Temp"; d.Pens[1].Label = "Temp"; d.Pens[1].Enable = true;
            d.Pens[0].Points.Add(0.5, 10); d.Pens[1].Points.Add(0.5, 20.25);
            string file = Path.Combine(dir, "out.csv");
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Empty(Answering(file, () => clsFileIO.csvExport(d, "Untitled.sfs")));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(new[] { ",T.Flow,,T.Temp,", ",\"Flow, \"\"main\"\"\",,\"Temp\",", "0.5,10,0.5,20.25," },
                File.ReadAllLines(file).Skip(2).ToArray());
        }

        // A cut-short .st3 file, and a save into a folder that is gone, end in a box, not in an
        // exception out of the file job.
        [Fact]
        public void FileErrorsAreReportedNotThrown()
        {
            string file = Path.Combine(dir, "short.st3");
            File.WriteAllBytes(file, new byte[100]);
            clsData1405 d = NewData();
            bool opened = true;
            Assert.Single(Answering(null, () => opened = clsFileIO.Open(ref d, file)));
            Assert.False(opened);
            Assert.Single(Answering(null, () => clsFileIO.Save(Path.Combine(dir, "gone", "setup.sfs"), d)));
        }
    }
}
