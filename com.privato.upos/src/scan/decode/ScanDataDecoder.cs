using System.Collections;
using com.privato.uposcommon.util;

namespace com.privato.upos.scan.decode
{
	/// <summary>
	/// Decodes the data of one scanner frame: the frame starts with a symbology identifier of the
	/// symbology table (the longest that matches wins), the rest is the label. ScanData is the whole
	/// frame, ScanDataLabel the label and ScanDataType the type of the identifier; data that starts
	/// with no identifier of the table is a label of type Unknown (0).
	/// </summary>
	public class ScanDataDecoder : BaseScanDataDecoder
	{
		private BaseSymbologyInfo m_objSymbologyInfo = new SymbologyInfo();
		private byte[] m_abyScanData = new byte[0];
		private byte[] m_abyScanDataLabel = new byte[0];
		private int m_iScanDataType;

		/// <summary>
		/// Decodes a frame; the getters give its parts afterwards.
		/// </summary>
		/// <exception cref="ScanDataDecoderException">The frame is empty: the getters give no data.</exception>
		public virtual void DecodeData(string strRawData)
		{
			m_abyScanData = new byte[0];
			m_abyScanDataLabel = new byte[0];
			m_iScanDataType = 0;
			if (strRawData == null || strRawData.Length == 0)
			{
				throw new ScanDataDecoderException("There is no scan data.");
			}

			string strID = "";
			IEnumerator objIterator = m_objSymbologyInfo.Iterator();
			while (objIterator.MoveNext())
			{
				DictionaryEntry objEntry = (DictionaryEntry) objIterator.Current;
				string strCandidate = (string) objEntry.Key;
				if (strCandidate.Length > strID.Length && strRawData.StartsWith(strCandidate, System.StringComparison.Ordinal))
				{
					strID = strCandidate;
					m_iScanDataType = (int) objEntry.Value;
				}
			}
			m_abyScanData = CommonConvert.ToByteArray(strRawData);
			m_abyScanDataLabel = CommonConvert.ToByteArray(strRawData.Substring(strID.Length));
		}

		public virtual byte[] GetScanData()
		{
			return m_abyScanData;
		}

		public virtual byte[] GetScanDataLabel()
		{
			return m_abyScanDataLabel;
		}

		public virtual int GetScanDataType()
		{
			return m_iScanDataType;
		}

		/// <summary>
		/// This decoder knows one data format (identifier and label); the setting is not used.
		/// </summary>
		public virtual void SetSetting(int iSetting)
		{
		}

		/// <summary>
		/// Labels are given with all their digits; the setting is not used.
		/// </summary>
		public virtual void SetDigitEnable(int iEnable)
		{
		}

		/// <summary>
		/// Sets the symbology table; the decoder keeps a copy of it.
		/// </summary>
		/// <exception cref="ScanDataDecoderException">No table is given.</exception>
		public virtual void SetSymbologyInfo(BaseSymbologyInfo objSymbol)
		{
			if (objSymbol == null)
			{
				throw new ScanDataDecoderException("There is no symbology table.");
			}
			m_objSymbologyInfo = objSymbol.CloneObject();
		}
	}
}
