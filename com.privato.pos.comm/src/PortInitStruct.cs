using System;

namespace com.privato.pos.comm
{
	
	/// <summary> This abstract class is parent class of all communication setting classes.
	///  This class has some properties as communication setting.</summary>
	public abstract class PortInitStruct
	{
		/// <summary>Port name.</summary>
		protected string m_strPortName = "";
		/// <summary>Port type.</summary>
		protected int m_iPortType = 0;
		/// <summary>IO class name.</summary>
		protected string m_strIoClassName = "";
		/// <summary>Assembly name.</summary>
		protected string m_strAssemblyName = "";
		/// <summary>Size of output buffer.</summary>
		protected int m_iOutputBufferSize = 4096;
		/// <summary>Size of input buffer.</summary>
		protected int m_iInputBufferSize = 4096;
		/// <summary>Time-out of communication function sending data.</summary>
		protected int m_iTransmitTimeout = 10000; // 10,000 ms = 10 sec
		/// <summary>Time-out of communication function receiving data.</summary>
		protected int m_iReceiveTimeout = 1000; // 1000 ms = 1 sec
		/// <summary>Interval time of communication function retry while sending data.</summary>
		protected int m_iTransmitRetryTime = 100;
		/// <summary>Interval time of communication function retry while receiving data.</summary>
		protected int m_iReceiveRetryTime = 100;
		/// <summary>Interval time of thread reading the port.</summary>
		protected int m_iReadThreadInterval = 100;
		/// <summary>Interval time of thread writing the port.</summary>
		protected int m_iWriteThreadInterval = 100;
		/// <summary>Interval time of thread monitoring port status.</summary>
		protected int m_iStatusThreadInterval = 100;
		
		/// <summary> Timeout for output in the queuing float function. (Used by only 1.X version.) </summary>
		protected int m_iOutputTimeout = 100;
		/// <summary> Timeout for input in the queuing function. (Used by only 1.X version.) </summary>
		protected int m_iInputTimeout = 100;
		/// <summary>Time-out of queuing, if DOWN state. </summary>
		protected int m_iQueuingOfflineTimeout = 1000;
		/// <summary> Count of power status checking of CVPR (Used by only 1.X version.) </summary>
		protected int m_iOfflineCount = 2;
		/// <summary> Interval of retry after detecting DOWN state. </summary>
		protected int m_iOfflineRetryIntervalTime = 25;
		
		/// <summary> Log structure (If this is Null, then log isn't output.) </summary>
		protected PortLogStruct m_plsLogObject = null;
		/// <summary> Device ID returned in response to a priv ID queary. </summary>
		protected string m_strDeviceID = "";

		//-------------------------------------------------------------------------
		// Public Method (Getter・Setter)
		//-------------------------------------------------------------------------

		/// <summary> Gets a device ID. </summary>
		/// <returns> Device ID. </returns>
		public virtual string GetDeviceID() { return m_strDeviceID; }
		
		/// <summary> Sets a device ID. </summary>
		/// <param name="strDeviceID"> New device ID. </param>
		public virtual void SetDeviceID(System.String strDeviceID)
		{
			// Stored as given, with no null check, unlike the name setters.
			m_strDeviceID = strDeviceID;
		}
		
		/// <summary> Gets a port name. </summary>
		/// <returns> Port name. </returns>
		public virtual string GetPortName() { return m_strPortName; }
		
		/// <summary> Sets a port name. </summary>
		/// <param name="strPortName"> New port name. </param>
		public virtual void SetPortName(System.String strPortName)
		{
			// ToString on a string returns the same value, so a null argument throws
			// NullReferenceException here instead of storing null; Equals relies on the name never
			// being null.
			m_strPortName = strPortName.ToString();
		}
		
		/// <summary> Gets a port type. (this version is NOT used.) </summary>
		/// <returns> Interface type. </returns>
		public virtual int GetPortType() { return m_iPortType; }
		
		/// <summary> Sets a port type. (this version is NOT used.) </summary>
		/// <param name="iPortType"> New port type. </param>
		public virtual void  SetPortType(int iPortType)
		{
			m_iPortType = iPortType;
		}
		
