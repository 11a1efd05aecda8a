/*
 * Keeps the domain, host name, user name and password for reaching an OPC host. Save writes them
 * as one fixed 800-byte record and Open reads it back, with each text in UTF-8 at its own offset:
 * 0, 200, 400 and 560.
 */
namespace StripchartOPC.Apps {
    using System;
	using System.IO;
	using System.Text;

	[Serializable]
	public class clsHost {		
		public string Domain;
		public string HostName;
		public string UserName;
		public string Password;

		public clsHost() {

			Domain = "";
			HostName = "";
			UserName = "";
			Password = "";
		}

		public static clsHost Open(FileStream fstream) {

                clsHost H = new clsHost();               

                // read 800 bytes of data

                BinaryReader reader = new BinaryReader(fstream);
                byte[] input = reader.ReadBytes(800);

                

                // Open reads 100 bytes for each of the first two fields and 80 for each of the
                // last two, then drops the trailing zero padding.
                H.Domain = Encoding.UTF8.GetString(input, 0, 100).TrimEnd('\0');
                H.HostName = Encoding.UTF8.GetString(input, 200, 100).TrimEnd('\0');
                H.UserName = Encoding.UTF8.GetString(input, 400, 80).TrimEnd('\0');
                H.Password = Encoding.UTF8.GetString(input, 560, 80).TrimEnd('\0');


            return H;
        }


		public void Save(FileStream fstream) {

			// write data to file

            BinaryWriter writer = new BinaryWriter(fstream);
			// The new array starts as all zeros, so the bytes after each text are the padding that
			// Open trims off.
			byte[] output = new byte[800];

			Encoding.UTF8.GetBytes(Domain).CopyTo(output,0);
			Encoding.UTF8.GetBytes(HostName).CopyTo(output,200);
			Encoding.UTF8.GetBytes(UserName).CopyTo(output,400);
			Encoding.UTF8.GetBytes(Password).CopyTo(output,560);
            writer.Write(output);


		}


	}
}
