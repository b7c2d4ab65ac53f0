namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Control characters of the application's (guest's) print data.
	/// </summary>
	public class UnicodeConst
	{
		public const char GUEST_HT = '\t';
		public const char GUEST_LINEFEED = '\n';
		public const char GUEST_RETURN = '\r';
	}
}
