/*
 * Turns barcode data and images into printer commands for normal, rotated and page-mode printing,
 * and registers images in the printer's NV memory. Most image paths draw an ImageCommandStruct
 * from the shared m_objImageCommandControl and an ImageDataStruct from the per-station template.
 * Both pass through the AdjustImageStruct hook and then go to an image creator. Page-mode results
 * are appended to m_aobjPageMode, rotated ones to m_aobjRotatePrint, and normal ones are sent at
 * once or queued for a transaction. GetPrintBitmapCommand sets the shared m_objPrintStruct, which
 * PrintSidewayBitmap consumes and resets. NV registration polls m_abyResponseData and
 * m_iDownloadFreeSize, which are filled outside these methods.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Threading;
using Opos.PointOfService;
using Microsoft.PointOfService;
using BasicShim = Opos.PointOfService.BasicShimServiceObjects;
using posExceptionCode = Microsoft.PointOfService.ErrorCode;
using posPowerState = Microsoft.PointOfService.PowerState;

using com.privato.uposcommon;
using com.privato.uposcommon.codepage;
using com.privato.uposcommon.dp;
using uposErrorResultCode = com.privato.uposcommon.codepage.ErrorCodes;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.dev;
using com.privato.uposcommon.util.XML;
using com.privato.uposcommon.util;

using com.privato.upos;
using com.privato.upos.CommandPeripheral;
using com.privato.upos.firm;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.nv;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.drw;
using com.privato.upos.pntr.adapter;
using com.privato.upos.stat;

using bitmapType = com.privato.upos.DataType;

namespace com.privato.upos.pntr
{
	/// <summary>
	/// プリンタポート共通サービスのスーパークラスです。
	/// </summary>
	abstract public partial class CommonPrinterService :  
        BasicShim.PosPrinterShimBasic, 
        BaseAccessToService, 
        CheckHealthCallback, 
        BaseConfigProperties,
        BaseNotifyFirmProcess, 
        BaseFirmEventListener, 
        Service.com.privato.upos.BaseGetConfirmState
	{
        #region バーコード印刷処理メソッド
		/// <summary>
		/// 変動印刷中のバーコード印字処理実行メソッドです。
		/// </summary>
		/// <param name="iStationIndex">StationIndex</param>
		/// <param name="iSymbology">Symbology</param>
		/// <param name="iAlignment">Alignment</param>
		/// <param name="abyData">Data</param>
		/// <param name="objCommandCreater">objCommandCreater</param>
		protected virtual void ExecutePageModePrintBarcode(int iStationIndex, int iSymbology, int iAlignment, byte[] abyData, BaseBarCodeCommandCreator objCommandCreater)
		{
			// Works in two guarded steps. First the creator turns symbology and data into a
			// BarCodeCommandStruct. Then the struct is appended to this station's page-mode buffer
			// with the station setting and properties. Nothing is sent to the device by this
			// method.
			BarCodeCommandStruct objStruct = null;
			try
			{
				// Alignment is set on the struct only after creation, so an encoding failure is
				// reported before the alignment value is applied.
				objStruct = objCommandCreater.CreateBarCodeCommand(iSymbology, abyData, false);
				objStruct.SetAlignment(iAlignment);
			}
			catch(PrintBarCodeException objException)
			{
				// PrintBarCodeException keeps its own extended code under ErrorCode.Illegal.
				// Parameter errors are reported with the raw code -1 and no extended code.
				throw new PosControlException(objException.GetMessage(), posExceptionCode.Illegal, objException.GetErrorCode(), objException);
			}
			catch(IllegalParameterException objException)
			{
				throw new PosControlException(objException.GetMessage(), (posExceptionCode)(-1), objException);
			}
			// The station setting is fetched only after the command was built, so a barcode that
			// cannot be encoded never touches the page-mode buffer.
			BasePrinterSetting objStationSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			try
			{
				m_aobjPageMode[iStationIndex].AppendBarcodeData(objStruct, objStationSetting, m_objProperties);
			}
			catch(PrinterCommandException objException)
			{
				// Command failures keep both the device error code and the extended code carried
				// by PrinterCommandException.
				throw new PosControlException(objException.Message, (posExceptionCode)objException.GetErrorCode(), objException.GetErrorCodeExtended(), objException);
			}
			catch(IllegalParameterException objException)
			{
				throw new PosControlException(objException.Message, (posExceptionCode)(-1), objException);
			}
		}
		#endregion

		#region バーコード印刷補助処理メソッド
		/// <summary>
		/// ローテッド印字モード時の回転印字モード取得処理を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <returns>回転印字モード</returns>
		protected virtual int GetRotateModeFromPageModeDirection(int iStationIndex)
		{
			// Default 1 is returned when the station has no page-mode object, page mode is off, or
			// the direction is not 1 to 4. Inside page mode the mapping is: direction 1 gives 1, 4
			// gives 257, 2 gives 258 and 3 gives 259. For example, direction 2 yields 258, which
			// GetImageDataStruct treats as an axis-swapping mode.
			int iRotateMode			= 1;
			if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode())
			{
				int iDirection		= m_objProperties.GetPageModePrintDirection(iStationIndex);
				switch (iDirection)
				{
					case 1:
						iRotateMode	= 1;
						break;
					case 4:
						iRotateMode	= 257;
						break;
					case 2:
						iRotateMode = 258;
						break;
					case 3:
						iRotateMode = 259;
						break;
					default:
						break;
				}
			}
			return iRotateMode;
		}

		/// <summary>
		/// バーコードリストを更新します。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="iSymbology">バーコード種別</param>
		protected virtual void AddBarCodeList(int iStationIndex, int iSymbology)
		{
			// The per-station table is created lazily, so the first barcode after ClearBarcodeList
			// starts a new one.
			if (m_aMapBarCodeType[iStationIndex] == null) 
			{
				m_aMapBarCodeType[iStationIndex] = new System.Collections.Hashtable(0);
			}

			//1.4
			//バーコードの種別判断用なので、objDataではなく、iSymbology
			//で判断させる。（指定数検索用なので。）
			int key = iSymbology;
			// Hashtable's indexer yields null for a missing key, while Add throws on an existing
			// one, so checking first makes a repeated symbology a no-op. Each symbology is stored
			// once per station with the station index as its value. The table's count is therefore
			// the number of distinct symbologies used on that station.
			if (m_aMapBarCodeType[iStationIndex][key] == null) 
			{
				//リスト内登録シンボルタイプは1モードあたり1つの制限を取り除く
				int iValueType = iStationIndex;
				m_aMapBarCodeType[iStationIndex].Add(key, iValueType);
			}
		}

		/// <summary>
		/// バーコードリストをクリアします。
		/// </summary>
		protected virtual void ClearBarcodeList()
		{
			// Only stations 0 and 1 are reset. Each table is emptied and then dropped, so
			// AddBarCodeList recreates it on demand.
			if (m_aMapBarCodeType[0] != null)
			{
				m_aMapBarCodeType[0].Clear();
				m_aMapBarCodeType[0] = null;
			}

			if (m_aMapBarCodeType[1] != null)
			{
				m_aMapBarCodeType[1].Clear();
				m_aMapBarCodeType[1] = null;
			}
		}
		#endregion

		#region 文字列変換メソッド
		/// <summary>
		/// 指定された文字列データとバイナリ変換指定から、Byte配列データを取得します。
		/// </summary>
		/// <param name="strData">頭に制御コードを付加する文字列データ</param>
		/// <param name="iBinaryConversion">バイナリ変換指定データ</param>
		/// <returns>制御コードに文字列データを追加したByte配列データ</returns>
		/// <exception cref="PosControlException">
		/// 想定外のエラーが発生した場合
		/// </exception>
		protected virtual byte[] ConvertStringToBytes(string strData, int iBinaryConversion)
		{
			//制御上限桁数修正もGetFontCommandで行っている為、
			//ここでは行わない
			byte[] abyData = null;

			char[] achData;
			int iBefore, iAfter;
			// The conversion mode picks one of three paths. Mode 1 packs digit pairs into bytes,
			// mode 2 packs three-digit decimal groups into bytes, and any other value encodes the
			// text with the current CharacterSet code page. An empty string yields an empty array
			// on each path.
			switch (iBinaryConversion)
			{
				case 1:
					//Byte型に変換できるか事前チェック
					if (strData.Length % 2 != 0)
					{
						// An odd length cannot form whole pairs, so it is refused before any byte
						// is written.
						throw new PosControlException("", posExceptionCode.Illegal);
					}
					else
					{
						achData = strData.ToCharArray();
						iBefore=0;
						iAfter=0;
						abyData = new byte[achData.Length / 2];
						int iCnt = 0;
						for (int i=0; i<achData.Length; i+=2)
						{
							// Each character minus '0' (0x30) becomes one nibble, high nibble
							// first. For example, "1234" gives (1 << 4) | 2 = 0x12, then 0x34.
							iBefore = achData[i] - 0x30;
							iAfter	= achData[i+1] - 0x30;
							abyData[iCnt++] = (byte) (((iBefore << 0x04)) | (byte)iAfter);
						}
					}
					break;
				case 2:
					//Byte型に変換できるか事前チェック
					if (strData.Length % 3 != 0)
					{
						// The length must be a multiple of three, so "6566" is refused while
						// "065066" is accepted.
						throw new PosControlException("", posExceptionCode.Illegal);
					}
					else
					{
						char[] dum = strData.ToCharArray();
						int iSmall = 0;
						abyData = new byte[dum.Length / 3];
						int iCnt = 0;
						for (int i=0; i<dum.Length; i+=3)
						{
							// Three characters are read as one decimal number: "065" gives 0*100 +
							// 6*10 + 5 = 65, stored as one byte.
							iSmall = (dum[i]-0x30)*100;
							iSmall += (dum[i+1] - 0x30)*10;
							iSmall += dum[i+2] - 0x30;
							abyData[iCnt++] = (byte) (iSmall);
						}
					}
					break;
				default:
					try
					{
						// The CharacterSet property is turned into a code page index and then into
						// a code page name that Encoding.GetEncoding accepts.
						string strCodePage		= ByteArray.GetCodePageString(ByteArray.GetCodePageIndex(CharacterSet));
						Encoding objEncoding	= Encoding.GetEncoding(strCodePage);
						abyData					= objEncoding.GetBytes(strData);
					}
					catch(Exception)
					{
						// If the lookup or the encoding throws, each char falls back to the first
						// byte BitConverter returns for it, which on little-endian machines is the
						// low byte. For example, 'A' (0x0041) becomes 0x41, and the output length
						// equals the character count.
						char[] achDatum	= strData.ToCharArray();
						abyData			= new byte[achDatum.Length];
						byte[] abyWorkDatum = null;
						for(int iCnt = 0; iCnt < achDatum.Length; iCnt++)
						{
							abyWorkDatum	= System.BitConverter.GetBytes(achDatum[iCnt]);
							abyData[iCnt]	= abyWorkDatum[0];
						}
					}
					break;
			}
			return abyData;
		}
		#endregion

		#region 印字制御メソッド
		/// <summary>
		/// イメージデータの入力モードから印刷用バイナリデータを取得するメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="eImageDataType">イメージデータの入力モードを表す値（ファイル名:0 ／ ビットマップ:1）</param>
		/// <param name="strFileName">印字イメージファイル</param>
		/// <param name="objBitmap">印字イメージビットマップデータ</param>
		/// <param name="type">印字イメージビットマップデータの画像の種類</param>
		/// <param name="iWidth">印字イメージ幅</param>
		/// <param name="iAlignment">印字イメージ均等割付値</param>
		/// <param name="objPrintBitmap">画像印字コマンドクリエータ</param>
		/// <param name="iRotateMode">回転印字モード</param>
		/// <returns>印刷用バイナリデータ配列</returns>
		protected virtual byte[] GetPrintBitmapCommand(int iStationIndex, ImageDataType eImageDataType,
			string strFileName, Bitmap objBitmap, PrintBitmapType type, int iWidth,
			int iAlignment, BasePrintBitmap objPrintBitmap, int iRotateMode)
		{
			byte[] abyCommandData = null;
			try
			{
				// The shared image command control is primed with the station, the SetBitmap flag
				// off and this station's letter quality. This happens before GetImageCommandStruct
				// draws a struct from that same control. Key code -1 is requested here.
				m_objImageCommandControl.SetStationIndex(iStationIndex);
				m_objImageCommandControl.SetSetBitmap(false);
				m_objImageCommandControl.SetLetterQuality(GetLetterQuality(iStationIndex));
				ImageCommandStruct objCommandStruct = GetImageCommandStruct(iStationIndex, iRotateMode, -1);
				
				//イメージデータ作成
				ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex, iRotateMode);
				//イメージデータ調整
				AdjustImageStruct(iStationIndex, iRotateMode, objCommandStruct, objDataStruct);
				// Only FileName and BitmapObject produce data. Any other ImageDataType leaves the
				// result null, and null is still returned after the statistics are recorded.
				switch (eImageDataType)
				{
					case ImageDataType.FileName:
						abyCommandData = objPrintBitmap.GetImageCommand(
							strFileName, iWidth, iAlignment, iRotateMode, objDataStruct, objCommandStruct);
						break;
					case ImageDataType.BitmapObject:
						abyCommandData = objPrintBitmap.GetMemoryBitmapImageCommand(
							objBitmap, type, iWidth, iAlignment, iRotateMode, objDataStruct, objCommandStruct);
						break;
				}
				// A new statistics struct replaces m_objPrintStruct on each call. In this document
				// the field is set only here, and PrintSidewayBitmap passes it to the rotate
				// buffer and then nulls it, so this method has to run first for that count to
				// exist.
				m_objPrintStruct = new StatisticsPrintStruct(iStationIndex);
				int iPrintWidth = iWidth;
				// Width -11 is counted using the image's original pixel width. For example, a
				// 400-dot-wide image passed with -11 is counted as 400, while an explicit width of
				// 300 is counted as 300.
				if(iWidth == -11)
				{
					iPrintWidth = objDataStruct.GetOrgImageWidth();
				}
				m_objPrintStruct.SetCharPrintedCount(iPrintWidth,
					objDataStruct.GetOrgImageWidth(), objDataStruct.GetOrgImageHeight(),
					m_objCapStruct.GetDefaultCharHeight(iStationIndex),
					m_objCapStruct.GetDefaultCharWidth(iStationIndex), m_objPrinterSetting.GetLineSpacing());
			}
			catch(PrinterImageException objException)
			{
				throw new PosControlException(objException.Message,
					(posExceptionCode)objException.GetErrorCode(), objException.GetErrorCodeExtended(), objException);
			}
			catch(IllegalParameterException objException)
			{
				throw new PosControlException(objException.Message, (posExceptionCode)(-1), objException);
			}
			catch(PosControlException e)
			{
				throw e;
			}
			catch(Exception e)
			{
				throw new PosControlException(e.Message, (posExceptionCode)(-1), e);
			}
			finally
			{
				// The creator's image data is cleared whether or not the command was built.
				objPrintBitmap.ClearImageData();
			}
			return abyCommandData;
		}

		/// <summary>
		/// 通常印字のイメージ印字を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="abyData">印字要求コマンド</param>
		/// <param name="iRotateMode">回転印字モード</param>
		/// <param name="bTransaction">トランザクションフラグ</param>
		protected virtual void PrintNormalBitmap(int iStationIndex, 
			byte[] abyData, int iRotateMode, bool bTransaction)
		{
			BasePrinterSetting objCurrentPrinterSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			// Normal printing puts rotation mode 1 and buffered output on the station's own
			// setting.
			objCurrentPrinterSetting.SetRotationMode(1);
			objCurrentPrinterSetting.SetBuffer(true);
			//1.8
			BasePrinterSetting objAddBufferPrinterSetting = (BasePrinterSetting)objCurrentPrinterSetting.Clone();
			objAddBufferPrinterSetting.SetBuffer(false);
			objAddBufferPrinterSetting.ClearTransmitImageSize();
			objAddBufferPrinterSetting.IncrementTransmitImageSize(abyData.Length);

			// Outside a transaction the data is sent at once through SendOutputData using the
			// current AsyncMode. Inside one, the same data and both settings are queued with
			// AddTransactionData instead.
			if (!bTransaction)
			{
                //データをプリンタに送信。
				OutputDataStruct objOutputData = new OutputDataStruct();
				objOutputData.SetDataInformation(abyData, objCurrentPrinterSetting, objAddBufferPrinterSetting, true);
				SendOutputData(objOutputData, AsyncMode, true, false);
			}
			else
			{
				AddTransactionData(iStationIndex, abyData, objCurrentPrinterSetting, objAddBufferPrinterSetting);
			}
		}

		/// <summary>
		/// ローテッド印字または、横長印字のイメージ印字を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="objPrintBitmap">イメージ印字コマンドクリエータ</param>
		/// <param name="iRotateMode">回転印字モード</param>
		protected virtual void PrintSidewayBitmap(int iStationIndex,
			BasePrintBitmap objPrintBitmap, int iRotateMode)
		{
			try
			{
				// Station 1 has two extra preconditions. Print side value 2 is rejected as
				// unsupported with extended code 1003. The slip selection recorded when rotated
				// printing started must also equal the current one, otherwise the state is
				// reported illegal with extended code 1005.
				if (iStationIndex == 1)
				{
					int iControlMethod = m_objProperties.GetSlpPrintSide();
					if( iControlMethod == 2 )
					{
						throw new PosControlException("Function is not supported.", (posExceptionCode)(posExceptionCode.Illegal), 1003);//非サポート
					}
					else if(m_aobjRotatePrint[iStationIndex].GetStartSetting().GetSlipSelection()
						!= m_objPrinterSetting.GetSlipSelection())
					{
						throw new PosControlException("The printer state is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1005);
					}
				}
				BasePrinterSetting objPrinterSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
				// The station setting receives the requested rotate mode before the sideways image
				// is appended, so the append sees this mode.
				objPrinterSetting.SetRotationMode(iRotateMode);
				SidewayPrintImageStruct objSidewayPrintImageStruct	= objPrintBitmap.GetSidewayPrintImageStruct();
				m_aobjRotatePrint[iStationIndex].AppendBitmapData(objSidewayPrintImageStruct, objPrinterSetting, m_objProperties);
				// m_objPrintStruct, set by GetPrintBitmapCommand, is added to the rotate buffer's
				// print data.
				m_aobjRotatePrint[iStationIndex].IncrementPrintData(m_objPrintStruct);
			}
			catch(PrinterCommandException objException)
			{
				throw new PosControlException(objException.GetMessage(),
					(posExceptionCode)objException.GetErrorCode(), objException.GetErrorCodeExtended());
			}
			catch(IllegalParameterException objException)
			{
				throw new PosControlException(objException.GetMessage(),
					(posExceptionCode)(-1), objException);
			}
			finally
			{
				// Cleanup runs on success and on failure, so the creator is emptied and the shared
				// statistics struct is reset either way.
				objPrintBitmap.ClearImageData();
                m_objPrintStruct = null;
			}
		}

		#endregion

		#region 印字制御補助メソッド

		/// <summary>
		/// 引数に指定されたステーションがページモードの印字に使用できるかチェックするメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <returns>印字可否（true：印字可／false：印字不可）</returns>
		protected virtual bool CheckPageModePrintBitmap(int iStationIndex)
		{
			// A page-mode image is allowed only when the station's descriptor has the bit required
			// by the direction. Directions 1 and 3 need bit 1, directions 2 and 4 need bit 4, and
			// any other direction leaves the mask 0, so the result is false. For example,
			// descriptor 5 with direction 2 gives 5 & 4 = 4, true; descriptor 1 with direction 4
			// gives 0, false.
			int iCurrentDirection	= m_objProperties.GetPageModePrintDirection(iStationIndex);
			int iCurrentDescriptor	= m_objProperties.GetPageModeDescriptor(iStationIndex);
			int iTmpCurrentDescriptor = 0;
			switch(iCurrentDirection)
			{
				case 1 :
					iTmpCurrentDescriptor = 1;
					break;
				case 4 :
					iTmpCurrentDescriptor = 4;
					break;
				case 2 :
					iTmpCurrentDescriptor = 4;
					break;
				case 3 :
					iTmpCurrentDescriptor = 1;
					break;
			}
			bool bResult = false;
			if((iCurrentDescriptor & iTmpCurrentDescriptor) != 0)
			{
				bResult = true;
			}

			return bResult;
		}
		/// <summary>
		/// ページモードのイメージ印字を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="eImageDataType">印字イメージの種別</param>
		/// <param name="strFileName">印字イメージファイルパス（eImageDataType＝0の時）</param>
		/// <param name="objBitmap">印字イメージビットマップ（eImageDataType＝1の時）</param>
		/// <param name="type">印字イメージビットマップタイプ</param>
		/// <param name="iWidthDots">印字イメージ幅</param>
		/// <param name="iAlignmentDots">印字イメージ座標</param>
		protected virtual void ExecutePageModePrintBitmap(int iStationIndex,
			ImageDataType eImageDataType, string strFileName, Bitmap objBitmap,
			PrintBitmapType type, int iWidthDots, int iAlignmentDots)
		{
			//プロパティの取得
			int iDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
			//デフォルトの回転モードの取得
			int iRotateMode = GetRotateModeFromPageModeDirection(iStationIndex);
			//イメージコマンドの作成
			m_objImageCommandControl.SetStationIndex(iStationIndex);
			m_objImageCommandControl.SetSetBitmap(false);
			m_objImageCommandControl.SetLetterQuality(GetLetterQuality(iStationIndex));
			// The command struct is requested with rotate mode 258, while the data struct and the
			// adjustment use the mode derived from the direction. For direction 1 the two are
			// therefore built with modes 258 and 1.
			ImageCommandStruct objCommandStruct = GetImageCommandStruct(iStationIndex, 258, -1);
				
			//イメージデータ作成
			ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex, iRotateMode);
			//イメージデータ調整
			AdjustImageStruct(iStationIndex, iRotateMode, objCommandStruct, objDataStruct);
			//イメージ印字コマンドクリエータ作成
			ImageControlFactory controlFactory = new ImageControlFactory();
			// Each call builds its own creator from the XML device info, so its image state is not
			// shared with the other print paths.
			BasePrintBitmap objPrintBitmap = controlFactory.CreatePrintBitmap( m_objXMLDeviceInfo );
			int iAlignment = iAlignmentDots;
			// Alignment -1 is replaced by the page-mode horizontal position; other values pass
			// unchanged. For example, -1 with a horizontal position of 120 becomes 120.
			if(iAlignment == -1)
			{
				iAlignment = m_objProperties.GetPageModeHorizontalPosition(iStationIndex);
			}
			// Only the size of the page-mode print area is given to the check, not its position.
			Rectangle PrintArea = m_objProperties.GetPageModePrintArea(iStationIndex);
			PageModeImageStruct objPageModeImageStruct = null;
			try
			{
				//イメージ印字コマンドクリエータのチェックロジック
				objPrintBitmap.CheckPageModeImage(
					eImageDataType, strFileName, objBitmap, type,
					iWidthDots, iAlignment, iDirection, PrintArea.Size, objDataStruct, objCommandStruct);
				//イメージ印字コマンドクリエータから完成イメージを供給する。
				objPageModeImageStruct = objPrintBitmap.GetPageModeImageStruct();
			}
			catch(PrinterImageException objException)
			{
				//印字エリアからはみ出しても印字を行う。
				if ((objException.GetErrorCodeExtended() != 206)
					|| (objException.GetErrorCode() != (int)posExceptionCode.Extended))
				{
					throw new PosControlException(objException.GetMessage(), (posExceptionCode)objException.GetErrorCode(),
						objException.GetErrorCodeExtended(), objException);
				}
				// Only an Extended error with extended code 206 falls through. The image struct is
				// then still taken from the creator and appended. Any other image error has
				// already been rethrown with its own codes.
				objPageModeImageStruct = objPrintBitmap.GetPageModeImageStruct();
			}
			catch(Exception e)
			{
				// Any other exception from the check or the struct retrieval becomes code -1.
				throw new PosControlException(e.Message, (posExceptionCode)(-1), e);
			}
			finally
			{
				// The creator is cleared after the struct was taken from it, in both the normal
				// and the tolerated-error path.
				objPrintBitmap.ClearImageData();
			}
			// A null struct ends the call without adding anything.
			if (objPageModeImageStruct == null)
			{
				return;
			}

			BasePrinterSetting objStationSetting = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
			try
			{
				// Appending goes to this station's page-mode buffer. Command errors keep the
				// device codes, while parameter errors become -1.
				m_aobjPageMode[iStationIndex].AppendBitmapData(objPageModeImageStruct, objStationSetting, m_objProperties);
			}
			catch(PrinterCommandException objException)
			{
				throw new PosControlException(objException.Message, (posExceptionCode)objException.GetErrorCode(), objException.GetErrorCodeExtended());
			}
			catch(IllegalParameterException objException)
			{
				throw new PosControlException(objException.Message, (posExceptionCode)(-1), objException);
			}
		}

		/// <summary>
		/// ページモードの印刷者等のイメージ印字を行います。ただし、ファイル指定で印刷を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="strFileName">印字イメージファイルパス</param>
		/// <param name="iWidthDots">印字イメージ幅</param>
		/// <param name="iAlignmentDots">印字イメージ座標</param>
		protected virtual void ExecutePageModePrintFileBitmap(
			 int iStationIndex, string strFileName, int iWidthDots, int iAlignmentDots)
		{
			// File-name wrapper: the bitmap argument is null and the type is the default
			// PrintBitmapType value.
			ExecutePageModePrintBitmap(iStationIndex, ImageDataType.FileName, strFileName, null, default(PrintBitmapType), iWidthDots, iAlignmentDots);
		}

		/// <summary>
		/// ページモードの印刷者等のイメージ印字を行います。ただし、ビットマップ指定で印刷を行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="objBitmap">印字イメージビットマップ</param>
		/// <param name="type">印字イメージビットマップタイプ</param>
		/// <param name="iWidthDots">印字イメージ幅</param>
		/// <param name="iAlignmentDots">印字イメージ座標</param>
		protected virtual void ExecutePageModePrintMemoryBitmap(
			 int iStationIndex, Bitmap objBitmap, PrintBitmapType type, int iWidthDots, int iAlignmentDots)
		{
			// Memory-bitmap wrapper: the file name is null, and the bitmap and type are forwarded.
			ExecutePageModePrintBitmap(iStationIndex, ImageDataType.BitmapObject, null, objBitmap, type, iWidthDots, iAlignmentDots);
		}

		/// <summary>
		/// BaseConfirmState内部判断パラメータ設定メソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="iWidth">印字イメージ幅</param>
		/// <param name="iAlignment">印字イメージ座標</param>
		/// <param name="bSetBitmap">イメージ登録的使用か：true:する　/　false:しない</param>
		protected virtual void CheckBitmapParameter(int iStationIndex, int iWidth, int iAlignment, bool bSetBitmap)
		{
			// イメージ指定（幅指定）
			if (iWidth <= 0 && iWidth != -11)
			{
				// Width must be positive, with -11 as the only accepted non-positive value, so 0
				// or -5 fail here with extended code 1004.
				throw new PosControlException("\"width\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1004);
			}

			// イメージ指定（配置指定）
			if (iAlignment < 0
				&& iAlignment != -1
				&& iAlignment != -2
				&& iAlignment != -3)
			{
				// Alignment may be 0, positive, or one of -1, -2 and -3, so -4 is rejected.
				throw new PosControlException("\"alignment\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1004);
			}

			// 横持ち時のイメージ指定（配置指定）チェック
			if (iStationIndex == 1
				&& m_objProperties.GetSlpPrintSide() == 2
				&& m_bEndorseFont == false)
			{
				// For station 1 with print side 2 and no endorse font, only alignment 0 or -1
				// survives; -2, -3 and any positive value are rejected.
				if (iAlignment == -2
					|| iAlignment == -3
					|| iAlignment > 0)
				{
					throw new PosControlException("\"alignment\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1004);
				}
			}

			// The image counts as rotated when the rotate-print object is rotating a bitmap by 90,
			// or when page mode is on with direction 4 or 2.
			bool bIsRotatePrint = false;
			if (m_aobjRotatePrint[iStationIndex] != null
				&& m_aobjRotatePrint[iStationIndex].IsRotateBitmap() == true
				&& m_aobjRotatePrint[iStationIndex].IsRotate90() == true)
			{
				bIsRotatePrint = true;
			}

			int iDirection;
			if (m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode())
			{
				iDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
				if (iDirection == 4
					|| iDirection == 2)
				{
					bIsRotatePrint = true;
				}
			}

			// 最大印字可能桁数を取得する
			int iMaxDot = GetLineWidth(iStationIndex, true);
			// iMaxLine keeps the plain line width. For rotated printing without bSetBitmap,
			// iMaxDot becomes the page height, so the width must fit both the line width here and
			// the page height below. With bSetBitmap both limits stay at the line width.
			int iMaxLine = iMaxDot;
			if (bIsRotatePrint)
			{
				if (bSetBitmap == false)
				{
					iMaxDot = GetMaxPageHeight(iStationIndex, true);
					if (iWidth > iMaxLine)
					{
						throw new PosControlException("\"width\" parameter is illegal.",
							(posExceptionCode)(posExceptionCode.Illegal), 1004);
					}
				}
			}

			// Example with a 576-dot line width and no rotation: width 600 fails here, while -11
			// always passes this test because it is negative.
			if (iWidth > iMaxDot)
			{
				throw new PosControlException("\"width\" parameter is illegal."
					, (posExceptionCode)(posExceptionCode.Illegal), 1004);
			}


			// Station 1 is looked up by its current slip selection when the command setter builds
			// margin and alignment commands; other stations use their own index.
			int iSwitchStationIndex = iStationIndex;
			if (iSwitchStationIndex == 1)
			{
				iSwitchStationIndex = m_objPrinterSetting.GetSlipSelection();
			}

			if (iAlignment > 0)
			{
				// A positive alignment and the image must both fit. Alignment 100 with width 500
				// against a 576-dot limit gives 600 > 576, so the width is reported illegal. An
				// empty left-margin command means the offset cannot be produced, and it is refused
				// with 1003.
				if (iAlignment > iMaxDot)
				{
					throw new PosControlException("\"alignment\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1004);
				}
				else if ((iWidth + iAlignment) > iMaxDot)
				{
					throw new PosControlException("\"width\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1004);
				}
				else if (m_aobjCommandSetter[iStationIndex].GetCommandLeftMargin(iAlignment, iSwitchStationIndex).Length == 0)
				{
					throw new PosControlException("\"alignment\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1003);
				}
			}
			else if (iAlignment == -2
				|| iAlignment == -3)
			{
				// Alignments -2 and -3 need a non-empty alignment command from the station's
				// command setter, else 1003. Alignments 0 and -1 skip these command checks.
				if (m_aobjCommandSetter[iStationIndex].GetCommandAlignment(iAlignment, iSwitchStationIndex).Length == 0)
				{
					throw new PosControlException("\"alignment\" parameter is illegal.", (posExceptionCode)(posExceptionCode.Illegal), 1003);
				}
			}
		}
		/// <summary>
		/// 中央画像印字指令情報を取得するメソッドです。
		/// </summary>
		/// <param name="iStationIndex">StationIndex</param>
		/// <param name="iRotateMode">RotateMode</param>
		/// <param name="iKeyCode">印字末尾制御文字コード</param>
		/// <returns>中央画像印字指令情報</returns>
		protected virtual ImageCommandStruct GetImageCommandStruct(
			int iStationIndex, int iRotateMode, int iKeyCode)
		{
			// The struct comes from the shared image command control, so the caller must already
			// have set that control's station, SetBitmap flag and letter quality.
			ImageCommandStruct objCommandStruct = m_objImageCommandControl.NextImageCommandStruct(iRotateMode, iKeyCode);
			return objCommandStruct;	
		}

		/// <summary>
		/// 中央画像データ構造体を取得するメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="iRotateMode">回転印字モード</param>
		/// <returns>印刷するイメージデータ情報</returns>
		protected virtual ImageDataStruct GetImageDataStruct(int iStationIndex, int iRotateMode)
		{
			// Initialization is checked only when CommonProperties.GetUposVersion returns the
			// string "false".
			if(CommonProperties.GetUposVersion() == "false")
			{
				CheckInitialized();
			}
			// The settings below are applied to the object returned by Clone of the per-station
			// entry.
			ImageDataStruct objDataStruct = (ImageDataStruct)m_aobjImageDataStruct[iStationIndex].Clone();
			// Rotate modes 257 and 258 swap the page axes: the max paper width takes the max page
			// height, and the max paper height takes the line width. Modes 1 and 259 keep the
			// values the clone came with.
			bool bRotateSettingFlg = (iRotateMode == 257) || (iRotateMode == 258);
			int iDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);
			int iDpiY = m_objCapStruct.GetPrintDpiY(iStationIndex);
			if(bRotateSettingFlg)
			{
				objDataStruct.SetMaxPaperWidth(GetMaxPageHeight(iStationIndex, false));
				objDataStruct.SetMaxPaperHeight(GetLineWidth(iStationIndex, false));
				//1.4
				if(iDpiX != iDpiY)
				{
					// When the DPIs differ the ratio is X over Y, e.g. 180 by 360 DPI gives 0.5.
					// Equal DPIs leave the ratio untouched.
					objDataStruct.SetDPIRatio((float)iDpiX / (float)iDpiY);
				}
			}
			return objDataStruct;
		}

		/// <summary>
		/// 中央画像データ構造体を調整するメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="iRotateMode">回転印字モード</param>
		/// <param name="objCommandStruct">画像コマンドを格納した構造体</param>
		/// <param name="objDataStruct">印刷するイメージデータ情報</param>
		protected virtual void AdjustImageStruct(int iStationIndex,
			int iRotateMode, ImageCommandStruct objCommandStruct, ImageDataStruct objDataStruct)
		{
			//サブクラスでオーバーライドしてください。
		}
		#endregion

		#region ダウンロードイメージ取得メソッド
		/// <summary>
		/// 中央画像登録／印刷を行うメソッドです。
		/// </summary>
		/// <param name="iBitmapNumber">印字イメージ番号</param>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="strFileName">NVRAM印字イメージファイル名称</param>
		/// <param name="iWidth">印字イメージサイズ</param>
		/// <param name="iAlignment">印字イメージ座標</param>
		/// <param name="objImageCommandStruct">画像コマンドを格納した構造体</param>
		/// <returns>画像登録/印刷成否</returns>
		protected virtual bool SetNVRAMDownloadImage(int iBitmapNumber, int iStationIndex, string strFileName,
			int iWidth, int iAlignment, ImageCommandStruct objImageCommandStruct)
		{
			// Registers the image in NV memory, or reuses a matching registered image, then binds
			// the key code to iBitmapNumber. Returns false when the image can only be printed: no
			// free key code, or a failed size check. Returns true otherwise.
			bool bSend = false;
			int iKeyCode = 0;

			NVImageStruct objNVImageStruct = new NVImageStruct();
			{
				// The file name is stored with '/' separators, so a\b.bmp becomes a/b.bmp in the
				// NV record.
				objNVImageStruct.SetFileName(strFileName.Replace('\\', '/'));

                // The key code stays 0 when the NV control cannot register another file. A 0 later
                // leads to returning false unless the image is already registered.
                if (m_objNVControl.CanRegistoryFile())
                {
					//中央制御文字を新たに設定する。
					iKeyCode = m_objNVControl.GetNextKeyCode();
				}
			}
			// The command struct receives the tentative key before it is handed to CheckImage.
			objImageCommandStruct.SetKeyCode(iKeyCode);

			byte[] abyDLCommand = null;

			//イメージデータ作成
			ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex, 1);
			//イメージデータ調整
			AdjustImageStruct(iStationIndex, 1, objImageCommandStruct, objDataStruct);

			try
			{
				// CheckImage returns the download command. objDataStruct is read afterwards for
				// the original size, colour count and reduce mode, and the checksum comes from the
				// same set-bitmap object.
				abyDLCommand= m_aobjSetBitmap[iStationIndex].CheckImage(iBitmapNumber, strFileName, iWidth, iAlignment, objDataStruct, objImageCommandStruct);

				//登録NVRAM情報の作成
				objNVImageStruct.SetImageHeight(objDataStruct.GetOrgImageHeight());
				objNVImageStruct.SetImageWidth(objDataStruct.GetOrgImageWidth());
				objNVImageStruct.SetPrintingDPI(m_objCapStruct.GetPrintDpiX(iStationIndex));
				objNVImageStruct.SetUsedColor(objDataStruct.GetColor().Length);
				objNVImageStruct.SetReducingColorType(objDataStruct.GetReduceMode());
				objNVImageStruct.SetKeyCode(iKeyCode);
				objNVImageStruct.SetCheckSum(m_aobjSetBitmap[iStationIndex].GetCheckSum());
				objNVImageStruct.SetAlignment(iAlignment);

				//ＮＶ画像情報の比較を行います。
				int iRegistoredKeyCode = m_objNVControl.CheckRegistoryFile(objNVImageStruct);

				//既に登録されているイメージと合致した場合
				if(iRegistoredKeyCode != -1)
				{
					// A match from CheckRegistoryFile replaces the tentative key with the
					// registered one, and nothing is sent; -1 means no match.
					iKeyCode = iRegistoredKeyCode;
				}
				else if (iKeyCode == 0)//空きが足りない場合。
				{
					// 印刷のみ
					return false;
				}
				else
				{
					//新規登録用
					bSend = true;
				}
			}
			catch (PrinterImageException objException)
			{
				throw new PosControlException(objException.GetMessage(),
						(posExceptionCode)(objException.GetErrorCode()),objException.GetErrorCodeExtended(), objException);
			}
			catch (IllegalParameterException objException)
			{
				throw new PosControlException(objException.GetMessage(),
						(posExceptionCode)(-1), 0, objException);
			}

			// Only a new registration is sent. The device capacity check runs first, with a
			// matching pass. The command is then sent with a 10000 timeout, recorded in the NV
			// control and kept as its register command.
			if (bSend == true)
			{
				if (CheckNVRAMDownloadSize(iStationIndex, objImageCommandStruct.GetImageWidth(),
					objImageCommandStruct.GetImageHeight(), objDataStruct.GetColor().Length, true) == false)
				{
					return false;
				}

				//送信登録
				SendOutputCommand(abyDLCommand, true,true, 10000);
				m_objNVControl.RegistoryFile(objNVImageStruct);
				m_objNVControl.SetRegistorCommand(abyDLCommand);
			}

			// With a usable key, the command struct is bound to iBitmapNumber and a DirectIO event
			// 110 with value 3 and the key is queued. Statistics counter 2007 grows only for newly
			// sent images.
			if (iKeyCode != 0)
			{
				try
				{
					objImageCommandStruct.SetKeyCode(iKeyCode);
					m_aobjSetBitmap[iStationIndex].SetSetBitmap(iBitmapNumber, objImageCommandStruct);

					DirectIOEventArgs objDirectIOEvent
						= new DirectIOEventArgs(110,
						3, iKeyCode );
					base.QueueEvent(objDirectIOEvent);
					//サービスヘルパーを追加
					if (bSend == true)
					{
						m_objServiceHelper.CountData(2007, 1);
					}
				}
				catch (PrinterImageException objException)
				{
					throw new PosControlException(objException.GetMessage(),
						(posExceptionCode)(objException.GetErrorCode()));
				}
				catch (IllegalParameterException objException)
				{
					throw new PosControlException(objException.GetMessage(),
						(posExceptionCode)(-1), 0, objException);
				}
			}
			return true;
		}
		/// <summary>
		/// ダウンロード中央画像が格納できるかチェックを行うメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		/// <param name="iWidth">格納イメージ幅</param>
		/// <param name="iHeight">格納イメージ高</param>
		/// <param name="iColor">格納イメージ色数</param>
		/// <param name="bMatching">登録情報の照合を行うか：true=行う／false=行わない</param>
		/// <returns>格納確認判断：true=格納できる　／false=格納できない</returns>
		protected virtual bool CheckNVRAMDownloadSize(
			int iStationIndex, int iWidth, int iHeight, int iColor, bool bMatching)
		{
			if (bMatching)
			{
				// Matching talks to the device and may send a command built from its reply before
				// the free size is asked for.
				MatchingNVImage(iStationIndex);
			}
			return CheckNVRAMDownloadSize(iWidth, iHeight, iColor);
		}
		/// <summary>
		/// 事情チェック情報を取得するメソッドです。
		/// </summary>
		/// <param name="iStationIndex">ステーションインデックス</param>
		protected virtual void MatchingNVImage(int iStationIndex)
		{
			// The first command is sent once. The one-byte second command is sent after each
			// response block is consumed.
			byte[] abyCommand = new byte[] { 0x1D, 0x28, 0x4C, 0x04, 0x00, 0x30, 0x40, 0X4B, 0X43 };
			byte[] abyPaperSelectResponseCommand = new byte[] { (byte)0x06};
			MemoryStream objMemoryStream = new MemoryStream();
			bool bEnd = false;

			//0.9
			m_abyResponseData = null;
			try
			{
				// Station 1 switches the confirm state to form control mode 6 before the condition
				// check.
				if(iStationIndex == 1)
				{
					m_objConfirmState.SetFormControlMode(6);
				}
				// With m_bOfflineCommandExecute set, the condition is checked with -1 instead of
				// the station index.
				if (m_bOfflineCommandExecute == true)
				{
					//状態チェック。
					((BaseConfirmState)m_objConfirmState).ConfirmCondition(-1);
				}
				else
				{
					//状態チェック。
					((BaseConfirmState)m_objConfirmState).ConfirmCondition(iStationIndex);
				}
			}
			catch (IllegalParameterException objException)
			{
				throw new PosControlException(objException.GetMessage(), (posExceptionCode)(-1), 0, objException);
			}
			catch (PrinterStateException objException)
			{
				throw m_objUPOSExceptionCreator.CreatePosControlException(objException, false);
			}
			//非同期通信(非同期スレッドのチェックが終わるまで待つ。)
			m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);
			//非同期オブジェクトの作成
			object TmpReceiveEvent = new object();

			try
			{
				// The send sits between WaitImmediateRequest(true) and
				// WaitImmediateRequest(false). The second call is in finally, so it runs even when
				// sending throws.
				SendOutputCommand(abyCommand, 1, true, true);
			}
			finally
			{
				m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
			}
			do
			{
				//受信結果が出るまで待つ
				lock (TmpReceiveEvent)
				{
					// The wait ends when a response arrives, when ConfirmOffline throws, or after
					// the transmit timeout with no response, which is refused below.
					long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + m_lXmlTransmitTimeout;
					// TmpReceiveEvent is a new local object, so nothing else can pulse it and
					// Monitor.Wait acts as a 50 ms pause. Each block gets its own full deadline,
					// since lEnd is recomputed on every pass of the outer loop.
					while (m_abyResponseData == null
						&& DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond < lEnd)
					{
						try
						{
							m_objConfirmState.ConfirmOffline();
						}
						catch (PrinterStateException objException)
						{
							throw m_objUPOSExceptionCreator.CreatePosControlException(objException, false);
						}
						// レスポンス受信待ち
						try
						{
							Monitor.Wait(TmpReceiveEvent, 50);
						}
						catch (ThreadInterruptedException)
						{
							//無視
						}
					}
				}
				// A block needs at least 4 bytes and an even count after the first 4, so lengths
				// 4, 6 and 8 pass while 3 and 5 fail. A timed-out wait arrives here as null.
				if ((m_abyResponseData == null)
					|| (m_abyResponseData.Length < 4)
					|| ((m_abyResponseData.Length - 4) % 2 != 0))
				{
					throw new PosControlException("No response from the device.", posExceptionCode.Failure);
				}
				// ビットマップ情報を取得し、レスポンスをクリアする
				objMemoryStream.Write(m_abyResponseData, 3, m_abyResponseData.Length - 4);
				// The write drops the first 3 bytes and the last byte, so a 10-byte block adds
				// bytes 3 to 8. A third byte of 0x40 marks the final block; any other value runs
				// the loop again.
				if (m_abyResponseData[2] == 0x40)
				{
					bEnd = true;
				}
				// The field is cleared before the reply is sent, so the next pass waits for a new
				// block.
				m_abyResponseData = null;

				SendOutputCommand(abyPaperSelectResponseCommand, 1, true, false);

			} while (!bEnd);

			CheckNVImage objCheckNVImage = new CheckNVImage();
			// The collected payload, the logical name and the NVRAM level go to CheckNVImage. A
			// null or empty result means no command is sent.
			byte[] abyCreateCommand = objCheckNVImage.GetNVImageSetting(m_strLogicalName,
				objMemoryStream.ToArray(), m_iXmlNVRAMLevel);
			if ((abyCreateCommand == null) || (abyCreateCommand.Length == 0))
			{
				return;
			}

			// The built command is sent with a 10000 timeout.
			SendOutputCommand(abyCreateCommand, true, true, 10000);
		}
		/// <summary>
		/// ＮＶＲＡＭダウンロードイメージが格納できるかチェックを行うメソッドです。
		/// </summary>
		/// <param name="iWidth">格納イメージ幅</param>
		/// <param name="iHeight">格納イメージ高</param>
		/// <param name="iColor">格納イメージ色数</param>
		/// <returns>格納確認判断：true=格納できる　／false=格納できない</returns>
		protected virtual bool CheckNVRAMDownloadSize(int iWidth, int iHeight, int iColor)
		{
			byte[] abyCommand				= new byte[] {0x1d, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x03};
			// -1 marks that no answer has arrived yet. The free size is written outside this
			// method, and the loop below polls until it changes.
			m_iDownloadFreeSize = -1;

			Object TmpReceiveEvent = new object();

			SendOutputCommand(abyCommand, 1, true, true);
			//レスポンス受信待ち
			lock (TmpReceiveEvent)
			{
				long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + m_lXmlTransmitTimeout;
				while (m_iDownloadFreeSize == -1)
				{
					// The deadline is tested before each wait, so no answer within
					// m_lXmlTransmitTimeout milliseconds fails the call.
					if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond >= lEnd)
					{
						throw new PosControlException("No response from the device.", posExceptionCode.Failure);
					}
					try
					{
						m_objConfirmState.ConfirmOffline();
					}
					catch (PrinterStateException objException)
					{
						throw m_objUPOSExceptionCreator.CreatePosControlException(objException, false);
					}
					try
					{
						// 500000 ticks are 50 ms. Like the matching loop, this waits on a local
						// object that nothing else pulses.
						Monitor.Wait(TmpReceiveEvent, new System.TimeSpan(500000L));
					}
					catch (ThreadInterruptedException)
					{
						//無視
					}
				}
			}
			// The device's free size is handed to CheckGraphDownloadSize together with the image
			// width, height and colour count.
			return CheckGraphDownloadSize(iWidth, iHeight, iColor, m_iDownloadFreeSize);
		}

		/// <summary>
		/// 印刷/登録イメージが格納できるか格納しているかをチェックします。
		/// </summary>
		/// <param name="iWidth">格納イメージ幅</param>
		/// <param name="iHeight">格納イメージ高</param>
		/// <param name="iColor">格納イメージ色数</param>
		/// <param name="iDownloadFreeSize">格納限りのサイズ</param>
		/// <returns>格納確認判断：true=格納できる　／false=格納できない</returns>
		protected virtual bool CheckGraphDownloadSize(int iWidth, int iHeight, int iColor, int iDownloadFreeSize)
		{
			// In this class the method returns false, so any new registration in
			// SetNVRAMDownloadImage that reaches the size check returns false unless the method is
			// overridden.
			return false;
		}
		#endregion
	}
}
