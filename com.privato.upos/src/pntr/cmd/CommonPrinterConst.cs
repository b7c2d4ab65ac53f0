namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Printer constants of the command layer: station indexes, page mode print directions and
	/// flags of the printer setting.
	/// </summary>
	public class CommonPrinterConst
	{
		/// <summary>Station index of the receipt.</summary>
		public const int SCF_CP = 0;
		/// <summary>Station index of the slip (replaced by the slip selection).</summary>
		public const int SCF_IPTR = 1;

		/// <summary>Page mode print directions (UnifiedPOS PTR_PD_*): left to right, starting
		/// upper left; bottom to top, starting lower left; right to left, starting lower right;
		/// top to bottom, starting upper right.</summary>
		public const int RP_DIRECT_LR_RIGHT_UPPER = 1;
		public const int RP_DIRECT_AS_LEFT_UPPER = 2;
		public const int RP_DIRECT_RL_LEFT_BELOW = 3;
		public const int RP_DIRECT_AS_RIGHT_BELOW = 4;

		/// <summary>Tab stop every 8 default characters in page mode.</summary>
		public const int PAGEMODE_HT = 8;

		/// <summary>Flag value "true" of the printer setting.</summary>
		public const int PTR_TP_TRUE = 1;
	}
}
