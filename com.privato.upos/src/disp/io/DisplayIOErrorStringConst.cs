using System;

namespace com.privato.upos.disp.io
{
	/// <summary> <code>ErrorString</code> data of an are defined statically.
	/// <p>
	/// </summary>
	/// <since> UnifiedPOS 1.5
	/// </since>
	public class DisplayIOErrorStringConst
	{
		/// <summary> It is Invalid port or can't connect to device.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_BAD_PORT = "The port name is illegal, or couldn't be connected to the device.";
		
		/// <summary> Port was opened by other program.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_PORT_OPENED = "The port is already open.";
		
		/// <summary> Port was closed.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_PORT_NOT_OPEN = "The port is not open.";
		
		/// <summary> Port is initialized.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_PORT_INITIALIZED = "The port is already initialized.";
		
		/// <summary> Port isn't initialized.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_PORT_NOT_INITIALIZE = "The port is not initialized.";
		
		/// <summary> It time-outs by transmission.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_SEND_TIMEOUT = "The transmission became timeout.";
		
		/// <summary> It failed with instance generating of the printer.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_PRN_CREATE_INSTANCE = "Failed to create an instance of the printer.";
		
		/// <summary> Device power is OFF.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_POWER_OFF = "The power supply of the device is off.";
		
		/// <summary> Device become off line.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_OFFLINE = "The device is offline.";
		
		/// <summary> Device is used by other program.
		/// <p>
		/// </summary>
		public const System.String ERROR_STR_OFF_OFFLINE = "The device is busy.";
		
		/// <summary> Default constructor
		/// </summary>
		public DisplayIOErrorStringConst()
		{
		}
	}
}
