namespace StripchartOPC.Apps
{
    using System;
    using System.IO;

    /// <summary>
    /// Reader for files of versions 1403 and 1404. They carry their version where the current
    /// files do and use the same 2000-byte header, pen records and host block, so they are read by
    /// clsData1405.Open with the lowest version lowered. Any other version is left to the next
    /// reader.
    /// </summary>
    public class clsData
    {
        public static bool Read1403( ref clsData1405 Data, string filename )
        {
            FileStream fstream = File.Open( filename, FileMode.Open );
            byte[] inBuffer = new BinaryReader( fstream ).ReadBytes( 4 );
            int version = ( inBuffer.Length == 4 ) ? BitConverter.ToInt32( inBuffer, 0 ) : 0;
            if ( version != 1403 && version != 1404 )
            {
                fstream.Close();
                return false;
            }
            fstream.Position = 0;
            bool result = Data.Open( fstream, 1403 );
            fstream.Close();
            return result;
        }
    }
}
