namespace com.privato.upos.disp.win
{
	/// <summary>
	/// An image shown in a graphic window: its number and the dot position of its top left corner.
	/// </summary>
	public class ImageDataStruct : com.privato.uposcommon.util.CommonStruct
	{
		private int m_iImageNumber;
		private int m_iRowPosition;
		private int m_iColumnPosition;

		public virtual int GetImageNumber()
		{
			return m_iImageNumber;
		}
		public virtual void SetImageNumber(int iImageNumber)
		{
			m_iImageNumber = iImageNumber;
		}
		public virtual int GetRowPosition()
		{
			return m_iRowPosition;
		}
		public virtual void SetRowPosition(int iRowPosition)
		{
			m_iRowPosition = iRowPosition;
		}
		public virtual int GetColumnPosition()
		{
			return m_iColumnPosition;
		}
		public virtual void SetColumnPosition(int iColumnPosition)
		{
			m_iColumnPosition = iColumnPosition;
		}
	}
}
