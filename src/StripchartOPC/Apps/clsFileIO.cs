/*
 * Loads, saves and exports strip chart files. Open picks a reader: ReadST3 for ".st3" names,
 * otherwise clsData1405.Open, then the 1403/1404 reader, then the 1300 converter. Save writes the
 * data and then the plot setup, which is the order Open reads them back in. csvExport writes the
 * pens of the current run as paired X and Y columns. ReadST3 parses a big-endian binary layout
 * through ReadExact, which throws InvalidDataException on any length that the file cannot hold.
 */
namespace StripchartOPC.Apps {
    using System;
	using System.Globalization;
	using System.IO;
	using System.Text;
    using System.Collections.Generic;
	using System.Windows.Forms;
	using ZedGraph;
	using StripchartOPC.clsForms;

    public class clsFileIO {
        // opens file and checks version #

        public static bool Open(ref clsData1405 Data, string filename) {

            // Open binary file
            System.IO.FileStream fstream = System.IO.File.Open(filename, FileMode.Open);

            // is unchanged
            clsData1405.isDirty = false;

            // The data is reset before any reader runs, so nothing from the previously open chart
            // survives a partial read.
            Data.New();

            // This matches ".st3" anywhere in the name, not only as the extension. Any exception
            // thrown by ReadST3, including its InvalidDataException, is reported here and the open
            // fails.
            if (filename.Contains(".st3")) {
                try { ReadST3(Data, fstream); }
                catch (Exception e) {
                    MessageBox.Show("ERROR: File Corrupt or Not Recognized by this App!\n" + e.Message, "File Open", MessageBoxButtons.OK);
                    fstream.Close();
                    return false;
                }
            }
            else if (!Data.Open(fstream)) {

                // The two nested ifs give the fallback order. The 1403/1404 reader is tried first,
                // and the 1300 converter only when that one also refuses. Open returns false only
                // when all three readers fail.
                if (!clsData.Read1403(ref Data, filename))

                if (!Stripchart.ReadConvert1300.Read1300(ref Data, filename))
                        return false;

            } else if (fstream.Position < fstream.Length)

                Data.PlotSetup.Open(fstream);

            // A successful current-format read continues into the plot setup when bytes remain
            // after the data block; a file without a setup is still accepted.
            fstream.Close();

            return true;


        }

        // save setup to file

        public static void Save(string filename, clsData1405 Data) {

            System.IO.FileStream fstream = null;

            try {

                // A file that cannot be opened, e.g. in a folder that is gone, is reported below.
                fstream = System.IO.File.Open(filename, FileMode.OpenOrCreate);

                // Truncating matters because OpenOrCreate keeps an existing file's bytes, and a
                // shorter save would otherwise leave an old tail that Open would try to read as
                // plot setup.
                fstream.SetLength(0);

                // The data must come before the plot setup, because Open reads the setup from
                // wherever the data block ends.
                Data.Save(fstream);
                Data.PlotSetup.Save(fstream);
            }

            catch (Exception e) {

                MessageBox.Show(e.Message,
                    "OPC Stripchart File Save",
                    MessageBoxButtons.OK);

            }
            if (fstream != null) fstream.Close();

        }

        public static void csvExport(clsData1405 Data, string CurrentFile) {
            // export to text file



            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog1.Filter = "Data File|*.csv";
            DialogResult result = saveFileDialog1.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK)  // Test result.
            {
                return;
            }

            // open file

            StreamWriter fstream = new StreamWriter(saveFileDialog1.FileName);


            fstream.WriteLine("Date: " + DateTime.Now.ToString());
            fstream.WriteLine("Start Time: " + Data.StartTime.ToString());
            if (CurrentFile != "Untitled.sfs")
                fstream.WriteLine(CurrentFile);


            // write data from each pen

