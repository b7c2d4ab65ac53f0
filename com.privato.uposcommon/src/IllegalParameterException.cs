/*
 * An exception that carries an integer error code along with its message. Callers read the code as
 * a non-negative number, and two known codes add a fixed explanation to the message text.
 */
using System;

namespace com.privato.uposcommon
{
    public class IllegalParameterException
        : Exception
    {
        private int m_iErrorCode;

        /// <summary>
        /// Passes an empty message, so GetMessage returns only the code's explanation, if it has
        /// one.
        /// </summary>
        public IllegalParameterException( int iErrorCode)
            : this(iErrorCode , "" )
        {

        }

        public IllegalParameterException( int iErrorCode , String strMessage)
            : base (strMessage)
        {
            m_iErrorCode = iErrorCode;
        }

        public int GetErrorCode()
        {
            int iRetCode = m_iErrorCode;
            // Negative codes are reported by their magnitude; for example, -1004 returns 1004.
            if ( iRetCode < 0)
            {
                iRetCode = iRetCode * -1;
            }
            return iRetCode;
        }

        /// <summary>
        /// エラー内容の取得
        /// </summary>
        /// <returns>エラーの内容文字列の詳細</returns>
        public String GetMessage()
        {
            string msg = base.Message;
            if ( msg == null)
            {
                msg = "";
            }

            // The switch tests the stored code, not its magnitude, so -1004 gets no text added;
            // any other code returns the base message unchanged.
            switch ( m_iErrorCode )
            {
                case 1004:
                    msg += "An undefined parameter value was set.";
                    break;
                case 1003:
                    msg += "An unsupported parameter value was set.";
                    break;
            }
            return msg;
        }
    }
}
