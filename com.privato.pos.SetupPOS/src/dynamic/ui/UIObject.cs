using System.Collections;

using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic.action;
using com.privato.pos.SetupPOS.@dynamic.data;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// Base of the widgets of a setup XML. Attributes: "id" registers the object in the
	/// IDManager, "xmlItem" names the entry property it edits, "default" gives the value used
	/// while the entry lacks that property. Children: label, tooltip and the actions run on
	/// entry, on change and on exit.
	/// </summary>
	internal abstract class UIObject : Element
	{
		protected string m_strID = "";
		protected string m_strXMLItem = "";
		protected string m_strDefault = null;
		protected ArrayList m_listOfChildren = new ArrayList();
		protected ArrayList m_listOfActions = new ArrayList();
		protected LayoutManager m_objParentLayoutManager = null;
		protected DataLabel m_objDataLabel = null;
		protected DataToolTip m_objDataToolTip = null;
		protected bool m_bHidden = false;
		internal UIParent m_objUIParent = null;

		internal string ID
		{
			get { return m_strID; }
		}

		internal string XMLItem
		{
			get { return m_strXMLItem; }
		}

		internal string Label
		{
			get { return (m_objDataLabel == null) ? "" : m_objDataLabel.Value; }
		}

		internal IDManager IDManager
		{
			get { return m_objUIParent.IDManager; }
		}

		/// <summary>
		/// True while the widget is on a page and not hidden.
		/// </summary>
		internal virtual bool Modifiable
		{
			get { return (m_objParentLayoutManager != null) && !m_bHidden; }
		}

		/// <summary>
		/// The UIParent comes first from the parser, so the id is registered once all attributes
		/// are known.
		/// </summary>
		public virtual void Add(Element objNew)
		{
			if (objNew is UIParent)
			{
				m_objUIParent = (UIParent) objNew;
				if (m_strID.Length > 0)
				{
					IDManager.Add(m_strID, this);
				}
				if ((m_strDefault != null) && (m_strXMLItem.Length > 0))
				{
					m_objUIParent.Entry[m_strXMLItem, true] = m_strDefault;
				}
			}
			else if (objNew is DataLabel)
			{
				m_objDataLabel = DataLabel.Prefer(m_objDataLabel, (DataLabel) objNew);
			}
			else if (objNew is DataToolTip)
			{
				m_objDataToolTip = (DataToolTip) objNew;
			}
			else if (objNew is Action)
			{
				m_listOfActions.Add(objNew);
			}
		}

		public virtual void SetAttributes(string strName, string strValue)
		{
			switch (strName)
			{
				case "id": m_strID = strValue; break;
				case "xmlItem": m_strXMLItem = strValue; break;
				case "default": m_strDefault = strValue; break;
			}
		}

		/// <summary>
		/// A missing property gets its default, then the widget shows the entry and the entry
		/// actions run.
		/// </summary>
		public virtual void Initialize()
		{
			if ((m_strDefault != null) && (m_strXMLItem.Length > 0) && (GetProperty() == null))
			{
				SetProperty(m_strDefault);
			}
			Refresh();
			OnEntry();
		}

		public virtual void Refresh()
		{
		}

		public virtual void Show(LayoutManager objLayoutManager)
		{
			m_objParentLayoutManager = objLayoutManager;
		}

		public virtual void Show()
		{
			NotSupported("Show");
		}

		public virtual void Hide()
		{
			NotSupported("Hide");
		}

		public virtual void Enable()
		{
			NotSupported("Enable");
		}

		public virtual void Disable()
		{
			NotSupported("Disable");
		}

		public virtual void Check()
		{
			NotSupported("Check");
		}

		public virtual void Uncheck()
		{
			NotSupported("Uncheck");
		}

		public virtual void Select(string strValue)
		{
			NotSupported("Select");
		}

		public virtual void Set(string strValue)
		{
			NotSupported("Set");
		}

		public virtual void Empty()
		{
			NotSupported("Empty");
		}

		public virtual void Remove(string strValue)
		{
			NotSupported("Remove");
		}

		/// <summary>
		/// Removes the id; subclasses also remove their widgets.
		/// </summary>
		public virtual void Unload()
		{
			if (m_strID.Length > 0)
			{
				IDManager.RemoveID(m_strID);
			}
		}

		/// <summary>
		/// The entry's value of xmlItem, null when absent.
		/// </summary>
		internal string GetProperty()
		{
			if (m_strXMLItem.Length == 0)
			{
				return null;
			}
			return m_objUIParent.GetProperty(m_strXMLItem);
		}

		internal void SetProperty(string strValue)
		{
			if (m_strXMLItem.Length > 0)
			{
				m_objUIParent.SetProperty(m_strXMLItem, strValue);
			}
		}

		internal void OnEntry()
		{
			Execute(m_listOfActions, Action.ACTION_ON_ENTRY);
		}

		internal void OnChange()
		{
			Execute(m_listOfActions, Action.ACTION_ON_CHANGE);
		}

		internal void OnExit()
		{
			Execute(m_listOfActions, Action.ACTION_ON_EXIT);
		}

		/// <summary>
		/// Runs the actions of one timing in document order; a failing action is logged and the
		/// others still run. Also runs the actions of a choice's items.
		/// </summary>
		internal static void Execute(ArrayList listActions, int iType)
		{
			foreach (Action objAction in listActions)
			{
				if (objAction.Type == iType)
				{
					try
					{
						objAction.Execute();
					}
					catch (SetupPOSException e)
					{
						Log.Error(e);
					}
				}
			}
		}

		private void NotSupported(string strMethod)
		{
			Log.Warn(strMethod + " not supported by " + this);
		}

		public override string ToString()
		{
			return "UIObject(" + GetType().Name + ", ID=" + m_strID + ", XMLItem=" + m_strXMLItem + ")";
		}
	}
}