            try {

                // If there are no run pens, RunPens[0] below throws; the catch closes the file and
                // shows the message.
                List<clsPenSetup1405> RunPens = Data.GetRunPens();

                // Each pen takes two columns (X, Y), so the tag is written with an empty cell on
                // each side, giving two columns per pen.
                foreach (clsPenSetup1405 penS in RunPens)
                    fstream.Write("," + penS.Tag + ",");



                fstream.WriteLine();

                // Labels are quoted, and embedded quotes are doubled, so commas or quotes in a
                // label do not shift the columns.
                foreach (clsPenSetup1405 penS in RunPens)
                    fstream.Write(",\"" + penS.Label.Replace("\"", "\"\"") + "\",");

                fstream.WriteLine();




                // The row count comes from the first pen, so every run pen is expected to have at
                // least as many points. Invariant culture keeps the decimal point from clashing
                // with the comma separator.
                for (int i = 0; i != RunPens[0].Points.Count; i++) {
                    foreach (clsPenSetup1405 penS in RunPens)
                        fstream.Write(penS.Points[i].X.ToString(CultureInfo.InvariantCulture) + "," + penS.Points[i].Y.ToString(CultureInfo.InvariantCulture) + ",");

                    fstream.WriteLine();
                }


                fstream.Flush();
                fstream.Close();


            }

            catch (Exception e) {

                fstream.Close();
                MessageBox.Show("A problem was encountered while saving the file.\n" + e.Message,
                    "File Save Error",
                    MessageBoxButtons.OK);


            }
        }
        // reads a binary file

