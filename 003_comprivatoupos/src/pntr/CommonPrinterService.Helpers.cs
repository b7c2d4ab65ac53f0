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
			// Buzzer support is checked before the argument, so an unsupported device reports
			// error 1003 even when the time is also invalid.
			if(! m_bSupportBuzzer)
				throw new PosControlException("Function is not supported.", ErrorCode.Illegal,
				   1003);
			// iData is an int, so boxing it never gives null and this check never throws; only the
			// negative check below rejects input.
			if((iData as object) == null)
				throw new PosControlException("The 2nd parameter is illegal.",
						ErrorCode.Illegal, 1004);
			if(iData < 0)
				throw new PosControlException("The 2nd parameter is illegal.",
						ErrorCode.Illegal, 1004);
			int iTemp = iData; //Set Time
			// The time is clamped to 510 and then halved, so the two duration bytes stay at 255 or
			// below. For example, 600 is clamped to 510, giving 255, and 301 gives 150.
			if(iTemp > 510) //Max Val
				iTemp = 510;
			iTemp = (iTemp / 2);
			// The two zero bytes at the end are overwritten below with the same halved time. The
			// third byte stays 0x01.
			byte[] bycmd = {0x1B, (byte)'p', 0x01, 0x00, 0x00}; 		// esc p
			bycmd[3] = (byte)(iTemp);
			bycmd[4] = (byte)(iTemp);
			try {
				m_objConfirmState.SetBuzzer(true);
				//-----Send command
				SendOutputCommand(m_objPrinterSetting.GetStation(), bycmd, 0x02, true, false);
				//-----Time waiting...
				Thread.Sleep((iTemp * 2));
			} catch(Exception e) {
				// Rethrowing with "throw e" resets the stack trace to this method. The finally
				// block still clears the buzzer state.
				throw e;
			} finally {
				// The buzzer flag is cleared on every path, including a failed send, so the
				// confirm state is never left set.
				m_objConfirmState.SetBuzzer(false);
			}
		}
		
		/// <summary>
		/// Set station to default.
		/// </summary>
		protected virtual void ResetDefaultStation() {
			// Station 0 is preferred, then 2, then 1. If no station reports as present, the method
			// still falls back to 0.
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
			// A symbology whose upper bits equal 0xc9 is type 4, whatever its low 16 bits are.
			// This test runs before the switch, so such values never reach the default of 99.
			if((iSymbology >> 16) == 0xc9) {
				iType = 4;
				return iType;
			} else {
				// Codes 101-120, 123, 131, 132, 506 and 507 map to type 1. Codes 201, 202, 501-505
				// and 508-510 map to type 2. Any other code gives 99.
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
namespace com.privato.upos.pntr.cmd {
	using Microsoft.PointOfService;

	using com.privato.uposcommon.util;

	using com.privato.upos.pntr;
	using com.privato.upos.pntr.barcode;
	using com.privato.upos.pntr.prop;


	
	/// <summary>
	/// UPOSのESCパースを行います。
	/// </summary>
	public class AnalyzeESCSequence_2DBC : CommonAnalyzeESCSequence {
		
		/// <summary>
		/// Builds the printer bytes for one embedded barcode sequence. When bThrowException is
		/// false, every rejection returns an empty array instead of throwing, so callers must treat
		/// a zero-length result as "nothing to print".
		/// </summary>
		protected override byte[] CreateBarCodeCommand(int iNumber,
					string strAttribute, bool bThrowException) {
			int station = m_objPrinterSetting.GetStation();
			// Station 1 is resolved to the currently selected slip station before the capability
			// lookup. The same resolution is repeated after the build below.
			if(station == 1) {
				station = m_objPrinterSetting.GetSlipSelection();
			}
			bool buoy = m_objPrinterCommonProperties.GetCapStnBarCode(station);
			if(!buoy) {
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Failure, 
						"Barcode print is not supported.");
				} else {
					return new byte[ 0];
				}
			}
			
			int readIndex = 0;
			// 埋め込み文字列解析
			if(!strAttribute.StartsWith("s") ||
					!strAttribute.EndsWith("e")) {
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Illegal, 
						"Embedded attribute is invalid. It does not match the attribute specification.");
				} else {
					return new byte[ 0];
				}
			}
			int symboloy = ParseBarCodeAttribute(strAttribute, "s", "h", ref readIndex);
			int height = ParseBarCodeAttribute(strAttribute, "h", "w", ref readIndex);
			int width = ParseBarCodeAttribute(strAttribute, "w", "a", ref readIndex);
			int hri = ParseBarCodeAttribute(strAttribute, "a", "t", ref readIndex);
			int tinyBar = ParseBarCodeAttribute(strAttribute, "t", "d", ref readIndex);
			int tempReadIndex = readIndex;
			int dataIndex = strAttribute.Length - 1;
			// A zero or negative height or width is rejected, while hri and tinyBar are not
			// range-checked here. A read index past the closing "e" also rejects the sequence.
			if((symboloy < 0) || (height <= 0) || (width <= 0)
					|| (tempReadIndex < 0) || (dataIndex < 0)
					|| (tempReadIndex > dataIndex)) {
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Illegal, 
						"Embedded attribute is invalid. It does not match the attribute specification.");
				} else {
					return new byte[ 0];
				}
			}
			// The +1 and -1 drop the delimiter at readIndex and the trailing "e". For example,
			// with readIndex 10 and Length 16, this takes the 5 characters at 11-15 minus the
			// last, that is indices 11 through 14.
			String barCodeData = strAttribute.Substring(tempReadIndex + 1,
							dataIndex - tempReadIndex - 1);
			
			int Rotation = m_objPrinterSetting.GetRotationMode();
			int[] barCodeRotate = m_objPrinterCommonProperties.GetStnBarCodeRotationList(station);
			// Rotations 257/258 and 259 are each allowed only if the station's rotation list
			// contains that exact value. Other values, including 1, skip this check.
			if((Rotation == 258) || (Rotation == 257)) {
				bool bEnable = false;
				for(int iLoop = 0; iLoop < barCodeRotate.Length; iLoop++) {
					if(barCodeRotate[iLoop] == Rotation	) {
						bEnable = true;
						break;
					}
				}
				if(! bEnable) {
					if(bThrowException) {
						throw new PrinterCommandException(-1, 
							"CommonAnalyzeESCSequence.CreateBarCodeCommand.Rotate90");
					} else {
						return new byte[ 0];
					}
				}
			}
			if(Rotation == 259) {
				bool bEnable = false;
				for(int iLoop = 0; iLoop < barCodeRotate.Length; iLoop++) {
					if(barCodeRotate[iLoop] == Rotation) {
						bEnable = true;
						break;
					}
				}
				if(! bEnable) {
					if(bThrowException) {
						throw new PrinterCommandException(-1, 
							"CommonAnalyzeESCSequence.CreateBarCodeCommand.Rotate180");
					} else {
						return new byte[ 0];
					}
				}
			}
			// Station 4 is refused after parsing and rotation checks but before any command is
			// built, so no counts are recorded for it.
			if(station == 4) {
				// 印字範囲外のため印字できない場合
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Failure, 
						"Barcode print is not supported.");
				} else {
					return new byte[0];
				}
			}
			ByteArray ba = new ByteArray();
			// A newline is prepended when the cursor is not at the start of a line, so the barcode
			// begins on a fresh line.
			if(m_iCursorPosition != 0) {
				ba.Append("\n");
			}
			
			bool bRotation = false;
			if(Rotation != 1) {
				bRotation = true;
			}
			
			byte[] barCode = new byte[0];
			BaseBarCodeCommandCreator objBarCodeCommandCreator = null;
			BarCodeCommandStruct objBarCodeCommand = null;
			try {
				//-----バーコードタイプ設定
				m_objCommonPrinterService.SetBarCodeSymbology(symboloy);

				objBarCodeCommandCreator = m_objCommonPrinterService.CreateBarCodeInstance(station, height, width, hri, tinyBar, Rotation);
				byte[] barCodeData2 = m_objCommonPrinterService.ConvertBarCodeData(barCodeData, symboloy);
				objBarCodeCommand = objBarCodeCommandCreator.CreateBarCodeCommand(symboloy, barCodeData2, bRotation);
				barCode = objBarCodeCommand.GetCommand();
			} catch(IllegalParameterException ipe) {
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Illegal, 
						"Embedded attribute is invalid. It does not match the attribute specification.");
				} else {
					return new byte[ 0];
				}
			} catch(PrintBarCodeException pbce) {
				if(bThrowException) {
					throw new PrinterCommandException((int)ErrorCode.Illegal, 
						"Embedded attribute is invalid. It does not match the attribute specification.");
				} else {
					return new byte[ 0];
				}
			} catch(Exception e) {
				if(bThrowException) {
					throw new PrinterCommandException(-1,
						"CommonAnalyzeESCSequence.CreateBarCodeCommand.getCommand");
				} else {
					return new byte[ 0];
				}
			}
			
				
			//-----印字量セット
			m_objPrintStruct.SetCharPrintedCount(objBarCodeCommand.GetHeight(), objBarCodeCommand.GetWidth(),
					m_objDeviceCapabilityStruct.GetDefaultCharHeight(station),
					m_objDeviceCapabilityStruct.GetDefaultCharWidth(station),
					m_objPrinterSetting.GetLineSpacing());
			m_objPrintStruct.SetBarCodePrintedCount(1);
				
			if(barCode.Length == 0) {
				return new byte[0];
			}
			// Rotation 259 wraps the barcode in upside-down on and off commands, so later text
			// prints in the normal orientation.
			if(Rotation == 259) {
				ba.Append(m_objCommandCreator.GetCommandUpsideDown(false));
			}
			// 印字データセット
			if(m_iAlignment != -1) {
				if(!m_objDeviceCapabilityStruct.GetCapAlignment(station)) {
					ba.Append(m_objCommandCreator.GetCommandAlignment(-1, station));
				}
			}
			ba.Append(barCode);
			if(Rotation == 259) {
				ba.Append(m_objCommandCreator.GetCommandUpsideDown(true));
			}
			station = m_objPrinterSetting.GetStation();
			if(station == 1) {
				station = m_objPrinterSetting.GetSlipSelection();
			}
			// The station is read again after the build. If it now resolves to 4, the built
			// command is dropped and the cursor position is left unchanged.
			if(station == 4) {
				return new byte[0];
			} else {
				m_iCursorPosition = 0;
			}
			return ba.GetBytes();
		}
	}
}
namespace com.privato.upos.pntr.cmd {

