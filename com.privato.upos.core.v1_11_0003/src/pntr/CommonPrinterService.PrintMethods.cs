/*
 * Handles the print requests of a POS printer service: barcode, file-bitmap and memory-bitmap
 * printing, bitmap registration, text printing, rotation and transaction mode switching, and paper
 * cutting. Every method locks the instance and calls CheckOpenClaimEnable, then checks its
 * arguments, converts map-mode sizes to dots using the station's DPI, and sends the work down a
 * page-mode, sideways (90° rotated) or normal path. Per-station state lives in arrays indexed by
 * the value from GetStationIndex: page mode, rotate-print and transaction-print objects. A
 * non-null transaction object means normal-path output and its print counts go to that object
 * instead of being sent and counted right away. RotatePrint and TransactionPrint change the state
 * that later print calls read.
 */
using System;
using System.IO;
using System.Drawing;
using Opos.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using Microsoft.PointOfService;
using Service.com.privato.upos;
using com.privato.uposcommon;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using com.privato.uposcommon.storage;
using com.privato.upos;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.io.nvImgRsc;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.nv;
using com.privato.upos.stat;
using com.privato.upos.firm;

namespace com.privato.upos.pntr
{
	/// <summary>
	/// 全サービスオブジェクトの基となるクラス
	/// </summary>
	public abstract partial class CommonPrinterService : PosPrinterShimBasic, BaseAccessToService, CheckHealthCallback, BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener, BaseGetConfirmState {

