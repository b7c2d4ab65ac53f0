using System;
using System.Runtime.InteropServices;
using com.privato.pos.comm;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.status;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.resultcode;
namespace com.privato.upos.pntr.init.preInit
{
	/// <summary>This class provides functionality for initialization of the printer. It's defined to reject all initialization methods.</summary>
	public class PrinterPreInitialization : AbstractPrinterInitialization
	{

		/// <summary>The key which is used to retrieve the version of the printer firmware.</summary>
		/// <remarks>
		/// The key which is used to retrieve the version of the printer firmware. The value of the key is
		/// <code>preFirmVersion</code>
		/// </remarks>
		public const string PREINIT_FIRM_VERSION = "preFirmVersion";

		/// <summary>The key which is used to retrieve function of O-RCB.</summary>
		/// <remarks>
		/// The key which is used to retrieve function of O-RCB. The value of the key is
		/// <code>preORCBFunction</code>
		/// </remarks>
		public const string PREINIT_FUNC_ORCB = "preORCBFunction";

		/// <summary>The key which is used to retrieve the function of endorse.</summary>
		/// <remarks>
		/// The key which is used to retrieve the function of endorse. The value of the key is
		/// <code>preEndorseFunction</code>
		/// </remarks>
		public const string PREINIT_FUNC_ENDORSE = "preEndorseFunction";

		/// <summary>The key which is used to retrieve the function of validation.</summary>
		/// <remarks>
		/// The key which is used to retrieve the function of validation. The value of the key is
		/// <code>preValidationFunction</code>
		/// </remarks>
		public const string PREINIT_FUNC_VALIDATION = "preValidationFunction";

		/// <summary>The key which is used to retrieve the function of MICR.</summary>
		/// <remarks>
		/// The key which is used to retrieve the function of MICR. The value of the key is
		/// <code>preMICRFunction</code>
		/// </remarks>
		public const string PREINIT_FUNC_MICR = "preMICRFunction";

		/// <summary>The key which is used to retrieve the function of cutter.</summary>
		/// <remarks>
		/// The key which is used to retrieve the function of cutter. The value of the key is
		/// <code>preCutterFunction</code>
		/// </remarks>
		public const string PREINIT_FUNC_CUTTER = "preCutterFunction";

		/// <summary>The key which is used to retrieve the function of multi language font.</summary>
		/// <remarks>
		/// The key which is used to retrieve the function of multi language font. The value of the key is
		/// <code>preMultiLanguageFont</code>
		/// </remarks>
		public const string PREINIT_FONT_MULTILANG = "preMultiLanguageFont";

		/// <summary>The instance of BaseConfigProperties class(or DeviceService). This instance is defined to retrieve the device setting.</summary>
		protected BaseConfigProperties m_objService = null;

        /// <summary>
        /// <BR>
        /// <jp>このクラスのコンストラクタです。</jp>
        /// <en>A constructor of this class.</en>
        /// <BR>
        /// </summary>
        ///
        public PrinterPreInitialization(BaseConfigProperties service)
        {
            // The service is held rather than queried here, so every Get method below rereads its
            // key on each call and a changed setting shows up without rebuilding this object.
            this.m_objService = service;
        }

