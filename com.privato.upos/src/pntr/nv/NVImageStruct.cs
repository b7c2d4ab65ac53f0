using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.nv
{
    //
    // Description: One image registered in the printer's non-volatile (NV) memory: the file and
    // how it was converted, which tell whether a new request is the same image, and its key code.
    //

    public class NVImageStruct : CommonStruct
    {
        public virtual string GetFileName() { return m_strFileName; }
        public virtual void SetFileName(string strFileName) { m_strFileName = (strFileName == null) ? "" : strFileName; }
        public virtual int GetImageWidth() { return m_iImageWidth; }
        public virtual void SetImageWidth(int iWidth) { m_iImageWidth = iWidth; }
        public virtual int GetImageHeight() { return m_iImageHeight; }
        public virtual void SetImageHeight(int iHeight) { m_iImageHeight = iHeight; }
        public virtual int GetPrintingDPI() { return m_iPrintingDPI; }
        public virtual void SetPrintingDPI(int iDpi) { m_iPrintingDPI = iDpi; }
        public virtual int GetUsedColor() { return m_iUsedColor; }
        public virtual void SetUsedColor(int iColors) { m_iUsedColor = iColors; }
        public virtual int GetReducingColorType() { return m_iReducingColorType; }
        public virtual void SetReducingColorType(int iType) { m_iReducingColorType = iType; }
        public virtual int GetKeyCode() { return m_iKeyCode; }
        public virtual void SetKeyCode(int iKeyCode) { m_iKeyCode = iKeyCode; }
        public virtual int GetCheckSum() { return m_iCheckSum; }
        public virtual void SetCheckSum(int iCheckSum) { m_iCheckSum = iCheckSum; }
        public virtual int GetAlignment() { return m_iAlignment; }
        public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }

        /// <summary>True when the other struct is the same image converted the same way, whatever its key code.</summary>
        public virtual bool IsSameImage(NVImageStruct objOther)
        {
            return Equals(objOther, new string[] { "KeyCode" });
        }

        private string  m_strFileName           = "";
        private int     m_iImageWidth           = 0;
        private int     m_iImageHeight          = 0;
        private int     m_iPrintingDPI          = 0;
        private int     m_iUsedColor            = 0;
        private int     m_iReducingColorType    = 0;
        private int     m_iKeyCode              = 0;
        private int     m_iCheckSum             = 0;
        private int     m_iAlignment            = 0;
    }
}
