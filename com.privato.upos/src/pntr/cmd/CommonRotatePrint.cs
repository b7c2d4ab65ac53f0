/*
 * Collects text, embedded escape sequences, barcodes and bitmaps for sideways (90-degree) printing
 * and turns them into one page-mode command stream. The Append methods parse their input into
 * m_objBufferData while tracking width and height cursors against the page limits. CRLF closes
 * each line by pushing the buffer and a RotateLineFeedInfo record onto m_listRotateData, and
 * GetRotateData later walks that list, turning the records into unit feeds between the stored byte
 * runs inside page-begin and page-print commands. SaveRotateData, UndoRotateData and
 * FlushSavedRotateData give AppendPrintData a rollback point, so a line that overflows the page
 * leaves earlier lines intact. The device capability, command creator and start setting must be
 * supplied, and SetMode must select direction 257 or 258, before any Append call; statistics live
 * in a StatisticsPrintStruct that SetStartSetting creates and GetStatisticsPrintStruct hands out
 * and resets.
 */
using System;
using System.Collections;
using System.Text;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.cmd
{
    /// <summary>
    /// 90度回転印刷に関わる制御命令を生成し、格納する。<br>
    /// Generates and stocks the control command related to the 90-degree rotation print. 
    /// </summary>
    public class CommonRotatePrint : BaseRotatePrint
    {
        /// <summary>
        /// 太字属性OFFコマンド<br>
        /// Boldness attribute OFF command
        /// </summary>
        protected const String ESC_BOLD_CANCEL         = "!bC";

        /// <summary>
        /// 斜体属性OFFコマンド<br>
        /// Italic attribute OFF command
        /// </summary>
        protected const String ESC_ITALIC_CANCEL       = "!iC";

        /// <summary>
        /// 反転印刷属性OFFコマンド<br>
        /// Inverted character attribute OFF command
        /// </summary>
        protected const String ESC_REVERSE_VIDEO_CANCEL = "!rvC";

        /// <summary>
        ///下付き文字属性OFFコマンド<br>
        ///Subscript Character Attribute OFF command
        /// </summary>
        protected const String ESC_SUBSCRIPT_CANCEL     = "!tbC";

        /// <summary>
        /// 上付き文字属性OFF<br>
        /// Superscript letter attribute OFF
        /// </summary>
        protected const String ESC_SUPERSCRIPT_CANCEL   = "!tpC";

        /// <summary>
        /// デバイス能力<br>
        /// Device Capability
        /// </summary>
        protected DeviceCapabilityStruct m_objDeviceCapabilityStruct   = null;

        /// <summary>
        /// プリンタ共通情報<br>
        /// printer common information
        /// </summary>
        protected PrinterCommonProperties m_objPrinterCommonProperties = null;

        /// <summary>
        /// コマンド生成<br>
        /// Command Creator
        /// </summary>
        protected BaseCommandCreator m_objCommandCreator               = null;

        /// <summary>
        /// プリンタ設定<br>
        /// Printer Setting
        /// </summary>
        protected BasePrinterSetting m_objStartPrinterSetting          = null;

        /// <summary>
        /// プリンタ情報＊保持している印字データの設定を保持する。<br>
        /// printer setting
        /// </summary>
        protected BasePrinterSetting m_objCurrentPrinterSetting        = null;

        /// <summary>
        /// イメージ変換クラス<br>
        /// Image conversion class
        /// </summary>
        protected BaseSetBitmap      m_objSetBitmap                    = null;

        /// <summary>
        /// プリンタサービス<br>
        /// Printer service
        /// </summary>
        protected CommonPrinterService m_objCommonPrinterService           = null;

        /// <summary>
        /// 印刷データ<br>
        /// printing data
        /// </summary>
        protected ByteArray          m_objBufferData                   = new ByteArray();

        /// <summary>
        /// 90度回転データ<br>
        /// 90 degree rotation data
        /// </summary>
        protected ArrayList          m_listRotateData                  = new ArrayList();

        /// <summary>
        /// 回転方法<br>
        /// rotation method
        /// </summary>
        protected int                m_iRotateMode                     = 1;

        /// <summary>
        /// 統計情報データ<br>
        /// Statistical Information Data
        /// </summary>
        protected StatisticsPrintStruct m_objPrintStruct               = null;

        /// <summary>
        /// 最大横ドット＊幅の実際の現在値を保持する。<br>
        /// maximum horizontal dots
        /// </summary>
        protected int                m_iPageModeMaxWidth               = 0;

        /// <summary>
        /// 最大縦ドット＊高さ方向の実際の現在値を保持する。<br>
        /// maximum vertical dots
        /// </summary>
        protected int                m_iPageModeMaxHeight              = 0;

        /// <summary>
        /// 印刷済みの実ドット＊X方向集計、行の中での最大値になる。<br>
        /// actual printed X direction dots
        /// </summary>
        protected int                m_iPageModeWidth                  = 0;

        /// <summary>
        /// X方向ドット＊印字位置<br>
        /// Character print cursor in X direction
        /// </summary>
        protected int                m_iWidthCursor                    = 0;

        /// <summary>
        /// 印刷済みの文字コード数＊行の中で取りえる最大値<br>
        /// number of print character code
        /// </summary>
        protected int                m_iWidthCharCursor                = 0;

        /// <summary>
        /// Y方向ドット＊印字位置<br>
        /// Character print cursor in Y direction
        /// </summary>
        protected int                m_iHeightCursor                   = 0;

        /// <summary>
        /// 行間隔の値<br>
        /// Value of the line spacing
        /// </summary>
        protected int                m_iFeedValue                      = 0;

        /// <summary>
        /// アンダーラインドット<br>
        /// Underline dots.
        /// </summary>
        protected int                m_iUnderLineDots                  = 0;

        /// <summary>
        /// 最大文字ドット<br>
        /// maximum character dots
        /// </summary>
        protected int                m_iMaxCharHeightDots              = 0;

        /// <summary>
        /// 現行ドット位置より上のドット数<br>
        /// Dot count upper than current dot position.
        /// </summary>
        protected int                m_iAboveBaseLineDots              = 21;

        /// <summary>
        /// 太字指定<br>
        /// Boldness attribute
        /// </summary>
        protected bool               m_bBold                           = false;

        /// <summary>
        /// 下線指定<br>
        /// Underline attribute
        /// </summary>
        protected int                m_iUnderLineThickness             = 0;

        /// <summary>
        /// 斜体属性指定<br>
        /// Italic attribute
        /// </summary>
        protected bool               m_bItalic                         = false;

        /// <summary>
        /// 文字色指定<br>
        /// Color attribute
        /// </summary>
        protected int                m_iColor                          = 1;

        /// <summary>
        /// 反転印刷属性<br>
        /// Inverted character attribute
        /// </summary>
        protected bool               m_bReverseVideo                   = false;

        /// <summary>
        /// フォントサイズ指定<br>
        /// Font size attribute
        /// </summary>
        protected int[]              m_aiFontSize                      = {1, 1};

        /// <summary>
        /// アラインメント<br>
        /// Alignment attribute
        /// </summary>
        protected int                m_iAlignment                      = -1;

        /// <summary>
        /// バーコード印刷時にセットする左のマージン<br>
        /// Left margin dots of bar code printing
        /// </summary>
        protected int                m_iBarCodeLeftMarginDots          = 0;

        /// <summary>
        /// バーコード印刷時にセットする右のマージン<br>
        /// Right margin dots of bar code printing
        /// </summary>
        protected int                m_iBarCodeRightMarginDots         = 0;

        /// <summary>
        /// 印刷済みの行数＊実印字データ用<br>
        /// the number of printed lines
        /// </summary>
        protected int                m_iCopyPageModeWidth              = 0;
        /// <summary>
        /// 印刷済みの行数＊実印字データ用
        /// </summary>
        protected int                m_iCopyPageModeHeight             = 0;
        /// <summary>
        /// 行間隔<br>
        /// Line spacing
        /// </summary>
        protected int                m_iCopyFeedValue                  = 0;
        /// <summary>
        /// X方向位置＊現時点の印刷済みの実ドット数<br>
        /// X direction position
        /// </summary>
        protected int                m_iCopyWidthCursor                = 0;
        /// <summary>
        /// X方向ドット＊印字位置
        /// </summary>
        protected int                m_iCopyCursorPosition             = 0;
        /// <summary>
        /// Y方向位置＊現時点の印刷済みの実ドット数<br>
        /// Y direction position
        /// </summary>
        protected int                m_iCopyHeightCursor               = 0;
        /// <summary>
        /// 現行ドット位置より上のドット数
        /// </summary>
        protected int                m_iCopyAboveBaseLineDots          = 0;
        /// <summary>
        /// 最大文字ドット
        /// </summary>
        protected int                m_iCopyMaxCharHeightDots          = 0;
        /// <summary>
        /// アンダーライン印刷実ドット
        /// </summary>
        protected int                m_iCopyUnderLineDots              = 0;
        /// <summary>
        /// 印刷データ退避領域<br>
        /// printing data swap region
        /// </summary>
        protected ByteArray          m_objCopyBufferData               = new ByteArray();
        /// <summary>
        /// 退避データ領域<br>
        /// swaped data region
        /// </summary>
        protected ArrayList          m_ListCopyRotateData              = new ArrayList();

        /// <summary>
        /// スリップ強調印字<br>
        /// Slip Emphasis print
        /// </summary>
        protected bool               m_bSlipEmphasis                   = false;

        /// <summary>
        /// ESCシーケンス印字<br>
        /// ESC Sequence print
        /// </summary>
        protected bool               m_bESCCommandIncluded             = false;

        /// <summary>
        /// ロゴ印字<br>
        /// Stots logo.
        /// </summary>
        protected int                m_iLogoType                       = 0;

        /// <summary>
        /// ロゴ文字（改ページ用）<br>
        /// Logo istring(on skip page).
        /// </summary>
        protected String             m_strTopLogo                      = "";

        /// <summary>
        /// ロゴ文字（終端用）<br>
        /// Logo istring(stop).
        /// </summary>
        protected string             m_strBottomLogo                   = "";

        /// <summary>
        /// イメージインスタンスを設定する<br>
        /// Set up the image instance.
        /// </summary>
        /// <param name="objSetBitmap">イメージ変換用インスタンス<br>Image conversion instance</param>
        virtual public void SetImageInstance(BaseSetBitmap objSetBitmap)
        {
            // A null converter is rejected with code 1004 naming the argument. CreateBitmapCommand
            // asks the stored instance for the sideways image of an embedded bitmap sequence, so
            // it must be set before print data containing such a sequence is appended.
            if (objSetBitmap == null)
            {
                throw new IllegalParameterException(1004, "objSetBitmap");
            }
            m_objSetBitmap = objSetBitmap;
        }

        /// <summary>
        /// プリンタサービスを設定する<br>
        /// Sets the printer service
        /// </summary>
        /// <param name="objCommonPrinterService">プリンタサービス<br>printer service</param>
        virtual public void SetPrinterService(CommonPrinterService objCommonPrinterService)
        {
            // Casting to object makes this a pure reference test, so an equality operator defined
            // on the service type cannot affect the null check.
            if ((object)objCommonPrinterService == null)
            {
                throw new IllegalParameterException(1004, "objCommonPrinterService");
            }
            // CreateBarCodeCommand uses this service to build the barcode command creator and to
            // convert the barcode text, so embedded barcode sequences need it in place.
            m_objCommonPrinterService = objCommonPrinterService;
        }

        /// <summary>
        /// デバイス能力を設定する<br>
        /// Sets the device capability
        /// </summary>
        /// <param name="objDeviceCapability">デバイス能力<br>device capability</param>
        virtual public void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability)
        {
            // The capability is mandatory; nearly every size check and command decision in this
            // class reads it, starting with the page width taken in each Append method.
            if (objDeviceCapability == null)
            {
                throw new IllegalParameterException(1004, "objDeviceCapability");
            }
            m_objDeviceCapabilityStruct = objDeviceCapability;
            // SetStartSetting performs the same baseline reset when the capability already exists,
            // so whichever of the two is called second sets m_iAboveBaseLineDots to the device
            // baseline of the start station.
            if (m_objStartPrinterSetting != null)
            {
                m_iAboveBaseLineDots = m_objDeviceCapabilityStruct.GetBaseLineDots(
                    m_objStartPrinterSetting.GetStation());
            }
        }

        /// <summary>
        /// コマンド生成クラスを設定する<br>
        /// Sets the command generation class
        /// </summary>
        /// <param name="objCommandCreator">コマンド生成クラス<br>command generation class</param>
        virtual public void SetCommandCreator(BaseCommandCreator objCommandCreator)
        {
            // The command bytes this class emits come from this creator, including the page-mode
            // wrapper built in GetRotateData.
            if (objCommandCreator == null)
            {
                throw new IllegalParameterException(1004, "objCommandCreator");
            }
            m_objCommandCreator = objCommandCreator;
        }

        /// <summary>
        /// 中に格納している印刷要求の90度回転印刷データを取得する<br>
        /// Gets a print request 90-degree rotation print data that is stored in the inside region.
        /// </summary>
        /// <returns>印刷データ<br>print data</returns>
        virtual public byte[] GetRotateData()
        {
            // When nothing has been appended there is nothing to wrap, so no page-mode begin or
            // print commands are produced for an empty list.
            if (m_listRotateData.Count == 0)
            {
                return new byte[0];
            }

            // objCommandBuffer collects the final stream; objDataRunBuffer holds the bytes of the
            // current line until its line-feed record is reached; iRotateLineFeed carries the dots
            // still to feed before that line; bAddLineFeed stays true until the first line with
            // printed width has been emitted.
            ByteArray objCommandBuffer    = new ByteArray();
            ByteArray objDataRunBuffer    = new ByteArray();
            int       iRotateLineFeed     = 0;
            bool      bAddLineFeed        = true;
            // The current setting is the one SetPrintSetting stored during an Append call, so
            // calling this before any Append would find it unset.
            int       iStation            = m_objCurrentPrinterSetting.GetStation();

            // The snapshot is taken before the closing line feed below is appended, so a caller's
            // UndoRotateData returns the list and cursors to the state without that extra record.
            SaveRotateData();

            // Line Feed for white space in 90 degree printing
            CRLF(m_objCurrentPrinterSetting.GetLineSpacing());

            // Bar code margins become unit feeds before and after the rotated page. With direction
            // 258 they swap: a left margin of 10 and a right margin of 0 give no feed before the
            // page and a 10-dot feed after it.
            int iLeftMargin = m_iBarCodeLeftMarginDots;
            int iRightMargin = m_iBarCodeRightMarginDots;
            if (GetModeDirection() == 258)
            {
                iLeftMargin = m_iBarCodeRightMarginDots;
                iRightMargin = m_iBarCodeLeftMarginDots;
            }
            // A zero margin emits no command at all.
            if (iLeftMargin != 0)
            {
                objCommandBuffer.Append(m_objCommandCreator.GetCommandUnitFeed(iLeftMargin));
            }
            // The printable area uses the station line width (m_iPageModeMaxHeight) and the widest
            // line that CRLF recorded (m_iPageModeWidth), so the page is no wider than the longest
            // line actually appended.
            objCommandBuffer.Append(m_objCommandCreator.GetCommandPagePrintableAreaSize(
                                                m_iPageModeMaxHeight, m_iPageModeWidth, 0, 1));
            //Begin Partial Rotation Mode
            objCommandBuffer.Append(m_objCommandCreator.GetCommandPageBegin(
                                                GetModeDirection(), m_iPageModeMaxHeight, m_iPageModeWidth));

            // The list holds ByteArray runs and RotateLineFeedInfo records in the order CRLF and
            // AppendPrintData added them; each record closes the bytes gathered since the previous
            // record.
            for (int i = 0; i < m_listRotateData.Count; i++)
            {
                Object objData = m_listRotateData[i];
                //Append print data
                if (objData is ByteArray)
                {
                    // Bytes are only gathered here; they reach the output when the next line-feed
                    // record with printed width, or the tail flush after the loop, writes them.
                    objDataRunBuffer.Append(((ByteArray)objData).GetBytes());
                }
                else if (objData is RotateLineFeedInfo)
                {
                    //Line feed command
                    RotateLineFeedInfo objRotateLineFeedInfo = (RotateLineFeedInfo)objData;

                    // A record with zero width belongs to a line with nothing printed, such as a
                    // blank line or the below-line part of a barcode. Its feed is added to the
                    // pending amount, and the gathered bytes stay in the run buffer for the next
                    // printed line.
                    if (objRotateLineFeedInfo.GetWidthCursor() == 0)
                    {
                        iRotateLineFeed += objRotateLineFeedInfo.GetLineFeedDots();
                    }
                    else
                    {
                        // For the first printed line only the part of its above-baseline height
                        // that exceeds the device baseline is fed; for example, 30 above against a
                        // baseline of 21 feeds 9. When it does not exceed the baseline, the
                        // pending feed from earlier blank lines is kept instead.
                        if (bAddLineFeed)
                        {
                            if (objRotateLineFeedInfo.GetAboveBaseLineDots()
                                 > m_objDeviceCapabilityStruct.GetBaseLineDots(iStation))
                            {
                                iRotateLineFeed = objRotateLineFeedInfo.GetAboveBaseLineDots()
                                                  - m_objDeviceCapabilityStruct.GetBaseLineDots(iStation);
                            }
                        }
                        else
                        {
                            // On later lines the previous line's below-baseline remainder is
                            // already pending, so adding this line's above-baseline dots places
                            // its baseline; for example, 9 left over plus 21 above gives a 30-dot
                            // feed.
                            iRotateLineFeed += objRotateLineFeedInfo.GetAboveBaseLineDots();
                        }
                        // The feed goes out before the line's bytes so the line is printed at its
                        // baseline; the run buffer and the pending feed are then cleared for the
                        // next line.
                        objCommandBuffer.Append(
                            m_objCommandCreator.GetCommandUnitFeed(iRotateLineFeed));
                        objCommandBuffer.Append(objDataRunBuffer.GetBytes());
                        objDataRunBuffer             = new ByteArray();
                        iRotateLineFeed              = 0;
                        // The remainder below the baseline is carried to the next line. With a
                        // line feed of 30, a tallest character of 24 and 21 above the baseline,
                        // the else branch gives 9. With a tallest character of 40 exceeding the
                        // feed of 30 and 32 above, the first branch gives 8; if the tallest equals
                        // the above-baseline value, the line feed minus the current character
                        // height is used instead.
                        if (objRotateLineFeedInfo.GetMaxCharHeightDots()
                              > objRotateLineFeedInfo.GetLineFeedDots())
                        {
                            if (objRotateLineFeedInfo.GetMaxCharHeightDots()
                               != objRotateLineFeedInfo.GetAboveBaseLineDots())
                            {
                                iRotateLineFeed = objRotateLineFeedInfo.GetMaxCharHeightDots()
                                                - objRotateLineFeedInfo.GetAboveBaseLineDots();
                            }
                            else
                            {
                                iRotateLineFeed = objRotateLineFeedInfo.GetLineFeedDots()
                                                - m_objCurrentPrinterSetting.GetCurrentCharHeight();
                            }
                        }
                        else
                        {
                            iRotateLineFeed = objRotateLineFeedInfo.GetLineFeedDots()
                                            - objRotateLineFeedInfo.GetAboveBaseLineDots();
                        }
                        // Negative remainders, as when the above-baseline height exceeds the line
                        // feed, are floored at zero so the feed never moves backwards.
                        if (iRotateLineFeed < 0)
                        {
                            iRotateLineFeed = 0;
                        }
                        // CRLF stored here the underline dots that did not fit into the line
                        // spacing, so a thick underline pushes the next line down by that
                        // shortfall.
                        iRotateLineFeed += objRotateLineFeedInfo.GetAddedBelowBaseLineDots();
                        // From now on the additive branch is used, since the first-line baseline
                        // adjustment applies once per page.
                        bAddLineFeed     = false;
                    }
                }
            }

            // Bytes of zero-width lines after the last printed line are still waiting in the run
            // buffer and are written here, without any further feed.
            if (objDataRunBuffer.GetBytes().Length != 0)
            {
                objCommandBuffer.Append(objDataRunBuffer.GetBytes());
            }

            // With slip emphasis on, bold is switched on before the page-print command and off
            // again after it, using the current font index and station.
            if (GetSlipEmphasis() == true)
            {
                int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
                objCommandBuffer.Append(m_objCommandCreator.GetCommandBold(iFontIndex, true, 0, 0, 0, iStation));    //expand matching with static mode
            }

            // Print page mode
            objCommandBuffer.Append(m_objCommandCreator.GetCommandPagePrint());

            if (GetSlipEmphasis() == true)
            {
                int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
                objCommandBuffer.Append(m_objCommandCreator.GetCommandBold(iFontIndex, false, 0, 0, 0, iStation));    //expand matching with static mode
            }

            // The right margin feed, or the left one after a 258 swap, follows the printed page.
            if (iRightMargin != 0)
            {
                objCommandBuffer.Append(m_objCommandCreator.GetCommandUnitFeed(iRightMargin));
            }

            // The list itself is left in place, now ending with the extra line-feed record;
            // FlushRotateData is what empties it.
            return objCommandBuffer.GetBytes();
        }

        /// <summary>
        /// 90度回転印刷中に、印刷されているプリンタ情報を返す<br>
        /// Gets printer information that when it's 90 degree rotated printing.
        /// </summary>
        /// <returns><se>PrinterSetting</see>BasePrinterSetting</returns>
        virtual public BasePrinterSetting GetStartSetting()
        {
            // Returns the setting given to SetStartSetting, not the one replaced by later Append
            // calls, which GetPrintSetting returns.
            return m_objStartPrinterSetting;
        }

        /// <summary>
        /// 90度回転印刷開始時の時の初期設定情報を設定する<br>
        /// Set initial setting information when the 90-degree rotation print is started.  
        /// </summary>
        /// <param name="objPrinterSetting">プリンタ設定<br>printer setting</param>
        virtual public void SetStartSetting(BasePrinterSetting objPrinterSetting)
        {
            // The argument is stored first. When the capability is already known the baseline is
            // reset from its station, and the statistics are recreated for that station, which
            // discards any counts gathered before.
            m_objStartPrinterSetting = objPrinterSetting;
            if (m_objDeviceCapabilityStruct != null)
            {
                m_iAboveBaseLineDots = m_objDeviceCapabilityStruct.GetBaseLineDots(
                    m_objStartPrinterSetting.GetStation());
            }
            if (m_objStartPrinterSetting != null)
            {
                int st = m_objStartPrinterSetting.GetStation();
                m_objPrintStruct = new StatisticsPrintStruct(st);
            }
        }

        /// <summary>
        /// 90度回転印刷の種類を返す<br>
        /// Gets a type of print in 90 degree rotation.
        /// </summary>
        /// <returns>90度回転印刷の種類<br>printer in 90 degree rotation</returns>
        virtual public int GetMode()
        {
            // Returns the raw mode including the 4096 and 8192 flag bits; GetModeDirection and the
            // IsRotate methods decode it.
            return m_iRotateMode;
        }

        /// <summary>
        /// 90度回転印刷の種類を設定する<br>
        /// Sets a type of rotate.
        /// </summary>
        /// <param name="iMode">90度回転印刷の種類<br>printer in 90 degree rotation</param>
        virtual public void SetMode(int iMode)
        {
            // No validation happens here; a value other than 257 or 258 after masking leaves
            // IsRotate90 false, and each Append method then refuses data.
            m_iRotateMode = iMode;
        }

        /// <summary>
        /// 90度回転印刷中かどうか返す<br>
        /// Check whether or not 90 degree rotation print is in progress.
        /// </summary>
        /// <returns>true:90度回転印刷中の場合 / false:通常印刷中の場合<br>true:In case 90 degree rotation print、false:In case printing normally</returns>
        virtual public bool IsRotate90()
        {
            // Mode 1 is reported as not rotated before any masking.
            if (this.m_iRotateMode == 1)
            {
                return false;
            }

            // The barcode (4096) and bitmap (8192) flag bits are cleared before comparing, so 257
            // combined with 4096, that is 4353, still counts as rotated.
            int iModeTmp = this.m_iRotateMode & ~(4096 | 8192);
            if (iModeTmp == 257 ||
                iModeTmp == 258)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 90度回転印刷バーコード印刷中かどうか返す<br>
        /// Check whether or not 90 degree rotation barcode print is in progress.
        /// </summary>
        /// <returns>true:90度回転バーコード印刷中の場合 / false:通常印刷中の場合<br>true:In case 90 degree rotation barcode print、false:In case printing normally</returns>
        virtual public bool IsRotateBarcode()
        {
            // Tests only the 4096 bit, whatever the direction, so a mode of 4096 alone returns
            // true here while IsRotate90 returns false.
            if ((this.m_iRotateMode & 4096) == 4096)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 90度回転印刷ビットイメージ印刷中かどうか返す<br>
        /// Check whether or not 90 degree rotation bitmap print is in progress.
        /// </summary>
        /// <returns>true:90度回転ビットマップ印刷中の場合 / false:通常印刷中の場合<br>true:In case 90 degree rotation bitmap print、false:In case printing normally</returns>
        virtual public bool IsRotateBitmap()
        {
            // Same bit test as IsRotateBarcode, but for the 8192 flag.
            if ((this.m_iRotateMode & 8192) == 8192)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 印刷中に印刷した文字数や行数などの統計情報を取得する。<br>
        /// Acquires the statistics Information such as the number of characters and the lines printed during the printing.
        /// </summary>
        /// <returns>Statistics</returns>
        virtual public StatisticsPrintStruct GetStatisticsPrintStruct()
        {
            // Before SetStartSetting or IncrementPrintData, and after FlushRotateData, there are
            // no statistics to return.
            if (m_objPrintStruct == null)
            {
                return null;
            }
            // A clone is handed out and the live counts are then zeroed, so each call returns only
            // what was counted since the previous call.
            StatisticsPrintStruct objStatisticsPrintStruct = (StatisticsPrintStruct)m_objPrintStruct.Clone();
            m_objPrintStruct.ResetCountData();
            return objStatisticsPrintStruct;
        }

        /// <summary>
        /// ローテートモードから印刷方向を返す<br>
        /// Returns the printing direction from the rotate mode.
        /// </summary>
        /// <returns>90度回転印刷の種類<br>printing direction of 90-degree rotation</returns>
        virtual protected int GetModeDirection()
        {
            // Any mode that is not 257 or 258 after masking, including the plain mode 1, falls
            // back to 257. For example, 258 combined with 8192, that is 8450, masks to 258 and
            // returns 258.
            int iStartDirection = 257;
            int iValidMode = this.m_iRotateMode & ~(4096 | 8192);
            if (iValidMode == 257)
            {
                iStartDirection = 257;
            }
            if (iValidMode == 258)
            {
                iStartDirection = 258;
            }

            return iStartDirection;
        }

        /// <summary>
        /// 90度回転印刷用データを格納領域に追加する。<br>
        /// Appends the print data for 90-degree rotation print to the print data storage buffer.
        /// </summary>
        /// <param name="strData">印刷データ<br>print data</param>
        /// <param name="objPrinterSetting">プリンタ設定<br>printer setting</param>
        /// <param name="objPrinterCommonProperties">プリンタ共通情報<br>printer common information</param>
        virtual public void AppendPrintData(string strData,
                                            BasePrinterSetting objPrinterSetting,
                                            PrinterCommonProperties objPrinterCommonProperties)
        {
            // All three arguments are checked before the mode, so a null argument reports 1004
            // even when rotation is off.
            if (strData == null)
            {
                throw new IllegalParameterException(1004,
                                                    "strData");
            }
            if (objPrinterSetting == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterSetting");
            }
            if (objPrinterCommonProperties == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterCommonProperties");
            }
            if (!IsRotate90())
            {
                throw new PrinterCommandException(-1,
                                                  "AppendPrintData not in Rotate 90 mode");
            }
            // An empty string returns before SetPrintSetting, so it neither emits setting-change
            // commands nor touches cursors or statistics.
            if (strData.Equals(""))
            {
                return;
            }
            // Any setting difference is written into m_objBufferData ahead of the text. Because
            // this happens before SaveRotateData, those command bytes survive a later rollback. On
            // the first call the comparison needs the start setting.
            SetPrintSetting(objPrinterSetting);

            // Station 1 is replaced by the slip selection for the capability lookups in this
            // method, including the maximum page height, the baseline and the kanji font checks.
            int st = m_objCurrentPrinterSetting.GetStation();
            if (st == 1)
            {
                st = m_objCurrentPrinterSetting.GetSlipSelection();
            }

            // Kept by reference here, whereas the barcode and bitmap paths store a clone; CheckESC
            // reads its character set when encoding embedded E data.
            m_objPrinterCommonProperties = objPrinterCommonProperties;

            // page mode   y
            // page mode   /
            //             |------ x

            //Max width of an entire page mode
            m_iPageModeMaxWidth          = m_objDeviceCapabilityStruct.GetMaxPageHeight(st);
            //Max height of an entire page mode
            m_iPageModeMaxHeight         = objPrinterCommonProperties.GetStnLineWidth(st);
            // -1 means no text run is open; otherwise it is the index where the current run of
            // plain characters began, and AppendActualStringData copies that run as one substring.
            int    iStartOffset          = -1;
            // The line spacing is read once and used for the height checks in the loop.
            int    iCurrentLineSpacing   = this.m_objCurrentPrinterSetting.GetLineSpacing();
            // Counts characters for statistics: printable ASCII from '!' to '~' and two-byte
            // characters. Spaces and control characters are not counted.
            int    iWidthCharPrinted     = 0;
            // Counts line breaks for the statistics line-feed count.
            int    iCarriageReturnCount  = 0;

            // A PrinterCommandException from any step, including overflows raised by nested escape
            // handling, restores the snapshot and is rethrown. The finally block drops the
            // snapshot on every path, so it lives only for this call.
            try
            {
                //Saves the current Rotate Print status
                SaveRotateData();

                //Sets the CodePage of the buffer
                m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                                        m_objCurrentPrinterSetting.GetCharacterSet()));

                //Init Character Attributes
                ResetCharacterAttributes();

                // A local copy is walked because logo text may be spliced into it, after which
                // iLength is refreshed.
                String strDataLocal = strData;
                int    iLength      = strDataLocal.Length;
                // The index also moves inside the body, over escape sequences and over a '\r' that
                // follows '\n'.
                for (int ii = 0; ii < iLength; ii++)
                {
                    char cInput = strDataLocal[ii];
                    // A line feed first closes the open text run. An empty line has had no height
                    // charged for characters, so the line spacing is charged here; for example, a
                    // cursor of 500, spacing of 30 and limit of 512 give 530 and error 106.
                    if (cInput == '\n')
                    {
                        iStartOffset = AppendActualStringData(
                                                strDataLocal, iStartOffset, ii);
                        if (m_iWidthCursor == 0)
                        {
                            if (m_iHeightCursor + iCurrentLineSpacing > m_iPageModeMaxHeight)
                            {
                                throw new PrinterCommandException(
                                    106, 
                                    1004,
                                    "The print data is sticking out of the valid print area.");
                            }
                            m_iHeightCursor += iCurrentLineSpacing;
                        }
                        // Lines with printed width already advanced the height cursor through
                        // their characters, so only the line record is added for them.
                        this.CRLF(m_objCurrentPrinterSetting.GetLineSpacing());

                        // A '\r' right after '\n' is swallowed, so "\n\r" counts as one break.
                        if (ii < iLength - 1 && strDataLocal[ii + 1] == '\r')
                        {
                            ii++;
                        }
                        iCarriageReturnCount++;
                    }
                    else if (cInput == '\r')
                    {
                        // A carriage return breaks the line only when something is on it and the
                        // next character is not '\n'. In "\r\n" the '\n' does the break, and a
                        // '\r' on an empty line only closes the text run.
                        iStartOffset = AppendActualStringData(strDataLocal,
                                                              iStartOffset, ii);
                        if ((m_iWidthCursor != 0) && ((ii >= iLength - 1)
                                || (strDataLocal[ii + 1] != '\n')))
                        {
                            // When the device allows a zero minimum line spacing, the line is
                            // closed with a zero-dot feed and neither the height cursor nor the
                            // break count changes. Otherwise it behaves like a full line feed with
                            // the same overflow check.
                            if (this.m_objDeviceCapabilityStruct.GetLineSpacingMin(st) == 0)
                            {
                                CRLF(0);
                            }
                            else
                            {
                                if (m_iHeightCursor + iCurrentLineSpacing > m_iPageModeMaxHeight)
                                {
                                    throw new PrinterCommandException(
                                        106, 
                                        1004,
                                        "The print data is sticking out of the valid print area.");
                                }
                                m_iHeightCursor += m_objCurrentPrinterSetting.GetLineSpacing();
                                this.CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
                                iCarriageReturnCount++;
                            }
                        }
                    }
                    else
                    {
                        // For ESC followed by '|', the text run is closed and CheckESC parses from
                        // the character after '|'. It reports how many characters it consumed,
                        // counting the '|', so adding that to ii lands on the last character of
                        // the sequence and the loop's increment moves past it. In ESC|bC the count
                        // is 3 and parsing resumes after the C.
                        if (strDataLocal.Substring(ii).StartsWith("\u001B|"))
                        {
                            iStartOffset = AppendActualStringData(strDataLocal,
                                                                  iStartOffset, ii);
                            // If ESC| ends the string, CheckESC returns before writing the count,
                            // which stays 0, so the '|' is then treated as an ordinary character.
                            int[] aiCheckLength = new int[1];
                            m_objBufferData.Append(CheckESC(strDataLocal, ii + 2,
                                                            aiCheckLength));
                            ii += aiCheckLength[0];
                            // CheckESC sets the logo type for the tL and bL sequences. The logo
                            // text is inserted right after the sequence, so the loop parses it
                            // next as if it had been part of the input.
                            if (m_iLogoType != 0)
                            {
                                strDataLocal = InsertLogo(strDataLocal, ii + 1, m_iLogoType);
                                iLength      = strDataLocal.Length;
                            }

                            // A count of 1 means only the '|' was consumed, because the sequence
                            // was not recognised or was rejected, and the rest then prints as
                            // text. Anything longer marks the setting as containing an escape
                            // sequence.
                            if (aiCheckLength[0] > 1)
                            {
                                m_objCurrentPrinterSetting.SetIncludeEscSequence(1);
                            }

                            continue;
                        }
                        else if (cInput >= ' ')
                        {
                            if (cInput >= '!' && cInput <= '~')
                            {
                                iWidthCharPrinted++;
                            }
                            int iCharHeightDots      = 0;
                            // The multipliers come from m_aiFontSize, where index 0 scales width
                            // and index 1 scales height, as set by CreateFontSizeCommand.
                            int iCharFontSizeW       = m_aiFontSize[0];
                            int iCharFontSizeH       = m_aiFontSize[1];
                            int iCharAboveBaseLine   = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
                            int iBaseLinedots        = 0;
                            // When the device baseline is above this character's ascent, the
                            // height cursor is set, not increased, to the gap; with a baseline of
                            // 21 and an ascent of 17 it becomes 4. This happens for each such
                            // character, and iBaseLinedots later selects the overflow adjustment.
                            if (m_objDeviceCapabilityStruct.GetBaseLineDots(st) > iCharAboveBaseLine)
                            {
                                iBaseLinedots  = m_objDeviceCapabilityStruct.GetBaseLineDots(st)
                                                    - iCharAboveBaseLine;
                                m_iHeightCursor = iBaseLinedots;
                                //Since the cursor position of Y axis will not move when returning actually use m_iHeightCursor in PageMode
                            }
                            int iCharWidthDots       = m_objCurrentPrinterSetting.GetCurrentCharWidth();
                            int iCharHeightOnly      = m_objCurrentPrinterSetting.GetCurrentCharHeight();
                            // Two-byte characters need a kanji font on the station and non-zero
                            // two-byte metrics, otherwise they are skipped for layout. The
                            // character code itself is still copied if a run is already open,
                            // because runs are copied as whole substrings, but it is dropped if it
                            // would have started the run.
                            if (this.IsTwoByteChar(cInput))
                            {
                                if (m_objDeviceCapabilityStruct.GetKanjiFontNumber(st) <= 0)
                                {
                                    continue;
                                }
                                iCharAboveBaseLine   = m_objCurrentPrinterSetting.GetCurrent2ByteCharAboveBaseLine();
                                iCharWidthDots       = m_objCurrentPrinterSetting.GetCurrent2ByteCharWidth();
                                iCharHeightOnly      = m_objCurrentPrinterSetting.GetCurrent2ByteCharHeight();
                                if (iCharAboveBaseLine == 0
                                    || iCharWidthDots    == 0
                                    || iCharHeightOnly   == 0)
                                {
                                    continue;
                                }
                                iWidthCharPrinted++;
                            }

                            // A character that would pass the page width wraps first: the run up
                            // to it is closed and a line record added. With a limit of 400, a
                            // cursor of 390 and a width of 12 at multiplier 1, 402 exceeds 400, so
                            // the character starts the next line and a new run.
                            if ((m_iWidthCursor + (iCharWidthDots * iCharFontSizeW)) > m_iPageModeMaxWidth)
                            {
                                iStartOffset = AppendActualStringData(strDataLocal,
                                                                      iStartOffset, ii);
                                this.CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
                                m_iWidthCursor = 0;
                            }  
                            
                            // This per-line character count is reset by the feed commands,
                            // CreateNormalCommand and FlushRotateData. It lets alignment,
                            // normal-state and bitmap handling decide whether a break is needed
                            // first.
                            m_iWidthCharCursor = m_iWidthCharCursor + 1;
                            // The first character of a line, once the height cursor is non-zero,
                            // restarts the line's ascent from its own value instead of the default
                            // that CRLF left behind.
                            if ((m_iWidthCursor == 0) && (m_iHeightCursor != 0))
                            {
                                m_iAboveBaseLineDots = iCharAboveBaseLine;
                            }
                            // The width grows by the scaled character width, while the ascent and
                            // height keep the line maxima; for example, a double-height character
                            // with an ascent of 21 raises the line ascent to 42.
                            m_iWidthCursor       = m_iWidthCursor + (iCharWidthDots * iCharFontSizeW);
                            iCharHeightDots      = iCharHeightOnly * iCharFontSizeH;
                            m_iAboveBaseLineDots = Math.Max(m_iAboveBaseLineDots,
                                                            iCharAboveBaseLine * iCharFontSizeH);
                            m_iMaxCharHeightDots = Math.Max(m_iMaxCharHeightDots, iCharHeightDots);

                            // The first laid-out character opens a text run.
                            if (iStartOffset == -1)
                            {
                                iStartOffset = ii;
                            }

                            // Because the amount of feeding of Y axis increases when it is underlined
                            int iMaxCharHeightDotsTemp = iCharHeightDots;
                            // An underline adds its thickness plus one dot below the characters,
                            // and the largest such value on the line is kept for CRLF.
                            int iAddedBelowBaseLineDots = 0;
                            if (m_iUnderLineThickness > 0)
                            {
                                m_iUnderLineDots = Math.Max(m_iUnderLineDots,
                                                            m_iUnderLineThickness + 1);
                                iMaxCharHeightDotsTemp = iMaxCharHeightDotsTemp + m_iUnderLineDots;
                            }

                            // Characters shorter than the line spacing are padded up to it, and
                            // the padding is remembered as below-baseline dots; a height of 24
                            // with spacing of 30 gives 6 padding and a total of 30.
                            if (iMaxCharHeightDotsTemp < iCurrentLineSpacing)
                            {
                                iAddedBelowBaseLineDots = iCurrentLineSpacing
                                                            - iMaxCharHeightDotsTemp;
                                iMaxCharHeightDotsTemp  = iCurrentLineSpacing;

                            }
                            // m_iFeedValue is the height already charged to this line, and CRLF
                            // sets it back to 0. Only a taller character charges more, and only
                            // the difference: with 30 charged, a 48-dot character adds 18.
                            if (m_iFeedValue < iMaxCharHeightDotsTemp)
                            {
                                bool bPageModeOverFlow = false;
                                int  iMaxCharHeightDotsTmp = 0;
                                // When the padded height would overflow, the padding is dropped if
                                // that alone makes it fit, and error 106 is raised if it still
                                // does not. With a limit of 512, padding of 6 and height of 24, a
                                // cursor of 485 gives 515 while the unpadded 509 fits; a cursor of
                                // 490 gives 514 unpadded and throws.
                                if ((m_iHeightCursor + iMaxCharHeightDotsTemp) > m_iPageModeMaxHeight)
                                {
                                    if (iAddedBelowBaseLineDots != 0)
                                    {
                                        iMaxCharHeightDotsTmp = iMaxCharHeightDotsTemp;
                                        bPageModeOverFlow = true;
                                        int iBufferHeightCursor = m_iHeightCursor +
                                                    ((iMaxCharHeightDotsTemp
                                                        - iAddedBelowBaseLineDots)
                                                        - m_iFeedValue);
                                        if (iBufferHeightCursor
                                            <= m_iPageModeMaxHeight)
                                        {
                                            iMaxCharHeightDotsTemp =
                                                iMaxCharHeightDotsTemp - iAddedBelowBaseLineDots;
                                        }
                                    }
                                    if ((m_iHeightCursor
                                            + (iMaxCharHeightDotsTemp - m_iFeedValue))
                                                > m_iPageModeMaxHeight)
                                    {
                                        throw new PrinterCommandException(
                                            106, 
                                            1004,
                                            "The print data is sticking out of the valid print area.");
                                    }
                                }
                                // In the normal case the difference is charged and the new line
                                // height recorded.
                                if (!bPageModeOverFlow)
                                {
                                    m_iHeightCursor = m_iHeightCursor
                                            + (iMaxCharHeightDotsTemp - m_iFeedValue);
                                    m_iFeedValue    = iMaxCharHeightDotsTemp;
                                }
                                else
                                {
                                    // After an overflow adjustment the cursor grows by the
                                    // character ascent when the baseline gap was applied for this
                                    // character, otherwise by the unpadded difference. The feed
                                    // value still records the padded height saved before the
                                    // reduction.
                                    if (iBaseLinedots != 0)
                                    {
                                        m_iHeightCursor = m_iHeightCursor
                                            + m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
                                    }
                                    else
                                    {
                                        m_iHeightCursor = m_iHeightCursor
                                                + (iMaxCharHeightDotsTemp - m_iFeedValue);
                                    }
                                    m_iFeedValue    = iMaxCharHeightDotsTmp;
                                }

                            }
                        }
                        else
                        {
                            // Other control characters close the run and go into the buffer
                            // directly, with no width or height effect.
                            iStartOffset = AppendActualStringData(strDataLocal,
                                                                  iStartOffset, ii);
                            m_objBufferData.Append(cInput);
                        }
                    }
                }
                // Closes the trailing run at the end of the string.
                iStartOffset = AppendActualStringData(strDataLocal,
                                                      iStartOffset, iLength);

                //Creating the command to return the print status changed by printing data to the normal status
                m_objBufferData.Append(CreateNormalCommand());

                //Resets the print status
                ResetCharacterAttributes();

                // Leftover bytes, the last line's text plus the reset commands, are stored without
                // a line record, so GetRotateData writes them with the next printed line or in its
                // tail flush. Statistics are updated only in this case, with the counted
                // characters, the breaks and one printed line.
                if (m_objBufferData.GetBytes().Length != 0)
                {
                    //Keeps the print data for 90 degree rotation print
                    m_listRotateData.Add(m_objBufferData);
                    m_objBufferData = new ByteArray();
                    m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                                        m_objCurrentPrinterSetting.GetCharacterSet()));

                    m_objPrintStruct.SetCharPrintedCount(iWidthCharPrinted);

                    m_objPrintStruct.SetLineFeedCount(iCarriageReturnCount);

                    m_objPrintStruct.SetLinePrintedCount(1);
                }
            }
            catch (PrinterCommandException pce)
            {
                // Rollback puts back the list, buffer and cursors saved at the start of this call,
                // and zeroes the statistics counts.
                UndoRotateData();
                throw pce;
            }
            finally
            {
                FlushSavedRotateData();
            }
        }

        /// <summary>
        /// 90度回転バーコード印刷用に、バーコードデータを格納領域に追加する。<br>
        /// Appends the barcode data for 90-degree rotation barcode print to the print data storage buffer.
        /// </summary>
        /// <param name="objBarcodeStruct">バーコードの情報<br>barcode information</param>
        /// <param name="objPrinterSetting">プリンタ設定<br>printer setting</param>
        /// <param name="objPrinterCommonProperties">プリンタ共通情報<br>printer common information</param>
        virtual public void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct,
                                              BasePrinterSetting objPrinterSetting,
                                              PrinterCommonProperties objPrinterCommonProperties)
        {
            // Same argument and mode checks as AppendPrintData; barcodes embedded through CheckESC
            // arrive here through CreateBarCodeCommand.
            if (objBarcodeStruct == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objBarcodeStruct");
            }
            if (objPrinterSetting == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterSetting");
            }
            if (objPrinterCommonProperties == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterCommonProperties");
            }
            if (!IsRotate90())
            {
                throw new PrinterCommandException(-1,
                                                  "AppendBarcode not in Rotate 90 mode");
            }

            // Setting changes are appended to the buffer ahead of the barcode command.
            SetPrintSetting(objPrinterSetting);

            // Unlike the text path, station 1 is used as is for the page limits.
            int st =  m_objCurrentPrinterSetting.GetStation();
            m_objPrinterCommonProperties = (PrinterCommonProperties)objPrinterCommonProperties.Clone();

            // The page limits are read again on each call, from the device's maximum page height
            // and the station line width.
            m_iPageModeMaxWidth          = m_objDeviceCapabilityStruct.GetMaxPageHeight(st);
            //Max height of an entire page mode
            m_iPageModeMaxHeight         = objPrinterCommonProperties.GetStnLineWidth(st);

            // The barcode must fit the page width on its own, and its height must fit below the
            // current height cursor; both failures raise error 106.
            if (objBarcodeStruct.GetWidth() > m_iPageModeMaxWidth)
            {
                throw new PrinterCommandException(106,
                                                  1004,
                                                  "The bar code width is sticking out from the valid print area.");
            }
            int iHeight = objBarcodeStruct.GetHeight();
            if (m_iHeightCursor + iHeight > m_iPageModeMaxHeight)
            {
                throw new PrinterCommandException(106,
                                                  1004,
                                                  "The bar code height is sticking out from the valid print area.");
            }
            // A partly filled line is closed first so the barcode starts on a fresh line.
            if (m_iWidthCursor != 0)
            {
                this.CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
            }

            // When the right margin still fits beside the barcode it is folded into the line width
            // and cleared, so GetRotateData does not feed it again. With a limit of 400, a width
            // of 300 and a margin of 50 the width becomes 350, while a 150 margin is kept for
            // GetRotateData.
            m_iBarCodeRightMarginDots = objBarcodeStruct.GetRightMargin();
            m_iBarCodeLeftMarginDots = objBarcodeStruct.GetLeftMargin();

            m_iWidthCursor = objBarcodeStruct.GetWidth();
            if ((m_iWidthCursor + m_iBarCodeRightMarginDots) <= m_iPageModeMaxWidth)
            {
                m_iWidthCursor += m_iBarCodeRightMarginDots;
                m_iBarCodeRightMarginDots = 0;
            }

            m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                                    m_objCurrentPrinterSetting.GetCharacterSet()));
            m_objBufferData.Append(objBarcodeStruct.GetCommand());

            // Two line records follow. The first carries the barcode width and its above-line
            // feed, with this value as ascent; the second, made after CRLF cleared the width, has
            // width 0 and so only adds the below-line dots to the pending feed in GetRotateData.
            // The height cursor then grows by the barcode height.
            int iBarCodeAboveLine = objBarcodeStruct.GetAboveLine();
            m_iAboveBaseLineDots = iBarCodeAboveLine;

            CRLF(iBarCodeAboveLine);
            CRLF(objBarcodeStruct.GetBelowLine());
            m_iHeightCursor += iHeight;

            // Statistics derive a character count from the barcode size and the default character
            // metrics.
            m_objPrintStruct.SetCharPrintedCount(iHeight, objBarcodeStruct.GetWidth(),
                                        m_objDeviceCapabilityStruct.GetDefaultCharHeight(st),
                                        m_objDeviceCapabilityStruct.GetDefaultCharWidth(st),
                                        this.m_objCurrentPrinterSetting.GetLineSpacing());
            m_objPrintStruct.SetBarCodePrintedCount(1);

        }

        /// <summary>
        /// 90度回転印刷ビットマップ印刷用に、ビットマップデータを格納領域に追加する。<br>
        /// Appends the bitmap data for 90-degree rotation bitmap print to the print data storage buffer.
        /// </summary>
        /// <param name="objSidewayPrintImageStruct">ビットマップの情報<br>bitmap information</param>
        /// <param name="objPrinterSetting">プリンタ設定<br>printer setting</param>
        /// <param name="objPrinterCommonProperties">プリンタ共通情報<br>printer common information</param>
        virtual public void AppendBitmapData(SidewayPrintImageStruct objSidewayPrintImageStruct,
                                         BasePrinterSetting objPrinterSetting,
                                         PrinterCommonProperties objPrinterCommonProperties)
        {
            // Cast to object for a plain reference null test, as in SetPrinterService.
            if ((object)objSidewayPrintImageStruct == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objSidewayPrintImageStruct");
            }
            if (objPrinterSetting == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterSetting");
            }
            if (objPrinterCommonProperties == null)
            {
                throw new IllegalParameterException(1004,
                                                    "objPrinterCommonProperties");
            }
            // Argument and mode checks mirror AppendBarcodeData; the image struct arrives here
            // from CreateBitmapCommand.
            if (!IsRotate90())
            {
                throw new PrinterCommandException(-1,
                                                 "AppendBitmap not in Rotate 90 mode");
            }

            SetPrintSetting(objPrinterSetting);

            int st = m_objCurrentPrinterSetting.GetStation();
            m_objPrinterCommonProperties = (PrinterCommonProperties)objPrinterCommonProperties.Clone();

            m_iPageModeMaxWidth  = m_objDeviceCapabilityStruct.GetMaxPageHeight(st);

            //Max height of an entire page mode
            m_iPageModeMaxHeight = objPrinterCommonProperties.GetStnLineWidth(st);

            int iCommandType = objSidewayPrintImageStruct.GetCommandType();
            int iDotHeight = objSidewayPrintImageStruct.GetDotHeight();
            int iDotWidth = objSidewayPrintImageStruct.GetDotWidth();
            // Width and height are checked as for barcodes: against the page width alone and
            // against the current height cursor.
            if (iDotWidth > m_iPageModeMaxWidth)
            {
                throw new PrinterCommandException(
                                    106,
                                    1004,
                                    "The bitmap width is sticking out from the valid print area.");
            }
            if (m_iHeightCursor + iDotHeight > m_iPageModeMaxHeight)
            {
                throw new PrinterCommandException(
                                106,
                                1004,
                                "The bitmap height is sticking out from the valid print area.");
            }
            // A partly filled line is closed so the image starts on a fresh line.
            if (m_iWidthCursor != 0)
            {
                this.CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
            }

            m_iWidthCursor = iDotWidth;
            m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                                    m_objCurrentPrinterSetting.GetCharacterSet()));

            // The command type decides how the image is placed. Type 1 appends its command only
            // when it is longer than 3 bytes, uses the device baseline as ascent and feeds the
            // struct's line-feed dots. The next six types use the dot height as both ascent and
            // feed. Types 17, 33 and 34 use the larger of line-feed dots and baseline as ascent
            // and feed the baseline. Any other type appends nothing and adds no line record.
            switch (iCommandType)
            {
                case 1:
                {
                    byte[] abTmp = objSidewayPrintImageStruct.GetPrintingCommand();
                    if (abTmp.Length > 3)
                    {
                        m_objBufferData.Append(abTmp);
                    }
                    m_iAboveBaseLineDots = m_objDeviceCapabilityStruct.GetBaseLineDots(st);
                    CRLF(objSidewayPrintImageStruct.GetLineFeedDots());
                    break;
                }

                case 2:
                case 257:
                case 289:
                case 290:
                case 801:
                case 802:
                {
                    m_objBufferData.Append(objSidewayPrintImageStruct.GetPrintingCommand());
                    m_iAboveBaseLineDots = iDotHeight;
                    CRLF(m_iAboveBaseLineDots);
                    break;
                }

                case 17:
                case 33:
                case 34:
                {
                    m_objBufferData.Append(objSidewayPrintImageStruct.GetPrintingCommand());
                    int iLineFeedDots = objSidewayPrintImageStruct.GetLineFeedDots();
                    int iBaseLineDots = m_objDeviceCapabilityStruct.GetBaseLineDots(st);
                    if (iLineFeedDots > iBaseLineDots)
                    {
                        m_iAboveBaseLineDots = iLineFeedDots;
                    }
                    else
                    {
                        m_iAboveBaseLineDots = iBaseLineDots;
                    }
                    CRLF(iBaseLineDots);
                    break;
                }
            }

            // The height cursor grows by the image height whatever the type, and the width is
            // cleared for the next line.
            m_iHeightCursor  += iDotHeight;
            m_iWidthCursor = 0;
        }

        /// <summary>
        /// 全ての印刷情報を初期化する<br>
        /// It initializes all pieces of the print information。
        /// </summary>
        virtual public void FlushRotateData()
        {
            // Resets the cursors, buffers, list, statistics and barcode margins, and drops the
            // snapshot. The page width, feed value, line maxima and ascent keep their values.
            m_iWidthCursor                   = 0;
            m_iWidthCharCursor               = 0;
            m_iHeightCursor                  = 0;
            m_objBufferData                  = null;
            m_objBufferData                  = new ByteArray();
            m_listRotateData.Clear();
            m_listRotateData                 = new ArrayList();
            // With statistics null, GetStatisticsPrintStruct returns null, and AppendPrintData
            // needs SetStartSetting or IncrementPrintData again before it records counts.
            m_objPrintStruct                 = null;

            // To deal with the case of having interrupted before Beginpage when BarcodeData exists
            m_iBarCodeLeftMarginDots  = 0;
            m_iBarCodeRightMarginDots = 0;

            FlushSavedRotateData();
        }

        /// <summary>
        /// 行間から前に印刷した印刷用のRotate印刷時に保存しておいたデータを初期化する<br>
        /// Initialize the data stored when intervening printed print Rotate printing.
        /// </summary>
        virtual protected void FlushSavedRotateData()
        {
            // Empties the snapshot written by SaveRotateData; an UndoRotateData after this
            // restores an empty list and zero cursors.
            m_ListCopyRotateData.Clear();
            m_ListCopyRotateData                 = null;
            m_ListCopyRotateData                 = new ArrayList();
            m_objCopyBufferData                  = null;
            m_objCopyBufferData                  = new ByteArray(0);
            m_iCopyFeedValue                     = 0;
            m_iCopyPageModeHeight                = 0;
            m_iCopyPageModeWidth                 = 0;
            m_iCopyWidthCursor                   = 0;
            m_iCopyCursorPosition                = 0;
            m_iCopyHeightCursor                  = 0;
            m_iCopyAboveBaseLineDots             = 0;
            m_iCopyMaxCharHeightDots             = 0;
            m_iCopyUnderLineDots                 = 0;
        }

        /// <summary>
        /// 現在記憶しているプリンタ情報を返す<br>
        /// Returns the printer information currently memorized.
        /// </summary>
        /// <returns>プリンタ設定<br>printer setting</returns>
        virtual public BasePrinterSetting GetPrintSetting()
        {
            return m_objCurrentPrinterSetting;
        }

        /// <summary>
        /// 90度印字中に印刷した情報を外部から、印刷情報に+するメソッド
        /// method that plus the information that you printed in 90 degree printing from outside, and the print information
        /// </summary>
        /// <param name="objPrintStruct">StatisticsPrintStruct</param>
        virtual public void IncrementPrintData(StatisticsPrintStruct objPrintStruct)
        {
            // A null argument is ignored; with no statistics yet, a clone of the argument becomes
            // the live object.
            if (objPrintStruct ==null)
            {
                return;
            }
            if (m_objPrintStruct == null)
            {
                m_objPrintStruct = (StatisticsPrintStruct)objPrintStruct.Clone();
                return;
            }
            // Otherwise each count is passed to the matching setter of the live statistics.
            m_objPrintStruct.SetCharPrintedCount(objPrintStruct.GetCharPrintedCount());
            m_objPrintStruct.SetLinePrintedCount(objPrintStruct.GetLinePrintedCount());
            m_objPrintStruct.SetLineFeedCount(objPrintStruct.GetLineFeedCount());
            m_objPrintStruct.SetRecPaperCutCount(objPrintStruct.GetRecPaperCutCount());
            m_objPrintStruct.SetBarCodePrintedCount(objPrintStruct.GetBarCodePrintedCount());
            m_objPrintStruct.SetStampFireCount(objPrintStruct.GetStampFireCount());
        }

        /// <summary>
        /// アンダーラインドットは改行ドットに含むので、Linefeeddotsから、除外するために、限界ドットを超えないというメリット部分だけ
        /// 実Feedのドット数から上記のドット数を除く。<br>
        /// The underline dot is included in the line feed dot. Because it excludes it from Linefeedts, The dot number of REALfeed that there is no merit not to exceed the limit minimum dot is subtracted in reverse.
        /// </summary>
        /// <param name="iLineFeedDots">行間ドット数<br>Line Spacing dot number</param>
        virtual protected void CRLF(int iLineFeedDots)
        {
            // Underline dots that do not fit into the spacing left under the tallest character are
            // recorded as extra feed. With spacing of 30, a tallest character of 28 and an
            // underline of 3, 2 dots remain, so 1 is added; with a tallest character of 30 or more
            // all 3 are added; with 3 or more remaining, none.
            int AddedBelowBaseLineDots = 0;
            if (m_iUnderLineDots != 0)
            {
                int iSpaceRestDots = m_objCurrentPrinterSetting.GetLineSpacing()
                                        - m_iMaxCharHeightDots;
                if (iSpaceRestDots <= 0)
                {
                    AddedBelowBaseLineDots = m_iUnderLineDots;
                }
                else if (iSpaceRestDots < m_iUnderLineDots)
                {
                    AddedBelowBaseLineDots = m_iUnderLineDots - iSpaceRestDots;
                }
                else
                {
                    AddedBelowBaseLineDots = 0;
                }
            }

            //Start One More Buffer To Keep The Value Of The Current Line
            RotateLineFeedInfo objRotateLineFeedInfo = new RotateLineFeedInfo();
            // The record captures the line as built so far: requested feed, tallest character,
            // extra underline dots, width and ascent. GetRotateData works only from these values.
            objRotateLineFeedInfo.SetLineFeedDots(iLineFeedDots);
            objRotateLineFeedInfo.SetMaxCharHeightDots(m_iMaxCharHeightDots);
            objRotateLineFeedInfo.SetAddedBelowBaseLineDots(AddedBelowBaseLineDots);
            objRotateLineFeedInfo.SetWidthCursor(m_iWidthCursor);
            objRotateLineFeedInfo.SetAboveBaseLineDots(m_iAboveBaseLineDots);

            /* Renewal of an entire page mode, width    */
            if (m_iWidthCursor > m_iPageModeWidth)
            {
                // The widest line so far sets the page width used by GetRotateData.
                m_iPageModeWidth = m_iWidthCursor;
            }

            //Stock The Printing Data Buffer, add the new CRLF Buffer
            m_listRotateData.Add(m_objBufferData);
            // The buffer, which may be empty, is stored before its record, so the record closes
            // exactly those bytes.
            m_listRotateData.Add(objRotateLineFeedInfo);

            //Initialize the print buffer again
            m_objBufferData = new ByteArray();
            // The replacement buffer keeps the current character set.
            m_objBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                                    m_objCurrentPrinterSetting.GetCharacterSet()));

            //Clear to write in the next line
            m_iWidthCursor       = 0;
            // The line maxima and feed value restart at 0 and the ascent at the current
            // character's, so the next line is measured afresh. The height cursor is not changed
            // here; callers advance it.
            m_iMaxCharHeightDots = 0;
            m_iUnderLineDots     = 0;

            m_iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
            m_iFeedValue         = 0;
        }
        /// <summary>
        /// 印刷データ内のロゴ指定をロゴ文字に置き換える<br>
        /// Replaces the logo sequences in the print data with the logo strings
        /// </summary>
        /// <param name="strData">印刷データ<br>print data</param>
        /// <returns>更新後の印刷データ<br>updated print data</returns>
        virtual protected string AppendLogo(string strData)
        {
            // Each top-logo and bottom-logo sequence is replaced with the logo text from the
            // command creator. Each search starts over from the beginning of the built string, and
            // the Replace call is limited to the matched span, whose length is the sequence
            // length.
            String strTopLogo = "\u001B|tL";
            String strBottomLogo = "\u001B|bL";
            StringBuilder buffer = new StringBuilder(strData);

            int iCommandStart = 0;
            while((iCommandStart = buffer.ToString().IndexOf(strTopLogo))!= -1) {
                buffer.Replace(buffer.ToString(iCommandStart,iCommandStart + strTopLogo.Length - iCommandStart) , 
                                         m_objCommandCreator.GetLogo(1),iCommandStart,
                                         iCommandStart + strTopLogo.Length - iCommandStart);
            }
            iCommandStart = 0;
            while((iCommandStart = buffer.ToString().IndexOf(strBottomLogo))!= -1) {
                buffer.Replace(buffer.ToString(iCommandStart , iCommandStart + strBottomLogo.Length - iCommandStart) , 
                    m_objCommandCreator.GetLogo(2) , iCommandStart ,
                    iCommandStart + strBottomLogo.Length - iCommandStart);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// 印刷データにロゴ印字用文字を挿入する<br>
        /// Inserts strings for the logo in the printing data
        /// </summary>
        /// <param name="strSource">印刷データ<br> data</param>
        /// <param name="iOffset">挿入位置<br> insertion position</param>
        /// <param name="iLogoType">ロゴ種類<br>logo type</param>
        /// <returns>ロゴ文字を挿入した印刷データ<br>data of which the logo string is inserted</returns>
        virtual protected string InsertLogo(string strSource, int iOffset, int iLogoType)
        {
            // Only types 1 and 2 insert text; other types return the source unchanged.
            String strDest = strSource;
            switch (iLogoType)
            {
            case 1 :
                strDest = InsertString(
                    strSource, iOffset, m_objCommandCreator.GetLogo(1));
                break;
            case 2 :
                strDest = InsertString(
                    strSource, iOffset, m_objCommandCreator.GetLogo(2));
                break;
            }
            return strDest;
        }

        /// <summary>
        /// 印刷データに文字列を挿入する<br>
        /// Inserts the indicated character string in the print data.
        /// </summary>
        /// <param name="strSource">印刷データ<br> data</param>
        /// <param name="iOffset">挿入位置<br> insertion position</param>
        /// <param name="strValue">挿入文字列<br>character string to insert</param>
        /// <returns>文字列を挿入した印刷データ<br>data of which the indicated character string inserted</returns>
        virtual protected string InsertString(string strSource, int iOffset, string strValue)
        {
            // Builds a new string with the value spliced in at iOffset; for example, "ab" with "X"
            // at 1 gives "aXb". iOffset must lie between 0 and the source length, or Array.Copy
            // throws.
            char[] acSourceData = strSource.ToCharArray();
            char[] acInsertData = strValue.ToCharArray();

            char[] acDestData = new char[acSourceData.Length + acInsertData.Length];
            Array.Copy(acSourceData, 0, acDestData, 0, iOffset);
            Array.Copy(acInsertData, 0, acDestData, iOffset, acInsertData.Length);
            Array.Copy(acSourceData, iOffset, acDestData, iOffset + acInsertData.Length,
                       acSourceData.Length - iOffset);

            return new String(acDestData);
        }

        /// <summary>
        /// 漢字モードしか印刷できないプリンタの対応のため、encodingを使って2バイト文字か否か判別する。
        /// Encoding to determine whether carried out two-byte characters, for the correspondence of a printer that can print only the kanji mode.
        /// </summary>
        /// <param name="cInput">判定する文字</param>
        /// <returns>2バイト文字であればtrue、1バイト文字であればfalseを返す</returns>
        virtual protected bool IsTwoByteChar(char cInput)
        {
            // Only the character sets with code page indexes 6, 7, 8 and 14 can yield true; for
            // all others each character counts as single-byte.
            bool isDouble = false;
            int charSetIndex = ByteArray.GetCodePageIndex(m_objCurrentPrinterSetting.GetCharacterSet());

            switch(charSetIndex) {
                case 6:
                case 7: 
                case 8: 
                    Encoding encoding = null;
                    Encoder encoder  = null;
                    int iCharLength  = 0;

                    try {
                        char[] chkData = new char[1];
                        chkData[0] = cInput;
                        encoding = Encoding.GetEncoding(ByteArray.GetCodePageString(charSetIndex));
                        encoder  = encoding.GetEncoder();
                        // For indexes 6 to 8 a character is two-byte only when it encodes to
                        // exactly two bytes.
                        iCharLength = encoder.GetByteCount(chkData , 0 , chkData.Length , false);
                        if (iCharLength == 2) {
                            isDouble = true;
                        }
                    } catch (Exception) {
                    }
                    break;

                case 14:
                    encoding = null;
                    encoder  = null;
                    iCharLength = 0;

                    try {
                        char[] chkData = new char[1];
                        chkData[0] = cInput;
                        encoding = Encoding.GetEncoding(ByteArray.GetCodePageString(charSetIndex));
                        encoder  = encoding.GetEncoder();
                        iCharLength = encoder.GetByteCount(chkData , 0 , chkData.Length , false);
                        // For index 14, two or more bytes count. Encoding errors are swallowed,
                        // which leaves the character single-byte.
                        if (iCharLength >= 2) {
                            isDouble = true;
                        }
                    } catch (Exception) {
                    }
                    break;
            }
            return isDouble;
        }

        /// <summary>
        /// 文字属性を初期状態として待避する。<br>
        /// Retreat the character attribute as the initial state.
        /// </summary>
        virtual protected void ResetCharacterAttributes()
        {
            // No printer command is produced. AppendPrintData and the N sequence emit
            // CreateNormalCommand before calling this, because that method needs the old flags to
            // know what to switch off.
            m_bBold             = false;
            m_iUnderLineThickness = 0;
            m_bItalic           = false;
            m_iColor            = 1;
            m_bReverseVideo     = false;
            m_aiFontSize[0]     = 1;
            m_aiFontSize[1]     = 1;
            m_iAlignment        = -1;
        }

        /// <summary>
        /// 現時点のプリンタ情報と指定したプリンタ設定を比較し、異なる項目の直前印刷データを、印刷データの格納領域に追加する。<br>
        /// Compares the printer information of current time with the specified printer setting, and appends directly before printing data of the phase item to the storage buffer for printing data.
        /// </summary>
        /// <param name="objPrinterSetting">プリンタ設定<br>printer setting</param>
        virtual protected void SetPrintSetting(BasePrinterSetting objPrinterSetting)
        {
            // lParam is a bit set of the properties that differ. On the first call the start
            // setting is the reference and the independent properties are ORed in; on later calls
            // the previous current setting is the reference.
            long lParam = 0;
            if (m_objCurrentPrinterSetting == null)
            {
                lParam = m_objStartPrinterSetting.CompareProperties(objPrinterSetting);
                lParam |= objPrinterSetting.GetIndependentProperties();
                m_objCurrentPrinterSetting = objPrinterSetting;
            }
            else
            {
                lParam = m_objCurrentPrinterSetting.CompareProperties(objPrinterSetting);
                // The escape-sequence flag and the transmit image size move over to the new
                // setting. The size is only added when a different object arrives, so passing the
                // same setting again does not double it.
                int fFlagTemp = m_objCurrentPrinterSetting.GetIncludeEscSequence();
                int iTransmitImageSizeTemp = m_objCurrentPrinterSetting.GetTransmitImageSize();
                if (!object.ReferenceEquals(m_objCurrentPrinterSetting, objPrinterSetting))
                {
                    objPrinterSetting.IncrementTransmitImageSize(iTransmitImageSizeTemp);
                }
                m_objCurrentPrinterSetting = objPrinterSetting;
                m_objCurrentPrinterSetting.SetIncludeEscSequence(fFlagTemp);
            }
            // With no differences, nothing is written to the buffer.
            if (lParam == 0)
            {
                return;
            }
            m_objBufferData.Append(m_objCommandCreator.GetAppendedCommand(lParam, objPrinterSetting));
        }


        /// <summary>
        /// スリップ強調印字指定<br>
        /// Sets a Slip Emphasis print attribute
        /// </summary>
        /// <param name="iSlipEmphasis">スリップ強調印字帳票</param>
        virtual public void SetSlipEmphasis(int iSlipEmphasis)
        {
            // Only the value 1 enables emphasis; any other value clears it.
            if (iSlipEmphasis == 1)
            {
                this.m_bSlipEmphasis = true;
            }
            else
            {
                this.m_bSlipEmphasis = false;
            }
        }

        /// <summary>
        /// スリップ強調印字指定を返す
        /// Returns a slip highlight print specification
        /// </summary>
        /// <returns>スリップ強調印字<br>slip emphasis print</returns>
        virtual protected bool GetSlipEmphasis()
        {
            return m_bSlipEmphasis;
        }

        /// <summary>
        /// スリップ副走査フォントの有無<br>
        /// Slip rotated font in use
        /// </summary>
        protected bool               m_bSlipRotateFont                 = false;

        /// <summary>
        /// スリップ副走査フォント種別<br>
        /// Slip rotated font type
        /// </summary>
        protected int                m_iSlipRotateFontType             = 0;

        /// <summary>
        /// スリップ副走査フォントの有無を返す<br>
        /// Returns whether the slip rotated font is in use
        /// </summary>
        virtual public bool GetSlipRotateFont()
        {
            return m_bSlipRotateFont;
        }

        /// <summary>
        /// スリップ副走査フォントの有無を設定する<br>
        /// Sets whether the slip rotated font is in use
        /// </summary>
        virtual public void SetSlipRotateFont(bool bSet)
        {
            m_bSlipRotateFont = bSet;
        }

        /// <summary>
        /// スリップ副走査フォント種別を返す<br>
        /// Returns the slip rotated font type
        /// </summary>
        virtual public int GetSlipRotateFontType()
        {
            return m_iSlipRotateFontType;
        }

        /// <summary>
        /// スリップ副走査フォント種別を設定する<br>
        /// Sets the slip rotated font type
        /// </summary>
        virtual public void SetSlipRotateFontType(int iFontType)
        {
            m_iSlipRotateFontType = iFontType;
        }

        /// <summary>
        /// 通常の印刷データをBufferに追加する<br>
        /// </summary>
        /// <param name="strData">印刷データ<br>print data</param>
        /// <param name="iOffset">印刷データのステータス情報<br>status information of print data</param>
        /// <param name="iEnd">印刷データのステータス情報<br>status information of print data</param>
        /// <returns>-1</returns>
        virtual protected int AppendActualStringData(string strData,
                                                 int iOffset, int iEnd)
        {
            // Copies strData from iOffset up to, but excluding, iEnd into the buffer; for example,
            // offset 0 and end 2 on "AB\n" append "AB". An offset of -1 means no run, and -1 is
            // returned in every case so the caller closes its run. A failing substring is
            // swallowed and nothing is appended.
            if (iOffset != -1)
            {
                try
                {
                    m_objBufferData.Append(strData.Substring(iOffset, iEnd - iOffset));
                }
                catch (Exception) {}
            }
            return -1;
        }

        /// <summary>
        /// 90度回転印刷用に現在の回転印刷の状態を退避する。<br>
        /// Stores the state of the current rotate print for 90-degree rotation print.
        /// </summary>
        virtual protected void SaveRotateData()
        {
            // The list is copied with ArrayList.Clone, which is shallow, so the ByteArray objects
            // inside are shared with the live list; the current buffer is copied by its bytes.
            m_ListCopyRotateData.Clear();
            m_ListCopyRotateData               = null;
            m_ListCopyRotateData               = (ArrayList)m_listRotateData.Clone();
            m_objCopyBufferData                = new ByteArray(m_objBufferData.GetBytes());

            m_objCopyBufferData.SetCodePage(ByteArray.GetCodePageIndex(
                                        m_objCurrentPrinterSetting.GetCharacterSet()));

            m_iCopyFeedValue                   = m_iFeedValue;
            // The maximum page height is what gets saved here, and UndoRotateData puts it back
            // into m_iPageModeMaxHeight.
            m_iCopyPageModeHeight              = m_iPageModeMaxHeight;
            m_iCopyPageModeWidth               = m_iPageModeWidth;
            m_iCopyWidthCursor                 = m_iWidthCursor;
            m_iCopyCursorPosition              = m_iWidthCharCursor;
            m_iCopyHeightCursor                = m_iHeightCursor;
            m_iCopyAboveBaseLineDots           = m_iAboveBaseLineDots;
            m_iCopyMaxCharHeightDots           = m_iMaxCharHeightDots;
            m_iCopyUnderLineDots               = m_iUnderLineDots;
        }

        /// <summary>
        /// 退避しているデータを復元する。<br>
        /// Restores the saved data.
        /// </summary>
        public virtual void UndoRotateData()
        {
            // The saved list is cloned again so the snapshot is not aliased, and the buffer is
            // rebuilt from the saved bytes with the saved code page.
            m_listRotateData.Clear();
            m_listRotateData                   = null;
            m_listRotateData                   = (ArrayList)m_ListCopyRotateData.Clone();
            m_objBufferData                    = new ByteArray(m_objCopyBufferData.GetBytes());
            m_objBufferData.SetCodePage(m_objCopyBufferData.GetCodePage());
            // Counts are zeroed rather than restored, so anything counted since the last
            // GetStatisticsPrintStruct is lost; this needs a statistics object to exist.
            m_objPrintStruct.ResetCountData();
            m_iFeedValue                       = m_iCopyFeedValue;
            m_iPageModeMaxHeight               = m_iCopyPageModeHeight;
            m_iPageModeWidth                   = m_iCopyPageModeWidth;
            m_iWidthCursor                     = m_iCopyWidthCursor;
            m_iWidthCharCursor                 = m_iCopyCursorPosition;
            m_iHeightCursor                    = m_iCopyHeightCursor;
            m_iUnderLineDots                   = m_iCopyUnderLineDots;
            m_iMaxCharHeightDots               = m_iCopyMaxCharHeightDots;
            m_iAboveBaseLineDots               = m_iCopyAboveBaseLineDots;

            // The snapshot is consumed, so one save supports one undo.
            FlushSavedRotateData();
        }

        /// <summary>
        /// 90度回転印刷中の印刷データ内に存在する拡張印刷コマンドを分析する<br>
        /// Analyzes extension print command that exists inside the print data in 90 degree rotation printing.
        /// </summary>
        /// <param name="strData">印刷データ<br>print data</param>
        /// <param name="iOffset">印刷データのオフセット情報<br> offset information in print data</param>
        /// <param name="aiNextOffset">オフセットを更新した値を格納する<br>An array which stores updated offset</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CheckESC(string strData, int iOffset, int[] aiNextOffset)
        {
            // Returns the bytes for one sequence and reports in aiNextOffset[0] the characters
            // consumed, counting the '|' before iOffset, which is why iNextOffset starts at 1. The
            // logo type is cleared on each call so only tL or bL set it.
            int    iCounter      = 0;
            int    iModeNumber   = 0;
            m_iLogoType = 0;

            // Null inputs and an offset past the end return empty bytes without writing
            // aiNextOffset, leaving the caller's value unchanged.
            if (strData == null || aiNextOffset == null)
            {
                return new byte[0];
            }

            if (iOffset > strData.Length - 1)
            {
                return new byte[0];
            }

            ByteArray objModeTempBuffer = new ByteArray();
            // iECSModeSetFlag records that a number preceded the command; fBitmapCheckFlag stays
            // true only when the numbered command group below may be checked.
            bool iECSModeSetFlag        = false;
            int  iNextOffset            = 1;
            bool fBitmapCheckFlag       = true;
            try
            {
                // A leading decimal number is read first; for example, "12lF" gives 12 from two
                // digits. Values past int.MaxValue keep the last fitting number, disable the
                // numbered group and stop reading before the long could overflow.
                if (Char.IsDigit(strData[iOffset]))
                {
                    int  iCountTmp    = iOffset;
                    long lModeNumTmp  = 0;
                    try
                    {
                        // Running off the end of the string while reading digits throws, which
                        // lands in the catch: only the '|' is consumed, and the digits print as
                        // text.
                        while (Char.IsDigit(strData[iCountTmp]))
                        {
                            iCounter++;
                            lModeNumTmp = (lModeNumTmp * 10)
                                        + (int)(Char.GetNumericValue(strData[iCountTmp]));

                            if (lModeNumTmp > int.MaxValue)
                            {
                                fBitmapCheckFlag = false;
                                // Stop before the value overflows long
                                if (lModeNumTmp >= long.MaxValue / 10)
                                {
                                    break;
                                }
                                iCountTmp++;
                                continue;
                            }
                            iModeNumber = (int)lModeNumTmp;

                            iCountTmp++;
                        }
                    }
                    catch (Exception)
                    {
                        //ParseException
                        aiNextOffset[0] = 1;
                        return objModeTempBuffer.GetBytes();
                    }

                    // iOffset now points at the command letters. For "12lF" the count so far is 3,
                    // and lF adds 2, so 5 characters are consumed.
                    iNextOffset += (iCountTmp - iOffset);
                    iOffset      = iCountTmp;
                    iECSModeSetFlag = true;
                }
                else if (strData.Substring(iOffset).StartsWith("tL"))
                {
                    // These branches cover commands without a number. tL and bL only request a
                    // logo, which AppendPrintData inserts; sL, cA, rA and lA are consumed without
                    // producing bytes.
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                    m_iLogoType = 1;
                }
                else if (strData.Substring(iOffset).StartsWith("bL"))
                {
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                    m_iLogoType = 2;
                }
                else if (strData.Substring(iOffset).StartsWith("sL"))
                {
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("bC"))
                {
                    // The two- and three-letter forms bC, iC, rvC, tbC and tpC switch an attribute
                    // on, and their !-prefixed forms further down switch it off. Each clears
                    // fBitmapCheckFlag, so no numbered command is looked for after them.
                    iNextOffset += 2;
                    objModeTempBuffer.Append(CreateBoldCommand(true, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("iC"))
                {
                    iNextOffset += 2;
                    objModeTempBuffer.Append(CreateItalicCommand(true, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("rvC"))
                {
                    iNextOffset += 3;
                    objModeTempBuffer.Append(CreateReverseVideoCommand(true, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("tbC"))
                {
                    iNextOffset += 3;
                    objModeTempBuffer.Append(CreateSubScriptCommand(true, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("tpC"))
                {
                    iNextOffset += 3;
                    objModeTempBuffer.Append(CreateSuperScriptCommand(true, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("cA"))
                {
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("rA"))
                {
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("N"))
                {
                    iNextOffset += 1;
                    // N resets the printer attributes and then the tracked flags, in that order
                    // because CreateNormalCommand reads the flags.
                    objModeTempBuffer.Append(CreateNormalCommand());
                    //Reset the state information of print
                    ResetCharacterAttributes();
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith("lA"))
                {
                    iNextOffset += 2;
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith(
                                                ESC_BOLD_CANCEL))
                {
                    iNextOffset += ESC_BOLD_CANCEL.Length;
                    objModeTempBuffer.Append(CreateBoldCommand(false, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith(
                                                ESC_ITALIC_CANCEL))
                {
                    iNextOffset += ESC_ITALIC_CANCEL.Length;
                    objModeTempBuffer.Append(CreateItalicCommand(false, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith(
                                                ESC_REVERSE_VIDEO_CANCEL))
                {
                    iNextOffset += ESC_REVERSE_VIDEO_CANCEL.Length;
                    objModeTempBuffer.Append(CreateReverseVideoCommand(false, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith(
                                                ESC_SUBSCRIPT_CANCEL))
                {
                    iNextOffset += ESC_SUBSCRIPT_CANCEL.Length;
                    objModeTempBuffer.Append(CreateSubScriptCommand(false, false));
                    fBitmapCheckFlag = false;
                }
                else if (strData.Substring(iOffset).StartsWith(
                                                ESC_SUPERSCRIPT_CANCEL))
                {
                    iNextOffset += ESC_SUPERSCRIPT_CANCEL.Length;
                    objModeTempBuffer.Append(CreateSuperScriptCommand(false, false));
                    fBitmapCheckFlag = false;
                }
                // Reached with a number, or when nothing above matched; in the latter case
                // numbered commands run with their defaults, so a bare lF feeds one line. A number
                // followed by an unnumbered command such as 2bC matches nothing here, so only the
                // '|' and the digits are consumed.
                if (fBitmapCheckFlag)
                {
                    // P, fP, sP and rF are consumed without output.
                    if (strData.Substring(iOffset).StartsWith("P"))
                    {
                        iNextOffset += 1;
                    }
                    else if (strData.Substring(iOffset).StartsWith("fP"))
                    {
                        iNextOffset += 2;
                    }
                    else if (strData.Substring(iOffset).StartsWith("sP"))
                    {
                        iNextOffset += 2;
                    }
                    else if (strData.Substring(iOffset).StartsWith("B"))
                    {
                        // CreateBitmapCommand appends the bitmap to the rotate data itself, so its
                        // returned bytes are not needed here.
                        iNextOffset += 1;
                        CreateBitmapCommand(iModeNumber, false);
                    }
                    else if (strData.Substring(iOffset).StartsWith("lF"))
                    {
                        iNextOffset += 2;
                        objModeTempBuffer.Append(CreateFeedLinesCommand(iECSModeSetFlag, iModeNumber,
                                                                        false));
                        // Statistics receive the parsed number, which is 0 when none was given,
                        // even though one line is fed in that case.
                        m_objPrintStruct.SetLineFeedCount(iModeNumber);
                    }
                    else if (strData.Substring(iOffset).StartsWith("uF"))
                    {
                        iNextOffset += 2;
                        objModeTempBuffer.Append(CreateFeedUnitsCommand(iECSModeSetFlag, iModeNumber,
                                                                        false));
                    }
                    else if (strData.Substring(iOffset).StartsWith("rF"))
                    {
                        iNextOffset += 2;
                    }
                    else if (strData.Substring(iOffset).StartsWith("E"))
                    {
                        // E copies the following characters raw: the count defaults to 1 and is
                        // capped at 999 and at the characters left after the E. In ESC|3Eabcdef
                        // the data is "abc" and 6 characters are consumed; ESC|5Eab at the end of
                        // the string takes the two available characters.
                        if (!iECSModeSetFlag)
                        {
                            iModeNumber = 1;
                        }
                        else if (iModeNumber > 999)
                        {
                            iModeNumber = 999;
                        }

                        if (strData.Length <= iOffset + iModeNumber)
                        {
                            iModeNumber = strData.Length - 1 - iOffset;
                        }
                        iNextOffset += iModeNumber + 1;

                        if (iModeNumber > 0)
                        {
                            int iDataStart         = iOffset + 1;
                            byte[] abData          = null;
                            // The data is encoded with the character set of the common properties,
                            // falling back to the system default encoding if that fails; the bytes
                            // carry no width or height accounting.
                            int iCharSet           = m_objPrinterCommonProperties.GetCharacterSet();
                            char[] chData          = strData.ToCharArray(iDataStart, iModeNumber);
                            Encoding encoding      = null;
                            Encoder  encoder       = null;
                            int iCharLength        = 0;

                            try {
                                encoding    = Encoding.GetEncoding(
                                                ByteArray.GetCodePageString(
                                                    ByteArray.GetCodePageIndex(iCharSet)));
                                encoder     = encoding.GetEncoder();
                                iCharLength = encoder.GetByteCount(chData , 0 , chData.Length , false);

                                abData = new byte[iCharLength];
                                encoder.GetBytes(
                                            chData , 0 , chData.Length , abData , 0 , false);

                            } catch (Exception) {
                                encoding    = Encoding.Default;
                                encoder     = encoding.GetEncoder();
                                iCharLength = encoder.GetByteCount(chData , 0 , chData.Length , false);

                                abData = new byte[iCharLength];
                                encoder.GetBytes(chData , 0 , chData.Length , abData , 0 , false);
                            }
                            objModeTempBuffer.Append(abData);

                            m_bESCCommandIncluded = true;
                        }
                    }
                    else if (strData.Substring(iOffset).StartsWith("fT"))
                    {
                        // fT without a number selects typeface 0.
                        if (!iECSModeSetFlag)
                        {
                            iModeNumber = 0;
                        }
                        iNextOffset += 2;
                        byte[] bData = CreateFontTypefaceCommand(iModeNumber, false);
                        objModeTempBuffer.Append(bData);
                    }
                    else if (strData.Substring(iOffset).StartsWith("uC"))
                    {
                        iNextOffset += 2;
                        objModeTempBuffer.Append(CreateUnderlineCommand(iECSModeSetFlag, iModeNumber,
                                                                        false));
                    }
                    else if (strData.Substring(iOffset).StartsWith("rC"))
                    {
                        iNextOffset += 2;
                        objModeTempBuffer.Append(CreateColorCommand(iECSModeSetFlag, iModeNumber,
                                                                    false));
                    }
                    else if (strData.Substring(iOffset).StartsWith("sC"))
                    {
                        iNextOffset += 2;
                        objModeTempBuffer.Append(CreateShadingCommand(iECSModeSetFlag, iModeNumber,
                                                                      false));
                    }
                    else
                    {
                        // C maps its number to size multipliers: 1 keeps both at 1, 2 ends with
                        // m_aiFontSize[0] = 2 (the width multiplier in AppendPrintData), 3 ends
                        // with m_aiFontSize[1] = 2 (the height multiplier), and 4 doubles both.
                        // Any other number consumes only the '|'.
                        if (strData.Substring(iOffset).StartsWith("C"))
                        {
                            iNextOffset += 1;
                            int iHeight = 1;
                            int iWidth  = 1;
                            switch (iModeNumber)
                            {
                            case 1:
                                break;
                            case 2:
                                iHeight = 2;
                                break;
                            case 3:
                                iWidth  = 2;
                                break;
                            case 4:
                                iHeight = 2;
                                iWidth  = 2;
                                break;
                            default:
                                //Unsupported parameter detection
                                aiNextOffset[0] = 1;
                                return objModeTempBuffer.GetBytes();
                            }

                            byte[] bCmd = CreateFontSizeCommand(iWidth, iHeight, false);

                            objModeTempBuffer.Append(bCmd);
                        }
                        else if (strData.Substring(iOffset).StartsWith("hC"))
                        {
                            // hC keeps m_aiFontSize[1] and sets m_aiFontSize[0] to the number,
                            // which defaults to 1.
                            iNextOffset += 2;
                            if (!iECSModeSetFlag)
                            {
                                iModeNumber = 1;
                            }
                            objModeTempBuffer.Append(
                                CreateFontSizeCommand(m_aiFontSize[1], iModeNumber, false));
                        }
                        else if (strData.Substring(iOffset).StartsWith("vC"))
                        {
                            // vC keeps m_aiFontSize[0] and sets m_aiFontSize[1] to the number,
                            // which defaults to 1.
                            iNextOffset += 2;
                            if (!iECSModeSetFlag)
                            {
                                iModeNumber = 1;
                            }
                            objModeTempBuffer.Append(
                                CreateFontSizeCommand(iModeNumber, m_aiFontSize[0], false));
                        }
                        else if (strData.Substring(iOffset).StartsWith("fC"))
                        {
                            iNextOffset += 2;
                            // fC reaches CreateRGBColorCommand, which produces no bytes here.
                            objModeTempBuffer.Append(CreateRGBColorCommand(iECSModeSetFlag, iModeNumber, false));
                        }
                        else if (strData.Substring(iOffset).StartsWith("R"))
                        {
                            // R takes the next n characters as barcode attributes, so ESC|4Rabcd
                            // consumes 7 characters. A number above 999999999 or longer than nine
                            // digits consumes only the '|'; 0 consumes the R and returns nothing;
                            // a number larger than what remains is cut to the remaining length.
                            iNextOffset += 1;

                            if (iModeNumber > 999999999 || iCounter > 9)
                            {
                                iNextOffset = 1;
                            }
                            else
                            {
                                String strData2 = strData.Substring(iOffset + 1);

                                if (strData2 == "" || iModeNumber == 0 || strData2.Length < iModeNumber)
                                {
                                    if (iModeNumber == 0)
                                    {
                                        aiNextOffset[0] = iNextOffset;
                                        return new byte[0];
                                    }
                                    iModeNumber = strData2.Length;
                                }

                                if (strData2.Length > iModeNumber)
                                {
                                    strData2 = strData2.Substring(0, iModeNumber);
                                }

                                // AppendBarcodeData, called inside CreateBarCodeCommand, places
                                // the barcode, and the bytes returned here are empty.
                                byte[] command     = CreateBarCodeCommand(iModeNumber, strData2, false);
                                objModeTempBuffer.Append(command);

                                iNextOffset        += iModeNumber;
                            }
                        }
                    }
                }
                else if (strData.Substring(iOffset).StartsWith("R"))
                {
                    // R after an overflowing number consumes only the '|'.
                    iNextOffset = 1;
                }

            }
            catch (PrinterCommandException pce)
            {
                throw pce;
            }

            // Successful parses report their consumed count here; the early returns above set
            // their own count or, for null input, none.
            aiNextOffset[0] = iNextOffset;
            return objModeTempBuffer.GetBytes();
        }

        /// <summary>
        /// 太字コマンドを生成する<br>
        /// Creates the boldness command.
        /// </summary>
        /// <param name="bBold">太字属性<br>boldness attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateBoldCommand(bool bBold, bool bThrowException)
        {
            // Bold needs the station's bold capability from the common properties; without it the
            // flag stays as it is and nothing is emitted. An OCR-B typeface refuses bold on but
            // allows bold off.
            int iStation = m_objCurrentPrinterSetting.GetStation();
            bool bCapBold = m_objPrinterCommonProperties.GetCapStnBold(iStation);
            if (!bCapBold)
            {
                return new byte[0];
            }

            int    iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
            if (m_objCurrentPrinterSetting.GetFontTypeface() != 0)
            {
                if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
                {
                    if (bBold == true)
                    {
                        return new byte[0];
                    }
                }
            }
            m_bBold = bBold;
            // The command is built with the current underline and size multipliers, so it restates
            // the full font state.
            return m_objCommandCreator.GetCommandBold(iFontIndex, m_bBold, m_iUnderLineThickness,
                                                      m_aiFontSize[1],
                                                      m_aiFontSize[0], iStation);
        }

        /// <summary>
        /// 斜体コマンドを生成する<br>
        /// Creates the italic command.
        /// </summary>
        /// <param name="bItalic">斜体属性<br>the italic attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateItalicCommand(bool bItalic, bool bThrowException)
        {
            // Italic only records the flag when supported; no bytes are produced, but
            // CreateNormalCommand relies on the flag.
            int     iStation       = m_objCurrentPrinterSetting.GetStation();
            bool    bCapItalic     = m_objPrinterCommonProperties.GetCapStnItalic(iStation);
            if (!bCapItalic)
            {
                return new byte[0];
            }

            m_bItalic = bItalic;
            return new byte[0];
        }

        /// <summary>
        /// 反転印刷コマンドを生成する<br>
        /// Creates the inverted character command.
        /// </summary>
        /// <param name="bReverseVideo">反転印刷属性<br>the inverted character attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateReverseVideoCommand(bool bReverseVideo,
            bool bThrowException)
        {
            // Reverse video checks the device capability rather than the common properties,
            // refuses switching it on under OCR-B, and records the flag only when a command is
            // produced.
            int iStation = m_objCurrentPrinterSetting.GetStation();

            bool bCapCapReverseVideo = m_objDeviceCapabilityStruct.GetCapReverseVideo(iStation);
            if (!bCapCapReverseVideo)
            {
                return new byte[0];
            }
            if (m_objCurrentPrinterSetting.GetFontTypeface() != 0)
            {
                if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
                {
                    if (bReverseVideo == true)
                    {
                        return new byte[0];
                    }
                }
            }
            m_bReverseVideo = bReverseVideo;
            return m_objCommandCreator.GetCommandReverseVideo(bReverseVideo, iStation);

        }

        /// <summary>
        /// 下付き文字属性コマンドを生成する（空メソッド）<br>
        /// Creates the subscript attribute command(vacancy method).
        /// </summary>
        /// <param name="bSubScript">下付き文字属性<br> subscript attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateSubScriptCommand(bool bSubScript, bool bThrowException)
        {
            return new byte[0];
        }

        /// <summary>
        /// 上付き文字属性コマンドを生成する（空メソッド）<br>
        /// Creates the superscript attribute command(vacancy method).
        /// </summary>
        /// <param name="bSuperScript">上付き文字属性<br> superscript attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateSuperScriptCommand(bool bSuperScript, bool bThrowException)
        {
            return new byte[0];
        }

        /// <summary>
        /// アラインメントコマンドを生成する<br>
        /// Creates the alingment command.
        /// </summary>
        /// <param name="iAlignment">アラインメント<br> alignment attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateAlignmentCommand(int iAlignment, bool bThrowException)
        {
            // Alignment needs the device capability. For -2 and -3, with characters already on the
            // line and a zero minimum line spacing, a carriage return precedes the alignment
            // command. The value is recorded for CreateNormalCommand.
            int iStation = m_objCurrentPrinterSetting.GetStation();

            bool bCapAlignment = m_objDeviceCapabilityStruct.GetCapAlignment(iStation);
            if (!bCapAlignment)
            {
                return new byte[0];
            }
            ByteArray  objCommand         = new ByteArray();
            bool       bExist1Dot         = m_objDeviceCapabilityStruct.GetLineSpacingMin(
                                            iStation) == 0 ? true : false;
            if ((iAlignment == -2)
                    || (iAlignment == -3))
            {
                if (m_iWidthCharCursor != 0)
                {
                    if (bExist1Dot)
                    {
                        objCommand.Append("\r");
                    }
                }
            }
            objCommand.Append(m_objCommandCreator.GetCommandAlignment(iAlignment, iStation));
            m_iAlignment = iAlignment;
            return objCommand.GetBytes();
        }

        /// <summary>
        /// 印刷を通常の印刷に戻すコマンドを生成する<br>
        /// Creates the command which the both ESC attributes and the print attribute are returned to the initial state.
        /// </summary>
        /// <returns>バイトデータ配列<br>Byte data list</returns>
        virtual protected byte[] CreateNormalCommand()
        {
            // Builds commands that return each changed attribute to its default; each Create call
            // also updates the tracked flag. A PrinterCommandException stops the build, and the
            // bytes gathered so far are returned.
            ByteArray  objCommand      = new ByteArray();
            try
            {
                int        iStation = m_objCurrentPrinterSetting.GetStation();
                bool       bExist1Dot = m_objDeviceCapabilityStruct.GetLineSpacingMin(
                                        iStation) == 0 ? true : false;
                // A non-default alignment with characters on the line ends the line with a
                // carriage return first when zero line spacing is allowed, and the character count
                // restarts.
                if (m_iAlignment != -1)
                {
                    if (m_iWidthCharCursor != 0)
                    {
                        if (bExist1Dot)
                        {
                            objCommand.Append("\r");
                            m_iWidthCharCursor = 0;
                        }
                    }
                }

                int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
                // The base font command is re-sent only for the standard typeface 0.
                if (m_objCurrentPrinterSetting.GetFontTypeface() == 0)
                {
                    objCommand.Append(m_objCommandCreator.GetCommandFont(iFontIndex, false, 0, 1, 1,
                                                                         iStation));
                }
                if (m_bBold == true)
                {
                    objCommand.Append(CreateBoldCommand(false, false));
                }
                if (m_iUnderLineThickness != 0)
                {
                    objCommand.Append(CreateUnderlineCommand(true, 0, false));
                }
                if ((m_aiFontSize[0] != 1)
                    || (m_aiFontSize[1] != 1))
                {
                    objCommand.Append(CreateFontSizeCommand(1, 1, false));
                }
                if (m_bItalic == true)
                {
                    objCommand.Append(CreateItalicCommand(false, false));
                }

                // The RGB reset is added whatever the tracked state.
                objCommand.Append(CreateRGBColorCommand(true, 0, false));

                if (m_iColor != 1)
                {
                    objCommand.Append(CreateColorCommand(true, 1, false));
                }
                if (m_bReverseVideo == true)
                {
                    objCommand.Append(CreateReverseVideoCommand(false, false));
                }

                // Alignment -1 and a zero left margin are also sent whatever the tracked state.
                objCommand.Append(CreateAlignmentCommand(-1, false));
                objCommand.Append(m_objCommandCreator.GetCommandLeftMargin(0, iStation));

            }
            catch (PrinterCommandException)
            {
            }
            return objCommand.GetBytes();
        }

        /// <summary>
        /// BarCodeAttributeを解析する。<br>
        /// analyzes the BarCodeAttribute
        /// </summary>
        /// <param name="strData">strDataの値<br>Values of strData</param>
        /// <param name="strParseStart">開始分解文字<br>start separation letter</param>
        /// <param name="strParseEnd">最後分解文字<br>final separation letter</param>
        /// <param name="iOffset">パラメータ位置<br>parameter position</param>
        /// <returns>バーコードパラメータ属性<br>barcode parameter attribute</returns>
        virtual protected int ParseBarCodeAttribute(String strData, String strParseStart,
            String strParseEnd, ref int iOffset)
        {
            // Reads the integer between strParseStart, which must sit exactly at iOffset, and the
            // next strParseEnd. On success iOffset moves to the end marker, which is the next
            // call's start marker; on failure it becomes -1, so later calls fail at once. For
            // "s102h50w2a0t0d12345e" the five calls return 102, 50, 2, 0 and 0 and leave iOffset
            // at 13, the 'd'.
            if (iOffset < 0)
            {
                return -1;
            }
            if (strData.IndexOf(strParseStart, iOffset) != iOffset)
            {
                iOffset               = -1;
                return -1;
            }
            int iStartCount           = strData.IndexOf(strParseStart, iOffset) + strParseStart.Length - 1;
            int iEndCount             = strData.IndexOf(strParseEnd, iOffset);
            if (iStartCount < 0 || iEndCount < iStartCount)
            {
                iOffset               = -1;
                return -1;
            }
            // The text strictly between the markers is parsed; an empty or non-numeric span fails.
            string strResult          = strData.Substring(iStartCount+1, iEndCount - iStartCount - 1);
            try
            {
                int iTmp              = Int32.Parse(strResult);
                iOffset               = iEndCount;
                return iTmp;
            }
            catch
            {
                iOffset               = -1;
                return -1;
            }
        }

        /// <summary>
        /// バーコードコマンドを生成する<br>
        /// Creates the barcode command.
        /// </summary>
        /// <param name="iNumber">印刷番号<br>print number</param>
        /// <param name="strAttribute">バーコード属性<br>barcode attribute</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateBarCodeCommand(int iNumber, string strAttribute,
            bool bThrowException)
        {
            // Station 1 is replaced by the slip selection. With bThrowException false, as CheckESC
            // passes it, each failure below returns empty bytes instead of throwing.
            int		iStation = m_objCurrentPrinterSetting.GetStation();
            if (iStation == 1)
            {
                iStation = m_objCurrentPrinterSetting.GetSlipSelection();
            }
            bool bCapBarCode = m_objPrinterCommonProperties.GetCapStnBarCode(iStation);
            if (!bCapBarCode)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(111,
                                                      "Barcode print is not supported.");
                }
                return new byte[0];
            }
            // The attribute string must start with 's' and end with 'e'. The barcode data lies
            // between the 'd' marker and the final 'e', so the example above yields "12345".
            int iCurrent = 0;
            // Barcode attribute analysis start
            if (!strAttribute.StartsWith("s") || strAttribute.EndsWith("e") == false)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(
                        106, "Embedded attribute is invalid. "
                                             + "It does not match the attribute specification.");
                }
                return new byte[0];
            }
            int iSymbology = ParseBarCodeAttribute(strAttribute, "s", "h", ref iCurrent);
            int iHeight    = ParseBarCodeAttribute(strAttribute, "h", "w", ref iCurrent);
            int iWidth     = ParseBarCodeAttribute(strAttribute, "w", "a", ref iCurrent);
            int iHRIPos    = ParseBarCodeAttribute(strAttribute, "a", "t", ref iCurrent);
            int iHRIFont   = ParseBarCodeAttribute(strAttribute, "t", "d", ref iCurrent);
            int iDataStart = iCurrent;
            int iDataEnd   = strAttribute.Length - 1;
            // The symbology must be non-negative, the height and width positive, and the data span
            // valid.
            if (iSymbology < 0 || iHeight <= 0 || iWidth <= 0 || iDataStart < 0
                  || iDataEnd < 0 || iDataStart > iDataEnd)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(
                        106, "Embedded attribute is invalid. "
                                             + "It does not match the attribute specification.");
                }
                return new byte[0];
            }
            //barcode attribute analysis end

            //Preservation bar code data's start
            string strData = strAttribute.Substring(iDataStart + 1,
                                                    iDataEnd - iDataStart - 1);

            //Preservation bar code data's end
            int iRotationMode = m_objCurrentPrinterSetting.GetRotationMode();
            BaseBarCodeCommandCreator objBarCodeCommandCreator = null;
            BarCodeCommandStruct objBarCodeStruct = null;
            // The barcode is built for the station, its data converted, and the result handed
            // straight to AppendBarcodeData, which places it in the rotate data. Overflow errors
            // from there are caught by these handlers as well, so with bThrowException false they
            // do not reach AppendPrintData's rollback.
            try
            {
                //Change from BasePrintExecutor.CreateBarcodeCommand.
                objBarCodeCommandCreator = m_objCommonPrinterService.CreateBarCodeInstance(iStation, iHeight, iWidth,
                                                            iHRIPos, iHRIFont, iRotationMode);
                byte[] abDataTmp = m_objCommonPrinterService.ConvertBarCodeData(strData, iSymbology);
                objBarCodeStruct = objBarCodeCommandCreator.CreateBarCodeCommand(iSymbology,
                                                         abDataTmp, false);

                //Call Of The Method Of Appending To The Print Data
                AppendBarcodeData(objBarCodeStruct, m_objCurrentPrinterSetting,
                                  m_objPrinterCommonProperties);

            }
            catch (IllegalParameterException)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(
                        106, "Embedded attribute is invalid. "
                                             + "It does not match the attribute specification.");
                }
                return new byte[0];
            }
            catch (PrintBarCodeException)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(
                        106, "Embedded attribute is invalid. "
                                             + "It does not match the attribute specification.");
                }
                return new byte[0];
            }
            catch (Exception)
            {
                if (bThrowException)
                {
                    throw new PrinterCommandException(-1,
                                                "CommonRotatePrint.CreateBarCodeCommand.getCommand");
                }
                return new byte[0];
            }
            // Success also returns empty bytes because the barcode is already in the buffer.
            return new byte[0];
        }

        /// <summary>
        /// ビットマップコマンドを生成する<br>
        /// Creates the bitmap command.
        /// </summary>
        /// <param name="iNumber">印刷番号<br>print number</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateBitmapCommand(int iNumber, bool bThrowException)
        {
            // Bitmaps need the station's bitmap capability, a number from 1 to 20 and a station
            // other than 4; otherwise nothing happens.
            int iStation = m_objCurrentPrinterSetting.GetStation();
            if (iStation == 1)
            {
                iStation = m_objCurrentPrinterSetting.GetSlipSelection();
            }
            bool bCapBitmap = m_objPrinterCommonProperties.GetCapStnBitmap(iStation);
            if (!bCapBitmap)
            {
                return new byte[0];
            }
            if (iNumber < 1 || iNumber > 20)
            {
                return new byte[0];
            }

            int iRotate = GetModeDirection();
            if (iRotate != 258 && iRotate != 257)
            {
                return new byte[0];
            }

            if (iStation == 4)
            {
                return new byte[0];
            }

            ByteArray objTempBuffer = new ByteArray();
            if (m_iWidthCharCursor != 0)
            {
                objTempBuffer.Append("\n");
            }
            // CreateAlignmentCommand here also sets m_iAlignment to -1 when the station supports
            // alignment.
            objTempBuffer.Append(CreateAlignmentCommand(-1, bThrowException));
            try
            {
                // The converter supplies the image turned for the current direction.
                // AppendBitmapData places it, and statistics derive a character count from its
                // size.
                SidewayPrintImageStruct objSidewayPrintImageStruct
                            = m_objSetBitmap.GetSidewayPrintImageStruct(iNumber, iRotate);

                AppendBitmapData(objSidewayPrintImageStruct, m_objCurrentPrinterSetting,
                                 m_objPrinterCommonProperties);
                m_objPrintStruct.SetCharPrintedCount(objSidewayPrintImageStruct.GetDotHeight(),
                                        objSidewayPrintImageStruct.GetDotHeight(),
                                        objSidewayPrintImageStruct.GetDotWidth(),
                                        m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation),
                                        m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation),
                                        m_objCurrentPrinterSetting.GetLineSpacing());

            }
            catch (PrinterCommandException pce)
            {
                // Overflow errors pass through to AppendPrintData's rollback; any other failure is
                // swallowed and the bitmap is skipped.
                throw pce;
            }
            catch (Exception) {}
            return new byte[0];
        }

        /// <summary>
        /// 印刷ラインを走らせるコマンドを生成する<br>
        /// Creates the command which feeds the lines.
        /// </summary>
        /// <param name="bNumFlag">ライン数が有効かどうかを示す<br> the validation attribute of the line</param>
        /// <param name="iNumber">ライン数<br>lines number</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateFeedLinesCommand(bool bNumFlag, int iNumber, bool bThrowException)
        {
            // Without a number one line is fed, and values above 10000 become 9999. The height
            // check uses the count times the line spacing; for example, 3 lines at 30 dots need 90
            // dots below the cursor.
            ByteArray objCommand = new ByteArray();
            if (!bNumFlag)
            {
                iNumber = 1;
            }
            if (iNumber > 10000)
            {
                iNumber = 9999;
            }

            int iSpaceTemp = iNumber * m_objCurrentPrinterSetting.GetLineSpacing();

            if (m_iHeightCursor + iSpaceTemp > m_iPageModeMaxHeight)
            {
                throw new PrinterCommandException(106,
                                                  1004,
                                                  "The print data is sticking out of the valid print area.");
            }
            // The feed advances the height cursor and goes into the line's bytes. No line record
            // is added and the width is kept, but the character count restarts.
            m_iHeightCursor += iSpaceTemp;
            objCommand.Append(m_objCommandCreator.GetCommandPrintLF(iNumber));
            m_iWidthCharCursor = 0;

            return objCommand.GetBytes();
        }

        /// <summary>
        /// 印刷ドットを移動させるコマンドを生成する<br>
        /// Creates the command which moves the print dots.
        /// </summary>
        /// <param name="bNumFlag">ドット数が有効かどうかを示す<br>the validation attribute of the dot</param>
        /// <param name="iNumber">ドット数<br>dot number</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateFeedUnitsCommand(bool bNumFlag, int iNumber,
            bool bThrowException)
        {
            // The count defaults to 1 and is capped at 9999 map units, then converted to dots with
            // the common map mode and the station's vertical resolution before the height check.
            int    iStation          = m_objCurrentPrinterSetting.GetStation();
            ByteArray objCommand     = new ByteArray();
            if (!bNumFlag)
            {
                iNumber = 1;
            }
            else if (iNumber > 9999)
            {
                iNumber = 9999;
            }

            int    iPresentUnitValue = UnitConversion.ConvertMapToDot(iNumber, m_objPrinterCommonProperties.GetMapMode(), 
                                                m_objDeviceCapabilityStruct.GetPrintDpiY(iStation));

            if (m_iHeightCursor + iPresentUnitValue > m_iPageModeMaxHeight)
            {
                throw new PrinterCommandException(106,
                                                  1004,
                                                  "The print data is sticking out of the valid print area.");
            }
            m_iHeightCursor += iPresentUnitValue;
            objCommand.Append(m_objCommandCreator.GetCommandUnitFeed(iPresentUnitValue));
            m_iWidthCharCursor = 0;
            return objCommand.GetBytes();
        }

        /// <summary>
        /// フォントフェイスコマンドを生成する<br>
        /// Creates the font typeface command.
        /// </summary>
        /// <param name="iNumber">印刷番号<br>print number</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateFontTypefaceCommand(int iNumber, bool bThrowException)
        {
            // Typefaces are numbered from 1 into the common list, and 0 selects the standard font;
            // an empty list or a number beyond it returns nothing.
            int    iStation = m_objCurrentPrinterSetting.GetStation();
            String[] strTypeface = m_objPrinterCommonProperties.GetFontTypefaceList();
            if (strTypeface == null || strTypeface.Length == 0)
            {
                return new byte[0];
            }
            if (iNumber < 0 || iNumber > strTypeface.Length)
            {
                return new byte[0];
            }

            ByteArray objCommand = new ByteArray();
            // Only a switch involving OCR-B, to it or from it, produces commands; other switches
            // just record the typeface number and name.
            if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B")
                || (iNumber >= 1) && strTypeface[iNumber - 1].Equals("OCR-B"))
            {
                int      iQuality = 0;
                if (m_objPrinterCommonProperties.GetStnLetterQuality(iStation))
                {
                    iQuality = 1;
                }
                // The typeface is set before the Create calls below. For 0 this means their OCR-B
                // restrictions, which test for a non-zero typeface, no longer apply while the
                // font, quality, bold, underline, size and reverse video are restated.
                m_objCurrentPrinterSetting.SetFontTypeface(iNumber);
                if (iNumber == 0)
                {
                    int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
                    m_objCurrentPrinterSetting.SetFontTypefaceName("");
                    objCommand.Append(m_objCommandCreator.GetCommandFont(
                                                iFontIndex, m_bBold, m_iUnderLineThickness,
                                                m_aiFontSize[1],
                                                m_aiFontSize[0], iStation));
                    objCommand.Append(m_objCommandCreator.GetCommandQuality(iQuality, iStation));
                    objCommand.Append(CreateBoldCommand(m_bBold, bThrowException));
                    objCommand.Append(CreateUnderlineCommand(true, m_iUnderLineThickness, bThrowException));
                    objCommand.Append(CreateFontSizeCommand(
                                m_aiFontSize[1], m_aiFontSize[0], bThrowException));
                    objCommand.Append(CreateReverseVideoCommand(m_bReverseVideo, bThrowException));
                }
                else
                {
                    m_objCurrentPrinterSetting.SetFontTypefaceName(strTypeface[iNumber - 1]);
                    // Switching to a named typeface sends font type 1 and quality 1.
                    objCommand.Append(m_objCommandCreator.GetCommandFontType(1, iStation));
                    objCommand.Append(m_objCommandCreator.GetCommandQuality(1, iStation));
                }
            }
            else
            {
                m_objCurrentPrinterSetting.SetFontTypeface(iNumber);
                if (iNumber >= 1)
                {
                    m_objCurrentPrinterSetting.SetFontTypefaceName(strTypeface[iNumber - 1]);
                }
                else
                {
                    m_objCurrentPrinterSetting.SetFontTypefaceName("");
                }
                return new byte[0];
            }
            return objCommand.GetBytes();
        }

        /// <summary>
        /// 下線コマンドを生成する<br>
        /// Creates the underline command.
        /// </summary>
        /// <param name="bNumFlag">下線の太さが有効かどうかを示す<br>the validation attribute of the underline thickuess</param>
        /// <param name="iNumber">下線の太さ<br>underline thickness</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateUnderlineCommand(bool bNumFlag, int iNumber, bool bThrowException)
        {
            // A maximum thickness of 0 means no underline support. Without a number the thickness
            // is 1, and larger values are capped at the maximum; OCR-B allows only thickness 0.
            int  iStation             = m_objCurrentPrinterSetting.GetStation();
            int  iUnderLine           = m_objDeviceCapabilityStruct.GetUnderLineThicknessMax(iStation);
            bool bCapUnderLineNumber  = iUnderLine > 0;
            if (!bCapUnderLineNumber)
            {
                return new byte[0];
            }
            if (!bNumFlag)
            {
                iNumber               = 1;
            }
            if (iNumber > iUnderLine)
            {
                iNumber               = iUnderLine;
            }
            if (m_objCurrentPrinterSetting.GetFontTypeface() != 0)
            {
                if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
                {
                    if (iNumber != 0)
                    {
                        return new byte[0];
                    }
                }
            }

            int iFontIndex = m_objCurrentPrinterSetting.GetFontIndex();
            ByteArray objCommand = new ByteArray();
            objCommand.Append(m_objCommandCreator.GetCommandUnderline(iFontIndex, m_bBold,
                                                                      iNumber,
                                                                      m_aiFontSize[1],
                                                                      m_aiFontSize[0],
                                                                      iStation));
            // AppendPrintData reserves the thickness plus one dot below the characters for this
            // value.
            m_iUnderLineThickness = iNumber;
            return objCommand.GetBytes();
        }

        /// <summary>
        /// 文字色コマンドを生成する<br>
        /// Creates the color command.
        /// </summary>
        /// <param name="bNumFlag">文字色が有効かどうかを示す<br>the validation attribute of the color</param>
        /// <param name="iNumber">文字色<br>color</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateColorCommand(bool bNumFlag, int iNumber, bool bThrowException)
        {
            // Without a number, color 2 is selected; under OCR-B only color 1 is allowed. No
            // capability check is made here.
            if (!bNumFlag)
            {
                iNumber = 2;
            }
            int iStation = m_objCurrentPrinterSetting.GetStation();
            if (m_objCurrentPrinterSetting.GetFontTypeface() != 0)
            {
                if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
                {
                    if (iNumber != 1)
                    {
                        return new byte[0];
                    }
                }
            }

            ByteArray objCommand = new ByteArray();
            objCommand.Append(m_objCommandCreator.GetCommandColor(iNumber, iStation));
            m_iColor = iNumber;
            return objCommand.GetBytes();
        }

        /// <summary>
        /// 網掛けコマンドを生成する<br>
        /// Creates the shading command.
        /// </summary>
        /// <param name="bNumFlag">スリップ強調印字帳票が有効かどうかを示す<br>the validation attribute of the Slip Emphasis print ticket</param>
        /// <param name="iNumber">スリップ強調印字帳票の有効スリップ用紙<br>slip emphasis print ticket for print slip用紙</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateShadingCommand(bool bNumFlag, int iNumber, bool bThrowException)
        {
            // Shading produces no bytes in either branch.
            int    iStation    = m_objCurrentPrinterSetting.GetStation();
            bool   bCapShading = m_objDeviceCapabilityStruct.GetCapShading(iStation);
            if (!bCapShading)
            {
                return new byte[0];
            }
            return new byte[0];
        }

        /// <summary>
        /// フォントサイズコマンドを生成する<br>
        /// Creates the font size command.
        /// </summary>
        /// <param name="iHeight">フォントサイズの高さ<br>font size vertical</param>
        /// <param name="iWidth">フォントサイズの横幅<br>font size horizontal</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateFontSizeCommand(int iHeight, int iWidth,
            bool  bThrowException)
        {
            // Out-of-range sizes are clamped only when the height itself is 0 or above its
            // maximum. A height within range sends the call to the else branch and returns
            // nothing, as for (1, 9) with a width maximum of 2. The width is then treated the same
            // way.
            int iStation       = m_objCurrentPrinterSetting.GetStation();
            if (iHeight < 1 || iHeight > m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation)
                || iWidth < 1
                || iWidth > m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation))
            {
                if (iHeight == 0)
                {
                    iHeight = 1;
                }
                else if (iHeight > m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation))
                {
                    iHeight = m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation);
                }
                else
                {
                    return new byte[0];
                }

                if (iWidth == 0)
                {
                    iWidth = 1;
                }
                else if (iWidth > m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation))
                {
                    iWidth = m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation);
                }
                else
                {
                    return new byte[0];
                }
            }
            // OCR-B accepts only 1 by 1.
            if (m_objCurrentPrinterSetting.GetFontTypeface() != 0)
            {
                if (m_objCurrentPrinterSetting.GetFontTypefaceName().Equals("OCR-B"))
                {
                    if (iHeight != 1 || iWidth != 1)
                    {
                        return new byte[0];
                    }
                }
            }

            ByteArray objCommand = new ByteArray();
            objCommand.Append(m_objCommandCreator.GetCommandFontSize(
                                m_objCurrentPrinterSetting.GetFontIndex(), m_bBold,
                                m_iUnderLineThickness, iHeight, iWidth, iStation));

            // The second argument becomes the width multiplier and the first the height multiplier
            // used by AppendPrintData.
            m_aiFontSize[0]  = iWidth;
            m_aiFontSize[1] = iHeight;
            return objCommand.GetBytes();
        }

        /// <summary>
        /// RGB文字色コマンドを生成する（空メソッド）<br>
        /// Creates the RGB color command(vacancy method).
        /// </summary>
        /// <param name="bNumFlag">RGB文字色が有効かどうかを示す<br>the validation attribute of the RGB color</param>
        /// <param name="iNumber">RGB文字色<br>RGB color</param>
        /// <param name="bThrowException">ESCコマンドか否か<br>whether it is the ESC command or not</param>
        /// <returns>生成したコマンド<br>generated command</returns>
        virtual protected byte[] CreateRGBColorCommand(bool bNumFlag, int iNumber,
                                                       bool bThrowException)
        {
            // Produces no bytes, although CreateNormalCommand and the fC sequence still call it.
            return new byte[0];
        }

        /// <summary>
        /// 印刷データ内のESCシーケンスの発生の有無を返す。<br>
        /// Returns the attribute of the occurrence of the ESC sequence in the print data.
        /// </summary>
        /// <returns>true/false</returns>
        virtual public bool GetESCCommandIncluded()
        {
            return m_bESCCommandIncluded;
        }
    }
}
