using System.Collections;

namespace com.privato.upos.scan.decode
{
	/// <summary>
	/// The symbology table of the decoder: each symbology identifier (the characters the scanner puts
	/// before a label, such as "]E0") with its ScanDataType. Iterator gives DictionaryEntry items
	/// (Key: identifier, Value: type) in the order they were added.
	/// </summary>
	public class SymbologyInfo : BaseSymbologyInfo
	{
		private ArrayList m_vSymbology = new ArrayList();

		/// <summary>
		/// Adds an identifier.
		/// </summary>
		/// <exception cref="ScanDataDecoderException">The identifier is empty or already in the table.</exception>
		public virtual void Add(string strSymbologyID, int iType)
		{
			if (strSymbologyID == null || strSymbologyID.Length == 0)
			{
				throw new ScanDataDecoderException("The symbology identifier is empty.");
			}
			foreach (DictionaryEntry objEntry in m_vSymbology)
			{
				if (strSymbologyID.Equals(objEntry.Key))
				{
					throw new ScanDataDecoderException("The symbology identifier is already set: " + strSymbologyID);
				}
			}
			m_vSymbology.Add(new DictionaryEntry(strSymbologyID, iType));
		}

		public virtual IEnumerator Iterator()
		{
			return m_vSymbology.GetEnumerator();
		}

		public virtual BaseSymbologyInfo CloneObject()
		{
			SymbologyInfo objClone = new SymbologyInfo();
			objClone.m_vSymbology = (ArrayList) m_vSymbology.Clone();
			return objClone;
		}
	}
}
