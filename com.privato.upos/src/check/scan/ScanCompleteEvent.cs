namespace com.privato.upos.check.scan
{
	/// <summary> A scan ended with the images the scanner sent.
	/// </summary>
	public class ScanCompleteEvent
	{
		private ScanImageDataStruct[] m_aobjScanData;

		public ScanCompleteEvent(ScanImageDataStruct[] aobjScanData)
		{
			m_aobjScanData = aobjScanData;
		}

		public virtual ScanImageDataStruct[] GetScanDataArray()
		{
			return m_aobjScanData;
		}
	}
}
