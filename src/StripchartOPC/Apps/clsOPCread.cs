/*
 * Reads live values from an OPC DA server into the chart's run pens. Connect opens the server
 * named by data.OPCServer with the credentials in data.Host. Start then adds one group that holds
 * an item for each run pen. Read is called on each tick: it reads the group's cache and writes
 * each pen's value with its time since StartTime. Start sets Running, each Read clears it, and
 * data.Trigger sets it again. Failures are shown in a message box, and InitFail also closes the
 * connection.
 */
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


        /// <summary>
        /// Start creates the group; Clear removes it from the server and drops it.
        /// </summary>
        private OpcGroup OPCgroup = null;              // OPC group
        /// <summary>
        /// ItemInit sizes these four arrays to the run pen count, and entry i belongs to pen i in
        /// GetRunPens order.
        /// </summary>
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
        /// <summary>
        /// Each Read sets this to true, and it stays true only while every good-quality pen reports
        /// Triggered. It is then passed to data.Trigger.
        /// </summary>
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

            // Any earlier connection is closed first, which also removes its group and raises
            // Disconnected.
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

                // The handler is subscribed before connecting so that a server shutdown reaches
                // ShutdownRequest. Disconnect removes it again.
                Srv.ShutdownRequested += new ShutdownRequestEventHandler(ShutdownRequest);
                                  
                Srv.Connect(host, data.OPCServer);

                // Waits one second before asking for the status. Connected is raised only when the
                // status is Running, but 0 is returned in either case.
                System.Threading.Thread.Sleep(1000);
                                
                if (Status() == "Running") {

                    if (Connected != null)
                        Connected(this, new EventArgs());
                }
            }
            catch (Exception e) {


                // InitFail disconnects and shows the message before 1 is returned.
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
            
                // The scan never exceeds clsData1405.minrunrate: a larger data.Scan is replaced by
                // it, and a smaller one is kept.
                if (scan > clsData1405.minrunrate)
                    scan = clsData1405.minrunrate;
                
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

            Running = true;

            return 0;
        }

        int ItemInit() {
            int error = 0;
            
            int nPens;
            // Read walks GetRunPens again and matches item states by position, so it relies on
            // this same list and order.
            List<clsPenSetup1405> RunPens = data.GetRunPens();

            nPens = RunPens.Count;

            OPCitemdef      = new OPCItemDef[nPens];
            OPCitemresult   = new OPCItemResult[nPens];
            hServer         = new int[nPens];
            OPCitemstate    = new OPCItemState[nPens];
            
            for (int i = 0; i < nPens; i++) {
                
                // The pen index is the client handle, and VT_EMPTY asks for values in the server's
                // own type.
                OPCitemdef[i] = new OPCItemDef
                    (RunPens[i].Tag, 
                    true, 
                    i, 
                    System.Runtime.InteropServices.VarEnum.VT_EMPTY);
                }

            error = OPCgroup.AddItems(OPCitemdef, out OPCitemresult);

            if (error != 0) {

                string tagname = "";
            
                // Only the first pen whose item reports an error is named. InitFail then
                // disconnects, and the nonzero code makes Start return 1.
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
            // Running is cleared at once and set again only by data.Trigger at the end. Until
            // Trigger returns true, Read returns 0 without reading.
            if (!Running)
                return 0;

            Running = false;
            int error = 0;

            DataAvailable = true;
            try {

                // Reads the values the server keeps in its cache for the group.
                error = OPCgroup.Read(OPCDA.OPCDATASOURCE.OPC_DS_CACHE,
                                hServer,
                                out OPCitemstate);

  

                int i = 0;

                // print data to graph

                if (error == 0) {
                    foreach (clsPenSetup1405 penS in data.GetRunPens()) {

                        // A pen with no value is skipped, but i still advances so that later pens
                        // stay matched to their item states.
                        if (OPCitemstate[i].DataValue != null) {

                            // 192 is the OPC quality Good. The time is the server timestamp minus
                            // StartTime: a timestamp of 10:00:05.250 against a StartTime of
                            // 10:00:00 gives 5.25 s.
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

                                // Any other quality is written as its text and timed by the local
                                // clock instead of the server timestamp.
                                tickdiff = DateTime.Now - data.StartTime;                                
                                penS.WriteValue(OpcGroup.QualityToString(OPCitemstate[i].Quality), tickdiff);
                            }

                        }
                        i++;
                    }
                }
                else {

                    // A nonzero read result is reported and disconnects. The error stays nonzero,
                    // so the form's StopOPC runs below.
                    InitFail("Data read failure: Error code " + error.ToString(), "Reading error");
                }
        }

            catch (Exception e) {

                error = 1;
                InitFail(e.Message, "Reading error");
            }

            if (error != 0) {

                // stop OPC

                frmapp.StopOPC(false);
            }


       
            // tickdiff holds the time of the last pen written, or the value from an earlier call
            // when no pen was written. data.Trigger uses it with DataAvailable to decide whether
            // reading goes on.
            Running = data.Trigger(tickdiff, DataAvailable);

            return error;

        }

      

        /// <summary>
        /// Disconnects before showing the message, so the connection is already closed while the
        /// message is on screen.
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

                // Lists the servers on the host built from data.Host. After an error is shown,
                // null is returned, so callers must allow for it.
                OPC.OpcServerBrowser browser =
                    new OPC.OpcServerBrowser(host);
                string[] servers;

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


                // The server state's enum name is compared. RUNNING becomes the "Running" that
                // Connect tests, other states are returned under their own names, and any
                // exception reads as Disconnected.
                string stat = Status.eServerState.ToString();

                if (stat == "RUNNING")
                    return "Running";

                else

                    return stat;
            }
            catch {

                return "Disconnected";

            }



        }

        // shutdown event from the server

        private void ShutdownRequest(object sender,
        ShutdownRequestEventArgs e) {

            // exit on shutdown

            if (this.frmapp.InvokeRequired) {
                // The event can arrive off the UI thread. BeginInvoke posts the same handler to
                // the form's thread, where the else branch shows the message and disconnects.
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
                
                // Srv is set to null after disconnecting, so Status reports Disconnected and
                // Connect does not disconnect it a second time.
                if (Srv != null) {

                    // disconnect from OPC

                    Srv.ShutdownRequested -= new ShutdownRequestEventHandler(ShutdownRequest);

                    Srv.Disconnect();

                    Srv = null;

                }

                // Raised whether or not a server was connected. It is skipped when Srv.Disconnect
                // throws, which also leaves Srv set.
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
