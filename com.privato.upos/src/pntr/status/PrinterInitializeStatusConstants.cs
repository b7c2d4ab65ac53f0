namespace com.privato.upos.pntr.status
{
	/// <summary>
	/// Progress of a printer initialization, as BasePrinterInitialization.CheckInitializeProgress
	/// returns it.
	/// </summary>
	public class PrinterInitializeStatusConstants
	{
		/// <summary>The initialization of the reset count has ended and was notified.</summary>
		public const int PRNINT_INITNOTIFY_COMPLETE = com.privato.upos.pntr.init.PrinterInitializeConst.PTR_INIT_ALL_DONE;
	}
}
