/*
 * Builds a byte command that prints an image band by band, where the image is an array of rows of
 * bytes and every row is treated as being as wide as the first one. GetImageCommand checks the
 * input and picks how many rows form one band from the function type. For each band it writes an
 * optional position command, a header with the type and width, the band bytes from GetData, and a
 * feed footer. SetHorizontalPosition and SetAlignmentEnable store state that the loop reads, so
 * they must be called before GetImageCommand to take effect. When a sideway structure is passed,
 * the last band's feed is left out, and the structure receives the command and its dot size.
 */
using System.IO;

namespace com.privato.upos.pntr.image
{

    /// <summary>
    /// <BR> Management of column image printing command class</SPAN>
    /// <BR>
    /// </summary>
    ///
    public class ColumnImage : BaseImageCommand10
    {

        /// <summary>Horizontal printing position.</summary>
        protected int m_iHorizontalPosition;
        /// <summary>Specification about alignment.</summary>
        protected bool m_bAlignment;

        /// <summary> <BR></summary>
        /// <param name="abyPrimaryColor">The display layout of the primary color.</param>
        /// <param name="abyCustomColor">The display layout of the custom color.</param>
        /// <param name="commandStruct">The structure for the printing.</param>
        /// <param name="sidewayPrintImageStruct">Structure to hold information associated with the printing</param>
        /// <returns>The image printing.</returns>
        public virtual byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
        {

            // An empty image or a null struct yields null rather than an empty command, and the
            // width is taken from the first row alone.
            if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0)
            {
                return null;
            }

            if (commandStruct == null)
            {
                return null;
            }

            MemoryStream mOutput = new MemoryStream();
            byte[] abyHeader = new byte[]{0x1b, 0x2a, 0x00, 0x00, 0x00};
            byte[] abyFooter = new byte[]{0x1b, 0x4a, 0x00};
            int iLineFeedDot = commandStruct.GetLineFeedDots();
            bool bLastColumn = false;

            if (sidewayPrintImageStruct != null)
            {
                bLastColumn = true;
            }

            int iType = commandStruct.GetFunctionType();

			// The width is sent as two header bytes, so anything above 65535 columns is rejected.
			if (abyPrimaryColor[0].Length > 0xFFFF)
			{
				return null;
			}

            int iLength = 0;

            // Each pair of function types maps to the number of rows packed into one band, and any
            // unlisted type returns null.
            switch(iType)
            {
                case 0x00:
                case 0x01:
                    iLength = 1;
                    break;
                case 0x20:
                case 0x21:
                    iLength = 3;
                    break;
                case 0x50:
                case 0x51:
                    iLength = 6;
                    break;
				default:
					return null;
            }

            // Only the low byte of the feed dot count and of the function type is kept, and the
            // width is split low byte first, so 600 columns gives 0x58 then 0x02.
            abyFooter[2] = (byte)iLineFeedDot;
            abyHeader[2] = (byte)(iType);
            abyHeader[3] = (byte)(abyPrimaryColor[0].Length & 0x00FF);
            abyHeader[4] = (byte)((abyPrimaryColor[0].Length & 0xFF00) >> 8);

            // The offset steps one whole band at a time, so 5 rows with iLength 3 give bands at
            // offsets 0 and 3, and GetData pads the second band.
            for (int iOffset = 0; iOffset < abyPrimaryColor.Length; iOffset = iOffset  + iLength)
            {    
				// Any exception while building a band, such as a row shorter than the first,
				// discards all output and returns null.
				try{
                if (m_bAlignment == true)
                {
					// It writes at the horizontal position.
                    byte[] abyPosition = GetPositionCommand(m_iHorizontalPosition);

                    mOutput.Write(abyPosition, 0, abyPosition.Length);
                }

                mOutput.Write(abyHeader, 0, abyHeader.Length);

                byte[] abyData = GetData(abyPrimaryColor, iOffset, iLength);

                mOutput.Write(abyData, 0, abyData.Length);

                // With a sideway structure, the final band stops before its feed footer, so the
                // command ends right after the last data.
                if (bLastColumn == true)
                {
                    if (iOffset + iLength >= abyPrimaryColor.Length)
                    {
                        break;
                    }
                }

                byte[] abyFooter1 = abyFooter;

                mOutput.Write(abyFooter1, 0, abyFooter1.Length);
				}
				catch (System.Exception)
				{
					return null;
				}
            }

            if (bLastColumn == true)
            {
				int iCommand = 1;

                sidewayPrintImageStruct.SetCommandType(iCommand);
                sidewayPrintImageStruct.SetDotWidth(abyPrimaryColor[0].Length * commandStruct.GetWidthScale());
                // The band count is rounded up before it is multiplied by the feed, so 5 rows,
                // iLength 3 and 24 feed dots give (5+2)/3 = 2 bands, which is 48 dots.
                sidewayPrintImageStruct.SetDotHeight((abyPrimaryColor.Length + (iLength - 1)) / iLength * iLineFeedDot);
                sidewayPrintImageStruct.SetLineFeedDots(iLineFeedDot);
                sidewayPrintImageStruct.SetPrintingCommand(mOutput.ToArray());
            }
                
            return mOutput.ToArray();
        }

        /// <summary> <BR>Shows the method of creating printing data (primary color). </BR></summary>
        protected virtual byte[] GetData(byte[][] abyData, int iOffset, int iLength)
        {
            // The output is column-major within the band: each column holds iLength bytes, one per
            // row starting at iOffset, and rows past the end of the image are written as zero
            // bytes.
            byte[] abyPrintData = new byte[abyData[0].Length * iLength];
            int iDataLength = abyData.Length;
            int iResultOffset = 0;
            
            for (int iWidth = 0; iWidth < abyData[0].Length; iWidth++)
            {
                for (int iHeight = iOffset; iHeight < iOffset + iLength; iHeight++)
                {
                    if (iHeight < iDataLength)
                    {
                        abyPrintData[iResultOffset++] = abyData[iHeight][iWidth];
                    }
                    else
                    {
                        abyPrintData[iResultOffset++] = 0x00;
                    }
                }
            }

            return abyPrintData;
        }

        /// <summary> <BR>Sets the horizontal printing position of an imageprinting.</BR></summary>
        /// <param name="iPosition">The horizontal printing position.</param>
        public virtual void SetHorizontalPosition(int iPosition)
        {
            m_iHorizontalPosition = iPosition;
        }

        /// <summary> <BR>Sets ON/OFF of the position adjustment.</BR></summary>
        /// <param name="bAlignment">ON/OFF of the alignment.</param>
        public virtual void SetAlignmentEnable(bool bAlignment)
        {       
            m_bAlignment = bAlignment;
        }

        /// <summary> <BR></summary>
        /// <param name="iPosition">The horizontal printing position.</param>
        /// <returns>The command string which shows the horizontal printing position.</returns>
        protected virtual byte[] GetPositionCommand(int iPosition)
        {
            // Position 0 returns an empty array, so the caller writes nothing for it.
            if (iPosition == 0)
            {
                return new byte[0];
            }
            
            // The position follows the two prefix bytes low byte first, so 300 gives 0x2C then
            // 0x01, and bits above 16 are dropped.
            return new byte[] { 0x1b, 0x24, (byte)(iPosition & 0x00FF), (byte)((iPosition & 0xFF00) >> 8) };
        }
    }
}
