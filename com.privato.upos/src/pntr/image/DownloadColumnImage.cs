using System;
using System.IO;

namespace com.privato.upos.pntr.image
{
    /// <summary> 
    /// <BR>Management of the command image printing command downloaded beforehand
    /// and to print it class. </SPAN></BR>
    /// </summary>
    public class DownloadColumnImage : ColumnImage, BaseDownloadImageCommand10
    {
        /// <summary>Command of the printing method.</summary>
        protected byte[] m_abyPrintingCommand;

        /// <summary>
        /// <BR>Gets command of the printing method.</BR>
        /// </summary>
        public virtual byte[] GetPrintingCommand()
        {
            return m_abyPrintingCommand;
        }
        
        /// <summary> <BR>Gets the image printing command.</BR></summary>
        /// <param name="abyPrimaryColor">The display layout of the primary color.</param>
        /// <param name="abyCustomColor">The display layout of the custom color.Ignored if it is NULL.</param>
        /// <param name="commandStruct">The structure of the image printing command the detailed format.</param>
        /// <param name="sidewayPrintImageStruct">Structure to hold information associated with the printing</param>
        /// <returns>The image printing.</returns>
        public override byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
        {
            if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0)
            {
                return null;
            }

            if (commandStruct == null)
            {
                return null;
            }

            MemoryStream mOutput = new MemoryStream();
            byte[] abyHeader = new byte[]{0x1d, 0x2a, 0x00, 0x00};
            byte[] abyPrint = new byte[]{0x1d, 0x2f, 0x00};
            int iType = commandStruct.GetFunctionType();
            int iHeight = abyPrimaryColor.Length;
            // The width is rounded up to whole bytes, for example 20 columns give 3 bytes.
            int iWidth = (abyPrimaryColor[0].Length + 7) / 8;

            switch(iType)
            {
                case 0x00:
                case 0x01:
                case 0x03:
                case 0x30:
                case 0x33:
                break;

                default:
                    return null;
            }

            // Height and byte width each travel in a single header byte, so values over 255 are
            // rejected before the casts below.
            if (iHeight > 255)
            {
                return null;
            }

            if (iWidth > 255)
            {
                return null;
            }
            
            // Length of the header or the printing command
            abyHeader[2] = (byte)iWidth;
            abyHeader[3] = (byte)iHeight;
            // The padding fills the gap between the rounded-up width and the real column count:
            // with 20 columns there are 4 padding columns, so 4 zero bytes are written per row.
            int iPaddingByte = (iWidth * 8) - abyPrimaryColor[0].Length;
            byte[] abyPadding = new byte[iHeight * iPaddingByte];

            try
            {
                byte[] abyHeader1 = abyHeader;

                mOutput.Write(abyHeader1, 0, abyHeader1.Length);

                // Downloads because it changes because the case of the shrink printing distinguishes it.
                byte[] abyData = GetData(abyPrimaryColor, 0, iHeight);
    
                mOutput.Write(abyData, 0, abyData.Length);

                byte[] abyPadding1 = abyPadding;

                mOutput.Write(abyPadding1, 0, abyPadding1.Length);
            }
            catch (System.Exception)
            {
                return null;
            }

            abyPrint[2] = (byte)(iType);
            
            // Makes the printing command.
            m_abyPrintingCommand = abyPrint;

            if (sidewayPrintImageStruct != null)
            {
				int iCommand = 257;

                sidewayPrintImageStruct.SetCommandType(iCommand);
                sidewayPrintImageStruct.SetDotWidth(iWidth * 8 * commandStruct.GetWidthScale());
                // Both dimensions are multiplied by 8 and by the scale factors, and the line feed
                // is set equal to the full dot height, so the image is handled as one block.
                sidewayPrintImageStruct.SetDotHeight(iHeight * 8 * commandStruct.GetHeightScale());
                sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
            }

            return mOutput.ToArray();
        }

        /// <summary>
        /// <BR>Gets the confirmation order from NV memory.</BR>
        /// </summary>
        /// <param name="iCommandType">The type of the command which is checked.</param>
        /// <returns>The confirmation command from NV memory.</returns>
        public virtual byte[] GetCheckFreeSizeCommand(int iCommandType)
        {
            // Always returns null, so callers must treat null as no command.
            byte[] abyCommand = null;

            return abyCommand;
        }
    }
}
