namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Unicode analysis for thermal printers, which take the alignment (ESC a) only at the start
	/// of a line: an alignment sequence in the middle of a line is put at the line's start, so it
	/// aligns the whole line it stands in.
	/// </summary>
	public class UnicodeAnalyzeESCSequence_thermal : UnicodeAnalyzeESCSequence
	{
		/// <summary>True while the attributes are set back; the alignment then goes where it stands.</summary>
		protected bool m_bNormalCommand = false;

		protected override byte[] CreateNormalCommand()
		{
			m_bNormalCommand = true;
			try
			{
				return base.CreateNormalCommand();
			}
			finally
			{
				m_bNormalCommand = false;
			}
		}

		protected override byte[] CreateAlignmentCommand(int iAlignment, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objDeviceCapabilityStruct.GetCapAlignment(iStation))
			{
				return new byte[0];
			}
			byte[] abyCommand = m_objCommandCreator.GetCommandAlignment(iAlignment, iStation);
			m_iAlignment = iAlignment;
			if (m_iCursorPosition == 0 || abyCommand.Length == 0 || m_bNormalCommand)
			{
				return abyCommand;
			}
			m_objBufferData.Insert(m_iLineStartOffset, abyCommand);
			return new byte[0];
		}
	}
}
