/*
 * Supplies printer command bytes for each operation: feeds, status, cutting, fonts and styles per
 * station, slip handling, page mode layout, counters, maintenance values and flash bitmaps.
 * SetDeviceCapability is the only void member; GetLogo returns a string and every other member
 * returns a byte array.
 */
namespace com.privato.upos.pntr.cmd
{

	public interface BaseCommandCreator
	{
		void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);

		/// <summary>
		/// Takes a long difference value together with a printer setting, and returns the command
		/// bytes to append.
		/// </summary>
		byte[] GetAppendedCommand(long lDifferenceSetting, pntr.prop.BasePrinterSetting objPrinterSetting);
		string GetLogo(int iLocation);

		byte[] GetCommandPrintLF(int iLfNumber);
		byte[] GetCommandUnitFeed(int iFeed);
		byte[] GetCommandSelectPrinter();
		byte[] GetCommandClearError();
		byte[] GetCommandGetStatusRealTime(int iStatusType);
		byte[] GetCommandPanelSwitch(bool bSwitch);
		byte[] GetCommandClearData();
		/// <summary>
		/// Setting and active sheets are selected separately, each by station index.
		/// </summary>
		byte[] GetCommandSelectSettingSheet(int iStationIndex);
		byte[] GetCommandSelectActiveSheet(int iStationIndex);

		byte[] GetCommandCutter(int iPercentage);
		byte[] GetCommandMarkFeed(int iFeedType);

		byte[] GetCommandQuality(int iQuality, int iStationIndex);
		byte[] GetCommandStamp();

		/// <summary>
		/// Bold, font, underline and font size share one parameter list, so a caller passes the
		/// full font state to each: font index, bold flag, underline, height, width and station.
		/// </summary>
		byte[] GetCommandBold(int iFontIndex, bool bBold, int iUnderline, int iHeight, int iWidth, int iStationIndex);
		byte[] GetCommandReverseVideo(bool bReverseVideo, int iStationIndex);
		byte[] GetCommandAlignment(int iAlignment, int iStationIndex);
		byte[] GetCommandFont(int iFontIndex, bool bBold, int iUnderline, int iHeight, int iWidth, int iStationIndex);
		byte[] GetCommandUnderline(int iFontIndex, bool bBold, int iUnderline, int iHeight, int iWidth, int iStationIndex);
		byte[] GetCommandFontSize(int iFontIndex, bool bBold, int iUnderline, int iHeight, int iWidth, int iStationIndex);
		byte[] GetCommandLeftMargin(int iLeftMargin, int iStationIndex);

		byte[] GetCommandUpsideDown(bool bDirection);
		byte[] GetCommandReverseFeed(int iReverseLf);
		byte[] GetCommandColor(int iColor, int iStationIndex);

		byte[] GetCommandFontType(int iFontTypeIndex, int iStationIndex);

		//Slip real time commands
		byte[] GetCommandSlipRemove();
		byte[] GetCommandSlipReverseEject(bool bReverseEject);
		byte[] GetCommandSlipRelease();
		byte[] GetCommandSlipSide(int iSide);

		//Slip write commands
		byte[] GetCommandSlipCheckCanTOF();
		byte[] GetCommandSlipTOF();
		byte[] GetCommandSlipLED(int iLEDMode);
		byte[] GetCommandSlipCancelInsertion();
		byte[] GetCommandSlipRemain();
		byte[] GetCommandSlipBeginInsertion();
		byte[] GetCommandSlipEndInsertion(int iStationIndex);

		//Page Mode commands.
		byte[] GetCommandPosition(int iDirection, int iPosition);
		byte[] GetCommandPageBegin(int iRotate, int iWidth, int iHeight);
		byte[] GetCommandPageModeBegin(int iDensity);
		byte[] GetCommandPageModeClear();
		byte[] GetCommandPagePrint();
		byte[] GetCommandPageCancel();
		byte[] GetCommandPagePrintableAreaSize(int iWidth, int iHeight, int iOffset, int iColor);
		byte[] GetCommandPageModePrintDirection(int iDirection);
		/// <summary>
		/// The print area is given as a System.Drawing.Rectangle.
		/// </summary>
		byte[] GetCommandPageModePrintArea(System.Drawing.Rectangle objArea);
		byte[] GetCommandCounterFormat(int iColumn, int iFormat);
		/// <summary>
		/// Counter mode takes a range start and end, a step, a repeat count and a value.
		/// </summary>
		byte[] GetCommandCounterMode(int iRangeStart, int iRangeEnd, int iStep, int iRepeat, int iValue);
		byte[] GetCommandCounterPrint();
		byte[] GetCommandCounterValue(int iCount);

		//other commands
		byte[] GetCommandGetMaintenance(int iId);
		byte[] GetCommandResetMaintenance(int iId);

		/// <summary>
		/// Takes a station, a bitmap number and a letter-quality flag.
		/// </summary>
		byte[] GetCommandPrintFlashBitmap(int iStationIndex, int iBitmapNumber, bool bLetterQuality);

		byte[] GetCommandSlipClampTime(int iClampTime);

		//Head line command
		byte[] GetCommandLineHead(int iType, int iStationIndex);
	}
}
