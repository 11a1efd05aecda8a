/*
 * Provides a tool window that edits one pen's color, width and dash style, and rebuilds its
 * preview images after each change. Init stores the pen setup and data object, then redraws the
 * color swatch, the pattern sample and both owner-drawn lists from the pen's current values. Each
 * edit handler writes the new value into the pen, calls Init again and raises LineChange. One
 * instance is shared through a static field, and closing only hides it, so Init must run before
 * any handler reads the stored pen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using StripchartOPC.Apps;
using StripchartOPC.Cntls;
using System.Drawing.Drawing2D;

namespace StripchartOPC.clsForms
{
    public class clsfrmLinePick : Form
    {
        /// <summary>
        /// Shared instance, created once; because OnClosing cancels the close, this same form is
        /// shown and hidden again and again.
        /// </summary>
        public static clsfrmLinePick frmLinePick = new clsfrmLinePick();

        /// <summary>
        /// Raised after every color, width or dash change so listeners can redraw with the updated
        /// pen.
        /// </summary>
        public event EventHandler LineChange;

        private clsPenSetup1405 penSetup;
        private clsData1405 data;

        public clsfrmLinePick()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form is used, since the handlers dereference penSetup and
        /// data, which stay null until here. Each call disposes the previous images and image lists
        /// before it replaces them.
        /// </summary>
        public void Init(clsPenSetup1405 pen, clsData1405 Data)
        {
            
            penSetup = pen;
            data = Data;

            
            // Color swatch, filled through the brush of a scratch pen that carries the line's
            // color.
            Bitmap colorImage = new Bitmap(110, 20);
            Graphics gr = Graphics.FromImage(colorImage);
            Pen samplePen = new Pen(pen.LinePen.Color);

            gr.FillRectangle(samplePen.Brush, new Rectangle(0, 0, 100, 20));
            gr.Dispose();
            if (picColor.Image != null) picColor.Image.Dispose();
            picColor.Image = colorImage;


            Bitmap patternImage = new Bitmap(100, 20);
            Graphics patternGraphics = Graphics.FromImage(patternImage);

            // The pattern preview gets a ControlText background, and the pen's actual line is
            // drawn across it at y 8.
            samplePen.Color = SystemColors.ControlText ;

            patternGraphics.FillRectangle(samplePen.Brush, 0, 0, 110, 20);

            patternGraphics.DrawLine(penSetup.LinePen.GetPen() , 0, 8, 120, 8);
            patternGraphics.Dispose();

            if (picPattern.Image != null) picPattern.Image.Dispose();
            picPattern.Image = patternImage;

            if (lstWidth.ImageList != null) lstWidth.ImageList.Dispose();
            lstWidth.ImageList = new ImageList();

            lstWidth.Items.Clear();
            lstWidth.ImageList.ImageSize = new Size(80, 20);

            // Width samples keep the current color and dash style and change only the width, 1
            // through 4, so item index n shows width n+1, matching lstWidth_SelectedIndexChanged.
            samplePen.Color = penSetup.LinePen.Color;
            samplePen.Width = 1;
            samplePen.DashStyle = penSetup.LinePen.DashStyle;

            lstWidth.ImageList.Images.Add(GetImage(samplePen));
            GListBoxItem i = new GListBoxItem("", 0);
            lstWidth.Items.Add(i);

            samplePen.Width = 2;
            lstWidth.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 1);
            lstWidth.Items.Add(i);

            samplePen.Width = 3;
            lstWidth.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 2);
            lstWidth.Items.Add(i);

            samplePen.Width = 4;
            lstWidth.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 3);
            lstWidth.Items.Add(i);

            if (lstDashStyle.ImageList != null) lstDashStyle.ImageList.Dispose();
            lstDashStyle.ImageList = new ImageList();

            lstDashStyle.Items.Clear();
            lstDashStyle.ImageList.ImageSize = new Size(80, 20);


            // Dash samples use the current width. Items 0 to 3 are Solid, Dash, Dot and DashDot,
            // whose DashStyle enum values are also 0 to 3, so the index cast in
            // lstDashStyle_SelectedIndexChanged selects the style that was shown.
            samplePen.Width = penSetup.LinePen.Width;
            samplePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            lstDashStyle.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 0);
            lstDashStyle.Items.Add(i);

            samplePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            lstDashStyle.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 1);
            lstDashStyle.Items.Add(i);

            samplePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            lstDashStyle.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 2);
            lstDashStyle.Items.Add(i);

            samplePen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            lstDashStyle.ImageList.Images.Add(GetImage(samplePen));
            i = new GListBoxItem("", 3);
            lstDashStyle.Items.Add(i);
            samplePen.Dispose();
        }

        /// <summary>
        /// Returns a 60x20 bitmap with a ControlText background and the given pen drawn as a
        /// horizontal line at y 9. The caller owns the image, and the passed pen is left
        /// undisposed.
        /// </summary>
        public static System.Drawing.Image GetImage(System.Drawing.Pen pen)
        {
           
           
            Bitmap image = new Bitmap(60, 20);
            Graphics gr = Graphics.FromImage(image);
            Pen backPen = new Pen(SystemColors.ControlText);
            gr.FillRectangle(backPen.Brush, new Rectangle(0, 0, 60, 20));
            gr.DrawLine(pen, 0, 9, 60, 9);
            gr.Dispose();
            backPen.Dispose();
            return image;
        }
        /// <summary>
        /// The 16-entry custom color array is created on first use and stored back into data after
        /// OK, so the dialog's custom palette persists across openings.
        /// </summary>
        private void picColor_Click(object sender, EventArgs e)
        {
             if (data.CustomColors == null)
            {
                data.CustomColors = new int[16];
            }
            colorDialog.CustomColors = data.CustomColors;


            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                penSetup.LinePen.Color = colorDialog.Color;
                data.CustomColors = colorDialog.CustomColors;

                Init(penSetup, data);

                if (LineChange != null)
                {
                    LineChange(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// The list index maps to width index+1; for example, the third row (index 2) sets width 3.
        /// </summary>
        private void lstWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            penSetup.LinePen.Width = lstWidth.SelectedIndex + 1;

            Init(penSetup, data);

            if (LineChange != null)
            {
                LineChange(this, new EventArgs());
            }
        }

        private void lstDashStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This cast depends on the list order built in Init matching the DashStyle enum values
            // 0 to 3.
            penSetup.LinePen.DashStyle = (System.Drawing.Drawing2D.DashStyle)lstDashStyle.SelectedIndex;

            Init(penSetup, data);

            if (LineChange != null)
            {
                LineChange(this, new EventArgs());
            }
        }
     
        /// <summary>
        /// KeyPreview is on, so Escape reaches this handler even while a list has focus.
        /// </summary>
        private void clsfrmLinePick_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Cancelling the close and hiding keeps the shared static instance alive. The base call
        /// still runs, so Closing subscribers see Cancel already true.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
            base.OnClosing(e);
        }

        #region ---------------------- Designer -------------------------------- 
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(clsfrmLinePick));
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblDashStyle = new System.Windows.Forms.Label();
            this.picPattern = new System.Windows.Forms.PictureBox();
            this.picColor = new System.Windows.Forms.PictureBox();
            this.lblPattern = new System.Windows.Forms.Label();
            this.lblColor = new System.Windows.Forms.Label();
            this.lblLineWidth = new System.Windows.Forms.Label();
            this.lstWidth = new StripchartOPC.Cntls.GListBox();
            this.lstDashStyle = new StripchartOPC.Cntls.GListBox();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picColor)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel.Controls.Add(this.lblDashStyle, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.picPattern, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.picColor, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblPattern, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblColor, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblLineWidth, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lstWidth, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lstDashStyle, 1, 3);
            this.tableLayoutPanel.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(193, 233);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // lblDashStyle
            // 
            this.lblDashStyle.AutoSize = true;
            this.lblDashStyle.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDashStyle.Location = new System.Drawing.Point(31, 142);
            this.lblDashStyle.Name = "label1";
            this.lblDashStyle.Size = new System.Drawing.Size(53, 91);
            this.lblDashStyle.TabIndex = 8;
            this.lblDashStyle.Text = "Dash style";
            this.lblDashStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picPattern
            // 
            this.picPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPattern.Location = new System.Drawing.Point(90, 3);
            this.picPattern.Name = "picPattern";
            this.picPattern.Size = new System.Drawing.Size(100, 20);
            this.picPattern.TabIndex = 0;
            this.picPattern.TabStop = false;
            // 
            // picColor
            // 
            this.picColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picColor.Location = new System.Drawing.Point(90, 29);
            this.picColor.Name = "picColor";
            this.picColor.Size = new System.Drawing.Size(100, 20);
            this.picColor.TabIndex = 1;
            this.picColor.TabStop = false;
            this.picColor.Click += new System.EventHandler(this.picColor_Click);
            // 
            // lblPattern
            // 
            this.lblPattern.AutoSize = true;
            this.lblPattern.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblPattern.Location = new System.Drawing.Point(39, 0);
            this.lblPattern.Name = "label2";
            this.lblPattern.Size = new System.Drawing.Size(45, 26);
            this.lblPattern.TabIndex = 2;
            this.lblPattern.Text = "Pattern";
            this.lblPattern.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblColor.Location = new System.Drawing.Point(53, 26);
            this.lblColor.Name = "label3";
            this.lblColor.Size = new System.Drawing.Size(31, 26);
            this.lblColor.TabIndex = 3;
            this.lblColor.Text = "Color";
            this.lblColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLineWidth
            // 
            this.lblLineWidth.AutoSize = true;
            this.lblLineWidth.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblLineWidth.Location = new System.Drawing.Point(26, 52);
            this.lblLineWidth.Name = "label4";
            this.lblLineWidth.Size = new System.Drawing.Size(58, 90);
            this.lblLineWidth.TabIndex = 5;
            this.lblLineWidth.Text = "Line width";
            this.lblLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lstWidth
            // 
            this.lstWidth.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lstWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstWidth.FormattingEnabled = true;
            this.lstWidth.ImageList = null;
            this.lstWidth.ItemHeight = 20;
            this.lstWidth.LeftImage = true;
            this.lstWidth.Location = new System.Drawing.Point(90, 55);
            this.lstWidth.Name = "lstWidth";
            this.lstWidth.Size = new System.Drawing.Size(100, 84);
            this.lstWidth.TabIndex = 0;
            this.lstWidth.SelectedIndexChanged += new System.EventHandler(this.lstWidth_SelectedIndexChanged);
            // 
            // lstDashStyle
            // 
            this.lstDashStyle.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lstDashStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstDashStyle.FormattingEnabled = true;
            this.lstDashStyle.ImageList = null;
            this.lstDashStyle.ItemHeight = 20;
            this.lstDashStyle.LeftImage = true;
            this.lstDashStyle.Location = new System.Drawing.Point(90, 145);
            this.lstDashStyle.Name = "lstDashStyle";
            this.lstDashStyle.Size = new System.Drawing.Size(100, 84);
            this.lstDashStyle.TabIndex = 1;
            this.lstDashStyle.SelectedIndexChanged += new System.EventHandler(this.lstDashStyle_SelectedIndexChanged);
            // 
            // frmPen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(212, 252);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Line Properties";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.clsfrmLinePick_KeyDown);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picColor)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColorDialog colorDialog;

        private System.Windows.Forms.PictureBox picPattern;
        private System.Windows.Forms.PictureBox picColor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblPattern;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Label lblLineWidth;
        private GListBox lstWidth;
        private System.Windows.Forms.Label lblDashStyle;
        private GListBox lstDashStyle;

        #endregion
    }
}
