using System;

namespace com.privato.pos.comm
{
	/// <summary> Base of the port I/O classes (PortHandlerIO, CommonParallelIO). A port control (PortControl)
	///  creates one from the I/O class name of its PortInitStruct, calls Init once, then opens, uses, closes
	///  the port and finally calls Term. The port control serializes the calls. </summary>
	public abstract class CommonPortIO
	{
		/// <summary>Power status not known.</summary>
		protected const int POWER_STS_UNKNOWN = PowerControl.POWER_STS_UNKNOWN;

		/// <summary>Init has been done.</summary>
		protected bool m_bInitialize = false;
		/// <summary>The port is open.</summary>
		protected bool m_bOpen = false;
		/// <summary>An empty read waits a little, for callers that poll in a loop.</summary>
		protected bool m_bSleepRead = false;
		/// <summary>Port name.</summary>
		protected string m_strPortName = "";
		/// <summary>Default output timeout (ms).</summary>
		protected int m_iOutputTimeout = 100;
		/// <summary>Default input timeout (ms).</summary>
		protected int m_iInputTimeout = 100;
		/// <summary>Output buffer size.</summary>
		protected int m_iOutputBufferSize = 4096;
		/// <summary>Input buffer size.</summary>
		protected int m_iInputBufferSize = 4096;
		/// <summary>Extra power checks after a DOWN result.</summary>
		protected int m_iOfflineCount = 2;
		/// <summary>Wait between those checks (ms).</summary>
		protected int m_iOfflineRetryIntervalTime = 25;

		/// <summary> Initializes the I/O with the communication setting. </summary>
		public abstract void Init(PortInitStruct pis);
		/// <summary> Opens the port. </summary>
		public abstract void PortOpen();
		/// <summary> Closes the port. </summary>
		public abstract void PortClose();
		/// <summary> Reconnects the port. </summary>
		public abstract void PortReconnect();
		/// <summary> Resets the port or the device on it. </summary>
		public abstract void PortReset();
		/// <summary> Writes data with the default timeout. </summary>
		public abstract int PortWrite(byte[] abyData, int iOffset, int iOutputLength);
		/// <summary> Writes data. </summary>
		public abstract int PortWrite(byte[] abyData, int iOffset, int iOutputLength, int iTimeout);
		/// <summary> Reads data with the default timeout. </summary>
		public abstract int PortRead(byte[] abyDataBuffer, int iLength);
		/// <summary> Reads data. </summary>
		public abstract int PortRead(byte[] abyDataBuffer, int iLength, int iTimeout);
		/// <summary> Clears the port buffers. </summary>
		public abstract void PortClear(int iClear);
		/// <summary> Executes an I/O control request. </summary>
		public abstract void PortIoControl(CommonIOStruct cis);
		/// <summary> Checks the power status (0 online .. 4 power off, POWER_STS_UNKNOWN). </summary>
		public abstract int CheckPowerStatus();
		/// <summary> Checks the port status. </summary>
		public abstract int CheckPortStatus();
		/// <summary> Sets the flow control (CommConfig.FLOWCONTROL_*). </summary>
		public abstract void SetFlowType(int iFlow);
		/// <summary> Gets the flow control. </summary>
		public abstract int GetFlowType();
		/// <summary> Gets the power reporting capability (0 none, 1 standard, 2 advanced). </summary>
		public abstract int GetCapPowerStatus();
		/// <summary> Gets the flow controls the device supports. </summary>
		public abstract int GetFlowControl();

		/// <summary> Checks the power status as seen with an assumed flow type; this base ignores the flow. </summary>
		public virtual int CheckPowerStatus(int iFlow)
		{
			return CheckPowerStatus();
		}

		/// <summary> Ends the use of the I/O; Init may be called again. </summary>
		public virtual void Term()
		{
			m_bInitialize = false;
		}

		/// <summary> Copies the settings common to all ports. </summary>
		protected virtual void InitializeCommonSettings(PortInitStruct pis)
		{
			m_strPortName = pis.GetPortName();
			m_iOutputTimeout = pis.GetOutputTimeout();
			m_iInputTimeout = pis.GetInputTimeout();
			m_iOutputBufferSize = pis.GetOutputBufferSize();
			m_iInputBufferSize = pis.GetInputBufferSize();
		}

		/// <summary> Throws ERR_NOT_INITIALIZED unless Init was done. </summary>
		protected virtual void CheckInitialize()
		{
			if (!m_bInitialize)
			{
				ThrowCommException(ResCommException.ERR_NOT_INITIALIZED);
			}
		}

		/// <summary> Throws unless the port is initialized and open. </summary>
		protected virtual void CheckOpenPort()
		{
			CheckInitialize();
			if (!m_bOpen)
			{
				ThrowCommException(ResCommException.ERR_NOT_OPENED);
			}
		}

		/// <summary> Throws a CommControlException with the default message of the code. </summary>
		protected virtual void ThrowCommException(int iErrorCode)
		{
			throw new CommControlException(iErrorCode);
		}

		/// <summary> Throws a CommControlException with a message. </summary>
		protected virtual void ThrowCommException(int iErrorCode, string strMessage)
		{
			throw new CommControlException(iErrorCode, strMessage);
		}
	}
}
