using System;

namespace com.privato.pos.comm
{
	/// <summary> Port control that can present a USB port as a serial one (PortControl is one). </summary>
	public interface PortControl_USBSerialCompatible : BasePortControl
	{
		/// <summary> Sets the USB serial compatible mode; takes effect when the port is opened. </summary>
		void SetUSBSerialMode(bool bSet);

		/// <summary> Endorsement font mode of the device in USB serial compatible mode. </summary>
		bool EndorseFontMode { get; set; }
	}
}
