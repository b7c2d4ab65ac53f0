namespace com.privato.upos.check.image
{
	/// <summary> Sharpens an image: each dot is weighed with the center weight, and the four dots
	/// half the matrix size away along the rows and columns with the border weight, the sum divided
	/// by the sum of the weights. A change smaller than the bi-tonal threshold is dropped as noise;
	/// then dots up to the black threshold become black and from the white threshold white.
	/// </summary>
	public class SharpnessImage : CommonComponent, BaseSharpnessImage
	{
		protected SharpnessConfigStruct m_objConfig = new SharpnessConfigStruct();

		/// <summary> Constructor</summary>
		public SharpnessImage(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		public virtual void SetSharpnessConfig(SharpnessConfigStruct objConfig)
		{
			m_objConfig = objConfig;
		}

		/// <summary> Sharpens an image</summary>
		/// <param name="objImage">image</param>
		/// <param name="iColor">color of the image the result is made into</param>
		/// <returns>the sharpened image</returns>
		public virtual ImageData ExecuteShapness(ImageData objImage, int iColor)
		{
			int iWidth = objImage.GetWidth();
			int iHeight = objImage.GetHeight();
			int iReach = m_objConfig.GetMatrixSize() / 2;
			if (iReach < 1)
			{
				return objImage;
			}
			float fCenter = m_objConfig.GetCenterWeight();
			float fBorder = m_objConfig.GetBorderWeight();
			float fSum = fCenter + 4 * fBorder;
			if (fSum == 0)
			{
				fSum = 1;
			}
			ImageData objSharp = objImage.Crop(new System.Drawing.Rectangle(0, 0, iWidth, iHeight));
			byte[] abyDots = objSharp.GetData();
			for (int iY = 0; iY < iHeight; iY++)
			{
				for (int iX = 0; iX < iWidth; iX++)
				{
					int iDot = objImage.GetDot(iX, iY);
					float fLevel = (fCenter * iDot + fBorder * (objImage.GetDot(iX - iReach, iY) + objImage.GetDot(iX + iReach, iY)
						+ objImage.GetDot(iX, iY - iReach) + objImage.GetDot(iX, iY + iReach))) / fSum;
					int iLevel = System.Math.Max(0, System.Math.Min(255, (int) System.Math.Round(fLevel)));
					if (System.Math.Abs(iLevel - iDot) < m_objConfig.GetBiTonalThreshold())
					{
						iLevel = iDot;
					}
					if (iLevel <= m_objConfig.GetBlackThreshold())
					{
						iLevel = 0;
					}
					else if (iLevel >= m_objConfig.GetWhiteThreshold())
					{
						iLevel = 255;
					}
					abyDots[iY * iWidth + iX] = (byte) iLevel;
				}
			}
			return objSharp;
		}
	}
}
