/*
 * Adds helper members to the printer service. The buzzer routine validates a duration, builds an
 * ESC p pulse command and sends it to the current station, then sleeps while the confirm-state
 * buzzer flag is set. Other members pick a default station, store a barcode symbology and map
 * symbology codes to numeric type groups.
 */
using System;
using System.Collections;
using System.Timers;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Text;

using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;

using Thermal.opos.tm.common;
using Thermal.opos.tm.comm;
using Thermal.opos.tm.admin;

using com.privato.upos.pntr.io;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;

using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.prop.Validator;
using com.privato.upos.pntr.state;
using com.privato.upos.firm;
using com.privato.upos.firm.util;
using Service.com.privato.upos;

using com.privato.upos.pntr.barcode;

using com.privato.upos.pntr;
namespace com.privato.upos.pntr {
	/// <summary>
	/// UPOS AbstractPrinterService Defines a framework for creating the in-process side of a service object.
	/// </summary>
	public abstract partial class CommonPrinterService :
		PosPrinterShimBasic,
		BaseAccessToService,
		CheckHealthCallback,
		BaseConfigProperties,
		BaseNotifyFirmProcess,
		BaseFirmEventListener,
		BaseGetConfirmState {
		
		/// <exception cref="PosControlException"/>
		protected virtual void RingBuzzerWithTime(int iData) {
			// Throws error 1003 when the buzzer is not supported, before any argument check or
			// output.
			if(! m_bSupportBuzzer)
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal,
				   1003);
			if((iData as object) == null)
				throw new PosControlException("The 2nd parameter is illegal.",
						ErrorCode.Illegal, 1004);
			if(iData < 0)
				throw new PosControlException("The 2nd parameter is illegal.",
						ErrorCode.Illegal, 1004);
			int iTemp = iData; //Set Time
			// The duration is capped at 510 and halved so it fits in one byte; for example, 600
			// becomes 510, then 255.
			if(iTemp > 510) //Max Val
				iTemp = 510;
			iTemp = (iTemp / 2);
			byte[] bycmd = {0x1B, (byte)'p', 0x01, 0x00, 0x00}; 		// esc p
			// Both timing bytes of the ESC p command get the same halved value.
			bycmd[3] = (byte)(iTemp);
			bycmd[4] = (byte)(iTemp);
			// The wait is the halved value times two, so an odd request such as 7 waits 6
			// milliseconds.
			try {
				m_objConfirmState.SetBuzzer(true);
				//-----Send command
				SendOutputCommand(m_objPrinterSetting.GetStation(), bycmd, 0x02, true, false);
				//-----Time waiting...
				Thread.Sleep((iTemp * 2));
			} catch(Exception e) {
				throw e;
			} finally {
				// Clearing the flag in finally keeps it from staying set when sending or sleeping
				// throws.
				m_objConfirmState.SetBuzzer(false);
			}
		}
		
		/// <summary>
		/// Set station to default.
		/// </summary>
		protected virtual void ResetDefaultStation() {
			// Stations are checked in the order 0, 2, 1, and the first one present wins; if none
			// is present, station 0 is used.
			if(GetCapPresent(0)) {
				m_iLastSelectStation = 0;
				return;
			}
			
			if(GetCapPresent(2)) {
				m_iLastSelectStation = 2;
				return;
			}
			
			if(GetCapPresent(1)) {
				m_iLastSelectStation = 1;
				return;
			}
			
			m_iLastSelectStation = 0;
			return;
		}

		public virtual void SetBarCodeSymbology(int iSymbology) {
			m_iBarCodeSymbology = iSymbology;
		}

		protected virtual int GetBarCodeType(int iSymbology) {
			int iType = 0;
			// Any code whose bits above the lowest 16 equal 0xC9 maps to 4 before the list is
			// checked; for example, 0xC90001 shifted right by 16 gives 0xC9.
			if((iSymbology >> 16) == 0xc9) {
				iType = 4;
				return iType;
			} else {
				// Type 1 covers 101–120, 123, 131, 132, 506 and 507; type 2 covers 201, 202,
				// 501–505 and 508–510; every other code gives 99.
				switch(iSymbology) {
					case 101:
					case 102:
					case 103:
					case 104:
					case 105:
					case 106:
					case 107:
					case 108:
					case 109:
					case 110:
					case 111:
					case 112:
					case 113:
					case 114:
					case 115:
					case 116:
					case 117:
					case 118:
					case 119:
					case 120:
						iType = 1;
						break;
					case 123:
						iType = 1;
						break;
					case 201:
						iType = 2;
						break;
					case 202:
					case 501:
					case 502:
					case 503:
						iType = 2;
						break;
					case 504:
					case 505:
						iType = 2;
						break;
					case 131:
					case 132:
					case 506:
					case 507:
						iType = 1;
						break;
					case 508:
					case 509:
					case 510:
						iType = 2;
						break;
					default:
						iType = 99;
						break;
				}
				return iType;
			}
		}
		
		public enum ImageDataType {
			FileName,
			BitmapObject
		};
	}
}
