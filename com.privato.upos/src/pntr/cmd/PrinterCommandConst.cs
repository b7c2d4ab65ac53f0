namespace com.privato.upos.pntr.cmd {

	/// <summary>
	/// プリンタコマンドの定数定義クラス。
	/// </summary>
	public class PrinterCommandConst {
		/// <summary>
		/// 右スペース印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_RIGHT_SPACE = 0;
		/// <summary>
		/// 右ゼロ印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_RIGHT_ZERO = 1;
		/// <summary>
		/// 左スペース印字モード定数。
		/// </summary>
		public const int PTR_CMD_PRINTMODE_LEFT_SPACE = 2;

		/// <summary>
		/// 用紙搬送方向 X方向定数。
		/// </summary>
		public const int PTR_CMD_DIRECTION_X = 0;
		/// <summary>
		/// 用紙搬送方向 Y方向定数。
		/// </summary>
		public const int PTR_CMD_DIRECTION_Y = 1;

		/// <summary>
		/// 印字フォント ノーマルドット定数。
		/// </summary>
		public const int PTR_CMD_FONT_DOT = 0;
		/// <summary>
		/// 印字フォント ハーフドット定数。
		/// </summary>
		public const int PTR_CMD_FONT_HALFDOT = 1;

		/// <summary>
		/// ページモード時のドットサイズ ノーマルドット定数。
		/// </summary>
		public const int PTR_CMD_PAGEMODE_NORMAL_DOT = 0;
		/// <summary>
		/// ページモード時のドットサイズ ハーフドット定数。
		/// </summary>
		public const int PTR_CMD_PAGEMODE_HALFDOT = 1;

		/// <summary>
		/// ロゴ印字位置 印字しない定数。
		/// </summary>
		public const int PTR_CMD_LOGO_NONE = 0;
		/// <summary>
		/// ロゴ印字位置 上印字定数。
		/// </summary>
		public const int PTR_CMD_LOGO_TOP = 1;
		/// <summary>
		/// ロゴ印字位置 下印字定数。
		/// </summary>
		public const int PTR_CMD_LOGO_BOTTOM = 2;

		/// <summary>
		/// プリンタ状態定数 プリンタ定数。
		/// </summary>
		public const int PTR_CMD_STATUS_PRINTER = 1;
		/// <summary>
		/// プリンタ状態定数 オフライン定数。
		/// </summary>
		public const int PTR_CMD_STATUS_OFFLINE = 2;
		/// <summary>
		/// プリンタ状態定数 エラー定数。
		/// </summary>
		public const int PTR_CMD_STATUS_ERROR = 3;
		/// <summary>
		/// プリンタ状態定数 紙状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_PAPER = 4;
		/// <summary>
		/// プリンタ状態定数 ジャーナル／スリップ状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_SLIP = 5;
		/// <summary>
		/// プリンタ状態定数 溜枚数センサ状態定数。
		/// </summary>
		public const int PTR_CMD_STATUS_VALIDATION = 6;

		/// <summary>
		/// カッター種別 カッターなし定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_NONE = 0x0000;
		/// <summary>
		/// カッター種別 フルカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_FULL = 0x0010;
		/// <summary>
		/// カッター種別 1ポイント残しカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_1POINT = 0x0020;
		/// <summary>
		/// カッター種別 3ポイント残しカット定数。
		/// </summary>
		public const int PTR_CMD_CUTTER_3POINT = 0x0040;

		/// <summary>
		/// LED制御 消灯定数。
		/// </summary>
		public const int PTR_CMD_LED_OFF = 0x0000;
		/// <summary>
		/// LED制御 点滅定数。
		/// </summary>
		public const int PTR_CMD_LED_BLINK = 0x0001;
		/// <summary>
		/// LED制御 点灯定数。
		/// </summary>
		public const int PTR_CMD_LED_ON = 0x0002;

		/// <summary>
		/// プリントヘッド種別 シリアルドットインパクト定数。
		/// </summary>
		public const int PTR_CMD_HEAD_SERIAL_IMPACT = 0x0001;
		/// <summary>
		/// プリントヘッド種別 シャトル式ドットインパクト定数。
		/// </summary>
		public const int PTR_CMD_HEAD_SHUTTLE_IMPACT = 0x0002;
		/// <summary>
		/// プリントヘッド種別 ライン熱転写定数。
		/// </summary>
		public const int PTR_CMD_HEAD_LINE_THERMAL = 0x0003;
		/// <summary>
		/// プリントヘッド種別 インクジェット定数。
		/// </summary>
		public const int PTR_CMD_HEAD_INK_JET = 0x0004;
	}
}
