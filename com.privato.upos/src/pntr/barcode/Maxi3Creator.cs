namespace com.privato.upos.pntr.barcode
{
	/// <summary>
	/// Mode 3 MaxiCode: as mode 2, but the postal code is 1 to 6 letters, digits or spaces.
	/// </summary>
	public class Maxi3Creator : Maxi2Creator
	{
		public Maxi3Creator()
		{
			m_iMode = 3;
			m_byMode = ((byte) 51);
		}

		//Determine postal code
		protected override void CheckPostalCode(byte[] abyCode_Postal)
		{
			if (abyCode_Postal.Length < 1 || abyCode_Postal.Length > 6)
			{
				throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
			}
			for (int i = 0; i < abyCode_Postal.Length; i++)
			{
				byte byData = abyCode_Postal[i];
				if (!((byData >= '0' && byData <= '9') || (byData >= 'A' && byData <= 'Z') || byData == ' '))
				{
					throw new PrintBarCodeException(1004, "\"data\" parameter is illegal.");
				}
			}
		}
	}
}
