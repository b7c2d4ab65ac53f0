/*
 * BaseStateAnalyzer takes raw status values, and StateCallback is the object form of a listener.
 * Its one-argument UpdateState matches the UpdateState delegate, so a callback's method can be
 * wrapped as that delegate.
 */
namespace com.privato.upos.pntr.state
{
    public delegate void UpdateState(StateEvent objEvent);
    public interface BaseStateAnalyzer
    {
        void Analyze37Header(byte[] abyData);
        void AnalyzeASB(int iASB);
        void AnalyzeInkASB(int iInkASB);
        void AnalyzeExtASB(int iExtASB);
        void AnalyzePowerState(int iPower);
    }
    public interface StateCallback
    {
        void UpdateState(StateEvent objEvent);
        void UpdateState(StateEvent objEvent, int iNotifyType);
    }
}
