// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the five UnifiedPOS events (arguments and handlers) that service objects raise.

using System;
using System.Threading;

namespace Microsoft.PointOfService
{
    public delegate void DataEventHandler(object sender, DataEventArgs e);
    public delegate void DeviceErrorEventHandler(object sender, DeviceErrorEventArgs e);
    public delegate void OutputCompleteEventHandler(object sender, OutputCompleteEventArgs e);
    public delegate void DirectIOEventHandler(object sender, DirectIOEventArgs e);
    public delegate void StatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);

    /// <summary>Input data are ready. Each instance gets its own EventId, so a service can match it later.</summary>
    public class DataEventArgs : EventArgs
    {
        private static int g_iLastEventId;
        private readonly int m_iEventId;
        private readonly int m_iStatus;

        public DataEventArgs(int status)
        {
            m_iStatus = status;
            m_iEventId = Interlocked.Increment(ref g_iLastEventId);
        }

        public int EventId
        {
            get { return m_iEventId; }
        }

        public int Status
        {
            get { return m_iStatus; }
        }
    }

    /// <summary>An error occurred; the application answers through ErrorResponse.</summary>
    public class DeviceErrorEventArgs : EventArgs
    {
        private readonly ErrorCode m_eErrorCode;
        private readonly int m_iErrorCodeExtended;
        private readonly ErrorLocus m_eErrorLocus;

        public DeviceErrorEventArgs(ErrorCode errorCode, int errorCodeExtended, ErrorLocus errorLocus, ErrorResponse errorResponse)
        {
            m_eErrorCode = errorCode;
            m_iErrorCodeExtended = errorCodeExtended;
            m_eErrorLocus = errorLocus;
            ErrorResponse = errorResponse;
        }

        public ErrorCode ErrorCode
        {
            get { return m_eErrorCode; }
        }

        public int ErrorCodeExtended
        {
            get { return m_iErrorCodeExtended; }
        }

        public ErrorLocus ErrorLocus
        {
            get { return m_eErrorLocus; }
        }

        public ErrorResponse ErrorResponse { get; set; }
    }

    /// <summary>The asynchronous output request OutputId has completed.</summary>
    public class OutputCompleteEventArgs : EventArgs
    {
        private readonly int m_iOutputId;

        public OutputCompleteEventArgs(int outputId)
        {
            m_iOutputId = outputId;
        }

        public int OutputId
        {
            get { return m_iOutputId; }
        }
    }

    /// <summary>A device-specific event; the application may change Data and Object.</summary>
    public class DirectIOEventArgs : EventArgs
    {
        public DirectIOEventArgs(int eventNumber, int data, object obj)
        {
            Data = data;
            Object = obj;
        }

        public int Data { get; set; }

        public object Object { get; set; }
    }

    /// <summary>The device's status (for example its power state) has changed.</summary>
    public class StatusUpdateEventArgs : EventArgs
    {
        private readonly int m_iStatus;

        public StatusUpdateEventArgs(int status)
        {
            m_iStatus = status;
        }

        public int Status
        {
            get { return m_iStatus; }
        }
    }
}
