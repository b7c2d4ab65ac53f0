namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Page mode constants: alignment of the printed lines, print density and colour.
	/// </summary>
	public class CommonPageModeConst
	{
		/// <summary>Lines start at the horizontal position (no alignment).</summary>
		public const int PAL_ALIGN_FREE = -1;
		/// <summary>Normal density.</summary>
		public const int RP_DENSITY_NORMAL = 0;
		/// <summary>Double density across the line.</summary>
		public const int RP_DENSITY_WIDTH = 1;
		/// <summary>Factor of the double density across the line.</summary>
		public const int RP_DENSITY_WIDTH_VALUE = 2;
		/// <summary>First (primary) colour.</summary>
		public const int PAL_COLOR_1 = 1;
	}
}
