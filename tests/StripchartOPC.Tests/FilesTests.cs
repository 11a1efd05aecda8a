/*
 * Checks the reading and writing of chart setup files through clsFileIO and clsData1405. The cases
 * are a round trip through the main form, older file versions, the big-endian .st3 layout, text
 * slots that cut long values, an older page layout, CSV export in another culture, and file errors
 * that must end in message boxes. Each test gets its own temporary folder, which Dispose deletes.
 * While a test runs, a 50 ms timer closes modal boxes and records their titles in boxes, so tests
 * can assert that none or a given number appeared. The same timer answers file dialogs with the
 * path held in answer.
 */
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
        /// <summary>
        /// xUnit creates a new instance for each test, so every case gets a fresh folder and its
        /// files never meet those of another case.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "FilesTests" + Guid.NewGuid().ToString("N"));
        private readonly List<string> boxes = new List<string>();
        private string answer;
        /// <summary>
        /// A Windows Forms timer fires from the UI thread's message loop, so it still runs while a
        /// modal box or dialog pumps messages and can close that box from inside the blocked call.
        /// </summary>
        private readonly Timer closer = new Timer { Interval = 50 };

        public FilesTests()
        {
            Directory.CreateDirectory(dir);
            // Mono's file dialog may start in the desktop folder and stops on a box where it is missing.
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Desktop"));
            clsStatic.SetNags(false);
            clsData1405.isDirty = false;
            closer.Tick += CloseBoxes;
            closer.Start();
        }

        public void Dispose()
        {
            closer.Dispose();
            Directory.Delete(dir, true);
        }

        // Closes the error boxes that a failed read shows, keeping their titles, so a failing
        // case ends instead of waiting for a click. A file dialog is answered with answer; the
        // boxes it shows itself (a missing start folder) are closed and not kept. The newest box
        // goes first.
        private void CloseBoxes(object sender, EventArgs e)
        {
            const System.Reflection.BindingFlags all = Hidden | System.Reflection.BindingFlags.Public;
            // Only modal forms count, so a main form that a test opens with Show is never closed
            // here.
            List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
            // Any form without an owner field that holds a FileDialog yields null and is treated
            // as a message box.
            Func<Form, FileDialog> dialog = f => f.GetType().GetField("owner", all)?.GetValue(f) as FileDialog;
            Form box = open.LastOrDefault();
            if (box == null) return;
            // The newest modal form is handled first; if it belongs to a file dialog, the file
            // name box is filled with answer and the Open or Save button is pressed through the
            // dialog's non-public fields.
            FileDialog dlg = dialog(box);
            if (dlg == null)
            {
                // A box that appears while a file dialog is open belongs to the dialog itself, so
                // its title is not recorded.
                if (!open.Any(f => dialog(f) != null)) boxes.Add(box.Text);
                box.Close();
                return;
            }
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", all).GetValue(dlg)).Text = answer;
            ((Button)typeof(FileDialog).GetField("openSaveButton", all).GetValue(dlg)).PerformClick();
        }

        // A setup as the main form holds it: tab 0 is the fixed page, then plot pages, then "+".
        private static clsData1405 NewData()
        {
            TabControl tc = new TabControl();
            tc.TabPages.Add("Sample");
            return new clsData1405(tc);
        }

        /// <summary>
        /// Non-public instance members, used to reach private fields of the program's types and of
        /// the file dialog.
        /// </summary>
        private const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

        private static TabControl Tabs(clsData1405 d)
        {
            // The plot setup keeps the tab control in a private field; tests read it to see the
            // page layout that Open rebuilt.
            return (TabControl)typeof(clsPlotSetup).GetField("TabMain", Hidden).GetValue(d.PlotSetup);
        }

        /// <summary>
        /// Reverses the bytes in place, which turns BitConverter's output into big-endian on a
        /// little-endian machine; for example, the int 1 becomes 00 00 00 01.
        /// </summary>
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
            // The tab goes in before the last tab, so plot page 1 lines up with tab 2.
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
            // Page 1's high limit and show flag are set apart from page 0's, so the read-back can
            // tell the per-page values apart.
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

            // Naming the file in the constructor makes the form open it; its data and the file
            // path in the status bar are checked next.
            clsfrmMain f = new clsfrmMain(file);
            try
            {
                f.Show();
                clsData1405 o = f.Data;
                // Twenty pens come back although only pen 1 was edited, so the saved file keeps
                // every pen.
                Assert.Equal(20, o.Pens.Count);
                clsPenSetup1405 q = o.Pens[1];
                // DataHi and EULo were set as text and must come back as the numbers 200 and -5 in
                // the underscored fields.
                Assert.Equal(new object[] { "Demo.Sim.Ramp", "Ramp", "G1", 200.0, -5.0, clsPenSetup1405.enumTriggerType.Falling, "12.5", Color.FromArgb(255, 1, 2, 3).ToArgb(), System.Drawing.Drawing2D.DashStyle.Dot },
                    new object[] { q.Tag, q.Label, q.Group, q._DataHi, q._EULo, q.TriggerType, q.TriggerValue, q.LinePen.Color.ToArgb(), q.LinePen.DashStyle });
                Assert.Equal(new[] { 1.5, 2.5, 3.5, 4.5 }, new[] { q.Points[0].X, q.Points[0].Y, q.Points[1].X, q.Points[1].Y });
                // Page 0 keeps the default high limit of 100, while page 1 keeps the 50 set above.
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
            // The first four bytes are overwritten with 1403, so the same body is read as a 1403
            // file.
            BitConverter.GetBytes(1403).CopyTo(bytes, 0);
            File.WriteAllBytes(file, bytes);

            clsData1405 o = NewData();
            Assert.True(clsFileIO.Open(ref o, file));
            Assert.Equal("from 1403", o.Note);
            Assert.Equal("Old.Tag", o.Pens[2].Tag);
            Assert.True(o.Pens[2].Enable);
            // Pen 1 was never enabled, so the enable flags must be read pen by pen.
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
                // The fields below follow this leading block of zero bytes, and every number is
                // written big-endian through BE.
                w.Write(new byte[0x2F4]);
                w.Write(BE(BitConverter.GetBytes(3600.0)));
                w.Write(BE(BitConverter.GetBytes((short)250)));
                // The count ahead of the pen fields is 1, which matches the single pen read back.
                w.Write(BE(BitConverter.GetBytes(1)));
                // pen: eu hi, tag, enable, label, bottom, trigger flag 1, pad, trigger value, flag 2, second tag
                w.Write(BE(BitConverter.GetBytes(1.5)));
                // Each string is written as a four-byte length followed by its bytes, so "T1" has
                // length 2; the byte after it is the enable flag.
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
            // The reader joins the second tag and the first into "Dev : T1", and a 1 in the first
            // trigger flag gives Rising.
            Assert.Equal(new object[] { "Dev : T1", "L1", true, clsPenSetup1405.enumTriggerType.Rising, "42", 150.0, -20.0, 80.0, 250 },
                new object[] { q.Tag, q.Label, q.Enable, q.TriggerType, q.TriggerValue, q._EUHi, q._DataLo, q._DataHi, o.Scan });
            Assert.Equal(new DateTime(1903, 12, 31, 18, 0, 0), o.StartTime);
            Assert.Equal(33, q.Points[0].Y);
        }

        [Fact]
        public void Version1300FileIsConverted()
        {
            // A pen in the old Stripchart types, which the 1300 reader converts; its DashStyle
            // value of 1 must come back as Dash.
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
                // The old format is these objects serialized one after another; scan comes back as
                // the number 300 parsed from the string "300", and 10.0 and 2.0 become whole
                // duration and pre-trigger values.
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

        // A note comes back whole up to the 1000 bytes of its slot; a longer one is cut there and
        // leaves the fields after it intact. A pen's tag comes back whole up to its 200 bytes.
        [Fact]
        public void LongNoteAndTagComeBackUpToTheirSlots()
        {
            string file = Path.Combine(dir, "note.sfs");
            // The first note, 603 characters long, fits its 1000-byte slot; the second, 1800
            // characters long, must come back as its first 1000.
            foreach (string note in new[] { new string('n', 600) + "end", new string('m', 1800) })
            {
                clsData1405 d = NewData();
                d.Note = note;
                // This tag of 161 characters fits within the 200-byte tag slot.
                d.Pens[3].Tag = "Plant.Area." + new string('T', 150);
                d.StartTime = new DateTime(2020, 5, 6, 7, 8, 9);
                clsFileIO.Save(file, d);

                clsData1405 o = NewData();
                Assert.True(clsFileIO.Open(ref o, file));
                Assert.Empty(boxes);
                Assert.Equal(note.Substring(0, Math.Min(note.Length, 1000)), o.Note);
                Assert.Equal(d.Pens[3].Tag, o.Pens[3].Tag);
                Assert.Equal(new object[] { d.StartTime, 20, "<none>" }, new object[] { o.StartTime, o.Pens.Count, o.MenuText });
            }
        }

        // The page layout comes back as saved, with one plot page for each page tab.
        [Fact]
        public void LayoutWithATabNamedPlusOpensWithItsOtherPages()
        {
            clsData1405 d = NewData();
            TabControl tc = Tabs(d);
            d.AddPlotPage();
            tc.TabPages.Insert(tc.TabPages.Count - 1, new TabPage("Flow"));
            tc.TabPages[1].Text = "+";
            d.PlotSetup.PlotPages[1].SelectedGroup = "G1";
            string file = Path.Combine(dir, "plus.sfs");
            clsFileIO.Save(file, d);

            clsData1405 o = NewData();
            Assert.True(clsFileIO.Open(ref o, file));
            Assert.Empty(boxes);
            TabControl ot = Tabs(o);
            // After the open, the page whose tab was named "+" is gone, and Flow with its group G1
            // is the single plot page.
            Assert.Equal(new[] { "Sample", "Flow", "+" }, ot.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
            Assert.Equal("G1", Assert.Single(o.PlotSetup.PlotPages).SelectedGroup);
        }

        [Fact]
        public void OldLayoutReplacesThePagesOfNew()
        {
            clsData1405 d = NewData();
            string file = Path.Combine(dir, "old-layout.sfs");
            clsFileIO.Save(file, d);
            // the layout written before version 1411: a 100-byte page record, its first 40-byte
            // entry (group at 18, show-all at 38), then 10 bytes of show flags
            byte[] layout = new byte[20 + 100 + 40 + 10];
            BitConverter.GetBytes(1).CopyTo(layout, 0);
            BitConverter.GetBytes(1313).CopyTo(layout, 4);
            System.Text.Encoding.UTF8.GetBytes("Old").CopyTo(layout, 20);
            BitConverter.GetBytes(1).CopyTo(layout, 20 + 96);
            System.Text.Encoding.UTF8.GetBytes("G1").CopyTo(layout, 120 + 18);
            using (FileStream fs = File.Open(file, FileMode.Open))
            {
                // Cuts the current layout off the end, 20 + 200 + 40 bytes per pen, which is 1020
                // bytes for 20 pens, before the old layout is appended.
                fs.SetLength(fs.Length - (20 + 200 + 40 * d.Pens.Count));
                fs.Seek(0, SeekOrigin.End);
                fs.Write(layout, 0, layout.Length);
            }

            clsData1405 o = NewData();
            Assert.True(clsFileIO.Open(ref o, file));
            Assert.Equal(new[] { "Sample", "Old", "+" }, Tabs(o).TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
            clsPlotPage page = Assert.Single(o.PlotSetup.PlotPages);
            Assert.Equal("G1", page.SelectedGroup);
            Assert.False(page.ShowAllPens);
        }

        [Fact]
        public void Version1300FileWithADisabledLastPenIsConverted()
        {
            // The single trend gives the enabled pen its point; the disabled last pen must come
            // back with no points and without a box.
            Stripchart.clsPenSetup on = new Stripchart.clsPenSetup { Tag = "Old.On", Label = "On", euHi = 10, dataHi = 100, penEnable = true, Trigger = "", penLine = new Stripchart.clsPenLine() };
            Stripchart.clsPenSetup off = new Stripchart.clsPenSetup { Tag = "Old.Off", Label = "Off", euHi = 10, dataHi = 100, penEnable = false, Trigger = "", penLine = new Stripchart.clsPenLine() };
            Stripchart.clsTrendData trend = new Stripchart.clsTrendData();
            trend.EUData.Add(5, 6);
            string file = Path.Combine(dir, "v1300off.sfs");
            using (FileStream fs = File.Create(file))
            {
                BinaryFormatter bf = new BinaryFormatter();
                foreach (object o in new object[] { "Demo.Sim", "", "", "", "", "200", 0.0, 0.0, new DateTime(2010, 1, 2),
                    new List<Stripchart.clsPenSetup> { on, off }, new List<Stripchart.clsTrendData> { trend } })
                    bf.Serialize(fs, o);
            }

            clsData1405 d = NewData();
            Assert.True(clsFileIO.Open(ref d, file));
            Assert.Empty(boxes);
            Assert.Equal(new[] { "Old.On", "Old.Off" }, d.Pens.Select(p => p.Tag).ToArray());
            Assert.Equal(6, d.Pens[0].Points[0].Y);
            Assert.Empty(d.Pens[1].Points);
        }

        // Each label sits quoted in its pen's column, under its tag, and numbers keep a '.' in
        // any culture.
        [Fact]
        public void CsvExportKeepsLabelsAndValuesInTheirColumns()
        {
            clsData1405 d = NewData();
            // The label holds a comma and quotes, so the export must double the quotes and wrap
            // the whole field in quotes.
            d.Pens[0].Tag = "T.Flow"; d.Pens[0].Label = "Flow, \"main\""; d.Pens[0].Enable = true;
            d.Pens[1].Tag = "T.Temp"; d.Pens[1].Label = "Temp"; d.Pens[1].Enable = true;
            d.Pens[0].Points.Add(0.5, 10); d.Pens[1].Points.Add(0.5, 20.25);
            string file = Path.Combine(dir, "out.csv");
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture writes 20.25 as 20,25, so the expected '.' shows that the export uses
            // a fixed number format.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // The export asks for a file through a save dialog, and the timer answers it with this
            // path.
            answer = file;
            try
            {
                clsFileIO.csvExport(d, "Untitled.sfs");
                Assert.Empty(boxes);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // The first two lines are skipped; each pen fills two columns, time and value, so tags
            // and labels sit in every second column with an empty column between them.
            Assert.Equal(new[] { ",T.Flow,,T.Temp,", ",\"Flow, \"\"main\"\"\",,\"Temp\",", "0.5,10,0.5,20.25," },
                File.ReadAllLines(file).Skip(2).ToArray());
        }

        // A cut-short .st3 file, and a save into a folder that is gone, end in a box, not in an
        // exception out of the file job.
        [Fact]
        public void FileErrorsAreReportedNotThrown()
        {
            string file = Path.Combine(dir, "short.st3");
            // 100 bytes end before the fields the .st3 reader expects, so reading runs off the end
            // of the file.
            File.WriteAllBytes(file, new byte[100]);
            clsData1405 d = NewData();
            Assert.False(clsFileIO.Open(ref d, file));
            Assert.Single(boxes);
            // The folder for this save was never created, so the write fails and must add a second
            // box rather than throw.
            clsFileIO.Save(Path.Combine(dir, "gone", "setup.sfs"), d);
            Assert.Equal(2, boxes.Count);
        }
    }
}
