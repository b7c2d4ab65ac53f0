/*
 * Declares the source of raw printer command bytes. Callers pass numeric arguments, such as line
 * counts, station indexes, font flags or page-mode geometry, and receive the byte sequence for
 * that command. Every Get member returns a byte array except GetLogo, which returns a string.
 * Device capabilities come in through SetDeviceCapability. The members fall into groups for feed
 * and cutting, character formatting, slip handling, page mode, counters, maintenance and stored
 * bitmaps.
 */
#region Using directives
using System;
using System.Drawing;
using com.privato.upos.pntr.prop;
#endregion

namespace com.privato.upos.pntr.cmd
{
	/// <summary>	Defines the common parts of command creator which creates the array of
	/// command sequeces sent to the printer device.
	/// 
	/// The command creators are different per device output command set.
	/// <para>Tabsize = 4 </para> 
	/// </summary>
	public interface BaseCommandCreator
	{	
		/// <summary>	Sets the value of <see cref="DeviceCapabilityStruct">
		/// DeviceCapabilityStruct</see> to describe device capabilities.
		/// </summary>
		/// <param name="objDeviceCapability">	Struct data of device capabilities. </param>
		void SetDeviceCapability(DeviceCapabilityStruct objDeviceCapability);
		/// <summary>
		/// Takes a long difference value together with the full printer setting, and returns one
		/// byte array for the pair.
		/// </summary>
		byte[] GetAppendedCommand(long lDifferenceSetting, BasePrinterSetting objPrinterSetting);
		/// <summary>
		/// GetLogo returns a string keyed by an integer location, unlike the byte-array command
		/// getters around it.
		/// </summary>
		string GetLogo(int iLocation);
		byte[] GetCommandPrintLF(int iLfNumber);
		byte[] GetCommandUnitFeed(int iFeed);
		byte[] GetCommandSelectPrinter();
		byte[] GetCommandClearError();
		/// <summary>
		/// The caller chooses the status kind by integer and gets only the request bytes; reading
		/// any reply is not part of this interface.
		/// </summary>
		byte[] GetCommandGetStatusRealTime(int iStatusType);
		byte[] GetCommandPanelSwitch(bool bSwitch);
		byte[] GetCommandClearData();
		byte[] GetCommandSelectSettingSheet(int iStationIndex);
		byte[] GetCommandSelectActiveSheet(int iStationIndex);
		/// <summary>
		/// The cutter command takes a percentage; the FuncB variant takes a percentage and a feed
		/// amount in the same call.
		/// </summary>
		byte[] GetCommandCutter(int iPercentage);
		byte[] GetCommandCutterFuncB(int iPercentage, int iFeed);
		byte[] GetCommandMarkFeed(int iFeedType);
		byte[] GetCommandQuality(int iQuality, int iStationIndex);
		byte[] GetCommandStamp();
		/// <summary>
		/// GetCommandBold, GetCommandFont, GetCommandUnderline and GetCommandFontSize share one
		/// parameter list. It holds the whole font state (index, bold, underline, height, width)
		/// plus the station index, so all four can be built from the same values.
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

		/// <summary>
		/// Slip-station commands. Only GetCommandSlipEndInsertion takes a station index; side, LED
		/// and paper type take integer selectors, and reverse eject takes a flag.
		/// </summary>
		byte[] GetCommandSlipRemove();
		byte[] GetCommandSlipReverseEject(bool bReverseEject);
		byte[] GetCommandSlipRelease();
		byte[] GetCommandSlipSide(int iSide);
		byte[] GetCommandSlipCheckCanTOF();
		byte[] GetCommandSlipTOF();
		byte[] GetCommandSlipLED(int iLEDMode);
		byte[] GetCommandSlipCancelInsertion();
		byte[] GetCommandSlipRemain();
		byte[] GetCommandSlipBeginInsertion();
		byte[] GetCommandSlipEndInsertion(int iStationIndex);
		byte[] GetCommandSlipPaperType(int iPaperType);
		
		/// <summary>
		/// Page-mode commands. Position takes a direction and a value, page begin takes a rotation
		/// and a size, printable area size adds an offset and a color, and the print area comes as
		/// a System.Drawing.Rectangle.
		/// </summary>
		byte[] GetCommandPosition(int iDirection, int iPosition);
		byte[] GetCommandPageBegin(int iRotate, int iWidth, int iHeight);
		byte[] GetCommandPageModeBegin(int iDensity);
		byte[] GetCommandPageModeClear();
		byte[] GetCommandPagePrint();
		byte[] GetCommandPageCancel();
		byte[] GetCommandPagePrintableAreaSize(int iWidth, int iHeight, int iOffset, int iColor);
		byte[] GetCommandPageModePrintDirection(int iDirection);
		byte[] GetCommandPageModePrintArea(Rectangle objArea);

		/// <summary>
		/// Counter commands. The format is set per column, the mode from start, end, step, repeat
		/// and value, plus separate commands for the value and for printing.
		/// </summary>
		byte[] GetCommandCounterFormat(int iColumn, int iFormat);
		byte[] GetCommandCounterMode(int iRangeStart, int iRangeEnd, int iStep, int iRepeat, int iValue); 
		byte[] GetCommandCounterPrint();
		byte[] GetCommandCounterValue(int iCount);

		/// <summary>
		/// Maintenance read and reset both select their item by the same integer id.
		/// </summary>
		byte[] GetCommandGetMaintenance(int iId);
		byte[] GetCommandResetMaintenance(int iId);

		/// <summary>
		/// Stored bitmaps print by number, or in the color variant by an upper and a lower key
		/// byte. Both take a station index and a letter-quality flag.
		/// </summary>
		byte[] GetCommandPrintFlashBitmap(int iStationIndex, int iBitmapNumber, bool bLetterQuality);
		byte[] GetCommandPrintFlashBitmapColor(int iStationIndex, Byte byUpperKey, Byte byLowerKey, bool bLetterQuality);

		byte[] GetCommandSlipClampTime(int iClampTime);

		byte[] GetCommandLineHead(int iType, int iStationIndex);

	}
}
