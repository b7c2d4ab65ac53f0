using System;
using System.Collections;
using com.privato.uposcommon.util;

namespace com.privato.upos.pntr.state
{
	/// <summary>
	/// Hands out the printer state of a physical printer: the services of one printer (the
	/// printer, its drawer, its display) share one PrinterState, counted by its users.
	/// </summary>
	/// <remarks>
	/// A printer is known by the entry's PhysicalPrinterName, PortName and PortType
	/// (InitStructCreator.CreateDeviceInfoStruct); an entry without them gets a state of its own.
	/// The PrinterState section of the printer's device-information file, when one was read,
	/// is handed to the state (BaseConfirmState.Initialize).
	/// </remarks>
	public class PrinterStateFactory
	{
		/// <summary>DeviceInfoStruct of a printer to its entry (state and users).</summary>
		private static Hashtable g_mapStates = new Hashtable();

		private class StateEntry
		{
			public BaseConfirmState m_objState;
			public int m_iOpenCounter;
		}

		private PrinterStateFactory()
		{
		}

		/// <summary>
		/// The state of the printer that an entry names.
		/// </summary>
		/// <param name="objEntry">Configuration entry of the service</param>
		/// <param name="strDeviceName">Name of the printer in the device-information file</param>
		/// <returns>The state, or null when the entry is null.</returns>
		public static BaseConfirmState CreateInstance(UPOSEntry objEntry, string strDeviceName)
		{
			if (objEntry == null)
			{
				return null;
			}
			DeviceInfoStruct objKey = InitStructCreator.CreateDeviceInfoStruct(objEntry);
			lock (g_mapStates)
			{
				StateEntry objItem = (objKey == null) ? null : (StateEntry)g_mapStates[objKey];
				if (objItem == null)
				{
					objItem = new StateEntry();
					PrinterStateClassNameStruct objNames = InitStructCreator.CreateClassNameStruct(strDeviceName);
					// the main state class the file names (StateMain), PrinterState by default
					objItem.m_objState = (objNames == null || objNames.GetMainClassName().Length == 0) ? new PrinterState()
						: (BaseConfirmState)Activator.CreateInstance(Type.GetType(objNames.GetMainClassName(), true));
					if (objNames != null)
					{
						objItem.m_objState.Initialize(objNames);
					}
					if (objKey != null)
					{
						g_mapStates[objKey] = objItem;
					}
				}
				objItem.m_iOpenCounter++;
				return objItem.m_objState;
			}
		}

		/// <summary>
		/// A user gives the state back; the last one drops it.
		/// </summary>
		public static void DeleteInstance(BaseConfirmState objState)
		{
			lock (g_mapStates)
			{
				foreach (DictionaryEntry objPair in g_mapStates)
				{
					StateEntry objItem = (StateEntry)objPair.Value;
					if (objItem.m_objState == objState)
					{
						if (--objItem.m_iOpenCounter <= 0)
						{
							g_mapStates.Remove(objPair.Key);
						}
						return;
					}
				}
			}
		}
	}
}
