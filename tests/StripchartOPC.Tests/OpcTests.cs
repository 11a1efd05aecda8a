/*
 * Drives the main form's OPC reading end to end. Each test writes a plain-text server file into a
 * fresh temp folder named by OPC_STANDIN_DIR, points form.Data.OPCServer at it and enables pens
 * with tags. It then calls Connect, Start and Read in that order and checks the values, scaling
 * and trigger state that land in the pens. A 50 ms timer closes any modal box the code opens and
 * records its title and text in boxes, so tests can assert on messages without blocking. Dispose
 * disconnects, restores the variable and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StripchartOPC.Apps;
using StripchartOPC.clsForms;
using Xunit;

namespace StripchartOPC.Tests
{
    // Sampling through clsOPCread as the main form joins it (behind the licence check), against
    // stand-in OPC server files written to a temp folder.
    [Collection("UI")]
    public class OpcTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, so one test's files never reach another.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "opc" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can restore the value the process had before.
        /// </summary>
        readonly string oldDir = Environment.GetEnvironmentVariable("OPC_STANDIN_DIR");
        readonly clsfrmMain form;
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Ticks every 50 ms, but only while a message loop runs, such as Application.DoEvents or a
        /// modal box's own loop.
        /// </summary>
        readonly Timer closer = new Timer { Interval = 50 };

        public OpcTests()
        {
            Directory.CreateDirectory(dir);
            // Set before the form exists, so the server files written below are looked up in this
            // folder.
            Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", dir);
            clsStatic.SetNags(false);
            closer.Tick += CloseBoxes;
            // Started before the form is built, so boxes raised during construction or Show are
            // closed once messages are pumped.
            closer.Start();
            form = new clsfrmMain(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606));
            form.Show();
            // Pumps messages once so the form finishes showing and the timer can close any box
            // raised so far.
            Application.DoEvents();
            // Not kept; it is created only for what its constructor does to form.
            new StripchartOPC.Init.clsOpcInit(form);
        }

        public void Dispose()
        {
            // Disconnected while form still holds OPCRead; the folder is then deleted recursively
            // with its server files.
            form.OPCRead.Disconnect();
            form.Dispose();
            closer.Dispose();
            Environment.SetEnvironmentVariable("OPC_STANDIN_DIR", oldDir);
            Directory.Delete(dir, true);
        }

        // Closes every modal box as soon as a message loop runs (the licence check's notice, the
        // program's error boxes), keeping each box's title and text.
        void CloseBoxes(object sender, EventArgs e)
        {
            // ToArray takes a snapshot, because closing a box changes Application.OpenForms and
            // would break enumeration of the live collection.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                // The text field is private and read by reflection; a box type without it is
                // recorded as its title followed by ": " alone.
                FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                boxes.Add(box.Text + ": " + (text == null ? "" : text.GetValue(box)));
                box.Close();
            }
        }

        /// <summary>
        /// Writing the file again with new lines changes what the next Read returns, as the first
        /// test shows.
        /// </summary>
        void Server(string name, string text)
        {
            File.WriteAllText(Path.Combine(dir, name), text);
            form.Data.OPCServer = name;
        }

        /// <summary>
        /// Sets the tag and enables pen i of the form's list; its other settings keep their values.
        /// </summary>
        clsPenSetup1405 Pen(int i, string tag)
        {
            clsPenSetup1405 pen = form.Data.Pens[i];
            pen.Tag = tag;
            pen.Enable = true;
            return pen;
        }

        [Fact]
        public void ScanReadsServerValuesIntoPensScaledAndTriggered()
        {
            // Level spans 4 to 20, so 12 reads as (12 - 4) / (20 - 4) * 100 = 50 and the later 20
            // as 100; temp gets no span and the test expects its raw 30.
            Server("Test.Sim", "A | T.Level | 12\nA | T.Temp | 30\n");
            clsPenSetup1405 level = Pen(0, "T.Level");
            level.DataLo = "4";
            level.DataHi = "20";
            clsPenSetup1405 temp = Pen(1, "T.Temp");
            // A rising trigger at 40 stays off for 30 and fires when the second read gives 45.
            temp.TriggerType = clsPenSetup1405.enumTriggerType.Rising;
            temp.TriggerValue = "40";
            // A pre-trigger longer than the test keeps the points read before the trigger.
            form.Data.PreTrigger = 1000;
            clsOPCread opc = form.OPCRead;

            // Connect, Start and Read are called in this order, each expected to return 0.
            Assert.Equal(0, opc.Connect());
            Assert.Equal("Running", opc.Status());
            Assert.Equal(0, opc.Start());
            Assert.Equal(0, opc.Read());
            Assert.Equal(50, level.Points.Last().Y);
            Assert.Equal(30, temp.Points.Last().Y);
            Assert.False(form.Data.Triggered);

            Server("Test.Sim", "A | T.Level | 20\nA | T.Temp | 45\n");
            Assert.Equal(0, opc.Read());
            Assert.Equal(new double[] { 50, 100 }, level.Points.Select(p => p.Y));
            Assert.Equal(45, temp.Points.Last().Y);
            Assert.True(form.Data.Triggered);

            opc.Disconnect();
            Assert.Equal("Disconnected", opc.Status());
        }

        [Fact]
        public void StartFailsNamingThePenWhoseItemTheServerLacks()
        {
            // Only T.Level exists on the server, so Start fails on pen 1's tag T.Gone, names it in
            // a box and leaves the reader disconnected.
            Server("Test.Sim", "A | T.Level | 12\n");
            Pen(0, "T.Level");
            Pen(1, "T.Gone");
            Assert.Equal(0, form.OPCRead.Connect());

            Assert.NotEqual(0, form.OPCRead.Start());
            Assert.Contains(boxes, b => b.Contains("Could not initialize OPC Items for Pen T.Gone"));
            Assert.Equal("Disconnected", form.OPCRead.Status());
        }

        [Fact]
        public void DeletingTheServerFileRaisesTheShutdownNotice()
        {
            Server("Test.Sim", "A | T.Level | 12\n");
            Assert.Equal(0, form.OPCRead.Connect());

            // The file is removed while connected; the loop pumps messages for at most 10 s until
            // Srv is cleared, letting the timer close the shutdown notice.
            File.Delete(Path.Combine(dir, "Test.Sim"));
            DateTime end = DateTime.Now.AddSeconds(10);
            while (form.OPCRead.Srv != null && DateTime.Now < end)
                Application.DoEvents();

            Assert.Contains(boxes, b => b.StartsWith("Disconnect Notification: OPC Server has been shut down"));
            Assert.Null(form.OPCRead.Srv);
        }

        [Fact]
        public void AutoMapTagsRemapsTagsAgainstTheSisServer()
        {
            // Server content comes from the servers folder beside the test binaries.
            Server("SIS.AutoMap", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers", "SIS.AutoMap")));
            Pen(0, "[SIS1]FIC101_opc:1.PV");
            Pen(1, "[SIS1]dot_7_opc:1.PV");
            Pen(2, "[SIS1]XV300_opc:1.STATE");
            Pen(3, "[SIS1]FIC101_opc:1.OUT");
            Pen(4, "§SIS1§TIC205§PV");

            // The menu item is a private field, fetched by reflection and clicked as a user would.
            ToolStripMenuItem item = (ToolStripMenuItem)typeof(clsfrmMain).GetField("autoMapTagsMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            item.PerformClick();
            // Closes the auto-map form still open through the static frmAutoMap.
            clsfrmAutoMap.frmAutoMap.Close();

            // Tags ending _opc:1.PV become §SIS1§name§PV and .STATE becomes STATEDLO; the .OUT tag
            // stays unchanged with its pen turned off, and an already mapped tag is left alone.
            Assert.Equal(new[] { "§SIS1§FIC101§PV", "§SIS1§dot_7§PV", "§SIS1§XV300§STATEDLO", "[SIS1]FIC101_opc:1.OUT", "§SIS1§TIC205§PV" },
                form.Data.Pens.Take(5).Select(p => p.Tag));
            Assert.False(form.Data.Pens[3].Enable);
        }
    }
}
