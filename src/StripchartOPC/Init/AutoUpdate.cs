namespace StripchartOPC.Init {
    internal class clsOpcInit {
        
        public clsOpcInit(
                StripchartOPC.clsForms.clsfrmMain frmApp) {
            OPCDA.NET.OpcServer server =
                new OPCDA.NET.OpcServer();
            frmApp.WriteStatus("Disconnected");
        }
    }
}
namespace StripchartOPC.Apps {
	using OPCDA.NET;
	using System;
	using System.Collections.Generic;
	using System.IO;
    using System.Threading;
	using System.Windows.Forms;
	using System.Management;
    using StripchartOPC.clsForms;

	// Read OPC server


    public class clsOPCread {


        private OpcGroup OPCgroup = null;              // OPC group
        private OPCItemDef[] OPCitemdef;            // OPC item definition
        private OPCItemResult[] OPCitemresult;      // OPC item results
        private int[] hServer;                      // OPC item handles for groups
        private OPCItemState[] OPCitemstate;        // OPC item states on read


        public clsData1405 			data;
        public clsfrmMain           frmapp;

        // OPC objects

        public OpcServer            Srv { get; set; }            // OPC server. 

        // events

        public event System.EventHandler   Connected;
        public event System.EventHandler   Disconnected;

        // NET data

        System.TimeSpan tickdiff;
        bool DataAvailable;
        bool Running;

        public clsOPCread(
                clsfrmMain              frmApp,       // application frame
                clsData1405 			Data)		// code library
        {

            // store application objects

            frmapp = frmApp;

            data = Data;

            // reset OPC items

            Clear();

        }

        // connect OPC Server

        // 0 connected
        // 1 fail

        public int Connect() {

            // A leftover server is dropped first so only one connection and one shutdown handler
            // exist at a time.
            if (Srv != null)

                // if previous connection retained, disconnect
                Disconnect();


            OPC.Common.Host host = new OPC.Common.Host();
            host.Domain = data.Host.Domain;
            host.HostName = data.Host.HostName;
            host.UserName = data.Host.UserName;
            host.Password = data.Host.Password;



            try {

                Srv = new OpcServer();

                // Hooked before Connect so a shutdown sent during the connect is still delivered.
                Srv.ShutdownRequested += new ShutdownRequestEventHandler(ShutdownRequest);
                                  
                Srv.Connect(host, data.OPCServer);

                // Gives the server a second to reach its running state before Status is checked.
                // If it is not yet running, Connect still returns 0 but no Connected event is
                // raised.
                System.Threading.Thread.Sleep(1000);
                                
                if (Status() == "Running") {

                    if (Connected != null)
                        Connected(this, new EventArgs());
                }
            }
            catch (Exception e) {


                // InitFail disconnects as well, so a failed connect leaves Srv null.
                InitFail(e.Message, "Connect Failure");


                return 1;
            }

            return 0;


        }

        // start reading data

        // { add groups }
        // { add items }
        // { start reading }

        // 0 ok
        // 1 fail

        public int Start() {

            // clear old data

            Clear();

            try {

                // initialize OPC group. RefreshRate required 

                int scan = data.Scan;
            
                if (scan > clsData1405.minrunrate)
                    scan = clsData1405.minrunrate;
                
                // The scan value, after the clamp above, is passed as the group's update rate. The
                // group is created active.
                OPCgroup = Srv.AddGroup("Group1", true, scan, 1);


                // put in items
                
                if (ItemInit() != 0)

                    return 1;

            }
            catch (Exception e) {
                
                // fail & close connection

                MessageBox.Show(e.Message,
                    "OPC Stripchart Start error",
                    MessageBoxButtons.OK);


                return 1;

            }

            // start reading 

            data.StartTime = DateTime.Now.AddMilliseconds(-DateTime.Now.Millisecond);

            // Read does nothing until this flag is set.
            Running = true;

            return 0;
        }

