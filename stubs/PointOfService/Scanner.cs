// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the bar code scanner device class, with the members that the service objects and tracers of this project override.

using System;

namespace Microsoft.PointOfService
{
    /// <summary>Base class of bar code scanner service objects.</summary>
    public abstract class Scanner : PosCommon
    {
        protected Scanner()
        {
        }

        public abstract bool AutoDisable { get; set; }
        public abstract int DataCount { get; }
        public abstract bool DataEventEnabled { get; set; }
        public abstract bool DecodeData { get; set; }
        public abstract byte[] ScanData { get; }
        public abstract byte[] ScanDataLabel { get; }
        public abstract BarCodeSymbology ScanDataType { get; }
        public abstract event DataEventHandler DataEvent;
        public abstract event DeviceErrorEventHandler ErrorEvent;
        public abstract void ClearInput();
        public abstract void ClearInputProperties();
    }
}
