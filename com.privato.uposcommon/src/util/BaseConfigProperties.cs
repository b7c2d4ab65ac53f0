/*
 * Lookup contract that maps a property name to its string value.
 */
namespace com.privato.uposcommon.util
{
    public interface BaseConfigProperties
    {
        string GetPropertyValue(string strPropertyName);
    }
}
