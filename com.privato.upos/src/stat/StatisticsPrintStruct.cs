using System;

namespace com.privato.upos.stat
{
	/// <summary>
	/// What one station printed, for the printer's statistics: characters, printed lines, fed
	/// lines, paper cuts, bar codes and stamps. Each Set...Count adds to its count.
	/// </summary>
	public class StatisticsPrintStruct
	{
		private int m_iStation;
		private int m_iCharPrintedCount;
		private int m_iLinePrintedCount;
		private int m_iLineFeedCount;
		private int m_iRecPaperCutCount;
		private int m_iBarCodePrintedCount;
		private int m_iStampFireCount;

		/// <param name="iStation">Station index: 0 receipt, 1 slip, 2 journal.</param>
		public StatisticsPrintStruct(int iStation)
		{
			m_iStation = iStation;
		}

		public int GetStation()
		{
			return m_iStation;
		}

		public int GetCharPrintedCount()
		{
			return m_iCharPrintedCount;
		}
		public void SetCharPrintedCount(int iCount)
		{
			m_iCharPrintedCount += iCount;
		}

		/// <summary>
		/// Adds an area (a bar code) as the characters of default size that it covers.
		/// </summary>
		/// <param name="iHeight">Height of the area in dots.</param>
		/// <param name="iWidth">Width of the area in dots.</param>
		/// <param name="iCharHeight">Height of a default character in dots.</param>
		/// <param name="iCharWidth">Width of a default character in dots.</param>
		/// <param name="iLineSpacing">Line spacing in dots.</param>
		public void SetCharPrintedCount(int iHeight, int iWidth, int iCharHeight, int iCharWidth, int iLineSpacing)
		{
			int iLineHeight = Math.Max(iCharHeight, iLineSpacing);
			if (iLineHeight <= 0 || iCharWidth <= 0)
			{
				return;
			}
			int iLines = (iHeight + iLineHeight - 1) / iLineHeight;
			int iChars = (iWidth + iCharWidth - 1) / iCharWidth;
			m_iCharPrintedCount += iLines * iChars;
		}

		/// <summary>
		/// Adds an image printed at a width as the characters of default size that it covers.
		/// </summary>
		/// <param name="iPrintWidth">Printed width in dots.</param>
		/// <param name="iImageWidth">Width of the image in dots.</param>
		/// <param name="iImageHeight">Height of the image in dots.</param>
		/// <param name="iCharHeight">Height of a default character in dots.</param>
		/// <param name="iCharWidth">Width of a default character in dots.</param>
		/// <param name="iLineSpacing">Line spacing in dots.</param>
		public void SetCharPrintedCount(int iPrintWidth, int iImageWidth, int iImageHeight, int iCharHeight, int iCharWidth, int iLineSpacing)
		{
			if (iImageWidth <= 0)
			{
				return;
			}
			int iPrintHeight = (int)((long)iImageHeight * iPrintWidth / iImageWidth);
			SetCharPrintedCount(iPrintHeight, iPrintWidth, iCharHeight, iCharWidth, iLineSpacing);
		}

		public int GetLinePrintedCount()
		{
			return m_iLinePrintedCount;
		}
		public void SetLinePrintedCount(int iCount)
		{
			m_iLinePrintedCount += iCount;
		}

		public int GetLineFeedCount()
		{
			return m_iLineFeedCount;
		}
		public void SetLineFeedCount(int iCount)
		{
			m_iLineFeedCount += iCount;
		}

		public int GetRecPaperCutCount()
		{
			return m_iRecPaperCutCount;
		}
		public void SetRecPaperCutCount(int iCount)
		{
			m_iRecPaperCutCount += iCount;
		}

		public int GetBarCodePrintedCount()
		{
			return m_iBarCodePrintedCount;
		}
		public void SetBarCodePrintedCount(int iCount)
		{
			m_iBarCodePrintedCount += iCount;
		}

		public int GetStampFireCount()
		{
			return m_iStampFireCount;
		}
		public void SetStampFireCount(int iCount)
		{
			m_iStampFireCount += iCount;
		}

		/// <summary>
		/// Sets every count back to 0; the station stays.
		/// </summary>
		public void ResetCountData()
		{
			m_iCharPrintedCount = 0;
			m_iLinePrintedCount = 0;
			m_iLineFeedCount = 0;
			m_iRecPaperCutCount = 0;
			m_iBarCodePrintedCount = 0;
			m_iStampFireCount = 0;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
