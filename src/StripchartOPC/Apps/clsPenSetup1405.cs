/*
 * Holds the setup and live data of one chart pen: its label, tag, group, the linear mapping from
 * raw data to engineering units (EU), per-page plot ranges and show flags, a trigger rule, a line
 * style and the sampled points. WriteValue turns each raw string into an EU point, trims the list
 * to data.Count and updates the trigger state. Changing a data or EU range re-expresses the stored
 * points in the new units and notifies data. The per-page lists are indexed by data.SelectedPlot,
 * so accessors that use them act on the current page only. Save and Open write and read a fixed
 * 700-byte header, then the points, then the line style, and both must keep that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using ZedGraph;
using StripchartOPC.Tools;

namespace StripchartOPC.Apps
{
    /// <summary>
    /// Summary description for clsPenSetup.
    /// </summary>
    [Serializable]
    public partial class clsPenSetup1405: ICloneable, IComparable
    {
        /// <summary>
        /// Trigger rule checked in WriteValue; BumpTrigger steps through the three values in
        /// declared order.
        /// </summary>
        public enum enumTriggerType
        {
            None,
            Rising,
            Falling
        }

        #region Interface variables

        /// <summary>
        /// Owner of this pen; gives the selected plot page, page count, Running and Triggered
        /// flags, the point limit and the list of pens.
        /// </summary>
        public clsData1405 data;

        /// <summary>
        /// Time and zoom level of the previous AutoScale call, used to step the zoom level on quick
        /// repeated clicks.
        /// </summary>
        DateTime LastClick;
        clsTools.ZoomEnum LastZoom;

        #endregion

        #region Member variables

        bool _Expand;
        string _Group;
        string _Label;
        string _Tag;

        double _RawValue;
        string _ValueBlue;

        /// <summary>
        /// One entry per plot page, indexed by data.SelectedPlot; the constructor and Clone size it
        /// to the page count.
        /// </summary>
        public List<bool> _Show;
        bool _Enable;

        /// <summary>
        /// DataLo/DataHi is the raw span and EULo/EUHi the EU span it maps onto linearly.
        /// </summary>
        public double _DataLo;
        public double _DataHi;
        public double _EULo;
        public double _EUHi;
        /// <summary>
        /// Plot axis range per plot page, indexed like _Show.
        /// </summary>
        public List<double> _PlotLo;
        public List<double> _PlotHi;

        string _TriggerValue;
        bool _Triggered;

        /// <summary>
        /// False after SetRaw gets text that is neither a number nor true/false, and before the
        /// first SetRaw, so Value then shows "Bad".
        /// </summary>
        bool Quality;

        enumTriggerType tt;
        clsPenDraw pen;
        PointPairList points;
        // One generator for every pen, so pens made within the same clock tick differ in colour.
        static Random rand = new Random();

        #endregion

        /// <summary>
        /// A blank pen for the given row: no tag or group, disabled, 0..100 ranges on every plot
        /// page, no trigger, and the row's default line colour.
        /// </summary>
        public clsPenSetup1405(clsData1405 Data, int row)
        {
            data = Data;
            _Group = "";
            _Tag = "";
            // Rows are zero-based while labels start at 1, so row 0 gives "Pen1".
            _Label = "Pen" + (row + 1);
            _DataLo = 0;
            _DataHi = 100;
            _EULo = 0;
            _EUHi = 100;
            _PlotLo = new List<double>();
            _PlotHi = new List<double>();
            _Show = new List<bool>();
            // One plot range and show flag per page, so later lookups by data.SelectedPlot stay in
            // range.
            for (int i = 0; i < data.PlotSetup.PlotPages.Count; i++)
            {
                _PlotLo.Add(0);
                _PlotHi.Add(100);
                _Show.Add(true);
            }
            tt = enumTriggerType.None;
            _TriggerValue = "0";
            // Default colour comes from the row's slot in GetColors, with a line width of 2.
            pen = new clsPenDraw(GetColors(row), 2.0f);
            points = new PointPairList();
            _Expand = true;
        }

        #region Public Accessors

        /// <summary>
        /// expand/collapse
        /// </summary>
        public bool Expand
        {
            get { 
                return this._Expand; 
            }
            set
            {
                _Expand =  value;
            }
        }

        /// <summary>
        /// expand/collapse
        /// </summary>
        public string ExpandString
        {
            get 
            {
                // Pens without a group show no marker; grouped pens show one of two
                // single-character markers chosen by Expand.
                if (_Group == "") return "";
                if (_Expand)
                    return ((char)16).ToString();
                return ((char)17).ToString();
            }
        }

        /// <summary>
        /// group name
        /// </summary>
        public string Group
        {
            get { 
                return this._Group; 
            }
            set 
            {
                if (value == _Group) return;
                // A null group clears the group; setting null on an ungrouped pen changes nothing.
                if (value == null)
                {
                    if (_Group == "") return;
                    _Group = "";
                }
                else
                {
                    _Group =  value;
                    // An expanded pen that joins a group takes the Expand state of the first pen
                    // in data.Pens already in that group, so the group opens or closes as one.
                    if (!_Expand) return;
                    foreach (clsPenSetup1405 cps in data.Pens)
                    {
                        if (value == cps.Group)
                        {
                            _Expand = cps.Expand;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// title of pen
        /// </summary>
        public string Label
        {
            get { 
                return this._Label; 
            }
            set {
                if (value == null) return;
                if (value != _Label) _Label = value;
            }
        }

        /// <summary>
        /// Tag for collection
        /// </summary>
        public string Tag
        {
            get { 
                return this._Tag; 
            }
            set {
                if (value == null) return;
                if (_Tag == value) return;
                _Tag =  value;
                // A tag containing "DI" narrows the selected page's range from the untouched
                // 0..100 default to 0..2; any range the user already changed is left alone.
                if (_Tag.Contains("DI"))
                {
                    if ((PlotLod == 0) && (PlotHid == 100))
                    {
                        PlotLod = 0;
                        PlotHid = 2;
                    }
                }
            }
        }

        /// <summary>
        /// pen data value
        /// </summary>
        public string Value
        {
            // Quality is set by SetRaw; unreadable input shows "Bad" rather than a number.
            get { if (Quality) 
                    return clsTools.FormatNum(this.EUValue);
                return "Bad"; }
        }

        /// <summary>
        /// Raw value as double
        /// </summary>
        public double RawValue
        {
            get { 
                return this._RawValue; }
            set 
                { _RawValue =  value; }
        }

        /// <summary>
        /// converts current raw value to engineering units
        /// </summary>
        public double EUValue
        {
            // Linear map from raw to EU. Example: data 0..10 and EU 0..100 with raw 2.5 give
            // (2.5-0)/10*100+0 = 25; setting EUValue to 25 gives back 2.5.
            get { return (RawValue - _DataLo) / (_DataHi - _DataLo) * (_EUHi - _EULo) + _EULo; }
            set { RawValue = (value - _EULo) / (_EUHi - _EULo) * (_DataHi - _DataLo) + _DataLo; }
        }

        public string ValueBlue
        {
            get { 
                // With no stored blue value, the first sample's Y is used, or the current value
                // while there are no samples (the legend shows it before any sampling).
                if (_ValueBlue == null) return clsTools.FormatNum(Points.Count > 0 ? Points[0].Y : EUValue);
                return _ValueBlue; }
            set 
                { _ValueBlue = value; }
        }

        /// <summary>
        /// delta value
        /// </summary>
        public string Delta
        {
            get {
                // ValueBlue is a formatted number string here, either stored or built by
                // FormatNum.
                double b = Double.Parse(ValueBlue);
                double r = EUValue;
                double d = r - b;
                // Precision comes from clsTools.NumFormat given a tenth of the larger magnitude.
                // Example: EU 50 and blue 40 give a delta of 10 formatted by NumFormat(5).
                r = Math.Abs(r) / 10;
                b = Math.Abs(b) / 10;
                return d.ToString(clsTools.NumFormat(Math.Max(r,b))); 
            } // EUValue - RawBlue
        }

        /// <summary>
        /// show/hide
        /// </summary>
        public bool Show
        {
            // Reads and writes only the flag of the selected plot page.
            get { return _Show[data.SelectedPlot]; }
            set {
                _Show[data.SelectedPlot] = value; 
            }
        }

        /// <summary>
        /// True if pen is enabled
        /// </summary>
        public bool Enable
        {
            get { return this._Enable; }
            set
            {
                // Enable cannot change while data.Running, so the pen set stays fixed during a
                // run.
                if (data.Running) return;
                if (_Enable == value) return;
                _Enable = value;
            }
        }
        
        /// <summary>
        /// Returns image of pen
        /// </summary>
        public System.Drawing.Image LineImage
        {
            get 
            { 
                // Builds a new bitmap on each read; see GetImage.
                return GetImage(LinePen);
            }
        }

        /// <summary>
        /// data lo-range value
        /// </summary>
        public string DataLo
        {
            get { return clsTools.FormatNum(_DataLo); }
            set
            {
                double x;
                if (Double.TryParse(value, out x))
                {
                    if (x == _DataLo) return;
                        // Rescale reads the old range fields to convert the stored points, so the
                        // field must be assigned only after it. Text that does not parse as a
                        // number is ignored.
                        Rescale(_EUHi, _EULo, _DataHi, x);
                    _DataLo = x;
                }
            }
        }

        /// <summary>
        /// data hi-range value
        /// </summary>
        public string DataHi
        {
            get { return clsTools.FormatNum(_DataHi); }
            set
            {
                double x;
                if (Double.TryParse(value, out x))
                {
                    if (x == _DataHi) return;
                        // Same order as DataLo: convert points with the old range, then store the
                        // new bound.
                        Rescale(_EUHi, _EULo, x, _DataLo);
                    _DataHi = x;
                }
            }
        }

        /// <summary>
        /// engineering units lo-range value
        /// </summary>
        public string EULo
        {
            get { return clsTools.FormatNum(_EULo); }
            set
            {
                double x;
                if (Double.TryParse(value, out x))
                {
                    if (x == _EULo) return;
                        // Same order as DataLo: convert points with the old range, then store the
                        // new bound.
                        Rescale(_EUHi, x, _DataHi, _DataLo);
                    _EULo = x;
                }
            }
        }

        /// <summary>
        /// enginnering units hi-range value
        /// </summary>
        public string EUHi
        {
            get { return clsTools.FormatNum(_EUHi); }
            set
            {
                double x;
                if (Double.TryParse(value, out x))
                {
                    if (x == _EUHi) return;
                        // Same order as DataLo: convert points with the old range, then store the
                        // new bound.
                        Rescale(x, _EULo, _DataHi, _DataLo);
                    _EUHi = x;
                }
            }
        }

        /// <summary>
        /// plot range lo-range value
        /// </summary>
        public double PlotLod
        {
            get { return _PlotLo[data.SelectedPlot]; }
            set 
            {
                // Numeric access without the lo<hi check of PlotLo; used by Tag, AutoScale-like
                // updates and Open.
                _PlotLo[data.SelectedPlot] = value;
            }
        }

        /// <summary>
        /// plot range lo-range value
        /// </summary>
        public string PlotLo
        {
            get { 
                return clsTools.FormatNum(_PlotLo[data.SelectedPlot]); }
            set
            {
                double x;
                if (!Double.TryParse(value, out x)) 
                    return;
                // Keeps the selected page's range ordered: a low bound at or above the high bound
                // is rejected, as is unparsable text.
                if (x >= _PlotHi[data.SelectedPlot]) return;
                if (x == _PlotLo[data.SelectedPlot]) return;
                _PlotLo[data.SelectedPlot] = x;
            }
        }

        /// <summary>
        /// plot range hi-range value
        /// </summary>
        public double PlotHid
        {
            get { return _PlotHi[data.SelectedPlot]; }
            // Numeric access without the ordering check that PlotHi applies.
            set { _PlotHi[data.SelectedPlot] = value; }
        }

        /// <summary>
        /// plot range hi-range value
        /// </summary>
        public string PlotHi
        {
            get { return clsTools.FormatNum(_PlotHi[data.SelectedPlot]); }
            set
            {
                double x;
                if (!Double.TryParse(value, out x))
                    return;
                // A high bound at or below the low bound is rejected, so lo < hi holds for edits
                // made through these strings.
                if (x <= _PlotLo[data.SelectedPlot]) return;
                if (x == _PlotHi[data.SelectedPlot]) return;
                _PlotHi[data.SelectedPlot] = x;
            }
        }

        /// <summary>
        /// trigger criterion for channel
        /// </summary>
        public enumTriggerType TriggerType
        {
            get { 
                return tt; }
            set { 
                    tt = value; }
        }

        /// <summary>
        /// value that sets when to trigger
        /// </summary>
        public string TriggerValue
        {
            get { 
                return _TriggerValue; 
            }
            set 
            { 
                double x;
                // Only text that parses as a number is stored, which WriteValue relies on when it
                // calls Double.Parse.
                if (Double.TryParse(value, out x))
                {
                    _TriggerValue = value;
                }
            }
        }

        /// <summary>
        /// True if this channel has been triggered
        /// </summary>
        public bool Triggered
        {
            get 
            { 
                return this._Triggered; 
            }
        }

        /// <summary>
        /// linetype for this channel
        /// </summary>
        public clsPenDraw LinePen
        {
            get { 
                return pen;
            }
            set { pen = value; }
        }

        /// <summary>
        /// list of points for this channel
        /// </summary>
        public PointPairList Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary>
        /// Changes TriggerType on each click of the Trigger button
        /// </summary>
        public void BumpTrigger()
        {
            // Cycles None → Rising → Falling → None on each call.
            if (TriggerType == enumTriggerType.None)
                TriggerType = enumTriggerType.Rising;
            else if (TriggerType == enumTriggerType.Rising)
                TriggerType = enumTriggerType.Falling;
            else if (TriggerType == enumTriggerType.Falling)
                TriggerType = enumTriggerType.None;

        }
        #endregion
        #region Private Functions

        /// <summary>
        /// Write value as record for pen
        /// </summary>
        /// <param name="rawvalue">value</param>
        /// <param name="dt">Timespan since start</param>
        public void WriteValue(string rawvalue, TimeSpan dt)
        {
            // SetRaw updates _RawValue and Quality first, so EUValue below reflects this sample.
            SetRaw(rawvalue);
            Points.Add(dt.TotalSeconds, EUValue);
            // Keeps at most data.Count points by dropping the oldest. Example: with data.Count 100
            // and 101 points, n is 1 and the first point goes.
            int n = Points.Count - data.Count;
            if (n > 0)
                Points.RemoveRange(0, n);
            // Once the chart as a whole has triggered, every pen copies that state and skips its
            // own test.
            if (data.Triggered)
            {
                _Triggered = data.Triggered;
                return;
            }

            // A pen with no trigger rule counts as triggered on every sample.
            if (TriggerType == enumTriggerType.None)
            { _Triggered = true; return; }
            // Re-evaluated on each sample. Example: trigger "5" with Rising gives false at EU 4.9
            // and true at 5.0; with Falling, true at 5.0 and 4.9.
            if (TriggerType == enumTriggerType.Rising)
            {
                double trigval = Double.Parse(TriggerValue);
                _Triggered = (EUValue >= trigval);
            }
            if (TriggerType == enumTriggerType.Falling)
            {
                double trigval = Double.Parse(TriggerValue);
                _Triggered = (EUValue <= trigval);
            }
        }

        /// <summary>
        /// Convert EU value to raw
        /// </summary>
        /// <param name="EUVal">EU value</param>
        /// <returns>Raw value</returns>
        public double GetRaw(double EUVal)
        {
            // Inverse of the EUValue getter. Example: EU 25 with EU 0..100 and data 0..10 gives
            // 2.5.
            return (EUVal - _EULo) / (_EUHi - _EULo) * (_DataHi - _DataLo) + _DataLo;
        }

        /// <summary>
        /// Converts raw string value to double
        /// </summary>
        /// <param name="RawVal">raw string value</param>
        public void SetRaw(string RawVal)
        {
            Quality = true;
            double value;
            // Accepts numbers, or "true"/"false" in any letter case mapped to 1/0; any other text
            // stores 0 and marks the value as bad.
            if (!Double.TryParse(RawVal, out value))
            {
                if (RawVal.ToLower() == "true")
                    _RawValue = 1;
                else if (RawVal.ToLower() == "false")
                    _RawValue = 0;
                else
                {
                    _RawValue = 0;
                    Quality = false;
                }
            }
            else
                _RawValue = value;
        }

        /// <summary>
        /// Clear pen's data points
        /// </summary>
        public void Clear()
        {
            // Resets the samples, raw value and trigger state; range settings, the blue value and
            // Quality are kept.
            this.Points.Clear();
            RawValue = 0;
            _Triggered = false;
        }

        /// <summary>
        /// Multiplies data points by ratio of old and new values
        /// </summary>
        /// <param name="Eh">New EUHi</param>
        /// <param name="El">New EULo</param>
        /// <param name="Dh">New DataHi</param>
        /// <param name="Dl">New DataLo</param>
        private void Rescale(double Eh, double El, double Dh, double Dl)
        {
            // Old line EU = Dm*raw + Db, built from the current fields before the caller stores
            // the new bound.
            double Dm = (_EUHi - _EULo) / (_DataHi - _DataLo);
            double Db = _EULo - Dm * _DataLo;

            // New line from the arguments, one of which is the new bound and the rest current
            // values.
            double Nm = (Eh - El) / (Dh - Dl);
            double Nb = El - Nm * Dl;

            for (int i = 0; i < Points.Count;  i++)
            {
                // Recovers each raw value as (Y-Db)/Dm and maps it through the new line. Example:
                // EU 0..100 over data 0..10 gives Dm 10; raising EUHi to 200 gives Nm 20, so Y 50
                // becomes 100.
                Points[i].Y = Nm / Dm * (Points[i].Y - Db) + Nb;
            }

            // Tells the owner the scale changed after the points are converted.
            data.OnScaleChange(this);

        }

        /// <summary>
        /// Splices data at beginning and end points
        /// </summary>
        /// <param name="Start">Time of start</param>
        /// <param name="iStart">index of start point</param>
        public void StripData(double Start, out int iStart)
        {
            // Needs a non-empty list sorted by X. Example: X 0,1,2,3 and Start 1.5 give index 2,
            // so points 0 and 1 are removed.
            iStart = BisectFind(Start, 0, Points.Count - 1, Points);
            // A start at or past the last point leaves nothing to keep.
            if (iStart == Points.Count - 1)
            { Points.Clear(); return; }
            if (iStart > 0) Points.RemoveRange(0, iStart);
        }

        /// <summary>
        /// Splices the list of data points
        /// </summary>
        /// <param name="Start">start time</param>
        /// <param name="End">end time</param>
        /// <param name="iStart">index of start point</param>
        /// <param name="iEnd">index of end point</param>
        public void StripData(double Start, double End, out int iStart, out int iEnd)
        {
            iStart = BisectFind(Start, 0, Points.Count - 1, Points);
            // The end search starts at iStart because End is expected to lie after Start.
            iEnd = BisectFind(End, iStart, Points.Count - 1, Points);
            // An end index of 0 means the window lies before the data, and the list is left as is.
            if (iEnd == 0)
            {
                return;
            } // there must be a point between Start and End
            if (iStart == Points.Count - 1)
            {
                Points.Clear();
                return;
            }
            // Removes the tail first so iStart still points at the same point. The point at iEnd
            // is dropped too. Example: X 0..5, Start 1.5, End 3.5 give iStart 2 and iEnd 4,
            // leaving X 2 and 3.
            Points.RemoveRange(iEnd, Points.Count - iEnd);
            Points.RemoveRange(0, iStart);
        }
        public void StripData(int iStart, int iEnd)
        {
            // Clamps iEnd to the last index; the point at iEnd is then removed with the tail.
            // Example: 10 points and iEnd 20 give iEnd 9, so only the last point goes before the
            // head is cut.
            if (iEnd > Points.Count - 1)
                iEnd = Points.Count -1;
            Points.RemoveRange(iEnd, Points.Count - iEnd);
            Points.RemoveRange(0, iStart);
        }

        /// <summary>
        /// bisect search for time index
        /// </summary>
        /// <param name="x">time</param>
        /// <param name="LL">lower limit</param>
        /// <param name="UL">uper limit</param>
        /// <param name="Points">pointlist</param>
        /// <returns>next time index</returns>
        private int BisectFind(double x, int LL, int UL, IPointList Points)
        {
            int i;
            // Values outside the data map to the first or last index. The checks use the whole
            // list, not LL..UL, and index 0 fails on an empty list.
            if (x <= Points[0].X) return 0;
            if (x >= Points[Points.Count - 1].X) return Points.Count - 1;
            i = (UL + LL) / 2;
            if (Points[i].X == x) return i;
            // Moving down, returns the first index at or below x; moving up, the first at or above
            // x. The result is therefore one of the two points that bracket x. Example: X 0..4 and
            // x 2.5 give i 2, then LL 3 with X 3 ≥ 2.5, so the result is 3.
            if (Points[i].X > x)
            {
                UL = i - 1;
                if (Points[UL].X <= x) return UL;
                return BisectFind(x, LL, UL, Points);
            }
            else
            {
                LL = i + 1;
                if (Points[LL].X >= x) return LL;
                return BisectFind(x, LL, UL, Points);
            }
        }

        /// <summary>
        /// Rounds data and plot min and max
        /// </summary>
        /// <param name="Zoom">minimum and maximum have to duplicate within 3 sec to be in effect</param>
        public void AutoScale(bool Zoom)
        {
            // Start values for the min/max scan over the sample Y values.
            double min = 1e9;
            double max = -1e9;

            for (int i = 0; i < Points.Count; i++)
            {
                if (Points[i].Y < min) min = Points[i].Y;
                if (Points[i].Y > max) max = Points[i].Y;
            }

            TimeSpan diff = DateTime.Now - LastClick;
            // Repeated zoom clicks within 3 s step Low → Medium → High and stay at High. A zoom
            // click after a gap restarts at Low, and a non-zoom call always uses Medium.
            if ((Zoom) && (diff.TotalSeconds < 3))
            {
                if (LastZoom == clsTools.ZoomEnum.Low)
                    LastZoom = clsTools.ZoomEnum.Medium;
                else
                    LastZoom = clsTools.ZoomEnum.High;
            }
            else if (!Zoom)
                LastZoom = clsTools.ZoomEnum.Medium;
            else
                LastZoom = clsTools.ZoomEnum.Low;

            LastClick = DateTime.Now;

            // clsTools.AutoScale adjusts min and max by reference using the chosen zoom level.
            clsTools.AutoScale(ref min, ref max, LastZoom);

            // Only the selected plot page's range changes.
            _PlotHi[data.SelectedPlot] = max;
            _PlotLo[data.SelectedPlot] = min;
        }
        #endregion

        #region Private Interface Functions

        /// <summary>
        /// Used for ICloneable
        /// </summary>
        /// <param name="Original"></param>
        private clsPenSetup1405 Clone(clsPenSetup1405 Original)
        {
            // A fresh pen supplies its own lists and clsPenDraw, then every attribute is copied
            // in. Values copied through setters pass their guards; for example, Enable is not
            // copied while data.Running.
            clsPenSetup1405 Clone = new clsPenSetup1405(Original.data, 0);
            #region copy all pen attributes
            Clone.Expand = Original.Expand;
            Clone.Group = Original.Group;
            Clone.Label = Original.Label;
            Clone.Tag = Original.Tag;
            Clone.RawValue = Original.RawValue;
            Clone.ValueBlue = Original.ValueBlue;
            Clone.Enable = Original.Enable;
            Clone._DataLo = Original._DataLo;
            Clone._DataHi = Original._DataHi;
            Clone._EULo = Original._EULo;
            Clone._EUHi = Original._EUHi;
            Clone._PlotLo.Clear();
            Clone._PlotHi.Clear();
            Clone._Show.Clear();
            // Rebuilds the per-page lists entry by entry so the clone does not share them with the
            // original.
            for (int i = 0; i < data.PlotSetup.PlotPages.Count; i++)
            {
                Clone._PlotLo.Add(Original._PlotLo[i]);
                Clone._PlotHi.Add(Original._PlotHi[i]);
                Clone._Show.Add(Original._Show[i]);
            }
            Clone.TriggerType = Original.TriggerType;
            Clone.TriggerValue = Original.TriggerValue;
            Clone._Triggered = Original.Triggered;
            Clone.Quality = Original.Quality;
            // Copies line colour, width and dash into the clone's own pen object rather than
            // sharing the original's.
            Clone.LinePen.Color = Original.LinePen.Color;
            Clone.LinePen.Width = Original.LinePen.Width;
            Clone.LinePen.DashStyle = Original.LinePen.DashStyle;
            // Gives the clone its own point list, so trimming or clearing one pen's list leaves
            // the other's intact.
            Clone.Points = new PointPairList();
            for (int i = 0; i < Original.Points.Count; i++)
                Clone.Points.Add(Original.Points[i]);
            #endregion
            return Clone;
        }

        #region ICloneable Members

        /// <summary>
        /// Clone of pen
        /// </summary>
        /// <returns>pen</returns>
        public object Clone()
        {
            return Clone(this);
        }

        #endregion
        #region IComparable Members

        /// <summary>
        /// Comparator for sorting the pen dictionary
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int CompareTo(object item)
        {
            clsPenSetup1405 other = (clsPenSetup1405)item;

            // Finds the longest all-digit suffix by growing it from the end until it no longer
            // parses. Example: "Pen12" parses "2", then "12", and stops at "n12", giving 12; -9999
            // means no numeric suffix.
            int number = -9999;
            for (int n = Label.Length - 1; n >= 0; n--)
            {
                int nt;
                if (!Int32.TryParse(Label.Substring(n, Label.Length - n), out nt))
                    break;
                number = nt;
            }
            int otherNumber = -9999;
            for (int n = other.Label.Length - 1; n >= 0; n--)
            {
                int nt;
                if (!Int32.TryParse(other.Label.Substring(n, other.Label.Length - n), out nt))
                    break;
                otherNumber = nt;
            }
            // When both labels end in numbers, the text before the number is compared first, then
            // the numbers, so "Pen2" sorts before "Pen10"; otherwise the plain string order
            // decides.
            if ((number != -9999) && (otherNumber != -9999))
            {
                string prefix = Label.Substring(0, Label.Length - number.ToString().Length);
                string otherPrefix = other.Label.Substring(0, other.Label.Length - otherNumber.ToString().Length);
                int i = prefix.CompareTo(otherPrefix);
                if (i != 0) return i;
                return number.CompareTo(otherNumber);
            }
            return this.Label.CompareTo(other.Label);
        }

        #endregion
        #endregion
        #region Static Functions
        /// <summary>
        /// Returns image of pen for use in selection list
        /// </summary>
        /// <param name="pen">Pen</param>
        /// <returns>image</returns>
        public static System.Drawing.Image GetImage(clsPenDraw pen)
        {
            // Swatch of 60x14 pixels. The background is the system ControlText colour, or white
            // when clsStatic.GetDarkBackground() is false. The caller owns the returned bitmap.
            Bitmap img = new Bitmap(60, 14);
            Graphics g = Graphics.FromImage(img);
            Pen p = new Pen(SystemColors.ControlText);
            if (!clsStatic.GetDarkBackground()) p.Color = Color.White;
            g.Clear(p.Color);
            // Moves the line up as it gets thicker. Example: width 2 draws at y 7.
            float y = 9 - pen.Width;
            using (Pen line = pen.GetPen()) g.DrawLine(line, 0, y, 60, y);
            p.Dispose();
            g.Dispose();
            return img;
        }

        /// <summary>
        /// Returns array of colors for default pen colors
        /// </summary>
        /// <param name="row">pen position</param>
        /// <returns>color</returns>
        public static System.Drawing.Color GetColors(int row)
        {
            // Twenty fixed default colours, indexed by row.
            List<Color> Colors = new List<Color>();
            Colors.Add(Color.Gray);
            Colors.Add(Color.Red);
            Colors.Add(Color.Blue);
            Colors.Add(Color.LimeGreen);
            Colors.Add(Color.Magenta);
            Colors.Add(Color.Cyan);
            Colors.Add(Color.Goldenrod);
            Colors.Add(Color.Orange);
            Colors.Add(Color.YellowGreen);
            Colors.Add(Color.Crimson);
            Colors.Add(Color.DarkCyan);
            Colors.Add(Color.CornflowerBlue);
            Colors.Add(Color.Olive);
            Colors.Add(Color.Violet);
            Colors.Add(Color.Blue);
            Colors.Add(Color.DarkGoldenrod);
            Colors.Add(Color.Yellow);
            Colors.Add(Color.SeaGreen);
            Colors.Add(Color.Chartreuse);
            Colors.Add(Color.DarkMagenta);
            // Rows past the 20 fixed colours get a random named colour, past the system colours
            // and Transparent; repeats are possible.
            if (row < Colors.Count) return Colors[row];
            return Color.FromKnownColor((KnownColor)rand.Next((int)KnownColor.AliceBlue, 100));
        }

        /// <summary>
        /// Opens binary pen data from file
        /// </summary>
        /// <param name="fstream">filestream</param>
        /// <returns>pen data</returns>
        public static clsPenSetup1405 Open(clsData1405 Data, FileStream fstream)
        {
            clsPenSetup1405 Pen = new clsPenSetup1405(Data, 0);
            BinaryReader breader = new BinaryReader(fstream);
            // Fixed 700-byte header with the same offsets Save uses. Strings are UTF-8 padded with
            // zero bytes, which TrimEnd removes, and the ranges are stored as text.
            byte[] header = new byte[700];
            header = breader.ReadBytes(header.Length);
            Pen.Label = System.Text.Encoding.UTF8.GetString(header, 0, 120).TrimEnd('\0');
            Pen.Tag = System.Text.Encoding.UTF8.GetString(header, 120, 200).TrimEnd('\0');
            Pen.Enable = BitConverter.ToBoolean(header, 320);
            Pen.RawValue = BitConverter.ToDouble(header, 321);
            Pen._DataHi = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 330, 20).TrimEnd('\0'));
            Pen._DataLo = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 370, 20).TrimEnd('\0'));
            Pen._EUHi = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 410, 20).TrimEnd('\0'));
            Pen._EULo = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 450, 20).TrimEnd('\0'));
            // PlotHid, PlotLod and Show go through accessors, so they fill only the currently
            // selected plot page.
            Pen.PlotHid = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 490, 20).TrimEnd('\0'));
            Pen.PlotLod = Double.Parse(System.Text.Encoding.UTF8.GetString(header, 530, 20).TrimEnd('\0'));
            Pen.Show = BitConverter.ToBoolean(header, 570);
            string trigger = System.Text.Encoding.UTF8.GetString(header, 571, 20).TrimEnd('\0');
            // The trigger is stored by name. Names other than Falling or None load as Rising.
            if (trigger == clsStatic.TriggerType.Falling.ToString())
                Pen.TriggerType = clsPenSetup1405.enumTriggerType.Falling;
            else if (trigger == clsStatic.TriggerType.None.ToString())
                Pen.TriggerType = clsPenSetup1405.enumTriggerType.None;
            else
                Pen.TriggerType = clsPenSetup1405.enumTriggerType.Rising;
            Pen.TriggerValue = System.Text.Encoding.UTF8.GetString(header, 611, 20).TrimEnd('\0');
            // The point count precedes the Expand byte at 655, which is not read back here.
            int cnt = BitConverter.ToInt32(header, 651);
            Pen.Group = System.Text.Encoding.UTF8.GetString(header, 657, 20).TrimEnd('\0');
            if (Pen._Group == "") Pen.Expand = true;
            // Expand is derived again from the group, so only ungrouped pens load as expanded.
            // This overrides any value the Group setter took from another pen.
            Pen.Expand = (Pen.Group.Length == 0);

            // Each point needs 16 bytes, so a count larger than the bytes left in the file, or a
            // negative one, is rejected before allocating.
            if (cnt < 0 || cnt > (fstream.Length - fstream.Position) / 16)
                throw new InvalidDataException("Invalid point count in chart file.");
            byte[] pts = new byte[16 * cnt];
            pts = breader.ReadBytes(pts.Length);
            for (int i = 0; i < cnt; i++)
            {
                double x0 = BitConverter.ToDouble(pts, i * 16);
                double y0 = BitConverter.ToDouble(pts, i * 16 + 8);
                Pen.Points.Add(x0, y0);
            }
            // The line style follows the points in the stream, matching the order in which Save
            // writes them.
            Pen.LinePen = clsPenDraw.Open(fstream);
            return Pen;
        }
        #endregion
        #region Hook Functions
        /// <summary>
        /// Write binary data for pen to save file
        /// </summary>
        /// <param name="fstream">fstream</param>
        public void Save(FileStream fstream)
        {
            BinaryWriter bwriter = new BinaryWriter(fstream);
            byte[] header = new byte[700];
            // Offsets must match Open. Strings go in as UTF-8 bytes into the zeroed buffer, so
            // unused space stays zero and Open trims it.
            System.Text.Encoding.UTF8.GetBytes(Label).CopyTo(header, 0);
            System.Text.Encoding.UTF8.GetBytes(Tag).CopyTo(header, 120);
            BitConverter.GetBytes(Enable).CopyTo(header, 320);
            BitConverter.GetBytes(RawValue).CopyTo(header, 321);
            // The range bounds are written as the formatted text from their accessors, which Open
            // reads back with Double.Parse.
            System.Text.Encoding.UTF8.GetBytes(DataHi).CopyTo(header, 330);
            System.Text.Encoding.UTF8.GetBytes(DataLo).CopyTo(header, 370);
            System.Text.Encoding.UTF8.GetBytes(EUHi).CopyTo(header, 410);
            System.Text.Encoding.UTF8.GetBytes(EULo).CopyTo(header, 450);
            // Only the selected page's plot range is saved.
            System.Text.Encoding.UTF8.GetBytes(PlotHid.ToString()).CopyTo(header, 490);
            System.Text.Encoding.UTF8.GetBytes(PlotLod.ToString()).CopyTo(header, 530);
            BitConverter.GetBytes(true).CopyTo(header, 570);// this was Show under old format; now ignored, but this is the location where Show is saved
            System.Text.Encoding.UTF8.GetBytes(TriggerType.ToString()).CopyTo(header, 571);
            System.Text.Encoding.UTF8.GetBytes(TriggerValue).CopyTo(header, 611);
            // The point count at 651 tells Open how many 16-byte samples follow the header.
            BitConverter.GetBytes(Points.Count).CopyTo(header, 651);
            BitConverter.GetBytes(_Expand).CopyTo(header, 655);
            // Shortens the group to 20 characters, changing this pen's group as well, to fit its
            // slot at 657.
            if (_Group.Length > 20) _Group = _Group.Substring(0, 20);
            System.Text.Encoding.UTF8.GetBytes(_Group).CopyTo(header, 657);
            bwriter.Write(header);

            // Each sample is two doubles, X (seconds) then Y (EU), 16 bytes per point, in the
            // layout Open expects.
            byte[] samples = new byte[16 * Points.Count];
            for (int i = 0; i < Points.Count; i++)
            {
                BitConverter.GetBytes(Points[i].X).CopyTo(samples, 16 * i);
                BitConverter.GetBytes(Points[i].Y).CopyTo(samples, 16 * i + 8);
            }
            bwriter.Write(samples);

            // The line style comes last, after the samples, as Open expects.
            LinePen.Save(fstream);
        }
        #endregion
    }
}
