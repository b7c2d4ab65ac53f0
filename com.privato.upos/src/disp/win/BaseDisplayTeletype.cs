/*
 * Produces teletype output for a text window: it holds text data, cursor position, a teletype
 * ArrayList and attributes, and yields output commands one step at a time or all at once through
 * CreateAllOutputData.
 */
namespace com.privato.upos.disp.win
{

	public interface BaseDisplayTeletype
	{
		byte[] GetOutputCommand();
		void CreateNextOutputData();
		TextDisplayData GetTextDisplayData();
		System.Collections.ArrayList GetTeletypeData();
		bool IsEndFlag();
		void SetTextDisplayData(TextDisplayData objDisplayTextData);
		void SetCursorPosition(int iCursorRow, int iCursorColumn);
		void SetCapWindowStruct(CapWindowStruct objCapWindowStruct);
		void SetTeletypeData(System.Collections.ArrayList vTeletypeData);
		void CompleteOutput();
		byte[] CreateAllOutputData();
		void SetAttribute(int iAttribute);
		int GetAttribute();
		int GetTeletypeAttribute();
		void DeleteInstance();
		/// <summary>
		/// Handlers have the TeletypeNotifyHandler signature.
		/// </summary>
		event TeletypeNotifyHandler TeletypeNotifyEvent;
	}
}
