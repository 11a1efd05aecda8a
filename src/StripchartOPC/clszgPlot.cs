/*
 * Draws a strip chart of trend pens on a ZedGraph control. Each pen gets its own curve and its own
 * hidden Y axis at the same list index, and only one selected axis is shown at a time. Init must
 * run first: it stores the data object and builds a red and a blue cursor, and ShowGraph then
 * rebuilds the curves from a pen list. XAxisScale and XAutoScale set the time window, and
 * XAxisStepUpdate re-derives the steps, number formats, optional date labels and cursor positions
 * from it. The mouse handlers drag the cursors, select pens or pass through to ZedGraph zooming,
 * and results are reported through the four events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using StripchartOPC.Tools;
using ZedGraph;
using StripchartOPC.Apps;

namespace StripchartOPC
{
    namespace Cntls
    {
        public class clszgPlot : ZedGraphControl
        {

            #region "Declarations"

            /// <summary>
            /// Cursor shows both draggable cursors and turns zooming off; Rect zooms in both
            /// directions, Horz only along X and Vert only along Y.
            /// </summary>
            public enum CursorModes
            {
                Cursor,
                Rect,
                Horz,
                Vert
            }

            /// <summary>
            /// Raised by XAxisScale and XAutoScale after they set a new X range; ZedGraph zooming
            /// does not raise it.
            /// </summary>
            public delegate void XAxisScaleChangeEventHandler(double xmin, double xmax);
            /// <summary>
            /// Raised from the context menu handler with the operation matched from the clicked
            /// item's text.
            /// </summary>
            public delegate void PrintCopySaveEventHandler(clsTools.ImageOpEnum ImageOp);
            /// <summary>
            /// Receives the clicked curve's position in CurveList, which is also the pen's index in
            /// the list given to ShowGraph.
            /// </summary>
            public delegate void PenSelectEventHandler(int Index);
            #endregion
            #region "Variables"


            /// <summary>
            /// The control's own GraphPane, kept so every method works on the same pane.
            /// </summary>
            private GraphPane zed;
            private clsData1405 HisTrend;
            /// <summary>
            /// Set by ShowGraph; SetPenFormat indexes it in step with CurveList, so ShowGraph must
            /// have run before SetPenFormat.
            /// </summary>
            private List<clsPenSetup1405> Pens;
            /// <summary>
            /// In pan mode the live window jumps forward a full span at a time; otherwise it slides
            /// so the newest point stays at the right edge.
            /// </summary>
            public bool Pan = false;

            private bool dtFormat = false;

            /// <summary>
            /// Foreground colour for axes, grids and labels; SetColor replaces it when switching
            /// between dark and light schemes.
            /// </summary>
            private Color fc = Color.FromArgb(200, 218, 237);
            /// <summary>
            /// The contrasting colour; DTFormat gives it to the numeric X labels, and in the dark
            /// scheme it matches the background fill.
            /// </summary>
            private Color bc = Color.Cornsilk;

            /// <summary>
            /// True between a left press that grabbed a cursor and the next mouse-up; OnMouseMove
            /// drags CurrentCursor only while it is set.
            /// </summary>
            private bool mouseDn = false;
            public clsCursor BlueCursor;
            public clsCursor RedCursor;
            /// <summary>
            /// The cursor that dragging and CursorStep move.
            /// </summary>
            public clsCursor CurrentCursor;
            /// <summary>
            /// Static, so every clszgPlot instance shares one mode; setting it on one plot changes
            /// what the others' getter returns.
            /// </summary>
            public static CursorModes cursormode = CursorModes.Rect;

            /// <summary>
            /// Last X seen by XAxisScale, kept to work out where the old trace ended when a pan
            /// jump happens.
            /// </summary>
            private double lastxmax;
            private TextObj XAxisText;

            /// <summary>
            /// Eleven labels, one per major X step; the constructor fills them and every loop here
            /// assumes indices 0 to 10 exist.
            /// </summary>
            private List<TextObj> XAxisTicks = new List<TextObj>();


            public event XAxisScaleChangeEventHandler XAxisScaleChange;
            public event PrintCopySaveEventHandler PrintCopySave;
            public event EventHandler CursorMove;
            public event PenSelectEventHandler PenSelect;
            #endregion
            #region "Properties"

            /// <summary>
            /// Switching the X axis to date/time labels or back to elapsed seconds.
            /// </summary>
            public bool DTFormat
            {
                get
                {
                    return dtFormat;
                }

                set
                {
                    dtFormat = value;
                    if (dtFormat)
                    {
                        // The numeric scale labels take the contrasting colour so the multi-line
                        // date labels can stand in their place.
                        zed.XAxis.Scale.FontSpec.FontColor = bc;
                        zed.XAxis.Title.Text = "Time";
                        zed.XAxis.Title.Gap = 0.8f;
                        for (int xa = 0; xa <= 10; xa++)
                            XAxisTicks[xa].IsVisible = true;
                    }
                    else
                    {
                        zed.XAxis.Scale.FontSpec.FontColor = fc;
                        zed.XAxis.Title.Text = "Elapsed Time (seconds)";
                        zed.XAxis.Title.Gap = 0;
                        for (int xa = 0; xa <= 10; xa++)
                            XAxisTicks[xa].IsVisible = false;
                    }
                    // The bottom margin depends on the title gap and on DTFormat, so the chart
                    // rectangle is recalculated at once.
                    this.zedControl_SizeChanged(this, new EventArgs());
                }
            }

            /// <summary>
            /// Ignored until Init has supplied the data object.
            /// </summary>
            public CursorModes CursorMode
            {
                get
                {
                    return cursormode;
                }

                set
                {
                    if (HisTrend == null)
                    {
                        return;
                    }

                    // ShowCursor runs before the zoom flags below, so those per-direction flags
                    // decide the final zoom behaviour.
                    cursormode = value;
                    ShowCursor(cursormode == CursorModes.Cursor);

                    // Rect and Vert allow vertical zoom; Rect and Horz allow horizontal zoom;
                    // Cursor allows neither.
                    this.IsEnableVZoom = cursormode == CursorModes.Rect | cursormode == CursorModes.Vert;
                    // Disallow user vertical zoom 
                    // in Horizontal and Cursor category scale modes.

                    this.IsEnableHZoom = cursormode == CursorModes.Rect | cursormode == CursorModes.Horz;
                    // Disallow user horizontal zoom 
                    // in Vertical and Cursor category scale modes.
                }
            }


            #endregion

            #region "Subroutines"

            /// <summary>
            /// Sets up the pane, the hidden date labels and the zoom marker, and hooks zoom, resize
            /// and context-menu events; Init must still be called before plotting.
            /// </summary>
            public clszgPlot()
            {
                zed = GraphPane;
                // A plain fill, so that SetColor's colour is the chart's background.
                zed.Chart.Fill.Type = FillType.Solid;
                // The pens are listed in the plot control's legend grid; the chart rectangle leaves
                // no room for ZedGraph's own legend.
                zed.Legend.IsVisible = false;

                // Eleven date/time labels under the ten major X steps, shown only in DTFormat.
                for (int i = 0; i <= 10; i++)
                {
                    // Placed at chart fractions 0, 0.1 ... 1.0 and just below the chart's bottom
                    // edge (1.01); unclipped, so they draw in the axis margin.
                    TextObj tick = new TextObj("", i / 10.0, 1.01, CoordType.ChartFraction, AlignH.Center, AlignV.Top);
                    tick.FontSpec.Border.IsVisible = false;
                    tick.FontSpec.Fill.IsVisible = false;
                    tick.FontSpec.Size = 8;
                    tick.IsClippedToChartRect = false;
                    tick.IsVisible = false;
                    XAxisTicks.Add(tick);
                    zed.GraphObjList.Add(tick);
                }

                // Marks a zoomed chart.
                XAxisText = new TextObj("Zoom", 1.0, 0.0, CoordType.ChartFraction, AlignH.Right, AlignV.Top);
                XAxisText.FontSpec.Border.IsVisible = false;
                XAxisText.FontSpec.Fill.IsVisible = false;
                XAxisText.FontSpec.FontColor = Color.Gray;
                XAxisText.IsVisible = false;
                zed.GraphObjList.Add(XAxisText);

                // Zooming refreshes the X steps and the visible Y axis; resizing recomputes the
                // fixed chart margins.
                this.ZoomEvent += new ZoomEventHandler(zedControl_ZoomEvent);
                this.SizeChanged += new EventHandler(zedControl_SizeChanged);
                // Handlers are attached to the control's existing menu; the Opening handler
                // rewrites its top items on every open.
                this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip_Opening);
                this.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
            }

            /// <summary>
            /// Stores the data object, creates both cursors on the pane and starts in Rect mode;
            /// ShowGraph, the cursor methods and the axis methods all need this to have run.
            /// </summary>
            public void Init(clsData1405 Data)
            {
                // Implement this graphing package
                // (This subroutine must be executed first !)

                HisTrend = Data;

                // add cursors
                RedCursor = new clsCursor(HisTrend, zed, Color.Red);
                // Blue is drawn thicker from the start; the red cursor's width is set later by
                // ShowCursor.
                BlueCursor = new clsCursor(HisTrend, zed, Color.Blue);

                BlueCursor.CLine.Line.Width = 3;
                CurrentCursor = RedCursor;

                // Goes through the property now that the data object is set, so the setter applies
                // the zoom flags instead of returning early.
                CursorMode = CursorModes.Rect;

            }

            /// <summary>
            /// Rebuilds every curve and Y axis; curve i always uses Y axis i, which YAxisSelect and
            /// HilightLine rely on.
            /// </summary>
            public void ShowGraph(List<clsPenSetup1405> Pens)
            {
                // Plot the pens of the trend

                this.Pens = Pens;

                // delete all curves, if exists
                zed.CurveList.Clear();
                // Y axes are cleared too, since XYAxisInit appends a fresh axis for each curve.
                zed.YAxisList.Clear();

                // With no pens chosen, the data object's first pen is drawn as an unlabelled
                // placeholder on a 0 to 100 scale; with no data pens at all the chart stays empty
                // and cursor visibility is left as it was.
                if (Pens.Count == 0)
                {
                    if (HisTrend.Pens.Count == 0)
                    {
                        return;
                    }

                    XYAxisInit(HisTrend.Pens[0]);
                    LineItem lineitem = zed.AddCurve("", HisTrend.Pens[0].Points, Color.Wheat);
                    lineitem.Symbol.Type = SymbolType.None;
                    lineitem.YAxisIndex = 0;

                    YAxisScale(0, 0, 100);
                }
                else
                {
                    // Counts curves so each one is tied to the Y axis just appended for it.
                    int i = 0;
                    foreach (clsPenSetup1405 Pen in Pens)
                    {

                        XYAxisInit(Pen);
                        LineItem lineitem = zed.AddCurve(Pen.Label, Pen.Points, Pen.LinePen.Color);
                        lineitem.Line.Width = Pen.LinePen.Width;
                        lineitem.Line.Style = Pen.LinePen.DashStyle;
                        lineitem.Symbol.Type = SymbolType.None;
                        lineitem.YAxisIndex = i;

                        // Runs after AddCurve, because YAxisUpdate may call XAxisScale, which
                        // reads CurveList[0].
                        YAxisScale(i, Pen.PlotLod, Pen.PlotHid);
                        i++;


                    }
                }

                // The red cursor also marks the live end of a running trend, so it stays visible
                // outside Cursor mode while running.
                RedCursor.CLine.IsVisible = HisTrend.Running | this.CursorMode == CursorModes.Cursor;
                BlueCursor.CLine.IsVisible = this.CursorMode == CursorModes.Cursor;

                // show/hide the XAxisText based on whether there is a zoom or not
                XAxisText.IsVisible = zed.ZoomStack.Count > 0;
            }

            /// <summary>
            /// Picks the foreground, contrast and background colours from the dark-background
            /// setting and repaints; Y axes added later take fc in XYAxisInit.
            /// </summary>
            public void SetColor()
            {
                Color fobackcolor = SystemColors.ControlText;
                // Dark scheme: light text on a ControlText background, with bc equal to that
                // background.
                if (clsStatic.GetDarkBackground())
                {
                    fc = Color.Cornsilk;
                    bc = SystemColors.ControlText;
                }
                else
                {
                    fc = SystemColors.ControlText;
                    bc = Color.Cornsilk;
                    fobackcolor = SystemColors.Window;
                }

                // Keeps DTFormat's rule that numeric X labels use the contrast colour.
                if (DTFormat)
                {
                    zed.XAxis.Scale.FontSpec.FontColor = bc;
                }
                else
                {
                    zed.XAxis.Scale.FontSpec.FontColor = fc;
                }

                for (int i = 0; i <= 10; i++)
                {
                    XAxisTicks[i].FontSpec.FontColor = fc;
                }
                // Pane and chart area use the same fill, which is solid from the constructor.
                zed.Fill.Color = fobackcolor;
                zed.Chart.Fill.Color = fobackcolor;

                zed.XAxis.Color = fc;
                zed.XAxis.MajorGrid.Color = fc;
                zed.XAxis.MajorTic.Color = fc;
                zed.XAxis.Title.FontSpec.FontColor = fc;
                foreach (YAxis Y in zed.YAxisList)
                {
                    Y.Color = fc;
                    Y.MajorGrid.Color = fc;
                    Y.MajorTic.Color = fc;
                    Y.Scale.FontSpec.FontColor = fc;
                }

                this.Invalidate();
            }

            /// <summary>
            /// Reapplies each pen's current LinePen colour, width and dash to its curve by index,
            /// for style changes that need no rebuild.
            /// </summary>
            public void SetPenFormat()
            {
                // Fewer pens than curves, as with the placeholder curve drawn for an empty pen
                // list, leaves the styling unchanged.
                if (Pens.Count < zed.CurveList.Count)
                {
                    return;
                }

                int i = 0;

                foreach (LineItem li in zed.CurveList)
                {
                    li.Line.Color = Pens[i].LinePen.Color;
                    li.Line.Width = Pens[i].LinePen.Width;
                    li.Line.Style = Pens[i].LinePen.DashStyle;
                    i++;
                }

            }

            /// <summary>
            /// Removes the first four items of the menu and inserts eight at the top; since each
            /// insert goes to position 0, the final order top-down is separator, caption 23,
            /// caption 24, separator, Print, caption 22, caption 21, separator.
            /// </summary>
            private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
            {
                //*Copy/Save Image Menu
                //Remove lines
                this.ContextMenuStrip.Items.RemoveAt(0);  
                this.ContextMenuStrip.Items.RemoveAt(0);   
                this.ContextMenuStrip.Items.RemoveAt(0);   
                this.ContextMenuStrip.Items.RemoveAt(0);     
                //Add menu
                ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
                // The captions come from clsStatic.TeeCaption by number, and ItemClicked matches
                // on those same calls.
                ToolStripMenuItem newCopyImageMenuItem = new ToolStripMenuItem(clsStatic.TeeCaption(21));
                ContextMenuStrip.Items.Insert(0, newCopyImageMenuItem);
                newCopyImageMenuItem = new ToolStripMenuItem(clsStatic.TeeCaption(22));
                ContextMenuStrip.Items.Insert(0, newCopyImageMenuItem);
                newCopyImageMenuItem = new ToolStripMenuItem("Print");
                ContextMenuStrip.Items.Insert(0, newCopyImageMenuItem);
                ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
                newCopyImageMenuItem = new ToolStripMenuItem(clsStatic.TeeCaption(24));
                ContextMenuStrip.Items.Insert(0, newCopyImageMenuItem);
                newCopyImageMenuItem = new ToolStripMenuItem(clsStatic.TeeCaption(23));
                ContextMenuStrip.Items.Insert(0, newCopyImageMenuItem);
                ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
            }

            /// <summary>
            /// Identifies the item by its text: Print to Print, caption 24 to Copy, caption 23 to
            /// Save, caption 21 to PageSetup, caption 22 to Preview; any other item is left to
            /// ZedGraph's own handling.
            /// </summary>
            private void ContextMenuStrip_ItemClicked(object sender,
            ToolStripItemClickedEventArgs e)
            {
                // The menu is closed before the event is raised, so it is not left open over
                // whatever the subscriber shows.
                if (e.ClickedItem.Text == "Print")
                {
                    this.ContextMenuStrip.Close();
                    if (PrintCopySave != null)
                        PrintCopySave(clsTools.ImageOpEnum.Print);
                }
                else if (e.ClickedItem.Text == clsStatic.TeeCaption(24))
                {
                    this.ContextMenuStrip.Close();
                    if (PrintCopySave != null)
                        PrintCopySave(clsTools.ImageOpEnum.Copy);
                }
                else if (e.ClickedItem.Text == clsStatic.TeeCaption(23))
                {
                    this.ContextMenuStrip.Close();
                    if (PrintCopySave != null)
                        PrintCopySave(clsTools.ImageOpEnum.Save);
                }
                else if (e.ClickedItem.Text == clsStatic.TeeCaption(21))
                {
                    this.ContextMenuStrip.Close();
                    if (PrintCopySave != null)
                        PrintCopySave(clsTools.ImageOpEnum.PageSetup);
                }
                else if (e.ClickedItem.Text == clsStatic.TeeCaption(22))
                {
                    this.ContextMenuStrip.Close();
                    if (PrintCopySave != null)
                        PrintCopySave(clsTools.ImageOpEnum.Preview);
                }
            }


            /// <summary>
            /// In Cursor mode a left press picks and moves a cursor; in other modes it selects the
            /// clicked pen; base.OnMouseDown then lets ZedGraph handle zoom and pan.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left & CursorMode == CursorModes.Cursor)
                {
                    // Without a curve there is nothing to measure against, and base.OnMouseDown is
                    // skipped as well.
                    if (zed.CurveList.Count < 1)
                    {
                        return;
                    }

                    object nearestobj;
                    int index;
                    using (Graphics g = this.CreateGraphics())
                        zed.FindNearestObject(e.Location, g, out nearestobj, out index);

                    // A LineObj hit is a cursor line, which starts a drag; a LineItem hit is a
                    // curve, which jumps the closer cursor to the clicked point.
                    if (nearestobj != null)
                    {
                        if (nearestobj.GetType() == typeof(LineObj))
                        {
                            LineObj Line = (LineObj)nearestobj;
                            // While a trend runs unzoomed the red cursor follows the newest point,
                            // so grabbing it is refused and no drag starts.
                            if (Line == RedCursor.CLine)
                            {
                                //prevents moving the red cursor beyond the "live" trace unless the user is zooming
                                if (HisTrend.Running & zed.ZoomStack.Count == 0)
                                {
                                    return;
                                }
                                CurrentCursor = RedCursor;
                            }
                            else if (Line == BlueCursor.CLine)
                            {
                                CurrentCursor = BlueCursor;
                            }
                            // Also set when the hit line is neither cursor, in which case
                            // CurrentCursor keeps its previous cursor for the drag.
                            mouseDn = true;
                        }
                        else if (nearestobj.GetType() == typeof(LineItem))
                        {

                            // The point index from the hit curve is read against curve 0's points,
                            // so the pens are taken to share point indices.
                            IPointList points = zed.CurveList[0].Points;
                            mouseDn = true;

                            double DistanceRed;
                            double DistanceBlue;

                            // Example: red at X=50, blue at X=10, click at X=40 gives DistanceRed
                            // 10 and DistanceBlue 30, so red moves unless the trend runs unzoomed;
                            // ties go to blue.
                            DistanceRed = Math.Abs(points[RedCursor.PtIndex].X - points[index].X);
                            DistanceBlue = Math.Abs(points[BlueCursor.PtIndex].X - points[index].X);

                            if (DistanceRed < DistanceBlue)
                            {
                                //prevents moving the red cursor beyond the "live" trace unless the user is zooming
                                if (!(HisTrend.Running & zed.ZoomStack.Count == 0))
                                {
                                    CurrentCursor = RedCursor;
                                }
                                else
                                {
                                    CurrentCursor = BlueCursor;
                                }
                            }
                            else
                            {
                                CurrentCursor = BlueCursor;
                            }


                            // The cursor's Move receives a point index here; the drag in
                            // OnMouseMove uses an index as well.
                            CurrentCursor.Move(index);

                            if (CursorMove != null)
                                CursorMove(this, new EventArgs());

                            this.Invalidate();
                        }
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    object nearestobj;
                    int index;
                    using (Graphics g = this.CreateGraphics())
                        zed.FindNearestObject(e.Location, g, out nearestobj, out index);

                    if (nearestobj != null)
                    {
                        // Only curve hits count; the reported index is the curve's position, which
                        // matches the pen and Y axis index.
                        if (nearestobj.GetType() == typeof(LineItem))
                        {
                            LineItem Line = (LineItem)nearestobj;
                            if (PenSelect != null)
                                PenSelect(zed.CurveList.IndexOf(Line));
                        }
                    }
                }
                base.OnMouseDown(e);
            }

            /// <summary>
            /// While a cursor is being dragged, moves it to the data point matched to the mouse X
            /// and raises CursorMove.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (mouseDn)
                {
                    if (zed.CurveList.Count < 1)
                    {
                        return;
                    }

                    double x;
                    double y;
                    // Only the X value is used; y is discarded.
                    zed.ReverseTransform(e.Location, out x, out y);

                    // The binary search runs on curve 0, whose X values are taken to be in
                    // ascending order.
                    int index = GetNearestIndex(x);

                    CurrentCursor.Move(index);

                    if (CursorMove != null)
                        CursorMove(this, new EventArgs());

                    this.Invalidate();
                }
                base.OnMouseMove(e);
            }

            /// <summary>
            /// Ends any cursor drag before ZedGraph's own mouse-up handling.
            /// </summary>
            protected override void OnMouseUp(MouseEventArgs e)
            {
                mouseDn = false;
                base.OnMouseUp(e);
            }


            /// <summary>
            /// Returns 0 when curve 0 has no points; otherwise the Max passed on is Count, one past
            /// the last index.
            /// </summary>
            private int GetNearestIndex(double x)
            {

                if (zed.CurveList[0].Points.Count < 1)
                {
                    return 0;
                }

                return FindNearestIndex(x, 0, zed.CurveList[0].Points.Count, zed.CurveList[0].Points);
            }

            /// <summary>
            /// Binary search over ascending X: values outside the data clamp to the first or last
            /// index, otherwise a point at or next to x is returned. Example with X = 0,1,2,3,4 and
            /// x = 2.6: mid 2 has X 2 &lt; 2.6, so Min becomes 3, X[3] = 3 &gt;= 2.6 and 3 is
            /// returned; x = 1.4 gives mid 2 &gt; 1.4, Max 1, X[1] = 1 &lt;= 1.4, returning 1.
            /// </summary>
            private int FindNearestIndex(double x, int Min, int Max, IPointList Points)
            {
                if (x <= Points[0].X)
                {
                    return 0;
                }
                else if (x >= Points[Points.Count - 1].X)
                {
                    return Points.Count - 1;
                }
                // The clamps above mean x lies strictly inside the data range, so both neighbours
                // checked below exist.
                int mid = (Max + Min) / 2;
                if (Points[mid].X == x)
                {
                    return mid;
                }
                else if (Points[mid].X > x)
                {
                    // The point just left of mid is returned as soon as it is not beyond x.
                    Max = mid - 1;
                    if (Points[Max].X <= x)
                    {
                        return Max;
                    }
                    return FindNearestIndex(x, Min, Max, Points);

                }
                else
                {
                    // The point just right of mid is returned as soon as it reaches x.
                    Min = mid + 1;
                    if (Points[Min].X >= x)
                    {
                        return Min;
                    }
                    return FindNearestIndex(x, Min, Max, Points);
                }
            }

            /// <summary>
            /// After a zoom or unzoom, re-derives the X steps and labels, refreshes each visible Y
            /// axis and shows the Zoom marker only while the zoom stack is non-empty.
            /// </summary>
            private void zedControl_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
            {
                // get new range of X Axis
                XAxisStepUpdate();
                foreach (YAxis Y in zed.YAxisList)
                {
                    if (Y.IsVisible)
                    {
                        YAxisUpdate(Y);
                    }
                }

                // show/hide the XAxisText based on whether there is a zoom or not
                XAxisText.IsVisible = zed.ZoomStack.Count > 0;
            }

            /// <summary>
            /// Sets the chart rectangle by hand: 50*scaleFactor on the left, 15 at the top, 25 on
            /// the right, and at the bottom whatever the X axis, its title and its gap need.
            /// </summary>
            private void zedControl_SizeChanged(object sender, EventArgs e)
            {
                float xMargin = 15;
                float scaleFactor = zed.CalcScaleFactor();
                // Example at scaleFactor 1 on an 800x400 pane with XSpace 40: the chart becomes
                // (50, 15, 725, 345), since 800-25-50 = 725 and 400-40-15 = 345.
                float xAxisMargin = 50 * scaleFactor;

                float XSpace = 0;
                using (Graphics g = this.CreateGraphics())
                    zed.XAxis.CalcSpace(g, zed, scaleFactor, out XSpace);
                // Axis labels, title height and title gap are added, so DTFormat's larger gap
                // leaves room for the three-line date labels.
                XSpace += zed.XAxis.Title.FontSpec.GetHeight(scaleFactor);
                XSpace += zed.XAxis.Title.Gap * scaleFactor;
                // Elapsed-seconds mode has no title gap, so a fixed 10*scaleFactor is allowed
                // instead.
                if (!DTFormat)
                {
                    XSpace += 10 * scaleFactor;
                }

                float Width;
                float Height;
                RectangleF rec = zed.Rect;
                Width = rec.Width - 25 - xAxisMargin;
                Height = zed.Rect.Height - XSpace - xMargin;
                zed.Chart.Rect = new RectangleF(xAxisMargin, xMargin, Width, Height);
            }

            /// <summary>
            /// Advances the X window for a live trend and pins the red cursor to the newest point;
            /// needs at least one curve in CurveList and does nothing when curve 0 is empty or a
            /// zoom is active.
            /// </summary>
            public void XAxisScale()
            {
                // Make the X axis scale of the graph only =======
                //  according to max and min time  
                //  of the live trend (to ensure all points are visible)

                IPointList points = zed.CurveList[0].Points;

                int nPts = points.Count;
                if (nPts < 1)
                {
                    return;
                }

                // only change the X axis when there is no zoom
                if (zed.ZoomStack.Count != 0)
                {
                    return;
                }

                double t2 = 1;
                Scale scale = zed.XAxis.Scale;

                double xLast = points[nPts - 1].X;
                if (xLast < 0)
                {
                    xLast = 0;
                }
                // The current window width is kept, so the user's chosen span survives each
                // update.
                double timeSpan = (scale.Max - scale.Min);

                // A running trend never shows less than 10 seconds.
                if (timeSpan < 10 && HisTrend.Running)
                    timeSpan = 10;

                if (!Pan)
                {
                    // Example: span 100 and newest X 250 give Min 150.1 and Max 250.1, putting the
                    // newest point at 99.9% of the width.
                    scale.Min = xLast - 0.999 * timeSpan;
                    scale.Max = xLast + 0.001 * timeSpan;

                    XAxisStepUpdate();

                    if (XAxisScaleChange != null)
                        XAxisScaleChange(scale.Min, scale.Max);
                }
                else
                {
                    // In pan mode the window moves only once the newest point passes the right
                    // edge, then jumps forward by a whole span.
                    if (xLast > scale.Max)
                    {
                        // Fraction of the old window where the previous trace ended; it stays 1
                        // when no jump happens.
                        t2 = (lastxmax - scale.Min) / (scale.Max - scale.Min);

                        scale.Min = scale.Max;
                        scale.Max = scale.Max + timeSpan;

                        XAxisStepUpdate();
                        if (XAxisScaleChange != null)
                            XAxisScaleChange(scale.Min, scale.Max);
                    }
                }

                // Keeps the red cursor on the live end of the data.
                RedCursor.Move(nPts - 1);

                // Remembered for the t2 fraction on the next jump.
                lastxmax = xLast;

                // Outside pan mode, or whenever cursors are shown, the whole control is repainted;
                // in pan mode only three strips are invalidated.
                if (!Pan | this.CursorMode == CursorModes.Cursor)
                {
                    this.Invalidate();
                }
                else
                {
                    RectangleF r1 = zed.Chart.Rect;
                    RectangleF r2 = zed.Rect;
                    Rectangle r3 = new Rectangle(
                        (int)r2.X,
                        (int)r1.Y + (int)r1.Height,
                        (int)r2.Width,
                        (int)(r2.Height - r1.Height));
                    //Adjust X-axis display
                    this.Invalidate(r3);
                    Rectangle r4 = new Rectangle(
                        (int)(r1.X + t2 * r1.Width),
                        (int)r2.Y,
                        (int)(r2.Right - r1.Right),
                        (int)r2.Height);
                    //Free up room for new curves
                    this.Invalidate(r4);

                    Rectangle r5;
                    // Example: window 100 to 200, newest X 150, chart width 600 gives t3 = 0.5 and
                    // W = 303 pixels from the chart's left edge.
                    double t3 = (xLast - scale.Min) / (scale.Max - scale.Min);
                    double W = (t3 * r1.Width) + 3;
                    r5 = new Rectangle(
                        (int)r1.X,
                        (int)r1.Y,
                        (int)W,
                        (int)r1.Height);
                    // Erase the tail of plot curves
                    this.Invalidate(r5);
                }
            }

            /// <summary>
            /// Fits the X window to all data in curve 0; with no curve or no points the default 0
            /// to 200 seconds is used, and each path raises XAxisScaleChange and repaints.
            /// </summary>
            public void XAutoScale()
            {
                // Set the X scale to cover the complete = = = =
                // live/history trend

                Scale scale = zed.XAxis.Scale;

                double DateMin = 0;

                double DateMax = 200;

                if (zed.CurveList.Count < 1)
                {
                    scale.Min = DateMin;
                    scale.Max = DateMax;
                    XAxisStepUpdate();
                    if (XAxisScaleChange != null)
                        XAxisScaleChange(scale.Min, scale.Max);

                    this.Invalidate();
                    return;
                }

                IPointList points = zed.CurveList[0].Points;

                // Negative first X values are clamped to 0 for the window start.
                if (points.Count > 0)
                {
                    DateMin = points[0].X;
                    DateMin = Math.Max(DateMin, 0);
                    DateMax = points[points.Count - 1].X;
                }
                else
                {
                    scale.Min = DateMin;
                    scale.Max = DateMax;
                    XAxisStepUpdate();
                    if (XAxisScaleChange != null)
                        XAxisScaleChange(scale.Min, scale.Max);

                    this.Invalidate();
                    return;
                }


                // Paused views and pan mode round outward to whole seconds around the first and
                // last points.
                if (Pan || !HisTrend.Running)
                {
                    scale.Min = Math.Floor(DateMin);
                    scale.Max = Math.Ceiling(DateMax);
                }
                else
                {
                    // Live, non-pan view: 0.2% headroom after the newest point, and at least a
                    // 60-second window. Example: data 0 to 30 gives Max 30.06 and Min -30.
                    scale.Max = DateMax + 2.0 / 1000.0 * (DateMax - DateMin);

                    if (DateMax - DateMin < 60)
                    {
                        DateMin = DateMax - 60;
                    }
                    scale.Min = DateMin;
                }
                // A running trend in pan mode gets 60 more seconds on the right, so new points
                // have room before the next jump.
                if (HisTrend.Running & Pan)
                {
                    scale.Max = scale.Max + 60;  //Add 1 Minute to horizon
                }
                XAxisStepUpdate();

                if (XAxisScaleChange != null)
                    XAxisScaleChange(scale.Min, scale.Max);

                this.Invalidate();
            }

            /// <summary>
            /// Re-derives X steps, label formats, date labels and out-of-view cursors from the
            /// current X range; call it whenever the range changes.
            /// </summary>
            public void XAxisStepUpdate()
            {
                // Update the xAxis scale steps of the graph=======
                // according to the change of the xAxis

                Scale scale = zed.XAxis.Scale;

                // Each Y axis crosses just right of the X minimum, which keeps it at the chart's
                // left edge.
                foreach (YAxis Y in zed.YAxisList)
                
                {
                    Y.Cross = scale.Min + 0.001;
                }

                {
                    double xMax = scale.Max;
                    double xMin = scale.Min;
                    double timeSpan = xMax - xMin;
                    // Ten major steps starting exactly at Min, which is why there are eleven date
                    // labels.
                    scale.MajorStep = timeSpan / 10.0;
                    scale.BaseTic = xMin;
                    // Decimals grow as the span shrinks. Example: span 50 gives step 5 and format
                    // "0.0"; span 0.5 gives "0.000".
                    if (timeSpan > 100)
                    {
                        scale.Format = "0";
                    }
                    else if (timeSpan > 10)
                    {
                        scale.Format = "0.0";
                    }
                    else if (timeSpan > 1)
                    {
                        scale.Format = "0.00";
                    }
                    else
                    {
                        scale.Format = "0.000";
                    }

                    // Each label is StartTime plus the tick's X in seconds, written as time, date
                    // and milliseconds on three lines.
                    if (DTFormat)
                    {
                        for (int i = 0; i <= 10; i++)
                        {
                            // Get the i'th Date of the axis steps
                            double d1 = i * timeSpan / 10.0 + zed.XAxis.Scale.Min;

                            // Render the i'th Date
                            DateTime d = HisTrend.StartTime;
                            DateTime t = d.AddSeconds(d1);

                            // update the text under the Axis

                            XAxisTicks[i].Text =
                                t.ToString("HH:mm:ss") +
                                ".\n" +
                                t.ToString("dd-MMM-yyyy") + "\n" +
                                t.Millisecond;
                        }
                    }

                    //Move the X and Y cursors into place
                    if (this.CursorMode == CursorModes.Cursor)
                    {
                        // Cursor mode needs a curve here; a cursor outside the window is brought
                        // back just inside its nearer edge.
                        IPointList points = zed.CurveList[0].Points;
                        // Blue is pulled to ceiling(Min*1.001) and red to floor(Max*0.999), both
                        // passed to Move as X values.
                        if (points[BlueCursor.PtIndex].X < scale.Min | points[BlueCursor.PtIndex].X > scale.Max)
                            BlueCursor.Move(Math.Ceiling(scale.Min * 1.001));

                        if (points[RedCursor.PtIndex].X < scale.Min | points[RedCursor.PtIndex].X > scale.Max)
                            RedCursor.Move(Math.Floor(scale.Max * 0.999));
                    }

                }

            }

            /// <summary>
            /// Appends a hidden Y axis for one pen, with min, max, step and format all set by hand
            /// and only the magnitude left to ZedGraph; the title takes the pen colour.
            /// </summary>
            private void XYAxisInit(clsPenSetup1405 Pen)
            {
                YAxis YAx = new YAxis(Pen.Label);
                YAx.IsVisible = false;
                YAx.Title.IsOmitMag = false;
                YAx.Title.FontSpec.Size = 8;
                YAx.Scale.FontSpec.Size = 8;
                YAx.Scale.MaxAuto = false;
                YAx.Scale.MinAuto = false;
                // Automatic magnitude means large ranges are shown with a scaled exponent, and
                // YAxisUpdate reads that Mag to build the format.
                YAx.Scale.MagAuto = true;

                YAx.Scale.MajorStepAuto = false;
                YAx.Scale.MinorStepAuto = false;
                YAx.Scale.FormatAuto = false;

                YAx.MajorGrid.IsVisible = true;
                YAx.MajorGrid.PenWidth = 0.5f;
                YAx.MajorGrid.IsZeroLine = false;
                YAx.MinorTic.IsAllTics = false;
                YAx.MajorTic.IsInside = false;
                YAx.MajorTic.IsOpposite = false;
                YAx.Title.FontSpec.FontColor = Pen.LinePen.Color;
                YAx.Color = fc;
                YAx.MajorGrid.Color = fc;
                YAx.MajorTic.Color = fc;
                YAx.Scale.FontSpec.FontColor = fc;

                // Appended at the end so its index equals the index of the curve added right after
                // it.
                zed.YAxisList.Add(YAx);
            }

            /// <summary>
            /// Sets the range of Y axis i and refreshes its steps and both cursors' Y readouts; an
            /// index with no axis is ignored.
            /// </summary>
            public void YAxisScale(int i, double Min, double Max)
            {
                if (zed.YAxisList.Count <= i)
                {
                    return;
                }

                YAxis YAx = zed.YAxisList[i];

                YAx.Scale.Max = Max;
                YAx.Scale.Min = Min;

                YAxisUpdate(YAx);

                // The cursors are null until Init, so YAxisScale can run before them.
                if (RedCursor != null)
                    RedCursor.UpdateY();

                if (BlueCursor != null)
                    BlueCursor.UpdateY();

            }

            /// <summary>
            /// Ten major steps from Min and a label format built from the step size; a running
            /// trend then redraws through XAxisScale, a stopped one fully.
            /// </summary>
            private void YAxisUpdate(YAxis YAx)
            {
                YAx.Scale.MajorStep = (YAx.Scale.Max - YAx.Scale.Min) / 10.0;
                YAx.Scale.BaseTic = YAx.Scale.Min;
                // AxisChange runs before the format is built so that Scale.Mag holds the magnitude
                // ZedGraph chose. Example: range 0 to 5000 gives step 500, and with Mag 3
                // NumFormat receives 100*500/1000 = 50.
                this.AxisChange();
                YAx.Scale.Format = clsTools.NumFormat(100.0 * YAx.Scale.MajorStep / Math.Pow(10, YAx.Scale.Mag));

                // When running, only the strip left of the chart is invalidated here, since
                // XAxisScale handles the rest of the repaint.
                if (HisTrend.Running)
                {
                    Rectangle r1 = new Rectangle(
                        0,
                        0,
                        (int)zed.Chart.Rect.X,
                        this.Height);
                    this.Invalidate(r1);
                    XAxisScale();
                }
                else
                {
                    this.Invalidate();
                }
            }

            /// <summary>
            /// Shows only the Y axis at Index, whose curve shares that index, refreshes it and the
            /// cursors, then flashes the curve; Index must be a valid axis index.
            /// </summary>
            public void YAxisSelect(int Index)
            {
                //Changes the visible properties of the YAxes
                //Only the Index axis will be visible and active

                if (zed.CurveList.Count < 1)
                {
                    return;
                }

                // Every axis is hidden first, so exactly one remains visible.
                foreach (YAxis Y in zed.YAxisList)
                {
                    Y.IsVisible = false;
                }

                zed.YAxisList[Index].IsVisible = true;
                zed.YAxisList[Index].Cross = zed.XAxis.Scale.Min + 0.0001;

                YAxisUpdate(zed.YAxisList[Index]);

                if (RedCursor != null)
                    RedCursor.UpdateY();
                if (BlueCursor != null)
                    BlueCursor.UpdateY();
                HilightLine();
            }

            /// <summary>
            /// Flashes the selected curve on a BackgroundWorker, so the ~1 second animation does
            /// not block the caller; nothing happens while the control is hidden.
            /// </summary>
            public void HilightLine()
            {
                if (Visible)
                {
                    System.ComponentModel.BackgroundWorker oWorker = new System.ComponentModel.BackgroundWorker();

                    oWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(HilightLine);
                    oWorker.RunWorkerAsync();
                }
            }
            /// <summary>
            /// Runs on the worker: finds the curve matching the first visible Y axis, widens its
            /// line by 2 and narrows it 0.1 every 50 ms, about 20 steps.
            /// </summary>
            private void HilightLine(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                // If no axis is visible, Index ends at the axis count and the check below ends the
                // flash.
                int Index = 0;
                foreach (YAxis Y in zed.YAxisList)
                {
                    if (Y.IsVisible)
                        break;
                    Index = Index + 1;
                }

                if (Index >= zed.CurveList.Count)
                {
                    return;
                }

                LineItem Line = (LineItem)zed.CurveList[Index];
                // Locking the LineItem makes a second flash of the same curve wait until the first
                // has restored its width.
                lock (Line)
                {
                    float Width = Line.Line.Width;
                    Line.Line.Width = Line.Line.Width + 2;

                    // A running trend is repainted by its own updates, so only a stopped chart is
                    // invalidated here.
                    if (!HisTrend.Running)
                    {
                        this.Invalidate();
                    }

                    while (Line.Line.Width > Width)
                    {
                        System.Threading.Thread.Sleep(50);
                        Line.Line.Width = Line.Line.Width - 0.1f;

                        if (!HisTrend.Running)
                        {
                            this.Invalidate();
                        }
                    }

                    // Restores the exact starting width, since repeated float steps of 0.1 can end
                    // slightly below it.
                    Line.Line.Width = Width;
                    if (!HisTrend.Running)
                    {
                        this.Invalidate();
                    }
                }
            }

            /// <summary>
            /// Moves the current cursor one step in the given direction, raises CursorMove and
            /// repaints.
            /// </summary>
            public void CursorStep(bool Up)
            {
                CurrentCursor.Increment(Up);

                if (CursorMove != null)
                    CursorMove(this, new EventArgs());

                this.Invalidate();
            }

            /// <summary>
            /// Shows or hides both cursors and places them inside the visible window; zooming is
            /// disabled while they show, and any exception inside is caught and dropped.
            /// </summary>
            public void ShowCursor(bool Show)
            {
                try
                {
                    if (zed.CurveList.Count < 1)
                    {
                        return;
                    }

                    // With no points to stand on, the cursors are hidden whatever was asked.
                    if (zed.CurveList[0].Points.Count < 1)
                    {
                        Show = false;
                    }

                    this.IsEnableZoom = !Show;

                    BlueCursor.CLine.IsVisible = Show;
                    // The red cursor stays visible on a running trend as the live marker.
                    RedCursor.CLine.IsVisible = Show | HisTrend.Running;

                    if (Show)
                    {
                        // Blue goes to the later of the first point and 10% into the window.
                        // Example: window 0 to 100 with data from 5 to 80 puts blue at 10.
                        BlueCursor.Move(Math.Max(zed.CurveList[0].Points[0].X,
                                                  zed.XAxis.Scale.Min + 0.1 * (zed.XAxis.Scale.Max - zed.XAxis.Scale.Min)));

                        // While a trend runs live, unpaused and unzoomed, red is left where
                        // XAxisScale puts it, on the newest point; otherwise it goes to the
                        // earlier of the last point and 90% into the window, 80 in the example.
                        if (!(HisTrend.Running) || HisTrend.Paused || zed.ZoomStack.Count > 0)
                        {
                            RedCursor.Move(Math.Min(zed.CurveList[0].Points[zed.CurveList[0].NPts - 1].X,
                                                     zed.XAxis.Scale.Min + 0.9 * (zed.XAxis.Scale.Max - zed.XAxis.Scale.Min)));
                        }
                        // Thick when it is a draggable cursor, thin when it only marks the live
                        // end.
                        RedCursor.CLine.Line.Width = 3;
                    }
                    else
                    {
                        RedCursor.CLine.Line.Width = 1;
                    }

                    // Dragging and CursorStep start from the red cursor after every show or hide.
                    CurrentCursor = RedCursor;
                }
                catch
                {
                }

                // Reached after a caught exception too, but not on the early return for an empty
                // curve list.
                this.Invalidate();
            }

            #endregion
        }
    }
}
