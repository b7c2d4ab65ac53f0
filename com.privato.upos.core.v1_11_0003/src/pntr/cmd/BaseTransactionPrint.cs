/*
 * Declares a byte collector for transaction printing. AppendData adds command bytes, GetData
 * returns bytes and FlushData acts on them, while mode, start setting, print setting and
 * statistics are carried alongside.
 */
#region Using directives

using com.privato.upos.pntr.prop;
using com.privato.upos.stat;

#endregion

namespace com.privato.upos.pntr.cmd
{
	/// <summary>
	/// Summary description for BaseTransactionPrint.
	/// </summary>
	public interface BaseTransactionPrint
	{
		byte[] GetData();

		BasePrinterSetting GetPrintSetting();
		void SetPrintSetting(BasePrinterSetting objPrintSetting);
		BasePrinterSetting GetStartSetting();
		void SetStartSetting(BasePrinterSetting objPrinterSetting);
		int GetMode();
		void SetMode(int iMode);
		StatisticsPrintStruct GetStatisticsPrintStruct();

		void AppendData(byte[] abCommandData);
		void FlushData();
		void IncrementPrintData(StatisticsPrintStruct objPrintStruct);
	}
}
