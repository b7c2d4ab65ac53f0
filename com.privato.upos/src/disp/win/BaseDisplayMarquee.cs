/*
 * Produces marquee output from text data, window capability, type, format and attribute, with
 * IsEndFlag reporting an end state.
 */
namespace com.privato.upos.disp.win
{

	public interface BaseDisplayMarquee
	{
		byte[] GetOutputCommand();
		void CreateNextOutputData();
		void SetMarqueeType(int iMarqueeType);
		void SetMarqueeFormat(int iFormat);
		bool IsEndFlag();
		TextDisplayData GetTextDisplayData();
		void SetTextDisplayData(TextDisplayData objTextDisplayData);
		void SetCapWindowStruct(CapWindowStruct objCapWindowStruct);
		void SetAttribute(int iAttribute);
		int GetAttribute();
		void CreateRefreshCommand();
	}
}
