using System.Collections;

using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic.data;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// A drop-down list of items. Selecting an item writes its value to the entry, runs the
	/// exit actions of the old item, the change actions and the entry actions of the new item.
	/// </summary>
	internal class UIChoice : UIObject
	{
		private ArrayList m_listItems = new ArrayList();
		private Item m_objSelectedItem = null;
		private CommonChoice m_objChoice = null;

		public UIChoice()
		{
		}

		/// <summary>
		/// Items may come while parsing or later from actions and handlers; an item the list
		/// refuses (no label, or a device category without actions) is not kept.
		/// </summary>
		public override void Add(Element objNew)
		{
			base.Add(objNew);
			if (objNew is Item)
			{
				if ((m_objChoice == null) || (m_objChoice.Add((Item) objNew) != -1))
				{
					m_listItems.Add(objNew);
				}
			}
		}

		public override void Show(LayoutManager objLayoutManager)
		{
			m_objParentLayoutManager = objLayoutManager;
			m_objChoice = new DropDown(this, m_objDataLabel, m_objDataToolTip, objLayoutManager);
			foreach (Item objItem in new ArrayList(m_listItems))
			{
				if (m_objChoice.Add(objItem) == -1)
				{
					m_listItems.Remove(objItem);
				}
			}
			if (m_objSelectedItem != null)
			{
				m_objChoice.Select(m_objSelectedItem);
			}
		}

		/// <summary>
		/// Selects the item of the entry's value, or of its default.
		/// </summary>
		public override void Refresh()
		{
			if (m_strXMLItem.Length == 0)
			{
				return;
			}
			string strValue = m_objUIParent.GetDefaultProperty(m_strXMLItem);
			if (strValue != null)
			{
				Select(strValue);
			}
		}

		public override void Select(string strValue)
		{
			Item objItem = FindItem(strValue);
			if (objItem == null)
			{
				Log.Warn("No item " + strValue + " in " + this);
				return;
			}
			if (objItem == m_objSelectedItem)
			{
				return;
			}
			Item objOldItem = m_objSelectedItem;
			m_objSelectedItem = objItem;
			if (m_objChoice != null)
			{
				m_objChoice.Select(objItem);
			}
			if (objOldItem != null)
			{
				objOldItem.OnExit();
			}
			SetProperty(strValue);
			OnChange();
			objItem.OnEntry();
		}

		internal Item GetSelectedItem()
		{
			if (m_objSelectedItem == null)
			{
				throw new SetupPOSException("No item selected in " + this);
			}
			return m_objSelectedItem;
		}

		internal ArrayList GetListofItems()
		{
			return m_listItems;
		}

		public override void Remove(string strValue)
		{
			Item objItem = FindItem(strValue);
			if (objItem == null)
			{
				return;
			}
			m_listItems.Remove(objItem);
			if (m_objChoice != null)
			{
				m_objChoice.Remove(objItem);
			}
			if (objItem == m_objSelectedItem)
			{
				m_objSelectedItem = null;
			}
		}

		public override void Empty()
		{
			m_listItems.Clear();
			m_objSelectedItem = null;
			if (m_objChoice != null)
			{
				m_objChoice.Empty();
			}
		}

		public override void Show()
		{
			m_bHidden = false;
			m_objChoice.Visible = true;
		}

		public override void Hide()
		{
			m_bHidden = true;
			m_objChoice.Visible = false;
		}

		public override void Enable()
		{
			m_objChoice.Enabled = true;
		}

		public override void Disable()
		{
			m_objChoice.Enabled = false;
		}

		public override void Unload()
		{
			base.Unload();
			if (m_objChoice != null)
			{
				m_objChoice.Unload();
				m_objChoice = null;
			}
			m_objParentLayoutManager = null;
		}

		private Item FindItem(string strValue)
		{
			foreach (Item objItem in m_listItems)
			{
				if (objItem.Value == strValue)
				{
					return objItem;
				}
			}
			return null;
		}
	}
}
