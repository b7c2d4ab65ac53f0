namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Character code values of the device information: the two-byte character sets and the
	/// kanji modes of Unicode printing.
	/// </summary>
	public class XmlDeviceInfoConst
	{
		/// <summary>Character sets (code page numbers).</summary>
		public const int CODE_SHIFT_JIS = 932;
		public const int CODE_GBK = 936;
		public const int CODE_BIG5 = 950;
		public const int CODE_UNICODE = 997;

		/// <summary>Kanji modes: none, or two-byte characters by the kanji mode of the
		/// printer (FS &amp;).</summary>
		public const int CODE_KANJI_NONE = 0;
		public const int CODE_KANJI_SHIFT = 1;

		/// <summary>Two-byte character setting (TwoByteCharacter) of a GB2312 printer.</summary>
		public const int TWO_BYTE_CHARACTER_GB2312 = 2;
	}
}
