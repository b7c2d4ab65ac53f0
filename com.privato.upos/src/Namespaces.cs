// Namespaces that the core names in usings but takes no type from; declared here so those usings compile.
namespace com.privato.upos.msr.util
{
}

namespace com.privato.pos.admin
{
}

namespace com.privato.upos.io
{
}
