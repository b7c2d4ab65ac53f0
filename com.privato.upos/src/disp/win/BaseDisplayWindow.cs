/*
 * Declares a text or bitmap display window: create it from capability, XML device info and a port
 * control; write, clear, scroll and refresh text; set cursor, marquee, teletype timing and font;
 * and save or undo data.
 */
namespace com.privato.upos.disp.win
{
	using com.privato.uposcommon.util.XML;

	using image;

	using io;

	public interface BaseDisplayWindow
	{
		/// <summary>
		/// Takes the window capability, XML device info and a display port control.
		/// </summary>
		void CreateWindow(CapWindowStruct objCapWindowStruct, BaseXMLDeviceInfo objDeviceInfo, DisplayPortControl objDisplayPortControl);
		void DestroyWindow();
		void DeleteBaseDisplayWindow();
		void DisplayTextAt(int iCursorRow, int iCursorColumn, string strData, int iAttribute, int iCharacterSet);
		void DisplayBitmap(string strFilename, int iWidth, int iAlignmentX, int iAlignmentY);
		void ClearText();
		void ClearTeletypeData();
		void RefreshWindow();
		void ScrollText(int iDirection, int iUnits);
		byte[] GetOutputCommand();
		byte[] GetCreateWindowCommand();
		/// <summary>
		/// Together with IsTeletypeMode, reports which scrolling mode is active.
		/// </summary>
		bool IsMarqueeMode();
		bool IsTeletypeMode();
		int GetCursorCharacter();
		void SetCursorColumn(int iCursorColumn);
		void SetCursorRow(int iCursorRow);
		void SetCursorType(int iCursorType);
		void SetCursorUpdate(bool bCursorUpdate);
		void SetInterCharacterWait(int iInterCharacterWait);
		void SetMarqueeFormat(int iMarqueeFormat);
		void SetMarqueeRepeatWait(int iMarqueeRepeatWait);
		void SetMarqueeType(int iMarqueeType);
		void SetMarqueeUnitWait(int iMarqueeUnitWait);
		/// <summary>
		/// Toggles suspension of the display thread.
		/// </summary>
		void SetDisplayThreadSuspend(bool bSuspend);
		void SetFontType(int iFontType, int iCharWidth, int iCharHeight);
		void SetLineSpacing(int iLineSpacing);
		void SetCapEscapeSequence(CapEscapeSequenceStruct objCapEscapeSequence);
		DisplayWindowProperties GetWindowProperties();
		void SetWindowProperties(DisplayWindowProperties objWindowProperties);
		CapWindowStruct GetCapWindowStruct();
		int GetCurrentWindowType();
		void SetSupportMultibyteCommand(bool bSupportMultibyteCommand);
		/// <summary>
		/// Sets the lower bounds for marquee and inter-character waits.
		/// </summary>
		void SetMinimumThreadWait(int iMinMarqueeWait, int iMinInterCharacterWait);
		void SetInstanceClassName(ClassNameStruct objClassName);
		/// <summary>
		/// Pairs with UndoData to save data and later restore it.
		/// </summary>
		void SaveData();
		void UndoData();
		int GetAttribute();
		void SetAttribute(int iAttribute);
	}
}
