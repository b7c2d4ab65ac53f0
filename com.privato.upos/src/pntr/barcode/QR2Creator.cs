namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// QR Code model 2: versions 1 to 40, otherwise as model 1.
	/// </summary>
	public class QR2Creator : QR1Creator
	{
		public QR2Creator()
		{
			m_byModel = 50;
			m_iMaxVersion = 40;
		}
	}
}
