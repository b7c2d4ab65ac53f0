namespace com.privato.upos.disp
{
	/// <summary>
	/// Commands of the display that the service sends itself: descriptors and user-defined
	/// characters.
	/// </summary>
	public class DisplayServiceCommand
	{
		/// <summary>
		/// Turns a descriptor on or off: US # n m, n 1 on (blinking comes from the blink
		/// attribute sent before it) or 0 off, m the descriptor number from 1.
		/// </summary>
		public virtual byte[] CreateDescriptorCommand(int iDescriptor, int iSetDescriptor)
		{
			byte byState = (byte)(iSetDescriptor == DisplayConst.DISP_SD_OFF ? 0 : 1);
			return new byte[] { 0x1F, (byte)'#', byState, (byte)(iDescriptor + 1) };
		}

		/// <summary>
		/// Turns every descriptor off: US # 0 0.
		/// </summary>
		public virtual byte[] GetAllDescriptorClearCommand()
		{
			return new byte[] { 0x1F, (byte)'#', 0, 0 };
		}

		/// <summary>
		/// Selects the user-defined characters: ESC % 1.
		/// </summary>
		public virtual byte[] GetGlyphOnCommand()
		{
			return new byte[] { 0x1B, (byte)'%', 1 };
		}
	}
}
