/*
 * Holds string keys for the trace enable, file name and maximum size settings, plus a three-part
 * version number.
 */
using Microsoft.PointOfService;

namespace com.privato.upos.trace {
    public abstract class TraceConst {
        public const string TRACE_KEY_ENABLE = "Upos.tracing";
        public const string TRACE_KEY_FILE_NAME = "Upos.trace.file";
        public const string TRACE_KEY_FILE_SIZE = "Upos.trace.max.size";

        /// <summary>
        /// Major and minor match the 1, 11 in the cash drawer ServiceObject attribute.
        /// </summary>
        public const int TRACE_OPOS_NET_MAJOR_VERSION = 1;
        public const int TRACE_OPOS_NET_MINOR_VERSION = 11;
        public const int TRACE_OPOS_NET_MICRO_VERSION = 1;
    }
}
