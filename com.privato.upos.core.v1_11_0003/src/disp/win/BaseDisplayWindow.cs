#region Using directives

using com.privato.uposcommon.util.XML;
using com.privato.upos.disp.io;

#endregion

namespace com.privato.upos.disp.win
{
	/// <summary>
	///  Defines the common interfaces for defferent types of display window.
	///  <para>TabSize=4</para>
	/// </summary>
	public interface BaseDisplayWindow
	{

		/// <summary>
		/// <para>Create display window.</para>
		/// </summary>
		/// <param name="objCapWindowStruct">
		/// <para>Window capabilities.</para>
		/// </param>
		/// <param name="objDeviceInfo">
		/// <para>Device information.</para>
		/// </param>
		/// <param name="objDisplayPortControl">
		/// <para>Port control of the display.</para>
		/// </param>
		void CreateWindow(
			CapWindowStruct objCapWindowStruct,
			BaseXMLDeviceInfo objDeviceInfo,
			DisplayPortControl objDisplayPortControl);

		/// <summary>	<para>Destory window.</para>  </summary>
		void DestroyWindow();

		/// <summary>	<para>Destroy base display window.</para>  </summary>
		void DeleteBaseDisplayWindow();

		/// <summary>
		///  Display a resource string.
		/// </summary>
		/// <param name="iCursorRow">
		/// </param>
		/// <param name="iCursorColumn">
		/// </param>
		/// <param name="strData">
		/// Character string to display
		/// </param>
		/// <param name="iAttribute">
		/// </param>
		/// <param name="iCharacterSet">
		/// </param>
		void DisplayTextAt(
			int iCursorRow,
			int iCursorColumn,
			string strData,
			int iAttribute,
			int iCharacterSet);

		/// <summary>Display bitmap. 
		/// 
		/// </summary>
		/// <param name="strFilename">The image file to display.
		/// 
		/// </param>
		/// <param name="iWidth">Width of the image.
		/// 
		/// </param>
		/// <param name="iAlignmentX">Horizontal alignment.
		/// 
		/// </param>
		/// <param name="iAlignmentY">Vertical alignment.
		/// 
		/// </param>
		void DisplayBitmap(
			string strFilename,
			int iWidth,
			int iAlignmentX,
			int iAlignmentY);

		/// <summary>	<para>Clear the display output.</para>  </summary>
		void ClearText();

		/// <summary>	<para>Clear the display output.</para>  </summary>
		void ClearTeletypeData();

		/// <summary>
		///  Fire an update for display window.
		/// </summary>
		void RefreshWindow();

		/// <summary>
		/// Scrolls the text by the given number of units in the given direction.
		/// </summary>
		void ScrollText(int iDirection, int iUnits);

		/// <summary>	<para>Get the display output.</para>  </summary>		
		byte[] GetOutputCommand();

		/// <summary>	<para>Get the display output.</para>  </summary>	
		byte[] GetCreateWindowCommand();
		/// <summary>
		/// Marquee and teletype modes are read here so callers can tell whether a display thread is
		/// running output.
		/// </summary>
		bool IsMarqueeMode();
		bool IsTeletypeMode();

		/// <summary>
		/// Returns the character under the cursor as an integer code.
		/// </summary>
		int GetCursorCharacter();

		void SetCursorColumn(int iCursorColumn);

		void SetCursorRow(int iCursorRow);

		void SetCursorType(int iCursorType);
		/// <summary>
		/// Sets whether the cursor position follows text output.
		/// </summary>
		void SetCursorUpdate(bool bCursorUpdate);

		/// <summary>
		/// Wait between characters in teletype output; SetMinimumThreadWait sets the lower limits
		/// for this and the marquee waits.
		/// </summary>
		void SetInterCharacterWait(int iInterCharacterWait);

		/// <summary>
		/// The marquee settings below are read together when marquee output starts.
		/// </summary>
		void SetMarqueeFormat(int iMarqueeFormat);

		void SetMarqueeRepeatWait(int iMarqueeRepeatWait);

		void SetMarqueeType(int iMarqueeType);

		void SetMarqueeUnitWait(int iMarqueeUnitWait);

		/// <summary>
		///  Sets Marquee or Teletype thread suspend state.
		/// </summary>
		void SetDisplayThreadSuspend(bool bSuspend);

		/// <summary>
		///  Sets the font type and the character size.
		/// </summary>
		/// <param name="iFontType"></param>
		/// <param name="iCharWidth"></param>
		/// <param name="iCharHeight"></param>
		void SetFontType(int iFontType, int iCharWidth, int iCharHeight);
		/// <summary>
		/// Line spacing and escape sequence capabilities affect the commands built by
		/// GetOutputCommand.
		/// </summary>
		void SetLineSpacing(int iLineSpacing);
		void SetCapEscapeSequence(CapEscapeSequenceStruct objCapEscapeSequence);
		/// <summary>
		/// Get and set pass the whole property set, so one window's state can be saved and put
		/// back.
		/// </summary>
		DisplayWindowProperties GetWindowProperties();
		void SetWindowProperties(DisplayWindowProperties objWindowProperties);

		/// <summary>
		/// Returns the capabilities given to CreateWindow.
		/// </summary>
		CapWindowStruct GetCapWindowStruct();

		/// <summary>
		///  Get current window type.
		/// </summary>
		/// <returns>
		///  <para> 0: FL Window </para>
		///  <para> 1: 2 line VFD Window </para>
		///  <para> 2: DLA Window  </para>
		///  <para> 99: Unknown </para>
		/// </returns>
		int GetCurrentWindowType();

		/// <summary>
		/// When false, multibyte characters must not be sent as device commands.
		/// </summary>
		void SetSupportMultibyteCommand(bool bSupportMultibyteCommand);
		/// <summary>
		/// Lower limits applied to the marquee wait and the inter-character wait.
		/// </summary>
		void SetMinimumThreadWait(int iMinMarqueeWait, int iMinInterCharacterWait);

		/// <summary>
		/// Sets the class names used to create the helper instances for this window.
		/// </summary>
		void SetInstanceClassName(ClassNameStruct objClassName);

		/// <summary>	Points save data on \G\M area or \G\M\C area.  </summary>
		void SaveData();

		/// <summary>	Points does not include the save data on NV memory.  </summary>
		void UndoData();

		/// <summary>
		/// Attribute is the same value as the iAttribute parameter of DisplayTextAt.
		/// </summary>
		int GetAttribute();

		void SetAttribute(int iAttribute);
	}
}
