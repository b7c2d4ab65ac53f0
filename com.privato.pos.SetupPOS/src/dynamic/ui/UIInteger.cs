using System;
using System.Windows.Forms;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// A text field that takes digits only, up to m_iMax.
	/// </summary>
	internal class UIInteger : UIString
	{
		protected int m_iMax = Int32.MaxValue;

		public UIInteger()
		{
			m_objTextBox.KeyPress += new KeyPressEventHandler(KeyPressed);
		}

		/// <summary>
		/// The number shown, 0 when the field is empty.
		/// </summary>
		internal new int CurrentValue
		{
			get
			{
				int iValue;
				return Int32.TryParse(m_objTextBox.Text, out iValue) ? iValue : 0;
			}
		}

		private void KeyPressed(object objSender, KeyPressEventArgs objEventArgs)
		{
			char cKey = objEventArgs.KeyChar;
			if (Char.IsDigit(cKey))
			{
				long lValue;
				objEventArgs.Handled = !Int64.TryParse(m_objTextBox.Text + cKey, out lValue) || lValue > m_iMax;
			}
			else
			{
				objEventArgs.Handled = !Char.IsControl(cKey);
			}
		}
	}
}
