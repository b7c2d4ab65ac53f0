// Namespaces that the services name in usings but take no type from; declared here so those usings compile.
namespace Opos.utility
{
}

namespace Opos.posprinter
{
}

namespace Opos.Shim.PosPrinter
{
}

namespace ShimBasic
{
}

namespace opos.UnifiedPOS.Constants
{
}

namespace Thermal.opos.tm.common
{
}

namespace Thermal.opos.tm.comm
{
}

namespace Thermal.opos.tm.admin
{
}
