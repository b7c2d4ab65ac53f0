using Microsoft.Win32;
using System;

namespace opos.constants
{
    /// <summary>
    /// Abstract so it is never instantiated; it only groups constants. Because every member is
    /// const, callers compile the values into their own assemblies, so a change here reaches them
    /// only when they are rebuilt. VERSION holds major and minor only, without MICRO_VERSION, and
    /// must be kept in step with MAJOR_VERSION and MINOR_VERSION by hand.
    /// </summary>
    public abstract class OPOSConst
    {
        /// <summary>
        /// The official version number of OPOS.
        ///
        /// OPOS service object developers MUST maintain this value in
        /// their packaged service objects.
        /// </summary>
        public const int MAJOR_VERSION = 1;

        /// <summary>
        /// The official version number of OPOS.
        ///
        /// OPOS service object developers MUST maintain this value in
        /// their packaged service objects.
        /// </summary>
        public const int MINOR_VERSION = 11;

        /// <summary>
        /// The official version number of OPOS.
        ///
        /// OPOS service object developers MUST maintain this value in
        /// their packaged service objects.
        /// </summary>
        public const int MICRO_VERSION = 1;

        /// <summary>
        /// This constant provides the developer with a <c>String</c> representation
        /// of the official version number of OPOS.
        /// </summary>
        public const string VERSION = "1.11";

        /// <summary>
        /// This constant provides the developer with a String representation
        /// of the copyright year of the current OPOS release.
        /// </summary>
        public const string RELEASE_COPYRIGHT_YEAR = "2011";

        /// <summary>
        /// The subkey used for POSfor.NET configuration files(32-bit mode).
        /// </summary>
        public const string REGISTRY_SUBKEY_POS_FOR_DOT_NET = @"SOFTWARE\POSfor.NET";

        /// <summary>
        /// The subkey used for POSfor.NET configuration files(64-bit mode).
        /// </summary>
        public const string REGISTRY_SUBKEY_WOW6432NODE_POS_FOR_DOT_NET = @"SOFTWARE\Wow6432Node\POSfor.NET";
    }
}
