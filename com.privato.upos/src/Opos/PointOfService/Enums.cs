namespace Opos.PointOfService
{
    /// <summary>
    /// The OPOS-style arguments of the protected members the services override. The POS for .NET members
    /// take them as int; the values are the UnifiedPOS constants.
    /// </summary>
    public enum PrintBitmapType
    {
        /// <summary>The image as it is, merged with nothing.</summary>
        Normal = 0,
        MERGE_NONE = Normal
    }

    public enum PrinterBitmapWidth { AsIs = -11 }

    public enum PrinterBitmapAlignment { Left = -1, Center = -2, Right = -3 }

    public enum BarCodeAlignment { Left = -1, Center = -2, Right = -3 }

    public enum DisplayBitmapWidth { AsIs = -11 }

    public enum DisplayBitmapAlignment { Left = -1, Top = -1, Center = -2, Right = -3, Bottom = -3 }

    public enum CropAreaID { EntireImage = -1, ResetAll = -2 }

    public enum CropAreaPosition { Right = -1, Bottom = -1 }
}
