/*
 * Holds printer settings in two layers. One layer holds values shared by the stations: character
 * set, international character, typeface, slip selection and the Unicode character state. The
 * other holds per-station BaseStationSetting objects stored and read by station index. The
 * per-station getters and setters here repeat the thirteen property pairs of BaseStationSetting in
 * the same order. CompareProperties returns a long built from the DIFF_ bits, and UpdateProperties
 * and UpdateStationProperty take another BasePrinterSetting as their source.
 */
namespace com.privato.upos.pntr.prop
{
    public interface BasePrinterSetting
    {
        /// <summary>CompareProperties bits of the station settings (CommonStationSetting).</summary>
        const long DIFF_ROTATION_MODE = 0x01;
        /// <summary>
        /// Every DIFF_ value is a distinct single bit, so results combine with | and are tested
        /// with &amp;. In order, 0x01 through 0x40 match the first seven BaseStationSetting pairs:
        /// rotation mode, font index, line height, letter quality, line spacing, alignment and left
        /// margin. The character size pairs have no bit.
        /// </summary>
        const long DIFF_FONT_INDEX = 0x02;
        const long DIFF_LINE_HEIGHT = 0x04;
        const long DIFF_LETTER_QUALITY = 0x08;
        const long DIFF_LINE_SPACING = 0x10;
        const long DIFF_ALIGNMENT = 0x20;
        const long DIFF_LEFT_MARGIN = 0x40;
        /// <summary>The ESC sequence state that a print left behind (bold, underline, ...).</summary>
        const long DIFF_PROCESS_PARAMETER = 0x80;
        /// <summary>
        /// This is the OR of the eight station bits: 0x01|0x02|0x04|0x08|0x10|0x20|0x40|0x80 =
        /// 0xFF. Masking a result with it keeps the station differences and drops the shared bits
        /// 0x100 to 0x800.
        /// </summary>
        const long DIFF_STATION_ALL = 0xFF;
        /// <summary>CompareProperties bits of the settings shared by the stations.</summary>
        const long DIFF_CHARACTER_SET = 0x100;
        /// <summary>
        /// The four shared bits together make 0xF00 and pair with CharacterSet, FontTypeface,
        /// InternationalCharacter and SlipSelection. For example, a result of 0x124 splits into
        /// DIFF_CHARACTER_SET 0x100, DIFF_ALIGNMENT 0x20 and DIFF_LINE_HEIGHT 0x04.
        /// </summary>
        const long DIFF_FONT_TYPEFACE = 0x200;
        const long DIFF_INTERNATIONAL_CHARACTER = 0x400;
        const long DIFF_SLIP_SELECTION = 0x800;

