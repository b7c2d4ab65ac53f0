/*
 * Formats one-line trace records for calls, property reads and writes, returns, events and
 * exceptions of a POS for .NET service, and hands each record to a TraceService for writing.
 * Tracing is on only while m_objTrace is non-null. StartTrace with bTraceEnable true creates it,
 * EndTrace clears it, and every writer method returns early without it. Each record begins with
 * the timestamp and device prefix from CreateGeneralInformation, so InitializeDeviceInformation
 * should run first or the prefix shows empty names. Argument values are rendered by the recursive
 * CreateObjectString, and event arguments by CreateEventString. The class can also load a service
 * class by name from an assembly in the parent directory.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using Microsoft.PointOfService;
using System.Drawing.Imaging;

namespace com.privato.upos.trace
{
    public class CommonTraceServiceHelper
    {
        /// <summary>
        /// Stored by subclasses or callers; none of the methods shown read this field.
        /// </summary>
        protected PosCommon m_objService;
        /// <summary>
        /// Null means tracing is off; the logging methods test this field, not m_bTraceEnable.
        /// </summary>
        protected TraceService m_objTrace;
        protected string m_strDeviceCategory;
        protected string m_strDeviceName;
        protected string m_strLogicalName;
        protected string m_strTraceFile;
        protected int m_iMaxFileSize;
        protected bool m_bTraceEnable;
        
        public CommonTraceServiceHelper()
        {
        }

        /// <summary>
        /// Uses a fixed assembly name; the two-argument overload adds the ".dll" extension when it
        /// is missing.
        /// </summary>
        public virtual Object CreateServiceInstance(string strClassName)
        {
            return CreateServiceInstance("Thermal.opos.tm.service", strClassName);
        }

        /// <summary>
        /// Resolves the target assembly one directory above the folder holding this executing
        /// assembly. For example, if this assembly sits in root/bin, the name "A.B" resolves to
        /// root/A.B.dll. Assembly.LoadFrom throws if the file is missing, and CreateInstance
        /// returns null if no type has that full name.
        /// </summary>
        public virtual Object CreateServiceInstance(string strAssemblyName, string strClassName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            string executingAsmFullPath = asm.Location;
            FileInfo executingAsmInfo = new FileInfo(executingAsmFullPath);

            string executingAsmParentDir = executingAsmInfo.Directory.Parent.FullName;

            string targetAsmFullPath = null;

            targetAsmFullPath = Path.Combine(executingAsmParentDir, strAssemblyName);

            // The comparison ignores case because the extension is uppercased first. "X.DLL" and
            // "X.dll" are kept as they are, while "A.B" has the extension ".B", which does not
            // match, so ".dll" is appended.
            if (string.Compare(".DLL", Path.GetExtension(targetAsmFullPath).ToUpper()) != 0)
            {
                targetAsmFullPath += ".dll";
            }

            asm = Assembly.LoadFrom(targetAsmFullPath);

            return asm.CreateInstance(strClassName);
        }

        public virtual void InitializeDeviceInformation(
            string strDeviceCategory,
            string strDeviceName,
            string strLogicalName)
        {
            m_strDeviceCategory = strDeviceCategory;
            m_strDeviceName = strDeviceName;
            m_strLogicalName = strLogicalName;
        }

        /// <summary>
        /// All three settings are stored even when tracing is disabled, but a trace object is
        /// created only when bTraceEnable is true.
        /// </summary>
        public virtual void StartTrace(
            bool bTraceEnable,
            string strFileName,
            int iMaxFileSize)
        {
            m_bTraceEnable = bTraceEnable;
            m_strTraceFile = strFileName;
            m_iMaxFileSize = iMaxFileSize;

            if (!m_bTraceEnable) return;

            m_objTrace = TraceService.CreateTraceService(m_strTraceFile, m_iMaxFileSize); 
        }

        /// <summary>
        /// Clearing the field makes IsTraceMode return false and turns every logging method into a
        /// no-op. A second call does nothing.
        /// </summary>
        public virtual void EndTrace()
        {
            if (m_objTrace != null)
            {
                m_objTrace.EndTrace();
                m_objTrace = null;
            }
        }

        public virtual bool IsTraceMode()
        {
            return (m_objTrace != null) ? true : false;
        }

        /// <summary>
        /// With no arguments the record ends in "(  )", because an empty string fills the "( {0} )"
        /// slot.
        /// </summary>
        public virtual void CallMethod(
            long lIndex, 
            string strMethodName)
        {
            CallMethod(lIndex, strMethodName, new Object[]{});

        }
        public virtual void CallMethod(
            long lIndex,
            string strMethodName,
            params Object[] aobjParams)
        {
            // Returning before any formatting means disabled tracing costs only this null check.
            if (m_objTrace == null) return;

            StringBuilder sb = new StringBuilder();
            string strParamString = "";

            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("CallMethod[{0}] - {1}"
                                , lIndex
                                , strMethodName);

            // A params array passed explicitly as null also yields empty parentheses, while a null
            // element is rendered as "null". For example, arguments ("a", 5, null) give (
            // "a",5,null ).
            if (aobjParams != null)
            {
                string[] paramStrings = new String[aobjParams.Length];
                for (int i = 0; i < aobjParams.Length; i++)
                {
                    paramStrings[i] = CreateObjectString(aobjParams[i]);
                }
                strParamString = String.Join(",", paramStrings);
            }
            sb.AppendFormat("( {0} )", strParamString);

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        /// <summary>
        /// Formats exactly like CallMethod but uses the CallEnd label.
        /// </summary>
        public virtual void CallEndMethod(
            long lIndex,
            string strMethodName,
            params Object[] aobjParams)
        {
            if (m_objTrace == null) return;

            StringBuilder sb = new StringBuilder();
            string strParamString = "";

            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("CallEnd[{0}] - {1}"
                                , lIndex
                                , strMethodName);
            if (aobjParams != null)
            {
                string[] paramStrings = new String[aobjParams.Length];
                for (int i = 0; i < aobjParams.Length; i++)
                {
                    paramStrings[i] = CreateObjectString(aobjParams[i]);
                }
                strParamString = String.Join(",", paramStrings);
            }
            sb.AppendFormat("( {0} )", strParamString);

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        /// <summary>
        /// Only the property name is logged, because the value read is not passed in.
        /// </summary>
        public virtual void CallGetProperty(
            long lIndex,
            string strPropertyName)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("GetProperty[{0}] - {1}"
                                , lIndex
                                , strPropertyName);

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        /// <summary>
        /// The value follows the name after one space. For example, a bool true gives
        /// "SetProperty[2] - DeviceEnabled True", because bool is a primitive type.
        /// </summary>
        public virtual void CallSetProperty(
            long lIndex,
            string strPropertyName, Object objSetValue)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("SetProperty[{0}] - {1} "
                                , lIndex
                                , strPropertyName);
            sb.Append(CreateObjectString(objSetValue));

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        /// <summary>
        /// Shares the CallEnd label with CallEndMethod. Callers pass bReturnValue false to omit the
        /// Return part, for example for a function with no result.
        /// </summary>
        public virtual void ReturnFunction(
            long lIndex,
            string strFunctionName,
            bool bReturnValue,
            Object objReturnValue)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("CallEnd[{0}] - {1}"
                                , lIndex
                                , strFunctionName);

            if (bReturnValue)
            {
                sb.AppendFormat(" Return: {0}", CreateObjectString(objReturnValue));
            }

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        /// <summary>
        /// Unlike EndEvent, this method does not test objEvent for null before formatting it.
        /// </summary>
        public virtual void FireEvent(
            long lIndex,
            string strEventName,
            EventArgs objEvent)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("FireEvent[{0}] - {1}"
                                , lIndex
                                , strEventName);

            sb.Append(CreateEventString(objEvent));

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        public virtual void EndEvent(
            long lIndex,
            string strEventName,
            EventArgs objEvent)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            sb.AppendFormat("EndEvent[{0}] - {1}"
                                , lIndex
                                , strEventName);
            // A null event here logs only the label and name.
            if (objEvent != null)
            {
                sb.Append(CreateEventString(objEvent));
            }

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        // 例外の詳細ログ
        public virtual void ThrowException(
            long lIndex,
            Exception ex)
        {
            if (m_objTrace == null) return;
            StringBuilder sb = new StringBuilder();
            sb.Append(CreateGeneralInformation());
            // ex must be non-null, because its Message is read here before the loop.
            sb.AppendFormat("Error[{0}] - {1}\r\n"
                                , lIndex
                                , ex.Message);

            // 例外オブジェクト
            Exception curEx = ex;
            // Walks the whole InnerException chain. Each exception gets its type name, message,
            // target method and stack trace, with a separator line before each inner exception.
            do {
                sb.AppendFormat("{0}\r\n", curEx.GetType().FullName);

                if (curEx is PosControlException)
                {
                    PosControlException pose = (PosControlException)curEx;
                    // ErrorCode is printed both as its enum name and as its numeric value.
                    sb.AppendFormat(
                        "  ErrorCode : {0} ({1})\r\n" + 
                        "  ErrorCodeExtended : {2}\r\n",
                        pose.ErrorCode,
                        (int)pose.ErrorCode,
                        pose.ErrorCodeExtended);
                }

                sb.AppendFormat("  Message : {0}\r\n", curEx.Message);
                sb.AppendFormat("  Target : {0}\r\n", curEx.TargetSite);
                sb.Append("## StackTrace ##\r\n");
                sb.Append(curEx.StackTrace);
                sb.Append("\r\n");
                
                curEx = curEx.InnerException;
                if (curEx != null)
                {
                    sb.Append("---------InnerException-----------\r\n");
                }
            }
            while (curEx != null);

            // 出力
            m_objTrace.WriteTraceFile(sb.ToString());
        }

        protected virtual string CreateGeneralInformation()
        {
           StringBuilder sb = new StringBuilder();

            DateTime time = DateTime.Now;   
            // Produces a prefix such as "<short date> <long time>.007 | ", where the millisecond
            // value 7 is padded to three digits. Date and time use the current culture's formats.
            sb.AppendFormat("{0} {1}.{2:000} | "
                          , time.ToShortDateString()
                          , time.ToLongTimeString()
                          , time.Millisecond);
            // The logical name and category appear empty if InitializeDeviceInformation has not
            // been called, because string.Format renders null as an empty string.
            sb.AppendFormat("{0}({1}):"
                          , m_strLogicalName
                          , m_strDeviceCategory);

            return sb.ToString();
        }

        /// <summary>
        /// The order of the type checks matters. string is tested first so it is quoted, and byte[]
        /// is tested before the general Array case so that bytes print in hex. Nested values such
        /// as array elements, Statistic.Value and DirectIOData.Object are rendered by recursion.
        /// </summary>
        protected virtual string CreateObjectString(Object objTarget)
        {
            string retString = null;
            if (objTarget == null)
            {
                return "null";
            }

            if (objTarget is string)
            {
                retString = string.Format("\"{0}\"", objTarget.ToString());
            }
            else if (objTarget is Enum)
            {
                retString = string.Format("{0}", objTarget.ToString());
            }
            else if (objTarget is System.Byte[])
            {
                System.Byte[] array = ((System.Byte[])objTarget);
                string[] hexDataStrs = new String[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits, so {1, 255} renders as
                    // [0x01,0xFF].
                    hexDataStrs[i] = string.Format("0x{0}", array[i].ToString("X2"));
                }

                retString = string.Format("[{0}]", String.Join(",", hexDataStrs));
            }
            else if (objTarget is System.Array)
            {
                System.Array array = ((System.Array)objTarget);
                // Only one-dimensional arrays are expanded element by element; arrays with more
                // dimensions fall back to ToString.
                if (array.Rank == 1)
                {
                    string[] objectStrs = new String[array.Length];
                    for (int i = 0; i < array.Length; i++)
                    {
                        objectStrs[i] = CreateObjectString(array.GetValue(i));
                    }
                    retString = string.Format("[{0}]", String.Join(",", objectStrs));
                }
                else
                {
                    retString = objTarget.ToString();
                }
            }
            else
            {
                if (objTarget is System.Drawing.Bitmap)
                {
                    System.Drawing.Bitmap img = (System.Drawing.Bitmap)objTarget;
                    System.Drawing.Imaging.ImageFormat format = img.RawFormat;
                    // The output shows the bitmap's ToString text plus its pixel dimensions; the
                    // pixel data is not written.
                    retString = string.Format("{0}(Width={1},Height={2})"
                                            , objTarget.ToString()
                                            , img.Width
                                            , img.Height);
                }
                else if (objTarget is Statistic)
                {
                    Statistic statistic = (Statistic)objTarget;
                    retString = string.Format("{0}(Name={1}, Value={2})"
                                            , objTarget.ToString()
                                            , statistic.Name
                                            , CreateObjectString(statistic.Value));
                }
                else if (objTarget is DirectIOData)
                {
                    DirectIOData data = (DirectIOData)objTarget;
                    retString = string.Format("{0}(Data={1}, Object={2})"
                                            , objTarget.ToString()
                                            , data.Data
                                            , CreateObjectString(data.Object));
                }
                else
                {
                    Type type = objTarget.GetType();
                    // Primitive values print bare, for example int 5 gives "5". Other types are
                    // wrapped with their type name, for example decimal 1.5 gives
                    // "System.Decimal(1.5)", because decimal is not a primitive type.
                    if (type.IsPrimitive)
                    {
                        retString = objTarget.ToString();
                    }
                    else
                    {
                        retString = String.Format("{0}({1})"
                                     , type.ToString()
                                     , objTarget.ToString());
                    }
                }
            }
            return retString;
        }

        /// <summary>
        /// Recognises five event argument types and formats their key fields in parentheses; any
        /// other type falls back to ToString.
        /// </summary>
        protected virtual string CreateEventString(EventArgs objEvent)
        {
            string retString = null;
            if (objEvent is StatusUpdateEventArgs)
            {
                StatusUpdateEventArgs su =
                (StatusUpdateEventArgs)objEvent;
                retString = string.Format("(Status = {0})" 
                                       , su.Status);
            }
            else if (objEvent is DataEventArgs)
            {
                DataEventArgs de = (DataEventArgs)objEvent;
                // Only the Status of a data event is logged, not its payload.
                retString = string.Format("(Status = {0})"
                                       , de.Status);
            }
            else if (objEvent is DeviceErrorEventArgs)
            {
                DeviceErrorEventArgs de = (DeviceErrorEventArgs)objEvent;
                retString = string.Format(
                    "(ErrorCode = {0}" +
                    ",ErrorCodeExtended = {1}" +
                    ",ErrorLocus = {2}" +
                    ",ErrorResponse = {3})"
                    , de.ErrorCode
                    , de.ErrorCodeExtended
                    , de.ErrorLocus
                    , de.ErrorResponse);
            }
            else if (objEvent is OutputCompleteEventArgs)
            {
                OutputCompleteEventArgs oe =
                    (OutputCompleteEventArgs)objEvent;
                retString = string.Format("(OutputId = {0})"
                                         , oe.OutputId);
            }
            else if (objEvent is DirectIOEventArgs)
            {
                DirectIOEventArgs de =
                    (DirectIOEventArgs)objEvent;
                retString = string.Format("(Data = {0},Object = {1})"
                                          , de.Data
                                          , CreateObjectString(de.Object));
            }
            else
            {
                retString = objEvent.ToString();
            }

            return retString;
        }

        /// <summary>
        /// Maps the six standard formats to short names by comparing with ImageFormat.Equals. Null
        /// and any other format return "unknown format".
        /// </summary>
        protected virtual string CreateImageFormatString(ImageFormat objFormat)
        {
            string ret = "unknown format";
            if (objFormat == null) return ret;

            if (ImageFormat.Tiff.Equals(objFormat))
            {
                ret = "Tiff";
            }
            else if (ImageFormat.Bmp.Equals(objFormat))
            {
                ret = "Bmp";
            }
            else if (ImageFormat.Jpeg.Equals(objFormat))
            {
                ret = "Jpeg";
            }
            else if (ImageFormat.Gif.Equals(objFormat))
            {
                ret = "Gif";
            }
            else if (ImageFormat.Png.Equals(objFormat))
            {
                ret = "Png";
            }
            else if (ImageFormat.Wmf.Equals(objFormat))
            {
                ret = "Wmf";
            }

            return ret;
        } // CreateImageFormatString
    } // class CommonTraceServiceHelper
} // namespace com.privato.upos.trace
