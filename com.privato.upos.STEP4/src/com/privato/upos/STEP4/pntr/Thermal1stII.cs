/*
 * Specializes a base thermal printer service for station 0. It maps the device's two-byte
 * character setting to character set lists, derives line width and page area from the reported
 * paper width, and treats character set 936 specially in both text conversion and the printer's
 * internal setting. UpdateProperties drives setup by calling SetCharacterSetProperties and
 * SetCharInfo, then clones the printer setting as the default. When statistics are enabled, a
 * state held in m_iCheckError is set by InitSoftware (from InitializeStatistics and
 * NotifyInitComplete) and tested on each CheckOpenClaimEnable call, where it can start a timer and
 * make later open/claim calls throw.
 */
using System;
using System.Text;
using System.Drawing;
using Microsoft.PointOfService;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos;
using com.privato.upos.pntr;
using com.privato.upos.pntr.init;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.cmd;

//
//  Thermal1stII.cs - POSPrinter class
//
namespace com.privato.upos.STEP4.pntr
{
	public class Thermal1stII : com.privato.upos.pntr.Thermal1st
	{

		//
		//  constructor
		//
		public Thermal1stII() : base()
		{
			//
			//  Please change your own device.
			CommonProperties.ServiceObjectDescription = "TM-T88III Printer Service Driver, Copyright(c) IXVOMEX MIVOLIX CORPORATION 2001-2011";
			CommonProperties.DeviceDescription = "MIVOLIX TM-T88III Printer";
			CommonProperties.DeviceName = "TM-T88III";
        }


		//
		//  Setup Property related to Character set
		//
		protected override void SetCharacterSetProperties(int iKanjiType)
		{
			// Setting value 3, or any unlisted value, leaves the lists untouched, and this default
			// of 437 still feeds the international character lookup below.
			var iCharacterSet = 437;
			switch (iKanjiType)
			{
				case 0x00000001:
					iCharacterSet = 437;
					m_objProperties.SetCharacterSetList(new[] {255, 437, 850, 852, 858, 860, 863, 865, 866, 999, 1252});
					m_objProperties.SetCharacterSet(iCharacterSet);
					m_objProperties.SetCapCharacterSet(998);
					m_objPrinterSetting.SetCharacterSet(iCharacterSet);
					break;
				case 0x00000002:
					iCharacterSet = 932;
					m_objProperties.SetCharacterSetList(new[] {255, 437, 850, 852, 858, 860, 863, 865, 866, 932, 999, 1252});
					m_objProperties.SetCharacterSet(iCharacterSet);
					m_objProperties.SetCapCharacterSet(11);
					m_objPrinterSetting.SetCharacterSet(iCharacterSet);
					break;
				case 0x00000004:
					iCharacterSet = 950;
					m_objProperties.SetCharacterSetList(new[] {255, 437, 850, 852, 858, 860, 863, 865, 866, 950, 999, 1252});
					m_objProperties.SetCharacterSet(iCharacterSet);
					m_objProperties.SetCapCharacterSet(11);
					m_objPrinterSetting.SetCharacterSet(iCharacterSet);
					break;
				case 0x00000008:
					iCharacterSet = 936;
					m_objProperties.SetCharacterSetList(new[] {255, 437, 850, 852, 858, 860, 863, 865, 866, 936, 999, 1252});
					m_objProperties.SetCharacterSet(iCharacterSet);
					m_objProperties.SetCapCharacterSet(11);
					m_objPrinterSetting.SetCharacterSet(iCharacterSet);
					break;
				// Reports the same lists and 936 as case 8, but the printer's internal setting
				// becomes 18030 and bit 0x10 is added to m_iSupportFunction, so the reported
				// CharacterSet differs from what the device uses.
				case 0x00000010:
					iCharacterSet = 936;
					m_objProperties.SetCharacterSetList(new[] {255, 437, 850, 852, 858, 860, 863, 865, 866, 936, 999, 1252});
					m_objProperties.SetCharacterSet(iCharacterSet);
					m_objProperties.SetCapCharacterSet(11);
					iCharacterSet = 18030;
					m_objPrinterSetting.SetCharacterSet(iCharacterSet);
					m_iSupportFunction |= 0x00000010;
					break;
				case 0x00000003:
					break;
			}

			// When m_bXmlUsedInterCharacterSet is set, the international character is left alone;
			// otherwise the lookup uses iCharacterSet, which in case 0x10 is 18030, not 936.
			if (!m_bXmlUsedInterCharacterSet)
			{
				var iInternationType = GetInternalCharConst(iCharacterSet);
				m_objPrinterSetting.SetInternationalCharacter(iInternationType);
			}
		}

