using System;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Command creator of a printer driven through the Unicode code tables: with the Unicode
	/// character set (997) and the two-byte sets the print data's buffer (UnicodeByteArray) selects
	/// the code table each character needs, so the character set itself sends no table command.
	/// </summary>
	public class UnicodeCommandCreator : CommonCommandCreator
	{
		protected override byte[] GetCommandCodepage(Int32 iCodepage, bool bKanjiFont, bool bInternationalCharSet)
		{
			switch (iCodepage)
			{
				case XmlDeviceInfoConst.CODE_UNICODE:
				case XmlDeviceInfoConst.CODE_SHIFT_JIS:
				case XmlDeviceInfoConst.CODE_GBK:
				case XmlDeviceInfoConst.CODE_BIG5:
					return new byte[0];
				default:
					return base.GetCommandCodepage(iCodepage, bKanjiFont, bInternationalCharSet);
			}
		}
	}
}
