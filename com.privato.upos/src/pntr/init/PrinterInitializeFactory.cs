using System;
using System.Collections;
using System.Runtime.Remoting;
using com.privato.pos.comm;

namespace com.privato.upos.pntr.init
{
	/// <summary>
	/// Hands out the printer initialization of a port: the services that share a port (the
	/// printer, its drawer, its display) share one, counted by its users. The class is the one the
	/// device-information file names (PrinterInitialize/PrinterInitialization and its assembly).
	/// </summary>
	public class PrinterInitializeFactory
	{
		/// <summary>Port to its entry (initialization and users).</summary>
		private static Hashtable g_mapInstances = new Hashtable();

		private class InitEntry
		{
			public BasePrinterInitialization m_objInit;
			public int m_iOpenCounter;
		}

		private PrinterInitializeFactory()
		{
		}

		/// <summary>
		/// The initialization of a port; a second user of the port must name the same class.
		/// </summary>
		/// <param name="port">Port of the printer</param>
		/// <param name="strClassName">Full name of the class</param>
		/// <param name="strClassAssem">Assembly of the class, empty for a class of this assembly</param>
		/// <returns>The initialization, or null when it cannot be created.</returns>
		public static BasePrinterInitialization CreateInstance(BasePortControl port, string strClassName, string strClassAssem)
		{
			if (port == null)
			{
				return null;
			}
			lock (g_mapInstances)
			{
				InitEntry objItem = (InitEntry)g_mapInstances[port];
				if (objItem != null)
				{
					if (!objItem.m_objInit.GetType().FullName.Equals(strClassName))
					{
						return null;
					}
					objItem.m_iOpenCounter++;
					return objItem.m_objInit;
				}
				BasePrinterInitialization objInit;
				try
				{
					if (strClassAssem == null || strClassAssem.Length == 0)
					{
						objInit = (BasePrinterInitialization)Activator.CreateInstance(Type.GetType(strClassName, true));
					}
					else
					{
						ObjectHandle objHandle = Activator.CreateInstance(strClassAssem, strClassName);
						objInit = (BasePrinterInitialization)objHandle.Unwrap();
					}
					objInit.SetPortControl(port);
				}
				catch (Exception)
				{
					return null;
				}
				objItem = new InitEntry();
				objItem.m_objInit = objInit;
				objItem.m_iOpenCounter = 1;
				g_mapInstances[port] = objItem;
				return objInit;
			}
		}

		/// <summary>
		/// A user of the port gives the initialization back; the last one closes it.
		/// </summary>
		public static void DeleteInstance(BasePortControl port)
		{
			if (port == null)
			{
				return;
			}
			lock (g_mapInstances)
			{
				InitEntry objItem = (InitEntry)g_mapInstances[port];
				if (objItem != null && --objItem.m_iOpenCounter <= 0)
				{
					g_mapInstances.Remove(port);
					objItem.m_objInit.Close();
				}
			}
		}
	}
}
