using Microsoft.PointOfService;
using com.privato.upos.drw;

namespace com.privato.upos.STEP4.drw
{
	/// <summary>
	/// キャッシュドロアコントロールクラス
	/// </summary>
	/// 
	[ServiceObject(DeviceType.CashDrawer, "Standard[ST-EP4]", "Standard CashDrawer", 1, 11)]
	public class StandardService : CommonCashDrawerService
	{
		/// <summary>
		/// コンストラクタ。内部情報を初期化
		/// </summary>
		public StandardService() : base()
		{
			//Add Devevice Control Name
			CommonProperties.DeviceName = "Standard";
			//Add Description
			CommonProperties.DeviceDescription = "Standard CashDrawer";

			// This value is stored in the shared service helper.
			m_objServiceHelper.m_iDevelopmentStart = 2011;
		}

		/// <summary>
		/// デバイスのコンフィグレーションファイルを読込む
		/// </summary>
		protected override void InitializeDeviceConfig()
		{
		}

		/// <summary>
		/// デバイスのプロパティを初期化する
		/// </summary>
		protected override void InitializeDeviceProperties()
		{
		}
	}
}
