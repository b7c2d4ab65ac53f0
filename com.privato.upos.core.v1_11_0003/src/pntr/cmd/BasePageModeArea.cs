/*
 * Declares one page-mode print area. InitializePageMode fixes the station, a System.Drawing.Size
 * and a density. Print direction, horizontal and vertical position and the area rectangle each
 * have a getter and a setter. Text, barcode and bitmap content is added through the Append
 * methods, and the result is read with GetPageModeData or handled by FlushPageModeData.
 */
using System.Drawing;
using com.privato.upos.pntr.barcode;
using com.privato.upos.pntr.image;
using com.privato.upos.pntr.prop;
using com.privato.upos.stat;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Summary description for BasePageModeArea.
	/// </summary>
	public interface BasePageModeArea
	{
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
		/// <summary>
		/// The area getter and setter use a Rectangle, unlike InitializePageMode, which takes only
		/// a Size without an origin.
		/// </summary>
		Rectangle GetPageModeArea();
		void SetPageModeArea(Rectangle objArea);
		byte[] GetPageModeData();
		BasePrinterSetting GetStartSetting();
		void SetStartSetting(BasePrinterSetting objPrinterSetting);
		BasePrinterSetting GetPrintSetting();
		StatisticsPrintStruct GetStatisticsPrintStruct();
		void SetEmphasis(int iEmphasis);

		void InitializePageMode(int iStationIndex, System.Drawing.Size objArea, int iDensity); 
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
		void FlushPageModeData();
	}
}
