using System;

using Microsoft.PointOfService;
using Opos.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.upos;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.health;
using com.privato.upos.stat;
using Util;
using com.privato.pos.comm;
using com.privato.upos.firm;
using Service.com.privato.upos;

/// <summary>
/// It is a hard coding class which shows of UPOS printer service of LX300II for example because it contains lots of device dependence in this class, so you must make elaborate tuning when you make UPOS printer service of other device using this. 
/// </summary>
namespace com.privato.upos.pntr
{
	/// <summary>
	/// The printer service class of UPOS by Thermal printer.
	/// </summary>
	public abstract partial class CommonPrinterService
		: PosPrinterShimBasic, 
		BaseAccessToService, 
		CheckHealthCallback, 
		BaseConfigProperties, 
		BaseNotifyFirmProcess, 
		BaseFirmEventListener, 
		BaseGetConfirmState
	{
		/// <summary>
		/// Sets the transaction state.
		/// </summary>
		/// <param name="station">The value which specifies process object.</param>
		/// <param name="control">The value which specifies the transaction control.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page007
		/// *************************************
		/// -->
		public override void TransactionPrint(PrinterStation station, 
			PrinterTransactionControl control)
		{
			lock(this)
			{
				// The enum values are handled as ints because the checks below compare against raw
				// numeric values.
				int iStation = (int)station;
				int iControl = (int)control;
				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);

				// Only control values 11 and 12 are accepted. Any other cast enum value is
				// rejected with extended code 1004.
				if(iControl != 11 && iControl != 12)
				{
					throw new PosControlException("The 2nd parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}
				// A repeated request with the mode already active is a no-op, so a second call
				// does not restart a transaction and drop the buffered data.
				if(m_aobjTransactionPrint[iStationIndex] != null && 
					m_aobjTransactionPrint[iStationIndex].GetMode() == iControl)
				{
					// Return immadately the process because it is already specified. 
					return;
				}
				// With no transaction object there is nothing to end, so this control value
				// returns quietly instead of failing.
				if(m_aobjTransactionPrint[iStationIndex] == null && 
					iControl == 12)
				{
					// Return immadately the process because it is already specified. 
					return;
				}
				// Execute the TransactionPrint process. 
				ExecuteTransactionPrint(iStationIndex, iControl, AsyncMode);
			}
		}

		/// <summary>
		/// Execute to cut paper.
		/// </summary>
		/// <param name="iPercentage">The value which specifies the position of cutting paper.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page009
		/// *************************************
		/// -->
		public override void CutPaper(int iPercentage)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				// Check the device property
				if(CapRecPaperCut == false)
				{
					throw new PosControlException("There is no function.", 
						ErrorCode.Illegal, 1003);
				}
				if(iPercentage < 0 || iPercentage > 100)
				{
					throw new PosControlException("Parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}
				
				// Check pagemode printing.
				int iStationIndex = GetStationIndex(2);
				// The cutter command cannot be mixed into a page being built, so cutting is
				// refused while page mode is active.
				if(m_aobjPageMode[iStationIndex] != null && 
					m_aobjPageMode[iStationIndex].IsPageMode() == true)
				{
					throw new PosControlException("Under pagemode printing.", 
						ErrorCode.Illegal, 1005);
				}
				// A zero percentage has been validated but sends nothing and is not counted in the
				// statistics.
				if(iPercentage == 0)
				{
					return;
				}
				// Check rotate printing.
				int RotationMode = m_objPrinterSetting.GetStationSettingObject(iStationIndex).GetRotationMode();
				// Rotation modes 257 and 258 block the cut. Any other rotation mode lets it
				// through.
				switch(RotationMode)
				{
					case 257:
					case 258:
						throw new PosControlException("Under rotation printing.", 
							ErrorCode.Illegal, 1005);
					default:
						break;
				}

				// Create the data for CutPaper
				byte[] abyData;
				abyData = m_aobjCommandSetter[iStationIndex].GetCommandCutter(iPercentage);
				BasePrinterSetting objPrinterSetting = 
					m_objPrinterSetting.GetPrinterSetting(iStationIndex); 
				// The clone keeps the settings as they were before buffering was switched on. It
				// is passed as the end setting, while the live object is passed as the start
				// setting.
				BasePrinterSetting objClonePrinterSetting = 
					(BasePrinterSetting)objPrinterSetting.Clone();
				objPrinterSetting.SetBuffer(true);

				// Without an open transaction the cut is sent at once and counted under 2008.
				// Inside a transaction it is queued, and the cut count goes into the transaction
				// statistics.
				if(m_aobjTransactionPrint[iStationIndex] == null)
				{
					OutputDataStruct objOutputData = new OutputDataStruct();
					objOutputData.SetDataInformation(abyData, objPrinterSetting, 
						objClonePrinterSetting, true);
					SendOutputData(objOutputData, AsyncMode, true, false);
					m_objServiceHelper.CountData(2008, 1);
				}
				else
				{
					// m_objPrintStruct is shared state that AddTransactionData reads, so it must
					// be set before that call.
					m_objPrintStruct = 
						new StatisticsPrintStruct(iStationIndex);
					m_objPrintStruct.SetRecPaperCutCount(1);
					AddTransactionData(iStationIndex, abyData, objPrinterSetting, 
						objClonePrinterSetting);
				}
			}
		}

		/// <summary>
		/// Changes the printing side of the slip.
		/// </summary>
		/// <param name="side">The value which specifies the printing side.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page012
		/// *************************************
		/// -->
		public override void ChangePrintSide(PrinterSide side)
		{
			lock(this)
			{
				int iSide = (int)side;

				CheckOpenClaimEnable();
				ConfirmStation(1);
				// Check the device property
				if(CapSlpBothSidesPrint == false)
				{
					throw new PosControlException("There is no function.", 
						ErrorCode.Illegal, 1003);
				}
				// confirm the condition of printer
				try
				{
					m_objConfirmState.ConfirmCondition(1);
				}
				catch(IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
				}
				catch(PrinterStateException e)
				{
					throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
				}

				// Check Pagemode printing state
				if(m_aobjPageMode[1] != null && 
					m_aobjPageMode[1].IsPageMode() == true)
				{
					throw new PosControlException("Under pagemode printing.", ErrorCode.Illegal, 1005);
				}

				// Side 3 flips the current side: from 1 it goes to 2, and from anything else it
				// goes to 1. Sides 1 and 2 only produce a request when they differ from the
				// current side. Otherwise iReqSide stays -1 and nothing is sent.
				int iNowSide = m_objProperties.GetSlpPrintSide();
				int iReqSide = -1;
				switch(iSide)
				{
					case 1:
					case 2:
						if(iNowSide != iSide)
						{
							iReqSide = iSide;
						}
						break;
					case 3:
						if(iNowSide == 1)
						{
							iReqSide = 2;
						}
						else
						{
							iReqSide = 1;
						}
						break;
					default:
						throw new PosControlException("Parameter is illegal.", 
							ErrorCode.Illegal, 1004);
				}

				// The side cannot change while queued asynchronous output exists, because that
				// data would print on the wrong side. The check comes after parameter validation,
				// so bad parameters are reported first.
				if(m_objDataQueue.IsEmpty() == false)
				{
					throw new PosControlException("Under asynchronous output.", 
						ErrorCode.Busy);
				}

				if(iReqSide != -1)
				{
					// Buffered data is flushed before the change-side command, so that data prints
					// on the current side.
					SendBufferingData(iReqSide);
					// Firmware response analysis flag set.
					m_objConfirmState.SetFormControlMode(5);
					try
					{
						SendChangeSideCommand(iReqSide);
						// The wait is 5000 ms. Success is counted under 2011 and failure under
						// 2012 before the exception is rethrown.
						WaitChangeSide(5000);
						m_objServiceHelper.CountData(2011, 1);
					}
					catch(PosControlException e)
					{
						m_objServiceHelper.CountData(2012, 1);
						throw e;
					}
					finally
					{
						// reset flag
						m_objConfirmState.SetFormControlMode(-1);
					}
				}
			}
		}

		/// <summary>
		/// Executes mark feed.
		/// </summary>
		/// <param name="type">The position where to feed is specified.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page016
		/// *************************************
		/// -->
		public override void MarkFeed(PrinterMarkFeeds type)
		{
			lock(this)
			{
				int iType = (int)type;

				CheckOpenClaimEnable();
				// check the input parameter
				if(iType != 4 && 
					iType != 2 &&
					iType != 8 &&
					iType != 1)
				{
					throw new PosControlException("Parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}

				// check the device property
				int iCapRecMarkFeed = (int)CapRecMarkFeed;
				// CapRecMarkFeed is a bit mask. A requested type is supported only when its bit is
				// set, for example a mask of 6 allows 2 and 4 but not 1.
				if((iCapRecMarkFeed & iType) == 0)
				{
					throw new PosControlException("There is no function.", 
						ErrorCode.Illegal, 1003);
				}
			}
		}

		/// <summary>
		/// Executes the preparing all-at-once paper setting.
		/// </summary>
		/// <param name="iTimeout">The timeout period of the device (ms)</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page022
		/// *************************************
		/// -->
		public override void BeginInsertion(int iTimeout)
		{
			lock(this)
			{
				string uposVersion;
				int iPrintMethod;
				
				CheckOpenClaimEnable();
				uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
				// The version string is compared with the literal "false". Only then is the
				// initialization check run before the insertion.
				if(uposVersion == "false")
				{
					// check data processing
					CheckInitialized();
				}
				// check input parameter
				if(iTimeout != -1 && iTimeout < 0)
				{
					throw new PosControlException("Parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}
				// confirm the state of printer
				ConfirmStation(1);
				iPrintMethod = m_objConfirmState.GetPrinterPropStruct().
					GetSlipSelect();
				// With slip selection 1124 no insertion command is sent and the call returns at
				// once.
				if(iPrintMethod == 1124)
				{
					return;
				}

				CheckBeginInsertionFeasible(iPrintMethod);
				SendInsertionCommand(iPrintMethod);
				WaitInsertion(iTimeout);
			}
		}

		/// <summary>
		/// Returns at the end of the all-at-once paper setting.
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page023
		/// *************************************
		/// -->
		public override void EndInsertion()
		{
			// The version is read before taking the lock here, unlike BeginInsertion. The value is
			// only read and does not change the lock's role.
			string uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			lock(this)
			{
				int iPrintMethod;
				int iClampTime;

				CheckOpenClaimEnable();
				if(uposVersion == "false")
				{
					// check data processing
					CheckInitialized();
				}
				// confirm the state of printer
				ConfirmStation(1);
				iPrintMethod = m_objConfirmState.GetPrinterPropStruct().GetSlipSelect();

				CheckEndInsertionFeasible(iPrintMethod);
				// loading command sending
				SendLoadingCommand(iPrintMethod);
				// waiting response
				// initialize 10 sec + clamp time(XML define)
				try
				{
					// The wait is 10 s plus the configured clamp time. For example, a clamp time
					// of 2000 ms gives 12000 ms.
					iClampTime = 10000 +
						m_iXmlSlipClampTime;
					WaitLoading(iPrintMethod, iClampTime);
					m_objServiceHelper.CountData(2002, 1);
				}
				catch(PosControlException)
				{
					// A failed load cancels the insertion before rethrowing, so the device is not
					// left half-inserted. The success count 2002 is only recorded when loading
					// completes.
					CancelInsertion();
					throw;
				}
			}
		}

		/// <summary>
		/// Executes the preparing all-at-once printer removal.
		/// </summary>
		/// <param name="iTimeout">The timeout period of the device (ms)</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page024
		/// *************************************
		/// -->
		public override void BeginRemoval(int iTimeout)
		{
			lock(this)
			{
				string uposVersion;
				int iPrintMethod;
				
				uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
				CheckOpenClaimEnable();
				if(uposVersion == "false")
				{
					// check data processing
					CheckInitialized();
				}
				// check input parameter
				if(iTimeout != -1 && iTimeout < 0)
				{
					throw new PosControlException("Parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}
				// confirm the state of printer
				ConfirmStation(1);
				iPrintMethod = m_objConfirmState.GetPrinterPropStruct().GetSlipSelect();

				CheckBeginRemovalFeasible(iPrintMethod);
				// eject command sending
				SendEjectCommand(iPrintMethod);
				// waiting response
				WaitRemoval(iTimeout);
			}
		}

		/// <summary>
		/// Returns at the end of the all-at-once printer removal.
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page025
		/// *************************************
		/// -->
		public override void EndRemoval()
		{
			string uposVersion;
			int iPrintMethod;

			lock(this)
			{
				uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
				CheckOpenClaimEnable();
				if(uposVersion == "false")
				{
					// check data processing
					CheckInitialized();
				}
				// confirm the state of printer
				ConfirmStation(1);
				iPrintMethod = m_objConfirmState.GetPrinterPropStruct().GetSlipSelect();
				CheckEndRemovalFeasible(iPrintMethod);
			}
		}

		/// <summary>
		/// Confirms the validity of printing data.
		/// </summary>
		/// <param name="station">The process unit where received the printing data.</param>
		/// <param name="strData">The printing data.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page028
		/// *************************************
		/// -->
		public override void ValidateData(PrinterStation station, string strData)
		{
			int iStation = (int)station;

			lock(this)
			{
				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				if(strData == null)
				{
					throw new PosControlException("The 2nd parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}

				string strTemp = strData;
				// If the printing is planned to done by RAW, the execution that 
				// converts the underdraw part of a displayed character rightly 
				// is necessary by when converting the character code in a string.
				if(CharacterSet == 254 || 
					CharacterSet == 255)
				{
					// With character set 254 or 255 the string is first converted to bytes. Each
					// byte becomes one char with a value from 0 to 255, so the analyzer sees raw
					// byte values instead of the original characters. For example, byte 0xE9
					// becomes char U+00E9.
					byte[] abyTemp = null;
					try
					{
						abyTemp = ConvertStringToBytes(strData, 
							m_iBinaryConversion);
					}
					catch(PosControlException)
					{
						throw new PosControlException(
							"The 2nd parameter is illegal.", ErrorCode.Illegal, 
							1004);
					}
					char[] acTemp = new char[abyTemp.Length];
					for(int i = 0; i < acTemp.Length; i++)
					{
						acTemp[i] = (char)(abyTemp[i] & 0x00ff);
					}
					strTemp = new string(acTemp);
				}
				strTemp = ReplaceCRLF(strTemp);
				
				try
				{
					string strNormalClass = m_astrXmlNormalClass[iStationIndex];
					// The "_thermal" analyzer variant is used only when the data holds an ESC|cA
					// or ESC|rA sequence. Otherwise the plain class name is used.
					if(strData.IndexOf("\x001b|cA") == -1 &&
						strData.IndexOf("\x001b|rA") == -1 &&
						strNormalClass.IndexOf("_thermal") != -1)
					{
						strNormalClass = strNormalClass.Replace("_thermal", "");
					}
					// A new analyzer instance is created for every call, so validation keeps no
					// state between calls.
					BaseAnalyzeESCSequence objAnalyzeESC = 
						(BaseAnalyzeESCSequence)CreateInstance(strNormalClass, 
						m_astrXmlNormalClassAssem[iStationIndex]);
					objAnalyzeESC.SetCommandCreator(
						m_aobjCommandSetter[iStationIndex]);

					objAnalyzeESC.SetDeviceCapability(m_objCapStruct);
					if(m_aobjSetBitmap[iStationIndex] != null)
					{
						objAnalyzeESC.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
					}
					objAnalyzeESC.SetPrinterService(this);
					BasePrinterSetting objPrinterSetting = 
						m_objPrinterSetting.GetPrinterSetting(iStationIndex);
					objAnalyzeESC.SetDevicePrintersetting(objPrinterSetting);
					objAnalyzeESC.ValidateData(strTemp, 
						m_objProperties, objPrinterSetting);
					// The printer setting reference is cleared after a successful validation. On
					// exception it is left set, but the instance is discarded anyway.
					objAnalyzeESC.SetDevicePrintersetting(null);
				}
				catch(PrinterCommandException ePrinter)
				{
					throw new PosControlException(ePrinter.GetMessage(), 
						(ErrorCode)ePrinter.GetErrorCode(), 
						ePrinter.GetErrorCodeExtended());
				}
				catch(Exception e)
				{
					// Any other exception is wrapped with code -1, keeping the original as the
					// inner exception.
					throw new PosControlException(e.Message, (ErrorCode)(-1), e);
				}
			}
		}

		/// <summary>
		/// Executes the setting of the printing data of logo.
		/// </summary>
		/// <param name="location">The process unit where received the printing data.</param>
		/// <param name="strData">The printing data.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page029
		/// *************************************
		/// -->
		public override void SetLogo(PrinterLogoLocation location, string strData)
		{
			int iLocation = (int)location;

			lock(this)
			{
				CheckOpenClaimEnable();
				// Only locations 1 and 2 are accepted.
				if(iLocation < 1 ||
					iLocation > 2)
				{
					throw new PosControlException("The 1st parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}
				// A logo cannot contain the logo-print sequences ESC|tL or ESC|bL. Otherwise
				// printing the logo would expand into itself.
				if(strData == null || strData.IndexOf("\x001b|tL") != -1 ||
					strData.IndexOf("\x001b|bL") != -1)
				{
					throw new PosControlException("The 2nd parameter is illegal.", 
						ErrorCode.Illegal, 1004);
				}

				string strTemp = strData;
				// If the printing is planned to done by RAW, the execution that 
				// converts the underdraw part of a displayed character rightly 
				// is necessary by when converting the character code in a string.
				if(CharacterSet == 254 || 
					CharacterSet == 255)
				{
					byte[] abyTemp = null;
					try
					{
						abyTemp = ConvertStringToBytes(strData, 
							m_iBinaryConversion);
					}
					catch(PosControlException)
					{
						throw new PosControlException(
							"The 2nd parameter is illegal.", ErrorCode.Illegal, 
							1004);
					}
					char[] acTemp = new char[abyTemp.Length];
					for(int i = 0; i < acTemp.Length; i++)
					{
						acTemp[i] = (char)(abyTemp[i] & 0x00ff);
					}
					strTemp = new string(acTemp);
				}
				strTemp = ReplaceCRLF(strTemp);

				// The logo is stored in every station that has a command setter. A failure partway
				// through leaves the earlier stations already updated.
				int iNumOfStation = m_aobjCommandSetter.Length;
				for(int iStationIndex = 0; iStationIndex < iNumOfStation; 
					iStationIndex++)
				{
					if(m_aobjCommandSetter[iStationIndex] != null)
					{
						try
						{
							m_aobjCommandSetter[iStationIndex].SetLogo(iLocation, 
								strTemp);
						}
						catch(IllegalParameterException e)
						{
							throw new PosControlException(e.GetMessage(), 
								(ErrorCode)(-1), e);
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes printing data.
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page033
		/// *************************************
		/// -->
		public override void ClearPrintArea()
		{
			// ClearPrintArea and PageModePrint run without lock(this), unlike the other entry
			// points.
			CheckOpenClaimEnable();
			int iStation = 0;
			iStation = m_objProperties.GetPageModeStation();
			// PageModeStation 0 means no station was chosen, so page mode operations cannot pick a
			// target.
			if(iStation == 0)
			{
				throw new PosControlException(
					"Invalid value is set to the PageModeStation property.", 
					ErrorCode.Illegal, 1005);
			}
			int iStationIndex = GetStationIndex(iStation);
			// With no page-mode object there is nothing to clear, so the call succeeds silently.
			if(m_aobjPageMode[iStationIndex] == null)
			{
				return;
			}
			try
			{
				m_aobjPageMode[iStationIndex].ClearPrintArea(m_objProperties);
			}
			catch(PrinterCommandException e)
			{
				throw new PosControlException("clearPrintArea: Throw PrinterCommandException.", 
					(ErrorCode)(-1), e);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException("clearPrintArea: Throw IllegalParameterException.", 
					(ErrorCode)(-1), e);
			}
		}

		/// <summary>
		/// Executes the page mode printing.
		/// </summary>
		/// <param name="objControl">The meaning of the value is specified. </param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		/// <!--
		/// *************************************
		/// set100_page034
		/// *************************************
		/// -->
		public override void PageModePrint(PageModePrintControl objControl)
		{
			CheckOpenClaimEnable();
			string uposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if(uposVersion == "false")
			{
				// check data processing
				CheckInitialized();
			}

			int iStation = 0;
			iStation = m_objProperties.GetPageModeStation();
			if(iStation == 0)
			{
				throw new PosControlException(
					"Invalid value is set to the PageModeStation property.", 
					ErrorCode.Illegal, 1005);
			}
			int iStationIndex = GetStationIndex(iStation);
			bool lStationExistence = m_objProperties.GetCapStnPageMode(iStationIndex);
			if(lStationExistence == false)
			{
				throw new PosControlException("Station that was specified with the PageModeStation property is not supporting this function.", 
					ErrorCode.Illegal, 1003);
			}
			bool asyncMode = m_objProperties.GetAsyncMode();
			// Values 2, 3 and 4 require page mode to be active already. Only 2 and 3 print. Value
			// 1 is a no-op when page mode is already active and is refused during rotation
			// printing.
			switch((int)objControl)
			{
				case 3:
					if(m_aobjPageMode[iStationIndex] == null || 
						m_aobjPageMode[iStationIndex].IsPageMode() == false)
					{
						throw new PosControlException("Not pagemode printing.", 
							ErrorCode.Illegal, 1005);
					}
					PrintPageMode(iStationIndex, asyncMode);
					break;
				case 4:
					if(m_aobjPageMode[iStationIndex] == null || 
						m_aobjPageMode[iStationIndex].IsPageMode() == false)
					{
						throw new PosControlException("Not pagemode printing.", 
							ErrorCode.Illegal, 1005);
					}
					break;
				case 2:
					if(m_aobjPageMode[iStationIndex] == null || 
						m_aobjPageMode[iStationIndex].IsPageMode() == false)
					{
						throw new PosControlException("Not pagemode printing.", 
							ErrorCode.Illegal, 1005);
					}
					PrintPageMode(iStationIndex, asyncMode);
					break;
				case 1:
					if(m_aobjPageMode[iStationIndex] != null &&
						m_aobjPageMode[iStationIndex].IsPageMode() == true)
					{
						// if the process has already entered the page mode 
						// printing, don't do anything
						return;
					}
					if(m_aobjRotatePrint[iStationIndex] != null)
					{
						throw new PosControlException("Under rotation printing.", 
							ErrorCode.Illegal, 1005);
					}
					break;
				default:
					throw new PosControlException("Parameter is illegal.", 
						ErrorCode.Illegal, 1004);
			}
			// The page-mode object is created lazily here, capturing the current settings as its
			// start setting before SetMode runs.
			if(m_aobjPageMode[iStationIndex] == null)
			{
				InitializePageModeStation(iStationIndex);
				m_aobjPageMode[iStationIndex].SetStartSetting(
					m_objPrinterSetting.GetPrinterSetting(iStationIndex));
			}
			try
			{
				m_aobjPageMode[iStationIndex].SetMode((int)objControl, m_objProperties);
			}
			catch(Exception e)
			{
				throw new PosControlException("pageModePrint: setMode.", (ErrorCode)(-1), e);
			}
			// When SetMode leaves page mode, the instance is dropped, so a null entry always means
			// page mode is not active.
			if(m_aobjPageMode[iStationIndex].IsPageMode() == false)
			{
				DeletePageModeInstance(iStationIndex);
			}
		}

		/// <summary>
		/// Executes the printing of the page mode.
		/// </summary>
		/// <param name="iStationIndex">A station unit.</param>
		/// <param name="bAsyncMode">The value of asynchronous mode. </param>
		protected virtual void PrintPageMode(int iStationIndex, bool bAsyncMode)
		{
			ByteArray objByteArray = new ByteArray();
			objByteArray.Append(m_aobjPageMode[iStationIndex].GetPageModeData(
				m_objProperties));

			BasePrinterSetting objStartSetting = 
				m_aobjPageMode[iStationIndex].GetStartSetting();
			BasePrinterSetting objEndSetting = 
				m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			// The start setting is switched to buffering and the end setting to direct output,
			// matching the state before and after the page data.
			objStartSetting.SetBuffer(true);
			objEndSetting.SetBuffer(false);

			// Properties that differ between the page's end setting and the station's current
			// setting are ORed into the independent flags. Only when some flag is set are restore
			// commands appended after the page data.
			long lIndependent = m_objPrinterSetting.GetIndependentProperties();
			lIndependent |= m_aobjPageMode[iStationIndex].GetEndSetting().
				CompareProperties(objEndSetting);
			if(lIndependent != 0)
			{
				objByteArray.Append(
					m_aobjCommandSetter[iStationIndex].GetAppendedCommand(
					lIndependent, objEndSetting));
			}

			m_objPrintStruct = 
				m_aobjPageMode[iStationIndex].GetStatisticsPrintStruct();

			// Inside a transaction the page data is queued with its statistics instead of being
			// sent.
			if(m_aobjTransactionPrint[iStationIndex] != null)
			{
				AddTransactionData(iStationIndex,objByteArray.GetBytes(), 
					objStartSetting, objEndSetting);
			}
			else
			{
				OutputDataStruct objOutputData = new OutputDataStruct();
				objOutputData.SetDataInformation(objByteArray.GetBytes(), 
					objStartSetting, objEndSetting, true);
				try
				{
					SendOutputData(objOutputData, bAsyncMode, true, false);
					// Statistics are recorded only after the send succeeds. The finally block
					// clears the shared print struct either way.
					SetPrintedData(m_objPrintStruct);
				}
				finally
				{
					// delete local variable
					m_objPrintStruct = null;
				}
			}
		}
		
		/// <summary>
		/// Resets the statistics.
		/// </summary>
		/// <param name="statistics">The statistics header which is a subject of registration.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		protected override void ResetStatistics(string statistics)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				m_objServiceHelper.ResetStatistics(statistics);
			}
		}

		/// <summary>
		/// Acquires statistics.
		/// </summary>
		/// <param name="statistics">The statistics which is specified as argument and acquired.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		protected override void RetrieveStatistics(ref string statistics)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				string strTemp = m_objServiceHelper.RetrieveStatistics(statistics);
				statistics = strTemp;
			}
		}

		/// <summary>
		/// Updates statistics.
		/// </summary>
		/// <param name="statistics">The statistics which is specified as argument and acquired.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		protected override void UpdateStatistics(string statistics)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				m_objServiceHelper.UpdateStatistics(statistics);
			}
		}

		/// <summary>
		/// Updates firmware. 
		/// </summary>
		/// <param name="strFirmwareFilePath">The path of the firmware file.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		public override void UpdateFirmware(string strFirmwareFilePath)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				m_objServiceHelper.UpdateFirmware(strFirmwareFilePath);
			}
		}

		/// <summary>
		/// Compares the firmware version of printer device.
		/// </summary>
		/// <param name="strFirmwareFilePath">The path of the firmware file.</param>
		/// <param name="result">The result of comparison of firmware version.</param>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		protected override void CompareFirmwareVersion(string strFirmwareFilePath, 
			ref int result)
		{
			lock(this)
			{
				CheckOpenClaimEnable();
				result = (int)m_objServiceHelper.CompareFirmwareVersion(
					strFirmwareFilePath);
			}
		}

		/// <summary>
		/// Gets a property value refer to a property name like character string.
		/// </summary>
		/// <param name="strPropertyName">The character string which specifies the name of the property value.</param>
		/// <returns>The property value.</returns>
		public virtual string GetPropertyValue(string strPropertyName)
		{
			// get from the ServiceObjectAttribute of this class...
			string strPropertyValue = "";
			switch(strPropertyName)
			{
				case "deviceCategory":
					// "deviceCategory" and "jposVersion" come from the class attribute. For
					// example, major 1 and minor 14 give "1.14". Every other name falls through to
					// the configuration.
					strPropertyValue = GetServiceObjectAttribute().Type.ToString();
					break;
				case "jposVersion":
					int iMajor = GetServiceObjectAttribute().UposVersionMajor;
					strPropertyValue = iMajor.ToString();
					strPropertyValue += ".";
					strPropertyValue += GetServiceObjectAttribute().UposVersionMinor.ToString();
					break;
				default:
					strPropertyValue = base.GetConfigurationProperty(strPropertyName);
					break;
			}
			return strPropertyValue;
		}

		/// <summary>
		/// Gets the ServiceObjectAttribute of this class.
		/// </summary>
		/// <returns>The ServiceObjectAttribute.</returns>
		protected ServiceObjectAttribute GetServiceObjectAttribute()
		{
			Type ctype = this.GetType();
			
			object[] atrs = ctype.GetCustomAttributes(true);
			ServiceObjectAttribute soa = null;
			// Only the first ServiceObjectAttribute found is used. Without one the result is null,
			// and GetPropertyValue would then fail on those two names.
			foreach(Object o in atrs) 
			{
				if (o is ServiceObjectAttribute)
				{
					soa = (ServiceObjectAttribute)o;
					break;
				}
			}
			
			return soa;
		}

		/// <summary>
		/// Creates the firmware update class. 
		/// </summary>
		protected virtual void InitializeFirmware()
		{
			bool lCapCompareFirmwareVersion = m_objProperties.GetCapCompareFirmwareVersion();
			bool lCapUpdateFirmware = m_objProperties.GetCapUpdateFirmware();
			// Firmware support objects are created only when at least one firmware capability is
			// set. The log struct is created before the init struct and the instance.
			if(lCapCompareFirmwareVersion == true || lCapUpdateFirmware == true)
			{
				// If firmware log can be acquired. 
				if(m_bXmlFirmRecordLog == true)
				{
					m_objServiceHelper.CreateFirmwareLogStruct(
						m_strXmlFirmLogFileName, m_iXmlFirmLogFileSize);
				}

				m_objServiceHelper.CreateFirmwareInitStruct(
					m_objPort.GetPortInitStruct(), this,  
					this, m_bXmlFirmNotifyAllProgressEvents, 
					m_iXmlFirmProgressRange);
				m_objServiceHelper.InitializeFirmwareInstance(
					m_strXmlFirmwareClass, m_strXmlFirmwareClassAssem);
			}
		}
		
		/// <summary>
		/// Deletes the firmware update class. 
		/// </summary>
		protected virtual void DeleteFirmware()
		{
			m_objServiceHelper.FinalizeFirmwareInstance();
		}

		/// <summary>
		/// Executed at the start of processing of updating firmware. 
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		public virtual void ProcessStartOfFirm()
		{
			lock (m_objPort)
			{
				// An open counter above 1 means another user holds the same port. Closing it for
				// the firmware update would cut that user off, so the update is refused.
				if (m_objPort.GetOpenCounter() > 1)
				{
					throw new PosControlException("The same communication port is using another.", 
						ErrorCode.Illegal, 1005);
				}
				// Device data polling is turned off before the port is closed and only turned back
				// on in ProcessEndOfFirm, after the port is reopened.
				m_objServiceHelper.SetGetDeviceDataFlag(false);
				try
				{
					// Errors from closing are ignored, because the port only needs to be released
					// for the update.
					m_objPort.ClosePort(this);
				}
				catch (CommControlException)
				{
				}
			}
			// This marks that ProcessEndOfFirm must run the one-time device re-initialization.
			m_bFirstInitializeFirmwareRecovery = true;
			m_objConfirmState.StartFirmwareProcess();
			m_objConfirmState.StartFirmwareUpdate();
		}

		/// <summary>
		/// Executed at the end of processing of updating firmware. 
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		public virtual void ProcessEndOfFirm()
		{
			// The firmware update state is ended before the port is reopened, so that state checks
			// made during recovery no longer see an update in progress.
			m_objConfirmState.EndFirmwareUpdate();
			lock (m_objPort)
			{
				// The port is reopened only when nobody holds it. A counter above zero means it is
				// still open, so no second open is made.
				if (m_objPort.GetOpenCounter() == 0)
				{
					try
					{
						m_objPort.OpenPort(this);
					}
					catch (CommControlException e)
					{
						throw new PosControlException("The error occurred during recovery of firmware processing.", 
							ErrorCode.Failure, 0, e);
					}
				}
			}
			m_objServiceHelper.SetGetDeviceDataFlag(true);
			// Only the first recovery after ProcessStartOfFirm initializes the device again. The
			// flag is cleared on success and also by InitializeErrorFromFirmwareRecover, so a
			// repeated end call skips this block.
			if(m_bFirstInitializeFirmwareRecovery == true)
			{
				try
				{
					m_objConfirmState.EndFirmwareProcess();
					m_objPrinterInit.InitializeDevice();
					m_bFirstInitializeFirmwareRecovery = false;
				}
				catch(PosControlException e)
				{
					try
					{
						m_objConfirmState.ConfirmCondition(-1);
					}
					catch(IllegalParameterException e2)
					{
						InitializeErrorFromFirmwareRecover();
						throw new PosControlException(e2.GetMessage(), (ErrorCode)(-1), e2);
					}
					catch(PrinterStateException e2)
					{
						// A PrinterStateException whose code is -2 or 2004 does not abort the
						// recovery here. The flow goes on to the last ASB check and then rethrows
						// the original initialization error.
						if(e2.GetErrorCode() != -2 && e2.GetErrorCode() != 2004)
						{
							InitializeErrorFromFirmwareRecover();
							throw m_objUPOSExceptionCreator.CreatePosControlException(e2, false);
						}
					}
					int iLastASB = m_objPrinterInit.GetLastASB();
					int iLastInkASB = m_objPrinterInit.GetLastInkASB();
					// int.MinValue marks that no ASB was recorded, so the detailed ASB check only
					// runs when a real value exists.
					if(iLastASB != int.MinValue)
					{
						try
						{
							m_objConfirmState.CheckDetailsOfASB(iLastASB, iLastInkASB);
						}
						catch(PrinterStateException e2)
						{
							InitializeErrorFromFirmwareRecover();
							throw m_objUPOSExceptionCreator.CreatePosControlException(e2, false);
						}
					}
					// Every failure path resets the firmware-process state through this call
					// before throwing, so ConfirmState never stays inside the firmware process
					// after a failed recovery.
					InitializeErrorFromFirmwareRecover();
					throw e;
				}
			}
		}

		/// <summary>
		///	Performs the Error method after Firmware procedure and executes Init. 
		/// </summary>
		protected virtual void InitializeErrorFromFirmwareRecover()
		{
			// Power events are fired between StartFirmwareProcess and EndFirmwareProcess, so they
			// are reported while the firmware-process state is set. The two calls must stay
			// paired.
			m_objConfirmState.StartFirmwareProcess();
			m_bFirstInitializeFirmwareRecovery = false;
			m_objResponseAnalyzer.FirePowerEvent(
				new NotifyPrinterResponse(NotifyPrinterResponse));
			m_objConfirmState.EndFirmwareProcess();
		}
		
		/// <summary>
		/// Invoked by occurred event of firmware process progress. 
		/// </summary>
		/// <param name="objEvent">The firmware progress event.</param>
		public virtual void FirmProgressEventOccurred(FirmProgressEvent objEvent)
		{
			int iValue = 0;
			iValue = objEvent.GetProgress();
			StatusUpdateEventArgs objArgs = new StatusUpdateEventArgs(iValue);
			// Progress is passed through as the StatusUpdate value without scaling.
			base.QueueEvent(objArgs);

		}

		/// <summary>
		/// Invoked by occurred event of firmware process end. 
		/// </summary>
		/// <param name="objEvent">The firmware process end event.</param>
		public virtual void FirmProcessEndEventOccurred
			(FirmProcessEndEvent objEvent)
		{
			int iValue = 0;
			iValue = objEvent.GetResult();
			StatusUpdateEventArgs objArgs = new StatusUpdateEventArgs(iValue);
			base.QueueEvent(objArgs);

		}

		/// <summary>
		/// Invoked by occurred event of firmware process error. 
		/// </summary>
		/// <param name="objEvent">The firmware process error event.</param>
		public virtual void FirmProcessErrorEventOccurred
			(FirmProcessErrorEvent objEvent)
		{
		}

		/// <summary>
		/// Confirms the state of device.
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		public virtual void CheckDeviceCondition()
		{
			try
			{
				m_objConfirmState.ConfirmCondition(-1);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException(
					"CheckDeviceCondition", (ErrorCode)(-1), e);
			}
			catch(PrinterStateException e)
			{
				throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
			}
			// State 3 is treated as busy. It is checked only after the device condition check
			// succeeds.
			if(m_objProperties.GetState() == 3)
			{
				throw new PosControlException("Under asynchronous output.", 
					ErrorCode.Busy);
			}
		}

		/// <summary>
		/// Confirms the initialized state of the device.
		/// </summary>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		protected void CheckInitialized()
		{
			if(m_bInitialized == false || 
				m_objPort.IsPHInitialized() == false)
			{
				int iLastASB = m_objPrinterInit.GetLastASB();
				int iLastInkASB = m_objPrinterInit.GetLastInkASB();
				// Even when not initialized, no error is raised if both last ASB values are 0. A
				// detailed ASB error takes precedence over the generic "not initialized" failure.
				if(iLastASB != 0 || iLastInkASB != 0)
				{
					try
					{
						m_objConfirmState.CheckDetailsOfASB(iLastASB, 
							iLastInkASB);
					}
					catch(PrinterStateException e)
					{
						throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
					}
					throw new PosControlException("It is not initialized.", 
						ErrorCode.Failure);
				}
			}
		}

		/// <summary>
		/// Acquires the currently connected port name. 
		/// </summary>
		/// <returns>The currently connected port name. </returns>
		/// <exception> 
		/// UPOS exception object is thrown. 
		/// Please refer the UPOS specification and to make the source code of setting process. 
		/// </exception>
		public virtual string GetConnectedPortName()
		{
			try
			{
				return m_objPort.GetConnectedPortName();
			}
			catch(CommControlException e)
			{
				throw m_objUPOSExceptionCreator.CreatePosControlException(e);
			}
		}
	}
}
