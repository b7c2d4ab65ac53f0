using System.Collections;
using com.privato.uposcommon;
using com.privato.uposcommon.util;

namespace com.privato.upos.disp.glyph
{
	/// <summary>
	/// The user-defined characters (glyphs) of one font: builds the command that defines a glyph
	/// and keeps the glyphs the display holds, so that they can be sent again after the display
	/// was initialized.
	/// </summary>
	/// <remarks>
	/// A glyph comes as UnifiedPOS gives it: one row after the other from the top, each row
	/// (width + 7) / 8 bytes with the leftmost dot in the highest bit. The display takes it column
	/// by column: ESC &amp; y c1 c2 x d1 ... d(y*x), y bytes a column with the top dot in the highest
	/// bit, c1 = c2 the character code, x the width.
	/// </remarks>
	public class DisplayGlyph
	{
		private int m_iGlyphWidth;
		private int m_iGlyphHeight;
		private int m_iMaxGlyphCount;
		private Hashtable m_mapGlyphCommand = new Hashtable();
		private int m_iWorkCode = -1;
		private byte[] m_abyWorkCommand;

		/// <summary>
		/// Sets the size of the font's glyphs and how many the display holds.
		/// </summary>
		public virtual void InitializeInstance(int iGlyphWidth, int iGlyphHeight, int iMaxGlyphCount)
		{
			m_iGlyphWidth = iGlyphWidth;
			m_iGlyphHeight = iGlyphHeight;
			m_iMaxGlyphCount = iMaxGlyphCount;
			DeleteInstance();
		}

		public virtual int GetGlyphWidth()
		{
			return m_iGlyphWidth;
		}

		public virtual int GetGlyphHeight()
		{
			return m_iGlyphHeight;
		}

		/// <summary>
		/// The command that defines a glyph; it is kept once SaveGlyphData is called.
		/// </summary>
		/// <exception cref="IllegalParameterException">The glyph is not of the font's size.</exception>
		/// <exception cref="DisplayGlyphException">The display holds as many glyphs as it can.</exception>
		public virtual byte[] GetGlyphCommand(int iGlyphCode, byte[] abyGlyph)
		{
			int iRowBytes = (m_iGlyphWidth + 7) / 8;
			if (abyGlyph == null || abyGlyph.Length != iRowBytes * m_iGlyphHeight)
			{
				throw new IllegalParameterException(1004, "abyGlyph");
			}
			if (!m_mapGlyphCommand.ContainsKey(iGlyphCode) && m_mapGlyphCommand.Count >= m_iMaxGlyphCount)
			{
				throw new DisplayGlyphException("No more glyphs can be defined.");
			}

			int iColumnBytes = (m_iGlyphHeight + 7) / 8;
			ByteArray oCommand = new ByteArray(new byte[] { 0x1B, (byte)'&', (byte)iColumnBytes, (byte)iGlyphCode, (byte)iGlyphCode, (byte)m_iGlyphWidth });
			for (int iX = 0; iX < m_iGlyphWidth; iX++)
			{
				for (int iByte = 0; iByte < iColumnBytes; iByte++)
				{
					int iValue = 0;
					for (int iBit = 0; iBit < 8; iBit++)
					{
						int iY = iByte * 8 + iBit;
						if (iY < m_iGlyphHeight && (abyGlyph[iY * iRowBytes + iX / 8] & (0x80 >> (iX % 8))) != 0)
						{
							iValue |= 0x80 >> iBit;
						}
					}
					oCommand.Append((byte)iValue);
				}
			}

			m_iWorkCode = iGlyphCode;
			m_abyWorkCommand = oCommand.GetBytes();
			return m_abyWorkCommand;
		}

		/// <summary>
		/// Keeps the glyph of the last GetGlyphCommand: the display took it.
		/// </summary>
		public virtual void SaveGlyphData()
		{
			if (m_abyWorkCommand != null)
			{
				m_mapGlyphCommand[m_iWorkCode] = m_abyWorkCommand;
			}
			ClearGlyphData();
		}

		/// <summary>
		/// Drops the glyph of the last GetGlyphCommand: the display did not take it.
		/// </summary>
		public virtual void ClearGlyphData()
		{
			m_iWorkCode = -1;
			m_abyWorkCommand = null;
		}

		/// <summary>
		/// The commands that define every glyph kept, by character code.
		/// </summary>
		public virtual byte[] GetAllGlyphDataCommand()
		{
			ByteArray oCommand = new ByteArray(new byte[0]);
			ArrayList vCodes = new ArrayList(m_mapGlyphCommand.Keys);
			vCodes.Sort();
			foreach (int iCode in vCodes)
			{
				oCommand.Append((byte[])m_mapGlyphCommand[iCode]);
			}
			return oCommand.GetBytes();
		}

		/// <summary>
		/// Forgets every glyph.
		/// </summary>
		public virtual void DeleteInstance()
		{
			m_mapGlyphCommand.Clear();
			ClearGlyphData();
		}
	}
}
