/*
 * Extends BaseCommandCreator, so an implementation both returns command bytes and accepts command
 * definitions through setters named after those getters. Each setter receives its command as one
 * string, while the inherited getters take numeric arguments and return byte arrays. Most setters
 * take only that string; SetLogo, SetCommandPosition and SetCommandPageModeBegin add an integer
 * key. The sound melody getter is the only getter declared here.
 */
#region Using directives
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
	public interface BaseCommandSetter: BaseCommandCreator
	{	
		/// <summary>
		/// SetLogo takes the same iLocation key that the inherited GetLogo reads, together with the
		/// logo data as a string.
		/// </summary>
		void SetLogo(int iLocation, string strData);
        /// <summary>
        /// The getter pairs with an integer line count, but the setter takes only the command
        /// string.
        /// </summary>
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
		void SetCommandSlipPaperType(string strNewCommand);
		
		/// <summary>
		/// These two setters take a direction or density key alongside the string, matching the
		/// extra argument of GetCommandPosition and GetCommandPageModeBegin.
		/// </summary>
		void SetCommandPosition(int iDirection, string strNewCommand);
		void SetCommandPageBegin(string strNewCommand);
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

		/// <summary>
		/// These line-formatting setters take only the string. SetCommandPrintTwo,
		/// SetCommandCondense, SetCommandSetLF and SetCommandUnitReverseFeed have no same-named
		/// getter in BaseCommandCreator.
		/// </summary>
		void SetCommandAlignment(string strNewCommand);
		void SetCommandLeftMargin(string strNewCommand);
		void SetCommandPrintTwo(string strNewCommand);
		void SetCommandCondense(string strNewCommand);
		void SetCommandSetLF(string strNewCommand);
		void SetCommandReverseFeed(string strNewCommand);
		void SetCommandUnitReverseFeed(string strNewCommand);

		/// <summary>
		/// Kanji font and Kanji underline have their own setters, while the inherited
		/// GetCommandFont and GetCommandUnderline take one font index with the rest of the font
		/// state.
		/// </summary>
		void SetCommandBold(string strNewCommand);
		void SetCommandFont(string strNewCommand);
		void SetCommandKanjiFont(string strNewCommand);
		void SetCommandFontType(string strNewCommand);
		void SetCommandUnderline(string strNewCommand);
		void SetCommandKanjiUnderline(string strNewCommand);
		void SetCommandFontSize(string strNewCommand);
		void SetCommandReverseVideo(string strNewCommand);

		/// <summary>
		/// SetCommandFullColor, SetCommandSelectPrintSheet, SetCommandCodepage and
		/// SetCommandInternationalChar have no same-named getter in BaseCommandCreator.
		/// </summary>
		void SetCommandColor(string strNewCommand);
		void SetCommandFullColor(string strNewCommand);
		void SetCommandSelectPrintSheet(string strNewCommand);
		void SetCommandStamp(string strNewCommand);
		void SetCommandQuality(string strNewCommand);
		void SetCommandCodepage(string strNewCommand);
		void SetCommandInternationalChar(string strNewCommand);
		void SetCommandLineHead(string strNewCommand);
		// multiple tone printing
		void SetCommandPrintFlashBitmap(string strNewCommand);
		/// <summary>
		/// Pairs with GetCommandPrintFlashBitmapColor, which selects the image by two key bytes
		/// instead of a bitmap number.
		/// </summary>
		void SetCommandPrintFlashBitmapColor(string strNewCommand);
		
		void SetCommandSlipClampTime(string strNewCommand);

		/// <summary>
		/// The sound melody command is set as a string, and GetSoundMelodyCommand returns bytes for
		/// a given pattern, counter and interval.
		/// </summary>
		void SetSoundMelodyCommand(string strNewCommand);
		byte[] GetSoundMelodyCommand(int iMelodyPattern, int iCounter, int iInterval);

		/// <summary>
		/// Matches the inherited GetCommandCutterFuncB, which takes both a percentage and a feed
		/// amount.
		/// </summary>
		void SetCommandCutterFuncB(string strNewCommand);
	}
}