		/// <summary> Gets a IO class name. </summary>
		/// <returns> IO class name. </returns>
		public virtual string GetIoClassName() { return m_strIoClassName; }
		
		/// <summary> Sets a IO class name. (this version is NOT used.) </summary>
		/// <param name="strIoClassName"> New IO class name. </param>
		public virtual void  SetIoClassName(System.String strIoClassName)
		{
			// A null argument throws here, which keeps the string comparison in Equals from
			// meeting a null field.
			m_strIoClassName = strIoClassName.ToString();
		}
		
		/// <summary> Gets a assembly name. </summary>
		/// <returns> Assembly name. </returns>
		public virtual string GetAssemblyName() { return m_strAssemblyName; }
		
		/// <summary> Sets a asemmbly name. (this version is NOT used.) </summary>
		/// <param name="strAssemblyName"> new assembly name. </param>
		public virtual void  SetAssemblyName(System.String strAssemblyName)
		{
			// A null argument throws here for the same reason as the port and IO class names.
			m_strAssemblyName = strAssemblyName.ToString();
		}
		
		/// <summary> Gets a size of output buffer. </summary>
		/// <returns> Size of output buffer. </returns>
		public virtual int GetOutputBufferSize() { return m_iOutputBufferSize; }
		
		/// <summary> Sets a size of output buffer. (this version is NOT used.) </summary>
		/// <param name="iOutputBufferSize"> New output buffer size. </param>
		public virtual void  SetOutputBufferSize(int iOutputBufferSize)
		{
			m_iOutputBufferSize = iOutputBufferSize;
		}
		
		/// <summary> Gets a size of input buffer. </summary>
		/// <returns> Size of input buffer. </returns>
		public virtual int GetInputBufferSize() { return m_iInputBufferSize; }
		
		/// <summary> Sets a size of input buffer. (this version is NOT used.) </summary>
		/// <param name="iInputBufferSize"> New input buffer size. </param>
		public virtual void  SetInputBufferSize(int iInputBufferSize)
		{
			m_iInputBufferSize = iInputBufferSize;
		}
		
		/// <summary> Gets time-out of sending data. </summary>
		/// <returns> Time-out of sending data. </returns>
		public virtual int GetTransmitTimeout() { return m_iTransmitTimeout; }
		
		/// <summary> Sets time-out of sending data. (this version is NOT used.) </summary>
		/// <param name="iTransmitTimeout"> New time-out of sending data. </param>
		public virtual void  SetTransmitTimeout(int iTransmitTimeout)
		{
			m_iTransmitTimeout = iTransmitTimeout;
		}
		
		/// <summary> Gets a time-out of receiving data. </summary>
		/// <returns> Time-out of receiving data. </returns>
		public virtual int GetReceiveTimeout() { return m_iReceiveTimeout; }
		
		/// <summary> Sets a time-out of receiving data. (this version is NOT used.) </summary>
		/// <param name="iReceiveTimeout"> New time-out of receiving data. </param>
		public virtual void  SetReceiveTimeout(int iReceiveTimeout)
		{
			m_iReceiveTimeout = iReceiveTimeout;
		}
		
		/// <summary> Gets a interval time of retry while sending data. </summary>
		/// <returns> Interval time of retry while sending data. </returns>
		public virtual int GetTransmitRetryTime() { return m_iTransmitRetryTime; }
		
		/// <summary> Sets interval time of retry while sending data. (this version is NOT used.) </summary>
		/// <param name="iTransmitRetryTime"> New interval time of retry while sending data. </param>
		public virtual void  SetTransmitRetryTime(int iTransmitRetryTime)
		{
			m_iTransmitRetryTime = iTransmitRetryTime;
		}
		
		/// <summary> Gets a interval time of retry while receiving data. </summary>
		/// <returns> Interval time of retry while receiving data. </returns>
		public virtual int GetReceiveRetryTime() { return m_iReceiveRetryTime; }
		
		/// <summary> Sets interval time of retry while receiving data. (this version is NOT used.) </summary>
		/// <param name="iReceiveRetryTime"> New interval time of retry while receiving data. </param>
		public virtual void  SetReceiveRetryTime(int iReceiveRetryTime)
		{
			m_iReceiveRetryTime = iReceiveRetryTime;
		}
		
