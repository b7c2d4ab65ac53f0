using System;
using System.Threading;

using Microsoft.PointOfService;

using com.privato.pos.comm;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.state;

namespace com.privato.upos.pntr
{
	/// <summary>
	/// Opening, claiming, releasing and closing the printer, the checks every method starts with,
	/// and the steps that print, send commands to the device and wait for the slip.
	/// </summary>
	public abstract partial class CommonPrinterService
	{
		#region Fields used by the printer classes
		/// <summary>The printer runs its commands while it is off line (from the device).</summary>
		protected bool m_bOfflineCommandExecute = false;
		/// <summary>The port is a USB port driven like a serial one.</summary>
		protected bool m_bUSBSerialCompatible = false;
		/// <summary>Endorsement printing uses its own font.</summary>
		protected bool m_bEndorseFont = false;
		/// <summary>Set to stop a melody that is playing.</summary>
		protected volatile bool m_bMelodyStop = false;
		/// <summary>Melodies: {type, pattern, time} each.</summary>
		protected int[][] m_iMelodyParameter = null;
		/// <summary>Font of rotated printing on the slip, and whether the device can choose it.</summary>
		protected int m_iSlipRotateFontType = 0;
		protected bool m_bIsSlipRotateFontType = false;
		/// <summary>Paper type of the slip, and whether the device can choose it.</summary>
		protected int m_iSlipPaperType = 0;
		protected bool m_bSelectSlipPaperFunc = false;
		/// <summary>The default character set matches the one of the Unicode module.</summary>
		protected bool m_bXMLDefalutICSMatchingUnicodeModule = false;
		/// <summary>Gradation of bitmaps.</summary>
		protected int m_iGradationType = 0;
		/// <summary>The data being printed is also written to the electronic journal.</summary>
		protected bool m_IsWriteToEJ = false;
		/// <summary>Character set the properties start with; -1 keeps the device's.</summary>
		protected int m_iXmlDefaultCodePage = -1;
		/// <summary>Extension fonts and their settings (ExCodePage, ExFontBaseLine, ...).</summary>
		protected ExtentionFontHelper m_objExFontHelper = null;
		protected string m_strXMLExFontCodePage = "";
		protected string m_strXMLExFontBaseLine = "";
		protected string m_strXMLExFontCount = "";
		protected string m_strXMLExFontHeight = "";
		protected string m_strXMLExFontWidht = "";
		protected string m_strXMLExFontLineFeed = "";
		protected string m_strXMLExFontRegistered = "";
		protected string m_strXMLExFontStation = "";
		#endregion

		/// <summary>Polling interval of the slip waits, in milliseconds.</summary>
		private const int WAIT_POLL_INTERVAL = 50;
		/// <summary>StatusUpdate: the printer is idle (UnifiedPOS PTR_SUE_IDLE).</summary>
		private const int PTR_SUE_IDLE = 1001;

		#region Open, Claim, Release, Close
		/// <summary>
		/// Opens the service: reads the configuration entry and the device-information file,
		/// makes the port, the command classes and the properties.
		/// </summary>
		public override void Open()
		{
			lock(this)
			{
				base.Open();
				try
				{
					ErrorEvent -= new DeviceErrorEventHandler(TakeErrorResponse);
					ErrorEvent += new DeviceErrorEventHandler(TakeErrorResponse);
					m_objEntry = m_objServiceHelper.CreateUPOSEntry(this);
					m_objProperties.Reset();
					InitializeServiceSetting();
					try
					{
						m_strLogicalName = m_objEntry.GetStringValue("LogicalName");
					}
					catch(Exception)
					{
						m_strLogicalName = m_strPhysicalDeviceName;
					}
					InitializeClassSetting();
					CreateCommInstance();
					DevicePath = m_objPortInitStruct.GetPortName();

					CreateCommandInstance();
					InitializeProperties();
					InitializeUsingCommand();
					for(int i = 0; i < m_aobjCommandSetter.Length; i++)
					{
						if(m_aobjStationSetting[i] != null)
						{
							SetPrinterSetting(i);
						}
					}
					SetBarCodeList();
					InitializeFirmware();
				}
				catch(Exception e)
				{
					DeleteCommandInstance();
					DeleteCommInstance();
					base.Close();
					if(e is PosControlException)
					{
						throw;
					}
					throw new PosControlException(e.Message, ErrorCode.NoService, e);
				}
			}
		}

		/// <summary>
		/// Claims the device: opens the port and initializes the printer.
		/// </summary>
		public override void Claim(int iTimeout)
		{
			lock(this)
			{
				CheckOpen();
				if(iTimeout < -1)
				{
					throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
				}
				if(base.Claimed)
				{
					return;
				}
				base.Claim(iTimeout);
				try
				{
					OpenPort();
					ClaimDevice();
				}
				catch(Exception)
				{
					base.Release();
					throw;
				}
			}
		}

