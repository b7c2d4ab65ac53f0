// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the enumerations the service objects use. The values are the UnifiedPOS constants, because the service
// objects cast their own int constants to these types and back.

using System;

namespace Microsoft.PointOfService
{
    public enum ErrorCode
    {
        Success = 0, Closed = 101, Claimed = 102, NotClaimed = 103, NoService = 104, Disabled = 105, Illegal = 106,
        NoHardware = 107, Offline = 108, NoExist = 109, Exists = 110, Failure = 111, Timeout = 112, Busy = 113,
        Extended = 114, Deprecated = 115
    }

    public enum ErrorLocus { Output = 1, Input = 2, InputData = 3 }

    public enum ErrorResponse { Retry = 11, Clear = 12, ContinueInput = 13 }

    public enum PowerState { Unknown = 2000, Online = 2001, Off = 2002, Offline = 2003, OffOffline = 2004 }

    public enum PowerNotification { Disabled = 0, Enabled = 1 }

    public enum PowerReporting { None = 0, Standard = 1, Advanced = 2 }

    public enum ControlState { Closed = 1, Idle = 2, Busy = 3, Error = 4 }

    public enum HealthCheckLevel { Internal = 1, External = 2, Interactive = 3 }

    public enum CompareFirmwareResult { Older = 1, Same = 2, Newer = 3, Different = 4, Unknown = 5 }

    /// <summary>Which statistics a Retrieve/Reset/UpdateStatistics call names: all, the manufacturer's or the UnifiedPOS ones.</summary>
    public enum StatisticCategories { All = 0, Manufacturer = 1, Upos = 2 }

    public enum MapMode { Dots = 1, Twips = 2, English = 3, Metric = 4 }

    [Flags]
    public enum PrinterStation
    {
        None = 0, Journal = 1, Receipt = 2, Slip = 4,
        TwoReceiptJournal = 0x8003, TwoSlipJournal = 0x8005, TwoSlipReceipt = 0x8006
    }

    public enum PrintRotation
    {
        Normal = 0x0001, Right90 = 0x0101, Left90 = 0x0102, Rotate180 = 0x0103, Barcode = 0x1000, Bitmap = 0x2000
    }

    public enum Rotation { Normal = 0x0001, Right = 0x0101, Left = 0x0102, Inverted = 0x0103 }

    public enum PrinterTransactionControl { Transaction = 11, Normal = 12 }

    public enum PrinterCartridgeNotify { Disabled = 0, Enabled = 1 }

    [Flags]
    public enum PrinterCartridgeSensors { None = 0, Removed = 1, Empty = 2, HeadCleaning = 4, NearEnd = 8 }

    public enum PrinterCartridgeStates { Ok = 0, Removed = 1, Empty = 2, Cleaning = 4, NearEnd = 8, Unknown = 0x10000000 }

    [Flags]
    public enum PrinterColors
    {
        None = 0, Primary = 1, Custom1 = 2, Custom2 = 4, Custom3 = 8, Custom4 = 0x10, Custom5 = 0x20, Custom6 = 0x40,
        Cyan = 0x100, Magenta = 0x200, Yellow = 0x400, Full = unchecked((int)0x80000000)
    }

    public enum PrinterErrorLevel { None = 1, Recoverable = 2, Fatal = 3 }

    public enum PrinterSide { Unknown = 0, Side1 = 1, Side2 = 2, Opposite = 3 }

    [Flags]
    public enum PrinterMarkFeeds { None = 0, ToTakeUp = 1, ToCutter = 2, ToCurrentTopOfForm = 4, ToNextTopOfForm = 8 }

    public enum PrinterLogoLocation { Top = 1, Bottom = 2 }

    public enum PageModePrintControl { PageMode = 1, PrintSave = 2, Normal = 3, Cancel = 4 }

    public enum PageModePrintDirection { None = 0, LeftToRight = 1, BottomToTop = 2, RightToLeft = 3, TopToBottom = 4 }

    [Flags]
    public enum PageModeDescriptors { None = 0, Bitmap = 1, Barcode = 2, BitmapRotate = 4, BarcodeRotate = 8, Opaque = 0x10 }

    public enum BarCodeSymbology
    {
        /// <summary>
        /// Only some symbologies are named here. The library's BarCodeSymbology also names the
        /// other UnifiedPOS symbologies, such as the UPC and EAN forms with supplements, the RSS
        /// family and QR Code. A service object that casts one of those numbers to this enum gets
        /// an unnamed value in this stub.
        /// </summary>
        Unknown = 0, Upca = 101, Upce = 102, EanJan8 = 103, EanJan13 = 104, TF = 105, Itf = 106, Codabar = 107,
        Code39 = 108, Code93 = 109, Code128 = 110, Ean128 = 120, Pdf417 = 201, Maxicode = 202, Other = 501
    }

    public enum BarCodeTextPosition { None = -11, Above = -12, Below = -13 }

    public enum CharacterSetCapability { Numeric = 0, Alpha = 1, Kana = 10, Kanji = 11, Unicode = 997, Ascii = 998, Ansi = 999 }

    [Flags]
    public enum CheckColors { Mono = 1, Grayscale = 2, Color16 = 4, Color256 = 8, Full = 16 }

    [Flags]
    public enum CheckImageFormats { Native = 1, Tiff = 2, Bmp = 4, Jpeg = 8, Gif = 16 }

    public enum CheckImageClear { All = 1, FileId = 2, FileIndex = 3, ImageTagData = 4 }

    public enum CheckImageLocate { FileId = 1, FileIndex = 2, ImageTagData = 3 }

    public enum ImageMemoryStatus { Empty = 1, Ok = 2, Full = 3 }

    [Flags]
    public enum DisplayCursors
    {
        None = 0, Fixed = 1, Block = 2, HalfBlock = 4, Underline = 8, Reverse = 0x10, Other = 0x20, Blink = 0x40
    }

    public enum DisplayTextMode { Normal = 0, Blink = 1, Reverse = 2, BlinkReverse = 3 }

    public enum DisplayBlink { None = 0, All = 1, Each = 2 }

    public enum DisplayReadBack { None = 0, Single = 1 }

    public enum DisplayReverse { None = 0, All = 1, Each = 2 }

    public enum DisplayMarqueeFormat { Walk = 0, Place = 1 }

    public enum DisplayMarqueeType { None = 0, Up = 1, Down = 2, Left = 3, Right = 4, Init = 5 }

    public enum DisplayScrollText { Up = 1, Down = 2, Left = 3, Right = 4 }

    public enum DisplaySetDescriptor { Off = 0, On = 1, Blink = 2 }

    public enum KeylockType { Standard = 1, Electronic = 2 }

    [Flags]
    public enum ElectronicJournalStations { Journal = 1, Receipt = 2, Slip = 4 }

    public enum MarkerType { SessionBegin = 1, SessionEnd = 2, Document = 3, Head = 4, Tail = 5 }
}
