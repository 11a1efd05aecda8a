/*
 * Lets the user view and edit the pen list of a clsData1405 object in a grid. Init binds the grid
 * to data.Pens through a BindingSource and builds its fourteen columns by hand. Context-menu
 * items, picked by their text, drive cut, copy, delete, paste, row insertion, make-same and toggle
 * actions. Copied text is tab-separated, and a row copy starts with a newline so that Paste can
 * tell rows from cells. Rows of a group can be folded to 2 pixels high through the BarGroup
 * column, and Collapse reapplies this after each rebind. Dragging a selection's border moves cells
 * or rows; dropped tree nodes are handed on through DroppedNodesEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using StripchartOPC.Apps;
using StripchartOPC.Tools;


namespace StripchartOPC.Cntls
{
    /// <summary>
    /// Init must run before any handler that reads data, since nearly all of them dereference it
    /// without a check.
    /// </summary>
    public class clsDGVPenSetup : DataGridView
    {
        /// <summary>
        /// Sits between the grid and data.Pens. ResetBindings on it is how the grid learns that
        /// pens were added or removed.
        /// </summary>
        private BindingSource mvarBindingSrc = new BindingSource();
        /// <summary>
        /// Set by Init. Its ClearData() acts as a gate: when it returns false, edits to Enable or
        /// LongName, row inserts, toggles and node drops are abandoned.
        /// </summary>
        public clsData1405 data;

        //--
        public delegate void
        DropNodeEventHandler(List<TreeNode> Nodes);
        /// <summary>
        /// Raised from DragDrop with the dropped tree nodes, after the row under the drop point has
        /// been selected.
        /// </summary>
        public event DropNodeEventHandler DroppedNodesEvent;

        /// <summary>
        /// True after a header click on BarGroup has folded every group. A click on a single
        /// group's BarGroup cell resets it to false.
        /// </summary>
        private bool m_Collapsed;
        /// <summary>
        /// Display rectangle that spans the current selection. SelectionChanged recomputes it, and
        /// OnMouseMove tests the pointer against its edges.
        /// </summary>
        private Rectangle cellBox;
        /// <summary>
        /// Set in OnMouseMove when the pointer is in the 7-pixel band just inside any edge of
        /// cellBox. OnMouseDown reads it to decide whether to start a drag.
        /// </summary>
        private bool dragStart;
        /// <summary>
        /// Menu items kept as fields so that SelectionChanged can enable or disable them. The
        /// Select All and Find/Replace items have no field and stay enabled.
        /// </summary>
        private ToolStripMenuItem ctmiCut;
        private ToolStripMenuItem ctmiCopy;
        private ToolStripMenuItem ctmiPaste;
        private ToolStripMenuItem ctmiPasteInsert;
        private ToolStripMenuItem ctmiInsertRow;
        private ToolStripMenuItem ctmiAppend;
        private ToolStripMenuItem ctmSameValue;
        private ToolStripMenuItem ctmiToggle;

        /// <summary>
        /// Cut copies to the clipboard and then resets the values, Delete resets the values without
        /// copying, and Copy only copies.
        /// </summary>
        public enum enumCutMode
        {
            Cut = 0,
            Delete = 1,
            Copy = 2,
        }

        /// <summary>
        /// Item texts set here are the keys that ctmGridView_ItemClicked compares against. Renaming
        /// a label without changing the handler leaves that item doing nothing.
        /// </summary>
        public clsDGVPenSetup()
        {
            // Init adds every column by hand with its DataPropertyName.
            AutoGenerateColumns = false;
            ContextMenuStrip ctmGridView = new ContextMenuStrip();
            ctmiCut = new ToolStripMenuItem("Cut");
            ctmiCopy = new ToolStripMenuItem("Copy");
            ctmiPaste = new ToolStripMenuItem("Insert");
            ctmiPasteInsert = new ToolStripMenuItem("PasteInsert");
            ctmiInsertRow = new ToolStripMenuItem("PasteAppend");
            ctmiAppend = new ToolStripMenuItem("AppendX");
            ctmSameValue = new ToolStripMenuItem("Make Same");
            ctmiToggle = new ToolStripMenuItem("Toggle Visible");
            ctmGridView.Items.AddRange(new ToolStripItem[] {
                ctmiCut, ctmiCopy, ctmiPaste, ctmiPasteInsert, new ToolStripSeparator(),
                ctmiInsertRow, ctmiAppend, new ToolStripSeparator(),
                new ToolStripMenuItem("Select All"), new ToolStripMenuItem("Find/Replace"), ctmSameValue, ctmiToggle });
            // A single handler serves every menu item and dispatches on the clicked item's Text.
            ctmGridView.ItemClicked += new ToolStripItemClickedEventHandler(ctmGridView_ItemClicked);
            this.ContextMenuStrip = ctmGridView;

            // These four handlers are attached once, in the constructor. Init can therefore be
            // called again without attaching them twice.
            this.SelectionChanged += new EventHandler(clsDGVPenSetup_SelectionChanged);
            this.DataError += new DataGridViewDataErrorEventHandler(clsDataGridView_DataError);
            this.DragDrop += new DragEventHandler(clsDataGridView_DragDrop);
            this.DragEnter += new DragEventHandler(clsDataGridView_DragEnter);
        }

        //--
        public void Init(clsData1405 Data)
        {
            // Clearing first lets Init rebuild the columns for a new data object without piling up
            // duplicates.
            Columns.Clear();
            // The data object of an earlier Init no longer repaints this grid.
            if (this.data != null) this.data.ReadEvent -= this.mOnReadEvent;
            this.data = Data;

            // Each read on the data object triggers a repaint, so displayed values follow the
            // data.
            this.data.ReadEvent += this.mOnReadEvent;

            // The grid binds to the BindingSource rather than to Pens itself. Refresh and row
            // deletion rebind through mvarBindingSrc.ResetBindings.
            mvarBindingSrc.DataSource = this.data.Pens;
            this.DataSource = mvarBindingSrc;

            // Create text columns. 
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "ExpandString",
                "BarGroup"
                );
            // Each call passes the bound property first and the column name second. The rest of
            // the class looks columns up by that name, such as "VisibleTag" for the DataLo
            // property or "Conv" for EUHi.
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "Group", "Group"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "Tag",
                "Name"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "Label",
                "LongName"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "DataLo", "VisibleTag"
                );
            // Check box for Enable. OnCurrentCellDirtyStateChanged commits it as soon as it is
            // ticked, without waiting for the cell to be left.
            AppendColumn(
                new System.Windows.Forms.DataGridViewCheckBoxColumn(),
                "Enable",
                "Enable"
                );
            // The image shows the pen. Cells whose ValueType is Image are read and written through
            // the row's LinePen rather than through the cell Value.
            AppendColumn(
                new System.Windows.Forms.DataGridViewImageColumn(),
                "LineImage",
                "LinePen"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "DataHi",
                "Units"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "EULo",
                "LowerControlLimit"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "PlotLo",
                "Lo"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "PlotHi",
                "Hi"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "EUHi",
                "Conv"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "TriggerType",
                "Trigger"
                );
            AppendColumn(
                new DataGridViewTextBoxColumn(),
                "TriggerValue", 
                "Math"
                );

            //..
            DataGridViewColumn column = this.Columns["BarGroup"];
            // Fixed at 30 pixels and read-only. Clicks on this column are handled by OnCellClick,
            // and Refresh restores this width after it auto-sizes.
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column.Width = 30;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.ReadOnly = true;
            column.ToolTipText = "Bar Chart Grouping Indicator - Old";

            column = this.Columns["Group"];
            column.MinimumWidth = 50;
            column.ToolTipText = "Group name";

            column = this.Columns["Name"];
            column.MinimumWidth = 120;
            column.ToolTipText = "Name in OPC Address Space";

            column = this.Columns["LongName"];
            column.MinimumWidth = 120;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column.ToolTipText = "Plot Legend";
            // Only this column fills the leftover width. The others keep their auto or minimum
            // size.
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            column = this.Columns["VisibleTag"];
            column.MinimumWidth = 90;
            column.ToolTipText = "Show or Hide Strip Chart for this tag - Old";

            column = this.Columns["Enable"];
            column.MinimumWidth = 40;
            column.ToolTipText = "Enable/Disable Strip Chart for this tag";

            column = this.Columns["LinePen"];
            column.MinimumWidth = 40;
            column.ToolTipText = "Line Pen used for the Strip Chart";

            column = this.Columns["Units"];
            column.MinimumWidth = 60;
            column.ToolTipText = "Engineering Units";

            column = this.Columns["LowerControlLimit"];
            column.MinimumWidth = 60;
            column.ToolTipText = "Lower control limit for 'Yellow' alarm";

            column = this.Columns["Lo"];
            column.MinimumWidth = 60;
            column.ToolTipText = "Lower Limit (Yaxis) for the Strip Chart";

            column = this.Columns["Hi"];
            column.MinimumWidth = 60;
            column.ToolTipText = "Upper Limit (Yaxis) for the Strip Chart";

            column = this.Columns["Conv"];
            column.MinimumWidth = 30;
            column.ToolTipText = "Scale Factor (New E.U. = Raw * Conv)";

            column = this.Columns["Trigger"];
            column.MinimumWidth = 30;
            // Read-only, so typing cannot change it. A click or the space key calls BumpTrigger on
            // the pen instead.
            column.ReadOnly = true;
            column.ToolTipText = "Toggle Strip Chart Triggering";

            column = this.Columns["Math"];
            column.MinimumWidth = 30;
            column.ToolTipText = "Change the Math Expression";

            // Starts with nothing selected and applies any existing group folding from the pens'
            // Expand flags.
            this.ClearSelection();
            Collapse();
        }


        //-- 
        private void AppendColumn(
            DataGridViewColumn column,
            string propertyName, string columnName)
        {
            // The property name must be a public property of clsPenSetup1405. Otherwise
            // GetProperty returns null and the ValueType line throws.
            column.DataPropertyName = propertyName;
            column.Name = columnName;
            // The cell rules test ValueType, which .NET takes from the bound property; Mono's cells
            // keep their own type, so the template is given the property's type.
            column.CellTemplate.ValueType = typeof(clsPenSetup1405).GetProperty(propertyName).PropertyType;
            Columns.Add(column);
        }

        //
        private void mOnReadEvent(object sender, System.EventArgs e)
        {
            // Redraw only: the bound values are read again on paint without rebinding.
            this.Invalidate();
        }

        private void clsDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Abort quits the application. Retry and Ignore both fall through to CancelEdit, which
            // restores the cell's previous value.
            if (MessageBox.Show(e.Exception.Message, "Unexpected Error",MessageBoxButtons.AbortRetryIgnore) == DialogResult.Abort)
            {
                Application.Exit();
            }
            else
            {
                this.CancelEdit();
            }
        }

        //--
        private void clsDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates, so they are mapped to the client before the
            // hit test.
            Point p2 = this.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo position = this.HitTest(p2.X, p2.Y);
            // Tree-node drop: needs a subscriber and a List<TreeNode> payload. This branch takes
            // precedence over the cell-move branch below.
            if (DroppedNodesEvent != null
                && e.Data.GetData(typeof(List<TreeNode>)) != null)
            {
                // When the data object refuses to clear, the drop is ignored entirely.
                if (!data.ClearData()) return;
                // Selecting the row under the drop point lets the event handler find the target
                // through the selection. A drop below the last row leaves the selection as it was.
                if (position.RowIndex >= 0)
                {
                    ClearSelection();
                    this.Rows[position.RowIndex].Selected = true;
                }
                DroppedNodesEvent((List<TreeNode>)e.Data.GetData(typeof(List<TreeNode>)));
            }
            else if (e.Data.GetData(typeof(DataGridViewSelectedCellCollection)) != null)
            {
                // Dropping outside the cells, or onto a cell that is already selected, does
                // nothing.
                if (position.RowIndex < 0 || position.ColumnIndex < 0) return;
                if (this.SelectedCells.Contains(this.Rows[position.RowIndex].Cells[position.ColumnIndex])) return;

                int destRowIndex = position.RowIndex;

                // When whole rows are selected, the drop moves rows rather than a block of cells.
                bool dropIntoRows = false;
                if (SelectedRows.Count > 0)
                {
                    dropIntoRows = true;
                    // Adjusts the target for the rows the cut will remove. Example: rows 2–3
                    // selected and dropped on row 6 gives 6 − 2 = 4, then 5. After the cut, the
                    // dropped-on row sits at 4, so the moved rows land just below it. Dropped
                    // upward on row 0, the target becomes 1.
                    if (SelectedRows[0].Index < destRowIndex)
                    {
                        destRowIndex -= SelectedRows.Count;
                    }
                    destRowIndex++;
                }

                // A cell block cannot be dropped onto a read-only column such as BarGroup or
                // Trigger. Row moves ignore this check.
                if (Columns[position.ColumnIndex].ReadOnly && !dropIntoRows) return;

                int RMinRow;
                int RMinCol;
                int RMaxRow;
                int RMaxCol;
                // The range is read before the cut, because a row cut removes the rows and clears
                // the selection.
                clsTools.DGVSelRange(this, out RMinRow, out RMinCol, out RMaxRow, out RMaxCol);
                CutCopyDelete(enumCutMode.Cut);
                ClearSelection();
                if (dropIntoRows)
                {
                    // Selects as many rows as were cut, starting at the target and clipped at the
                    // last row. Paste then takes its start from the selection.
                    for (int i = 0; i <= RMaxRow - RMinRow; i++)
                    {
                        int dest_row = destRowIndex + i;
                        if (dest_row < Rows.Count)
                        {
                            Rows[dest_row].Selected = true;
                        }
                    }
                }
                else
                {
                    // Selects a block the size of the source, with its top-left at the drop cell,
                    // clipped at the grid's edges. PasteCells fills exactly this block.
                    for (int i = 0; i <= RMaxRow - RMinRow; i++)
                    {
                        int dest_row = destRowIndex + i;
                        for (int j = 0; j <= RMaxCol - RMinCol; j++)
                        {
                            int dest_col = position.ColumnIndex + j;
                            if (dest_row < Rows.Count
                                && dest_col < Columns.Count)
                                Rows[dest_row].Cells[dest_col].Selected = true;
                        }
                    }
                }
                // Pastes what the cut just put on the clipboard. Row text starts with a newline
                // and goes to PasteRows with insert on; cell text goes to PasteCells.
                Paste(true);
            }
            Invalidate();
        }

        private void clsDataGridView_DragEnter(object sender, DragEventArgs e)
        {
            // Only the two payloads that DragDrop handles are accepted, and the effect shown is
            // whatever the source allows.
            if (!e.Data.GetDataPresent(typeof(List<TreeNode>))
                && !e.Data.GetDataPresent(typeof(DataGridViewSelectedCellCollection)))
                e.Effect = DragDropEffects.None;
            else
                e.Effect = e.AllowedEffect;

        }

        private void clsDGVPenSetup_SelectionChanged(object sender, EventArgs e)
        {
            // Inserting or appending needs selected rows, except when there are no pens at all.
            // The single | evaluates both sides.
            ctmiInsertRow.Enabled = SelectedRows.Count > 0 | data.Pens.Count < 1;
            ctmiAppend.Enabled = SelectedRows.Count > 0 | data.Pens.Count < 1;
            ctmiCut.Enabled = SelectedCells.Count > 0;
            ctmiCopy.Enabled = SelectedCells.Count > 0;
            // Paste items depend only on the clipboard holding text, not on its format.
            ctmiPaste.Enabled = Clipboard.ContainsText();
            ctmiPasteInsert.Enabled = Clipboard.ContainsText();
            ctmSameValue.Enabled = SelectedCells.Count > 1;

            // With nothing selected, cellBox keeps its last value.
            if (SelectedCells.Count < 1) return;

            int RMinRow;
            int RMinCol;
            int RMaxRow;
            int RMaxCol;
            clsTools.DGVSelRange(this, out RMinRow, out RMinCol, out RMaxRow, out RMaxCol);

            // The box runs from the top-left cell's display rectangle to the bottom-right one's. A
            // cell scrolled out of view yields an empty rectangle, so the box then only partly
            // covers the selection.
            cellBox.Location = this.GetCellDisplayRectangle(RMinCol, RMinRow, false).Location;
            Rectangle cBox = this.GetCellDisplayRectangle(RMaxCol, RMaxRow, false);
            cellBox.Width = cBox.Right - cellBox.Left;
            cellBox.Height = cBox.Bottom - cellBox.Top;

            return;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.SelectedCells.Count > 0)
            {
                // Each test checks one coordinate only. Example: with cellBox.Left at 100, any X
                // from 101 to 107 qualifies, whatever Y is.
                this.dragStart = (e.X >= this.cellBox.Left + 1)
                    && (e.X < (this.cellBox.Left + 8));
                this.dragStart = this.dragStart
                    || e.X > this.cellBox.Right - 8 && e.X <= (this.cellBox.Right - 1);
                this.dragStart = this.dragStart
                    || e.Y >= this.cellBox.Top + 1 && e.Y < (this.cellBox.Top + 8);
                this.dragStart = this.dragStart
                    || e.Y > this.cellBox.Bottom - 8 && e.Y <= (this.cellBox.Bottom - 1);
                DataGridView.HitTestInfo position = this.HitTest(e.X, e.Y);
                // Column 0 (BarGroup) never starts a drag. With no selection, dragStart keeps its
                // previous value.
                this.dragStart = this.dragStart && position.ColumnIndex > 0;
            }
            if (this.dragStart)
            {
                this.Cursor = Cursors.SizeAll;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Control.MouseButtons is read rather than e.Button.
            if (Control.MouseButtons == MouseButtons.Left) //Prevents dragging on right-click
                if (this.dragStart == true)
                {
                    DataGridView.HitTestInfo position = this.HitTest(e.X, e.Y);
                    if (position.RowIndex >= 0 && position.ColumnIndex > 0 &&
                        this.SelectedCells.Contains(this.Rows[position.RowIndex].Cells[position.ColumnIndex]))
                    {
                        // Returning without calling the base keeps the press from resetting the
                        // selection that is being dragged.
                        this.DoDragDrop(this.SelectedCells, DragDropEffects.Move);
                        return;
                    }

                }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Three cases are handled: a header click on BarGroup folds or unfolds all groups, a
        /// BarGroup cell click folds or unfolds one group, and a Trigger cell click steps the
        /// trigger type. Everything else goes straight to the base.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0) { base.OnCellClick(e); return; }

            if (e.RowIndex < 0 && Columns[e.ColumnIndex].Name == "BarGroup")
            {
                List<string> ListOfGroups = new List<string>();
                for (int i = 0; i < data.Pens.Count; i++)
                {
                    // Folding all groups: the first row of each group keeps full height and later
                    // rows drop to 2 pixels. Ungrouped rows stay full. Example: groups A, A, B, ""
                    // give heights full, 2, full, full.
                    if (!m_Collapsed)
                    {
                        if (data.Pens[i].Group != "")
                        {
                            data.Pens[i].Expand = false;
                            if (ListOfGroups.Contains(data.Pens[i].Group))
                                Rows[i].Height = 2;
                            else
                            {
                                ListOfGroups.Add(data.Pens[i].Group);
                                Rows[i].Height = RowTemplate.Height;
                            }
                        }
                        else
                        {
                            data.Pens[i].Expand = true;
                            Rows[i].Height = RowTemplate.Height;
                        }
                    }
                    else
                    {
                        // Unfolding all: every row returns to the template height and is marked
                        // expanded.
                        Rows[i].Height = RowTemplate.Height;
                        data.Pens[i].Expand = true;
                    }
                }
                // The flag is flipped after the rows are set, so it and the header show the state
                // the click has just applied.
                m_Collapsed = !m_Collapsed;
                if (m_Collapsed)
                    Columns["BarGroup"].HeaderText = "BarGroup(+)";
                else
                    Columns["BarGroup"].HeaderText = "BarGroup";
            }
            else
            {
                // Header clicks on columns other than BarGroup need no handling here.
                if (e.RowIndex < 0) { base.OnCellClick(e); return; }
                 
                // Rows without a group ignore clicks on BarGroup.
                if (Columns[e.ColumnIndex].Name == "BarGroup"
                    && data.Pens[e.RowIndex].Group != "")
                {
                    // A single-group change means not everything is folded any more, so the header
                    // flag and text are reset.
                    m_Collapsed = false;
                    Columns["BarGroup"].HeaderText = "BarGroup";
                    // Expand is read from the clicked row. Every row in the same group is then set
                    // to match, including rows that are not adjacent.
                    if (!data.Pens[e.RowIndex].Expand)
                    {
                        string grp = data.Pens[e.RowIndex].Group;
                        for (int i = 0; i < data.Pens.Count; i++)
                        {
                            if (data.Pens[i].Group == grp)
                            {
                                data.Pens[i].Expand = true;
                                Rows[i].Height = RowTemplate.Height;
                            }
                        }
                    }
                    else
                    {
                        string grp = data.Pens[e.RowIndex].Group;
                        int first = -1;
                        for (int i = 0; i < data.Pens.Count; i++)
                        {
                            if (data.Pens[i].Group == grp)
                            {
                                data.Pens[i].Expand = false;
                                if (first == -1)
                                    first = i;
                                else
                                    Rows[i].Height = 2;
                            }
                        }
                    }
                }
                else if (Columns[e.ColumnIndex].Name == "Trigger")
                {
                    // BumpTrigger is called on the pen, after which the first selected cell is
                    // deselected.
                    data.Pens[e.RowIndex].BumpTrigger();

                    if (SelectedCells.Count > 0)
                        SelectedCells[0].Selected = false;
                }
            }
            this.Invalidate();

            base.OnCellClick(e);
        }

        protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            if (this.IsCurrentCellDirty)
            {
                // Only the Enable check box is committed immediately. Other cells commit when
                // editing ends.
                if (Columns[this.CurrentCell.ColumnIndex].Name == "Enable")
                {
                    // When the data object refuses to clear, the tick is undone and the grid
                    // redrawn.
                    if (!data.ClearData())
                    {
                        this.CancelEdit();
                        Invalidate();
                        return;
                    }
                    CommitEdit(DataGridViewDataErrorContexts.Commit);

                    clsPenSetup1405 pen =
                        data.Pens[this.CurrentCell.RowIndex];
                    // In a folded group, only the first row is visible. Its new Enable value is
                    // therefore copied to all hidden members of the group.
                    if (pen.Group != "" && !pen.Expand)
                        foreach (clsPenSetup1405 p in data.Pens)
                        {
                            if (p != pen && p.Group == pen.Group)
                            { p.Enable = pen.Enable; }
                        }
                }
            }
            base.OnCurrentCellDirtyStateChanged(e);
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            // Editing LongName or Enable first requires data.ClearData() to succeed. Otherwise the
            // edit never starts.
            if (Columns[e.ColumnIndex].Name == "LongName" && !data.ClearData())
                e.Cancel = true;
            if (Columns[e.ColumnIndex].Name == "Enable" && !data.ClearData())
                e.Cancel = true;
            base.OnCellBeginEdit(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Esc clears the selection, and the key is still passed on to the base below.
            if (e.KeyChar == '\u001b') //esc key
                ClearSelection();
            // Without a current cell, as in a grid with no rows, the key goes straight to the base.
            if (CurrentCell == null) { base.OnKeyPress(e); return; }
            DataGridViewCellEventArgs args = new DataGridViewCellEventArgs(CurrentCell.ColumnIndex,
                CurrentCell.RowIndex);
            // Space is treated as a click on the current cell, so Trigger and BarGroup can be
            // worked from the keyboard.
            if (args.RowIndex >= 0 && args.ColumnIndex >= 0
                && e.KeyChar == ' ')//space key
                OnCellClick(args);
            base.OnKeyPress(e);
        }

        public override void Refresh()
        {
            // Drawing of the parent is suspended while rebinding and resizing, so the rows are not
            // repainted one by one.
            clsTools.SuspendDrawing(this.Parent);
            mvarBindingSrc.ResetBindings(false);
            AutoResizeColumns();
            // AutoResizeColumns changes every width, so BarGroup is set back to its fixed 30
            // pixels.
            Columns["BarGroup"].Width = 30;
            ClearSelection();
            base.Refresh();
            // Reapplies the 2-pixel heights from each pen's Expand flag after the rebind.
            Collapse();
            clsTools.ResumeDrawing(this.Parent);
            Invalidate();
            
        }

        //misc
        private void ctmGridView_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatch is by label text. "Insert" overwrites in place through Paste(false),
            // "PasteInsert" calls Paste(true), "PasteAppend" calls InsertRow and "AppendX" calls
            // AppendRow.
            if (e.ClickedItem.Text == "Cut")
            {
                this.CutCopyDelete(enumCutMode.Cut);
            }
            else if (e.ClickedItem.Text == "Copy")
            {
                this.CutCopyDelete(enumCutMode.Copy);
            }
            else if (e.ClickedItem.Text == "Insert")
            {
                Paste(false);
            }
            else if (e.ClickedItem.Text == "PasteInsert")
            {
                Paste(true);
            }
            else if (e.ClickedItem.Text == "PasteAppend")
            {
                InsertRow();
            }
            else if (e.ClickedItem.Text == "AppendX")
            {
                AppendRow();
            }
            else if (e.ClickedItem.Text == "Select All")
            {
                SelectAll();
            }
            else if (e.ClickedItem.Text == "Find/Replace")
            {
                openReplaceForm();
            }
            else if (e.ClickedItem.Text == "Make Same")
            {
                MakeSame();
            }
            else if (e.ClickedItem.Text == "Toggle Visible")
            {
                ToggleAll();
            }
        }

        //--
        public void CutCopyDelete(enumCutMode CutMode)
        {
            if (SelectedCells.Count < 1) return;
            // Any fully selected row switches to the row form, which works on whole rows and
            // includes the per-plot lists.
            if (SelectedRows.Count > 0) CutCopyDeleteRows(CutMode);
            else CutCopyDeleteCells(CutMode);
        }

        //--
        private void CutCopyDeleteCells(enumCutMode CutMode)
        {

            //copy selected cells to clipboard
            string TempString = "";
            int RMinRow;
            int RMinCol;
            int RMaxRow;
            int RMaxCol;
            clsTools.DGVSelRange(this, out RMinRow, out RMinCol, out RMaxRow, out RMaxCol);

            // Builds rows of tab-separated values in the selection's rectangle. Example: a 2×2
            // block holding 1.5, A / 2, B gives "1.5\tA\n2\tB\n". There is no leading newline, so
            // Paste treats the text as cells.
            for (int row = RMinRow; row <= RMaxRow; row++)
            {
                for (int col = RMinCol; col <= RMaxCol; col++)
                {
                    DataGridViewCell CellCopy = this.Rows[row].Cells[col];
                    object CellValue = CellCopy.Value;
                    string CopyMe = CellValue.ToString();
                    // An image cell is copied as the row pen's string form instead of the bitmap.
                    if (CellValue.GetType() == typeof(System.Drawing.Bitmap))
                        CopyMe = data.Pens[CellCopy.RowIndex].LinePen.ToString();
                    TempString += CopyMe + "\t";
                    if (CutMode != enumCutMode.Copy)
                    {
                        // Reset values follow the runtime type of the cell value. The pen reset
                        // uses the row-indexed default color, width 2 and a solid line.
                        if (CellValue.GetType() == typeof(double))
                            CellCopy.Value = 0.0;
                        else if (CellValue.GetType() == typeof(int))
                            CellCopy.Value = 0;
                        else if (CellValue.GetType() == typeof(bool))
                            CellCopy.Value = false;
                        else if (CellValue.GetType() == typeof(string))
                            CellCopy.Value = "";
                        else if (CellValue.GetType() == typeof(Bitmap))
                        {
                            data.Pens[row].LinePen.Color = clsPenSetup1405.GetColors(row);
                            data.Pens[row].LinePen.Width = 2.0f;
                            data.Pens[row].LinePen.DashStyle = DashStyle.Solid;
                        }
                        else if (CellValue.GetType() == typeof(clsPenSetup1405.enumTriggerType))
                            data.Pens[row].TriggerType = clsPenSetup1405.enumTriggerType.None;
                    }
                }
                // Drops the tab after the last column so that each line has no empty final field.
                TempString = TempString.TrimEnd('\t') + '\n';
            }
            try
            {
                // Delete leaves the clipboard untouched. Clipboard failures are swallowed, and the
                // cleared values stay cleared.
                if (CutMode != enumCutMode.Delete) 
                    Clipboard.SetText(TempString);
            }
            catch
            { }

        }

        //--
        private void CutCopyDeleteRows(enumCutMode CutMode)
        {
            // The leading newline marks the text as whole rows, which Paste uses to route it to
            // PasteRows.
            string TempString = "\n";
            int RMinRow;
            int SelCount;
            clsTools.DGVSelRange(this, out RMinRow, out SelCount);

            for (int row = RMinRow; row < RMinRow + SelCount; row++)
            {
                // A row left out of a Ctrl+click selection is skipped, and the range grows by one.
                if (!Rows[row].Selected) { SelCount++; continue; }
                // Every column is written, each value followed by a tab, in column order.
                // PasteRows reads the fields back by column index.
                for (int col = 0; col < Columns.Count; col++)
                {
                    DataGridViewCell CellCopy = this.Rows[row].Cells[col];

                    object CellValue = CellCopy.Value;
                    string CopyMe = CellValue.ToString();
                    if (CellValue.GetType() == typeof(System.Drawing.Bitmap))
                        CopyMe = data.Pens[CellCopy.RowIndex].LinePen.ToString();
                    TempString += CopyMe + "\t";
                    if (CutMode != enumCutMode.Copy)
                    {
                        if (CellValue.GetType() == typeof(double))
                            CellCopy.Value = 0.0;
                        else if (CellValue.GetType() == typeof(int))
                                    CellCopy.Value = 0;
                        else if (CellValue.GetType() == typeof(bool))
                                    CellCopy.Value = false;
                        else if (CellValue.GetType() == typeof(string))
                            CellCopy.Value = "";
                        else if (CellValue.GetType() == typeof(Bitmap))
                        {
                            data.Pens[row].LinePen.Color = clsPenSetup1405.GetColors(row);
                            data.Pens[row].LinePen.Width = 2.0f;
                            data.Pens[row].LinePen.DashStyle = DashStyle.Solid;
                        }
                        else if (CellValue.GetType() == typeof(clsPenSetup1405.enumTriggerType))
                            data.Pens[row].TriggerType = clsPenSetup1405.enumTriggerType.None;
                    }
                }

                string strPlot1 = "";
                string strPlot2 = "";
                string strPlot3 = "";
                // Adds three comma lists per row after the columns, for _Show, _PlotLo and
                // _PlotHi. Example: Show {true,false}, Lo {0,1}, Hi {10,20} gives
                // "True,False,\t0,1,\t10,20,\n".
                for (int r = 0; r < data.Pens[row]._Show.Count; r++)
                {
                    strPlot1 += data.Pens[row]._Show[r] + ",";
                    strPlot2 += data.Pens[row]._PlotLo[r] + ",";
                    strPlot3 += data.Pens[row]._PlotHi[r] + ",";
                }
                TempString += strPlot1 + '\t' +
                            strPlot2 + '\t' + strPlot3 + "\n";
            }
            if (CutMode != enumCutMode.Copy)
            {
                // Pens are matched to grid rows by index. The values were already reset above, but
                // removing the pens discards them anyway.
                for (int row = data.Pens.Count - 1; row >= 0; row--)
                {
                    // Rows are removed from the bottom up, so the indexes still to come do not
                    // shift.
                    if (Rows[row].Selected) data.Pens.RemoveAt(row);
                }
                // Rebinding makes the grid drop the removed rows. Collapse then reapplies the fold
                // heights.
                mvarBindingSrc.ResetBindings(false);
                ClearSelection();
                Collapse();
            }
            try
            {
                if (CutMode != enumCutMode.Delete)
                    Clipboard.SetText(TempString);
            }
            catch
            { }
        }

        //--
        public void Paste(bool Insert)
        {
            string clipboardcontent = Clipboard.GetText();
            // The leading newline written by CutCopyDeleteRows is the only thing separating row
            // text from cell text.
            if (clipboardcontent.StartsWith("\n"))
                PasteRows(clipboardcontent, Insert);
            else
                PasteCells(clipboardcontent);
        }

        private void PasteCells(string clipboardcontent)
        {
            if (SelectedCells.Count < 1) return;
            // The clipboard is read again, and line breaks become tabs, so the values form one
            // flat list. Example: "1\t2\n3\t4\n" becomes 1, 2, 3, 4 and fills a 2×2 selection in
            // the same layout, or a 1×4 selection in one row.
            clipboardcontent = Clipboard.GetText().Replace("\n", "\t").TrimEnd('\t');
            string[] lines = clipboardcontent.Split('\t');

            int line = 0;
            int RMinRow;
            int RMinCol;
            int RMaxRow;
            int RMaxCol;
            clsTools.DGVSelRange(this, out RMinRow, out RMinCol, out RMaxRow, out RMaxCol);

            for (int row = RMinRow; row <= RMaxRow; row++)
            {
                for (int col = RMinCol; col <= RMaxCol; col++)
                {
                    DataGridViewCell CellPaste = this.Rows[row].Cells[col];
                    // When the values run out, they start over from the first. Copying one value
                    // onto three selected cells fills all three.
                    if (line >= lines.Length) line = 0;
                    if (CellPaste.ValueType == typeof(string))
                        CellPaste.Value = lines[line];
                    else if (CellPaste.ValueType == typeof(double))
                    {
                        double value = 0;
                        // Numbers that fail to parse leave the cell's old value in place.
                        if (double.TryParse(lines[line], out value))
                            CellPaste.Value = value;
                    }
                    else if (CellPaste.ValueType == typeof(int))
                    {
                        int value = 0;
                        if (int.TryParse(lines[line], out value))
                            CellPaste.Value = value;
                    }
                    else if (CellPaste.ValueType == typeof(bool))
                        CellPaste.Value = (lines[line].ToLower() == "true");
                    else if (CellPaste.ValueType == typeof(Image))
                    {
                        // The pen format is "argb|width|dashstyle". Text without exactly three
                        // numeric parts is skipped.
                        String[] xy = lines[line].Split('|');
                        int argb, dash;
                        float width;
                        if (xy.Length == 3 && Int32.TryParse(xy[0], out argb) && float.TryParse(xy[1], out width) && Int32.TryParse(xy[2], out dash))
                        {
                            data.Pens[CellPaste.RowIndex].LinePen.Color = Color.FromArgb(argb);
                            data.Pens[CellPaste.RowIndex].LinePen.Width = width;
                            data.Pens[CellPaste.RowIndex].LinePen.DashStyle = (DashStyle)dash;
                        }
                    }
                    else if (CellPaste.ValueType == typeof(clsPenSetup1405.enumTriggerType))
                    {
                        // Any text other than exactly "Rising" or "Falling" resets the trigger
                        // type to None.
                        if (lines[line] == "Rising")
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                        else if (lines[line] == "Falling")
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.Falling;
                        else
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.None;
                    }
                    line++;
                }
            }
            Invalidate();
        }

        //--
        private void PasteRows(string clipboardcontent, bool Insert)
        {
            // Carriage returns are removed and empty lines dropped, so the leading newline marker
            // does not produce a row.
            clipboardcontent = clipboardcontent.Replace("\r", "");
            string[] lines = clipboardcontent.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] cellFields = { "" };
            if (lines.Length > 0)
            {
                cellFields = lines[0].TrimEnd('\t').Split('\t');
            }
            // Pasting starts at the row of the last entry in SelectedCells, or after the last pen
            // when nothing is selected.
            int start_position = data.Pens.Count;
            if (SelectedCells.Count > 0)
                start_position = SelectedCells[SelectedCells.Count - 1].RowIndex;
            // Insert mode first adds one new pen per line at the start row. Refresh then creates
            // the grid rows and also clears the selection.
            if (Insert)
            {
                for (int line_index = 0; line_index < lines.Length; line_index++)
                    data.Pens.Insert(start_position + line_index, new clsPenSetup1405(data, start_position + line_index));
                Refresh();
            }
            for (int cline = 0; cline < lines.Length; cline++)
            {
                // When the paste runs past the end, pens are appended. Refresh runs for each one
                // so that the grid row exists before it is indexed.
                while (start_position + cline >= data.Pens.Count)
                {
                    data.Pens.Add(new clsPenSetup1405(data, 0));
                    Refresh();
                }
                // The pasted rows end up selected.
                Rows[start_position + cline].Selected = true;
                cellFields = lines[cline].Split('\t');
                for (int col = 0; col < Columns.Count; col++)
                {
                    DataGridViewCell CellPaste = this.Rows[start_position + cline].Cells[col];
                    // Fields are taken by column index, in the order CutCopyDeleteRows wrote them.
                    if (CellPaste.ValueType == typeof(string))
                        CellPaste.Value = cellFields[col];
                    else if (CellPaste.ValueType == typeof(double))
                    {
                        double value = 0;
                        if (double.TryParse(cellFields[col], out value))
                            CellPaste.Value = value;
                    }
                    else if (CellPaste.ValueType == typeof(int))
                    {
                        int value = 0;
                        if (int.TryParse(cellFields[col], out value))
                            CellPaste.Value = value;
                    }
                    else if (CellPaste.ValueType == typeof(bool))
                        CellPaste.Value = (cellFields[col].ToLower() == "true");
                    else if (CellPaste.ValueType == typeof(Image))
                    {
                        String[] xy = cellFields[col].Split('|');
                        // Here the three pen parts use Parse rather than TryParse, so a
                        // non-numeric part throws.
                        if (xy.Length == 3)
                        {
                            data.Pens[CellPaste.RowIndex].LinePen.Color = Color.FromArgb(Int32.Parse(xy[0]));
                            data.Pens[CellPaste.RowIndex].LinePen.Width = Single.Parse(xy[1]);
                            data.Pens[CellPaste.RowIndex].LinePen.DashStyle = (DashStyle)Int32.Parse(xy[2]);
                        }
                    }
                    else if (CellPaste.ValueType == typeof(clsPenSetup1405.enumTriggerType))
                    {
                        if (cellFields[col] == "Rising")
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                        else if (cellFields[col] == "Falling")
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.Falling;
                        else
                            data.Pens[CellPaste.RowIndex].TriggerType = clsPenSetup1405.enumTriggerType.None;
                    }
                }
                // The three fields after the column values hold the per-plot lists, each ending in
                // a comma. A line with fewer fields throws.
                string strPlot1 = cellFields[Columns.Count];
                // Only the Show list drops empty entries; the others keep the empty entry after
                // the trailing comma. The loop below stops at the Show list's length, so the
                // indexes still line up.
                string[] strPlotList1 = strPlot1.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                string strPlot2 = cellFields[Columns.Count + 1];
                string[] strPlotList2 = strPlot2.Split(',');

                string strPlot3 = cellFields[Columns.Count + 2];
                string[] strPlotList3 = strPlot3.Split(',');

                int pen_index = start_position + cline;
                // Copies no more entries than the pen already has in _Show, and no more than the
                // Show list supplied.
                for (int i = 0; i < data.Pens[pen_index]._Show.Count; i++)
                {
                    if (i >= strPlotList1.Length)
                        break;
                    data.Pens[pen_index]._Show[i] = Boolean.Parse(strPlotList1[i]);
                    data.Pens[pen_index]._PlotLo[i] = Double.Parse(strPlotList2[i]);
                    data.Pens[pen_index]._PlotHi[i] = Double.Parse(strPlotList3[i]);
                }
            }
            this.Invalidate();
        }

        //--
        public void InsertRow()
        {
            // Inserts nothing when the data object refuses to clear.
            if (!data.ClearData())
            {
                return;
            }
            string grp = "";
            if (SelectedRows.Count > 0)
            {
                int RMinRow;
                int SelCount;
                clsTools.DGVSelRange(this, out RMinRow, out SelCount);
                // With rows selected, this passes the first selected row, the count from
                // DGVSelRange and that row's group. New rows therefore join the group of the row
                // they are inserted at.
                data.Insert(RMinRow, SelCount, data.Pens[RMinRow].Group);
            }
            else
            {
                if (data.Pens.Count > 0)
                    grp = data.Pens[0].Group;
                // With no rows selected, a single row goes in at the top, in the first pen's group
                // or with no group if there are no pens.
                data.Insert(0, 1, grp);
            }

            Refresh();
        }

        //--
        public void AppendRow()
        {
            if (!data.ClearData()) return;
            string grp = "";
            if (SelectedRows.Count > 0)
            {
                int rminrow;
                int selcount;
                clsTools.DGVSelRange(this, out rminrow, out selcount);
                // Inserts after the selected block, in the group of its last row. Example: rows
                // 3–4 selected (count 2) gives Insert(5, 2, group of pen 4).
                data.Insert(rminrow + selcount, selcount, data.Pens[rminrow + selcount - 1].Group);
            }
            else
            {
                // With no row selected, one row goes at the end in the last pen's group.
                if (data.Pens.Count > 0)
                    grp = data.Pens[data.Pens.Count - 1].Group;
                data.Insert(data.Pens.Count, 1, grp);
            }
            Refresh();
        }

        //--
        private void openReplaceForm()
        {
            ((StripchartOPC.clsForms.clsfrmMain)(Application.OpenForms[0]))
                .replaceToolStripMenuItem_Click(this, new System.EventArgs());
        }

        //--
        public void MakeSame()
        {
            // The last entry of SelectedCells is the source, and all other selected cells copy
            // from it.
            if (SelectedCells.Count < 2) return;

            int lastcol = SelectedCells[SelectedCells.Count - 1].ColumnIndex;
            int lastrow = SelectedCells[SelectedCells.Count - 1].RowIndex;


            // Copying into LongName or Enable requires data.ClearData() to succeed, the same rule
            // as a direct edit of those columns.
            if (Columns[lastcol].Name == "LongName"
                || Columns[lastcol].Name == "Enable")
            {
                if (!data.ClearData()) return;
            }

            // A read-only source column stops the copy, except for LinePen.
            if (Columns[lastcol].ReadOnly && Columns[lastcol].Name != "LinePen")
                return;
            DataGridViewCell clonecell = SelectedCells[SelectedCells.Count - 1];
            foreach (DataGridViewCell Cell in SelectedCells)
            {
                if (Cell != clonecell)
                {
                    // Image cells take the source row's pen colour, dash and width, whatever
                    // column the source cell is in.
                    if (Cell.ValueType == typeof(Image))
                    {
                        data.Pens[Cell.RowIndex].LinePen.Color = data.Pens[lastrow].LinePen.Color;
                        data.Pens[Cell.RowIndex].LinePen.DashStyle = data.Pens[lastrow].LinePen.DashStyle;
                        data.Pens[Cell.RowIndex].LinePen.Width = data.Pens[lastrow].LinePen.Width;
                    }
                    else if (Cell.ValueType == clonecell.ValueType && !Cell.ReadOnly)
                        Cell.Value = clonecell.Value;
                }
            }

            Invalidate();
        }

        //--
        public void ToggleAll()
        {
            if (SelectedCells.Count < 1) { return; }

            // Toggling is refused when the data object refuses to clear.
            if (!data.ClearData()) return;

            if (SelectedCells.Count >= 1)
            {
                // Works on the row span between the first and last entries of SelectedCells,
                // ordered low to high. Unselected rows inside the span are included.
                int row1 = SelectedCells[0].RowIndex;
                int row2 = SelectedCells[SelectedCells.Count - 1].RowIndex;
                if (row1 > row2)
                {
                    int tempRow = row1;
                    row1 = row2;
                    row2 = tempRow;
                }

                // Every later row in the span gets the opposite of the first row's current value
                // before that row itself is flipped. Example: T, F, T, F becomes F, F, F, F.
                for (int i = row1 + 1; i <= row2; i++)
                {
                    data.Pens[i].Enable = !data.Pens[row1].Enable;
                }
                data.Pens[row1].Enable = !data.Pens[row1].Enable;
            }
            else
            {
                for (int i = 1; i < data.Pens.Count; i++)
                {
                    data.Pens[i].Enable = !data.Pens[0].Enable;
                }
                data.Pens[0].Enable = !data.Pens[0].Enable;
            }
            Invalidate();
        }

        /// <summary>
        /// Reapplies folding from the pens' Expand flags: in each group the first row stays, and
        /// later rows with Expand false shrink to 2 pixels. Rows with Expand true keep their
        /// current height.
        /// </summary>
        public void Collapse()
        {
            List<string> ListOfGroups = new List<string>();
            int s = data.Pens.Count;
            for (int i = 0; i < s; i++)
            {
                if (data.Pens[i].Group != "")
                {
                    // The first row met in a group is only recorded, so it keeps its height even
                    // when folded.
                    if (ListOfGroups.Contains(data.Pens[i].Group))
                    {
                        if (data.Pens[i].Expand == false)
                            Rows[i].Height = 2;
                    }
                    else
                        ListOfGroups.Add(data.Pens[i].Group);
                }
            }
        }
    }
}
