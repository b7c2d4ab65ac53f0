using System;
using System.Collections;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS
{
	/// <summary>
	/// One device of the configuration XML: its properties by name, such as "ServiceObject.Type",
	/// "LogicalName.Name", "Device.HardwarePath" or a Property element's name.
	/// </summary>
	internal class Entry
	{
		internal delegate void EntryModifiedHandler(object objSender, string strProperty);

		/// <summary>
		/// Raised for every changed property of an entry whose Notify is on.
		/// </summary>
		internal static event EntryModifiedHandler EntryModified;

		/// <summary>
		/// Device categories that SetupPOS has a setup XML for.
		/// </summary>
		private static readonly string[] SUPPORTED_TYPES = {"PosPrinter", "CashDrawer", "ElectronicJournal", "LineDisplay", "Scanner", "CheckScanner"};

		/// <summary>
		/// Setup XML of the Add wizard, for an entry without a type, and of devices of other makers.
		/// </summary>
		private const string ADD_ENTRY_XML = "AddEntry.xml";
		private const string OTHER_XML = "Other.xml";

		private Hashtable m_objProperties = new Hashtable();
		private Hashtable m_objDefaults = new Hashtable();
		private bool m_bNotify = false;
		private bool m_bModified = false;

		/// <summary>
		/// Null means the property is absent; setting null removes it. Only a real change is
		/// reported.
		/// </summary>
		internal string this[string strName]
		{
			get
			{
				return (string) m_objProperties[strName];
			}
			set
			{
				if (value == (string) m_objProperties[strName])
				{
					return;
				}
				if (value == null)
				{
					m_objProperties.Remove(strName);
				}
				else
				{
					m_objProperties[strName] = value;
				}
				if (m_bNotify)
				{
					m_bModified = true;
					if (EntryModified != null)
					{
						EntryModified(this, strName);
					}
				}
			}
		}

		/// <summary>
		/// With bDefault, reads the value or, when absent, the default the setup XML gave it, and
		/// writes the default only.
		/// </summary>
		internal string this[string strName, bool bDefault]
		{
			get
			{
				string strValue = this[strName];
				if (strValue == null && bDefault)
				{
					strValue = (string) m_objDefaults[strName];
				}
				return strValue;
			}
			set
			{
				if (bDefault)
				{
					m_objDefaults[strName] = value;
				}
				else
				{
					this[strName] = value;
				}
			}
		}

		internal void ClearDefaultValues()
		{
			m_objDefaults.Clear();
		}

		/// <summary>
		/// A copy of the properties; the copy is not managed and does not notify.
		/// </summary>
		internal Entry Clone()
		{
			Entry objClone = new Entry();
			objClone.m_objProperties = (Hashtable) m_objProperties.Clone();
			objClone.m_objDefaults = (Hashtable) m_objDefaults.Clone();
			return objClone;
		}

		internal bool Notify
		{
			get { return m_bNotify; }
			set { m_bNotify = value; }
		}

		/// <summary>
		/// True once a property changed while Notify was on.
		/// </summary>
		internal bool Modified
		{
			get { return m_bModified; }
		}

		internal bool IsManaged
		{
			get
			{
				EntryManager objEntryManager = EntryManager.Instance;
				return objEntryManager != null && objEntryManager.IsManaged(this);
			}
		}

		internal bool IsSupportedDevice
		{
			get { return Array.IndexOf(SUPPORTED_TYPES, this[EntryManager.PROP_SERVICEOBJECT_TYPE]) >= 0; }
		}

		internal string[] AllProperties
		{
			get
			{
				string[] astrNames = new string[m_objProperties.Count];
				m_objProperties.Keys.CopyTo(astrNames, 0);
				return astrNames;
			}
		}

		/// <summary>
		/// Resource name of the setup XML for this entry, e.g.
		/// "SetupXML.SetupXML.PosPrinter.xml".
		/// </summary>
		internal string ResourceName
		{
			get
			{
				string strType = this[EntryManager.PROP_SERVICEOBJECT_TYPE];
				if (strType == null)
				{
					return Constants.FOLDER_SETUPXML + ADD_ENTRY_XML;
				}
				if (IsSupportedDevice)
				{
					return Constants.FOLDER_SETUPXML + strType + ".xml";
				}
				return Constants.FOLDER_SETUPXML + OTHER_XML;
			}
		}
	}
}
