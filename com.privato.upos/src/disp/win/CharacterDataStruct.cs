/*
 * Holds one character as the window code passes it along: AnalyzeTextData fills its bytes, size
 * and attributes from the text, TextDisplayData.WriteCharacter reads its size, rates and line
 * spacing to place it, and AppendCharacter reads its reverse flag, character set and bytes to draw
 * it.
 */
namespace com.privato.upos.disp.win
{
	/// <summary>
	/// One character of a window: its bytes in the code page of its character set, its size in
	/// the window's units (1 x 1 in a text window, dots in a graphic window), and its attributes.
	/// </summary>
	public class CharacterDataStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>Data types: a character shown, a control character (CR, LF).</summary>
		public const int DATA_TYPE_CHARACTER = 1;
		/// <summary>
		/// WriteCharacter stores no control character: it puts the cursor in the first column and,
		/// when the first byte is LF (0x0A), lowers it by the line height, so CharData needs at
		/// least one byte.
		/// </summary>
		public const int DATA_TYPE_CONTROL = 2;

		private int m_iDataType = DATA_TYPE_CHARACTER;
		/// <summary>
		/// A character with no bytes is drawn as a space (0x20).
		/// </summary>
		private byte[] m_abyCharData = new byte[0];
		/// <summary>
		/// Added under the height to give the row step: height 1 and spacing 1 lower the cursor 2
		/// rows on a wrap or LF.
		/// </summary>
		private int m_iLineSpacing;
		/// <summary>
		/// WriteCharacter covers CharWidth times WidthRate columns and CharHeight times HeightRate
		/// rows; width 1 with rate 2 fills 2 columns and moves the cursor 2 on.
		/// </summary>
		private int m_iCharHeight = 1;
		private int m_iCharWidth = 1;
		private int m_iHeightRate = 1;
		private int m_iWidthRate = 1;
		/// <summary>
		/// AnalyzeTextData sets this to the byte count of CharData.
		/// </summary>
		private int m_iCharLength;
		private int m_iMultiBytePosition;
		/// <summary>
		/// 0 leaves the character table as it is; another value selects its table when it differs
		/// from the one drawn last.
		/// </summary>
		private int m_iCharacterSet;
		private int m_iFontType;
		private bool m_bBlinkAttribute;
		private bool m_bBoldAttribute;
		/// <summary>
		/// A change from the reverse state of the output so far adds a US r command.
		/// </summary>
		private bool m_bReverseAttribute;

		public virtual int GetDataType()
		{
			return m_iDataType;
		}
		public virtual void SetDataType(int iDataType)
		{
			m_iDataType = iDataType;
		}
		public virtual byte[] GetCharData()
		{
			return m_abyCharData;
		}
		public virtual void SetCharData(byte[] abyCharData)
		{
			m_abyCharData = abyCharData;
		}
		public virtual int GetLineSpacing()
		{
			return m_iLineSpacing;
		}
		public virtual void SetLineSpacing(int iLineSpacing)
		{
			m_iLineSpacing = iLineSpacing;
		}
		public virtual int GetCharHeight()
		{
			return m_iCharHeight;
		}
		public virtual void SetCharHeight(int iCharHeight)
		{
			m_iCharHeight = iCharHeight;
		}
		public virtual int GetCharWidth()
		{
			return m_iCharWidth;
		}
		public virtual void SetCharWidth(int iCharWidth)
		{
			m_iCharWidth = iCharWidth;
		}
		public virtual int GetHeightRate()
		{
			return m_iHeightRate;
		}
		public virtual void SetHeightRate(int iHeightRate)
		{
			m_iHeightRate = iHeightRate;
		}
		public virtual int GetWidthRate()
		{
			return m_iWidthRate;
		}
		public virtual void SetWidthRate(int iWidthRate)
		{
			m_iWidthRate = iWidthRate;
		}
		public virtual int GetCharLength()
		{
			return m_iCharLength;
		}
		public virtual void SetCharLength(int iCharLength)
		{
			m_iCharLength = iCharLength;
		}
		public virtual int GetMultiBytePosition()
		{
			return m_iMultiBytePosition;
		}
		public virtual void SetMultiBytePosition(int iMultiBytePosition)
		{
			m_iMultiBytePosition = iMultiBytePosition;
		}
		public virtual int GetCharacterSet()
		{
			return m_iCharacterSet;
		}
		public virtual void SetCharacterSet(int iCharacterSet)
		{
			m_iCharacterSet = iCharacterSet;
		}
		public virtual int GetFontType()
		{
			return m_iFontType;
		}
		public virtual void SetFontType(int iFontType)
		{
			m_iFontType = iFontType;
		}
		public virtual bool GetBlinkAttribute()
		{
			return m_bBlinkAttribute;
		}
		public virtual void SetBlinkAttribute(bool bBlinkAttribute)
		{
			m_bBlinkAttribute = bBlinkAttribute;
		}
		public virtual bool GetBoldAttribute()
		{
			return m_bBoldAttribute;
		}
		public virtual void SetBoldAttribute(bool bBoldAttribute)
		{
			m_bBoldAttribute = bBoldAttribute;
		}
		public virtual bool GetReverseAttribute()
		{
			return m_bReverseAttribute;
		}
		public virtual void SetReverseAttribute(bool bReverseAttribute)
		{
			m_bReverseAttribute = bReverseAttribute;
		}
	}
}
