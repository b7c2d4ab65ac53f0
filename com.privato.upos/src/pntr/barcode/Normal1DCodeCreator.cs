using System;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// One-dimensional barcodes of the printer's own barcode command: GS H (HRI position), GS f
	/// (HRI font), GS h (height), GS w (module width) and GS k m n d1...dn. The module width is the
	/// widest (2 to 6 dots, not below the minimum module size) whose barcode fits the requested
	/// width; a barcode that does not fit at the narrowest module is too big.
	/// </summary>
	public class Normal1DCodeCreator : Base1DCode, BaseCode
	{
		protected const byte GS = 0x1D;
		protected const int MIN_MODULE = 2;
		protected const int MAX_MODULE = 6;
		protected const int QUIET_ZONE_MODULES = 10;

		protected int m_iHeight;
		protected int m_iWidth;
		protected int m_iMaxHeight;
		protected int m_iMaxWidth;
		protected int m_iLeftMargin;
		protected int m_iRightMargin;
		protected int m_iText = BarCodeConst.RP_BARCODE_CMD_RP_HRI_NONE;
		protected int m_iSymbologyType;
		protected int m_iFont = 1;
		protected int m_iMinimumModule = 0;
		protected int m_iBarHeight;

		public Normal1DCodeCreator()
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
		public virtual void SetMinimumModuleSize(int iSize) { m_iMinimumModule = iSize; }
		public virtual void SetText(int iText) { m_iText = iText; }
		public virtual void SetSymbologyType(int iSymbologyType) { m_iSymbologyType = iSymbologyType; }
		public virtual void SetFont(int iFont) { m_iFont = iFont; }

		/// <summary>Height of the HRI characters of font 1 (font A) or 2 (font B).</summary>
		public virtual int GetFontHeight(int iFontType)
		{
			return (iFontType == 2) ? 17 : 24;
		}

		/// <summary>
		/// Builds the command. Afterwards GetWidth is the printed width of the bars and GetHeight
		/// the bars with their HRI text.
		/// </summary>
		public virtual byte[] CreateBarCodeCommand(byte[] abyBarCodeData)
		{
			if (abyBarCodeData == null || abyBarCodeData.Length == 0 || abyBarCodeData.Length > 255)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			if (m_iHeight < 1 || m_iHeight > 255 || (m_iMaxHeight > 0 && m_iHeight > m_iMaxHeight))
			{
				throw new IllegalParameterException(1004, "height");
			}
			if (m_iWidth < 1 || (m_iMaxWidth > 0 && m_iWidth > m_iMaxWidth))
			{
				throw new IllegalParameterException(1004, "width");
			}

			int iFunction = GetFunction(m_iSymbologyType);
			if (iFunction < 0)
			{
				throw new PrintBarCodeException(1003, "\"symbology\" parameter is illegal.");
			}
			CheckData(m_iSymbologyType, abyBarCodeData);

			int iModules = GetModuleCount(m_iSymbologyType, abyBarCodeData);
			int iMinModule = Math.Max(MIN_MODULE, Math.Min(m_iMinimumModule, MAX_MODULE));
			int iModule = Math.Min(MAX_MODULE, m_iWidth / iModules);
			if (iModule < iMinModule)
			{
				iModule = iMinModule;
			}
			if (m_iMaxWidth > 0 && iModule * iModules > m_iMaxWidth)
			{
				throw new PrintBarCodeException(1004, "\"data\" is too big to fit in the form.");
			}

			int iHRI = 0;
			if (m_iText == BarCodeConst.RP_BARCODE_CMD_RP_HRI_ABOVE)
			{
				iHRI = 1;
			}
			else if (m_iText == BarCodeConst.RP_BARCODE_CMD_RP_HRI_BELOW)
			{
				iHRI = 2;
			}

			ByteArray objCommand = new ByteArray();
			objCommand.Append(new byte[] { GS, (byte)'H', (byte)iHRI });
			objCommand.Append(new byte[] { GS, (byte)'f', (byte)((m_iFont == 2) ? 1 : 0) });
			objCommand.Append(new byte[] { GS, (byte)'h', (byte)m_iHeight });
			objCommand.Append(new byte[] { GS, (byte)'w', (byte)iModule });
			objCommand.Append(new byte[] { GS, (byte)'k', (byte)iFunction, (byte)abyBarCodeData.Length });
			objCommand.Append(abyBarCodeData);

			m_iBarHeight = m_iHeight;
			m_iWidth = iModule * iModules;
			m_iHeight = m_iBarHeight + ((iHRI != 0) ? GetFontHeight(m_iFont) : 0);
			m_iLeftMargin = QUIET_ZONE_MODULES * iModule;
			m_iRightMargin = QUIET_ZONE_MODULES * iModule;
			return objCommand.GetBytes();
		}

		/// <summary>m of GS k (function B) for a symbology, -1 when it has none.</summary>
		protected virtual int GetFunction(int iSymbology)
		{
			switch (iSymbology)
			{
				case 101: return 65;	// UPC-A
				case 102: return 66;	// UPC-E
				case 104: return 67;	// EAN13 (JAN13)
				case 103: return 68;	// EAN8 (JAN8)
				case 108: return 69;	// Code 39
				case 106: return 70;	// ITF
				case 107: return 71;	// Codabar (NW-7)
				case 109: return 72;	// Code 93
				case 110:
				case 123: return 73;	// Code 128
				default: return -1;
			}
		}

		/// <summary>Data the symbology accepts: digit counts, character sets, start and stop.</summary>
		protected virtual void CheckData(int iSymbology, byte[] abyData)
		{
			int iLength = abyData.Length;
			bool bValid = true;
			switch (iSymbology)
			{
				case 101:
					bValid = IsDigits(abyData) && (iLength == 11 || iLength == 12);
					break;
				case 102:
					bValid = IsDigits(abyData) && ((iLength >= 6 && iLength <= 8) || iLength == 11 || iLength == 12);
					break;
				case 104:
					bValid = IsDigits(abyData) && (iLength == 12 || iLength == 13);
					break;
				case 103:
					bValid = IsDigits(abyData) && (iLength == 7 || iLength == 8);
					break;
				case 106:
					bValid = IsDigits(abyData) && (iLength % 2 == 0);
					break;
				case 108:
					for (int i = 0; i < iLength; i++)
					{
						byte b = abyData[i];
						if (!((b >= '0' && b <= '9') || (b >= 'A' && b <= 'Z') || " $%*+-./".IndexOf((char)b) >= 0))
						{
							bValid = false;
						}
					}
					break;
				case 107:
					bValid = iLength >= 2 && IsCodabarStartStop(abyData[0]) && IsCodabarStartStop(abyData[iLength - 1]);
					for (int i = 1; i < iLength - 1 && bValid; i++)
					{
						bValid = (abyData[i] >= '0' && abyData[i] <= '9') || "$+-./:".IndexOf((char)abyData[i]) >= 0;
					}
					break;
				case 109:
					for (int i = 0; i < iLength; i++)
					{
						bValid &= abyData[i] <= 127;
					}
					break;
				case 110:
				case 123:
					bValid = iLength >= 2 && abyData[0] == '{' && abyData[1] >= 'A' && abyData[1] <= 'C';
					break;
			}
			if (!bValid)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
		}

		/// <summary>Modules (narrow bar widths) the barcode takes without its quiet zones.</summary>
		protected virtual int GetModuleCount(int iSymbology, byte[] abyData)
		{
			int iLength = abyData.Length;
			switch (iSymbology)
			{
				case 101:
				case 104:
					return 95;
				case 102:
					return 51;
				case 103:
					return 67;
				case 106:
					return 8 * iLength + 11;
				case 107:
					return 12 * iLength;
				case 108:
					return 16 * (iLength + 2);
				case 109:
					return 9 * (iLength + 4) + 1;
				default:
				{
					// Code 128: "{x" is one symbol, two digits are one symbol in code set C; a
					// check symbol and the stop pattern follow.
					int iSymbols = 0;
					bool bSetC = false;
					for (int i = 0; i < iLength; i++)
					{
						if (abyData[i] == '{' && i + 1 < iLength)
						{
							i++;
							if (abyData[i] >= 'A' && abyData[i] <= 'C')
							{
								bSetC = (abyData[i] == 'C');
							}
						}
						else if (bSetC)
						{
							i++;
						}
						iSymbols++;
					}
					return 11 * (iSymbols + 1) + 13;
				}
			}
		}

		protected static bool IsDigits(byte[] abyData)
		{
			for (int i = 0; i < abyData.Length; i++)
			{
				if (abyData[i] < '0' || abyData[i] > '9')
				{
					return false;
				}
			}
			return true;
		}

		protected static bool IsCodabarStartStop(byte byData)
		{
			return (byData >= 'A' && byData <= 'D') || (byData >= 'a' && byData <= 'd');
		}
	}
}
