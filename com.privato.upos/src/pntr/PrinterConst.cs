namespace com.privato.upos.pntr
{
	/// <summary>
	/// UnifiedPOS printer constants the service compares its parameters with.
	/// </summary>
	public class PrinterConst
	{
		/// <summary>PrintBitmap width: print the bitmap as it is, one pixel a dot.</summary>
		public const int PTR_BM_ASIS = -11;
	}
}
