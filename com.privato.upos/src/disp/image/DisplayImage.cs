namespace com.privato.upos.disp.image
{
	/// <summary>
	/// The images that DisplayBitmap loads into a graphic window: numbered from 256 on, and sent
	/// with the command that shows them.
	/// </summary>
	public class DisplayImage : CommonImage, BaseDisplayImage
	{
		/// <summary>First number of an image that DisplayBitmap loads.</summary>
		protected const int FIRST_NUMBER = 256;

		protected int m_iNextNumber = FIRST_NUMBER;

		/// <summary>
		/// Reads a bitmap file into the work area.
		/// </summary>
		/// <returns>The number of the image.</returns>
		public virtual int DisplayBitmap(string strFileName, int iWidth, int iAlignmentX, int iAlignmentY)
		{
			lock (this)
			{
				RegistrationImageStruct objImage = CreateRegistrationImage(strFileName, iWidth, iAlignmentX, iAlignmentY);
				objImage.SetImageNumber(m_iNextNumber++);
				m_objWorkImage = objImage;
				return objImage.GetImageNumber();
			}
		}

		/// <summary>
		/// The command that shows an image at a dot of the window, with all its data (the display
		/// shows what falls in the window).
		/// </summary>
		public override byte[] GetDisplayCommand(int iImageNumber, int iX, int iY, int iWidth, int iHeight)
		{
			RegistrationImageStruct objImage = SearchImage(iImageNumber);
			if (objImage == null)
			{
				throw new com.privato.uposcommon.IllegalParameterException(1004, "iImageNumber");
			}
			return m_objCommand.CreateImageDataCommand(iX, iY, objImage.GetImageWidth(), objImage.GetImageHeight(), objImage.GetColumnImageData());
		}
	}
}
