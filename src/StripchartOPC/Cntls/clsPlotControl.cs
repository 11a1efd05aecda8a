/*
 * Hosts a ZedGraph strip chart next to a pen legend grid, a one-row cursor readout grid and a
 * panel of display, time, plot-mode, cursor and data buttons. Init binds the control to a
 * clsData1405 runtime, restores the pan and date/time choices kept by clsStatic, and subscribes to
 * the runtime's pause, read, running and trigger events. ShowPlot must follow Init before any
 * handler runs, because it loads RunPenSetups and PlotIndex. RunPenSetups is shared by index with
 * the legend rows and the graph's CurveList, and PlotPen marks the pen whose Y axis is selected.
 * Every legend, group, cursor and axis handler changes that shared state and then calls
 * FilterGroup to bring row and curve visibility back in line.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using StripchartOPC.Apps;
using Stats = StripchartOPC.Apps.clsStatic;
using StripchartOPC.clsForms;
using Clib = StripchartOPC.Tools.clsTools;
using ZedGraph;
using Label = System.Windows.Forms.Label;
using StripchartOPC.Tools;
using System.Linq;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
#endregion
namespace StripchartOPC.Cntls
{
	/// <summary>
	/// Wires events between the graph, the legend and the buttons. Nothing here works until Init
	/// has set RunTime and ShowPlot has set RunPenSetups.
	/// </summary>
	public class clsPlotControl : UserControl
	{
        private IContainer components;
        private TableLayoutPanel tlPControl;
        public clsDGVPenLegend dgvPenLegend;
        private DataGridView dgvCursors;
        private CheckBox cbShowAll;
        private Button btnSampleFile;
        private Button btnDataClear;
        private Label label1;
        public TextBox tbTriggered;
        private Label label3;
        private Label label2;
        private CheckBox rbSub;
        private CheckBox rbFixed;
        public clstbSpecial tbXAxisMax;
        public clstbSpecial tbXAxisMin;
        private GroupBox gbCursors;
        private Button btnCursorFirst;
        private Button btnCursorFinal;
        private Button btnCursorRight;
        private Button btnCursorLeft;
        private Button btnCursorRect;
        private Button btnCursorHorz;
        private Button btnCursorVert;
        private Button btnCursorStop;
        private Button btnCursorActivate;
        private RichTextBox rtbNote;
        private ImageList IList;
        private Label label5;
        private ComboBox cbGroup;
        private Button tbStartStop;
        private Button btnPlotClear;
        private CheckBox cbBackGDB;
        private GroupBox gbPlot;
        private GroupBox gbOptions;
        private GroupBox gbTime;
        private Panel panel1;
        private GroupBox gbData;
        public clszgPlot zgPlot;
        private DataGridViewTextBoxColumn curCol;
        private DataGridViewTextBoxColumn ptCol;
        private DataGridViewTextBoxColumn dtCol;
        /// <summary>
        /// Runtime data source given to Init. The pause, read, running and trigger handlers depend
        /// on it.
        /// </summary>
        private clsData1405 RunTime;
        /// <summary>
        /// Index into RunTime.PlotSetup.PlotPages. It picks which page's ShowAllPens and
        /// SelectedGroup this control reads and writes.
        /// </summary>
        private int PlotIndex;
        /// <summary>
        /// Pen list taken from the runtime in ShowPlot. Entry i is legend row i and graph curve i,
        /// so the three collections must stay in the same order.
        /// </summary>
        private List<clsPenSetup1405> RunPenSetups;
        /// <summary>
        /// Pen whose Y axis is selected on the graph. It is a placeholder pen built with index 0
        /// when there are no run pens.
        /// </summary>
        private clsPenSetup1405 PlotPen;

        /// <summary>
        /// Graph events feed back into this control: axis changes update the min/max boxes,
        /// print/copy requests go to CopySave, cursor moves refresh the readout, and clicking a
        /// curve selects its legend row.
        /// </summary>
        public clsPlotControl()
        {
            InitializeComponent();
            tooltipString();

            zgPlot.XAxisScaleChange += ResetAxisMinMax;
            zgPlot.PrintCopySave += CopySave;
            zgPlot.CursorMove += cursorStats;
            zgPlot.PenSelect += SelectPen;

            dgvPenLegend.SelectionChanged += dgvPenLegend_SelectionChanged;
            dgvPenLegend.CellContentClick += dgvPenLegend_CellContentClick;
            dgvPenLegend.CellClick += dgvPenLegend_CellClick;
            dgvPenLegend.CellMouseDown += dgvPenLegend_CellMouseDown;
        }

        /// <summary>
        /// Designer layout. The table has a fill column, a 76 px column and a 524 px column. The
        /// graph spans the first two columns and all three rows. The third column stacks the
        /// legend, the cursor grid and the button panel, and SwitchCursorState resizes the cursor
        /// grid's row at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(clsPlotControl));
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.tlPControl = new System.Windows.Forms.TableLayoutPanel();
            this.dgvCursors = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbData = new System.Windows.Forms.GroupBox();
            this.btnSampleFile = new System.Windows.Forms.Button();
            this.btnDataClear = new System.Windows.Forms.Button();
            this.btnPlotClear = new System.Windows.Forms.Button();
            this.tbStartStop = new System.Windows.Forms.Button();
            this.tbTriggered = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.cbShowAll = new System.Windows.Forms.CheckBox();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gbTime = new System.Windows.Forms.GroupBox();
            this.cbBackGDB = new System.Windows.Forms.CheckBox();
            this.btnCursorFinal = new System.Windows.Forms.Button();
            this.btnCursorFirst = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbPlot = new System.Windows.Forms.GroupBox();
            this.rbSub = new System.Windows.Forms.CheckBox();
            this.rbFixed = new System.Windows.Forms.CheckBox();
            this.gbCursors = new System.Windows.Forms.GroupBox();
            this.btnCursorRight = new System.Windows.Forms.Button();
            this.btnCursorLeft = new System.Windows.Forms.Button();
            this.btnCursorStop = new System.Windows.Forms.Button();
            this.btnCursorActivate = new System.Windows.Forms.Button();
            this.IList = new System.Windows.Forms.ImageList(this.components);
            this.btnCursorVert = new System.Windows.Forms.Button();
            this.btnCursorRect = new System.Windows.Forms.Button();
            this.btnCursorHorz = new System.Windows.Forms.Button();
            this.rtbNote = new System.Windows.Forms.RichTextBox();
            this.dgvPenLegend = new clsDGVPenLegend();
            this.tbXAxisMin = new clstbSpecial();
            this.tbXAxisMax = new clstbSpecial();
            this.zgPlot = new StripchartOPC.Cntls.clszgPlot();
            this.curCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ptCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tlPControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCursors)).BeginInit();
            this.panel1.SuspendLayout();
            this.gbData.SuspendLayout();
            this.gbOptions.SuspendLayout();
            this.gbTime.SuspendLayout();
            this.gbPlot.SuspendLayout();
            this.gbCursors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPenLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // tlPControl
            // 
            this.tlPControl.ColumnCount = 3;
            this.tlPControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlPControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this.tlPControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 524F));
            this.tlPControl.Controls.Add(this.dgvCursors, 2, 1);
            this.tlPControl.Controls.Add(this.dgvPenLegend, 2, 0);
            this.tlPControl.Controls.Add(this.panel1, 2, 2);
            this.tlPControl.Controls.Add(this.zgPlot, 0, 0);
            this.tlPControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPControl.Location = new System.Drawing.Point(0, 0);
            this.tlPControl.Margin = new System.Windows.Forms.Padding(4);
            this.tlPControl.Name = "tlPControl";
            this.tlPControl.RowCount = 3;
            this.tlPControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlPControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tlPControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 284F));
            this.tlPControl.Size = new System.Drawing.Size(1635, 641);
            this.tlPControl.TabIndex = 0;
            // 
            // dgvCursors
            // 
            this.dgvCursors.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCursors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCursors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.curCol,
            this.ptCol,
            this.dtCol});
            this.dgvCursors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCursors.Location = new System.Drawing.Point(1115, 293);
            this.dgvCursors.Margin = new System.Windows.Forms.Padding(4);
            this.dgvCursors.Name = "dgvCursors";
            this.dgvCursors.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCursors.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCursors.RowHeadersVisible = false;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvCursors.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvCursors.RowTemplate.Height = 24;
            this.dgvCursors.Size = new System.Drawing.Size(516, 60);
            this.dgvCursors.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbData);
            this.panel1.Controls.Add(this.gbOptions);
            this.panel1.Controls.Add(this.gbTime);
            this.panel1.Controls.Add(this.gbPlot);
            this.panel1.Controls.Add(this.gbCursors);
            this.panel1.Controls.Add(this.rtbNote);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1115, 361);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(516, 276);
            this.panel1.TabIndex = 24;
            // 
            // gbData
            // 
            this.gbData.Controls.Add(this.btnSampleFile);
            this.gbData.Controls.Add(this.btnDataClear);
            this.gbData.Controls.Add(this.btnPlotClear);
            this.gbData.Controls.Add(this.tbStartStop);
            this.gbData.Controls.Add(this.tbTriggered);
            this.gbData.Controls.Add(this.label1);
            this.gbData.Location = new System.Drawing.Point(4, 215);
            this.gbData.Margin = new System.Windows.Forms.Padding(4);
            this.gbData.Name = "gbData";
            this.gbData.Padding = new System.Windows.Forms.Padding(4);
            this.gbData.Size = new System.Drawing.Size(500, 65);
            this.gbData.TabIndex = 28;
            this.gbData.TabStop = false;
            this.gbData.Text = "Experimentation Data";
            // 
            // btnSampleFile
            // 
            this.btnSampleFile.Enabled = false;
            this.btnSampleFile.Location = new System.Drawing.Point(8, 23);
            this.btnSampleFile.Margin = new System.Windows.Forms.Padding(4);
            this.btnSampleFile.Name = "btnSampleFile";
            this.btnSampleFile.Size = new System.Drawing.Size(76, 28);
            this.btnSampleFile.TabIndex = 0;
            this.btnSampleFile.Text = "File Sample";
            this.btnSampleFile.UseVisualStyleBackColor = true;
            this.btnSampleFile.Click += new System.EventHandler(this.btnSampleFile_Click);
            // 
            // btnDataClear
            // 
            this.btnDataClear.Location = new System.Drawing.Point(92, 23);
            this.btnDataClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnDataClear.Name = "btnDataClear";
            this.btnDataClear.Size = new System.Drawing.Size(57, 28);
            this.btnDataClear.TabIndex = 1;
            this.btnDataClear.Text = "Clear";
            this.btnDataClear.UseVisualStyleBackColor = true;
            this.btnDataClear.Click += new System.EventHandler(this.btnDataClear_Click);
            // 
            // btnPlotClear
            // 
            this.btnPlotClear.Location = new System.Drawing.Point(157, 23);
            this.btnPlotClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnPlotClear.Name = "btnPlotClear";
            this.btnPlotClear.Size = new System.Drawing.Size(107, 28);
            this.btnPlotClear.TabIndex = 2;
            this.btnPlotClear.Text = "Reset";
            this.btnPlotClear.UseVisualStyleBackColor = true;
            this.btnPlotClear.Click += new System.EventHandler(this.btnPlotClear_Click);
            // 
            // tbStartStop
            // 
            this.tbStartStop.Location = new System.Drawing.Point(272, 23);
            this.tbStartStop.Margin = new System.Windows.Forms.Padding(4);
            this.tbStartStop.Name = "tbStartStop";
            this.tbStartStop.Size = new System.Drawing.Size(69, 28);
            this.tbStartStop.TabIndex = 3;
            this.tbStartStop.Text = "Reset";
            this.tbStartStop.UseVisualStyleBackColor = true;
            this.tbStartStop.Click += new System.EventHandler(this.tbStartStop_Click);
            // 
            // tbTriggered
            // 
            this.tbTriggered.BackColor = System.Drawing.SystemColors.Control;
            this.tbTriggered.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbTriggered.Location = new System.Drawing.Point(427, 26);
            this.tbTriggered.Margin = new System.Windows.Forms.Padding(4);
            this.tbTriggered.Name = "tbTriggered";
            this.tbTriggered.ReadOnly = true;
            this.tbTriggered.Size = new System.Drawing.Size(56, 22);
            this.tbTriggered.TabIndex = 7;
            this.tbTriggered.TabStop = false;
            this.tbTriggered.Text = "No Data";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(349, 30);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 17);
            this.label1.TabIndex = 19;
            this.label1.Text = "Triggered";
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.cbShowAll);
            this.gbOptions.Controls.Add(this.cbGroup);
            this.gbOptions.Controls.Add(this.label5);
            this.gbOptions.Location = new System.Drawing.Point(4, 4);
            this.gbOptions.Margin = new System.Windows.Forms.Padding(4);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Padding = new System.Windows.Forms.Padding(4);
            this.gbOptions.Size = new System.Drawing.Size(500, 60);
            this.gbOptions.TabIndex = 27;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Display";
            // 
            // cbShowAll
            // 
            this.cbShowAll.AutoSize = true;
            this.cbShowAll.Checked = true;
            this.cbShowAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowAll.Location = new System.Drawing.Point(13, 23);
            this.cbShowAll.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowAll.Name = "cbShowAll";
            this.cbShowAll.Size = new System.Drawing.Size(175, 21);
            this.cbShowAll.TabIndex = 0;
            this.cbShowAll.Text = "Show Only Selected Tags";
            this.cbShowAll.UseVisualStyleBackColor = true;
            this.cbShowAll.CheckedChanged += new System.EventHandler(this.cbShowAll_CheckedChanged);
            // 
            // cbGroup
            // 
            this.cbGroup.FormattingEnabled = true;
            this.cbGroup.Location = new System.Drawing.Point(313, 21);
            this.cbGroup.Margin = new System.Windows.Forms.Padding(4);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(177, 24);
            this.cbGroup.TabIndex = 1;
            this.cbGroup.SelectedIndexChanged += new System.EventHandler(this.cbGroup_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(253, 25);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(52, 17);
            this.label5.TabIndex = 2;
            this.label5.Text = "Group";
            // 
            // gbTime
            // 
            this.gbTime.BackColor = System.Drawing.SystemColors.Control;
            this.gbTime.Controls.Add(this.cbBackGDB);
            this.gbTime.Controls.Add(this.btnCursorFinal);
            this.gbTime.Controls.Add(this.btnCursorFirst);
            this.gbTime.Controls.Add(this.tbXAxisMin);
            this.gbTime.Controls.Add(this.tbXAxisMax);
            this.gbTime.Controls.Add(this.label2);
            this.gbTime.Controls.Add(this.label3);
            this.gbTime.Location = new System.Drawing.Point(4, 142);
            this.gbTime.Margin = new System.Windows.Forms.Padding(4);
            this.gbTime.Name = "gbTime";
            this.gbTime.Padding = new System.Windows.Forms.Padding(4);
            this.gbTime.Size = new System.Drawing.Size(500, 66);
            this.gbTime.TabIndex = 26;
            this.gbTime.TabStop = false;
            this.gbTime.Text = "Time";
            // 
            // cbBackGDB
            // 
            this.cbBackGDB.AutoSize = true;
            this.cbBackGDB.Location = new System.Drawing.Point(381, 28);
            this.cbBackGDB.Margin = new System.Windows.Forms.Padding(4);
            this.cbBackGDB.Name = "cbBackGDB";
            this.cbBackGDB.Size = new System.Drawing.Size(103, 21);
            this.cbBackGDB.TabIndex = 4;
            this.cbBackGDB.Text = "Dark BG";
            this.cbBackGDB.UseVisualStyleBackColor = true;
            this.cbBackGDB.CheckedChanged += new System.EventHandler(this.cbBackGDB_CheckedChanged);
            // 
            // btnCursorFinal
            // 
            this.btnCursorFinal.Location = new System.Drawing.Point(85, 23);
            this.btnCursorFinal.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorFinal.Name = "btnCursorFinal";
            this.btnCursorFinal.Size = new System.Drawing.Size(73, 28);
            this.btnCursorFinal.TabIndex = 1;
            this.btnCursorFinal.Text = "Final";
            this.btnCursorFinal.UseVisualStyleBackColor = true;
            this.btnCursorFinal.Click += new System.EventHandler(this.btnCursorFinal_Click);
            // 
            // btnCursorFirst
            // 
            this.btnCursorFirst.Location = new System.Drawing.Point(11, 23);
            this.btnCursorFirst.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorFirst.Name = "btnCursorFirst";
            this.btnCursorFirst.Size = new System.Drawing.Size(67, 28);
            this.btnCursorFirst.TabIndex = 0;
            this.btnCursorFirst.Text = "Max/Min";
            this.btnCursorFirst.UseVisualStyleBackColor = true;
            this.btnCursorFirst.Click += new System.EventHandler(this.btnCursorFirst_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(268, 31);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 17);
            this.label2.TabIndex = 17;
            this.label2.Text = "max";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(167, 30);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 17);
            this.label3.TabIndex = 16;
            this.label3.Text = "min";
            // 
            // gbPlot
            // 
            this.gbPlot.Controls.Add(this.rbSub);
            this.gbPlot.Controls.Add(this.rbFixed);
            this.gbPlot.Location = new System.Drawing.Point(4, 71);
            this.gbPlot.Margin = new System.Windows.Forms.Padding(4);
            this.gbPlot.Name = "gbPlot";
            this.gbPlot.Padding = new System.Windows.Forms.Padding(4);
            this.gbPlot.Size = new System.Drawing.Size(152, 63);
            this.gbPlot.TabIndex = 15;
            this.gbPlot.TabStop = false;
            this.gbPlot.Text = "Plot Mode";
            // 
            // rbSub
            // 
            this.rbSub.AutoSize = true;
            this.rbSub.Location = new System.Drawing.Point(76, 23);
            this.rbSub.Margin = new System.Windows.Forms.Padding(4);
            this.rbSub.Name = "rbSub";
            this.rbSub.Size = new System.Drawing.Size(65, 21);
            this.rbSub.TabIndex = 1;
            this.rbSub.Text = "Subtract\r\nTrigger";
            this.rbSub.UseVisualStyleBackColor = true;
            this.rbSub.CheckedChanged += new System.EventHandler(this.rbSub_CheckedChanged);
            // 
            // rbFixed
            // 
            this.rbFixed.AutoSize = true;
            this.rbFixed.Checked = true;
            this.rbFixed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbFixed.Location = new System.Drawing.Point(8, 23);
            this.rbFixed.Margin = new System.Windows.Forms.Padding(4);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(55, 21);
            this.rbFixed.TabIndex = 0;
            this.rbFixed.Text = "Pan";
            this.rbFixed.UseVisualStyleBackColor = true;
            this.rbFixed.CheckedChanged += new System.EventHandler(this.rbPlotMode_CheckedChanged);
            // 
            // gbCursors
            // 
            this.gbCursors.Controls.Add(this.btnCursorRight);
            this.gbCursors.Controls.Add(this.btnCursorLeft);
            this.gbCursors.Controls.Add(this.btnCursorStop);
            this.gbCursors.Controls.Add(this.btnCursorActivate);
            this.gbCursors.Controls.Add(this.btnCursorVert);
            this.gbCursors.Controls.Add(this.btnCursorRect);
            this.gbCursors.Controls.Add(this.btnCursorHorz);
            this.gbCursors.Location = new System.Drawing.Point(164, 71);
            this.gbCursors.Margin = new System.Windows.Forms.Padding(4);
            this.gbCursors.Name = "gbCursors";
            this.gbCursors.Padding = new System.Windows.Forms.Padding(4);
            this.gbCursors.Size = new System.Drawing.Size(340, 63);
            this.gbCursors.TabIndex = 12;
            this.gbCursors.TabStop = false;
            this.gbCursors.Text = "Cursors";
            // 
            // btnCursorRight
            // 
            this.btnCursorRight.Image = ((System.Drawing.Image)(resources.GetObject("btnCursorRight.Image")));
            this.btnCursorRight.Location = new System.Drawing.Point(193, 25);
            this.btnCursorRight.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorRight.Name = "btnCursorRight";
            this.btnCursorRight.Size = new System.Drawing.Size(27, 25);
            this.btnCursorRight.TabIndex = 5;
            this.btnCursorRight.UseVisualStyleBackColor = true;
            this.btnCursorRight.Click += new System.EventHandler(this.btnCursorRight_Click);
            // 
            // btnCursorLeft
            // 
            this.btnCursorLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnCursorLeft.Image")));
            this.btnCursorLeft.Location = new System.Drawing.Point(167, 25);
            this.btnCursorLeft.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorLeft.Name = "btnCursorLeft";
            this.btnCursorLeft.Size = new System.Drawing.Size(27, 25);
            this.btnCursorLeft.TabIndex = 4;
            this.btnCursorLeft.UseVisualStyleBackColor = true;
            this.btnCursorLeft.Click += new System.EventHandler(this.btnCursorLeft_Click);
            // 
            // btnCursorStop
            // 
            this.btnCursorStop.Location = new System.Drawing.Point(272, 23);
            this.btnCursorStop.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorStop.Name = "btnCursorStop";
            this.btnCursorStop.Size = new System.Drawing.Size(60, 28);
            this.btnCursorStop.TabIndex = 6;
            this.btnCursorStop.Text = "Stop";
            this.btnCursorStop.UseVisualStyleBackColor = true;
            this.btnCursorStop.Click += new System.EventHandler(this.btnCursorStop_Click);
            // 
            // btnCursorActivate
            // 
            this.btnCursorActivate.ImageIndex = 6;
            this.btnCursorActivate.ImageList = this.IList;
            this.btnCursorActivate.Location = new System.Drawing.Point(128, 23);
            this.btnCursorActivate.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorActivate.Name = "btnCursorActivate";
            this.btnCursorActivate.Size = new System.Drawing.Size(31, 28);
            this.btnCursorActivate.TabIndex = 3;
            this.btnCursorActivate.UseVisualStyleBackColor = true;
            this.btnCursorActivate.Click += new System.EventHandler(this.btnCursorActivate_Click);
            // 
            // IList
            // 
            this.IList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IList.ImageStream")));
            this.IList.TransparentColor = System.Drawing.Color.Transparent;
            this.IList.Images.SetKeyName(0, "Horz action.bmp");
            this.IList.Images.SetKeyName(1, "Rct action.bmp");
            this.IList.Images.SetKeyName(2, "Pan action.bmp");
            this.IList.Images.SetKeyName(3, "Horz.bmp");
            this.IList.Images.SetKeyName(4, "up.bmp");
            this.IList.Images.SetKeyName(5, "down.bmp");
            this.IList.Images.SetKeyName(6, "stop.bmp");
            this.IList.Images.SetKeyName(7, "cursor.bmp");
            // 
            // btnCursorVert
            // 
            this.btnCursorVert.ImageIndex = 4;
            this.btnCursorVert.ImageList = this.IList;
            this.btnCursorVert.Location = new System.Drawing.Point(88, 23);
            this.btnCursorVert.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorVert.Name = "btnCursorVert";
            this.btnCursorVert.Size = new System.Drawing.Size(31, 28);
            this.btnCursorVert.TabIndex = 2;
            this.btnCursorVert.UseVisualStyleBackColor = true;
            this.btnCursorVert.Click += new System.EventHandler(this.btnCursorVert_Click);
            // 
            // btnCursorRect
            // 
            this.btnCursorRect.ImageIndex = 1;
            this.btnCursorRect.ImageList = this.IList;
            this.btnCursorRect.Location = new System.Drawing.Point(8, 23);
            this.btnCursorRect.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorRect.Name = "btnCursorRect";
            this.btnCursorRect.Size = new System.Drawing.Size(31, 28);
            this.btnCursorRect.TabIndex = 0;
            this.btnCursorRect.UseVisualStyleBackColor = true;
            this.btnCursorRect.Click += new System.EventHandler(this.btnCursorRect_Click);
            // 
            // btnCursorHorz
            // 
            this.btnCursorHorz.ImageIndex = 2;
            this.btnCursorHorz.ImageList = this.IList;
            this.btnCursorHorz.Location = new System.Drawing.Point(48, 23);
            this.btnCursorHorz.Margin = new System.Windows.Forms.Padding(4);
            this.btnCursorHorz.Name = "btnCursorHorz";
            this.btnCursorHorz.Size = new System.Drawing.Size(31, 28);
            this.btnCursorHorz.TabIndex = 1;
            this.btnCursorHorz.UseVisualStyleBackColor = true;
            this.btnCursorHorz.Click += new System.EventHandler(this.btnCursorHorz_Click);
            // 
            // rtbNote
            // 
            this.rtbNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbNote.Location = new System.Drawing.Point(0, 0);
            this.rtbNote.Margin = new System.Windows.Forms.Padding(4);
            this.rtbNote.Name = "rtbNote";
            this.rtbNote.Size = new System.Drawing.Size(516, 276);
            this.rtbNote.TabIndex = 22;
            this.rtbNote.TabStop = false;
            this.rtbNote.Text = "";
            this.rtbNote.Visible = false;
            // 
            // dgvPenLegend
            // 
            this.dgvPenLegend.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvPenLegend.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightCyan;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPenLegend.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvPenLegend.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPenLegend.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvPenLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPenLegend.EnableHeadersVisualStyles = false;
            this.dgvPenLegend.Location = new System.Drawing.Point(1115, 4);
            this.dgvPenLegend.Margin = new System.Windows.Forms.Padding(4);
            this.dgvPenLegend.Name = "dgvPenLegend";
            this.dgvPenLegend.RowHeadersVisible = false;
            this.dgvPenLegend.RowTemplate.Height = 24;
            this.dgvPenLegend.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvPenLegend.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvPenLegend.Size = new System.Drawing.Size(516, 281);
            this.dgvPenLegend.TabIndex = 0;
            // 
            // tbXAxisMin
            // 
            this.tbXAxisMin.BackColor = System.Drawing.SystemColors.Window;
            this.tbXAxisMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbXAxisMin.HighLimit = 1000000000D;
            this.tbXAxisMin.isNumeric = true;
            this.tbXAxisMin.Location = new System.Drawing.Point(207, 26);
            this.tbXAxisMin.LowLimit = -200D;
            this.tbXAxisMin.Margin = new System.Windows.Forms.Padding(4);
            this.tbXAxisMin.Name = "tbXAxisMin";
            this.tbXAxisMin.Size = new System.Drawing.Size(52, 22);
            this.tbXAxisMin.TabIndex = 2;
            this.tbXAxisMin.TabStop = false;
            this.tbXAxisMin.Text = "0";
            this.tbXAxisMin.Value = 0D;
            this.tbXAxisMin.Validated += new System.EventHandler(this.tbXAxisMin_Validated);
            // 
            // tbXAxisMax
            // 
            this.tbXAxisMax.BackColor = System.Drawing.SystemColors.Window;
            this.tbXAxisMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbXAxisMax.HighLimit = 1000000000D;
            this.tbXAxisMax.isNumeric = true;
            this.tbXAxisMax.Location = new System.Drawing.Point(312, 27);
            this.tbXAxisMax.LowLimit = 0D;
            this.tbXAxisMax.Margin = new System.Windows.Forms.Padding(4);
            this.tbXAxisMax.Name = "tbXAxisMax";
            this.tbXAxisMax.Size = new System.Drawing.Size(52, 22);
            this.tbXAxisMax.TabIndex = 3;
            this.tbXAxisMax.TabStop = false;
            this.tbXAxisMax.Text = "0";
            this.tbXAxisMax.Value = 0D;
            this.tbXAxisMax.Validated += new System.EventHandler(this.tbxaxismax_Validated);
            // 
            // zgPlot
            // 
            this.tlPControl.SetColumnSpan(this.zgPlot, 2);
            this.zgPlot.CursorMode = StripchartOPC.Cntls.clszgPlot.CursorModes.Rect;
            this.zgPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zgPlot.DTFormat = false;
            this.zgPlot.Location = new System.Drawing.Point(5, 5);
            this.zgPlot.Margin = new System.Windows.Forms.Padding(5);
            this.zgPlot.Name = "zgPlot";
            this.tlPControl.SetRowSpan(this.zgPlot, 3);
            this.zgPlot.ScrollGrace = 0D;
            this.zgPlot.ScrollMaxX = 0D;
            this.zgPlot.ScrollMaxY = 0D;
            this.zgPlot.ScrollMaxY2 = 0D;
            this.zgPlot.ScrollMinX = 0D;
            this.zgPlot.ScrollMinY = 0D;
            this.zgPlot.ScrollMinY2 = 0D;
            this.zgPlot.Size = new System.Drawing.Size(1101, 631);
            this.zgPlot.TabIndex = 25;
            // 
            // curCol
            // 
            this.curCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.curCol.HeaderText = "Cursor";
            this.curCol.MinimumWidth = 50;
            this.curCol.Name = "curCol";
            this.curCol.ReadOnly = true;
            // 
            // ptCol
            // 
            this.ptCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ptCol.HeaderText = "Time";
            this.ptCol.MinimumWidth = 50;
            this.ptCol.Name = "ptCol";
            this.ptCol.ReadOnly = true;
            // 
            // dtCol
            // 
            this.dtCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dtCol.HeaderText = "Delta";
            this.dtCol.MinimumWidth = 40;
            this.dtCol.Name = "Delta";
            this.dtCol.ReadOnly = true;
            // 
            // clsPlotControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tlPControl);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "clsPlotControl";
            this.Size = new System.Drawing.Size(1635, 641);
            this.tlPControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCursors)).EndInit();
            this.panel1.ResumeLayout(false);
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.gbTime.ResumeLayout(false);
            this.gbTime.PerformLayout();
            this.gbPlot.ResumeLayout(false);
            this.gbPlot.PerformLayout();
            this.gbCursors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPenLegend)).EndInit();
            this.ResumeLayout(false);
        }

        public void Init(clsData1405 Data)
		{
			RunTime = Data;	//	Initialization
			// Gives PlotPen a value before ShowPlot runs, so handlers that read PlotPen.Show do
			// not meet null.
			PlotPen = new clsPenSetup1405(RunTime, 0);	//	No pen plotted yet

            zgPlot.Init(Data);
            SetColor();
			// The cursor readout stays hidden until cursor mode is switched on.
			dgvCursors.Hide();
			dgvCursors.Rows.Add();	//	The readings row; Mono keeps no values in the new-row line

			// The Pan and date/time choices are kept between runs.
			zgPlot.Pan = Stats.GetCursorMode();
			// Setting these boxes in code does not write the choice back, because their handlers
			// return unless the box has focus.
			rbFixed.Checked = zgPlot.Pan;
			rbSub.Checked = !zgPlot.Pan;
			zgPlot.DTFormat = Stats.GetDTFormat();
			cbBackGDB.Checked = zgPlot.DTFormat;

			// Subscribed every time Init is called. Calling Init twice on the same runtime would
			// run each handler twice per event.
			RunTime.PauseEvent += RunTime_PauseEvent;
			RunTime.ReadEvent += RunTime_ReadEvent;
			RunTime.RunningEvent += RunTime_RunningEvent;
			RunTime.TriggerEvent +=RunTime_TriggerEvent;
		}

		public void ShowPlot(int PlotIndex)
		{
			// Refreshes the pen list from the runtime on every call, so the legend and graph are
			// rebuilt from the same list.
			RunPenSetups = RunTime.GetRunPens();	//	Very important, we must local pen set
			this.PlotIndex = PlotIndex;	//	From 0 to NumberOfPlots
			zgPlot.ShowGraph(RunPenSetups);
			dgvPenLegend.Init(RunPenSetups);
			cbShowAll.Checked = RunTime.PlotSetup.PlotPages[PlotIndex].ShowAllPens;	//	Sync good

			// No pens: falls back to a placeholder pen. The legend row selection below is skipped
			// because there is no row 0 to select.
			if (RunPenSetups.Count < 1)
			{
				PlotPen = new clsPenSetup1405(RunTime, 0);	//	Plotted pen or pens
			}
			else
			{
				// Picks the first pen with Show set. If none is shown, the fallback assignment
				// leaves PlotPen as the first pen. Example: pens [hidden, shown, shown] gives pen
				// 1.
				foreach (clsPenSetup1405 rPen in RunPenSetups)
				{
					if (rPen.Show)
					{
						PlotPen = rPen;
						break;
					}
					else
					{
						PlotPen = RunPenSetups[0];
					}

				}

				// Highlights PlotPen's legend row and selects its Y axis, so the row and the axis
				// name the same pen.
				dgvPenLegend.Rows[RunPenSetups.IndexOf(PlotPen)].Cells[0].Selected = true;
				zgPlot.YAxisSelect(RunPenSetups.IndexOf(PlotPen));	//	Sync goes here
			}

			FilterCombo();
			dgvPenLegend.AutoResizeColumns();
		}

		/// <summary>
		/// Pallet for the plot control
		/// </summary>
		public void SetColor()
		{
			// Dark palette inverts text and cell colours on both grids. The light palette uses
			// window colours with light cyan headers. The graph then applies its own palette.
			if (Stats.GetDarkBackground())
			{
				dgvCursors.DefaultCellStyle.BackColor = SystemColors.ControlText;
				dgvCursors.DefaultCellStyle.ForeColor = SystemColors.Control;
				dgvCursors.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
				dgvCursors.GridColor = SystemColors.ControlLight;
				dgvPenLegend.DefaultCellStyle.BackColor = SystemColors.ControlText;
				dgvPenLegend.DefaultCellStyle.ForeColor = SystemColors.Control;
				dgvPenLegend.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ControlLight;
				dgvPenLegend.GridColor = SystemColors.ControlLight;
			}
			else
			{
				dgvCursors.DefaultCellStyle.BackColor = SystemColors.Window;
				dgvCursors.DefaultCellStyle.ForeColor = SystemColors.ControlText;
				dgvCursors.ColumnHeadersDefaultCellStyle.BackColor = Color.LightCyan;
				dgvCursors.GridColor = SystemColors.ControlDarkDark;
				dgvPenLegend.DefaultCellStyle.BackColor = SystemColors.Window;
				dgvPenLegend.DefaultCellStyle.ForeColor = SystemColors.ControlText;
				dgvPenLegend.ColumnHeadersDefaultCellStyle.BackColor = Color.LightCyan;
				dgvPenLegend.GridColor = SystemColors.ControlDarkDark;
			}

			zgPlot.SetColor();
		}

		/// <summary>
		/// Pull data out of tag group and determine if data is filtered
		/// </summary>
		private void FilterCombo()
		{
			// Rebuilds the combo from scratch. The three fixed entries come first, followed by
			// each distinct non-blank pen group.
			cbGroup.Items.Clear();
			cbGroup.Items.Add("All Groups");
			cbGroup.Items.Add("");
			cbGroup.Items.Add("Selected");

			// Stays true only if every pen belongs to the stored group. Only then is the combo
			// text changed from "All Groups" to that group. Example: groups A, A, B with A stored
			// gives false, so the text stays "All Groups".
			bool colorAll = true;

			cbGroup.Text = "All Groups";

            if (RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup != "")
			{
				foreach (clsPenSetup1405 rPen in RunPenSetups)
				{
					colorAll &= (rPen.Group == RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup);

					if (rPen.Group != "")	// Avoid blank tag group
					{
						bool groupadded = false;

						// The duplicate check also compares against the fixed entries, so a group
						// named "Selected" is not added a second time.
						for (int i = 0; i < cbGroup.Items.Count; i++)
						{
							groupadded = rPen.Group == cbGroup.Items[i].ToString();

							if (groupadded)
								break;
						}

						if (!groupadded)
							cbGroup.Items.Add(rPen.Group);
					}
				}

				if (colorAll)
				{
					cbGroup.Text = RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup;
				}
			}
			else
			{
				// An empty stored group is normalised to "All Groups".
				RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup = "All Groups";
			}

			FilterGroup();
		}

		/// <summary>
		/// Show tags based on fileter
		/// </summary>
		private void FilterGroup()
		{
			dgvPenLegend.ClearSelection();
			// Clears the current cell so the grid lets the loop below hide any row, including the
			// one that held focus.
			dgvPenLegend.CurrentCell = null;	//	Very important and needed

			for (int i = 0; i < RunPenSetups.Count; i++)
			{
				// A row is visible when its pen is shown, or when the show-all box is checked and
				// cursor mode is off. In cursor mode only shown pens keep their legend rows.
				bool state = RunPenSetups[i].Show | (cbShowAll.Checked & !(zgPlot.CursorMode == clszgPlot.CursorModes.Cursor));
				try { dgvPenLegend.Rows[i].Visible = state; } catch (InvalidOperationException) { }	//	Mono keeps the list position's row shown even with no current cell
				// Curve visibility follows only the pen's Show flag, not the show-all box, so
				// hidden pens never draw even when their rows are listed.
				zgPlot.GraphPane.CurveList[i].IsVisible = RunPenSetups[i].Show;	//	Very important
			}

			Invalidate(true);
		}

		private void SwitchCursorState()
		// Makes the state of cursors 
		{
			// Rebuilds the legend and row visibility because cursor mode changes which rows
			// FilterGroup shows. The callers set the graph's CursorMode before calling here, so
			// the check below sees the new mode.
			dgvPenLegend.Init(RunPenSetups);
			FilterGroup();

			if (clszgPlot.cursormode == clszgPlot.CursorModes.Cursor)
			{
				dgvCursors.Show();
				// Opens the table's middle row to 53 px for the readout grid, or shrinks it to 1
				// px when the grid is hidden.
				this.tlPControl.RowStyles[1].Height = 53;

				cursorStats(this, new EventArgs());
			}
			else
			{
				dgvCursors.Hide();
				this.tlPControl.RowStyles[1].Height = 1;
			}
		}

		void RunTime_PauseEvent(string Text)
		{
			// Button text is supplied by the runtime, so the label shows whichever pause state the
			// runtime reports.
			btnSampleFile.Text = Text;
		}

		/// <summary>
		/// If control cursors or data change, call this
		/// </summary>
		void RunTime_ReadEvent(object sender, EventArgs e)
		{
			// Skips graph and legend refresh while the control is hidden. The next visible read
			// brings it up to date.
			if (!Visible) return;	//	Don't update when form not visible

			zgPlot.XAxisScale();
			dgvPenLegend.Invalidate();	//	To update max/min columns in plot legend

			if (zgPlot.CursorMode == clszgPlot.CursorModes.Cursor)
			{
				cursorStats(this, new EventArgs());	//	To update max/min columns in cursor dgv
			}
		}

		private void RunTime_RunningEvent(object sender, EventArgs e)
		{
            // On start, cursors and zoom are reset, the X axis is autoscaled and the red cursor
            // goes to point 0, so a new run starts from an unzoomed view.
            if (RunTime.Running)
			{
				tbStartStop.Text = "Pause";
				btnSampleFile.Enabled = true;
				btnCursorStop_Click(this, new EventArgs());	// Reset cursors and zoom

				// Bring system back to natural view
				zgPlot.XAutoScale();
				zgPlot.RedCursor.Move(0);
			}
			else
			{
				tbStartStop.Text = "Reset";
				btnSampleFile.Enabled = false;
			}

			// Overrides both branches above, so the pause button is enabled exactly while the
			// runtime is running.
			btnSampleFile.Enabled = RunTime.Running;

			// The red cursor line stays visible while running or in cursor mode.
			zgPlot.RedCursor.CLine.IsVisible = RunTime.Running | zgPlot.CursorMode == clszgPlot.CursorModes.Cursor;
		}

		private void RunTime_TriggerEvent(object sender, EventArgs e)
		{
			tbTriggered.Text = RunTime.Triggered.ToString();
		}

		#region Options

		private void SelectPen(int i)
        {
			// The graph passes a negative index when no curve was picked, so the legend and
			// PlotPen are left as they are.
			if (i < 0) return;

			dgvPenLegend.ClearSelection();
            dgvPenLegend.Rows[i].Cells[0].Selected = true;

            PlotPen = RunPenSetups[i];
        }
		
		/// <summary>
		// Display values although graph might be scrolling
		/// </summary>
		private void cursorStats(object sender, EventArgs e)
		{
			// Invalidating the legend also refreshes its max/min columns while data is playing.
			dgvPenLegend.Invalidate();	//	Update the pen legend max min columns while playing

			if (RunPenSetups.Count < 1)
			{
				return;
			}
			else
			{
				// Cursor times are read from the first pen's points only, on the assumption that
				// all pens share its X values.
				PointPairList points = RunPenSetups[0].Points;

				if (points.Count < 1)
				{
					return;
				}
				else
				{
					double dRed = points[zgPlot.RedCursor.PtIndex].X;
					double dBlue = points[zgPlot.BlueCursor.PtIndex].X;
					// Delta is red minus blue in seconds. Example: blue at 2.5 and red at 4.0
					// gives 1.500000. It stays in seconds even when times are shown as dates.
					double dDel = dRed - dBlue;
					string dBlues = dBlue.ToString("0.000000");
					string xred = dRed.ToString("0.000000");
					
					if (zgPlot.DTFormat)
					{
						// In date/time mode each X value is treated as seconds after
						// RunTime.StartTime and formatted down to milliseconds.
						DateTime dDateTime = RunTime.StartTime.AddSeconds(dBlue);
						dBlues = dDateTime.ToString("yyyy/MM/dd - HH:mm:ss") + '.' + dDateTime.Millisecond.ToString("000");
						dDateTime = RunTime.StartTime.AddSeconds(dRed);
						xred = dDateTime.ToString("yyyy/MM/dd - HH:mm:ss") + '.' + dDateTime.Millisecond.ToString("000");
					}

					// The readout grid has one fixed row: blue time goes in the first column, red
					// time in the second and the delta in the third.
					dgvCursors[0, 0].Value = dBlues;
					dgvCursors[1, 0].Value = xred;
					dgvCursors[2, 0].Value = dDel.ToString("#0.000000");
					dgvCursors.ClearSelection();
				}
			}
		}

		private void CopySave(Clib.ImageOpEnum opCode)
		{
			if (!Visible) return;	//	Don't copy data when not visible

			// Page setup needs no snapshot of the control, so it returns before the note overlay
			// is touched.
			if (opCode == Clib.ImageOpEnum.PageSetup)
			{
				Clib.PageSetup();
				return;
			}

			// When the run has a note, the note box is laid over the button panel for the image,
			// and show-all is unchecked so only shown pens appear in the legend.
			if (RunTime.Note.Length > 0)
			{
				rtbNote.Text = RunTime.Note;
				rtbNote.BringToFront();
				rtbNote.Visible = true;
				cbShowAll.Checked = false;
				FilterGroup();
				Invalidate(true);
			}

			// Every image operation captures the whole control, so the legend, readout and note
			// are included. Any other opCode falls through to printing.
			switch (opCode)
			{
				case Clib.ImageOpEnum.Copy:
					{
						Clib.CopyScreen(this);
						break;
					}

				case Clib.ImageOpEnum.Save:
					{
						Clib.SaveImage(this);
                        break;
					}
				case Clib.ImageOpEnum.Preview:
					{
						Clib.PrintPreview(this);
						break;
					}
				default:
					{
						Clib.Print(this);
						break;
					}
			}

			// Restores the panel and the page's stored show-all choice once the image has been
			// taken.
			if (RunTime.Note.Length > 0)
			{
				rtbNote.Visible = false;
				cbShowAll.Checked = RunTime.PlotSetup.PlotPages[PlotIndex].ShowAllPens;
				FilterGroup();
				Invalidate(true);
			}
		}

		private void ResetAxisMinMax(double dXAxisMin, double dXAxisMax)
		{
			// A box the user is typing in is not overwritten, so a pan or zoom does not wipe
			// half-entered limits.
			if (!tbXAxisMin.Focused)
			{
				tbXAxisMin.Text = Clib.FormatNum(dXAxisMin);
			}

			if (!tbXAxisMax.Focused)
			{
				tbXAxisMax.Text = Clib.FormatNum(dXAxisMax);
			}
		}

		private void DgvPenLegend_MouseDown(object sender, MouseEventArgs e)
		{
			DoDragDrop(this, DragDropEffects.Move);	//	Reorder tags while plotting
		}
		#endregion

		#region Mouse Interactions on legend DGV

		private void cbGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The chosen name is stored on the plot page even when it is "All Groups", so
			// FilterCombo restores it the next time ShowPlot runs.
			String SGroup = (cbGroup.SelectedItem.ToString());
			RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup = SGroup;

			// Choosing "All Groups" keeps every pen's Show flag as it is instead of re-filtering.
			if (SGroup == "All Groups")
			{
				return;	//	Prevents false ploting
			}

			foreach (clsPenSetup1405 rPen in RunPenSetups)
			{
				// The blank entry sets Show on every pen. Any other entry, including "Selected",
				// shows only pens whose group matches the text exactly.
				rPen.Show = rPen.Group == SGroup | SGroup == "";
			}

			FilterGroup();	//	Update pen

			for (int i = 0; i < RunPenSetups.Count; i++)
			{
				zgPlot.GraphPane.CurveList[i].IsVisible = RunPenSetups[i].Show;

				// If the current pen was just hidden, this takes the first shown pen. After that
				// PlotPen.Show is true, so later pens do not replace it.
				if (!PlotPen.Show & RunPenSetups[i].Show)
				{
					PlotPen = RunPenSetups[i];	//	Reset or reselect Pen
				}
			}

			// Reselects the axis only when PlotPen belongs to the current list and not to the
			// placeholder.
			if (RunPenSetups.Contains(PlotPen))	//	Very important plot needs a pen
			{
				zgPlot.YAxisSelect(RunPenSetups.IndexOf(PlotPen));
			}

			zgPlot.Invalidate();
		}	//	end filter group

		private void dgvPenLegend_SelectionChanged(object sender, EventArgs e)
		{
			if (dgvPenLegend.SelectedCells == null)
			{
				return;
			}

			if (dgvPenLegend.SelectedCells.Count < 1)
			{
				return;
			}

			if (dgvPenLegend.SelectedCells[0].RowIndex < 0)
			{
				return;
			}

			int i = dgvPenLegend.SelectedCells[0].RowIndex;

			// Reselecting the current pen's row changes nothing.
			if (i == RunPenSetups.IndexOf(PlotPen))
			{
				return;
			}

			// The line picker is given the previous PlotPen before the switch below.
			clsfrmLinePick.frmLinePick.Init(PlotPen, RunTime);

			// Selecting a hidden pen's row highlights it but keeps the current pen and axis.
			if (RunPenSetups[i].Show)
			{
				PlotPen = RunPenSetups[i];

				zgPlot.YAxisSelect(i);
			}
		}

		private void dgvPenLegend_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}

			if (!RunPenSetups[e.RowIndex].Show)
			{
				return;
			}

			// A click in the Trend column of a shown pen autoscales that pen. The Y axis at that
			// row is then rescaled using the current PlotPen's PlotLod and PlotHid.
			if (dgvPenLegend.Columns[e.ColumnIndex].Name == "Trend" &&
				RunPenSetups[e.RowIndex].Show)
			{
				RunPenSetups[e.RowIndex].AutoScale(true);
				zgPlot.YAxisScale(e.RowIndex, PlotPen.PlotLod, PlotPen.PlotHid);

				Invalidate(true);	//	Update max/min values of graph
			}
		}

		private void dgvPenLegend_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			// Must change group first before any tag change
			if (dgvPenLegend.Columns[e.ColumnIndex].Name == "Show")
			{
				// A Show click drops any group filter first, so later FilterCombo and FilterGroup
				// calls do not re-hide the pen just toggled.
				RunTime.PlotSetup.PlotPages[PlotIndex].SelectedGroup = "All Groups";
				cbGroup.Text = "All Groups";	// Exicute change

				zgPlot.GraphPane.CurveList[e.RowIndex].IsVisible = RunPenSetups[e.RowIndex].Show;	//	Very important

				FilterGroup();
			}

			// A shown pen becomes PlotPen with its axis rescaled and selected. If the pen is
			// hidden, the first shown pen from the top is selected instead. With none shown,
			// PlotPen stays as it was.
			if (RunPenSetups[e.RowIndex].Show)
			{
				PlotPen = RunPenSetups[e.RowIndex];
                zgPlot.YAxisScale(e.RowIndex, PlotPen.PlotLod, PlotPen.PlotHid);    
				zgPlot.YAxisSelect(e.RowIndex);
			}
			else
			{
				// Reset color of selection bar starting from top of tag column
				for (int i = 0; i < RunPenSetups.Count; i++)
				{
					if (RunPenSetups[i].Show)
					{
						dgvPenLegend.ClearSelection();

						PlotPen = RunPenSetups[i];
						zgPlot.YAxisSelect(i);
						dgvPenLegend.Rows[i].Cells[0].Selected = true;

						break;
					}

				}
			}

			Invalidate(true);
		}	// dgvOptions cell Click

		private void dgvPenLegend_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}

			// A mouse-down in the Linea column opens the line picker for that row's pen at the
			// pointer, moved 150 px to the left.
			if (dgvPenLegend.Columns[e.ColumnIndex].Name == "Linea")
			{
				clsfrmLinePick.frmLinePick.Init(RunPenSetups[e.RowIndex], RunTime);
				clsfrmLinePick.frmLinePick.Location = Cursor.Position;
				clsfrmLinePick.frmLinePick.Left -= 150;
				clsfrmLinePick.frmLinePick.Show();
			}
		}

		#endregion

		#region ButtonActions

		private void btnDataClear_Click(object sender, EventArgs e)
		{
			// Nothing is cleared unless the confirmation prompt returns true.
			if (!clsData1405.NagPrompt()) return;
			RunTime.ClearData();

			// Cursors and zoom are reset together with the data, so no cursor index points past
			// the cleared points.
			btnCursorStop_Click(this, new EventArgs());
			zgPlot.XAutoScale();
		}

		/// <summary>
		/// Restore buffer to unused data points
		/// </summary>
		private void btnPlotClear_Click(object sender, EventArgs e)
		{
			// Passes the visible X range to the runtime's clear, then zooms out and autoscales.
			RunTime.ClearData(zgPlot.GraphPane.XAxis.Scale.Min, zgPlot.GraphPane.XAxis.Scale.Max);

			zgPlot.ZoomOutAll(zgPlot.GraphPane);
			zgPlot.XAutoScale();
		}

		private void btnSampleFile_Click(object sender, EventArgs e)
		{
			// The runtime decides pause or resume, and the new button text comes back through
			// RunTime_PauseEvent.
			RunTime.Pause();	//	Toggles
		}

		private void tbStartStop_Click(object sender, EventArgs e)
		{
			((StripchartOPC.clsForms.clsfrmMain)Application.OpenForms[0]).btnSample_Click(this, new EventArgs());	// Cool solution	
		}

		#endregion

		#region Cursor

		private void btnCursorRect_Click(object sender, EventArgs e)
		{
			zgPlot.CursorMode = clszgPlot.CursorModes.Rect;

			// ImageIndex 7 on the activate button marks that cursor mode is on. Only when leaving
			// cursor mode does the legend need rebuilding and the group and show-all controls need
			// re-enabling.
			if (btnCursorActivate.ImageIndex == 7)
			{
				SwitchCursorState();	// Very important, Must call when cursor wasn't activated BEFORE
				cbGroup.Enabled = true;
				cbShowAll.Enabled = true;
			}

			// Each mode button sets all four images, so only the active mode shows its highlighted
			// icon.
			btnCursorRect.ImageIndex = 1;
			btnCursorHorz.ImageIndex = 2;
			btnCursorVert.ImageIndex = 4;
			btnCursorActivate.ImageIndex = 6;
		}

		private void btnCursorHorz_Click(object sender, EventArgs e)
		{
			zgPlot.CursorMode = clszgPlot.CursorModes.Horz;

			if (btnCursorActivate.ImageIndex == 7)
			{
				SwitchCursorState();	// Very important, Must call when cursor wasn't 	// activated BEFORE
				cbGroup.Enabled = true;
				cbShowAll.Enabled = true;
			}

			btnCursorRect.ImageIndex = 0;
			btnCursorHorz.ImageIndex = 3;
			btnCursorVert.ImageIndex = 4;
			btnCursorActivate.ImageIndex = 6;
		}

		private void btnCursorVert_Click(object sender, EventArgs e)
		{
			zgPlot.CursorMode = clszgPlot.CursorModes.Vert;

			if (btnCursorActivate.ImageIndex == 7)
			{
				SwitchCursorState();	// Very important, Must call when cursor wasn't activated BEFORE
				cbGroup.Enabled = true;
				cbShowAll.Enabled = true;
			}

			btnCursorRect.ImageIndex = 0;
			btnCursorHorz.ImageIndex = 2;
			btnCursorVert.ImageIndex = 5;
			btnCursorActivate.ImageIndex = 6;
		}

		private void btnCursorActivate_Click(object sender, EventArgs e)
		{
			// Cursor mode needs at least one curve holding points, because cursorStats reads X
			// values from the first pen's points.
			if (zgPlot.GraphPane.CurveList.Count == 0)
			{
				return;	//	Prevent the cursors from enabling
			}

			if (zgPlot.GraphPane.CurveList[0].Points.Count == 0)
			{
				return;
			}

			zgPlot.CursorMode = clszgPlot.CursorModes.Cursor;

			// The legend and readout grid are switched only on the first activation. Pressing the
			// button again while active just resets the icons.
			if (btnCursorActivate.ImageIndex != 7)
			{
				SwitchCursorState();	// Very important, call when cursor is activated
				// Group and show-all stay disabled in cursor mode because SwitchCursorState
				// controls which rows are listed.
				cbGroup.Enabled = false;
				cbShowAll.Enabled = false;
			}

			btnCursorRect.ImageIndex = 0;
			btnCursorHorz.ImageIndex = 2;
			btnCursorVert.ImageIndex = 4;
			btnCursorActivate.ImageIndex = 7;
		}

		private void btnCursorRight_Click(object sender, EventArgs e)
		{
			// Stepping acts only in cursor mode, so the arrows do nothing in the zoom and pan
			// modes.
			if (zgPlot.CursorMode == clszgPlot.CursorModes.Cursor)
			{
				zgPlot.CursorStep(true);	// Very important, exicutes left or right cursor movement
			}
		}

		private void btnCursorLeft_Click(object sender, EventArgs e)
		{
			if (zgPlot.CursorMode == clszgPlot.CursorModes.Cursor)
			{
				zgPlot.CursorStep(false);
			}
		}

		private void btnCursorStop_Click(object sender, EventArgs e)
		{
			// Very efficnt way to bring the entire system back to where we started or preparing system for data taking
			btnCursorRect_Click(this, new EventArgs());

			zgPlot.ZoomOutAll(zgPlot.GraphPane);
			zgPlot.Invalidate();
		}

		private void btnCursorFirst_Click(object sender, EventArgs e)
		{
			zgPlot.XAutoScale();
		}

		private void btnCursorFinal_Click(object sender, EventArgs e)
		{
			// Autoscales first, then shows the last 200 X units. Example: max 950 gives 750 to
			// 950. If max is 200 or less, Pan mode uses a fixed 0 to 200, while Subtract mode
			// keeps max and goes below zero, e.g. max 120 gives -80 to 120.
			zgPlot.XAutoScale();

			if (zgPlot.GraphPane.XAxis.Scale.Max > 200)
			{
				zgPlot.GraphPane.XAxis.Scale.Min = zgPlot.GraphPane.XAxis.Scale.Max - 200;
			}
			else if (rbFixed.Checked)
			{
				zgPlot.GraphPane.XAxis.Scale.Max = 200;
				zgPlot.GraphPane.XAxis.Scale.Min = 0;
			}
			else
			{
				zgPlot.GraphPane.XAxis.Scale.Min = zgPlot.GraphPane.XAxis.Scale.Max - 200;
			}

			// The boxes are updated directly because the handler that does this skips focused
			// boxes.
			tbXAxisMin.Text = Clib.FormatNum(zgPlot.GraphPane.XAxis.Scale.Min);
			tbXAxisMax.Text = Clib.FormatNum(zgPlot.GraphPane.XAxis.Scale.Max);

			zgPlot.XAxisScale();
			zgPlot.XAxisStepUpdate();	//	size of grid on bottom
			zgPlot.Invalidate();
		}

		#endregion

		#region CheckBoxActions

		private void cbShowAll_CheckedChanged(object sender, EventArgs e)
		{
			// Acts only on a user click. Code that sets Checked leaves the page's stored choice
			// alone.
			if (!cbShowAll.Focused)
			{
				return;
			}

			RunTime.PlotSetup.PlotPages[PlotIndex].ShowAllPens = cbShowAll.Checked;

			FilterGroup();	//	Update pen
		}

		private void rbPlotMode_CheckedChanged(object sender, EventArgs e)
		{
			// Pan and Subtract act as a pair of option buttons. Each handler sets the other box,
			// and that box's handler returns because it lacks focus, so there is no loop.
			if (!rbFixed.Focused)
			{
				return;
			}

			zgPlot.Pan = rbFixed.Checked;
			rbSub.Checked = !zgPlot.Pan;	//	Very important logic reversed for sub

			Stats.SetCursorMode(zgPlot.Pan);
		}	// mode changed

		private void rbSub_CheckedChanged(object sender, EventArgs e)
		{
			if (!rbSub.Focused)
			{
				return;
			}

			zgPlot.Pan = !rbSub.Checked;
			rbFixed.Checked = zgPlot.Pan;

			Stats.SetCursorMode(zgPlot.Pan);

			// Leaving Subtract for Pan autoscales the X axis.
			if (zgPlot.Pan)
			{
				zgPlot.XAutoScale();
			}
		}

		private void cbBackGDB_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbBackGDB.Focused)
			{
				return;
			}

			// The box switches the X axis and cursor readout between seconds and date/time. The
			// choice is saved through clsStatic, and the readout is rewritten if cursors are
			// showing.
			zgPlot.DTFormat = cbBackGDB.Checked;
			zgPlot.XAxisStepUpdate();	//	Resize lables
			zgPlot.Invalidate();

			Stats.SetDTFormat(zgPlot.DTFormat);

			if (zgPlot.CursorMode == clszgPlot.CursorModes.Cursor)
			{
				cursorStats(this, new EventArgs());
			}
		}	//	end DateTime changed

		#endregion

		#region XAxis TextBox Actions

		private void tbXAxisMin_Validated(object sender, EventArgs e)
		{
			if (!tbXAxisMin.Focused)
			{
				return;
			}

			// Value is the box's parsed number.
			double dMin = tbXAxisMin.Value;

			if (dMin == zgPlot.GraphPane.XAxis.Scale.Min)
			{
				return;
			}

			// A minimum that is negative or not below the current maximum is rejected and the box
			// reverts to the current minimum. Example: with max 100, entering 150 restores the old
			// value.
			if (dMin >= zgPlot.GraphPane.XAxis.Scale.Max || dMin < 0)
			{
				tbXAxisMin.Text = zgPlot.GraphPane.XAxis.Scale.Min.ToString("0.000000");	//	Very important, Remove as updowns are over written here
				return;
			}

			zgPlot.GraphPane.XAxis.Scale.Min = dMin;	//	Very important, the magic touch
			zgPlot.XAxisStepUpdate();	//	Resize lables
			zgPlot.Invalidate();
		}	//	end XaxisMin Changed

		private void tbxaxismax_Validated(object sender, EventArgs e)
        {
			if (!tbXAxisMax.Focused)
			{
				return;
			}

			double dMax = tbXAxisMax.Value;

			if (dMax == zgPlot.GraphPane.XAxis.Scale.Max)
			{
				return;
			}

			// A maximum not above the current minimum is rejected in the same way. There is no
			// lower bound of zero here, unlike the minimum box.
			if (dMax <= zgPlot.GraphPane.XAxis.Scale.Min)
			{
				tbXAxisMax.Text = zgPlot.GraphPane.XAxis.Scale.Max.ToString("0.000000");	//	Very important, Remove as updowns are over written here

				return;
			}

			zgPlot.GraphPane.XAxis.Scale.Max = dMax;	//	Very important, the magic touch
			zgPlot.XAxisStepUpdate();	//	Resize lables
			zgPlot.Invalidate();
		}

		#endregion

		#region ToolTips

		/// <summary>
		// Use this method to create all of our tool tips
		/// </summary>
		private void tooltipString()
		{
			// One ToolTip instance is made for each control, and the list only serves as a counter
			// for the latest instance.
			List<ToolTip> tip = new List<ToolTip>();

			// Legend Classes
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.cbShowAll,
			"Show only selected tags:" +  "\n" +
			"Restore tags back to selected");

			// Select column
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.cbGroup,
			"Tag Filter: " + "\n"	+
			"Group a selection of tags by selecting " + "\n" +
			"tags in the Tag Database tab." + "\n" +
			"Select a filter from drop down.");

			// Rerendering Data and DateTime format
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.rbFixed, 
			"Pan Tool:" + "\n" +
			"Move graph left and right while preserving x axis "+ "\n"+
			"length and grabbing data in background. In addition"+ "\n" +
			"to current data collection. If disabled user may "+ "\n" +
			"hit past 'Pan' and enter minimum" + "\n" + 
			" and maximum axis limits by   : Enter burden and " + "\n" + 
			"Hit 'Enter' Key.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.rbSub,
			"Rubberband Tool:" + "\n" + 
			"Zoom inn and out while dynamically gathering" + "\n" + 
			"data by disabling time scroll/'Pan Tool'"+ "\n" + 
			"or vertically menuing past 'Pan'.");

			// cursor operation
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorRect,
			"Cursor Rubberband Tool: " + "\n" + 
			"Zoom inn and out while scanning for latest"+ "\n" +
			"data collection."+ "\n" + 
			"Directions:" + "\n" + 
			"Click button to hide cursor pair then"+ "\n" +
			"drag over desired area and click "+ "\n" + 
			"'Expand/Magnify'.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorHorz,
			"Cursor Horizontal Pan Tool:" + "\n" + 
			"Horizontally move cursors and graph while"+ "\n" + 
			"scanning for latest. Directions:" + "\n" + 
			"Click button to hide cursor pair"+ "\n" + 
			"then click left and right arrows.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorVert,
			"Cursor Vertical Pan Tool:"+ "\n" + 
			"Vertically move cursors and graph while"+ "\n" + 
			"scanning for latest. Directions:"+ "\n" + 
			"Click button to hide cursor pair then " +  "\n" + 
			"drag over desired area and click 'Expand/Magnify'.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorActivate,
			"Toggle Cursor Locator:"+ "\n" + 
			"Check cursor readings.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorLeft,
			"Cursor Left Tool:"+ "\n" + 
			"Press to move left cursor."+ "\n" + 
			"Directions:"+ "\n" + 
			"Click button to hide cursor pair then"+ "\n" + 
			"click left arrow.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorRight,
			"Cursor Right Tool:" + "\n" + 
			"Press to move right cursor." + "\n" + 
			"Directions:" + "\n" + 
			"Click button to hide cursor pair then"+ "\n" + 
			"click right arrow.");

			// Cursor stop
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorStop,
			"Default:" + "\n" + "Restore plot feature back to its initial state.");

			// Restore Graph
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorFirst,
			"Expand/Magnify:" + "\n" + 
			"Update range of x axis displayed.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnCursorFinal,
			"Restore:" + "\n" +
			"Restore to narrow range graph.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.tbXAxisMin,
			"X Axis Minimum:" + "\n" + 
			"Enter minimum (left side) limit of the x axis,"+ "\n" + 
			"then hit 'Enter'. Used for zoom or magnify"+ "\n" + 
			"a section of windowed data.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.tbXAxisMax,
			"X Axis Maximum:" + "\n" + 
			"Enter maximum (right side) limit of the x axis,"+ "\n" + 
			"then hit 'Enter'. Used for zoom or magnify"+ "\n" + 
			"a section of windowed data.");

			// Date and time display
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.cbBackGDB,
			"Date/Time:" + "\n" +
			"Show the x axis and cursors as date and time.");

			// Data collection
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnSampleFile,
			"Pause:" + "\n" +
			"Pause or resume data collection.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnDataClear,
			"Clear:" + "\n" +
			"Clear all collected data.");

			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.tbStartStop,
			"Sample:" + "\n" +
			"Open the sample settings.");

			// Reset Data back to length of x axis
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.btnPlotClear,
			"Reset: Restore graph to its initial state.");

			// Trigger Label
			tip.Add(new ToolTip());

			tip[tip.Count - 1].SetToolTip(this.tbTriggered,
			"Count of Triggered events");
		}
		#endregion
	}
}
