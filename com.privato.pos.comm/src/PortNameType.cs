using System;

namespace com.privato.pos.comm
{
	/// <summary> How a USB port is named (UsbInitStruct; the PortNameType setting that SetupPOS writes). </summary>
	public enum PortNameType : int
	{
		/// <summary>Named by its port name.</summary>
		TM_USB_COM = 1,
	}
}