        public static bool ReadST3(clsData1405 Data, FileStream fstream) {
            Data.New();
            Data.Pens.Clear();


            BinaryReader reader = new BinaryReader(fstream);


            // The chart header starts at this fixed offset; the 14 bytes read are an 8-byte time,
            // a 2-byte scan rate and a 4-byte pen count.
            fstream.Position = 0x2F4;

            // time, scan rate, number of pens
            byte[] inp = ReadExact(reader, 14);


            //time
            Array.Reverse(inp, 0, 8);
            // Fields are stored big-endian, so each one is reversed in place before BitConverter
            // reads it.
            double dtime = BitConverter.ToDouble(inp, 0);
            Data.StartTime = new DateTime(1903, 12, 31, 17, 0, 0).AddSeconds(dtime);
            // Acq Rate
            Array.Reverse(inp, 8, 2);
            short iscan = BitConverter.ToInt16(inp, 8);
            Data.Scan = iscan;

            //number of pens
            Array.Reverse(inp, 10, 4);
            int nPens = BitConverter.ToInt32(inp, 10);

            // read pens

            for (int j = 0; j < nPens; j++) {
                clsPenSetup1405 PenS = new clsPenSetup1405(Data,j);
                                

                //eu hi(8),tagsz(4)
                inp = ReadExact(reader, 12);
                Array.Reverse(inp, 0, 8);
                double hi = BitConverter.ToDouble(inp, 0);

                Array.Reverse(inp, 8, 4);
                int sz = BitConverter.ToInt32(inp, 8);


                //tag,true,taglength
                if (sz < 0)
                    throw new InvalidDataException("Invalid tag length in chart file.");
                // This read takes the tag, one enable byte at sz, and the 4-byte label length at
                // sz+1.
                inp = ReadExact(reader, sz + 5);
                PenS.Tag = Encoding.UTF8.GetString(inp, 0, sz).TrimEnd('\0');
                PenS.Enable = BitConverter.ToBoolean(inp, sz);



                // Annotation size(4) databottom(14)
                Array.Reverse(inp, sz + 1, 4);
                int  labelsz = BitConverter.ToInt32(inp, sz + 1);

                if (labelsz < 0)
                    throw new InvalidDataException("Invalid label length in chart file.");
                // The label is followed by: an 8-byte data bottom at labelsz; trigger flag 1 at
                // +8; an 8-byte trigger value at +10; trigger flag 2 at +18; and a 4-byte prefix
                // length at +19. That totals labelsz+23 bytes.
                inp = ReadExact(reader, labelsz+23);
                PenS.Label = Encoding.UTF8.GetString(inp, 0, labelsz).TrimEnd('\0');

                Array.Reverse(inp, labelsz, 8);
                double db = BitConverter.ToDouble(inp, labelsz);

                //TRIGGERING
                bool trigger1 = BitConverter.ToBoolean(inp, labelsz + 8);
               
                bool trigger2 = BitConverter.ToBoolean(inp, labelsz + 18);
                // Flag 1 alone gives Rising and both flags give Falling. With flag 1 clear, the
                // pen keeps the trigger type it was created with.
                if (trigger1 && !trigger2)
                    PenS.TriggerType = clsPenSetup1405.enumTriggerType.Rising;
                else if (trigger1 )
                     if (trigger2)
                    PenS.TriggerType = clsPenSetup1405.enumTriggerType.Falling;
                
                Array.Reverse(inp, labelsz + 10, 8);
                PenS.TriggerValue=BitConverter.ToDouble(inp, labelsz + 10).ToString();

              
                // read Tag Size
                Array.Reverse(inp, labelsz + 19, 4);
                int tagsz = BitConverter.ToInt32(inp, labelsz + 19);

                //read tag
                inp = ReadExact(reader, tagsz);
                // The tag is rebuilt as the prefix read here, then " : ", then the tag read
                // earlier.
                PenS.Tag = Encoding.UTF8.GetString(inp, 0, tagsz) + " : " + PenS.Tag;

                PenS._EUHi = hi * 100.0;
                // The pen's range is 100 units shifted down by the data bottom; for example, db =
                // 20 gives DataLo -20 and DataHi 80.
                PenS._DataLo = -db;
                PenS._DataHi = 100.0 - db;

                Data.Pens.Add(PenS);



            }

            // points
            inp = ReadExact(reader, 8);
            Array.Reverse(inp, 0, 4);
            int iPoints = BitConverter.ToInt32(inp, 0);

            Array.Reverse(inp, 4, 4);
            int pPens = BitConverter.ToInt32(inp, 4);

            // pPens counts the time column plus one column per pen, so at most Pens.Count value
            // columns can be stored.
            if (pPens < 1 || pPens - 1 > Data.Pens.Count)
                throw new InvalidDataException("Invalid pen count in chart file.");

            // The size check is done in long to avoid overflow; 1,000,000,000 points × 4 columns ×
            // 8 bytes would overflow int.
            if (iPoints < 0 || (long)iPoints * pPens * 8 > fstream.Length - fstream.Position)
                throw new InvalidDataException("Invalid point count in chart file.");

            StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.Maximum = iPoints;

            for (int jPoints = 0; jPoints < iPoints; jPoints++) {

                // read 8 x pPens inbytes

                inp = ReadExact(reader, pPens * 8);

                //time
                Array.Reverse(inp, 0, 8);
                double x = BitConverter.ToDouble(inp, 0);

                // all the data
                for (int j = 0; j < pPens - 1; j++) {

                    Array.Reverse(inp, 8 + 8 * j, 8);
                    double y = BitConverter.ToDouble(inp, 8 + 8 * j);
                    // Column j+1 of each record belongs to pen j, and all pens share the record's
                    // time as X.
                    Data.Pens[j].Points.Add(x, y);

                }

                StripchartOPC.clsForms.clsfrmFileProgress.frmProgress.pbReadProgress.PerformStep();

            }
            return true;

        }

        private static byte[] ReadExact(BinaryReader reader, int count) {
            Stream s = reader.BaseStream;
            // BinaryReader.ReadBytes returns a shorter array at end of stream instead of failing.
            // Checking the remaining length first turns a truncated or corrupt length field into
            // an InvalidDataException.
            if (count < 0 || count > s.Length - s.Position)
                throw new InvalidDataException("Invalid record length in chart file.");
            return reader.ReadBytes(count);
        }
    }
}
