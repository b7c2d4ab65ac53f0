/*
 * Shows a CommonChoice as a WinForms ComboBox placed by a LayoutManager and reports each user pick
 * to the owning UIChoice by item value. The box starts DROPDOWNWIDTH wide and grows to fit the
 * widest label, relaying out when it does. Regenerate rebuilds the entries from the item list
 * while the selection handler is detached, and reselects the entry whose label equals the text
 * shown before the rebuild.
 */
using System.Windows;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.@dynamic.data;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	internal class DropDown : CommonChoice
	{
		/// <summary>
		/// Starting width of the box, also added to each label's measured width as spare room.
		/// </summary>
		private const int DROPDOWNWIDTH = 21;

		private ComboBox m_objComboBox;
		private UIChoice m_objUIChoice;
		private LayoutManager m_objLayoutManager;

		public DropDown(UIChoice objUIChoice, DataLabel objDataLabel, DataToolTip objDataToolTip, LayoutManager objLayoutManager)
		{
			this.m_objUIChoice = objUIChoice;
			this.m_objComboBox = new ComboBox();
			this.m_objComboBox.Width = DROPDOWNWIDTH;
			this.m_objComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_objComboBox.SelectedIndexChanged += new System.EventHandler(this.WidgetSelected);

			this.m_objLayoutManager = objLayoutManager;
			objLayoutManager.Add(this.m_objComboBox, objDataLabel, objDataToolTip);
		}

		/// <summary>
		/// With editable true the DropDown style lets the user type free text; otherwise the user
		/// can only pick a listed entry.
		/// </summary>
		public DropDown(UIChoice objUIChoice, DataLabel objDataLabel, DataToolTip objDataToolTip, LayoutManager objLayoutManager, bool editable)
		{
			this.m_objUIChoice = objUIChoice;
			this.m_objComboBox = new ComboBox();
			this.m_objComboBox.Width = DROPDOWNWIDTH;
			if (editable)
			{
				this.m_objComboBox.DropDownStyle = ComboBoxStyle.DropDown;
			}
			else
			{
				this.m_objComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			}
			this.m_objComboBox.SelectedIndexChanged += new System.EventHandler(this.WidgetSelected);

			this.m_objLayoutManager = objLayoutManager;
			objLayoutManager.Add(this.m_objComboBox, objDataLabel, objDataToolTip);
		}

		private void WidgetSelected(object sender, System.EventArgs e)
		{
			// When nothing is selected SelectedIndex is -1, GetValue returns null, and Select
			// receives null.
			this.m_objUIChoice.Select(objItems.GetValue(this.m_objComboBox.SelectedIndex));
			this.m_objComboBox.Focus();
		}

		internal override bool Visible
		{
			get
			{
				return this.m_objComboBox.Visible;
			}
			set
			{
				if (value == true)
				{
					m_objLayoutManager.Show(this.m_objComboBox);
				}
				else
				{
					m_objLayoutManager.Hide(this.m_objComboBox);
				}
			}
		}

		internal override bool Enabled
		{
			get
			{
				return this.m_objComboBox.Enabled;
			}
			set
			{
				this.m_objComboBox.Enabled = value;
			}
		}

		internal override void Unload()
		{
			this.m_objLayoutManager.Remove(this.m_objComboBox);
			this.objItems.Clear();
		}

		internal override void Select(Item objItem)
		{
			// An item that is not in the list leaves the selection unchanged. A new index raises
			// SelectedIndexChanged, so WidgetSelected reports the pick to the UIChoice.
			int i = this.objItems[objItem];
			if (i != -1)
			{
				this.m_objComboBox.SelectedIndex = i;
			}
		}

		protected override void AddString(string strLabel)
		{
			m_objComboBox.Items.Add(strLabel);
			// For a label measuring 60 the needed width is 81; a box that is 21 wide grows to 81
			// and the layout is redone. Narrower labels never shrink it.
			int i = LayoutManager.StringWidth(m_objComboBox, strLabel) + DROPDOWNWIDTH;
			if (this.m_objComboBox.Width < i)
			{
				this.m_objComboBox.Width = i;
				this.m_objLayoutManager.Layout();
			}
		}

		protected override void Regenerate()
		{
			// The handler is detached so that clearing and reselecting during the rebuild are not
			// reported to the UIChoice. Removal works with a new delegate because delegates
			// compare by target and method.
			this.m_objComboBox.SelectedIndexChanged -= new System.EventHandler(this.WidgetSelected);

			// Text is read before Items.Clear, because the match after the rebuild is by label
			// text.
			string strCurrentItem = m_objComboBox.Text;
			m_objComboBox.Items.Clear();

			for (int i = 0; i < this.objItems.Count; i++)
			{
				string strLabel = this.objItems.GetLabel(i);
				m_objComboBox.Items.Add(strLabel);
				// If two labels are equal to the old text, the later one ends up selected.
				if (strLabel == strCurrentItem)
				{
					m_objComboBox.SelectedIndex = i;
				}
			}
			this.m_objLayoutManager.Layout();

			this.m_objComboBox.SelectedIndexChanged += new System.EventHandler(this.WidgetSelected);
		}
	}
}
