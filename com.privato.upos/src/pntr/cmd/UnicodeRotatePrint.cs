using System;

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Rotated printing of a printer driven through the Unicode code tables: the text is turned
	/// into bytes by a UnicodeByteArray of the device information file, which keeps the code table
	/// it left selected from one run of text to the next.
	/// </summary>
	public class UnicodeRotatePrint : CommonRotatePrint
	{
		protected string m_strDeviceInfoFileName = "";
		protected UnicodeByteArray m_objTextConverter = null;

		public virtual void SetDeviceInfoFileName(string strDeviceInfoFileName)
		{
			m_strDeviceInfoFileName = (strDeviceInfoFileName == null) ? "" : strDeviceInfoFileName;
			m_objTextConverter = null;
		}

		protected override int AppendActualStringData(string strData, int iOffset, int iEnd)
		{
			if (iOffset == -1 || iEnd <= iOffset)
			{
				return -1;
			}
			if (m_objTextConverter == null)
			{
				m_objTextConverter = new UnicodeByteArray();
				m_objTextConverter.SetDeviceInfoName(m_strDeviceInfoFileName);
			}
			m_objTextConverter.SetCodePage(m_objPrinterCommonProperties.GetCharacterSet());
			int iBefore = m_objTextConverter.Length();
			m_objTextConverter.Append_Unicode(strData.Substring(iOffset, iEnd - iOffset));
			byte[] abyAll = m_objTextConverter.GetBytes();
			byte[] abyText = new byte[abyAll.Length - iBefore];
			Array.Copy(abyAll, iBefore, abyText, 0, abyText.Length);
			m_objBufferData.Append(abyText);
			return -1;
		}
	}
}
