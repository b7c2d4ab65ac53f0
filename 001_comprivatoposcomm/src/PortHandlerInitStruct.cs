using System;

namespace com.privato.pos.comm
{
	/// <summary> Communication setting of a port of the PortHandler driver (PortHandlerIO): the logical port
	///  name, the remote service URL ("" for this machine) and the device type. It carries the serial settings
	///  too, which count for a serial port. </summary>
	public class PortHandlerInitStruct : SerialInitStruct
	{
		/// <summary>Device type of a thermal printer.</summary>
		public const int DEVICE_TYPE_THERMAL = 1;

		/// <summary>Logical port name of the driver.</summary>
		protected string m_strLogicalPortName = "";
		/// <summary>Remote service URL.</summary>
		protected string m_strRemoteServiceURL = "";
		/// <summary>Device type.</summary>
		protected int m_iDeviceType = DEVICE_TYPE_THERMAL;

		/// <summary> Gets the logical port name. </summary>
		public virtual string GetLogicalPortName() { return m_strLogicalPortName; }

		/// <summary> Sets the logical port name. </summary>
		public virtual void SetLogicalPortName(string strLogicalPortName)
		{
			m_strLogicalPortName = strLogicalPortName.ToString();
		}

		/// <summary> Gets the remote service URL. </summary>
		public virtual string GetRemoteServiceURL() { return m_strRemoteServiceURL; }

		/// <summary> Sets the remote service URL. </summary>
		public virtual void SetRemoteServiceURL(string strRemoteServiceURL)
		{
			m_strRemoteServiceURL = strRemoteServiceURL.ToString();
		}

		/// <summary> Gets the device type. </summary>
		public virtual int GetDeviceType() { return m_iDeviceType; }

		/// <summary> Sets the device type. </summary>
		public virtual void SetDeviceType(int iDeviceType)
		{
			m_iDeviceType = iDeviceType;
		}

		/// <summary> Equal when the driver settings and the serial and common settings are equal. </summary>
		public override bool Equals(System.Object objEquals)
		{
			if (!(objEquals is PortHandlerInitStruct))
			{
				return false;
			}
			PortHandlerInitStruct comp = (PortHandlerInitStruct) objEquals;
			if (!m_strLogicalPortName.Equals(comp.m_strLogicalPortName) || !m_strRemoteServiceURL.Equals(comp.m_strRemoteServiceURL) || m_iDeviceType != comp.m_iDeviceType)
			{
				return false;
			}
			return base.Equals(objEquals);
		}
	}
}
