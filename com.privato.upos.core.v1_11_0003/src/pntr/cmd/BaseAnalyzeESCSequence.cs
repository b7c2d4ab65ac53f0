/*
 * Declares a builder that receives an image handler, printer service, device capability, printer
 * setting and command creator through its Set methods. ValidateData checks a data string and
 * CreatePrintCommand turns it into command bytes, both with the common properties and setting.
 */
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>	Defines the interface to build data without back-protocol.
	/// 
	/// </summary>
	public interface BaseAnalyzeESCSequence
	{
		void SetImageInstance(BaseSetBitmap objSetBitmapImage);
		void SetPrinterService(CommonPrinterService objCommonPrinterService);
		void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
		void SetDevicePrintersetting(BasePrinterSetting objPrinterSetting);
		void SetCommandCreator(BaseCommandCreator objCommandCreator);

		BasePrinterSetting GetPrintSetting();
		/// <summary>
		/// These getters report more than the returned bytes: a feed flag, whether ESC commands
		/// were included, and print statistics.
		/// </summary>
		bool GetNeedFeed();
		
		StatisticsPrintStruct GetStatisticsPrintStruct();

		bool GetESCCommandIncluded();
		byte[] CreatePrintCommand(
			string strData,
			PrinterCommonProperties objPrinterProperties,
			BasePrinterSetting objPrinterSetting);
		void ValidateData(
			string strData,
			PrinterCommonProperties objPrinterProperties,
			BasePrinterSetting objPrinterSetting);

	}
}
