namespace com.privato.upos.disp.io
{
	/// <summary>
	/// What the printer state of a display behind a printer is asked to confirm
	/// (BaseConfirmState.ConfirmCondition).
	/// </summary>
	public class PrinterStateConstants
	{
		/// <summary>
		/// The printer is on line and has no error; its paper and cover do not count (as for a
		/// cash drawer on the printer).
		/// </summary>
		public const int COMMON_CONDITON = 8;
	}
}
