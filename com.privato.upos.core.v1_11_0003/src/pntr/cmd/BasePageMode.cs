/*
 * Declares a page-mode handler. InitializePageModeInstance binds it to a station index and the
 * common printer properties. The Append methods add text, barcode and bitmap content, each with
 * the printer setting and properties in force, and GetPageModeData returns the page's command
 * bytes. The density, emphasis, start and end settings and injected collaborators shape that
 * output. DeleteInstance, UpdateProperties, SetMode and ClearPrintArea manage the instance between
 * calls.
 */
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Summary description for BasePageMode.
	/// </summary>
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
		/// The start setting has both get and set, but the end setting has only a getter, so the
		/// end setting comes from the implementation.
		/// </summary>
		BasePrinterSetting GetStartSetting();
		void SetStartSetting(BasePrinterSetting objSetting);
		BasePrinterSetting GetEndSetting();
		void SetEmphasis(int iEmphasis);

		void InitializePageModeInstance(
			int iStationIndex,
			PrinterCommonProperties objPrinterCommonProperties); 
		void DeleteInstance();
		void UpdateProperties(PrinterCommonProperties objPrinterCommonProperties);
		void AppendPrintData(
			string strData,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);
		void AppendBarcodeData(
			BarCodeCommandStruct objBarcodeStruct,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);
		void AppendBitmapData(
			PageModeImageStruct objPageModeImageStruct,
			BasePrinterSetting objPrinterSetting,
			PrinterCommonProperties objPrinterCommonProperties);

		byte[] GetPageModeData(PrinterCommonProperties objPrinterCommonProperties);
		/// <summary>
		/// SetMode takes an integer control code; it and ClearPrintArea both receive the current
		/// common properties.
		/// </summary>
		void SetMode(int iControl, PrinterCommonProperties objPrinterCommonProperties);
		void ClearPrintArea(PrinterCommonProperties objPrinterCommonProperties);
	}
}
