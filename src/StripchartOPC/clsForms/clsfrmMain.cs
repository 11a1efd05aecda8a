/*
 * Runs the main window: it shares one clsData1405 container among the sample controls, the pen
 * grid and a single chart control that is moved from tab to tab, and it drives OPC sampling from a
 * Windows Forms timer. Sampling starts in btnSample_Click and goes through StartOPC, which
 * connects and starts clsOPCread. After that, each tmrScan tick calls Read until StopOPC ends it.
 * Data raises pause, duration and clear events, and the form turns these into button text, status
 * text and start-time updates. NewActions copies the settings from Data into the controls after a
 * new or loaded setup. Tab 0 holds the sample controls, so plot page n sits on tab n+1, and every
 * tab move or removal must adjust both lists together.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;


using StripchartOPC.Apps;
using StripchartOPC.Cntls;
using StripchartOPC.Tools;
using ZedGraph;


using System.Diagnostics;



using StripchartOPC.Properties;
#endregion

namespace StripchartOPC.clsForms
{
	/// <summary>
	/// The main dialog for this application
	/// </summary>
	public class clsfrmMain:Form
	{
		


		/// <summary>
		/// Owns tmrScan and contextMenuTabs, because both are created with it as their container,
		/// so Dispose frees them together with the form.
		/// </summary>
		private IContainer components = null;
		
		#region Public fields
		/// <summary>
		/// The container for persistent data
		/// </summary>
		public clsData1405 Data;

		/// <summary>
		/// The OPC client
		/// </summary>
		public clsOPCread OPCRead;

		/// <summary>
		/// The graph
		/// </summary>
		private clsPlotControl plotControl;
    /// <summary>
    /// Helper object hooked to this form
    /// </summary>
    private gPBB8Xyh1Cf16Yt65I.xNfQUNHMBCcU0t6sat hook;
		#endregion

		/// <summary>
		/// The sample timer
		/// </summary>
		public System.Windows.Forms.Timer tmrScan;

		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel lblBufferTitle;
		/// <summary>
		/// Holds either the current setup path or the no-file marker text, and the file methods
		/// read it as their state, so changing it changes what Save and Open do.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel lblFilePath;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileMenu;
		private System.Windows.Forms.ToolStripMenuItem newMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator1;
		private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator2;
		private System.Windows.Forms.ToolStripMenuItem printMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator3;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editMenu;
		private System.Windows.Forms.ToolStripMenuItem cutMenuItem;
		private System.Windows.Forms.ToolStripSeparator editSeparator1;
		private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsMenu;
		private System.Windows.Forms.ToolStripMenuItem exportCsvMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpMenu;
		private System.Windows.Forms.ToolStripMenuItem helpFileMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton newButton;
		private System.Windows.Forms.ToolStripButton openButton;
		private System.Windows.Forms.ToolStripButton saveButton;
		private System.Windows.Forms.ToolStripButton printButton;
		private System.Windows.Forms.ToolStripSeparator toolSeparator1;
		private System.Windows.Forms.ToolStripButton cutButton;
		private System.Windows.Forms.ToolStripButton copyButton;
		private System.Windows.Forms.ToolStripButton pasteButton;
		private System.Windows.Forms.ToolStripSeparator toolSeparator2;
		private System.Windows.Forms.ToolStripButton helpButton;
		private System.Windows.Forms.ToolStripMenuItem insertMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pageSetupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem darkBackgroundMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel lblStartTimeTitle;
		private System.Windows.Forms.ToolStripStatusLabel lblStartTime;
		private System.Windows.Forms.ToolStripMenuItem replaceMenuItem;
		private System.Windows.Forms.ToolStripMenuItem makeSameMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toggleAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem nagsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoMapTagsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem appendMenuItem;
		private System.Windows.Forms.TabPage tabSample;
		private System.Windows.Forms.TableLayoutPanel sampleLayout;
		private System.Windows.Forms.GroupBox grpNote;
		private System.Windows.Forms.RichTextBox rtbNote;
		private System.Windows.Forms.GroupBox grpControl;
		private System.Windows.Forms.Label lblCount;
		private StripchartOPC.Cntls.clstbSpecial tbCount;
		private System.Windows.Forms.Label lblSamplesTaken;
		private System.Windows.Forms.TextBox txtSamplesTaken;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label lblPreTrigger;
		private System.Windows.Forms.Label lblDuration;
		private System.Windows.Forms.Label lblScan;
		private StripchartOPC.Cntls.clstbSpecial tbPreTrigger;
		private StripchartOPC.Cntls.clstbSpecial tbDuration;
		private StripchartOPC.Cntls.clstbSpecial tbScan;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Button btnPause;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.ContextMenuStrip contextMenuTabs;
		private System.Windows.Forms.ToolStripMenuItem renameTabMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveLeftMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveRightMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeTabMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel lblCustom;
		private System.Windows.Forms.ToolStripStatusLabel lblSpacer;
		private System.Windows.Forms.ToolStripStatusLabel lblCustomText;
		private System.Windows.Forms.ToolStripMenuItem customMessageMenu;
		private System.Windows.Forms.ToolStripMenuItem customSelectMenuItem;
		private System.Windows.Forms.ToolStripMenuItem customDefaultMenuItem;
		private System.Windows.Forms.ToolStripMenuItem changeLogMenuItem;
		private System.Windows.Forms.TabPage tabChart;
		private System.Windows.Forms.TabPage tabSetup;
		/// <summary>
		/// This is the same object as plotControl once the constructor runs; it is re-parented onto
		/// whichever plot tab is selected rather than one chart being made per tab.
		/// </summary>
		private StripchartOPC.Cntls.clsPlotControl chartPlot;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
		private System.Windows.Forms.ToolStripSeparator editSeparator2;
		private StripchartOPC.Cntls.clsDGVPenSetup dgvPenSetup;

		/// <summary>
		/// Lets WriteStatus queue itself onto the UI thread through BeginInvoke.
		/// </summary>
		private delegate void WriteStatusCallBack(string txt);

		/// <summary>
		/// The main window; FilePath is the setup to open on load, or the "no file" text
		/// </summary>
		public clsfrmMain(string FilePath)
		{
			// InitializeComponent must run first, because every line after it reads
			// designer-created controls such as tabControl and chartPlot.
			InitializeComponent();
			// KeyPreview routes keys to clsfrmMain_KeyDown before the focused control gets them,
			// which lets PageUp and PageDown switch tabs from anywhere on the form.
			KeyPreview=true;
			lblFilePath.Text=FilePath;
			// Creating the timer inside components means Dispose releases it; its interval is set
			// later from Data.Scan in NewActions.
			tmrScan=new System.Windows.Forms.Timer(components);
			tmrScan.Tick+=new System.EventHandler(tmrScan_Tick);
			plotControl=chartPlot;
			// Data is built around tabControl, and plotControl.Init below needs Data, so these two
			// lines must keep their order.
			Data=new clsData1405(tabControl);
			plotControl.Init(Data);
			// Data reports pauses, the end of a duration and clears through events. ClearEvent
			// drives two handlers: one resets the sample count, the other resets the file label
			// and start time.
			Data.PauseEvent+=new clsData1405.PauseEventHandler(SetPauseState);
			Data.DurationEvent+=new System.EventHandler(StopSampling);
			Data.ClearEvent+=new System.EventHandler(SetSampleCountText);
			Data.ClearEvent+=new System.EventHandler(ResetStartTime);
			dgvPenSetup.SelectionChanged+=new System.EventHandler(UpdateEditState);
			// These windows are reached through static fields, so subscribing once here covers
			// every later use of them.
			clsfrmLinePick.frmLinePick.LineChange+=new System.EventHandler(RefreshPens);
			clsfrmCustomStatus.frmCustomStatus.StatusChange+=new System.EventHandler(RefreshCustomStatus);
			// Selecting on MouseDown makes the tab context menu act on the tab under the pointer.
			tabControl.MouseDown+=new MouseEventHandler(SelectTabAtMouse);
			CreateHook();
		}

		/// <summary>
		/// OnLoad
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">The args</param>
		private void clsfrmMain_Load (object sender, EventArgs e)
		{
			InitToolTips();
			
			
			StripchartOPC.Tools.clsTools.InitPrintSettings();
			darkBackgroundMenuItem.Checked=StripchartOPC.Apps.clsStatic.GetDarkBackground();
			nagsMenuItem.Checked=StripchartOPC.Apps.clsStatic.GetNags();
			// Any path other than the no-file marker is opened at once; NewFile_Click and
			// ResetStartTime write that same marker into the label.
			if (lblFilePath.Text!=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606)) {
				OpenFile();
			}
			// Runs in either case, so the controls reflect Data even when no file was given.
			NewActions();
		}
		
		
		/// <summary>
		/// Open Data file
		/// </summary>
		private void OpenFile()
		{
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(236))
      {
				
			}
			else
			{
        // The sample tab is selected before the file is read.
        tabControl.SelectedIndex=0;
				this.Cursor=Cursors.WaitCursor;
				// Centres the progress window on this form. With the form at X 100 and 1000 wide,
				// and the progress window 400 wide, it lands at 100 + (1000 - 400) / 2 = 400. The
				// other tool windows are placed with the same formula.
				clsfrmFileProgress.frmProgress.Location=new Point(this.Location.X+((this.Width-clsfrmFileProgress.frmProgress.Width)/2),this.Location.Y+((this.Height-clsfrmFileProgress.frmProgress.Height)/2));
				clsfrmFileProgress.frmProgress.Show();
        // The grid is unbound before the load. Open takes Data by ref and may hand back a
        // different object; NewActions rebinds the grid to it through dgvPenSetup.Init(Data).
        dgvPenSetup.DataSource=null;
				string path=lblFilePath.Text;
				if (StripchartOPC.Apps.clsFileIO.Open(ref Data,lblFilePath.Text))
				{
					// On success the label is set back to the path captured before the call, and
					// SetPath stores that path for the next file dialog's starting folder.
					lblFilePath.Text=path;
					NewActions();
					StripchartOPC.Tools.clsTools.SetPath(lblFilePath.Text);
				}
				else
				{
					// A failed load falls back to a fresh, empty setup rather than a half-loaded
					// one, with no prompt to keep what was half read.
					StripchartOPC.Apps.clsData1405.isDirty=false;
					NewFile_Click(this,new EventArgs());
				}
				// The cursor and the progress window are reset after both a successful and a
				// failed load.
				this.Cursor=Cursors.Arrow;
				clsfrmFileProgress.frmProgress.Hide();
			}
		}


		/// <summary>
		/// Write status to screen
		/// </summary>
		/// <param name="txt">The status</param>
		public void WriteStatus(string txt)
		{
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(240))
      {
        // InvokeRequired required compares the thread ID of the
        // calling thread to the thread ID of the creating thread.
        // If these threads are different, it returns true.
        if (this.InvokeRequired)
        {
          WriteStatusCallBack d = new WriteStatusCallBack(WriteStatus);
          // BeginInvoke returns at once. The status text appears when the UI thread runs the
          // queued call, which comes back into this method with InvokeRequired false.
          this.BeginInvoke(d, new object[] { txt });
        }
        else
				{
					// Each call that reaches this branch builds a new clsOPCread bound to this
					// form and Data and wires its events. The browse and sample buttons, disabled
					// in the designer, are enabled only here.
					txtStatus.Text=txt;
					btnBrowse.Enabled=true;
					btnSample.Enabled=true;
					// Releases the object that CreateHook stored in the constructor.
					hook=null;
					OPCRead=new clsOPCread(this,Data);
					OPCRead.Connected+=new EventHandler(OPCRead_Connected);
					OPCRead.Disconnected+=new EventHandler(OPCRead_Disconnected);
				}
			}
		}
		
		/// <summary>
		/// Create the helper hooked to this form
		/// </summary>
		private void CreateHook()
		{
			hook=new gPBB8Xyh1Cf16Yt65I.xNfQUNHMBCcU0t6sat(this);
		}

		/// <summary>
		/// Initializa all new actions
		/// </summary>
		private void NewActions()
		{
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(244)) {
				// The shared tool windows are hidden so none stays open over the new setup.
				clsfrmAbout.frmAbout.Hide();
				clsfrmConBrowse.frmConBrowse.Hide();
				clsfrmCustomStatus.frmCustomStatus.Hide();
				clsfrmLinePick.frmLinePick.Hide();
        clsfrmReplace.frmReplace.Hide();
        clsfrmTabRename.frmTabRename.Hide();

				// Any OPC link is dropped, so a new or loaded setup starts disconnected.
				if (OPCRead!=null) OPCRead.Disconnect();
				txtServer.Text=Data.OPCServer;
				tbScan.Text=Data.Scan.ToString();
				// The timer interval follows Data.Scan. Windows Forms rejects an interval below 1,
				// and tbScan's designer low limit is 10.
				tmrScan.Interval=Data.Scan;
				tbDuration.Text=Data.Duration.ToString();
				tbPreTrigger.Text=Data.PreTrigger.ToString();
        tbCount.Text=Data.Count.ToString();
				rtbNote.Text=Data.Note;
				SetColors();
				lblStartTime.Text=Data.StartTime.ToString();
				// The status strip colour is stored as a packed ARGB int. A value of 0, which
				// DefaultStatus_Click sets, gives a fully transparent colour.
				statusStrip.BackColor=Color.FromArgb(Data.MenuColor);
				lblCustomText.Text=Data.MenuText;
				// The caption shows MenuText unless MenuText equals the fixed comparison text, in
				// which case a fixed caption is used; RefreshCustomStatus repeats this rule.
				if (Data.MenuText!=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4522))
				{
					this.Text=Data.MenuText;
				}
				else
				{
					this.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5618);
				}
				// The grid is bound to the current Data, collapsed and cleared of selection; the
				// chart then returns to plot page 0 and rescales its X axis to the data.
				dgvPenSetup.Init(Data);
        dgvPenSetup.Collapse();
        dgvPenSetup.ClearSelection();
				plotControl.ShowPlot(0);
				plotControl.zgPlot.XAutoScale();
			}
		}

		/// <summary>
		/// Set the colors based on color option
		/// </summary>
		private void SetColors()
		{
			// The choice is read from clsStatic each time, so it follows the value that
			// DarkBackground_Click stores.
			if (StripchartOPC.Apps.clsStatic.GetDarkBackground())
			{
				dgvPenSetup.DefaultCellStyle.BackColor=SystemColors.ControlText;
				dgvPenSetup.DefaultCellStyle.ForeColor=SystemColors.Control;
				dgvPenSetup.ColumnHeadersDefaultCellStyle.BackColor=SystemColors.ControlLight;
				dgvPenSetup.GridColor=SystemColors.ControlLight;
			}
			else
			{
				dgvPenSetup.DefaultCellStyle.BackColor=SystemColors.Window;
				dgvPenSetup.DefaultCellStyle.ForeColor=SystemColors.ControlText;
				dgvPenSetup.ColumnHeadersDefaultCellStyle.BackColor=Color.LightCyan;
				dgvPenSetup.GridColor=SystemColors.ControlDarkDark;
			}
			// The chart's colours are changed after the grid's, by plotControl itself.
			plotControl.SetColor();
		}
		

		/// <summary>
		/// On closing this application
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// The OPC link is dropped after the prompt, so cancelling the close leaves it
			// connected.
			if ( ! StripchartOPC.Apps.clsData1405.NagPrompt())
			{
				e.Cancel=true;
				return;
			}
			if (OPCRead!=null) OPCRead.Disconnect();
			base.OnClosing(e);
		}

		/// <summary>
		/// Successful connect to OPC Server
		/// </summary>
		private void OPCRead_Connected(object sender, EventArgs e)
		{
			// Storing the connected server's name in Data means a later save keeps it, and
			// StartOPC's empty-name check then passes.
			txtStatus.Text=OPCRead.Status();
			Data.OPCServer=OPCRead.Srv.ServerName;
			txtServer.Text=Data.OPCServer;
		}

		/// <summary>
		/// The OPC connection is lost
		/// </summary>
		private void OPCRead_Disconnected(object sender, EventArgs e)
		{
			// A lost link stops sampling without calling Disconnect again; the status box shows
			// whatever OPCRead.Status reports.
			StopOPC(false);
		}
		
		
		/// <summary>
		/// Start sampling OPC
		/// </summary>
		private void StartOPC()
		{
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(248))
      {
			}
			else
			{
				// An empty server name leaves everything unchanged; btnSample_Click already warns
				// about this before calling here.
				if (Data.OPCServer=="") return;
				btnSample.Enabled=false;
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				clsfrmConBrowse.frmConBrowse.Hide();
				int retVal=0;
				// Connect runs only when the status text differs from the one fixed value compared
				// here. Start runs only if Connect returned 0 or was skipped. Any nonzero code
				// from either call stops sampling and disconnects, and StopOPC also restores the
				// cursor.
				if (OPCRead.Status()!=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5648))
				{
					retVal=OPCRead.Connect();
				}
				if (retVal==0) retVal=OPCRead.Start();
				if (retVal!=0) {StopOPC(true);return;}
				btnSample.Enabled=true;
				btnPause.Enabled=true;
        tbCount.Enabled=false;
				System.Windows.Forms.Cursor.Current = Cursors.Arrow;
        // Two pen grid columns are locked while sampling; StopOPC unlocks the same two.
        dgvPenSetup.Columns[JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(12)].ReadOnly=true;
        dgvPenSetup.Columns[JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5670)].ReadOnly=true;
				txtStatus.BackColor=Color.Lime;
				txtStatus.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5686);
				// Sets the scan box floor while running. A rate already above minrunrate gets
				// minrunrate as its floor; otherwise minstartrate stays. In both cases the floor
				// does not rise above the current rate, provided that rate is at least
				// minstartrate. StopOPC puts minstartrate back.
				if (Data.Scan>clsData1405.minrunrate)
				{
					tbScan.LowLimit=clsData1405.minrunrate;
				}
				else
				{
					tbScan.LowLimit=clsData1405.minstartrate;
				}
				// Running must be set before RunningControls, which reads it to disable editing,
				// and before the timer begins its reads.
				Data.Running=true;
				RunningControls();
				tmrScan.Enabled=true;
				// btnSample's new text is what btnSample_Click compares against: once it no longer
				// equals the text StopOPC writes, the next click stops sampling instead of
				// starting it.
				txtSamplesTaken.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(874);
				btnSample.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(2384);
				lblStartTime.Text=Data.StartTime.ToString();
			}
		}

		/// <summary>
		/// Stop OPC updates
		/// </summary>
		/// <param name="Disconnect">Disconnect OPC Server and change status to OPC</param>
		public void StopOPC(bool Disconnect)
		{
			// With Disconnect true, the server link is dropped and a fixed status text is shown.
			// With false, the link is kept and OPCRead.Status is shown; the Sample button,
			// duration end and lost-link paths use false.
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(252))
      {
			}
			else
			{
				btnSample.Enabled=false;
        tbCount.Enabled=true;
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				// Running goes false before RunningControls, so the edit commands are enabled
				// again, and stopping the timer ends further Read calls.
				Data.Running=false;
				RunningControls();
                tmrScan.Enabled = false;
				// Resetting btnSample to this text is what makes btnSample_Click start sampling on
				// the next click.
				btnSample.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(832);
				btnPause.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(698);
				txtStatus.BackColor=SystemColors.Control;
				// With no OPCRead yet, the same fixed text as a disconnect is shown.
				if (OPCRead!=null)
				{
					if (Disconnect)
					{
						OPCRead.Disconnect();
						txtStatus.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5704);
					}
					else txtStatus.Text=OPCRead.Status();
				}
				else
				{
					txtStatus.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5704);
				}
				// Restores the floor that StartOPC may have changed.
				tbScan.LowLimit=clsData1405.minstartrate;
				btnSample.Enabled=true;
				btnPause.Enabled=false;
				System.Windows.Forms.Cursor.Current = Cursors.Arrow;
				dgvPenSetup.Columns[JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(12)].ReadOnly=false;
				dgvPenSetup.Columns[JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5670)].ReadOnly=false;
			}
		}

		/// <summary>
		/// Adjust setup state for Running Mode
		/// </summary>
		private void RunningControls()
		{
			// Each item here is enabled exactly when Data.Running is false, so callers must set
			// Running first; one pen column's read-only state follows Running.
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(256))
      {
				btnBrowse.Enabled = ! Data.Running;
				insertMenuItem.Enabled = ! Data.Running;
				cutMenuItem.Enabled = ! Data.Running;
				appendMenuItem.Enabled = ! Data.Running;
				replaceMenuItem.Enabled = ! Data.Running;
				toggleAllMenuItem.Enabled = ! Data.Running;
				cutButton.Enabled = ! Data.Running;
				pasteButton.Enabled = ! Data.Running;
				autoMapTagsMenuItem.Enabled = ! Data.Running;
                dgvPenSetup.Columns[JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(12)].ReadOnly = Data.Running;
            }
		}
		
		/// <summary>
		/// Update timer expired
		/// </summary>
		private void tmrScan_Tick(object sender, System.EventArgs e)
		{
			// The count shown is Data.Triggered as it stood before this tick's read.
			txtSamplesTaken.Text=Data.Triggered.ToString();
			try
			{
				// A nonzero Read result ends sampling and disconnects; an exception does the same
				// after showing its message.
				if (OPCRead.Read()!=0)
				{
					StopOPC(true);
				}
			}
			catch (Exception ex) 
			{
				MessageBox.Show(ex.Message,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5732));
				StopOPC(true);
			}
		}
		
		/// <summary>
		/// Set the samples taken text
		/// </summary>
		private void SetSampleCountText(object sender, System.EventArgs e)
		{
			// Runs on Data.ClearEvent and puts a fixed text in the count box.
			txtSamplesTaken.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4316);
		}

		/// <summary>
		/// Stop sampling without disconnecting
		/// </summary>
		private void StopSampling(object sender, System.EventArgs e)
		{
			StopOPC(false);
		}

		/// <summary>
		/// Show the pause state
		/// </summary>
		/// <param name="text">The pause button text</param>
		private void SetPauseState(string text)
		{
			// Decides from Data.Paused: pausing stops the timer so no reads happen, and resuming
			// restarts it with its current interval.
			if (!Data.Paused)
			{
				tmrScan.Enabled=true;
				txtStatus.Text=OPCRead.Status();
			}
			else
			{
				tmrScan.Enabled=false;
				txtStatus.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5760);
			}
			// The button text comes from Data as the event argument.
			btnPause.Text=text;
		}
		
		/// <summary>
		/// Reset the file label and record the time
		/// </summary>
		private void ResetStartTime(object sender, System.EventArgs e)
		{
			// Clearing the data also marks the setup as unsaved. The label gets the no-file
			// marker, so the next Save asks for a path, and the start time becomes now.
			this.Invalidate(true);
			lblFilePath.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606);
			lblStartTime.Text=System.DateTime.Now.ToString();
		}

		/// <summary>
		/// Pass window messages on while running
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			// Every message reaches the base form first; only while Data.Running is true is it
			// also passed to clsTools.WndProc.
			base.WndProc(ref m);
			if ( ! Data.Running) return;
			StripchartOPC.Tools.clsTools.WndProc(ref m);
		}
		
		
		/// <summary>
		/// Do Sample control button
		/// </summary>
		public void btnSample_Click(object sender, System.EventArgs e)
		{
			// Both checks show a message and return, so sampling never starts without a server or
			// when GetRunPens returns no pens.
			if (Data.OPCServer=="")
			{
        MessageBox.Show(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5776),JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(832),MessageBoxButtons.OK);
				return;
			}
			if (Data.GetRunPens().Count==0)
			{
				MessageBox.Show(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5832),JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(832), MessageBoxButtons.OK);
				return;
			}
			// The button text holds the run state. The text StopOPC writes means idle, so the
			// click clears the data and starts; any other text stops sampling without
			// disconnecting.
			if (btnSample.Text==JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(832))
			{
				// ClearData can refuse, in which case sampling does not start.
				if ( ! Data.ClearData()) return;
				StartOPC();
			}
			else StopOPC(false);
		}
		
		
		/// <summary>
		/// Do Pause control button
		/// </summary>
		public void btnPause_Click(object sender, System.EventArgs e)
		{
			// Data.Pause raises PauseEvent, which SetPauseState handles.
			Data.Pause();
		}
		
		/// <summary>
		/// Do Clear control button
		/// </summary>
		public void btnClear_Click(object sender, System.EventArgs e)
		{
			// The result is ignored; updates to the display after a clear arrive through
			// ClearEvent, not from here.
			Data.ClearData();
		}
		
		
		/// <summary>
		/// Select an OPC Server
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Browsing is refused while running, which matches RunningControls disabling
			// btnBrowse.
			if (Data.Running) return;
			clsfrmConBrowse.frmConBrowse.Init(Data,dgvPenSetup,OPCRead);
			clsfrmConBrowse.frmConBrowse.Location=new Point(this.Location.X+((this.Width-clsfrmConBrowse.frmConBrowse.Width)/2),this.Location.Y+((this.Height-clsfrmConBrowse.frmConBrowse.Height)/2));
			clsfrmConBrowse.frmConBrowse.Show();
			// The window is reached through a static field and may still be open or minimized from
			// an earlier use, so it is restored and brought to the front.
			clsfrmConBrowse.frmConBrowse.WindowState=FormWindowState.Normal;
			clsfrmConBrowse.frmConBrowse.BringToFront();
		}
		
		
		/// <summary>
		/// Sample rate
		/// </summary>
		private void tbScan_Validated(object sender, System.EventArgs e)
		{
			// The double value is cut to an int, so 250.7 becomes 250 ms. The timer interval
			// changes at once, including while sampling.
			Data.Scan=(int)tbScan.Value;
			tmrScan.Interval=Data.Scan;
		}


		/// <summary>
		/// Sample duration
		/// </summary>
		private void tbDuration_Validated(object sender, System.EventArgs e)
		{
			// Uses the same truncation to an int as the scan rate.
			Data.Duration=(int)tbDuration.Value;
		}


		/// <summary>
		/// Sample pre trigger
		/// </summary>
		private void tbPreTrigger_Validated(object sender, System.EventArgs e)
		{
			Data.PreTrigger=(int)tbPreTrigger.Value;
		}


    /// <summary>
    /// Sample count
    /// </summary>
    private void tbCount_Validated(object sender, System.EventArgs e)
    {
      // Lowering the count trims each pen to its newest points. With Count 100 and a pen holding
      // 130, diff is 30, and RemoveRange(0, 30) drops the 30 oldest points, leaving 100.
      Data.Count=(int)tbCount.Value;
      int diff;
      foreach (clsPenSetup1405 item in Data.Pens)
      {
        diff=item.Points.Count-Data.Count;
        if (diff>0)
        {
          // The prompt is asked for each pen that needs trimming; declining returns at once, with
          // Data.Count already set.
          if ( ! StripchartOPC.Apps.clsData1405.NagPrompt()) return;
          item.Points.RemoveRange(0,diff);
        }
      }
    }


		/// <summary>
		/// Sample note
		/// </summary>
		private void rtbNote_TextChanged(object sender, System.EventArgs e)
		{
			// Runs on every edit, so Data.Note always matches the box.
			Data.Note=rtbNote.Text;
		}


		/// <summary>
		/// Pen Setup state
		/// </summary>
		private void UpdateEditState(object sender, System.EventArgs e)
		{
			if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(260))
      {
        // Insert and Append need a selected row, except when there are no pens, so the first row
        // can be added to an empty grid. The non-short-circuit | still gives the plain OR result.
        insertMenuItem.Enabled = (dgvPenSetup.SelectedRows.Count > 0) | (Data.Pens.Count < 1);
        appendMenuItem.Enabled = (dgvPenSetup.SelectedRows.Count > 0) | (Data.Pens.Count < 1);
        cutMenuItem.Enabled = (dgvPenSetup.SelectedCells.Count > 0);
        cutButton.Enabled = (dgvPenSetup.SelectedCells.Count > 0);
        deleteMenuItem.Enabled = dgvPenSetup.SelectedRows.Count > 0;
        copyMenuItem.Enabled = dgvPenSetup.SelectedCells.Count > 0;
        copyButton.Enabled = dgvPenSetup.SelectedCells.Count > 0;
        // The paste state is read from the clipboard when the selection changes, not when the
        // clipboard itself changes.
        pasteMenuItem.Enabled = System.Windows.Forms.Clipboard.ContainsText();
        pasteButton.Enabled = System.Windows.Forms.Clipboard.ContainsText();
        // Needs at least two selected cells: one to copy from and one to copy to.
        makeSameMenuItem.Enabled = dgvPenSetup.SelectedCells.Count > 1;
      }
		}
		

    /// <summary>
    /// Refresh Pen Setup
    /// </summary>
    private void RefreshPens(object sender, System.EventArgs e)
		{
			// Line settings changed in the line-pick window are applied to the chart before it is
			// redrawn.
			plotControl.zgPlot.SetPenFormat();
			this.Invalidate(true);
			plotControl.zgPlot.Invalidate();	// Mono does not pass the form's invalidation down to the chart
		}
		
		/// <summary>
		/// Refresh option change
		/// </summary>
		private void RefreshCustomStatus(object sender, System.EventArgs e)
		{
			statusStrip.BackColor=Color.FromArgb(Data.MenuColor);
			lblCustomText.Text=Data.MenuText;
			// Uses the same caption rule as NewActions.
			if (Data.MenuText!=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4522))
			{
				this.Text=Data.MenuText;
			}
			else
			{
				this.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5618);
			}
		}


		/// <summary>
		/// Handle key down
		/// </summary>
		private void clsfrmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// PageUp stops at tab 0. PageDown stops short of the last tab: with 4 tabs the index
			// rises to 2 at most, so keys alone never select the last tab.
			if ((e.KeyCode==Keys.PageUp) && (tabControl.SelectedIndex>0)) tabControl.SelectedIndex-=1;
			if ((e.KeyCode==Keys.PageDown) && (tabControl.SelectedIndex<tabControl.TabPages.Count-2)) tabControl.SelectedIndex+=1;
		}


		/// <summary>
		/// Select the tab under the mouse
		/// </summary>
		private void SelectTabAtMouse(object sender, MouseEventArgs e)
		{
			// Every tab rectangle is tested against the click point. Any mouse button selects, so
			// a right click selects the tab before its context menu opens.
			for (int j=0; j<tabControl.TabPages.Count;j++)
			{
				if (tabControl.GetTabRect(j).Contains(e.Location))
				{
          tabControl.SelectedTab=tabControl.TabPages[j];
				}
			}
		}


    /// <summary>
    /// On change tab
    /// </summary>
    private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(264))
      {
			}
			else
			{
				// The tab menu is usable only on plot tabs, because tab 0 holds the sample
				// controls.
				contextMenuTabs.Enabled=tabControl.SelectedIndex>0;
				// Selecting the tab with the fixed add-page text creates a plot page. The new tab
				// goes just before the last tab: with tabs 0 to 2 it is inserted at 2 and shows
				// plot 1. Selecting it then re-enters this handler for the new tab.
				if (tabControl.SelectedTab.Text==JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4418))
				{
					TabPage tbPage=new TabPage(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4406));
					Data.AddPlotPage();
					tbPage.Controls.Add(plotControl);
					int lastIndex=tabControl.TabPages.Count-1;
					tabControl.TabPages.Insert(lastIndex,tbPage);
					plotControl.ShowPlot(lastIndex-1);
					tabControl.SelectedIndex=lastIndex;
				}
				else
				{
					if (tabControl.SelectedIndex>0)
					{
						// Controls.Add moves the single chart control onto this tab. Plot page n
						// belongs to tab n+1, so tab 3 shows page 2.
						tabControl.SelectedTab.Controls.Add(plotControl);
            Data.SelectedPlot = tabControl.SelectedIndex - 1;
						plotControl.ShowPlot(tabControl.SelectedIndex-1);
					}
				}
			}
		}
		
		/// <summary>
		/// Rename the selected tab
		/// </summary>
		private void RenameTab_Click(object sender, System.EventArgs e)
		{
			// Tab 0 cannot be renamed.
			if (tabControl.SelectedIndex<1) return;
			clsfrmTabRename.frmTabRename.Init(tabControl.SelectedTab);
			clsfrmTabRename.frmTabRename.Top=System.Windows.Forms.Cursor.Position.Y;
			clsfrmTabRename.frmTabRename.Left=System.Windows.Forms.Cursor.Position.X;
			clsfrmTabRename.frmTabRename.Show();
		}


		/// <summary>
		/// Move tab one position to the left
		/// </summary>
		private void MoveTabLeft_Click(object sender, System.EventArgs e)
		{
			// Tab 1 is the first plot tab and cannot move left. SwapPlotPages(Index-2) swaps this
			// tab's page with the previous one: tab 3 swaps pages 1 and 2, then the tab moves to
			// index 2.
			int Index=tabControl.SelectedIndex;
			if (Index<2) return;
			SwapPlotPages(Index-2);
			TabPage tbPage=tabControl.TabPages[Index];
      tabControl.TabPages.Remove(tbPage);
      tabControl.TabPages.Insert(Index-1,tbPage);
			tabControl.SelectedIndex=Index-1;
		}


		/// <summary>
		/// Move tab one position to the right
		/// </summary>
		private void MoveTabRight_Click(object sender, System.EventArgs e)
		{
			int Index=tabControl.SelectedIndex;
			if (Index<1) return;
			// The tab must stay before the last tab, so with 5 tabs only tabs 1 and 2 can move
			// right. Tab 1 swaps pages 0 and 1 and moves to index 2.
			if (Index>=tabControl.TabPages.Count-2) return;
			SwapPlotPages(Index-1);
			TabPage tbPage=tabControl.TabPages[Index];
			tabControl.TabPages.Remove(tbPage);
			tabControl.TabPages.Insert(Index+1,tbPage);
			tabControl.SelectedIndex=Index+1;
		}


		/// <summary>
		/// Swap plot page Index with the next one in Data and in every pen, as its tab moves
		/// </summary>
		private void SwapPlotPages(int Index)
		{
			// Reversing a range of two elements swaps the pair at Index and Index+1. The page list
			// and each pen's lists kept per page must be swapped together, or pens would carry
			// another page's settings.
			Data.PlotSetup.PlotPages.Reverse(Index,2);
			foreach (clsPenSetup1405 pen in Data.Pens)
			{
				pen._PlotLo.Reverse(Index,2);
				pen._PlotHi.Reverse(Index,2);
				pen._Show.Reverse(Index,2);
			}
		}


		/// <summary>
		/// Remove a tab
		/// </summary>
		private void RemoveTab_Click(object sender, System.EventArgs e)
		{
			int Index=tabControl.SelectedIndex;
			if (Index<1) return;
			TabPage tbPage=tabControl.TabPages[Index];
			// The shared chart is taken off the tab before the tab is disposed, because disposing
			// a control disposes its children and the chart must outlive the tab.
			tbPage.Controls.Remove(plotControl);
			tabControl.TabPages.Remove(tbPage);
			// Tab Index held plot page Index-1. Selecting the previous tab afterwards moves the
			// chart there, unless that tab is tab 0.
			Data.RemovePlotPage(Index-1);
			tabControl.SelectedIndex=Index-1;
			tbPage.Dispose();
		}


		/// <summary>
		/// Reset the data container.
		/// </summary>
		private void NewFile_Click(object sender, System.EventArgs e)
		{
			// Returns if the prompt is declined; a running sample is stopped and disconnected
			// before Data is reset.
			if (!StripchartOPC.Apps.clsData1405.NagPrompt()) return;
			if (Data.Running) StopOPC(true);
			Data.New();
			// The label gets the no-file marker, so the first Save asks for a path.
			lblFilePath.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606);
			NewActions();
			RefreshCustomStatus(this,new EventArgs());
		}


		/// <summary>
		/// Open a saved controller set
		/// </summary>
		private void OpenFile_Click(object sender, System.EventArgs e)
		{
			// The dialog comes before the unsaved-changes prompt, so cancelling the dialog never
			// prompts.
			OpenFileDialog dlgFile = new System.Windows.Forms.OpenFileDialog();
			dlgFile.InitialDirectory=StripchartOPC.Tools.clsTools.GetPath();
			dlgFile.Filter = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5886);
			if(dlgFile.ShowDialog(this)!=DialogResult.OK) return;
			if (!StripchartOPC.Apps.clsData1405.NagPrompt()) return;
			// Sampling stops here but keeps the link; NewActions, run from OpenFile after a
			// successful load, drops it.
			if (Data.Running) StopOPC(false);
			// OpenFile reads the path from the label, so the label must be set before the call.
			lblFilePath.Text=dlgFile.FileName;
			OpenFile();
			RefreshCustomStatus(this,new EventArgs());
		}


		/// <summary>
		/// Save the file
		/// </summary>
		private void SaveFile_Click(object sender, System.EventArgs e)
		{
			// The no-file marker means there is no path yet, so a Save dialog asks for one;
			// otherwise the file is overwritten in place.
			if (lblFilePath.Text==JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606))
			{
				SaveFileDialog dlgFile = new SaveFileDialog();
				dlgFile.Filter = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6028);
				dlgFile.InitialDirectory=StripchartOPC.Tools.clsTools.GetPath();
				if (dlgFile.ShowDialog(this)!=DialogResult.OK) return;
				clsFileIO.Save(dlgFile.FileName,Data);
				lblFilePath.Text=dlgFile.FileName;
			}
			else
				clsFileIO.Save(lblFilePath.Text,Data);
			// The folder is stored for the starting directory of the next Open or Save dialog.
			StripchartOPC.Tools.clsTools.SetPath(lblFilePath.Text);
		}


		/// <summary>
		/// Save As
		/// </summary>
		private void SaveAs_Click(object sender, System.EventArgs e)
		{
			// Resetting the label makes SaveFile_Click always show the Save dialog. A cancelled
			// dialog puts the old path back.
			string path=lblFilePath.Text;
			lblFilePath.Text=JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606);
			SaveFile_Click(this,new EventArgs());
			if (lblFilePath.Text==JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606)) lblFilePath.Text=path;
		}
		
		
		/// <summary>
		/// Exit the program
		/// </summary>
		private void Exit_Click(object sender, System.EventArgs e)
		{
			// Runs the same prompt and disconnect as OnClosing, then disposes the form directly.
			if ( ! StripchartOPC.Apps.clsData1405.NagPrompt()) return;
			if (OPCRead!=null) OPCRead.Disconnect();
      Dispose(true);
		}
		
		
		/// <summary>
		/// Print the screen image
		/// </summary>
		private void Print_Click(object sender, System.EventArgs e)
		{
			// clsTools receives the form itself, both here and for print preview.
			StripchartOPC.Tools.clsTools.Print(this);
		}
		
		
		/// <summary>
		/// Do Print Setup dialog
		/// </summary>
		private void PageSetup_Click(object sender, System.EventArgs e)
		{
			StripchartOPC.Tools.clsTools.PageSetup();
		}
		
		
		/// <summary>
		/// Do a Print Preview dialog
		/// </summary>
		private void PrintPreview_Click(object sender, System.EventArgs e)
		{
			StripchartOPC.Tools.clsTools.PrintPreview(this);
		}


		/// <summary>
		/// Cut
		/// </summary>
    private void Cut_Click(object sender, System.EventArgs e)
    {
      // Cut, Delete and Copy all go through CutCopyDelete and differ only in the mode they pass.
      dgvPenSetup.CutCopyDelete(clsDGVPenSetup.enumCutMode.Cut);
    }


		/// <summary>
		/// Delete
		/// </summary>
    private void Delete_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.CutCopyDelete(clsDGVPenSetup.enumCutMode.Delete);
    }


		/// <summary>
		/// Copy
		/// </summary>
    private void Copy_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.CutCopyDelete(clsDGVPenSetup.enumCutMode.Copy);
    }


		/// <summary>
		/// Paste
		/// </summary>
    private void Paste_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.Paste(false);
    }


    /// <summary>
		/// Insert
		/// </summary>
    private void Insert_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.InsertRow();
    }


		/// <summary>
		/// Append
		/// </summary>
    private void Append_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.AppendRow();
    }


    /// <summary>
    /// Select all cells
    /// </summary>
    private void SelectAll_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.SelectAll();
    }


    /// <summary>
    /// Replace all topic names
    /// </summary>
    public void replaceToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      // With no pens there is nothing to change, so the window is not shown.
      if (Data.Pens.Count < 1) return;
      clsfrmReplace.frmReplace.Init(Data, this.dgvPenSetup);
      clsfrmReplace.frmReplace.Location = new Point(this.Location.X+((this.Width-clsfrmReplace.frmReplace.Width)/2),this.Location.Y+((this.Height-clsfrmReplace.frmReplace.Height)/2));
      clsfrmReplace.frmReplace.Show();
    }


		/// <summary>
		/// Use the info from upper left corner for all cells
		/// </summary>
    private void MakeSame_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.MakeSame();
    }


    /// <summary>
    /// Toggle all select cell boxes from true to false
    /// </summary>
    private void ToggleAll_Click(object sender, System.EventArgs e)
    {
      dgvPenSetup.ToggleAll();
    }
    
    
    /// <summary>
		/// export to a csv file
		/// </summary>
		private void ExportCsv_Click(object sender, System.EventArgs e)
		{
			// The export receives the label text, which is the no-file marker when the setup has
			// not been saved.
			clsFileIO.csvExport(Data,lblFilePath.Text);
		}


		/// <summary>
		/// Set background - black or white
		/// </summary>
		private void DarkBackground_Click(object sender, System.EventArgs e)
		{
			// CheckOnClick has already flipped Checked when Click fires, so the stored value is
			// the new state; SetColors then reads it back from clsStatic.
			StripchartOPC.Apps.clsStatic.SetDarkBackground(darkBackgroundMenuItem.Checked);
			SetColors();
		}


		/// <summary>
		/// Select nags.
		/// </summary>
		private void Nags_Click(object sender, System.EventArgs e)
		{
			// Checked already holds the new state, as in DarkBackground_Click.
			StripchartOPC.Apps.clsStatic.SetNags(nagsMenuItem.Checked);
		}


    /// <summary>
    /// Insert any tags with missing topic name
    /// </summary>
    private void AutoMapTags_Click(object sender, System.EventArgs e)
    {
			// Mapping needs a server; without one, a message is shown and nothing changes.
			if (Data.OPCServer=="")
			{
				MessageBox.Show(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6092),JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6148));
				return;
			}
      Data.AutoMapTags(OPCRead);
    }


    /// <summary>
    /// Select Custom status message
    /// </summary>
    private void CustomStatus_Click(object sender, System.EventArgs e)
    {
      // Changes made in that window come back through StatusChange, which the constructor wires to
      // RefreshCustomStatus.
      clsfrmCustomStatus.frmCustomStatus.Location = new Point(this.Location.X + ((this.Width - clsfrmCustomStatus.frmCustomStatus.Width) / 2), this.Location.Y + ((this.Height - clsfrmCustomStatus.frmCustomStatus.Height) / 2));
      clsfrmCustomStatus.frmCustomStatus.Show();
    }

    /// <summary>
    /// Set Custom status message back to the default
    /// </summary>
    private void DefaultStatus_Click(object sender, System.EventArgs e)
    {
			// When RefreshCustomStatus applies it, MenuColor 0 becomes Color.FromArgb(0), a fully
			// transparent colour.
			Data.MenuText="";
			Data.MenuColor=0;
			RefreshCustomStatus(this,new EventArgs());
    }

		/// <summary>
		/// Open help dialog
		/// </summary>
		private void Help_Click(object sender, System.EventArgs e)
		{
			   // The file name is appended to the program folder; any failure to start it, such as
			   // a missing file, is swallowed.
			   string HelpFile=Application.StartupPath+JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6178);
			   try {System.Diagnostics.Process.Start(HelpFile);} catch {}
		}
			   
		/// <summary>
		/// Open About dialog
		/// </summary>
		private void About_Click(object sender, System.EventArgs e)
		{
			clsfrmAbout.frmAbout.Location=new Point(this.Location.X+((this.Width - clsfrmAbout.frmAbout.Width)/2),this.Location.Y+((this.Height - clsfrmAbout.frmAbout.Height)/2));
			clsfrmAbout.frmAbout.Show();
		}
		
		/// <summary>
		/// Open ChangeLog
		/// </summary>
		private void ChangeLog_Click(object sender, System.EventArgs e)
		{
			// Launches the file the same way as Help_Click.
			string path=Application.StartupPath+JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6238);
			try {System.Diagnostics.Process.Start(path);} catch {}
		}


		/// <summary>
		/// Init tooltips for special add-on object
		/// </summary>
		private void InitToolTips()
		{
      if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(268))
      {
			}
			else
			{
				// Creates one ToolTip per control, twelve in all; each SetToolTip call goes to the
				// one just added, at index Count-1.
				List<ToolTip> TT=new List<ToolTip>();
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.txtServer,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6314));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.txtStatus,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6378));
				TT.Add(new ToolTip());
        TT[TT.Count-1].SetToolTip(this.txtSamplesTaken, JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6422));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.tbDuration,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6558));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.tbPreTrigger,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6710));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.tbCount,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(6806));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.tbScan,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(7008));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.btnBrowse,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(7088));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.btnSample,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(7146));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.btnClear,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(7212));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.btnPause,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(3790));
				TT.Add(new ToolTip());
				TT[TT.Count-1].SetToolTip(this.statusStrip,JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(7272));
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds tmrScan and contextMenuTabs, so both are released here on an
			// explicit dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      if (JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.UUT7EVFPS0(272))
      {
      }
      else
      {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(clsfrmMain));
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        this.statusStrip = new System.Windows.Forms.StatusStrip();
        this.lblCustom = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblCustomText = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblSpacer = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblBufferTitle = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblFilePath = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblStartTimeTitle = new System.Windows.Forms.ToolStripStatusLabel();
        this.lblStartTime = new System.Windows.Forms.ToolStripStatusLabel();
        this.menuStrip = new System.Windows.Forms.MenuStrip();
        this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.pageSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.editSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.insertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.appendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.editSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.replaceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.makeSameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toggleAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.exportCsvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.darkBackgroundMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.nagsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.autoMapTagsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.customMessageMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.customSelectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.customDefaultMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.helpFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.changeLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStrip = new System.Windows.Forms.ToolStrip();
        this.newButton = new System.Windows.Forms.ToolStripButton();
        this.openButton = new System.Windows.Forms.ToolStripButton();
        this.saveButton = new System.Windows.Forms.ToolStripButton();
        this.printButton = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.cutButton = new System.Windows.Forms.ToolStripButton();
        this.copyButton = new System.Windows.Forms.ToolStripButton();
        this.pasteButton = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.helpButton = new System.Windows.Forms.ToolStripButton();
        this.tabSample = new System.Windows.Forms.TabPage();
        this.sampleLayout = new System.Windows.Forms.TableLayoutPanel();
        this.grpNote = new System.Windows.Forms.GroupBox();
        this.rtbNote = new System.Windows.Forms.RichTextBox();
        this.grpControl = new System.Windows.Forms.GroupBox();
        this.lblCount = new System.Windows.Forms.Label();
        this.tbCount = new StripchartOPC.Cntls.clstbSpecial();
        this.lblSamplesTaken = new System.Windows.Forms.Label();
        this.txtSamplesTaken = new System.Windows.Forms.TextBox();
        this.btnBrowse = new System.Windows.Forms.Button();
        this.lblPreTrigger = new System.Windows.Forms.Label();
        this.lblDuration = new System.Windows.Forms.Label();
        this.lblScan = new System.Windows.Forms.Label();
        this.tbPreTrigger = new StripchartOPC.Cntls.clstbSpecial();
        this.tbDuration = new StripchartOPC.Cntls.clstbSpecial();
        this.tbScan = new StripchartOPC.Cntls.clstbSpecial();
        this.btnClear = new System.Windows.Forms.Button();
        this.lblStatus = new System.Windows.Forms.Label();
        this.txtStatus = new System.Windows.Forms.TextBox();
        this.lblServer = new System.Windows.Forms.Label();
        this.txtServer = new System.Windows.Forms.TextBox();
        this.btnPause = new System.Windows.Forms.Button();
        this.tabControl = new System.Windows.Forms.TabControl();
        this.contextMenuTabs = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.renameTabMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.moveLeftMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.moveRightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.removeTabMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.tabChart = new System.Windows.Forms.TabPage();
        this.tabSetup = new System.Windows.Forms.TabPage();
        this.dgvPenSetup = new StripchartOPC.Cntls.clsDGVPenSetup();
        this.chartPlot = new StripchartOPC.Cntls.clsPlotControl();
        this.btnSample = new System.Windows.Forms.Button();
        this.statusStrip.SuspendLayout();
        this.menuStrip.SuspendLayout();
        this.toolStrip.SuspendLayout();
        this.tabSample.SuspendLayout();
        this.sampleLayout.SuspendLayout();
        this.grpNote.SuspendLayout();
        this.grpControl.SuspendLayout();
        this.tabControl.SuspendLayout();
        this.contextMenuTabs.SuspendLayout();
        this.tabChart.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvPenSetup)).BeginInit();
        this.SuspendLayout();
        // 
        // statusStrip
        // 
        this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblCustom,
            this.lblCustomText,
            this.lblSpacer,
            this.lblBufferTitle,
            this.lblFilePath,
            this.lblStartTimeTitle,
            this.lblStartTime});
        this.statusStrip.Location = new System.Drawing.Point(0, 814);
        this.statusStrip.Name = "statusStrip";
        this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
        this.statusStrip.Size = new System.Drawing.Size(1632, 25);
        this.statusStrip.TabIndex = 1;
        this.statusStrip.Text = "statusBar1";
        // 
        // lblCustom
        // 
        this.lblCustom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblCustom.Name = "lblCustom";
        this.lblCustom.Size = new System.Drawing.Size(47, 20);
        this.lblCustom.Text = "Custom";
        this.lblCustom.Click += new System.EventHandler(this.CustomStatus_Click);
        // 
        // lblCustomText
        // 
        this.lblCustomText.Name = "lblCustomText";
        this.lblCustomText.Size = new System.Drawing.Size(29, 20);
        this.lblCustomText.Text = "TC1";
        this.lblCustomText.Click += new System.EventHandler(this.CustomStatus_Click);
        // 
        // lblSpacer
        // 
        this.lblSpacer.Name = "lblSpacer";
        this.lblSpacer.Size = new System.Drawing.Size(0, 20);
        // 
        // lblBufferTitle
        // 
        this.lblBufferTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblBufferTitle.Name = "lblBufferTitle";
        this.lblBufferTitle.Size = new System.Drawing.Size(97, 20);
        this.lblBufferTitle.Text = "Circular Buffer";
        // 
        // lblFilePath
        // 
        this.lblFilePath.Margin = new System.Windows.Forms.Padding(0, 3, 60, 2);
        this.lblFilePath.Name = "lblFilePath";
        this.lblFilePath.Size = new System.Drawing.Size(33, 20);
        this.lblFilePath.Text = "unsaved";
        this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblStartTimeTitle
        // 
        this.lblStartTimeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblStartTimeTitle.Name = "lblStartTimeTitle";
        this.lblStartTimeTitle.Size = new System.Drawing.Size(85, 20);
        this.lblStartTimeTitle.Text = "Start time ";
        // 
        // lblStartTime
        // 
        this.lblStartTime.Name = "lblStartTime";
        this.lblStartTime.Size = new System.Drawing.Size(0, 20);
        // 
        // menuStrip
        // 
        this.menuStrip.BackColor = System.Drawing.SystemColors.Control;
        this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.editMenu,
            this.toolsMenu,
            this.helpMenu});
        this.menuStrip.Location = new System.Drawing.Point(0, 0);
        this.menuStrip.Name = "menuStrip";
        this.menuStrip.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
        this.menuStrip.Size = new System.Drawing.Size(1632, 28);
        this.menuStrip.TabIndex = 0;
        this.menuStrip.Text = "menuStrip1";
        // 
        // fileMenu
        // 
        this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenuItem,
            this.openMenuItem,
            this.fileSeparator1,
            this.saveMenuItem,
            this.saveAsMenuItem,
            this.fileSeparator2,
            this.pageSetupMenuItem,
            this.printMenuItem,
            this.printPreviewMenuItem,
            this.fileSeparator3,
            this.exitMenuItem});
        this.fileMenu.Name = "fileMenu";
        this.fileMenu.Size = new System.Drawing.Size(44, 24);
        this.fileMenu.Text = "File";
        // 
        // newMenuItem
        // 
        this.newMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newMenuItem.Image")));
        this.newMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.newMenuItem.Name = "newMenuItem";
        this.newMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
        this.newMenuItem.Size = new System.Drawing.Size(167, 24);
        this.newMenuItem.Text = "New";
        this.newMenuItem.Click += new System.EventHandler(this.NewFile_Click);
        // 
        // openMenuItem
        // 
        this.openMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openMenuItem.Image")));
        this.openMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.openMenuItem.Name = "openMenuItem";
        this.openMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
        this.openMenuItem.Size = new System.Drawing.Size(167, 24);
        this.openMenuItem.Text = "Open";
        this.openMenuItem.Click += new System.EventHandler(this.OpenFile_Click);
        // 
        // fileSeparator1
        // 
        this.fileSeparator1.Name = "fileSeparator1";
        this.fileSeparator1.Size = new System.Drawing.Size(164, 6);
        // 
        // saveMenuItem
        // 
        this.saveMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveMenuItem.Image")));
        this.saveMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.saveMenuItem.Name = "saveMenuItem";
        this.saveMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
        this.saveMenuItem.Size = new System.Drawing.Size(167, 24);
        this.saveMenuItem.Text = "Save";
        this.saveMenuItem.Click += new System.EventHandler(this.SaveFile_Click);
        // 
        // saveAsMenuItem
        // 
        this.saveAsMenuItem.Name = "saveAsMenuItem";
        this.saveAsMenuItem.Size = new System.Drawing.Size(167, 24);
        this.saveAsMenuItem.Text = "Save As";
        this.saveAsMenuItem.Click += new System.EventHandler(this.SaveAs_Click);
        // 
        // fileSeparator2
        // 
        this.fileSeparator2.Name = "fileSeparator2";
        this.fileSeparator2.Size = new System.Drawing.Size(164, 6);
        // 
        // pageSetupMenuItem
        // 
        this.pageSetupMenuItem.Name = "pageSetupMenuItem";
        this.pageSetupMenuItem.Size = new System.Drawing.Size(167, 24);
        this.pageSetupMenuItem.Text = "Page Setup";
        this.pageSetupMenuItem.Click += new System.EventHandler(this.PageSetup_Click);
        // 
        // printMenuItem
        // 
        this.printMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printMenuItem.Image")));
        this.printMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.printMenuItem.Name = "printMenuItem";
        this.printMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
        this.printMenuItem.Size = new System.Drawing.Size(167, 24);
        this.printMenuItem.Text = "Print";
        this.printMenuItem.Click += new System.EventHandler(this.Print_Click);
        // 
        // printPreviewMenuItem
        // 
        this.printPreviewMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printPreviewMenuItem.Image")));
        this.printPreviewMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.printPreviewMenuItem.Name = "printPreviewMenuItem";
        this.printPreviewMenuItem.Size = new System.Drawing.Size(167, 24);
        this.printPreviewMenuItem.Text = "Print Preview";
        this.printPreviewMenuItem.Click += new System.EventHandler(this.PrintPreview_Click);
        // 
        // fileSeparator3
        // 
        this.fileSeparator3.Name = "fileSeparator3";
        this.fileSeparator3.Size = new System.Drawing.Size(164, 6);
        // 
        // exitMenuItem
        // 
        this.exitMenuItem.Name = "exitMenuItem";
        this.exitMenuItem.Size = new System.Drawing.Size(167, 24);
        this.exitMenuItem.Text = "Exit";
        this.exitMenuItem.Click += new System.EventHandler(this.Exit_Click);
        // 
        // editMenu
        // 
        this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutMenuItem,
            this.deleteMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.editSeparator1,
            this.insertMenuItem,
            this.appendMenuItem,
            this.editSeparator2,
            this.selectAllMenuItem,
            this.replaceMenuItem,
            this.makeSameMenuItem,
            this.toggleAllMenuItem});
        this.editMenu.Name = "editMenu";
        this.editMenu.Size = new System.Drawing.Size(47, 24);
        this.editMenu.Text = "Edit";
        // 
        // cutMenuItem
        // 
        this.cutMenuItem.Enabled = false;
        this.cutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutMenuItem.Image")));
        this.cutMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.cutMenuItem.Name = "cutMenuItem";
        this.cutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
        this.cutMenuItem.Size = new System.Drawing.Size(246, 24);
        this.cutMenuItem.Text = "Cu&t";
        this.cutMenuItem.Click += new System.EventHandler(this.Cut_Click);
        // 
        // deleteMenuItem
        // 
        this.deleteMenuItem.Enabled = false;
        this.deleteMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteMenuItem.Image")));
        this.deleteMenuItem.Name = "deleteMenuItem";
        this.deleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
        this.deleteMenuItem.Size = new System.Drawing.Size(246, 24);
        this.deleteMenuItem.Text = "Delete Rows";
        this.deleteMenuItem.Click += new System.EventHandler(this.Delete_Click);
        // 
        // copyMenuItem
        // 
        this.copyMenuItem.Enabled = false;
        this.copyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyMenuItem.Image")));
        this.copyMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.copyMenuItem.Name = "copyMenuItem";
        this.copyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
        this.copyMenuItem.Size = new System.Drawing.Size(246, 24);
        this.copyMenuItem.Text = "&Copy";
        this.copyMenuItem.Click += new System.EventHandler(this.Copy_Click);
        // 
        // pasteMenuItem
        // 
        this.pasteMenuItem.Enabled = false;
        this.pasteMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteMenuItem.Image")));
        this.pasteMenuItem.Name = "pasteMenuItem";
        this.pasteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
        this.pasteMenuItem.Size = new System.Drawing.Size(246, 24);
        this.pasteMenuItem.Text = "Pa&ste";
        this.pasteMenuItem.Click += new System.EventHandler(this.Paste_Click);
        // 
        // editSeparator1
        // 
        this.editSeparator1.Name = "editSeparator1";
        this.editSeparator1.Size = new System.Drawing.Size(243, 6);
        // 
        // insertMenuItem
        // 
        this.insertMenuItem.Enabled = false;
        this.insertMenuItem.Name = "insertMenuItem";
        this.insertMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
        this.insertMenuItem.Size = new System.Drawing.Size(246, 24);
        this.insertMenuItem.Text = "Insert Rows";
        this.insertMenuItem.Click += new System.EventHandler(this.Insert_Click);
        // 
        // appendMenuItem
        // 
        this.appendMenuItem.Enabled = false;
        this.appendMenuItem.Name = "appendMenuItem";
        this.appendMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
        this.appendMenuItem.Size = new System.Drawing.Size(246, 24);
        this.appendMenuItem.Text = "Append Rows";
        this.appendMenuItem.Click += new System.EventHandler(this.Append_Click);
        // 
        // editSeparator2
        // 
        this.editSeparator2.Name = "editSeparator2";
        this.editSeparator2.Size = new System.Drawing.Size(243, 6);
        // 
        // selectAllMenuItem
        // 
        this.selectAllMenuItem.Name = "selectAllMenuItem";
        this.selectAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
        this.selectAllMenuItem.Size = new System.Drawing.Size(246, 24);
        this.selectAllMenuItem.Text = "Select All";
        this.selectAllMenuItem.Click += new System.EventHandler(this.SelectAll_Click);
        // 
        // replaceMenuItem
        // 
        this.replaceMenuItem.Name = "replaceMenuItem";
        this.replaceMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
        this.replaceMenuItem.Size = new System.Drawing.Size(246, 24);
        this.replaceMenuItem.Text = "Change Topic Text";
        this.replaceMenuItem.Click += new System.EventHandler(this.replaceToolStripMenuItem_Click);
        // 
        // makeSameMenuItem
        // 
        this.makeSameMenuItem.Enabled = false;
        this.makeSameMenuItem.Name = "makeSameMenuItem";
        this.makeSameMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
        this.makeSameMenuItem.Size = new System.Drawing.Size(246, 24);
        this.makeSameMenuItem.Text = "Make all Settings Same";
        this.makeSameMenuItem.Click += new System.EventHandler(this.MakeSame_Click);
        // 
        // toggleAllMenuItem
        // 
        this.toggleAllMenuItem.Name = "toggleAllMenuItem";
        this.toggleAllMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
        this.toggleAllMenuItem.Size = new System.Drawing.Size(246, 24);
        this.toggleAllMenuItem.Text = "Toggle Show Checkboxes";
        this.toggleAllMenuItem.Click += new System.EventHandler(this.ToggleAll_Click);
        // 
        // toolsMenu
        // 
        this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCsvMenuItem,
            this.darkBackgroundMenuItem,
            this.nagsMenuItem,
            this.autoMapTagsMenuItem,
            this.customMessageMenu});
        this.toolsMenu.Name = "toolsMenu";
        this.toolsMenu.Size = new System.Drawing.Size(57, 24);
        this.toolsMenu.Text = "Tools";
        // 
        // exportCsvMenuItem
        // 
        this.exportCsvMenuItem.Name = "exportCsvMenuItem";
        this.exportCsvMenuItem.Size = new System.Drawing.Size(278, 24);
        this.exportCsvMenuItem.Text = "Export CSV File";
        this.exportCsvMenuItem.Click += new System.EventHandler(this.ExportCsv_Click);
        // 
        // darkBackgroundMenuItem
        // 
        this.darkBackgroundMenuItem.CheckOnClick = true;
        this.darkBackgroundMenuItem.Name = "darkBackgroundMenuItem";
        this.darkBackgroundMenuItem.Size = new System.Drawing.Size(278, 24);
        this.darkBackgroundMenuItem.Text = "Dark plot Background";
        this.darkBackgroundMenuItem.Click += new System.EventHandler(this.DarkBackground_Click);
        // 
        // nagsMenuItem
        // 
        this.nagsMenuItem.CheckOnClick = true;
        this.nagsMenuItem.Name = "nagsMenuItem";
        this.nagsMenuItem.Size = new System.Drawing.Size(278, 24);
        this.nagsMenuItem.Text = "Display Messages";
        this.nagsMenuItem.Click += new System.EventHandler(this.Nags_Click);
        // 
        // autoMapTagsMenuItem
        // 
        this.autoMapTagsMenuItem.Name = "autoMapTagsMenuItem";
        this.autoMapTagsMenuItem.Size = new System.Drawing.Size(278, 24);
        this.autoMapTagsMenuItem.Text = "Auto &Map Tags";
        this.autoMapTagsMenuItem.Click += new System.EventHandler(this.AutoMapTags_Click);
        // 
        // customMessageMenu
        // 
        this.customMessageMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customSelectMenuItem,
            this.customDefaultMenuItem});
        this.customMessageMenu.Name = "customMessageMenu";
        this.customMessageMenu.Size = new System.Drawing.Size(278, 24);
        this.customMessageMenu.Text = "Custom Message";
        // 
        // customSelectMenuItem
        // 
        this.customSelectMenuItem.Name = "customSelectMenuItem";
        this.customSelectMenuItem.Size = new System.Drawing.Size(227, 24);
        this.customSelectMenuItem.Text = "Select";
        this.customSelectMenuItem.Click += new System.EventHandler(this.CustomStatus_Click);
        // 
        // customDefaultMenuItem
        // 
        this.customDefaultMenuItem.Name = "customDefaultMenuItem";
        this.customDefaultMenuItem.Size = new System.Drawing.Size(227, 24);
        this.customDefaultMenuItem.Text = "Default";
        this.customDefaultMenuItem.Click += new System.EventHandler(this.DefaultStatus_Click);
        // 
        // helpMenu
        // 
        this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpFileMenuItem,
            this.aboutMenuItem,
            this.changeLogMenuItem});
        this.helpMenu.Name = "helpMenu";
        this.helpMenu.Size = new System.Drawing.Size(53, 24);
        this.helpMenu.Text = "Help";
        // 
        // helpFileMenuItem
        // 
        this.helpFileMenuItem.Name = "helpFileMenuItem";
        this.helpFileMenuItem.Size = new System.Drawing.Size(204, 24);
        this.helpFileMenuItem.Text = "Open Help File";
        this.helpFileMenuItem.Click += new System.EventHandler(this.Help_Click);
        // 
        // aboutMenuItem
        // 
        this.aboutMenuItem.Name = "aboutMenuItem";
        this.aboutMenuItem.Size = new System.Drawing.Size(204, 24);
        this.aboutMenuItem.Text = "About";
        this.aboutMenuItem.Click += new System.EventHandler(this.About_Click);
        // 
        // changeLogMenuItem
        // 
        this.changeLogMenuItem.Name = "changeLogMenuItem";
        this.changeLogMenuItem.Size = new System.Drawing.Size(204, 24);
        this.changeLogMenuItem.Text = "View Change Log";
        this.changeLogMenuItem.Click += new System.EventHandler(this.ChangeLog_Click);
        // 
        // toolStrip
        // 
        this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newButton,
            this.openButton,
            this.saveButton,
            this.printButton,
            this.toolSeparator1,
            this.cutButton,
            this.copyButton,
            this.pasteButton,
            this.toolSeparator2,
            this.helpButton});
        this.toolStrip.Location = new System.Drawing.Point(0, 28);
        this.toolStrip.Name = "toolStrip";
        this.toolStrip.Size = new System.Drawing.Size(1632, 25);
        this.toolStrip.TabIndex = 1;
        this.toolStrip.Text = "toolStrip1";
        // 
        // newButton
        // 
        this.newButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.newButton.Image = ((System.Drawing.Image)(resources.GetObject("newButton.Image")));
        this.newButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.newButton.Name = "newButton";
        this.newButton.Size = new System.Drawing.Size(23, 22);
        this.newButton.Text = "New";
        this.newButton.Click += new System.EventHandler(this.NewFile_Click);
        // 
        // openButton
        // 
        this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("openButton.Image")));
        this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.openButton.Name = "openButton";
        this.openButton.Size = new System.Drawing.Size(23, 22);
        this.openButton.Text = "Open";
        this.openButton.Click += new System.EventHandler(this.OpenFile_Click);
        // 
        // saveButton
        // 
        this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject("saveButton.Image")));
        this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.saveButton.Name = "saveButton";
        this.saveButton.Size = new System.Drawing.Size(23, 22);
        this.saveButton.Text = "Save";
        this.saveButton.Click += new System.EventHandler(this.SaveFile_Click);
        // 
        // printButton
        // 
        this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.printButton.Image = ((System.Drawing.Image)(resources.GetObject("printButton.Image")));
        this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.printButton.Name = "printButton";
        this.printButton.Size = new System.Drawing.Size(23, 22);
        this.printButton.Text = "Print";
        this.printButton.Click += new System.EventHandler(this.Print_Click);
        // 
        // toolSeparator1
        // 
        this.toolSeparator1.Name = "toolSeparator1";
        this.toolSeparator1.Size = new System.Drawing.Size(6, 25);
        // 
        // cutButton
        // 
        this.cutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.cutButton.Enabled = false;
        this.cutButton.Image = ((System.Drawing.Image)(resources.GetObject("cutButton.Image")));
        this.cutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.cutButton.Name = "cutButton";
        this.cutButton.Size = new System.Drawing.Size(23, 22);
        this.cutButton.Text = "Cut";
        this.cutButton.Click += new System.EventHandler(this.Cut_Click);
        // 
        // copyButton
        // 
        this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.copyButton.Enabled = false;
        this.copyButton.Image = ((System.Drawing.Image)(resources.GetObject("copyButton.Image")));
        this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.copyButton.Name = "copyButton";
        this.copyButton.Size = new System.Drawing.Size(23, 22);
        this.copyButton.Text = "&Copy";
        this.copyButton.Click += new System.EventHandler(this.Copy_Click);
        // 
        // pasteButton
        // 
        this.pasteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.pasteButton.Enabled = false;
        this.pasteButton.Image = ((System.Drawing.Image)(resources.GetObject("pasteButton.Image")));
        this.pasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.pasteButton.Name = "pasteButton";
        this.pasteButton.Size = new System.Drawing.Size(23, 22);
        this.pasteButton.Text = "Pa&ste";
        this.pasteButton.Click += new System.EventHandler(this.Paste_Click);
        // 
        // toolSeparator2
        // 
        this.toolSeparator2.Name = "toolSeparator2";
        this.toolSeparator2.Size = new System.Drawing.Size(6, 25);
        // 
        // helpButton
        // 
        this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject("helpButton.Image")));
        this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.helpButton.Name = "helpButton";
        this.helpButton.Size = new System.Drawing.Size(23, 22);
        this.helpButton.Text = "Help";
        this.helpButton.Click += new System.EventHandler(this.Help_Click);
        // 
        // tabSample
        // 
        this.tabSample.Controls.Add(this.sampleLayout);
        this.tabSample.Location = new System.Drawing.Point(4, 25);
        this.tabSample.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.tabSample.Name = "tabSample";
        this.tabSample.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.tabSample.Size = new System.Drawing.Size(1624, 732);
        this.tabSample.TabIndex = 0;
        this.tabSample.Text = "Sample";
        this.tabSample.UseVisualStyleBackColor = true;
        // 
        // sampleLayout
        // 
        this.sampleLayout.ColumnCount = 2;
        this.sampleLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1077F));
        this.sampleLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.sampleLayout.Controls.Add(this.grpNote, 1, 0);
        this.sampleLayout.Controls.Add(this.grpControl, 0, 0);
        this.sampleLayout.Controls.Add(this.dgvPenSetup, 0, 1);
        this.sampleLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sampleLayout.Location = new System.Drawing.Point(4, 4);
        this.sampleLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.sampleLayout.Name = "sampleLayout";
        this.sampleLayout.RowCount = 3;
        this.sampleLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 123F));
        this.sampleLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.sampleLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
        this.sampleLayout.Size = new System.Drawing.Size(1616, 724);
        this.sampleLayout.TabIndex = 3;
        // 
        // grpNote
        // 
        this.grpNote.Controls.Add(this.rtbNote);
        this.grpNote.Dock = System.Windows.Forms.DockStyle.Fill;
        this.grpNote.Location = new System.Drawing.Point(1081, 4);
        this.grpNote.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.grpNote.Name = "grpNote";
        this.grpNote.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.grpNote.Size = new System.Drawing.Size(531, 115);
        this.grpNote.TabIndex = 1;
        this.grpNote.TabStop = false;
        this.grpNote.Text = "Sample Note";
        // 
        // rtbNote
        // 
        this.rtbNote.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rtbNote.Location = new System.Drawing.Point(4, 19);
        this.rtbNote.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.rtbNote.Name = "rtbNote";
        this.rtbNote.Size = new System.Drawing.Size(523, 92);
        this.rtbNote.TabIndex = 0;
        this.rtbNote.Text = "";
        this.rtbNote.TextChanged += new System.EventHandler(this.rtbNote_TextChanged);
        // 
        // grpControl
        // 
        this.grpControl.Controls.Add(this.lblCount);
        this.grpControl.Controls.Add(this.tbCount);
        this.grpControl.Controls.Add(this.lblSamplesTaken);
        this.grpControl.Controls.Add(this.txtSamplesTaken);
        this.grpControl.Controls.Add(this.btnBrowse);
        this.grpControl.Controls.Add(this.lblPreTrigger);
        this.grpControl.Controls.Add(this.lblDuration);
        this.grpControl.Controls.Add(this.lblScan);
        this.grpControl.Controls.Add(this.tbPreTrigger);
        this.grpControl.Controls.Add(this.tbDuration);
        this.grpControl.Controls.Add(this.tbScan);
        this.grpControl.Controls.Add(this.btnClear);
        this.grpControl.Controls.Add(this.lblStatus);
        this.grpControl.Controls.Add(this.txtStatus);
        this.grpControl.Controls.Add(this.lblServer);
        this.grpControl.Controls.Add(this.txtServer);
        this.grpControl.Controls.Add(this.btnPause);
        this.grpControl.Controls.Add(this.btnSample);
        this.grpControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.grpControl.Location = new System.Drawing.Point(4, 4);
        this.grpControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.grpControl.Name = "grpControl";
        this.grpControl.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.grpControl.Size = new System.Drawing.Size(1069, 115);
        this.grpControl.TabIndex = 2;
        this.grpControl.TabStop = false;
        this.grpControl.Text = "Control";
        // 
        // lblCount
        // 
        this.lblCount.AutoSize = true;
        this.lblCount.Location = new System.Drawing.Point(815, 20);
        this.lblCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblCount.Name = "lblCount";
        this.lblCount.Size = new System.Drawing.Size(77, 17);
        this.lblCount.TabIndex = 25;
        this.lblCount.Text = "Max Count :";
        // 
        // tbCount
        // 
        this.tbCount.BackColor = System.Drawing.SystemColors.Window;
        this.tbCount.ForeColor = System.Drawing.SystemColors.WindowText;
        this.tbCount.HighLimit = 1E+09D;
        this.tbCount.isNumeric = true;
        this.tbCount.Location = new System.Drawing.Point(927, 16);
        this.tbCount.LowLimit = 10D;
        this.tbCount.Margin = new System.Windows.Forms.Padding(4);
        this.tbCount.Name = "tbCount";
        this.tbCount.Size = new System.Drawing.Size(132, 22);
        this.tbCount.TabIndex = 6;
        this.tbCount.Text = "50000";
        this.tbCount.Value = 50000D;
        this.tbCount.Validated += new System.EventHandler(this.tbCount_Validated);
        // 
        // lblSamplesTaken
        // 
        this.lblSamplesTaken.AutoSize = true;
        this.lblSamplesTaken.Location = new System.Drawing.Point(816, 50);
        this.lblSamplesTaken.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblSamplesTaken.Name = "lblSamplesTaken";
        this.lblSamplesTaken.Size = new System.Drawing.Size(98, 17);
        this.lblSamplesTaken.TabIndex = 23;
        this.lblSamplesTaken.Text = "Samples taken :";
        // 
        // txtSamplesTaken
        // 
        this.txtSamplesTaken.Location = new System.Drawing.Point(928, 47);
        this.txtSamplesTaken.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.txtSamplesTaken.Name = "txtSamplesTaken";
        this.txtSamplesTaken.ReadOnly = true;
        this.txtSamplesTaken.Size = new System.Drawing.Size(132, 22);
        this.txtSamplesTaken.TabIndex = 22;
        this.txtSamplesTaken.TabStop = false;
        this.txtSamplesTaken.Text = "0";
        // 
        // btnBrowse
        // 
        this.btnBrowse.Enabled = false;
        this.btnBrowse.Location = new System.Drawing.Point(100, 78);
        this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.btnBrowse.Name = "btnBrowse";
        this.btnBrowse.Size = new System.Drawing.Size(113, 28);
        this.btnBrowse.TabIndex = 0;
        this.btnBrowse.Text = "Browse Tags";
        this.btnBrowse.UseVisualStyleBackColor = true;
        this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
        // 
        // lblPreTrigger
        // 
        this.lblPreTrigger.AutoSize = true;
        this.lblPreTrigger.Location = new System.Drawing.Point(527, 84);
        this.lblPreTrigger.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblPreTrigger.Name = "lblPreTrigger";
        this.lblPreTrigger.Size = new System.Drawing.Size(107, 17);
        this.lblPreTrigger.TabIndex = 19;
        this.lblPreTrigger.Text = "Pre &trigger time (msec) :";
        // 
        // lblDuration
        // 
        this.lblDuration.AutoSize = true;
        this.lblDuration.Location = new System.Drawing.Point(531, 52);
        this.lblDuration.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblDuration.Name = "lblDuration";
        this.lblDuration.Size = new System.Drawing.Size(100, 17);
        this.lblDuration.TabIndex = 18;
        this.lblDuration.Text = "Sample &duration (sec) :";
        // 
        // lblScan
        // 
        this.lblScan.AutoSize = true;
        this.lblScan.Location = new System.Drawing.Point(505, 20);
        this.lblScan.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblScan.Name = "lblScan";
        this.lblScan.Size = new System.Drawing.Size(124, 17);
        this.lblScan.TabIndex = 17;
        this.lblScan.Text = "Sample &rate (msec/sample) :";
        // 
        // tbPreTrigger
        // 
        this.tbPreTrigger.BackColor = System.Drawing.SystemColors.Window;
        this.tbPreTrigger.ForeColor = System.Drawing.SystemColors.WindowText;
        this.tbPreTrigger.HighLimit = 1E+09D;
        this.tbPreTrigger.isNumeric = true;
        this.tbPreTrigger.Location = new System.Drawing.Point(639, 80);
        this.tbPreTrigger.LowLimit = 0D;
        this.tbPreTrigger.Margin = new System.Windows.Forms.Padding(4);
        this.tbPreTrigger.Name = "tbPreTrigger";
        this.tbPreTrigger.Size = new System.Drawing.Size(132, 22);
        this.tbPreTrigger.TabIndex = 5;
        this.tbPreTrigger.Text = "0";
        this.tbPreTrigger.Value = 0D;
        this.tbPreTrigger.Validated += new System.EventHandler(this.tbPreTrigger_Validated);
        // 
        // tbDuration
        // 
        this.tbDuration.BackColor = System.Drawing.SystemColors.Window;
        this.tbDuration.ForeColor = System.Drawing.SystemColors.WindowText;
        this.tbDuration.HighLimit = 1E+09D;
        this.tbDuration.isNumeric = true;
        this.tbDuration.Location = new System.Drawing.Point(639, 48);
        this.tbDuration.LowLimit = 0D;
        this.tbDuration.Margin = new System.Windows.Forms.Padding(4);
        this.tbDuration.Name = "tbDuration";
        this.tbDuration.Size = new System.Drawing.Size(132, 22);
        this.tbDuration.TabIndex = 4;
        this.tbDuration.Text = "0";
        this.tbDuration.Value = 0D;
        this.tbDuration.Validated += new System.EventHandler(this.tbDuration_Validated);
        // 
        // tbScan
        // 
        this.tbScan.AcceptsReturn = true;
        this.tbScan.BackColor = System.Drawing.SystemColors.Window;
        this.tbScan.ForeColor = System.Drawing.SystemColors.WindowText;
        this.tbScan.HighLimit = 1E+09D;
        this.tbScan.isNumeric = true;
        this.tbScan.Location = new System.Drawing.Point(639, 16);
        this.tbScan.LowLimit = 10D;
        this.tbScan.Margin = new System.Windows.Forms.Padding(4);
        this.tbScan.Name = "tbScan";
        this.tbScan.Size = new System.Drawing.Size(132, 22);
        this.tbScan.TabIndex = 3;
        this.tbScan.Text = "200";
        this.tbScan.Value = 200D;
        this.tbScan.Validated += new System.EventHandler(this.tbScan_Validated);
        // 
        // btnClear
        // 
        this.btnClear.Location = new System.Drawing.Point(383, 78);
        this.btnClear.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.btnClear.Name = "btnClear";
        this.btnClear.Size = new System.Drawing.Size(100, 28);
        this.btnClear.TabIndex = 2;
        this.btnClear.Text = "Clear";
        this.btnClear.UseVisualStyleBackColor = true;
        this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
        // 
        // lblStatus
        // 
        this.lblStatus.AutoSize = true;
        this.lblStatus.Location = new System.Drawing.Point(43, 50);
        this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblStatus.Name = "lblStatus";
        this.lblStatus.Size = new System.Drawing.Size(48, 17);
        this.lblStatus.TabIndex = 12;
        this.lblStatus.Text = "Status :";
        // 
        // txtStatus
        // 
        this.txtStatus.Location = new System.Drawing.Point(100, 48);
        this.txtStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.txtStatus.Name = "txtStatus";
        this.txtStatus.ReadOnly = true;
        this.txtStatus.Size = new System.Drawing.Size(152, 22);
        this.txtStatus.TabIndex = 11;
        this.txtStatus.TabStop = false;
        this.txtStatus.Text = "OPC Server";
        // 
        // lblServer
        // 
        this.lblServer.AutoSize = true;
        this.lblServer.Location = new System.Drawing.Point(8, 20);
        this.lblServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblServer.Name = "lblServer";
        this.lblServer.Size = new System.Drawing.Size(83, 17);
        this.lblServer.TabIndex = 7;
        this.lblServer.Text = "OPC Server :";
        // 
        // txtServer
        // 
        this.txtServer.Location = new System.Drawing.Point(100, 16);
        this.txtServer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.txtServer.Name = "txtServer";
        this.txtServer.ReadOnly = true;
        this.txtServer.Size = new System.Drawing.Size(273, 22);
        this.txtServer.TabIndex = 6;
        this.txtServer.TabStop = false;
        // 
        // btnPause
        // 
        this.btnPause.Enabled = false;
        this.btnPause.Location = new System.Drawing.Point(383, 46);
        this.btnPause.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.btnPause.Name = "btnPause";
        this.btnPause.Size = new System.Drawing.Size(100, 28);
        this.btnPause.TabIndex = 1;
        this.btnPause.Text = "Pause";
        this.btnPause.UseVisualStyleBackColor = true;
        this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
        // 
        // tabControl
        // 
        this.tabControl.ContextMenuStrip = this.contextMenuTabs;
        this.tabControl.Controls.Add(this.tabSample);
        this.tabControl.Controls.Add(this.tabChart);
        this.tabControl.Controls.Add(this.tabSetup);
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.Location = new System.Drawing.Point(0, 53);
        this.tabControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.tabControl.Name = "tabControl";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(1632, 761);
        this.tabControl.TabIndex = 3;
        this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
        // 
        // contextMenuTabs
        // 
        this.contextMenuTabs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameTabMenuItem,
            this.moveLeftMenuItem,
            this.moveRightMenuItem,
            this.removeTabMenuItem});
        this.contextMenuTabs.Name = "contextMenuStrip1";
        this.contextMenuTabs.Size = new System.Drawing.Size(155, 100);
        this.contextMenuTabs.Text = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(12594);
        // 
        // renameTabMenuItem
        // 
        this.renameTabMenuItem.Name = "renameTabMenuItem";
        this.renameTabMenuItem.Size = new System.Drawing.Size(154, 24);
        this.renameTabMenuItem.Text = "Rename Tab";
        this.renameTabMenuItem.Click += new System.EventHandler(this.RenameTab_Click);
        // 
        // moveLeftMenuItem
        // 
        this.moveLeftMenuItem.Name = "moveLeftMenuItem";
        this.moveLeftMenuItem.Size = new System.Drawing.Size(154, 24);
        this.moveLeftMenuItem.Text = "Move Left";
        this.moveLeftMenuItem.Click += new System.EventHandler(this.MoveTabLeft_Click);
        // 
        // moveRightMenuItem
        // 
        this.moveRightMenuItem.Name = "moveRightMenuItem";
        this.moveRightMenuItem.Size = new System.Drawing.Size(154, 24);
        this.moveRightMenuItem.Text = "Move Right";
        this.moveRightMenuItem.Click += new System.EventHandler(this.MoveTabRight_Click);
        // 
        // removeTabMenuItem
        // 
        this.removeTabMenuItem.Name = "removeTabMenuItem";
        this.removeTabMenuItem.Size = new System.Drawing.Size(154, 24);
        this.removeTabMenuItem.Text = "Remove Tab";
        this.removeTabMenuItem.Click += new System.EventHandler(this.RemoveTab_Click);
        // 
        // tabChart
        // 
        this.tabChart.Controls.Add(this.chartPlot);
        this.tabChart.Location = new System.Drawing.Point(4, 25);
        this.tabChart.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.tabChart.Name = "tabChart";
        this.tabChart.Size = new System.Drawing.Size(1624, 732);
        this.tabChart.TabIndex = 1;
        this.tabChart.Text = "Chart";
        this.tabChart.UseVisualStyleBackColor = true;
        // 
        // tabSetup
        // 
        this.tabSetup.Location = new System.Drawing.Point(4, 25);
        this.tabSetup.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.tabSetup.Name = "tabSetup";
        this.tabSetup.Size = new System.Drawing.Size(1624, 732);
        this.tabSetup.TabIndex = 2;
        this.tabSetup.Text = "Setup";
        this.tabSetup.UseVisualStyleBackColor = true;
        // 
        // dgvPenSetup
        // 
        this.dgvPenSetup.AllowDrop = true;
        this.dgvPenSetup.AllowUserToResizeColumns = false;
        this.dgvPenSetup.AllowUserToResizeRows = false;
        this.dgvPenSetup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
        this.dgvPenSetup.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.dgvPenSetup.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.dgvPenSetup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.sampleLayout.SetColumnSpan(this.dgvPenSetup, 2);
        this.dgvPenSetup.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dgvPenSetup.Location = new System.Drawing.Point(3, 126);
        this.dgvPenSetup.Name = "dgvPenSetup";
        this.dgvPenSetup.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        this.dgvPenSetup.RowTemplate.Height = 24;
        this.dgvPenSetup.Size = new System.Drawing.Size(1610, 570);
        this.dgvPenSetup.TabIndex = 3;
        // 
        // chartPlot
        // 
        this.chartPlot.BackColor = System.Drawing.SystemColors.Control;
        this.chartPlot.Dock = System.Windows.Forms.DockStyle.Fill;
        this.chartPlot.Location = new System.Drawing.Point(0, 0);
        this.chartPlot.Margin = new System.Windows.Forms.Padding(5);
        this.chartPlot.Name = "chartPlot";
        this.chartPlot.Size = new System.Drawing.Size(1624, 732);
        this.chartPlot.TabIndex = 0;
        // 
        // btnSample
        // 
        this.btnSample.Enabled = false;
        this.btnSample.Location = new System.Drawing.Point(383, 14);
        this.btnSample.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.btnSample.Name = "btnSample";
        this.btnSample.Size = new System.Drawing.Size(100, 28);
        this.btnSample.TabIndex = 0;
        this.btnSample.Text = "Sample";
        this.btnSample.UseVisualStyleBackColor = true;
        this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
        // 
        // clsfrmMain
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.ClientSize = new System.Drawing.Size(1632, 839);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.toolStrip);
        this.Controls.Add(this.statusStrip);
        this.Controls.Add(this.menuStrip);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MainMenuStrip = this.menuStrip;
        this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
        this.Name = "clsfrmMain";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "StripchartOPC";
        this.Load += new System.EventHandler(this.clsfrmMain_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.clsfrmMain_KeyDown);
        this.statusStrip.ResumeLayout(false);
        this.statusStrip.PerformLayout();
        this.menuStrip.ResumeLayout(false);
        this.menuStrip.PerformLayout();
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.tabSample.ResumeLayout(false);
        this.sampleLayout.ResumeLayout(false);
        this.grpNote.ResumeLayout(false);
        this.grpControl.ResumeLayout(false);
        this.grpControl.PerformLayout();
        this.tabControl.ResumeLayout(false);
        this.contextMenuTabs.ResumeLayout(false);
        this.tabChart.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.dgvPenSetup)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
      }
		}
		#endregion
	}
}
