using System.Threading;
using StripchartOPC.clsForms;

namespace gPBB8Xyh1Cf16Yt65I
{
	/// <summary>
	/// Created with the main form: checks the licence on a worker thread and, only when the check
	/// passes, readies OPC through clsOpcInit, whose WriteStatus call drops this hook.
	/// </summary>
	internal class xNfQUNHMBCcU0t6sat
	{
		private clsfrmMain form;

		public xNfQUNHMBCcU0t6sat(clsfrmMain Form)
		{
			form=Form;
			// The check starts once the window is up, so that its messages have a window to go to.
			form.Shown+=delegate
			{
				Thread worker=new Thread(Check);
				worker.IsBackground=true;
				worker.Start();
			};
		}

		private void Check()
		{
			if (LicenseCheck()) new StripchartOPC.Init.clsOpcInit(form);
		}

		private bool LicenseCheck()
		{
			try
			{
				new LicenseValidation.ActivationLicenseProvider.LicenseValidator().ValidateLicense();
				return true;
			}
			catch (System.ComponentModel.LicenseException)
			{
				return false;
			}
		}
	}
}
