using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections;

namespace StripchartOPC.Apps
{
    /// <summary>
    /// Loads and saves the page layout. Tab 0 is a fixed page and the last tab is "+"; each tab in
    /// between is a plot page whose index into PlotPages and the pen arrays is its tab index minus
    /// 1.
    /// </summary>
    public class clsPlotSetup
    {
        private clsData1405 Data;
        private TabControl TabMain;
        public List<clsPlotPage> PlotPages;

        public clsPlotSetup(clsData1405 Data, TabControl TabMain)
        {
            PlotPages = new List<clsPlotPage>();
            this.Data = Data;
            this.TabMain = TabMain;
        }
       
        public void New()
        {
            // Resets to a single default page and clears any pages from an earlier load.
            PlotPages.Clear();
            PlotPages.Add(new clsPlotPage());

            TabPage tabpage = new TabPage("Defaults");
            // Removes every tab except index 0. It counts down so removals do not shift the
            // indexes still to be removed.
            for (int i = TabMain.TabCount - 1; i > 0; i--)
            {
                TabMain.TabPages.RemoveAt(i);
            }

            TabMain.TabPages.Add(tabpage);
            TabMain.TabPages.Add("+");
        }
        
        /// <summary>
        /// The file starts with a 20-byte header: page count at byte 0 and format version at byte
        /// 4. Returns true when it loads or falls back to defaults. Returns false only when this
        /// method catches an exception, after closing the stream.
        /// </summary>
        public bool Open(FileStream fstream)
        {
            try
            {

                for (int i = TabMain.TabPages.Count - 1; i > 0; i--)
                {
                    TabMain.TabPages.RemoveAt(i);
                }

                BinaryReader br = new BinaryReader(fstream);
                byte[] SetupTabByte = new byte[20];

                SetupTabByte = br.ReadBytes(20);
                int n = System.BitConverter.ToInt32(SetupTabByte, 0);
                int PlotFileVersion = System.BitConverter.ToInt32(SetupTabByte, 4);     //1313 empty,1314 first plot version

                // A page count outside 1..20 is treated as unusable and the layout is reset to
                // defaults.
                if (n <= 0 || n > 20)
                {
                    New();
                    return true;
                }

                // Oldest format: each page record is 100 bytes, with the name in the first 88 and
                // a pen count at byte 96.
                if (PlotFileVersion < 1411)
                {
                    //version1313 and older

                    PlotPages.Clear();
                    Data.SetPenPlotCount(n);
                    List<clsPenSetup1405> CurrentPens = Data.GetRunPens();

                    for (int i = 0; i < n; i++)
                    {
                        //for each page
                        br = new BinaryReader(fstream);
                        SetupTabByte = new byte[100];
                        SetupTabByte = br.ReadBytes(100);
                        string PageName = System.Text.Encoding.UTF8.GetString(SetupTabByte, 0, 88).TrimEnd('\0');

                        if (PageName != "+")
                        {
                            //create tab
                            TabPage NewPage = new TabPage(PageName);
                            clsPlotPage page = new clsPlotPage();

                            //Now read number of pens stored, and pen info - there's only one page info eaech full page 1311 and older
                            int PenCount = System.BitConverter.ToInt32(SetupTabByte, 96);

                            for (int j = 0; j < PenCount; j++)
                            {
                                SetupTabByte = new byte[40]; // sizeof(clsPenSetup);
                                SetupTabByte = br.ReadBytes(40);
                                
                                // Only the first 40-byte entry of a page carries data: group at
                                // 18, show-all flag at 38. It is followed by 10 bytes of per-pen
                                // show bits.
                                if (j == 0)
                                {
                                    //This is the PAGE info
                                    page.SelectedGroup = System.Text.Encoding.UTF8.GetString(SetupTabByte, 18, 20).TrimEnd('\0');
                                    page.ShowAllPens = System.BitConverter.ToBoolean(SetupTabByte, 38);

                                    //for 1313 Plot file, the pens were not stored at all with the Data class, so they can be read
                                    //only here.
                                    
                                    //Read here is a byte array representing ZedStripData.ShowPen
                                    SetupTabByte = new byte[10];
                                    SetupTabByte = br.ReadBytes(10);
                                    // 10 bytes give 80 show flags; a pen index of 80 or more
                                    // throws and is reported by the catch below.
                                    BitArray ConvertShow = new BitArray(SetupTabByte);
                                    for (int ip = 0; ip < CurrentPens.Count; ip++ )
                                    {
                                        // This format stored no per-page ranges, so every page
                                        // copies the ranges of plot 0.
                                        CurrentPens[ip]._PlotLo[i] = CurrentPens[ip]._PlotLo[0];
                                        CurrentPens[ip]._PlotHi[i] = CurrentPens[ip]._PlotHi[0];
                                        CurrentPens[ip]._Show[i] = ConvertShow[ip];
                                    }
                                }
                            }

                            TabMain.TabPages.Add(NewPage);
                            PlotPages.Add(page);
                        }
                    }
                    //add the + at the end - after it has been stripped and where it was. Awful way of doining theis
                    TabMain.TabPages.Add("+");
                    return true;
                }

                // Versions 1411 to 1414 use 200-byte page records that list pen indexes; a stored
                // "+" page is skipped.
                if (PlotFileVersion < 1415 )
                {
                    //Version 1415 was in fact the last version where a single-page setup also created a +
                    //here performing the "hack"
                                        
                    PlotPages.Clear();
                    Data.SetPenPlotCount(n);
                    for (int i = 0; i < n; i++)
                    {
                        // A failed page resets to defaults. OpenTab1411 has already shown the
                        // error and closed the stream, yet Open still returns true.
                        if (!OpenTab1411(fstream, i))
                        {
                            New();
                            return true;
                        }
                    }

                        
                    TabMain.TabPages.Add("+");
                    return true;
                }



                /************ VERSIONS 1416 + ***************************/
                //No "+" tab info saved / turned to defaults tab establslehsd
                PlotPages.Clear();
                // Version 1415 and later: one 200-byte record per page, then one 40-byte entry for
                // every current pen.
                Data.SetPenPlotCount(n);
                for (int i = 0; i < n; i++ )
                {
                    if (!OpenTab1415(fstream, i))
                    {
                        New();
                        return true;
                    }
                }

                //plot was saved withotu "+" tab
                TabMain.TabPages.Add("+");
                return true;
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Error opening plotsetup file\n" + e.Message, 
                    "Error", MessageBoxButtons.OK);
                fstream.Close();
                return false;
            }
        }
        
