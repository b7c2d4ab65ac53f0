/*
 * Builds the raster download of a one- or two-colour image and the command that prints it.
 * GetImageCommand writes a single GS 8 L command holding the header and each colour plane row
 * after row. It also leaves the print command in m_abyPrintingCommand and, when a struct is given,
 * in the sideways print struct. GetPrintingCommand rebuilds the same print bytes from a command
 * struct alone. The command type picks the function for both, so any type other than the two
 * raster types yields null.
 */
namespace com.privato.upos.pntr.image
{
    //*****************************************************************************
    /// <summary>* Class that creates the download command of a raster image: GS 8 L with function 83
    /// (download graphics, 290) or 67 (NV graphics, 802), the data row by row; printed by
    /// GS ( L with function 85 or 69.
    /// </summary>
    //*****************************************************************************
    public class DownloadGraphRasterImage : DownloadGraphColumnImage
    {
        public override byte[] GetImageCommand(byte[][] abyPrimaryColor, byte[][] abyCustomColor, ImageCommandStruct commandStruct, SidewayPrintImageStruct sidewayPrintImageStruct)
        {
            if (abyPrimaryColor == null || abyPrimaryColor.Length == 0 || abyPrimaryColor[0].Length == 0 || commandStruct == null)
            {
                return null;
            }
            // A second colour plane must have as many rows, and as many bytes in its first row, as
            // the primary plane; otherwise no command is built.
            if (abyCustomColor != null && (abyCustomColor.Length != abyPrimaryColor.Length || abyCustomColor[0].Length != abyPrimaryColor[0].Length))
            {
                return null;
            }
            int iFunction = GetFunction(commandStruct.GetCommandType());
            int iWidthScale = commandStruct.GetWidthScale();
            int iHeightScale = commandStruct.GetHeightScale();
            // Each row byte holds 8 dots across, so 2-byte rows are 16 dots wide; the height is
            // the number of rows.
            int iWidth = abyPrimaryColor[0].Length * 8;
            int iHeight = abyPrimaryColor.Length;
            // Width and height go out as two bytes each, and both scales must lie in 1 to 16, else
            // null.
            if (iFunction < 0 || iWidth > 0xFFFF || iHeight > 0xFFFF
                || iWidthScale < 1 || iWidthScale > 16 || iHeightScale < 1 || iHeightScale > 16)
            {
                return null;
            }
            // Same key code split as the column download: two bytes of 32 to 126.
            int iKeyCode = commandStruct.GetKeyCode();
            // Example: key code 200 gives 200 / 95 + 32 = 34 and 200 % 95 + 32 = 42.
            byte byKey1 = (byte)(iKeyCode / 95 + 32);
            byte byKey2 = (byte)(iKeyCode % 95 + 32);
            int iPlaneSize = abyPrimaryColor[0].Length * iHeight;
            int iColors = (abyCustomColor == null) ? 1 : 2;
            // Counts the bytes after the four length bytes: 10 header bytes, then one colour byte
            // and the plane for each colour. Example: 2-byte rows, 3 rows, one colour gives 10 +
            // (6 + 1) = 17.
            int iLength = 11 + iColors * (iPlaneSize + 1) - 1;

            System.IO.MemoryStream bao = new System.IO.MemoryStream();
            // The length goes out in four bytes, lowest first.
            byte[] abyHeader = new byte[] { 29, 56, 76, (byte)iLength, (byte)(iLength >> 8), (byte)(iLength >> 16), (byte)(iLength >> 24),
                48, (byte)iFunction, 48, byKey1, byKey2, (byte)iColors,
                (byte)(iWidth & 0xFF), (byte)(iWidth >> 8), (byte)(iHeight & 0xFF), (byte)(iHeight >> 8) };
            bao.Write(abyHeader, 0, abyHeader.Length);
            byte[][][] aabyPlanes = (abyCustomColor == null) ? new byte[][][] { abyPrimaryColor } : new byte[][][] { abyPrimaryColor, abyCustomColor };
            for (int i = 0; i < aabyPlanes.Length; i++)
            {
                // Each plane is preceded by its colour byte, 49 for the primary and 50 for the
                // custom colour.
                bao.WriteByte((byte)(49 + i));
                for (int y = 0; y < iHeight; y++)
                {
                    bao.Write(aabyPlanes[i][y], 0, aabyPlanes[i][y].Length);
                }
            }

            // The function plus 2 gives the matching print function (85 or 69); the scales are
            // applied only when printing.
            m_abyPrintingCommand = new byte[] { 29, 40, 76, 6, 0, 48, (byte)(iFunction + 2), byKey1, byKey2, (byte)iWidthScale, (byte)iHeightScale };

            if (sidewayPrintImageStruct != null)
            {
                sidewayPrintImageStruct.SetCommandType(commandStruct.GetCommandType());
                // The sideways caller gets the printed size after scaling and feeds as many dots
                // as the printed height.
                sidewayPrintImageStruct.SetDotWidth(iWidth * iWidthScale);
                sidewayPrintImageStruct.SetDotHeight(iHeight * iHeightScale);
                sidewayPrintImageStruct.SetLineFeedDots(sidewayPrintImageStruct.GetDotHeight());
                sidewayPrintImageStruct.SetPrintingCommand(m_abyPrintingCommand);
            }
            return bao.ToArray();
        }

        /// <summary>Define function of the command type: 83 download, 67 NV; -1 for others.</summary>
        protected virtual int GetFunction(int iCommandType)
        {
            switch (iCommandType)
            {
                case ImageConst.IMG_CMD_DL_GRAPH_RST:
                    return 83;
                case ImageConst.IMG_CMD_NV_DL_GRAPH_RST:
                    return 67;
                default:
                    return -1;
            }
        }

        public override byte[] GetPrintingCommand(ImageCommandStruct imageCommandStruct)
        {
            int iFunction = GetFunction(imageCommandStruct.GetCommandType());
            int iWidthScale = imageCommandStruct.GetWidthScale();
            int iHeightScale = imageCommandStruct.GetHeightScale();
            if (iFunction < 0 || iWidthScale < 1 || iWidthScale > 16 || iHeightScale < 1 || iHeightScale > 16)
            {
                return null;
            }
            int iKeyCode = imageCommandStruct.GetKeyCode();
            return new byte[] { 29, 40, 76, 6, 0, 48, (byte)(iFunction + 2), (byte)(iKeyCode / 95 + 32), (byte)(iKeyCode % 95 + 32), (byte)iWidthScale, (byte)iHeightScale };
        }

        public override byte[] GetCheckFreeSizeCommand(int iCommandType)
        {
            // A fixed command for each raster type; any other type gets null.
            switch (iCommandType)
            {
                case ImageConst.IMG_CMD_DL_GRAPH_RST:
                    return new byte[] { 0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x34 };
                case ImageConst.IMG_CMD_NV_DL_GRAPH_RST:
                    return new byte[] { 0x1D, 0x28, 0x4C, 0x02, 0x00, 0x30, 0x33 };
                default:
                    return null;
            }
        }
    }
}
