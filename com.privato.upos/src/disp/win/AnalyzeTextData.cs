using System.Collections;
using com.privato.uposcommon.util;

namespace com.privato.upos.disp.win
{
	/// <summary>
	/// Turns the text of DisplayText into the characters of a window: each character in the code
	/// page of the character set, with the attributes of the call and of the escape sequences the
	/// window allows.
	/// </summary>
	/// <remarks>
	/// Escape sequences are ESC | ... up to the first capital letter: "rvC" reverse and "!rvC" not
	/// (when the window allows reverse), "bC" bold and "!bC" not (when it allows bold), "N" back to
	/// the attributes of the call; others are passed over. CR and LF stay control characters;
	/// other control characters are dropped.
	/// </remarks>
	public class AnalyzeTextData
	{
		/// <summary>
		/// The characters of a text.
		/// </summary>
		/// <param name="strData">The text.</param>
		/// <param name="iAttribute">Attribute of the call (DisplayTextMode).</param>
		/// <param name="iCharacterSet">Character set (code page) of the call.</param>
		/// <param name="objCapEscape">The escape sequences the window allows.</param>
		/// <param name="objInternalAttribute">Font and size of the window's characters.</param>
		/// <returns>CharacterDataStruct items, in order.</returns>
		public virtual ArrayList AnalyzeData(string strData, int iAttribute, int iCharacterSet, CapEscapeSequenceStruct objCapEscape, CharacterDataStruct objInternalAttribute)
		{
			ArrayList vCharacters = new ArrayList();
			bool bBlink = (iAttribute & DisplayConst.DISP_DT_BLINK) != 0;
			bool bReverse = (iAttribute & DisplayConst.DISP_DT_REVERSE) != 0;
			bool bBold = false;
			int iCodePage = ByteArray.GetCodePageIndex(iCharacterSet);

			for (int i = 0; i < strData.Length; i++)
			{
				char c = strData[i];
				if (c == 0x1B && i + 1 < strData.Length && strData[i + 1] == '|')
				{
					int iEnd = i + 2;
					while (iEnd < strData.Length && !char.IsUpper(strData[iEnd]))
					{
						iEnd++;
					}
					string strSequence = strData.Substring(i + 2, System.Math.Min(iEnd + 1, strData.Length) - (i + 2));
					if (objCapEscape != null && objCapEscape.GetESCReverse() && (strSequence == "rvC" || strSequence == "!rvC"))
					{
						bReverse = strSequence == "rvC";
					}
					else if (objCapEscape != null && objCapEscape.GetESCBold() && (strSequence == "bC" || strSequence == "!bC"))
					{
						bBold = strSequence == "bC";
					}
					else if (strSequence == "N")
					{
						bReverse = (iAttribute & DisplayConst.DISP_DT_REVERSE) != 0;
						bBold = false;
					}
					i = iEnd;
					continue;
				}

				CharacterDataStruct objCharacter = new CharacterDataStruct();
				if (objInternalAttribute != null)
				{
					objCharacter.SetFontType(objInternalAttribute.GetFontType());
					objCharacter.SetCharWidth(objInternalAttribute.GetCharWidth());
					objCharacter.SetCharHeight(objInternalAttribute.GetCharHeight());
					objCharacter.SetLineSpacing(objInternalAttribute.GetLineSpacing());
				}
				if (c == '\r' || c == '\n')
				{
					objCharacter.SetDataType(CharacterDataStruct.DATA_TYPE_CONTROL);
					objCharacter.SetCharData(new byte[] { (byte)c });
				}
				else if (c < 0x20)
				{
					continue;
				}
				else
				{
					ByteArray oBytes = new ByteArray();
					oBytes.SetCodePage(iCodePage);
					oBytes.Append(c);
					objCharacter.SetCharData(oBytes.GetBytes());
					objCharacter.SetCharacterSet(iCharacterSet);
				}
				objCharacter.SetCharLength(objCharacter.GetCharData().Length);
				objCharacter.SetBlinkAttribute(bBlink);
				objCharacter.SetReverseAttribute(bReverse);
				objCharacter.SetBoldAttribute(bBold);
				vCharacters.Add(objCharacter);
			}
			return vCharacters;
		}
	}
}