        /// <summary>
        /// Writes the header, then one record per page tab, in the layout that OpenTab1415 reads.
        /// </summary>
        public void Save(FileStream fstream)
        {
            BinaryWriter bw = new BinaryWriter(fstream);

            byte[] Tabsbyte = new byte[20];

            //first four bytes is the number of Page, counting only the tabs SaveTab writes
            int PageCount = 0;
            for (int i = 1; i < TabMain.TabCount - 1; i++)
                if (TabMain.TabPages[i].Text != "+") PageCount++;
            System.BitConverter.GetBytes(PageCount).CopyTo(Tabsbyte, 0);
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            int RawVersion = 1000 + myAssembly.GetName().Version.Minor * 100 + myAssembly.GetName().Version.Major * 10 + myAssembly.GetName().Version.Revision;
            System.BitConverter.GetBytes(RawVersion).CopyTo(Tabsbyte, 4);

            bw.Write(Tabsbyte);

            // Tabs 1 to TabCount-2 become plot indexes 0 to TabCount-3.
            for (int i = 1; i < TabMain.TabCount - 1; i++)
            {
                //save each page with the tabname and # linked pen
                SaveTab(TabMain.TabPages[i], Data, i - 1, fstream);
            }
        }

        /// <summary>
        /// Page record is 200 bytes: name in bytes 0-87, pen count at 88, group in 92-131, show-all
        /// flag at 132. It is followed by PenCount entries of 40 bytes each.
        /// </summary>
        public bool OpenTab1411(FileStream fstream, int PlotIndex)
        {
            //Every page is DATA1411
            try
            {
                BinaryReader br = new BinaryReader(fstream);
                byte[] SetupTabByte = new byte[200];

                SetupTabByte = br.ReadBytes(200);
                string PageName = System.Text.Encoding.UTF8.GetString(SetupTabByte, 0, 88).TrimEnd('\0');

                if (PageName == "+") return true;

                List<clsPenSetup1405> CurrentPens = Data.GetRunPens();

                //create tab
                TabPage NewPage = new TabPage(PageName);
                clsPlotPage page = new clsPlotPage();

                //Now read number of pens stored, and pen info
                int PenCount = System.BitConverter.ToInt32(SetupTabByte, 88);
                page.SelectedGroup = System.Text.Encoding.UTF8.GetString(SetupTabByte, 92, 40).TrimEnd('\0');
                page.ShowAllPens = System.BitConverter.ToBoolean(SetupTabByte, 132);

                //Show of pens different after upgrade to DATA1407
                foreach (clsPenSetup1405 pen in Data.Pens)
                {
                    // Every pen starts hidden on this page, so pens the file does not list stay
                    // hidden.
                    pen._Show[PlotIndex] = false;
                }

                for (int j = 0; j < PenCount; j++)
                {
                    SetupTabByte = new byte[40];
                    SetupTabByte = br.ReadBytes(40);

                    //We do NOT check tag name, so setup must match data file pens
                    
                    //the first entry in SetupTabByte is the PenIndex
                    //it should just match sequence aif pens were not removed.
                    //if fewer pens in setup compared to Data, plotting will not be able
                    //to access the notstored set up data.
                    int tagIndex = System.BitConverter.ToInt32(SetupTabByte, 0);

                    // Entries past the current pen list are read but skipped, which keeps the
                    // stream position right for the next page.
                    if (j < CurrentPens.Count && tagIndex < CurrentPens.Count)
                    {
                        CurrentPens[tagIndex]._PlotHi[PlotIndex] = System.BitConverter.ToDouble(SetupTabByte, 4);
                        CurrentPens[tagIndex]._PlotLo[PlotIndex] = System.BitConverter.ToDouble(SetupTabByte, 12);
                        CurrentPens[tagIndex]._Show[PlotIndex] = System.BitConverter.ToBoolean(SetupTabByte, 20);
                    }
                }

                TabMain.TabPages.Add(NewPage);
                PlotPages.Add(page);
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Error opening plotsetup file\n" + e.Message,
                    "Error", MessageBoxButtons.OK);
                fstream.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same 200-byte page record as OpenTab1411. It reads exactly one 40-byte entry per current
        /// pen, in pen order, and ignores both the stored pen count and the stored index. The file
        /// must therefore hold the same number of pens as Data.Pens, or later pages read misaligned
        /// bytes.
        /// </summary>
        public bool OpenTab1415(FileStream fstream, int PlotIndex)
        {
            //Every page is DATA1407
            try
            {
                BinaryReader br = new BinaryReader(fstream);
                byte[] SetupTabByte = new byte[200];

                SetupTabByte = br.ReadBytes(200);
                string PageName = System.Text.Encoding.UTF8.GetString(SetupTabByte, 0, 88).TrimEnd('\0');

                if (PageName == "+") return true; //not much point as it should not be saved - due to backwards compatibility with 1414 added here

                //create tab
                TabPage NewPage = new TabPage(PageName);
                clsPlotPage page = new clsPlotPage();

                //Now read number of pens stored, and pen info
                int PenCount = System.BitConverter.ToInt32(SetupTabByte, 88);
                page.SelectedGroup = System.Text.Encoding.UTF8.GetString(SetupTabByte, 92, 40).TrimEnd('\0');
                page.ShowAllPens = System.BitConverter.ToBoolean(SetupTabByte, 132);
                
                foreach (clsPenSetup1405 pen in Data.Pens)
                {
                    SetupTabByte = new byte[40];
                    SetupTabByte = br.ReadBytes(40);

                    //the first entry in SetupTabByte is the PenIndex, but this is not used.
                    int tagIndex = System.BitConverter.ToInt32(SetupTabByte, 0);
                    pen._PlotHi[PlotIndex] = System.BitConverter.ToDouble(SetupTabByte, 4);
                    pen._PlotLo[PlotIndex] = System.BitConverter.ToDouble(SetupTabByte, 12);
                    pen._Show[PlotIndex] = System.BitConverter.ToBoolean(SetupTabByte, 20);
                }

                TabMain.TabPages.Add(NewPage);
                PlotPages.Add(page);
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Error opening plotsetup file\n" + e.Message,
                    "Error", MessageBoxButtons.OK);
                fstream.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one page: a 200-byte header, then Data.Pens.Count entries of 40 bytes each (index
        /// at 0, hi at 4, lo at 12, show at 20). A tab named "+" is skipped and writes nothing.
        /// </summary>
        public void SaveTab(TabPage tabpage, clsData1405 Data, int PlotIndex, FileStream fstream)
        {
            //file contents of each tab
            //200 byte tab name plus number of pen info
            //           int 4  PenCount + xx for panelseleected + 88 space for info if need be
            //byte[40]   PenIndex,  Plot Hi,  Plot lo, 1 byte show

            if (tabpage.Text == "+") return;

            BinaryWriter bw = new BinaryWriter(fstream);

            byte[] Tabsbyte = new byte[200];

            //first 88 bytes is the name; a longer name is cut to fit
            byte[] Text = System.Text.Encoding.UTF8.GetBytes(tabpage.Text);
            Array.Copy(Text, Tabsbyte, Math.Min(Text.Length, 88));
            //always equal to data.Pens.Count
            System.BitConverter.GetBytes(Data.Pens.Count).CopyTo(Tabsbyte, 88);
            //Then Selectedgroup 40 bytes, cut to fit as well
            Text = System.Text.Encoding.UTF8.GetBytes(PlotPages[PlotIndex].SelectedGroup);
            Array.Copy(Text, 0, Tabsbyte, 92, Math.Min(Text.Length, 40));
            //next byte is ShowAllPens
            System.BitConverter.GetBytes(PlotPages[PlotIndex].ShowAllPens).CopyTo(Tabsbyte, 132);

            bw.Write(Tabsbyte);

            for (int j = 0; j < Data.Pens.Count; j++)
            {
                //store Tagindex, Index and HLOD pressets
                Tabsbyte = new byte[40];
                // The pen index is stored as its position, which is what OpenTab1411 expects.
                System.BitConverter.GetBytes(j).CopyTo(Tabsbyte, 0);
                System.BitConverter.GetBytes(Data.Pens[j]._PlotHi[PlotIndex]).CopyTo(Tabsbyte, 4);
                System.BitConverter.GetBytes(Data.Pens[j]._PlotLo[PlotIndex]).CopyTo(Tabsbyte, 12);
                System.BitConverter.GetBytes(Data.Pens[j]._Show[PlotIndex]).CopyTo(Tabsbyte, 20);
                bw.Write(Tabsbyte);
            }
        }
    }
}
