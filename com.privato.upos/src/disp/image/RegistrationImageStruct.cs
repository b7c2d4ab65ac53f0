/*
 * A plain holder in which each setter stores its value without checks. DisplayImage sets the
 * number and reads the width, height and column data from it to build the command that shows the
 * image.
 */
namespace com.privato.upos.disp.image
{
	/// <summary>
	/// An image ready for the display: its number, size in dots, alignment and column data.
	/// </summary>
	public class RegistrationImageStruct : com.privato.uposcommon.util.CommonStruct
	{
		private int m_iImageNumber;
		private int m_iImageWidth;
		private int m_iImageHeight;
		private int m_iAlignmentX;
		private int m_iAlignmentY;
		/// <summary>
		/// Starts as an empty array rather than null, so an image whose data was never set adds no
		/// data bytes to a command; SetColumnImageData can still store null.
		/// </summary>
		private byte[] m_abyColumnImageData = new byte[0];

		public virtual int GetImageNumber()
		{
			return m_iImageNumber;
		}
		public virtual void SetImageNumber(int iImageNumber)
		{
			m_iImageNumber = iImageNumber;
		}
		public virtual int GetImageWidth()
		{
			return m_iImageWidth;
		}
		public virtual void SetImageWidth(int iImageWidth)
		{
			m_iImageWidth = iImageWidth;
		}
		public virtual int GetImageHeight()
		{
			return m_iImageHeight;
		}
		public virtual void SetImageHeight(int iImageHeight)
		{
			m_iImageHeight = iImageHeight;
		}
		public virtual int GetAlignmentX()
		{
			return m_iAlignmentX;
		}
		public virtual void SetAlignmentX(int iAlignmentX)
		{
			m_iAlignmentX = iAlignmentX;
		}
		public virtual int GetAlignmentY()
		{
			return m_iAlignmentY;
		}
		public virtual void SetAlignmentY(int iAlignmentY)
		{
			m_iAlignmentY = iAlignmentY;
		}
		public virtual byte[] GetColumnImageData()
		{
			return m_abyColumnImageData;
		}
		public virtual void SetColumnImageData(byte[] abyColumnImageData)
		{
			m_abyColumnImageData = abyColumnImageData;
		}
	}
}
