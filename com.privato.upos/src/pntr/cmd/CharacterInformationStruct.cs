namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// The structure of the parameter that the character is accepted<br>
	/// </summary>
	/// <version>  Oct. 27 2003 initial revision</version>
	public class CharacterInformationStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>
		/// Font type<br>
		/// </summary>
		private int m_iFontType;
		
		/// <summary>
		/// Width<br>
		/// </summary>
		private int m_iWidth;
		
		/// <summary>
		/// Height<br>
		/// </summary>
		private int m_iHeight;
		
		/// <summary>
		/// Unit<br>
		/// </summary>
		private int m_iUnit;
		
		/// <summary>
		/// Width of gaiji or kanji<br>
		/// </summary>
		private int m_iKanjiWidth;
		
		/// <summary>
		/// Height of gaiji or kanji<br>
		/// </summary>
		private int m_iKanjiHeight;
		
		/// <summary>
		/// Unit of gaiji or kanji<br>
		/// </summary>
		private int m_iKanjiUnit;
		
		/// <summary>
		/// Constructor<br>
		/// </summary>
		public CharacterInformationStruct()
		{
			// Only the two units are set explicitly; both are 0, which is also the int default,
			// and the other fields start at 0 as well.
			m_iUnit = 0;
			m_iKanjiUnit = 0;
		}
		
		/// <summary>
		/// Get font type<br>
		/// </summary>
		/// <returns> Font type<br>
		/// </returns>
		public virtual int GetFontType()
		{
			// This is 0 until set, and no setter in this class checks its value.
			return m_iFontType;
		}
		
		/// <summary>
		/// Set font type<br>
		/// </summary>
		/// <param name="iFontType">Font type<br>
		/// </param>
		public virtual void SetFontType(int iFontType)
		{
			m_iFontType = iFontType;
		}
		
		/// <summary>
		/// Get width<br>
		/// </summary>
		/// <returns> Width<br>
		/// </returns>
		public virtual int GetWidth()
		{
			return m_iWidth;
		}
		
		/// <summary>
		/// Set width<br>
		/// </summary>
		/// <param name="iWidth">Width<br>
		/// </param>
		public virtual void SetWidth(int iWidth)
		{
			m_iWidth = iWidth;
		}
		
		/// <summary>
		/// Get height<br>
		/// </summary>
		/// <returns> Height<br>
		/// </returns>
		public virtual int GetHeight()
		{
			return m_iHeight;
		}
		
		/// <summary>
		/// Set height<br>
		/// </summary>
		/// <param name="iHeight">Height<br>
		/// </param>
		public virtual void SetHeight(int iHeight)
		{
			m_iHeight = iHeight;
		}
		
		/// <summary>
		/// Get unit<br>
		/// </summary>
		/// <returns> Unit<br>
		/// </returns>
		public virtual int GetUnit()
		{
			return m_iUnit;
		}
		
		/// <summary>
		/// Set unit<br>
		/// </summary>
		/// <param name="iUnit">Unit<br>
		/// </param>
		public virtual void SetUnit(int iUnit)
		{
			m_iUnit = iUnit;
		}
		
		/// <summary>
		/// Get width of gaiji or kanji<br>
		/// </summary>
		/// <returns> Width of gaiji or kanji<br>
		/// </returns>
		public virtual int GetKanjiWidth()
		{
			return m_iKanjiWidth;
		}
		
		/// <summary>
		/// Set width of gaiji or kanji<br>
		/// </summary>
		/// <param name="iKanjiWidth">Width of gaiji or kanji<br>
		/// </param>
		public virtual void SetKanjiWidth(int iKanjiWidth)
		{
			// The kanji width, height and unit are separate from the plain character size and are
			// not derived from it.
			m_iKanjiWidth = iKanjiWidth;
		}
		
		/// <summary>
		/// Get height of gaiji or kanji<br>
		/// </summary>
		/// <returns> Height of gaiji or kanji<br>
		/// </returns>
		public virtual int GetKanjiHeight()
		{
			return m_iKanjiHeight;
		}
		
		/// <summary>
		/// Set height of gaiji or kanji<br>
		/// </summary>
		/// <param name="iKanjiHeight">Height of gaiji or kanji<br>
		/// </param>
		public virtual void SetKanjiHeight(int iKanjiHeight)
		{
			m_iKanjiHeight = iKanjiHeight;
		}
		
		/// <summary>
		/// Get unit of gaiji or kanji<br>
		/// </summary>
		/// <returns> Unit of gaiji or kanji<br>
		/// </returns>
		public virtual int GetKanjiUnit()
		{
			// This is 0 unless SetKanjiUnit is called.
			return m_iKanjiUnit;
		}
		
		/// <summary>
		/// Set unit of gaiji or kanji<br>
		/// </summary>
		/// <param name="iKanjiUnit">Unit of gaiji or kanji<br>
		/// </param>
		public virtual void SetKanjiUnit(int iKanjiUnit)
		{
			m_iKanjiUnit = iKanjiUnit;
		}
	}
}
