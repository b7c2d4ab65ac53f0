// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the common properties a service object describes itself with and whose state it keeps.

using System;

namespace Microsoft.PointOfService.BasicServiceObjects
{
    public class CommonProperties
    {
        public CommonProperties()
        {
            State = ControlState.Closed;
        }

        public string DeviceName { get; set; }
        public string DeviceDescription { get; set; }
        public string ServiceObjectDescription { get; set; }
        public Version ServiceObjectVersion { get; set; }
        public PowerReporting CapPowerReporting { get; set; }
        public bool CapCompareFirmwareVersion { get; set; }
        public bool CapUpdateFirmware { get; set; }
        public ControlState State { get; set; }
    }
}
