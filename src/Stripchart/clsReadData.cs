/*
 * Reads a chart file in the version 1300 layout and turns it into the current clsData1405 model.
 * The file is a sequence of BinaryFormatter objects read in a fixed order through Binder1300,
 * which builds only the listed chart types. clsPenSetup and clsPenLine hold each old pen, and
 * clsTrendData holds its points. Read1300 reads them all, then calls ConvertNew for each pen,
 * which maps styles and triggers to the new enums and attaches that pen's points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZedGraph;

namespace Stripchart
{
    /// <summary>
    /// Line style of an old pen. DashStyle is a number that ConvertNew maps: 0 to Solid, 1 to Dash,
    /// 2 to Dot, and any other value to DashDot.
    /// </summary>
    [Serializable()]
    public class clsPenLine : ICloneable
    {
        public System.Drawing.Color Color { get { return _color; } set { _color = value; } }
        public float Width { get { return _theWidth; } set { _theWidth = value; } }
        public int DashStyle { get { return _dashstyle; } set { _dashstyle = value; } }
        private System.Drawing.Color _color;
        private float _theWidth;
        private int _dashstyle;

        public clsPenLine()
        {
        }

        /// <summary>
        /// All fields are value types, so the memberwise copy shares no state with the original.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// One pen as stored in the old file. Value is in engineering units, and ConvertNew scales it
    /// back to raw.
    /// </summary>
    [Serializable()]
    public class clsPenSetup
    {
        public string Tag { get { return _penTag; } set { _penTag = value; } }
        public string Label { get { return _penLabel; } set { _penLabel = value; } }
        public double euLo { get { return _euLo; } set { _euLo = value; } }
        public double euHi { get { return _euHi; } set { _euHi = value; } }
        public double dataLo { get { return _dataLo; } set { _dataLo = value; } }
        public double dataHi { get { return _dataHi; } set { _dataHi = value; } }
        public double plotLo { get { return _plotLo; } set { _plotLo = value; } }
        public double plotHi { get { return _plotHi; } set { _plotHi = value; } }
        public double Value { get { return _Value; } set { _Value = value; } }
        public clsPenLine penLine { get { return _penLine; } set { _penLine = value; } }
        public bool penEnable { get { return _penEnable; } set { _penEnable = value; } }
        public string Trigger { get { return _Trigger; } set { _Trigger = value; } }
        public double trigval { get { return _trigval; } set { _trigval = value; } }
        private string _penTag;
        private string _penLabel;
        private Double _euLo;
        private Double _euHi;
        private Double _dataLo;
        private Double _dataHi;
        private Double _plotLo;
        private Double _plotHi;
        private Double _Value; //current EU value
        private clsPenLine _penLine;
        private bool _penEnable;
        private string _Trigger;
        private double _trigval;

        public clsPenSetup()
        {
        }

        /// <summary>
        /// Builds the new pen from this one. Points are read only when the pen is enabled, so
        /// Points may be null for a disabled pen. Trigger must not be null.
        /// </summary>
        public StripchartOPC.Apps.clsPenSetup1405 ConvertNew(StripchartOPC.Apps.clsData1405 Data, RollingPointPairList Points)
        {
            StripchartOPC.Apps.clsPenSetup1405 Pen = new StripchartOPC.Apps.clsPenSetup1405(Data, 0);
            Pen._DataHi = this.dataHi;
            Pen._DataLo = this.dataLo;
            Pen._EUHi = this.euHi;
            Pen._EULo = this.euLo;
            Pen.Enable = this.penEnable;
            Pen.Label = this.Label;
            Pen.LinePen.Color = this.penLine.Color;
            if (this.penLine.DashStyle == 0)
            {
                Pen.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            }
            else if (this.penLine.DashStyle == 1)
            {
                Pen.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            }
            else if (this.penLine.DashStyle == 2)
            {
                Pen.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            }
            else
            {
                Pen.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            }
            Pen.LinePen.Width = this.penLine.Width;
            Pen.PlotHid = this.plotHi;
            Pen.PlotLod = this.plotLo;
            if (this.penEnable)
            {
                for (int i = 0; i < Points.Count; i++)
                {
                    Pen.Points.Add(Points[i]);
                }
            }
            Pen.Tag = this.Tag;

            // Triggers shorter than five characters, such as an empty string or "None", give no
            // trigger. Exactly "Rising" gives Rising, and every other text, "Falling" included,
            // gives Falling.
            if (Trigger.Length < 5)
            {
                Pen.TriggerType = StripchartOPC.Apps.clsPenSetup1405.enumTriggerType.None;
            }
            else if (Trigger == "Rising")
            {
                Pen.TriggerType = StripchartOPC.Apps.clsPenSetup1405.enumTriggerType.Rising;
            }
            else
            {
                Pen.TriggerType = StripchartOPC.Apps.clsPenSetup1405.enumTriggerType.Falling;
            }

            Pen.TriggerValue = this.trigval.ToString();

            // Inverts the engineering-unit scaling. With EU 0 to 100, data 4 to 20 and Value 50,
            // the raw value is 50/100*16+4 = 12. If euHi equals euLo, the division gives infinity
            // or NaN.
            Pen.RawValue = (this.Value - this.euLo) / (this.euHi - this.euLo) * (this.dataHi - this.dataLo) + this.dataLo;
            return Pen;
        }
    }

    /// <summary>
    /// Trend points of one enabled pen, in engineering units and in raw form. Each list holds up to
    /// 50000 points.
    /// </summary>
    [Serializable()]
    public class clsTrendData
    {
        public RollingPointPairList EUData;
        public RollingPointPairList RawData;
        public clsPenSetup penSetup;

        public clsTrendData()
        {
            EUData = new RollingPointPairList(50000);
            RawData = new RollingPointPairList(50000);
        }
    }

    /// <summary>
    /// Binds only the types that a version 1300 file holds; any other type named in the file is
    /// refused, so reading a file cannot build objects of other types. As the formatter's own
    /// binding does, it ignores the version, culture and key of each assembly.
    /// </summary>
    public class Binder1300 : SerializationBinder
    {
        private static readonly Type[] Allowed = { typeof(Double), typeof(DateTime), typeof(List<clsPenSetup>),
            typeof(List<clsTrendData>), typeof(clsPenSetup), typeof(clsPenLine), typeof(clsTrendData),
            typeof(RollingPointPairList), typeof(PointPair), typeof(System.Drawing.Color),
            typeof(clsPenSetup[]), typeof(clsTrendData[]), typeof(PointPair[]) };

        /// <summary>
        /// Matches the full type name with assembly details stripped, plus the simple assembly
        /// name. A name that matches no entry throws SerializationException, which the catch in
        /// Read1300 turns into an error message.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type t in Allowed)
            {
                if (Bare(t.FullName) == Bare(typeName) && t.Assembly.GetName().Name == new System.Reflection.AssemblyName(assemblyName).Name)
                    return t;
            }
            throw new SerializationException("The file holds a type that a chart file does not: " + typeName);
        }

        private static string Bare(string name)
        {
            // Removes each ", Version=", ", Culture=" and ", PublicKeyToken=" part up to the next
            // comma or closing bracket. Argument names inside a generic name such as List`1[[...]]
            // are stripped as well.
            return Regex.Replace(name, @", (Version|Culture|PublicKeyToken)=[^,\]]*", "");
        }
    }

    public class ReadConvert1300
    {
        /// <summary>
        /// Fills Data from the file and returns true, or shows the error in a message box and
        /// returns false. Data is reset by New before reading, so after a failure it holds only
        /// what was read up to the error.
        /// </summary>
        static public bool Read1300(ref StripchartOPC.Apps.clsData1405 Data, string filename)
        {
            List<clsPenSetup> Pens = new List<clsPenSetup>();
            List<clsTrendData> TrendData = new List<clsTrendData>();

            Data.New();
            // The file's pens replace the blank pens New made, as in the .st3 reader.
            Data.Pens.Clear();
            // The stream is opened before the try, so a missing or locked file throws to the
            // caller instead of showing the message box.
            FileStream fs = File.Open(filename, FileMode.Open);
            BinaryFormatter binStream = new BinaryFormatter();
            binStream.Binder = new Binder1300();
            try
            {
                // The reads must keep the order in which the file wrote its objects. A cast fails
                // if the next object has another type, and that exception ends the read through
                // the catch.
                Data.OPCServer = (String)binStream.Deserialize(fs);
                Data.Host.Domain = (String)binStream.Deserialize(fs);
                Data.Host.HostName = (String)binStream.Deserialize(fs);
                Data.Host.UserName = (String)binStream.Deserialize(fs);
                Data.Host.Password = (String)binStream.Deserialize(fs);
                String sscan = (String)binStream.Deserialize(fs);
                // Scan is stored as text and parsed. Duration and pre-trigger are doubles
                // truncated toward zero, so 12.9 becomes 12.
                Data.Scan = int.Parse(sscan);
                Double dDur = (Double)binStream.Deserialize(fs);
                Data.Duration = (int)dDur;
                Double dPre = (Double)binStream.Deserialize(fs);
                Data.PreTrigger = (int)dPre;
                Data.StartTime = (DateTime)binStream.Deserialize(fs);
                Pens = (List<clsPenSetup>)binStream.Deserialize(fs);
                TrendData = (List<clsTrendData>)binStream.Deserialize(fs);
                fs.Close();
                StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.Maximum = Pens.Count;

                int count = 0;
                // count indexes TrendData and moves past enabled pens only. For pens that are
                // enabled, disabled and enabled, the first and third take entries 0 and 1.
                foreach (clsPenSetup cPen in Pens)
                {
                    // Only enabled pens have trend entries, and ConvertNew takes points only for them.
                    RollingPointPairList rPoints = cPen.penEnable ? new RollingPointPairList(TrendData[count].EUData) : null;
                    Data.Pens.Add(cPen.ConvertNew(Data, rPoints));
                    //Need to add all points associated with a given pen, i.e. the one with the same count, then increment count
                    if (cPen.penEnable)
                    {
                        count++;
                    }
                    StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.PerformStep();
                }

                // A Data.Count below 10 is raised to 50000, the same figure as the capacity of the
                // old trend lists.
                if (Data.Count < 10) { Data.Count = 50000; }
                Data.Running = false;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure inside the try shows the full exception text and closes the stream
                // before returning false.
                string sMessage;
                sMessage = "Error opening file - Old file format.\r\n";
                sMessage += ex.ToString() + "\r\n";
                MessageBox.Show(sMessage, "Error Opening File", MessageBoxButtons.OK);
                fs.Close();
                return false;
            }
        }
    }
}
