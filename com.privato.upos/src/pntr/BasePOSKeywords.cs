namespace com.privato.upos.pntr
{
	/// <summary>
	/// Keywords the command creators compare settings with: station indexes, slip kinds, status
	/// requests, alignment, quality and the other values the printer setting carries.
	/// </summary>
	public class BasePOSKeywords
	{
		/// <summary>ResultCode of an illegal parameter.</summary>
		public const int OPOS_E_ILLEGAL = 106;

		/// <summary>Station indexes (receipt, slip, journal).</summary>
		public const int PTR_S_RECEIPT = 0;
		public const int PTR_S_SLIP = 1;
		public const int PTR_S_JOURNAL = 2;

		/// <summary>Slip mechanisms, asked for by station presence; none is a station index 0-4.</summary>
		public const int PTR_TP_ROLL_SLIP = 5;
		public const int PTR_TP_EJECTOR_SLIP = 6;
		public const int PTR_TP_TRACK_SLIP = 7;
		public const int PTR_TP_BRIDGE_SLIP = 8;
		public const int PTR_TP_IMPRINTER_SLIP = 9;

		/// <summary>Real-time status requests; the first three are DLE EOT 1, 2 and 3.</summary>
		public const int PTR_RT_CHARACTER = 1;
		public const int PTR_RT_ROWNO = 2;
		public const int PTR_RT_SENSOR = 3;
		public const int PTR_RT_ROLL_SLIP = 4;
		public const int PTR_RT_TRACK_SLIP = 5;
		public const int PTR_RT_BRIDGE_SLIP = 6;

		/// <summary>Logo locations (UnifiedPOS PTR_L_TOP / PTR_L_BOTTOM).</summary>
		public const int PTR_L_TOP = 1;
		public const int PTR_L_BOTTOM = 2;

		/// <summary>Rotation modes (UnifiedPOS PTR_RP_*).</summary>
		public const int PTR_RP_NORMAL = 1;
		public const int PTR_RP_RIGHT90 = 257;
		public const int PTR_RP_LEFT90 = 258;
		public const int PTR_RP_ROTATE180 = 259;

		/// <summary>Alignment (UnifiedPOS PTR_BC_LEFT/CENTER/RIGHT); the default is left.</summary>
		public const int PTR_TP_DEFAULT = -1;
		public const int PTR_TP_LEFT = -1;
		public const int PTR_TP_CENTER = -2;
		public const int PTR_TP_RIGHT = -3;

		/// <summary>Normal character size (1 time).</summary>
		public const int PTR_TP_TP1_NORMAL = 1;

		/// <summary>Underline off.</summary>
		public const int PTR_UL_OFF = 0;

		/// <summary>Print quality: speed (draft) or high (letter quality).</summary>
		public const int PTR_LQ_SPEED = 0;
		public const int PTR_LQ_HIGH = 1;

		/// <summary>Typeface name that forces high quality and refuses decorations.</summary>
		public const string PTR_TP_OCRB = "OCR-B";

		/// <summary>Cutter type bit of a cutter that cuts the paper through (full cut).</summary>
		public const int PTR_CT_CONTINUOUS = 32;

		/// <summary>Slip sides.</summary>
		public const int PTR_SS_FRONT = 1;
		public const int PTR_SS_BACK = 2;

		/// <summary>Slip LED modes.</summary>
		public const int PTR_TP_LED_OFF = 0;
		public const int PTR_TP_LED_SLOW_FLASH = 1;
		public const int PTR_TP_LED_FAST_FLASH = 2;

		/// <summary>Line head type of a line (no mark at the line head).</summary>
		public const int PTR_CP_LINE = 0;
	}
}
