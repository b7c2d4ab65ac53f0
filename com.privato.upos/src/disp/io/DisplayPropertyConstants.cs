namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Values the port control compares: the port's power reporting capability, the power state the
	/// port reports (CommHelper.GetPowerStatus), the brightness steps and the SMBus connection.
	/// </summary>
	public class DisplayPropertyConstants
	{
		public const int Q_POWERREPORTING_NONE = 0;
		public const int Q_POWERREPORTING_STANDARD = 1;
		public const int Q_POWERREPORTING_ADVANCED = 2;

		/// <summary>Power states: unknown, online, off, offline, off or offline.</summary>
		public const int Q_POWERREPORTING_POWEROFFOFFEREDONLY_FOROPOS = 2000;
		public const int Q_POWERREPORTING_POWEROFFONLINE = 2001;
		public const int Q_POWERREPORTING_POWEROFF = 2002;
		public const int Q_POWERREPORTING_OFFLINE = 2003;
		public const int Q_POWERREPORTING_OFFLINE_BUSY = 2004;

		/// <summary>Brightness percent of one device step (steps 0 to 4).</summary>
		public const int PROP_DEVICEBRIGHTNESSCONTROL_DIVISION = 20;

		/// <summary>Connection type (entry ConnectionType) of a display on an SMBus serial line.</summary>
		public const int SMBUS_CONNECTTYPE = 3;
	}
}
