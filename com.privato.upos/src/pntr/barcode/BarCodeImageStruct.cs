using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	//
	// Description: A barcode made as a block of its own: where it goes, its size, its quiet zone
	// (none when the block is transparent) and, once made, its printer command.
	//

	public class BarCodeImageStruct : CommonStruct
	{
		public virtual int GetAlignment() { return m_iAlignment; }
		public virtual void SetAlignment(int iAlignment) { m_iAlignment = iAlignment; }
		public virtual int GetWidth() { return m_iWidth; }
		public virtual void SetWidth(int iWidth) { m_iWidth = iWidth; }
		public virtual int GetHeight() { return m_iHeight; }
		public virtual void SetHeight(int iHeight) { m_iHeight = iHeight; }
		public virtual bool GetTransparent() { return m_bTransparent; }
		public virtual void SetTransparent(bool bTransparent) { m_bTransparent = bTransparent; }
		public virtual int GetQuietZone() { return m_iQuietZone; }
		public virtual void SetQuietZone(int iQuietZone) { m_iQuietZone = iQuietZone; }
		public virtual byte[] GetCommand() { return m_abyCommand; }
		public virtual void SetCommand(byte[] abyCommand) { m_abyCommand = (abyCommand == null) ? new byte[0] : abyCommand; }

		private int		m_iAlignment	= BarCodeConst.RP_BARCODE_ALIGN_LEFT;
		private int		m_iWidth		= 0;
		private int		m_iHeight		= 0;
		private bool	m_bTransparent	= false;
		private int		m_iQuietZone	= 0;
		private byte[]	m_abyCommand	= new byte[0];
	}
}