        int ItemInit() {
            int error = 0;
            
            int nPens;
            // The client handle of each item is its index in this list. Read walks GetRunPens in
            // the same order to pair values with pens.
            List<clsPenSetup1405> RunPens = data.GetRunPens();

            nPens = RunPens.Count;

            OPCitemdef      = new OPCItemDef[nPens];
            OPCitemresult   = new OPCItemResult[nPens];
            hServer         = new int[nPens];
            OPCitemstate    = new OPCItemState[nPens];
            
            for (int i = 0; i < nPens; i++) {
                
                OPCitemdef[i] = new OPCItemDef
                    (RunPens[i].Tag, 
                    true, 
                    i, 
                    System.Runtime.InteropServices.VarEnum.VT_EMPTY);
                }

            // On a nonzero result, only the first pen with a failed item is named. InitFail then
            // disconnects, and the group is removed with it.
            error = OPCgroup.AddItems(OPCitemdef, out OPCitemresult);

            if (error != 0) {

                string tagname = "";
            
                for (int i = 0; i < nPens; i++)
                    if (OPCitemresult[i].Error != 0) {
                        tagname = RunPens[i].Tag;
                        break;
                    
                    }

        
                InitFail("Could not initialize OPC Items for Pen " + tagname, "Item Initialization");

                return error;
            }

            for (int i = 0; i < nPens; i++)
                hServer[i] = OPCitemresult[i].HandleServer;


            return error;
            
        }

        // read function called on Tick

        // 0 success; 
        // 1 fail

        public int Read() {
            if (!Running)
                return 0;

            // The flag is cleared for the length of the read, so a tick that arrives meanwhile
            // returns at once. Trigger decides at the end whether reading goes on.
            Running = false;
            int error = 0;

            // Starts true, then is ANDed with each good pen's trigger state until the chart has
            // triggered.
            DataAvailable = true;
            try {

                // Values come from the group cache, which the server refreshes at the group rate.
                error = OPCgroup.Read(OPCDA.OPCDATASOURCE.OPC_DS_CACHE,
                                hServer,
                                out OPCitemstate);

  

                int i = 0;

                // print data to graph

                if (error == 0) {
                    foreach (clsPenSetup1405 penS in data.GetRunPens()) {

                        // A null value is skipped, but i still advances so later pens stay lined
                        // up with their items.
                        if (OPCitemstate[i].DataValue != null) {

                            // Only quality 192 is plotted with the server timestamp. Any other
                            // quality is written as its text, stamped with the local clock.
                            if (OPCitemstate[i].Quality == 192) {

                                // convert data

                                tickdiff =
                                    OPCitemstate[i].TimeStampNet
                                    - data.StartTime;



                                penS.WriteValue(OPCitemstate[i].DataValue.ToString(), tickdiff);


                                // check for triggering

                                if (!data.Triggered)
                                    DataAvailable &= penS.Triggered;


                            }
                            else {

                                tickdiff = DateTime.Now - data.StartTime;                                
                                penS.WriteValue(OpcGroup.QualityToString(OPCitemstate[i].Quality), tickdiff);
                            }

                        }
                        i++;
                    }
                }
                else {

                    InitFail("Data read failure: Error code " + error.ToString(), "Reading error");
                }
        }

            catch (Exception e) {

                error = 1;
                InitFail(e.Message, "Reading error");
            }

            // Any read error stops acquisition through the main form.
            if (error != 0) {

                // stop OPC

                frmapp.StopOPC(false);
            }


       
            // tickdiff still holds the last pen's offset here, or the previous tick's offset if no
            // pen was written.
            Running = data.Trigger(tickdiff, DataAvailable);

            return error;

        }

      

        /// <summary>
        /// Disconnects before showing the message, so the server is released even while the box is
        /// open.
        /// </summary>
        void InitFail(string message, string title) {

            // init fail, so clean up

            Disconnect();
            MessageBox.Show(message, title, MessageBoxButtons.OK);

        }

        // browse the local servers open

        public string[] Browse() {

            // create host

            OPC.Common.Host host = new OPC.Common.Host();
            host.Domain = data.Host.Domain;
            host.HostName = data.Host.HostName;
            host.UserName = data.Host.UserName;
            host.Password = data.Host.Password;

            // browse

            try {

                OPC.OpcServerBrowser browser =
                    new OPC.OpcServerBrowser(host);
                string[] servers;

                // Returns the server names on the configured host. On failure the result is null,
                // so callers must allow for that.
                browser.GetServerList(true, false, out servers);
                return servers;


            }
            catch (Exception e) {

                MessageBox.Show(e.Message,
                "Server Browse Error");

                return null;
            }
        }


        // OPC Server status string

