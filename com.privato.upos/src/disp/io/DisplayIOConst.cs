namespace com.privato.upos.disp.io
{
	/// <summary>
	/// 共通の定数です。
	/// </summary>
	public class DisplayIOConst
	{
        /// <summary> プロパティの初期値</summary>
        public const int WINDOW_NUMBER_ZERO_ID = 300;

        /// <summary> ディスプレイのデバイスID</summary>
        public const int DEVICE_ID = 999;

        /// <summary>ポートのタイプ（シリアル）</summary>
        public const int PORT_TYPE_SERIAL = 0;

        /// <summary>ポートのタイプ（パラレル）</summary>
        public const int PORT_TYPE_PARALLEL = 1;

        /// <summary>ポートのタイプ（USB）</summary>
        public const int PORT_TYPE_USB = 2;

        /// <summary>ポートのタイプ（イーサネット）</summary>
        public const int PORT_TYPE_ETHERNET = 3;

        /// <summary>ポートのタイプ（キーボード）</summary>
        public const int PORT_TYPE_KEYBOARD = 4;

        /// <summary>ポートのタイプ（ワイヤレス）</summary>
		public const int PORT_TYPE_WIRELESS = 5;

		/// <summary> 接続形態の種類（単体接続） </summary>
		public const int CONNECT_TYPE_STAND_ALONE = 0;

		/// <summary> 接続形態の種類（パススルー） </summary>
		public const int CONNECT_TYPE_PATH_THROUTH = 1;

		/// <summary> 接続形態の種類（Yタイプ） </summary>
		public const int CONNECT_TYPE_Y_TYPE = 2;

		/// <summary> 接続形態の種類（Yタイプオプションスタンド） </summary>
		public const int CONNECT_TYPE_Y_TYPE_OPTION_STAND = 3;

		/// <summary> 接続形態の種類（ダイレクトPOS端末） </summary>
		public const int CONNECT_TYPE_DIRECT_POS_TERMINAL = 4;

		// ディスプレイ表示属性

		/// <summary>ディスプレイ表示属性（点滅）</summary>
		public const int ATTRIBUTE_BLINK = 1;

        /// <summary>ディスプレイ表示属性（文字を反転表示）</summary>
        public const int ATTRIBUTE_REVERSE = 2;

		/// <summary> コマンド作成時のデバイス選択コマンド添付無し </summary>
		public const int COMMAND_NOT_APPEND_SELECT_DEVICE = 0x00010000;

		/// <summary> コマンド作成時のデバイス初期化コマンド添付有り </summary>
		public const int COMMAND_APPEND_INITIALIZE = 0x00020000;

		// 標準処理で使用する属性の指示
		/// <summary> 標準処理で使用する属性指示 </summary>
		public const int COMMAND_ATTRIBUTE_USE_INTERNAL = 0x00000100; 

		// 制御コマンド設定時の属性指定
		/// <summary> 制御コマンド設定時の属性指定 出力無し </summary>
		public const int COMMAND_ATTRIBUTE_NOT_OUTPUT = 0x00008000; 
		
		/// <summary> 制御コマンド設定時の属性指定 BLINK属性指示 </summary>
		public const int COMMAND_ATTRIBUTE_CHANGE_BLINK = 0x00000001; 

		/// <summary> 制御コマンド設定時の属性指定 REVERSE属性指示 </summary>
		public const int COMMAND_ATTRIBUTE_CHANGE_REVERSE = 0x00000002;
		
		/// <summary> 制御コマンド設定時の属性指定 BLINK属性・REVERSE属性同時指示 </summary>
		public const int COMMAND_ATTRIBUTE_CHANGE_ALL = 0x00000003; 

		/// <summary> Upos エラーコード へのオフセット</summary>
		public const int UPOS_ERROR = 100;

		/// <summary> 通信エラーのエラーコード へのオフセット</summary>
		public const int COMMUNICATION_ERROR = 101;

		/// <summary> プリンタエラーのエラーコード へのオフセット</summary>
		public const int PRINTER_ERROR = 102;

		/// <summary> ディスプレイ エラーコード 初期化済み </summary>
		public const int DISPLAY_ERROR_INITIALIZED = 1;

		/// <summary> ディスプレイ エラーコード 初期化未済み </summary>
		public const int DISPLAY_ERROR_NOT_INITIALIZED = 2;

		/// <summary> ディスプレイ エラーコード 不正ポート </summary>
		public const int DISPLAY_ERROR_BADPORT = 3;

		/// <summary> ディスプレイ エラーコード オープン済み </summary>
		public const int DISPLAY_ERROR_OPENED = 4;

		/// <summary> ディスプレイ エラーコード オープン未済 </summary>
		public const int DISPLAY_ERROR_NOT_OPENED = 5;

		/// <summary> ディスプレイ エラーコード 送信エラー </summary>
		public const int DISPLAY_ERROR_SEND = 6;

		/// <summary> ディスプレイ エラーコード タイムアウト </summary>
		public const int DISPLAY_ERROR_TIMEOUT = 7;

		/// <summary> プリンタ エラーコード プリンタインスタンス生成</summary>
		public const int DISPLAY_ERROR_PRN_CREATE_INSTANCE = 20;

		/// <summary> プリンタ エラーコード プリンタ初期化失敗</summary>
		public const int DISPLAY_ERROR_PRN_INITIALIZE_FAIL = 21;

		/// <summary> プリンタ エラーコード プリンタ初期化</summary>
		public const int DISPLAY_ERROR_PRN_INITIALIZE = 22;

		/// <summary> プリンタ エラーコード プリンタ動作未開始</summary>
		public const int DISPLAY_ERROR_POWER_OFF = 30;

		/// <summary> プリンタ エラーコード プリンタオフライン</summary>
		public const int DISPLAY_ERROR_OFFLINE = 31;

		/// <summary> プリンタ エラーコード プリンタ原稿切れ</summary>
		public const int DISPLAY_ERROR_OFF_OFFLINE = 32;
    }
}
