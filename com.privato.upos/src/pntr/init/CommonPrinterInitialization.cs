namespace com.privato.upos.pntr.init
{
	/// <summary>
	/// The initialization of a printer of no particular model: it asks the printer ID (GS I 1-3,
	/// in detail 65-69) and the four statuses (DLE EOT 1-4), keeps the standard status bits and
	/// changes no setting of the printer.
	/// </summary>
	public class CommonPrinterInitialization : AbstractPrinterInitialization
	{
		public CommonPrinterInitialization()
		{
		}

		protected override void InitializeObject(int iPortType)
		{
			m_abyGSISupportFunction = new byte[] { 1, 2, 3 };
			m_abyDLEEOTSupportFunction = new byte[][] { new byte[] { 1 }, new byte[] { 2 }, new byte[] { 3 }, new byte[] { 4 } };
		}

		/// <summary>
		/// The memory switch is the service's setting as it is.
		/// </summary>
		protected override void SetMemorySwitchSetting(int iSetting)
		{
			m_iDefaultMemSwitch = iSetting;
		}

		public override void CheckDetailInformation(bool bFlag)
		{
			base.CheckDetailInformation(bFlag);
			m_abyGSISupportFunction = bFlag ? new byte[] { 1, 2, 3, 65, 66, 67, 68, 69 } : new byte[] { 1, 2, 3 };
		}
	}
}
