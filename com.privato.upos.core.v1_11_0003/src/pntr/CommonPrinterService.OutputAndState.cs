/*
 * Handles several jobs of the printer service: deleting stored NV images, running label-counter
 * commands, clearing errors, sending output, and turning device state and response events into
 * properties and queued events. Every SendOutputCommand overload ends in SendOutputData.
 * SendOutputData adds the output ID, flow flag, timeout and buffer size, then either queues the
 * job for the asynchronous path or writes it at once. UpdateState and NotifyPrinterResponse share
 * the m_bCancelSlip and m_bClearError flags, which lead to CancelErrorCondition.
 * NotifyInitComplete sets m_bOfflineCommandExecute, which DeleteNVImage and GetOfflineCondition
 * read later.
 */
namespace com.privato.upos.pntr
{
	using System;
	using Microsoft.PointOfService;
	using Opos.PointOfService.BasicShimServiceObjects;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;

	using com.privato.upos;
	using com.privato.uposcommon;
	using com.privato.uposcommon.util;
	using com.privato.pos.comm;
	using com.privato.upos.pntr.config;
	using com.privato.upos.pntr.prop;
	using com.privato.upos.pntr.init;
	using com.privato.upos.pntr.state;
	using com.privato.upos.pntr.cmd;
	using com.privato.upos.pntr.io;
	using com.privato.upos.pntr.image;
	using com.privato.upos.pntr.nv;
	using com.privato.upos.firm;
	using com.privato.upos.stat;
	using com.privato.upos.pntr.resp;