        public string Status() {

            if (Srv == null)
                return "Disconnected";

            try {

                OPCDA.SERVERSTATUS Status;
                Srv.GetStatus(out Status);


                // Any state other than RUNNING is passed through as the enum name.
                string stat = Status.eServerState.ToString();

                if (stat == "RUNNING")
                    return "Running";

                else

                    return stat;
            }
            catch {

                // Any status failure, including a dropped link, is reported as Disconnected.
                return "Disconnected";

            }



        }

        // shutdown event from the server

        private void ShutdownRequest(object sender,
        ShutdownRequestEventArgs e) {

            // exit on shutdown

            if (this.frmapp.InvokeRequired) {
                // The server raises this off the UI thread. The call is re-queued onto the form's
                // thread before it shows a box or disconnects.
                frmapp.BeginInvoke(new OPCDA.NET.ShutdownRequestEventHandler(ShutdownRequest), sender, e);
            }
            else {

                MessageBox.Show(
                "OPC Server has been shut down\n" + e.shutdownReason,
                "Disconnect Notification",
                MessageBoxButtons.OK);

                Disconnect();
            }
        }


        // clear existing data structures

        public void Clear() {

            // remove group

            try {

                // The group is removed from the server and its reference dropped, so a second
                // Clear does not remove it again. A failure is only reported, and the old
                // reference stays.
                if (OPCgroup != null) {
                    OPCgroup.Remove(false);
                    OPCgroup = null;
                }
            }
            catch (Exception e) {


                MessageBox.Show(e.Message,
                "Automatic Disconnect: Cannot Remove OPC Group");
            }
        }

        // disconnect to OPC server

        public void Disconnect() {

            // clear all allocated objects 
            Clear();

            try {
                
                if (Srv != null) {

                    // disconnect from OPC

                    Srv.ShutdownRequested -= new ShutdownRequestEventHandler(ShutdownRequest);

                    Srv.Disconnect();

                    Srv = null;

                }

                // Raised even when no server was connected.
                if (Disconnected != null)
                    Disconnected(this, new EventArgs());


            }
            catch (Exception e) {

                MessageBox.Show(e.Message,
    "Automatic disconnect: Cannot disconnect from OPC Server");
            }
        }

    }


}
namespace StripchartOPC.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// The Synchronized wrapper lets the shared instance be used from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
namespace StripchartOPC.Apps {
    using System;
	using System.Globalization;
	using System.IO;
	using System.Text;
    using System.Collections.Generic;
	using System.Windows.Forms;
	using ZedGraph;
	using StripchartOPC.clsForms;

	[Serializable]
	public class clsHost {		
		public string Domain;
		public string HostName;
		public string UserName;
		public string Password;

		public clsHost() {

			Domain = "";
			HostName = "";
			UserName = "";
			Password = "";
		}

		/// <summary>
		/// A host record is a fixed 800-byte block. Its fields start at 0, 200, 400 and 560. Only
		/// the first 100, 100, 80 and 80 bytes of each are read back, and trailing zero padding is
		/// trimmed.
		/// </summary>
		public static clsHost Open(FileStream fstream) {

                clsHost H = new clsHost();               

                // read 800 bytes of data

                BinaryReader reader = new BinaryReader(fstream);
                byte[] input = reader.ReadBytes(800);

                

                H.Domain = Encoding.UTF8.GetString(input, 0, 100).TrimEnd('\0');
                H.HostName = Encoding.UTF8.GetString(input, 200, 100).TrimEnd('\0');
                H.UserName = Encoding.UTF8.GetString(input, 400, 80).TrimEnd('\0');
                H.Password = Encoding.UTF8.GetString(input, 560, 80).TrimEnd('\0');


            return H;
        }


		public void Save(FileStream fstream) {

			// write data to file

            BinaryWriter writer = new BinaryWriter(fstream);
			// Unused bytes stay zero, which is what Open trims. Each encoded string must fit
			// inside the length Open reads, or it comes back cut short.
			byte[] output = new byte[800];

			Encoding.UTF8.GetBytes(Domain).CopyTo(output,0);
			Encoding.UTF8.GetBytes(HostName).CopyTo(output,200);
			Encoding.UTF8.GetBytes(UserName).CopyTo(output,400);
			Encoding.UTF8.GetBytes(Password).CopyTo(output,560);
            writer.Write(output);


		}


	}

