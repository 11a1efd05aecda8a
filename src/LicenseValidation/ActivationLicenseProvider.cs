/*
 * Combines a xorshift pseudo-random generator with the checks of a license provider. Seed sets the
 * four state words stateA to stateD. Each Next method advances them by one xorshift step, except
 * NextBytes, which takes one step per four bytes. The two floating-license validators send a
 * request carrying a random nonce and the machine key, verify the reply and check that it echoes
 * the nonce. On success they replace the static session, which then runs a heartbeat timer. Every
 * failure sets expiryKind and goes to HandleServerError or HandleUserExceeded. CheckLicense loads
 * stored license data from three sources and rebuilds and saves it when none is usable.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Timers;
using System.ServiceModel;

#pragma warning disable 1591

namespace LicenseValidation
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// The caller's seed becomes stateA, and the other three words come from SeedA, SeedB and
		/// SeedC. With those values unchanged, the same seed reproduces the same sequence.
		/// </summary>
		internal void Seed(int seed)
		{
			stateA = (uint)seed;
			stateB = SeedA;
			stateC = SeedB;
			stateD = SeedC;
		}

		/// <summary>
		/// Takes one xorshift step (left 11, right 19, right 8) and keeps the low 31 bits. A result
		/// of exactly int.MaxValue is discarded and another step is taken, so values run from 0 to
		/// int.MaxValue minus 1.
		/// </summary>
		internal int NextInt()
		{
			uint mixed;
			while(true)
			{
				mixed = stateA ^ (stateA << 11);
				stateA = stateB;
				stateB = stateC;
				stateC = stateD;
				uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
				stateD = next;
				uint result = next & 0x7FFFFFFF;
				if(result == 0x7FFFFFFF)
				{
					continue;
				}
				return (int)result;
			}
		}

		/// <summary>
		/// The factor 4.656612873077393E-10 is 1/2^31, so positive/2^31 is below 1 and the result
		/// lies in [0, maxValue). Example: positive = 2^30 and maxValue = 10 give 0.5 × 10 = 5. A
		/// maxValue of 0 returns 0, and a negative one throws.
		/// </summary>
		internal int NextIntBelow(int maxValue)
		{
			if(maxValue < 0)
			{
				throw new Exception(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21076)+maxValue.ToString()+JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21102));
			}
			uint mixed = stateA ^ (stateA << 11);
			stateA = stateB;
			stateB = stateC;
			stateC = stateD;
			uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
			stateD = next;
			int positive = (int)(int.MaxValue & next);
			return(int)(4.656612873077393E-10*positive*maxValue);
		}

		/// <summary>
		/// Any result outside [minValue, maxValue] is replaced by maxValue.
		/// </summary>
		internal int NextIntRange(int minValue,int maxValue)
		{
			int result = NextIntRangeCore(minValue, maxValue);
			if(result < minValue || result > maxValue)
			{
				return maxValue;
			}
			return result;
		}

		/// <summary>
		/// Throws when minValue &gt; maxValue. The first three state words rotate before the
		/// branch, so both branches advance the state by exactly one step.
		/// </summary>
		private int NextIntRangeCore(int minValue,int maxValue)
		{
			if(minValue > maxValue)
			{
				throw new Exception(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21154));
			}
			uint mixed = stateA ^ (stateA << 11);
			stateA = stateB;
			stateB = stateC;
			stateC = stateD;
			int range = maxValue - minValue;
			// range goes negative only when maxValue − minValue overflows int. Example:
			// int.MinValue to int.MaxValue wraps to −1. In that case the full 32-bit value is
			// scaled by 1/2^32 (2.3283064365386963E-10) times the true span, computed in long.
			if(range < 0)
			{
				uint wideNext = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
				stateD = wideNext;
				return minValue+(int)(2.3283064365386963E-10*wideNext*((long)maxValue-(long)minValue));
			}
			uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
			stateD = next;
			int positive = (int)(int.MaxValue & next);
			return minValue+(int)(4.656612873077393E-10*positive*range);
		}

		/// <summary>
		/// positive is at most 2^31 − 1, so the result lies in [0, 1).
		/// </summary>
		internal double NextDouble()
		{
			uint mixed = stateA ^ (stateA << 11);
			stateA = stateB;
			stateB = stateC;
			stateC = stateD;
			uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
			stateD = next;
			int positive = (int)(int.MaxValue & next);
			return 4.656612873077393E-10*positive;
		}

		/// <summary>
		/// Works on local copies of the state and writes them back once at the end. A null buffer
		/// throws at buffer.Length, and an empty buffer leaves the state unchanged.
		/// </summary>
		internal void NextBytes(byte[] buffer)
		{
			uint a = stateA;
			uint b = stateB;
			uint c = stateC;
			uint d = stateD;
			int index = 0;
			// The loop runs only while four whole bytes still fit. For a 10-byte buffer it fills
			// 0–7 in two steps, and the tail block fills 8–9 from a third step, dropping that
			// step's upper two bytes.
			int limit=buffer.Length-3;
			while(index < limit)
			{
				uint mixed = a ^ (a << 11);
				a = b;
				b = c;
				c = d;
				uint next = d ^ (d >> 19) ^ mixed ^ (mixed >> 8);
				d = next;
				// Each step's value is stored low byte first.
				buffer[index++] = (byte)next;
				buffer[index++] = (byte)(next >> 8);
				buffer[index++] = (byte)(next >> 16);
				buffer[index++] = (byte)(next >> 24);
			}
			if(index < buffer.Length)
			{
				uint mixed = a ^ (a << 11);
				a = b;
				b = c;
				c = d;
				uint next = d ^ (d >> 19) ^ mixed ^ (mixed >> 8);
				d = next;
				buffer[index++] = (byte)next;
				if(index < buffer.Length)
				{
					buffer[index++] = (byte)(next >> 8);
					if(index < buffer.Length)
					{
						buffer[index++] = (byte)(next >> 16);
						if(index < buffer.Length)
						{
							buffer[index] = (byte)(next >> 24);
						}
					}
				}
			}
			stateA = a;
			stateB = b;
			stateC = c;
			stateD = d;
		}

		/// <summary>
		/// Returns all 32 bits of one step.
		/// </summary>
		internal uint NextUInt()
		{
			uint mixed = stateA ^ (stateA << 11);
			stateA = stateB;
			stateB = stateC;
			stateC = stateD;
			uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
			stateD = next;
			return next;
		}

		/// <summary>
		/// Like NextInt, but int.MaxValue is not skipped, so the range is 0 to int.MaxValue
		/// inclusive.
		/// </summary>
		internal int NextNonNegativeInt()
		{
			uint mixed = stateA ^ (stateA << 11);
			stateA = stateB;
			stateB = stateC;
			stateC = stateD;
			uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
			stateD = next;
			int positive = (int)(int.MaxValue & next);
			return positive;
		}

		/// <summary>
		/// One 32-bit value is cached in bitBuffer and read from the top bit down, giving 32
		/// booleans per step. A bitMask of 1 means the last bit has been used. The result is true
		/// when the selected bit is clear.
		/// </summary>
		internal bool NextBool()
		{
			if(bitMask == 1)
			{
				uint mixed = stateA ^ (stateA << 11);
				stateA = stateB;
				stateB = stateC;
				stateC = stateD;
				uint next = stateD ^ (stateD >> 19) ^ mixed ^ (mixed >> 8);
				stateD = next;
				bitBuffer = next;
				bitMask = 0x80000000;
				return(bitBuffer & bitMask) == 0;
			}
			else
			{
				bitMask >>= 1;
				return(bitBuffer & bitMask) == 0;
			}
		}

		private void ReservedHook()
		{
		}

		private static void OnTimerElapsed(object s, ElapsedEventArgs e)
		{
			// File times count 100 ns ticks, so 10,000,000 is one second. Two elapsed events less
			// than a second apart end the process with exit code 1.
			if (Math.Abs(DateTime.Now.ToFileTimeUtc() - lastCheckTime.ToFileTimeUtc()) < 10000000L)
				TerminateProcess(GetCurrentProcess(), 1);
			lastCheckTime = DateTime.Now;
		}

		/// <summary>
		/// A design-time LicenseContext that offers an ITypeResolutionService takes priority.
		/// Otherwise the assembly CodeBase is used with its prefix removed. If that prefix is
		/// absent, the module's full file name is used. Either way only the directory is returned.
		/// </summary>
		internal static string GetLicenseDirectory(LicenseContext context)
		{
			string directory = null;
			if (context != null)
			{
				ITypeResolutionService resolver = (ITypeResolutionService) context.GetService(typeof(ITypeResolutionService));
				if (resolver != null)
					directory = Path.GetDirectoryName(resolver.GetPathOfAssembly(typeof(LicenseValidation.ActivationLicenseProvider).Assembly.GetName()));
			}
			if (directory != null)
				return directory;
			directory = typeof(ActivationLicenseProvider).Assembly.CodeBase;
			if (directory.StartsWith(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21056)))
			{
				directory = directory.Replace(JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21056), "");
			}
			else
			{
				directory = typeof(ActivationLicenseProvider).Module.FullyQualifiedName;
			}
			return Path.GetDirectoryName(directory);
		}
		private static bool BytesEqualAt(byte[] first,byte[] second,int firstOffset,int secondOffset,int count)
		{
			// Out-of-range spans return false instead of throwing. A count of 0 within bounds
			// returns true.
			if(firstOffset+count > first.Length || secondOffset+count > second.Length)
			{
				return false;
			}
			for (int index=0;index<count;index++)
			{
				if(first[firstOffset + index] != second[secondOffset + index])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// When both a message and termination are requested, the CloseApplication timer (first
		/// after timerDelay, then every 30 s) starts and the main window is disabled before
		/// ShowMessage runs. Errors from EnableWindow and TerminateProcess are swallowed.
		/// </summary>
		private static void HandleServerError(LicenseParameters parameters)
		{
			if(parameters.ShowServerErrorMessage)
			{
				string message = parameters.ServerErrorMessage;
				if(parameters.TerminateOnFailure)
				{
					if(ActivationLicenseProvider.timerEnabled)
					{
						ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ActivationLicenseProvider.ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
					}
					try
					{
						EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}
				ShowMessage(message);
			}
			if(parameters.TerminateOnFailure)
			{
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Follows the same order as HandleServerError but uses the user-exceeded flag and message.
		/// </summary>
		private static void HandleUserExceeded(LicenseParameters parameters)
		{
			if(parameters.ShowUserExceededMessage)
			{
				string message = parameters.UserExceededMessage;
				if(parameters.TerminateOnFailure)
				{
					if(ActivationLicenseProvider.timerEnabled)
					{
						ApplicationRestarter.CloseTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ActivationLicenseProvider.ApplicationRestarter().CloseApplication), null, timerDelay, 30000);
					}
					try
					{
						EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}
				ShowMessage(message);
			}
			if(parameters.TerminateOnFailure)
			{
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns true only when a signed reply grants a session that echoes this call's nonce.
		/// Every exception, including one from the cipher or from parsing, ends in the catch as a
		/// server error.
		/// </summary>
		private static bool ValidateFloatingLicense(byte[] key,byte[] iv,byte[] payload,LicenseParameters serverParameters,LicenseParameters failureParameters,ref LicenseMessages.ExpiryKind expiryKind)
		{
			try
			{
				RandomNumberGenerator random=RandomNumberGenerator.Create();
				byte[] nonce=new byte[8];
				random.GetBytes(nonce);
				ulong nonceValue = BitConverter.ToUInt64(nonce, 0);
				byte[] machineKey= Encoding.Unicode.GetBytes(BuildMachineKey(true, true, true, true, true, true, true));
				byte[] payloadLength = BitConverter.GetBytes(payload.Length);
				// Layout: byte 0 is 0, bytes 1–8 the nonce, byte 9 the machine-key byte length,
				// 10–13 the payload length, then the UTF-16 machine key and the payload. Example:
				// a 29-character key is 58 bytes, so a 100-byte payload gives a 172-byte request.
				byte[] request = new byte[14+machineKey.Length+payload.Length];
				request[0] = 0;
				Array.Copy(nonce, 0, request, 1, 8);
				// Convert.ToByte throws for a key longer than 255 bytes, and the catch reports
				// that as a server error.
				request[9] = System.Convert.ToByte(machineKey.Length);
				Array.Copy(payloadLength, 0, request, 10, 4);
				Array.Copy(machineKey, 0, request, 14, machineKey.Length);
				Array.Copy(payload, 0, request, 14+machineKey.Length, payload.Length);
				LicenseRequestClient client = new LicenseRequestClient(serverParameters.ServerUrl);
				byte[] response= client.SendRequest(request);
				// A first byte of 1 is read on the raw reply before any decryption.
				if(response != null && response.Length > 0 && response[0] == 1)//USER EXCEEDED
				{
					expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseUserExceeded;
					HandleUserExceeded(failureParameters);
					return false;
				}
				else if(response == null || response.Length == 0)//SERVER ERROR
				{
					expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
					HandleServerError(failureParameters);
					return false;
				}
				else
				{
					byte[] decrypted = new byte[0];
					// The reply is decrypted in CBC mode with the caller's key and IV.
					// FlushFinalBlock must run before ToArray so the last block is included.
					SymmetricAlgorithm cipher = JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.TS97SCGBPg();
					cipher.Mode = System.Security.Cryptography.CipherMode.CBC;
					System.Security.Cryptography.ICryptoTransform decryptor = cipher.CreateDecryptor(key, iv);
					System.IO.MemoryStream output = new System.IO.MemoryStream();
					System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
					cryptoStream.Write(response, 0, response.Length);
					cryptoStream.FlushFinalBlock();
					decrypted = output.ToArray();
					output.Close();
					cryptoStream.Close();
					if(failureParameters.VerifySignature(decrypted))
					{
						MemoryStream stream=new MemoryStream(decrypted);
						BinaryReader reader=new BinaryReader(stream);
						stream.Position = 0;
						// The decrypted data starts with an Int32 signature length and the
						// signature, and the rest is the body. The body length is the total minus
						// 4 minus the signature length.
						byte[] signature= reader.ReadBytes(reader.ReadInt32());
						byte[] body= reader.ReadBytes(((int)(((long)stream.Length) - 4L)-signature.Length));
						reader.Close();
						// Body layout: byte 0 is the status, where 0 grants and anything else
						// means users exceeded. Bytes 1–8 echo the nonce, 9–24 hold the session
						// GUID, 25–28 the session value and 29–32 the heartbeat seconds.
						if(body.Length > 0 && body[0] == 0)
						{
							// A reply that does not echo this request's nonce is rejected as a
							// server error.
							if(BytesEqualAt(nonce,body,0,1,8) == true)
							{
								byte[] sessionBytes=new byte[16];
								Array.Copy(body, 9, sessionBytes, 0, 16);
								Guid sessionId= new Guid(sessionBytes);

								int sessionValue = BitConverter.ToInt32(body, 25);
								int heartbeatSeconds = BitConverter.ToInt32(body, 29);

								// The previous session is stopped before the static reference is
								// replaced.
								if(FloatingLicenseSession.Current != null)
								{
									FloatingLicenseSession.Current.Stop();
								}
								FloatingLicenseSession.Current = new FloatingLicenseSession(nonceValue, machineKey, sessionId,sessionValue, serverParameters.ServerUrl, heartbeatSeconds, failureParameters);
								// The timer first fires after heartbeatSeconds and then repeats at
								// that period. For example, 30 gives 30000 ms for both.
								FloatingLicenseSession.Current.HeartbeatTimer = new System.Threading.Timer(new System.Threading.TimerCallback(FloatingLicenseSession.Current.CheckServer), null, heartbeatSeconds*1000, heartbeatSeconds*1000);
								return true;
							}
							else//SERVER ERROR
							{
								expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
								HandleServerError(failureParameters);
								return false;
							}
						}
						else//USER EXCEEDED
						{
							expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseUserExceeded;
							HandleUserExceeded(failureParameters);
							return false;
						}
					}
					else//SERVER ERROR
					{
						expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
						HandleServerError(failureParameters);
						return false;
					}
				}
			}
			catch
			{
				expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
				HandleServerError(failureParameters);
				return false;
			}
		}

		/// <summary>
		/// Sends a final CheckServer(true) for the service client as the process exits. Exceptions
		/// are ignored there.
		/// </summary>
		private static void OnProcessExit(object sender, EventArgs e)
		{
			try
			{
				if(FloatingLicenseClient.Instance != null)
				{
					FloatingLicenseClient.Instance.CheckServer(true);
				}
			}
			catch
			{
			}
		}

		private static bool ValidateServiceLicense(byte[] key,byte[] iv,LicenseParameters serverParameters,LicenseParameters failureParameters,ref LicenseMessages.ExpiryKind expiryKind)
		{
			try
			{
				// The flag keeps the ProcessExit handler from being added more than once.
				if(!exitHookRegistered)
				{
					exitHookRegistered = true;
					AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
				}
				RandomNumberGenerator random = RandomNumberGenerator.Create();
				byte[] nonce = new byte[8];
				random.GetBytes(nonce);
				UInt64 nonceValue = BitConverter.ToUInt64(nonce, 0);
				byte[] machineKey = Encoding.Unicode.GetBytes(BuildMachineKey(true, true, true, true, true, true, true));
				byte[] machineName = Encoding.Unicode.GetBytes(Environment.MachineName);
				// Layout: byte 0 is 0, bytes 1–8 the nonce, byte 9 the key length, then the key,
				// one byte for the machine-name length, and the UTF-16 machine name. That makes 11
				// header bytes.
				byte[] request = new byte[11+machineKey.Length+machineName.Length];
				request[0] = 0;
				Array.Copy(nonce, 0, request, 1, 8);
				request[9] = System.Convert.ToByte(machineKey.Length);
				Array.Copy(machineKey, 0, request, 10, machineKey.Length);
				request[10+machineKey.Length] = System.Convert.ToByte(machineName.Length);
				Array.Copy(machineName, 0, request, 11+machineKey.Length, machineName.Length);

				System.ServiceModel.EndpointAddress address = new System.ServiceModel.EndpointAddress(new Uri(serverParameters.ServiceUrl));
				// The request goes over a WCF channel with NetTcpBinding. The channel and factory
				// are handed to the new FloatingLicenseClient on success.
				ChannelFactory<ILicenseService> factory=new ChannelFactory<ILicenseService>(new System.ServiceModel.NetTcpBinding(), address);
				ILicenseService channel = factory.CreateChannel();
				byte[] response=channel.RequestLicense(request);

				if(response != null && response.Length > 0 && response[0] == 1)//USER EXCEEDED
				{
					expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseUserExceeded;
					HandleUserExceeded(failureParameters);
					return false;
				}
				else if(response == null || response.Length == 0)//SERVER ERROR
				{
					expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
					HandleServerError(failureParameters);
					return false;
				}
				else
				{
					byte[] data = response;
					// This reply is not decrypted. It is checked with LicenseParameters.sRM1MXRf1H
					// and then parsed the same way as in ValidateFloatingLicense.
					if(LicenseParameters.sRM1MXRf1H(data))
					{
						MemoryStream stream=new MemoryStream(data);
						BinaryReader reader=new BinaryReader(stream);
						stream.Position = 0;
						byte[] signature= reader.ReadBytes(reader.ReadInt32());
						byte[] body= reader.ReadBytes(((int)(((long)stream.Length) - 4L)-signature.Length));
						reader.Close();
						if(body.Length > 0 && body[0] == 0)
						{
							if(BytesEqualAt(nonce,body,0,1,8) == true)
							{
								byte[] sessionBytes=new byte[16];
								Array.Copy(body, 9, sessionBytes, 0, 16);
								Guid sessionId= new Guid(sessionBytes);

								int sessionValue=BitConverter.ToInt32(body, 25);
								int heartbeatSeconds=BitConverter.ToInt32(body, 29);

								if(FloatingLicenseClient.Instance != null)
								{
									FloatingLicenseClient.Instance.StopHeartbeat();
								}
								FloatingLicenseClient.Instance = new FloatingLicenseClient(nonceValue, machineKey, sessionId,sessionValue, serverParameters.ServiceUrl, heartbeatSeconds, failureParameters, channel, factory);
								FloatingLicenseClient.Instance.HeartbeatTimer = new System.Threading.Timer(new System.Threading.TimerCallback(FloatingLicenseClient.Instance.CheckServer), null, heartbeatSeconds*1000, heartbeatSeconds*1000);
								return true;
							}
							else//SERVER ERROR
							{
								expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
								HandleServerError(failureParameters);
								return false;
							}
						}
						else//USER EXCEEDED
						{
							expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseUserExceeded;
							HandleUserExceeded(failureParameters);
							return false;
						}
					}
					else//SERVER ERROR
					{
						expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
						HandleServerError(failureParameters);
						return false;
					}
				}
			}
			catch(System.Exception)
			{
				expiryKind = LicenseMessages.ExpiryKind.FloatingLicenseServerError;
				HandleServerError(failureParameters);
				return false;
			}
		}

		/// <summary>
		/// BackgroundWorker handler that runs CheckLicense as a recheck.
		/// </summary>
		private static void OnBackgroundCheck(object x, System.ComponentModel.DoWorkEventArgs c)
		{
			CheckLicense(true);
		}

		/// <summary>
		/// Runs once unless recheck is true. With recheck set, dataRead stays false, so a recheck
		/// always rebuilds the license values and saves them.
		/// </summary>
		internal static void CheckLicense(bool recheck)
		{
			if(initialized == false || recheck)
			{
				initialized = true;

				// SLMWV4All6 is blanked during loading and restored on both the success and
				// exception paths.
				string reasonBackup = LicenseValidation.ActivationLicenseProvider.SLMWV4All6;
				SLMWV4All6 = "";
				bool dataRead = false;
				LicenseData connections = null;
				try
				{
					// The three loaders share connections by ref, in this order, so each can fill
					// in or replace what the previous one found.
					InitializeStorage(false);
					LoadLicenseData(ref connections, null, false);
					LoadFromAssemblyDirectory(ref connections, typeof(LicenseValidation.ActivationLicenseProvider));
					LoadFromCommonFiles(ref connections, null, false);
					if(recheck == false)
					{
						if(connections != null && connections.ProductInfo != null && connections.ProductInfo.Length > 0)
						{
							// ProductInfo is split on backslashes. Fewer than three parts throw
							// into the catch and leave dataRead false, so the values are
							// regenerated.
							string[] customer = connections.ProductInfo.Split(new char[]{'\\'}, StringSplitOptions.RemoveEmptyEntries);
							ProductCode = customer[0].Trim();
							LicenseEdition = customer[1].Trim();
							SerialNumber = customer[2].Trim();
							REPI0h36aI = System.Text.Encoding.Unicode.GetString(System.Convert.FromBase64String(connections.EncodedUser));
							dataRead = true;
						}
					}

					SLMWV4All6 = reasonBackup;
				}
				catch
				{
					SLMWV4All6 = reasonBackup;
				}

				// A marker equal to ValidMarkerValue forces regeneration even when stored data was
				// read.
				if(GetMarkerValue() == ValidMarkerValue)
				{
					dataRead = false;
				}
				
				if(dataRead == false)
				{
					ProductCode = BuildPrimaryKey(true,true, true, true, true, true, false);
					LicenseEdition = BuildAlternateKey(true,true, true, true, true, true, false);
					SerialNumber = BuildMachineKey(true,true, true, true, true, true, false);
					// The user name is chosen from LicenseUserOverride, then LicenseUserDefault,
					// then FallbackUser, taking the first that is non-empty.
					if(LicenseUserOverride != null && LicenseUserOverride.Length > 0)
					{
						REPI0h36aI = LicenseUserOverride;
					}
					else if(LicenseUserDefault != null && LicenseUserDefault.Length > 0)
					{
						REPI0h36aI = LicenseUserDefault;
					}
					else if(FallbackUser != null && FallbackUser.Length > 0)
					{
						REPI0h36aI = FallbackUser;
					}
					
					if(connections == null)
					{
						connections = new LicenseData();
					}
					// The three parts are joined with one separator, and the user is stored as
					// Base64 of its UTF-16 bytes.
					connections.ProductInfo = ProductCode+JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230)+LicenseEdition+JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(4230)+SerialNumber;
					connections.EncodedUser = System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(REPI0h36aI));
					
					SaveLicense(ref connections, typeof(LicenseValidation.ActivationLicenseProvider), false);
				}
				
				SLMWV4All6 = reasonBackup;
				if(recheck == false)
				{
					// When stored data was used on the first call, a background recheck is queued.
					if(dataRead)
					{
						System.ComponentModel.BackgroundWorker worker=new System.ComponentModel.BackgroundWorker();
						worker.DoWork += OnBackgroundCheck;
						worker.RunWorkerAsync(new object[]{});
					}
				}
			}
		}

		/// <summary>
		/// The generated key must be 29 characters long. Enabled four-character groups at offsets
		/// 0, 5, 10, 15, 20 and 25 are compared. A LicenseKey too short for an enabled group throws
		/// ArgumentOutOfRangeException, which this method does not catch.
		/// </summary>
		private static bool MatchesLicenseKey(int tolerance,LicenseParameters parameters)
		{
			string machineKey = BuildMachineKey(parameters.CheckKeyPart2,parameters.CheckKeyPart3,parameters.CheckKeyPart4,
									parameters.CheckKeyPart5,parameters.CheckKeyPart1,parameters.CheckKeyPart6,true);
					
			if(machineKey.Length == 29)
			{
				int mismatches = 0;
				if(parameters.CheckKeyPart1 == true)
				{
					if(parameters.LicenseKey.Substring(0,4) != machineKey.Substring(0,4))
					{
						mismatches++;
					}
				}
				if(parameters.CheckKeyPart2 == true)
				{
					if(parameters.LicenseKey.Substring(5,4) != machineKey.Substring(5,4))
					{
						mismatches++;
					}
				}
				if(parameters.CheckKeyPart3 == true)
				{
					if(parameters.LicenseKey.Substring(10,4) != machineKey.Substring(10,4))
					{
						mismatches++;
					}
				}
				if(parameters.CheckKeyPart4 == true)
				{
					if(parameters.LicenseKey.Substring(15,4) != machineKey.Substring(15,4))
					{
						mismatches++;
					}
				}
				if(parameters.CheckKeyPart5 == true)
				{
					if(parameters.LicenseKey.Substring(20,4) != machineKey.Substring(20,4))
					{
						mismatches++;
					}
				}
				if(parameters.CheckKeyPart6 == true)
				{
					if(parameters.LicenseKey.Substring(25,4) != machineKey.Substring(25,4))
					{
						mismatches++;
					}
				}

				// Further candidates are tried only when mismatches exceed AllowedMismatches:
				// first the alternate key, then the primary key, then an exact GetProductTag
				// match. A candidate whose length is not 29 leaves the previous count in place.
				if((parameters.AllowedMismatches-mismatches) < 0)
				{
					machineKey = BuildAlternateKey(parameters.CheckKeyPart2,parameters.CheckKeyPart3,parameters.CheckKeyPart4,
									parameters.CheckKeyPart5,parameters.CheckKeyPart1,parameters.CheckKeyPart6,true);

					if(machineKey.Length == 29)
					{
						mismatches = 0;
						if(parameters.CheckKeyPart1 == true)
						{
							if(parameters.LicenseKey.Substring(0,4) != machineKey.Substring(0,4))
							{
								mismatches++;
							}
						}
						if(parameters.CheckKeyPart2 == true)
						{
							if(parameters.LicenseKey.Substring(5,4) != machineKey.Substring(5,4))
							{
								mismatches++;
							}
						}
						if(parameters.CheckKeyPart3 == true)
						{
							if(parameters.LicenseKey.Substring(10,4) != machineKey.Substring(10,4))
							{
								mismatches++;
							}
						}
						if(parameters.CheckKeyPart4 == true)
						{
							if(parameters.LicenseKey.Substring(15,4) != machineKey.Substring(15,4))
							{
								mismatches++;
							}
						}
						if(parameters.CheckKeyPart5 == true)
						{
							if(parameters.LicenseKey.Substring(20,4) != machineKey.Substring(20,4))
							{
								mismatches++;
							}
						}
						if(parameters.CheckKeyPart6 == true)
						{
							if(parameters.LicenseKey.Substring(25,4) != machineKey.Substring(25,4))
							{
								mismatches++;
							}
						}
					}
					
					if((parameters.AllowedMismatches-mismatches) < 0)
					{
						machineKey = BuildPrimaryKey(parameters.CheckKeyPart2,parameters.CheckKeyPart3,parameters.CheckKeyPart4,
										parameters.CheckKeyPart5,parameters.CheckKeyPart1,parameters.CheckKeyPart6,true);

						if(machineKey.Length == 29)
						{
							mismatches = 0;
							if(parameters.CheckKeyPart1 == true)
							{
								if(parameters.LicenseKey.Substring(0,4) != machineKey.Substring(0,4))
								{
									mismatches++;
								}
							}
							if(parameters.CheckKeyPart2 == true)
							{
								if(parameters.LicenseKey.Substring(5,4) != machineKey.Substring(5,4))
								{
									mismatches++;
								}
							}
							if(parameters.CheckKeyPart3 == true)
							{
								if(parameters.LicenseKey.Substring(10,4) != machineKey.Substring(10,4))
								{
									mismatches++;
								}
							}
							if(parameters.CheckKeyPart4 == true)
							{
								if(parameters.LicenseKey.Substring(15,4) != machineKey.Substring(15,4))
								{
									mismatches++;
								}
							}
							if(parameters.CheckKeyPart5 == true)
							{
								if(parameters.LicenseKey.Substring(20,4) != machineKey.Substring(20,4))
								{
									mismatches++;
								}
							}
							if(parameters.CheckKeyPart6 == true)
							{
								if(parameters.LicenseKey.Substring(25,4) != machineKey.Substring(25,4))
								{
									mismatches++;
								}
							}
						}
						
						if((parameters.AllowedMismatches-mismatches) < 0)
						{
							machineKey = GetProductTag();
							if(parameters.LicenseKey == machineKey && machineKey != JamL9h7kWK442Klksl.MTqcFBplVwQ1LgSAvW.AMk7OuQ3ex(21220))
							{
								mismatches = 0;
							}
						}
					}
				}

				// The final decision uses tolerance, not AllowedMismatches. Example:
				// AllowedMismatches 1 with one differing group skips the other candidates, but a
				// tolerance of 0 still returns false.
				if((tolerance-mismatches) < 0)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
			
			return true;
		}
		/// <summary>
		/// With includeAlternate set, the alternate file name is loaded first and then the main
		/// one, into the same data.
		/// </summary>
		internal static void LoadLicenseData(ref LicenseData data,string path,bool includeAlternate)
		{
			if(includeAlternate)
			{
				LoadFromRegistry(ref data, path, AlternateLicenseFileName);
			}
			LoadFromRegistry(ref data, path, LicenseFileName);
		}
	}
}
#pragma warning restore 1591
