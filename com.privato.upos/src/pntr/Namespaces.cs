// Namespaces that the CommonPrinterService files name in usings but take no type from; declared
// here so those usings compile.
namespace com.privato.thermalservice
{
}

namespace com.privato.uposcommon.exc
{
}

namespace com.privato.uposcommon.tb
{
}

namespace com.privato.uposcommon.codeconv.bitmapconv
{
}

namespace com.privato.upos.build
{
}

namespace com.privato.upos.cmd
{
}

namespace com.privato.upos.log
{
}

namespace com.privato.upos.ose
{
}

namespace com.privato.upos.msr.decode
{
}

namespace com.privato.upos.firm.util
{
}

namespace com.privato.upos.stat.wmi
{
}

namespace com.privato.upos.pntr.comm
{
}

namespace com.privato.upos.pntr.config
{
}

namespace com.privato.upos.pntr.health
{
}

namespace com.privato.upos.pntr.resp
{
}

namespace com.privato.upos.pntr.util
{
}

namespace com.privato.upos.pntr.cmd.toRoot
{
}

namespace Util
{
}
