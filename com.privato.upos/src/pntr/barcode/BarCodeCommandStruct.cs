using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	//
	// Description: The printer command of one barcode and the space it takes: width and height in
	// dots, the part above and below the print line, the quiet zones and the alignment.
	//

	public class BarCodeCommandStruct : CommonStruct
	{
		public virtual byte[] GetCommand() { return m_abyCommand; }
		public virtual void SetCommand(byte[] abyCommand) { m_abyCommand = (abyCommand == null) ? new byte[0] : abyCommand; }
		public virtual int GetWidth() { return m_iWidth; }
		public virtual void SetWidth(int iWidth) { m_iWidth = iWidth; }
		public virtual int GetHeight() { return m_iHeight; }
		public virtual void SetHeight(int iHeight) { m_iHeight = iHeight; }
		/// <summary>Dots above the print line: the bars, and the HRI text printed above them.</summary>
		public virtual int GetAboveLine() { return m_iAboveLine; }
		public virtual void SetAboveLine(int iAboveLine) { m_iAboveLine = iAboveLine; }
		/// <summary>Dots below the print line: the HRI text printed below the bars.</summary>
		public virtual int GetBelowLine() { return m_iBelowLine; }
		public virtual void SetBelowLine(int iBelowLine) { m_iBelowLine = iBelowLine; }
		public virtual int GetLeftMargin() { return m_iLeftMargin; }
		public virtual void SetLeftMargin(int iMargin) { m_iLeftMargin = iMargin; }
		public virtual int GetRightMargin() { return m_iRightMargin; }
		public virtual void SetRightMargin(int iMargin) { m_iRightMargin = iMargin; }
		public virtual int GetAlignment() { return m_iAlignment; }
		public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }

		private byte[]	m_abyCommand	= new byte[0];
		private int		m_iWidth		= 0;
		private int		m_iHeight		= 0;
		private int		m_iAboveLine	= 0;
		private int		m_iBelowLine	= 0;
		private int		m_iLeftMargin	= 0;
		private int		m_iRightMargin	= 0;
		private int		m_iAlignment	= BarCodeConst.RP_BARCODE_ALIGN_LEFT;
	}
}
