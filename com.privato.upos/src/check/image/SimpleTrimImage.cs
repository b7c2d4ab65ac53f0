using System.Drawing;

namespace com.privato.upos.check.image
{
	/// <summary> Trims an image to the document: after the frame is taken off every side, each side
	/// to trim loses the lines up to the first one that holds paper (a dot brighter than the
	/// threshold), at most the maximum of the left and bottom sides; the horizontal margin is left
	/// beside the paper. An image without paper is left as it is.
	/// </summary>
	public class SimpleTrimImage : CommonComponent, BaseTrimImage
	{
		protected TrimConfigStruct m_objConfig = new TrimConfigStruct();

		/// <summary> Constructor</summary>
		public SimpleTrimImage(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		public virtual void SetTrimConfig(TrimConfigStruct objConfig)
		{
			m_objConfig = objConfig;
		}

		/// <summary> Trims an image in place</summary>
		public virtual void ExecuteTrim(ImageData objImage)
		{
			Trim(objImage, m_objConfig, false);
		}

		/// <summary> Trims an image in place</summary>
		/// <param name="objImage">image</param>
		/// <param name="objConfig">trim setting</param>
		/// <param name="bMajority">a line holds paper only when at least half of its dots are paper</param>
		internal static void Trim(ImageData objImage, TrimConfigStruct objConfig, bool bMajority)
		{
			int iFrame = objConfig.GetFrameSize();
			Rectangle objArea = new Rectangle(iFrame, iFrame, objImage.GetWidth() - 2 * iFrame, objImage.GetHeight() - 2 * iFrame);
			ImageData objFramed = objImage.Crop(objArea);
			if (objFramed == null)
			{
				return;
			}
			int iWidth = objFramed.GetWidth();
			int iHeight = objFramed.GetHeight();
			int[] aiColumns = new int[iWidth];
			int[] aiRows = new int[iHeight];
			for (int iY = 0; iY < iHeight; iY++)
			{
				for (int iX = 0; iX < iWidth; iX++)
				{
					if (objFramed.GetDot(iX, iY) > objConfig.GetThreshold())
					{
						aiColumns[iX]++;
						aiRows[iY]++;
					}
				}
			}
			int iLeft = FirstPaperLine(aiColumns, iHeight, bMajority, false);
			int iRight = FirstPaperLine(aiColumns, iHeight, bMajority, true);
			int iTop = FirstPaperLine(aiRows, iWidth, bMajority, false);
			int iBottom = FirstPaperLine(aiRows, iWidth, bMajority, true);
			if (iLeft < 0 || iTop < 0)
			{
				return;
			}
			int iSide = objConfig.GetTrimSide();
			int iMargin = objConfig.GetHMargin();
			Rectangle objPaper = new Rectangle(0, 0, iWidth, iHeight);
			if ((iSide & TrimConfigStruct.SIDE_LEFT) != 0)
			{
				objPaper.X = Limit(System.Math.Max(0, iLeft - iMargin), objConfig.GetMaxLeft());
			}
			if ((iSide & TrimConfigStruct.SIDE_TOP) != 0)
			{
				objPaper.Y = iTop;
			}
			int iRightEdge = iWidth;
			if ((iSide & TrimConfigStruct.SIDE_RIGHT) != 0)
			{
				iRightEdge = iWidth - System.Math.Max(0, iRight - iMargin);
			}
			int iBottomEdge = iHeight;
			if ((iSide & TrimConfigStruct.SIDE_BOTTOM) != 0)
			{
				iBottomEdge = iHeight - Limit(iBottom, objConfig.GetMaxBottom());
			}
			objPaper.Width = iRightEdge - objPaper.X;
			objPaper.Height = iBottomEdge - objPaper.Y;
			ImageData objTrimmed = objFramed.Crop(objPaper);
			objImage.SetWidth(objTrimmed.GetWidth());
			objImage.SetHeight(objTrimmed.GetHeight());
			objImage.SetData(objTrimmed.GetData());
		}

		/// <summary> Number of lines before the first line that holds paper, counted from the start or
		/// the end; -1 when none does</summary>
		private static int FirstPaperLine(int[] aiCounts, int iLength, bool bMajority, bool bFromEnd)
		{
			int iNeeded = bMajority ? (iLength + 1) / 2 : 1;
			for (int i = 0; i < aiCounts.Length; i++)
			{
				if (aiCounts[bFromEnd ? aiCounts.Length - 1 - i : i] >= iNeeded)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary> Dots to trim, at most the maximum (0: no limit)</summary>
		private static int Limit(int iDots, int iMaximum)
		{
			return (iMaximum > 0 && iDots > iMaximum) ? iMaximum : iDots;
		}
	}
}
