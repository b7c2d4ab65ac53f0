/*
 * Single-method contract for objects whose ReadData call performs a read.
 */
namespace com.privato.uposcommon.hook
{
    public interface BaseNativeAccess
    {
        void ReadData();
    }
}
