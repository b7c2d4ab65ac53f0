using System;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Bitmaps registered by SetBitmap under the numbers 1 to 20. CheckImage reads and reduces
    /// the image and makes its commands: a download (or NV) command type gives the command that
    /// stores the image in the printer and a short command that prints it; other types give the
    /// whole image command, kept to be sent each time. SetSetBitmap then registers the checked
    /// image under its number.
    /// </summary>
    public class SetBitmap : BaseSetBitmap
    {
        protected const int MAX_REGIST_NUMBER = 20;

        protected ImageClassNameStruct m_objClassNameStruct = new ImageClassNameStruct();
        protected SetBitmapStruct[] m_SetBitmapStruct = new SetBitmapStruct[MAX_REGIST_NUMBER];
        /// <summary>The image checked last, waiting for SetSetBitmap.</summary>
        protected SetBitmapStruct m_objCheckedStruct = null;
        protected PrintBitmap m_objPrintBitmap = new PrintBitmap();
        protected int m_iCheckSum = 0;
        /// <summary>Alignment and width of the page mode command being made.</summary>
        protected int m_iPageModeAlignment = ImageConst.IMG_ALIGNMENT_LEFT;
        protected int m_iPageModeWidth = 0;
        /// <summary>True while a page mode command is made.</summary>
        protected bool m_bPageModeCommandCreate = false;

        public virtual void SetClassNameStruct(ImageClassNameStruct classNameStruct)
        {
            m_objClassNameStruct = (classNameStruct == null) ? new ImageClassNameStruct() : classNameStruct;
            m_objPrintBitmap.SetClassNameStruct(m_objClassNameStruct);
        }

        /// <summary>Sum of the bytes of the image checked last, with its size.</summary>
        public virtual int GetCheckSum()
        {
            return m_iCheckSum;
        }

        /// <summary>Query for the free memory of the download command type; null when it has none.</summary>
        public virtual byte[] GetCheckFreeSizeCommand(int iCommandType)
        {
            BaseDownloadImageCommand10 objCommand = PrintBitmap.CreateImageCommandClass(m_objClassNameStruct, iCommandType) as BaseDownloadImageCommand10;
            return (objCommand == null) ? null : objCommand.GetCheckFreeSizeCommand(iCommandType);
        }

        public virtual byte[] CheckImage(int iRegistNum, string strFileName, int iWidth, int iAlignment, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct)
        {
            return CheckImage(iRegistNum, strFileName, iWidth, iAlignment, imageDataStruct, imageCommandStruct, null);
        }

        /// <summary>
        /// Reads and reduces the file and makes its commands. Returns the command that stores the
        /// image in the printer for a download type, else the command that prints it.
        /// </summary>
        public virtual byte[] CheckImage(int iRegistNum, string strFileName, int iWidth, int iAlignment, ImageDataStruct imageDataStruct, ImageCommandStruct imageCommandStruct, ImageCommandStruct sidewayImageCommandStruct)
        {
            CheckRegistNumber(iRegistNum);
            if (imageDataStruct == null || imageCommandStruct == null)
            {
                throw new IllegalParameterException(1004, "imageCommandStruct");
            }
            m_objCheckedStruct = null;
            BaseCheckImageFile objCheck = PrintBitmap.CreateCheckImageFile(m_objClassNameStruct);
            try
            {
                objCheck.CheckFile(strFileName);
                byte[][][] aabyPlanes = PrintBitmap.ReduceImage(objCheck, iWidth, ImageConst.IMG_ROTATE_NORMAL, imageDataStruct, imageCommandStruct);
                SetBitmapStruct objStruct = new SetBitmapStruct();
                objStruct.SetPrimaryColorData(aabyPlanes[0]);
                objStruct.SetCustomColorData(aabyPlanes[1]);
                objStruct.SetAlignment(iAlignment);
                m_iCheckSum = CalculateCheckSum(aabyPlanes, imageDataStruct);
                m_iPageModeWidth = imageDataStruct.GetMaxPaperWidth();

                SidewayPrintImageStruct objPrint = IsDownload(imageCommandStruct) ? new SidewayPrintImageStruct() : null;
                byte[] abyCommand = m_objPrintBitmap.CreateImageCommand(aabyPlanes, imageCommandStruct, iAlignment, m_iPageModeWidth, objPrint);
                if (IsDownload(imageCommandStruct))
                {
                    objStruct.SetSettingCommand(abyCommand);
                    objStruct.SetPrintingCommand(CreatePositionedCommand(objPrint.GetPrintingCommand(), objPrint.GetDotWidth(), iAlignment, m_iPageModeWidth));
                }
                else
                {
                    objStruct.SetPrintingCommand(abyCommand);
                }
                if (sidewayImageCommandStruct != null)
                {
                    SidewayPrintImageStruct objSideway = new SidewayPrintImageStruct();
                    sidewayImageCommandStruct.SetImageWidth(imageCommandStruct.GetImageWidth());
                    sidewayImageCommandStruct.SetImageHeight(imageCommandStruct.GetImageHeight());
                    m_objPrintBitmap.CreateImageCommand(aabyPlanes, sidewayImageCommandStruct, ImageConst.IMG_ALIGNMENT_LEFT, m_iPageModeWidth, objSideway);
                    objStruct.SetSidewayPrintImageStruct(objSideway);
                }
                m_objCheckedStruct = objStruct;
                return IsDownload(imageCommandStruct) ? objStruct.GetSettingCommand() : objStruct.GetPrintingCommand();
            }
            finally
            {
                objCheck.Clear();
            }
        }

        public virtual void SetSetBitmap(int iRegistNum, ImageCommandStruct imageCommandStruct)
        {
            SetSetBitmap(iRegistNum, imageCommandStruct, null);
        }

        /// <summary>
        /// Registers the image checked last under the number. A key code changed since the check
        /// (an NV image found already stored) is put into the print command.
        /// </summary>
        public virtual void SetSetBitmap(int iRegistNum, ImageCommandStruct imageCommandStruct, ImageCommandStruct sidewayImageCommandStruct)
        {
            CheckRegistNumber(iRegistNum);
            if (m_objCheckedStruct == null || imageCommandStruct == null)
            {
                throw new PrinterImageException(ImageConst.POS_E_ILLEGAL, 1004, "No image was checked for the bitmap number.");
            }
            SetBitmapStruct objStruct = m_objCheckedStruct;
            objStruct.SetImageCommandStruct((ImageCommandStruct)imageCommandStruct.Clone());
            objStruct.SetSidewayImageCommandStruct((sidewayImageCommandStruct == null) ? null : (ImageCommandStruct)sidewayImageCommandStruct.Clone());
            BaseNVDownloadImageCommand10 objNV = PrintBitmap.CreateImageCommandClass(m_objClassNameStruct, imageCommandStruct.GetCommandType()) as BaseNVDownloadImageCommand10;
            if (objNV != null)
            {
                byte[] abyPrint = objNV.GetPrintingCommand(imageCommandStruct);
                if (abyPrint != null)
                {
                    int iDotWidth = imageCommandStruct.GetImageWidth() * Math.Max(1, imageCommandStruct.GetWidthScale());
                    objStruct.SetPrintingCommand(CreatePositionedCommand(abyPrint, iDotWidth, objStruct.GetAlignment(), m_iPageModeWidth));
                }
            }
            m_SetBitmapStruct[iRegistNum - 1] = objStruct;
        }

        public virtual byte[] GetPrintingCommand(int iRegistNum, int iRotateMode)
        {
            return GetRegistered(iRegistNum).GetPrintingCommand();
        }

        public virtual byte[] GetSettingCommand(int iRegistNum)
        {
            return GetRegistered(iRegistNum).GetSettingCommand();
        }

        public virtual SidewayPrintImageStruct GetSidewayPrintImageStruct(int iRegistNum, int iRotateMode)
        {
            return GetRegistered(iRegistNum).GetSidewayPrintImageStruct();
        }

        /// <summary>Key code of the registered image, -1 when the number holds none.</summary>
        public virtual int GetKeyCode(int iRegistNum)
        {
            CheckRegistNumber(iRegistNum);
            SetBitmapStruct objStruct = m_SetBitmapStruct[iRegistNum - 1];
            return (objStruct == null || objStruct.GetImageCommandStruct() == null) ? -1 : objStruct.GetImageCommandStruct().GetKeyCode();
        }

        /// <summary>Command type of the registered image, -1 when the number holds none.</summary>
        public virtual int GetImageCommandType(int iRegistNum)
        {
            CheckRegistNumber(iRegistNum);
            SetBitmapStruct objStruct = m_SetBitmapStruct[iRegistNum - 1];
            return (objStruct == null || objStruct.GetImageCommandStruct() == null) ? -1 : objStruct.GetImageCommandStruct().GetCommandType();
        }

        public virtual void DeleteBitmap(int iRegistNum)
        {
            CheckRegistNumber(iRegistNum);
            m_SetBitmapStruct[iRegistNum - 1] = null;
        }

        public virtual void ClearImageData()
        {
            m_objPrintBitmap.ClearImageData();
        }

        public virtual SetBitmapStruct GetSetImageStruct(int iRegistNum)
        {
            CheckRegistNumber(iRegistNum);
            return m_SetBitmapStruct[iRegistNum - 1];
        }

        /// <summary>Page mode command of the registered image, placed at the alignment within iMaxWidth.</summary>
        public virtual PageModeImageStruct GetPageModeImageStruct(int iRegistNum, int iDirection, int iAlignment, int iMaxWidth)
        {
            CheckRegistNumber(iRegistNum);
            SetBitmapStruct objStruct = m_SetBitmapStruct[iRegistNum - 1];
            if (objStruct == null)
            {
                return null;
            }
            m_iPageModeAlignment = iAlignment;
            m_iPageModeWidth = iMaxWidth;
            return CreatePageModeImageStruct(objStruct, objStruct.GetImageCommandStruct(), ImageConst.IMG_ROTATE_NORMAL);
        }

        /// <summary>
        /// Page mode command of a registered image with the command struct: the print command of
        /// the image stored in the printer for a download type, else the image command made again
        /// from the reduced image.
        /// </summary>
        protected virtual PageModeImageStruct CreatePageModeImageStruct(SetBitmapStruct objStruct, ImageCommandStruct objCommand, int iRotateMode)
        {
            ImageCommandStruct objUse = (ImageCommandStruct)objCommand.Clone();
            objUse.SetImageWidth(objStruct.GetImageCommandStruct().GetImageWidth());
            objUse.SetImageHeight(objStruct.GetImageCommandStruct().GetImageHeight());
            SidewayPrintImageStruct objPrint = new SidewayPrintImageStruct();
            byte[][][] aabyPlanes = new byte[][][] { objStruct.GetPrimaryColorData(), objStruct.GetCustomColorData() };
            m_objPrintBitmap.CreateImageCommand(aabyPlanes, objUse, m_iPageModeAlignment, m_iPageModeWidth, objPrint);
            if (IsDownload(objUse))
            {
                // The image is in the printer already; only its print command is used.
                objPrint.SetPrintingCommand(CreatePositionedCommand(objPrint.GetPrintingCommand(), objPrint.GetDotWidth(), m_iPageModeAlignment, m_iPageModeWidth));
            }
            return PrintBitmap.ToPageModeImageStruct(objPrint);
        }

        protected static bool IsDownload(ImageCommandStruct objCommand)
        {
            return (objCommand.GetCommandType() & ImageConst.IMG_CMD_DL) != 0;
        }

        /// <summary>ESC $ to the alignment's position before the command (none at the left edge).</summary>
        protected static byte[] CreatePositionedCommand(byte[] abyCommand, int iDotWidth, int iAlignment, int iPaperWidth)
        {
            int iPosition = 0;
            if (iAlignment == ImageConst.IMG_ALIGNMENT_CENTER)
            {
                iPosition = Math.Max(0, (iPaperWidth - iDotWidth) / 2);
            }
            else if (iAlignment == ImageConst.IMG_ALIGNMENT_RIGHT)
            {
                iPosition = Math.Max(0, iPaperWidth - iDotWidth);
            }
            else if (iAlignment > 0)
            {
                iPosition = iAlignment;
            }
            if (abyCommand == null || iPosition == 0)
            {
                return abyCommand;
            }
            byte[] abyResult = new byte[abyCommand.Length + 4];
            abyResult[0] = 0x1B;
            abyResult[1] = (byte)'$';
            abyResult[2] = (byte)(iPosition & 0xFF);
            abyResult[3] = (byte)((iPosition >> 8) & 0xFF);
            Array.Copy(abyCommand, 0, abyResult, 4, abyCommand.Length);
            return abyResult;
        }

        protected static int CalculateCheckSum(byte[][][] aabyPlanes, ImageDataStruct objData)
        {
            int iSum = objData.GetImageWidth() * 31 + objData.GetImageHeight();
            foreach (byte[][] abyPlane in aabyPlanes)
            {
                if (abyPlane == null)
                {
                    continue;
                }
                foreach (byte[] abyRow in abyPlane)
                {
                    foreach (byte byData in abyRow)
                    {
                        iSum = unchecked(iSum * 31 + byData);
                    }
                }
            }
            return iSum;
        }

        protected static void CheckRegistNumber(int iRegistNum)
        {
            if (iRegistNum < 1 || iRegistNum > MAX_REGIST_NUMBER)
            {
                throw new IllegalParameterException(1004, "iRegistNum");
            }
        }

        /// <summary>The registered image of the number.</summary>
        /// <exception cref="IllegalParameterException">The number holds no image.</exception>
        protected virtual SetBitmapStruct GetRegistered(int iRegistNum)
        {
            CheckRegistNumber(iRegistNum);
            SetBitmapStruct objStruct = m_SetBitmapStruct[iRegistNum - 1];
            if (objStruct == null)
            {
                throw new IllegalParameterException(1004, "iRegistNum");
            }
            return objStruct;
        }
    }
}