		/// <summary>Rejects the port control setting. </summary>
		/// <param name="port">Port for communication with the printer.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetPortControl(BasePortControl port)
		{
			// Every device-bound operation is refused with the same result code, so callers cannot
			// tell which call was rejected from the code alone.
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

        /// <summary>Rejects the initialization timeout setting. </summary>
        /// <param name="lTimeout">Timeout of the initialization.</param>
        /// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
        public override void SetInitializeTimeout(long lTimeout)
        {
            throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
        }

        /// <summary>Rejects the initialization thread time setting.</summary>
		/// <param name="lTime">Port for communication time with the printer.</param>
        /// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
        public override void SetInitializeThreadTime(long lTime)
        {
            throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
        }
        /// <summary>Returns the slip function.</summary>
		/// <returns>The slip function.</returns>
		public override int GetSlipFunction()
		{
			String strValidation = "";
			String strEndorse = "";
			String strMICR = "";
			// Masking with int.MaxValue clears only the sign bit; bits set by earlier calls stay
			// set, so a setting switched from "1" back to something else is not cleared here.
			m_iSlipFunction = m_iSlipFunction & int.MaxValue;
			// Each key is read in its own try block so that one missing or failing key leaves its
			// string empty and does not stop the other two from being read.
			try
			{
				strValidation = m_objService.GetPropertyValue(PREINIT_FUNC_VALIDATION);
			}
			catch (Exception)
			{
			}
			try
			{
				strEndorse = m_objService.GetPropertyValue(PREINIT_FUNC_ENDORSE);
			}
			catch (Exception)
			{
			}
			try
			{
				strMICR = m_objService.GetPropertyValue(PREINIT_FUNC_MICR);
			}
			catch (Exception)
			{
			}
			// Only the exact string "1" turns a function on; "true", " 1" or an empty value leave
			// the bit unset.
			if (strValidation == "1")
			{
				m_iSlipFunction = m_iSlipFunction | 0x00000002;
			}
			if (strEndorse == "1")
			{
				m_iSlipFunction = m_iSlipFunction | 0x00000004;
			}
			if (strMICR == "1")
			{
				m_iSlipFunction = m_iSlipFunction | 0x00000008;
			}
			// The bits are written into the inherited field first because the base method returns
			// that field, so the order of these two steps matters.
			return base.GetSlipFunction();
		}

		/// <summary>Rejects the color setting. </summary>
		/// <param name="iColorSetting">The color setting.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetColorSetting(int iColorSetting)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Returns the color setting.</summary>
		/// <returns>The color setting.</returns>
		protected override int GetColorSetting()
		{
			// The value is reset to 0x1 on every call, so unlike the slip and other function bits,
			// a two-colour bit from an earlier call is dropped when the key is no longer "1".
			m_iDeviceColorSetting = 0x00000001;
			String strColorSetting = "";
			try
			{
				strColorSetting = m_objService.GetPropertyValue("TwoColor");
			}
			catch (Exception)
			{
			}
			if (strColorSetting == "1")
			{
				m_iDeviceColorSetting = m_iDeviceColorSetting | 0x00000002;
			}
			return base.GetColorSetting();
		}

		/// <summary>Returns the language type.</summary>
		/// <returns>The language type.</returns>
		public override int GetLanguageType()
		{
			// Starts as "0" so that a failed read falls through to the single-byte branch below.
			String strLanguageType = "0";
			try
			{
				strLanguageType = m_objService.GetPropertyValue("TwoByteCharacter");
			}
			catch (Exception)
			{
			}
			String ss = strLanguageType;
			String s = ss;
			// A null value and any value other than "1" both select 0x1; only "1" selects 0x2.
			if (ss != null && s == "1")
			{
				m_iDeviceLanguageType = 0x00000002;
			}
			else
			{
				m_iDeviceLanguageType = 0x00000001;
			}
			return base.GetLanguageType();
		}

		/// <summary>Rejects the language type setting. </summary>
		/// <param name="iLanguageType">The language type.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetLanguageType(int iLanguageType)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Returns the paper size based on receipt paper.</summary>
		/// <returns>The paper size.</returns>
		public override int GetReceiptPaperSize()
		{
			String strPaperSize = "";
			try
			{
				strPaperSize = m_objService.GetPropertyValue("RecPaperSize");
				// The stored size is multiplied by 100, so a stored "58" becomes 5800; a missing
				// or non-numeric value makes int.Parse throw and the field keeps whatever it held
				// before.
				m_iDeviceRecPaperSize = int.Parse(strPaperSize) * 100;
			}
			catch (Exception)
			{
			}
			return base.GetReceiptPaperSize();
		}

		/// <summary>Rejects the paper size setting. </summary>
		/// <param name="iReceiptPaperSize">The paper size.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetReceiptPaperSize(int iReceiptPaperSize)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the auto power off setting. </summary>
		/// <param name="iPowerOff">The auto power off setting.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetAutoPowerOff(int iPowerOff)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Returns the firmware ID that the printer has.</summary>
		/// <returns>The firmware ID.</returns>
		public override int GetFirmID()
		{
			// The parse result is discarded; its only effect is to throw FormatException when the
			// stored version is not a number, so this method can fail where GetFirmVersion does
			// not.
			float.Parse(GetFirmVersion());
			// The firmware ID field is not set anywhere in this class, so the inherited value is
			// returned unchanged.
			return m_iFirmID;
		}

		/// <summary>Returns the firmware version that the printer has.</summary>
		/// <returns>The firmware version.</returns>
		public override String GetFirmVersion()
		{
			try
			{
				m_strFirmVersion = m_objService.GetPropertyValue(PREINIT_FIRM_VERSION);
			}
			catch (Exception)
			{
			}
			// A null from the property read, or an earlier null left by a failed read, is replaced
			// with "0.00" so that later parsing sees a number.
			if (m_strFirmVersion == null)
			{
				m_strFirmVersion = "0.00";
			}
			return base.GetFirmVersion();
		}

		/// <summary>Rejects the to get serial number of the printer. </summary>
		/// <returns>the serial number of the printer.</returns>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override String GetSerialNo()
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Returns the function setting except slip function, color printing, a two-byte character, paper size and firmware id.</summary>
		/// <returns>The function setting.</returns>
		public override int GetOtherFunction()
		{
			// As in GetSlipFunction, only the sign bit is cleared, so bits set by earlier calls
			// persist.
			m_iOtherFunction = m_iOtherFunction & int.MaxValue;
			String strORCB = "";
			String strRecPaperType = "";
			String strPCutter = "";
			String strPeeler = "";
			try
			{
				strORCB = m_objService.GetPropertyValue(PREINIT_FUNC_ORCB);
			}
			catch (Exception)
			{
			}
			try
			{
				strRecPaperType = m_objService.GetPropertyValue("RecPaperType");
			}
			catch (Exception)
			{
			}
			try
			{
				strPCutter = m_objService.GetPropertyValue(PREINIT_FUNC_CUTTER);
			}
			catch (Exception)
			{
			}
			try
			{
				strPeeler = m_objService.GetPropertyValue("Peeler");
			}
			catch (Exception)
			{
			}
			if (strORCB == "1")
			{
				m_iOtherFunction = m_iOtherFunction | 0x01000000;
			}
			// Paper type "1" and "2" are mutually exclusive here, but a bit set on an earlier call
			// is not removed, so both bits can end up set after the key changes.
			String ss = strRecPaperType;
			String s = ss;
			if (ss != null)
			{
				if (s == "1")
				{
					m_iOtherFunction = m_iOtherFunction | 0x00000100;
				}
				else
				{
	    		    if (s == "2")
					{
						m_iOtherFunction = m_iOtherFunction | 0x00000200;
					}
				}
			}
			if (strPCutter == "1")
			{
				m_iOtherFunction = m_iOtherFunction | 0x00001000;
			}
			if (strPeeler == "1")
			{
				m_iOtherFunction = m_iOtherFunction | 0x00000400;
			}

			return base.GetOtherFunction();
		}

		/// <summary>Rejects the asynchronous setting. </summary>
		/// <param name="bAsync">True if asynchronous.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetAsyncMode(bool bAsync)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the to obtain the ASB status received lastly. </summary>
		/// <returns>The last received ASB status with masking the ink.</returns>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override int GetLastASB()
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the to obtain the ASB status received lastly. </summary>
		/// <returns>The last received ASB status without masking the ink.</returns>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override int GetLastInkASB()
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the to obtain the printer capability for the printer state. </summary>
		/// <returns>The printer capability.</returns>
		public override PrinterStateCapStruct GetPrinterStateCapStruct()
		{
			// Although the documentation lists no exception, this method throws like the other
			// rejected operations.
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the getting the null data size of EJ. </summary>
		/// <returns>The null data size of EJ.</returns>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override int GetNullDataSize()
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the setting about EJ. </summary>
		/// <param name="iDataSize">Null data size.</param>
		/// <param name="bClaim">Turn claim at the time of empty zero generation.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetNullDataSize(int iDataSize, bool bClaim)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

        /// <summary>Rejects the closing of this instance.</summary>
        /// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
        public override void Close()
        {
            throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
        }

        /// <summary>Rejects the initialization of the printer. </summary>
        /// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
        public override void InitializeDevice()
        {
            throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
        }

        /// <summary>Rejects the initialization of the printer. </summary>
        /// <param name="iResetCounter">The number of resetting.</param>
		/// <param name="bPowerReset">When this is true, the power of a printer is reset at the time of reset.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>		
		public override void InitializeDevice(int iResetCounter, bool bPowerReset)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the to obtain the number of the resetting.</summary>
		/// <returns>In the case of the serial type, 0 or value from 1 to 10. In the case of the USB type, 0.</returns>
		public override int GetResetCounter()
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the to obtain whether the printer transmits the detail state.</summary>
		/// <param name="bFlag">When this is true,the printer transmits the detailed state by USB interrupt.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>		
		public override void CheckDetailInformation(bool bFlag)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects to change the device setting.</summary>
		/// <param name="iID">The ID that shows the kind of the setting.</param>
		/// <param name="objSetting">The value which varies with kinds of setting.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetDeviceSetting(int iID, Object objSetting)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Returns to obtain the device setting.</summary>
		/// <param name="iID">The ID that shows the kind of the setting.</param>
		/// <returns>The setting value.</returns>
		public override Object GetDeviceSetting(int iID)
		{
			Object objValue = null;
			String strValue;
			// Only IDs 11 and 12 are answered from stored configuration; every other ID is passed
			// to the base class.
			switch (iID)
			{
				case 12:
				{
					strValue = "";
					try
					{
						strValue = m_objService.GetPropertyValue("TwoColor");
					}
					catch (Exception)
					{
					}
					// Any value other than "1", including a failed read, reports 0, and the result
					// is boxed as an int.
					if (strValue == "1")
					{
						objValue = 1;
					}
					else
					{
						objValue = 0;
					}
					break;
				}
				case 11:
				{
					String strU375 = "";
					try
					{
						strU375 = m_objService.GetPropertyValue("U375Compatible");
					}
					catch (Exception)
					{
					}
					if (strU375 == "1")
					{
						objValue = 1;
					}
					else
					{
						objValue = 0;
					}
					break;
				}
				default:
				{
					// return base value.
					objValue = base.GetDeviceSetting(iID);
					break;
				}
			}
			return objValue;
		}

		/// <summary>Rejects to change the Memory SW.setting of the printer.</summary>
		/// <param name="iMemoryNo">The memory SW number.</param>
		/// <param name="abySetting">The memory SW setting value.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetMemorySwitch(int iMemoryNo, byte[] abySetting)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary> Rejects to change the setting of the printer's Memory switches.</summary>
		/// <param name="iMemoryNo">The memory SW number.</param>
		/// <param name="iSwitchNo">The memory SW setting value.</param>
		/// <param name="bOn">If it turns on, true.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetMemorySwitch(int iMemoryNo, int iSwitchNo, bool bOn)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary> Rejects to to obtain the INIT processing state of the printer.</summary>
		/// <param name="iResetCounter">The number of resetting.</param>
		/// <returns>The initialization state. </returns>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override int CheckInitializeProgress(int iResetCounter)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary> Rejects to set the mode and the image key code of the image object in the NV memory.</summary>
		/// <param name="strLogicalName">Logical name of the device which is to be controled.</param>
		/// <param name="iLevel">Compatible level shows whether it compatible by what kind of level.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void SetNVImageSetting(String strLogicalName, int iLevel)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the initialization of the printer. </summary>
		/// <param name="iResetCounter">The number of resetting.
		///  In the case of the serial type, 0 or value from 1 to 10. In the case of the USB type, 0. </param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		public override void Initialize(int iResetCounter)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>
		/// Listener registration is refused as well, so no caller can wait for an initialisation
		/// completion from this object.
		/// </summary>
		public override void AddPrinterInitializeListener(NotifyInitComplete objListener)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		public override void RemovePrinterInitializeListener(NotifyInitComplete objListener)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}

		/// <summary>Rejects the initialization of objects into it. </summary>
		/// <param name="iPortType">Port type of the printer.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		protected override void InitializeObject(int iPortType)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}
		
		/// <summary>Rejects the initialization of Memory SW.setting objects into this instance.</summary>
		/// <param name="iSetting">Memory SW setting value.</param>
		/// <exception cref="IllegalParameterException">Thrown the exception always.</exception>
		protected override void SetMemorySwitchSetting(int iSetting)
		{
			throw new IllegalParameterException(-1, UPosResultCodeConst.THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER);
		}
	}

}