		//
		//  Setup Property
		//
		protected override void UpdateProperties()
		{
			var iStn = 0;

			//
			//  for 2 ByteCharacter
			//
			var iTwoByteChar = (int) m_objPrinterInit.GetDeviceSetting(0x00000002);
			SetCharacterSetProperties(iTwoByteChar);

			//
			//  Size of characters and available matter in 1 line determination
			//
			var iPrintInformation = (int) m_objPrinterInit.GetDeviceSetting(0x00000003);
			// Takes the low 16 bits divided by 100: a low word of 5800 gives 58 and selects the 58
			// case in SetCharInfo, while 8000 gives 80 and takes the default branch.
			var iPaperSize = (iPrintInformation & 0xFFFF) / 100;
			SetCharInfo(iPaperSize);
			UpdateSidewaysMaxLines(iStn);

			//
			//  Stn setting of Buffer, FontTypeface, FontTypefaceName, and IncludeEscSequence
			//
			const long lIndependentProperties = 0x00000500;
			m_objPrinterSetting.SetIndependentProperties(lIndependentProperties);
			m_objPrinterSetting.SetBuffer(false);
			m_objPrinterSetting.SetFontTypeface(0);
			m_objPrinterSetting.SetFontTypefaceName("");
			m_objPrinterSetting.SetIncludeEscSequence(0);
			m_objPrinterSetting.SetStation(iStn);

			//
			//  Save source of Default setting as clone
			//
			m_objDeviceSetting = (com.privato.upos.pntr.prop.BasePrinterSetting) m_objPrinterSetting.Clone();
			m_objDeviceSetting.UpdateProperties(null);
		}

		//
		//  Processing of setting to Property that are related to Char info of printer
		//
		//  <param name="PaperSize">Paper size P1 10mm is decided as unit.</param>
		protected virtual void SetCharInfo(int PaperSize)
		{
			//
			//  Setting of each station
			//
			var iStn = 0;
			switch (PaperSize)
			{
				case 58:
					//	58mm paper
					if (m_objProperties.GetStnLineChars(iStn) != 30 && m_objProperties.GetStnLineChars(iStn) != 40)
					{
						m_objProperties.SetStnLineChars(30, iStn);
					}
					m_objProperties.SetStnLineCharsList(new [] {30, 40}, iStn);
					m_objProperties.SetStnLineWidth(360, iStn);
					m_objProperties.SetStnSidewaysMaxLines(12, iStn);
					m_objProperties.SetPageModeArea(new Size(360, 831), iStn);
					break;
				// Any width other than 58, including 0, gets the 42/56-column layout, 512 dots
				// wide.
				default:
					//	Other paper widths
					if (m_objProperties.GetStnLineChars(iStn) != 42 && m_objProperties.GetStnLineChars(iStn) != 56)
					{
						m_objProperties.SetStnLineChars(42, iStn);
					}
					m_objProperties.SetStnLineCharsList(new[] {42, 56}, iStn);
					m_objProperties.SetStnLineWidth(512, iStn);
					m_objProperties.SetStnSidewaysMaxLines(17, iStn);
					m_objProperties.SetPageModeArea(new Size(512, 831), iStn);
					break;
			}
		}

		//
		//  Converting method of code → Byte
		//
		//  <param name="strData">Character string becoming conversion object</param>
		//  <param name="iBinaryConversion">Conversion method designation</param>
		//  <returns>Converted Byte data</returns>
		protected override byte[] ConvertStringToBytes(string strData, int iBinaryConversion)
		{
			//
			//  Regular processing except for CharacterSet=936
			//
			if (CharacterSet != 0x3a8)
			{
				// 0x3a8 is 936; every other CharacterSet goes through the base conversion
				// unchanged.
				return base.ConvertStringToBytes(strData, iBinaryConversion);
			}

			byte[] abyData = null;

			switch (iBinaryConversion)
			{
				// Conversion modes 1 and 2 still use the base method even for 936; only other
				// modes encode the text here.
				case 1:
				case 2:
					abyData = base.ConvertStringToBytes(strData, iBinaryConversion);
					break;

				default:
					// Looks up the code page from the printer's internal character set, which can
					// be 18030 while CharacterSet reports 936.
					var cpEnc = Encoding.GetEncoding(ByteArray.GetCodePageString(ByteArray.GetCodePageIndex(m_objPrinterSetting.GetCharacterSet())));
					try
					{
						abyData = cpEnc.GetBytes(strData);
					}
					catch (Exception)
					{
						// Only a failure inside GetBytes falls back to the system default
						// encoding; an exception from GetEncoding above is not caught here.
						abyData = Encoding.Default.GetBytes(strData);
					}
					break;
			}

			return abyData;
		}

