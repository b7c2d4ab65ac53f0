/*
 * Declares three accumulators of printer output that share one shape: data goes in through Append
 * methods, a Flush method closes the batch, and the gathered bytes come back as a byte array from
 * GetPageModeData, GetRotateData or GetData. Each one exposes a start setting and a print setting
 * of type BasePrinterSetting, plus a StatisticsPrintStruct for the statistics layer.
 * BasePageModeArea and BaseRotatePrint take text, barcodes and bitmaps and receive their
 * collaborators through setters. BaseTransactionPrint takes only ready-made command bytes.
 */
namespace com.privato.upos.pntr.cmd
{
    using com.privato.upos.pntr.barcode;
    using com.privato.upos.pntr.image;
    using com.privato.upos.pntr.init;
    using com.privato.upos.pntr.prop;
    using com.privato.upos.pntr.state;
    using com.privato.upos.stat;
    using System.Drawing;
    using System.Windows.Forms;

    public interface BasePageModeArea
    {
        /// <summary>
        /// The four setters match those of BaseRotatePrint type for type, so one BaseSetBitmap,
        /// CommonPrinterService, DeviceCapabilityStruct and BaseCommandCreator can be handed to
        /// both.
        /// </summary>
        void SetImageInstance(BaseSetBitmap objSetBitmap);
        void SetPrinterService(CommonPrinterService objCommonPrinterService);
        void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
        void SetCommandCreator(BaseCommandCreator objCommandCreator);
        int GetPageModeStation();
        int GetPrintDirection();
        void SetPrintDirection(int iDirection);
        int GetHorizontalPosition();
        void SetHorizontalPosition(int iPosition);
        int GetVerticalPosition();
        void SetVerticalPosition(int iPosition);
        Rectangle GetPageModeArea();
        void SetPageModeArea(Rectangle objArea);
        byte[] GetPageModeData();
        BasePrinterSetting GetStartSetting();
        void SetStartSetting(BasePrinterSetting objPrinterSetting);
        BasePrinterSetting GetPrintSetting();
        StatisticsPrintStruct GetStatisticsPrintStruct();
        void SetEmphasis(int iEmphasis);
        /// <summary>
        /// Takes a station index, a Size and a density. The Size has no origin, while
        /// GetPageModeArea and SetPageModeArea carry a full Rectangle.
        /// </summary>
        void InitializePageMode(int iStationIndex, Size objArea, int iDensity);
        void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        /// <summary>
        /// PageModeImageStruct is the type returned by GetPageModeImageStruct on BasePrintBitmap
        /// and on BaseSetBitmap, so an image from either source can be passed here directly.
        /// </summary>
        void AppendBitmapData(PageModeImageStruct objPageModeImageStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        void FlushPageModeData();
    }

    public interface BaseRotatePrint
    {
        void SetImageInstance(BaseSetBitmap objSetBitmap);
        void SetPrinterService(CommonPrinterService objCommonPrinterService);
        void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
        void SetCommandCreator(BaseCommandCreator objCommandCreator);
        byte[] GetRotateData();
        BasePrinterSetting GetStartSetting();
        void SetStartSetting(BasePrinterSetting objPrinterSetting);
        int GetMode();
        void SetMode(int iMode);
        bool IsRotate90();
        bool IsRotateBarcode();
        bool IsRotateBitmap();
        StatisticsPrintStruct GetStatisticsPrintStruct();
        void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        /// <summary>
        /// Takes SidewayPrintImageStruct, the type that GetSidewayPrintImageStruct returns on
        /// BasePrintBitmap and BaseSetBitmap. BasePageModeArea takes a PageModeImageStruct here
        /// instead.
        /// </summary>
        void AppendBitmapData(SidewayPrintImageStruct objBitmapStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
        void FlushRotateData();
        BasePrinterSetting GetPrintSetting();
        void UndoRotateData();
        void IncrementPrintData(StatisticsPrintStruct objPrintStruct);
        void SetSlipEmphasis(int iSlipEmphasis);
        bool GetESCCommandIncluded();
    }

    /// <summary>
    /// Has no text, barcode or bitmap methods: AppendData takes command bytes as they are. It is
    /// the only one of the three with SetPrintSetting.
    /// </summary>
    public interface BaseTransactionPrint
    {
        byte[] GetData();
        BasePrinterSetting GetPrintSetting();
        void SetPrintSetting(BasePrinterSetting objPrintSetting);
        BasePrinterSetting GetStartSetting();
        void SetStartSetting(BasePrinterSetting objPrinterSetting);
        int GetMode();
        void SetMode(int iMode);
        StatisticsPrintStruct GetStatisticsPrintStruct();
        void AppendData(byte[] abCommandData);
        void FlushData();
        void IncrementPrintData(StatisticsPrintStruct objPrintStruct);
    }
}
