/*
 * Reuses the mode 4/5 command builder with a fixed mode 6: the constructor sets the mode and an
 * 80-byte cap, and CheckSize checks the length without switching modes.
 */
using com.privato.uposcommon.util;
using com.privato.uposcommon;

namespace com.privato.upos.pntr.barcode
{
	public class Maxi6Creator : Maxi4_5Creator
	{
		public Maxi6Creator()
		{
			m_iMode = 6;
			m_byMode = ((byte) 54);
			m_iMaxLength = 80;
		}

        protected override void  CheckSize(byte[] abyBarCodeData)
		{
			if (abyBarCodeData.Length > m_iMaxLength)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			//Measured
			m_iWidth = 210;
			m_iHeight = 200;
		}
	}
}
