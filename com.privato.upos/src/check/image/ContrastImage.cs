namespace com.privato.upos.check.image
{
	/// <summary> Changes the contrast of an image: each dot moves away from (contrast above 50) or
	/// toward (below 50) a pivot, mid gray for type 0 and the image's mean level for type 1; the
	/// ratio (percent) sets how far contrast 0 or 100 moves a dot: 50 makes contrast 100 double the
	/// distance and contrast 0 flatten it.
	/// </summary>
	public class ContrastImage : CommonComponent, BaseContrastImage
	{
		protected ContrastConfigStruct m_objConfig = new ContrastConfigStruct();

		/// <summary> Constructor</summary>
		public ContrastImage(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		public virtual void SetContrastConfig(ContrastConfigStruct objConfig)
		{
			m_objConfig = objConfig;
		}

		/// <summary> Changes the contrast of an image in place</summary>
		/// <param name="objImage">image</param>
		/// <param name="iContrast">contrast, 0 to 100</param>
		/// <returns>the image</returns>
		public virtual ImageData ExecuteContrast(ImageData objImage, int iContrast)
		{
			byte[] abyDots = objImage.GetData();
			if (iContrast == 50 || abyDots.Length == 0)
			{
				return objImage;
			}
			double dFactor = 1.0 + (iContrast - 50) * m_objConfig.GetRatio() / 2500.0;
			double dPivot = 128;
			if (m_objConfig.GetType() == 1)
			{
				long lSum = 0;
				foreach (byte byDot in abyDots)
				{
					lSum += byDot;
				}
				dPivot = (double) lSum / abyDots.Length;
			}
			for (int i = 0; i < abyDots.Length; i++)
			{
				double dLevel = dPivot + (abyDots[i] - dPivot) * dFactor;
				abyDots[i] = (byte) System.Math.Max(0, System.Math.Min(255, System.Math.Round(dLevel)));
			}
			return objImage;
		}
	}
}
