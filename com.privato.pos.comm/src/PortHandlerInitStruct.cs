using System;

namespace com.privato.pos.comm
{
	/// <summary> Communication setting of a port of the PortHandler driver (PortHandlerIO): the logical port
	///  name; the remote service URL is "" (this machine), the device type a thermal printer. It carries the
	///  serial settings too, which count for a serial port. </summary>
	public class PortHandlerInitStruct : SerialInitStruct
	{
		/// <summary>Device type of a thermal printer.</summary>
		public const int DEVICE_TYPE_THERMAL = 1;

		/// <summary>Logical port name of the driver.</summary>
		protected string m_strLogicalPortName = "";

		/// <summary> Gets the logical port name. </summary>
		public virtual string GetLogicalPortName() { return m_strLogicalPortName; }

		/// <summary> Sets the logical port name. </summary>
		public virtual void SetLogicalPortName(string strLogicalPortName)
		{
			m_strLogicalPortName = strLogicalPortName.ToString();
		}

		/// <summary> Gets the remote service URL: this machine. </summary>
		public virtual string GetRemoteServiceURL() { return ""; }

		/// <summary> Gets the device type: a thermal printer. </summary>
		public virtual int GetDeviceType() { return DEVICE_TYPE_THERMAL; }

		/// <summary> Equal when the logical port name and the serial and common settings are equal. </summary>
		public override bool Equals(System.Object objEquals)
		{
			if (!(objEquals is PortHandlerInitStruct))
			{
				return false;
			}
			PortHandlerInitStruct comp = (PortHandlerInitStruct) objEquals;
			if (!m_strLogicalPortName.Equals(comp.m_strLogicalPortName))
			{
				return false;
			}
			return base.Equals(objEquals);
		}
	}
}
