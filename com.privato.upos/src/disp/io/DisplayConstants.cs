namespace com.privato.upos.disp.io
{
	/// <summary>
	/// Power reporting capability as UnifiedPOS names it (PowerReporting).
	/// </summary>
	public class DisplayConstants
	{
		public const int OPOS_PR_NONE = 0;
		public const int OPOS_PR_STANDARD = 1;
		public const int OPOS_PR_ADVANCED = 2;
	}
}
