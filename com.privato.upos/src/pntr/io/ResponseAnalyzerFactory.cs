/*
 * Keeps one shared response analyzer per port, with a count of opens. CreateInstance looks the
 * port up in a static table. On a miss it builds the named analyzer type by reflection, binds it
 * to the port and stores it with an open count of 1; on a hit it checks the type name and raises
 * the count. DeleteInstance lowers the count and, at zero, unbinds the analyzer and drops the
 * entry. Both methods are synchronized on the type, so their table access is serialized.
 */
using System;
using BasePortControl = com.privato.pos.comm.BasePortControl;
using ObjectHandle = System.Runtime.Remoting.ObjectHandle;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace com.privato.upos.pntr.io
{

    /// <summary>
    /// Factory class.<br>
    /// A factory of PrinterResponseAnalyzer is achieved.<br>
    /// A response analysis class for each printer port is held.
    /// </summary>
    public class ResponseAnalyzerFactory
    {
        //Instance
        private static System.Collections.Hashtable g_Hashtable;

        /// <summary> Constructor</summary>
        private ResponseAnalyzerFactory()
        {
        }
		
        /// <summary>
        /// One table is shared by every port; creating and deleting are synchronized.
        /// </summary>
        static ResponseAnalyzerFactory()
        {
            // The table is keyed by the port object itself, through its Equals and GetHashCode.
            g_Hashtable = new System.Collections.Hashtable(0);
            g_Hashtable = new System.Collections.Hashtable(0);
        }

        private ResponseAnalyzerFactory.PrinterResponseStruct GetResponseStruct()
        {
            // A factory instance is created here only to supply the nested struct's constructor
            // argument.
            return new ResponseAnalyzerFactory.PrinterResponseStruct(this);
        }

        /// <summary>
        /// Create an instance.
        /// </summary>
        /// <param name="port">Port control class</param>
        /// <param name="strClassName">Class name</param>
        /// <param name="strClassAssem">Assembly of class name</param>
        /// <returns>Response analysis interface.</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static BasePrinterResponseAnalyzer CreateInstance(BasePortControl port, System.String strClassName, System.String strClassAssem)
        {

            BasePrinterResponseAnalyzer printerResponseAnalyzer = null;

            ResponseAnalyzerFactory.PrinterResponseStruct printerResponseStruct = null;

            // A null port yields null and leaves the table untouched.
            if (port == null)
            {
                return null;
            }

            try
            {
                // Hashtable returns null for a missing key, so null here means the port has no
                // analyzer yet.
                printerResponseStruct = (ResponseAnalyzerFactory.PrinterResponseStruct) g_Hashtable[port];
            }
            catch (System.Exception e)
            {
            }

            if (printerResponseStruct == null)
            {
                try
                {
                    // With no assembly name, the type is found through Type.GetType. The loop only
                    // requires at least one public constructor to exist; it then always invokes
                    // the parameterless one.
                    if (strClassAssem == null || strClassAssem.Equals(""))
                    {
                        System.Type objClass = System.Type.GetType(strClassName);

                        ConstructorInfo[] constructors = objClass.GetConstructors();

                        Type[] types = new Type[0];
                        for (int i = 0; i < constructors.Length; i++)
                        {
                            // This is the construcor
                            ParameterInfo[] param = constructors[i].GetParameters();

                            printerResponseAnalyzer = (BasePrinterResponseAnalyzer) objClass.GetConstructor(types).Invoke(new Object[0]);
                            break;
                        }
                    }
                    else
                    {
                        ObjectHandle handle = null;

                        // With an assembly name, Activator.CreateInstance loads the type from that
                        // assembly, and the instance is obtained by unwrapping the returned
                        // handle.
                        handle = (ObjectHandle) (System.Activator.CreateInstance(strClassAssem, strClassName));

                        System.Object wrapper = handle.Unwrap();

                        printerResponseAnalyzer = (BasePrinterResponseAnalyzer) wrapper;
                    }

                    // Any failure up to the table insert, such as an unknown type, no
                    // parameterless constructor or a failed cast, returns null and adds no entry.
                    printerResponseAnalyzer.SetBasePortControl(port);

                    printerResponseStruct = new ResponseAnalyzerFactory().GetResponseStruct();

                    printerResponseStruct.SetObject(printerResponseAnalyzer);
                    printerResponseStruct.IncrementOpenCounter();

                    g_Hashtable.Add(port, printerResponseStruct);
                }
                catch (System.Exception e)
                {
                    return null;
                }
            }
            else
            {
                printerResponseAnalyzer = printerResponseStruct.GetObject();

                System.String strObjClassName;

                strObjClassName = printerResponseAnalyzer.GetType().FullName;
                // The name is compared with FullName, so a later open must pass the
                // namespace-qualified name. A mismatch returns null without counting the open.
                if (!strObjClassName.Equals(strClassName))
                {
                    return null;
                }

                // For example, two opens on one port give a count of 2. The first DeleteInstance
                // leaves 1 and keeps the analyzer; the second reaches 0 and removes it.
                printerResponseStruct.IncrementOpenCounter();
            }
            return printerResponseAnalyzer;
        }

        /// <summary>
        /// Delete an instance.
        /// </summary>
        /// <param name="port">Port control class.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void DeleteInstance(BasePortControl port)
        {

            BasePrinterResponseAnalyzer printerResponseAnalyzer = null;
            ResponseAnalyzerFactory.PrinterResponseStruct structValue = null;

            if (port == null)
            {
                return ;
            }

            try
            {
                structValue = (ResponseAnalyzerFactory.PrinterResponseStruct) g_Hashtable[port];
            }
            catch (System.Exception e)
            {
            }

            if (structValue != null)
            {
                (structValue).DecrementOpenCounter();

                // At zero opens the analyzer is unbound from the port and the entry is removed, so
                // the next CreateInstance for this port builds a new analyzer.
                if ((structValue).IsOpenCounterEmpty())
                {
                    printerResponseAnalyzer = (structValue).GetObject();
                    printerResponseAnalyzer.SetBasePortControl(null);
                    (structValue).SetObject(null);
                    g_Hashtable.Remove(port);
                }
            }
        }
        /// <summary>
        /// Table entry that pairs an analyzer with the number of outstanding opens on its port.
        /// </summary>
        private class PrinterResponseStruct
        {
            private int m_iOpenCounter;
            private BasePrinterResponseAnalyzer m_Object;

            /// <summary>
            /// Set by the constructor and returned by GetEnclosing_Instance; none of the counting
            /// depends on it.
            /// </summary>
            private ResponseAnalyzerFactory enclosingInstance;

            public PrinterResponseStruct(ResponseAnalyzerFactory enclosingInstance)
            {
                this.enclosingInstance = enclosingInstance;
            }
            public virtual bool IsOpenCounterEmpty()
            {
                return (m_iOpenCounter == 0);
            }

            public virtual BasePrinterResponseAnalyzer GetObject()
            {
                return m_Object;
            }

            public virtual void SetObject(BasePrinterResponseAnalyzer obj)
            {
                m_Object = obj;
            }

            public ResponseAnalyzerFactory GetEnclosing_Instance()
            {
                return enclosingInstance;
            }

            public virtual void IncrementOpenCounter()
            {
                m_iOpenCounter++;
            }

            public virtual void DecrementOpenCounter()
            {
                m_iOpenCounter--;

                // The count is clamped at zero, so an extra DeleteInstance cannot drive it
                // negative, and IsOpenCounterEmpty then reports true.
                if (m_iOpenCounter < 0)
                {
                    m_iOpenCounter = 0;
                }
            }
        }
    }
}