		/// <summary> Gets a interval time of thread reading the port. (this version is NOT used.) </summary>
		/// <returns> Interval time of thread reading the port. </returns>
		public virtual int GetReadThreadInterval() { return m_iReadThreadInterval; }
		
		/// <summary> Sets interval time of thread reading the port. (this version is NOT used.) </summary>
		/// <param name="iReadThreadInterval"> New interval time of thread reading the port. </param>
		public virtual void  SetReadThreadInterval(int iReadThreadInterval)
		{
			m_iReadThreadInterval = iReadThreadInterval;
		}
		
		/// <summary> Gets a interval time of thread writing the port. (this version is NOT used.) </summary>
		/// <returns> Interval time of thread writing the port. </returns>
		public virtual int GetWriteThreadInterval() { return m_iWriteThreadInterval; }
		
		/// <summary> Sets interval time of thread writing the port. (this version is NOT used.) </summary>
		/// <param name="iWriteThreadInterval"> New interval time of thread writing the port. </param>
		public virtual void  SetWriteThreadInterval(int iWriteThreadInterval)
		{
			m_iWriteThreadInterval = iWriteThreadInterval;
		}
		
		/// <summary> Gets a interval time of thread monitoring port status. </summary>
		/// <returns> Interval time of thread monitoring port status. </returns>
		public virtual int GetStatusThreadInterval() { return m_iStatusThreadInterval; }
		
		/// <summary> Sets interval time of thread monitoring port status. </summary>
		/// <param name="iStatusThreadInterval"> New interval time of thread monitoring port status. </param>
		public virtual void  SetStatusThreadInterval(int iStatusThreadInterval)
		{
			m_iStatusThreadInterval = iStatusThreadInterval;
		}
		
		/// <summary> Gets timeout for output in the queuing float function.
		///  (Used by only 1.X version.) </summary>
		/// <returns> Timeout for output in the queuing float function. </returns>
		public int GetOutputTimeout() { return m_iOutputTimeout; }

		/// <summary> Sets timeout for output in the queuing float function.
		///  (Used by only 1.X version.) </summary>
		/// <param name="iTimeout"> New timeout for output. </param>
		public void SetOutputTimeout(int iTimeout)
		{
			// This timeout is the one the port is normally set to; CommonPortWrite and
			// CommonPortRead restore it after any call that uses a different value.
			m_iOutputTimeout = iTimeout;
		}
		
		/// <summary> Gets timeout for input in the queuing function.
		/// (Used by only 1.X version.) </summary>
		/// <returns> Timeout for input in the queuing function. </returns>
		public int GetInputTimeout() { return m_iInputTimeout; }
		
		/// <summary>Sets timeout for input in the queuing float function.
		///  (Used by only 1.X version.)  </summary>
		/// <param name="iTimeout"> New timeout for input. </param>
		public void SetInputTimeout(int iTimeout)
		{
			// The normal input timeout; a read with a different timeout sets it for one call and
			// then puts this value back.
			m_iInputTimeout = iTimeout;
		}
		
		/// <summary> Gets log structure. </summary>
		/// <returns> Log structure. </returns>
		public virtual PortLogStruct GetLogStruct() { return m_plsLogObject; }
		
		/// <summary> Sets a log structure. </summary>
		/// <param name="pls">New log structure. </param>
		public virtual void  SetLogStruct(PortLogStruct pls)
		{
			m_plsLogObject = pls;
		}
		
		/// <summary>Sets time-out of queuing, if DOWN state.</summary>
		/// <param name="iQueuingOfflineTimeout"> New queuing-offline timeout. </param>
		public void SetQueuingOfflineTimeout(int iQueuingOfflineTimeout)
		{
			m_iQueuingOfflineTimeout = iQueuingOfflineTimeout;
		}
		
		/// <summary> Gets time-out of queuing, if DOWN state. </summary>
		/// <returns> Time-out of queuing, if DOWN state. </returns>
		public int GetQueuingOfflineTimeout() { return m_iQueuingOfflineTimeout; }
		
		/// <summary> Gets count of power status checking of CVPR
		///  (Used by only 1.X version.) </summary>
		/// <returns> Count of power status checking of CVPR </returns>
		/// <seealso cref="m_iQueuingOfflineTimeout">
		/// </seealso>
		protected int GetOfflineCount() { return m_iOfflineCount; }
		
