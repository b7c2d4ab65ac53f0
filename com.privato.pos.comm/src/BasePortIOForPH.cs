using System;

namespace com.privato.pos.comm
{
	/// <summary> What the port I/O of the PortHandler driver offers beside CommonPortIO. </summary>
	public interface BasePortIOForPH
	{
		/// <summary> Sets the USB serial compatible mode; must be called before the port is opened. </summary>
		void SetUSBSerialMode(bool bSet);

		/// <summary> Whether the spool functions of the driver are initialized. </summary>
		bool IsPHInitializeFinished();

		/// <summary> Whether the PortHandler driver is initialized. </summary>
		bool IsPHInitialized();
	}
}
