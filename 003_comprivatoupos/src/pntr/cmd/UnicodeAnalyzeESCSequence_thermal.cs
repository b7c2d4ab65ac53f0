namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Unicode analysis for thermal printers, which take the alignment (ESC a) only at the start
	/// of a line: an alignment sequence in the middle of a line is put at the line's start, so it
	/// aligns the whole line it stands in.
	/// </summary>
	public class UnicodeAnalyzeESCSequence_thermal : UnicodeAnalyzeESCSequence
	{
		protected override byte[] CreateAlignmentCommand(int iAlignment, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objDeviceCapabilityStruct.GetCapAlignment(iStation))
			{
				return new byte[0];
			}
			byte[] abyCommand = m_objCommandCreator.GetCommandAlignment(iAlignment, iStation);
			m_iAlignment = iAlignment;
			if (m_iCursorPosition == 0 || abyCommand.Length == 0)
			{
				return abyCommand;
			}
			m_objBufferData.Insert(m_iLineStartOffset, abyCommand);
			return new byte[0];
		}
	}
}
