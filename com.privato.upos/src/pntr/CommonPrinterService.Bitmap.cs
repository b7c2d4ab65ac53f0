/*
 * Turns bitmaps into printer commands and sends them along three paths. In normal printing,
 * GetPrintBitmapCommand builds command bytes that PrintNormalBitmap sends at once or adds to a
 * transaction. In sideways printing, the image goes into the station's rotate-print buffer, and in
 * page mode it is checked against the page area and added to the page-mode buffer. Each path
 * configures m_objImageCommandControl before building an ImageCommandStruct and a per-call
 * ImageDataStruct. GetPrintBitmapCommand leaves statistics in m_objPrintStruct, which
 * PrintSidewayBitmap consumes and clears, so they must run in that order. The NVRAM and VRAM
 * download methods check printer memory before sending.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Drawing;
using Microsoft.PointOfService;
using Opos.PointOfService.BasicShimServiceObjects;
using PrintBitmapType = Opos.PointOfService.PrintBitmapType;

using com.privato.upos;
using com.privato.upos.firm;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.uposcommon.util.XML;
using com.privato.upos.pntr;
using com.privato.upos.pntr.io;
using com.privato.upos.pntr.cmd;
using com.privato.upos.pntr.state;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.nv;
using Service.com.privato.upos;

namespace com.privato.upos.pntr
{
    /// <summary>
    /// Class providing methods that are specific to Point-of-Service Printer
    /// </summary>
    /// <remarks>
    ///  This class defines methods used by PosPrinter class. The class doesn't have protocol
    ///  dependent codes.
    ///  <para>Notes for programmers: <br/>
    ///   This class is an implementation class which doesn't have protocol dependent codes.
    ///   All protocol dependent codes should be implemented in subclasses.
    ///  </para>
    /// </remarks>
    /// <since>1.0.0</since>
    public abstract partial class CommonPrinterService : PosPrinterShimBasic, 
		BaseAccessToService, CheckHealthCallback, BaseConfigProperties, BaseNotifyFirmProcess, BaseFirmEventListener,
		BaseGetConfirmState
    {
        #region Event handlers

        #endregion

        #region Convenience methods
        #endregion

        #region Abstract methods

        #endregion

        #region Overridden PosPrinter methods

        /// <summary>
        /// Convert string data to byte data.
        /// </summary>
        /// <param name="strData">Conversion data.</param>
        /// <param name="iBinaryConversion">Conversion type.(not convert, 2byte, digital)</param>
        /// <returns>Converted data.</returns>
        /// <since>1.5.0</since>
        protected virtual byte[] ConvertStringToBytes(string strData, int iBinaryConversion)
        {
            byte[] abyData = null;

            // iBinaryConversion selects how the text is read: 1 packs pairs of digit characters
            // into one byte each, 2 reads groups of three decimal digits as one byte, and any
            // other value encodes the text with the code page of the current CharacterSet.
            switch (iBinaryConversion)
            {
                case 1:
                    // Two characters make one byte, so an odd length cannot be split and is
                    // refused as Illegal; an empty string passes and yields an empty array.
                    if ((strData.Length % 2) != 0)
                    {
                        throw new PosControlException("",
                                                      ErrorCode.Illegal);
                    }

                    char[] ach2Data = strData.ToCharArray();
                    int i2hi = 0;
                    int i2lo = 0;
                    abyData = new byte[ach2Data.Length / 2];
                    int i = 0;
                    for (int j = 0; j < ach2Data.Length; j += 2)
                    {
                        // Each character is taken as its distance from '0'; for "12" the high
                        // value is 1 and the low value is 2.
                        i2hi = ach2Data[j] - '0';
                        i2lo = ach2Data[j + 1] - '0';
                        // The high value is shifted four bits left and ORed with the low one, so
                        // "12" becomes byte 0x12 (18); the cast keeps only the low eight bits.
                        abyData[i++] = (byte)((i2hi << 4) | i2lo);
                    }

                    break;

                case 2:
                    // Three characters make one byte, so a length that is not a multiple of three
                    // is refused as Illegal.
                    if ((strData.Length % 3) != 0)
                    {
                        throw new PosControlException("",
                                                      ErrorCode.Illegal);
                    }

                    char[] ach3Data = strData.ToCharArray();
                    int iValue = 0;
                    abyData = new byte[ach3Data.Length / 3];
                    int k = 0;
                    for (int j = 0; j < ach3Data.Length; j += 3)
                    {
                        // The three digits form a decimal number: "065" gives 0*100 + 6*10 + 5 =
                        // 65. The cast to byte keeps the low eight bits, so "300" becomes 300 -
                        // 256 = 44.
                        iValue = (ach3Data[j] - '0') * 100;
                        iValue += (ach3Data[j + 1] - '0') * 10;
                        iValue += (ach3Data[j + 2] - '0');
                        abyData[k++] = (byte)iValue;
                    }

                    break;

                default:
                    try
                    {
                        // The code page name comes from the index of the current CharacterSet; if
                        // Encoding.GetEncoding does not know that name it throws, and control goes
                        // to the fallback below.
                        String strCodePage = ByteArray.GetCodePageString(
                                     ByteArray.GetCodePageIndex(this.CharacterSet));
                        Encoding encCodePage = Encoding.GetEncoding(strCodePage);

                        abyData = encCodePage.GetBytes(strData);
                    }
                    catch (System.Exception)
                    {
                        // Fallback of one byte per character: the first byte BitConverter gives
                        // for the char, which is the low byte on a little-endian machine, so 'A'
                        // (0x0041) becomes 0x41.
                        char[] achData = strData.ToCharArray();
                        abyData = new byte[achData.Length];
                        byte[] abyNewData = null;
                        for (int j = 0; j < achData.Length; j++)
                        {
                            abyNewData = BitConverter.GetBytes(achData[j]);
                            abyData[j] = abyNewData[0];
                        }
                    }

                    break;

            }

            return abyData;
        }
        /// <summary>
        /// Converts the bitmap data to the specified command.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="eImageDataType">Obtaining method of the bitmap.</param>
        /// <param name="strFileName">The file name of bitmap</param>
        /// <param name="objBitmap">The class of bitmap in windows library.</param>
        /// <param name="type">The bitmap type.</param>
        /// <param name="iWidth">The print width.</param>
        /// <param name="iAlignment">Alignment type.</param>
        /// <param name="objPrintBitmap">reference of BasePrintBitmap class.</param>
        /// <param name="iRotateMode">Rotation mode</param>
        /// <returns>byte data</returns>
        /// <since>1.4.0</since>
        protected virtual byte[] GetPrintBitmapCommand(int iStationIndex,
            ImageDataType eImageDataType,
            String strFileName,
            Bitmap objBitmap,
            PrintBitmapType type,
            int iWidth,
            int iAlignment,
            BasePrintBitmap objPrintBitmap,
            int iRotateMode){

			byte[] abyData = null;

			try {
				// The command control is set up before the structs are built, because
				// GetImageCommandStruct asks it for the next command struct without passing the
				// station.
				m_objImageCommandControl.SetStationIndex(iStationIndex);
				// This path turns the bitmap flag off on the shared command control before
				// building the command struct.
				m_objImageCommandControl.SetSetBitmap(false);
				m_objImageCommandControl.SetLetterQuality(
						GetLetterQuality(iStationIndex));
				// -1 is passed as the key code, the value the parameter docs give for undefined.
				ImageCommandStruct objCommandStruct = GetImageCommandStruct(iStationIndex,iRotateMode, -1);
				ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex,iRotateMode);
                // AdjustImageStruct runs after both structs exist and before conversion, so an
                // override can change either; the base version does nothing.
                AdjustImageStruct(iStationIndex, iRotateMode, objCommandStruct, objDataStruct);

				// Only FileName and BitmapObject are handled; any other ImageDataType leaves
				// abyData null, and null is what is returned.
				switch(eImageDataType){
					case CommonPrinterService.ImageDataType.FileName:
						abyData = objPrintBitmap.GetImageCommand(strFileName,
							iWidth,iAlignment,iRotateMode, objDataStruct,
							objCommandStruct);
						break;

					case CommonPrinterService.ImageDataType.BitmapObject:
						abyData = objPrintBitmap.GetMemoryBitmapImageCommand(
							objBitmap, type,
							iWidth, iAlignment, 
							iRotateMode, objDataStruct,
							objCommandStruct);
						break;
				}

				// A fresh statistics record replaces any earlier one in m_objPrintStruct;
				// PrintSidewayBitmap later adds it to its buffer and sets the field back to null.
				m_objPrintStruct = new StatisticsPrintStruct(iStationIndex);
				int wCharPrintWidth = iWidth;
				// When the image is to print as is, the width counted for statistics is the
				// image's own width; an image 384 dots wide passed with PTR_BM_ASIS counts as 384.
				if (iWidth == PrinterConst.PTR_BM_ASIS){
					wCharPrintWidth = objDataStruct.GetOrgImageWidth();
				}
				m_objPrintStruct.SetCharPrintedCount(
					wCharPrintWidth,
					objDataStruct.GetOrgImageWidth(),
					objDataStruct.GetOrgImageHeight(),
					m_objCapStruct.GetDefaultCharHeight(iStationIndex),
					m_objCapStruct.GetDefaultCharWidth(iStationIndex),
					m_objPrinterSetting.GetLineSpacing());

			}
			catch (PrinterImageException pie){
				// Converter errors keep their error code and extended code.
				// IllegalParameterException gets error code -1, a PosControlException passes on
				// unchanged, and any other exception is wrapped with -1.
				throw new PosControlException(pie.Message, (ErrorCode)pie.GetErrorCode(),
					pie.GetErrorCodeExtended(), pie);
			}
			catch (IllegalParameterException ipe){
				throw new PosControlException(ipe.Message, (ErrorCode)(-1), ipe);
			}
			catch (PosControlException pce){
				throw pce;
			}
			catch (Exception e){
				throw new PosControlException(e.Message,(ErrorCode)(-1), e);
			}
			finally{
				// ClearImageData runs on success and on failure alike.
				objPrintBitmap.ClearImageData();
			}

			return abyData;
		}
        /// <summary>
        /// Prints the bitmap data in normal mode.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="abyData">PrintBitmap converted data</param>
        /// <param name="iRotateMode">Rotation parameter</param>
        /// <param name="bTransaction">transaction parameter</param>
        /// <since>1.4.0</since>
        protected virtual void PrintNormalBitmap(int iStationIndex,
                                         byte[] abyData,
                                         int iRotateMode,
                                         bool bTransaction)
        {
            // The setting for the station gets rotation mode 1 whatever iRotateMode holds, and
            // buffering is turned on.
            BasePrinterSetting objBasePrtStt
                = m_objPrinterSetting.GetPrinterSetting(iStationIndex);
            objBasePrtStt.SetRotationMode(1);
            objBasePrtStt.SetBuffer(true);
            // The check setting is a clone, so switching its buffering off and resetting its
            // transmit size does not change objBasePrtStt.
            BasePrinterSetting objCheckStt
                                  = (BasePrinterSetting)objBasePrtStt.Clone();
            objCheckStt.SetBuffer(false);
            objCheckStt.ClearTransmitImageSize();
            // After the reset the transmit size equals the command length, for example 1200 for a
            // 1200-byte command.
            objCheckStt.IncrementTransmitImageSize(abyData.Length);

            // Outside a transaction the data is sent now, in the service's AsyncMode; inside one
            // it is queued with both settings to go out with the transaction.
            if (!bTransaction)
            {
                OutputDataStruct oStruct = new OutputDataStruct();
                oStruct.SetDataInformation(abyData, objBasePrtStt, objCheckStt, true);
                SendOutputData(oStruct, this.AsyncMode, true, false);
            }
            else
            {
                AddTransactionData(iStationIndex, abyData,
                                   objBasePrtStt, objCheckStt);
            }
        }

        /// <summary>
        /// Prints the bitmap data in sideways mode.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="objPrintBitmap">reference of BasePrintBitmap class.</param>
        /// <param name="iRotateMode">Rotation parameter</param>
        /// <since>1.4.0</since>
        protected virtual void PrintSidewayBitmap(int iStationIndex,
                                          BasePrintBitmap objPrintBitmap,
                                          int iRotateMode){

            try {
                // Station 1 gets two extra checks before sideways printing.
                if(iStationIndex==1){
                    // check special response slip
                    int iSlipPrintSide = m_objProperties.GetSlpPrintSide();
                    // Print side 2 on the slip is refused with extended code 1003.
                    if (iSlipPrintSide == 2){
                        throw new PosControlException("Function is not supported.",
                                                      ErrorCode.Illegal,
                                                      1003);
                    }
                    // check printing direction
                    if (m_aobjRotatePrint[iStationIndex].GetStartSetting().GetSlipSelection()
                         != m_objPrinterSetting.GetSlipSelection()){
                        // The slip that was selected when rotated printing started must still be
                        // selected; otherwise the state is refused with extended code 1005.
                        throw new PosControlException("The printer state is illegal.",
                                                      ErrorCode.Illegal,
                                                      1005);
                    }

                }

                BasePrinterSetting objBasePrtStt
                    = m_objPrinterSetting.GetPrinterSetting(iStationIndex);

                // Unlike the normal path, the caller's rotation mode is kept in the station
                // setting.
                objBasePrtStt.SetRotationMode(iRotateMode);

                SidewayPrintImageStruct objSidewayBitmapInfo
                                      = objPrintBitmap.GetSidewayPrintImageStruct();

                // The image is not sent here; it is added to this station's rotate-print buffer
                // together with the setting and properties.
                m_aobjRotatePrint[iStationIndex].AppendBitmapData(
                    objSidewayBitmapInfo,
                    objBasePrtStt, m_objProperties);

                // The statistics built by GetPrintBitmapCommand are added here, so that method
                // must have run first for this print.
                m_aobjRotatePrint[iStationIndex].IncrementPrintData(m_objPrintStruct);

            }
            catch (PrinterCommandException pce){
                // Command errors keep their codes, and IllegalParameterException maps to -1; other
                // exceptions pass through, with the finally block still running.
                throw new PosControlException(pce.GetMessage(), (ErrorCode)pce.GetErrorCode(),
                										pce.GetErrorCodeExtended());
            }
            catch (IllegalParameterException ipe){
                throw new PosControlException(ipe.GetMessage(), (ErrorCode)(-1), ipe);
            }
            finally{
                objPrintBitmap.ClearImageData();
                // m_objPrintStruct is cleared even on failure, so a later print does not reuse
                // this one's statistics.
                m_objPrintStruct = null;
            }
        }
        /// <summary>
        /// Checks the condition for displaying the bitmap, in pagemode.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <returns>check result</returns>
        /// <since>1.4.0</since>
        protected virtual bool CheckPageModePrintBitmap(int iStationIndex)
        {
            int iPrintDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
            int iPrintMode = m_objProperties.GetPageModeDescriptor(iStationIndex);
            int iCheckBit = 0;

            // Directions 1 and 3 need bit 1 and directions 2 and 4 need bit 4; any other direction
            // leaves the bit at 0, so the result is false.
            switch (iPrintDirection)
            {
                case 1:
                    iCheckBit = 1;
                    break;
                case 4:
                    iCheckBit = 4;
                    break;
                case 2:
                    iCheckBit = 4;
                    break;
                case 3:
                    iCheckBit = 1;
                    break;
            }

            bool bPresent = false;
            // With direction 2 and descriptor 5, 5 & 4 = 4, so the result is true; with descriptor
            // 2, 2 & 4 = 0, so it is false.
            if ((iPrintMode & iCheckBit) != 0)
            {
                bPresent = true;
            }

            return bPresent;
        }

        /// <summary>
        /// Prints the bitmap data in pagemode.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="objBitmap">The class of bitmap in windows library.</param>
        /// <param name="type">The bitmap type.</param>
        /// <param name="iWidthDots">width</param>
        /// <param name="iAlignmentDots">Alignment type.</param>
        /// <remarks>Call from PrintImmediate</remarks>
        /// <since>1.3.0</since>
        protected virtual void ExecutePageModePrintBitmap(int iStationIndex,
                                                  ImageDataType eImageDataType,
                                                  String strFileName,
                                                  Bitmap objBitmap,
                                                  PrintBitmapType type,
                                                  int iWidthDots,
                                                  int iAlignmentDots){

            // The data struct is built for the rotate mode derived from the page-mode direction,
            // while the command struct is always requested with mode 258.
            int iPrintDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
			int iRotateMode = GetRotateModeFromPageModeDirection(iStationIndex);

            // This is the same command control setup as in GetPrintBitmapCommand, done before
            // GetImageCommandStruct reads from the control.
            m_objImageCommandControl.SetStationIndex(iStationIndex);
            m_objImageCommandControl.SetSetBitmap(false);
            m_objImageCommandControl.SetLetterQuality(
                               GetLetterQuality(iStationIndex));
            ImageCommandStruct objCommandStruct 
                = GetImageCommandStruct(iStationIndex,
                                        258,
                                        -1);
            ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex,
                                                  iRotateMode);
            AdjustImageStruct(iStationIndex, iRotateMode, objCommandStruct,
                              objDataStruct);

            // A new converter is created from the device description on each call, unlike the
            // print paths, which receive one from their caller.
            BasePrintBitmap objPrintBitmap = new ImageControlFactory().CreatePrintBitmap(m_objXMLDeviceInfo);

            int iAlignment = iAlignmentDots;
            // -1 means no alignment was given, so the page-mode horizontal position is used; -1
            // with a horizontal position of 40 gives alignment 40.
            if (iAlignment == -1)
            {
                iAlignment = m_objProperties.GetPageModeHorizontalPosition(iStationIndex);
            }

            // The image is checked against the size of the page-mode print area, not against its
            // position.
            Rectangle objArea = m_objProperties.GetPageModePrintArea(iStationIndex);

            PageModeImageStruct objPageModeImageInfo = null;

            try
            {
                objPrintBitmap.CheckPageModeImage(eImageDataType,
                                                    strFileName,
                                                    objBitmap,
                                                    type,
                                                    iWidthDots,
                                                    iAlignment,
                                                    iPrintDirection,
                                                    objArea.Size,
                                                    objDataStruct,
                                                    objCommandStruct);
                objPageModeImageInfo = objPrintBitmap.GetPageModeImageStruct();

            }
            catch (PrinterImageException pie)
            {
                // Only an Extended error with extended code 206 is swallowed. It leaves
                // objPageModeImageInfo null, so the method returns below without appending; any
                // other converter error is thrown.
                if ((pie.GetErrorCodeExtended() != 206) ||
                        (pie.GetErrorCode() != (int)ErrorCode.Extended))
                {
                    throw new PosControlException(pie.GetMessage(),
                                                  (ErrorCode)pie.GetErrorCode(),
                                                  pie.GetErrorCodeExtended(), pie);
                }
            }
            catch (Exception e)
            {
                // Any other exception raised by the check is wrapped with error code -1.
                throw new PosControlException(e.Message, (ErrorCode)(-1), e);
            }
            finally
            {
                objPrintBitmap.ClearImageData();
            }

            // The struct is null after the swallowed 206 case, or when GetPageModeImageStruct
            // returns null; nothing is appended then.
            if (objPageModeImageInfo == null)
            {
                return;
            }

            BasePrinterSetting objBasePrtStt
                   = m_objPrinterSetting.GetPrinterSetting(iStationIndex);

            try {
                // The checked image joins the station's page-mode buffer; nothing is sent here.
                m_aobjPageMode[iStationIndex].AppendBitmapData(objPageModeImageInfo,
                                                       objBasePrtStt,
                                                       m_objProperties);
            }
            catch (PrinterCommandException pce){
                throw new PosControlException(pce.Message,(ErrorCode)pce.GetErrorCode(),
									pce.GetErrorCodeExtended());
            }
            catch (IllegalParameterException ipe){
                throw new PosControlException(ipe.Message,(ErrorCode)(-1),ipe);
            }
        }

        /// <summary>
        /// Prints the bitmap data in page mode, from file.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="strFileName">filename</param>
        /// <param name="iWidthDots">width</param>
        /// <param name="iAlignmentDots">alignment</param>
        /// <remarks>Called from PrintImmediate</remarks>
        /// <since>1.4.0</since>
        protected virtual void ExecutePageModePrintFileBitmap(int iStationIndex,
                                                      String strFileName,
                                                      int iWidthDots,
                                                      int iAlignmentDots){
            // The file path passes no bitmap object, and 0 as the bitmap type.
            ExecutePageModePrintBitmap(iStationIndex,CommonPrinterService.ImageDataType.FileName,
                                        strFileName,null,0,iWidthDots,iAlignmentDots);
        }

        /// <summary>
        /// Prints the bitmap data in page mode, from object.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="objBitmap">The class of bitmap in windows library.</param>
        /// <param name="type">The bitmap type.</param>
        /// <param name="iWidthDots">width</param>
        /// <param name="iAlignmentDots">alignment</param>
        /// <remarks>Called from PrintImmediate</remarks>
        /// <since>1.4.0</since>
        protected virtual void ExecutePageModePrintMemoryBitmap(int iStationIndex,
                                                        Bitmap objBitmap,
                                                        PrintBitmapType type,
                                                        int iWidthDots,
                                                        int iAlignmentDots){
            // The memory path passes no file name, so the image comes only from objBitmap.
            ExecutePageModePrintBitmap(iStationIndex,CommonPrinterService.ImageDataType.BitmapObject,
                                        null,objBitmap,type,iWidthDots,iAlignmentDots);
        }

        /// <summary>
        /// Checks whether the width and the alignment values are normal.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="iWidth">width</param>
        /// <param name="iAlignment">alignment</param>
        /// <param name="bSetBitmap">check setting</param>
        /// <since>1.4.0</since>
        protected virtual void CheckBitmapParameter(int iStationIndex,
                                            int iWidth,
                                            int iAlignment,
                                            bool bSetBitmap){

            // width parameter
            if ((iWidth <= 0) && (iWidth != -11)){
                // Width must be positive, or -11, which, being negative, also passes the
                // upper-limit checks below.
                throw new PosControlException("\"width\" parameter is illegal.",
                                                ErrorCode.Illegal,
                                                1004);
            }
            // alignment parameter
            if ((iAlignment < 0) && (iAlignment != -1) &&
                     (iAlignment != -2) && (iAlignment != -3)){
                // Alignment must be zero or more, or exactly -1, -2 or -3.
                throw new PosControlException("\"alignment\" parameter is illegal.",
                                                ErrorCode.Illegal,
                                                1004);
            }
            // slip check (the endorsement font takes any alignment)
            if ((iStationIndex == 1) &&
                (m_objProperties.GetSlpPrintSide() == 2) && (m_bEndorseFont == false)){
                // On slip print side 2 without the endorsement font, only alignments 0 and -1
                // remain allowed.
                if ((iAlignment == -2) || (iAlignment == -3) || (iAlignment > 0)){
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                                        ErrorCode.Illegal,
                                        1004);
                }
            }

            // Set when the image will lie sideways: a rotated bitmap turned 90 degrees, or page
            // mode printing in direction 2 or 4.
            bool bForeishortest =false;
            if((m_aobjRotatePrint[iStationIndex]!=null)
					&& m_aobjRotatePrint[iStationIndex].IsRotateBitmap() 
					&& m_aobjRotatePrint[iStationIndex].IsRotate90()){
				bForeishortest = true;
            }

            if(m_aobjPageMode[iStationIndex] != null && m_aobjPageMode[iStationIndex].IsPageMode()){
                int iPrintDirection = m_objProperties.GetPageModePrintDirection(iStationIndex);
                if(iPrintDirection==4 
                    || iPrintDirection==2){
                    bForeishortest = true;
                }
            }

			// Width and alignment are checked against wLineWidth, which the sideways case below
			// may replace with the maximum page height.
			int wLineWidth = GetLineWidth(iStationIndex, true);
            int wNormalLineWidth = wLineWidth;            

			// A SetBitmap check keeps the normal line width. Otherwise the limit becomes the page
			// height, but the width must still fit the normal line: with a line of 576 and a page
			// height of 1000, width 600 is refused even though it is below 1000.
			if (bForeishortest && (!bSetBitmap)){
                wLineWidth = GetMaxPageHeight(iStationIndex, true);

                if(iWidth> wNormalLineWidth) {
                    throw new PosControlException("\"width\" parameter is illegal.",
                                            ErrorCode.Illegal,
                                            1004);
                }
            }

            // For normal printing on a line of 576 dots, width 576 passes and 577 is refused.
            if (iWidth > wLineWidth){
                throw new PosControlException("\"width\" parameter is illegal.",
                                                ErrorCode.Illegal,
                                                1004);
            }

            // The slip asks the command setter for the slip selected.
            int iSwitchStationIndex = (iStationIndex == 1) ? m_objPrinterSetting.GetSlipSelection() : iStationIndex;
            // A positive alignment is a left margin. It must fit the line, and width plus
            // alignment must fit too; with a 576-dot line, 400 plus 200 is refused. The station's
            // command setter must also produce a margin command for it.
            if (iAlignment > 0){
                if (iAlignment > wLineWidth){
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                                                ErrorCode.Illegal,
                                                1004);
                }
                if (iWidth + iAlignment > wLineWidth)
                {
                    throw new PosControlException("\"width\" parameter is illegal.",
                                                    ErrorCode.Illegal,
                                                    1004);
                }

                // An empty margin command means the margin cannot be set, which is reported with
                // extended code 1003 instead of 1004.
                if (m_aobjCommandSetter[iStationIndex].GetCommandLeftMargin(iAlignment,iSwitchStationIndex).Length == 0){
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                                                    ErrorCode.Illegal,
                                                    1003);
                }
            }
            else if ((iAlignment == -2) || (iAlignment == -3))
            {
                // -2 and -3 need a non-empty alignment command from the setter; -1 and 0 need no
                // further check.
                if (m_aobjCommandSetter[iStationIndex].GetCommandAlignment(iAlignment,iSwitchStationIndex).Length == 0){
                    throw new PosControlException("\"alignment\" parameter is illegal.",
                                                    ErrorCode.Illegal,
                                                    1003);
                }
            }
        }

        /// <summary>
        /// Get image command information.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="iRotateMode">Rotation mode.</param>
        /// <param name="iKeyCode">keycode or undefined value(-1)</param>
        /// <returns>ImageCommandStruct</returns>
        /// <since>1.4.0</since>
        protected virtual ImageCommandStruct GetImageCommandStruct(int iStationIndex,
                                                          int iRotateMode,
                                                          int iKeyCode){

            // iStationIndex is not used here, and the control works from its own state, so
            // SetStationIndex must be called on it first, as both callers do.
            ImageCommandStruct objCommandStruct = m_objImageCommandControl.NextImageCommandStruct(iRotateMode,
                                                                                        iKeyCode);

            return objCommandStruct;
        }

        /// <summary>
        /// Get image data information.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="iRotateMode">Rotation mode.</param>
        /// <returns>GetImageDataStruct</returns>
        /// <since>1.4.0</since>
        protected virtual ImageDataStruct GetImageDataStruct(
                                                int iStationIndex,
                                                int iRotateMode){
            // The version string is compared with "false", and only on that value is
            // CheckInitialized called before the station template is read.
            String UposVersion = com.privato.upos.CommonProperties.GetUposVersion();
			if (UposVersion == "false")
			{
				CheckInitialized();
			}

			// The station template is cloned, so the limits set below apply to this call only and
			// m_aobjImageDataStruct keeps its values.
			ImageDataStruct objDataStruct = (ImageDataStruct)m_aobjImageDataStruct[iStationIndex].Clone();

            // Rotate modes 257 and 258 count as turned; any other mode keeps the template's width
            // and height limits.
            bool bRotateImage = (iRotateMode == 257 ||
                                 iRotateMode == 258);

            int iPrintDpiX = m_objCapStruct.GetPrintDpiX(iStationIndex);
            int iPrintDpiY = m_objCapStruct.GetPrintDpiY(iStationIndex);

            if (bRotateImage)
            {   // 90-degree rotation;width switching.
                // Page height and line width swap roles, so a turned image is limited across by
                // the page height and along by the line width.
                objDataStruct.SetMaxPaperWidth(GetMaxPageHeight(iStationIndex, false));
                objDataStruct.SetMaxPaperHeight(GetLineWidth(iStationIndex, false));

                // When the DPIs differ, their ratio is stored, so 180 by 360 DPI gives 0.5; equal
                // DPIs leave the template's ratio.
                if (iPrintDpiX != iPrintDpiY)
                {   // Difference between 90-degree rotation and DPI of X/Y
                    objDataStruct.SetDPIRatio((float)iPrintDpiX /
                                              (float)iPrintDpiY);
                }

            }

			return objDataStruct;
		}

        /// <summary>
        /// To adjust image information.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="iRotateMode">Rotation mode.</param>
        /// <param name="objCommandStruct">Image command information</param>
        /// <param name="objDataStruct">Image data information</param>
		protected virtual void AdjustImageStruct(
			int iStationIndex,
            int iRotateMode,
			ImageCommandStruct objCommandStruct,
			ImageDataStruct objDataStruct)
		{
			// empty method.
		}

        /// <summary>
        /// Sets the specified download image to the printer through NVRAM mode.
        /// </summary>
        /// <param name="iBitmapNumber">bitmap number</param>
        /// <param name="iStationIndex">station index</param>
        /// <param name="strFileName">file name of image</param>
        /// <param name="iWidth">print width</param>
        /// <param name="iAlignment">alignment</param>
        /// <param name="objImageCommandStruct">image command information</param>
        /// <returns>true/false</returns>
        /// <since>1.6.0</since>
        protected virtual bool SetNVRAMDownloadImage(int iBitmapNumber,
                                        int iStationIndex,
                                        string strFileName,
                                        int iWidth,
                                        int iAlignment,
                                        ImageCommandStruct objImageCommandStruct)
        {
            // bRegistableFile is set only when the image has no match in the NV list and a key
            // code was free; only then is it downloaded.
            bool bRegistableFile = false;
            int iKeyCode = 0;

            //Check the existence of a file set the file.
            NVImageStruct objNVImage = new NVImageStruct();
            // Backslashes become forward slashes before the name is stored, so C:\img\a.bmp is
            // recorded as C:/img/a.bmp.
            objNVImage.SetFileName(strFileName.Replace('\\', '/'));

            // A key code is taken only while the list can take a file; otherwise it stays 0, which
            // the code below treats as none.
            if (m_objNVControl.CanRegistoryFile())
            {
                iKeyCode = m_objNVControl.GetNextKeyCode();
            }
            // The key code is placed in the command struct before CheckImage receives that struct.
            objImageCommandStruct.SetKeyCode(iKeyCode);

            byte[] abySetData = null;
            // Rotate mode 1 is used for a downloaded image, so GetImageDataStruct applies no axis
            // swap or DPI ratio.
            ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex,
                                                  1);
            AdjustImageStruct(iStationIndex, 1,
                              objImageCommandStruct, objDataStruct);

            try
            {
                // After CheckImage builds the download command, the image size, color count and
                // reduce mode from objDataStruct are copied into the NV record with the checksum
                // that m_aobjSetBitmap returns.
                abySetData = m_aobjSetBitmap[iStationIndex].CheckImage(
                                                                iBitmapNumber,
                                                                strFileName,
                                                                iWidth,
                                                                iAlignment,
                                                                objDataStruct,
                                                                objImageCommandStruct);

                objNVImage.SetImageHeight(objDataStruct.GetOrgImageHeight());
                objNVImage.SetImageWidth(objDataStruct.GetOrgImageWidth());
                objNVImage.SetPrintingDPI(m_objCapStruct.GetPrintDpiX(iStationIndex));
                objNVImage.SetUsedColor(objDataStruct.GetColor().Length);
                objNVImage.SetReducingColorType(objDataStruct.GetReduceMode());
                objNVImage.SetKeyCode(iKeyCode);
                objNVImage.SetCheckSum(m_aobjSetBitmap[iStationIndex].GetCheckSum());
                objNVImage.SetAlignment(iAlignment);

                // A result other than -1 is the key code of an entry already stored, which is
                // reused without downloading; with next key 5 and a match stored under key 3, key
                // 3 is used and key 5 is not registered.
                int iKeyCodeResult = m_objNVControl.CheckRegistoryFile(objNVImage);

                //When there is data for the taken key code, the key code of the replacement
                //retained data is done.
                if (iKeyCodeResult != -1)
                {
                    iKeyCode = iKeyCodeResult;
                }
                else
                {
                    //The key code can not be allocated.
                    if (iKeyCode == 0)
                    {
                        // With no match and no free key code the image cannot be stored, so false
                        // is returned before anything is sent.
                        return false;
                    }
                    bRegistableFile = true;
                }
            }
            catch (PrinterImageException pie)
            {
                // Image errors keep their codes, and IllegalParameterException maps to -1 with
                // extended code 0.
                throw new PosControlException(pie.GetMessage(),
                                   (ErrorCode)pie.GetErrorCode(),
                                               pie.GetErrorCodeExtended(), pie);
            }
            catch (IllegalParameterException iae)
            {
                throw new PosControlException(iae.GetMessage(),
                                                (ErrorCode)(-1), 0, iae);
            }

            // Only a new image is downloaded. The size check first brings the printer's NV images
            // in line with the list and then asks for free space; if it fails, nothing is sent or
            // registered.
            if (bRegistableFile)
            {
                //Check the download capacity.
                if (!CheckNVRAMDownloadSize(iStationIndex,
                                            objImageCommandStruct.GetImageWidth(),
                                            objImageCommandStruct.GetImageHeight(),
                                            objDataStruct.GetColor().Length,true))
                {
                    return false;
                }
                //Send the data.
                SendOutputCommand(abySetData, true, true, 10000);

                //Set a file to the management list.
                m_objNVControl.RegistoryFile(objNVImage);

                //Information of the log file is saved.
                m_objNVControl.SetRegistorCommand(abySetData);
            }

            // The key code, new or reused, is bound to the bitmap number and reported by a
            // DirectIO event that carries it; the statistic counts only actual downloads.
            if (iKeyCode != 0)
            {
                try
                {
                    objImageCommandStruct.SetKeyCode(iKeyCode);
                    m_aobjSetBitmap[iStationIndex].SetSetBitmap(iBitmapNumber,
                                                            objImageCommandStruct);

                    DirectIOEventArgs objDirectIOEventArgs = new DirectIOEventArgs(
															110,
															3,
															iKeyCode);
                    QueueEvent(objDirectIOEventArgs);

                    if(bRegistableFile){
                    	m_objServiceHelper.CountData(2007,1);
                    }
                }
                catch (PrinterImageException pie)
                {
                    // On this step an image error is passed on with its error code only, without
                    // the extended code.
                    throw new PosControlException(pie.GetMessage(),(ErrorCode)pie.GetErrorCode());
                }
                catch (IllegalParameterException iae)
                {
                    throw new PosControlException(iae.GetMessage(),
                                                  (ErrorCode)(-1), 0, iae);
                }
            }

            // true is returned for a reused entry as well as for a fresh download.
            return true;
        }

        /// <summary>
        /// Checks the spare capacity in the NVRAM before downloading an image.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
        /// <param name="iWidth">width of image</param>
        /// <param name="iHeight">height of image</param>
        /// <param name="iColor">Number of colors of the image</param>
        /// <param name="bMatching">Whether will be updated NV image</param>
        /// <returns>check result</returns>
        /// <remarks>Called from SetNVRAMDownloadImage with
        /// bMatching argument true only.</remarks>
        /// <since>1.6.0</since>
        protected virtual bool CheckNVRAMDownloadSize(int iStationIndex,
                                            int iWidth,
                                            int iHeight,
                                            int iColor,
                                            bool bMatching){

            // With bMatching, MatchingNVImage runs first, so the free-space query is sent after
            // that exchange with the printer.
            if (bMatching){
                MatchingNVImage(iStationIndex);
            }

            return CheckNVRAMDownloadSize(iWidth,iHeight,iColor);
        }

        /// <summary>
        /// Update NV image on the printer.
        /// </summary>
        /// <param name="iStationIndex">station index</param>
		protected virtual void MatchingNVImage(int iStationIndex){

			byte[] abyCommand = {(byte)0x1D,(byte)0x28,(byte)0x4C,(byte)4,0,
                            (byte)0x30,(byte)0x40,(byte)0x4B,(byte)0x43};
					// GS "(" "L" 0x04 0x00 0x30 @ K C

            byte[] abyNVQuery = {6};
            // msData collects the payload of every reply until the last block arrives.
            MemoryStream msData = new MemoryStream();
			bool bFinished = false;
            // The reply field is cleared before the request, so a reply left from earlier cannot
            // end the wait.
            m_abyResponseData = null;

			try{
				// For the slip, form control mode 6 is set before the state check, as
				// SetVRAMDownloadImage also does.
				if (iStationIndex == 1){
					m_objConfirmState.SetFormControlMode(6);
				}
				// A printer that runs its commands off line is checked as a whole.
				m_objConfirmState.ConfirmCondition(m_bOfflineCommandExecute ? -1 : iStationIndex);
			}
			catch (IllegalParameterException ipe){
				throw new PosControlException(ipe.GetMessage(),
						(ErrorCode)(-1),0, ipe);
			}
			catch (PrinterStateException pse){
				throw m_objUPOSExceptionCreator.CreatePosControlException(
													pse, false);
			}

            // The async thread is told an immediate request is under way before the send, and
            // released in finally even if sending throws.
            m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);

			object objLock = new object();

			try
			{
				SendOutputCommand(abyCommand, 1,
								  true, true);
			}
			finally
			{
				m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
			}
			//Process to get final data.
			while(!bFinished){
                // wait for recieving.
                lock (objLock)
                {
					// m_abyResponseData is filled from outside this method, and objLock is local,
					// so nothing pulses it. The loop therefore polls every 50 ms and checks the
					// offline state each round; a reply that does not come within the transmit
					// timeout leaves the buffer null, which is refused below.
					long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + m_lXmlTransmitTimeout;
					while (m_abyResponseData == null
						&& DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond < lEnd)
					{
                        try
					    {
                            m_objConfirmState.ConfirmOffline();
						}
						catch (PrinterStateException pse){
							throw m_objUPOSExceptionCreator.CreatePosControlException(
																pse, false);
						}
                        try{
                            Monitor.Wait(objLock,50);
                        }catch(ThreadInterruptedException e1){};
                    }
                }

                // A reply needs at least 4 bytes, and the count left after the first three and the
                // last byte must be even; a 7-byte reply leaves 3, so it is refused as no
                // response.
                if ((m_abyResponseData == null)
                    || m_abyResponseData.Length < 4
					|| ((m_abyResponseData.Length-4) % 2) != 0)
                {
                    throw new PosControlException("No response from the device.", ErrorCode.Failure);
                }

                // The payload starts at index 3 and leaves off the last byte, so an 8-byte reply
                // adds bytes 3 to 6.
                msData.Write(m_abyResponseData, 3, m_abyResponseData.Length-4);
				// Any other value in byte 2 leaves bFinished false, and the loop waits for another
				// block.
				if (m_abyResponseData[2] == 0x40)
				{   //Completion.
					bFinished = true;
				}
                // The buffer is cleared before abyNVQuery is sent, so the next round waits for a
                // new reply; the query is sent after the last block too.
                m_abyResponseData  = null;
				SendOutputCommand(abyNVQuery, 1,
								true, false);
            }

            //Check registration
            CheckNVImage objCheckNVImage = new CheckNVImage();
			// The gathered payload, with the logical name and NVRAM level, is turned into a
			// setting command; null or empty means nothing has to be sent.
			byte[] abySetData
				= objCheckNVImage.GetNVImageSetting(m_strLogicalName,
                                    msData.ToArray(),m_iXmlNVRAMLevel);

			if (abySetData == null || abySetData.Length == 0)
			{
				return;
			}

            //Send the data.
			SendOutputCommand(abySetData, true, true,10000);
		}

        /// <summary>
        /// Checks the spare capacity in the NVRAM before downloading an image.
        /// </summary>
        /// <param name="iWidth">width</param>
        /// <param name="iHeight">height</param>
        /// <param name="iColor">Number of colors</param>
        /// <returns>check result</returns>
        /// <remarks>Called by
        /// InstructionRefreshImage.UnreceivedInstructionRefresh() and
        /// InstructionSetBitmap.UnreceivedInstructionSetBitmap()</remarks>
        /// <since>1.6.0</since>
		protected virtual bool CheckNVRAMDownloadSize(
							int iWidth,int iHeight,int iColor){

			byte[] abyGetNV = {(byte)0x1D,(byte)0x28,(byte)0x4C,(byte)2,0,
                            (byte)0x30,(byte)0x03};
					// GS "(" "L" 0x02 0x00 0x30 0x03
					//Request the space of quote for NVROM.
			m_iDownloadFreeSize = -1;

			object objLock = new object();

			// -1 in m_iDownloadFreeSize stands for no answer yet, so it is reset before the
			// request; unlike MatchingNVImage, no immediate-request wait wraps this send.
			SendOutputCommand(abyGetNV, 1, true, true);

            lock (objLock)
            {
				// m_iDownloadFreeSize is reset to -1 before the request, and the reply sets it
				// from outside this method. The loop polls until that happens and throws through
				// ConfirmOffline if the printer drops offline, or when no reply comes within the
				// transmit timeout.
				long lEnd = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + m_lXmlTransmitTimeout;
				while (m_iDownloadFreeSize == -1)
				{
					if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond >= lEnd)
					{
						throw new PosControlException("No response from the device.", ErrorCode.Failure);
					}
					try
					{
						m_objConfirmState.ConfirmOffline();
					}
					catch (PrinterStateException pse){
						throw m_objUPOSExceptionCreator.CreatePosControlException(
															pse, false);
					}

                    try
                    {
                        // 500000 ticks are 50 ms, so the deadline and the offline state are
                        // checked about 20 times a second.
                        Monitor.Wait(objLock, new TimeSpan(500000));
                    }
                    catch (ThreadInterruptedException e1) { };
                }
            }
			// The free size from the reply is passed on together with the image size and color
			// count.
			return CheckGraphDownloadSize(iWidth,
                iHeight,iColor,
                m_iDownloadFreeSize);
		}

        /// <summary>
        /// Check the size of download.
        /// </summary>
        /// <param name="iWidth">width</param>
        /// <param name="iHeight">height</param>
        /// <param name="iColor">Number of colors</param>
        /// <param name="iDownloadFreeSize">free size of download</param>
        /// <returns>check result</returns>
        /// <since>1.6.0</since>
		protected virtual bool CheckGraphDownloadSize(int iWidth,
            int iHeight,int iColor,int iDownloadFreeSize){

            // The base check returns false for any size, so when it is not overridden,
            // SetNVRAMDownloadImage returns false before downloading a new image.
            return false;
        }
        /// <summary>
        /// Sets the specified download image to the printer through VRAM mode.
        /// </summary>
        /// <param name="iBitmapNumber">bitmap number</param>
        /// <param name="iStationIndex">station index</param>
        /// <param name="strFileName">file name of image</param>
        /// <param name="iWidth">print width</param>
        /// <param name="iAlignment">alignment</param>
        /// <param name="objImageCommandStruct">image command information</param>
        /// <returns>check result</returns>
        /// <since>1.4.0</since>
        protected virtual bool SetVRAMDownloadImage(int iBitmapNumber,
                                        int iStationIndex,
                                        string strFileName,
                                        int iWidth,
                                        int iAlignment,
                                        ImageCommandStruct objImageCommandStruct)
        {
            // A download goes ahead when no bitmap number is recorded (-1) or when the same number
            // is replaced. With number 2 recorded, a request for 2 gives iRedrawBitNumber 2 and
            // clears the record, while a request for 3 returns false.
            int iRedrawBitNumber = 0;
            if ((m_objImageCommandControl.GetDownloadBitmapNo() == -1) ||
                (iBitmapNumber == m_objImageCommandControl.GetDownloadBitmapNo()))
            {
                iRedrawBitNumber = m_objImageCommandControl.GetDownloadBitmapNo();
                // The record is cleared during the download and put back on the size and send
                // failure paths below.
                m_objImageCommandControl.SetDownloadBitmapNo(-1);
            }
            else
            {
                return false;
            }

            byte[] abySetData = null;
            ByteArray objByteArray = new ByteArray();
            ImageDataStruct objDataStruct = GetImageDataStruct(iStationIndex,
                                                  1);
            AdjustImageStruct(iStationIndex, 1,
                              objImageCommandStruct, objDataStruct);

            try
            {
                // The setting-sheet select command for the station is fetched first and placed in
                // front of the image data, so both go out in one send.
                byte[] abySelectSetting
                    = m_aobjCommandSetter[iStationIndex].GetCommandSelectSettingSheet(
                                                        iStationIndex);
                abySetData = m_aobjSetBitmap[iStationIndex].CheckImage(
                                                                iBitmapNumber,
                                                                strFileName,
                                                                iWidth,
                                                                iAlignment,
                                                                objDataStruct,
                                                                objImageCommandStruct);
                // No image data means there is nothing to download, and false is returned.
                if ((abySetData == null) || (abySetData.Length == 0))
                {
                    return false;
                }

                //Setting of the setting sheet is set.
                objByteArray.Append(abySelectSetting);
                objByteArray.Append(abySetData);

                abySetData = objByteArray.GetBytes();
            }
            catch (PrinterImageException pie)
            {
                throw new PosControlException(pie.GetMessage(),
                                              (ErrorCode)pie.GetErrorCode(),
                                              pie.GetErrorCodeExtended(), pie);
            }
            catch (IllegalParameterException iae)
            {
                // Here IllegalParameterException keeps its own error code instead of -1.
                throw new PosControlException(iae.GetMessage(),
                                               (ErrorCode)iae.GetErrorCode());
            }

            try
            {
                //Processing by communication control byte FIRM.
                if (iStationIndex == 1)
                {
                    m_objConfirmState.SetFormControlMode(6);
                }
                // Unlike MatchingNVImage, the state is always checked for the station itself.
                m_objConfirmState.ConfirmCondition(iStationIndex);

            }
            catch (IllegalParameterException ipe)
            {
                throw new PosControlException(ipe.GetMessage(),
                                                (ErrorCode)(-1), 0, ipe);
            }
            catch (PrinterStateException pse)
            {
                throw m_objUPOSExceptionCreator.CreatePosControlException(pse, false);
            }

            // Space is checked against the control's download memory size. When it is too small,
            // the earlier number is restored unless it was -1, and false is returned.
            if (!CheckVRAMDownloadSize(objImageCommandStruct.GetImageWidth(),
                objImageCommandStruct.GetImageHeight(),
                objDataStruct.GetColor().Length,
                m_objImageCommandControl.GetDownloadMemorySize()))
            {
                if (iRedrawBitNumber != -1)
                {
                    m_objImageCommandControl.SetDownloadBitmapNo(iRedrawBitNumber);
                }
                return false;
            }

            try
            {
                //Send the data.
                m_objAsyncThread.WaitImmediateRequest(true, m_lXmlTransmitTimeout);
                // The immediate-request wait is released in finally even if the send throws; the
                // catch below then restores the earlier number and throws again.
                try
                {
                    SendOutputCommand(abySetData, true, true);
                }
                finally
                {
                    m_objAsyncThread.WaitImmediateRequest(false, m_lXmlTransmitTimeout);
                }
            }
            catch (PosControlException pce)
            {
                if (iRedrawBitNumber != -1)
                {
                    m_objImageCommandControl.SetDownloadBitmapNo(iRedrawBitNumber);
                }
                throw pce;
            }

            try
            {
                // Errors from recording the bitmap are ignored, and the download still counts as
                // done.
                m_aobjSetBitmap[iStationIndex].SetSetBitmap(iBitmapNumber, objImageCommandStruct);
            }
            catch (PrinterImageException)
            {
            }
            catch (IllegalParameterException)
            {
            }

            // The new number is recorded, so a later download may only replace this same number
            // until the record is cleared.
            m_objImageCommandControl.SetDownloadBitmapNo(iBitmapNumber);

            // A DirectIO event with values 110, 2 and 0 is queued once the download has been sent.
            DirectIOEventArgs objDirectIOEventArgs = new DirectIOEventArgs(
                                                    110,
                                                    2,
                                                    0);
            QueueEvent(objDirectIOEventArgs);

            return true;
        }
        /// <summary>
        /// Check Memory for specified image.
        /// </summary>
        /// <param name="iWidth">image width</param>
        /// <param name="iHeight">image height</param>
        /// <param name="iColor">color count.</param>
        /// <param name="iDownloadSize">memory size</param>
        /// <returns>check result</returns>
        /// <since>1.6.0</since>
		protected virtual bool CheckVRAMDownloadSize(int iWidth,
            int iHeight,int iColor,int iDownloadSize){

            // Both sides round up to whole groups of 8 dots: width 100 and height 50 give 13 * 7 =
            // 91 bytes, which must not exceed iDownloadSize.
            int iWidthByte = (iWidth + 7)/8;
            int iHeightByte = (iHeight + 7)/8;
            int iImageSize = iWidthByte*iHeightByte;

            if (iImageSize > iDownloadSize)
                return false;

            return true;
        }
        #endregion

    }
}
