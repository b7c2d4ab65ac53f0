/*
 * Iterator returns the non-generic IEnumerator, so elements arrive as object and must be cast.
 * CloneObject returns the interface type.
 */
namespace com.privato.upos.scan.decode
{
    public interface BaseSymbologyInfo
    {
        void Add(string strSymbologyID, int iType);
        System.Collections.IEnumerator Iterator();
        BaseSymbologyInfo CloneObject();
    }
}
