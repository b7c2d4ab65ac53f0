/*
 * Exception for printer state errors that carries a primary and an extended error code beside the
 * message. The three shorter constructors all chain to the full one and supply 0 for the extended
 * code and an empty message when these are omitted.
 */
using System;
namespace com.privato.upos.pntr.state
{
    public class PrinterStateException : System.Exception
    {
        /// <summary>The printer is being initialized, or being reset.</summary>
        public const int INITIALIZING = com.privato.uposcommon.ThermalPOSPrinterConst.UPOS_EPTR_INITIALIZING;
        /// <summary>
        /// Both codes reuse the shared thermal printer constants, so they compare equal to codes
        /// taken from that class.
        /// </summary>
        public const int RESETTING = com.privato.uposcommon.ThermalPOSPrinterConst.UPOS_EPTR_RESTART;

        private int m_iErrorCode;
        private int m_iErrorCodeExtended;

        public virtual int GetErrorCode()
        {
            return m_iErrorCode;
        }

        public virtual int GetErrorCodeExtended()
        {
            return m_iErrorCodeExtended;
        }

        public virtual string GetMessage()
        {
            return base.Message;
        }

        public PrinterStateException(int iErrorCode) : this(iErrorCode, 0, "")
        {
        }

        public PrinterStateException(int iErrorCode, int iErrorCodeExtended) : this(iErrorCode, iErrorCodeExtended, "")
        {
        }

        public PrinterStateException(int iErrorCode, string strMessage) : this(iErrorCode, 0, strMessage)
        {
        }

        public PrinterStateException(int iErrorCode, int iErrorCodeExtended, string strMessage) : base(strMessage)
        {
            m_iErrorCode = iErrorCode;
            m_iErrorCodeExtended = iErrorCodeExtended;
        }
    }
}
