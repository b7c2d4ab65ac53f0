namespace com.privato.upos.stat {

    /// <summary>
    /// 統計情報に関する属性、性質を定義するクラス
    /// </summary>
    public class StatisticsPropertyConst {
        /// <summary>
        /// システム名(カウンタの頭につける固有名やルートディレクトリ名)
        /// システム名は、主プロパティのLogicalDeviceNameを使用する。
        /// </summary>
        public const string DVS_STR_ATTR_SYSTEM_NAME = "SystemName";
        /// <summary>
        /// ユーザー名(カウンタの頭につけるユーザー名やカテゴリ名)
        /// ユーザー名は省略することもできる。
        /// </summary>
        public const string DVS_STR_ATTR_USER_NAME = "UserName";

        /// <summary>生値のIDを示す</summary>
        public const string DVS_STR_ATTR_ID = "ID";
        /// <summary>グループを示す</summary>
        public const string DVS_STR_ATTR_GROUP = "Group";
        /// <summary>属性値の種類を示す</summary>
        public const string DVS_STR_ATTR_TYPE = "Type";
        /// <summary>定義子を示す</summary>
        public const string DVS_STR_ATTR_DEFINE = "Define";
        /// <summary>設定保証かどうかを示す</summary>
        public const string DVS_STR_ATTR_SURELY = "Surely";
        /// <summary>個数モード(OR演算2ビット)</summary>
        public const string DVS_STR_ATTR_COUNT_MODE = "Count";
        /// <summary>読み出しタイミングのデフォルトの値を示す(個数モードのOR演算1ビット)</summary>
        public const string DVS_STR_ATTR_RETRIEVE = "Retrieve";
        /// <summary>更新タイミングのデフォルトの値を示す(個数モードのOR演算1ビット)</summary>
        public const string DVS_STR_ATTR_UPDATE = "Update";
        /// <summary>リセットタイミングのデフォルトの値を示す(個数モードのOR演算1ビット)</summary>
        public const string DVS_STR_ATTR_RESET = "Reset";
        /// <summary>数値カウンタに保存するタイミング(個数モードのOR演算1ビット)</summary>
        public const string DVS_STR_ATTR_SAVE = "Save";
        /// <summary>RetrieveStatisticsメソッドでプロパティから取得する際のデフォルト値</summary>
        public const string DVS_STR_ATTR_DEFAULT_VALUE = "Default";
        /// <summary>。RetrieveStatistics メソッドの取得に失敗したとき、プロパティに設定するエラー値</summary>
        public const string DVS_STR_ATTR_FAILED_VALUE = "Failed";

        /// <summary>設定コマンド
        /// ReadStatistics, WriteStatisticsメソッドで読み込んだ値を設定する
        /// privateメソッド、もしくはdelegateタイプのメンバ変数のフルパスで設定する
        /// 例)this.readStatisticsExecute
        ///   or
        ///   TMPrinter.fReadStatistics
        /// </summary>
        public const string DVS_STR_ATTR_READ_COMMAND = "ReadCommand";

        /// <summary>更新コマンド
        /// カウンタを更新、設定したい統計時に実行する。
        /// privateメソッド、もしくはdelegateタイプのメンバ変数のフルパスで設定する
        /// 例)this.updateStatisticsExecute
        ///   or
        ///   TMPrinter.fUpdateStatistics
        /// </summary>
        public const string DVS_STR_ATTR_UPDATE_COMMAND = "UpdateCommand";

        /// <summary>リセットコマンド
        /// カウンタを初期化、クリアしたい統計時に実行する。
        /// privateメソッド、もしくはdelegateタイプのメンバ変数のフルパスで設定する
        /// 例)this.resetStatisticsExecute
        ///   or
        ///   TMPrinter.fResetStatistics
        /// </summary>
        public const string DVS_STR_ATTR_RESET_COMMAND = "ResetCommand";
    }
}
