// CommonPrinterService.Helpers.cs names this namespace in a using and takes no type from it.
namespace com.privato.upos.pntr.prop.Validator
{
}
