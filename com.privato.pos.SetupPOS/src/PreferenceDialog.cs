/*
 * Shows a dialog with three preferences (display locale, icon size and whether toolbar buttons
 * show text) loaded from the settings store, and writes back only the ones the user changed. The
 * constructor builds the base form, then CustomInitialize reads the current values and builds a
 * locale list sorted so the configured locale comes first. It then fills both combo boxes and lays
 * out and sizes the dialog in the order the base class needs. OKButtonClicked compares each
 * control with the value read at the start, stores and applies each change through the main
 * window, then saves the settings.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using System.Drawing;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic;

namespace com.privato.pos.SetupPOS
{
	/// <summary>
	/// Edits the GUI preference of the program: display locale,
	/// icon size and toolbar button text option.
	/// </summary>
	internal class PreferenceDialog : SimpleDialog
	{
		private GroupBox m_objGroupBox;
		private ComboBox m_objLocaleComboBox;
		private ComboBox m_objIconComboBox;
		private CheckBox m_objToolTextCheckBox;

		private bool m_bToolTextVisible;
		/// <summary>
		/// True means small icons, which maps to index 0 of the icons combo, whose first item is
		/// Small.
		/// </summary>
		private bool m_bIconSize;
		private ArrayList m_objLocales;
		/// <summary>
		/// The display name the locale combo starts on; OK changes the locale only when the
		/// selection differs from it.
		/// </summary>
		private string m_strDisplayName;

		internal PreferenceDialog()
		{
			InitializeComponent();
			CustomInitialize();
		}

		private void CustomInitialize()
		{
			m_objGroupBox = new GroupBox();
			m_objGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			m_objGroupBox.Size = new System.Drawing.Size(504, 288);
			m_objGroupBox.TabIndex = 1;
			m_objGroupBox.TabStop = false;
			
			m_objLocaleComboBox = new System.Windows.Forms.ComboBox();
			m_objLocaleComboBox.TabIndex = 1;
			
			m_objIconComboBox = new System.Windows.Forms.ComboBox();
			m_objIconComboBox.TabIndex = 2;
			
			m_objToolTextCheckBox = new System.Windows.Forms.CheckBox();
			m_objToolTextCheckBox.TabIndex = 3;

			m_bToolTextVisible = m_objSetupPOSProps.GetBoolean("Config.ToolItemText");
			m_bIconSize = m_objSetupPOSProps.GetBoolean("Config.SmallIcons");
			// Used only if no locale is listed; otherwise InitializeLocaleCombo replaces it with
			// the first, configured-first, entry.
			m_strDisplayName = new CultureInfo("en-US").DisplayName;

			AddTitleBarImage();
     

			Text = m_objLocalize.GetString("PreferencesTitle");
			
			// m_objLocales and the locale combo items are filled in the same order, so a combo
			// index is also an index into m_objLocales, and OK depends on this.
			m_objLocales = SupportedLocales;
			InitializeLocaleCombo();
			
			InitializeIconsCombo();
			// True (small icons) selects index 0, Small; false selects index 1, Large.
			m_objIconComboBox.SelectedIndex = m_bIconSize ? 0 : 1;
			
			m_objToolTextCheckBox.Checked = m_bToolTextVisible;
			m_objOKButton.Text = m_objLocalize.GetString("OK");
			m_objCancelButton.Text = m_objLocalize.GetString("Cancel");
		
			// Button size is set before SetDialogSize because the dialog height includes the
			// buttons panel, and button location comes last because it reads the final client
			// size.
			SetButtonSize();

			LayoutManager objLayoutManager = new LayoutManager(m_objGroupBox);
			objLayoutManager.Add(m_objLocaleComboBox, m_objLocalize.GetString("Locale"), true, null);
			objLayoutManager.Add(m_objIconComboBox,  m_objLocalize.GetString("Icons"), true, null);
			objLayoutManager.Add(m_objToolTextCheckBox, m_objLocalize.GetString("ShowtextinToolbar"), false, null);

			AddLayoutManager(objLayoutManager, "", null);
			SetDialogSize();
			ManageLayout();
			SetButtonLocation();
		}

		/// <summary>
		/// Update the programe preference and notify the main window
		/// if needed
		/// </summary>
		/// <param name="objSender">event sender</param>
		/// <param name="objEventArgs">event arguments</param>
		protected override void OKButtonClicked(Object objSender, EventArgs objEventArgs) 
		{
			try
			{
				Boolean bChecked = m_objToolTextCheckBox.Checked;
				MainFrame objFrame = MainFrame.Instance;
				// Each setting is written and applied only when it differs from the value read at
				// the start.
				if (m_bToolTextVisible != bChecked) 
				{
					m_objSetupPOSProps.SetBoolean("Config.ToolItemText", bChecked);
					objFrame.ShowToolItemText(bChecked);
				}

				// Index 0 is Small, so the selection converts back to the SmallIcons flag.
				bChecked = (m_objIconComboBox.SelectedIndex == 0) ? true : false;
				if (m_bIconSize != bChecked)
				{
					m_objSetupPOSProps.SetBoolean("Config.SmallIcons", bChecked);
					objFrame.UpdateIcons();
				}

				String strSelectedItem = (String) m_objLocaleComboBox.SelectedItem;

				// The first combo entry is the configured locale, so leaving it selected changes
				// nothing.
				if (!strSelectedItem.Equals(m_strDisplayName)) 
				{
					try
					{
						// The culture is stored by its name; a store failure is logged and the
						// main window is still asked to change the locale.
						m_objSetupPOSProps.SetString(
							"Config.Locale",
							((CultureInfo) m_objLocales[m_objLocaleComboBox.SelectedIndex]).ToString()
							);
					} 
					catch(SetupPOSException e){
						Log.Error(e);
					}
					objFrame.ChangeLocale();
				}
				// The changes above are written out in one save; a SetupPOSException anywhere in
				// this block is logged and the dialog still closes.
				m_objSetupPOSProps.Save();
			}
			catch(SetupPOSException e)
			{
				Log.Error(e);
			}

			// Setting DialogResult closes the dialog.
			DialogResult = DialogResult.Cancel;
		}

		private ArrayList SupportedLocales
		{
			get 
			{
				String strLocale = null;
				ArrayList objLocaleList = m_objLocalize.LocaleList;

				SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
				try
				{
					String strDefaultLocale = objSetupPOSProps.GetString("Config.Locale");
					Object[] arrLocales = (Object[]) objLocaleList.ToArray();
					// Sorting against the configured locale puts it first, then locales of the
					// same language, then ones ending with its country.
					Array.Sort(arrLocales, new LocaleComparator(strDefaultLocale));
					// The sorted order is written back into the list obtained from LocaleList.
					objLocaleList.Clear();
					objLocaleList.AddRange(arrLocales);
          
					ArrayList arrRetValue = new ArrayList();
					for (int iIndex = 0; iIndex < objLocaleList.Count; iIndex++) 
					{
						strLocale = (String) objLocaleList[iIndex];
						// Names with one to three hyphen-separated parts become CultureInfo
						// objects and any other form is skipped; a name the CultureInfo
						// constructor does not recognise makes it throw.
						String[] arrLocaleComponents = strLocale.Split(new char[] {'-'});
						switch (arrLocaleComponents.Length)
						{
							case 1:
								arrRetValue.Add(new CultureInfo(arrLocaleComponents[0]));
								break;
							case 2:
								arrRetValue.Add(new CultureInfo((arrLocaleComponents[0] + '-' + arrLocaleComponents[1])));
								break;
							case 3:
								arrRetValue.Add(new CultureInfo((arrLocaleComponents[0] + '-' + arrLocaleComponents[1] + '-' + arrLocaleComponents[2])));
								break;
							default:
								break;
						}
					}
					return arrRetValue;
				}
				finally
				{
					// Releases the props instance fetched at the start of this getter, on success
					// or failure.
					objSetupPOSProps.Release();
				}
			}
		}

		private void InitializeIconsCombo()
		{
			m_objIconComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_objIconComboBox.Items.Clear();
			m_objIconComboBox.Items.Add(m_objLocalize.GetString("Small"));
			m_objIconComboBox.Items.Add(m_objLocalize.GetString("Large"));
			// The width follows the longer of the two labels.
			ResizeDropDownBox(m_objIconComboBox);
		}

		private void InitializeLocaleCombo()
		{
			m_objLocaleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			
			m_objLocaleComboBox.Items.Clear();
			for (int iIndex = 0; iIndex < m_objLocales.Count; iIndex++)
			{
				m_objLocaleComboBox.Items.Add(((CultureInfo) m_objLocales[iIndex]).DisplayName);
			}
			ResizeDropDownBox(m_objLocaleComboBox);
				
			// With no locales nothing is selected, and m_strDisplayName keeps its en-US value.
			if (m_objLocaleComboBox.Items.Count > 0) 
			{
				m_objLocaleComboBox.SelectedIndex = 0;
				m_strDisplayName = (String) m_objLocaleComboBox.SelectedItem;
			}
		}
	}
}