		/// <summary>
		/// バーコード印刷命令要求
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="data">印刷バーコードデータへのパス　または実際に印刷するバーコードのデータ</param>
		/// <param name="symbology">バーコードのシンボル体系</param>
		/// <param name="height">バーコードの高さ</param>
		/// <param name="width">バーコード幅の値</param>
		/// <param name="alignment">バーコードの領域内の配置</param>
		/// <param name="textPosition">人間が読み取り可能なキャラクタ (HRI) の位置</param>
		protected override void PrintBarCode(PrinterStation station, string data, BarCodeSymbology symbology, int height, int width, BarCodeAlignment alignment, BarCodeTextPosition textPosition) {

			// Locking the whole instance serializes requests, so the per-station arrays and the
			// shared m_objPrintStruct are not changed by another thread partway through a call.
			lock (this) {

				// 引数チェック //
				int iStation = (int) station;
				int iSymbology = (int) symbology;
				int iAlignment = (int) alignment;
				// Keeps the caller's alignment in map units so that the dot conversion below
				// starts from the unconverted value.
				int iOriginAlignment = iAlignment;
				int iTextPosition = (int) textPosition;

				CheckOpenClaimEnable();
				string strUposVer = CommonProperties.GetUposVersion();
				// When the version string is literally "false", the service must also have been
				// initialized; otherwise only open/claim/enable is required.
				if(strUposVer == "false") {
					CheckInitialized();
				}

				// The station index is resolved before the Journal check, so GetStationIndex gets
				// to reject an unknown station code first.
				int iStationIndex = GetStationIndex(iStation);
				// The Journal station is refused for barcodes even though it has a valid index.
				if(iStation == (int) PrinterStation.Journal) { throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004); }
				if(!GetCapBarCode(iStationIndex)) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }
				// In page mode the station must also support barcodes inside a page, not just
				// barcodes in general.
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode() && CheckPageModePrintBarcode(iStationIndex) == false) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }

				int iHeight = height;
				int iWidth = width;
				// Parameters are validated in the caller's units, before they are converted to
				// dots.
				CheckPrintBarCodeParameter(iStationIndex, data, iSymbology, iHeight, iWidth, iAlignment, iTextPosition);

				int iMapMode = m_objProperties.GetMapMode();
				// Only positive values are converted; zero and negative values pass through
				// unchanged, so non-positive alignment codes keep their meaning. Height uses the Y
				// resolution, while width and alignment use the X resolution.
				if(iMapMode != (int) MapMode.Dots) {
					if(iHeight > 0) { iHeight = UnitConversion.ConvertMapToDot(height, iMapMode, m_objCapStruct.GetPrintDpiY(iStationIndex)); }
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot(width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
					if(iAlignment > 0) { iAlignment = UnitConversion.ConvertMapToDot(iOriginAlignment, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
				}

				// バーコードデータを変換 //
				byte[] bCommandData = null;
				try {
					// Any conversion failure is reported as an illegal data parameter, and the
					// inner message is dropped.
					bCommandData = ConvertBarCodeData(data, iSymbology);
				} catch(PosControlException) {
					throw new PosControlException("\"data\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}

				///////////////////////
				// バーコード印刷処理 //

				// ページモード処理 //
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) {
					// In page mode the creator gets alignment 0 and a rotation taken from the
					// page-mode direction; alignment is passed separately. The early return skips
					// the rotation logic and the statistics below.
					BaseBarCodeCommandCreator objPageCommandCreator = CreateBarCodeInstance(iStationIndex, iHeight, iWidth, 0, iTextPosition, GetRotateModeFromPageModeDirection(iStationIndex));
					ExecutePageModePrintBarcode(iStationIndex, iSymbology, iAlignment, bCommandData, objPageCommandCreator);
					return;
				}

				int iRotateMode = (int) PrintRotation.Normal;
				bool bSideway = false;
				bool bRotateSpecial = false;
				bool bTransaction = false;

				// プリント前90°回転モード設定値取得 //
				iRotateMode = m_objProperties.GetRotateSpecial();

				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotateBarcode()) {
					iRotateMode = m_aobjRotatePrint[iStationIndex].GetMode();
					// A 90° rotation sends the barcode down the sideways path instead of the
					// normal one.
					if(m_aobjRotatePrint[iStationIndex].IsRotate90()) {
						bSideway = true;
					}
				}

				// RotateModeをチェック //
				iRotateMode = CheckRotatePrint(iStationIndex, iRotateMode, false, false, true);

				if(!bSideway && iRotateMode != (int) PrintRotation.Normal) {
					bRotateSpecial = true;
				}

				// Transaction buffering applies only to the non-sideways path; sideways barcodes
				// never set bTransaction.
				if(!bSideway && m_aobjTransactionPrint[iStationIndex] != null) {
					bTransaction = true;
				}

				// バーコードコマンドデータの生成 //
				BarCodeCommandStruct objCmdStruct = null;
				try {
					BaseBarCodeCommandCreator objBarCodeCreator = CreateBarCodeInstance(iStationIndex, iHeight, iWidth, iAlignment, iTextPosition, iRotateMode);
					objCmdStruct = objBarCodeCreator.CreateBarCodeCommand(iSymbology, bCommandData, bRotateSpecial);
					if(bRotateSpecial) { iRotateMode = (int) PrintRotation.Normal; }
				} catch(PrintBarCodeException objErr) {
					// A PrintBarCodeException keeps its own extended error code. An
					// IllegalParameterException is mapped to the cast error code -1 with no
					// extended code.
					throw new PosControlException(objErr.GetMessage(), ErrorCode.Illegal, objErr.GetErrorCode(), objErr);
				} catch(IllegalParameterException objErr) {
					throw new PosControlException(objErr.GetMessage(), (ErrorCode)(-1), objErr);
				}



				// バーコードのプリント //
				if(bSideway) {
					// The sideways path gets the whole command struct; in this method, statistics
					// are recorded only on the normal path.
					PrintSidewayBarCode(iStationIndex, objCmdStruct, iRotateMode);
				} else {
					PrintNormalBarCode(iStationIndex, objCmdStruct.GetCommand(), iRotateMode, bTransaction);

					// 印刷文字数のカウント
					StatisticsPrintStruct objPrintedStruct = new StatisticsPrintStruct(iStationIndex);
					// The barcode's dot height and width, together with the station's default
					// character size and the line spacing, determine how many characters the
					// barcode counts as for statistics.
					objPrintedStruct.SetCharPrintedCount(objCmdStruct.GetHeight(), objCmdStruct.GetWidth(), m_objCapStruct.GetDefaultCharHeight(iStationIndex), m_objCapStruct.GetDefaultCharWidth(iStationIndex), m_objPrinterSetting.GetLineSpacing());
					objPrintedStruct.SetBarCodePrintedCount(1);
					// Counts go straight to the service helper, or are added to the transaction
					// object when transaction printing is active.
					if(!bTransaction) {
						m_objServiceHelper.SetPrintData(objPrintedStruct);
					} else {
						m_aobjTransactionPrint[iStationIndex].IncrementPrintData(objPrintedStruct);
					}
					objPrintedStruct = null;

				}
			}
		}



		/// <summary>
		/// ビットマップ印字命令要求
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="fileName">ビットマップファイルの名前</param>
		/// <param name="width">ビットマップの幅の処理</param>
		/// <param name="alignment">横方向の印字位置を決める値</param>
		protected override void PrintBitmap(PrinterStation station, String fileName, PrinterBitmapWidth width, PrinterBitmapAlignment alignment) {

			// Same instance lock as the other print requests.
			lock (this) {

				// 引数チェック //
				int iStation = (int) station;
				int iWidth = (int) width;
				int iAlignment = (int) alignment;

				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				if(iStation == (int) PrinterStation.Journal) { throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004); }
				if(!GetCapBitmap(iStationIndex)) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode() && CheckPageModePrintBitmap(iStationIndex) == false) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }
				// A null or empty file name is rejected before any unit conversion or rotation
				// handling.
				if(fileName == null || fileName.Length == 0) { throw new PosControlException("The file type is different.", ErrorCode.Illegal, 1004); }

				// When m_iGradationType is 1, bitmaps are refused with a state error while 90°
				// bitmap rotation or page mode is active.
				if(m_iGradationType == 1) {
					if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotate90() && m_aobjRotatePrint[iStationIndex].IsRotateBitmap()) { throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005); }
					if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) { throw new PosControlException("The printer state is illegal.", ErrorCode.Illegal, 1005); }
				}

				int iCheckWidth = iWidth;
				int iCheckAlignment = iAlignment;
				CheckBitmapParameter(iStationIndex, iCheckWidth, iCheckAlignment, false);

				int iMapMode = m_objProperties.GetMapMode();
				int iDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);

				// RotatePrintを確認してDpi取得 //
				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotate90() && m_aobjRotatePrint[iStationIndex].IsRotateBitmap()) {
					iDpiX = m_objCapStruct.GetPrintDpiY(iStationIndex);
				}

				/////////////////////////////////////////////
				// Bitmapで指定された場合の単位の変換処理     //
				/////////////////////////////////////////////
				bool bPageModeOn = false;
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) {
					bPageModeOn = true;
					int iPageModeDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
					// Page-mode directions 2 and 4 also switch to the Y resolution. This check
					// runs after the rotation check, so page mode decides the DPI when both apply.
					if(iPageModeDirection == 4 || iPageModeDirection == 2) {
						iDpiX = m_objCapStruct.GetPrintDpiY(iStationIndex);
					}
				}

				// Only positive width and alignment are converted; non-positive codes pass
				// unchanged.
				if(iMapMode != (int) MapMode.Dots) {
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot((int) width, iMapMode, iDpiX); }
					if(iAlignment > 0) { iAlignment = UnitConversion.ConvertMapToDot((int) alignment, iMapMode, iDpiX); }
				}
				if(iMapMode != (int) MapMode.Dots) {
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot((int) width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
				}

				/////////////////////////////////
				// ページモード専用処理 //
				if(bPageModeOn) {
					// Page mode returns early, so rotation, transaction and statistics handling
					// below do not apply.
					ExecutePageModePrintFileBitmap(iStationIndex, fileName, iWidth, iAlignment);
					return;
				}

				/////////////////////
				// 一般的ビットマップ印字処理

				int iRotateMode = (int) PrintRotation.Normal;
				bool bRotateSideways = false;
				bool bTransaction = false;


				// 回転モードの取得 //
				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotateBitmap()) {
					iRotateMode = m_aobjRotatePrint[iStationIndex].GetMode();
					if(m_aobjRotatePrint[iStationIndex].IsRotate90()) {
						bRotateSideways = true;
					}
				}

				// RotateModeをチェック //
				iRotateMode = CheckRotatePrint(iStationIndex, iRotateMode, false, true, false);

				if(!bRotateSideways && m_aobjTransactionPrint[iStationIndex] != null) {
					bTransaction = true;
				}

				// ビットマッププリンアーグメント作成 //
				ImageControlFactory objFactory = new ImageControlFactory();
				// The bitmap printer object is chosen from the XML device info. The gradation type
				// is set only when that object supports gradation.
				BasePrintBitmap objPrintBitmap = objFactory.CreatePrintBitmap(m_objXMLDeviceInfo);
				if(objPrintBitmap is BaseBitmapGradation) {
					((BaseBitmapGradation) objPrintBitmap).SetGradationType(m_iGradationType);
				}

				// The command is built before the branch; the sideways branch passes
				// objPrintBitmap to PrintSidewayBitmap and does not use bCommand.
				byte[] bCommand = GetPrintBitmapCommand(iStationIndex, ImageDataType.FileName, fileName, null, PrintBitmapType.Normal, iWidth, iAlignment, objPrintBitmap, iRotateMode);

				if(bRotateSideways) {
					PrintSidewayBitmap(iStationIndex, objPrintBitmap, iRotateMode);
				} else {
					try {
						// The shared m_objPrintStruct is reported to the helper or the transaction
						// object. The finally block clears it even when printing throws, so its
						// contents do not carry over to the next request.
						PrintNormalBitmap(iStationIndex, bCommand, iRotateMode, bTransaction);
						if(!bTransaction) {
							m_objServiceHelper.SetPrintData(m_objPrintStruct);
						} else {
							m_aobjTransactionPrint[iStationIndex].IncrementPrintData(m_objPrintStruct);
						}
					} catch(PosControlException objErr) {
						throw objErr;
					} finally {
						m_objPrintStruct = null;
					}
				}
			}
		}


		/// <summary>
		/// ビットマップ登録命令要求
		/// </summary>
		/// <param name="bitmapNumber">定義するビットマップ番号</param>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="fileName">ビットマップファイルの名前</param>
		/// <param name="width">ビットマップの幅の処理</param>
		/// <param name="alignment">ビットマップファイルの横方向の印字位置を決める値</param>
		protected override void SetBitmap(int bitmapNumber, PrinterStation station, string fileName, PrinterBitmapWidth width, PrinterBitmapAlignment alignment) {

			lock (this) {

				////////////////////
				// 引数チェック //

				// バージョン チェック
				string strUposVer = CommonProperties.GetUposVersion();

				// 引数
				int iStation = (int) station;
				int iWidth = (int) width;
				int iALign = (int) alignment;

				// オブジェクトの生成チェック
				CheckOpenClaimEnable();

				// Same version-dependent initialization check as PrintBarCode.
				if(strUposVer == "false") {
					CheckInitialized();
				}

				// ステーションチェック
				int iStationIndex = GetStationIndex(iStation);
				if(iStation == (int) PrinterStation.Journal) { throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004); }
				// 現状特性
				if(!GetCapBitmap(iStationIndex)) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }

				// ビットマップ番号チェック
				if(bitmapNumber < 1 || bitmapNumber > 20) { throw new PosControlException("\"bitmapNumber\" parameter is illegal.", ErrorCode.Illegal, 1004); }
				// ファイル名チェック
				if(fileName == null) { throw new PosControlException("The file type is different.", ErrorCode.Illegal, 1004); }
				// ビットマップ削除
				if(fileName.Length == 0) {
					DeleteBitmap(iStationIndex, bitmapNumber, true);
					return;
				}


				// ビットマップの幅・配置
				int iCheckWidth = iWidth;
				int iCheckAlignment = iALign;
				CheckBitmapParameter(iStationIndex, iCheckWidth, iCheckAlignment, true);

				// マッピングモードチェック
				int iMapMode = m_objProperties.GetMapMode();
				// Unlike PrintBitmap, width and alignment are always converted with the X
				// resolution; rotation and page mode are not considered here.
				if(m_objProperties.GetMapMode() != (int) MapMode.Dots) {
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot((int) width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
					if(iALign > 0) { iALign = UnitConversion.ConvertMapToDot((int) alignment, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
				}

				////////////////////////////////////////////
				// ビットマップを登録するイメージデータに変換 //
				m_objImageCommandControl.SetStationIndex(iStationIndex);
				m_objImageCommandControl.SetSetBitmap(true);
				m_objImageCommandControl.SetLetterQuality(GetLetterQuality(iStationIndex));

				// Bitmap登録
				bool bBitmapSaved = false;
				try {
					// Each pass gets an image command struct, and its type bits choose the
					// storage: both 0x300 bits select NVRAM, 0x100 alone selects VRAM, anything
					// else selects memory. The loop ends as soon as one store reports success, and
					// a null struct throws.
					while(true) {
						ImageCommandStruct objImageCommand = GetImageCommandStruct(iStationIndex, (int) MapMode.Dots, 0);
						if(objImageCommand == null) { throw new PosControlException("SetBitmap", (ErrorCode)(-1)); }

						int iCommandType = objImageCommand.GetCommandType();
						if((iCommandType & 0x300) == 0x300) {
							// NVRAM書き込み
							if(m_objNVControl == null) { continue; }
							bBitmapSaved = SetNVRAMDownloadImage(bitmapNumber, iStationIndex, fileName, iWidth, iALign, objImageCommand);
						} else if((iCommandType & 0x100) == 0x100) {
							// VRAM書き込み
							bBitmapSaved = SetVRAMDownloadImage(bitmapNumber, iStationIndex, fileName, iWidth, iALign, objImageCommand);
						} else {
							// メモリ登録
							bBitmapSaved = SetMemoryImage(bitmapNumber, iStationIndex, fileName, iWidth, iALign, objImageCommand);
						}
						if(bBitmapSaved) { break; }
					}
				} catch(PosControlException objErr) {
					throw objErr;
				} finally {
					// The station's pending image data is cleared whether registration succeeded
					// or threw.
					m_aobjSetBitmap[iStationIndex].ClearImageData();
				}
			}
		}


		/// <summary>
		/// データを印刷する
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="strData">印刷データ</param>
		public override void PrintNormal(PrinterStation station, String strData) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) station;

				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				// Only null is rejected; an empty string goes on to printing.
				if(strData == null) { throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004); }

				string strDataTmp = strData;
				// For character sets 254 and 255 the string is converted to bytes, and each byte
				// becomes one char in the range 0–255. For example, byte 0x41 becomes 'A' and byte
				// 0xE9 becomes U+00E9.
				if(this.CharacterSet == 254 || this.CharacterSet == 255) {
					byte[] bConversion = null;
					try {
						bConversion = ConvertStringToBytes(strData, m_iBinaryConversion);
					} catch(PosControlException) {
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					char[] cConversion = new char[bConversion.Length];
					for(int i = 0; i < cConversion.Length; i++) {
						cConversion[i] = (char) (bConversion[i] & 0x00ff);
					}
					strDataTmp = new string(cConversion);
				}
				// CR/LF replacement runs after the byte conversion, so it sees the converted
				// characters.
				strDataTmp = ReplaceCRLF(strDataTmp);

				// 一般的なテキスト印刷処理 //
				bool bRotate = false;
				bool bTransaction = false;
				bool bPageMode = false;

				// 90° rotation takes priority: a rotated station prints sideways even in page
				// mode, and never uses transaction buffering. Page mode is chosen only when no 90°
				// rotation is set.
				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotate90()) { bRotate = true; }
				if(!bRotate && m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) { bPageMode = true; }
				if(!bRotate && m_aobjTransactionPrint[iStationIndex] != null) { bTransaction = true; }


				if(bPageMode) {
					ExecutePageModePrint(iStationIndex, strDataTmp);
				} else if(!bRotate) {
					// PrintImmediate calls the same method with the transaction flag false and the
					// last flag true.
					ExecuteNormalPrint(iStationIndex, strDataTmp, bTransaction, true, false);
				} else {
					ExecuteSidewayPrint(iStationIndex, strDataTmp);
				}
			}
		}


		/// <summary>
		/// データを非同期印刷する
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="strData">印刷するデータ</param>
		public override void PrintImmediate(PrinterStation station, String strData) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) station;

				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				if(strData == null) { throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004); }

				string strDataTmp = strData;
				if(this.CharacterSet == 254 || this.CharacterSet == 255) {
					byte[] bConversion = null;
					try {
						bConversion = ConvertStringToBytes(strData, m_iBinaryConversion);
					} catch(PosControlException) {
						throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004);
					}

					char[] cConversion = new char[bConversion.Length];
					for(int i = 0; i < cConversion.Length; i++) {
						cConversion[i] = (char) (bConversion[i] & 0x00ff);
					}
					strDataTmp = new string(cConversion);
				}
				strDataTmp = ReplaceCRLF(strDataTmp);

				// The immediate request is bracketed by WaitImmediateRequest(true) and
				// WaitImmediateRequest(false), and the finally block makes sure the false call
				// runs even when printing throws. Rotation, page mode and transaction state are
				// not consulted.
				m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);
				try {
					ExecuteNormalPrint(iStationIndex, strDataTmp, false, true, true);
				} finally {
					m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
				}
			}
		}


		/// <summary>
		/// ビットマップ印字命令要求
		/// （メモリにロードされているビットマップを印字）
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="data">印刷ビットマップのバイナリデータ</param>
		/// <param name="type">ビットマップのファイルフォーマット</param>
		/// <param name="width">ビットマップの幅の処理</param>
		/// <param name="alignment">横方向の印字位置を決める値</param>
		protected override void PrintMemoryBitmap(PrinterStation station, byte[] data, PrintBitmapType type, PrinterBitmapWidth width, PrinterBitmapAlignment alignment) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) station;
				int iWidth = (int) width;
				int iAlignment = (int) alignment;

				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				if(iStation == (int) PrinterStation.Journal) { throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004); }
				if(!GetCapBitmap(iStationIndex)) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode() && CheckPageModePrintBitmap(iStationIndex) == false) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }

				int iCheckWidth = iWidth;
				int iCheckAlignment = iAlignment;
				CheckBitmapParameter(iStationIndex, iCheckWidth, iCheckAlignment, false);

				int iMapMode = m_objProperties.GetMapMode();
				int iDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);

				// RotatePrintを確認してDpi取得 //
				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotate90() && m_aobjRotatePrint[iStationIndex].IsRotateBitmap()) {
					iDpiX = m_objCapStruct.GetPrintDpiY(iStationIndex);
				}

				/////////////////////////////////////////////
				// Bitmapで指定された場合の単位の変換処理     //
				/////////////////////////////////////////////
				bool bPageModePrint = false;
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) {
					bPageModePrint = true;
					int iPageModeDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
					if(iPageModeDirection == 4 || iPageModeDirection == 2) {
						iDpiX = m_objCapStruct.GetPrintDpiY(iStationIndex);
					}
				}

				if(iMapMode != (int) MapMode.Dots) {
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot((int) width, iMapMode, iDpiX); }
					if(iAlignment > 0) { iAlignment = UnitConversion.ConvertMapToDot((int) alignment, iMapMode, iDpiX); }
				}

				// Image.FromStream decodes the caller's bytes in the format the stream actually
				// holds. This happens after the unit conversion but before the page-mode branch,
				// so both paths receive a decoded Bitmap.
				MemoryStream objMemBitmap = new MemoryStream(data);
				Bitmap objBitmap = (Bitmap) Image.FromStream(objMemBitmap);

				if(iMapMode != (int) MapMode.Dots) {
					if(iWidth > 0) { iWidth = UnitConversion.ConvertMapToDot((int) width, iMapMode, m_objCapStruct.GetPrintDpiX(iStationIndex)); }
				}

				/////////////////////////////////
				// ページモード印刷処理 //
				if(bPageModePrint) {
					// Page mode returns early with the decoded bitmap; rotation, transaction and
					// statistics handling are skipped.
					ExecutePageModePrintMemoryBitmap(iStationIndex, objBitmap, type, iWidth, iAlignment);
					return;

				}


				/////////////////////
				// 一般的ビットマップ印字処理

				int iRotateMode = (int) PrintRotation.Normal;
				bool bRotateSideways = false;
				bool bTransaction = false;

				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].IsRotateBitmap()) {
					iRotateMode = m_aobjRotatePrint[iStationIndex].GetMode();
					if(m_aobjRotatePrint[iStationIndex].IsRotate90()) {
						bRotateSideways = true;
					}
				}

				// RotateModeをチェック
				iRotateMode = CheckRotatePrint(iStationIndex, iRotateMode, false, true, false);

				if(!bRotateSideways && m_aobjTransactionPrint[iStationIndex] != null) {
					bTransaction = true;
				}

				// ビットマッププリンアーグメント作成
				ImageControlFactory objFactory = new ImageControlFactory();
				BasePrintBitmap objPrintBitmap = objFactory.CreatePrintBitmap(m_objXMLDeviceInfo);
				// Unlike PrintBitmap, no gradation type is set here, and the source is the Bitmap
				// object with the caller's format type instead of a file name.
				byte[] bCommand = GetPrintBitmapCommand(iStationIndex, ImageDataType.BitmapObject, null, objBitmap, type, iWidth, iAlignment, objPrintBitmap, iRotateMode);

				if(bRotateSideways) {
					PrintSidewayBitmap(iStationIndex, objPrintBitmap, iRotateMode);
				} else {

					try {
						PrintNormalBitmap(iStationIndex, bCommand, iRotateMode, bTransaction);
						if(!bTransaction) {
							m_objServiceHelper.SetPrintData(m_objPrintStruct);
						} else {
							m_aobjTransactionPrint[iStationIndex].IncrementPrintData(m_objPrintStruct);
						}
					} catch(PosControlException objErr) {
						throw objErr;
					} finally {
						m_objPrintStruct = null;
					}
				}
			}
		}


		/// <summary>
		/// データを印刷する
		/// （２つのステーションに ”同時に印刷” する。）
		/// </summary>
		/// <param name="stations">印刷対象ステーションの値</param>
		/// <param name="strData1">印刷データ（stations で指定した1つ目のステーションへ印刷するデータ）</param>
		/// <param name="strData2">印刷データ（stations で指定した2つ目のステーションへ印刷するデータ）</param>
		public override void PrintTwoNormal(PrinterStation stations, string strData1, string strData2) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) stations;

				CheckOpenClaimEnable();

				// Each station pair is accepted either as the OR of two station flags or as the
				// matching Two* constant, and must have its concurrent-printing capability. Any
				// other value, including a single station, is an illegal parameter.
				switch(iStation) {
					case (int) (PrinterStation.Journal | PrinterStation.Receipt):
					case (int) PrinterStation.TwoReceiptJournal:
						if(!this.CapConcurrentJrnRec) { throw new PosControlException("The specified station is not mounted.", ErrorCode.Illegal, 1003); }
						break;
					case (int) (PrinterStation.Journal | PrinterStation.Slip):
					case (int) PrinterStation.TwoSlipJournal:
						if(!this.CapConcurrentJrnSlp) { throw new PosControlException("The specified station is not mounted.", ErrorCode.Illegal, 1003); }
						break;
					case (int) (PrinterStation.Receipt | PrinterStation.Slip):
					case (int) PrinterStation.TwoSlipReceipt:
						if(!this.CapConcurrentRecSlp) { throw new PosControlException("The specified station is not mounted.", ErrorCode.Illegal, 1003); }
						break;
					default:
						throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004);
				}
			}
		}


		/// <summary>
		/// 印刷データ回転方式を設定する。
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="rotation">印刷を行う際の回転方式</param>
		public override void RotatePrint(PrinterStation station, PrintRotation rotation) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) station;
				int iRotation = (int) rotation;

				bool bBitmap = false;
				bool bBarcode = false;


				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				if(iStation == (int) PrinterStation.Journal) { throw new PosControlException("\"station\" parameter is illegal.", ErrorCode.Illegal, 1004); }

				// The Bitmap and Barcode bits are read as flags and passed to CheckRotatePrint
				// together with the full rotation value.
				if((iRotation & (int) PrintRotation.Bitmap) == 0) {
					bBitmap = false;
				} else {
					bBitmap = true;
				}

				if((iRotation & (int) PrintRotation.Barcode) == 0) {
					bBarcode = false;
				} else {
					bBarcode = true;
				}

				int iRotateMode = CheckRotatePrint(iStationIndex, iRotation, true, bBitmap, bBarcode);

				// Bitmap or barcode flags are refused when the base rotation resolves to Normal,
				// because there is nothing to apply them to.
				if(iRotateMode == (int) PrintRotation.Normal) {
					if(bBitmap || bBarcode) { throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004); }
				}

				// Page mode is checked only after the parameters are validated, so a bad parameter
				// is reported before the page-mode state error.
				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) { throw new PosControlException("Under pagemode printing.", ErrorCode.Illegal, 1005); }

				// When the requested value, flags included, equals the stored mode, the call does
				// nothing.
				if(m_aobjRotatePrint[iStationIndex] != null && m_aobjRotatePrint[iStationIndex].GetMode() == iRotation) { return; }

				int iCurrentMode = (int) PrintRotation.Normal;
				if(m_aobjRotatePrint[iStationIndex] != null) {
					// The stored flags are masked off so that only base rotations are compared.
					// For example, going from Right90 with Bitmap to Right90 with Barcode does not
					// run ExecuteRotatePrint when the check yields Right90; only the stored mode
					// changes.
					iCurrentMode = m_aobjRotatePrint[iStationIndex].GetMode() & (~((int) PrintRotation.Bitmap | (int) PrintRotation.Barcode));
				}

				if(iCurrentMode != iRotateMode) {
					ExecuteRotatePrint(iStationIndex, iRotateMode, this.AsyncMode);
				}

				// The full requested value, flags included, is stored, and the GetMode comparison
				// above checks against it on the next call.
				if(m_aobjRotatePrint[iStationIndex] != null) {
					m_aobjRotatePrint[iStationIndex].SetMode(iRotation);
				}
			}
		}



		/// <summary>
		/// 指定された印刷データをトランザクション印刷する
		/// </summary>
		/// <param name="station">印刷対象ステーションの値</param>
		/// <param name="control">トランザクション印刷の実行方法</param>
		public override void TransactionPrint(PrinterStation station, PrinterTransactionControl control) {

			lock (this) {

				// 引数チェック //
				int iStation = (int) station;
				int iControl = (int) control;

				CheckOpenClaimEnable();
				int iStationIndex = GetStationIndex(iStation);
				// Only the Transaction and Normal controls are valid.
				if(iControl != (int) PrinterTransactionControl.Transaction && iControl != (int) PrinterTransactionControl.Normal) { throw new PosControlException("The 2nd parameter is illegal.", ErrorCode.Illegal, 1004); }

				// Nothing happens when the station is already in the requested mode, or when
				// Normal is requested and no transaction object exists.
				if(m_aobjTransactionPrint[iStationIndex] != null && m_aobjTransactionPrint[iStationIndex].GetMode() == iControl) { return; }
				if(m_aobjTransactionPrint[iStationIndex] == null && iControl == (int) PrinterTransactionControl.Normal) { return; }

				ExecuteTransactionPrint(iStationIndex, iControl, this.AsyncMode);
			}
		}


		/// <summary>
		/// レシートカッターでレシート用紙を切断する（同期モードのみサポート）。
		/// </summary>
		/// <param name="iPercentage">切り取る紙の量（１～１００）</param>
		public override void CutPaper(int iPercentage) {

			lock (this) {

				// 引数チェック //
				CheckOpenClaimEnable();
				// The capability is checked before the range, so a printer without a cutter
				// reports 1003 even for an out-of-range value.
				if(!this.CapRecPaperCut) { throw new PosControlException("There is no function.", ErrorCode.Illegal, 1003); }

				if(iPercentage < 0 || iPercentage > 100) { throw new PosControlException("Parameter is illegal.", ErrorCode.Illegal, 1004); }

				int iStationIndex = GetStationIndex((int) PrinterStation.Receipt);

				if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()) { throw new PosControlException("Under pagemode printing.", ErrorCode.Illegal, 1005); }

				// A zero percentage returns without output, but only after the page-mode check, so
				// it still fails in page mode.
				if(iPercentage == 0) { return; }		// なにも処理を実施しない


				// プリンター回転印刷中チェック
				int iDefaultRotationMode = m_objPrinterSetting.GetStationSettingObject(iStationIndex).GetRotationMode();
				switch(iDefaultRotationMode) {
					case (int) PrintRotation.Right90:
					case (int) PrintRotation.Left90:
						throw new PosControlException("Under rotation printing.", ErrorCode.Illegal, 1005);
				}

				byte[] cutCommand = m_aobjCommandSetter[iStationIndex].GetCommandCutter(iPercentage);

				BasePrinterSetting objSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
				// The clone is taken before SetBuffer(true), so objTrnSetting keeps the earlier
				// state while objSetting is switched to buffering; both are passed on with the
				// command.
				BasePrinterSetting objTrnSetting = (BasePrinterSetting)objSetting.Clone();
				objSetting.SetBuffer(true);	// 次印刷まで印刷データをバッファする

				// Without a transaction the cut is sent at once in the current async mode and
				// statistic 2008 is incremented by one. With a transaction the cut is appended to
				// the transaction data, and the cut count is stored in m_objPrintStruct instead.
				if(m_aobjTransactionPrint[iStationIndex] == null) {
					OutputDataStruct objCommunicationData = new OutputDataStruct();
					objCommunicationData.SetDataInformation(cutCommand, objSetting, objTrnSetting, true);
					SendOutputData(objCommunicationData, this.AsyncMode, true, false);
					m_objServiceHelper.CountData(2008, 1);
				} else {
					m_objPrintStruct = new StatisticsPrintStruct(iStationIndex);
					m_objPrintStruct.SetRecPaperCutCount(1);
					AddTransactionData(iStationIndex, cutCommand, objSetting, objTrnSetting);
				}
			}
		}

	}

}
