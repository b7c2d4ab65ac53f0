namespace   com.privato.upos.msr
{
	//------------------------------------------------------------
	//	    FILE      : MSRServiceConst.cs
	//	    Function  : 共通利用する定数を提供します。
	//	    @created  : 2007/7/5
	//	    @modified : 2007/7/5
	//-----------------------------------------------------------
	/// <summary> 磁気カードライター用の定数定義クラス </summary>
	public class MSRServiceConst
	{
		/// <summary> 磁気カードライター用のキーボードの種類（101キーボード） </summary>
		public const int KBTYPE_101 = 101;

		/// <summary> 磁気カードライター用のキーボードの種類（106キーボード） </summary>
		public const int KBTYPE_106 = 106;
	}
}
