namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Power state before the port has reported one (PowerState.Unknown).
	/// </summary>
	public class PowerTypeConstants
	{
		public const int POWERSTATUS_UNKNOWN = 2000;
	}
}
