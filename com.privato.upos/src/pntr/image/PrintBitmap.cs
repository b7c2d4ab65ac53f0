/*
 * Turns one image into printer bytes by a single path. A file name or an in-memory Bitmap is first
 * loaded into one shared check object, which GetCheckImageFile creates on first use. ReduceImage
 * then scales, reduces and optionally turns the loaded image into one or two bit planes and writes
 * the resulting sizes into both structs. CreateImageCommand encodes those planes with the command
 * class the factory gives, splitting tall images into parts. The loaded image stays in the shared
 * object until ClearImageData, and the static helpers are also called by SetBitmap with its own
 * check object.
 */
using System;
using System.Drawing;
using System.IO;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Makes the printer command of a bitmap (PrintBitmap, PrintMemoryBitmap): the image is read
    /// and checked by the file check class, scaled to the requested width in dots (divided by the
    /// command's scale), reduced to the printed colours and given to the image command class of
    /// the command type (ImageCommandFactory); column commands take the image in 8-dot bands.
    /// Rotations 90 and 180 turn the image; for rotated (sideways) and page mode printing the
    /// unturned image's command is kept with its size.
    /// </summary>
    public class PrintBitmap : BasePrintBitmap
    {
        protected ImageClassNameStruct m_objClassNameStruct = new ImageClassNameStruct();
        /// <summary>
        /// Created by GetCheckImageFile and reused afterwards. CreateCommand reads this field
        /// directly, so it depends on GetImageCommand or GetMemoryBitmapImageCommand having loaded
        /// an image first.
        /// </summary>
        protected BaseCheckImageFile m_objCheckImageFile = null;
        /// <summary>
        /// Reset to null at the start of every CreateCommand and filled only for 90-degree
        /// rotations, so it always describes the most recent command made.
        /// </summary>
        protected SidewayPrintImageStruct m_objSidewayPrintImageStruct = null;
        /// <summary>
        /// Written only by CheckPageModeImage and kept until that method is called again.
        /// </summary>
        protected PageModeImageStruct m_objPageModeImageStruct = null;

        public virtual void SetClassNameStruct(ImageClassNameStruct classNameStruct)
        {
            m_objClassNameStruct = (classNameStruct == null) ? new ImageClassNameStruct() : classNameStruct;
        }

        public virtual SidewayPrintImageStruct GetSidewayPrintImageStruct()
        {
            return m_objSidewayPrintImageStruct;
        }

        public virtual PageModeImageStruct GetPageModeImageStruct()
        {
            return m_objPageModeImageStruct;
        }

        public virtual void ClearImageData()
        {
            // Before the first image is loaded there is no check object, so there is nothing to
            // clear.
            if (m_objCheckImageFile != null)
            {
                m_objCheckImageFile.Clear();
            }
        }

        public virtual byte[] GetImageCommand(string strFileName, int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct)
        {
            GetCheckImageFile().CheckFile(strFileName);
            return CreateCommand(iWidth, iAlignment, iRotateMode, imageDataStruct, imageCommandStruct);
        }

        public virtual byte[] GetMemoryBitmapImageCommand(Bitmap objBitmap, Opos.PointOfService.PrintBitmapType type, int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct)
        {
            GetCheckImageFile().SetBitmapData(objBitmap, type);
            return CreateCommand(iWidth, iAlignment, iRotateMode, imageDataStruct, imageCommandStruct);
        }

        /// <summary>
        /// The page mode command of the image: placed at the alignment in the print area and no
        /// wider or higher than the area in the print direction (2 and 4 turn the area).
        /// </summary>
        public virtual void CheckPageModeImage(CommonPrinterService.ImageDataType eImageDataType, string strFileName, Bitmap objBitmap, Opos.PointOfService.PrintBitmapType type, int iWidth, int iAlignment, int iDirection, Size objPageModeSize, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct)
        {
            if (eImageDataType == CommonPrinterService.ImageDataType.FileName)
            {
                GetCheckImageFile().CheckFile(strFileName);
            }
            else
            {
                GetCheckImageFile().SetBitmapData(objBitmap, type);
            }
            // These two directions print across the area, so its sides swap. For example, a 512 by
            // 200 area gives the image 200 dots of width and 512 of height.
            bool bTurned = (iDirection == ImageConst.IMG_DIRECTION_BOTTOM_TO_TOP || iDirection == ImageConst.IMG_DIRECTION_TOP_TO_BOTTOM);
            int iAreaWidth = bTurned ? objPageModeSize.Height : objPageModeSize.Width;
            int iAreaHeight = bTurned ? objPageModeSize.Width : objPageModeSize.Height;
            // The caller's struct keeps this area width afterwards. ReduceImage's width check
            // therefore measures the image against the area, not the paper.
            imageDataStruct.SetMaxPaperWidth(iAreaWidth);
            // The image is always reduced unturned; the print direction is handled only by the
            // width and height swap above.
            byte[][][] aabyPlanes = ReduceImage(m_objCheckImageFile, iWidth, ImageConst.IMG_ROTATE_NORMAL, imageDataStruct, imageCommandStruct);
            // ReduceImage checks only width, so height is checked here in dots. For example, 100
            // rows at height scale 2 give 200 dots, which fails in an area 180 high.
            if (imageDataStruct.GetImageHeight() * imageCommandStruct.GetHeightScale() > iAreaHeight)
            {
                throw new PrinterImageException(ImageConst.POS_E_EXTENDED, ImageConst.POS_EPTR_TOOBIG, "The bitmap is higher than the print area.");
            }
            // This temporary struct collects the command type, sizes, feed and printing command,
            // which ToPageModeImageStruct then copies.
            SidewayPrintImageStruct objStruct = new SidewayPrintImageStruct();
            CreateImageCommand(aabyPlanes, imageCommandStruct, iAlignment, iAreaWidth, objStruct);
            m_objPageModeImageStruct = ToPageModeImageStruct(objStruct);
        }

        protected virtual BaseCheckImageFile GetCheckImageFile()
        {
            if (m_objCheckImageFile == null)
            {
                m_objCheckImageFile = CreateCheckImageFile(m_objClassNameStruct);
            }
            return m_objCheckImageFile;
        }

        /// <summary>Command of the image read: turned by the rotation, sideways struct of the unturned one.</summary>
        protected virtual byte[] CreateCommand(int iWidth, int iAlignment, int iRotateMode, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct)
        {
            bool bSideway = (iRotateMode == ImageConst.IMG_ROTATE_RIGHT90 || iRotateMode == ImageConst.IMG_ROTATE_LEFT90);
            // Cleared first, so a struct left by an earlier rotated call does not survive into a
            // normal one.
            m_objSidewayPrintImageStruct = null;
            if (bSideway)
            {
                // Rotated printing turns the page; the image goes in as it is, without alignment.
                ImageDataStruct objSidewayData = (ImageDataStruct)imageDataStruct.Clone();
                // The loaded image is reduced twice: here unturned, and again turned below. The
                // data sizes of this pass go to the clone. The shared command struct is
                // overwritten by the second pass, so it ends up holding the turned sizes.
                byte[][][] aabySideway = ReduceImage(m_objCheckImageFile, iWidth, ImageConst.IMG_ROTATE_NORMAL, objSidewayData, imageCommandStruct);
                m_objSidewayPrintImageStruct = new SidewayPrintImageStruct();
                // The sideways command is always left-aligned across the full paper width.
                CreateImageCommand(aabySideway, imageCommandStruct, ImageConst.IMG_ALIGNMENT_LEFT, objSidewayData.GetMaxPaperWidth(), m_objSidewayPrintImageStruct);
            }
            // The turned (or only) pass; its planes alone produce the returned bytes.
            byte[][][] aabyPlanes = ReduceImage(m_objCheckImageFile, iWidth, iRotateMode, imageDataStruct, imageCommandStruct);
            return CreateImageCommand(aabyPlanes, imageCommandStruct, iAlignment, imageDataStruct.GetMaxPaperWidth(), null);
        }

        /// <summary>The file check class the names give; the common one when none is named.</summary>
        public static BaseCheckImageFile CreateCheckImageFile(ImageClassNameStruct objNames)
        {
            string strName = (objNames == null) ? "" : objNames.GetCheckImageFileClassName();
            if (strName.Length == 0)
            {
                return new CheckImageFile();
            }
            string strAssem = objNames.GetCheckImageFileClassAssemName();
            // Type.GetType with throwOnError true throws if the type is not found.
            // Activator.CreateInstance then needs a public parameterless constructor on that type.
            return (BaseCheckImageFile)Activator.CreateInstance(Type.GetType((strAssem.Length == 0) ? strName : strName + "," + strAssem, true));
        }

        /// <summary>The image command class of the command type, by the command factory the names give.</summary>
        public static BaseImageCommand10 CreateImageCommandClass(ImageClassNameStruct objNames, int iCommandType)
        {
            string strName = (objNames == null) ? "" : objNames.GetCommandFactoryClassName();
            ImageCommandFactory objFactory;
            if (strName.Length == 0)
            {
                objFactory = new ImageCommandFactory();
            }
            else
            {
                string strAssem = objNames.GetCommandFactoryClassAssemName();
                objFactory = (ImageCommandFactory)Activator.CreateInstance(Type.GetType((strAssem.Length == 0) ? strName : strName + "," + strAssem, true));
            }
            // If the factory has no class for the type, the result is a PrinterImageException with
            // the illegal result code.
            BaseImageCommand10 objCommand = objFactory.Create(iCommandType);
            if (objCommand == null)
            {
                throw new PrinterImageException(ImageConst.POS_E_ILLEGAL, 1004, "The image command is not supported: " + iCommandType);
            }
            return objCommand;
        }

        /// <summary>
        /// Scales (iWidth dots wide, the image's own width for IMG_SIZE_ASIS; the command's scale
        /// is taken off), turns and reduces the image read. The sizes go to both structs; an
        /// image wider than the paper is too big.
        /// </summary>
        public static byte[][][] ReduceImage(BaseCheckImageFile objCheck, int iWidth, int iRotateMode, ImageDataStruct objData, ImageCommandStruct objCommand)
        {
            // Scales below 1 count as 1, so a zero scale never divides the width.
            int iWidthScale = Math.Max(1, objCommand.GetWidthScale());
            int iHeightScale = Math.Max(1, objCommand.GetHeightScale());
            // This runs at the start of every pass, so one loaded image can be reduced more than
            // once, as CreateCommand does.
            objCheck.ResetImageInfo();
            objData.SetOrgImageWidth(objCheck.GetWidth());
            objData.SetOrgImageHeight(objCheck.GetHeight());
            // For example, a requested width of 400 at width scale 2 gives 200 pixels, which print
            // 400 dots wide. IMG_SIZE_ASIS keeps the loaded width, but the paper check below still
            // multiplies it by the scale.
            int iDots = (iWidth == ImageConst.IMG_SIZE_ASIS) ? objCheck.GetWidth() : iWidth / iWidthScale;
            // A result below 1 pixel fails. A max paper width of 0 skips the width test. For
            // example, 200 pixels at scale 2 make 400 dots, which fails on 384-dot paper.
            if (iDots < 1 || (objData.GetMaxPaperWidth() > 0 && iDots * iWidthScale > objData.GetMaxPaperWidth()))
            {
                throw new PrinterImageException(ImageConst.POS_E_EXTENDED, ImageConst.POS_EPTR_TOOBIG, "The bitmap is too big to print.");
            }
            // For example, a DPI ratio of 1.0 with width scale 2 and height scale 1 gives a ratio
            // of 2.0 for the conversion.
            float fRatio = objData.GetDPIRatio() * iWidthScale / iHeightScale;
            objCheck.ConvImageToPixels(iDots, fRatio);
            objCheck.ReduceColor(objData.GetColor(), objData.GetReduceMode());
            byte[][] abyPrimary = objCheck.GetPrimaryColorData();
            // When this plane is null, every later step here and in CreateImageCommand carries the
            // null through instead of converting it.
            byte[][] abyCustom = objCheck.GetCostom1ColorData();
            int iPixelWidth = objCheck.GetWidth();
            int iPixelHeight = objCheck.GetHeight();
            // A 180-degree turn keeps the width and height unchanged.
            if (iRotateMode == ImageConst.IMG_ROTATE_ROTATE180)
            {
                abyPrimary = ConvertImageArray.ConvRotate180WithinMargin(abyPrimary, iPixelWidth, 0);
                abyCustom = (abyCustom == null) ? null : ConvertImageArray.ConvRotate180WithinMargin(abyCustom, iPixelWidth, 0);
            }
            else if (iRotateMode == ImageConst.IMG_ROTATE_RIGHT90 || iRotateMode == ImageConst.IMG_ROTATE_LEFT90)
            {
                bool bRight = (iRotateMode == ImageConst.IMG_ROTATE_RIGHT90);
                abyPrimary = Turn90(abyPrimary, iPixelWidth, iPixelHeight, bRight);
                abyCustom = (abyCustom == null) ? null : Turn90(abyCustom, iPixelWidth, iPixelHeight, bRight);
                // Width and height swap only after both planes are turned, because Turn90 needs
                // the unturned sizes.
                int iSwap = iPixelWidth;
                iPixelWidth = iPixelHeight;
                iPixelHeight = iSwap;
                // The paper is checked again because the new width is the old height. For example,
                // a 100 by 300 image becomes 300 pixels wide.
                if (objData.GetMaxPaperWidth() > 0 && iPixelWidth * iWidthScale > objData.GetMaxPaperWidth())
                {
                    throw new PrinterImageException(ImageConst.POS_E_EXTENDED, ImageConst.POS_EPTR_TOOBIG, "The bitmap is too big to print.");
                }
            }
            // CreateImageCommand later takes the width from the command struct, not from the
            // planes, so these setters must run before it.
            objData.SetImageWidth(iPixelWidth);
            objData.SetImageHeight(iPixelHeight);
            objCommand.SetImageWidth(iPixelWidth);
            objCommand.SetImageHeight(iPixelHeight);
            return new byte[][][] { abyPrimary, abyCustom };
        }

        /// <summary>Rows of bits turned 90 degrees clockwise (bRight) or anticlockwise.</summary>
        protected static byte[][] Turn90(byte[][] abyRows, int iWidth, int iHeight, bool bRight)
        {
            // The result has one row per source column, with (height+7)/8 bytes per row. For
            // example, a 10 wide, 12 high image gives 10 rows of 2 bytes each.
            byte[][] abyResult = new byte[iWidth][];
            for (int y = 0; y < iWidth; y++)
            {
                abyResult[y] = new byte[(iHeight + 7) / 8];
            }
            for (int y = 0; y < iHeight; y++)
            {
                for (int x = 0; x < iWidth; x++)
                {
                    // Bits are read most significant first within byte x/8. Only set bits are
                    // copied, because the new rows start as all zeros.
                    if ((abyRows[y][x / 8] & (0x80 >> (x % 8))) == 0)
                    {
                        continue;
                    }
                    // Clockwise, the pixel at (x, y) moves to row x, column height-1-y.
                    // Anticlockwise, it moves to row width-1-x, column y. In a 10 by 12 image, the
                    // pixel at x 0, y 0 lands at row 0, column 11 clockwise, and at row 9, column
                    // 0 anticlockwise.
                    int iNewX = bRight ? (iHeight - 1 - y) : y;
                    int iNewY = bRight ? x : (iWidth - 1 - x);
                    abyResult[iNewY][iNewX / 8] |= (byte)(0x80 >> (iNewX % 8));
                }
            }
            return abyResult;
        }

        /// <summary>
        /// The image command of the command type for the planes, placed at the alignment on the
        /// paper width (left -1, centre -2, right -3, or dots from the left). Column commands get
        /// the planes in 8-dot bands; a command higher than the command struct allows is split.
        /// </summary>
        public virtual byte[] CreateImageCommand(byte[][][] aabyPlanes, ImageCommandStruct objCommand, int iAlignment, int iPaperWidth, SidewayPrintImageStruct objSideway)
        {
            int iType = objCommand.GetCommandType();
            BaseImageCommand10 objImageCommand = CreateImageCommandClass(m_objClassNameStruct, iType);
            int iPixelWidth = objCommand.GetImageWidth();
            // The dot width is the printed width used for alignment. For example, 200 pixels at
            // scale 2 give 400 dots.
            int iDotWidth = iPixelWidth * Math.Max(1, objCommand.GetWidthScale());
            int iPosition = 0;
            switch (iAlignment)
            {
                case ImageConst.IMG_ALIGNMENT_LEFT:
                    break;
                case ImageConst.IMG_ALIGNMENT_CENTER:
                    // For example, 512-dot paper and a 400-dot image give position 56. An image
                    // wider than the paper stays at 0.
                    iPosition = Math.Max(0, (iPaperWidth - iDotWidth) / 2);
                    break;
                case ImageConst.IMG_ALIGNMENT_RIGHT:
                    iPosition = Math.Max(0, iPaperWidth - iDotWidth);
                    break;
                default:
                    // Any other value is a position in dots, and negative values become 0.
                    iPosition = Math.Max(0, iAlignment);
                    break;
            }
            objImageCommand.SetHorizontalPosition(iPosition);
            // Positioning is turned on only for a non-zero position, so left alignment adds none.
            objImageCommand.SetAlignmentEnable(iPosition != 0);

            bool bColumn = (iType & ImageConst.IMG_CMD_CLM) != 0;
            bool bDownload = (iType & ImageConst.IMG_CMD_DL) != 0;
            int iMaxHeight = objCommand.GetMaxCommandHeight();
            int iRows = aabyPlanes[0].Length;
            // A part is the whole image for download types, for no limit, or for a limit at least
            // as tall as the image. Column types round the limit down to a multiple of 8, with a
            // minimum of 8. For example, a limit of 20 on 50 rows gives parts of 16, 16, 16 and 2
            // rows.
            int iPart = (bDownload || iMaxHeight <= 0 || iMaxHeight >= iRows) ? iRows : (bColumn ? Math.Max(8, iMaxHeight / 8 * 8) : iMaxHeight);
            MemoryStream objOutput = new MemoryStream();
            int iTotalHeight = 0;
            for (int iStart = 0; iStart < iRows; iStart += iPart)
            {
                // Only the last part can be shorter than iPart.
                int iCount = Math.Min(iPart, iRows - iStart);
                byte[][] abyPrimary = Slice(aabyPlanes[0], iStart, iCount);
                byte[][] abyCustom = (aabyPlanes[1] == null) ? null : Slice(aabyPlanes[1], iStart, iCount);
                if (bColumn)
                {
                    // Each part is converted into column layout on its own, using the part's own
                    // row count.
                    abyPrimary = ConvertImageArray.ConvRasterToColumn(abyPrimary, iPixelWidth, iCount);
                    abyCustom = (abyCustom == null) ? null : ConvertImageArray.ConvRasterToColumn(abyCustom, iPixelWidth, iCount);
                }
                // A sideways struct changes a column command (its last band is not fed), so it
                // is given only when one is asked for.
                SidewayPrintImageStruct objPart = (objSideway == null) ? null : new SidewayPrintImageStruct();
                byte[] abyCommand = objImageCommand.GetImageCommand(abyPrimary, abyCustom, objCommand, objPart);
                // A null result from the command class is reported as the image being too big for
                // this command type.
                if (abyCommand == null)
                {
                    throw new PrinterImageException(ImageConst.POS_E_EXTENDED, ImageConst.POS_EPTR_TOOBIG, "The bitmap cannot be printed with the image command.");
                }
                objOutput.Write(abyCommand, 0, abyCommand.Length);
                if (objSideway != null)
                {
                    // Heights add up across parts, while the type, width and feed of the last part
                    // are what remain.
                    iTotalHeight += objPart.GetDotHeight();
                    objSideway.SetCommandType(objPart.GetCommandType());
                    objSideway.SetDotWidth(objPart.GetDotWidth());
                    objSideway.SetLineFeedDots(objPart.GetLineFeedDots());
                }
            }
            byte[] abyResult = objOutput.ToArray();
            if (objSideway != null)
            {
                objSideway.SetDotHeight(iTotalHeight);
                // Raster commands, and column commands that report no feed, feed the whole summed
                // height.
                if (objSideway.GetLineFeedDots() == 0 || !bColumn)
                {
                    objSideway.SetLineFeedDots(iTotalHeight);
                }
                // For download types, the stored image is printed by a separate command from the
                // command class, while the returned bytes are the command that stores it.
                objSideway.SetPrintingCommand(bDownload ? ((BaseDownloadImageCommand10)objImageCommand).GetPrintingCommand() : abyResult);
            }
            return abyResult;
        }

        protected static byte[][] Slice(byte[][] abyRows, int iStart, int iCount)
        {
            byte[][] abyResult = new byte[iCount][];
            // Only row references are copied, so each part shares its byte rows with the source
            // plane.
            Array.Copy(abyRows, iStart, abyResult, 0, iCount);
            return abyResult;
        }

        /// <summary>
        /// Copies the five fields one by one into a new page mode struct.
        /// </summary>
        public static PageModeImageStruct ToPageModeImageStruct(SidewayPrintImageStruct objStruct)
        {
            PageModeImageStruct objPageMode = new PageModeImageStruct();
            objPageMode.SetCommandType(objStruct.GetCommandType());
            objPageMode.SetDotWidth(objStruct.GetDotWidth());
            objPageMode.SetDotHeight(objStruct.GetDotHeight());
            objPageMode.SetLineFeedDots(objStruct.GetLineFeedDots());
            objPageMode.SetPrintingCommand(objStruct.GetPrintingCommand());
            return objPageMode;
        }
    }
}
