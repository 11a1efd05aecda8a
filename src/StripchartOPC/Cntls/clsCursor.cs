using System;
using System.Drawing;
using StripchartOPC.Apps;
using StripchartOPC.Tools;
using ZedGraph;

namespace StripchartOPC.Cntls
{
    /// <summary>
    ///     Class to wrap a LineObj as a cursor
    /// </summary>
    public class clsCursor
    {
        private int m_PtIndex;

        /// <summary>
        ///     Line object
        /// </summary>
        public LineObj CLine;

        /// <summary>
        ///     Name assigned
        /// </summary>
        public string Name;

        private readonly GraphPane h_Pane;
        private clsData1405 h_Data;

        /// <summary>
        ///     Index of associated curve and data point
        ///     Note that for the select cursor, this will be the 
        ///     GrObject location
        /// </summary>
        public int PtIndex
        {
            get
            {
                // Reading this resets the stored index to 0 when it is past the end of the first
                // run pen's points, so the getter can change state.
                if (m_PtIndex >= h_Data.GetRunPens()[0].Points.Count)
                    m_PtIndex = 0;
                return m_PtIndex;
            }

            set { m_PtIndex = value; }
        }
                   

        /// <summary>
        ///     Constructor for the cursor object
        /// </summary>
        public clsCursor()
        {
            //	Lines to mark the vertical cursor location in the grid
            //	and show curve values
            CLine = new LineObj();
        }


        /// <summary>
        ///     Constructor for the cursor line object
        /// </summary>
        public clsCursor(clsData1405 Data, GraphPane Pane, Color CursorColor)
        {
            //	Lines to mark the vertical cursor location in the grid
            //	and show curve values
            CLine = new LineObj();
            
            //	Store pointers
            h_Pane = Pane;
            h_Data = Data;

            //	Setup the line
            CLine = new LineObj(CursorColor, 0, 0, 0, 0) {IsClippedToChartRect = true};
            h_Pane.GraphObjList.Add(CLine);
            // Keeps the cursor drawn over the curves.
            CLine.ZOrder = ZOrder.A_InFront;
        }

        /// <summary>
        ///     Convert specified value into scaled 100 presentation on Y axis 0
        /// </summary>
        public double ConvertScale(double Y, int Index)
        {
            //	Get scaling values
            var Min = h_Pane.YAxisList[Index].Scale.Min;
            var Max = h_Pane.YAxisList[Index].Scale.Max;

            //	Scale into a fraction
            var value = (Y - Min) / (Max - Min);

            //	And return
            //	Convert into Eng Units on 0 axis
            Min = h_Pane.YAxisList[0].Scale.Min;
            Max = h_Pane.YAxisList[0].Scale.Max;
            value = value * (Max - Min) + Min;

            return value;
        }


        /// <summary>
        ///     Move cursor and update data
        /// </summary>
        public void Move(int Index)
        {
            PtIndex = Index;
            var Pens = h_Data.GetRunPens();

            var XOffs = 0.0;
            // With no pens or an out-of-range index, the cursor is placed at X = 0 and no pen
            // values change.
            if (Pens.Count > 0 && (PtIndex < Pens[0].Points.Count && PtIndex >= 0))
            {
                XOffs = Pens[0].Points[PtIndex].X;
                //	Update the data table
                foreach (var pen in Pens)
                    if (CLine.Line.Color == Color.Red)
                        pen.EUValue = pen.Points[m_PtIndex].Y;
                    else
                        pen.ValueBlue = clsTools.FormatNum(pen.Points[m_PtIndex].Y);
            }

            CLine.Location.X = XOffs;

            //	Get values
            UpdateY();
        }


        public void Move(double x)
        {
            //	Get the offset in time for the specified X coordinate
            //	Find the index of the point that is closest
            m_PtIndex = ClosestPointIndex(x, 0, h_Pane.CurveList[0].Points.Count - 1, h_Pane.CurveList[0].Points);

            //	Move
            Move(m_PtIndex);
        }


        /// <summary>
        ///     Perform a binary search to find the data point that has the
        ///     closest value to the specified value X
        /// </summary>
        private int ClosestPointIndex(double X, int Low, int High, IPointList Pts)
        {
            //	If specified value is smaller than first or larger than last
            //	return those
            if (X <= Pts[0].X)
                return 0;
            // These two end checks mean the narrowed bound below always stays within 0 to Count -
            // 1. Points must be in ascending X order.
            if (X >= Pts[Pts.Count - 1].X)
                return Pts.Count - 1;

            var MidIdx = (High + Low) / 2;
            if (Pts[MidIdx].X == X)
                return MidIdx;

            if (Pts[MidIdx].X > X)
            {
                High = MidIdx - 1;
                // Stops when the new bound lies on the other side of X and returns whichever of it
                // and MidIdx is nearer to X.
                return Pts[High].X <= X ? (X - Pts[High].X <= Pts[MidIdx].X - X ? High : MidIdx) : ClosestPointIndex(X, Low, High, Pts);
            }

            Low = MidIdx + 1;
            return Pts[Low].X >= X ? (Pts[Low].X - X < X - Pts[MidIdx].X ? Low : MidIdx) : ClosestPointIndex(X, Low, High, Pts);
        }

        /// <summary>
        ///     Update the Y location from the pane
        /// </summary>
        public void UpdateY()
        {
            if (!CLine.IsVisible) return;

            //	Get values
            var Min = h_Pane.YAxisList[0].Scale.Min;
            var Max = h_Pane.YAxisList[0].Scale.Max;

            // The line extends 50 axis ranges above and below the visible range so it spans the
            // plot at any zoom; clipping trims it. For Min 0 and Max 100, Y1 is -5000 and Height
            // is 10000.
            CLine.Location.Y1 = Min - 50 * (Max - Min);
            CLine.Location.Height = 100 * (Max - Min);
        }


        /// <summary>
        ///     Up arrow key pressed while selecting this cursor
        /// </summary>
        public void Increment(bool Up)
        {
            if (Up)
            {
                // Stops at the last point, so stepping past the end does nothing.
                if (m_PtIndex < h_Pane.CurveList[0].Points.Count - 1)
                    Move(m_PtIndex + 1);
            }
            else if (m_PtIndex > 0)
            {
                Move(m_PtIndex - 1);
            }
        }
    }
}
