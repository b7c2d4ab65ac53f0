using Microsoft.PointOfService;

namespace com.privato.upos.scan
{
	/// <summary>
	/// Properties of the scanner service: DecodeData and the data of the last DataEvent
	/// (ScanData, ScanDataLabel, ScanDataType), with the common UnifiedPOS properties.
	/// </summary>
	public class ScannerProperties : CommonProperties
	{
		private bool m_bDecodeData;
		private byte[] m_abyScanData = new byte[0];
		private byte[] m_abyScanDataLabel = new byte[0];
		private BarCodeSymbology m_eScanDataType = BarCodeSymbology.Unknown;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objCommonProperties">
		/// Common properties of POS for .NET that hold the capabilities it reports
		/// </param>
		public ScannerProperties(Microsoft.PointOfService.BasicServiceObjects.CommonProperties objCommonProperties) : base(objCommonProperties)
		{
		}

		/// <summary>
		/// Sets every property back to its value after Open: no decoding, no data.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			m_bDecodeData = false;
			m_abyScanData = new byte[0];
			m_abyScanDataLabel = new byte[0];
			m_eScanDataType = BarCodeSymbology.Unknown;
		}

		public virtual bool GetDecodeData()
		{
			return m_bDecodeData;
		}
		public virtual void SetDecodeData(bool bDecodeData)
		{
			m_bDecodeData = bDecodeData;
		}

		public virtual byte[] GetScanData()
		{
			return m_abyScanData;
		}
		public virtual void SetScanData(byte[] abyScanData)
		{
			m_abyScanData = abyScanData;
		}

		public virtual byte[] GetScanDataLabel()
		{
			return m_abyScanDataLabel;
		}
		public virtual void SetScanDataLabel(byte[] abyScanDataLabel)
		{
			m_abyScanDataLabel = abyScanDataLabel;
		}

		public virtual BarCodeSymbology GetScanDataType()
		{
			return m_eScanDataType;
		}
		public virtual void SetScanDataType(BarCodeSymbology eScanDataType)
		{
			m_eScanDataType = eScanDataType;
		}
	}
}
