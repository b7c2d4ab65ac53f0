namespace com.privato.upos.check.image
{
	/// <summary> Turns an image the way the image configuration says and into the color asked for:
	/// rotation, then a monochrome image of the dots darker than the threshold.
	/// </summary>
	public class ConvertImage : CommonComponent, BaseConvertImage
	{
		protected ImageConfigStruct m_objConfig = new ImageConfigStruct();

		/// <summary> Constructor</summary>
		public ConvertImage(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		public virtual void SetImageConfig(ImageConfigStruct objConfig)
		{
			m_objConfig = objConfig;
		}

		/// <summary> Converts an image</summary>
		/// <param name="objImage">image</param>
		/// <param name="iColor">color of the result (ImageData.COLOR_*)</param>
		/// <returns>the converted image</returns>
		public virtual ImageData ExecuteConvert(ImageData objImage, int iColor)
		{
			if (m_objConfig.GetRotate() == ImageConfigStruct.ROTATE_270)
			{
				objImage = Rotate270(objImage);
			}
			if (iColor == ImageData.COLOR_MONO && objImage.GetColor() != ImageData.COLOR_MONO)
			{
				byte[] abyDots = objImage.GetData();
				for (int i = 0; i < abyDots.Length; i++)
				{
					abyDots[i] = (byte) (abyDots[i] < m_objConfig.GetThreshold() ? 0 : 255);
				}
			}
			objImage.SetColor(iColor);
			return objImage;
		}

		/// <summary> The image turned by 270 degrees clockwise: its right edge becomes the top</summary>
		protected virtual ImageData Rotate270(ImageData objImage)
		{
			int iWidth = objImage.GetWidth();
			int iHeight = objImage.GetHeight();
			ImageData objRotated = objImage.Crop(new System.Drawing.Rectangle(0, 0, iWidth, iHeight));
			byte[] abyDots = objRotated.GetData();
			for (int iY = 0; iY < iWidth; iY++)
			{
				for (int iX = 0; iX < iHeight; iX++)
				{
					abyDots[iY * iHeight + iX] = (byte) objImage.GetDot(iWidth - 1 - iY, iX);
				}
			}
			objRotated.SetWidth(iHeight);
			objRotated.SetHeight(iWidth);
			objRotated.SetXResolution(objImage.GetYResolution());
			objRotated.SetYResolution(objImage.GetXResolution());
			return objRotated;
		}
	}
}
