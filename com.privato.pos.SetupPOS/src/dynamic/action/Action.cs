/*
 * Base for actions built from setup XML. The "type" attribute maps onEntry, onChange or onExit to
 * a constant, and the "id" attribute names the UI object that a subclass's Execute acts on. That
 * object is looked up through the IDManager of the UIParent added to the action.
 */
#region Imports
using System;
using com.privato.pos.SetupPOS.dynamic;
#endregion

namespace com.privato.pos.SetupPOS.dynamic.action
{
	internal abstract class Action : Element
	{
		#region Public constants
		internal const int ACTION_ON_ENTRY = 0;
		internal const int ACTION_ON_CHANGE = 1;
		internal const int ACTION_ON_EXIT = 2;
		#endregion

		#region Private variables
		/// <summary>
		/// Stays -1 until a "type" attribute is parsed.
		/// </summary>
		private int m_iType = -1;
		protected UIParent m_objUIParent = null;
		protected string m_strID = "";
		#endregion

		#region Util methods
		public abstract void Execute();

		public virtual int Type
		{
			get
			{
				return m_iType;
			}			
		}

		public virtual void Add(Element objNew)
		{
			if (objNew is UIParent)
			{
				m_objUIParent = (UIParent)objNew;
			}
		}
		
		/// <summary>
		/// An unknown type string throws; attribute names other than "type" and "id" are ignored
		/// here and left for subclasses.
		/// </summary>
		public virtual void SetAttributes(string strName, string strValue)
		{
			if (strName == "type")
			{
				switch(strValue)
				{
					case "onEntry": m_iType = ACTION_ON_ENTRY; break;
					case "onChange": m_iType = ACTION_ON_CHANGE; break;
					case "onExit": m_iType = ACTION_ON_EXIT; break;
					default:
						throw new com.privato.pos.SetupPOS.util.SetupPOSException(
							"Invalid action type found - " + strValue);
				}
			}
			else if (strName == "id")
			{
				m_strID = strValue;
			}
		}

		protected virtual UIParent UIParent
		{
			set
			{
				m_objUIParent = value;
			}
		}

		/// <summary>
		/// Throws if no UIParent has been added or set yet.
		/// </summary>
		protected virtual dynamic.ui.UIObject GetObject(string strID)
		{
			if (m_objUIParent == null)
			{
				throw new com.privato.pos.SetupPOS.util.SetupPOSException("UIParent is null.");
			}

			return m_objUIParent.IDManager.GetObject(strID);
		}

		public override string ToString()
		{
			string strType = "";

			switch(m_iType)
			{
				case ACTION_ON_ENTRY: strType = "onEntry"; break;
				case ACTION_ON_CHANGE: strType = "onChange"; break;
				case ACTION_ON_EXIT: strType = "onExit"; break;
				// An unset or unrecognized type is shown as -1.
				case -1: strType = Convert.ToString(-1); break;
				default: strType = Convert.ToString(-1); break;
			}

			return "Action(" + this.GetType().Name
				+ ", Type=" + strType
				+", ID="+m_strID
				+ ")";
		}
		#endregion
	}
}
