// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// PosCommon, the base of every device class. It keeps the configuration properties that the host hands to a
// service object; GetConfigurationProperty reads them. A service object that another creates while the host
// creates it (a tracer's inner service) gets the same properties, as POS for .NET gives every PosCommon those
// of the logical device it was created for.

using System;
using System.Collections.Generic;

namespace Microsoft.PointOfService
{
    /// <summary>Members common to all UnifiedPOS device classes.</summary>
    public abstract class PosCommon
    {
        [ThreadStatic]
        private static IDictionary<string, string> t_objCreatingFor;
        private readonly Dictionary<string, string> m_objConfigurationProperties;

        protected PosCommon()
        {
            m_objConfigurationProperties = t_objCreatingFor != null
                ? new Dictionary<string, string>(t_objCreatingFor) : new Dictionary<string, string>();
        }

        /// <summary>
        /// Creates the service object of a class for a logical device: it, and every PosCommon its constructor
        /// creates, starts with the properties of the device's entry.
        /// </summary>
        public static PosCommon CreateInstance(Type type, IDictionary<string, string> configurationProperties)
        {
            t_objCreatingFor = configurationProperties;
            try
            {
                return (PosCommon)Activator.CreateInstance(type);
            }
            finally
            {
                t_objCreatingFor = null;
            }
        }

        /// <summary>
        /// The properties of the service object's configuration entry (name, value), handed in by the host
        /// when it creates the service object, or set before Open.
        /// </summary>
        public IDictionary<string, string> ConfigurationProperties
        {
            get { return m_objConfigurationProperties; }
        }

        /// <summary>Value of a configuration property, or null when the entry has none of that name.</summary>
        protected string GetConfigurationProperty(string propertyName)
        {
            string strValue;
            if (propertyName != null && m_objConfigurationProperties.TryGetValue(propertyName, out strValue))
            {
                return strValue;
            }
            return null;
        }

        public abstract bool CapCompareFirmwareVersion { get; }
        public abstract PowerReporting CapPowerReporting { get; }
        public abstract bool CapStatisticsReporting { get; }
        public abstract bool CapUpdateFirmware { get; }
        public abstract bool CapUpdateStatistics { get; }
        public abstract string CheckHealthText { get; }
        public abstract bool Claimed { get; }
        public abstract string DeviceDescription { get; }
        public abstract bool DeviceEnabled { get; set; }
        public abstract string DeviceName { get; }
        public abstract bool FreezeEvents { get; set; }
        public abstract PowerNotification PowerNotify { get; set; }
        public abstract PowerState PowerState { get; }
        public abstract string ServiceObjectDescription { get; }
        public abstract Version ServiceObjectVersion { get; }
        public abstract ControlState State { get; }
        public abstract event DirectIOEventHandler DirectIOEvent;
        public abstract event StatusUpdateEventHandler StatusUpdateEvent;
        public abstract string CheckHealth(HealthCheckLevel level);
        public abstract void Claim(int timeout);
        public abstract void Close();
        public abstract CompareFirmwareResult CompareFirmwareVersion(string firmwareFileName);
        public abstract DirectIOData DirectIO(int command, int data, object obj);
        public abstract void Open();
        public abstract void Release();
        public abstract void ResetStatistic(string statistic);
        public abstract void ResetStatistics(string[] statistics);
        public abstract void ResetStatistics(StatisticCategories statistics);
        public abstract void ResetStatistics();
        public abstract string RetrieveStatistic(string statistic);
        public abstract string RetrieveStatistics(string[] statistics);
        public abstract string RetrieveStatistics(StatisticCategories statistics);
        public abstract string RetrieveStatistics();
        public abstract void UpdateFirmware(string firmwareFileName);
        public abstract void UpdateStatistic(string name, object value);
        public abstract void UpdateStatistics(StatisticCategories statistics, object value);
        public abstract void UpdateStatistics(Statistic[] statistics);
    }
}
