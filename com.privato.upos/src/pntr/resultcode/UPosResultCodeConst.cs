namespace com.privato.upos.pntr.resultcode
{
	/// <summary>
	/// Messages of the errors that the printer classes raise.
	/// </summary>
	public class UPosResultCodeConst
	{
		/// <summary>The printer does not support the function.</summary>
		public const string THERM_PRINTER_NOT_SUPPORTED_IN_THIS_PRINTER = "The function is not supported in this printer.";
	}
}