	/// <summary>
	/// プリンタコマンドの定数定義クラス。
	/// </summary>
	public class PrinterCommandConst {
		/// <summary>
		/// 右スペース印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_RIGHT_SPACE = 0;
		/// <summary>
		/// 右ゼロ印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_RIGHT_ZERO = 1;
		/// <summary>
		/// 左スペース印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_LEFT_SPACE = 2;

		/// <summary>
		/// 用紙搬送方向 X方向定数。
		/// </summary>
		public const int PTR_CMD_DIRECTION_X = 0;
		/// <summary>
		/// 用紙搬送方向 Y方向定数。
		/// </summary>
		public const int PTR_CMD_DIRECTION_Y = 1;

		/// <summary>
		/// 印字フォント ノーマルドット定数。
		/// </summary>
		public const int PTR_CMD_FONT_DOT = 0;
		/// <summary>
		/// 印字フォント ハーフドット定数。
		/// </summary>
		public const int PTR_CMD_FONT_HALFDOT = 1;

		/// <summary>
		/// ページモード時のドットサイズ ノーマルドット定数。
		/// </summary>
		public const int PTR_CMD_PAGEMODE_NORMAL_DOT = 0;
		/// <summary>
		/// ページモード時のドットサイズ ハーフドット定数。
		/// </summary>
		public const int PTR_CMD_PAGEMODE_HALFDOT = 1;

