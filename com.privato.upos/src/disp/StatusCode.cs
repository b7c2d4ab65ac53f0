namespace com.privato.upos.disp
{
	/// <summary>
	/// Device states that the service reports as a printer state error (PowerState values).
	/// </summary>
	public class StatusCode
	{
		/// <summary>The device is off or offline (PowerState.OffOffline).</summary>
		public const int POWER_OFF_OFFLINE = 2004;
	}
}