		//
		//  CharacterSet setting from the instance
		//  To support the special specification of TM-T88III
		//
		public override int CharacterSet
		{
			set
			{
				// The base setter runs first for every value; only 936 also changes the internal
				// printer character set.
				base.CharacterSet = value;

				if (value == 0x3a8)
				{
					var iInternalCharCode = 0x3a8;
					// With the initializer present, device two-byte setting 0x10 selects 18030,
					// matching SetCharacterSetProperties; without it, XML value 4 does.
					if (m_objPrinterInit != null)
					{
						var iCharacterType = (int) m_objPrinterInit.GetDeviceSetting(0x00000002);
						if (iCharacterType == 0x00000010)
						{
							iInternalCharCode = 18030;
						}
					}
					else
					{
						if (m_iXmlTwoByteCharacter == 4)
						{
							iInternalCharCode = 18030;
						}
					}

					m_objPrinterSetting.SetCharacterSet(iInternalCharCode);
				}
			}
			get
			{
				return base.CharacterSet;
			}
		}

		//
		//  Use statistics information initialization
		//
		protected override void InitializeStatistics()
		{
			// The check state is set up only when statistics are enabled, but the claim error
			// count is cleared at the end either way.
			if (m_bXmlSupportStats)
			{
				m_objServiceHelper.SetCapability(m_bXmlSupportStats, m_bXmlSupportStats);
				m_objServiceHelper.CreateDataStruct(m_strXmlStatisticsClass, m_strXmlStatisticsClassAssem, m_objPrinterInit.GetSerialNo(), m_objPrinterInit.GetFirmVersion(), m_objPortInitStruct.GetPortType(), m_strPhysicalDeviceName);
	            m_objServiceHelper.CreateStatisticsInstance(m_objPort);
			    // Passes m_iClaimErrorCount to counter 0x03f4 before it is reset to 0 at the end
			    // of this method.
			    m_objServiceHelper.CountData(0x03f4, m_iClaimErrorCount);
				// The check is armed only while the device description still equals the value set
				// in this class's constructor; any other description sets state 1.
				if ("MIVOLIX TM-T88III Printer" == CommonProperties.DeviceDescription)
				{
					m_strSerialNumber = m_objPrinterInit.GetSerialNo();
					if (m_strSerialNumber == null)
					{
						m_strSerialNumber = "1234567890";
					}
					// InitSoftware runs only from states 0 or 1, so a running timer (2) or a
					// tripped state (3) is kept.
					if (m_iCheckError == 0x00000000 || m_iCheckError == 0x00000001)
					{
						InitSoftware();
					}
				}
				else
				{
					m_iCheckError = 0x00000001;
				}
			}
			m_iClaimErrorCount = 0;
		}

		//
		//  Initialization processing of SW statistics information
		//
		protected void InitSoftware()
		{
			// Derives iModel from the UTF-8 bytes of m_strSerialNumber through T; a multiple of 10
			// arms state 2 with a delay of iModel seconds, anything else gives state 0 with no
			// timer.
			var UTF8 = Encoding.GetEncoding("UTF-8");
			var iModel = 0;
			// Device setting -2 is compared against a fixed model string; a null value takes the
			// else branch.
			if (m_objPrinterInit.GetDeviceSetting(-2) != null && (string) m_objPrinterInit.GetDeviceSetting(-2) == "TM-T88IV")
			{
				if (((bool) m_objPrinterInit.GetDeviceSetting(-1)) == false)
				{
					// Integer division rounds toward zero, e.g. 347 becomes 340, so this branch
					// always yields a multiple of 10 and the test below always arms the timer.
					iModel = ((T((UTF8.GetBytes(m_strSerialNumber)), 1, 480) / 10) * 10);
				}
				else
				{
					// When device setting -1 is true, the check is cleared to 0 with no timer.
					m_iCheckError = 0x00000000;
					return;
				}
			}
			else
			{
				iModel = T((UTF8.GetBytes(m_strSerialNumber)), 10, 480);
			}
			if (iModel % 10 == 0)
			{
				// Delay is in milliseconds: iModel 340 gives 340000, compared in
				// CheckOpenClaimEnable against time elapsed since m_lStartTimeForCheck.
				m_lDelayTime = iModel * 1000L;
				m_iCheckError = 0x00000002;
				m_lStartTimeForCheck = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			}
			else
			{
				m_lDelayTime = -1;
				m_iCheckError = 0x00000000;
				m_lStartTimeForCheck = 0;
			}
		}