		/// <summary>
		/// ロゴ印字位置 印字しない定数。
		/// </summary>
		public const int PTR_CMD_LOGO_NONE = 0;
		/// <summary>
		/// ロゴ印字位置 上印字定数。
		/// </summary>
		public const int PTR_CMD_LOGO_TOP = 1;
		/// <summary>
		/// ロゴ印字位置 下印字定数。
		/// </summary>
		public const int PTR_CMD_LOGO_BOTTOM = 2;

		/// <summary>
		/// プリンタ状態定数 プリンタ定数。
		/// </summary>
		public const int PTR_CMD_STATUS_PRINTER = 1;
		/// <summary>
		/// プリンタ状態定数 オフライン定数。
		/// </summary>
		public const int PTR_CMD_STATUS_OFFLINE = 2;
		/// <summary>
		/// プリンタ状態定数 エラー定数。
		/// </summary>
		public const int PTR_CMD_STATUS_ERROR = 3;
		/// <summary>
		/// プリンタ状態定数 紙状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_PAPER = 4;
		/// <summary>
		/// プリンタ状態定数 ジャーナル／スリップ状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_SLIP = 5;
		/// <summary>
		/// プリンタ状態定数 溜枚数センサ状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_VALIDATION = 6;

		/// <summary>
		/// カッター種別 カッターなし定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_NONE = 0x0000;
		/// <summary>
		/// カッター種別 フルカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_FULL = 0x0010;
		/// <summary>
		/// カッター種別 1ポイント残しカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_1POINT = 0x0020;
		/// <summary>
		/// カッター種別 3ポイント残しカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_3POINT = 0x0040;

