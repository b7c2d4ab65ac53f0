using System;
using Microsoft.PointOfService;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.init;

namespace com.privato.upos.STEP4.pntr.init
{
	/// <summary>
	/// Printer initialization for this model: it sets the default feature flags and query lists,
	/// narrows them by firmware ID and port type, and writes the power-reporting and paper-width
	/// setting back to the device.
	/// </summary>
	public class Thermal1st_Initialization : com.privato.upos.pntr.init.AbstractPrinterInitialization
	{

		/// <summary>
		/// The value is -1 when power reporting needs no setting or the setting is done, 1 when it
		/// should be turned on, and 0 when it should be turned off.
		/// </summary>
		protected int m_iSetPowerReporting = -1;

		public Thermal1st_Initialization()
		{
		}

		protected override void InitializeObject(int iPortType)
		{
			//
			//  Sets default Series support functions
			//
			m_iOtherFunction |= 0x00080000;
			m_iOtherFunction |= 0x00100000;
			m_iOtherFunction |= 0x00200000;

			//
			//  Sets default GS i support functions
			//
			m_iOtherFunction |= 0x00002000;
			m_iOtherFunction |= 0x00004000;
			m_iOtherFunction |= 0x00400000;

			//
			//  Instance creation (1)
			//
			m_abyGSISupportFunction = new byte[] {
				1, 2, 3, 69, 112, 113
			};

			//
			//  Instance creation (2)
			//
			m_abyDLEEOTSupportFunction = new byte[][] {new[] {(byte) 1}, new[] {(byte) 2}, new[] {(byte) 3}, new[] {(byte) 4}};

			//
			//  Setting validate command
			//
			m_abySettingCommand = new byte[][] {new byte[] {0x1d, 0x50, 0xb4, 0xb4, 0x1b, 0x63, 0x33, 0, 0x1b, 0x63, 0x34, 0}};

			//
			//  Setting default valuable
			//
			m_iDeviceRecPaperSize = 0;

			//
			//  Offline response setting by port type
			//
			switch (iPortType)
			{
				// Port types 1, 3 and 5 get the offline-response command with its trailing
				// parameters at 0 and also drop two feature flags. Every other port type sends the
				// same command with those parameters at 1.
				case 1:
				case 3:
				case 5:
					m_abyOfflineResponseSetting = new byte[] {0x1d, 0x28, 0x48, 0x03, 0, 0x31, 0x30,0, 0x1d, 0x28, 0x4a, 0x02, 0, 0x01, 0, 0x1d, 0x28, 0x4a, 0x02, 0, 0x02, 0};
					m_iOtherFunction &= ~0x00002000;
					m_iOtherFunction &= ~0x00004000;
					break;
				default:
					m_abyOfflineResponseSetting = new byte[] {0x1d, 0x28, 0x48, 0x03, 0, 0x31, 0x30,1, 0x1d, 0x28, 0x4a, 0x02, 0, 0x01, 1, 0x1d, 0x28, 0x4a, 0x02, 0, 0x02, 1};
					break;
			}
			
			//
			//	Set sequence of paper sensor function
			//
			m_iSetPowerReporting = 1;
		}

		//
		//  Change setting value
		//
		protected override void SetMemorySwitchSetting(int iSetting)
		{
			// The iSetting argument is ignored, so the default memory switch is always 0 for this
			// model.
			m_iDefaultMemSwitch = 0;
		}

		//
		//  Identify detail information use
		//
		public override void CheckDetailInformation(bool bFlag)
		{
			//
			//  Execute basic processing
			//
			base.CheckDetailInformation(bFlag);

			//
			//  Addition of instance when detailed information is used.
			//
			if (bFlag)
			{
				// With detailed information on, IDs 65 to 68 are also queried. Both lists must
				// keep 112 and 113, because CheckPrinterFuncResType and AnalyzePrinterFunction
				// handle those two IDs here.
				m_abyGSISupportFunction = new byte[] {
					1, 2, 3, 65, 66, 67, 68, 69, 112, 113
				};
			}
			else
			{
				m_abyGSISupportFunction = new byte[] {
					1, 2, 3, 69, 112, 113
				};
			}
		}

