// Namespaces that the printer command and image files name in usings but take no type from;
// declared here so those usings compile.
namespace com.privato.upos.pntr.if_stm
{
}

namespace com.privato.upos.pntr.log
{
}
