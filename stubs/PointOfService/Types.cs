// Stand-in for Microsoft POS for .NET (assembly Microsoft.PointOfService), which no package registry serves:
// the attribute that marks a service object, the device category names, and the small value classes of the API.

using System;

namespace Microsoft.PointOfService
{
    /// <summary>Marks a class as the service object of a device category; the host finds it by this attribute.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceObjectAttribute : Attribute
    {
        private readonly string m_strType;
        private readonly string m_strName;
        private readonly int m_iUposVersionMajor;
        private readonly int m_iUposVersionMinor;

        public ServiceObjectAttribute(string deviceType, string name, string description, int uposVersionMajor, int uposVersionMinor)
        {
            m_strType = deviceType;
            m_strName = name;
            m_iUposVersionMajor = uposVersionMajor;
            m_iUposVersionMinor = uposVersionMinor;
        }

        public string Type { get { return m_strType; } }
        public string Name { get { return m_strName; } }
        public int UposVersionMajor { get { return m_iUposVersionMajor; } }
        public int UposVersionMinor { get { return m_iUposVersionMinor; } }
    }

    /// <summary>Device category names, as written in ServiceObjectAttribute and the configuration.</summary>
    public static class DeviceType
    {
        public const string CashDrawer = "CashDrawer";
        public const string CheckScanner = "CheckScanner";
        public const string ElectronicJournal = "ElectronicJournal";
        public const string Keylock = "Keylock";
        public const string LineDisplay = "LineDisplay";
        public const string PosPrinter = "PosPrinter";
        public const string Scanner = "Scanner";
    }

    /// <summary>What DirectIO returns: the data and object the service handed back.</summary>
    public class DirectIOData
    {
        private readonly int m_iData;
        private readonly object m_objObject;

        public DirectIOData(int data, object obj)
        {
            m_iData = data;
            m_objObject = obj;
        }

        public int Data { get { return m_iData; } }
        public object Object { get { return m_objObject; } }
    }

    /// <summary>One statistic for UpdateStatistics: its name and new value.</summary>
    public class Statistic
    {
        private readonly string m_strName;
        private readonly object m_objValue;

        public Statistic(string name, object value)
        {
            m_strName = name;
            m_objValue = value;
        }

        public string Name { get { return m_strName; } }
        public object Value { get { return m_objValue; } }
    }

    /// <summary>A range of character codes, such as one entry of a line display's CustomGlyphList.</summary>
    public class RangeOfCharacters
    {
        private readonly char m_cFrom;
        private readonly char m_cTo;

        public RangeOfCharacters(char from, char to)
        {
            m_cFrom = from;
            m_cTo = to;
        }

        public char From { get { return m_cFrom; } }
        public char To { get { return m_cTo; } }
    }

    /// <summary>One screen mode of a line display (rows by columns).</summary>
    public class DisplayScreenMode
    {
        private readonly int m_iRows;
        private readonly int m_iColumns;

        public DisplayScreenMode(int rows, int columns)
        {
            m_iRows = rows;
            m_iColumns = columns;
        }

        public int Rows { get { return m_iRows; } }
        public int Columns { get { return m_iColumns; } }
    }

    /// <summary>Constants of the magnetic stripe reader; the code only names the type.</summary>
    public static class MagneticStripeReaderConstants
    {
    }
}
