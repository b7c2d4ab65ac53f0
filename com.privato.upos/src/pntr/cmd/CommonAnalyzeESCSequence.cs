using System;
using System.Text;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// 通常印字のデータ(UPOSのESC|シーケンスを含む)をプリンタのコマンドに変換する。<br>
	/// Turns normal print data with the UnifiedPOS escape sequences (ESC |) into printer commands:
	/// character attributes (bold, underline, sizes, reverse video, colour, typeface), alignment,
	/// feeds, paper cut, logos, stamp, stored bitmaps, barcodes and embedded data. Attributes the
	/// data sets are set back at its end.
	/// </summary>
	public class CommonAnalyzeESCSequence : BaseAnalyzeESCSequence
	{
		protected const string ESC_BOLD_CANCEL = "!bC";
		protected const string ESC_ITALIC_CANCEL = "!iC";
		protected const string ESC_REVERSE_VIDEO_CANCEL = "!rvC";
		protected const string ESC_SUBSCRIPT_CANCEL = "!tbC";
		protected const string ESC_SUPERSCRIPT_CANCEL = "!tpC";

		protected DeviceCapabilityStruct m_objDeviceCapabilityStruct = null;
		protected PrinterCommonProperties m_objPrinterCommonProperties = null;
		protected BaseCommandCreator m_objCommandCreator = null;
		protected BaseSetBitmap m_objSetBitmap = null;
		protected CommonPrinterService m_objCommonPrinterService = null;
		/// <summary>Setting the data is being printed with.</summary>
		protected BasePrinterSetting m_objPrinterSetting = null;
		protected StatisticsPrintStruct m_objPrintStruct = null;
		protected ByteArray m_objBufferData = new ByteArray();

		/// <summary>Characters printed on the current line.</summary>
		protected int m_iCursorPosition = 0;
		/// <summary>Offset in the buffer where the current line starts.</summary>
		protected int m_iLineStartOffset = 0;
		/// <summary>A line ended; the next line starts at the end of what is appended now.</summary>
		protected bool m_bLineStart = false;
		protected int m_iAlignment = -1;
		protected bool m_bBold = false;
		protected int m_iUnderLineThickness = 0;
		protected bool m_bItalic = false;
		protected int m_iColor = 1;
		protected bool m_bReverseVideo = false;
		/// <summary>Width (0) and height (1) scale of the characters.</summary>
		protected int[] m_aiFontSize = { 1, 1 };
		protected bool m_bNeedFeed = false;
		protected bool m_bESCCommandIncluded = false;
		protected int m_iLogoType = 0;
		protected int m_iCharPrinted = 0;
		protected int m_iLineFeed = 0;

		public virtual void SetImageInstance(BaseSetBitmap objSetBitmapImage)
		{
			m_objSetBitmap = objSetBitmapImage;
		}

		public virtual void SetPrinterService(CommonPrinterService objCommonPrinterService)
		{
			m_objCommonPrinterService = objCommonPrinterService;
		}

		public virtual void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability)
		{
			m_objDeviceCapabilityStruct = objDeviceCapability;
		}

		public virtual void SetDevicePrintersetting(BasePrinterSetting objPrinterSetting)
		{
		}

		public virtual void SetCommandCreator(BaseCommandCreator objCommandCreator)
		{
			m_objCommandCreator = objCommandCreator;
		}

		public virtual BasePrinterSetting GetPrintSetting()
		{
			return m_objPrinterSetting;
		}

		/// <summary>True when the data leaves characters on a line that is not printed yet.</summary>
		public virtual bool GetNeedFeed()
		{
			return m_bNeedFeed;
		}

		public virtual StatisticsPrintStruct GetStatisticsPrintStruct()
		{
			return m_objPrintStruct;
		}

		/// <summary>True when the data held embedded bytes (ESC|#E).</summary>
		public virtual bool GetESCCommandIncluded()
		{
			return m_bESCCommandIncluded;
		}

		public virtual byte[] CreatePrintCommand(string strData, PrinterCommonProperties objPrinterProperties, BasePrinterSetting objPrinterSetting)
		{
			return Analyze(strData, objPrinterProperties, objPrinterSetting, false);
		}

		/// <summary>
		/// Parses the data as CreatePrintCommand does and throws PrinterCommandException for the
		/// first sequence that cannot be printed; builds nothing.
		/// </summary>
		public virtual void ValidateData(string strData, PrinterCommonProperties objPrinterProperties, BasePrinterSetting objPrinterSetting)
		{
			Analyze(strData, objPrinterProperties, objPrinterSetting, true);
		}

		/// <summary>Station the commands are made for; the selected slip for the slip.</summary>
		protected virtual int GetStation()
		{
			int iStation = m_objPrinterSetting.GetStation();
			if (iStation == BasePOSKeywords.PTR_S_SLIP)
			{
				iStation = m_objPrinterSetting.GetSlipSelection();
			}
			return iStation;
		}

		/// <summary>Empty buffer for the data, in the character set of the setting.</summary>
		protected virtual ByteArray CreateBuffer()
		{
			ByteArray objBuffer = new ByteArray();
			int iIndex = ByteArray.GetCodePageIndex(m_objPrinterSetting.GetCharacterSet());
			if (iIndex < 0)
			{
				iIndex = ByteArray.GetCodePageIndex(m_objPrinterCommonProperties.GetCharacterSet());
			}
			objBuffer.SetCodePage((iIndex < 0) ? ByteArray.CODE437 : iIndex);
			return objBuffer;
		}

		protected virtual byte[] Analyze(string strData, PrinterCommonProperties objPrinterProperties, BasePrinterSetting objPrinterSetting, bool bThrowException)
		{
			if (strData == null)
			{
				throw new IllegalParameterException(1004, "strData");
			}
			if (objPrinterProperties == null)
			{
				throw new IllegalParameterException(1004, "objPrinterProperties");
			}
			if (objPrinterSetting == null)
			{
				throw new IllegalParameterException(1004, "objPrinterSetting");
			}
			m_objPrinterCommonProperties = objPrinterProperties;
			// Validation must leave the setting as it is (a typeface sequence changes it).
			m_objPrinterSetting = bThrowException ? (BasePrinterSetting)objPrinterSetting.Clone() : objPrinterSetting;
			m_objPrintStruct = new StatisticsPrintStruct(m_objPrinterSetting.GetStation());
			m_objBufferData = CreateBuffer();
			m_iCursorPosition = 0;
			m_iLineStartOffset = 0;
			m_bLineStart = false;
			m_iCharPrinted = 0;
			m_iLineFeed = 0;
			m_bESCCommandIncluded = false;
			ResetCharacterAttributes();

			string strLocal = strData;
			int iLength = strLocal.Length;
			int iStartOffset = -1;
			for (int ii = 0; ii < iLength; ii++)
			{
				char cInput = strLocal[ii];
				if (cInput == '\u001B' && ii + 1 < iLength && strLocal[ii + 1] == '|')
				{
					iStartOffset = AppendActualStringData(strLocal, iStartOffset, ii);
					int[] aiCheckLength = new int[1];
					m_objBufferData.Append(CheckESC(strLocal, ii + 2, aiCheckLength, bThrowException));
					MarkLineStart();
					ii += aiCheckLength[0];
					if (m_iLogoType != 0)
					{
						// The logo text is put straight after the sequence and is read in the
						// same loop.
						strLocal = InsertString(strLocal, ii + 1, m_objCommandCreator.GetLogo(m_iLogoType));
						iLength = strLocal.Length;
						m_iLogoType = 0;
					}
					if (aiCheckLength[0] > 1)
					{
						m_objPrinterSetting.SetIncludeEscSequence(CommonPrinterConst.PTR_TP_TRUE);
					}
				}
				else if (cInput == '\n')
				{
					iStartOffset = AppendActualStringData(strLocal, iStartOffset, ii);
					m_objBufferData.Append((byte)0x0A);
					NewLine();
					MarkLineStart();
					m_iLineFeed++;
				}
				else if (cInput < ' ')
				{
					// Other control characters go to the printer as they are.
					iStartOffset = AppendActualStringData(strLocal, iStartOffset, ii);
					m_objBufferData.Append((byte)cInput);
				}
				else
				{
					if (iStartOffset == -1)
					{
						iStartOffset = ii;
					}
					if (cInput > ' ')
					{
						m_iCharPrinted++;
					}
					m_iCursorPosition++;
				}
			}
			AppendActualStringData(strLocal, iStartOffset, iLength);

			m_objBufferData.Append(CreateNormalCommand());
			m_bNeedFeed = (m_iCursorPosition != 0);
			m_objPrintStruct.SetCharPrintedCount(m_iCharPrinted);
			m_objPrintStruct.SetLineFeedCount(m_iLineFeed);
			return bThrowException ? new byte[0] : m_objBufferData.GetBytes();
		}

		/// <summary>The cursor is at the start of a new line.</summary>
		protected virtual void NewLine()
		{
			m_iCursorPosition = 0;
			m_bLineStart = true;
		}

		/// <summary>After a line ended, the new line starts at the end of the buffer.</summary>
		protected virtual void MarkLineStart()
		{
			if (m_bLineStart)
			{
				m_iLineStartOffset = m_objBufferData.Length();
				m_bLineStart = false;
			}
		}

		/// <summary>Appends the text from iOffset to iEnd (none when iOffset is -1); returns -1.</summary>
		protected virtual int AppendActualStringData(string strData, int iOffset, int iEnd)
		{
			if (iOffset != -1 && iEnd > iOffset)
			{
				m_objBufferData.Append(strData.Substring(iOffset, iEnd - iOffset));
			}
			return -1;
		}

		protected virtual string InsertString(string strSource, int iOffset, string strValue)
		{
			if (strValue == null || strValue.Length == 0)
			{
				return strSource;
			}
			return strSource.Substring(0, iOffset) + strValue + strSource.Substring(iOffset);
		}

		/// <summary>A new line first when characters are on the current one.</summary>
		protected virtual byte[] CreateLineStart()
		{
			if (m_iCursorPosition == 0)
			{
				return new byte[0];
			}
			NewLine();
			return new byte[] { 0x0A };
		}

		/// <summary>
		/// Analyses the escape sequence that starts at iOffset (just after "ESC|"); aiNextOffset[0]
		/// gets the characters it takes counted from the bar. An unknown sequence takes only the
		/// bar, and the rest is printed as text.
		/// </summary>
		protected virtual byte[] CheckESC(string strData, int iOffset, int[] aiNextOffset, bool bThrowException)
		{
			int iCounter = 0;
			int iModeNumber = 0;
			bool bNumber = false;
			bool bNumberCheck = true;
			int iNextOffset = 1;
			m_iLogoType = 0;
			ByteArray objCommand = new ByteArray();

			if (iOffset > strData.Length - 1)
			{
				aiNextOffset[0] = iNextOffset;
				return new byte[0];
			}
			if (Char.IsDigit(strData[iOffset]))
			{
				long lNumber = 0;
				int iCount = iOffset;
				while (iCount < strData.Length && Char.IsDigit(strData[iCount]))
				{
					iCounter++;
					lNumber = (lNumber * 10) + (strData[iCount] - '0');
					if (lNumber > int.MaxValue)
					{
						// A number past int.MaxValue disables the sequences that take one.
						bNumberCheck = false;
						if (lNumber >= long.MaxValue / 10)
						{
							break;
						}
					}
					else
					{
						iModeNumber = (int)lNumber;
					}
					iCount++;
				}
				iNextOffset += (iCount - iOffset);
				iOffset = iCount;
				bNumber = true;
			}
			string strRest = strData.Substring(iOffset);

			if (strRest.StartsWith("tL"))
			{
				iNextOffset += 2;
				m_iLogoType = BasePOSKeywords.PTR_L_TOP;
			}
			else if (strRest.StartsWith("bL"))
			{
				iNextOffset += 2;
				m_iLogoType = BasePOSKeywords.PTR_L_BOTTOM;
			}
			else if (strRest.StartsWith("sL"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateStampCommand(bThrowException));
			}
			else if (strRest.StartsWith("bC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateBoldCommand(true, bThrowException));
			}
			else if (strRest.StartsWith("iC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateItalicCommand(true, bThrowException));
			}
			else if (strRest.StartsWith("rvC"))
			{
				iNextOffset += 3;
				objCommand.Append(CreateReverseVideoCommand(true, bThrowException));
			}
			else if (strRest.StartsWith("tbC") || strRest.StartsWith("tpC"))
			{
				// Subscript and superscript print as normal characters.
				iNextOffset += 3;
			}
			else if (strRest.StartsWith("cA"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateAlignmentCommand(BasePOSKeywords.PTR_TP_CENTER, bThrowException));
			}
			else if (strRest.StartsWith("rA"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateAlignmentCommand(BasePOSKeywords.PTR_TP_RIGHT, bThrowException));
			}
			else if (strRest.StartsWith("lA"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateAlignmentCommand(BasePOSKeywords.PTR_TP_LEFT, bThrowException));
			}
			else if (strRest.StartsWith("N"))
			{
				iNextOffset += 1;
				objCommand.Append(CreateNormalCommand());
			}
			else if (strRest.StartsWith(ESC_BOLD_CANCEL))
			{
				iNextOffset += ESC_BOLD_CANCEL.Length;
				objCommand.Append(CreateBoldCommand(false, bThrowException));
			}
			else if (strRest.StartsWith(ESC_ITALIC_CANCEL))
			{
				iNextOffset += ESC_ITALIC_CANCEL.Length;
				objCommand.Append(CreateItalicCommand(false, bThrowException));
			}
			else if (strRest.StartsWith(ESC_REVERSE_VIDEO_CANCEL))
			{
				iNextOffset += ESC_REVERSE_VIDEO_CANCEL.Length;
				objCommand.Append(CreateReverseVideoCommand(false, bThrowException));
			}
			else if (strRest.StartsWith(ESC_SUBSCRIPT_CANCEL) || strRest.StartsWith(ESC_SUPERSCRIPT_CANCEL))
			{
				iNextOffset += 4;
			}
			else if (!bNumberCheck)
			{
				// The sequences below take a number, and this one is too large.
			}
			else if (strRest.StartsWith("P") || strRest.StartsWith("fP") || strRest.StartsWith("sP"))
			{
				int iType = strRest[0] == 'P' ? 0 : (strRest[0] == 'f' ? 1 : 2);
				iNextOffset += (iType == 0) ? 1 : 2;
				objCommand.Append(CreateCutCommand(bNumber ? iModeNumber : 100, iType, bThrowException));
			}
			else if (strRest.StartsWith("B"))
			{
				iNextOffset += 1;
				objCommand.Append(CreateBitmapCommand(iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("lF"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateFeedLinesCommand(bNumber, iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("uF"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateFeedUnitsCommand(bNumber, iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("rF"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateReverseFeedCommand(bNumber, iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("E"))
			{
				// The number of embedded characters defaults to 1, is at most 999 and is cut to
				// the characters left: "ESC|3EABC" sends the bytes of "ABC" as they are.
				int iEmbedded = bNumber ? Math.Min(iModeNumber, 999) : 1;
				iEmbedded = Math.Min(iEmbedded, strData.Length - 1 - iOffset);
				iNextOffset += iEmbedded + 1;
				if (iEmbedded > 0)
				{
					objCommand.Append(CreateEmbeddedData(strData.Substring(iOffset + 1, iEmbedded)));
					m_bESCCommandIncluded = true;
				}
			}
			else if (strRest.StartsWith("fT"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateFontTypefaceCommand(bNumber ? iModeNumber : 0, bThrowException));
			}
			else if (strRest.StartsWith("uC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateUnderlineCommand(bNumber, iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("rC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateColorCommand(bNumber, iModeNumber, bThrowException));
			}
			else if (strRest.StartsWith("sC"))
			{
				iNextOffset += 2;
			}
			else if (strRest.StartsWith("hC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateFontSizeCommand(m_aiFontSize[1], bNumber ? iModeNumber : 1, bThrowException));
			}
			else if (strRest.StartsWith("vC"))
			{
				iNextOffset += 2;
				objCommand.Append(CreateFontSizeCommand(bNumber ? iModeNumber : 1, m_aiFontSize[0], bThrowException));
			}
			else if (strRest.StartsWith("fC"))
			{
				iNextOffset += 2;
			}
			else if (strRest.StartsWith("C"))
			{
				// 1 normal, 2 double width, 3 double height, 4 double width and height.
				int iHeight = (iModeNumber == 3 || iModeNumber == 4) ? 2 : 1;
				int iWidth = (iModeNumber == 2 || iModeNumber == 4) ? 2 : 1;
				if (iModeNumber >= 1 && iModeNumber <= 4)
				{
					iNextOffset += 1;
					objCommand.Append(CreateFontSizeCommand(iHeight, iWidth, bThrowException));
				}
				else
				{
					iNextOffset = 1;
				}
			}
			else if (strRest.StartsWith("R"))
			{
				iNextOffset += 1;
				if (iModeNumber > 999999999 || iCounter > 9)
				{
					iNextOffset = 1;
				}
				else if (iModeNumber > 0)
				{
					string strAttribute = strData.Substring(iOffset + 1);
					if (strAttribute.Length > iModeNumber)
					{
						strAttribute = strAttribute.Substring(0, iModeNumber);
					}
					objCommand.Append(CreateBarCodeCommand(strAttribute.Length, strAttribute, bThrowException));
					iNextOffset += strAttribute.Length;
				}
			}

			aiNextOffset[0] = iNextOffset;
			return objCommand.GetBytes();
		}

		/// <summary>The embedded characters as bytes of the property's character set.</summary>
		protected virtual byte[] CreateEmbeddedData(string strEmbedded)
		{
			int iIndex = ByteArray.GetCodePageIndex(m_objPrinterCommonProperties.GetCharacterSet());
			try
			{
				if (iIndex >= 0)
				{
					return Encoding.GetEncoding(ByteArray.GetCodePageString(iIndex)).GetBytes(strEmbedded);
				}
			}
			catch (Exception)
			{
			}
			// Unknown, Unicode and blank character sets send the low byte of each character.
			byte[] abyData = new byte[strEmbedded.Length];
			for (int i = 0; i < abyData.Length; i++)
			{
				abyData[i] = (byte)strEmbedded[i];
			}
			return abyData;
		}

		protected virtual void ResetCharacterAttributes()
		{
			m_bBold = false;
			m_iUnderLineThickness = 0;
			m_bItalic = false;
			m_iColor = 1;
			m_bReverseVideo = false;
			m_aiFontSize[0] = 1;
			m_aiFontSize[1] = 1;
			m_iAlignment = -1;
		}

		/// <summary>Commands that set back the attributes the data changed.</summary>
		protected virtual byte[] CreateNormalCommand()
		{
			ByteArray objCommand = new ByteArray();
			try
			{
				if (m_bBold)
				{
					objCommand.Append(CreateBoldCommand(false, false));
				}
				if (m_iUnderLineThickness != 0)
				{
					objCommand.Append(CreateUnderlineCommand(true, 0, false));
				}
				if (m_aiFontSize[0] != 1 || m_aiFontSize[1] != 1)
				{
					objCommand.Append(CreateFontSizeCommand(1, 1, false));
				}
				if (m_iColor != 1)
				{
					objCommand.Append(CreateColorCommand(true, 1, false));
				}
				if (m_bReverseVideo)
				{
					objCommand.Append(CreateReverseVideoCommand(false, false));
				}
				if (m_iAlignment != -1)
				{
					objCommand.Append(CreateAlignmentCommand(-1, false));
				}
			}
			catch (PrinterCommandException)
			{
			}
			ResetCharacterAttributes();
			return objCommand.GetBytes();
		}

		protected virtual bool IsOCRB()
		{
			return m_objPrinterSetting.GetFontTypeface() != 0
				&& BasePOSKeywords.PTR_TP_OCRB.Equals(m_objPrinterSetting.GetFontTypefaceName());
		}

		protected virtual byte[] CreateBoldCommand(bool bBold, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objPrinterCommonProperties.GetCapStnBold(iStation) || (bBold && IsOCRB()))
			{
				return new byte[0];
			}
			m_bBold = bBold;
			return m_objCommandCreator.GetCommandBold(m_objPrinterSetting.GetFontIndex(), m_bBold,
				m_iUnderLineThickness, m_aiFontSize[1], m_aiFontSize[0], iStation);
		}

		/// <summary>Italic is kept but the printer has no command for it.</summary>
		protected virtual byte[] CreateItalicCommand(bool bItalic, bool bThrowException)
		{
			if (m_objPrinterCommonProperties.GetCapStnItalic(GetStation()))
			{
				m_bItalic = bItalic;
			}
			return new byte[0];
		}

		protected virtual byte[] CreateReverseVideoCommand(bool bReverseVideo, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objDeviceCapabilityStruct.GetCapReverseVideo(iStation) || (bReverseVideo && IsOCRB()))
			{
				return new byte[0];
			}
			m_bReverseVideo = bReverseVideo;
			return m_objCommandCreator.GetCommandReverseVideo(bReverseVideo, iStation);
		}

		/// <summary>
		/// Alignment of the line: ESC a n where the printer takes it; a CR first when characters
		/// are pending and the printer can end a line without feeding.
		/// </summary>
		protected virtual byte[] CreateAlignmentCommand(int iAlignment, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objDeviceCapabilityStruct.GetCapAlignment(iStation))
			{
				return new byte[0];
			}
			ByteArray objCommand = new ByteArray();
			if (m_iCursorPosition != 0 && m_objDeviceCapabilityStruct.GetLineSpacingMin(iStation) == 0)
			{
				objCommand.Append((byte)0x0D);
			}
			objCommand.Append(m_objCommandCreator.GetCommandAlignment(iAlignment, iStation));
			m_iAlignment = iAlignment;
			return objCommand.GetBytes();
		}

		protected virtual byte[] CreateUnderlineCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			int iStation = GetStation();
			int iMax = m_objDeviceCapabilityStruct.GetUnderLineThicknessMax(iStation);
			if (iMax <= 0)
			{
				return new byte[0];
			}
			if (!bNumFlag)
			{
				iNumber = 1;
			}
			iNumber = Math.Min(iNumber, iMax);
			if (iNumber != 0 && IsOCRB())
			{
				return new byte[0];
			}
			m_iUnderLineThickness = iNumber;
			return m_objCommandCreator.GetCommandUnderline(m_objPrinterSetting.GetFontIndex(), m_bBold,
				iNumber, m_aiFontSize[1], m_aiFontSize[0], iStation);
		}

		protected virtual byte[] CreateColorCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			if (!bNumFlag)
			{
				iNumber = 2;
			}
			if (iNumber != 1 && IsOCRB())
			{
				return new byte[0];
			}
			m_iColor = iNumber;
			return m_objCommandCreator.GetCommandColor(iNumber, GetStation());
		}

		/// <summary>
		/// Character size: 0 is taken as 1 and a value above the printer's largest scale as that
		/// scale; negative values give no command.
		/// </summary>
		protected virtual byte[] CreateFontSizeCommand(int iHeight, int iWidth, bool bThrowException)
		{
			int iStation = GetStation();
			int iMaxHeight = m_objDeviceCapabilityStruct.GetMaxTimesFontHeight(iStation);
			int iMaxWidth = m_objDeviceCapabilityStruct.GetMaxTimesFontWidth(iStation);
			if (iHeight < 0 || iWidth < 0)
			{
				return new byte[0];
			}
			iHeight = Math.Min(Math.Max(iHeight, 1), Math.Max(iMaxHeight, 1));
			iWidth = Math.Min(Math.Max(iWidth, 1), Math.Max(iMaxWidth, 1));
			if ((iHeight != 1 || iWidth != 1) && IsOCRB())
			{
				return new byte[0];
			}
			m_aiFontSize[0] = iWidth;
			m_aiFontSize[1] = iHeight;
			return m_objCommandCreator.GetCommandFontSize(m_objPrinterSetting.GetFontIndex(), m_bBold,
				m_iUnderLineThickness, iHeight, iWidth, iStation);
		}

		/// <summary>
		/// Typeface of the typeface list (1-based; 0 the default font). OCR-B selects the OCR font
		/// at letter quality; leaving it sends the font and the attributes again.
		/// </summary>
		protected virtual byte[] CreateFontTypefaceCommand(int iNumber, bool bThrowException)
		{
			int iStation = GetStation();
			string[] astrTypeface = m_objPrinterCommonProperties.GetFontTypefaceList();
			if (astrTypeface == null || iNumber < 0 || iNumber > astrTypeface.Length)
			{
				return new byte[0];
			}
			bool bWasOCRB = IsOCRB();
			m_objPrinterSetting.SetFontTypeface(iNumber);
			m_objPrinterSetting.SetFontTypefaceName((iNumber == 0) ? "" : astrTypeface[iNumber - 1]);
			ByteArray objCommand = new ByteArray();
			if (IsOCRB())
			{
				objCommand.Append(m_objCommandCreator.GetCommandFontType(1, iStation));
				objCommand.Append(m_objCommandCreator.GetCommandQuality(BasePOSKeywords.PTR_LQ_HIGH, iStation));
			}
			else if (bWasOCRB)
			{
				int iQuality = m_objPrinterCommonProperties.GetStnLetterQuality(iStation) ? BasePOSKeywords.PTR_LQ_HIGH : BasePOSKeywords.PTR_LQ_SPEED;
				objCommand.Append(m_objCommandCreator.GetCommandFont(m_objPrinterSetting.GetFontIndex(), m_bBold,
					m_iUnderLineThickness, m_aiFontSize[1], m_aiFontSize[0], iStation));
				objCommand.Append(m_objCommandCreator.GetCommandQuality(iQuality, iStation));
			}
			return objCommand.GetBytes();
		}

		protected virtual byte[] CreateFeedLinesCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			if (!bNumFlag)
			{
				iNumber = 1;
			}
			iNumber = Math.Min(iNumber, 9999);
			m_iLineFeed += iNumber;
			byte[] abyCommand = m_objCommandCreator.GetCommandPrintLF(iNumber);
			NewLine();
			return abyCommand;
		}

		/// <summary>Feed in the map mode's units, converted to dots of the vertical resolution.</summary>
		protected virtual byte[] CreateFeedUnitsCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			if (!bNumFlag)
			{
				iNumber = 1;
			}
			iNumber = Math.Min(iNumber, 9999);
			int iDots = UnitConversion.ConvertMapToDot(iNumber, m_objPrinterCommonProperties.GetMapMode(),
				m_objDeviceCapabilityStruct.GetPrintDpiY(GetStation()));
			ByteArray objCommand = new ByteArray();
			objCommand.Append(CreateLineStart());
			objCommand.Append(m_objCommandCreator.GetCommandUnitFeed(iDots));
			return objCommand.GetBytes();
		}

		protected virtual byte[] CreateReverseFeedCommand(bool bNumFlag, int iNumber, bool bThrowException)
		{
			if (!bNumFlag)
			{
				iNumber = 1;
			}
			byte[] abyCommand = m_objCommandCreator.GetCommandReverseFeed(iNumber);
			if (abyCommand.Length == 0 && bThrowException)
			{
				throw new PrinterCommandException(106, 1004, "Reverse feed is not supported.");
			}
			return abyCommand;
		}

		/// <summary>
		/// Paper cut at iPercent: iType 0 cuts where the paper is, 1 feeds it to the cutter first,
		/// 2 fires the stamp and then feeds and cuts. Pending characters are printed first.
		/// </summary>
		protected virtual byte[] CreateCutCommand(int iPercent, int iType, bool bThrowException)
		{
			int iStation = GetStation();
			if (iStation != BasePOSKeywords.PTR_S_RECEIPT)
			{
				return new byte[0];
			}
			if (iPercent < 0 || iPercent > 100)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, 1004, "The percentage of the paper cut is illegal.");
				}
				return new byte[0];
			}
			ByteArray objCommand = new ByteArray();
			objCommand.Append(CreateLineStart());
			if (iType == 2)
			{
				objCommand.Append(CreateStampCommand(bThrowException));
			}
			if (iType == 0)
			{
				objCommand.Append(m_objCommandCreator.GetCommandCutter(iPercent));
			}
			else
			{
				byte[] abyCut = m_objCommandCreator.GetCommandCutterFuncB(iPercent, 0);
				if (abyCut.Length == 0)
				{
					objCommand.Append(m_objCommandCreator.GetCommandUnitFeed(m_objDeviceCapabilityStruct.GetDistanceHeadToCutter(iStation)));
					abyCut = m_objCommandCreator.GetCommandCutter(iPercent);
				}
				objCommand.Append(abyCut);
			}
			if (iPercent != 0)
			{
				m_objPrintStruct.SetRecPaperCutCount(1);
			}
			return objCommand.GetBytes();
		}

		protected virtual byte[] CreateStampCommand(bool bThrowException)
		{
			byte[] abyCommand = m_objCommandCreator.GetCommandStamp();
			if (abyCommand.Length != 0)
			{
				m_objPrintStruct.SetStampFireCount(1);
			}
			return abyCommand;
		}

		/// <summary>Prints the bitmap stored under the number (1 to 20) by SetBitmap, on a line of its own.</summary>
		protected virtual byte[] CreateBitmapCommand(int iNumber, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objPrinterCommonProperties.GetCapStnBitmap(iStation) || m_objSetBitmap == null
				|| iNumber < 1 || iNumber > 20)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, 1004, "The bitmap number is illegal.");
				}
				return new byte[0];
			}
			byte[] abyBitmap;
			try
			{
				abyBitmap = m_objSetBitmap.GetPrintingCommand(iNumber, m_objPrinterSetting.GetRotationMode());
			}
			catch (Exception)
			{
				abyBitmap = null;
			}
			if (abyBitmap == null || abyBitmap.Length == 0)
			{
				return new byte[0];
			}
			ByteArray objCommand = new ByteArray();
			objCommand.Append(CreateLineStart());
			objCommand.Append(abyBitmap);
			NewLine();
			return objCommand.GetBytes();
		}

		/// <summary>
		/// Number between strParseStart at iOffset and the next strParseEnd; iOffset moves to
		/// strParseEnd. -1 (and iOffset -1) when the attribute does not match.
		/// </summary>
		protected virtual int ParseBarCodeAttribute(string strData, string strParseStart, string strParseEnd, ref int iOffset)
		{
			if (iOffset < 0 || strData.IndexOf(strParseStart, iOffset) != iOffset)
			{
				iOffset = -1;
				return -1;
			}
			int iStart = iOffset + strParseStart.Length;
			int iEnd = strData.IndexOf(strParseEnd, iStart);
			int iValue;
			if (iEnd < iStart || !Int32.TryParse(strData.Substring(iStart, iEnd - iStart), out iValue))
			{
				iOffset = -1;
				return -1;
			}
			iOffset = iEnd;
			return iValue;
		}

		/// <summary>
		/// Barcode of an ESC|#R sequence: "s" symbology "h" height "w" width "a" alignment "t"
		/// text position "d" data "e". It is printed on a line of its own.
		/// </summary>
		protected virtual byte[] CreateBarCodeCommand(int iNumber, string strAttribute, bool bThrowException)
		{
			int iStation = GetStation();
			if (!m_objPrinterCommonProperties.GetCapStnBarCode(iStation))
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(111, "Barcode print is not supported.");
				}
				return new byte[0];
			}
			int iCurrent = 0;
			int iSymbology = -1, iHeight = -1, iWidth = -1, iAlignment = -1, iTextPosition = -1;
			if (strAttribute.StartsWith("s") && strAttribute.EndsWith("e"))
			{
				iSymbology = ParseBarCodeAttribute(strAttribute, "s", "h", ref iCurrent);
				iHeight = ParseBarCodeAttribute(strAttribute, "h", "w", ref iCurrent);
				iWidth = ParseBarCodeAttribute(strAttribute, "w", "a", ref iCurrent);
				iAlignment = ParseBarCodeAttribute(strAttribute, "a", "t", ref iCurrent);
				iTextPosition = ParseBarCodeAttribute(strAttribute, "t", "d", ref iCurrent);
			}
			int iDataEnd = strAttribute.Length - 1;
			if (iSymbology < 0 || iHeight <= 0 || iWidth <= 0 || iCurrent < 0 || iCurrent >= iDataEnd)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, 1004, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}
			string strData = strAttribute.Substring(iCurrent + 1, iDataEnd - iCurrent - 1);
			int iRotation = m_objPrinterSetting.GetRotationMode();
			BarCodeCommandStruct objBarCode;
			try
			{
				m_objCommonPrinterService.SetBarCodeSymbology(iSymbology);
				BaseBarCodeCommandCreator objCreator = m_objCommonPrinterService.CreateBarCodeInstance(iStation,
					iHeight, iWidth, iAlignment, iTextPosition, iRotation);
				byte[] abyData = m_objCommonPrinterService.ConvertBarCodeData(strData, iSymbology);
				objBarCode = objCreator.CreateBarCodeCommand(iSymbology, abyData, iRotation != BasePOSKeywords.PTR_RP_NORMAL);
			}
			catch (Exception)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, 1004, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				return new byte[0];
			}
			m_objPrintStruct.SetCharPrintedCount(objBarCode.GetHeight(), objBarCode.GetWidth(),
				m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation),
				m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation),
				m_objPrinterSetting.GetLineSpacing());
			m_objPrintStruct.SetBarCodePrintedCount(1);

			ByteArray objCommand = new ByteArray();
			objCommand.Append(CreateLineStart());
			objCommand.Append(objBarCode.GetCommand());
			NewLine();
			return objCommand.GetBytes();
		}
	}
}
