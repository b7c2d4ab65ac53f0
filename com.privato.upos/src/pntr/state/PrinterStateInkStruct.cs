namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// State of each ink cartridge of the printer (UnifiedPOS cartridge state, 0 while unknown).
	/// </summary>
	public class PrinterStateInkStruct : uposcommon.util.CommonStruct
	{
		private int[] m_aiInkCartridgeState = new int[8];

		public virtual int GetInkCartridgeState(int iCartridge) { return m_aiInkCartridgeState[iCartridge]; }
	}
}
