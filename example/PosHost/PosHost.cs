/*
 * Main turns the logical name into a service object and then runs each remaining argument as one
 * command. Create finds the logical name in the POS for .NET configuration file, and
 * CreateServiceObject searches the assemblies of the registered folder for the matching class.
 * AttachEvents routes every event of that object to PrintEvent before any command runs. Run
 * decides whether a command is a lifecycle word, a property set, a sleep, a property read or a
 * method call, and Convert builds typed values from the text. Show formats each result and event
 * value, and a failing command is reported without stopping the ones after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Threading;
using System.Xml;
using Microsoft.PointOfService;
using Microsoft.Win32;

namespace PosHost
{
    /// <summary>
    /// Does the host's part for one logical device: reads the POS for .NET configuration XML that SetupPOS edits,
    /// loads the service assemblies from the folder that ControlAssemblies\Thermal1SOs names, creates the class
    /// whose [ServiceObject] matches the entry, hands it the entry's properties, runs the commands and prints
    /// their results and the events.
    /// Usage: PosHost LogicalName command...   where a command is
    ///   open | claim | enable | disable | release | close | sleep:ms
    ///   Name             read a property, or call a method without arguments
    ///   Name=value       set a property
    ///   Name:a,b,...     call a method with arguments (enums by name or number, arrays with '|',
    ///                    an object argument 0x1B40... as the bytes 1B 40 ...)
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// ReadRegistry tries the Wow6432Node key first and this key second.
        /// </summary>
        private const string POS_KEY = "SOFTWARE\\POSfor.NET";
        private const string POS_KEY_WOW6432NODE = "SOFTWARE\\Wow6432Node\\POSfor.NET";

        /// <summary>
        /// The exit code is 2 without arguments, 1 if creation fails or any command threw, and 0
        /// otherwise.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: PosHost LogicalName [open|claim|enable|Name|Name=value|Name:a,b ...]");
                return 2;
            }
            PosCommon objDevice;
            try
            {
                objDevice = Create(args[0]);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                return 1;
            }
            // Handlers are attached before the first command, so events raised by open and later
            // commands are printed.
            AttachEvents(objDevice);
            int iResult = 0;
            for (int i = 1; i < args.Length; i++)
            {
                try
                {
                    object objResult = Run(objDevice, args[i]);
                    Console.WriteLine(args[i] + " -> " + Show(objResult));
                }
                catch (Exception e)
                {
                    // Methods and property setters called through reflection wrap the service's
                    // exception in TargetInvocationException, so the inner exception is reported
                    // instead.
                    Exception objCause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    PosControlException pce = objCause as PosControlException;
                    // The error code is printed both as its enum name and as its number.
                    Console.WriteLine(args[i] + " -> " + (pce != null
                        ? "PosControlException " + pce.ErrorCode + " (" + (int)pce.ErrorCode + "), extended " + pce.ErrorCodeExtended + ": " + pce.Message
                        : objCause.GetType().Name + ": " + objCause.Message));
                    iResult = 1;
                }
            }
            Thread.Sleep(200);  // let the last events arrive
            return iResult;
        }

        /// <summary>Finds the entry of the logical device and creates its service object.</summary>
        public static PosCommon Create(string strLogicalName)
        {
            XmlDocument objConfig = new XmlDocument();
            // The Configuration registry value is the path of the configuration XML, which
            // XmlDocument.Load reads.
            objConfig.Load(ReadRegistry("", "Configuration"));
            foreach (XmlElement objDevice in objConfig.SelectNodes("/PointOfServiceConfig/ServiceObject/Device"))
            {
                // The first Device entry with a LogicalName child of this name is used, and its
                // parent ServiceObject element supplies Type and Name.
                if (objDevice.SelectSingleNode("LogicalName[@Name='" + strLogicalName + "']") == null)
                {
                    continue;
                }
                XmlElement objSO = (XmlElement)objDevice.ParentNode;
                Dictionary<string, string> objProperties = new Dictionary<string, string>();
                // This is set before the entry's properties, so a Property named LogicalName in
                // the entry replaces it.
                objProperties["LogicalName"] = strLogicalName;
                foreach (XmlElement objProperty in objDevice.SelectNodes("Property"))
                {
                    objProperties[objProperty.GetAttribute("Name")] = objProperty.GetAttribute("Value");
                }
                return CreateServiceObject(objSO.GetAttribute("Type"), objSO.GetAttribute("Name"), objProperties);
            }
            throw new ArgumentException("no logical device " + strLogicalName);
        }

        private static PosCommon CreateServiceObject(string strType, string strName, IDictionary<string, string> objProperties)
        {
            // Backslashes become the platform separator, so a Windows-style folder path also
            // resolves where the separator is '/'.
            string strFolder = ReadRegistry("\\ControlAssemblies", "Thermal1SOs").Replace('\\', Path.DirectorySeparatorChar);
            foreach (string strFile in Directory.GetFiles(strFolder, "*.dll"))
            {
                Type[] aobjTypes;
                try
                {
                    aobjTypes = Assembly.LoadFrom(strFile).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    aobjTypes = e.Types;
                }
                catch (BadImageFormatException)
                {
                    continue;  // a native module
                }
                foreach (Type objType in aobjTypes)
                {
                    if (objType == null) continue;
                    foreach (ServiceObjectAttribute objAttribute in objType.GetCustomAttributes(typeof(ServiceObjectAttribute), false))
                    {
                        // Both strings must match exactly, case included, and the first match in
                        // file and type order is created.
                        if (objAttribute.Type == strType && objAttribute.Name == strName)
                        {
                            return PosCommon.CreateInstance(objType, objProperties);
                        }
                    }
                }
            }
            throw new ArgumentException("no service object " + strType + " \"" + strName + "\" in " + strFolder);
        }

        private static string ReadRegistry(string strSubKey, string strValue)
        {
            // A key that exists but lacks the value falls through to the next key, and only when
            // neither has it does the lookup fail.
            foreach (string strKey in new string[] { POS_KEY_WOW6432NODE, POS_KEY })
            {
                using (RegistryKey objKey = Registry.LocalMachine.OpenSubKey(strKey + strSubKey))
                {
                    if (objKey != null && objKey.GetValue(strValue) != null)
                    {
                        return (string)objKey.GetValue(strValue);
                    }
                }
            }
            throw new ArgumentException("POS for .NET registry value " + strSubKey + "\\" + strValue + " is missing");
        }

        /// <summary>Prints every event the service object raises.</summary>
        private static void AttachEvents(PosCommon objDevice)
        {
            // PrintEvent is private and static, hence these flags; each event's delegate type must
            // accept (object, an EventArgs subclass) for CreateDelegate to bind it.
            MethodInfo objPrint = typeof(Program).GetMethod("PrintEvent", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (EventInfo objEvent in objDevice.GetType().GetEvents())
            {
                objEvent.AddEventHandler(objDevice, Delegate.CreateDelegate(objEvent.EventHandlerType, objPrint));
            }
        }

        private static void PrintEvent(object sender, EventArgs e)
        {
            ArrayList astrValues = new ArrayList();
            foreach (PropertyInfo objProperty in e.GetType().GetProperties())
            {
                // Every public property of the event arguments is printed through Show, e.g.
                // "Status=..." for a status update.
                astrValues.Add(objProperty.Name + "=" + Show(objProperty.GetValue(e, null)));
            }
            Console.WriteLine("event " + e.GetType().Name + ": " + string.Join(", ", (string[])astrValues.ToArray(typeof(string))));
        }

        /// <summary>Runs one command on the service object and returns its result.</summary>
        public static object Run(PosCommon objDevice, string strCommand)
        {
            // The lifecycle words are matched case-insensitively; claim waits up to 1000 ms, and
            // these return null, which Show prints as "ok".
            switch (strCommand.ToLowerInvariant())
            {
                case "open": objDevice.Open(); return null;
                case "claim": objDevice.Claim(1000); return null;
                case "enable": objDevice.DeviceEnabled = true; return null;
                case "disable": objDevice.DeviceEnabled = false; return null;
                case "release": objDevice.Release(); return null;
                case "close": objDevice.Close(); return null;
            }
            Type objType = objDevice.GetType();
            int iEquals = strCommand.IndexOf('=');
            int iColon = strCommand.IndexOf(':');
            // An '=' counts only if it comes before any ':'. "CharacterSet=997" sets a property,
            // while "PrintNormal:2,a=b" calls a method. After setting, the property is read back
            // so the printed value is what the service holds.
            if (iEquals > 0 && (iColon < 0 || iEquals < iColon))
            {
                PropertyInfo objProperty = FindProperty(objType, strCommand.Substring(0, iEquals));
                objProperty.SetValue(objDevice, Convert(strCommand.Substring(iEquals + 1), objProperty.PropertyType), null);
                return objProperty.GetValue(objDevice, null);
            }
            string strName = iColon > 0 ? strCommand.Substring(0, iColon) : strCommand;
            string[] astrArgs = iColon > 0 ? strCommand.Substring(iColon + 1).Split(',') : new string[0];
            if (strName.Equals("sleep", StringComparison.OrdinalIgnoreCase))
            {
                Thread.Sleep(int.Parse(astrArgs[0]));
                return null;
            }
            // A bare name reads a property when one exists, and otherwise falls through to a
            // method without arguments; a name with ':' always calls a method.
            if (iColon < 0 && FindProperty(objType, strName, false) != null)
            {
                return FindProperty(objType, strName).GetValue(objDevice, null);
            }
            foreach (MethodInfo objMethod in objType.GetMethods())
            {
                ParameterInfo[] aobjParams = objMethod.GetParameters();
                // a last argument of type string or object takes the rest, commas and all
                bool bRest = aobjParams.Length > 0 && aobjParams.Length < astrArgs.Length
                    && (aobjParams[aobjParams.Length - 1].ParameterType == typeof(string) || aobjParams[aobjParams.Length - 1].ParameterType == typeof(object));
                // Methods are tried in GetMethods order; a method with more parameters than
                // arguments given never matches.
                if (objMethod.Name.Equals(strName, StringComparison.OrdinalIgnoreCase) && (aobjParams.Length == astrArgs.Length || bRest))
                {
                    object[] aobjArgs = new object[aobjParams.Length];
                    try
                    {
                        for (int i = 0; i < aobjArgs.Length; i++)
                        {
                            // Join rebuilds the tail from index i, restoring the commas that Split
                            // removed.
                            string strArg = (bRest && i == aobjArgs.Length - 1) ? string.Join(",", astrArgs, i, astrArgs.Length - i) : astrArgs[i];
                            aobjArgs[i] = Convert(strArg, aobjParams[i].ParameterType);
                        }
                    }
                    catch (FormatException)
                    {
                        // Only a FormatException moves on to the next candidate; other conversion
                        // errors, such as overflow, end the command.
                        continue;  // another overload
                    }
                    return objMethod.Invoke(objDevice, aobjArgs);
                }
            }
            // This is reached when no name matched or every matching overload rejected the
            // arguments.
            throw new ArgumentException("no property or method " + strCommand);
        }

        private static PropertyInfo FindProperty(Type objType, string strName, bool bRequired = true)
        {
            foreach (PropertyInfo objProperty in objType.GetProperties())
            {
                // Names match case-insensitively, and indexers are skipped because they cannot be
                // read without an index.
                if (objProperty.Name.Equals(strName, StringComparison.OrdinalIgnoreCase) && objProperty.GetIndexParameters().Length == 0)
                {
                    return objProperty;
                }
            }
            if (bRequired)
            {
                throw new ArgumentException("no property " + strName);
            }
            return null;
        }

        private static object Convert(string strValue, Type objType)
        {
            if (objType == typeof(string)) return strValue;
            if (objType == typeof(object) && strValue.StartsWith("0x")) return SoapHexBinary.Parse(strValue.Substring(2)).Value;
            if (objType.IsArray)
            {
                // An empty value gives an empty array rather than one empty item; elements convert
                // recursively, so "1|2|3" for int[] gives {1, 2, 3}.
                string[] astrItems = strValue.Length == 0 ? new string[0] : strValue.Split('|');
                Array objArray = Array.CreateInstance(objType.GetElementType(), astrItems.Length);
                for (int i = 0; i < astrItems.Length; i++)
                {
                    objArray.SetValue(Convert(astrItems[i], objType.GetElementType()), i);
                }
                return objArray;
            }
            if (objType.IsEnum)
            {
                int iValue;
                // A number becomes the enum value directly, defined or not; a name is parsed
                // case-insensitively.
                if (int.TryParse(strValue, out iValue)) return Enum.ToObject(objType, iValue);
                try
                {
                    return Enum.Parse(objType, strValue, true);
                }
                catch (ArgumentException)
                {
                    // A FormatException here lets Run try another overload.
                    throw new FormatException(strValue);
                }
            }
            // Invariant culture makes "1.5" parse with a decimal point whatever the machine's
            // locale.
            return System.Convert.ChangeType(strValue, objType, CultureInfo.InvariantCulture);
        }

        private static string Show(object objValue)
        {
            // Null covers void methods and the lifecycle commands, but a property whose value is
            // null also prints "ok".
            if (objValue == null) return "ok";
            if (objValue is string) return "\"" + objValue + "\"";
            if (objValue is Array && !(objValue is byte[]))
            {
                ArrayList astrItems = new ArrayList();
                foreach (object objItem in (Array)objValue) astrItems.Add(Show(objItem));
                return "[" + string.Join(", ", (string[])astrItems.ToArray(typeof(string))) + "]";
            }
            if (objValue is byte[]) return BitConverter.ToString((byte[])objValue);
            if (objValue is System.Drawing.Bitmap)
            {
                System.Drawing.Bitmap objBitmap = (System.Drawing.Bitmap)objValue;
                return "Bitmap " + objBitmap.Width + "x" + objBitmap.Height + " " + objBitmap.PixelFormat;
            }
            // The Object part goes through Show again, so a byte array inside it also prints as
            // hex.
            if (objValue is DirectIOData) return "DirectIOData(Data=" + ((DirectIOData)objValue).Data + ", Object=" + Show(((DirectIOData)objValue).Object) + ")";
            return objValue.ToString();
        }
    }
}
