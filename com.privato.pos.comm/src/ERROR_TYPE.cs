using System;

namespace com.privato.pos.comm
{
	/// <summary> Error codes of the parallel port I/O, as CommControlException codes. </summary>
	public class ERROR_TYPE
	{
		/// <summary>Illegal argument or structure.</summary>
		public const int INVALID_DATA = ResCommException.ERR_ILLEGAL_PARAMETER;
		/// <summary>The driver refused the access.</summary>
		public const int DRIVER_IROKA_ACCESS_DENIED = ResCommException.ERR_NOT_ACCEPTED;
		/// <summary>The driver found no device.</summary>
		public const int DRIVER_IROKA_DEVICE_NOT_FOUND = ResCommException.ERR_NO_DEVICE;
		/// <summary>Any other driver error.</summary>
		public const int DRIVER_IROKA_GENERAL_ERROR = ResCommException.ERR_IO;
		/// <summary>The device is powered off.</summary>
		public const int DRIVER_IROKA_POWER_OFF = ResCommException.ERR_POWEROFF;
	}
}
