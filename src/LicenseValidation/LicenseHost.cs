using System;

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider
	{
		internal static class ExpiryAction
		{
			/// <summary>
			/// How the host program is told of an expiry: FloatingLicense raises the Expired event
			/// (S5HusG5TaI), NodeLockedLicense shows a message (uyrXVLyEEb).
			/// </summary>
			internal enum wbLYhJisCVQ3YxcVhv
			{
				FloatingLicense,
				NodeLockedLicense
			}
		}

		internal static class LicenseHost
		{
			/// <summary>
			/// The licence state shared with the host program: the last expiry kind and usage count,
			/// and how an expiry is passed on to it.
			/// </summary>
			internal class eGxUKObnhH3C1p0crT
			{
				private static readonly object InstanceLock = new object();
				private static eGxUKObnhH3C1p0crT instance;
				// Raised with the expiry kind when the action is FloatingLicense.
				internal static event Action<LicenseMessages.ExpiryKind> Expired;
				internal ExpiryAction.wbLYhJisCVQ3YxcVhv Action = ExpiryAction.wbLYhJisCVQ3YxcVhv.FloatingLicense;
				private LicenseMessages.ExpiryKind expiryKind = LicenseMessages.ExpiryKind.EvaluationExpired;
				internal int UsageCount;

				// The shared state.
				internal static eGxUKObnhH3C1p0crT WrhStrPjI5()
				{
					lock (InstanceLock)
					{
						if (instance == null)
						{
							instance = new eGxUKObnhH3C1p0crT();
						}
						return instance;
					}
				}

				// Drops the shared state once the licence is gone; the next use starts afresh.
				internal static void VEnSytIxiU()
				{
					lock (InstanceLock)
					{
						instance = null;
					}
				}

				// How an expiry is passed on.
				internal ExpiryAction.wbLYhJisCVQ3YxcVhv ARTudnvfQL()
				{
					return Action;
				}

				// Records the expiry kind.
				internal void hBYXK1RGTH(LicenseMessages.ExpiryKind kind)
				{
					expiryKind = kind;
				}

				// The recorded expiry kind.
				internal LicenseMessages.ExpiryKind UsfXT3nxKk()
				{
					return expiryKind;
				}

				// Records the usage count (or days) used so far.
				internal void t3CumGGwei(int count)
				{
					UsageCount = count;
				}

				// Raises the Expired event.
				internal void S5HusG5TaI(LicenseMessages.ExpiryKind kind)
				{
					Action<LicenseMessages.ExpiryKind> handler = Expired;
					if (handler != null)
					{
						handler(kind);
					}
				}

				// Shows the expiry as a message.
				internal void uyrXVLyEEb(LicenseMessages.ExpiryKind kind)
				{
					ShowMessage(kind.ToString());
				}
			}
		}
	}
}
