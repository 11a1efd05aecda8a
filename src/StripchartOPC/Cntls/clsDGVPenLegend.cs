/*
 * Shows a list of pen setups as an editable legend grid, bound through a BindingSource, with the
 * set of columns picked by a static cursor mode on clszgPlot at the moment Init runs. Init has to
 * run before the grid shows data or the context menu is used, because it stores the list that the
 * copy action indexes by row. The menu's one item copies the source cell's value, or for
 * line-image cells its pen colour, dash style and width, to every other selected cell. Show
 * checkboxes commit at once, data errors show a message and cancel the edit, and Return moves the
 * current cell sideways.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using StripchartOPC.Apps;

namespace StripchartOPC.Cntls {
  public class clsDGVPenLegend:DataGridView {

    /// <summary>
    /// Wraps the list given to Init and is replaced on every call.
    /// </summary>
    private BindingSource bsPenSetup;
    /// <summary>
    /// Same list object as the data source, so a grid row index is used directly as a list index by
    /// the copy action.
    /// </summary>
    private List<clsPenSetup1405> LocalPenSetups;

    /// <summary>
    /// AutoGenerateColumns is off so only the columns Init adds appear; with one menu item, any
    /// ItemClicked event means the copy action.
    /// </summary>
    public clsDGVPenLegend() {
      DoubleBuffered = true;
      AutoGenerateColumns = false;
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
      ScrollBars = ScrollBars.Vertical;
      CurrentCellDirtyStateChanged += new EventHandler(dgvPens_CurrentCellDirtyStateChanged);
      DataError += new DataGridViewDataErrorEventHandler(dgvPens_DataError);
      this.ContextMenuStrip = new ContextMenuStrip();
      this.ContextMenuStrip.Items.Add("Copy this format to...");
      this.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
    }

    public void Init(List<clsPenSetup1405> Pens) {
      // Clearing first keeps repeated Init calls from stacking duplicate columns.
      Columns.Clear();
      LocalPenSetups = Pens;
      bsPenSetup = new BindingSource();
      bsPenSetup.DataSource = Pens;
      this.DataSource = bsPenSetup;
      // A nonzero mode gives seven columns with cursor value, cursor time and a Trend button; zero
      // gives five with the upper and lower scale around the units.
      if (clszgPlot.cursormode != 0) {
        AddnewColumn(new DataGridViewTextBoxColumn(), "Label", "Dataname");
        AddnewColumn(new DataGridViewTextBoxColumn(), "Value", "Units");
        AddnewColumn(new DataGridViewCheckBoxColumn(), "Show", "Show");
        AddnewColumn(new DataGridViewImageColumn(), "LineImage", "Linea");
        AddnewColumn(new DataGridViewTextBoxColumn(), "ValueBlue", "CursorVal");
        AddnewColumn(new DataGridViewTextBoxColumn(), "Delta", "CursorTime");
        AddnewColumn(new DataGridViewButtonColumn(), "Trend", "Trend");
        // Dataname takes the leftover width while the other columns size to their content.
        Columns["Dataname"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Columns["Dataname"].MinimumWidth = 70;
        Columns["Dataname"].ToolTipText = "The data-name (topic) from the OPC server";
        Columns["Units"].MinimumWidth = 60;
        Columns["Units"].ReadOnly = true;
        Columns["Units"].ToolTipText = "To change the units, edit the XML-file.";
        Columns["Show"].MinimumWidth = 38;
        Columns["Linea"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        Columns["Linea"].Width = 50;
        Columns["Linea"].ToolTipText = "Left-click to edit the pen's colour, width or linestyle.";
        Columns["CursorVal"].MinimumWidth = 50;
        Columns["CursorVal"].ToolTipText = "When the cursor is active, this shows its value";
        Columns["CursorTime"].MinimumWidth = 50;
        Columns["CursorTime"].ToolTipText = "The time when cursor-active, otherwise the update-time for the datavalue";
        Columns["Trend"].ToolTipText = "Press on this button to open the Trend";
      }
      else {
        AddnewColumn(new DataGridViewTextBoxColumn(), "Label", "Dataname");
        AddnewColumn(new DataGridViewImageColumn(), "LineImage", "Linea");
        AddnewColumn(new DataGridViewTextBoxColumn(), "PlotHi", "Upperscale");
        AddnewColumn(new DataGridViewTextBoxColumn(), "Value", "Unittext");
        AddnewColumn(new DataGridViewTextBoxColumn(), "PlotLo", "Lowerscale");
        Columns["Dataname"].MinimumWidth = 60;
        Columns["Dataname"].ToolTipText = "The data-name (topic) from the OPC server";
        Columns["Linea"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        Columns["Linea"].Width = 50;
        Columns["Linea"].ToolTipText = "Left-click to edit the pen's colour, width or linestyle.";
        Columns["Upperscale"].MinimumWidth = 70;
        Columns["Upperscale"].ReadOnly = true;
        Columns["Upperscale"].ToolTipText = "The value at the upper end of the vertical axis.";
        Columns["Unittext"].MinimumWidth = 70;
        Columns["Unittext"].ReadOnly = true;
        Columns["Unittext"].ToolTipText = "The units for this measurement - Editable in the XML-file.";
        Columns["Lowerscale"].MinimumWidth = 70;
        Columns["Lowerscale"].ReadOnly = true;
        Columns["Lowerscale"].ToolTipText = "The value at the lower end of the vertical axis.";
      }
      ClearSelection();
      AutoResizeColumns();
    }

    /// <summary>
    /// DataPropertyName binds to the clsPenSetup1405 property, while Name is the key that Init and
    /// the handlers use in Columns[...], so renaming breaks those lookups.
    /// </summary>
    private void AddnewColumn(DataGridViewColumn obj, string DataPropertyName, string Name) {
      obj.DataPropertyName = DataPropertyName;
      obj.Name = Name;
      Columns.Add(obj);
    }

    private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
      // A source plus at least one target is needed; with fewer than two selected cells nothing
      // happens.
      if (this.SelectedCells.Count < 2)
        return;
      // The last entry of SelectedCells is the source, so if three line cells are selected and
      // that entry is in row 3, the pens of the other two rows take row 3's pen settings.
      Int32 RowIndex = this.SelectedCells[this.SelectedCells.Count - 1].RowIndex;
      DataGridViewCell SelectedCell = this.SelectedCells[this.SelectedCells.Count - 1];
      foreach (DataGridViewCell Cell in this.SelectedCells) {
        if (Cell != SelectedCell) {
          // A line-image cell here is taken to mean the row's pen, so colour, dash style and width
          // are copied between the LocalPenSetups entries directly rather than through the cell
          // value.
          if (Cell.ValueType == typeof(System.Drawing.Image)) {
            LocalPenSetups[Cell.RowIndex].LinePen.Color = LocalPenSetups[RowIndex].LinePen.Color;
            LocalPenSetups[Cell.RowIndex].LinePen.DashStyle = LocalPenSetups[RowIndex].LinePen.DashStyle;
            LocalPenSetups[Cell.RowIndex].LinePen.Width = LocalPenSetups[RowIndex].LinePen.Width;
          }
          else if (Cell.GetType() == SelectedCell.GetType())
            Cell.Value = SelectedCell.Value;
        }
      }
      // Repaints because the pen changes above go into the list objects, not through cell values.
      this.Invalidate();
    }

    private void dgvPens_DataError(object sender, DataGridViewDataErrorEventArgs e) {
      // Raised when an entered value cannot be converted or stored in the bound property;
      // CancelEdit puts back the previous value.
      MessageBox.Show(e.Exception.Message, "Error in a dategrid legend");
      CancelEdit();
    }

    private void dgvPens_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
      // Committing as soon as a Show checkbox turns dirty pushes the tick into the bound object
      // without waiting for the cell to lose focus.
      if (Columns[CurrentCell.ColumnIndex].Name == "Show" && IsCurrentCellDirty) {
        CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
    }

    protected override bool ProcessDialogKey(Keys keyData) {
      // Return moves left from the CursorTime column and right from anywhere else, instead of the
      // grid's default handling; other keys go to the base class.
      if (keyData == System.Windows.Forms.Keys.Return) {
        if (CurrentCell != null && Columns[CurrentCell.ColumnIndex].Name == "CursorTime")
          return ProcessLeftKey(System.Windows.Forms.Keys.Left);
        else
          return ProcessRightKey(System.Windows.Forms.Keys.Right);
      }
      else
        return base.ProcessDialogKey(keyData);
    }
  }
}
