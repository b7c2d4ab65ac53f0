namespace com.privato.uposcommon
{
	/// <summary> Title: ThermalMSRConst.cs
	///
	/// Description: Constant of MSR.<br>
	/// </summary>
	public class ThermalMSRConst
	{

		/// <summary>
		/// Specified when some data did not appear in some larger field of information.
		/// </summary>    
		public const int UPOS_EMSR_ACCOUNTNUMBER = 8001;

		/// <summary>
		/// Specified when some data did not appear in some larger field of information
		/// </summary>
		public const int UPOS_EMSR_SECONDFIELD = 8002;

		/// <summary>
		/// Specified when some data did not appear in some larger field of information
		/// </summary>
		public const int UPOS_EMSR_EXPIRATIONDATE = 8003;

		/// <summary>
		/// Specified when some data did not appear in some larger field of information
		/// </summary>
		public const int UPOS_EMSR_SERVICECODE = 8004;

		/// <summary>
		/// Specified when some data did not appear in some larger field of information
		/// </summary>
		public const int UPOS_EMSR_SURNAME = 8005;

		/// <summary>
		/// The amount of data obtained from Track 1 is outside valid limits.
		/// </summary>
		public const int UPOS_EMSR_INVALID_LENGTH = 8006;

		/// <summary>
		/// DataEvent occurred for the track that was not selected for parse data.
		/// </summary>
		public const int UPOS_EMSR_WRONG_TRACK = 8007;

		/// <summary>
		/// There is a mismatch between decoded characters and obtained characters.
		/// </summary>
		public const int UPOS_EMSR_DISAGREE_ACCOUNTNUMBER = 8011;

		/// <summary>
		/// There is a mismatch between decoded characters and obtained characters.
		/// </summary>
		public const int UPOS_EMSR_DISAGREE_SERVICECODE = 8012;

		/// <summary>
		/// There is a mismatch between decoded characters and obtained characters.
		/// </summary>
		public const int UPOS_EMSR_DISAGREE_EXPIRATIONDATE = 8013;

		/// <summary>
		/// Keyboard hook switch is opend.
		/// </summary>
		public const int UPOS_EMSR_KBHOOKOPEN = 8021;

		/// <summary>
		/// Starting keystroke input occurred.
		/// </summary>
		public const int UPOS_EMSR_KBHOOKSTART = 8022;

		/// <summary>
		/// Terminated keystroke input occurred.
		/// </summary>
		public const int UPOS_EMSR_KBHOOKSTOP = 8023;

		/// <summary>
		/// Keyboard hook switch is closed.
		/// </summary>
		public const int UPOS_EMSR_KBHOOKCLOSE = 8024;

		/// <summary>
		/// The MSR event obtaining buffer overflow occurred.
		/// </summary>
		public const int UPOS_EMSR_FAILURE = 8025;
	}
    }
