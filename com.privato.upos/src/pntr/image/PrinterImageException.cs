using System;

namespace com.privato.upos.pntr.image
{
    /// <summary>
    /// Thrown when an image cannot be read or printed. It carries the UnifiedPOS ResultCode (106
    /// illegal, 109 no file, 114 extended) and the extended code (206 too big, 207 bad format).
    /// </summary>
    public class PrinterImageException : Exception
    {
        private int m_iErrorCode;
        private int m_iErrorCodeExtended;

        public PrinterImageException(int iErrorCode, string strMessage)
            : this(iErrorCode, 0, strMessage)
        {
        }

        public PrinterImageException(int iErrorCode, int iErrorCodeExtended, string strMessage)
            : base(strMessage)
        {
            m_iErrorCode = iErrorCode;
            m_iErrorCodeExtended = iErrorCodeExtended;
        }

        public int GetErrorCode()
        {
            return m_iErrorCode;
        }

        public int GetErrorCodeExtended()
        {
            return m_iErrorCodeExtended;
        }

        public string GetMessage()
        {
            return (Message == null) ? "" : Message;
        }
    }
}