	/// <summary>
	/// This class implements the service object for a Printer device.
	/// </summary>
	public abstract partial class CommonPrinterService : PosPrinterShimBasic, BaseAccessToService, CheckHealthCallback, BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener, Service.com.privato.upos.BaseGetConfirmState
	{
		/// <summary>
		/// Deletes a bit image data.
		/// </summary>
		/// <param name="iData">Location number of stored image data.</param>
		protected virtual void DeleteNVImage(int iData)
		{
			// Without an NV control object the method does nothing else and throws "not supported"
			// (1003) from the final else branch.
			if (m_objNVControl != null)
			{
				// Definition numbers 1 to MAX_DEFN are scanned in each station's bitmap key-code
				// table.
				const int MAX_DEFN = 20;
				// aiSend is the list of station indices (0 and 1). It is used both as the loop
				// source and as the station value passed to DeleteBitmap.
				int[] aiSend = { 0, 1 };
				byte[] abySend = new byte[0];
				int iMatchCount = 0;
				int iSendIndex = 0, iReadIndex = 0;

				try
				{
					// Each station that has bitmap settings is confirmed before anything is
					// deleted. When offline command execution is on, ConfirmCondition gets -1
					// instead of the station index.
					foreach (int iIndex in aiSend)
					{
						iReadIndex = iIndex;

						if (m_aobjSetBitmap[iReadIndex] != null)
						{
							// It is necessary that station after this.
							if (iIndex == 1)
							{
								// Station 1 switches the form control mode to 6 before its
								// condition is confirmed.
								m_objConfirmState.SetFormControlMode(6);
							}

							if (!m_bOfflineCommandExecute)
							{
								((BaseConfirmState)m_objConfirmState).ConfirmCondition(iIndex);
							}
							else
							{
								((BaseConfirmState)m_objConfirmState).ConfirmCondition(-1);
							}
						}
					}
				}
				catch (IllegalParameterException ex)
				{
					// Parameter errors from the confirmation are rethrown as PosControlException,
					// with the original exception kept as the inner exception.
					throw new PosControlException(ex.GetMessage(), (ErrorCode)(-1), 0, ex);
				}
				catch (PrinterStateException e)
				{
					throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
				}

				// The key code is removed from the NV control before any command is built. If no
				// station slot holds iData, nothing is sent, but this removal has already
				// happened.
				m_objNVControl.DeleteKeyCode(iData);

				// iData of -1 means every image: one delete command is sent, then each occupied
				// definition slot on both stations is cleared.
				if (iData == -1)
				{
					try
					{
						abySend = m_objNVControl.GetDeleteNVImageCommand(iData);

						SendOutputCommand(abySend, true, true);
						// Each delete command that is sent adds 1 to statistics counter 2007.
						m_objServiceHelper.CountData(2007, 1);

						// Deletes the information from station setting data.
						for (iSendIndex = 0; iSendIndex < aiSend.Length; iSendIndex++)
						{
							if (m_aobjSetBitmap[iSendIndex] != null)
							{
								for (int iDefn = 1; iDefn <= MAX_DEFN; iDefn++)
								{
									// GetKeyCode returns -1 for an empty definition slot, so only
									// occupied slots are passed to DeleteBitmap.
									if (m_aobjSetBitmap[iSendIndex].GetKeyCode(iDefn) != -1)
									{
										DeleteBitmap(aiSend[iSendIndex], iDefn, false);
									}
								}
							}
						}
					}
					catch (PosControlException e)
					{
						throw e;
					}
					catch (IllegalParameterException e)
					{
						throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), 0, e);
					}
				}
				else
				{
					// These record the station and definition of the first match, so that only
					// that one slot is cleared after sending.
					int iSendedIndex = 0, iSendedDefn = 0;

					try
					{
						for (iSendIndex = 0; iSendIndex < aiSend.Length; iSendIndex++)
						{
							int iDefn = 0;

							if (m_aobjSetBitmap[iSendIndex] != null)
							{
								for (iDefn = 1; iDefn <= MAX_DEFN; iDefn++)
								{
									if (m_aobjSetBitmap[iSendIndex].GetKeyCode(iDefn) != -1 && m_aobjSetBitmap[iSendIndex].GetKeyCode(iDefn) == iData)
									{
										iSendedIndex = iSendIndex;
										iSendedDefn = iDefn;
										iMatchCount++;
										abySend = m_objNVControl.GetDeleteNVImageCommand(iData);
										// The break ends the definition scan at the first match,
										// and the length check below then stops the station scan.
										// For example, if station 0 definition 3 and station 1
										// definition 5 both hold key 7, only station 0 definition
										// 3 is deleted.
										break;
									}
								}

								if (abySend.Length != 0)
								{
									break;
								}
							}
						}

						// abySend is non-empty only when a match was found. Without a match the
						// method returns quietly after DeleteKeyCode.
						if ((abySend.Length != 0) && iMatchCount > 0)
						{
							SendOutputCommand(abySend, true, true);
							m_objServiceHelper.CountData(2007, 1);
							DeleteBitmap(aiSend[iSendedIndex], iSendedDefn, false);
						}
					}
					catch (PosControlException e)
					{
						throw e;
					}
					catch (IllegalParameterException e)
					{
						throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), 0, e);
					}
				}
			}
			else
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}
		}

		/// <summary>
		/// Parses the counting mode.
		/// </summary>
		/// <param name="strCountMode">Count mode string.</param>
		/// <returns>Integer list.</returns>
		protected virtual int[] ParseCountMode(string strCountMode)
		{
			// A null or empty string is rejected with error 1004 before it is split.
			if ((strCountMode == null) || (strCountMode == ""))
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			char[] acTemp = { ';' };
			// Exactly five semicolon-separated integers are required. "100;200;1;2;50" gives
			// [100,200,1,2,50], while "1;2;3;4" has four fields and throws 1004.
			string[] strParam = strCountMode.Split(acTemp);
			int[] aiParam = new int[strParam.Length];

			if (aiParam.Length != 5)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			for (int iParam = 0; iParam < aiParam.Length; iParam++)
			{
				// Each field is trimmed first, so "100; 200; 1; 2; 50" parses the same as the
				// version without spaces.
				aiParam[iParam] = int.Parse(strParam[iParam].Trim());
			}

			// Fields 0, 1 and 4 are limited to 65535, and fields 2 and 3 to 255. For example,
			// "1;1;300;1;1" throws because its third field is over 255.
			if (aiParam[0] > 65535)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (aiParam[1] > 65535)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (aiParam[2] > 255)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (aiParam[3] > 255)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			if (aiParam[4] > 65535)
			{
				throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			return aiParam;
		}
		
		/// <summary>
		/// Sends the clear-error command for the current station. If no station is selected (-1) or
		/// that station has no command setter, it returns without doing anything. If the setter
		/// gives an empty command, it throws "not supported".
		/// </summary>
		protected virtual void RecoverError()
		{
			int iStation = m_objPrinterSetting.GetStation();

			if (iStation == -1 || m_aobjCommandSetter[iStation] == null)
			{
				return;
			}

			byte[] abyCommand = m_aobjCommandSetter[iStation].GetCommandClearError();

			if (abyCommand.Length != 0)
			{
				// The command is sent with transmit type 1, without flow control, and with the
				// device initializing string added.
				SendOutputCommand(abyCommand, 1, false, true);

				// Device properties are refreshed only after the clear command has been sent.
				m_objDeviceSetting.UpdateProperties(null);

				try
				{
					// A failure while resetting the slip selection is swallowed, so the recovery
					// still counts as done once the command has gone out.
					m_objConfirmState.SetSlipSelect(-1);
				}
				catch (Exception)
				{}
			}
			else
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}
		}

		/// <summary>
		/// Executes label commands.
		/// </summary>
		/// <param name="iCommand">Label command.</param>
		/// <param name="iData">Data.</param>
		/// <param name="object_Renamed">Data string.</param>
		protected virtual void ExecuteLabelCommand(int iCommand, int iData, object object_Renamed)
		{
			// Label commands need bit 256 in the other-function flags. Without it every command
			// code is refused.
			if ((m_objPrinterInit.GetOtherFunction() & 256) != 256)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}

			byte[] abyCommand = null;
			// iStation stays 0 in every case, and every command is built by command setter 0.
			int iStation = 0;

			// Command codes other than 400 to 403 drop through the switch and do nothing.
			switch (iCommand)
			{
				// Code 400 needs iData of 0, 1 or 2 and a string holding a font number from 0 to
				// 5. "3" is accepted, while "6" and "a" both throw 1004.
				case 400:
					if (iData != 2 && iData != 1
						&& iData != 0)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						if (object_Renamed == null || !(object_Renamed is string))
						{
							throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
						}
						else
						{
							int iFont = 0;

							try
							{
								iFont = int.Parse((string)object_Renamed);
							}
							catch (FormatException)
							{
								throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
							}

							if (iFont > 5 || iFont < 0)
							{
								throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
							}

							abyCommand = m_aobjCommandSetter[0].GetCommandCounterFormat(iFont, iData);

							// An empty byte array from the command setter is reported as "not
							// supported" (1003), and the same rule holds in every case below.
							if (abyCommand.Length != 0)
							{
								SendOutputCommand(iStation, abyCommand, true, true);
							}
							else
							{
								throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
							}
						}
					}
					break;
				case 401:
					if (object_Renamed == null || !(object_Renamed is string))
					{
						throw new PosControlException("The 3rd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					// Code 401 takes its five counter-mode values from ParseCountMode, which
					// applies that method's range checks.
					int[] aiParam = ParseCountMode((string)object_Renamed);

					abyCommand = m_aobjCommandSetter[0].GetCommandCounterMode(aiParam[0], aiParam[1], aiParam[2], aiParam[3], aiParam[4]);

					if (abyCommand.Length != 0)
					{
						SendOutputCommand(iStation, abyCommand, true, true);
					}
					else
					{
						throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
					}
					break;
				case 402:
					// Code 402 takes no parameters and sends the counter-print command.
					abyCommand = m_aobjCommandSetter[0].GetCommandCounterPrint();

					if (abyCommand.Length != 0)
					{
						SendOutputCommand(iStation, abyCommand, true, true);
					}
					else
					{
						throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
					}
					break;
				case 403:
					// Code 403 accepts counter values from 0 to 65535 only.
					if (iData > 65535 || iData < 0)
					{
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}
					else
					{
						abyCommand = m_aobjCommandSetter[0].GetCommandCounterValue(iData);

						if (abyCommand.Length != 0)
						{
							SendOutputCommand(iStation, abyCommand, true, true);
						}
						else
						{
							throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Gets the implement of optional function
		/// </summary>
		/// <returns>implement function</returns>
		protected virtual int GetSupportFunction()
		{
			return m_iSupportFunction;
		}

		/// <summary>
		/// Gets the offline condition.
		/// </summary>
		/// <param name="aiData">Offline condition.</param>
		protected virtual void GetOfflineCondition(int[] aiData)
		{
			// The caller passes a one-element array, and the result is written into its first
			// slot.
			if (aiData == null || aiData.Length != 1)
			{
				throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			// This query needs the offline-command capability, which is read in
			// NotifyInitComplete.
			if (!m_bOfflineCommandExecute)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}

			int iOfflineState = 0;

			PrinterStatePropStruct structPrinterDeviceInfo = m_objConfirmState.GetPrinterPropStruct();

			bool bFindOfflineCondition = false;

			// The checks run in priority order and the first match wins. Power state 2002, error
			// 5001 or error 5004 gives 5. Error 5002 or 5003 gives 4. Receipt offline alone gives
			// 1. Slip offline alone gives 2. Both offline without offline execution gives 3. Power
			// state 2003 or 2004 gives 5. Anything else gives 0.
			if (!bFindOfflineCondition && structPrinterDeviceInfo.GetPowerState() == 2002)
			{
				iOfflineState = 5;
				bFindOfflineCondition = true;
			}

			if (!bFindOfflineCondition && structPrinterDeviceInfo.GetErrorState() == 5001)
			{
				iOfflineState = 5;
				bFindOfflineCondition = true;
			}

			if (!bFindOfflineCondition && structPrinterDeviceInfo.GetErrorState() == 5004)
			{
				iOfflineState = 5;
				bFindOfflineCondition = true;
			}

			if (!bFindOfflineCondition)
			{
				// Errors are checked before the station flags, so with both stations offline and
				// error 5002 the result is 4, not 3.
				if (structPrinterDeviceInfo.GetErrorState() == 5002
					|| structPrinterDeviceInfo.GetErrorState() == 5003)
				{
					iOfflineState = 4;
					bFindOfflineCondition = true;
				}
			}

			if (!bFindOfflineCondition)
			{
				bool bRecOffline = structPrinterDeviceInfo.GetRecOffline();
				bool bSlpOffline = structPrinterDeviceInfo.GetSlpOffline();
				bool bOfflineMacro = structPrinterDeviceInfo.GetOfflineExecute();

				if (!bFindOfflineCondition)
				{
					if (bRecOffline && !bSlpOffline)
					{
						iOfflineState = 1;
						bFindOfflineCondition = true;
					}
				}
				if (!bFindOfflineCondition && !bRecOffline)
				{
					if (bSlpOffline)
					{
						iOfflineState = 2;
						bFindOfflineCondition = true;
					}
				}
				if (!bFindOfflineCondition)
				{
					if (bRecOffline)
					{
						// When both stations are offline but offline execution is active, no
						// station case matches, and the result depends on the power-state check
						// below.
						if (bSlpOffline && !bOfflineMacro)
						{
							iOfflineState = 3;
							bFindOfflineCondition = true;
						}
					}
				}
			}

			if (!bFindOfflineCondition)
			{
				int iPowerState = structPrinterDeviceInfo.GetPowerState();

				if (iPowerState == 2004 ||
					iPowerState == 2003)
				{
					iOfflineState = 5;
					bFindOfflineCondition = true;
				}
			}

			aiData[0] = iOfflineState;

		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		protected virtual void SendOutputCommand(byte[] abyCommand, bool bFlow, bool bAppendDevice)
		{
			// Uses the configured completion type and a port timeout of -1. The other short
			// overloads fill in their missing values the same way.
			SendOutputCommand(abyCommand, m_iXmlOutputCompleteType, bFlow, bAppendDevice, -1);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		/// <param name="iPortTimeout">Port timeout.</param>
		protected virtual void SendOutputCommand(byte[] abyCommand, bool bFlow, bool bAppendDevice, int iPortTimeout)
		{
			SendOutputCommand(abyCommand, m_iXmlOutputCompleteType, bFlow, bAppendDevice, iPortTimeout);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="iTransmitType">Output complete type.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		protected virtual void SendOutputCommand(byte[] abyCommand, int iTransmitType, bool bFlow, bool bAppendDevice)
		{
			SendOutputCommand(abyCommand, iTransmitType, bFlow, bAppendDevice, -1);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="iTransmitType">Output complete type.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		/// <param name="iPortTimeout">Port timeout.</param>
		protected virtual void SendOutputCommand(byte[] abyCommand, int iTransmitType, bool bFlow, bool bAppendDevice, int iPortTimeout)
		{
			SendOutputCommand(abyCommand, iTransmitType, bFlow, bAppendDevice, iPortTimeout, false);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="iTransmitType">Output complete type.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		/// <param name="iPortTimeout">Port timeout.</param>
		/// <param name="bAppendLF">True : is appended LF.</param>
		protected virtual void SendOutputCommand(byte[] abyCommand, int iTransmitType, bool bFlow, bool bAppendDevice, int iPortTimeout, bool bAppendLF)
		{
			var output = new OutputDataStruct();

			// No station settings are attached (both are null). The data is sent synchronously and
			// is not immediate, so it fails with Busy while asynchronous jobs are queued.
			output.SetDataInformation(abyCommand, null, null, bAppendDevice, bAppendLF);
			output.SetPortTimeout(iPortTimeout);
			this.SendOutputData(output, iTransmitType, false, bFlow, false);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="iStationIndex">Station index.</param>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		protected virtual void SendOutputCommand(int iStationIndex, byte[] abyCommand, bool bFlow, bool bAppendDevice)
		{
			SendOutputCommand(iStationIndex, abyCommand, m_iXmlOutputCompleteType, bFlow, bAppendDevice);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="iStationIndex">Station index.</param>
		/// <param name="abyCommand">Output command.</param>
		/// <param name="iTransmitType">Output complete type.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bAppendDevice">True : is appended devices initializing string.</param>
		protected virtual void SendOutputCommand(int iStationIndex, byte[] abyCommand, int iTransmitType, bool bFlow, bool bAppendDevice)
		{
			var output = new OutputDataStruct();

			// This overload attaches the station's setting object together with a Clone of it to
			// the output.
			BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			BasePrinterSetting objDeviceSetting = (BasePrinterSetting)objSetting.Clone();

			output.SetDataInformation(abyCommand, objSetting, objDeviceSetting, bAppendDevice);
			SendOutputData(output, iTransmitType, false, bFlow, false);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="outputData">Output data struct</param>
		/// <param name="bAsync">True : is append to queue.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bImmediate">True : regardless of processing or not to clear on receiving completion. False: Do not send more data if the receive event has already come.</param>
		protected virtual void SendOutputData(OutputDataStruct outputData, bool bAsync, bool bFlow, bool bImmediate)
		{
			SendOutputData(outputData, m_iXmlOutputCompleteType, bAsync, bFlow, bImmediate);
		}

		/// <summary>
		/// Sends the data of output to printer.
		/// </summary>
		/// <param name="outputData">Output data struct</param>
		/// <param name="iTransmitType">Output complete type.</param>
		/// <param name="bAsync">True : is append to queue.</param>
		/// <param name="bFlow">True : is controled output flow. false : is not controled output flow.</param>
		/// <param name="bImmediate">True : regardless of processing or not to clear on receiving completion. False: Do not send more data if the receive event has already come.</param>
		protected virtual void SendOutputData(OutputDataStruct outputData, int iTransmitType, bool bAsync, bool bFlow, bool bImmediate)
		{
			// The initialization check runs only when the UPOS version setting returns the string
			// "false".
			String uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (uposVersion == "false") {
				CheckInitialized();
			}

			// For output to station 1 while slip select is 1124, EndInsertion is called before the
			// data is handled.
			if (outputData.GetStationIndex()[0] == 1 && m_objConfirmState.GetPrinterPropStruct().GetSlipSelect() == 1124)
			{
				((PosPrinter)this).EndInsertion();
			}

			// A synchronous, non-immediate send is refused with Busy while the asynchronous queue
			// holds data. Immediate sends skip this check.
			if (!bAsync && !bImmediate && !m_objDataQueue.IsEmpty())
			{
				throw new PosControlException("Under asynchronous output.", ErrorCode.Busy);
			}

			// The bool flow flag becomes 1 or 0 for the transmit information.
			int iFlow = 1;

			if (!bFlow)
			{
				iFlow = 0;
			}

			// When m_bCreateResponseCommand is set, the current time in milliseconds (Ticks /
			// 10000) is recorded once and the flag is cleared.
			if (m_bCreateResponseCommand)
			{
				m_lDirectIOOutputTime = DateTime.Now.Ticks / 10000;
				m_bCreateResponseCommand = false;
			}

			outputData.SetWriteToEJ(m_IsWriteToEJ);
			int iOutputID = m_objProperties.GetOutputID();

			// On the asynchronous path the queue lock covers several steps: the state changes from
			// Idle to Busy, async output is flagged, the output ID is incremented and saved, and
			// the job is queued. If OutputID was 5, the job is given 6.
			if (bAsync && !bImmediate)
			{
				lock (m_objDataQueue)
				{
					if (this.CommonProperties.State == Microsoft.PointOfService.ControlState.Idle)
					{
						this.CommonProperties.State = ControlState.Busy;
					}

					if (m_objConfirmState != null)
					{
						m_objConfirmState.SetAsyncOutput(true);
					}

					iOutputID++;

					m_objProperties.SetOutputID(iOutputID);

					outputData.SetTransmitInformation(iOutputID, iFlow, iTransmitType, m_lXmlTransmitTimeout, m_iXmlOutputBufferSize);

					m_objDataQueue.SetData(outputData);
				}
			}
			else
			{
				// The synchronous path keeps the current output ID without incrementing it, and it
				// writes to the printer on the calling thread.
				outputData.SetTransmitInformation(iOutputID, iFlow, iTransmitType, m_lXmlTransmitTimeout, m_iXmlOutputBufferSize);

				m_objOutputToPrinter.OutputToPrinter(outputData);
			}
		}

		/// <summary>
		/// Sets printed data.
		/// </summary>
		/// <param name="objPrintStruct">Statistics printed information.</param>
		protected void SetPrintedData(StatisticsPrintStruct objPrintStruct)
		{
			// Nothing is recorded when statistics have not been created or when no print struct is
			// passed.
			if (m_objServiceHelper.m_objStatistics == null || objPrintStruct == null)
			{
				return;
			}

			m_objServiceHelper.SetPrintData(objPrintStruct);
		}

		/// <summary>
		/// Update state.
		/// </summary>
		/// <param name="event_Renamed">Printer state event type.</param>
		public virtual void UpdateState(StateEvent event_Renamed)
		{
			// Events are dropped while the device is disabled. Event type 1 updates status, 2
			// updates slip specifics, 3 sets the error count, and other types are ignored.
			if (event_Renamed == null || !base.DeviceEnabled)
			{
				return;
			}

			int iEventType = event_Renamed.GetEventType();
			int iState = event_Renamed.GetState();

			switch (iEventType)
			{
				case 1:
					UpdateStatusUpdate(iState);
					break;
				case 2:
					UpdateSpecifics(iState);
					break;
				case 3:
					SetErrorCount(iState);
					break;
			}
		}
		
		/// <summary>
		/// Update the state.
		/// </summary>
		/// <param name="iState">State</param>
		protected virtual void UpdateStatusUpdate(int iState)
		{
			// Properties are refreshed before the event is queued, so they already hold the new
			// values when it is delivered.
			UpdateStateProperties();

			// States 2001 to 2004 are queued only when PowerNotify is Enabled. Every other state
			// is always queued.
			switch (iState)
			{
				case 2001:
				case 2002:
				case 2003:
				case 2004:
					if (base.PowerNotify != Microsoft.PointOfService.PowerNotification.Enabled)
					{
						return;
					}
					break;
			}

			var e = new Microsoft.PointOfService.StatusUpdateEventArgs(iState);
			QueueEvent(e);
		}
		
		/// <summary>
		/// Update the state properties.
		/// </summary>
		protected virtual void UpdateStateProperties()
		{
			try
			{
				PrinterStatePropStruct structPrinterDeviceInfo = m_objConfirmState.GetPrinterPropStruct();
				PrinterStateInkStruct structPrinterInkInfo = null;

				// Ink information is read only when cartridge notify is 1. Otherwise the
				// cartridge-state properties are left as they are.
				if (m_objProperties.GetCartridgeNotify() == 1)
				{
					structPrinterInkInfo = m_objConfirmState.GetPrinterInkStruct();
				}

				// Stations 0 to 2 are checked, and only stations reported as present are updated.
				for (int iStationIndex = 0; iStationIndex < 3; iStationIndex++)
				{
					if (GetCapPresent(iStationIndex))
					{
						int iPaperState = structPrinterDeviceInfo.GetPaperState(iStationIndex);

						// Paper state 0 clears both flags, 1 sets near-end only, and any other
						// value sets empty only.
						if (iPaperState == 0)
						{
							m_objProperties.SetStnNearEnd(false, iStationIndex);
							m_objProperties.SetStnEmpty(false, iStationIndex);
						}
						else if (iPaperState == 1)
						{
							m_objProperties.SetStnNearEnd(true, iStationIndex);
							m_objProperties.SetStnEmpty(false, iStationIndex);
						}
						else
						{
							m_objProperties.SetStnNearEnd(false, iStationIndex);
							m_objProperties.SetStnEmpty(true, iStationIndex);
						}

						if (structPrinterInkInfo != null)
						{
							int iCartridgeKind = GetCurrentCartridge(iStationIndex);

							// Cartridge kind 2 reads ink slot 1, and every other kind reads slot
							// 0.
							switch (iCartridgeKind)
							{
								case 2:
									iCartridgeKind = 1;
									break;
								default:
									iCartridgeKind = 0;
									break;
							}

							int iInkState = structPrinterInkInfo.GetInkCartridgeState(iCartridgeKind);

							// Device ink codes are mapped to property values: 0 to 0, 1011 to 4,
							// 1013 to 2, 1014 to 1, 1012 to 8, and anything else to 268435456.
							switch (iInkState)
							{
								case 0:
									iInkState = 0;
									break;
								case 1011:
									iInkState = 4;
									break;
								case 1013:
									iInkState = 2;
									break;
								case 1014:
									iInkState = 1;
									break;
								case 1012:
									iInkState = 8;
									break;
								default:
									iInkState = 268435456;
									break;
							}

							m_objProperties.SetStnCartridgeState(iInkState, iStationIndex);
						}

					}
				}

				// Only a change from closed to open is counted, because the stored property still
				// holds the previous value. Station 1 adds to counter 2020, and any other station
				// adds to 2016.
				if (!m_objProperties.GetCoverOpen() && structPrinterDeviceInfo.GetCoverOpen())
				{
					int iStation = m_objPrinterSetting.GetStation();

					switch (iStation)
					{
						case 1:
							m_objServiceHelper.CountData(2020, 1);
							break;
						case 0:
							m_objServiceHelper.CountData(2016, 1);
							break;
						default:
							m_objServiceHelper.CountData(2016, 1);
							break;
					}
				}

				// The cover property is updated only after the comparison above. Updating it
				// earlier would stop the open transition from being counted.
				m_objProperties.SetCoverOpen(structPrinterDeviceInfo.GetCoverOpen());

				if (base.PowerNotify == PowerNotification.Enabled)
				{
					int iAbsolutPower = structPrinterDeviceInfo.GetPowerState();

					// A power state of 0 becomes 2003, or 2004 when CapPowerReporting is Standard.
					if (iAbsolutPower == 0)
					{
						iAbsolutPower = 2003;

						if (CommonProperties.CapPowerReporting == Microsoft.PointOfService.PowerReporting.Standard)
						{
							iAbsolutPower = 2004;
						}
					}

					// In USB-serial compatible mode, 2002 and 2003 are both reported as 2004.
					if (m_bUSBSerialCompatible)
					{
						if (iAbsolutPower == 2002
							|| iAbsolutPower == 2003)
						{
							iAbsolutPower = 2004;
						}
					}

					// Any value outside 2001 to 2004 is reported as 2001. The other cases keep
					// their value.
					switch (iAbsolutPower)
					{
						case 2001:
							iAbsolutPower = 2001;
							break;
						case 2002:
							iAbsolutPower = 2002;
							break;
						case 2003:
							iAbsolutPower = 2003;
							break;
						case 2004:
							iAbsolutPower = 2004;
							break;
						default:
							iAbsolutPower = 2001;
							break;
					}

					m_objProperties.SetPowerState(iAbsolutPower);
				}
			}
			catch (IllegalParameterException)
			{
			}
		}

		/// <summary>
		/// Update the specific status.
		/// </summary>
		/// <param name="iState">Specific status.</param>
		protected virtual void UpdateSpecifics(int iState)
		{
			// State 3 only sets m_bCancelSlip. NotifyPrinterResponse acts on that flag when the
			// next type 1 response arrives.
			if (iState == 3)
			{
				m_bCancelSlip = true;
				return;
			}

			int iSlipSide = 0;

			// State 1 maps to slip side 1, state 2 to side 2, and every other state to side 0.
			switch (iState)
			{
				case 1:
					iSlipSide = 1;
					break;
				case 2:
					iSlipSide = 2;
					break;
				default:
					iSlipSide = 0;
					break;
			}

			UpdateSlipProperties(iSlipSide);
		}

		/// <summary>
		/// Update the slip properties.
		/// </summary>
		/// <param name="iSlipSide">Slip side.</param>
		protected virtual void UpdateSlipProperties(int iSlipSide)
		{
			m_objProperties.SetSlpPrintSide(iSlipSide);

			int iMode = 1;
			int iStation = 1;

			try
			{
				// Side 2 selects mode 4 on station 1. Side 1 keeps the current slip index on
				// station 1. Any other side keeps the current slip index, moves to station 0 and
				// restores the default station.
				switch (iSlipSide)
				{
					case 2:
						iMode = 4;
						iStation = 1;
						m_iLastSelectStation = 1;
						break;
					case 1:
						iMode = m_iCurrentSlipIndex;
						iStation = 1;
						m_iLastSelectStation = 1;
						break;
					default:
						iMode = m_iCurrentSlipIndex;
						iStation = 0;
						ResetDefaultStation();
						break;
				}

				// The device-side station is set to -1 before the new slip mode is applied to the
				// confirm state, the printer setting and the properties. The printer station is
				// set last. If an exception occurs, the remaining steps are skipped without an
				// error.
				m_objDeviceSetting.SetStation(-1);
				m_objConfirmState.SelectSlipInstance(iMode);
				m_objPrinterSetting.SetSlipSelection(iMode);
				m_objProperties.SetSlipSelection(iMode);
				m_objPrinterSetting.SetStation(iStation);
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Cancels error condition.
		/// </summary>
		protected virtual void CancelErrorCondition()
		{
			int iStation = m_objPrinterSetting.GetStation();

			// Falls back to station 0 when no station is selected or the selected one has no
			// command setter.
			if (iStation == -1 || m_aobjCommandSetter[iStation] == null)
			{
				iStation = 0;
			}

			int iDeviceID = m_objPrinterInit.GetOtherFunction();

			byte[] abyCommand = new byte[0];

			// With bit 2097152 of the other-function flags, pending written data is cleared and
			// the clear-data command is used. Otherwise the clear-error command is used.
			if ((iDeviceID & 2097152) != 0)
			{
				ClearWritingData(true);
				abyCommand = m_aobjCommandSetter[iStation].GetCommandClearData();
			}
			else
			{
				abyCommand = m_aobjCommandSetter[iStation].GetCommandClearError();
			}

			try
			{
				// The clear flag is set before sending and goes back to false only when the send
				// fails with PosControlException.
				m_objConfirmState.SetClear(true);

				OutputDataStruct output = new OutputDataStruct();
				output.SetDataInformation(abyCommand, null, null, true);
				// The send runs between WaitImmediateRequest(true) here and
				// WaitImmediateRequest(false) in the outer finally, so the release happens even
				// when the send fails.
				m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);

				// Ignore-wait-for-print applies only to this send. The inner finally turns it off
				// again whatever the outcome.
				m_objOutputToPrinter.SetIgnoreWaitForPrint(true);
				try
				{
					// The send is immediate, with transmit type 1, so it passes the Busy check
					// even when asynchronous jobs are queued.
					SendOutputData(output, 1, false, false, true);
				}
				finally
				{
					m_objOutputToPrinter.SetIgnoreWaitForPrint(false);
				}

				try
				{
					m_objConfirmState.SetSlipSelect(-1);
				}
				catch (Exception)
				{}

				m_objDeviceSetting.UpdateProperties(null);
			}
			catch (PosControlException)
			{
				m_objConfirmState.SetClear(false);
			}
			finally
			{
				m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
			}
		}
		
		/// <summary>
		/// Notifies of completion initialization.
		/// </summary>
		/// <param name="event_Renamed">Printer Initialize event.</param>
		public virtual void NotifyInitComplete(PrinterInitializeEvent event_Renamed)
		{
			// When the version setting is "false", a device enable that was waiting for
			// initialization is finished here, and the service is marked initialized.
			String uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (uposVersion == "false") {
				if (m_bDuringDeviceEnabled)
				{
					EnableDevice();
					m_bDuringDeviceEnabled = false;
				}

				m_bInitialized = true;
			}

			if (m_bXmlSupportStats)
			{
				// Statistics are told about the reset count and saved. If both serial numbers are
				// non-empty and differ, the statistics instance is rebuilt for the new device
				// serial number.
				m_objServiceHelper.NotifyInitialization(false, event_Renamed.GetResetCount());

				m_objServiceHelper.SaveStatisticsData(false);

				// Comparisons serial number
				if (m_objPrinterInit.GetSerialNo() != null && m_objPrinterInit.GetSerialNo().Length != 0
					&& m_objServiceHelper.GetDeviceSerialNumber() != null && m_objServiceHelper.GetDeviceSerialNumber().Length != 0
					&& !m_objServiceHelper.GetDeviceSerialNumber().Equals(m_objPrinterInit.GetSerialNo()))
				{
					// It deletes information and re-create it because serial number is changed.
					m_objServiceHelper.DeleteStatisticsInstance();
					m_objServiceHelper.CreateDataStruct(m_strXmlStatisticsClass,
						m_strXmlStatisticsClassAssem, m_objPrinterInit.GetSerialNo(),
						m_objPrinterInit.GetFirmVersion(), m_objPortInitStruct.GetPortType(),
						m_strPhysicalDeviceName);
					m_objServiceHelper.CreateStatisticsInstance(m_objPort);
				}
			}

			// A reset count above m_iResetCounter also refreshes device properties and resets the
			// Unicode character settings. Both branches then pick the international character set
			// from device setting 2.
			if (event_Renamed.GetResetCount() > m_iResetCounter)
			{
				if (m_objDeviceSetting != null)
				{
					m_objDeviceSetting.UpdateProperties(null);
					if (m_objPrinterSetting != null)
					{
						m_objPrinterSetting.ResetCharacterSettingForUnicode();
						
						int iDevice = (int)this.m_objPrinterInit.GetDeviceSetting(2);
						
						// Device setting 2 equal to 2 selects 8. Values 4 and 16 select 0 or 15,
						// depending on m_bXMLDefalutICSMatchingUnicodeModule. All others select 0.
						// Kanji mode is always set to -1.
						switch (iDevice)
						{
							case 2:
								m_objPrinterSetting.SetInternationalCharForUnicode(8);
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
							case 4:
							case 16:
								if (m_bXMLDefalutICSMatchingUnicodeModule)
								{
									m_objPrinterSetting.SetInternationalCharForUnicode(0);
								}
								else
								{
									m_objPrinterSetting.SetInternationalCharForUnicode(15);
								}
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
							case 3:
								m_objPrinterSetting.SetInternationalCharForUnicode(0);
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
							default:
								m_objPrinterSetting.SetInternationalCharForUnicode(0);
								m_objPrinterSetting.SetKanjiModeForUnicode(-1);
								break;
						}
					}
				}
			}
			else
			{
				if (m_objPrinterSetting != null)
				{
					int iDevice = (int)this.m_objPrinterInit.GetDeviceSetting(2);
					
					switch (iDevice)
					{
						case 2:
							m_objPrinterSetting.SetInternationalCharForUnicode(8);
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
						case 4:
						case 16:
							if (m_bXMLDefalutICSMatchingUnicodeModule)
							{
								m_objPrinterSetting.SetInternationalCharForUnicode(0);
							}
							else
							{
								m_objPrinterSetting.SetInternationalCharForUnicode(15);
							}
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
						case 3:
							m_objPrinterSetting.SetInternationalCharForUnicode(0);
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
						default:
							m_objPrinterSetting.SetInternationalCharForUnicode(0);
							m_objPrinterSetting.SetKanjiModeForUnicode(-1);
							break;
					}
				}
			}

			// The offline-command capability is read again on each initialization and passed to
			// the helper. EndInitialize runs last, after every setting is in place.
			PrinterStateCapStruct structCap = m_objPrinterInit.GetPrinterStateCapStruct();
			m_bOfflineCommandExecute = structCap.GetOfflineCommandExecuteFunction();
			m_objServiceHelper.SetOfflineCommandExecute(m_bOfflineCommandExecute);
			m_objConfirmState.EndInitialize(event_Renamed.GetResetCount());
		}

		/// <summary>
		/// Notify the commands response of event.
		/// </summary>
		/// <param name="event_Renamed">Printer data response event.</param>
		public virtual void NotifyPrinterResponse(PrinterResponseEvent event_Renamed)
		{
			if (event_Renamed == null || !base.DeviceEnabled)
			{
				return;
			}

			int iResponseType = event_Renamed.GetResponseType();

			switch (iResponseType)
			{
				// Type 1 runs CancelErrorCondition once for each pending flag. If both
				// m_bCancelSlip and m_bClearError are set, it runs twice.
				case 1:
					if (m_bCancelSlip)
					{
						CancelErrorCondition();
						m_bCancelSlip = false;
					}
					if (m_bClearError)
					{
						CancelErrorCondition();
						m_bClearError = false;
					}
					break;
				case 8:
					NotifyPowerEvent(event_Renamed);
					break;
				case 64:
					byte[] abyResponse = event_Renamed.GetResponseByteArray();

					// Responses shorter than 3 bytes are ignored. The second byte, masked to 0 to
					// 255, selects the command handler.
					if (abyResponse.Length < 3)
					{
						return;
					}

					int iCommand = (int)abyResponse[1] & 0xFF;

					ConvertGSResponse(iCommand, abyResponse);

					break;
				case 1024:
					byte[] abyResponseGS = event_Renamed.GetResponseByteArray();

					if (abyResponseGS.Length < 3)
					{
						return;
					}

					int iCommandGS = (int)abyResponseGS[1] & 0xFF;

					// Only responses to command 58 are kept, in m_abyResponseData. Other commands
					// of this type are dropped.
					if (iCommandGS == 58)
					{
						m_abyResponseData = abyResponseGS;
					}
					break;
				case 32:
				case 65536:
					// Types 32 and 65536 pass their single response byte to FireResponseEvent.
					FireResponseEvent(event_Renamed.GetResponseByte());
					break;

				case 256:
					byte[] abyReceivedData = event_Renamed.GetResponseByteArray();

					// m_bMelodyStop is set only when the first four received bytes exactly match
					// this sequence.
					if (abyReceivedData.Length >= 4 && abyReceivedData[0] == 0x37 && abyReceivedData[1] == 0x54
						&& abyReceivedData[2] == 0x30 && abyReceivedData[3] == 0x00)
					{
						m_bMelodyStop = true;
					}

					break;
				default:
					break;
			}
		}
	}
}
