/*
 * Keeps the ordered list of Item objects behind a choice widget and leaves drawing to subclasses.
 * Add stores an item and, only when the list accepts it, hands its label to AddString, so the
 * widget's entries stay index-aligned with the list. Remove and Empty change the list first and
 * then call Regenerate, so the subclass rebuilds its widget from the list.
 */
using System;
using System.Collections;

using com.privato.pos.SetupPOS.@dynamic.data;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	internal abstract class CommonChoice
	{
		internal void Empty()
		{
			this.objItems.Clear();
			this.Regenerate();
		}

		protected ChoiceItemList objItems = new ChoiceItemList();

		internal int Add(Item objItem)
		{
			// Items whose Value is one of these eight device names are refused when ListOfActions
			// is empty: for example Value "Scanner" with no actions returns -1, and neither the
			// list nor the widget changes. Other values skip this check.
			if (objItem.Value == "PosPrinter" || objItem.Value == "LineDisplay" ||
				objItem.Value == "CashDrawer" || objItem.Value == "Micr" ||
				objItem.Value == "CheckScanner" || objItem.Value == "Msr" ||
				objItem.Value == "Keylock" || objItem.Value == "Scanner")
			{
				if (objItem.ListOfActions.Count == 0)
				{
					return -1;
				}
			}

			int i = this.objItems.AddItem(objItem);
			// AddItem returns -1 for an empty label, and then no entry reaches the widget, which
			// keeps widget positions equal to list positions.
			if (i != -1)
			{
				this.AddString(objItem.Label);
			}

			return i;
		}

		internal void Remove(Item objItem)
		{
			this.objItems.RemoveItem(objItem);
			this.Regenerate();
		}

		protected class ChoiceItemList
		{
			private ArrayList listofItems = new ArrayList();

			internal ChoiceItemList()
			{
				this.Clear();
			}

			internal void Clear()
			{
				this.listofItems.Clear();
			}

			internal int AddItem(Item objItem)
			{
				if (objItem.Label.Length == 0)
				{
					return -1;
				}

				this.listofItems.Add(objItem);

				// The new item is always last, so its index is Count - 1; the third item added
				// gets 2.
				return this.listofItems.Count - 1;
			}

			internal int RemoveItem(Item objItem)
			{
				int index = this[objItem];
				if (index != -1)
				{
					this.listofItems.RemoveAt(index);
				}

				return index;
			}

			internal string GetLabel(int iIndex)
			{
				Item objItem = this[iIndex];
				if (objItem == null)
				{
					return null;
				}

				return objItem.Label;
			}

			internal string GetValue(int iIndex)
			{
				Item objItem = this[iIndex];
				if (objItem == null)
				{
					return null;
				}

				return objItem.Value;
			}

			internal Item this[int iIndex]
			{
				get
				{
					// An out-of-range index such as -1 gives null instead of throwing, so GetLabel
					// and GetValue also return null for it.
					if (iIndex < 0 || this.listofItems.Count <= iIndex)
					{
						return null;
					}
					
					return (Item)this.listofItems[iIndex];
				}
			}

			/// <summary>
			/// ArrayList Contains and IndexOf compare with Equals and return the first match, or -1
			/// here when the item is absent.
			/// </summary>
			internal int this[Item objItem]
			{
				get
				{
					if (this.listofItems.Contains(objItem) == false)
					{
						return -1;
					}
					else
					{
						return this.listofItems.IndexOf(objItem);
					}
				}
			}

			internal int Count
			{
				get
				{
					return this.listofItems.Count;
				}
			}
		}

		internal abstract bool Visible
		{
			get;
			set;
		}

		internal abstract bool Enabled
		{
			get;
			set;
		}

		internal abstract void Unload();

		internal abstract void Select(Item objItem);

		protected abstract void AddString(string strLabel);

		/// <summary>
		/// Called after the list changes in Remove or Empty; it must rebuild the widget's entries
		/// from objItems.
		/// </summary>
		protected abstract void Regenerate();
	}
}
