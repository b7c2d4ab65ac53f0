/*
 * Builds one GS Q 0 column image command from the primary color bands, with a position command in
 * front when alignment is on, and returns it, or null for an empty image, a missing command struct
 * or sizes out of range. The length of the first band gives the dots across, and the number of
 * bands gives the 8-dot rows down.
 */
using System.IO;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Column image of any height in one command: GS Q 0 m xL xH yL yH d1...dk, m the function type
    /// (scale), x the dots across, y the bytes (8 dots each) down; the data column by column.
    /// </summary>
    public class VerticalColumnImage : ColumnImage
    {
        public override byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
        {
            if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0 || commandStruct == null)
            {
                return null;
            }
            int iWidth = abyPrimaryColor[0].Length;
            int iBands = abyPrimaryColor.Length;
            int iType = commandStruct.GetFunctionType();
            // Each count has to fit in two header bytes (low, high), and the function type has to
            // be 0 to 3.
            if (iWidth > 0xFFFF || iBands > 0xFFFF || iType < 0 || iType > 3)
            {
                return null;
            }

            MemoryStream mOutput = new MemoryStream();
            if (m_bAlignment)
            {
                byte[] abyPosition = GetPositionCommand(m_iHorizontalPosition);
                mOutput.Write(abyPosition, 0, abyPosition.Length);
            }
            // Example: a width of 300 gives xL 0x2C and xH 0x01, and 2 bands give yL 2 and yH 0.
            byte[] abyHeader = new byte[] { 0x1D, 0x51, 0x30, (byte)iType, (byte)(iWidth & 0xFF), (byte)(iWidth >> 8), (byte)(iBands & 0xFF), (byte)(iBands >> 8) };
            mOutput.Write(abyHeader, 0, abyHeader.Length);
            byte[] abyData = GetData(abyPrimaryColor, 0, iBands);
            mOutput.Write(abyData, 0, abyData.Length);

            if (sidewayPrintImageStruct != null)
            {
                sidewayPrintImageStruct.SetCommandType(ImageConst.IMG_CMD_VERT_CLM);
                // Example: 2 bands with a height scale of 2 give 2 × 8 × 2 = 32 dots, and the line
                // feed is set to that same height.
                sidewayPrintImageStruct.SetDotWidth(iWidth * commandStruct.GetWidthScale());
                sidewayPrintImageStruct.SetDotHeight(iBands * 8 * commandStruct.GetHeightScale());
                sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
                // The stored command includes the position command when one was written.
                sidewayPrintImageStruct.SetPrintingCommand(mOutput.ToArray());
            }
            return mOutput.ToArray();
        }
    }
}
