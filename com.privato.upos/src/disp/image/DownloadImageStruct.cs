namespace com.privato.upos.disp.image
{
	/// <summary>
	/// An image registered in the display: with the number the display knows it by, which is its
	/// place in the last download.
	/// </summary>
	public class DownloadImageStruct : RegistrationImageStruct
	{
		private int m_iDeviceNumber;

		public virtual int GetDeviceNumber()
		{
			return m_iDeviceNumber;
		}
		public virtual void SetDeviceNumber(int iDeviceNumber)
		{
			m_iDeviceNumber = iDeviceNumber;
		}
	}
}
