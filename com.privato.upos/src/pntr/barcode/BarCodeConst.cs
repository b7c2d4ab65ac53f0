namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Barcode constants: HRI text positions (UnifiedPOS PTR_BC_TEXT_*) and alignments.
	/// </summary>
	public class BarCodeConst
	{
		public const int RP_BARCODE_CMD_RP_HRI_NONE = -11;
		public const int RP_BARCODE_CMD_RP_HRI_ABOVE = -12;
		public const int RP_BARCODE_CMD_RP_HRI_BELOW = -13;

		public const int RP_BARCODE_ALIGN_LEFT = -1;
		public const int RP_BARCODE_ALIGN_CENTER = -2;
		public const int RP_BARCODE_ALIGN_RIGHT = -3;
	}
}
