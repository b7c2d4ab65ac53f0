// The namespace com.privato.upos.trace.common is named by a using in keylock/CommonKeylockTraceService.cs;
// no type is taken from it.
namespace com.privato.upos.trace.common
{
}
