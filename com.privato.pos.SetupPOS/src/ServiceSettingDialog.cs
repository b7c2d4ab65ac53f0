/*
 * Builds a modal dialog for tracing and device statistics, fills it from the shared setup
 * properties, and writes changes back when OK is pressed. CustomInitialize reads the starting
 * values into m_bTraceOn, m_bDeviceStatistics, m_strTracePath and m_strTraceSize. OKButtonClicked
 * compares the controls with those fields, so only changed settings are written, each to both the
 * main frame's global properties and the setup properties. Turning tracing on or off also adds or
 * removes a trace suffix on a registry value, and the key and text handlers keep the size box
 * numeric and OK disabled while a box is empty.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.dynamic;
using opos.process;

namespace com.privato.pos.SetupPOS {
	class ServiceSettingDialog : SimpleDialog {

		//------------------------------------------------------------
		/// Private fields.
		//------------------------------------------------------------
		private GroupBox m_objTraceGroupBox                = null;
		private GroupBox m_objCompatibilityGroupBox        = null;
		private CheckBox m_objSpecVersion                    = null;
		private bool     m_bSpecVersion                      = false;
		private GroupBox m_objUSB_SerialGroupBox	       = null;
		private CheckBox m_objUSB_Serial                     = null;
		private bool     m_bUSB_Serial                       = false;
		private CheckBox m_objEnableTracing                = null;
		private TextBox  m_objTracingFile                  = null;
		private TextBox  m_objTraceMaxSize                 = null;
		private GroupBox m_objDevStatGroupBox              = null;
		private ComboBox m_objDeviceStatistics             = null;

		/// <summary>
		/// The four fields below are set once in CustomInitialize and are what OKButtonClicked
		/// compares against; UpdateTraceInfo also refills the text boxes from the two strings.
		/// </summary>
		private bool   m_bTraceOn                          = false; // true if trace on, false otherwise.
		private bool   m_bDeviceStatistics                 = false; // true if device statistics on, false otherwise.
		private string m_strTracePath                      = "";    // initial trace path.
		private string m_strTraceSize                      = "";    // initial trace size.
		//------------------------------------------------------------

		internal ServiceSettingDialog() {
			InitializeComponent ();
			CustomInitialize ();
		}

		//------------------------------------------------------------
		/// Private methods.
		//------------------------------------------------------------
		private void CustomInitialize () {
			//------------------------------------------------------------
			/// Group Boxes.
			//------------------------------------------------------------
			m_objTraceGroupBox                  = new GroupBox ();
			m_objTraceGroupBox.Anchor           = AnchorStyles.Top | AnchorStyles.Left;
			m_objTraceGroupBox.Dock             = DockStyle.Fill;
			m_objTraceGroupBox.TabIndex         = 0;
			m_objTraceGroupBox.TabStop          = false;
			//------------------------------------------------------------
			/// Controls.
			//------------------------------------------------------------
			m_objEnableTracing                  = new CheckBox();
			m_objEnableTracing.TabIndex         = 1;
			m_objEnableTracing.CheckedChanged  += new EventHandler(TraceStatusChanged);
			m_objTracingFile                    = new TextBox();
			m_objTracingFile.TabIndex           = 2;
			m_objTracingFile.TextChanged       += new EventHandler(TextCheckHandler);
			m_objTraceMaxSize                   = new TextBox();
			m_objTraceMaxSize.TabIndex          = 3;
			m_objTraceMaxSize.KeyPress         += new KeyPressEventHandler(KeyPressed);
			m_objTraceMaxSize.KeyUp            += new KeyEventHandler(KeyReleased);
			m_objTraceMaxSize.TextChanged      += new EventHandler(TextCheckHandler);

			m_objDevStatGroupBox                = new GroupBox ();
			m_objDevStatGroupBox.Anchor         = AnchorStyles.Top | AnchorStyles.Left;
			m_objDevStatGroupBox.Dock           = DockStyle.Bottom;
			m_objDevStatGroupBox.TabIndex       = 1;
			m_objDevStatGroupBox.TabStop        = false;
	
			/// Add the title bar image.
			AddTitleBarImage ();

			/// Set the dialog title.
			Text = m_objLocalize.GetString("ServiceSettingTitle");

			//------------------------------------------------------------
			/// Obtain the service objects to configure.
			//------------------------------------------------------------
			MainFrame objMainFrame = MainFrame.Instance;
			objMainFrame.ValidateServiceSettings();

			//------------------------------------------------------------
			/// Obtain trace information.
			//------------------------------------------------------------
			m_bTraceOn     = m_objSetupPOSProps.GetBoolean ("Upos.tracing");
			// Any non-zero stored value counts as on, so a stored 2 selects ON just as 1 does.
			m_bDeviceStatistics = m_objSetupPOSProps.GetInt ("SupportStatistics") != 0;

			// This must come after the line above, because the combo's first selection is taken
			// from m_bDeviceStatistics.
			CreateDevStatCombo ();

			m_strTracePath = m_objSetupPOSProps.GetString("Upos.trace.file");
			// Kept as text so it can be compared directly with the text box contents; a stored 0
			// becomes "0".
			m_strTraceSize = m_objSetupPOSProps.GetInt("Upos.trace.max.size").ToString();

			//------------------------------------------------------------
			/// Set Button Text (needs to be done after setting dimensions of dialog).
			//------------------------------------------------------------
			m_objOKButton.Text = m_objLocalize.GetString("OK");
			m_objCancelButton.Text = m_objLocalize.GetString("Cancel");
			SetButtonSize();

			/// Initialize state variables.
			UpdateTraceInfo (m_bTraceOn);
			m_objEnableTracing.Checked = m_bTraceOn;
			//------------------------------------------------------------
			/// Ensure the tab order and layout is correct.
			//------------------------------------------------------------
			LayoutManager objLayoutManagerTrace = new LayoutManager(m_objTraceGroupBox);
			objLayoutManagerTrace.Add(m_objEnableTracing, m_objLocalize.GetString("EnableTracing"), false, null);
			objLayoutManagerTrace.Add(m_objTracingFile, m_objLocalize.GetString("TraceFileLocation"), true, null);
			objLayoutManagerTrace.Add(m_objTraceMaxSize, m_objLocalize.GetString("TraceMaxSize"), true, null);
			
			LayoutManager objLayoutManagerDevStat = new LayoutManager(m_objDevStatGroupBox);
			objLayoutManagerDevStat.Add(m_objDeviceStatistics, m_objLocalize.GetString("DeviceStatistics"), true, null);

			AddLayoutManager(objLayoutManagerTrace,   m_objLocalize.GetString("Tracingmode"), null);
			AddLayoutManager(objLayoutManagerDevStat, m_objLocalize.GetString("DeviceStatisticsTitle"), null);

			//------------------------------------------------------------
			/// Resize and position the dialog.
			//------------------------------------------------------------
			SetDialogSize ();
			ManageLayout ();
			SetButtonLocation ();
		}

		/// <summary>
		/// OK stays disabled while either trace box is empty, so it can't be pressed with an empty
		/// size or path, even when tracing is off and the boxes are disabled.
		/// </summary>
		private void TextCheckHandler (object objSender, EventArgs objEventArgs) {
			if (m_objTracingFile.TextLength == 0 || m_objTraceMaxSize.TextLength == 0) {
				m_objOKButton.Enabled = false;
				return;
			}
			m_objOKButton.Enabled = true;
		}

		//------------------------------------------------------------
		/// Protected methods.
		//------------------------------------------------------------
		protected override void OKButtonClicked (object objSender, EventArgs objEventArgs) {
			MainFrame objMainFrame = MainFrame.Instance;

			//------------------------------------------------------------
			/// Device Statistics
			//------------------------------------------------------------
			string strDeviceStatistics = (string) m_objDeviceStatistics.SelectedItem;
			bool   bDeviceStatistics = strDeviceStatistics.Equals (m_objLocalize.GetString ("ON"));
			if (m_bDeviceStatistics != bDeviceStatistics) { /// Check for updates.
				// The global property is written first; if that throws, the setup property keeps
				// its old value and the failure is only logged.
				try {
					if (bDeviceStatistics) {
						objMainFrame.SetGlobalProperty ("SupportStatistics", "1");
						m_objSetupPOSProps.SetInt      ("SupportStatistics", 1);
					} else {
						objMainFrame.SetGlobalProperty ("SupportStatistics", "0");
						m_objSetupPOSProps.SetInt      ("SupportStatistics", 0);
					}
				} catch (Exception objException) {
					Log.Warn (objException.Message);
				}
			}

			//------------------------------------------------------------
			/// Tracing.
			//------------------------------------------------------------
			/// Trace Mode and Directory Location.
			bool   bTraceOn = m_objEnableTracing.Checked;
			if (m_bTraceOn != bTraceOn) { /// Check for updates.
				try {
					objMainFrame.SetGlobalProperty("Upos.tracing", bTraceOn ? "true" : "false");
					m_objSetupPOSProps.SetBoolean  ("Upos.tracing", bTraceOn);
				} catch (Exception objException) {
					Log.Warn (objException.Message);
				}
				/// Set Registry's value.
				RegistryKey objRegKey = null;
				try {
					// On a 64-bit OS the Wow6432Node subkey is opened for writing instead of the
					// plain one.
					if (ProcessBitness.Is64BitOperatingSystem())
					{
						objRegKey = Registry.LocalMachine.OpenSubKey(Constants.REGISTRY_SUBKEY_WOW6432NODE, true);
					}
					else
					{
						objRegKey = Registry.LocalMachine.OpenSubKey(Constants.REGISTRY_SUBKEY, true);
					}
					// A missing key or value makes this line or the next check throw, so the
					// change is only logged; the finally block still closes any key that was
					// opened.
					string strRegValue = (string)objRegKey.GetValue(Constants.REGISTRY_VALUE);
					if (bTraceOn && !strRegValue.EndsWith(Constants.TRACE_FOOTER)) {
						objRegKey.SetValue(Constants.REGISTRY_VALUE, strRegValue + Constants.TRACE_FOOTER);
					} else if (!bTraceOn && strRegValue.EndsWith(Constants.TRACE_FOOTER)) {
						// EndsWith has just confirmed the suffix, so LastIndexOf finds it at the
						// end and everything before it is kept.
						objRegKey.SetValue(Constants.REGISTRY_VALUE, strRegValue.Substring(0, strRegValue.LastIndexOf(Constants.TRACE_FOOTER)));
					}
				} catch(Exception objException) {
					Log.Warn (objException.Message);
				} finally {
					if (objRegKey != null) {
						objRegKey.Close();
					}
				}
			}
			/// Trace Maximum Size.
			string strTraceSize = m_objTraceMaxSize.Text;
			// The values are compared as text, so "0100" against a starting "100" counts as a
			// change and Int32.Parse then stores 100; a parse failure is logged after the global
			// property has already been set.
			if (m_strTraceSize != strTraceSize) { /// Check for updates.
				try {
					objMainFrame.SetGlobalProperty("Upos.trace.max.size", strTraceSize);
					m_objSetupPOSProps.SetInt  ("Upos.trace.max.size", Int32.Parse (strTraceSize));
				} catch (Exception objException) {
					Log.Warn (objException.Message);
				}
			}
			/// Trace File path.
			string strTracePath = m_objTracingFile.Text;
			if (m_strTracePath != strTracePath) { /// Check for updates.
				try {
					objMainFrame.SetGlobalProperty("Upos.trace.file", strTracePath);
					m_objSetupPOSProps.SetString  ("Upos.trace.file", strTracePath);
				} catch (Exception objException) {
					Log.Warn (objException.Message);
				}
			}
			// Saved once after all the checks, whether or not anything changed.
			m_objSetupPOSProps.Save ();

			// Setting DialogResult closes the modal dialog, and the main frame is then
			// redisplayed.
			DialogResult = DialogResult.Cancel;
			MainFrame.Instance.Display (null, true);
		}

		/// <summary>
		/// A digit is accepted only if the current text with that digit added at the end still
		/// parses as Int32. For example, "214748364" accepts '7' (2147483647) but rejects '8'
		/// (2147483648); control keys pass through and all other characters are dropped.
		/// </summary>
		protected void KeyPressed(object objSender, KeyPressEventArgs objEventArgs) {
			char cKey = objEventArgs.KeyChar;

			if (Char.IsDigit(cKey)) {
				objEventArgs.Handled = false;
				try {
					Int32.Parse(m_objTraceMaxSize.Text + cKey);
				} catch (OverflowException) {
					/// Don't accept the value.
					objEventArgs.Handled = true;
				}
			} else if (Char.IsControl(cKey)) { //8=backspace, 127=delete
				objEventArgs.Handled = false;
			} else {
				objEventArgs.Handled = true;
			}

		}

		protected void KeyReleased(object objSender, KeyEventArgs objEventArgs) { }

		/// UI Events.
		private void TraceStatusChanged(object objSender, EventArgs objEventArgs) {
			bool bTraceOn = m_objEnableTracing.Checked;
			UpdateTraceInfo (bTraceOn);
		}

		/// <summary>
		/// Called both at startup and from the checkbox handler. Toggling tracing throws away any
		/// edits by restoring both boxes to their starting values, which also raises TextChanged on
		/// each box.
		/// </summary>
		private void UpdateTraceInfo (bool bTraceOn) {
			m_objTracingFile.Enabled  = bTraceOn;
			m_objTraceMaxSize.Enabled = bTraceOn;
			m_objTracingFile.Text     = m_strTracePath;
			m_objTraceMaxSize.Text    = m_strTraceSize;
		}

		/// <summary>
		/// Index 0 is OFF and index 1 is ON; DropDownList blocks free text, so the selection stays
		/// one of these two strings.
		/// </summary>
		private void CreateDevStatCombo () {
			m_objDeviceStatistics = new ComboBox();
			m_objDeviceStatistics.DropDownStyle = ComboBoxStyle.DropDownList;
			m_objDeviceStatistics.Items.Clear();
			m_objDeviceStatistics.Items.Add(m_objLocalize.GetString ("OFF"));
			m_objDeviceStatistics.Items.Add(m_objLocalize.GetString ("ON"));
			ResizeDropDownBox(m_objDeviceStatistics);
			m_objDeviceStatistics.SelectedIndex = m_bDeviceStatistics ? 1 : 0;
		}
	}
}