		/// <summary>
		/// LED制御 消灯定数。
		/// </summary>
		public const int PTR_CMD_LED_OFF = 0x0000;
		/// <summary>
		/// LED制御 点滅定数。
		/// </summary>
		public const int PTR_CMD_LED_BLINK = 0x0001;
		/// <summary>
		/// LED制御 点灯定数。
		/// </summary>
		public const int PTR_CMD_LED_ON = 0x0002;

		/// <summary>
		/// プリントヘッド種別 シリアルドットインパクト定数。
		/// </summary>
		public const int PTR_CMD_HEAD_SERIAL_IMPACT = 0x0001;
		/// <summary>
		/// プリントヘッド種別 シャトル式ドットインパクト定数。
		/// </summary>
		public const int PTR_CMD_HEAD_SHUTTLE_IMPACT = 0x0002;
		/// <summary>
		/// プリントヘッド種別 ライン熱転写定数。
		/// </summary>
		public const int PTR_CMD_HEAD_LINE_THERMAL = 0x0003;
		/// <summary>
		/// プリントヘッド種別 インクジェット定数。
		/// </summary>
		public const int PTR_CMD_HEAD_INK_JET = 0x0004;
	}
}
namespace com.privato.upos.pntr {
	using System;
	using System.Text;

	using com.privato.uposcommon;
	using com.privato.uposcommon.util;
	using Service.com.privato.upos;

	using com.privato.upos.stat;
	using com.privato.upos.pntr;
	
	using com.privato.upos.pntr.cmd;
	using com.privato.upos.pntr.state;
	using com.privato.upos.pntr.prop;

	using com.privato.upos.pntr.barcode;
	
	using com.privato.uposcommon.codeconv.bitmapconv;

	/// <summary>
	/// Buffers print commands and accumulates print counts for one transaction, together with the
	/// printer settings at its first and latest FormatString.
	/// </summary>
	public class CommonTransactionPrint : BaseTransactionPrint {
		
		protected BasePrinterSetting m_objStartPrinterSetting;
		protected BasePrinterSetting m_objBufferingPrinterSetting;
		protected StatisticsPrintStruct m_objPrintStruct;
		protected System.Collections.ArrayList m_vBufferedData = new System.Collections.ArrayList(0);
		
		protected int m_iTransactionMode = 12;
		
		/// <summary>
		/// Get data of transaction buffer.
		/// </summary>
		/// <returns> data of print buffer</returns>
		public virtual byte[] GetData() {
			byte[] data = null;
			
			// Returns a new array each time. The buffer is not cleared; FlushData does that.
			if(m_vBufferedData.Count == 0) {
				return new byte[ 0];
			}
			
			System.IO.MemoryStream temp = new System.IO.MemoryStream();
			temp.Flush();
			
			for(int i = 0; i < m_vBufferedData.Count; i++) {
				data = (byte[]) m_vBufferedData[i];
				temp.Write(data, 0, data.Length);
			}
			
			return temp.ToArray();
		}
		
		/// <summary>
		/// 最後に発行されたFormatString時点のプリンタの設定値を返す。
		/// </summary>
		/// <returns>最後に発行したFormatStringプリンタの設定値</returns>
		public virtual BasePrinterSetting GetPrintSetting() {
			return m_objBufferingPrinterSetting;
		}

