namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// A number field for 0 to 255.
	/// </summary>
	internal class UIByte : UIInteger
	{
		public UIByte()
		{
			m_iMax = 255;
		}
	}
}
