// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the cash drawer device class, with the members that the service objects and tracers of this project override.

using System;

namespace Microsoft.PointOfService
{
    /// <summary>Base class of cash drawer service objects.</summary>
    public abstract class CashDrawer : PosCommon
    {
        protected CashDrawer()
        {
        }

        public abstract bool CapStatus { get; }
        public abstract bool CapStatusMultiDrawerDetect { get; }
        public abstract bool DrawerOpened { get; }
        public abstract void OpenDrawer();
        public abstract void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay);
    }
}