		/// <summary>
		/// 最後に発行されたFormatString時点のプリンタの設定値を登録する。
		/// </summary>
		/// <param name="objPrintSetting">最後に発行したFormatStringプリンタの設定値</param>
		public virtual void SetPrintSetting(BasePrinterSetting objPrintSetting) {
			if(m_objBufferingPrinterSetting != null &&
				objPrintSetting != null) {
				// The transmit image size already accumulated carries into the incoming setting,
				// so the total survives each replacement. When either side is null, nothing
				// carries over.
				int currentTransmitSize = m_objBufferingPrinterSetting.GetTransmitImageSize();
				objPrintSetting.IncrementTransmitImageSize(currentTransmitSize);
			}
			m_objBufferingPrinterSetting = objPrintSetting;
		}

		/// <summary>
		/// 始めに発行されたFormatString時点のプリンタの設定値を返す。
		/// </summary>
		/// <returns>始めに発行されたFormatStringプリンタの設定値</returns>
		public virtual BasePrinterSetting GetStartSetting() {
			return m_objStartPrinterSetting;
		}

		/// <summary>
		/// 始めに発行されたFormatString時点のプリンタの設定値を登録する。
		/// </summary>
		/// <param name="objPrinterSetting">始めに発行されたFormatString時点のプリンタの設定値</param>
		public virtual void SetStartSetting(BasePrinterSetting objPrinterSetting) {
			m_objStartPrinterSetting = objPrinterSetting;
		}
		
		public virtual int GetMode() {
			return m_iTransactionMode;
		}
		
		/// <exception cref="PrinterCommandException"/>
		/// <exception cref="IllegalParameterException"/>
		public virtual void SetMode(int iMode) {
			// Only modes 11 and 12 are accepted, and the default is 12. Switching modes while data
			// is buffered throws. Setting the same mode again is always allowed.
			switch(iMode) {
				case 11:
				case 12:
					//----Buffered data exist, and becomes a mode different...
					if((m_iTransactionMode != iMode) && (m_vBufferedData.Count != 0))
						throw new PrinterCommandException(-1, "CommonTransactionPrint:setMode");
					m_iTransactionMode = iMode;
					break;
				default:
					throw new IllegalParameterException(1004,
							"CommonTransactionPrint");
			}
		}
		
		/// <summary>
		/// 現在蓄積されている印字によるカウントデータを戻す。
		/// </summary>
		/// <returns>現在蓄積されている印字によるカウントデータ</returns>
		public virtual StatisticsPrintStruct GetStatisticsPrintStruct() {
			if(m_objPrintStruct == null) return null;
			
			// Returns a snapshot and resets the live counts, so each call reports only what was
			// printed since the previous call.
			StatisticsPrintStruct objPrintStruct = (StatisticsPrintStruct) m_objPrintStruct.Clone();
			m_objPrintStruct.ResetCountData();
			return objPrintStruct;
		}
		
		public virtual void AppendData(byte[] abyCommandData) {
			
			// Null and empty commands are ignored, so GetData never has to skip empty entries.
			if(abyCommandData == null || abyCommandData.Length == 0) {
				return ;
			}
			//-----Set command
			m_vBufferedData.Add(abyCommandData);
		}
		
		/// <summary>
		/// Clears both the buffered bytes and the counts, so a discarded transaction leaves no
		/// statistics behind.
		/// </summary>
		public virtual void FlushData() {
			//-----Clear buffered data
			m_vBufferedData.Clear();
			//-----Clear display buffer data
			if(m_objPrintStruct != null)
				m_objPrintStruct.ResetCountData();
		}
		
		/// <summary>
		/// 指定印字データに加算する。
		/// </summary>
		/// <param name=" objPrintStruct">指定印字データ</param>
		public virtual void IncrementPrintData(StatisticsPrintStruct objPrintStruct) {
			if(objPrintStruct == null) {
				return ;
			}
			if(m_objPrintStruct == null) {
				// The first struct is cloned rather than kept, so later additions never change the
				// caller's object.
				m_objPrintStruct = (StatisticsPrintStruct) objPrintStruct.Clone();
				return ;
			}
			//-----印字量を加算
			m_objPrintStruct.SetCharPrintedCount(objPrintStruct.GetCharPrintedCount());
			m_objPrintStruct.SetLinePrintedCount(objPrintStruct.GetLinePrintedCount());
			m_objPrintStruct.SetLineFeedCount(objPrintStruct.GetLineFeedCount());
			m_objPrintStruct.SetRecPaperCutCount(objPrintStruct.GetRecPaperCutCount());
			m_objPrintStruct.SetBarCodePrintedCount(objPrintStruct.GetBarCodePrintedCount());
			m_objPrintStruct.SetStampFireCount(objPrintStruct.GetStampFireCount());
		}
	}
}
namespace com.privato.upos.pntr.barcode {
	using System;
	using System.Collections;
	using Microsoft.PointOfService;

