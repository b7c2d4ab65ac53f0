/*
 * Turns print data strings into printer commands. It is wired with a bitmap setter, a printer
 * service, a device capability, a printer setting and a command creator. ValidateData and
 * CreatePrintCommand take the same arguments, and the getters report whether a feed is needed, the
 * statistics, and whether ESC commands were present.
 */
namespace com.privato.upos.pntr.cmd
{

	public interface BaseAnalyzeESCSequence
	{
		void SetImageInstance(pntr.image.BaseSetBitmap objSetBitmapImage);
		void SetPrinterService(CommonPrinterService objCommonPrinterService);
		void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
		void SetDevicePrintersetting(pntr.prop.BasePrinterSetting objPrinterSetting);
		void SetCommandCreator(BaseCommandCreator objCommandCreator);

		pntr.prop.BasePrinterSetting GetPrintSetting();
		bool GetNeedFeed();
		stat.StatisticsPrintStruct GetStatisticsPrintStruct();
		bool GetESCCommandIncluded();
		byte[] CreatePrintCommand(string strData, pntr.prop.PrinterCommonProperties objPrinterProperties, pntr.prop.BasePrinterSetting objPrinterSetting);
		void ValidateData(string strData, pntr.prop.PrinterCommonProperties objPrinterProperties, pntr.prop.BasePrinterSetting objPrinterSetting);
	}
}
