using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.image
{
    //
    // Description: How an image is turned into dots (colours, reduction, the paper it must fit)
    // and, once read, the sizes of the original and of the converted image.
    //

    public class ImageDataStruct : CommonStruct
    {
        public ImageDataStruct()
        {
        }

        public ImageDataStruct(int iMaxPaperWidth)
        {
            m_iMaxPaperWidth = iMaxPaperWidth;
        }

        public ImageDataStruct(int iMaxPaperWidth, int iMaxPaperHeight)
        {
            m_iMaxPaperWidth = iMaxPaperWidth;
            m_iMaxPaperHeight = iMaxPaperHeight;
        }

        public virtual int GetMaxPaperWidth() { return m_iMaxPaperWidth; }
        public virtual void SetMaxPaperWidth(int iWidth) { m_iMaxPaperWidth = iWidth; }
        public virtual void SetMaxPaperHeight(int iHeight) { m_iMaxPaperHeight = iHeight; }
        public virtual int GetReduceMode() { return m_iReduceMode; }
        public virtual void SetReduceMode(int iReduceMode) { m_iReduceMode = iReduceMode; }
        public virtual void SetAdjustingWithDMA(bool bAdjusting) { }
        /// <summary>Colours printed, first the primary one (0 = black), then the custom colour as RGB.</summary>
        public virtual int[] GetColor() { return m_aiColor; }
        public virtual void SetColor(int[] aiColor) { m_aiColor = (aiColor == null) ? new int[] { 0 } : aiColor; }
        /// <summary>Vertical over horizontal resolution; the image height is scaled by it.</summary>
        public virtual float GetDPIRatio() { return m_fDPIRatio; }
        public virtual void SetDPIRatio(float fRatio) { m_fDPIRatio = fRatio; }
        public virtual int GetOrgImageWidth() { return m_iOrgImageWidth; }
        public virtual void SetOrgImageWidth(int iWidth) { m_iOrgImageWidth = iWidth; }
        public virtual int GetOrgImageHeight() { return m_iOrgImageHeight; }
        public virtual void SetOrgImageHeight(int iHeight) { m_iOrgImageHeight = iHeight; }
        /// <summary>Size of the converted image in dots.</summary>
        public virtual int GetImageWidth() { return m_iImageWidth; }
        public virtual void SetImageWidth(int iWidth) { m_iImageWidth = iWidth; }
        public virtual int GetImageHeight() { return m_iImageHeight; }
        public virtual void SetImageHeight(int iHeight) { m_iImageHeight = iHeight; }

        private int     m_iMaxPaperWidth    = 0;            // Width the image must fit in dots.
        private int     m_iMaxPaperHeight   = 0;            // Height the image must fit in dots (0: any).
        private int     m_iReduceMode       = ImageConst.REDUCE_TYPE_DITHER;
        private int[]   m_aiColor           = new int[] { 0 };
        private float   m_fDPIRatio         = 1.0f;
        private int     m_iOrgImageWidth    = 0;            // Pixels of the read image.
        private int     m_iOrgImageHeight   = 0;
        private int     m_iImageWidth       = 0;            // Dots of the converted image.
        private int     m_iImageHeight      = 0;
    }
}