	using com.privato.uposcommon.util.XML;
	

	
	/**
	 * バーコードコントロール ファクトクラスです。
	 */
	public class BarCodeControlFactory {
		
		/// <summary>
		/// Reads the creator and factory class names and assemblies from the device info. Any read
		/// failure yields null rather than an exception.
		/// </summary>
		public static BaseBarCodeCommandCreator Create(BaseXMLDeviceInfo deviceInfo) {
			// If pass parameter is null, it returns null.
			if(deviceInfo == null) {
				return null;
			}
			
			BarCodeNameStruct classNameStruct = new BarCodeNameStruct();
			try {
				// バーコード生成クラス名設定
				classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("BarCodeCommandCreator"));
				classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("BarCodeCommandCreatorAssem"));
				
				// バーコードコマンドファクトクラス名設定
				classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("BarCodeCommandFactory"));
				classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("BarCodeCommandFactoryAssem"));
			} catch(System.Exception e) {
				return null;
			}
			return Create(classNameStruct);
		}

		public static BaseBarCodeCommandCreator Create(int iStationIndex, BaseXMLDeviceInfo deviceInfo) {
			// If pass parameter is null, it returns null.
			if(deviceInfo == null) {
				return null;
			}
			
			BarCodeNameStruct classNameStruct = new BarCodeNameStruct();
			try {
				// Set the name of create bar code class.
				if(iStationIndex == 0) {
					classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("RecBarCodeCommandCreator"));
					classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("RecBarCodeCommandCreatorAssem"));

					// Set the name of bar code command factory class.
					classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("RecBarCodeCommandFactory"));
					classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("RecBarCodeCommandFactoryAssem"));
				} else {
					// Set the name of create bar code class.
					classNameStruct.SetCreateBarCodeClassName(deviceInfo.GetValue("SlpBarCodeCommandCreator"));
					classNameStruct.SetCreateBarCodeClassAssemName(deviceInfo.GetValue("SlpBarCodeCommandCreatorAssem"));

					// Set the name of bar code command factory class.
					classNameStruct.SetCommandFactoryClassName(deviceInfo.GetValue("SlpBarCodeCommandFactory"));
					classNameStruct.SetCommandFactoryClassAssemName(deviceInfo.GetValue("SlpBarCodeCommandFactoryAssem"));
				}
			} catch(System.Exception e) {
				return null;
			}
			return Create(classNameStruct);
		}

		public static BaseBarCodeCommandCreator Create(BarCodeNameStruct classNameStruct) {
			// If pass parameter is null, it returns null.
			if(classNameStruct == null) {
				return null;
			}
			
			BaseBarCodeCommandCreator objBarCodeControl = null;

			// もし、バーコードファクトリクラスがロードされていない場合は、強制的にロードする。
			// ただし、その場合は定数を変更することはできない。
			try {
				// Loads a class
				System.Type.GetType(classNameStruct.GetCommandFactoryClassName());
				try {
					// With no factory assembly name, the creator is found by type name alone and
					// built through its constructor that takes a BarCodeNameStruct. Otherwise the
					// creator is loaded from its own assembly name. Both paths require that
					// constructor to exist.
					if(classNameStruct.GetCommandFactoryClassAssemName() == null ||
						classNameStruct.GetCommandFactoryClassAssemName().Equals("")) {
						System.Type[] parameterTypes = new System.Type[1];
						parameterTypes[0] = classNameStruct.GetType();

					System.Reflection.ConstructorInfo c = System.Type.GetType(classNameStruct.GetCreateBarCodeClassName()).GetConstructor(parameterTypes);
					objBarCodeControl = (BaseBarCodeCommandCreator) (c.Invoke(new object[ 1] {
								  classNameStruct}));
					} else {
						System.Type cObj = System.Type.GetType(classNameStruct.GetCreateBarCodeClassName() + ","
							+ classNameStruct.GetCreateBarCodeClassAssemName());
						objBarCodeControl = (BaseBarCodeCommandCreator)System.Activator.CreateInstance(
							cObj, new object[] { classNameStruct });
					}
				} catch(System.Exception e1) {
					// A missing type, constructor or assembly, or a failed cast, returns null.
					// Callers must check for null.
					return null;
				}
			} catch(System.Exception e2) {
			}
			return objBarCodeControl;
		}
	}
}