		/// <summary> Sets count of power status checking of CVPR
		///  (Used by only 1.X version.) </summary>
		/// <param name="iOfflineCount"> New count of power status checking of CVPR </param>
		/// <seealso cref="m_iQueuingOfflineTimeout">
		/// </seealso>
		protected void SetOfflineCount(int iOfflineCount)
		{
			// Only subclasses can change the retry count; CheckPowerStatus reads it as the number
			// of extra checks after a DOWN result.
			this.m_iOfflineCount = iOfflineCount;
		}
		
		/// <summary>Gets interval of retry after detecting DOWN state. </summary>
		/// <returns> Interval of retry after checking power off status. </returns>
		protected int GetOfflineRetryIntervalTime() { return m_iOfflineRetryIntervalTime; }
		
		/// <summary> Sets interval of retry after detecting DOWN state. </summary>
		/// <param name="iOfflineRetryIntervalTime"> New interval of retry after checking power off status. </param>
		protected void SetOfflineRetryIntervalTime(int iOfflineRetryIntervalTime)
		{
			// The wait between those extra checks is in milliseconds and is passed straight to
			// Monitor.Wait.
			m_iOfflineRetryIntervalTime = iOfflineRetryIntervalTime;
		}
		
		
		//-------------------------------------------------------------------------
		// Public Method
		//-------------------------------------------------------------------------

		/// <summary> Judge equality of both values.
		///  If all property are same to both values, this method thinks that two values are equal. </summary>
		/// <param name="objEquals"> Other communication setting class. </param>
		/// <returns> Result of comparison (true : Both values are same, false : Both values are different). </returns>
		public override bool Equals(System.Object objEquals)
		{
			
			// Stays false unless every compared field matches, so a null argument or an object of
			// another type compares unequal.
			bool bRetStatus = false;
			
			// Any subclass passes this test, so the base alone does not check that both objects
			// are of the same concrete type; the subclasses check that before calling it.
			if (objEquals is PortInitStruct)
			{
				PortInitStruct comp = (PortInitStruct) objEquals;
				// Strings use ordinal, case-sensitive comparison. The device ID is not part of the
				// comparison, so two settings that differ only in device ID compare equal.
				if (this.m_strPortName.Equals(comp.m_strPortName) && 
					this.m_strIoClassName.Equals(comp.m_strIoClassName) && 
					this.m_strAssemblyName.Equals(comp.m_strAssemblyName) && 
					this.m_iOutputBufferSize == comp.m_iOutputBufferSize && 
					this.m_iInputBufferSize == comp.m_iInputBufferSize && 
					this.m_iTransmitTimeout == comp.m_iTransmitTimeout && 
					this.m_iReceiveTimeout == comp.m_iReceiveTimeout && 
					this.m_iTransmitRetryTime == comp.m_iTransmitRetryTime && 
					this.m_iReceiveRetryTime == comp.m_iReceiveRetryTime && 
					this.m_iReadThreadInterval == comp.m_iReadThreadInterval && 
					this.m_iWriteThreadInterval == comp.m_iWriteThreadInterval && 
					this.m_iStatusThreadInterval == comp.m_iStatusThreadInterval && 
					this.m_iPortType == comp.m_iPortType && 
					this.m_iOutputTimeout == comp.m_iOutputTimeout && 
					this.m_iQueuingOfflineTimeout == comp.m_iQueuingOfflineTimeout && 
					this.m_iOfflineCount == comp.m_iOfflineCount && 
					this.m_iOfflineRetryIntervalTime == comp.m_iOfflineRetryIntervalTime && 
					this.m_iInputTimeout == comp.m_iInputTimeout)
				{
					// Log objects match when both are null or when both are set and equal; one set
					// and one null compares unequal.
					if (m_plsLogObject == null && comp.m_plsLogObject == null)
					{
						bRetStatus = true;
					}
					else if (m_plsLogObject != null && comp.m_plsLogObject != null)
					{
						if (m_plsLogObject.Equals(comp.m_plsLogObject))
						{
							bRetStatus = true;
						}
					}
				}
			}
			return bRetStatus;
		}
	}
}
