using System;
using System.Collections;
using opos.logger;
using opos.process;
namespace com.privato.pos.comm {
	/// <summary>
	/// This represents the port control object that defines a process for the communication port and the 
	/// communication process with the printer device. Port control functoins depend on initialized instance
	/// of the port I/O class, for which ports the control object obtained.
	/// </summary>
	public sealed class PortControlFactory {

		/// <summary>Port control object cash table</summary>
		private static ArrayList g_vPortControl     = new ArrayList(0);

		/// <summary>Lock object</summary>
		private static object g_objPortLockObject = new object();

		/// <summary>
		/// Each factory instance exists only to create one fresh cache item.
		/// </summary>
		private PortControlItem m_objInstance = null;
	
		/// <summary>
		/// Creates the port control object.
		/// </summary>
		private PortControlFactory() {
			m_objInstance = new PortControlItem();
		}

		private PortControlItem GetPortControlItem() {
			return m_objInstance;
		}
		
		/// <summary>
		/// This generates the common control object and returns it.
		/// The common control object is generated for the port IO object, which was specified as a class argument.
		/// One port I/O object is shared with the plural control object as an instance.
		/// </summary>
		/// <param name="portInitStruct">the initialization structure for the port control object. </param>
		/// <returns>null if the argument is incorrect</returns>
		public static BasePortControl CreateInstance(PortInitStruct portInitStruct) {
			int             i            = 0;
			int             iSize        = 0;
			PortControlItem objPortItem  = null;
			PortControl     portControl = null;
			PortInitStruct  tempPortInitStruct = null;

			if (portInitStruct == null) {
				return null;
			}

			// The lock covers both the lookup and the count change, so two callers with equal
			// structures cannot create two controllers.
			lock (g_objPortLockObject) {
				if (g_vPortControl == null) {
					g_vPortControl = new ArrayList(0);
				}

				iSize = g_vPortControl.Count;
				for (i = 0; i < iSize; i++) {
					objPortItem      = (PortControlItem) g_vPortControl[i];
					tempPortInitStruct = objPortItem.GetPortInitStruct();
					// Matching uses Equals on the initialization structure. Each match adds one
					// user and returns the shared controller.
					if (tempPortInitStruct.Equals(portInitStruct)) {
						objPortItem.SetInstanceCount(objPortItem.GetInstanceCount() + 1);
						return objPortItem.GetPortControl();
					}
				}

				portControl = new PortControl();
				objPortItem = new PortControlFactory().GetPortControlItem();
				// If InitPort fails, null is returned and nothing is cached, so a later call will
				// try again.
				try {
					portControl.InitPort(portInitStruct);
				}catch(CommControlException) {
					return null;
				}
				objPortItem.SetPortControl(portControl);
				objPortItem.SetPortInitStruct(portInitStruct);
				objPortItem.SetInstanceCount(objPortItem.GetInstanceCount() + 1);
				g_vPortControl.Add(objPortItem);
				g_vPortControl.TrimToSize();
			}
			return portControl;
		}

		/// <summary>
		/// Deletes the port control object
		/// Argument is compared as the index to change the architecture of initialization in the future and the same parameter regardless of the order of.
		/// </summary>
		/// <param name="portInitStruct">the initialization structure for the port control object</param>
		public static void DeleteInstance(PortInitStruct portInitStruct) {
			int             i            = 0;
			int             iSize        = 0;
			PortControlItem objPortItem  = null;
			PortInitStruct  tempPortInitStruct = null;

			if (portInitStruct == null) {
				return;
			}

			// The same lock as CreateInstance keeps the count and the list consistent.
			lock (g_objPortLockObject) {
				if (g_vPortControl == null) {
					return;
				}

				iSize = g_vPortControl.Count;
				for (i = 0; i < iSize; i++) {
					objPortItem      = (PortControlItem) g_vPortControl[i];
					tempPortInitStruct = objPortItem.GetPortInitStruct();
					// Each call removes one user. At zero, the port is terminated and the entry is
					// removed. Errors from TermPort are ignored so that the entry is still
					// removed. An unknown structure changes nothing.
					if (tempPortInitStruct.Equals(portInitStruct)) {
						objPortItem.SetInstanceCount(objPortItem.GetInstanceCount() - 1);
						if (objPortItem.GetInstanceCount() == 0) {
							try {
								objPortItem.GetPortControl().TermPort();
							}catch(CommControlException) {
							}
							objPortItem.SetPortControl(null);
							objPortItem.SetPortInitStruct(null);
							g_vPortControl.RemoveAt(i);
							g_vPortControl.TrimToSize();
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Cache entry holding a port control object, its initialization structure and its instance count.
		/// </summary>
		private class PortControlItem {

			/// <summary>Initialization structure of the port control object</summary>
			private PortInitStruct m_objPortInitStruct = null;

			/// <summary>Port control object</summary>
			private PortControl    m_objPortControl    = null;

			/// <summary>Number of users of the port control object</summary>
			private int            m_iInstanceCounter  = 0;

			public PortControlItem() {
			}

			protected internal virtual PortInitStruct GetPortInitStruct() {
				return m_objPortInitStruct;
			}

			protected internal virtual void SetPortInitStruct(PortInitStruct portInitStruct) {
				m_objPortInitStruct = portInitStruct;
			}

			protected internal virtual PortControl GetPortControl() {
				return m_objPortControl;
			}

			protected internal virtual void SetPortControl(PortControl portControl) {
				m_objPortControl = portControl;
			}

			protected internal virtual int GetInstanceCount() {
				return m_iInstanceCounter;
			}

			protected internal virtual void SetInstanceCount(int iInstanceCounter) {
				m_iInstanceCounter = iInstanceCounter;
			}
		}
	}
}
