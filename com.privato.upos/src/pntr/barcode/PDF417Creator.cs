/*
 * Builds the GS ( k command bytes for a PDF417 symbol, then reports the symbol's printed size.
 * CreateBarCodeCommand first checks the data and the requested width. It then estimates the
 * codeword count and tries module widths from 8 dots down to 2 to choose the module and the column
 * count. Next it appends the setup, store and print functions. Last, it overwrites width and
 * height with the symbol's real size and sets the quiet-zone margins. The width must be set before
 * the call, and the getters hold results only after a call that succeeds.
 */
using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// PDF417 by the printer's two-dimensional code command (GS ( k, cn = 48): columns, rows
	/// (automatic), module width, row height (3 modules), error correction level 2, store the data
	/// and print. The module width is the widest (2 to 8 dots) for which the symbol fits the
	/// requested width in at most 90 rows; its codewords are counted as byte compaction (5 for 6
	/// bytes) plus 8 error correction codewords.
	/// </summary>
	public class PDF417Creator : Base2DCode, BaseCode
	{
		protected const byte GS = 0x1D;
		protected const int ROW_HEIGHT_MODULES = 3;
		protected const int ERROR_CORRECTION_LEVEL = 2;

		protected int m_iHeight;
		protected int m_iWidth;
		protected int m_iMaxHeight;
		protected int m_iMaxWidth;
		protected int m_iLeftMargin;
		protected int m_iRightMargin;
		protected int m_iTopMargin;
		protected int m_iBottomMargin;

		public PDF417Creator()
		{
		}

		public virtual int GetHeight() { return m_iHeight; }
		public virtual void SetHeight(int iHeight) { m_iHeight = iHeight; }
		public virtual int GetWidth() { return m_iWidth; }
		public virtual void SetWidth(int iWidth) { m_iWidth = iWidth; }
		public virtual void SetMaxHeight(int iMaxHeight) { m_iMaxHeight = iMaxHeight; }
		public virtual void SetMaxWidth(int iMaxWidth) { m_iMaxWidth = iMaxWidth; }
		public virtual int GetLeftMargin() { return m_iLeftMargin; }
		public virtual int GetRightMargin() { return m_iRightMargin; }
		public virtual int GetTopMargin() { return m_iTopMargin; }
		public virtual int GetBottomMargin() { return m_iBottomMargin; }
		public virtual void SetMinimumModuleSize(int iSize) { }

		public virtual byte[] CreateBarCodeCommand(byte[] abyBarCodeData)
		{
			if (abyBarCodeData == null || abyBarCodeData.Length == 0 || abyBarCodeData.Length > 1024)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			if (m_iWidth < 1 || (m_iMaxWidth > 0 && m_iWidth > m_iMaxWidth))
			{
				throw new IllegalParameterException(1004, "width");
			}

			int iLength = abyBarCodeData.Length;
			// Each full group of 6 bytes counts as 5 codewords and each leftover byte as one, plus
			// one more and 2 << 2 = 8 for error correction; for 100 bytes that is 16 × 5 + 4 + 1 +
			// 8 = 93.
			int iCodewords = (iLength / 6) * 5 + (iLength % 6) + 1 + (2 << ERROR_CORRECTION_LEVEL);
			int iModule = 0;
			int iColumns = 0;
			int iRows = 0;
			// Widest module first, where a symbol is 17 × columns + 69 modules wide: with width
			// 576 and 93 codewords, 8 and 7 dots allow no column, 6 allows 1 column but needs 93
			// rows, and 5 allows (115 - 69) / 17 = 2 columns in 47 rows, which is taken.
			for (int iTry = 8; iTry >= 2; iTry--)
			{
				int iMaxColumns = Math.Min(30, (m_iWidth / iTry - 69) / 17);
				if (iMaxColumns < 1)
				{
					continue;
				}
				// At least 3 rows; otherwise codewords divided by columns, rounded up.
				int iNeedRows = Math.Max(3, (iCodewords + iMaxColumns - 1) / iMaxColumns);
				if (iNeedRows <= 90)
				{
					iModule = iTry;
					iColumns = iMaxColumns;
					iRows = iNeedRows;
					break;
				}
			}
			// No module from 8 down to 2 dots gave at least one column within 90 rows.
			if (iModule == 0)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}

			ByteArray objCommand = new ByteArray();
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 65, (byte)iColumns });
			// Rows 0 leaves the row count to the printer; the computed row count is used only for
			// the reported height.
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 66, 0 });
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 67, (byte)iModule });
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 68, (byte)ROW_HEIGHT_MODULES });
			// The level goes as an ASCII digit, 48 + 2.
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 4, 0, 48, 69, 48, (byte)(48 + ERROR_CORRECTION_LEVEL) });
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 70, 0 });
			int iStore = iLength + 3;
			// pL and pH are the little-endian count of the data plus cn, fn and m; 1024 bytes give
			// 1027, so pL 0x03 and pH 0x04.
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, (byte)(iStore & 0xFF), (byte)(iStore >> 8), 48, 80, 48 });
			objCommand.Append(abyBarCodeData);
			objCommand.Append(new byte[] { GS, 0x28, 0x6B, 3, 0, 48, 81, 48 });

			// The real size replaces the requested width: 2 columns at 5 dots give (17 × 2 + 69) ×
			// 5 = 515 dots wide and 47 × 3 × 5 = 705 high.
			m_iWidth = (17 * iColumns + 69) * iModule;
			m_iHeight = iRows * ROW_HEIGHT_MODULES * iModule;
			// Quiet zones are 2 modules on every side.
			m_iLeftMargin = 2 * iModule;
			m_iRightMargin = 2 * iModule;
			m_iTopMargin = 2 * iModule;
			m_iBottomMargin = 2 * iModule;
			return objCommand.GetBytes();
		}
	}
}
