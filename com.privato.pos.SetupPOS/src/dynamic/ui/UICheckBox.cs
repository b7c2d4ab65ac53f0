/*
 * Binds a check box to one entry property through two Items: the property holds the Value of the
 * check item or of the uncheck item. Refresh reads the property and applies the matching state.
 * Check and Uncheck run the leaving item's OnExit, set the box and the property, fire OnChange,
 * and then run the entered item's OnEntry. Both items must have been added before Check or Uncheck
 * runs.
 */
using System;
using System.Windows.Forms;
using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic.ui
{
	internal class UICheckBox : UIObject
	{
		#region Private variables
		private CheckBox m_objCheckBox = new CheckBox();

		private Item m_objCheckItem = null;
		private Item m_objUncheckItem = null;
		#endregion

		#region Util methods
		/// <summary>
		/// The box counts as modifiable only while it is visible.
		/// </summary>
		internal override bool Modifiable
		{
			get
			{
				return m_objCheckBox.Visible;
			}
		}

		/// <summary>
		/// An Item of any type other than check or uncheck is logged and not stored.
		/// </summary>
		public override void Add(Element objNew)
		{
			base.Add(objNew);

			if (objNew is Item)
			{
				switch(((Item)objNew).Type)
				{
					case Item.TYPE_CHECK:
						m_objCheckItem = (Item)objNew;
						break;
					case Item.TYPE_UNCHECK:
						m_objUncheckItem = (Item)objNew;
						break;
					default:
						Log.Warn("Invalid item type - " + ((Item)objNew).Type);
						break;
				}
			}
		}

		/// <summary>
		/// Expected after Show, so the box is already placed when its state is applied.
		/// </summary>
		public override void Initialize()
		{		
			try
			{
				Refresh();
				OnEntry();
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
		}

		/// <summary>
		/// An empty XMLItem means no bound property. A null property value or one that matches
		/// neither item is only logged, leaving the box as it was.
		/// </summary>
		public override void Refresh()
		{
			// no XML item
			if (m_strXMLItem.Length == 0)
			{
				return;
			}

			string strValue = GetProperty();
		
			// get item value
			if (strValue != null)
			{
				// check
				if ((m_objCheckItem != null) && (strValue == m_objCheckItem.Value))
				{
					Check();
				}
				// uncheck
				else if ((m_objUncheckItem != null) && (strValue == m_objUncheckItem.Value))
				{
					Uncheck();
				}
				else
				{
					Log.Warn("Invalid value found - " + strValue);
				}
			}
			else
			{
				Log.Warn("The XMLItem(" + m_strXMLItem + ") does not return " +
				          "a valid property value.");
			}
		}

		/// <summary>
		/// The change handler is attached here, so changes made before Show do not reach
		/// WidgetSelected.
		/// </summary>
		public override void Show(LayoutManager objLayoutManager)
		{		
			m_objParentLayoutManager = objLayoutManager;

			m_objCheckBox.CheckedChanged += new EventHandler(WidgetSelected);

			objLayoutManager.Add(m_objCheckBox, m_objDataLabel, m_objDataToolTip);
		}

		public override void Enable()
		{
			m_objCheckBox.Enabled = true;
		}

		public override void Disable()
		{
			m_objCheckBox.Enabled = false;
		}

		public override void Hide()
		{
			m_objParentLayoutManager.Hide(m_objCheckBox);
		}

		public override void Show()
		{
			m_objParentLayoutManager.Show(m_objCheckBox);
		}

		public override void Check()
		{
			m_objUncheckItem.OnExit();
			m_objCheckBox.Checked = true;
			SetProperty(m_objCheckItem.Value);
			OnChange();
			m_objCheckItem.OnEntry();
		}

		public override void Uncheck()
		{
			m_objCheckItem.OnExit();
			m_objCheckBox.Checked = false;
			SetProperty(m_objUncheckItem.Value);
			OnChange();
			m_objUncheckItem.OnEntry();
		}

		/// <summary>
		/// The ID is freed before the control is removed from its layout.
		/// </summary>
		public override void Unload()
		{
			if (m_strID.Length > 0)
			{
				IDManager.RemoveID(m_strID);
			}
			m_objParentLayoutManager.Remove(m_objCheckBox);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Routes a user toggle through Check or Uncheck so the property and the actions follow the
		/// new state.
		/// </summary>
		private void WidgetSelected(object objSender, EventArgs objEventArgs)
		{	
			try
			{
				if (m_objCheckBox.Checked)
				{
					Check();
				}
				else
				{
					Uncheck();
				}
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
		}
		#endregion
	}
}