namespace com.privato.upos.msr {
	using System;
	using Microsoft.PointOfService;
	using com.privato.upos.cmd;
	using com.privato.upos.msr.decode;
	
	
	public class MSRProperties : CommonProperties {
		protected Microsoft.PointOfService.BasicServiceObjects.CommonProperties m_objProperties;
		private bool m_bCapISO;
		private bool m_bCapJISOne;
		private bool m_bCapJISTwo;
		private bool m_bCapTransmitSentinels;
		private int m_icapWritableTracks;
		private int m_iEncodingMaxLength;
		/// <summary>
		/// 0x7 is the initial and reset value of TracksToRead. Reset sets the same value as 7.
		/// </summary>
		private int m_iTracksToRead = 0x7;
		private int m_iTracksToWrite;
		private bool m_bDecodeData;
		private int m_iErrorReportingType;
		private bool m_bParseDecodeData;
		private bool m_bTransmitSentinels;
		private MSRCardStruct m_objCardStruct;
		
		public MSRProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objProperties) {
			m_objProperties = objProperties;
		}
		
		/// <summary>
		/// The card is stored as a clone, so later changes to the caller's object are not seen
		/// here. Passing null clears it.
		/// </summary>
		public virtual void SetCardStruct(MSRCardStruct objCardStruct) {
			if((objCardStruct as object) == null) {
				m_objCardStruct = null;
				return ;
			}
			m_objCardStruct = (MSRCardStruct) objCardStruct.Clone();
		}
		
		public override int GetCapPowerReporting() {
			return(int) m_objProperties.CapPowerReporting;
		}
		
		public override void SetCapPowerReporting(int iCapPowerReporting) {
			m_objProperties.CapPowerReporting = (PowerReporting) iCapPowerReporting;
		}
		
		public virtual bool GetCapISO() {
			return m_bCapISO;
		}
		
		public virtual void SetCapISO(bool bCapISO) {
			m_bCapISO = bCapISO;
		}
		
		public virtual bool GetCapJISOne() {
			return m_bCapJISOne;
		}
		
		public virtual void SetCapJISOne(bool bCapJISOne) {
			m_bCapJISOne = bCapJISOne;
		}
		
		public virtual bool GetCapJISTwo() {
			return m_bCapJISTwo;
		}
		
		public virtual void SetCapJISTwo(bool bCapJISTwo) {
			m_bCapJISTwo = bCapJISTwo;
		}
		
		public virtual bool GetCapTransmitSentinels() {
			return m_bCapTransmitSentinels;
		}
		
		public virtual void SetCapTransmitSentinels(bool bCapTransmitSentinels) {
			m_bCapTransmitSentinels = bCapTransmitSentinels;
		}
		
		public virtual void SetCapWritableTracks(int iCapWritableTracks) {
			m_icapWritableTracks = iCapWritableTracks;
		}
		
		public virtual int GetCapWritableTracks() {
			return m_icapWritableTracks;
		}
		
		public virtual void SetEncodingMaxLength(int iEncodingMaxLength) {
			m_iEncodingMaxLength = iEncodingMaxLength;
		}
		
		public virtual int GetEncodingMaxLength() {
			return m_iEncodingMaxLength;
		}
		
