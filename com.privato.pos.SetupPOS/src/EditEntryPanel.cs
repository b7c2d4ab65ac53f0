/*
 * Builds the editing view for one entry and keeps it in step with the pages described in that
 * entry's setup XML. EntryControl reads the XML resource named by the entry into a UIParent and
 * subscribes to the shared static page event. It then routes load and unload events for its own
 * UIParent to the abstract Load and Unload. EditEntryPanel implements these by inserting and
 * removing tab pages in a TabControl docked into the supplied panel. Display must run first, since
 * it creates the tab control, the UIParent and the page list that every other member reads. Unload
 * tears all of this down and may first copy serial-port settings to other entries.
 */
#region Imports
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.privato.pos.SetupPOS.dynamic;
using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.dynamic.events;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
#endregion

namespace com.privato.pos.SetupPOS
{
	#region EntryControl
	internal abstract class EntryControl
	{
		#region Private variables
		/// <summary>
		/// Kept so that EditEntryPanel.Unload can detach the same delegate from the static
		/// PageEvent.
		/// </summary>
		internal UIParent.PageEventHandler objPageHandler;
		/// <summary>
		/// Filled from UIParent.Children on every page event, not at construction, so it stays null
		/// until the first event arrives.
		/// </summary>
		protected System.Collections.ArrayList m_listUIPages;
		protected Entry m_objEntry;
		protected UIParent m_objUIParent;
		/// <summary>
		/// Set when the panel becomes editable and cleared on unload; it decides whether Unload
		/// copies serial settings to other entries.
		/// </summary>
		protected bool m_NeedUpdateSerialPortSetting;
		
		#endregion
		#region Util methods
		internal Size MinSize
		{
			get
			{
				return new Size(MinWidth, MinHeight);
			}
		}
		
		/// <summary>
		/// Tallest page height over all pages, or 0 when the list is null or empty; MinWidth works
		/// the same way on widths.
		/// </summary>
		internal int MinHeight
		{
			get
			{
				int iMinHeight = 0;

				if (m_listUIPages != null)
				{
					foreach(UIPage objPage in m_listUIPages)
					{
						iMinHeight = Math.Max(objPage.Size.Height, iMinHeight);
					}
				}

				return iMinHeight;
			}
		}
		
		internal int MinWidth
		{
			get
			{
				int iMinWidth = 0;

				if (m_listUIPages != null)
				{
					foreach(UIPage objPage in m_listUIPages)
					{
						iMinWidth = Math.Max(objPage.Size.Width, iMinWidth);
					}
				}

				return iMinWidth;
			}
		}

		internal abstract void Load(int iIndex);
		internal abstract void Unload(int iIndex);

		/// <summary>
		/// m_objEntry and m_objUIParent must be set before the call. The handler is attached before
		/// parsing so the page-0 load event fired below reaches PagesUpdated. The stream is closed
		/// and the helper and properties released only after that first page has loaded.
		/// </summary>
		internal virtual void BeginLoading()
		{
			objPageHandler = new UIParent.PageEventHandler (PagesUpdated);
			UIParent.PageEvent += objPageHandler;

			SetupPOSProps objProps = SetupPOSProps.Instance;

			AssemblyHelper objAssemblyHelper = null;
			Stream objSetupXMLStream = null;

			objAssemblyHelper = objProps.GetAssemblyHelper
				("Location.SetupXML");
			objSetupXMLStream = objAssemblyHelper.GetEntryInputStream
				(m_objEntry.ResourceName);
			Log.Info("Loading..."+m_objEntry.ResourceName);
			DynamicUIParser.Parse(objSetupXMLStream, m_objUIParent);
			m_objUIParent.FirePageEvent(PageEventArgs.EVENT_PAGE_LOAD, 0);

			if (objSetupXMLStream != null)
			{
				try
				{
					objSetupXMLStream.Close();
				}
				catch (IOException e)
				{
					Log.Warn(e);
				}
			}

			if (objAssemblyHelper != null)
			{
				objProps.Free(objAssemblyHelper);
			}

			if (objProps != null)
			{
				objProps.Release();
			}
		}

