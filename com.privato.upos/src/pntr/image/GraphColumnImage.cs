/*
 * Builds a column image as one graphics buffer store command per colour, followed by a single
 * command that prints the buffer. GetImageCommand writes an optional position command, then each
 * plane's header and data from GetPlaneData. A subclass can override GetPlaneData together with
 * GetStoreFunction to change the data format. The sideways print struct receives the whole output,
 * store commands included.
 */
using System.IO;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Column image through the graphics buffer: for each colour GS 8 L p1 p2 p3 p4 48 113 48 bx by c
    /// xL xH yL yH d1...dk (c 49 the first colour, 50 the second; data column by column), then
    /// GS ( L 2 0 48 50 prints the buffer.
    /// </summary>
    public class GraphColumnImage : ColumnImage
    {
        /// <summary>Function of the graphics buffer store command (113 column format).</summary>
        protected virtual byte GetStoreFunction()
        {
            return 113;
        }

        /// <summary>Data of the store command, and the dots down the image.</summary>
        protected virtual byte[] GetPlaneData(byte[][] abyPlane, out int iWidth, out int iHeight)
        {
            // Each row array is a band 8 dots high and each byte one column of it. So the width is
            // the bytes per band and the height is 8 per band: 3 bands of 100 bytes give 100 × 24
            // dots.
            iWidth = abyPlane[0].Length;
            iHeight = abyPlane.Length * 8;
            return GetData(abyPlane, 0, abyPlane.Length);
        }

        public override byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
        {
            if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0 || commandStruct == null)
            {
                return null;
            }
            int iWidthScale = commandStruct.GetWidthScale();
            int iHeightScale = commandStruct.GetHeightScale();
            // Only scales of 1 and 2 are accepted here; anything else gives null.
            if (iWidthScale < 1 || iWidthScale > 2 || iHeightScale < 1 || iHeightScale > 2)
            {
                return null;
            }
            MemoryStream mOutput = new MemoryStream();
            if (m_bAlignment)
            {
                byte[] abyPosition = GetPositionCommand(m_iHorizontalPosition);
                mOutput.Write(abyPosition, 0, abyPosition.Length);
            }
            int iWidth = 0;
            int iHeight = 0;
            byte[][][] aabyPlanes = (abyCustomColor == null) ? new byte[][][] { abyPrimaryColor } : new byte[][][] { abyPrimaryColor, abyCustomColor };
            for (int i = 0; i < aabyPlanes.Length; i++)
            {
                byte[] abyData = GetPlaneData(aabyPlanes[i], out iWidth, out iHeight);
                if (iWidth > 0xFFFF || iHeight > 0xFFFF)
                {
                    return null;
                }
                // Counts the 10 header bytes after the four length bytes plus the data; 300 data
                // bytes give 310.
                int iLength = abyData.Length + 10;
                byte[] abyHeader = new byte[] { 0x1D, 0x38, 0x4C, (byte)iLength, (byte)(iLength >> 8), (byte)(iLength >> 16), (byte)(iLength >> 24),
                    48, GetStoreFunction(), 48, (byte)iWidthScale, (byte)iHeightScale, (byte)(49 + i),
                    (byte)(iWidth & 0xFF), (byte)(iWidth >> 8), (byte)(iHeight & 0xFF), (byte)(iHeight >> 8) };
                mOutput.Write(abyHeader, 0, abyHeader.Length);
                mOutput.Write(abyData, 0, abyData.Length);
            }
            byte[] abyPrint = new byte[] { 0x1D, 0x28, 0x4C, 2, 0, 48, 50 };
            mOutput.Write(abyPrint, 0, abyPrint.Length);

            if (sidewayPrintImageStruct != null)
            {
                sidewayPrintImageStruct.SetCommandType(commandStruct.GetCommandType());
                // The size is that of the last plane stored, multiplied by the scales.
                sidewayPrintImageStruct.SetDotWidth(iWidth * iWidthScale);
                sidewayPrintImageStruct.SetDotHeight(iHeight * iHeightScale);
                sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
                // Unlike the raster download, the struct's printing command here is the full
                // store-and-print output, not just the print command.
                sidewayPrintImageStruct.SetPrintingCommand(mOutput.ToArray());
            }
            return mOutput.ToArray();
        }
    }
}
