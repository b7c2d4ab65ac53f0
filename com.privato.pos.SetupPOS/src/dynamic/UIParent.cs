/*
 * Holds a tree of dynamic UI objects under one root, together with the Entry that supplies and
 * stores their property values and an IDManager that maps string IDs to UIObjects. Children are
 * registered through Add. Unload tears them down one by one, collects every SetupPOSException into
 * a single message, clears the IDManager, and only then throws. FirePageEvent and
 * FireValidationEvent raise static events, so handlers see events from every UIParent instance and
 * tell them apart by the source argument. IDManager keeps a Hashtable keyed by ID, so lookups by
 * object are linear scans over its values.
 */
using System;
using System.Collections;
using System.Text;

using com.privato.pos.SetupPOS.util;

using com.privato.pos.SetupPOS.@dynamic.ui;
using com.privato.pos.SetupPOS.@dynamic.events;


namespace com.privato.pos.SetupPOS.@dynamic
{
	/// <summary>Class to load all the UIObjects into memory.</summary>
	internal class UIParent: Element
	{
		/// <summary>
		/// Top-level children in insertion order. Add only lets UIObjects in, but the Children
		/// setter replaces the whole list without any check.
		/// </summary>
		private ArrayList m_listOfChildren = new ArrayList();

		/// <summary>
		/// Property store read and written through its indexer by GetProperty, GetDefaultProperty
		/// and SetProperty.
		/// </summary>
		private Entry m_objEntry;
		/// <summary>
		/// Created in the constructor, so each UIParent has its own ID registry for the objects
		/// under it.
		/// </summary>
		private IDManager m_objIDManager;
		
		//General events
		internal delegate void PageEventHandler(object objSource, PageEventArgs objPageEventArgs);
		/// <summary>This event will fire when a page is loaded or unloaded.  For now this event will only be fired for the tab view.</summary>
		internal static event PageEventHandler PageEvent;

		/// <summary>
		/// Events are static, so one subscription receives notifications from all UIParent
		/// instances.
		/// </summary>
		internal delegate void EntryValidationHandler(object objSource, EntryValidationArgs objEntryValidationArgs);
		/// <summary>This event will fire when a entry is set to invalid(usually from initialization and we allow cancel).</summary>
		internal static event EntryValidationHandler EntryValidateEvent;

		internal ArrayList Children
		{
			get
			{
				return m_listOfChildren;
			}
			set
			{
				m_listOfChildren = value;
			}
		}

		internal IDManager IDManager
		{
			get{return m_objIDManager;}
		}

		internal Entry Entry
		{
			get{return m_objEntry;}
		}

		internal UIParent(Entry objEntry)
		{
			m_objIDManager = new IDManager();
			m_objEntry = objEntry;
		}

		public void SetAttributes(string strName, string strValue)
		{
			//Don't do anything!
		}

		public void Add(Element objNew)
		{
			// Any element that is not a UIObject is dropped silently. Contains compares with
			// Equals, so adding the same object twice keeps a single entry.
			if((objNew is UIObject) && (!m_listOfChildren.Contains(objNew)))
			{
				m_listOfChildren.Add(objNew);
			}
		}

		internal void Unload()
		{
            Log.Info("Starting to unload all the UIPages.");

			bool bThrownException = false;
			
			StringBuilder exceptionMessage = new StringBuilder("Unloading of UIObjects threw the following error message(s) -");

			// Always unloads and then removes index 0, so a failing child is still taken out of
			// the list and the loop goes on. Only SetupPOSException is caught: any other exception
			// leaves the loop with the remaining children still in the list.
			while(m_listOfChildren.Count > 0)
			{
				try
				{
					((UIObject)m_listOfChildren[0]).Unload();
				}
				catch(SetupPOSException spe)
				{
					bThrownException = true;
					// Exception.ToString adds the exception type and stack trace, not just the
					// message.
					exceptionMessage.Append(" {" + spe.ToString() + "}");
				}

				m_listOfChildren.RemoveAt(0);
			}

			m_listOfChildren.Clear();

			if(!m_objIDManager.Empty)
			{
				Log.Warn("IDManager is not empty!!!");
				// The Empty setter ignores the value it is given; any assignment clears the map.
				m_objIDManager.Empty = true;
			}

			if(bThrownException == true)
			{
				// Thrown only after the child list and the IDManager have been emptied, so the
				// parent is left empty whether or not a child failed.
				throw new SetupPOSException(exceptionMessage.ToString());
			}

			Log.Info("All dynamic UI objects unloaded.");
		}
        
		internal string GetProperty(string strName)
		{
			return m_objEntry[strName];
		}

        internal string GetDefaultProperty(string strName)
        {
            // Uses the Entry's two-argument indexer with true, not the one-argument form that
            // GetProperty uses.
            return m_objEntry[strName, true];
        }
		internal void SetProperty(string strName, string strValue)
		{
			m_objEntry[strName] = strValue;
		}