		/// <summary>
		/// Releases the device: disables it, ends the printer's objects and closes the port.
		/// </summary>
		public override void Release()
		{
			lock(this)
			{
				CheckOpenClaim();
				if(base.DeviceEnabled)
				{
					DeviceEnabled = false;
				}
				DeletePageModeInstance();
				for(int i = 0; i < m_aobjRotatePrint.Length; i++)
				{
					m_aobjRotatePrint[i] = null;
					m_aobjTransactionPrint[i] = null;
				}
				ReleaseDevice();
				ClosePort();
				base.Release();
			}
		}

		/// <summary>
		/// Closes the service; a claimed device is released first.
		/// </summary>
		public override void Close()
		{
			lock(this)
			{
				CheckOpen();
				if(base.Claimed)
				{
					Release();
				}
				DeleteFirmware();
				DeleteSetBitmapInstance();
				DeleteImageDataStruct();
				DeleteImageCommandStruct();
				DeleteCommandInstance();
				DeleteCommInstance();
				m_objXMLParser = null;
				m_objXMLDeviceInfo = null;
				base.Close();
			}
		}
		#endregion

		#region Checks
		/// <summary>Throws unless the device is open.</summary>
		protected virtual void CheckOpen()
		{
			VerifyState(false, false);
		}

		/// <summary>Throws unless the device is open and claimed.</summary>
		protected virtual void CheckOpenClaim()
		{
			VerifyState(true, false);
		}

		/// <summary>Throws unless the device is open, claimed and enabled.</summary>
		protected virtual void CheckOpenClaimEnable()
		{
			VerifyState(true, true);
		}

		/// <summary>
		/// Throws Illegal (1003) when the device has no such station.
		/// </summary>
		/// <param name="iStationIndex">Station index</param>
		protected virtual void ConfirmStation(int iStationIndex)
		{
			if(!GetCapPresent(iStationIndex))
			{
				throw new PosControlException("The station is not present.", ErrorCode.Illegal, 1003);
			}
		}