		/// <summary>
		/// Runs only when this entry has RP1EPurasSupport "TRUE" and a PortType that parses to 0.
		/// It then copies the five line settings to every entry with the same flags and the same
		/// PortName, which can include this entry itself. Any exception, such as a non-numeric
		/// PortType, is logged and ends the loop, so entries already updated keep their new values.
		/// </summary>
		public void UpdateSerialPortSetting() {
			try
			{
				// Cleared up front so a failed run is not attempted again on the next unload.
				m_NeedUpdateSerialPortSetting = false;
				if ((m_objEntry != null) && (m_objEntry["RP1EPurasSupport"] != null) && m_objEntry["RP1EPurasSupport"].Equals("TRUE")
					&& Int32.Parse(m_objEntry["PortType"]) == 0)
				{
					Entry[] objAllEntry = EntryManager.Instance.GetEntries();
					foreach (Entry objLocalEntry in objAllEntry) {
                        if (objLocalEntry["RP1EPurasSupport"] != null && objLocalEntry["RP1EPurasSupport"].Equals("TRUE")
						    && Int32.Parse(objLocalEntry["PortType"]) == 0 && objLocalEntry["PortName"].Equals(m_objEntry["PortName"])) {
							    objLocalEntry["BaudRate"] = m_objEntry["BaudRate"];
							    objLocalEntry["BitLength"] = m_objEntry["BitLength"];
							    objLocalEntry["Parity"] = m_objEntry["Parity"];
							    objLocalEntry["StopBits"] = m_objEntry["StopBits"];
							    objLocalEntry["FlowType"] = m_objEntry["FlowType"];
						    }
					}
				}
			}
			catch (Exception e)
			{
				Log.Info(e);
			}
		}

		/// <summary>
		/// PageEvent is static and shared by every UIParent, so events from other parents are
		/// ignored.
		/// </summary>
		private void PagesUpdated(object objSender, PageEventArgs objPageEventArgs)
		{
			if (m_objUIParent != objPageEventArgs.UIParent)
			{
				return;
			}

			m_listUIPages = objPageEventArgs.UIParent.Children;

			switch(objPageEventArgs.Type)
			{
				case PageEventArgs.EVENT_PAGE_LOAD:
					Load(objPageEventArgs.Index);
					break;
				case PageEventArgs.EVENT_PAGE_UNLOAD:
					Unload(objPageEventArgs.Index);
					break;
			}
		}
		#endregion
	}
	#endregion

	#region EditEntryPanel
	internal class EditEntryPanel : EntryControl
	{
		#region Private variables
		private TabControl m_objTabControl = null;

		private bool m_bReadOnly = true;
		#endregion

		#region Util methods
		/// <summary>
		/// Needs Display to have run first; before that the setter only logs a warning and the
		/// stored flag stays unchanged. Turning read-only off marks the serial settings for syncing
		/// at unload.
		/// </summary>
		internal bool ReadOnly
		{
			set
			{
				if (m_objTabControl == null)
				{
					Log.Warn("Display should be called before readonly.");
					return;
				}

				m_bReadOnly = value;

				foreach(TabPage objPage in m_objTabControl.TabPages)
				{
					objPage.Enabled = !m_bReadOnly;
				}
				if (!m_bReadOnly) {
					m_NeedUpdateSerialPortSetting = true;
				}
			}

			get
			{
				return m_bReadOnly;
			}
		}

		/// <summary>
		/// Null until Display has created the UIParent.
		/// </summary>
		internal dynamic.IDManager IDManager
		{
			get
			{
				if (m_objUIParent == null)
				{
					return null;
				}

				return m_objUIParent.IDManager;
			}
		}

		/// <summary>
		/// The tab control must exist before BeginLoading, because loading page 0 adds its tab to
		/// it. Pages start read-only, and the first page is shown once the page list is known.
		/// </summary>
		internal void Display(Panel objEditPanel, Entry objEntry)
		{
			if (objEditPanel == null)
			{
				throw new SetupPOSException("objEditPanel == null");
			}

			if (objEntry == null)
			{
				throw new SetupPOSException("objEntry == null");
			}

			m_objEntry = objEntry;

			m_objTabControl = new TabControl();
			m_objTabControl.Dock = DockStyle.Fill;
			m_objTabControl.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
			objEditPanel.Controls.Add(m_objTabControl);

			m_objUIParent = new UIParent(m_objEntry);

			UIParent.EntryValidateEvent += new dynamic.UIParent.EntryValidationHandler(
				EntryValidation);
			
			// Showing the entry reports no change: the defaults its pages fill in are no edit.
			m_objEntry.Notify = false;
			BeginLoading();
			m_objEntry.Notify = true;
			
			ReadOnly = true;

			if (m_listUIPages.Count > 0) {
				((UIPage)m_listUIPages[0]).Show();
			}
		}

