using System;
using System.Collections;
using System.Text;
using System.Drawing;
using com.privato.uposcommon;
using com.privato.uposcommon.util;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.prop;
using com.privato.upos.pntr.if_stm;
using com.privato.upos.pntr.log;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Class creating the receipt/journal print data when page mode is enabled.
	/// </summary>
	public class UnicodePageModeArea : CommonPageModeArea
	{
		/// <summary>
		/// Kanji mode used when printing. (JISX0208, RESERVED Kanji, GB 18030)
		/// </summary>
		private int m_iKanjiSet;

		/// <summary>
		/// Mode to perform Kanji print.
		/// </summary>
		private bool m_bKanjiMode;

		/// <summary>
		/// Constructor
		/// </summary>
		public UnicodePageModeArea()
		{
			m_objBufferData = new UnicodeByteArray();
			m_objCopyBufferData = new UnicodeByteArray();
		}

		private string m_strDeviceInfoFileName = "";
		public virtual void SetDeviceInfoFileName(string strDeviceInfoFileName)
		{
			m_strDeviceInfoFileName = strDeviceInfoFileName;
		}

		/// <summary>
		/// Add the print data.
		/// </summary>
		/// <param name="strData">
		/// Print data
		/// </param>
		/// <param name="objPrinterSetting">
		/// Print setting
		/// </param>
		/// <param name="objPrinterCommonProperties">
		/// Device property
		/// </param>
		public override void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties)
		{
			/* This can ensure it is in conformity with OPOS Kanji property value specification 
			 * in the printer that supports only Japanese */
			bool bE = false;
			// Takes the first Shift-JIS, GBK or Big5 entry in the device's character set list as
			// the Kanji set. If the list has none, m_iKanjiSet keeps whatever value it already
			// had.
			int[] iCharAssociationList = objPrinterCommonProperties.GetCharacterSetList();
			for (int i = 0; i < iCharAssociationList.Length; i++)
			{
				switch (iCharAssociationList[i])
				{
					case XmlDeviceInfoConst.CODE_SHIFT_JIS:
					case XmlDeviceInfoConst.CODE_GBK:
					case XmlDeviceInfoConst.CODE_BIG5:
						bE = true;
						m_iKanjiSet = iCharAssociationList[i];
						break;
					default:
						break;
				}
				if (bE) break;
			}

			// Argument checks come after the Kanji set scan above, so a null
			// objPrinterCommonProperties fails in that scan before reaching this check.
			if (strData == null) throw new IllegalParameterException(ErrorCodeConst.E_UPOS_ILLEGAL, "strData");
			if (objPrinterSetting == null) throw new IllegalParameterException(ErrorCodeConst.E_UPOS_ILLEGAL, "objPrinterSetting");
			if (objPrinterCommonProperties == null) throw new IllegalParameterException(ErrorCodeConst.E_UPOS_ILLEGAL, "objPrinterCommonProperties");

			// Empty data returns before any cursor, buffer or snapshot state is touched, so
			// nothing is added and nothing needs undoing.
			if (strData.Equals("")) return;

			SetPrintSetting(objPrinterSetting);

			int iStation = m_objCurrentPrinterSetting.GetStation();
			if (iStation == CommonPrinterConst.SCF_IPTR)
			{
				iStation = m_objCurrentPrinterSetting.GetSlipSelection();
			}

			InitializePositionSetting();
			InitializeLineSetting();

			m_objPrinterCommonProperties = objPrinterCommonProperties;

			m_iCurrentBaseLine = m_objDeviceCapabilityStruct.GetBaseLineDots(iStation);

			// Width
			int iAreaWidth = 0;
			int iAreaHeight = 0;
			// In the two sideways directions the printed line runs along the area's height, so
			// width and height are swapped. Any other direction leaves both at 0.
			if (m_iDirection == CommonPrinterConst.RP_DIRECT_LR_RIGHT_UPPER
				|| m_iDirection == CommonPrinterConst.RP_DIRECT_RL_LEFT_BELOW
				)
			{
				iAreaWidth = m_iPageModePrintAreaWidth;
				iAreaHeight = m_iPageModePrintAreaHeight;
			}
			else if (m_iDirection == CommonPrinterConst.RP_DIRECT_AS_LEFT_UPPER
				|| m_iDirection == CommonPrinterConst.RP_DIRECT_AS_RIGHT_BELOW
				)
			{
				iAreaWidth = m_iPageModePrintAreaHeight;
				iAreaHeight = m_iPageModePrintAreaWidth;
			}

			int iLineSpacing = m_objCurrentPrinterSetting.GetLineSpacing();
			int iFont = m_objCurrentPrinterSetting.GetFontIndex();
			CharacterInformationStruct cistFont = m_objDeviceCapabilityStruct.GetFontInfo(iFont, iStation);
			int iSavedFontWidth = cistFont.GetWidth();
			int iSavedFontHeight = cistFont.GetHeight();
			int iSavedFontUnit = cistFont.GetUnit();
			int iSavedKanjiWidth = cistFont.GetKanjiWidth();
			int iSavedKanjiHeight = cistFont.GetKanjiHeight();
			int iSavedKanjiUnit = cistFont.GetKanjiUnit();

			if (m_iAlignment == CommonPageModeConst.PAL_ALIGN_FREE)
			{
				m_iWidthCursor = m_iHorizontalPosition;
			}
			m_iHeightCursor = m_iVerticalPosition;
			m_iCurrentBaseLine += m_iVerticalPosition;

			// Width density scales every horizontal measure by the same factor, so cursor, area
			// and glyph widths stay comparable. Glyph widths are scaled only when the font unit is
			// ONE_INCH_UNIT.
			if (m_iDensity == CommonPageModeConst.RP_DENSITY_WIDTH)
			{
				iAreaWidth *= CommonPageModeConst.RP_DENSITY_WIDTH_VALUE;
				m_iWidthCursor *= CommonPageModeConst.RP_DENSITY_WIDTH_VALUE;
				if (iSavedFontUnit == CharInfoUnitConst.ONE_INCH_UNIT)
				{
					iSavedFontWidth *= CommonPageModeConst.RP_DENSITY_WIDTH_VALUE;
				}
				if (iSavedKanjiUnit == CharInfoUnitConst.ONE_INCH_UNIT)
				{
					iSavedKanjiWidth *= CommonPageModeConst.RP_DENSITY_WIDTH_VALUE;
				}
			}

			m_bFirstLine = true;

			m_iCurrentFontWidth = 0;
			m_iCurrentFontHeight = 0;
			m_iCurrentFontUnit = 0;

			int iCharPrtCount = 0;
			int iLineFeedCount = 0;

			try
			{
				// The snapshot must be taken before anything is appended, so UndoPageModeData can
				// return the list and buffer to their state before this call.
				SavePageModeData();

				/* Set the code page corresponding to the flexible font to the data buffer */
				if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
				{
					int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, objPrinterSetting.GetFontIndex());
					if (iMappingCodePage != -1)
					{
						m_objBufferData.SetCodePage(iMappingCodePage);
					}
					else
					{
						m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
					}
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
				((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);
				((UnicodeByteArray)m_objBufferData).SetTwoByteCharacter(m_objDeviceCapabilityStruct.GetTwoByteCharacter());
				// With no Kanji set found, the buffer is forced into shift Kanji mode. Otherwise
				// the mode comes from the setting.
				if (m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE)
				{
					((UnicodeByteArray)m_objBufferData).SetKanjiMode(XmlDeviceInfoConst.CODE_KANJI_SHIFT);
				}
				else
				{
					((UnicodeByteArray)m_objBufferData).SetKanjiMode(objPrinterSetting.GetKanjiModeForUnicode());
				}

				ResetCharacterAttributes();						// Reset the attribute

				// Support for the Logomark size (v1.7.1031)
				// Save of the starting position of a line
				int iLineStartOffset = -1;

				strData = AppendLogo(strData);					// When logo information is set, a logomark command is added.

				/* Process to analyze one character in character string */
				int iDataLength = strData.Length;
				for (int iDataIndex = 0; iDataIndex < iDataLength; iDataIndex++)
				{
					char cData = strData[iDataIndex];

					// Pending text must be encoded before the feed, so it ends up inside the line
					// that CRLF closes.
					if (cData == UnicodeConst.GUEST_LINEFEED)
					{
						/* Fill in the line feed command when judged to be LF */
						/* Print data until now */
						// ----------------------------------------------
						// Entrust string addition processing for printer with v1.7.1031
						iLineStartOffset = AppendActualStringData(strData,
							iLineStartOffset,
							iDataIndex);

						// ----------------------------------------------
						// Feed is output only when it is not at the end of the print area.(v1.7.1025)
						if ((m_iHeightCursor + iLineSpacing) <= iAreaHeight)
						{
							// When text is already on the line, the character branch has already
							// added its height. Only an empty line advances the height cursor
							// here.
							if (m_iWidthCursor == 0)
							{
								m_iHeightCursor += iLineSpacing;
							}
							// When the print data is output
							iLineFeedCount++;
						}
						// ----------------------------------------------
						CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
						// A CR right after an LF is consumed with it, so CR LF and LF CR each give
						// a single feed.
						if ((iDataIndex < (iDataLength - 1)) && (strData[iDataIndex + 1] == UnicodeConst.GUEST_RETURN))
						{
							iDataIndex++;
						}
					}
					else if (cData == UnicodeConst.GUEST_RETURN)
					{
						/* Put in a carriage return command when judged to be CR */
						iLineStartOffset = AppendActualStringData(strData,
							iLineStartOffset,
							iDataIndex);

						// When it is in print freeness between the CRs, the CR command is output.
						if ((m_iWidthCursor != 0)
							&& ((iDataIndex >= (iDataLength - 1)) || (strData[iDataIndex + 1] != UnicodeConst.GUEST_LINEFEED))
							)
						{
							// A device whose minimum line spacing is 0 can return to the line
							// start without feeding, so CRLF(0) is used.
							if (m_objDeviceCapabilityStruct.GetLineSpacingMin(iStation) == 0)
							{
								CRLF(0);
							}
							else if ((m_iHeightCursor + iLineSpacing) < iAreaHeight)
							{
								// ----------------------------------------------
								// Feed is output only when it is not at the end of the print area.(v1.7.1025)
								CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
								m_iHeightCursor += m_objCurrentPrinterSetting.GetLineSpacing();
								// When the print data is output
								iLineFeedCount++;
							}
						}
					}
					else if (cData == UnicodeConst.GUEST_HT)
					{
						/* Fill in the kerning command when judged to be HT */

						// Acquisition default font size (v1.7.1032)
						int iDefWidth = m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation);
						int iDefHeight = m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation);

						if (m_iDensity == CommonPageModeConst.RP_DENSITY_WIDTH)
						{
							iDefWidth *= CommonPageModeConst.RP_DENSITY_WIDTH_VALUE;
						}

						// Kerning size (strong document specification is HT 8)

						int iTab = iDefWidth * CommonPrinterConst.PAGEMODE_HT;
						int iDrawToX = (m_iWidthCursor + iTab) / iTab * iTab;

						// In the case of going beyond the area.
						if (iDrawToX > iAreaWidth)
						{
							// It wraps.
							m_iWidthCursor = iAreaWidth;
							CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
						}
						else if (m_iAlignment == CommonPageModeConst.PAL_ALIGN_FREE)
						{
							// ** About (v1.7.1032)
							// When 1 byte font is specified, the HT when left justified is generated by the space.

							// Character string addition processing for printer with v1.7.1031
							iLineStartOffset = AppendActualStringData(strData,
								iLineStartOffset,
								iDataIndex);

							if (m_bKanjiMode)
							{
								((UnicodeByteArray)m_objBufferData).Append_Kanji(cData, m_iKanjiSet);
							}
							else
							{
								((UnicodeByteArray)m_objBufferData).Append_Unicode(cData);
							}
						}
						else
						{
							// Configure flexible font value (v1.7.1032)
							UnicodeByteArray objBufferData = new UnicodeByteArray();
							if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
							{
								int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, objPrinterSetting.GetFontIndex());
								if (iMappingCodePage != -1)
								{
									((ByteArray)objBufferData).SetCodePage(iMappingCodePage);
								}
								else
								{
									((ByteArray)objBufferData).SetCodePage(objPrinterCommonProperties.GetCharacterSet());
								}
							}
							else
							{
								((ByteArray)objBufferData).SetCodePage(objPrinterCommonProperties.GetCharacterSet());
							}

							// Number of spaces to required retrieving the specified kerning (was expressed by dots)
							int iSpCnt = (iDrawToX - m_iWidthCursor) / iDefWidth;

							// Acquisition of CharacterInformationStruct corresponding to iDefWidth,iDefHeight from the font 	
							int j = 0;
							CharacterInformationStruct cisCharInfo = null;
							do
							{
								cisCharInfo = m_objDeviceCapabilityStruct.GetFontInfo(j, iStation);
								if ((cisCharInfo != null)
									&& (iDefWidth == cisCharInfo.GetWidth())
									&& (iDefHeight == cisCharInfo.GetHeight())
									)
								{
									break;
								}
								j++;
							} while (cisCharInfo != null);

							if (cisCharInfo == null)
							{
								throw new IllegalParameterException(ErrorCodeConst.E_FAILURE, "Default font index was not found.");
							}
							((ByteArray)objBufferData).Append(m_objCommandCreator.GetCommandFont(j, false, 0, 1, 1, iStation));

							// Judgement of the specification of the document output is reverse
							bool bReverse = m_bReverseVideo;
							// Reverse video is turned off around the spaces so the gap is not
							// printed inverted, then restored after the font is set back.
							if (bReverse)
							{
								// Set to no reverse
								((ByteArray)objBufferData).Append(CreateReverseVideoCommand(false, true));
							}

							for (int i = 0; i < iSpCnt; i++)
							{
								((ByteArray)objBufferData).Append((byte)' ');
							}

							// Bring back reverse specification
							((ByteArray)objBufferData).Append(m_objCommandCreator.GetCommandFont(iFont,
								m_bBold,
								m_iUnderLineThickness,
								m_aiFontSize[1],
								m_aiFontSize[0],
								iStation));

							if (bReverse)
							{
								//Set to reverse
								((ByteArray)objBufferData).Append(CreateReverseVideoCommand(true, true));
							}

							// Character string addition processing for printer with v1.7.1031
							iLineStartOffset = AppendActualStringData(strData,
								iLineStartOffset,
								iDataIndex);

							m_objBufferData.Append(((ByteArray)objBufferData).GetBytes());

							// Update current width
							m_iWidthCursor = iDrawToX;
						}
					}
					else if (strData.Substring(iDataIndex).StartsWith("\u001B|"))
					{
						// ESC | On the occasion of the start
						iLineStartOffset = AppendActualStringData(strData,
							iLineStartOffset,
							iDataIndex);

						/* Analysis process of virtual command string using "ESC |" */
						int[] iESCSeq = new int[1];
						// CheckESC parses from just after the two prefix characters and reports
						// the characters it consumed in iESCSeq[0]. The loop's own increment then
						// steps past the last one.
						m_objBufferData.Append(CheckESC(strData, iDataIndex + 2, iESCSeq));

						/* Relieve to just the length of the analysis for the virtual command */
						iDataIndex += iESCSeq[0];

						if (iESCSeq[0] > 1)
						{
							m_objCurrentPrinterSetting.SetIncludeEscSequence(CommonPrinterConst.PTR_TP_TRUE);
						}
					}
					else if (cData > 0x1F)
					{ // Output on the occasion not control cord
						int iFontWidth;
						int iFontHeight;
						int iAboveBaseLineDots;
						int iBelowBaseLineDots;
						int iUseFontSize;
						int iUseFontHeight;

						/* Acquisition of the size designation of Huichi word */
						iUseFontSize = m_aiFontSize[0];
						iUseFontHeight = m_aiFontSize[1];
						iFontWidth = iSavedFontWidth;
						iFontHeight = iSavedFontHeight;
						// Height above the baseline comes from the setting, and whatever of the
						// glyph height is left over lies below the baseline. For example, height
						// 24 and 20 above leave 4 below.
						iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
						iBelowBaseLineDots = 0;

						m_iCurrentFontWidth = iSavedFontWidth;
						m_iCurrentFontHeight = iSavedFontHeight;
						m_iCurrentFontUnit = iSavedFontUnit;

						if (iFontHeight > iAboveBaseLineDots)
						{
							iBelowBaseLineDots = iFontHeight - iAboveBaseLineDots;
						}

						if (Check2ByteCharUnicode(cData,
							m_iKanjiSet,
							objPrinterCommonProperties.GetCharacterSet()
							))
						{
							// Double-byte characters are dropped when the station has no Kanji
							// font, or when their metrics below are zero.
							if (m_objDeviceCapabilityStruct.GetKanjiFontNumber(iStation) <= 0)
							{
								continue;
							}

							/* However, when the Huichi wordish operation is not carried out to processing of the subsequent paper discharge and copy, use ESC! Kanji font Huichi word specification command. */
							iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrent2ByteCharAboveBaseLine();
							iFontWidth = iSavedKanjiWidth;
							iFontHeight = iSavedKanjiHeight;
							iFontWidth = m_objCurrentPrinterSetting.GetCurrent2ByteCharWidth();
							iFontHeight = m_objCurrentPrinterSetting.GetCurrent2ByteCharHeight();

							m_iCurrentFontWidth = iSavedKanjiWidth;
							m_iCurrentFontHeight = iSavedKanjiHeight;
							m_iCurrentFontUnit = iSavedKanjiUnit;

							if (iFontHeight > iAboveBaseLineDots)
							{
								iBelowBaseLineDots = iFontHeight - iAboveBaseLineDots;
							}

							if (iAboveBaseLineDots == 0
								|| iFontWidth == 0
								|| iFontHeight == 0
								)
							{
								continue;
							}

							// A run is encoded in a single mode, so the text pending in the other
							// mode is flushed whenever the mode changes.
							if (m_bKanjiMode == false)
							{
								// Character string addition processing for printer with v1.7.1031
								iLineStartOffset = AppendActualStringData(strData,
									iLineStartOffset,
									iDataIndex);
							}
							m_bKanjiMode = true;
						}
						else
						{
							if (m_bKanjiMode)
							{
								// Character string addition processing for printer with v1.7.1031
								iLineStartOffset = AppendActualStringData(strData,
									iLineStartOffset,
									iDataIndex);
							}
							m_bKanjiMode = false;
						}

						//In the case of going beyond the area.
						if ((m_iWidthCursor + iFontWidth * iUseFontSize) > iAreaWidth)
						{
							// Line feed when exceeding the print area

							// Character string addition processing for printer with v1.7.1031
							iLineStartOffset = AppendActualStringData(strData,
								iLineStartOffset,
								iDataIndex);

							CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
							m_iWidthCursor = 0;
						}

						// On a fresh line the baseline extents start from this character. Later
						// characters can only widen them, through Math.Max.
						if (m_iWidthCursor == 0)
						{
							m_iAboveBaseLineDots = iAboveBaseLineDots;
							m_iBelowBaseLineDots = iBelowBaseLineDots;
						}

						// ----------------------------------------------
						int iCurLineHeight = iFontHeight * iUseFontHeight;

						// The character height is taken into consideration that density may be double.
						m_iAboveBaseLineDots = System.Math.Max(m_iAboveBaseLineDots, iAboveBaseLineDots
							* iUseFontHeight
							);
						m_iBelowBaseLineDots = System.Math.Max(m_iBelowBaseLineDots, iBelowBaseLineDots
							* iUseFontHeight
							);
						m_iMaxCharHeightDots = System.Math.Max(m_iMaxCharHeightDots, iCurLineHeight);

						// When a character larger than Feed is drawn.
						if ((m_iWidthCursor != 0) && (m_iMaxCharHeightDots > m_iFeedValue))
						{
							int iDiff = m_iMaxCharHeightDots - m_iFeedValue;
							// The area is fixed, so content that cannot fit raises error 106
							// instead of being clipped.
							if ((m_iHeightCursor + iDiff) > iAreaHeight)
							{
								throw new PrinterCommandException(106, PrinterCommandException.E_ILLEGAL, "The print data is sticking out of the valid print area.");
							}
							m_iHeightCursor += iDiff;

							m_iFeedValue += iDiff;
						}

						// The first glyph of a line reserves its height in the area. Underline
						// adds its thickness plus 1 dot of gap.
						if (m_iWidthCursor == 0)
						{
							if (m_iUnderLineThickness > (uint)0)
							{
								m_iUnderLineDots = System.Math.Max((int)m_iUnderLineDots, (int)m_iUnderLineThickness + 1/* Open leftover space*/);
							}

							int iLineSpacingHeight = iCurLineHeight + (int)m_iUnderLineDots;
							if (iLineSpacing > iLineSpacingHeight)
							{
								iLineSpacingHeight = iLineSpacing;
							}

							// Text plus underline must fit in the area. If only the full line
							// spacing does not fit, the last line is allowed to use just its own
							// height.
							if ((m_iHeightCursor + (iCurLineHeight + (int)m_iUnderLineDots)) > iAreaHeight)
							{
								throw new PrinterCommandException(106, PrinterCommandException.E_ILLEGAL, "The print data is sticking out of the valid print area.");
							}
							else if ((m_iHeightCursor + iLineSpacingHeight) > iAreaHeight)
							{
								m_iHeightCursor += (iCurLineHeight + (int)m_iUnderLineDots);
								m_iFeedValue = (iCurLineHeight + (int)m_iUnderLineDots);
							}
							else
							{
								m_iHeightCursor += iLineSpacingHeight;
								m_iFeedValue = iLineSpacingHeight;
							}
						}

						m_iWidthCursor += iFontWidth * iUseFontSize;
						m_iWidthCharCursor++;

						/* Print data output queuing */
						if (iLineStartOffset == -1)
						{
							iLineStartOffset = iDataIndex;
						}

						// Printed character count update
						if (cData >= '!')
						{
							iCharPrtCount++;
						}
						else if (Check2ByteCharUnicode(cData,
							m_iKanjiSet,
							objPrinterCommonProperties.GetCharacterSet()
							))
						{
							iCharPrtCount++;
						}
					}
					else
					{
						/* Character string addition processing for printer with v1.7.1031 */
						iLineStartOffset = AppendActualStringData(strData,
							iLineStartOffset,
							iDataIndex);

						// Control code output
						if (m_bKanjiMode)
						{
							((UnicodeByteArray)m_objBufferData).Append_Kanji(cData, m_iKanjiSet);
						}
						else
						{
							((UnicodeByteArray)m_objBufferData).Append_Unicode(cData);
						}
					}
				}

				// ----------------------------------------------
				// Entrust string addition processing for printer with v1.7.1031
				iLineStartOffset = AppendActualStringData(strData,
					iLineStartOffset,
					iDataLength);

				// Insert the carriage command at the end
				if (m_objBufferData.GetBytes().Length != 0)
				{
					CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
					m_objPrintStruct.SetLinePrintedCount(1);
				}

				// The normal command is appended so attributes set by embedded sequences do not
				// carry into later data.
				m_objBufferData.Append(CreateNormalCommand());

				// Initialization of setting at the print line end
				ResetCharacterAttributes();

				// If it is in PageMode area
				if (m_objBufferData.GetBytes().Length != 0)
				{
					// The situation stored in the list is stopped until now, and is made a new item,
					m_listPageModeData.Add(m_objBufferData);
					m_objBufferData = new UnicodeByteArray();

					if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
					{
						int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, objPrinterSetting.GetFontIndex());
						if (iMappingCodePage != -1)
						{
							m_objBufferData.SetCodePage(iMappingCodePage);
						}
						else
						{
							m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
						}
					}
					else
					{
						m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
					}
					((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);

					if (m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE)
					{
						((UnicodeByteArray)m_objBufferData).SetKanjiMode(XmlDeviceInfoConst.CODE_KANJI_SHIFT);
					}

					// Set number of line feeds and number of characters
					m_objPrintStruct.SetCharPrintedCount(iCharPrtCount);
					m_objPrintStruct.SetLineFeedCount(iLineFeedCount);
				}

				// The table and international character state left in the fresh buffer is copied
				// back to the setting for later calls.
				objPrinterSetting.SetCharacterSet(((UnicodeByteArray)m_objBufferData).GetTableInfo());
				objPrinterSetting.SetInternationalCharacter(((UnicodeByteArray)m_objBufferData).GetISetInfo());
			}
			catch
			{
				// Insert the carriage command at the end
				if (m_objBufferData.GetBytes().Length != 0)
				{
					CRLF(m_objCurrentPrinterSetting.GetLineSpacing());
					m_objPrintStruct.SetLinePrintedCount(1);
				}

				m_objBufferData.Append(CreateNormalCommand());

				// Initialization of setting at the print line end
				ResetCharacterAttributes();

				// If it is in PageMode area
				if (m_objBufferData.GetBytes().Length != 0)
				{
					// The situation stored in the list is stopped until now, and is made a new item,
					m_listPageModeData.Add(m_objBufferData);
					m_objBufferData = new UnicodeByteArray();

					if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
					{
						int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, objPrinterSetting.GetFontIndex());
						if (iMappingCodePage != -1)
						{
							m_objBufferData.SetCodePage(iMappingCodePage);
						}
						else
						{
							m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
						}
					}
					else
					{
						m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
					}
					((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);

					if (m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE)
					{
						((UnicodeByteArray)m_objBufferData).SetKanjiMode(XmlDeviceInfoConst.CODE_KANJI_SHIFT);
					}

					// Set number of line feeds and number of characters
					m_objPrintStruct.SetCharPrintedCount(iCharPrtCount);
					m_objPrintStruct.SetLineFeedCount(iLineFeedCount);
				}
			}
			finally
			{
				// Resetting of saving variable of the PageMode situation
				FlushSavedPageModeData();
			}
		}

		/// <summary>
		/// Flush page mode data.
		/// </summary>
		public override void FlushPageModeData()
		{
			/* Initialization */
			m_iWidthCursor = 0;
			m_iWidthCharCursor = 0;
			m_iHeightCursor = 0;

			m_objBufferData = null;
			m_objBufferData = new UnicodeByteArray();

			if (m_objPrinterCommonProperties != null)
			{
				/* Clear the Kanji mode, and set a table */
				/* Set the code page corresponding to the flexible font to the data buffer */
				if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
				{
					int iStation = m_objCurrentPrinterSetting.GetStation();
					if (iStation == CommonPrinterConst.SCF_IPTR)
					{
						iStation = m_objCurrentPrinterSetting.GetSlipSelection();
					}
					int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objCurrentPrinterSetting.GetFontIndex());
					if (iMappingCodePage != -1)
					{
						m_objBufferData.SetCodePage(iMappingCodePage);
					}
					else
					{
						m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
					}
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}

			/* Initialization the print data list */
			m_listPageModeData.Clear();
			// m_objPrintStruct becomes null. GetPageModeData treats null the same as no printed
			// characters.
			m_listPageModeData = new ArrayList();

			m_objPrintStruct = null;

			// Save related initialization
			FlushSavedPageModeData();
		}

		/// <summary>
		/// Executes the line feed.
		/// </summary>
		/// <param name="iLineFeedDots">
		/// Line feed amount to be executed
		/// </param>
		protected override void CRLF(int iLineFeedDots)
		{
			UnicodeByteArray objBufferData = new UnicodeByteArray();

			int iDiffHeight = 0;

			// iStation holds the station's default baseline in dots, not a station index.
			int iStation = m_objDeviceCapabilityStruct.GetBaseLineDots(m_iStationIndex);

			int iLineSpacing = iLineFeedDots;

			// Print Area
			int iAreaHeight = 0;
			if (m_iDirection == CommonPrinterConst.RP_DIRECT_LR_RIGHT_UPPER
				|| m_iDirection == CommonPrinterConst.RP_DIRECT_RL_LEFT_BELOW
				)
			{
				iAreaHeight = m_iPageModePrintAreaHeight;
			}
			else if (m_iDirection == CommonPrinterConst.RP_DIRECT_AS_LEFT_UPPER
				|| m_iDirection == CommonPrinterConst.RP_DIRECT_AS_RIGHT_BELOW
				)
			{
				iAreaHeight = m_iPageModePrintAreaWidth;
			}

			// A glyph taller than the default above-baseline room needs an extra feed of the
			// difference before the line.
			if (m_iAboveBaseLineDots > iStation)
			{
				iDiffHeight = m_iAboveBaseLineDots - iStation;
			}

			// If the line would pass the bottom of the area, its buffered bytes are discarded and
			// the baseline is pinned at the bottom. Later lines hit the same check.
			if ((m_iCurrentBaseLine + iDiffHeight) > iAreaHeight)
			{
				m_iCurrentBaseLine = iAreaHeight;
				m_objBufferData = null;
				m_objBufferData = new UnicodeByteArray();

				/* Clear the Kanji mode, and set a table */
				if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
				{
					int iStnIndex = m_objCurrentPrinterSetting.GetStation();
					if (iStnIndex == CommonPrinterConst.SCF_IPTR)
					{
						iStnIndex = m_objCurrentPrinterSetting.GetSlipSelection();
					}
					int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStnIndex, m_objCurrentPrinterSetting.GetFontIndex());
					if (iMappingCodePage != -1)
					{
						m_objBufferData.SetCodePage(iMappingCodePage);
					}
					else
					{
						m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
					}
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
				((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);
				if (m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE)
				{
					((UnicodeByteArray)m_objBufferData).SetKanjiMode(XmlDeviceInfoConst.CODE_KANJI_SHIFT);
				}

				return;
			}

			// Entering to controlling length
			int iVerticalSpacing = 0;
			iVerticalSpacing = iLineSpacing;
			// The feed must clear the descenders, so it is at least the height below the baseline.
			if (m_iBelowBaseLineDots > iVerticalSpacing)
			{
				iVerticalSpacing = m_iBelowBaseLineDots;
			}

			// Underline entering
			int iUnderLineDots = 0;
			if (m_iUnderLineDots != 0)
			{
				// Underline needs extra feed only where it extends past the free space under the
				// glyphs. For example, spacing 30 and height 24 leave 6: underline 3 adds 0, and
				// underline 8 adds 2.
				int iRemainderLength = m_objCurrentPrinterSetting.GetLineSpacing() - m_iMaxCharHeightDots;
				if (iRemainderLength <= 0)
				{
					iUnderLineDots = m_iUnderLineDots;
				}
				else if (iRemainderLength < (int)m_iUnderLineDots)
				{
					iUnderLineDots = (int)m_iUnderLineDots - iRemainderLength;
				}
				else
				{
					iUnderLineDots = 0;
				}
			}
			iVerticalSpacing += iUnderLineDots;

			int iX = 0;
			// Only the first line uses the free horizontal position. Later lines start at x 0.
			if ((m_iAlignment == CommonPageModeConst.PAL_ALIGN_FREE) && m_bFirstLine)
			{
				/* The free designation value is set. */
				iX = m_iHorizontalPosition;
			}

			// Print direction and the absolute vertical position are sent once, before the first
			// line. Later lines rely on relative feeds.
			if (m_bFirstLine)
			{
				((ByteArray)objBufferData).Append(CreatePrintDirectionCommand(true));
				((ByteArray)objBufferData).Append(CreateVerticalPositionCommand(m_iVerticalPosition + iStation, true));
			}

			/* Relieve when difference is not 0. */
			if (iDiffHeight != 0)
			{
				((ByteArray)objBufferData).Append(m_objCommandCreator.GetCommandUnitFeed(iDiffHeight));
			}

			((ByteArray)objBufferData).Append(CreateHorizontalPositionCommand(iX, true));

			((ByteArray)objBufferData).Append(m_objBufferData.GetBytes());
			((ByteArray)objBufferData).Append(m_objCommandCreator.GetCommandUnitFeed(iVerticalSpacing));

			// Update current BaseLine-CR
			m_iCurrentBaseLine += (iDiffHeight + iVerticalSpacing);

			m_listPageModeData.Add(objBufferData);
			m_objBufferData = new UnicodeByteArray();

			/* Clear the Kanji mode, and set a table */
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				int iStnIndex = m_objCurrentPrinterSetting.GetStation();
				if (iStnIndex == CommonPrinterConst.SCF_IPTR)
				{
					iStnIndex = m_objCurrentPrinterSetting.GetSlipSelection();
				}
				int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStnIndex, m_objCurrentPrinterSetting.GetFontIndex());
				if (iMappingCodePage != -1)
				{
					m_objBufferData.SetCodePage(iMappingCodePage);
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}
			else
			{
				m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			}
			((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);

			// Initialization of position saving variable
			m_iWidthCursor = 0;
			m_iMaxCharHeightDots = 0;
			m_iUnderLineDots = 0;
			// A new line starts with the default above-baseline height, not 0, so its baseline
			// room is never smaller than the font's.
			m_iAboveBaseLineDots = m_objCurrentPrinterSetting.GetCurrentCharAboveBaseLine();
			m_iBelowBaseLineDots = 0;
			m_iFeedValue = 0;
			m_bFirstLine = false;
		}

		/// <summary>
		/// Cancel the situation which has been already processed in PageMode.
		/// </summary>
		protected override void UndoPageModeData()
		{
			/* Clearance list of output data */
			m_listPageModeData.Clear();
			m_listPageModeData = null;

			/* Bring back from lasting list of copy time list the print data list. */
			m_listPageModeData = (ArrayList)m_listCopyPageModeData.Clone();

			/* Bring back copy data to print data */
			m_objBufferData = new UnicodeByteArray(m_objCopyBufferData.GetBytes());

			/* Restoring Kanji mode, table */
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				int iStation = m_objCurrentPrinterSetting.GetStation();
				if (iStation == CommonPrinterConst.SCF_IPTR)
				{
					iStation = m_objCurrentPrinterSetting.GetSlipSelection();
				}
				int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objCurrentPrinterSetting.GetFontIndex());
				if (iMappingCodePage != -1)
				{
					m_objBufferData.SetCodePage(iMappingCodePage);
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}
			else
			{
				m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			}
			((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);

			/* Bring it back even at the count of output character. */
			m_objPrintStruct.ResetCountData();

			/* Bring back the situation storage variable. */
			m_iFeedValue = m_iCopyFeedValue;
			m_iPageModeHeight = m_iCopyPageModeHeight;
			m_iPageModeWidth = m_iCopyPageModeWidth;
			m_iWidthCursor = m_iCopyWidthCursor;
			m_iWidthCharCursor = m_iCopyCursorPosition;
			m_iHeightCursor = m_iCopyHeightCursor;
			m_iUnderLineDots = m_iCopyUnderLineDots;
			m_iMaxCharHeightDots = m_iCopyMaxCharHeightDots;
			m_iAboveBaseLineDots = m_iCopyAboveBaseLineDots;

			FlushSavedPageModeData();
		}

		/// <summary>
		/// Add data.
		/// </summary>
		protected override void AddDataBufferToList()
		{
			m_listPageModeData.Add(m_objBufferData);
			m_objBufferData = new UnicodeByteArray();

			/* Clear the Kanji mode, and set a table */
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				int iStation = m_objCurrentPrinterSetting.GetStation();
				if (iStation == CommonPrinterConst.SCF_IPTR)
				{
					iStation = m_objCurrentPrinterSetting.GetSlipSelection();
				}
				int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objCurrentPrinterSetting.GetFontIndex());
				if (iMappingCodePage != -1)
				{
					m_objBufferData.SetCodePage(iMappingCodePage);
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}
			else
			{
				m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			}
			((UnicodeByteArray)m_objBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);
		}

		/* In PageMode, fill each print data */

		/// <summary>
		/// Creates the actual appendix command string.
		/// </summary>
		/// <param name="strData">
		/// Output character string
		/// </param>
		/// <param name="iOffset">
		/// Output character string starting position
		/// </param>
		/// <param name="iEnd">
		/// Output character string dead end
		/// </param>
		/// <returns>
		/// Starting position (if output character string addition processing has not been generated, return -1)
		/// </returns>
		protected override int AppendActualStringData(string strData,
			int iOffset,
			int iEnd)
		{
			if (iOffset != -1)
			{
				try
				{
					// Set for Kanji mode output
					if (m_bKanjiMode)
					{
						// On the slip station at normal density, each character of a Kanji run is
						// sent as '?' instead of the character itself.
						if ((m_objCurrentPrinterSetting.GetStation() == CommonPrinterConst.SCF_IPTR)
							&& (m_iDensity == CommonPageModeConst.RP_DENSITY_NORMAL)
							)
						{
							string strInvaid = "";
							int iLength = strData.Substring(iOffset, iEnd - iOffset).Length;
							for (int i = 0; i < iLength; i++)
							{
								strInvaid += "?";
							}
							((UnicodeByteArray)m_objBufferData).Append_Kanji(strInvaid, m_iKanjiSet);
						}
						else
						{
							((UnicodeByteArray)m_objBufferData).Append_Kanji(strData.Substring(iOffset, iEnd - iOffset), m_iKanjiSet);
						}
					}
					else
					{
						((UnicodeByteArray)m_objBufferData).Append_Unicode(strData.Substring(iOffset, iEnd - iOffset));
					}
				}
				catch
				{
					// Processing is continued whatever happens.
				}
			}
			return -1;
		}

		/// <summary>
		/// Creates the barcode print command.
		/// </summary>
		/// <param name="iNumber">
		/// Character string length (included in attribute string)
		/// </param>
		/// <param name="strAttribute">
		/// Attribute of barcode print (of 'bm' commands)
		/// </param>
		/// <param name="bThrowException">
		/// Flag for whether exception is to be thrown in the event of an error.
		/// </param>
		/// <returns>
		/// Barcode print command string
		/// </returns>
		protected override byte[] CreateBarCodeCommand(int iNumber, 
			string strAttribute, 
			bool bThrowException
			)
		{
			int iStation = m_objCurrentPrinterSetting.GetStation();
			if (iStation == CommonPrinterConst.SCF_IPTR)
			{
				iStation = m_objCurrentPrinterSetting.GetSlipSelection();
			}
			// Both general barcode support and page-mode barcode support are required.
			bool bSupportBarCode = m_objPrinterCommonProperties.GetCapStnBarCode(iStation)
				& m_objPrinterCommonProperties.GetCapStnPageModeBarCode(iStation);
			if (!bSupportBarCode) return new byte[0];

			int iDirection = GetPrintDirection();
			if (iDirection == CommonPrinterConst.RP_DIRECT_LR_RIGHT_UPPER
				|| iDirection == CommonPrinterConst.RP_DIRECT_RL_LEFT_BELOW
				)
			{
				int iAreaWidth = m_iPageModePrintAreaWidth;
			}
			else if (iDirection == CommonPrinterConst.RP_DIRECT_AS_LEFT_UPPER
				|| iDirection == CommonPrinterConst.RP_DIRECT_AS_RIGHT_BELOW
				)
			{
				int iAreaWidth = m_iPageModePrintAreaHeight;
			}
			else
			{
				return new byte[0];
			}

			// If there is no support, barcode printing cannot be executed.
			if (iStation == CommonPrinterConst.SCF_CP)
			{
				return new byte[0];
			}

			ByteArray objBufferData = new UnicodeByteArray();

			// Set Table
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objCurrentPrinterSetting.GetFontIndex());
				if (iMappingCodePage != -1)
				{
					objBufferData.SetCodePage(iMappingCodePage);
				}
				else
				{
					objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}
			else
			{
				objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			}

			/* When barcode is not gotten to even while the command is transmitted only once, an effect is given to return.
				* Print data dead end processing */
			if (m_iWidthCharCursor != 0)
			{
				objBufferData.Append("\n");
			}

			/* "s Barcode width specification1 specification2 specification3 specification4 specification5 specification6 attribute string ae"
				* attribute string start character position */
			int[] iStartPosition = new int[1];
			iStartPosition[0] = 0;

			/* Specification including present "e", being not original. */
			string strSeqS = "s";
			string strSeqH = "h";
			string strSeqW = "w";
			string strSeqA = "a";
			string strSeqT = "t";
			string strSeqD = "d";
			string strSeqE = "e";

			string strPrintData = "";

			// The attribute must have the form
			// s<symbology>h<height>w<width>a<align>t<text>d<data>e. Each ParseBarCodeAttribute
			// call advances iStartPosition past the number it reads.
			if ((strAttribute.StartsWith(strSeqS) == false)
				|| (strAttribute.EndsWith(strSeqE) == false)
				)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				else
				{
					return new byte[0];
				}
			}

			int iAttSymbology = ParseBarCodeAttribute(strAttribute, strSeqS, strSeqH, ref iStartPosition[0]);
			int iAttHeight = ParseBarCodeAttribute(strAttribute, strSeqH, strSeqW, ref iStartPosition[0]);
			int iAttWidth = ParseBarCodeAttribute(strAttribute, strSeqW, strSeqA, ref iStartPosition[0]);
			int iAttDotX = ParseBarCodeAttribute(strAttribute, strSeqA, strSeqT, ref iStartPosition[0]);
			int iAttText = ParseBarCodeAttribute(strAttribute, strSeqT, strSeqD, ref iStartPosition[0]);
			int iDataStartPos = iStartPosition[0];
			int iDataEndPos = strAttribute.Length - 1;

			// Check if there are any invalid parameters specified
			if ((iAttSymbology < 0) || (iAttHeight <= 0) || (iAttWidth <= 0)
				|| (iDataStartPos < 0) || (iDataEndPos < 0) || (iDataStartPos > iDataEndPos)
				)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, "Barcode print is not supported.");
				}
				else
				{
					return new byte[0];
				}
			}

			// The data lies between the character at iDataStartPos and the final 'e'. For "…d123e"
			// with 'd' at index 10, the data is "123".
			strPrintData = strAttribute.Substring(iDataStartPos + 1, iDataEndPos - (iDataStartPos + 1));

			int iRoataMode = m_objCurrentPrinterSetting.GetRotationMode();

			try
			{
				m_objCommonPrinterService.SetBarCodeSymbology(iAttSymbology);

				BaseBarCodeCommandCreator objBarCodeCommand = m_objCommonPrinterService.CreateBarCodeInstance(
						iStation,
						iAttHeight, 
						iAttWidth, 
						iAttDotX, 
						iAttText,
						iRoataMode
						);

				if (objBarCodeCommand is BarCodeCommandCreator_GS1)
				{
					PrinterCommonProperties objCapabilityStruct = m_objPrinterCommonProperties;

					((BarCodeCommandCreator_GS1)objBarCodeCommand).SetPrintDpiX( m_objDeviceCapabilityStruct.GetPrintDpiX(iStation) );
					((BarCodeCommandCreator_GS1)objBarCodeCommand).SetPrintDpiY( m_objDeviceCapabilityStruct.GetPrintDpiY(iStation) );
					((BarCodeCommandCreator_GS1)objBarCodeCommand).SetPrintAreaX( objCapabilityStruct.GetStnLineWidth(iStation) );
					((BarCodeCommandCreator_GS1)objBarCodeCommand).SetPrintAreaY( m_objDeviceCapabilityStruct.GetMaxPageHeight(iStation) );
					// The HRI text box is the default character width times the data length, by
					// one line height. With no HRI text both are 0.
					if (iAttText != com.privato.upos.pntr.barcode.BarCodeConst.RP_BARCODE_CMD_RP_HRI_NONE)
					{
						((BarCodeCommandCreator_GS1)objBarCodeCommand).SetHRIFontSizeX( m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation)*strPrintData.Length );
						((BarCodeCommandCreator_GS1)objBarCodeCommand).SetHRIFontSizeY( objCapabilityStruct.GetStnLineHeight(iStation) );
					}
					else
					{
						((BarCodeCommandCreator_GS1)objBarCodeCommand).SetHRIFontSizeX(0);
						((BarCodeCommandCreator_GS1)objBarCodeCommand).SetHRIFontSizeY(0);
					}
				}

				byte[] byBarCodeData = m_objCommonPrinterService.ConvertBarCodeData(strPrintData, iAttSymbology);

				BarCodeCommandStruct objBarCodeCommandStruct = objBarCodeCommand.CreateBarCodeCommand(
					iAttSymbology, 
					byBarCodeData,
					false);

				/* Save the date which is in queue until now first. */
				AppendBarcodeData(objBarCodeCommandStruct
					, m_objCurrentPrinterSetting
					, m_objPrinterCommonProperties);
			}
			catch (IllegalParameterException)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				else
				{
					return new byte[0];
				}
			}
			catch (PrintBarCodeException)
			{
				if (bThrowException)
				{
					throw new PrinterCommandException(106, "Embedded attribute is invalid. It does not match the attribute specification.");
				}
				else
				{
					return new byte[0];
				}
			}
			catch (PrinterCommandException prnCommandException)
			{
				throw prnCommandException;
			}
			catch (System.Exception)
			{
				return new byte[0];
			}

			return new byte[0];
		}

		/// <summary>
		/// Save the print data.
		/// </summary>
		protected override void SavePageModeData()
		{
			/* First, once clear the lasting situation data of before. */
			m_listCopyPageModeData.Clear();
			m_listCopyPageModeData = null;

			/* Save the situation of the present buffer in the buffer for the copy time. */
			m_listCopyPageModeData = (ArrayList)m_listPageModeData.Clone();

			/* Save the copy time buffer. */
			m_objCopyBufferData = new UnicodeByteArray(m_objBufferData.GetBytes());

			/* Storage of Kanji mode and table */
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				int iStation = m_objCurrentPrinterSetting.GetStation();
				if (iStation == CommonPrinterConst.SCF_IPTR)
				{
					iStation = m_objCurrentPrinterSetting.GetSlipSelection();
				}
				int iMappingCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objCurrentPrinterSetting.GetFontIndex());
				if (iMappingCodePage != -1)
				{
					m_objBufferData.SetCodePage(iMappingCodePage);
				}
				else
				{
					m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
				}
			}
			else
			{
				m_objBufferData.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			}
			((UnicodeByteArray)m_objCopyBufferData).SetDeviceInfoName(m_strDeviceInfoFileName);

			/* Save state storage variable. */
			m_iCopyFeedValue = m_iFeedValue;
			m_iCopyPageModeHeight = m_iPageModeHeight;
			m_iCopyPageModeWidth = m_iPageModeWidth;
			m_iCopyPrintDirection = m_iDirection;
			m_iCopyWidthCursor = m_iWidthCursor;
			m_iCopyCursorPosition = m_iWidthCharCursor;
			m_iCopyHeightCursor = m_iHeightCursor;
			m_iCopyAboveBaseLineDots = m_iAboveBaseLineDots;
			m_iCopyMaxCharHeightDots = m_iMaxCharHeightDots;
			m_iCopyUnderLineDots = m_iUnderLineDots;
		}

		/// <summary>
		/// Release the response to save of the page mode.
		/// </summary>
		protected override void FlushSavedPageModeData()
		{
			/* Initiaization for restoration data storage variable */
			m_listCopyPageModeData.Clear();
			m_listCopyPageModeData = null;
			m_listCopyPageModeData = new ArrayList();

			m_objCopyBufferData = null;
			m_objCopyBufferData = new UnicodeByteArray(0);

			/* Clear the Kanji mode, and set a table */
			m_objCopyBufferData.SetCodePage(-1);
			((UnicodeByteArray)m_objCopyBufferData).SetDeviceInfoName("");

			/* Initialization of the situation storage variable */
			m_iCopyFeedValue = 0;
			m_iCopyPageModeHeight = 0;
			m_iCopyPageModeWidth = 0;
			m_iCopyWidthCursor = 0;
			m_iCopyCursorPosition = 0;
			m_iCopyHeightCursor = 0;
			m_iCopyAboveBaseLineDots = 0;
			m_iCopyMaxCharHeightDots = 0;
			m_iCopyUnderLineDots = 0;
		}

		/// <summary>
		/// Checks the characters correspond to double bytes.
		/// </summary>
		/// <param name="cCharacter">
		/// Character string to check
		/// </param>
		/// <param name="iKanjiSet">
		/// Kanji mode
		/// </param>
		/// <param name="iCurrentCharset">
		/// Current character code
		/// </param>
		/// <returns>
		/// True:Double byte character, false:Not double byte character
		/// </returns>
		protected virtual bool Check2ByteCharUnicode(char cCharacter, int iKanjiSet, int iCurrentCharset)
		{
			/* If unicode, iPrinterControl may do it not to do
				* Determine Kanji conversion only when the current code is Unicode. */
			if ((iCurrentCharset != XmlDeviceInfoConst.CODE_UNICODE) && (iKanjiSet != iCurrentCharset))
			{
				return false;
			}

			bool bCheck2Byte = false;

			UInt32 uiCharaCode;
			Encoding objEncodeing = null;
			System.Text.Encoder objEncoder = null;
			int iByteCount = 0;

			/* Using NET System, Encode is executed and a double byte character is judged. */
			switch (iKanjiSet)
			{
				case XmlDeviceInfoConst.CODE_SHIFT_JIS:

					try
					{
						char[] cChar = { cCharacter };
						objEncodeing = System.Text.Encoding.GetEncoding(iKanjiSet); //932
						objEncoder = objEncodeing.GetEncoder();
						// A character that encodes to exactly 2 bytes in the Kanji code page
						// counts as double-byte. Encoding errors leave the result false.
						iByteCount = objEncoder.GetByteCount(cChar, 0, cChar.Length, false);

						if (iByteCount == 2) bCheck2Byte = true;
					}
					catch (Exception)
					{
					}
					break;

				case XmlDeviceInfoConst.CODE_BIG5:
					//Convert to byte string of Utf8 base
					try
					{
						char[] cChar = { cCharacter };
						objEncodeing = System.Text.Encoding.GetEncoding(iKanjiSet);	//950
						objEncoder = objEncodeing.GetEncoder();
						iByteCount = objEncoder.GetByteCount(cChar, 0, cChar.Length, false);

						if (iByteCount == 2) bCheck2Byte = true;
					}
					catch (Exception)
					{
					}
					break;

				case XmlDeviceInfoConst.CODE_GBK:
					//Convert it to GBK encoding character string of Utf8 base
					try
					{
						char[] cChar = { cCharacter };
						// GB18030 (54936) is used unless the device declares GB2312, which uses
						// 20936. A 4-byte result is possible only under GB18030.
						uiCharaCode = 54936;
						if (m_objDeviceCapabilityStruct.GetTwoByteCharacter() == (int)XmlDeviceInfoConst.TWO_BYTE_CHARACTER_GB2312)
						{
							uiCharaCode = 20936;
						}

						objEncodeing = System.Text.Encoding.GetEncoding((int)uiCharaCode);
						objEncoder = objEncodeing.GetEncoder();
						iByteCount = objEncoder.GetByteCount(cChar, 0, cChar.Length, false);
						// The bytes are needed because the range tables below work on the encoded
						// bytes rather than the character.
						byte[] byteStr = new byte[iByteCount];
						objEncoder.GetBytes(cChar, 0, cChar.Length, byteStr, 0, false);

						if (iByteCount == 2)
						{
							bCheck2Byte = Check2ByteChar(cChar[0], byteStr);
						}
						else if (iByteCount == 4)
						{
							bCheck2Byte = Check4ByteChar(cChar[0], byteStr);
						}
						else
						{
							bCheck2Byte = false;
						}

					}
					catch (Exception)
					{
					}
					break;

				default:
					break;
			}

			return bCheck2Byte;
		}

		/// <summary>
		/// Reset character attributes.
		/// </summary>
		protected override void ResetCharacterAttributes()
		{
			m_bBold = false;
			m_iUnderLineThickness = 0;
			m_bItalic = false;
			m_iColor = CommonPageModeConst.PAL_COLOR_1;
			m_bReverseVideo = false;
			m_aiFontSize[0] = 1;
			m_aiFontSize[1] = 1;
			m_iAlignment = CommonPageModeConst.PAL_ALIGN_FREE;

			/* Clear the Kanji mode */
			m_bKanjiMode = false;
		}

		/// <summary>
		/// Returns the printing data that is going to be output processed.
		/// </summary>
		/// <returns>
		/// Print data
		/// </returns>
		public override byte[] GetPageModeData()
		{
			ByteArray objBufferData = new ByteArray();
			int iStation = m_iStationIndex;

			Rectangle objArea = new Rectangle();
			objArea.X = m_iPageModePrintAreaX;
			objArea.Y = m_iPageModePrintAreaY;
			objArea.Width = m_iPageModePrintAreaWidth;
			objArea.Height = m_iPageModePrintAreaHeight;

			objBufferData.Append(m_objCommandCreator.GetCommandPageModePrintArea(objArea));

			// Bold Command
			if (m_bEmphasis)
			{
				int iFont = m_objCurrentPrinterSetting.GetFontIndex();
				objBufferData.Append(m_objCommandCreator.GetCommandBold(iFont, true, 0, 0, 0, iStation));
			}

			if (m_listPageModeData.Count != 0)
			{
				for (int i = 0; i < m_listPageModeData.Count; i++)
				{
					System.Object objData = m_listPageModeData[i];
					if (objData is ByteArray)
					{
						objBufferData.Append(((ByteArray)objData).GetBytes());

						if (objData is UnicodeByteArray)
						{
							m_objCurrentPrinterSetting.SetCharacterTableForUnicode(((UnicodeByteArray)objData).GetCharacterTable());
							m_objCurrentPrinterSetting.SetInternationalCharForUnicode(((UnicodeByteArray)objData).GetInternationalCharset());
							m_objCurrentPrinterSetting.SetKanjiModeForUnicode(((UnicodeByteArray)objData).GetKanjiMode());
						}
					}
				}
			}

			// Entering the adjustment command when output data nothing

			if ((m_objPrintStruct == null)
				|| (m_objPrintStruct.GetCharPrintedCount() == 0)
				)
			{
				//When the vertical writing is specified
				//Select normal pitch

				//Acquisition default font size
				int j = 0;
				int iDefWidth = m_objDeviceCapabilityStruct.GetDefaultCharWidth(iStation);
				int iDefHeight = m_objDeviceCapabilityStruct.GetDefaultCharHeight(iStation);

				CharacterInformationStruct chars;
				bool bIsFound = false;

				do
				{	// Check to see the match with the dot numeral value that sets it in CP.
					chars = m_objDeviceCapabilityStruct.GetFontInfo(j, iStation);
					if ((chars != null) && (iDefWidth == chars.GetWidth()) && (iDefHeight == chars.GetHeight()))
					{
						bIsFound = true;
						break;
					}
					j ++;
				}
				while (chars != null);

				if (bIsFound)
				{
					// Reparation of Table and Kanji mode; Necesssary Commands of 'ps', '!'
					ByteArray objPrologue = new ByteArray();

					objPrologue.Append(m_objCommandCreator.GetCommandPageModePrintDirection(2));
					objPrologue.Append((byte)' ');	// make same "<ESC> <SP> <ESC> T .." command
					objPrologue.Append(m_objCommandCreator.GetCommandPageModePrintDirection(1));
					objBufferData.Append(objPrologue.GetBytes());
				}
			}

			return objBufferData.GetBytes();
		}

		/// <summary>
		/// Judgement to a character code is a double byte.
		/// </summary>
		/// <param name="cText">
		/// Unicode character string
		/// </param>
		/// <param name="abyText">
		/// Character string in encoding byte string
		/// </param>
		/// <returns>
		/// True:2 bytes，False:Not 2 bytes
		/// </returns>
		protected virtual bool Check2ByteChar(char cText, byte[] abyText)
		{
			if (m_objDeviceCapabilityStruct.GetTwoByteCharacter() == XmlDeviceInfoConst.TWO_BYTE_CHARACTER_GB2312)
			{
				return Check2ByteCharGB2312(cText, abyText);
			}
			else
			{
				return Check2ByteCharForGB18030(cText, abyText);
			}
		}

		/// <summary>
		/// Judgement to a character code is a four bytes
		/// </summary>
		/// <param name="cText">
		/// Unicode character string
		/// </param>
		/// <param name="abyText">
		/// Character string in encoding byte string
		/// </param>
		/// <returns>
		/// True:4 bytes，False:Not 4 bytes
		/// </returns>
		protected virtual bool Check4ByteChar(char cText, byte[] abyText)
		{
			// GB2312 has no 4-byte sequences, so nothing can qualify there.
			if (m_objDeviceCapabilityStruct.GetTwoByteCharacter() == XmlDeviceInfoConst.TWO_BYTE_CHARACTER_GB2312)
			{
				return false;
			}
			else
			{
				return Check4ByteCharForGB18030(cText, abyText);
			}
		}

		/// <summary>
		/// Judge it if it is double-byte character GB2312 UTF8 conversion
		/// </summary>
		/// <param name="cText">Character(Unicode)</param>
		/// <param name="abyText">Array of byte(Encoding)</param>
		/// <returns>Double-byte character：True Not Double-byte character：False</returns>
		protected virtual bool Check2ByteCharGB2312(char cText, byte[] abyText)
		{
			if (abyText[0] < 0xA1)
			{
				return false;
			}

			if (abyText[0] >= 0xF8)
			{
				return false;
			}

			if (abyText[1] < 0xA0)
			{
				return false;
			}

			if (abyText[1] == 0xA0 || abyText[1] == 0xFF)
			{
				return false;
			}

			if (abyText[0] == 0xA2)
			{
				if (abyText[1] >= 0xA0 && abyText[1] <= 0xB0)
				{
					return false;
				}
				if (abyText[1] == 0xE3 && abyText[1] == 0xE4)
				{
					return false;
				}
				if (abyText[1] == 0xEF && abyText[1] == 0xF0)
				{
					return false;
				}
				if (abyText[1] >= 0xFD)
				{
					return false;
				}
			}

			if (abyText[0] == 0xA4 && abyText[1] >= 0xF4)
			{
				return false;
			}

			if (abyText[0] == 0xA5 && abyText[1] >= 0xF7)
			{
				return false;
			}

			if (abyText[0] == 0xA6)
			{
				if (abyText[1] >= 0xB9 && abyText[1] <= 0xC0)
				{
					return false;
				}

				if (abyText[1] >= 0xD9)
				{
					return false;
				}
			}

			if (abyText[0] == 0xA7)
			{
				if (abyText[1] >= 0xC2 && abyText[1] <= 0xD0)
				{
					return false;
				}

				if (abyText[1] >= 0xF2)
				{
					return false;
				}
			}

			if (abyText[0] == 0xA8)
			{
				if (abyText[1] >= 0xBB && abyText[1] <= 0xC0)
				{
					return false;
				}

				if (abyText[1] >= 0xC1 && abyText[1] <= 0xC4)
				{
					return false;
				}

				if (abyText[1] >= 0xEA)
				{
					return false;
				}
			}

			if (abyText[0] == 0xA9)
			{
				if (abyText[1] <= 0xA3)
				{
					return false;
				}

				if (abyText[1] >= 0xF0)
				{
					return false;
				}
			}

			// Lead bytes 0xAA-0xAF are always rejected.
			if (abyText[0] >= 0xAA && abyText[0] <= 0xAF)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Judge it if it is double-byte character GB18030 UTF8 conversion
		/// </summary>
		/// <param name="cText">Character(Unicode)</param>
		/// <param name="abyText">Array of byte(Encoding)</param>
		/// <returns>Double-byte character：True Not Double-byte character：False</returns>
		/// <remarks>
		/// Area Undefined judged to be two bytes and four bytes was excluded
		/// </remarks>
		protected virtual bool Check2ByteCharForGB18030(char cText, byte[] abyText)
		{

			//undefined area
			if (0xE766 <= cText && cText <= 0xE76B) return false;
			if (0xE76D <= cText && cText <= 0xE78C) return false;
			if (0xE797 <= cText && cText <= 0xE7C6) return false;
			if (0xE7C9 <= cText && cText <= 0xE7E6) return false;
			if (0xE7F4 <= cText && cText <= 0xE814) return false;

			int[] iByteArray = new int[2];

			iByteArray[0] = (byte)(abyText[0] & 0x000000FF);
			iByteArray[1] = (byte)(abyText[1] & 0x000000FF);

			//For user's defined characters
			if ((0xAA <= iByteArray[0]) && (iByteArray[0] <= 0xAF) && (0xA1 <= iByteArray[1] && iByteArray[1] <= 0xfE))
			{
				return false;
			}

			//Other undefined area
			if ((0xF8 <= iByteArray[0] && iByteArray[0] <= 0xFD) && (0xA1 <= iByteArray[1] && iByteArray[1] <= 0xfE))
			{
				return false;
			}

			//Other undefined area
			if ((0xA1 <= iByteArray[0] && iByteArray[0] <= 0xA7) && (0x40 <= iByteArray[1] && iByteArray[1] <= 0x7E))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Judge it if it is four bytes character GB18030 UTF8 conversion
		/// </summary>
		/// <param name="cText">Character(Unicode)</param>
		/// <param name="abyText">Array of byte(Encoding)</param>
		/// <returns>Four bytes character：True Not Four bytes character：False</returns>
		protected virtual bool Check4ByteCharForGB18030(char cText, byte[] abyText)
		{
			int[] iByteArray = new int[4];

			iByteArray[0] = (byte)(abyText[0] & 0x000000FF);
			iByteArray[1] = (byte)(abyText[1] & 0x000000FF);
			iByteArray[2] = (byte)(abyText[2] & 0x000000FF);
			iByteArray[3] = (byte)(abyText[3] & 0x000000FF);

			//Four bytes
			//[0x81~0x84]([0x30~0x39])[0x81~0xFE][0x30~0x39]
			//Double bytes of the hole after the upper four bytes, are decided to be four bytes
			if (iByteArray[0] == 0x81 && iByteArray[1] == 0x39 && iByteArray[2] == 0xEE && iByteArray[3] == 0x39)
			{
				return true;
			}

			if (iByteArray[0] == 0x81 && iByteArray[1] == 0x39 && (iByteArray[2] >= 0xEF && iByteArray[2] <= 0xFE) && (iByteArray[3] >= 0x30 && iByteArray[3] <= 0x39))
			{
				return true;
			}

			if (iByteArray[0] == 0xFE && iByteArray[1] == 0x30 && (iByteArray[2] >= 0x81 && iByteArray[2] <= 0xFE) && (iByteArray[3] >= 0x30 && iByteArray[3] <= 0x39))
			{
				return true;
			}

			if (iByteArray[0] == 0xFE && iByteArray[1] == 0x39 && (iByteArray[2] >= 0x81 && iByteArray[2] <= 0xFE) && (iByteArray[3] >= 0x30 && iByteArray[3] <= 0x39))
			{
				return true;
			}

			return false;
		}
    }
}
