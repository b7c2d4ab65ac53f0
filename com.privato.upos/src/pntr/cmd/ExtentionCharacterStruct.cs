namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// A font of the extension (flexible) fonts: besides what CharacterInformationStruct holds,
	/// the line feed that suits it and the font type the print command selects it with.
	/// </summary>
	public class ExtentionCharacterStruct : CharacterInformationStruct
	{
		private int m_iLineFeed;
		private int m_iPrintCommand;
		private int m_iBaseLine;

		/// <summary>
		/// Dots of the font above its base line.
		/// </summary>
		public virtual int GetBaseLine()
		{
			return m_iBaseLine;
		}
		public virtual void SetBaseLine(int iBaseLine)
		{
			m_iBaseLine = iBaseLine;
		}

		public virtual int GetLineFeed()
		{
			return m_iLineFeed;
		}
		public virtual void SetLineFeed(int iLineFeed)
		{
			m_iLineFeed = iLineFeed;
		}

		public virtual int GetPrintCommand()
		{
			return m_iPrintCommand;
		}
		public virtual void SetPrintCommand(int iPrintCommand)
		{
			m_iPrintCommand = iPrintCommand;
		}
	}
}
