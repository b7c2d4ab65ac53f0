/*
 * Reads the printer service's settings from the configuration entry (m_objEntry) into m_iXml…,
 * m_bXml… and m_strXml… fields, resolves helper class and assembly names from the parsed device
 * tree, and creates and deletes the communication port. It also builds firmware download data from
 * the per-station image setters and counts printer errors once per error bit. The calls have a
 * required order: CreateUPOSEntry must set m_objEntry first. InitializeServiceSetting then
 * supplies the config file name, physical device name, OutputCompleteType and OutputErrorOption
 * that InitializeClassSetting and its Get…ClassName methods depend on. Index 0, 1 and 2 in the
 * per-station arrays follow the Rec, Slp and Jrn key prefixes used throughout.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;
using Opos;
using Opos.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using com.privato.pos.comm;
using com.privato.uposcommon.util;
using com.privato.uposcommon;
using PosControlException = Microsoft.PointOfService.PosControlException;
using ErrorCode = Microsoft.PointOfService.ErrorCode;

namespace com.privato.upos.pntr
{
	public abstract partial class CommonPrinterService : PosPrinterShimBasic, io.BaseAccessToService, CheckHealthCallback,
						BaseConfigProperties, firm.BaseNotifyFirmProcess, firm.BaseFirmEventListener, Service.com.privato.upos.BaseGetConfirmState
	{
		
		//--------------------------------------------------------------
		//	initialize settings of xml
		//--------------------------------------------------------------
		
		/**
		 * Initialize setting value of XML file.
		 * 
		 */
		protected virtual void InitializeServiceSetting()
		{
			//Set default value at before setting. 
			m_iXmlPortType						= 0;				// "PortType"
			// Defaults are assigned before any reads, so an optional key whose read throws below
			// keeps this value; the firmware keys also restore the same default in their own catch
			// blocks.
			m_iXmlInitializeResponseTimeout	= 1000;											// "InitializeResponseTimeout"
			m_iXmlMemorySwitch					= 0;			// "MemorySwitch"
			m_iXmlOutputErrorOption				= 0;		// "OutputErrorOption"
			m_iXmlOutputCompleteType				= 2;		// "OutputCompleteType"
			m_iXmlAsyncProcessingSize				= 2;			// "AsyncProcessingSize"
			m_iXmlTwoByteCharacter				= 0;		// "TwoByteCharacter"
			m_iXmlRecPaperSize					= 80;			// "RecPaperSize"
			m_bXmlTwoColor						= false;				// "TwoColor"
			m_rgbXmlCustom1Color				= 0;					// "Custom1Color"
			m_iXmlHalftone						= 0;						// "Halftone"
			m_strXmlRecCharactersPerLine			= "";	// "RecCharactersPerLine"
			m_strXmlSlipCharactersPerLine			= "";	// "SlipCharactersPerLine"
			m_bXmlUsedNVRAM						= false;										// "UsedNVRAM"
			m_iXmlNVRAMLevel						= 1;				// "NVRAMControlLevel"
			m_bXmlSlpReverseEject					= false;			// "SlpReverseEject"
			m_bXmlUsedInterCharacterSet			= false;		// "UsedInterCharacterSet"
			m_lXmlTransmitTimeout					= 30000L;			// "PrinterTransmitTimeout"
			m_bXmlSupportStats					= false;			// "SupportStatistics" 
			m_iXmlInitThreadTime					= 1000;		// "InitializeThreadTime"
			m_bXmlSupportFirmware					= false;		// "SupportFirmware"
			m_iXmlFirmProgressRange				= 10;			// "FirmProgressRange"
			m_bXmlFirmRecordLog					= true;				// "FirmRecordLog"
			m_bXmlFirmNotifyAllProgressEvents		= true;			// "FirmNotifyAllProgressEvents"
			m_strXmlFirmLogFileName				= "Firmware.log";			// "FirmLogFileName"
			m_iXmlFirmLogFileSize					= 1000;			// "FirmLogFileSize"
			m_bXmlSupportBuzzer					= false;			// "SupportBuzzer"

			//BarcodeMinimumModuleElement
			Array.Clear(m_aiBarcodeMinimumModuleElement, 0, m_aiBarcodeMinimumModuleElement.Length);


			//Timout Information
			try{
				// This key is optional and has no entry in the defaults block, so when the read
				// fails the field keeps whatever value it already held.
				m_iXMLDirectIOEventTimeout = m_objEntry.GetIntValue("DirectIOEventTimeout");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//ConfigurationFile
			try{
				// This key is required because InitializeClassSetting parses this file. Any
				// failure, including a null m_objEntry left by CreateUPOSEntry, becomes NoService.
				m_strXmlConfigFile = m_objEntry.GetStringValue("ConfigurationFile");
			}
			catch(Exception)
			{
				throw new PosControlException("The information is not described in XML.", 
					ErrorCode.NoService);
			}

			//PhysicalPrinterName
			try{
				// This key is required because its value is the key used to load and look up the
				// device tree in InitializeClassSetting.
				m_strPhysicalDeviceName = m_objEntry.GetStringValue("PhysicalPrinterName");
			}
			catch(Exception)
			{
				throw new PosControlException("The information is not described in XML.", 
					ErrorCode.NoService);
			}

			//PortType
			try{
				// Unlike the other integer keys, PortType is required, so the default of 0 only
				// survives if this read succeeds with 0.
				m_iXmlPortType = m_objEntry.GetIntValue("PortType");
			}
			catch(Exception)
			{
				throw new PosControlException("The information is not described in XML.", 
					ErrorCode.NoService);
			}
			// Port types 3 and 5 turn buzzer support on. Nothing in this file sets
			// m_bSupportBuzzer back to false, so a true value from an earlier call stays set.
			if((m_iXmlPortType == 3)
				||(m_iXmlPortType == 5))
			{
				m_bSupportBuzzer = true;
			}

			//InitializeResponseTimeout
			try{
				// From here on, a missing or unreadable optional key leaves the default assigned
				// above.
				m_iXmlInitializeResponseTimeout = m_objEntry.GetIntValue("InitializeResponseTimeout");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//MemorySwitch
			try{
				m_iXmlMemorySwitch = m_objEntry.GetIntValue("MemorySwitch");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//OutputErrorOption
			try{
				m_iXmlOutputErrorOption = m_objEntry.GetIntValue("OutputErrorOption");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//OutputCompleteType
			try{
				m_iXmlOutputCompleteType = m_objEntry.GetIntValue("OutputCompleteType");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//AsyncProcessingSize
			if(m_iXmlOutputCompleteType == 2)
			{
				try{
					// AsyncProcessingSize is read only for OutputCompleteType 2. For any other
					// type it is forced to 1, so OutputCompleteType 1 gives a size of 1 whatever
					// the XML says.
					m_iXmlAsyncProcessingSize = m_objEntry.GetIntValue("AsyncProcessingSize");
				}
				catch(Exception)
				{
					// A missing key under OutputCompleteType 2 falls back to the same default of
					// 2.
					m_iXmlAsyncProcessingSize = 2;
				}
			}
			else
			{
				m_iXmlAsyncProcessingSize = 1;
			}

			//TwoByteCharacter
			try{
				m_iXmlTwoByteCharacter = m_objEntry.GetIntValue("TwoByteCharacter");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//RecPaperSize
			try{
				m_iXmlRecPaperSize = m_objEntry.GetIntValue("RecPaperSize");
			}
			catch(Exception)
			{
				// Do nothing. 
			}


			//TwoColor & Custom1Color
			try{
				m_bXmlTwoColor = m_objEntry.GetBooleanValue("TwoColor");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			// Custom1Color is only consulted for two-colour printers; otherwise the colour is
			// forced to 0.
			if(m_bXmlTwoColor == true)
			{
				string	sWork;
				try{
					sWork = m_objEntry.GetStringValue("Custom1Color");
					// Substring drops the first two characters whatever they are, then the rest is
					// parsed as hex, e.g. "0x00FF00" gives "00FF00", which is 65280. A value
					// shorter than two characters or one with non-hex digits throws and takes the
					// fallback below.
					m_rgbXmlCustom1Color = Int32.Parse(sWork.Substring("0x".Length), NumberStyles.AllowHexSpecifier);
				}
				catch(Exception)
				{
					// This fallback is used both when the key is missing and when the value cannot
					// be parsed.
					m_rgbXmlCustom1Color = 0xFF0000;
				}
			}
			else
			{
				m_rgbXmlCustom1Color = 0;
			}

			//Halftone
			try{
				m_iXmlHalftone = m_objEntry.GetIntValue("Halftone");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//RecCharactersPerLine
			try{
				// The characters-per-line values stay as strings and remain "" when absent.
				m_strXmlRecCharactersPerLine = m_objEntry.GetStringValue(
										"RecCharactersPerLine");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//SlipCharactersPerLine
			try{
				m_strXmlSlipCharactersPerLine = m_objEntry.GetStringValue(
										"SlipCharactersPerLine");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//RecLineSpacing
			try{
				// The line spacing fields have no default in the block above, so a missing key
				// leaves the value from before this call.
				m_iXmlRecLineSpacing = m_objEntry.GetIntValue(
													"RecLineSpacing");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//SlipLineSpacing
			try{
				m_iXmlSlipLineSpacing = m_objEntry.GetIntValue(
													"SlipLineSpacing");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//UsedNVRAM
			try{
				// UsedNVRAM decides whether NVRAMControlLevel is read at all.
				m_bXmlUsedNVRAM = m_objEntry.GetBooleanValue("UsedNVRAM");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//NVRAMControlLevel
			if (m_bXmlUsedNVRAM == true)
			{
				try{
					// The level comes from XML only when NVRAM is used; in every other case,
					// including a failed read, it is 1.
					m_iXmlNVRAMLevel = m_objEntry.GetIntValue(
										"NVRAMControlLevel");
				}
				catch(Exception)
				{
					m_iXmlNVRAMLevel = 1;
				}
			}
			else
			{
				m_iXmlNVRAMLevel = 1;
			}

			//SlpReverseEject
			try{
				m_bXmlSlpReverseEject = m_objEntry.GetBooleanValue(
										"SlpReverseEject");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//UsedInterCharacterSet
			try{
				m_bXmlUsedInterCharacterSet = m_objEntry.GetBooleanValue(
										"UsedInterCharacterSet");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//PrinterTransmitTimeout
			try{
				// This is read as a long, with 30000 kept when the key is absent.
				m_lXmlTransmitTimeout = m_objEntry.GetLongValue("PrinterTransmitTimeout");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//SupportStatistics
			try{
				m_bXmlSupportStats = m_objEntry.GetBooleanValue("SupportStatistics");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//InitializeThreadTime
			try{
				m_iXmlInitThreadTime = m_objEntry.GetIntValue("InitializeThreadTime");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			//POSPrinterSlpClampTime
			try{
				// The station-specific clamp time is preferred, with DefaultSlpClampTime as the
				// fallback. If both are missing, the field keeps its earlier value.
				m_iXmlSlipClampTime = m_objEntry.GetIntValue("POSPrinterSlpClampTime");
			}
			catch(Exception)
			{
				try{
					m_iXmlSlipClampTime = m_objEntry.GetIntValue("DefaultSlpClampTime");
				}
				catch(Exception)
				{
					// Do nothing. 
				}
			}

			//SupportFirmware
			try{
				// The capability flag copies this value right after the read, but
				// GetFirmwareClassName may later clear the capability again if no firmware class
				// is configured.
				m_bXmlSupportFirmware = m_objEntry.GetBooleanValue("SupportFirmware");
			}
			catch(Exception)
			{
				m_bXmlSupportFirmware = false;
			}

			//CapFirmwareSupport
			m_bCapFirmwareSupport = m_bXmlSupportFirmware;

			//FirmProgressRange
			try{
				// This and each following firmware key reassigns its default explicitly on
				// failure, matching the defaults block.
				m_iXmlFirmProgressRange = m_objEntry.GetIntValue("FirmProgressRange");
			}
			catch(Exception)
			{
				m_iXmlFirmProgressRange = 10;
			}

			//FirmRecordLog
			try{
				m_bXmlFirmRecordLog = m_objEntry.GetBooleanValue("FirmRecordLog");
			}
			catch(Exception)
			{
				m_bXmlFirmRecordLog = true;
			}

			//FirmNotifyAllProgressEvents
			try{
				m_bXmlFirmNotifyAllProgressEvents = m_objEntry.GetBooleanValue("FirmNotifyAllProgressEvents");
			}
			catch(Exception)
			{
				m_bXmlFirmNotifyAllProgressEvents = true;
			}

			//FirmLogFileName
			try{
				m_strXmlFirmLogFileName = m_objEntry.GetStringValue("FirmLogFileName");
			}
			catch(Exception)
			{
				m_strXmlFirmLogFileName = "Firmware.log";
			}

			//FirmLogFileSize
			try{
				m_iXmlFirmLogFileSize = m_objEntry.GetIntValue("FirmLogFileSize");
			}
			catch(Exception)
			{
				m_iXmlFirmLogFileSize = 1000;
			}

			//OutputBufferSize
			try{
				// OutputBufferSize has no default here; a failed read leaves it unchanged.
				m_iXmlOutputBufferSize = m_objEntry.GetIntValue("OutputBufferSize");
			}
			catch(Exception)
			{
				// Do nothing. 
			}

			// SupportBuzzer
			try{
				m_bXmlSupportBuzzer = m_objEntry.GetBooleanValue("SupportBuzzer");
			}
			catch(Exception)
			{
				// Do nothing. 
			}
			// SupportBuzzer can only turn support on. A false value does not undo the PortType 3
			// or 5 result above.
			if(m_bXmlSupportBuzzer == true){
				m_bSupportBuzzer = true;
			}

			// JrnBarcodeMinimumModuleElement			
			int iPid = 2;
			try{
				// The array needs at least three slots: index 2 is journal, 0 is receipt and 1 is
				// slip. A missing key stores 0, the same value Array.Clear set.
				m_aiBarcodeMinimumModuleElement[iPid] = m_objEntry.GetIntValue("JrnBarcodeMinimumModuleElement");
			}
			catch(Exception)
			{
				m_aiBarcodeMinimumModuleElement[iPid] = 0;
			}

			// RecBarcodeMinimumModuleElement
			iPid = 0;
			try{
				m_aiBarcodeMinimumModuleElement[iPid] = m_objEntry.GetIntValue("RecBarcodeMinimumModuleElement");
			}
			catch(Exception)
			{
				m_aiBarcodeMinimumModuleElement[iPid] = 0;
			}

			// SlpBarcodeMinimumModuleElement
			iPid = 1;
			try{
				m_aiBarcodeMinimumModuleElement[iPid] = m_objEntry.GetIntValue("SlpBarcodeMinimumModuleElement");
			}
			catch(Exception)
			{
				m_aiBarcodeMinimumModuleElement[iPid] = 0;
			}

		}
		
		//--------------------------------------------------------------
		//	load xml file and check xml file.
		//--------------------------------------------------------------
		
		/**
		 * Initialize setting by class name description of XML file. 
		 * @throws PosControlException 
		 */
		protected virtual void InitializeClassSetting()
		{
			// This must run after InitializeServiceSetting, because it uses m_strXmlConfigFile and
			// m_strPhysicalDeviceName.
			try{
				// The parser is built once and cached. On later calls ExecuteParser and
				// LoadDeviceTree are skipped, and the tree already loaded is reused even if the
				// file name has changed.
				if(m_objXMLParser == null)
				{
					// Analyze configuration file of XML
					com.privato.uposcommon.util.XML.XMLParser.ExecuteParser(m_strXmlConfigFile);
					
					//load xml file
					m_objXMLParser = new com.privato.uposcommon.util.XML.XMLParser();
					m_objXMLParser.LoadDeviceTree(m_strPhysicalDeviceName);
				}
				if(m_objXMLDeviceInfo == null)
				{
					// Device info is cached the same way, so a second call does not look the
					// device up again.
					m_objXMLDeviceInfo = m_objXMLParser.GetDeviceInfo(m_strPhysicalDeviceName);
				}

				//get class name
				GetIOClassName();
				// Each Get…ClassName reads m_objXMLDeviceInfo. The first PosControlException stops
				// the rest, so later class names stay unset.
				GetInitClassName();
				GetStateClassName();
				GetCommandClassName();
				GetImageClassName();
				GetBarCodeClassName();
				GetStatisticsClassName();
				GetFirmwareClassName();
			}
			catch(PosControlException ex)
			{
				// A PosControlException from the getters passes through, so its own error code
				// (NoService or -1) reaches the caller.
				throw ex;
			}
			catch(Exception ex)
			{
				// Any other failure, such as a parse or device-tree error, is reported as
				// NoService.
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService, 0, ex);
			}
		}


		/**
		 * Get I/O classes. 
		 * @throws PosControlException 
		 */
		protected virtual void GetIOClassName()
		{
			try{
				// The response analyzer class is read unconditionally and checked for emptiness
				// further down.
				m_strXmlResAnalyzeClass = m_objXMLDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzer");
				m_strXmlResAnalyzeClassAssem = m_objXMLDeviceInfo.GetValue("PrinterIO", "ResponseAnalyzerAssem");
				// OutputCompleteType selects the output and async-thread class pair. A value of 2
				// uses the EndPrint… keys, and any other value, e.g. 0 or 1, uses the Transmit…
				// keys.
				if(m_iXmlOutputCompleteType == 2)
				{
					m_strXmlOutputClass = m_objXMLDeviceInfo.GetValue("PrinterIO", "EndPrintOutput");
					m_strXmlOutputClassAssem = m_objXMLDeviceInfo.GetValue("PrinterIO", "EndPrintOutputAssem");
					m_strXmlAsyncThreadClass = m_objXMLDeviceInfo.GetValue("PrinterIO", "EndPrintAsyncThread");
					m_strXmlAsyncThreadClassAssem = m_objXMLDeviceInfo.GetValue("PrinterIO", "EndPrintAsyncThreadAssem");
				}
				else
				{
					m_strXmlOutputClass = m_objXMLDeviceInfo.GetValue("PrinterIO", "TransmitOutput");
					m_strXmlOutputClassAssem = m_objXMLDeviceInfo.GetValue("PrinterIO", "TransmitOutputAssem");
					m_strXmlAsyncThreadClass = m_objXMLDeviceInfo.GetValue("PrinterIO", "TransmitAsyncThread");
					m_strXmlAsyncThreadClassAssem = m_objXMLDeviceInfo.GetValue("PrinterIO", "TransmitAsyncThreadAssem");
				}

				// The exception creator key is picked from two flags. m_iXmlJposCompatible 0
				// selects Upos…, any other value Opos…. OutputErrorOption 0 selects the plain key
				// and any other value the …Option key. That gives four possible keys.
				m_strXmlExceptionClass = null;
				if(m_iXmlJposCompatible == 0)
				{
					if(m_iXmlOutputErrorOption == 0)
					{
						m_strXmlExceptionClass = m_objXMLDeviceInfo.GetValue("PrinterCommon", "UposException");
						m_strXmlExceptionClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommon", "UposExceptionAssem");
					}
					else
					{
						m_strXmlExceptionClass = m_objXMLDeviceInfo.GetValue("PrinterCommon", "UposExceptionOption");
						m_strXmlExceptionClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommon", "UposExceptionOptionAssem");
					}
				}
				else
				{
					if(m_iXmlOutputErrorOption == 0)
					{
						m_strXmlExceptionClass = m_objXMLDeviceInfo.GetValue("PrinterCommon", "OposException");
						m_strXmlExceptionClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommon", "OposExceptionAssem");
					}
					else
					{
						m_strXmlExceptionClass = m_objXMLDeviceInfo.GetValue("PrinterCommon", "OposExceptionOption");
						m_strXmlExceptionClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommon", "OposExceptionOptionAssem");
					}
				}

				// An empty name gives NoService. A null name would throw NullReferenceException
				// instead, which the outer catch reports with error code -1.
				if(m_strXmlResAnalyzeClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}

				if(m_strXmlOutputClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}

				if(m_strXmlAsyncThreadClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}

				if(m_strXmlExceptionClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}
				
				try{
					// Creation or cast failures are swallowed so that the fallback below applies.
					// If a creator already exists from an earlier call, it is kept rather than
					// replaced.
					m_objUPOSExceptionCreator = (BaseUPOSExceptionCreator)CreateInstance(m_strXmlExceptionClass, m_strXmlExceptionClassAssem);
				}
				catch(Exception)
				{
					// do nothing
				}
				if(m_objUPOSExceptionCreator == null)
				{
					// The built-in creator is used when the configured class cannot be created.
					m_objUPOSExceptionCreator = new CommonUPOSExceptionCreator();
				}
			}
			catch(PosControlException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				// Failures other than PosControlException, such as a missing section, are reported
				// with error code -1 and the method name as the message.
				throw new PosControlException("GetIOClassName",
					(ErrorCode)(-1), ex);
			}
		}


		/**
		 * Get a initialization class. 
		 * @throws PosControlException 
		 */
		protected virtual void GetInitClassName()
		{
			try{
				// The initialization class is required; an empty name gives NoService.
				m_strXmlInitClass = m_objXMLDeviceInfo.GetValue("PrinterInitialize", "PrinterInitialization");
				m_strXmlInitClassAssem = m_objXMLDeviceInfo.GetValue("PrinterInitialize", "PrinterInitializationAssem");
				if(m_strXmlInitClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}
			}
			catch(PosControlException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw new PosControlException("GetInitClassName", 
					(ErrorCode)(-1), ex);
			}
		}


		/**
		 * Get a control class of printer state. 
		 * 
		 */
		protected virtual void GetStateClassName()
		{
		}


		/**
		 * Get plural command classes. 
		 * @throws PosControlException 
		 */
		protected virtual void GetCommandClassName()
		{
			// load all command class
			try{
				// First try a shared set of command classes used for all stations. Only the first
				// four names must be non-empty; the page mode name is optional at this level.
				m_strXmlCmdSetClass = m_objXMLDeviceInfo.GetValue("PrinterCommand", "CommandSetter");
				m_strXmlNormalClass = m_objXMLDeviceInfo.GetValue("PrinterCommand", "NormalCommandCreator");
				m_strXmlTransClass = m_objXMLDeviceInfo.GetValue("PrinterCommand", "TransactionCommandCreator");
				m_strXmlRotateClass = m_objXMLDeviceInfo.GetValue("PrinterCommand", "RotateCommandCreator");
				m_strXmlPageModeClass = m_objXMLDeviceInfo.GetValue("PrinterCommand", "PageModeCommandCreator");
				
				if( m_strXmlCmdSetClass.Length == 0
					|| m_strXmlNormalClass.Length == 0
					|| m_strXmlTransClass.Length == 0
					|| m_strXmlRotateClass.Length == 0
					)
				{
					// If any one of the four is empty, all four are set to null. That null is what
					// switches on the per-station lookup below. The shared page mode name is left
					// as read.
					m_strXmlCmdSetClass = null;
					m_strXmlNormalClass = null;
					m_strXmlTransClass = null;
					m_strXmlRotateClass = null;
				}
				else
				{
					// Assembly names are read only when the shared set is complete.
					m_strXmlCmdSetClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommand", "CommandSetterAssem");
					m_strXmlNormalClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommand", "NormalCommandCreatorAssem");
					m_strXmlTransClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommand", "TransactionCommandCreatorAssem");
					m_strXmlRotateClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommand", "RotateCommandCreatorAssem");
					m_strXmlPageModeClassAssem = m_objXMLDeviceInfo.GetValue("PrinterCommand", "PageModeCommandCreatorAssem");
				}
			}
			catch(Exception e)
			{
				// Every failure here, including a missing section, is reported with error code -1.
				throw new PosControlException("GetCommandClassName All", (ErrorCode)(-1), e);
			}

			// Per-station lookup runs only when the shared set was incomplete.
			if(m_strXmlCmdSetClass == null)
			{
				try{
					// Per station, all five names, including page mode, are required. If any one
					// is empty, the whole station is blanked to "" so that it counts as
					// unconfigured.
					m_astrXmlCmdSetClass[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnCommandSetter");
					m_astrXmlNormalClass[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnNormalCommandCreator");
					m_astrXmlTransClass[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnTransactionCommandCreator");
					m_astrXmlRotateClass[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnRotateCommandCreator");
					m_astrXmlPageModeClass[2]= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnPageModeCommandCreator");
					
					if( m_astrXmlCmdSetClass[2].Length == 0 
						|| m_astrXmlNormalClass[2].Length == 0
						|| m_astrXmlTransClass[2].Length == 0
						|| m_astrXmlRotateClass[2].Length == 0
						|| m_astrXmlPageModeClass[2].Length == 0 )
					{
						m_astrXmlCmdSetClass[2]	= "";
						m_astrXmlNormalClass[2]	= "";
						m_astrXmlTransClass[2]	= "";
						m_astrXmlRotateClass[2]	= "";
						m_astrXmlPageModeClass[2]= "";
					}
				}
				catch(Exception e)
				{
					throw new PosControlException("GetCommandClassName Journal", (ErrorCode)(-1), e);
				}

				try{
					// The receipt station uses slot 0 and the same all-or-nothing rule as the
					// journal.
					m_astrXmlCmdSetClass[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecCommandSetter");
					m_astrXmlNormalClass[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecNormalCommandCreator");
					m_astrXmlTransClass[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecTransactionCommandCreator");
					m_astrXmlRotateClass[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecRotateCommandCreator");
					m_astrXmlPageModeClass[0] = m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecPageModeCommandCreator");
					
					if( m_astrXmlCmdSetClass[0].Length == 0
						|| m_astrXmlNormalClass[0].Length == 0 
						|| m_astrXmlTransClass[0].Length == 0
						|| m_astrXmlRotateClass[0].Length == 0 
						|| m_astrXmlPageModeClass[0].Length == 0 )
					{
						m_astrXmlCmdSetClass[0]		= "";
						m_astrXmlNormalClass[0]		= "";
						m_astrXmlTransClass[0]		= "";
						m_astrXmlRotateClass[0]		= "";
						m_astrXmlPageModeClass[0]	= "";
					}
				}
				catch(Exception e)
				{
					throw new PosControlException("GetCommandClassName Receipt", (ErrorCode)(-1), e);
				}

				try{
					// The slip station uses slot 1 under the same rule.
					m_astrXmlCmdSetClass[1]		= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpCommandSetter");
					m_astrXmlNormalClass[1]		= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpNormalCommandCreator");
					m_astrXmlTransClass[1]		= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpTransactionCommandCreator");
					m_astrXmlRotateClass[1]		= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpRotateCommandCreator");
					m_astrXmlPageModeClass[1]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpPageModeCommandCreator");
					
					if( m_astrXmlCmdSetClass[1].Length == 0
						|| m_astrXmlNormalClass[1].Length == 0
						|| m_astrXmlTransClass[1].Length == 0
						|| m_astrXmlRotateClass[1].Length == 0
						|| m_astrXmlPageModeClass[1].Length == 0 )
					{
						m_astrXmlCmdSetClass[1]	= "";
						m_astrXmlNormalClass[1]	= "";
						m_astrXmlTransClass[1]	= "";
						m_astrXmlRotateClass[1]	= "";
						m_astrXmlPageModeClass[1]= "";
					}
				}
				catch(Exception e)
				{
					throw new PosControlException("GetCommandClassName Slip", (ErrorCode)(-1), e);
				}
				
				// This fires only if all three setter names are null. A null GetValue result would
				// already have thrown at the Length checks above and been reported as a station
				// error.
				if( m_astrXmlCmdSetClass[2] == null
					&& m_astrXmlCmdSetClass[0] == null
					&& m_astrXmlCmdSetClass[1] == null)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}
				// At least one station must be fully configured. For example, a complete receipt
				// set with journal and slip blanked passes; three blanked stations give NoService.
				if( m_astrXmlCmdSetClass[2].Length == 0
					&& m_astrXmlCmdSetClass[0].Length == 0
					&& m_astrXmlCmdSetClass[1].Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}

				try{
					// Assembly names are read for all three stations. An IllegalParameterException
					// stops the reads at that point and leaves the remaining assembly names
					// unassigned. Other exceptions propagate without being wrapped.
					m_astrXmlCmdSetClassAssem[2] = m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnCommandSetterAssem");
					m_astrXmlNormalClassAssem[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnNormalCommandCreatorAssem");
					m_astrXmlTransClassAssem[2] = m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnTransactionCommandCreatorAssem");
					m_astrXmlRotateClassAssem[2]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnRotateCommandCreatorAssem");
					m_astrXmlPageModeClassAssem[2] = m_objXMLDeviceInfo.GetValue("PrinterCommand", "JrnPageModeCommandCreatorAssem");

					m_astrXmlCmdSetClassAssem[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecCommandSetterAssem");
					m_astrXmlNormalClassAssem[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecNormalCommandCreatorAssem");
					m_astrXmlTransClassAssem[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecTransactionCommandCreatorAssem");
					m_astrXmlRotateClassAssem[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecRotateCommandCreatorAssem");
					m_astrXmlPageModeClassAssem[0]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "RecPageModeCommandCreatorAssem");

					m_astrXmlCmdSetClassAssem[1]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpCommandSetterAssem");
					m_astrXmlNormalClassAssem[1]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpNormalCommandCreatorAssem");
					m_astrXmlTransClassAssem[1]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpTransactionCommandCreatorAssem");
					m_astrXmlRotateClassAssem[1]	= m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpRotateCommandCreatorAssem");
					m_astrXmlPageModeClassAssem[1] = m_objXMLDeviceInfo.GetValue("PrinterCommand", "SlpPageModeCommandCreatorAssem");
				}
				catch(IllegalParameterException)
				{
					// Do nothing.
				}
			}
		}


		/**
		 * Get a management class of image. 
		 * 
		 */
		protected virtual void GetImageClassName()
		{
		}


		/**
		 * Get control classes of barcode & two-dimensional code.  
		 * 
		 */
		protected virtual void GetBarCodeClassName()
		{
		}


		/**
		 * Get a management class of statistics.
		 * @throws PosControlException 
		 * 
		 */
		protected virtual void GetStatisticsClassName()
		{
			try{
				// The statistics class is required; an empty name gives NoService.
				m_strXmlStatisticsClass = m_objXMLDeviceInfo.GetValue("Common", "Statistics");
				m_strXmlStatisticsClassAssem = m_objXMLDeviceInfo.GetValue("Common", "StatisticsAssem");
				if(m_strXmlStatisticsClass.Length == 0)
				{
					throw new PosControlException("The information is not described in XML.",
						ErrorCode.NoService);
				}
			}
			catch(PosControlException ex)
			{
				throw ex;
			}
			catch(Exception ex)
			{
				throw new PosControlException("GetStatisticsClassName", 
					(ErrorCode)(-1), ex);
			}
		}


		/**
		 * Get a management class of firmware. 
		 * @throws PosControlException 
		 */
		protected virtual void GetFirmwareClassName()
		{
			try{
				// The firmware class is optional, so only lookup failures are errors here.
				m_strXmlFirmwareClass = m_objXMLDeviceInfo.GetValue("Common", "Firmware");
				m_strXmlFirmwareClassAssem = m_objXMLDeviceInfo.GetValue("Common", "FirmwareAssem");
			}
			catch(Exception ex)
			{
				throw new PosControlException("GetFirmwareClassName", 
					(ErrorCode)(-1), ex);
			}

			// Without a firmware class, the firmware capability is cleared even when
			// SupportFirmware was true.
			if(m_strXmlFirmwareClass.Length == 0)
			{
				m_bCapFirmwareSupport = false;
			}
		}



		//--------------------------------------------------------------
		//	management of instance.
		//--------------------------------------------------------------
	
		/**
		 * Generate a communication instance. 
		 * @throws PosControlException 
		 */
		protected virtual void CreateCommInstance()
		{
			try{
				// The port settings are built from the same entry that InitializeServiceSetting
				// read, so m_objEntry must be set. The factory then creates the port from those
				// settings.
				m_objPortInitStruct = CommHelper.GetIoStruct(m_objEntry);
				m_objPort = PortControlFactory.CreateInstance(m_objPortInitStruct);
			}
			catch(Exception ex)
			{
				throw new PosControlException("The information is not described in XML.",
					ErrorCode.NoService, ex);
			}
			
			// A factory that returns null without throwing is also reported as NoService.
			if(m_objPort == null)
			{
				throw new PosControlException("Could not create an instance.",
					ErrorCode.NoService);
			}
		}


		/**
		 * Delete a communication instance. 
		 * @throws PosControlException 
		 */
		protected virtual void DeleteCommInstance()
		{
			// The factory releases by the init struct, so the struct must still be set whenever a
			// port exists. Both fields are nulled afterwards, so a second call only clears fields
			// that are already null.
			if(m_objPort != null)
			{
				PortControlFactory.DeleteInstance(m_objPortInitStruct);
			}
			
			m_objPort = null;
			m_objPortInitStruct = null;
		}


		//--------------------------------------------------------------
		//	manage UPOSEntry.
		//--------------------------------------------------------------

		/**
		 * Generate UposEntry. 
		 * 
		 * @param objProperties BaseConfigProperties
		 */
		protected void CreateUPOSEntry(BaseConfigProperties objProperties)
		{
			//create entry
			m_objEntry = new UPOSEntry();
			try{
				// If the properties are rejected, m_objEntry ends up null rather than half-built.
				// The required reads in InitializeServiceSetting then fail with NoService.
				m_objEntry.CreateEntry(objProperties);
			}
			catch(IllegalParameterException)
			{
				m_objEntry = null;
			}
		}
		

		//--------------------------------------------------------------
		//	create a command to be used at the time of firmware update.
		//--------------------------------------------------------------
		
		/**
		 * Get data to download to a printer. 
		 * 
		 */
		protected virtual byte[] GetDownloadImageData()
		{
			// For each station that has a bitmap setter, image slots 1 to 20 are scanned. For each
			// slot of type 257, 289 or 290, the station's select-sheet command is written followed
			// by that slot's setting data. For example, receipt slots 3 and 7 matching give
			// [select0][image3][select0][image7].
			MemoryStream msImage = new MemoryStream();

			for (int i = 0;i < m_aobjSetBitmap.Length;i++)
			{
				if (m_aobjSetBitmap[i] != null)
				{
					// The select command is fetched outside the per-slot try, so a missing command
					// setter for a station that has a bitmap setter throws out of the method.
					byte[] btTemp = m_aobjCommandSetter[i].GetCommandSelectSettingSheet(i);

					int iType = 0;
					for (int j = 1;j <= 20;j++)
					{
						// A failure on one slot skips only that slot. Bytes already written for
						// earlier slots stay in the stream.
						try{
							iType = m_aobjSetBitmap[i].GetImageCommandType(j);

							switch (iType)
							{
								case 257:
								case 289:
								case 290:
 							{
								//update command writing
								msImage.Write(btTemp, 0, btTemp.Length);

								//data writing
								byte[] btImageTemp = m_aobjSetBitmap[i].GetSettingCommand(j);
								msImage.Write(btImageTemp, 0, btImageTemp.Length);
								break;
							}
							}
						}
						catch(Exception)
						{
							// Do nothing.
						}
					}
				}
			}		

			// With no bitmap setters, or no matching slots, the result is an empty array.
			return msImage.ToArray();
		}


		//--------------------------------------------------------------
		//	error integrated processing.
		//--------------------------------------------------------------

		/**
		 * Set number of errors according to state. 
		 * 
		 * @param iState State
		 */
		protected virtual void SetErrorCount(int iState)
		{
			// Each error state maps to one bit and one counter. The counter is bumped only while
			// GetErrorState does not report that bit, so an error that persists is counted once.
			// For example, 5002 with state 0 calls CountData(2009, 1) and SetErrorState(2).
			int iErrState = m_objDeviceSetting.GetErrorState();

			switch (iState)
			{
				// A cover-open condition skips both counting and the state change for this error.
				case 5004:
				{
					//No processing in the cover opening state
					if (m_objProperties.GetCoverOpen())
						break;
					
					if ((iErrState & 1) == 0)
					{
						m_objServiceHelper.CountData(2006, 1);
						m_objDeviceSetting.SetErrorState(1);
					}

					break;
				}
				case 5002:
				{
					if ((iErrState & 2) == 0)
					{			
						m_objServiceHelper.CountData(2009, 1);
						m_objDeviceSetting.SetErrorState(2);
					}

					break;
				}
				case 5003:
				{
					//Ignore error when cover is open
					if (m_objProperties.GetCoverOpen())
					{
						// With the cover open, this error only sets m_bClearError and returns,
						// with no count and no state change.
						m_bClearError = true;
						return;
					}
					
					if ((iErrState & 4) == 0)
					{			
						m_objServiceHelper.CountData(2003, 1);
						m_objDeviceSetting.SetErrorState(4);
					}

					break;
				}
				case 5001:
				{
					if ((iErrState & 8) == 0)
					{			
						m_objServiceHelper.CountData(2010, 1);
						m_objDeviceSetting.SetErrorState(8);
					}

					break;
				}
				// State 0 resets the error state only when it is non-zero. Any iState not listed
				// falls through with no effect.
				case 0:
				{
					if (iErrState != 0)
						m_objDeviceSetting.SetErrorState(0);
					break;
				}
			}
		}

		
		/**
		 * 
		 * @param iData
		 * 
		 */
		protected virtual void SetPanelSwitch(int iData)
		{
			//Errors apart from 0 and 1 
			if((iData != 0) && (iData != 1))
			{
				// Only 0 and 1 are accepted. Any other value gives Illegal with the extra code
				// 1004, before any command is built.
				throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
			}

			bool boSet = true;
			byte[] btCommand = null;

			if (iData == 0)
				boSet = false;

			// The command always comes from the slot 0 command setter, the receipt entry, with 1
			// mapping to true and 0 to false. It is sent to whatever station m_objPrinterSetting
			// currently reports.
			btCommand = m_aobjCommandSetter[0].GetCommandPanelSwitch(boSet);

			// An empty command means the setter has none for this printer, and that is reported as
			// Illegal instead of sending nothing.
			if (btCommand.Length != 0)
				SendOutputCommand(m_objPrinterSetting.GetStation(), btCommand, true, true);
			else
				throw new PosControlException("The 1st parameter is illegal.", ErrorCode.Illegal);
		}


	} // CommonPrinterService
} // com.privato.upos.pntr