    public class clsFileIO {
        // opens file and checks version #

        public static bool Open(ref clsData1405 Data, string filename) {

            // Open binary file
            System.IO.FileStream fstream = System.IO.File.Open(filename, FileMode.Open);

            // is unchanged
            clsData1405.isDirty = false;

            Data.New();

            // The .st3 format is chosen by a substring of the name. Otherwise the current format
            // is tried, then the 1403 reader, then the 1300 reader.
            if (filename.Contains(".st3")) {
                try { ReadST3(Data, fstream); }
                catch (Exception e) {
                    MessageBox.Show("ERROR: File Corrupt or Not Recognized by this App!\n" + e.Message, "File Open", MessageBoxButtons.OK);
                    fstream.Close();
                    return false;
                }
            }
            else if (!Data.Open(fstream)) {

                if (!clsData.Read1403(ref Data, filename))

                if (!Stripchart.ReadConvert1300.Read1300(ref Data, filename))
                        return false;

            } else if (fstream.Position < fstream.Length)

                Data.PlotSetup.Open(fstream);

            fstream.Close();

            return true;


        }

        // save setup to file

        public static void Save(string filename, clsData1405 Data) {

            System.IO.FileStream fstream = null;

            try {

                // A file that cannot be opened, e.g. in a folder that is gone, is reported below.
                fstream = System.IO.File.Open(filename, FileMode.OpenOrCreate);

                // OpenOrCreate keeps old contents. Truncating first stops a shorter save from
                // leaving stale bytes at the end.
                fstream.SetLength(0);

                // The order must match Open: data first, then plot setup.
                Data.Save(fstream);
                Data.PlotSetup.Save(fstream);
            }

            catch (Exception e) {

                MessageBox.Show(e.Message,
                    "OPC Stripchart File Save",
                    MessageBoxButtons.OK);

            }
            if (fstream != null) fstream.Close();

        }

        public static void csvExport(clsData1405 Data, string CurrentFile) {
            // export to text file



            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog1.Filter = "Data File|*.csv";
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK)  // Test result.
            {
                return;
            }

            // open file

            StreamWriter fstream = new StreamWriter(saveFileDialog1.FileName);


            fstream.WriteLine("Date: " + DateTime.Now.ToString());
            fstream.WriteLine("Start Time: " + Data.StartTime.ToString());
            if (CurrentFile != "Untitled.sfs")
                fstream.WriteLine(CurrentFile);


            // write data from each pen

            try {

                List<clsPenSetup1405> RunPens = Data.GetRunPens();

                foreach (clsPenSetup1405 penS in RunPens)
                    fstream.Write("," + penS.Tag + ",");



                fstream.WriteLine();

                foreach (clsPenSetup1405 penS in RunPens)
                    fstream.Write(",\"" + penS.Label.Replace("\"", "\"\"") + "\",");

                fstream.WriteLine();




                // The row count comes from the first pen, so every pen needs at least that many
                // points. An empty pen list throws here and ends up in the error box.
                for (int i = 0; i != RunPens[0].Points.Count; i++) {
                    foreach (clsPenSetup1405 penS in RunPens)
                        fstream.Write(penS.Points[i].X.ToString(CultureInfo.InvariantCulture) + "," + penS.Points[i].Y.ToString(CultureInfo.InvariantCulture) + ",");

                    fstream.WriteLine();
                }


                fstream.Flush();
                fstream.Close();


            }

            catch (Exception e) {

                fstream.Close();
                MessageBox.Show("A problem was encountered while saving the file.\n" + e.Message,
                    "File Save Error",
                    MessageBoxButtons.OK);


            }
        }
        // reads a binary file

