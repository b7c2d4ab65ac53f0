// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the exception a service object throws, with the UnifiedPOS error code and extended error code.

using System;

namespace Microsoft.PointOfService
{
    public class PosControlException : Exception
    {
        private readonly ErrorCode m_eErrorCode;
        private readonly int m_iErrorCodeExtended;

        public PosControlException(string message, ErrorCode errorCode)
            : this(message, errorCode, 0, null)
        {
        }

        public PosControlException(string message, ErrorCode errorCode, int errorCodeExtended)
            : this(message, errorCode, errorCodeExtended, null)
        {
        }

        public PosControlException(string message, ErrorCode errorCode, Exception innerException)
            : this(message, errorCode, 0, innerException)
        {
        }

        public PosControlException(string message, ErrorCode errorCode, int errorCodeExtended, Exception innerException)
            : base(message, innerException)
        {
            m_eErrorCode = errorCode;
            m_iErrorCodeExtended = errorCodeExtended;
        }

        public ErrorCode ErrorCode
        {
            get { return m_eErrorCode; }
        }

        public int ErrorCodeExtended
        {
            get { return m_iErrorCodeExtended; }
        }
    }
}
