/*
 * Declares the rotated-print handler. Text, barcode and bitmap data arrive through the Append
 * methods, each with its printer setting and common properties. GetRotateData returns the bytes,
 * and FlushRotateData and UndoRotateData act on the same content. The integer mode, start and
 * print settings, statistics and slip font options travel with it.
 */
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>	Defines the controls to print data in quarter-turning mode.
	/// <para>Tabsize = 4 </para> 
	/// </summary>
	/// 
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
		/// <summary>
		/// Three separate boolean queries sit beside the integer mode read and written by GetMode
		/// and SetMode.
		/// </summary>
		bool IsRotate90();
		bool IsRotateBarcode();
		bool IsRotateBitmap();
		StatisticsPrintStruct GetStatisticsPrintStruct();

		void AppendPrintData(
			string strData,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);
		void AppendBarcodeData(
			BarCodeCommandStruct objBarcodeStruct,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);
		/// <summary>
		/// Unlike BasePageMode and BasePageModeArea, bitmaps arrive here as a
		/// SidewayPrintImageStruct rather than a PageModeImageStruct.
		/// </summary>
		void AppendBitmapData(
			SidewayPrintImageStruct objBitmapStruct,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);
		void FlushRotateData();
		BasePrinterSetting GetPrintSetting();
		void UndoRotateData();
		void IncrementPrintData(StatisticsPrintStruct objPrintStruct);

		/// <summary>
		/// Slip-specific options: an emphasis value, plus a rotate-font flag and a rotate-font
		/// type, each with a getter and a setter.
		/// </summary>
		void SetSlipEmphasis(int iSlipEmphasis);
		bool GetESCCommandIncluded();
		bool GetSlipRotateFont();
		void SetSlipRotateFont(bool bSet);
		int GetSlipRotateFontType();
		void SetSlipRotateFontType(int iFontType);
	}
}
