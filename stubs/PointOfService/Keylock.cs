// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the keylock device class, with the members that the service objects and tracers of this project override.

using System;

namespace Microsoft.PointOfService
{
    /// <summary>Base class of keylock service objects.</summary>
    public abstract class Keylock : PosCommon
    {
        protected Keylock()
        {
        }

        public abstract KeylockType CapKeylockType { get; }
        public abstract byte[] ElectronicKeyValue { get; }
        public abstract int KeyPosition { get; }
        public abstract int PositionCount { get; }
        public abstract void WaitForKeylockChange(int keyPosition, int timeout);
    }
}