		//
		//  Analysis of Version
		//
		protected override void AnalyzeFirmwareVersionByID()
		{
			//
			//  Older firmware
			//
			if (m_iFirmID < 68)
			{
				//
				//  Withdraw functions that are not supported
				//
				m_iOtherFunction &= ~0x00080000;
				// Firmware below ID 68 loses the same feature bits that InitializeObject set,
				// apart from 0x00100000, which stays set.
				m_iOtherFunction &= ~0x00200000;
				m_iOtherFunction &= ~0x00002000;
				m_iOtherFunction &= ~0x00004000;

				//
				//	Set sequence of paper sensor function
				//
				m_iSetPowerReporting = -1;

				// Port type 0 also loses 0x00400000 on this older firmware.
				if (m_iPortType == 0)
				{
					m_iOtherFunction &= ~0x00400000;
				}

				//
				//  No offline response setting
				//
				m_abyOfflineResponseSetting = new byte[] {};
			}

			//
			//  Still older firmware
			//
			if (m_iFirmID < 43)
			{
				//
				//	Decision of default paper width
				//
				m_iDeviceRecPaperSize = 8000;
			}
		}

		//
		//  Check of Printer Function Response
		//
		protected override int CheckPrinterFuncResType(int iFunctionType)
		{
			// The result -1 stays for ID 113 when power reporting is already settled, which means
			// no response is expected for that query.
			int iAnswer = -1;

			switch (iFunctionType)
			{
				case 112:
					iAnswer = 8;
					break;
				case 113:
					if (m_iSetPowerReporting != -1)
					{
						iAnswer = 8;
					}
					break;
				default:
					iAnswer = base.CheckPrinterFuncResType(iFunctionType);
					break;
			}

			return iAnswer;
		}


		//
		//  Printer Function Analysis
		//
		protected override void AnalyzePrinterFunction(int iFunctionType, byte[] abyData)
		{
			try
			{
				switch (iFunctionType)
				{
					// The paper width comes from the second response byte: 0x31 gives 5800 and any
					// other value gives 8000, so a 58 mm reply is the only way to select narrow
					// paper.
					case 112:
						//
						//	Decision of printer paper width
						//
						if (abyData[0x01] == 0x31)
						{
							m_iDeviceRecPaperSize = 5800;
						}
						else
						{
							m_iDeviceRecPaperSize = 8000;
						}

						// The same second byte is stored as a one-character device information
						// string under the key "TM.PrinterID.112".
						GetPHInfomation.SetDeviceInformation("TM.PrinterID.112", new string(System.Text.Encoding.UTF8.GetChars(abyData), 0x01, 0x01), 1611071503, m_objPortControl);
						break;
					case 113:
						//
						//	Setting completion judgment
						//
						if (abyData[0x01] == 0x31)
						{
							// A reply of 0x31 settles a pending enable (1), and any other reply
							// settles a pending disable (0). Either way the value becomes -1, and
							// UpdateFactorySetting then skips the power part.
							if (m_iSetPowerReporting == 1)
							{
								m_iSetPowerReporting = -1;
							}
						}
						else if (m_iSetPowerReporting == 0)
						{
							m_iSetPowerReporting = -1;
						}
						break;
					default:
						//
						//	Execution of normal processing
						//
						base.AnalyzePrinterFunction(iFunctionType, abyData);
						break;
				}
			}
			catch (PosControlException objPCExp)
			{
				// A PosControlException is passed on unchanged. Any other failure, such as a
				// response shorter than two bytes, becomes a Failure error.
				throw objPCExp;
			}
			catch (Exception objEx)
			{
				throw new PosControlException("No response from the device.", ErrorCode.Failure, 0, objEx);
			}
		}

