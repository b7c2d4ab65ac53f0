using System;

namespace com.privato.pos.comm
{
	/// <summary> Settings and result values of the port I/O classes. The power values are the port power
	///  codes (0 online .. 4 power off) that PortHandlerIO.CheckPowerStatus returns too. </summary>
	public class CommConfig
	{
		/// <summary>The device is powered and online.</summary>
		public const int PRINTER_POWER_STATUS_UP = 0;
		/// <summary>The device answers but is not ready yet (reported as offline).</summary>
		public const int JPOS_PR_INITIALIZING = 3;
		/// <summary>The device is powered off or not connected.</summary>
		public const int PRINTER_POWER_STATUS_DOWN = 4;
		/// <summary>Port status: cover closed (the port has no cover fault).</summary>
		public const int PRINTER_COVER_TOP_CLOSED = 0;

		/// <summary>Flow control off: data is sent whatever the device state.</summary>
		public const int FLOWCONTROL_OFF = 0;
		/// <summary>Flow controlled by the device (the default).</summary>
		public const int FLOWCONTROL_PRINTER_DUTYCONTROL = 1;
		/// <summary>Forced flow control.</summary>
		public const int FLOWCONTROL_FORCE = 2;

		/// <summary>Init on an initialized port.</summary>
		public const int EPTR_ALREADY_INITIALIZE = ResCommException.ERR_OCCURRED_INITIALIZED;
		/// <summary>The port is already open in this process.</summary>
		public const int EPTR_MP_ALREADY_OPEN = ResCommException.ERR_OCCURRED_OPENED;
		/// <summary>The port is held by another process.</summary>
		public const int EPTR_PORT_ALREADY_OPENED = ResCommException.ERR_NOT_ACCEPTED;
		/// <summary>The device is powered off.</summary>
		public const int EPTR_POWEROFF = ResCommException.ERR_POWEROFF;
	}
}
