using System;
using System.Windows.Forms;
using StripchartOPC.clsForms;

namespace StripchartOPC
{
	static class Program
	{
		/// <summary>
		/// The program starts here; a file named as the first argument is opened at load
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new clsfrmMain(args.Length>0 ? args[0] : JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(5606)));
		}
	}
}
