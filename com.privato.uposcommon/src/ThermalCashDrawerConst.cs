namespace com.privato.uposcommon
{
	/// <summary> Title: ThermalCashDrawerConst.
	///
	/// Description: Constant of CashDrawer.<br>
	/// 
	/// </summary>
	public class ThermalCashDrawerConst
	{

		#region For Original Service

		/// <summary>
		/// DirectIO command:
		/// open drawer.
		/// </summary>
		public const int DRW_DI_OPEN_DRAWER = 0;

		#endregion
	}
}