        bool GetBuffer();
        void SetBuffer(bool bBuffer);
        bool GetBecomeWaitRemoval();
        void SetBecomeWaitRemoval(bool bBecomeWaitRemoval);
        int GetStation();
        void SetStation(int iStationIndex);
        int GetCharacterSet();
        void SetCharacterSet(int iCharacterSet);
        int GetInternationalCharacter();
        void SetInternationalCharacter(int iInternationalCharacter);
        int GetIncludeEscSequence();
        void SetIncludeEscSequence(int iIncludeEscSequence);
        int GetFontTypeface();
        void SetFontTypeface(int iFontTypeface);
        string GetFontTypefaceName();
        void SetFontTypefaceName(string strFontTypefaceName);
        int GetSlipSelection();
        void SetSlipSelection(int iSlipSelection);
        int GetErrorState();
        void SetErrorState(int iErrorState);
        long GetIndependentProperties();
        void SetIndependentProperties(long lProperties);
        int GetRotationMode();
        void SetRotationMode(int iRotationMode);
        int GetFontIndex();
        void SetFontIndex(int iFontIndex);
        int GetLineHeight();
        void SetLineHeight(int iLineHeight);
        int GetLetterQuality();
        void SetLetterQuality(int iLetterQuality);
        int GetLineSpacing();
        void SetLineSpacing(int iLineSpacing);
        int GetAlignment();
        void SetAlignment(int iAlignment);
        int GetLeftMargin();
        void SetLeftMargin(int iLeftMargin);
        int GetCurrentCharHeight();
        void SetCurrentCharHeight(int iCharHeight);
        int GetCurrentCharWidth();
        void SetCurrentCharWidth(int iCharWidth);
        int GetCurrentCharAboveBaseLine();
        void SetCurrentCharAboveBaseLine(int iCharAboveBaseLine);
        int GetCurrent2ByteCharHeight();
        void SetCurrent2ByteCharHeight(int iCurrent2ByteCharHeight);
        int GetCurrent2ByteCharWidth();
        void SetCurrent2ByteCharWidth(int iCurrent2ByteCharWidth);
        int GetCurrent2ByteCharAboveBaseLine();
        void SetCurrent2ByteCharAboveBaseLine(int iCurrent2ByteCharAboveBaseLine);
        /// <summary>
        /// There is no setter: through this interface the total changes only via
        /// IncrementTransmitImageSize and ClearTransmitImageSize.
        /// </summary>
        int GetTransmitImageSize();
        /// <summary>
        /// What the device was last told by the Unicode text (character table, international
        /// character set, kanji mode); -1 is not known. ResetCharacterSettingForUnicode forgets them.
        /// </summary>
        int GetCharacterTableForUnicode();
        void SetCharacterTableForUnicode(int iCharacterTable);
        int GetInternationalCharForUnicode();
        void SetInternationalCharForUnicode(int iInternationalChar);
        int GetKanjiModeForUnicode();
        void SetKanjiModeForUnicode(int iKanjiMode);
        void ResetCharacterSettingForUnicode();
        /// <summary>
        /// Takes a station index of the kind that BaseStationSetting.RECEIPT, SLIP and JOURNAL
        /// define. The two StationSettingObject methods store and read the BaseStationSetting for
        /// an index.
        /// </summary>
        BasePrinterSetting GetPrinterSetting(int iStationIndex);
        void SetStationSettingObject(int iStationIndex, BaseStationSetting objStationSetting);
        BaseStationSetting GetStationSettingObject(int iStationIndex);
        /// <summary>
        /// Returns object, so callers cast the copy back to BasePrinterSetting;
        /// BaseStationSetting.Clone has the same shape.
        /// </summary>
        object Clone();
        long CompareProperties(BasePrinterSetting objProperties);
        void UpdateProperties(BasePrinterSetting objProperties);
        void UpdateStationProperty(BasePrinterSetting objProperties, int iStationIndex);
        void IncrementTransmitImageSize(int iImageSize);
        void ClearTransmitImageSize();
    }

    /// <summary>
    /// Its CompareProperties returns a long, and ResetProperty takes a long, the same type as the
    /// DIFF_ masks on BasePrinterSetting.
    /// </summary>
    public interface BaseStationSetting
    {
        /// <summary>Station indexes.</summary>
        const int RECEIPT = 0;
        /// <summary>
        /// SLIP and JOURNAL continue 0, 1, 2, the same values as BasePrinterInitialization's REC,
        /// SLP and JRN.
        /// </summary>
        const int SLIP = 1;
        const int JOURNAL = 2;

        int GetRotationMode();
        void SetRotationMode(int iRotationMode);
        int GetFontIndex();
        void SetFontIndex(int iFontIndex);
        int GetLineHeight();
        void SetLineHeight(int iLineHeight);
        int GetLetterQuality();
        void SetLetterQuality(int iLetterQuality);
        int GetLineSpacing();
        void SetLineSpacing(int iLineSpacing);
        int GetAlignment();
        void SetAlignment(int iAlignment);
        int GetLeftMargin();
        void SetLeftMargin(int iLeftMargin);
        int GetCurrentCharHeight();
        void SetCurrentCharHeight(int iCharHeight);
        int GetCurrentCharWidth();
        void SetCurrentCharWidth(int iCharWidth);
        int GetCurrentCharAboveBaseLine();
        void SetCurrentCharAboveBaseLine(int iCharAboveBaseLine);
        int GetCurrent2ByteCharHeight();
        void SetCurrent2ByteCharHeight(int iCurrent2ByteCharHeight);
        int GetCurrent2ByteCharWidth();
        void SetCurrent2ByteCharWidth(int iCurrent2ByteCharWidth);
        int GetCurrent2ByteCharAboveBaseLine();
        void SetCurrent2ByteCharAboveBaseLine(int iCurrent2ByteCharAboveBaseLine);
        object Clone();
        long CompareProperties(BaseStationSetting objProperties);
        void UpdateProperties(BaseStationSetting objProperties);
        void ResetProperty(long lPropertyType);
    }
}
