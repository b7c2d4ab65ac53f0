using System;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic.events;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// A text field. Every edit is written to the entry at once and runs the change actions,
	/// which may check the value and put back PreviousValue. Attribute besides the common ones:
	/// "readonly" (true/false).
	/// </summary>
	internal class UIString : UIObject
	{
		protected TextBox m_objTextBox = new TextBox();
		private string m_strPreviousValue = null;
		private bool m_bUpdating = false;

		public UIString()
		{
			m_objTextBox.Width = 160;
			m_objTextBox.TextChanged += new EventHandler(TextChanged);
		}

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes(strName, strValue);
			if (strName == "readonly")
			{
				m_objTextBox.ReadOnly = (strValue == "true");
			}
		}

		/// <summary>
		/// The entry's value before the user began to edit the field: the value last shown or set.
		/// </summary>
		internal string PreviousValue
		{
			get { return m_strPreviousValue; }
		}

		/// <summary>
		/// The text shown in the field.
		/// </summary>
		internal string CurrentValue
		{
			get { return m_objTextBox.Text; }
		}

		/// <summary>
		/// Reports the result of a check to the dialog (status text, OK or Next enabled).
		/// </summary>
		internal void SetValidValue(bool bValid, string strMessage)
		{
			m_objUIParent.FireValidationEvent(bValid ? EntryValidationArgs.EVENT_ENTRY_VALID : EntryValidationArgs.EVENT_ENTRY_INVALID, strMessage);
		}

		internal bool GetFocusState()
		{
			return m_objTextBox.Focused;
		}

		/// <summary>
		/// Shows the entry's value, or its default, without running the change actions.
		/// </summary>
		public override void Refresh()
		{
			if (m_strXMLItem.Length == 0)
			{
				return;
			}
			string strValue = m_objUIParent.GetDefaultProperty(m_strXMLItem);
			m_bUpdating = true;
			m_objTextBox.Text = (strValue == null) ? "" : strValue;
			m_bUpdating = false;
			m_strPreviousValue = GetProperty();
		}

		/// <summary>
		/// Puts a value in the field and into the entry, as if typed.
		/// </summary>
		public override void Set(string strValue)
		{
			m_bUpdating = true;
			m_objTextBox.Text = (strValue == null) ? "" : strValue;
			m_bUpdating = false;
			Commit();
			m_strPreviousValue = GetProperty();
		}

		public override void Show(LayoutManager objLayoutManager)
		{
			m_objParentLayoutManager = objLayoutManager;
			objLayoutManager.Add(m_objTextBox, m_objDataLabel, m_objDataToolTip);
		}

		public override void Show()
		{
			m_bHidden = false;
			m_objParentLayoutManager.Show(m_objTextBox);
		}

		public override void Hide()
		{
			m_bHidden = true;
			m_objParentLayoutManager.Hide(m_objTextBox);
		}

		public override void Enable()
		{
			m_objTextBox.Enabled = true;
		}

		public override void Disable()
		{
			m_objTextBox.Enabled = false;
		}

		public override void Unload()
		{
			base.Unload();
			if (m_objParentLayoutManager != null)
			{
				m_objParentLayoutManager.Remove(m_objTextBox);
				m_objParentLayoutManager = null;
			}
		}

		/// <summary>
		/// Writes the field to the entry when it differs, then runs the change actions.
		/// </summary>
		private void Commit()
		{
			string strValue = m_objTextBox.Text;
			string strOld = GetProperty();
			if (strValue == strOld)
			{
				return;
			}
			SetProperty(strValue);
			OnChange();
		}

		private void TextChanged(object objSender, EventArgs objEventArgs)
		{
			if (m_bUpdating)
			{
				return;
			}
			try
			{
				Commit();
			}
			catch (SetupPOSException e)
			{
				Log.Warn(e);
			}
		}
	}
}
