using com.privato.upos.stat;

namespace com.privato.upos.ej.io
{
	/// <summary>
	/// A printer output the printer service hands to the journal: the bytes as they can be sent
	/// again, the length of the filler data in them and what they count in the statistics.
	/// </summary>
	public class OutputToEJStruct
	{
		protected StatisticsPrintStruct m_objStatisticsPrintStruct;
		protected byte[] m_abyData;
		protected int m_iDummyDataSize;

		public OutputToEJStruct(StatisticsPrintStruct objStatisticsPrintStruct, byte[] abyData, int iDummyDataSize)
		{
			m_objStatisticsPrintStruct = objStatisticsPrintStruct;
			m_abyData = abyData;
			m_iDummyDataSize = iDummyDataSize;
		}

		public virtual StatisticsPrintStruct GetStatisticsPrintStruct() { return m_objStatisticsPrintStruct; }

		public virtual byte[] GetData() { return m_abyData; }

		/// <summary>Length of the largest filler block (GS ( L) in the data.</summary>
		public virtual int GetDummyDataSize() { return m_iDummyDataSize; }
	}
}