        public static bool ReadST3(clsData1405 Data, FileStream fstream) {
            Data.New();
            Data.Pens.Clear();


            BinaryReader reader = new BinaryReader(fstream);


            // The header block starts at this fixed offset. All numbers in the file are
            // big-endian, so each field is reversed before BitConverter reads it.
            fstream.Position = 0x2F4;

            // time, scan rate, number of pens
            byte[] inp = ReadExact(reader, 14);


            //time
            Array.Reverse(inp, 0, 8);
            double dtime = BitConverter.ToDouble(inp, 0);
            // The stored time is a count of seconds added to this base date.
            Data.StartTime = new DateTime(1903, 12, 31, 17, 0, 0).AddSeconds(dtime);
            // Acq Rate
            Array.Reverse(inp, 8, 2);
            short iscan = BitConverter.ToInt16(inp, 8);
            Data.Scan = iscan;

            //number of pens
            Array.Reverse(inp, 10, 4);
            int nPens = BitConverter.ToInt32(inp, 10);

            // read pens

            for (int j = 0; j < nPens; j++) {
                clsPenSetup1405 PenS = new clsPenSetup1405(Data,j);
                                

                //eu hi(8),tagsz(4)
                inp = ReadExact(reader, 12);
                Array.Reverse(inp, 0, 8);
                double hi = BitConverter.ToDouble(inp, 0);

                Array.Reverse(inp, 8, 4);
                int sz = BitConverter.ToInt32(inp, 8);


                //tag,true,taglength
                if (sz < 0)
                    throw new InvalidDataException("Invalid tag length in chart file.");
                // Tag bytes, one enable flag, then the 4-byte label length.
                inp = ReadExact(reader, sz + 5);
                PenS.Tag = Encoding.UTF8.GetString(inp, 0, sz).TrimEnd('\0');
                PenS.Enable = BitConverter.ToBoolean(inp, sz);



                // Annotation size(4) databottom(14)
                Array.Reverse(inp, sz + 1, 4);
                int  labelsz = BitConverter.ToInt32(inp, sz + 1);

                if (labelsz < 0)
                    throw new InvalidDataException("Invalid label length in chart file.");
                // Label bytes, then 23 bytes: the bottom offset (8), trigger flag 1 (1), the pad
                // byte and trigger value spanning +9 to +17, trigger flag 2 (+18) and a second tag
                // length (4).
                inp = ReadExact(reader, labelsz+23);
                PenS.Label = Encoding.UTF8.GetString(inp, 0, labelsz).TrimEnd('\0');

                Array.Reverse(inp, labelsz, 8);
                double db = BitConverter.ToDouble(inp, labelsz);

                //TRIGGERING
                bool trigger1 = BitConverter.ToBoolean(inp, labelsz + 8);
               
                bool trigger2 = BitConverter.ToBoolean(inp, labelsz + 18);
                // Flag 1 alone means rising, and flags 1 and 2 together mean falling. Without flag
                // 1 the type is left as it is.
                if (trigger1 && !trigger2)
                    PenS.TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                else if (trigger1 )
                     if (trigger2)
                    PenS.TriggerType = clsPenSetup1405.enumTriggerType.Falling;
                
                Array.Reverse(inp, labelsz + 10, 8);
                PenS.TriggerValue=BitConverter.ToDouble(inp, labelsz + 10).ToString();

              
                // read Tag Size
                Array.Reverse(inp, labelsz + 19, 4);
                int tagsz = BitConverter.ToInt32(inp, labelsz + 19);

                //read tag
                inp = ReadExact(reader, tagsz);
                // The second tag is put in front of the first, separated by " : ".
                PenS.Tag = Encoding.UTF8.GetString(inp, 0, tagsz) + " : " + PenS.Tag;

                // Scaling example: hi 1.5 and db 20 give EUHi 150, DataLo -20 and DataHi 80.
                PenS._EUHi = hi * 100.0;
                PenS._DataLo = -db;
                PenS._DataHi = 100.0 - db;

                Data.Pens.Add(PenS);



            }

            // points
            inp = ReadExact(reader, 8);
            Array.Reverse(inp, 0, 4);
            int iPoints = BitConverter.ToInt32(inp, 0);

            Array.Reverse(inp, 4, 4);
            int pPens = BitConverter.ToInt32(inp, 4);

            // pPens counts the time column as well, so it may be at most one more than the pens
            // read.
            if (pPens < 1 || pPens - 1 > Data.Pens.Count)
                throw new InvalidDataException("Invalid pen count in chart file.");

            // Each row is pPens doubles. The whole block must fit in the bytes left, which stops a
            // huge count from being looped over.
            if (iPoints < 0 || (long)iPoints * pPens * 8 > fstream.Length - fstream.Position)
                throw new InvalidDataException("Invalid point count in chart file.");

            StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.Maximum = iPoints;

            for (int jPoints = 0; jPoints < iPoints; jPoints++) {

                // read 8 x pPens inbytes

                inp = ReadExact(reader, pPens * 8);

                //time
                Array.Reverse(inp, 0, 8);
                double x = BitConverter.ToDouble(inp, 0);

                // all the data
                for (int j = 0; j < pPens - 1; j++) {

                    Array.Reverse(inp, 8 + 8 * j, 8);
                    double y = BitConverter.ToDouble(inp, 8 + 8 * j);
                    Data.Pens[j].Points.Add(x, y);

                }

                StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.PerformStep();

            }
            return true;

        }

