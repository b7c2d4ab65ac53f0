/*
 * Builds page-mode print data for one station. It is initialized with a station index and common
 * properties, and is wired with a bitmap setter, a printer service, a capability and a command
 * creator. Append methods take text, barcode or bitmap data together with the active setting and
 * properties, and GetPageModeData returns the bytes.
 */
namespace com.privato.upos.pntr.cmd
{
	using barcode;
	using image;

	using com.privato.upos.pntr.prop;
	using com.privato.upos.stat;

	public interface BasePageMode
	{
		int GetDensity();
		void SetDensity(int iDensity);
		int GetStation();
		void SetImageInstance(BaseSetBitmap objSetBitmap);
		void SetPrinterService(CommonPrinterService objCommonPrinterService);
		void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
		void SetCommandCreator(BaseCommandCreator objCommandCreator);
		StatisticsPrintStruct GetStatisticsPrintStruct();

		bool IsPageMode();
		/// <summary>
		/// The start setting can be read or replaced, while the end setting is only read here.
		/// </summary>
		BasePrinterSetting GetStartSetting();
		void SetStartSetting(BasePrinterSetting objSetting);
		BasePrinterSetting GetEndSetting();
		void SetEmphasis(int iEmphasis);

		void InitializePageModeInstance(int iStationIndex, PrinterCommonProperties objPrinterCommonProperties);
		void DeleteInstance();
		void UpdateProperties(PrinterCommonProperties objPrinterCommonProperties);
		void AppendPrintData(string strData, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
		void AppendBarcodeData(BarCodeCommandStruct objBarcodeStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
		void AppendBitmapData(PageModeImageStruct objPageModeImageStruct, BasePrinterSetting objPrinterSetting, PrinterCommonProperties objPrinterCommonProperties);
		byte[] GetPageModeData(PrinterCommonProperties objPrinterCommonProperties);
		/// <summary>
		/// Takes an int control code along with the current properties.
		/// </summary>
		void SetMode(int iControl, PrinterCommonProperties objPrinterCommonProperties);
		/// <summary>
		/// Also takes the current properties.
		/// </summary>
		void ClearPrintArea(PrinterCommonProperties objPrinterCommonProperties);
	}
}