		//
		//  OpenClaim Enable Judgment
		//
		protected override void CheckOpenClaimEnable()
		{
			// State 2 is an armed timer and state 3 always throws; states 0 and 1 pass through.
			base.CheckOpenClaimEnable();
			if (m_iCheckError == 0x00000002)
			{
				var dnow = DateTime.Now;
				// Once elapsed milliseconds reach m_lDelayTime, the state becomes 3 for the life
				// of this object, counter -2001 is incremented, and this and every later call
				// throw ErrorCode.Extended.
				if ((dnow.Ticks / TimeSpan.TicksPerMillisecond - m_lStartTimeForCheck) >= m_lDelayTime)
				{
					m_iCheckError = 0x00000003;
					m_objServiceHelper.CountData(-2001, 1);
					throw new PosControlException("", ErrorCode.Extended, 0);
				}
			}
			else if (m_iCheckError == 0x00000003)
			{
				throw new PosControlException("", ErrorCode.Extended, 0);
			}
			// State 0 reads the statistic once and moves to 1; state 2 reads it again on every
			// call.
			if (m_iCheckError == 0x00000000 || m_iCheckError == 0x00000002)
			{
				var idiff = 0;
				// Parse failures and the exception thrown inside are both swallowed by the empty
				// catch, so this call returns normally; a state set to 3 here makes the next call
				// throw.
				try
				{
					var szbcount = m_objServiceHelper.GetStatisticsData("BarcodePrintedCount");
					idiff = int.Parse(szbcount);
					if (idiff < 0)
					{
						m_lDelayTime = 0;
						m_iCheckError = 0x00000003;
						m_lStartTimeForCheck = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
						throw new PosControlException("", ErrorCode.Extended, 0);
					}
					if (m_iCheckError == 0x00000000)
					{
						m_iCheckError = 0x00000001;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public override void NotifyInitComplete(com.privato.upos.pntr.init.PrinterInitializeEvent objEvent)
		{
			// When GetUposVersion returns "false", a pending enable is retried with its
			// PosControlException ignored, and the service is marked initialized.
			var szasb = com.privato.upos.CommonProperties.GetUposVersion();
			if (szasb == "false")
			{
				if (m_bDuringDeviceEnabled)
				{
					try
					{
						EnableDevice();
					}
					catch (PosControlException)
					{
					}
					m_bDuringDeviceEnabled = false;
				}
				m_bInitialized = true;

			}
			if (m_bXmlSupportStats)
			{
				//	Call Update state impossible	
				m_objServiceHelper.NotifyInitialization(false, objEvent.GetResetCount());
				m_objServiceHelper.SaveStatisticsData(false);
				// Statistics are rebuilt only when both serial numbers are non-empty and differ;
				// then InitSoftware re-arms the check whatever its current state, unlike
				// InitializeStatistics, which keeps states 2 and 3.
				if (m_objPrinterInit.GetSerialNo() != null && m_objPrinterInit.GetSerialNo().Length != 0 && m_objServiceHelper.GetDeviceSerialNumber() != null && m_objServiceHelper.GetDeviceSerialNumber().Length!=0 && m_objServiceHelper.GetDeviceSerialNumber() != m_objPrinterInit.GetSerialNo())
				{
					m_objServiceHelper.DeleteStatisticsInstance();
					m_objServiceHelper.CreateDataStruct(m_strXmlStatisticsClass, m_strXmlStatisticsClassAssem, m_objPrinterInit.GetSerialNo(), m_objPrinterInit.GetFirmVersion(), m_objPortInitStruct.GetPortType(), m_strPhysicalDeviceName);
					m_objServiceHelper.CreateStatisticsInstance(m_objPort);
					if ("MIVOLIX TM-T88III Printer" == CommonProperties.DeviceDescription)
					{
						m_strSerialNumber = m_objPrinterInit.GetSerialNo();
						if (m_strSerialNumber == null)
						{
							m_strSerialNumber = "1234567890";
						}
						InitSoftware();
					}
					else
					{
						m_iCheckError = 0x00000001;
					}
				}
			}
			((com.privato.upos.pntr.state.BaseConfirmState) m_objConfirmState).EndInitialize(objEvent.GetResetCount());
		}

	}
}