        private static byte[] ReadExact(BinaryReader reader, int count) {
            Stream s = reader.BaseStream;
            // Throws before reading, so a truncated file fails here instead of returning a short
            // array that later offsets would run past.
            if (count < 0 || count > s.Length - s.Position)
                throw new InvalidDataException("Invalid record length in chart file.");
            return reader.ReadBytes(count);
        }
    }
}
namespace StripchartOPC.Cntls {
using System;
using System.Drawing;
using System.Windows.Forms;

public class GListBoxItem {
  private string _Text;
  private int _ImageIndex;
  private TreeNode _node;

  public string Text {get {return _Text;} set{_Text = value;}}
  public int ImageIndex {get {return _ImageIndex;} set{_ImageIndex = value;}}
  public TreeNode Node {get {return _node;} set {_node = value;}}

  public GListBoxItem(TreeNode node, int index) {
    _node = node;
    _Text = node.Text;
    _ImageIndex = index;
  }

  public GListBoxItem(string text, int index) {
    _Text = text;
    _ImageIndex = index;
  }

  public GListBoxItem(string text) : this(text, -1) {
  }

  public GListBoxItem() : this("") {
  }

  public override string ToString( ) {
    return _Text;
  }
}

public class GListBox : System.Windows.Forms.ListBox {
  public delegate void ItemSelectedEventHandler(TreeNode Node);

  private ImageList _ImageList;
  private ItemSelectedEventHandler _ItemSelected;
  private bool _leftimage;

  public ImageList ImageList {get{return _ImageList;} set {_ImageList = value;}}
  public bool LeftImage {get{return _leftimage;} set {_leftimage = value;}}


  public GListBox() : base() {
    // Owner drawing is what makes OnDrawItem run for each row.
    DrawMode = DrawMode.OwnerDrawFixed;
    LeftImage = true;
  }

  protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) {

        SolidBrush brush = new SolidBrush(e.ForeColor);
        try {
          e.DrawBackground();
          e.DrawFocusRectangle();
          GListBoxItem item;
          Rectangle rect = e.Bounds;
          Size size = _ImageList.ImageSize;

          try {
            // Items that are not GListBoxItem fail this cast and are drawn from ToString in the
            // catch.
            item = (GListBoxItem) this.Items[e.Index];

            if (item.ImageIndex != -1) {
              if (LeftImage) {
                // With LeftImage, the image is drawn 25 pixels in and the text starts at the left
                // edge.
                ImageList.Draw(e.Graphics, rect.Left + 25, rect.Top, item.ImageIndex);
                e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left, rect.Top);
              } else {
                ImageList.Draw(e.Graphics, rect.Left, rect.Top, item.ImageIndex);
                e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left + size.Width, rect.Top);
              }
            } else {
              e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left, rect.Top);
            }
          } catch {
            if (e.Index != -1) {
              e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, rect.Left, rect.Top);
            } else {
              e.Graphics.DrawString(this.Text, e.Font, brush, rect.Left, rect.Top);
            }
          }

      } catch {
        }
          

      brush.Dispose();
      base.OnDrawItem(e);
    }

  protected override void OnKeyPress(KeyPressEventArgs e) {

    // Enter raises ItemSelected only for an item that carries a tree node.
    if (e.KeyChar  == ((char)13)) {
      GListBoxItem t = (GListBoxItem) this.SelectedItem;
      if (t != null) {
        if (t.Node != null) {
          if (_ItemSelected != null) {
             _ItemSelected(t.Node);
          }
        }
      }

    } 
    base.OnKeyPress(e);
  }

  public event StripchartOPC.Cntls.GListBox.ItemSelectedEventHandler ItemSelected {
    add {
      _ItemSelected += value;

    } remove {
      _ItemSelected -= value;
    }
  }
}
}
