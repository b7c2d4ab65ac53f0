namespace opos.constants
{
    /// <summary>
    /// OPOS定数クラス
    /// </summary>
    abstract public class OPOSConst
    {
        /// <summary>
        /// OPOSバージョン
        /// </summary>
        public const int MAJOR_VERSION = 1;

        /// <summary>
        /// OPOSバージョン
        /// </summary>
        public const int MINOR_VERSION = 11;

        /// <summary>
        /// OPOSバージョン
        /// </summary>
        public const int MICRO_VERSION = 1;

        /// <summary>
        /// POSfor.NETバージョン
        /// </summary>
        public const string VERSION = "1.11";

        /// <summary>
        /// POSfor.NET著作権年
        /// </summary>
        public const string RELEASE_COPYRIGHT_YEAR = "2011";

        /// <summary>
        /// POSfor.NETレジストリパス
        /// </summary>
        public const string REGISTRY_SUBKEY_POS_FOR_DOT_NET = @"SOFTWARE\POSfor.NET";

        /// <summary>
        /// POSfor.NET(32 bit)レジストリパス
        /// (64ビットOS, 64ビットプロセスの場合に使用)
        /// </summary>
        public const string REGISTRY_SUBKEY_WOW6432NODE_POS_FOR_DOT_NET = @"SOFTWARE\Wow6432Node\POSfor.NET";
    }
}
