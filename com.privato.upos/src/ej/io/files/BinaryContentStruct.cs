using com.privato.upos.stat;

namespace com.privato.upos.ej.io.files
{
	/// <summary>
	/// One record of a journal file: the printer output of one request, with its number, the
	/// length of the filler data in it and what it counts in the statistics.
	/// </summary>
	public class BinaryContentStruct
	{
		protected long m_lTransaction;
		protected int m_iDummyDataLength;
		protected StatisticsPrintStruct m_objStatisticsPrintStruct;
		protected byte[] m_abyData;

		/// <summary>Number of the record; the records of a journal count up from 1.</summary>
		public virtual long GetTransaction() { return m_lTransaction; }
		public virtual void SetTransaction(long lTransaction) { m_lTransaction = lTransaction; }

		public virtual int GetDummyDataLength() { return m_iDummyDataLength; }
		public virtual void SetDummyDataLength(int iLength) { m_iDummyDataLength = iLength; }

		public virtual StatisticsPrintStruct GetStatisticsPrintStruct() { return m_objStatisticsPrintStruct; }
		public virtual void SetStatisticsPrintStruct(StatisticsPrintStruct objStruct) { m_objStatisticsPrintStruct = objStruct; }

		/// <summary>The bytes sent to the printer.</summary>
		public virtual byte[] GetData() { return m_abyData; }
		public virtual void SetData(byte[] abyData) { m_abyData = abyData; }
	}
}
