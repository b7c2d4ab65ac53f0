/*
 * Collects page-mode content for one station as a table of areas keyed by rectangle, then joins it
 * into one page-mode command sequence. Callers install the collaborators and a start setting, call
 * InitializePageModeInstance, and turn page mode on with SetMode. They then append text, barcodes
 * and images into the area that matches the current print area, and fetch the bytes with
 * GetPageModeData. ClearPrintArea may render areas early into a command buffer that
 * GetPageModeData puts first, while leaving page mode discards all areas and that buffer. Most
 * public methods hold a lock on the instance.
 */
using System;
using System.Collections;
using System.Drawing;

using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.barcode;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// CommonPageModeManager の概要の説明です。
	/// </summary>
	public class CommonPageModeManager : BasePageMode
	{
		protected DeviceCapabilityStruct        m_objDeviceCapabilityStruct     = null;        
		protected BaseCommandCreator            m_objCommandCreator             = null;
		protected BaseSetBitmap                 m_objSetBitmap                  = null;
		protected CommonPrinterService          m_objCommonPrinterService       = null;
		/// <summary>
		/// Running statistics totals, created per station in InitializePageModeInstance, fed by
		/// UpdateStatisticsCount during rendering, and read-and-reset by GetStatisticsPrintStruct.
		/// </summary>
		protected StatisticsPrintStruct         m_objPrintStruct                = null;
		/// <summary>
		/// Setting in force when page mode began; each new area receives a clone, and it is the
		/// baseline when nothing has been rendered since the last clear.
		/// </summary>
		protected BasePrinterSetting            m_objStartPrinterSetting        = null;
		/// <summary>
		/// Setting left after the last GetPageModeData; its font index drives the emphasis bold
		/// commands.
		/// </summary>
		protected BasePrinterSetting            m_objEndPrinterSetting          = null;
		/// <summary>
		/// Setting after the areas already rendered into m_objCommandBuffer; null means nothing has
		/// been rendered since ClearCommandBuffer, so the start setting is used instead.
		/// </summary>
		protected BasePrinterSetting            m_objCurrentPrinterSetting      = null;

		protected bool                          m_bPageMode                     = false;	//ページモードの状態を示す。
		protected int                           m_iTargetStationIndex           = 0;		//ステーション
		/// <summary>
		/// Maps a Rectangle to its BasePageModeArea; Rectangle compares by location and size, so
		/// equal rectangles share one entry. Created lazily by GetPageModeArea.
		/// </summary>
		protected Hashtable                     m_objPrintAreaTable             = null;		//プリントエリア保存用リスト
		protected System.Drawing.Size           m_objMaxPageModeSize            = new System.Drawing.Size(0,0);		//ページモードで印刷可能な最大のエリア
		protected int                           m_iPageModeDescriptor           = 0;		//ページモードでの印刷方向
		protected int                           m_iPageModeDensity              = 0;		//ページモードでのプリント濃度
		/// <summary>
		/// Commands rendered ahead of time by ClearPrintArea; ClearCommandBuffer sets it to null
		/// and GetCommandBuffer recreates it on demand.
		/// </summary>
		protected ByteArray                     m_objCommandBuffer              = new ByteArray();	//ページモードでの印字コマンド
		/// <summary>
		/// Union of the areas already rendered into the command buffer; a later clear that
		/// intersects it needs an explicit clear command.
		/// </summary>
		protected Rectangle                     m_objCreateCommandArea          = new Rectangle();	//クリアエリアがページの追加印字エリアと重複する場合にクリアの後にやり直すためのプリントエリア
		/// <summary>
		/// A value of 1 makes GetPageModeData wrap the page print in bold on and bold off; the
		/// value is also passed to each area.
		/// </summary>
		protected int                           m_iEmphasis                     = 0;			//強調印字を行うかどうかの値 

		/// <summary>
		/// CommonPageModeManager の新しいインスタンスを初期化します。
		/// </summary>
		public CommonPageModeManager()
		{
			m_objCommandBuffer		= new ByteArray();
			m_objCreateCommandArea	= new Rectangle();
			m_iEmphasis				= 0;
		}

		/// <summary>
		/// プリントの濃度の値を返却します
		/// </summary>
		public virtual int GetDensity()
		{
			return this.m_iPageModeDensity;
		}

		/// <summary>
		/// 濃度設定コマンドを行います
		/// <param name="iPageModeDensity">プリントの濃度の値を指定</param>
		/// <exception cref="PrinterCommandException">ページモード中に呼ばれた場合</exception>
		/// </summary>
		public virtual void SetDensity(int iPageModeDensity)
		{
			// Density is given to each area when it is created and to the page-begin command, so
			// it may only change while page mode is off.
			lock (this)
			{
				if(m_bPageMode == true)
				{
					throw new PrinterCommandException(-1, "setDensity function called in PageMode");
				}
				m_iPageModeDensity = iPageModeDensity;
			}
		}

		/// <summary>
		/// 作成を行うステーションを返却します
		/// </summary>
		public virtual int GetStation()
		{
			return m_iTargetStationIndex;
		}

		/// <summary>
		/// 画像クラスのインスタンスを設定します
		/// <param name="objSetBitmap">BaseSetBitmapクラスのインスタンスを指定</param>
		/// </summary>
		public virtual void SetImageInstance(BaseSetBitmap objSetBitmap)
		{
			lock (this)
			{
				if(objSetBitmap == null)
				{
					throw new IllegalParameterException(1004, "objSetBitmap");
				}
				m_objSetBitmap = objSetBitmap;      
			}
		}

		/// <summary>
		/// CommonPrinterServiceクラスのインスタンスを設定します
		/// <param name="objCommonPrinterService">CommonPrinterServiceクラスのインスタンスを指定</param>
		/// </summary>
		public virtual void SetPrinterService(CommonPrinterService objCommonPrinterService)
		{
			lock (this)
			{
				if(objCommonPrinterService == null)
				{
					throw new IllegalParameterException(1004, "objCommonPrinterService");
				}
				m_objCommonPrinterService = objCommonPrinterService;
			}
		}

		/// <summary>
		/// プリンタのハードウェア的な情報を返すメソッドを持つクラスのインスタンスをセットします。
		/// <param name="objDeviceCapabilityStruct">DeviceCapabilityStructクラスのインスタンスを指定</param>
		/// </summary>
		public virtual void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapabilityStruct)
		{
			lock (this)
			{
				if(objDeviceCapabilityStruct == null)
				{
					throw new IllegalParameterException(1004, "objDeviceCapability");
				}
				m_objDeviceCapabilityStruct = objDeviceCapabilityStruct;
			}
		}

		/// <summary>
		/// コマンドを作成をするクラスのインスタンスを設定します
		/// <param name="objCommandCreator">BaseCommandCreatorクラスのインスタンスを指定</param>
		/// </summary>
		public virtual void SetCommandCreator(BaseCommandCreator objCommandCreator)
		{
			lock (this)
			{
				if(objCommandCreator == null)
				{
					throw new IllegalParameterException(1004, "objCommandCreator");
				}
				m_objCommandCreator = objCommandCreator;
			}
		}

		/// <summary>
		/// 強調印字を行うかどうかの値を設定します
		/// <param name="iEmphasis">強調印字を行うかどうかの値を指定</param>
		/// </summary>
		public virtual void SetEmphasis(int iEmphasis)
		{ 
			// Not locked and not validated; areas pick it up on their next UpdateAreaProperties,
			// and GetPageModeData reads it directly.
			m_iEmphasis = iEmphasis;
		}
     
		/// <summary>
		/// レシートの統計情報を返却する関数
		/// <returns name="StatisticsPrintStruct">StatisticsPrintStructをかえす</returns>
		/// </summary>
		public virtual StatisticsPrintStruct GetStatisticsPrintStruct()
		{
			lock (this)
			{
				// Returns null before InitializePageModeInstance or after DeleteInstance.
				if(m_objPrintStruct == null)
				{
					return null;
				}
				else
				{
					StatisticsPrintStruct objReturnStruct;
					// Returns a clone and then resets the live counters, so each call reports only
					// the counts gathered since the previous call.
					objReturnStruct = (StatisticsPrintStruct)m_objPrintStruct.Clone();
					m_objPrintStruct.ResetCountData();
					return objReturnStruct;
				}
			}
		}
		
		/// <summary>
		/// 現在ページモードの状態を判別します。
		/// <returns name="boolean">ページモードならtrue、そうでないならfalseをかえす</returns>
		/// </summary>
		public virtual bool IsPageMode()
		{
			return	m_bPageMode;
		}

		/// <summary>
		/// ページモード印刷後のプリントプロパティを返却します。
		/// <returns name="PrinterSetting">プリンタの設定状態</returns>
		/// </summary>
		public virtual BasePrinterSetting GetEndSetting()
		{
			return m_objEndPrinterSetting;
		}

		/// <summary>
		/// ページモード印刷開始前のプリントプロパティを返却します。
		/// <returns name="PrinterSetting">プリンタの設定状態</returns>
		/// </summary>
		public virtual BasePrinterSetting GetStartSetting()
		{
			return m_objStartPrinterSetting;
		}

		/// <summary>
		/// ページモード印刷開始前の設定値を設定を行います。
		/// <param name="objStartPrinterSetting">ページモード印刷開始前のプリントプロパティを設定値を指定する</param>
		/// </summary>
		public virtual void SetStartSetting(BasePrinterSetting objStartPrinterSetting)
		{
			// A null argument is ignored and the previous start setting stays.
			if(objStartPrinterSetting == null)
			{
				return;
			}
			// Stores the result of Clone rather than the caller's reference.
			m_objStartPrinterSetting = (BasePrinterSetting)objStartPrinterSetting.Clone();
		}

		/// <summary>
		/// ページモード印刷時のコマンドバッファをかえす
		/// <returns name="ByteArray">ByteArray</returns>
		/// </summary>
		protected virtual ByteArray GetCommandBuffer()
		{
			// Recreates the buffer after ClearCommandBuffer has set it to null, so ClearPrintArea
			// can always append.
			if(this.m_objCommandBuffer == null)
			{
				this.m_objCommandBuffer = new ByteArray();
			}
			return this.m_objCommandBuffer;
		}

		/// <summary>
		/// ページモードプロパティの初期化を行います。
		/// <param name="iStationIndex">ステーションを指定</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void InitializePageModeInstance(int iStationIndex, PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				// The station must be set before UpdateProperties, which reads the page size and
				// descriptor for m_iTargetStationIndex; statistics restart from a new struct.
				m_iTargetStationIndex = iStationIndex;
				UpdateProperties(objPrinterCommonProperties);
				m_objPrintStruct = new StatisticsPrintStruct(iStationIndex);

			}
		}
		
		/// <summary>
		/// ページモード印刷で登録された、印刷エリアすべてを削除します
		/// </summary>
		public virtual void DeleteInstance()
		{
			lock (this)
			{
				// Areas and buffered commands are dropped first, then the references below, so the
				// Set calls and InitializePageModeInstance must run again before the instance is
				// reused.
				DeleteAllPrintArea();
				ClearCommandBuffer();
				m_objDeviceCapabilityStruct = null;
				m_objCommandCreator         = null;
				m_objSetBitmap              = null; 
				m_objPrintStruct            = null;
				m_objStartPrinterSetting    = null;
				m_objEndPrinterSetting      = null;
				m_objCurrentPrinterSetting  = null;
			}
		}

		/// <summary>
		/// ページモード画像情報の更新を行います
		/// <param name="objPrinterCommonProperties">印刷エリアを指定</param>
		/// </summary>
		public virtual void UpdateProperties(PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(objPrinterCommonProperties == null)
				{
					throw new IllegalParameterException(1004, "objPrinterCommonProperties");
				}

				Size objPageModeArea = objPrinterCommonProperties.GetPageModeArea(m_iTargetStationIndex);
				// New areas receive this size in InitializePageMode; areas that already exist are
				// not updated here.
				m_objMaxPageModeSize = new Size(objPageModeArea.Width,objPageModeArea.Height);
				m_iPageModeDescriptor = objPrinterCommonProperties.GetPageModeDescriptor(m_iTargetStationIndex);
			}
		}

		/// <summary>
		/// ページモードに印刷データを追加します。
		/// <param name="strData">テキストを指定</param>
		/// <param name="objPrinterSetting">プリンタの設定状態を指定</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(strData == null)
				{
					throw new IllegalParameterException(1004, "strData");
				}
				if(objPrinterSetting == null)
				{
					throw new IllegalParameterException(1004, "objPrinterSetting");
				}
				if(objPrinterCommonProperties == null)
				{
					throw new IllegalParameterException(1004, "objPrinterCommonProperties");
				}

				// Page mode must be on; the data goes into the area keyed by the current print
				// area, which is created if that rectangle has not been used yet.
				if(m_bPageMode == false)
				{
					throw new PrinterCommandException(-1, "appendPrintData not in PageMode");
				}

				Rectangle objPrintArea      = objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
				BasePageModeArea objPageModeArea = GetPageModeArea(objPrintArea);
				// Position, direction and emphasis are pushed from the properties before every
				// append, so each piece of data uses the values in force at its own call.
				UpdateAreaProperties(objPageModeArea, objPrinterCommonProperties);
				// Of the three append paths, only the text path hands the printer service to the
				// area.
				objPageModeArea.SetPrinterService(m_objCommonPrinterService);
				objPageModeArea.AppendPrintData(strData, objPrinterSetting, objPrinterCommonProperties);
			}
		}

		/// <summary>
		/// ページモードにバーコードを追加します
		/// <param name="objBarcodeStruct">バーコードの内容を指定</param>
		/// <param name="objPrinterSetting">プリンタに現在設定されている値を指定</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(objBarcodeStruct == null)
				{
					throw new IllegalParameterException(1004, "objBarcodeStruct");
				}
				if(objPrinterSetting == null)
				{
					throw new IllegalParameterException(1004, "objPrinterSetting");
				}
				if(objPrinterCommonProperties == null)
				{
					throw new IllegalParameterException(1004, "objPrinterCommonProperties");
				}

				if(m_bPageMode == false)
				{
					throw new PrinterCommandException(-1, "appendBarcodeData not in PageMode");
				}

				// Same lookup and property refresh as AppendPrintData, but no printer service is
				// set on the area.
				Rectangle objPrintArea      = objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
				BasePageModeArea objPageModeArea = GetPageModeArea(objPrintArea);
				UpdateAreaProperties(objPageModeArea, objPrinterCommonProperties);
				objPageModeArea.AppendBarcodeData(objBarcodeStruct, objPrinterSetting, objPrinterCommonProperties);
			}
		}

		/// <summary>
		/// ページモードに画像を追加します
		/// <param name="objPageModeImageStruct">ページモード時の画像の内容を指定</param>
		/// <param name="objPrinterSetting">プリンタに現在設定されている値を指定</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void AppendBitmapData(PageModeImageStruct objPageModeImageStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(objPageModeImageStruct == null)
				{
					throw new IllegalParameterException(1004, "objSidewayPrintImageStruct");
				}
				if(objPrinterSetting == null)
				{
					throw new IllegalParameterException(1004, "objPrinterSetting");
				}
				if(objPrinterCommonProperties == null)
				{
					throw new IllegalParameterException(1004, "objPrinterCommonProperties");
				}

				if(m_bPageMode == false)
				{
					throw new PrinterCommandException(-1, "appendBitmapData not in PageMode");
				}
				// Same lookup and property refresh as AppendPrintData, but no printer service is
				// set on the area.
				Rectangle objPrintArea		= objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
				BasePageModeArea objPageModeArea	= GetPageModeArea(objPrintArea);
				UpdateAreaProperties(objPageModeArea, objPrinterCommonProperties);
				objPageModeArea.AppendBitmapData(objPageModeImageStruct, objPrinterSetting, objPrinterCommonProperties);
			}
		}

		/// <summary>
		/// プリンタにページモードで印刷されるデータを返却します。
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// <returns name="Byte[]">Byteをかえす</returns>
		/// </summary>
		public virtual byte[] GetPageModeData(PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(m_bPageMode == false)
				{
					// Outside page mode there is nothing to send, so an empty array is returned
					// and no page commands are built.
					return new Byte[0];
				}

				// The lookup registers an empty area for the current print area if none exists;
				// the rectangle also sizes the printable-area command below.
				Rectangle objPrintArea		= objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
				BasePageModeArea objPageModeArea    = GetPageModeArea(objPrintArea);
				ByteArray    objBuffer           = new ByteArray();

				// Commands rendered early by ClearPrintArea come first, so earlier content and
				// clears come before the remaining areas.
				if(m_objCommandBuffer != null)
				{
					objBuffer.Append(m_objCommandBuffer.GetBytes());
				}
				// AppendPageModePrintCommand advances m_objCurrentPrinterSetting. Saving and
				// restoring it means a later call starts from the same baseline, while the end
				// state is kept as the end setting.
				BasePrinterSetting objOriginalPrinterSetting = m_objCurrentPrinterSetting;
				AppendPageModePrintCommand(objBuffer);
				m_objEndPrinterSetting = (BasePrinterSetting)m_objCurrentPrinterSetting.Clone();
				m_objCurrentPrinterSetting = objOriginalPrinterSetting;

				Byte[] PageModeData = objBuffer.GetBytes();

				// If there are no buffered commands and no area data, no page-begin or print
				// command is emitted either.
				if(PageModeData.Length == 0)
				{
					return PageModeData;
				}
				ByteArray objWriteData      = new ByteArray();
				// The order is printable-area size, page-mode begin with density, content,
				// optional bold on, page print, optional bold off. For example, a 200x300 print
				// area gives GetCommandPagePrintableAreaSize(200, 300, 0, 1).
				objWriteData.Append(m_objCommandCreator.GetCommandPagePrintableAreaSize(objPrintArea.Width,objPrintArea.Height,0,1));
				objWriteData.Append(m_objCommandCreator.GetCommandPageModeBegin(m_iPageModeDensity));
				objWriteData.Append(PageModeData);
				if(m_iEmphasis == 1)
				{
					// Bold uses the font of the setting left after the content, so it matches the
					// last rendered text state.
					int iFontIndex = m_objEndPrinterSetting.GetFontIndex();
					objWriteData.Append(m_objCommandCreator.GetCommandBold(iFontIndex , true, 0, 0, 0, m_iTargetStationIndex));
				}
				objWriteData.Append(m_objCommandCreator.GetCommandPagePrint());
				if(m_iEmphasis == 1)
				{
					int iFontIndex = m_objEndPrinterSetting.GetFontIndex();
					objWriteData.Append(m_objCommandCreator.GetCommandBold(iFontIndex, false, 0, 0, 0, m_iTargetStationIndex));
				}
				return objWriteData.GetBytes();
			}
		}

		/// <summary>
		/// ページモードにする、ページモードから抜けてスタンダードモードにする、ページモードをキャンセルする
		/// <param name="iControl">ページモード状態の設定値</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void SetMode(int iControl, PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				bool bModeFlag = false;
				// Values 1 and 2 turn page mode on and values 3 and 4 turn it off; any other value
				// throws before any state changes.
				switch (iControl)
				{
					case 3:
						bModeFlag = false;
						break;
					case 1:
						bModeFlag = true;
						break;
					case 2:
						bModeFlag = true;
						break;
					case 4:
						bModeFlag = false;
						break;
					default:
						throw new IllegalParameterException(1004, "iControl");
				}

				if(bModeFlag == false)
				{
					// Leaving page mode discards every area and the rendered buffer, so nothing
					// appended earlier carries over into a later page.
					DeleteAllPrintArea();
					ClearCommandBuffer();
				}
				else
				{
					// Entering page mode registers an area for the current print area and keeps
					// existing areas, so calling it again while in page mode adds to the same
					// page.
					Rectangle objPrintArea = objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
					GetPageModeArea(objPrintArea);
				}

				// The flag is set last, so if an earlier step throws, the mode stays as it was.
				m_bPageMode = bModeFlag;
			}
		}

		/// <summary>
		/// ページモードのエリアを削除します。
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		public virtual void ClearPrintArea(PrinterCommonProperties objPrinterCommonProperties)
		{
			lock (this)
			{
				if(objPrinterCommonProperties == null)
				{
					throw new IllegalParameterException(1004, "objPrinterCommonProperties");
				}

				Rectangle objPrintArea	= objPrinterCommonProperties.GetPageModePrintArea(m_iTargetStationIndex);
				Size objMaxPageModeSize = objPrinterCommonProperties.GetPageModeArea(m_iTargetStationIndex);

				// Only the sizes are compared and the location is ignored. With a maximum of
				// 512x800, a print area of 512x800 at any origin resets everything and registers a
				// fresh empty area.
				if(objMaxPageModeSize.Equals(objPrintArea.Size))
				{
					ClearCommandBuffer();
					DeleteAllPrintArea();
					GetPageModeArea(objPrintArea);
				}
				else
				{
					// Otherwise the area with exactly this rectangle is dropped first. The keys
					// are copied into an ArrayList because DeletePrintArea removes table entries
					// during the loop.
					DeletePrintArea(objPrintArea);
					IEnumerator objKeysEnumerator     = new ArrayList(this.m_objPrintAreaTable.Keys).GetEnumerator();
					Rectangle objPrintAreaSample         = new Rectangle(0,0,0,0);
					// The union starts from the region already rendered into the buffer.
					Rectangle objCreateCommandArea       = new Rectangle(this.m_objCreateCommandArea.Location, this.m_objCreateCommandArea.Size);
					bool      bOverlapFlag      = false;
					while(objKeysEnumerator.MoveNext())
					{
						objPrintAreaSample = (Rectangle)objKeysEnumerator.Current;
						if(objPrintAreaSample.IsEmpty == false)
						{
							// Areas fully inside the cleared rectangle are deleted; areas that
							// only partly overlap set bOverlapFlag, because they must be drawn
							// before the clear is applied.
							if(objPrintArea.Contains(objPrintAreaSample))
							{
								DeletePrintArea(objPrintAreaSample);
							}
							else if(objPrintAreaSample.IntersectsWith(objPrintArea))
							{
								bOverlapFlag  = true;
							}

							// Every non-empty key, including ones just deleted, widens the union;
							// for example, (0,0,100,50) and (0,40,100,50) give (0,0,100,90).
							if(objCreateCommandArea.IsEmpty)
							{
								objCreateCommandArea  = objPrintAreaSample;
							}
							else
							{
								objCreateCommandArea  = Rectangle.Union(objCreateCommandArea, objPrintAreaSample);
							}
						}
					}
					// With a partial overlap, all areas are rendered into the buffer, the clear
					// for this rectangle follows, and the areas are dropped with their union
					// recorded as the rendered region.
					if(bOverlapFlag == true)
					{
						ByteArray objBuffer			  = GetCommandBuffer();
						AppendPageModePrintCommand(objBuffer);
						AppendClearAreaCommand(objBuffer, objPrintArea);
						DeleteAllPrintArea();
						m_objCreateCommandArea			  = objCreateCommandArea;
					}
					else if(this.m_objCreateCommandArea.IntersectsWith(objPrintArea))
					{
						ByteArray objBuffer			  = GetCommandBuffer();
						AppendClearAreaCommand(objBuffer, objPrintArea);
					}
					else
					{
						// Nothing has been drawn under the rectangle, so registering a fresh empty
						// area for it is enough.
						GetPageModeArea(objPrintArea);
					}
				}
			}
		}
		/// <summary>
		/// ページモードクラスを継承します
		/// <param name="objArea">エリアを指定</param>
		/// <returns name="BasePageModeArea">BasePageModeAreaをかえす</returns>
		/// </summary>
		protected virtual BasePageModeArea CreatePageModeAreaInstance(Rectangle objArea)
		{
			BasePageModeArea objBasePageModeArea = null;

			objBasePageModeArea = new CommonPageModeArea();

			// Each area captures the station, maximum size and density current at its creation,
			// then receives the collaborators, a clone of the start setting and its rectangle.
			objBasePageModeArea.InitializePageMode(m_iTargetStationIndex, m_objMaxPageModeSize, m_iPageModeDensity);
			// An IllegalParameterException from any setter skips the remaining setters, and the
			// partly configured area is still returned and stored.
			try
			{
				objBasePageModeArea.SetCommandCreator(m_objCommandCreator);
				objBasePageModeArea.SetDeviceCapability(this.m_objDeviceCapabilityStruct);
				objBasePageModeArea.SetImageInstance(this.m_objSetBitmap);
				objBasePageModeArea.SetStartSetting((BasePrinterSetting)this.m_objStartPrinterSetting.Clone());
				objBasePageModeArea.SetPageModeArea(objArea);
			}
			catch(IllegalParameterException){}
			return objBasePageModeArea;
		}

		/// <summary>
		/// ページモードプロパティの更新を行います
		/// <param name="objPageModeArea">プリンタのプロパティを指定</param>
		/// <param name="objPrinterCommonProperties">プリンタのプロパティを指定</param>
		/// </summary>
		protected virtual void UpdateAreaProperties(BasePageModeArea objPageModeArea, PrinterCommonProperties objPrinterCommonProperties)
		{
			// Values are read for the target station on every append, so changes between appends
			// reach the same area.
			objPageModeArea.SetHorizontalPosition(objPrinterCommonProperties.GetPageModeHorizontalPosition(m_iTargetStationIndex));
			objPageModeArea.SetVerticalPosition(objPrinterCommonProperties.GetPageModeVerticalPosition(m_iTargetStationIndex));
			objPageModeArea.SetPrintDirection(objPrinterCommonProperties.GetPageModePrintDirection(m_iTargetStationIndex));
			objPageModeArea.SetEmphasis(m_iEmphasis);
		}

		/// <summary>
		/// ページモードエリアを返却します
		/// </summary>
		protected BasePageModeArea GetPageModeArea(Rectangle objArea)
		{
			BasePageModeArea objBasePageModeArea = null;

			// The table is created on first use; a rectangle not yet present gets a new area from
			// CreatePageModeAreaInstance, which is stored under that rectangle.
			if(this.m_objPrintAreaTable != null)
			{
				if(m_objPrintAreaTable.ContainsKey(objArea))
				{
					objBasePageModeArea = (BasePageModeArea)m_objPrintAreaTable[objArea];
				}
			}
			else
			{
				this.m_objPrintAreaTable = new Hashtable();
			}

			if(objBasePageModeArea == null)
			{
				objBasePageModeArea = CreatePageModeAreaInstance(objArea);
				this.m_objPrintAreaTable.Add(objArea,objBasePageModeArea);
			}
			return objBasePageModeArea;
		}
     
		/// <summary>
		/// ページモードエリア削除します
		/// <param name="objArea">エリアを指定</param>
		/// </summary>
		protected virtual void DeletePrintArea(Rectangle objArea)
		{
			// Rectangles that are not in the table are ignored; a found area is removed from the
			// table and FlushPageModeData is called on it.
			if(m_objPrintAreaTable != null)
			{
				if(m_objPrintAreaTable.ContainsKey(objArea))
				{
					BasePageModeArea objBasePageModeArea = null;
					objBasePageModeArea = (BasePageModeArea)this.m_objPrintAreaTable[objArea];
					m_objPrintAreaTable.Remove(objArea);
					objBasePageModeArea.SetPageModeArea(objArea);
					this.m_objPrintAreaTable.Remove(objArea);
					objBasePageModeArea.FlushPageModeData();
					objBasePageModeArea = null;
				}
			}
		}

		/// <summary>
		/// エリアの削除を行います
		/// </summary>
		protected virtual void DeleteAllPrintArea()
		{
			if(m_objPrintAreaTable != null)
			{
				// The enumerator is fetched again after each delete because removing from a
				// Hashtable invalidates any open enumerator; the loop ends when the table is
				// empty.
				IEnumerator objKeysEnumerator = this.m_objPrintAreaTable.Keys.GetEnumerator();
				while(objKeysEnumerator.MoveNext())
				{
					DeletePrintArea((Rectangle)objKeysEnumerator.Current);
					objKeysEnumerator = this.m_objPrintAreaTable.Keys.GetEnumerator();
				}
				
				m_objPrintAreaTable.Clear();
			}
		}

		/// <summary>
		/// 印刷エリアのコマンドを作成します。
		/// </summary>
		 protected virtual void AppendPageModePrintCommand(ByteArray objBuffer)
		{
			BasePageModeArea objBasePageModeArea = null;
			// Areas are rendered in Hashtable key order, which is not insertion order.
			IEnumerator objKeysEnumerator = this.m_objPrintAreaTable.Keys.GetEnumerator();
			BasePrinterSetting objCurrentPrinterSetting = m_objCurrentPrinterSetting;
			BasePrinterSetting objPreWritePrinterSetting = null;
			BasePrinterSetting objCreateCommandPrinterSetting = null;
			Rectangle objPrintAreaSize = new Rectangle(0,0,0,0);
			long lChangeComand = 0;
			// If nothing has been rendered since the last clear, the start setting is the
			// baseline.
			if(objCurrentPrinterSetting == null)
			{
				objCurrentPrinterSetting = this.m_objStartPrinterSetting;
			}
			// The baseline's independent properties seed the change mask, so they are sent with
			// the first non-empty area whenever that mask is nonzero, even if the two settings
			// compare equal.
			lChangeComand = objCurrentPrinterSetting.GetIndependentProperties();

			while(objKeysEnumerator.MoveNext())	{
				objBasePageModeArea = (BasePageModeArea)this.m_objPrintAreaTable[objKeysEnumerator.Current];
				objPrintAreaSize = objBasePageModeArea.GetPageModeArea();
				if(objPrintAreaSize.IsEmpty == false)
				{
					objCreateCommandPrinterSetting = objBasePageModeArea.GetStartSetting();
					// Differences between the running setting and the area's start setting become
					// commands before its data. A mask of 0 sends nothing, and the mask resets
					// after each send.
					lChangeComand = lChangeComand | objCurrentPrinterSetting.CompareProperties(objCreateCommandPrinterSetting);
					if(lChangeComand != 0)
					{
						objBuffer.Append(m_objCommandCreator.GetAppendedCommand(lChangeComand, objCreateCommandPrinterSetting));
						lChangeComand = 0;
					}

					objBuffer.Append(objBasePageModeArea.GetPageModeData());
					UpdateStatisticsCount(objBasePageModeArea.GetStatisticsPrintStruct());
					// The running setting becomes the area's print setting when the area returns
					// one, so the next area is compared with the state this area leaves behind.
					objPreWritePrinterSetting = objBasePageModeArea.GetPrintSetting();
					if(objPreWritePrinterSetting != null)
					{
						objCurrentPrinterSetting = objPreWritePrinterSetting;
					}
				}
			}
			// The final state is kept as a clone for GetPageModeData and for later ClearPrintArea
			// renders.
			m_objCurrentPrinterSetting = (BasePrinterSetting)objCurrentPrinterSetting.Clone();
		}

		/// <summary>
		/// ページモードに積まれたコマンドバッファを初期化します
		/// </summary>
		protected virtual void ClearCommandBuffer()
		{
			// Setting the current setting to null makes the next render start from the start
			// setting, and the rendered region returns to empty.
			m_objCurrentPrinterSetting = null;
			m_objCommandBuffer = null;
			m_objCreateCommandArea = new Rectangle();
		}

		/// <summary>
		/// エリアを削除と作成するコマンドを行います
		/// <param name="objBuffer">コマンドのバッファを指定</param>
		/// <param name="objArea">エリアのサイズを指定</param>
		/// </summary>
		protected virtual void AppendClearAreaCommand(ByteArray objBuffer, Rectangle objArea)
		{
			// The rectangle is first selected as the print area and then cleared, so the clear
			// affects only that rectangle.
			objBuffer.Append(m_objCommandCreator.GetCommandPageModePrintArea(objArea));
			objBuffer.Append(m_objCommandCreator.GetCommandPageModeClear());
		}

		/// <summary>
		/// プリンタの統計情報を更新する
		/// <param name="objStatistics">統計情報を指定</param>
		/// </summary>
		protected virtual void UpdateStatisticsCount(StatisticsPrintStruct objStatistics)
		{
			// Areas without statistics are skipped.
			if(objStatistics == null)
			{
				return;
			}
			// Each of the six counters from the area's struct is passed through the matching
			// setter on the running totals.
			m_objPrintStruct.SetBarCodePrintedCount(objStatistics.GetBarCodePrintedCount());
			m_objPrintStruct.SetCharPrintedCount(objStatistics.GetCharPrintedCount());
			m_objPrintStruct.SetLineFeedCount(objStatistics.GetLineFeedCount());
			m_objPrintStruct.SetLinePrintedCount(objStatistics.GetLinePrintedCount());
			m_objPrintStruct.SetRecPaperCutCount(objStatistics.GetRecPaperCutCount());
			m_objPrintStruct.SetStampFireCount(objStatistics.GetStampFireCount());
			
		}       
	}
}
