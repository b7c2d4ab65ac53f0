/*
 * Extends BaseCommandCreator with setters that take a new command as a string, alongside the
 * byte-array getters it inherits. Most setters take only that string. SetLogo, SetCommandPosition
 * and SetCommandPageModeBegin also take a location, direction or density that matches the argument
 * of the getter. Some setters have no matching getter: PrintTwo, Condense, SetLF, UnitReverseFeed,
 * KanjiFont, KanjiUnderline, FullColor, SelectPrintSheet, Codepage and InternationalChar.
 */
namespace com.privato.upos.pntr.cmd
{

	public interface BaseCommandSetter : BaseCommandCreator
	{
		/// <summary>
		/// The location matches the argument of GetLogo.
		/// </summary>
		void SetLogo(int iLocation, string strData);
		void SetCommandPrintLF(string strNewCommand);
		void SetCommandSelectPrinter(string strNewCommand);
		void SetCommandClearError(string strNewCommand);
		void SetCommandGetStatusRealTime(string strNewCommand);
		void SetCommandPanelSwitch(string strNewCommand);
		void SetCommandClearData(string strNewCommand);
		void SetCommandUnitFeed(string strNewCommand);
		void SetCommandSelectSettingSheet(string strNewCommand);
		void SetCommandSelectActiveSheet(string strNewCommand);
		void SetCommandCutter(string strNewCommand);
		void SetCommandMarkFeed(string strNewCommand);
		void SetCommandSlipRemove(string strNewCommand);
		void SetCommandSlipRelease(string strNewCommand);
		void SetCommandSlipSide(string strNewCommand);
		void SetCommandSlipCheckCanTOF(string strNewCommand);
		void SetCommandSlipTOF(string strNewCommand);
		void SetCommandSlipLED(string strNewCommand);
		void SetCommandSlipCancelInsertion(string strNewCommand);
		void SetCommandSlipRemain(string strNewCommand);
		void SetCommandSlipBeginInsertion(string strNewCommand);
		void SetCommandSlipEndInsertion(string strNewCommand);
		void SetCommandSlipReverseEject(string strNewCommand);
		/// <summary>
		/// The direction matches the first argument of GetCommandPosition.
		/// </summary>
		void SetCommandPosition(int iDirection, string strNewCommand);
		void SetCommandPageBegin(string strNewCommand);
		/// <summary>
		/// The density matches the argument of GetCommandPageModeBegin.
		/// </summary>
		void SetCommandPageModeBegin(int iDensity, string strNewCommand);
		void SetCommandPageModeClear(string strNewCommand);
		void SetCommandPageModePrintDirection(string strNewCommand);
		void SetCommandPageModePrintArea(string strNewCommand);
		void SetCommandPagePrint(string strNewCommand);
		void SetCommandUpsideDown(string strNewCommand);
		void SetCommandPageCancel(string strNewCommand);
		void SetCommandPagePrintableAreaSize(string strNewCommand);
		void SetCommandCounterFormat(string strNewCommand);
		void SetCommandCounterMode(string strNewCommand);
		void SetCommandCounterPrint(string strNewCommand);
		void SetCommandCounterValue(string strNewCommand);
		void SetCommandGetMaintenance(string strNewCommand);
		void SetCommandResetMaintenance(string strNewCommand);
		void SetCommandAlignment(string strNewCommand);
		void SetCommandLeftMargin(string strNewCommand);
		/// <summary>
		/// From here through SetCommandUnitReverseFeed, none of these has a getter in
		/// BaseCommandCreator.
		/// </summary>
		void SetCommandPrintTwo(string strNewCommand);
		void SetCommandCondense(string strNewCommand);
		void SetCommandSetLF(string strNewCommand);
		void SetCommandReverseFeed(string strNewCommand);
		void SetCommandUnitReverseFeed(string strNewCommand);
		void SetCommandBold(string strNewCommand);
		void SetCommandFont(string strNewCommand);
		void SetCommandKanjiFont(string strNewCommand);
		void SetCommandFontType(string strNewCommand);
		void SetCommandUnderline(string strNewCommand);
		void SetCommandKanjiUnderline(string strNewCommand);
		void SetCommandFontSize(string strNewCommand);
		void SetCommandReverseVideo(string strNewCommand);
		void SetCommandColor(string strNewCommand);
		void SetCommandFullColor(string strNewCommand);
		void SetCommandSelectPrintSheet(string strNewCommand);
		void SetCommandStamp(string strNewCommand);
		void SetCommandQuality(string strNewCommand);
		void SetCommandCodepage(string strNewCommand);
		void SetCommandInternationalChar(string strNewCommand);
		void SetCommandLineHead(string strNewCommand);

		/// <summary>
		/// Match GetCommandPrintFlashBitmap and GetCommandSlipClampTime, whose getters take numeric
		/// arguments.
		/// </summary>
		void SetCommandPrintFlashBitmap(string strNewCommand);
		void SetCommandSlipClampTime(string strNewCommand);
	}
}
