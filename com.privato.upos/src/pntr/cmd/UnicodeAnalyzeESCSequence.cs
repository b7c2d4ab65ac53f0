using System;
using System.Text;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Analyses normal print data for a printer driven through the Unicode code tables: the text
	/// goes through a UnicodeByteArray of the device information file, two-byte characters of the
	/// printer's kanji set in kanji mode, the others from the code tables.
	/// </summary>
	public class UnicodeAnalyzeESCSequence : CommonAnalyzeESCSequence
	{
		protected string m_strDeviceInfoFileName = "";
		/// <summary>Kanji set of the printer (932, 936, 950), 0 for none.</summary>
		protected int m_iKanjiSet = XmlDeviceInfoConst.CODE_KANJI_NONE;

		public virtual void SetDeviceInfoFileName(string strDeviceInfoFileName)
		{
			m_strDeviceInfoFileName = (strDeviceInfoFileName == null) ? "" : strDeviceInfoFileName;
		}

		/// <summary>
		/// Buffer in the flexible font's code page when the font has one, else in the property's
		/// character set; the kanji set is the first two-byte set of the character set list.
		/// </summary>
		protected override ByteArray CreateBuffer()
		{
			int iStation = GetStation();
			m_iKanjiSet = XmlDeviceInfoConst.CODE_KANJI_NONE;
			foreach (int iSet in m_objPrinterCommonProperties.GetCharacterSetList())
			{
				if (iSet == XmlDeviceInfoConst.CODE_SHIFT_JIS || iSet == XmlDeviceInfoConst.CODE_GBK || iSet == XmlDeviceInfoConst.CODE_BIG5)
				{
					m_iKanjiSet = iSet;
					break;
				}
			}
			UnicodeByteArray objBuffer = new UnicodeByteArray();
			int iCodePage = -1;
			if (m_objDeviceCapabilityStruct is ExtentionFontDeviceCapabilityStruct)
			{
				iCodePage = ((ExtentionFontDeviceCapabilityStruct)m_objDeviceCapabilityStruct).GetFlexibleFontCodePage(iStation, m_objPrinterSetting.GetFontIndex());
			}
			objBuffer.SetCodePage((iCodePage != -1) ? iCodePage : m_objPrinterCommonProperties.GetCharacterSet());
			objBuffer.SetDeviceInfoName(m_strDeviceInfoFileName);
			objBuffer.SetTwoByteCharacter(m_objDeviceCapabilityStruct.GetTwoByteCharacter());
			objBuffer.SetKanjiMode((m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE) ? XmlDeviceInfoConst.CODE_KANJI_NONE : XmlDeviceInfoConst.CODE_KANJI_SHIFT);
			return objBuffer;
		}

		/// <summary>Text of the run, each character in kanji mode or from the code tables.</summary>
		protected override int AppendActualStringData(string strData, int iOffset, int iEnd)
		{
			if (iOffset == -1 || iEnd <= iOffset)
			{
				return -1;
			}
			UnicodeByteArray objBuffer = (UnicodeByteArray)m_objBufferData;
			for (int i = iOffset; i < iEnd; i++)
			{
				if (IsTwoByteChar(strData[i]))
				{
					objBuffer.Append_Kanji(strData[i], m_iKanjiSet);
				}
				else
				{
					objBuffer.Append_Unicode(strData[i]);
				}
			}
			return -1;
		}

		/// <summary>
		/// True for a character that is two bytes in the kanji set, when the character set is
		/// Unicode or that kanji set.
		/// </summary>
		protected virtual bool IsTwoByteChar(char cData)
		{
			int iCharacterSet = m_objPrinterCommonProperties.GetCharacterSet();
			if (m_iKanjiSet == XmlDeviceInfoConst.CODE_KANJI_NONE || cData < 0x80
				|| (iCharacterSet != XmlDeviceInfoConst.CODE_UNICODE && iCharacterSet != m_iKanjiSet)
				|| m_objDeviceCapabilityStruct.GetKanjiFontNumber(GetStation()) <= 0)
			{
				return false;
			}
			int iCodePage = m_iKanjiSet;
			if (m_iKanjiSet == XmlDeviceInfoConst.CODE_GBK)
			{
				iCodePage = (m_objDeviceCapabilityStruct.GetTwoByteCharacter() == XmlDeviceInfoConst.TWO_BYTE_CHARACTER_GB2312) ? 20936 : 54936;
			}
			try
			{
				Encoding objEncoding = Encoding.GetEncoding(iCodePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
				return objEncoding.GetByteCount(new char[] { cData }) == 2;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
