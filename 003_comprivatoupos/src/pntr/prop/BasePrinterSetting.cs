namespace com.privato.upos.pntr.prop
{
    /// <summary>
    /// Print settings for the service, holding one station setting object per station index.
    /// </summary>
    public interface BasePrinterSetting
    {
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
        /// <summary>
        /// Properties kept apart from any one station.
        /// </summary>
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
        int GetTransmitImageSize();
        /// <summary>
        /// Settings as seen from the given station.
        /// </summary>
        BasePrinterSetting GetPrinterSetting(int iStationIndex);
        void SetStationSettingObject(int iStationIndex, BaseStationSetting objStationSetting);
        BaseStationSetting GetStationSettingObject(int iStationIndex);
        object Clone();
        /// <summary>
        /// Compares with another setting and returns a value built from the properties that differ,
        /// used to decide what must be resent.
        /// </summary>
        long CompareProperties(BasePrinterSetting objProperties);
        /// <summary>
        /// Copies every property from the argument; UpdateStationProperty copies only those of one
        /// station.
        /// </summary>
        void UpdateProperties(BasePrinterSetting objProperties);
        void UpdateStationProperty(BasePrinterSetting objProperties, int iStationIndex);
        /// <summary>
        /// Running total of image bytes sent; reset with ClearTransmitImageSize.
        /// </summary>
        void IncrementTransmitImageSize(int iImageSize);
        void ClearTransmitImageSize();
    }

    /// <summary>
    /// Settings for one station; cloned and compared on their own.
    /// </summary>
    public interface BaseStationSetting
    {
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
        /// <summary>
        /// Resets the properties selected by the type value.
        /// </summary>
        void ResetProperty(long lPropertyType);
    }
}