		internal void FirePageEvent(int iType, int iIndex)
		{
			PageEventArgs e = new PageEventArgs(iType);
			e.UIParent = this;
			e.Index = iIndex;
			// A handler must be subscribed before this runs: with no subscribers the event field
			// is null and the call throws NullReferenceException.
			PageEvent(this, e);
		}

		internal void FireValidationEvent(int iType, string strMessage)
		{
			EntryValidationArgs e = new EntryValidationArgs(iType);
			e.Message = strMessage;
			// Also needs a subscriber. An iType other than the two EntryValidationArgs constants
			// throws in the args constructor before the event is raised.
			EntryValidateEvent(this, e);
		}

        internal void ClearDefaultValues()
        {
            try
            {
                m_objEntry.ClearDefaultValues();
            }
            catch (Exception e)
            {
                // Any failure while clearing defaults is logged and swallowed, so callers never
                // see it.
                Log.Error(e);
            }
        }
	}

    /// <summary>
    /// Two-way registry between string IDs (the Hashtable keys) and UIObjects (the values). Add
    /// keeps both sides unique.
    /// </summary>
    internal class IDManager
    {
        private IDictionary m_objHashMap = null;

        internal IDManager()
        {
            m_objHashMap = new Hashtable();
        }

        internal bool Empty
        {
            set { m_objHashMap.Clear(); }
            get { return m_objHashMap.Count == 0; }
        }

        internal string GetID(UIObject objUIObject)
        {
            // Linear scan by Equals. It returns the object's own ID property, not the key it was
            // stored under.
            foreach (Object value in m_objHashMap.Values)
            {
                if (value.Equals(objUIObject))
                {
                    return ((UIObject)value).ID;
                }
            }
            throw new SetupPOSException("The ID does not exist for the UIObject - " + objUIObject.ToString());
        }

        internal UIObject GetObject(string strID)
        {
            if (m_objHashMap.Contains(strID))
            {
                return (UIObject)m_objHashMap[strID];
            }
            else
                throw new SetupPOSException("The UIObject does not exist for the ID - " + strID);
        }

        internal ArrayList GetObjectsFromXMLItem(string strXMLItem)
        {
            ArrayList objArr = new ArrayList();
            // The foreach casts every value to UIObject. An empty list comes back when nothing
            // matches strXMLItem.
            foreach (UIObject value in m_objHashMap.Values)
            {
                if (value.XMLItem.Equals(strXMLItem))
                {
                    objArr.Add(value);
                }
            }
            return objArr;
        }

        override public string ToString()
        {

            // No newline follows the header. For example, two entries a and b give "IDManager(Size
            // = 2)Name = a, Value = …\nName = b, Value = …\n---IDManager---".
            StringBuilder strBuild = new StringBuilder("IDManager(Size = " + m_objHashMap.Count + ")");

            foreach (string strKey in m_objHashMap.Keys)
            {
                strBuild.Append("Name = " + strKey + ", Value = " + m_objHashMap[strKey] + "\n");
            }

            strBuild.Append("---IDManager---");

            return strBuild.ToString();
        }

        internal void Add(string strID, UIObject objUIObject)
        {
            // The ID is checked before the object. Because Hashtable rejects a null key, a null
            // strID throws ArgumentNullException here rather than this message.
            if (Contains(strID))
            {
                throw new SetupPOSException("The ID already exists or not valid - " + strID);
            }

            if (Contains(objUIObject))
            {
                throw new SetupPOSException("The UIObject already exists - " + objUIObject.ToString());
            }

            m_objHashMap[strID] = objUIObject;
        }

        internal bool Contains(String strID)
        {
            return m_objHashMap.Contains(strID);
        }

        internal bool Contains(UIObject objUIObject)
        {
            foreach (Object value in m_objHashMap.Values)
            {
                if (value.Equals(objUIObject))
                {
                    return true;
                }
            }
            return false;
        }

        internal void RemoveID(string strID)
        {
            // Explicit null check, so a null key produces a SetupPOSException and not the
            // Hashtable's ArgumentNullException.
            if (strID == null)
            {
                throw new SetupPOSException("strID == null");
            }

            if (m_objHashMap.Contains(strID))
            {
                m_objHashMap.Remove(strID);
            }
            else
                throw new SetupPOSException("The ID does not exist.");
        }

        internal void RemoveObject(UIObject objUIObject)
        {
            if (objUIObject == null)
            {
                throw new SetupPOSException("objUIObject == null");
            }

            // Throws first if the object is not registered. The removal then works only when the
            // object's ID property equals the key it was added under; otherwise the lookup misses
            // and the else branch throws.
            string strID = GetID(objUIObject);

            if (Contains(strID))
            {
                m_objHashMap.Remove(strID);
            }
            else
                throw new SetupPOSException("The UIObject does not exist.");
        }

        internal int Size
        {
            get { return m_objHashMap.Count; }
        }
    }
}
