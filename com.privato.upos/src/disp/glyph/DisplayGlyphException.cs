using System;

namespace com.privato.upos.disp.glyph
{
	/// <summary>
	/// A glyph cannot be defined or sent.
	/// </summary>
	public class DisplayGlyphException : Exception
	{
		public DisplayGlyphException(string strMessage) : base(strMessage)
		{
		}

		public virtual string GetMessage()
		{
			return Message;
		}
	}
}