		/// <summary>
		/// Throws for an index outside the page list. The new tab is appended and then moved to
		/// iIndex by shifting later tabs one place right. For example, with tabs A,B,C, loading
		/// page 1 gives A,D,B,C. The UIPage then fills the tab with its controls and is
		/// initialized.
		/// </summary>
		internal override void Load(int iIndex)
		{
			if ((iIndex < 0) || (iIndex >= m_listUIPages.Count))
			{
				throw new SetupPOSException("Invalid load index");
			}

			UIPage objUIPage = (UIPage)m_listUIPages[iIndex];
			TabPage objTabPage = null;

			// set tab label
			string strTabLabel = objUIPage.Label;

			// insert tab page
			objTabPage = new TabPage(strTabLabel);
			objTabPage.ToolTipText = objUIPage.ToolTip;
			objTabPage.Dock = DockStyle.Fill;
			objTabPage.Size = m_objTabControl.ClientSize;

			m_objTabControl.TabPages.Add(objTabPage);

			if (iIndex < m_objTabControl.TabCount-1)
			{
				for(int i = m_objTabControl.TabCount-1; i > iIndex; i--)
				{
					m_objTabControl.TabPages[i] = m_objTabControl.TabPages[i-1];
				}
				m_objTabControl.TabPages[iIndex] = objTabPage;
			}

			objUIPage.Show(objTabPage);

			objUIPage.Initialize();

			// our TabControl does not want to size to our Panel
			MainFrame.Instance.ResizeToFit();
		}

		/// <summary>
		/// Out-of-range indexes are ignored, and tabs that still hold controls are kept. If the tab
		/// lies before the selected one, it is moved into the selected position and the tabs in
		/// between shift left. If it lies more than one place after, it is moved to just after the
		/// selected tab. It is then removed and disposed.
		/// </summary>
		internal override void Unload(int iIndex)
		{
			if ((iIndex >= m_objTabControl.TabCount) || (iIndex < 0))
			{
				return;
			}

			TabPage objTabPage = m_objTabControl.TabPages[iIndex];

			if (objTabPage.Controls.Count == 0)
			{
				int iCurrIndex = m_objTabControl.SelectedIndex;

				if (iIndex != iCurrIndex)
				{
					if (iIndex < iCurrIndex) 
					{
						for(int i = iIndex; i < iCurrIndex; i++)
						{
							m_objTabControl.TabPages[i] = m_objTabControl.TabPages[i+1];
						}
						m_objTabControl.TabPages[iCurrIndex] = objTabPage;
					}
					else if (iIndex > ++iCurrIndex)
					{
						for(int i = iIndex; i > iCurrIndex; i--)
						{
							m_objTabControl.TabPages[i] = m_objTabControl.TabPages[i-1];
						}
						m_objTabControl.TabPages[iCurrIndex] = objTabPage;
					}
				}

				m_objTabControl.TabPages.Remove(objTabPage);
				objTabPage.Dispose();
			}
		}

		/// <summary>
		/// Reports validation results only for this panel's UIParent, showing the message in the
		/// status bar for both valid and invalid results.
		/// </summary>
		private void EntryValidation(object objSender, EntryValidationArgs objValidationArgs)
		{
			if (objSender != m_objUIParent)
				return;

			MainFrame objMainFrame = MainFrame.Instance;

			switch(objValidationArgs.Type)
			{
				case EntryValidationArgs.EVENT_ENTRY_INVALID:
					objMainFrame.StatusBarText = objValidationArgs.Message;
					break;
				case EntryValidationArgs.EVENT_ENTRY_VALID:
					objMainFrame.StatusBarText = objValidationArgs.Message;
					break;
			}
		}

		/// <summary>
		/// The serial-settings sync must happen before the UIParent is unloaded and nulled, because
		/// it reads Entry.Modified through it.
		/// </summary>
		internal void Unload()
		{
			m_objTabControl.Visible = false;

            if (m_NeedUpdateSerialPortSetting && m_objUIParent != null && m_objUIParent.Entry.Modified) {
                UpdateSerialPortSetting();
            }
			m_NeedUpdateSerialPortSetting = false;
			
			if (m_objUIParent != null)
			{
				m_objUIParent.Unload();
				m_objUIParent = null;
			}
			// destroy tabs
			foreach(TabPage objTabPage in m_objTabControl.TabPages)
			{
				if (objTabPage != null)
				{
					objTabPage.Dispose();
				}
			}

			// destroy tab control
			if (m_objTabControl != null)
			{
				m_objTabControl.Dispose();
			}

			// delete handler
			UIParent.PageEvent -= objPageHandler;
		}

		/// <summary>
		/// A SelectedIndex of -1 (no tab selected) or one beyond the page list is skipped.
		/// </summary>
		private void SelectedIndexChanged(object objSender, EventArgs objEventArgs)
		{
			if (objSender != m_objTabControl)
			{
				return;
			}

			int iSelectedIndex = m_objTabControl.SelectedIndex;

			if ((iSelectedIndex >= 0) && (iSelectedIndex < m_listUIPages.Count))
			{
				UIPage objUIPage = (UIPage)m_listUIPages[iSelectedIndex];
				objUIPage.Show();
			}
		}

		/// <summary>
		/// Lays out only the page of the selected tab.
		/// </summary>
		internal void Layout()
		{
			if (m_listUIPages != null)
			{
				((UIPage)m_listUIPages[m_objTabControl.SelectedIndex]).Layout();	
			}
		}
		#endregion
	}
	#endregion
}
