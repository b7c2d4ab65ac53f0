using System;

namespace com.privato.pos.comm
{
	/// <summary> Error codes of CommControlException and their default messages.
	///  The codes are the ones the services map to UPOS errors (e.g. CommonScannerService.CreatePosControlException):
	///  2 not initialized, 3 no device (illegal port name or no connection), 4 not open, 5 port used by another,
	///  6 I/O error, 7 illegal initialization structure, 8 illegal parameter, 9 unsupported, 10 native module failed, 11 already open,
	///  12 power off, 13 busy, 21 unknown (the message tells the cause). </summary>
	public class ResCommException
	{
		/// <summary>Init was called on an initialized port.</summary>
		public const int ERR_OCCURRED_INITIALIZED = 1;
		/// <summary>The port is not initialized.</summary>
		public const int ERR_NOT_INITIALIZED = 2;
		/// <summary>The port name is illegal, or the device couldn't be connected.</summary>
		public const int ERR_NO_DEVICE = 3;
		/// <summary>The port is not open.</summary>
		public const int ERR_NOT_OPENED = 4;
		/// <summary>The port is being used by another system.</summary>
		public const int ERR_NOT_ACCEPTED = 5;
		/// <summary>Input/output error.</summary>
		public const int ERR_IO = 6;
		/// <summary>The initialization structure names no usable I/O class.</summary>
		public const int ERR_ILLEGAL_INIT_STRUCT = 7;
		/// <summary>Illegal parameter.</summary>
		public const int ERR_ILLEGAL_PARAMETER = 8;
		/// <summary>The function or setting is not supported.</summary>
		public const int ERR_UNSUPPORTED_API = 9;
		/// <summary>The native module of the port could not be loaded or failed.</summary>
		public const int ERR_NATIVE_METHOD = 10;
		/// <summary>The port is already open.</summary>
		public const int ERR_OCCURRED_OPENED = 11;
		/// <summary>The power of the device is off.</summary>
		public const int ERR_POWEROFF = 12;
		/// <summary>The device is busy.</summary>
		public const int ERR_BUSY = 13;
		/// <summary>The connection was closed by the other side.</summary>
		public const int ERR_ALREADY_CLOSED = 14;
		/// <summary>No data.</summary>
		public const int ERR_NO_DATA = 15;
		/// <summary>Any other error; the message tells the cause.</summary>
		public const int ERR_UNKNOWN = 21;

		/// <summary> Gets the default message of an error code. </summary>
		/// <param name="iErrorCode"> Error code. </param>
		/// <returns> Message. </returns>
		public static string GetMessage(int iErrorCode)
		{
			switch (iErrorCode)
			{
				case ERR_OCCURRED_INITIALIZED: return "The port is already initialized.";
				case ERR_NOT_INITIALIZED: return "It is not initialized.";
				case ERR_NO_DEVICE: return "The port name is illegal, or couldn't be connected to the device.";
				case ERR_NOT_OPENED: return "The port is not open.";
				case ERR_NOT_ACCEPTED: return "The port is being used by the other system.";
				case ERR_IO: return "Failed in the input/output of the port.";
				case ERR_ILLEGAL_INIT_STRUCT: return "The contents of the initialization information class are illegal.";
				case ERR_ILLEGAL_PARAMETER: return "Parameter is illegal.";
				case ERR_UNSUPPORTED_API: return "The setting is not supported.";
				case ERR_NATIVE_METHOD: return "Failed the native method processing.";
				case ERR_OCCURRED_OPENED: return "The port is already open.";
				case ERR_POWEROFF: return "The power supply of the device is off.";
				case ERR_BUSY: return "The device is busy.";
				case ERR_ALREADY_CLOSED: return "The port had been closed.";
				case ERR_NO_DATA: return "There is no data.";
				default: return "Unknown error.";
			}
		}
	}
}