		/// <summary>
		/// Checks a rotation for the station and returns the mode to print with. bSideways asks
		/// for a change of the sideways state (RotatePrint); bBarcode/bBitmap say what is rotated.
		/// </summary>
		protected virtual int CheckRotatePrint(int iStationIndex, int iRotateMode, bool bSideways, bool bBitmap, bool bBarcode)
		{
			int iMode = iRotateMode & ~0x3000;
			bool bSupported;
			switch(iMode)
			{
				case BasePOSKeywords.PTR_RP_NORMAL:
					bSupported = true;
					break;
				case BasePOSKeywords.PTR_RP_RIGHT90:
					bSupported = GetCapRight90(iStationIndex);
					break;
				case BasePOSKeywords.PTR_RP_LEFT90:
					bSupported = GetCapLeft90(iStationIndex);
					break;
				case BasePOSKeywords.PTR_RP_ROTATE180:
					bSupported = GetCapRotate180(iStationIndex);
					break;
				default:
					throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004);
			}
			if(!bSupported)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}
			if(bSideways)
			{
				if((iRotateMode & 0x1000) != 0 && !GetCapBarCode(iStationIndex))
				{
					iRotateMode &= ~0x1000;
				}
				if((iRotateMode & 0x2000) != 0 && !GetCapBitmap(iStationIndex))
				{
					iRotateMode &= ~0x2000;
				}
				return iRotateMode;
			}
			int[] aiList = bBarcode ? GetBarCodeRotationList(iStationIndex) : (bBitmap ? GetBitmapRotationList(iStationIndex) : null);
			if(aiList != null && Array.IndexOf(aiList, iMode) < 0 && iMode != BasePOSKeywords.PTR_RP_NORMAL)
			{
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal, 1003);
			}
			return iMode;
		}
		#endregion

		#region Printing
		/// <summary>
		/// Replaces CR LF and a lone CR with LF, the line end the printer commands use.
		/// </summary>
		protected virtual string ReplaceCRLF(string strData)
		{
			return strData.Replace("\r\n", "\n").Replace("\r", "\n");
		}

		/// <summary>
		/// Prints text on a station, in a transaction when one is open.
		/// </summary>
		protected virtual void ExecuteNormalPrint(int iStationIndex, string strData)
		{
			ExecuteNormalPrint(iStationIndex, strData, m_aobjTransactionPrint[iStationIndex] != null, true, false);
		}

		/// <summary>
		/// Prints text on a station: builds its commands and sends them, or adds them to the
		/// open transaction. An immediate print is sent at once, whatever AsyncMode says.
		/// </summary>
		protected virtual void ExecuteNormalPrint(int iStationIndex, string strData, bool bTransaction, bool bFlow, bool bImmediate)
		{
			BasePrinterSetting objStartSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			BasePrinterSetting objEndSetting = (BasePrinterSetting)objStartSetting.Clone();
			byte[] abyData = CreateNormalData(iStationIndex, strData, objStartSetting, objEndSetting);
			objEndSetting.SetBuffer(false);
			try
			{
				if(bTransaction)
				{
					AddTransactionData(iStationIndex, abyData, objStartSetting, objEndSetting);
				}
				else
				{
					OutputDataStruct objOutputData = new OutputDataStruct();
					objOutputData.SetDataInformation(abyData, objStartSetting, objEndSetting, true);
					SendOutputData(objOutputData, bImmediate ? false : AsyncMode, bFlow, bImmediate);
					SetPrintedData(m_objPrintStruct);
				}
			}
			finally
			{
				m_objPrintStruct = null;
			}
		}

		/// <summary>
		/// Builds the commands that print text with its ESC sequences, by the analyzer the
		/// device-information file names for the station.
		/// </summary>
		protected virtual byte[] CreateNormalData(int iStationIndex, string strData, BasePrinterSetting objStartSetting, BasePrinterSetting objEndSetting)
		{
			try
			{
				BaseAnalyzeESCSequence objAnalyzer = (BaseAnalyzeESCSequence)CreateInstance(
					m_astrXmlNormalClass[iStationIndex], m_astrXmlNormalClassAssem[iStationIndex]);
				objAnalyzer.SetCommandCreator((BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
				objAnalyzer.SetDeviceCapability(m_objCapStruct);
				if(m_aobjSetBitmap[iStationIndex] != null)
				{
					objAnalyzer.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
				}
				objAnalyzer.SetPrinterService(this);
				byte[] abyData = objAnalyzer.CreatePrintCommand(strData, m_objProperties, objEndSetting);
				if(objAnalyzer.GetESCCommandIncluded())
				{
					m_bCreateResponseCommand = true;
				}
				objStartSetting.SetBuffer(objAnalyzer.GetNeedFeed());
				m_objPrintStruct = objAnalyzer.GetStatisticsPrintStruct();
				return abyData;
			}
			catch(PrinterCommandException e)
			{
				throw new PosControlException(e.GetMessage(), ErrorCode.Illegal, e.GetErrorCode(), e);
			}
			catch(PosControlException)
			{
				throw;
			}
			catch(Exception e)
			{
				throw new PosControlException(e.Message, (ErrorCode)(-1), e);
			}
		}

		/// <summary>
		/// Adds text to the page of page mode.
		/// </summary>
		protected virtual void ExecutePageModePrint(int iStationIndex, string strData)
		{
			try
			{
				m_aobjPageMode[iStationIndex].AppendPrintData(strData, m_objPrinterSetting.GetPrinterSetting(iStationIndex), m_objProperties);
			}
			catch(PrinterCommandException e)
			{
				throw new PosControlException(e.GetMessage(), ErrorCode.Illegal, e.GetErrorCode(), e);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
			}
		}

		/// <summary>
		/// Adds text to what is printed sideways (RotatePrint left or right 90).
		/// </summary>
		protected virtual void ExecuteSidewayPrint(int iStationIndex, string strData)
		{
			try
			{
				BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
				objSetting.SetRotationMode(m_aobjRotatePrint[iStationIndex].GetMode() & ~0x3000);
				m_aobjRotatePrint[iStationIndex].AppendPrintData(strData, objSetting, m_objProperties);
			}
			catch(PrinterCommandException e)
			{
				throw new PosControlException(e.GetMessage(), ErrorCode.Illegal, e.GetErrorCode(), e);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
			}
		}

		/// <summary>
		/// Starts or ends a rotation: what was gathered sideways is printed, then a new rotation
		/// object is made for any mode but normal.
		/// </summary>
		protected virtual void ExecuteRotatePrint(int iStationIndex, int iRotateMode, bool bAsyncMode)
		{
			int iCurrentMode = iRotateMode & ~0x3000;
			BaseRotatePrint objRotate = m_aobjRotatePrint[iStationIndex];
			if(objRotate != null)
			{
				if(objRotate.IsRotate90() && objRotate.GetRotateData().Length != 0)
				{
					ByteArray objData = new ByteArray();
					objData.Append(objRotate.GetRotateData());
					BasePrinterSetting objStartSetting = objRotate.GetStartSetting();
					BasePrinterSetting objEndSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
					objStartSetting.SetBuffer(true);
					objEndSetting.SetBuffer(false);
					long lChanged = m_objPrinterSetting.GetIndependentProperties() | objRotate.GetPrintSetting().CompareProperties(objEndSetting);
					if(lChanged != 0)
					{
						objData.Append(((BaseCommandCreator)m_aobjCommandSetter[iStationIndex]).GetAppendedCommand(lChanged, objEndSetting));
					}
					m_objPrintStruct = objRotate.GetStatisticsPrintStruct();
					try
					{
						if(m_aobjTransactionPrint[iStationIndex] != null)
						{
							AddTransactionData(iStationIndex, objData.GetBytes(), objStartSetting, objEndSetting);
						}
						else
						{
							OutputDataStruct objOutputData = new OutputDataStruct();
							objOutputData.SetDataInformation(objData.GetBytes(), objStartSetting, objEndSetting, true);
							if(objRotate.GetESCCommandIncluded())
							{
								m_bCreateResponseCommand = true;
							}
							try
							{
								SendOutputData(objOutputData, bAsyncMode, true, false);
								SetPrintedData(m_objPrintStruct);
							}
							catch(PosControlException)
							{
								objRotate.UndoRotateData();
								throw;
							}
						}
					}
					finally
					{
						m_objPrintStruct = null;
					}
				}
				objRotate.FlushRotateData();
				m_aobjRotatePrint[iStationIndex] = null;
			}
			if(iCurrentMode != BasePOSKeywords.PTR_RP_NORMAL)
			{
				try
				{
					objRotate = (BaseRotatePrint)CreateInstance(m_astrXmlRotateClass[iStationIndex], m_astrXmlRotateClassAssem[iStationIndex]);
					objRotate.SetCommandCreator((BaseCommandCreator)m_aobjCommandSetter[iStationIndex]);
					objRotate.SetDeviceCapability(m_objCapStruct);
					objRotate.SetImageInstance(m_aobjSetBitmap[iStationIndex]);
					objRotate.SetPrinterService(this);
				}
				catch(IllegalParameterException e)
				{
					throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
				}
				catch(Exception e)
				{
					throw new PosControlException(e.Message, (ErrorCode)(-1), e);
				}
				objRotate.SetStartSetting(m_objPrinterSetting.GetPrinterSetting(iStationIndex));
				if(iStationIndex == BaseStationSetting.SLIP)
				{
					objRotate.SetSlipEmphasis(m_iSlipEmphasis);
				}
				objRotate.SetMode(iRotateMode);
				m_aobjRotatePrint[iStationIndex] = objRotate;
			}
			m_objPrinterSetting.SetRotationMode(iCurrentMode);
		}

		/// <summary>
		/// Begins (11) or ends (12) a transaction; at its end what it gathered is printed at once.
		/// </summary>
		protected virtual void ExecuteTransactionPrint(int iStationIndex, int iControl, bool bAsyncMode)
		{
			if(iControl == 11)
			{
				BaseTransactionPrint objTransaction;
				try
				{
					objTransaction = (BaseTransactionPrint)CreateInstance(m_astrXmlTransClass[iStationIndex], m_astrXmlTransClassAssem[iStationIndex]);
					objTransaction.SetMode(iControl);
				}
				catch(Exception e)
				{
					throw new PosControlException(e.Message, (ErrorCode)(-1), e);
				}
				objTransaction.SetStartSetting(m_objPrinterSetting.GetPrinterSetting(iStationIndex));
				m_aobjTransactionPrint[iStationIndex] = objTransaction;
				return;
			}
			BaseTransactionPrint objEnd = m_aobjTransactionPrint[iStationIndex];
			m_aobjTransactionPrint[iStationIndex] = null;
			byte[] abyData = objEnd.GetData();
			if(abyData.Length == 0)
			{
				return;
			}
			BasePrinterSetting objStartSetting = objEnd.GetStartSetting();
			BasePrinterSetting objEndSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			objStartSetting.SetBuffer(true);
			objEndSetting.SetBuffer(false);
			OutputDataStruct objOutputData = new OutputDataStruct();
			objOutputData.SetDataInformation(abyData, objStartSetting, objEndSetting, true);
			try
			{
				SendOutputData(objOutputData, bAsyncMode, true, false);
				SetPrintedData(objEnd.GetStatisticsPrintStruct());
			}
			finally
			{
				objEnd.FlushData();
			}
		}

		/// <summary>
		/// Adds printed data to the open transaction of the station, with the commands that set
		/// the settings it starts with when they differ from where the transaction stands.
		/// </summary>
		protected virtual void AddTransactionData(int iStationIndex, byte[] abyData, BasePrinterSetting objStartSetting, BasePrinterSetting objEndSetting)
		{
			BaseTransactionPrint objTransaction = m_aobjTransactionPrint[iStationIndex];
			BasePrinterSetting objNow = objTransaction.GetPrintSetting();
			if(objNow == null)
			{
				objNow = objTransaction.GetStartSetting();
			}
			long lChanged = objNow.CompareProperties(objStartSetting);
			if(lChanged != 0)
			{
				objTransaction.AppendData(((BaseCommandCreator)m_aobjCommandSetter[iStationIndex]).GetAppendedCommand(lChanged, objStartSetting));
			}
			objTransaction.AppendData(abyData);
			objTransaction.SetPrintSetting(objEndSetting);
			objTransaction.IncrementPrintData(m_objPrintStruct);
		}

		/// <summary>
		/// Prints a logo kept in the device (DirectIO 200): data is the key code, obj may hold
		/// the station ("Receipt", "Slip", ...).
		/// </summary>
		protected virtual void ExecuteFlashBitmap(int iData, object obj)
		{
			CheckOpenClaimEnable();
			int iStationIndex = (obj is int) ? GetStationIndex((int)obj) : BaseStationSetting.RECEIPT;
			if(iData < 1 || iData > 255)
			{
				throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
			}
			byte[] abyCommand = m_aobjCommandSetter[iStationIndex].GetCommandPrintFlashBitmap(iStationIndex, iData, GetLetterQuality(iStationIndex));
			SendOutputCommand(iStationIndex, abyCommand, true, true);
		}

		/// <summary>
		/// Keeps an image in the driver's memory for PrintMemoryBitmap/PrintBitmap by number.
		/// </summary>
		protected virtual bool SetMemoryImage(int iBitmapNumber, int iStationIndex, string strFileName, int iWidth, int iAlignment, ImageCommandStruct objImageCommandStruct)
		{
			ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex, 1);
			AdjustImageStruct(iStationIndex, 1, objImageCommandStruct, objDataStruct);
			try
			{
				byte[] abySetData = m_aobjSetBitmap[iStationIndex].CheckImage(iBitmapNumber, strFileName, iWidth, iAlignment, objDataStruct, objImageCommandStruct);
				if(abySetData == null)
				{
					return false;
				}
				m_aobjSetBitmap[iStationIndex].SetSetBitmap(iBitmapNumber, objImageCommandStruct);
			}
			catch(PrinterImageException e)
			{
				throw new PosControlException(e.GetMessage(), (ErrorCode)e.GetErrorCode(), e.GetErrorCodeExtended(), e);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException(e.GetMessage(), (ErrorCode)e.GetErrorCode());
			}
			return true;
		}

		/// <summary>
		/// Forgets a bitmap set with SetBitmap; with bAllStations the same number goes on every
		/// station that keeps bitmaps.
		/// </summary>
		protected virtual void DeleteBitmap(int iStationIndex, int iBitmapNumber, bool bAllStations)
		{
			for(int i = 0; i < m_aobjSetBitmap.Length; i++)
			{
				if(m_aobjSetBitmap[i] != null && (i == iStationIndex || bAllStations))
				{
					m_aobjSetBitmap[i].DeleteBitmap(iBitmapNumber);
				}
			}
			if(m_objImageCommandControl.GetDownloadBitmapNo() == iBitmapNumber)
			{
				m_objImageCommandControl.SetDownloadBitmapNo(-1);
			}
		}

		/// <summary>
		/// Drops what waits to be written to the device; with bWaitEnd, after the async thread
		/// has stopped writing.
		/// </summary>
		protected virtual void ClearWritingData(bool bWaitEnd)
		{
			if(m_objDataQueue != null)
			{
				m_objDataQueue.RemoveAll(bWaitEnd);
			}
			for(int i = 0; i < m_aobjTransactionPrint.Length; i++)
			{
				if(m_aobjTransactionPrint[i] != null)
				{
					m_aobjTransactionPrint[i].FlushData();
				}
			}
		}
		#endregion

		#region Properties kept up to date
		/// <summary>
		/// Lines from the print head to the cutter, by the receipt's line height and spacing.
		/// </summary>
		protected virtual void UpdateRecLinesToPaperCut()
		{
			int iStationIndex = BaseStationSetting.RECEIPT;
			if(m_objCapStruct == null)
			{
				return;
			}
			int iLine = m_objProperties.GetStnLineSpacing(iStationIndex);
			if(iLine <= 0)
			{
				iLine = m_objProperties.GetStnLineHeight(iStationIndex);
			}
			int iDistance = m_objCapStruct.GetDistanceHeadToCutter(iStationIndex);
			m_objProperties.SetRecLinesToPaperCut(iLine > 0 ? (iDistance + iLine - 1) / iLine : 0);
		}

		/// <summary>
		/// Characters of a sideways line: the page height over the width of a character.
		/// </summary>
		protected virtual void UpdateSidewaysMaxChars(int iStationIndex)
		{
			int iWidth = m_objCapStruct.GetDefaultCharWidth(iStationIndex);
			int iHeight = m_objCapStruct.GetMaxPageHeight(iStationIndex);
			m_objProperties.SetStnSidewaysMaxChars(iWidth > 0 ? iHeight / iWidth : 0, iStationIndex);
		}

		/// <summary>
		/// Sideways lines: the line width over the line spacing.
		/// </summary>
		protected virtual void UpdateSidewaysMaxLines(int iStationIndex)
		{
			int iLine = m_objProperties.GetStnLineSpacing(iStationIndex);
			if(iLine <= 0)
			{
				iLine = m_objProperties.GetStnLineHeight(iStationIndex);
			}
			if(iLine > 0)
			{
				m_objProperties.SetStnSidewaysMaxLines(m_objProperties.GetStnLineWidth(iStationIndex) / iLine, iStationIndex);
			}
		}

		/// <summary>
		/// The international character set (ESC R n) that suits a character set, by the list
		/// SetInternalCharList made; 0 (U.S.A.) for the others.
		/// </summary>
		protected virtual int GetInternalCharConst(int iCharacterSet)
		{
			if(m_objInternalCharList == null || !m_objInternalCharList.ContainsKey(iCharacterSet))
			{
				return 0;
			}
			return (int)m_objInternalCharList[iCharacterSet];
		}

		/// <summary>
		/// The international character sets that the character sets take.
		/// </summary>
		protected virtual void SetInternalCharList()
		{
			AddInternalCharList(932, 0x0008);
			AddInternalCharList(936, 0x000F);
			AddInternalCharList(18030, 0x000F);
		}

		/// <summary>
		/// Adds a character set and the international character set it takes to the list.
		/// </summary>
		protected virtual void AddInternalCharList(int iCharacterSet, int iInternationalCharacter)
		{
			if(m_objInternalCharList == null)
			{
				m_objInternalCharList = new System.Collections.Hashtable();
			}
			m_objInternalCharList[iCharacterSet] = iInternationalCharacter;
		}

		/// <summary>Character sizes of the journal, from its font.</summary>
		protected virtual void SetJrnCharcterFontInfo()
		{
			SetStationCharcterFontInfo(BaseStationSetting.JOURNAL);
		}

		/// <summary>Character sizes of the receipt, from its font.</summary>
		protected virtual void SetRecCharcterFontInfo()
		{
			SetStationCharcterFontInfo(BaseStationSetting.RECEIPT);
		}

		/// <summary>Character sizes of the slip, from its font.</summary>
		protected virtual void SetSlpCharcterFontInfo()
		{
			SetStationCharcterFontInfo(m_iCurrentSlipIndex);
		}

		/// <summary>
		/// Puts the size of the station's current font into its station setting.
		/// </summary>
		protected virtual void SetStationCharcterFontInfo(int iStationIndex)
		{
			if(m_aobjStationSetting[iStationIndex] == null || m_objCapStruct == null)
			{
				return;
			}
			CharacterInformationStruct objFont = m_objCapStruct.GetFontInfo(m_aobjStationSetting[iStationIndex].GetFontIndex(), iStationIndex);
			if(objFont == null)
			{
				return;
			}
			m_aobjStationSetting[iStationIndex].SetCurrentCharHeight(objFont.GetHeight());
			m_aobjStationSetting[iStationIndex].SetCurrentCharWidth(objFont.GetWidth());
			m_aobjStationSetting[iStationIndex].SetCurrentCharAboveBaseLine(m_objCapStruct.GetBaseLineDots(iStationIndex));
			m_aobjStationSetting[iStationIndex].SetCurrent2ByteCharHeight(objFont.GetKanjiHeight());
			m_aobjStationSetting[iStationIndex].SetCurrent2ByteCharWidth(objFont.GetKanjiWidth());
			m_aobjStationSetting[iStationIndex].SetCurrent2ByteCharAboveBaseLine(m_objCapStruct.GetBaseLineDots(iStationIndex));
		}
		#endregion

		#region Events
		/// <summary>
		/// Queues StatusUpdate Idle when FlagWhenIdle is set and nothing waits to be written; the
		/// flag is then cleared.
		/// </summary>
		protected virtual void FireFlagWhenIdleEvent(bool bFlagWhenIdle)
		{
			if(!bFlagWhenIdle || !base.DeviceEnabled)
			{
				return;
			}
			if(m_objDataQueue != null && !m_objDataQueue.IsEmpty())
			{
				return;
			}
			m_objProperties.SetFlagWhenIdle(false);
			QueueEvent(new StatusUpdateEventArgs(PTR_SUE_IDLE));
		}

		/// <summary>
		/// A response the device sent by itself (a DirectIO request's answer) goes to the
		/// application as DirectIOEvent 100 with the byte as its number.
		/// </summary>
		protected virtual void FireResponseEvent(byte byResponse)
		{
			QueueEvent(new DirectIOEventArgs(100, byResponse & 0xFF, null));
		}

		/// <summary>
		/// Keeps the answer to a GS command, which the waiting request reads; the free NV graphics
		/// memory (33h, decimal digits up to the NUL) goes to m_iDownloadFreeSize.
		/// </summary>
		protected virtual void ConvertGSResponse(int iCommand, byte[] abyResponse)
		{
			int iFreeSize;
			if(iCommand == 0x33)
			{
				m_iDownloadFreeSize = int.TryParse(System.Text.Encoding.ASCII.GetString(abyResponse, 2, abyResponse.Length - 3), out iFreeSize) ? iFreeSize : 0;
				return;
			}
			m_abyResponseData = abyResponse;
		}

		/// <summary>
		/// A power change that the port reports: PowerState follows it and, when the application
		/// asked for it, StatusUpdate tells it.
		/// </summary>
		protected virtual void NotifyPowerEvent(PrinterResponseEvent objEvent)
		{
			int iPowerState;
			switch(objEvent.GetResponseInt())
			{
				case 0:
				case 1:
				case 2:
				case 3:
					iPowerState = (int)PowerState.Online;
					break;
				case 4:
					iPowerState = (int)PowerState.OffOffline;
					break;
				default:
					iPowerState = (int)PowerState.Off;
					break;
			}
			if(iPowerState == m_objProperties.GetPowerState())
			{
				return;
			}
			m_objProperties.SetPowerState(iPowerState);
			if(m_objProperties.GetCapPowerReporting() != (int)PowerReporting.None
				&& m_objProperties.GetPowerNotify() == (int)PowerNotification.Enabled)
			{
				QueueEvent(new StatusUpdateEventArgs(iPowerState));
			}
		}
		#endregion

		#region BaseAccessToService
		/// <summary>The command creator of a station.</summary>
		public virtual BaseCommandCreator GetCommandCreator(int iStationIndex)
		{
			return (BaseCommandCreator)m_aobjCommandSetter[iStationIndex];
		}

		/// <summary>
		/// Keeps what the next ErrorEvent reports (ErrorStation, ErrorLevel, ErrorString) and
		/// forgets the response to the last one.
		/// </summary>
		public virtual void SetErrorEventInformation(int iStation, int iLevel, string strErrorString)
		{
			m_objProperties.SetErrorStation(iStation);
			m_objProperties.SetErrorLevel(iLevel);
			m_objProperties.SetErrorString(strErrorString);
			lock(m_objWaitErrorResponse)
			{
				m_iErrorResponse = -1;
			}
		}

		/// <summary>
		/// Queues an event of the output layer for the application; the state is Error while an
		/// output error waits for its answer, Idle once the last queued output has completed.
		/// </summary>
		public virtual void FireOposEvent(object objEvent)
		{
			lock(m_objDataQueue)
			{
				if(objEvent is DeviceErrorEventArgs)
				{
					CommonProperties.State = ControlState.Error;
				}
				else if(objEvent is OutputCompleteEventArgs && m_objDataQueue.IsEmpty())
				{
					CommonProperties.State = ControlState.Idle;
				}
			}
			QueueEvent((EventArgs)objEvent);
		}

		/// <summary>
		/// Waits until the application has answered the ErrorEvent (or Disable cancelled it): Clear
		/// drops the queued output, Retry leaves it queued to be output again.
		/// </summary>
		public virtual void WaitErrorEventResponse()
		{
			int iResponse;
			lock(m_objWaitErrorResponse)
			{
				while(m_iErrorResponse == -1)
				{
					Monitor.Wait(m_objWaitErrorResponse);
				}
				iResponse = m_iErrorResponse;
			}
			lock(m_objDataQueue)
			{
				if(iResponse == (int)ErrorResponse.Clear)
				{
					m_objDataQueue.RemoveAll(true);
				}
				CommonProperties.State = m_objDataQueue.IsEmpty() ? ControlState.Idle : ControlState.Busy;
			}
		}

		/// <summary>The settings the device has now for a station, after the output layer changed them.</summary>
		public virtual void UpdateDeviceSetting(int iStationIndex, BasePrinterSetting objPrinterSetting)
		{
			if(m_objDeviceSetting != null && objPrinterSetting != null)
			{
				m_objDeviceSetting.UpdateStationProperty(objPrinterSetting, iStationIndex);
			}
		}

		/// <summary>
		/// Takes the application's answer to an ErrorEvent (its ErrorResponse) to the waiting output.
		/// </summary>
		protected virtual void TakeErrorResponse(object objSender, DeviceErrorEventArgs objEvent)
		{
			lock(m_objWaitErrorResponse)
			{
				m_iErrorResponse = (int)objEvent.ErrorResponse;
				Monitor.PulseAll(m_objWaitErrorResponse);
			}
		}
		#endregion

		#region Slip
		/// <summary>Throws unless a slip can be asked to be inserted now.</summary>
		protected virtual void CheckBeginInsertionFeasible(int iPrintMethod)
		{
			CheckSlipIdle(1);
		}

		/// <summary>Throws unless an inserted slip can be taken in now.</summary>
		protected virtual void CheckEndInsertionFeasible(int iPrintMethod)
		{
			CheckSlipIdle(1);
		}

		/// <summary>Throws unless the slip can be asked to be removed now.</summary>
		protected virtual void CheckBeginRemovalFeasible(int iPrintMethod)
		{
			CheckSlipIdle(1);
		}

		/// <summary>Throws unless the slip has been removed.</summary>
		protected virtual void CheckEndRemovalFeasible(int iPrintMethod)
		{
			if(!m_objConfirmState.IsRemovalSuccess())
			{
				throw new PosControlException("The slip is not removed.", ErrorCode.Extended, 203);
			}
		}

		/// <summary>
		/// Throws Busy while output waits, or the printer's state error for the station.
		/// </summary>
		protected virtual void CheckSlipIdle(int iStationIndex)
		{
			if(m_objDataQueue != null && !m_objDataQueue.IsEmpty())
			{
				throw new PosControlException("Under asynchronous output.", ErrorCode.Busy);
			}
			try
			{
				m_objConfirmState.ConfirmCondition(iStationIndex);
			}
			catch(IllegalParameterException e)
			{
				throw new PosControlException(e.GetMessage(), (ErrorCode)(-1), e);
			}
			catch(PrinterStateException e)
			{
				throw m_objUPOSExceptionCreator.CreatePosControlException(e, false);
			}
		}

		protected virtual void SendInsertionCommand(int iPrintMethod)
		{
			m_objConfirmState.SetFormControlMode(1);
			SendOutputCommand(m_aobjCommandSetter[1].GetCommandSlipBeginInsertion(), true, true);
		}

		protected virtual void SendLoadingCommand(int iPrintMethod)
		{
			m_objConfirmState.SetFormControlMode(2);
			SendOutputCommand(m_aobjCommandSetter[1].GetCommandSlipEndInsertion(m_iCurrentSlipIndex), true, true);
		}

		protected virtual void SendEjectCommand(int iPrintMethod)
		{
			m_objConfirmState.SetFormControlMode(3);
			SendOutputCommand(m_aobjCommandSetter[1].GetCommandSlipRemove(), true, true);
		}

		protected virtual void SendChangeSideCommand(int iSide)
		{
			SendOutputCommand(m_aobjCommandSetter[1].GetCommandSlipSide(iSide), true, true);
		}

		/// <summary>
		/// Prints what the slip station gathered before its side changes.
		/// </summary>
		protected virtual void SendBufferingData(int iSide)
		{
			if(m_aobjRotatePrint[1] != null)
			{
				ExecuteRotatePrint(1, BasePOSKeywords.PTR_RP_NORMAL, false);
			}
			if(m_aobjTransactionPrint[1] != null)
			{
				ExecuteTransactionPrint(1, 12, false);
			}
		}

		/// <summary>Stops waiting for a slip and lets the device go back.</summary>
		protected virtual void CancelInsertion()
		{
			try
			{
				SendOutputCommand(m_aobjCommandSetter[1].GetCommandSlipCancelInsertion(), true, true);
			}
			finally
			{
				m_objConfirmState.SetFormControlMode(-1);
			}
		}

		/// <summary>Waits until a slip is inserted (the slip is no longer empty).</summary>
		protected virtual void WaitInsertion(int iTimeout)
		{
			if(!WaitSlip(iTimeout, true))
			{
				CancelInsertion();
				throw new PosControlException("The slip was not inserted.", ErrorCode.Timeout);
			}
		}

		/// <summary>Waits until the inserted slip is taken in.</summary>
		protected virtual void WaitLoading(int iPrintMethod, int iTimeout)
		{
			if(!WaitSlip(iTimeout, true))
			{
				throw new PosControlException("The slip was not taken in.", ErrorCode.Timeout);
			}
			m_objConfirmState.SetFormControlMode(-1);
		}

		/// <summary>Waits until the slip is removed (the slip is empty again).</summary>
		protected virtual void WaitRemoval(int iTimeout)
		{
			bool bRemoved = WaitSlip(iTimeout, false);
			m_objConfirmState.SetFormControlMode(-1);
			if(!bRemoved)
			{
				throw new PosControlException("The slip was not removed.", ErrorCode.Timeout);
			}
		}

		/// <summary>Waits until the slip side changes.</summary>
		protected virtual void WaitChangeSide(int iTimeout)
		{
			int iSide = m_objProperties.GetSlpPrintSide();
			long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + iTimeout;
			while(((BaseSlipState)m_objConfirmState).GetPrintSide() == iSide)
			{
				if(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond >= lEnd)
				{
					throw new PosControlException("The print side did not change.", ErrorCode.Timeout);
				}
				Thread.Sleep(WAIT_POLL_INTERVAL);
			}
			m_objProperties.SetSlpPrintSide(((BaseSlipState)m_objConfirmState).GetPrintSide());
		}

		/// <summary>
		/// Polls the slip's paper state until it holds paper (bPaper) or not; false on timeout
		/// (-1 waits for ever).
		/// </summary>
		protected virtual bool WaitSlip(int iTimeout, bool bPaper)
		{
			long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + iTimeout;
			while(true)
			{
				if(m_bCancelSlip)
				{
					return false;
				}
				bool bEmpty = m_objConfirmState.GetPrinterPropStruct().GetPaperState(1) != 0;
				if(bEmpty != bPaper)
				{
					return true;
				}
				if(iTimeout != -1 && DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond >= lEnd)
				{
					return false;
				}
				Thread.Sleep(WAIT_POLL_INTERVAL);
			}
		}
		#endregion
	}
}
