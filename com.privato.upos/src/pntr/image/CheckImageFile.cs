using System;
using System.Drawing;
using System.IO;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Reads an image (BMP, JPEG or GIF file, or a bitmap in memory), scales it to the dots it is
    /// printed with and reduces it to one bit a dot for each printed colour: rows of bytes, the
    /// leftmost dot in the top bit. Reduction is by threshold, ordered dither or error diffusion
    /// (ImageConst.REDUCE_TYPE_*). With two colours a dot takes the printed colour nearest to it.
    /// </summary>
    public class CheckImageFile : BaseCheckImageFile
    {
        /// <summary>4 × 4 ordered dither thresholds (0 to 255).</summary>
        protected static readonly int[,] g_aiDither = {
            { 8, 136, 40, 168 }, { 200, 72, 232, 104 }, { 56, 184, 24, 152 }, { 248, 120, 216, 88 } };

        protected Bitmap m_objImage = null;
        /// <summary>Colours of the scaled image, [row][column], 0xRRGGBB.</summary>
        protected int[][] m_aaiPixels = null;
        protected byte[][] m_abyPrimaryColor = null;
        protected byte[][] m_abyCustomColor = null;
        protected int m_iWidth = 0;
        protected int m_iHeight = 0;

        public virtual byte[][] GetPrimaryColorData()
        {
            return m_abyPrimaryColor;
        }

        public virtual byte[][] GetCostom1ColorData()
        {
            return m_abyCustomColor;
        }

        /// <summary>Height in dots: of the image read, or of the scaled image once converted.</summary>
        public virtual int GetHeight()
        {
            return m_iHeight;
        }

        /// <summary>Width in dots: of the image read, or of the scaled image once converted.</summary>
        public virtual int GetWidth()
        {
            return m_iWidth;
        }

        public virtual void Clear()
        {
            ResetImageInfo();
            if (m_objImage != null)
            {
                m_objImage.Dispose();
                m_objImage = null;
            }
        }

        public virtual void ResetImageInfo()
        {
            m_aaiPixels = null;
            m_abyPrimaryColor = null;
            m_abyCustomColor = null;
            m_iWidth = (m_objImage == null) ? 0 : m_objImage.Width;
            m_iHeight = (m_objImage == null) ? 0 : m_objImage.Height;
        }

        public virtual void SetBitmapData(Bitmap image, Opos.PointOfService.PrintBitmapType type)
        {
            if (image == null)
            {
                throw new PrinterImageException(ImageConst.POS_E_ILLEGAL, 1004, "The bitmap is not specified.");
            }
            Clear();
            m_objImage = new Bitmap(image);
            ResetImageInfo();
        }

        /// <exception cref="PrinterImageException">109 when the file is missing, 114/207 when it
        /// is not an image of a known format.</exception>
        public virtual void CheckFile(string strFileName)
        {
            if (strFileName == null || !File.Exists(strFileName))
            {
                throw new PrinterImageException(ImageConst.POS_E_NOEXIST, "The file does not exist: " + strFileName);
            }
            Clear();
            try
            {
                using (Image objRead = Image.FromFile(strFileName))
                {
                    m_objImage = new Bitmap(objRead);
                }
            }
            catch (Exception)
            {
                throw new PrinterImageException(ImageConst.POS_E_EXTENDED, ImageConst.POS_EPTR_BADFORMAT, "The file format is not supported: " + strFileName);
            }
            ResetImageInfo();
        }

        /// <summary>
        /// Scales the image to iWidth dots across (the image's own width for ImageConst.IMG_SIZE_ASIS)
        /// and to the same scale times fHDPI down.
        /// </summary>
        public virtual void ConvImageToPixels(int iWidth, float fHDPI)
        {
            if (m_objImage == null)
            {
                throw new PrinterImageException(ImageConst.POS_E_ILLEGAL, 1004, "No image was read.");
            }
            int iSourceWidth = m_objImage.Width;
            int iSourceHeight = m_objImage.Height;
            int iDestWidth = (iWidth == ImageConst.IMG_SIZE_ASIS || iWidth <= 0) ? iSourceWidth : iWidth;
            float fRatio = (fHDPI <= 0) ? 1.0f : fHDPI;
            int iDestHeight = Math.Max(1, (int)Math.Round((double)iSourceHeight * iDestWidth / iSourceWidth * fRatio));
            m_aaiPixels = new int[iDestHeight][];
            for (int y = 0; y < iDestHeight; y++)
            {
                m_aaiPixels[y] = new int[iDestWidth];
                int iSourceY = Math.Min(iSourceHeight - 1, (int)((long)y * iSourceHeight / iDestHeight));
                for (int x = 0; x < iDestWidth; x++)
                {
                    int iSourceX = Math.Min(iSourceWidth - 1, (int)((long)x * iSourceWidth / iDestWidth));
                    Color objColor = m_objImage.GetPixel(iSourceX, iSourceY);
                    // A transparent dot is white paper.
                    m_aaiPixels[y][x] = (objColor.A < 128) ? 0xFFFFFF : (objColor.ToArgb() & 0xFFFFFF);
                }
            }
            m_iWidth = iDestWidth;
            m_iHeight = iDestHeight;
        }

        public virtual void ReduceColor(int[] aiColors, int iMode)
        {
            ReduceColor(aiColors, iMode, 0);
        }

        /// <summary>
        /// Reduces the scaled image to the colours (aiColors[0] the primary, black; aiColors[1] the
        /// custom colour as 0xRRGGBB). iMargin blank dots (0 to 7) go before each row.
        /// </summary>
        public virtual void ReduceColor(int[] aiColors, int iMode, int iMargin)
        {
            if (m_aaiPixels == null)
            {
                throw new PrinterImageException(ImageConst.POS_E_ILLEGAL, 1004, "The image was not converted.");
            }
            bool bTwoColor = (aiColors != null && aiColors.Length > 1);
            int iCustom = bTwoColor ? (aiColors[1] & 0xFFFFFF) : 0;
            iMargin = Math.Max(0, Math.Min(iMargin, 7));
            int iBytes = (m_iWidth + iMargin + 7) / 8;
            m_abyPrimaryColor = new byte[m_iHeight][];
            m_abyCustomColor = bTwoColor ? new byte[m_iHeight][] : null;
            int iReduce = iMode & 0xFF;
            // Error still to be spread, for the row being reduced and the next.
            double[] adError = new double[m_iWidth + 2];
            double[] adNextError = new double[m_iWidth + 2];
            for (int y = 0; y < m_iHeight; y++)
            {
                m_abyPrimaryColor[y] = new byte[iBytes];
                if (bTwoColor)
                {
                    m_abyCustomColor[y] = new byte[iBytes];
                }
                Array.Clear(adNextError, 0, adNextError.Length);
                for (int x = 0; x < m_iWidth; x++)
                {
                    int iColor = m_aaiPixels[y][x];
                    int iDot = x + iMargin;
                    byte byBit = (byte)(0x80 >> (iDot % 8));
                    if (bTwoColor && Distance(iColor, iCustom) < Distance(iColor, 0) && Distance(iColor, iCustom) < Distance(iColor, 0xFFFFFF))
                    {
                        m_abyCustomColor[y][iDot / 8] |= byBit;
                        continue;
                    }
                    double dLevel = Luminance(iColor);
                    bool bBlack;
                    switch (iReduce)
                    {
                        case ImageConst.REDUCE_TYPE_DITHER:
                            bBlack = dLevel < g_aiDither[y % 4, x % 4];
                            break;
                        case ImageConst.REDUCE_TYPE_ERROR_DIFFUSION:
                        {
                            double dValue = dLevel + adError[x + 1];
                            bBlack = dValue < 128;
                            double dDiff = dValue - (bBlack ? 0 : 255);
                            adError[x + 2] += dDiff * 7 / 16;
                            adNextError[x] += dDiff * 3 / 16;
                            adNextError[x + 1] += dDiff * 5 / 16;
                            adNextError[x + 2] += dDiff / 16;
                            break;
                        }
                        default:
                            bBlack = dLevel < 128;
                            break;
                    }
                    if (bBlack)
                    {
                        m_abyPrimaryColor[y][iDot / 8] |= byBit;
                    }
                }
                double[] adSwap = adError;
                adError = adNextError;
                adNextError = adSwap;
            }
        }

        protected static double Luminance(int iColor)
        {
            return 0.299 * ((iColor >> 16) & 0xFF) + 0.587 * ((iColor >> 8) & 0xFF) + 0.114 * (iColor & 0xFF);
        }

        protected static int Distance(int iColor1, int iColor2)
        {
            int r = ((iColor1 >> 16) & 0xFF) - ((iColor2 >> 16) & 0xFF);
            int g = ((iColor1 >> 8) & 0xFF) - ((iColor2 >> 8) & 0xFF);
            int b = (iColor1 & 0xFF) - (iColor2 & 0xFF);
            return r * r + g * g + b * b;
        }
    }
}
