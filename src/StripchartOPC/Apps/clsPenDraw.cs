/*
 * Holds a pen's colour, width and dash style, builds a GDI+ Pen from them, and reads or writes
 * them as a fixed 60-byte record in a stream. Save and Open use the same layout, so records
 * written one after another are read back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace StripchartOPC.Apps
{
    public class clsPenDraw
    {
        private Color m_PenColor;
        private float m_PenWidth;
        private DashStyle m_DashStyle;

        public Color Color
        {
            get { return m_PenColor; }
            set { m_PenColor = value; }
        }
        public float Width
        {
            get { return m_PenWidth; }
            set { m_PenWidth = value; }
        }
        public DashStyle DashStyle
        {
            get { return m_DashStyle; }
            set { m_DashStyle = value; }
        }

        #region Constructors

        public clsPenDraw()
        {
            Color = Color.Black;
            Width = 2.0f;
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }
        public clsPenDraw(Color color, float width)
        {
            Color = color;
            Width = width;
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        #endregion

        public Pen GetPen()
        {
            Pen p = new Pen(Color, Width);
            p.DashStyle = DashStyle;
            return p;
        }

        /// <summary>
        /// Gives "ARGB|width|dash number". Black, width 2 and solid give "-16777216|2|0".
        /// </summary>
        public override string ToString()
        {
            string str = Color.ToArgb() + "|";
            str += Width + "|";
            str += (int)DashStyle;
            return str;
        }
        /// <summary>
        /// Reads the next 60 bytes from the caller's stream and leaves the stream open, positioned
        /// after the record. Bytes 0 to 3 hold the ARGB colour, 4 to 7 the width, and 8 to 27 the
        /// dash style name in UTF-8 padded with zero bytes, which TrimEnd removes. At the end of
        /// the stream fewer bytes come back, and the decoding calls throw.
        /// </summary>
        public static clsPenDraw Open(FileStream fstream)
        {
            clsPenDraw pendraw = null;
            string dashName;
            pendraw = new clsPenDraw();
            BinaryReader BinStreamReader = new BinaryReader(fstream);

            byte[] buffer = new byte[60];
            buffer = BinStreamReader.ReadBytes(60);
            pendraw.Color = Color.FromArgb(BitConverter.ToInt32(buffer, 0));
            pendraw.Width = BitConverter.ToSingle(buffer, 4);
            dashName = Encoding.UTF8.GetString(buffer, 8, 20).TrimEnd(char.MinValue);
            // A name that matches none of the four styles checked here, including "DashDot" itself
            // and "Custom", yields DashDot.
            if (dashName == DashStyle.Solid.ToString()) { pendraw.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid; return pendraw; }
            if (dashName == DashStyle.Dash.ToString()) { pendraw.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; return pendraw; }
            if (dashName == DashStyle.Dot.ToString()) { pendraw.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot; return pendraw; }
            if (dashName == DashStyle.DashDotDot.ToString()) { pendraw.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot; return pendraw; }
            pendraw.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot; return pendraw;
        }
        /// <summary>
        /// Writes the same 60-byte layout, and bytes after the dash name stay zero. Numbers are in
        /// BitConverter's machine byte order, which matches Open on the same kind of machine.
        /// </summary>
        public void Save(FileStream fstream)
        {
            BinaryWriter BinStreamWriter = new BinaryWriter(fstream);
            byte[] buffer = new byte[60];
            BitConverter.GetBytes(Color.ToArgb()).CopyTo(buffer, 0);
            BitConverter.GetBytes(Width).CopyTo(buffer, 4);
            Encoding.UTF8.GetBytes(DashStyle.ToString()).CopyTo(buffer, 8);
            BinStreamWriter.Write(buffer);
        }
    }
}