		/// <summary>
		/// Each track is replaced with an empty array. Name fields, account number and other card
		/// fields are kept.
		/// </summary>
		public virtual void ResetTracks() {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetTrack1Data(new byte[0]);
				m_objCardStruct.SetTrack1DiscretionaryData(new byte[0]);
				m_objCardStruct.SetTrack2Data(new byte[0]);
				m_objCardStruct.SetTrack2DiscretionaryData(new byte[0]);
				m_objCardStruct.SetTrack3Data(new byte[0]);
				m_objCardStruct.SetTrack4Data(new byte[0]);
			}
		}
		
		/// <summary>
		/// The card setters below do nothing until a card struct is present, and the getters then
		/// return empty strings or empty arrays.
		/// </summary>
		public virtual void SetAccountNumber(string strAccountNumber) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetAccountNumber(strAccountNumber);
			}
		}
		
		public virtual void SetExpirationDate(string strExpirationDate) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetExpirationDate(strExpirationDate);
			}
		}
		
		public virtual void SetFirstName(string strFirstName) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetFirstName(strFirstName);
			}
		}
		
		public virtual void SetMiddleInitial(string strMiddleInitial) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetMiddleInitial(strMiddleInitial);
			}
		}
		
		public virtual void SetServiceCode(string strServiceCode) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetServiceCode(strServiceCode);
			}
		}
		
		public virtual void SetSuffix(string strSuffix) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetSuffix(strSuffix);
			}
		}
		
		public virtual void SetSurname(string strSurname) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetSurname(strSurname);
			}
		}
		
		public virtual void SetTitle(string strTitle) {
			if(m_objCardStruct != null) {
				m_objCardStruct.SetTitle(strTitle);
			}
		}
		
		public virtual string GetAccountNumber() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetAccountNumber();
			}
			return strTemp;
		}
		
		public virtual bool GetDecodeData() {
			return m_bDecodeData;
		}
		
		public virtual void SetDecodeData(bool bDecodeData) {
			m_bDecodeData = bDecodeData;
		}
		
		public virtual int GetErrorReportingType() {
			return m_iErrorReportingType;
		}
		
		public virtual void SetErrorReportingType(int iErrorReportingType) {
			m_iErrorReportingType = iErrorReportingType;
		}
		
		public virtual string GetExpirationDate() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetExpirationDate();
			}
			return strTemp;
		}
		
		public virtual string GetFirstName() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetFirstName();
			}
			return strTemp;
		}
		
		public virtual string GetMiddleInitial() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetMiddleInitial();
			}
			return strTemp;
		}
		
		public virtual bool GetParseDecodeData() {
			return m_bParseDecodeData;
		}
		
		public virtual void SetParseDecodeData(bool bParseDecodeData) {
			m_bParseDecodeData = bParseDecodeData;
		}
		
		public virtual string GetServiceCode() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetServiceCode();
			}
			return strTemp;
		}
		
		public virtual string GetSuffix() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetSuffix();
			}
			return strTemp;
		}
		
		public virtual string GetSurname() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetSurname();
			}
			return strTemp;
		}
		
		public virtual string GetTitle() {
			string strTemp = "";
			if(m_objCardStruct != null) {
				strTemp = m_objCardStruct.GetTitle();
			}
			return strTemp;
		}
		
		public virtual byte[] GetTrack1Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack1Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack1DiscretionaryData() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack1DiscretionaryData();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack2Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack2Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack2DiscretionaryData() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack2DiscretionaryData();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack3Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack3Data();
			}
			return byTemp;
		}
		
		public virtual byte[] GetTrack4Data() {
			byte[] byTemp = new byte[0];
			if(m_objCardStruct != null) {
				byTemp = m_objCardStruct.GetTrack4Data();
			}
			return byTemp;
		}
		
		public virtual int GetTracksToRead() {
			return m_iTracksToRead;
		}
		
		public virtual void SetTracksToRead(int iTracksToRead) {
			m_iTracksToRead = iTracksToRead;
		}
		
		public virtual int GetTracksToWrite() {
			return m_iTracksToWrite;
		}
		
		public virtual void SetTracksToWrite(int iTracksToWrite) {
			m_iTracksToWrite = iTracksToWrite;
		}
		
		public virtual bool GetTransmitSentinels() {
			return m_bTransmitSentinels;
		}
		
		public virtual void SetTransmitSentinels(bool bTransmitSentinels) {
			m_bTransmitSentinels = bTransmitSentinels;
		}
		
		/// <summary>
		/// The base reset runs first. DataEventEnabled is then turned off and the card is dropped
		/// before the capabilities and settings return to their initial values.
		/// </summary>
		public override void Reset() {
			base.Reset();
			//-----DeviceEneableをfalseにすることによりDataEventもfalseになる。
			SetDataEventEnabled(false);
			m_objCardStruct = null;
			m_bCapISO = false;
			m_bCapJISOne = false;
			m_bCapJISTwo = false;
			m_bCapTransmitSentinels = false;
			m_icapWritableTracks = 0;
			m_iEncodingMaxLength = 0;
			m_iTracksToRead = 7;
			m_iTracksToWrite = 0;
			m_bDecodeData = false;
			m_iErrorReportingType = 0;
			m_bParseDecodeData = false;
			m_bTransmitSentinels = false;
		}
	}
}
