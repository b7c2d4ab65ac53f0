using System;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.@dynamic.events
{
	/// <summary>
	/// Carries the page event type, the tab index and the firing UIParent.
	/// </summary>
	internal class PageEventArgs : EventArgs
	{
		/// <summary>Will be sent when a page is loaded.</summary>
		internal const int EVENT_PAGE_LOAD = 0;
		/// <summary>Will be sent when a page is unloaded.</summary>
		internal const int EVENT_PAGE_UNLOAD = 1;

		private int m_iType = -1;
		/// <summary>Only for methods that need refresh like tab maintanance.</summary>
		private int m_iIndex;
		/// <summary>Pointer to the UIParent that is attempting to fire this event.</summary>
		private UIParent m_objUIParent;

		/// <summary>Type of event being sent.  Valid types are EVENT_PAGE_LOAD and EVENT_PAGE_UNLOAD.  Any other types will cause an exception to be thrown.</summary>
		internal virtual int Type
		{
			get
			{
				return m_iType;
			}
			set
			{
				if(value != EVENT_PAGE_LOAD && value != EVENT_PAGE_UNLOAD)
				{
					throw new SetupPOSException("Type not supported - " + value);
				}
				m_iType = value;
			}
		}

		/// <summary>Only for methods that need refresh like tab maintanance.</summary>
		internal virtual int Index
		{
			get{return m_iIndex;}
			set{m_iIndex = value;}
		}

		/// <summary>Pointer to the UIParent that is attempting to fire this event.</summary>
		internal virtual UIParent UIParent
		{
			get{return m_objUIParent;}
			set{m_objUIParent = value;}
		}

		/// <summary>
		/// Goes through the Type setter, so an unsupported type throws at construction.
		/// </summary>
		internal PageEventArgs(int iType)
		{
			Type = iType;
		}
	}
}
