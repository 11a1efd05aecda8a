using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace StripchartOPC.Tools
{
    /// <summary>
    /// Shared helpers: number formats, axis rounding, grid selection ranges, the last file folder
    /// and printing, copying or saving an image of a control.
    /// </summary>
    public class clsTools
    {
        /// <summary>
        /// Autoscale levels, from wide rounded limits (Low) to tight ones (High).
        /// </summary>
        public enum ZoomEnum { Low, Medium, High }

        /// <summary>
        /// Image operations of the chart menu.
        /// </summary>
        public enum ImageOpEnum { Print, Copy, Save, PageSetup, Preview }

        private static PrintDocument printDoc;
        private static Bitmap printImage;

        /// <summary>
        /// Format string with four significant digits for a value of this size.
        /// Example: 25 gives "0.00", 1000 gives "0", 0.5 gives "0.0000".
        /// </summary>
        public static string NumFormat(double Value)
        {
            if (Value == 0 || double.IsNaN(Value) || double.IsInfinity(Value)) return "0";
            int decimals = 3 - (int)Math.Floor(Math.Log10(Math.Abs(Value)));
            if (decimals <= 0) return "0";
            return "0." + new string('0', Math.Min(decimals, 15));
        }

        /// <summary>
        /// Value as text with the precision of NumFormat, without trailing zeros.
        /// Example: 100 gives "100", 12.3456 gives "12.35".
        /// </summary>
        public static string FormatNum(double Value)
        {
            return Value.ToString("0" + NumFormat(Value).Substring(1).Replace('0', '#'));
        }

        /// <summary>
        /// Rounds min down and max up to a step of 1, 2 or 5 times a power of ten. The step is the
        /// span divided by 1 (Low), 5 (Medium) or 50 (High), so higher zoom gives tighter limits.
        /// Example: 3.2..7.9 gives 0..10 (Low), 3..8 (Medium), 3.2..7.9 (High).
        /// </summary>
        public static void AutoScale(ref double min, ref double max, ZoomEnum Zoom)
        {
            double span = Math.Abs(max - min);
            if (span == 0) span = Math.Abs(max) > 0 ? Math.Abs(max) : 1.0;
            span /= (Zoom == ZoomEnum.Low) ? 1 : (Zoom == ZoomEnum.Medium) ? 5 : 50;

            double step = Math.Pow(10, Math.Floor(Math.Log10(span)));
            if (step < span) step *= 2;
            if (step < span) step *= 2.5;
            if (step < span) step *= 2;

            int decimals = Math.Min(15, Math.Max(0, -(int)Math.Floor(Math.Log10(step))));
            min = Math.Round(Math.Floor(min / step + 1e-9) * step, decimals);
            max = Math.Round(Math.Ceiling(max / step - 1e-9) * step, decimals);
            if (max == min) max = min + step;
        }

        /// <summary>
        /// Row and column limits of the selected cells.
        /// </summary>
        public static void DGVSelRange(DataGridView dgv, out int minRow, out int minCol, out int maxRow, out int maxCol)
        {
            minRow = int.MaxValue;
            minCol = int.MaxValue;
            maxRow = -1;
            maxCol = -1;
            foreach (DataGridViewCell cell in dgv.SelectedCells)
            {
                minRow = Math.Min(minRow, cell.RowIndex);
                minCol = Math.Min(minCol, cell.ColumnIndex);
                maxRow = Math.Max(maxRow, cell.RowIndex);
                maxCol = Math.Max(maxCol, cell.ColumnIndex);
            }
        }

        /// <summary>
        /// First selected row and the number of selected rows.
        /// </summary>
        public static void DGVSelRange(DataGridView dgv, out int firstRow, out int count)
        {
            firstRow = int.MaxValue;
            count = dgv.SelectedRows.Count;
            foreach (DataGridViewRow row in dgv.SelectedRows)
                firstRow = Math.Min(firstRow, row.Index);
        }

        /// <summary>
        /// Folder of the last file opened or saved, kept in the registry. My Documents when none.
        /// </summary>
        public static string GetPath()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PRIVERIX\StripChartOPC");
            string path = null;
            if (rk != null)
            {
                path = rk.GetValue("LastPath") as string;
                rk.Close();
            }
            if (string.IsNullOrEmpty(path))
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return path;
        }

        /// <summary>
        /// Keeps the folder of the given file for GetPath.
        /// </summary>
        public static void SetPath(string path)
        {
            RegistryKey rk = null;
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(path));
                rk = Registry.CurrentUser.CreateSubKey(@"Software\PRIVERIX\StripChartOPC");
                rk.SetValue("LastPath", folder);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            if (rk != null) rk.Close();
        }

        /// <summary>
        /// Holds back layout of the control until ResumeDrawing.
        /// </summary>
        public static void SuspendDrawing(Control ctl)
        {
            ctl?.SuspendLayout();
        }

        /// <summary>
        /// Lays out and repaints the control once.
        /// </summary>
        public static void ResumeDrawing(Control ctl)
        {
            ctl?.ResumeLayout();
            ctl?.Refresh();
        }

        /// <summary>
        /// Window messages passed on while sampling. Nothing in the program shows what was done
        /// with them, so they are left as they are.
        /// </summary>
        public static void WndProc(ref Message m)
        {
        }

        /// <summary>
        /// Creates the shared print document, landscape, which prints the last captured image
        /// fitted to the page margins.
        /// </summary>
        public static void InitPrintSettings()
        {
            printDoc = new PrintDocument();
            printDoc.DefaultPageSettings.Landscape = true;
            printDoc.PrintPage += PrintDoc_PrintPage;
        }

        private static void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle m = e.MarginBounds;
            float scale = Math.Min((float)m.Width / printImage.Width, (float)m.Height / printImage.Height);
            e.Graphics.DrawImage(printImage, m.Left, m.Top, printImage.Width * scale, printImage.Height * scale);
        }

        /// <summary>
        /// Screen image of the control. A screen grab, since DrawToBitmap leaves a chart blank
        /// under Mono.
        /// </summary>
        private static Bitmap Capture(Control ctl)
        {
            ctl.Refresh();
            Application.DoEvents();
            Rectangle r = ctl.RectangleToScreen(ctl.ClientRectangle);
            Bitmap bmp = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            return bmp;
        }

        public static void Print(Control ctl)
        {
            try
            {
                printImage = Capture(ctl);
                PrintDialog dlg = new PrintDialog();
                dlg.Document = printDoc;
                if (dlg.ShowDialog() == DialogResult.OK) printDoc.Print();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public static void PrintPreview(Control ctl)
        {
            try
            {
                printImage = Capture(ctl);
                // Mono's preview leaves its own controller on the document; Print needs the old one.
                PrintController controller = printDoc.PrintController;
                PrintPreviewDialog dlg = new PrintPreviewDialog();
                dlg.Document = printDoc;
                dlg.ShowDialog();
                printDoc.PrintController = controller;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public static void PageSetup()
        {
            try
            {
                PageSetupDialog dlg = new PageSetupDialog();
                dlg.Document = printDoc;
                dlg.ShowDialog();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public static void CopyScreen(Control ctl)
        {
            Clipboard.SetImage(Capture(ctl));
        }

        /// <summary>
        /// Saves the control's image as png, jpg or bmp, starting in the last used folder.
        /// </summary>
        public static void SaveImage(Control ctl)
        {
            Bitmap bmp = Capture(ctl);
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "PNG Image|*.png|JPEG Image|*.jpg|Bitmap Image|*.bmp";
            dlg.InitialDirectory = GetPath();
            if (dlg.ShowDialog() != DialogResult.OK) return;
            ImageFormat[] formats = { ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp };
            bmp.Save(dlg.FileName, formats[dlg.FilterIndex - 1]);
            SetPath(dlg.FileName);
        }
    }
}
