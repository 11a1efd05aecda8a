/*
 * Holds the state of one strip-chart recording: header settings, a list of pens with per-plot-page
 * scale limits, a host record and run/trigger flags. It reads and writes all of this as a binary
 * file. Setup, clearing, page removal and saving first go through NagPrompt, which may ask the
 * user before unsaved data is lost; unsaved data is tracked by the static isDirty flag shared by
 * every instance. Trigger takes the time elapsed since StartTime, trims pre-trigger data on the
 * first trigger, raises the Read, Trigger and Duration events, and reports when the duration
 * window has passed. Open and Save share a fixed 2000-byte header, followed by each pen in list
 * order and then the host, so the two must change together.
 */
namespace StripchartOPC.Apps
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using StripchartOPC.clsForms;
    using ZedGraph;

    #endregion

    public class clsData1405
    {
        #region Delegates

        /// <summary>
        /// Raised by Pause with the caption for the next button action: "Resume" while paused,
        /// "Pause" otherwise.
        /// </summary>
        public delegate void PauseEventHandler( string Paused );
        /// <summary>
        /// Raised by OnScaleChange with the pen whose scale changed, and only after a file has been
        /// opened.
        /// </summary>
        public delegate void PenScaleChangeEventHandler( clsPenSetup1405 ChangePen );

        #endregion

        #region Classwide Declarations

        public clsPlotSetup PlotSetup;
        private int _SelectedPlot;
        /// <summary>
        /// Sixteen colour values, which Save writes to header bytes 4 to 67 and Open reads back.
        /// </summary>
        public int[] CustomColors;
        private int _MenuColor;
        private string _MenuText;
        private int _Scan;
        private int _Duration;
        private int _PreTrigger;
        private int _Count;
        private string _OPCServer;
        private string _Note;
        private DateTime _TriggerTime;
        private DateTime _StartTime;
        public clsHost Host;
        /// <summary>
        /// Each pen holds one low limit, high limit and show flag per plot page; SetPenPlotCount,
        /// AddPlotPage and RemovePlotPage keep these lists in step with PlotSetup.PlotPages.
        /// </summary>
        public List<clsPenSetup1405> Pens;
        public List<clsPenSetup1405> Buffer;
        private bool _Triggered;
        private bool _Running;
        public bool Paused;
        /// <summary>
        /// Static, so one unsaved-data flag covers every instance; turning Running on sets it,
        /// while Save and the full ClearData reset it.
        /// </summary>
        public static bool isDirty;
        /// <summary>
        /// Set only at the end of a successful Open; until then OnScaleChange forwards nothing.
        /// </summary>
        private bool Opened;
        /// <summary>
        /// Set when Running turns on and cleared by the next Trigger call, so the first read after
        /// a start never strips pre-trigger points.
        /// </summary>
        private bool justStarted;
        private EventHandler TriggerEventHandler;
        private EventHandler DurationEventHandler;
        private PauseEventHandler PausedEventHandler;
        private EventHandler ClearEventHandler;
        private EventHandler ReadEventHandler;
        private EventHandler RunningEventHandler;
        private PenScaleChangeEventHandler PenScaleEventHandler;
        public static int minrunrate = 100;
        public static int minstartrate = 10;

        #endregion

        /// <summary>
        /// The plot pages follow the given tab control; the setup starts as New.
        /// </summary>
        public clsData1405( TabControl TabMain )
        {
            // The collections are built before New, which clears and refills Pens and calls
            // PlotSetup.New; New may prompt first if the shared isDirty flag is already set.
            PlotSetup = new clsPlotSetup( this, TabMain );
            Pens = new List<clsPenSetup1405>();
            Buffer = new List<clsPenSetup1405>();
            CustomColors = new int[ 16 ];
            _OPCServer = "";
            _Note = "";
            New();
        }

        #region Properties

        public int SelectedPlot
        {
            get { return _SelectedPlot; }
            set { _SelectedPlot = value; }
        }

        public int MenuColor
        {
            get { return _MenuColor; }
            set
            {
                // A zero colour falls back to the system control colour, so an unset header field
                // still gives the default menu colour.
                if (value != 0)
                    _MenuColor = value;
                else
                    _MenuColor = SystemColors.Control.ToArgb();
            }
        }

        public string MenuText
        {
            get { return _MenuText; }
            set
            {
                if (value != "")
                    _MenuText = value;
                else
                    _MenuText = "<none>";
            }
        }

        public int Scan
        {
            get { return _Scan; }
            set { _Scan = value; }
        }

        public int Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }

        public int PreTrigger
        {
            get { return _PreTrigger; }
            set { _PreTrigger = value; }
        }

        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        public string OPCServer
        {
            get { return _OPCServer; }
            set
            {
                // A null is ignored and the previous text is kept, so Save's UTF-8 encoding always
                // has a string to work on.
                if (value != null)
                    _OPCServer = value;
            }
        }

        public string Note
        {
            get { return _Note; }
            set
            {
                if (value != null)
                    _Note = value;
            }
        }

        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        public bool Triggered
        {
            get { return this._Triggered; }
            set { this._Triggered = value; }
        }

        public bool Running
        {
            get { return _Running; }
            set
            {
                // Only a real change acts, so setting the same value again raises no second
                // RunningEvent. Turning on clears the trigger, marks the first read and flags the
                // data dirty; the event fires for both on and off.
                if ( _Running != value )
                {
                    _Running = value;
                    if ( _Running ) 
                    {
                        this.Triggered = false;
                        this.justStarted = true;
                        isDirty = true;
                    }
                    if ( RunningEventHandler != null )
                        RunningEventHandler( this, new EventArgs() );
                }
            }
        }

        #endregion

        #region Events

        public event EventHandler TriggerEvent
        {
            add { TriggerEventHandler += value; }
            remove { TriggerEventHandler -= value; }
        }

        public event EventHandler DurationEvent
        {
            add { DurationEventHandler += value; }
            remove { DurationEventHandler -= value; }
        }

        public event PauseEventHandler PauseEvent
        {
            add { PausedEventHandler += value; }
            remove { PausedEventHandler -= value; }
        }

        public event EventHandler ClearEvent
        {
            add { ClearEventHandler += value; }
            remove { ClearEventHandler -= value; }
        }


        public event EventHandler ReadEvent
        {
            add { ReadEventHandler += value; }
            remove { ReadEventHandler -= value; }
        }
    
        public event EventHandler RunningEvent
        {
            add { RunningEventHandler += value; }
            remove { RunningEventHandler -= value; }
        }
    
        public event PenScaleChangeEventHandler PenScaleEvent
        {
            add { PenScaleEventHandler += value; }
            remove { PenScaleEventHandler -= value; }
        }

        #endregion
    
        public static string ImagePath()
        {
            // The returned folder path ends with a backslash, so a file name can be appended to it
            // directly.
            return Application.StartupPath + @"\sysDocs\imgStripChartOPC\";
        }

        public void New()
        {
            // Nothing is reset if the user cancels the prompt.
            if ( NagPrompt() )
            {
                this.PlotSetup.New();
                this.SetPenPlotCount( 1 );
                // The user has already agreed above, so ClearData does not ask a second time.
                isDirty = false;
                this.ClearData();
                this.Pens.Clear();
                this._SelectedPlot = 0;
                this._MenuText = "<none>";
                this._MenuColor = SystemColors.Control.ToArgb();
                this._Count = 50000;
                this._Scan = 200;
                this._PreTrigger = 0;
                this._Duration = 0;
                this._Note = "";

            DateTime t = DateTime.Now;
                // The start time is truncated to whole seconds, e.g. 12:00:05.730 becomes
                // 12:00:05.000.
                _StartTime = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
                // A new setup always has 20 pens, numbered 0 to 19.
                for (int i = 0; i < 20; i++ )
                {
                    Pens.Add( new clsPenSetup1405( this, i ) );
                }
                Host = new clsHost();
                this._Triggered = false;
                // Set through the property, so a running chart stops and RunningEvent fires;
                // Triggered is set directly and raises nothing.
                this.Running = false;
                this.Paused = false;
            }
        }

        /// <summary>
        /// Replaces each pen's per-page lists with PlotCount default entries: low 0, high 100,
        /// shown. For example, PlotCount 3 gives each pen [0,0,0], [100,100,100] and
        /// [true,true,true]; a PlotCount of zero leaves the lists empty.
        /// </summary>
        public void SetPenPlotCount( int PlotCount )
        {
            foreach ( clsPenSetup1405 pen in Pens )
            {
                pen._PlotLo.Clear();
                pen._PlotHi.Clear();
                pen._Show.Clear();
                for ( int i = 0; i < PlotCount; i++ )
                {
                    pen._PlotLo.Add( 0 );
                    pen._PlotHi.Add( 100 );
                    pen._Show.Add( true );
                }
            }
        }
    
        public void AddPlotPage()
        {
            // The new page copies each pen's first-page limits, so every pen must already have at
            // least one entry or the [0] index throws.
            PlotSetup.PlotPages.Add( new clsPlotPage() );
            foreach ( clsPenSetup1405 pen in Pens )
            {
                pen._PlotLo.Add( pen._PlotLo[ 0 ] );
                pen._PlotHi.Add( pen._PlotHi[ 0 ] );
                pen._Show.Add( true );
            }
        }

        public void RemovePlotPage( int Index )
        {
            if ( NagPrompt() )
            {
                // The last page is never removed; its limits go back to 0..100 and every pen is
                // hidden on it instead.
                if ( PlotSetup.PlotPages.Count == 1 )
                {
                    foreach ( clsPenSetup1405 pen in Pens )
                    {
                        pen._PlotLo[ 0 ] = 0;
                        pen._PlotHi[ 0 ] = 100;
                        pen._Show[ 0 ] = false;
                    }
                    return;
                }
                // The page and the same index in each pen's lists are removed together, so later
                // pages keep matching their limits; Index must be a valid page index.
                PlotSetup.PlotPages.RemoveAt( Index );
                foreach ( clsPenSetup1405 pen in Pens )
                {
                    pen._PlotLo.RemoveAt( Index );
                    pen._PlotHi.RemoveAt( Index );
                    pen._Show.RemoveAt( Index );
                }
            }
        }
    
        public List<clsPenSetup1405> GetRunPens()
        {
            // Collects the enabled pens in list order; the first of them is the reference pen for
            // index-based stripping in ClearData and Trigger.
            List<clsPenSetup1405> RunPens = new List<clsPenSetup1405>();
            foreach ( clsPenSetup1405 pen in Pens )
            {
                if ( pen.Enable )
                    RunPens.Add( pen );
            }
            return RunPens;
        }

        public bool ClearData()
    {
            // Returns false only when the user cancels; otherwise every pen is emptied, the start
            // time is reset, the trigger is cleared and ClearEvent is raised.
            if (NagPrompt())
            {
                foreach (clsPenSetup1405 pen in Pens)
                {
                    pen.Clear();
                }

                {
                    DateTime t = DateTime.Now;
                    this.StartTime = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
                    this.Triggered = false;
                    if (ClearEventHandler != null) ClearEventHandler(this, new EventArgs());
                    // After a clear nothing is unsaved, so later prompts stay quiet until Running
                    // sets the flag again.
                    isDirty = false;
                    return true;
                }
            }
            return false;
        }

        public bool ClearData( double Start, double End )
        {
            // Returns false only on cancel. While running, or with no pens or no enabled pens,
            // nothing is removed, true is still returned and no ClearEvent is raised.
            if ( !NagPrompt() )
                return false;
            if ( Running )
                return true;
            if ( this.Pens.Count == 0 )
                return true;
            List<clsPenSetup1405> RunPens = GetRunPens();
            if ( RunPens.Count == 0 )
                return true;
            int xindex = 0;
            int yindex = 0;
            // The first enabled pen turns the Start..End range into point indices, and the other
            // pens strip the same indices; this assumes all enabled pens hold their samples at
            // matching positions.
            RunPens[ 0 ].StripData( Start, End, out xindex, out yindex );
            if ( RunPens.Count > 1 )
                for ( int i = 1; i < RunPens.Count; i++ )
                    RunPens[ i ].StripData( xindex, yindex );
            if ( ClearEventHandler != null )
                ClearEventHandler( this, new EventArgs() );

        return true;
    }

        public void Insert( int Start, int Count, string Group )
        {
            // A negative Start becomes 0. Each new pen is built with its own list index: Start 3
            // with Count 2 inserts pens 3 and 4 and shifts the old pen 3 to index 5. A Start above
            // Pens.Count makes List.Insert throw ArgumentOutOfRangeException.
            if ( Start < 0 )
                Start = 0;
            for ( int i = Start; i < Start + Count; i++ )
            {
                clsPenSetup1405 newpen = new clsPenSetup1405( this, i );
                newpen.Group = Group;
                this.Pens.Insert( i, newpen );
            }
        }

        public void OnScaleChange( clsPenSetup1405 ChangePen )
        {
            // Scale changes made while Open is still reading pens are not forwarded.
            if ( this.Opened )
            {
                if ( this.PenScaleEventHandler != null )
                    this.PenScaleEventHandler( ChangePen );
            }
        }

        public bool Trigger( TimeSpan dt, bool triggered )
        {
            // Only the first rising trigger acts; later calls with triggered true are ignored
            // until ClearData or a new run clears Triggered.
            if ( triggered && !Triggered )
            {
                // Points older than PreTrigger seconds before the trigger are dropped. With dt 30
                // s and PreTrigger 10, xmin is 20, so data before 20 s is stripped; with dt 8 s,
                // xmin is negative and nothing is removed.
                double xmin = dt.TotalSeconds - this.PreTrigger;
                if ( xmin > 0 && !this.justStarted )
                {
                    // The first enabled pen finds the cut index, and each later pen drops the same
                    // number of leading points.
                    int xindex = -1;
                    foreach ( clsPenSetup1405 pen in GetRunPens() )
                    {
                        if ( xindex == -1 )
                            pen.StripData( xmin, out xindex );
                        else
                            pen.Points.RemoveRange( 0, xindex );
                    }
                }
                Triggered = triggered;
                // Stored as an absolute time, so the duration check below can measure from the
                // trigger.
                _TriggerTime = StartTime + dt;
                if ( TriggerEventHandler != null )
                    TriggerEventHandler( this, new EventArgs() );
            }
            // Cleared on every call, so only the very first call after Running turned on skips
            // stripping.
            justStarted = false;
            if ( ReadEventHandler != null )
                ReadEventHandler( this, new EventArgs() );
            // A zero Duration means no limit, so the method returns true.
            if ( Duration == 0 )
                return true;
            if ( Triggered )
            {
                // Returns false once dt passes the trigger offset plus Duration; a trigger at 30 s
                // with Duration 60 gives false for any dt above 90 s, and DurationEvent fires on
                // each such call. Before the trigger the result is true.
                if ( dt.TotalSeconds > ( _TriggerTime - StartTime ).TotalSeconds + Duration )
                {
                    if ( DurationEventHandler != null )
                        DurationEventHandler( this, new EventArgs() );
                    return false;
                }
            }
            return true;
        }

        public void Pause()
        {
            // Does nothing unless running; each call flips Paused.
            if ( !Running )
                return;
            string Caption = "Pause";
            Paused = !Paused;
            if ( Paused )
                Caption = "Resume";
            if ( PausedEventHandler != null )
                PausedEventHandler( Caption );
        }

        public void AutoMapTags( clsOPCread OPCRead )
        {
            // With no pens, a message is shown and the mapping form is not opened.
            if ( Pens.Count < 1 )
            {
                MessageBox.Show( "You must name the plots before mapping tags." );
                return;
            }
            clsfrmAutoMap.frmAutoMap.AutoMap( Pens, OPCRead );
        }

        public static bool NagPrompt()
        {
            // Static and shared by all instances. It asks only when clsStatic.GetNags() returns
            // true and isDirty is set, and any answer but OK returns false; with nothing unsaved
            // it returns true without asking.
            if ( clsStatic.GetNags() && isDirty )
            {
                if ( MessageBox.Show( "The current plot data will be lost.\nContinue?", "WARNING!", MessageBoxButtons.OKCancel ) != DialogResult.OK )
                    return false;
            }
            return true;
        }

        public bool Open( FileStream fstream, int MinVersion = 1405 )
        {
            // State is reset before reading, so a failed open leaves no pens and Opened false.
            this.Opened = false;
            this._SelectedPlot = 0;
            this.Pens.Clear();
            try
            {
                BinaryReader br = new BinaryReader( fstream );
                byte[] inBuffer = new byte[ 2000 ];
                // The header is always 2000 bytes: version at 0, 16 colours at 4, Scan, Duration,
                // PreTrigger and Count at 68 to 83, OPC server in 200 bytes at 84, note in 1000
                // bytes at 284, start time at 1284, pen count at 1292, menu colour at 1296 and
                // menu text in 20 bytes at 1300. A short read makes the conversions throw into the
                // catch.
                inBuffer = br.ReadBytes( 2000 );
                int version = BitConverter.ToInt32( inBuffer, 0 );
                // Files older than MinVersion (1405 unless the 1403 reader asks) are refused and
                // the stream is closed.
                if ( version < MinVersion )
                {
                    fstream.Close();
                    return false;
                }
                for ( int i = 0; i < this.CustomColors.Length; i++ )
                    CustomColors[ i ] = BitConverter.ToInt32( inBuffer, 4 * i + 4 );
                Scan = BitConverter.ToInt32( inBuffer, 68 );
                Duration = BitConverter.ToInt32( inBuffer, 72 );
                PreTrigger = BitConverter.ToInt32( inBuffer, 76 );
                Count = BitConverter.ToInt32( inBuffer, 80 );
                // Fixed-width UTF-8 fields are padded with zero bytes, which are trimmed from the
                // end.
                String Str = System.Text.Encoding.UTF8.GetString( inBuffer, 84, 200 );
                char[] charsToTrim = { '\0' };
                OPCServer = Str.TrimEnd( charsToTrim );
                Str = System.Text.Encoding.UTF8.GetString( inBuffer, 284, 1000 );
                charsToTrim[ 0 ] = '\0';
                Note = Str.TrimEnd( charsToTrim );
                // Reads back the tick count that Save writes at this offset.
                this.StartTime = DateTime.FromBinary( BitConverter.ToInt64( inBuffer, 1284 ) );
                int Cnt = BitConverter.ToInt32( inBuffer, 1292 );
                // The shared progress form's bar advances one step per pen read.
                clsfrmFileProgress.frmProgress.pbReadProgress.Maximum = Cnt;
                MenuColor = BitConverter.ToInt32( inBuffer, 1296 );
                String MenuStr = System.Text.Encoding.UTF8.GetString( inBuffer, 1300, 20 );
                charsToTrim[ 0 ] = '\0';
                this.MenuText = MenuStr.TrimEnd( charsToTrim );
                // Pens follow the header in file order; each clsPenSetup1405.Open reads its own
                // record from the stream's current position.
                for ( int i = 0; i < Cnt; i++ )
                {
                    clsPenSetup1405 tpen = clsPenSetup1405.Open( this, fstream );
                    this.Pens.Add( tpen );
                    clsfrmFileProgress.frmProgress.pbReadProgress.PerformStep();
                }
                // If the stored sample count differs from the capacity of the first pen's point
                // list, every pen is cut back to its newest Count points. A file with no pens has
                // nothing to cut.
                if ( Pens.Count > 0 && Count != Pens[ 0 ].Points.Capacity )
                {
                    foreach ( clsPenSetup1405 tpen in Pens )
                    {
                        PointPairList temp = new PointPairList();
                        // With Count 50000 and a pen holding 60000 points, x is 10000, so points
                        // 10000 to 59999 are kept; a pen with fewer points keeps all of them.
                        int x = ( tpen.Points.Count - Count );
                        if ( x < 0 )
                            x = 0;
                        for ( int i = x; i < tpen.Points.Count; i++ )
                        {
                            temp.Add( tpen.Points[ i ] );
                        }
                        tpen.Points = temp;
                    }
                }
                // The host record follows the last pen, matching the write order in Save.
                this.Host = clsHost.Open( fstream );
                this.Opened = true;
                return true;

            }
            catch ( Exception ex )
            {
                // Any read error shows a message, closes the stream and returns false.
                System.Windows.Forms.MessageBox.Show( "ERROR: File Corrupt or Not Recognized by this App!\n" + ex.Message, "File Open", MessageBoxButtons.OK );
                fstream.Close();
                return false;
            }
        }

        public void Save( FileStream fstream )
        {
            // A Cancel at the prompt skips the save entirely.
            if ( NagPrompt() )
            {
                BinaryWriter bw = new BinaryWriter( fstream );
                byte[] Bytes = new byte[ 2000 ];

                // A new progress form is created for each save and is disposed on both the success
                // and error paths.
                StripchartOPC.clsForms.clsfrmFileProgress frmProgress = new StripchartOPC.clsForms.clsfrmFileProgress();
                frmProgress.lblReadingData.Text = "Saving File ->";
                frmProgress.Show();
                frmProgress.Refresh();

                try
                {
                    // Save writes 1421 as the version, which passes Open's default minimum of
                    // 1405.
                    BitConverter.GetBytes( 1421 ).CopyTo( Bytes, 0 );
                    for ( int i = 0; i < this.CustomColors.Length; i++ )
                        BitConverter.GetBytes( CustomColors[ i ] ).CopyTo( Bytes, ( i * 4 + 4 ) );
                    BitConverter.GetBytes( Scan ).CopyTo( Bytes, 68 );
                    BitConverter.GetBytes( Duration ).CopyTo( Bytes, 72 );
                    BitConverter.GetBytes( PreTrigger ).CopyTo( Bytes, 76 );
                    BitConverter.GetBytes( Count ).CopyTo( Bytes, 80 );
                    // The note is cut to its 1000-byte slot. The other strings are not
                    // length-checked, so text longer than its slot runs into the next field or past
                    // the buffer and ends up in the catch block.
                    System.Text.Encoding.UTF8.GetBytes( OPCServer ).CopyTo( Bytes, 84 );
                    byte[] NoteBytes = System.Text.Encoding.UTF8.GetBytes( Note );
                    Array.Copy( NoteBytes, 0, Bytes, 284, Math.Min( NoteBytes.Length, 1000 ) );
                    // Ticks are written here; Open reads them back with DateTime.FromBinary.
                    BitConverter.GetBytes( StartTime.Ticks ).CopyTo( Bytes, 1284 );
                    // The pen count tells Open how many pen records to read after the header.
                    BitConverter.GetBytes( this.Pens.Count ).CopyTo( Bytes, 1292 );
                    BitConverter.GetBytes( this.MenuColor ).CopyTo( Bytes, 1296 );
                    System.Text.Encoding.UTF8.GetBytes( this.MenuText ).CopyTo( Bytes, 1300 );

                    // Unused header bytes stay zero, and Open trims them from the string fields.
                    bw.Write( Bytes );
                    frmProgress.pbReadProgress.Maximum = Pens.Count;
                    foreach ( clsPenSetup1405 pen in Pens )
                    {
                        frmProgress.pbReadProgress.PerformStep();
                        pen.Save( fstream );
                    }

                    // The host is written last, after all pens, so Open finds it after reading the
                    // counted pens.
                    Host.Save( fstream );
                    frmProgress.Dispose();
                    // The unsaved flag is cleared only when every write succeeded.
                    isDirty = false;
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( ex.Message, "File Save", MessageBoxButtons.OK );
                    // On failure the stream is closed and isDirty keeps its value.
                    fstream.Close();
                    frmProgress.Dispose();
                }
            }
        }
    }
}
