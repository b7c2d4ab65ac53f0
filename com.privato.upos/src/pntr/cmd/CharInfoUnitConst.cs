namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Units a character's size is given in (CharacterInformationStruct.GetUnit).
	/// </summary>
	public class CharInfoUnitConst
	{
		/// <summary>Size in dots of the station's own resolution.</summary>
		public const int DOT_UNIT = 0;
		/// <summary>Size in dots of the horizontal motion unit (one inch divided), which page mode
		/// double density doubles.</summary>
		public const int ONE_INCH_UNIT = 1;
	}
}
