/*
 * Overrides the base handling of an ESC|#R barcode sequence. It first resolves the station and
 * refuses it when the station has no barcode capability. It then parses the s, h, w, a, t, d, e
 * attribute with ParseBarCodeAttribute and checks that a 90- or 180-degree rotation is in the
 * station's barcode rotation list. The printer service then picks a creator, converts the data and
 * builds the command. A failure throws PrinterCommandException when bThrowException is set and
 * otherwise returns an empty array. A built barcode is counted in the statistics and wrapped in
 * the upside-down and alignment commands the setting needs.
 */
using System;
using com.privato.uposcommon;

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
		
		protected override byte[] CreateBarCodeCommand(int iNumber,
					string strAttribute, bool bThrowException) {
			// Station 1 is replaced by the setting's slip selection; this station is used for the
			// capability, the rotation list and the creator.
			int station = m_objPrinterSetting.GetStation();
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
			// Each call needs readIndex at its key letter and moves it to the next key; one
			// failure sets it to -1, so every later call also gives -1. For
			// "s101h50w200a0t0d12345678901e" the values are 101, 50, 200, 0 and 0, and readIndex
			// ends at the d at index 15.
			int symboloy = ParseBarCodeAttribute(strAttribute, "s", "h", ref readIndex);
			int height = ParseBarCodeAttribute(strAttribute, "h", "w", ref readIndex);
			int width = ParseBarCodeAttribute(strAttribute, "w", "a", ref readIndex);
			int hri = ParseBarCodeAttribute(strAttribute, "a", "t", ref readIndex);
			int tinyBar = ParseBarCodeAttribute(strAttribute, "t", "d", ref readIndex);
			int tempReadIndex = readIndex;
			int dataIndex = strAttribute.Length - 1;
			// Only symbology, height and width are range-checked; the a and t values go to the
			// creator as they are.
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
			// The data lies between the d and the closing e: in the example Substring(16, 27 - 15
			// - 1) gives the 11 digits, and a d just before the e gives an empty string.
			String barCodeData = strAttribute.Substring(tempReadIndex + 1,
							dataIndex - tempReadIndex - 1);
			
			int Rotation = m_objPrinterSetting.GetRotationMode();
			int[] barCodeRotate = m_objPrinterCommonProperties.GetStnBarCodeRotationList(station);
			// 257 and 258 (90 degrees) and 259 (180 degrees) must be in the station's rotation
			// list; other modes pass without this check.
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
			// A new line goes first when characters are pending; the cursor count itself is
			// cleared only at the end.
			if(m_iCursorPosition != 0) {
				ba.Append("\n");
			}
			
			bool bRotation = false;
			// Any mode other than 1 tells the creator that the barcode is rotated.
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
			// The statistics are set before the empty-command check, so a barcode whose command is
			// empty still counts once.
			m_objPrintStruct.SetBarCodePrintedCount(1);
				
			if(barCode.Length == 0) {
				return new byte[0];
			}
			// For 180 degrees the barcode sits between GetCommandUpsideDown(false) and
			// GetCommandUpsideDown(true).
			if(Rotation == 259) {
				ba.Append(m_objCommandCreator.GetCommandUpsideDown(false));
			}
			// 印字データセット
			if(m_iAlignment != -1) {
				// When the data set an alignment but the station has no alignment capability,
				// GetCommandAlignment(-1, station) goes before the barcode.
				if(!m_objDeviceCapabilityStruct.GetCapAlignment(station)) {
					ba.Append(m_objCommandCreator.GetCommandAlignment(-1, station));
				}
			}
			ba.Append(barCode);
			if(Rotation == 259) {
				ba.Append(m_objCommandCreator.GetCommandUpsideDown(true));
			}
			// The station is read again; unless it resolves to 4, the cursor goes to 0, so later
			// text counts from the start of a line.
			station = m_objPrinterSetting.GetStation();
			if(station == 1) {
				station = m_objPrinterSetting.GetSlipSelection();
			}
			if(station == 4) {
				return new byte[0];
			} else {
				m_iCursorPosition = 0;
			}
			return ba.GetBytes();
		}
	}
}