		//
		//  Factory shipment setting update.
		//
		protected override void UpdateFactorySetting()
		{
			//
			//  Execution admission judgment
			//
			if (m_iSetPowerReporting == -1 && m_iReceiptPaperSize == -1)
			{
				// There is nothing to write when power reporting is settled and no receipt paper
				// size is configured.
				return;
			}

			//
			//  Updates a setting to in the beginning address
			//
			byte[] abyUpdate100S1 = {0x1c, 0x7c, 0x7f, 0, 1, 0xfe, 0x80, 0, 0};
			// The device ID goes into byte 3 of both framing commands.
			abyUpdate100S1[3] = (byte) m_iDeviceID;
			// The last byte holds the setting flags: 0x42 by default, 0x40 when power reporting is
			// off, then bit 0x01 is ORed in for 58 mm paper (for example 0x40 | 0x01 = 0x41).
			byte[] abyUpdate100S2 = {0x1d, 0x28, 0x43, 0x06, 0, 0, 0x01, 0x80, 0x23, 0x34, 0x42};

			//
			//	For setting judgment data to use
			//
			var abyUpdate100S3 = new byte[] {
				0x1c, 0x7c, 0x7f, 0, 2, 0xfd, 0x01, 0, 0
			};
			abyUpdate100S3[3] = (byte) m_iDeviceID;

			//
			//	Case of Power Reporting invalid
			//
			if (m_iSetPowerReporting == 0)
			{
				abyUpdate100S2[abyUpdate100S2.Length - 1] = 0x40;
			}

			//
			//  Setting of paper width
			//
			var iValue = m_iReceiptPaperSize;
			// A configured receipt paper size takes priority over the width the device reported.
			if (m_iReceiptPaperSize == -1)
			{
				//
				//  Setting value of printer use
				//
				iValue = m_iDeviceRecPaperSize;
			}

			//
			//	Case of 58mm paper width
			//
			if (iValue == 5800)
			{
				abyUpdate100S2[abyUpdate100S2.Length - 1] |= 0x01;
			}

			//LockObject Monopoly
			lock (m_lockResponse)
			{
				//SEND
				using (System.IO.MemoryStream objMemStream = new System.IO.MemoryStream())
				{
					try
					{
						// The three commands must go out in this order as one block: the start
						// frame, the setting, then the end frame.
						objMemStream.Write(abyUpdate100S1, 0, abyUpdate100S1.Length);
						objMemStream.Write(abyUpdate100S2, 0, abyUpdate100S2.Length);
						objMemStream.Write(abyUpdate100S3, 0, abyUpdate100S3.Length);
					}
					catch (System.IO.IOException)
					{
					}
					// The offline timer is cleared and the online wait is armed before sending,
					// because the write makes the device reset and go offline. WaitDeviceReset
					// blocks until it comes back.
					m_lOfflineTime = 0;
					m_bWaitingOnline = true;
					OutputData(objMemStream.ToArray(), true);
					WaitDeviceReset();
				}
			}
			// This is cleared only after the reset completes, so the write happens at most once
			// per detection cycle.
			m_iSetPowerReporting = -1;
		}

		//
		//  Printer configuration final decision
		//
		protected override void DecidePrinterSetting()
		{
			//
			//	Setting of printer paper width when receipt paper size is a value other than -1
			//
			if (m_iReceiptPaperSize != -1)
			{
				m_iDeviceRecPaperSize = m_iReceiptPaperSize;
			}

		}

		protected override void InitializeASBInformation()
		{
			try
			{
				//
				//  Execution of normal processing
				//
				base.InitializeASBInformation();

				//
				//  Update of a state of status alert for ST-EP4
				//
				m_PrinterStateCapStruct.SetASB_Offline(1 << 27);
				// These bit positions map the device's automatic status response onto the status
				// flags for this model.
				m_PrinterStateCapStruct.SetASB_Cover(1 << 29);
				m_PrinterStateCapStruct.SetASB_PaperFeed(1 << 30);
				m_PrinterStateCapStruct.SetASB_Autocutter(1 << 19);
				m_PrinterStateCapStruct.SetASB_UnRecoverable(1 << 21);
				m_PrinterStateCapStruct.SetASB_Automatically(1 << 22);
				m_PrinterStateCapStruct.SetASB_RecNearEnd(1 << 9);
				m_PrinterStateCapStruct.SetASB_RecEnd(1 << 11);
			}
			catch (IllegalParameterException)
			{
			}
		}

	}
	
}
