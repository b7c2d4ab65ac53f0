using System.Drawing;
using System.Text;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>
	/// One page of a setup XML: a tab of the edit panel, a step of the Add wizard or the body
	/// of a dialog. Its entry actions run before its children are initialized, so that a page
	/// can load the pages that follow it.
	/// </summary>
	internal class UIPage : UIObject
	{
		private Control m_objControl = null;
		private LayoutManager m_objLayoutManager = null;

		public UIPage()
		{
		}

		internal string ToolTip
		{
			get { return (m_objDataToolTip == null) ? "" : m_objDataToolTip.Value; }
		}

		/// <summary>
		/// Size the children need; empty before the page is shown.
		/// </summary>
		internal Size Size
		{
			get
			{
				if (m_objLayoutManager == null)
				{
					return Size.Empty;
				}
				return new Size(m_objLayoutManager.Width, m_objLayoutManager.Height);
			}
		}

		internal bool Loaded
		{
			get { return m_objLayoutManager != null; }
		}

		public override void Add(Element objNew)
		{
			base.Add(objNew);
			if (objNew is UIObject)
			{
				m_listOfChildren.Add(objNew);
			}
		}

		/// <summary>
		/// Creates the widgets of all children inside objControl.
		/// </summary>
		internal void Show(Control objControl)
		{
			if (m_objLayoutManager != null)
			{
				Log.Warn("Page already shown");
				return;
			}
			m_objControl = objControl;
			m_objLayoutManager = new LayoutManager(objControl);
			foreach (UIObject objChild in m_listOfChildren)
			{
				objChild.Show(m_objLayoutManager);
			}
		}

		public override void Show()
		{
			if (m_objControl != null)
			{
				m_objControl.Visible = true;
				Layout();
			}
		}

		public override void Hide()
		{
			if (m_objControl != null)
			{
				m_objControl.Visible = false;
			}
		}

		public override void Initialize()
		{
			OnEntry();
			foreach (UIObject objChild in m_listOfChildren)
			{
				objChild.Initialize();
			}
		}

		internal void Layout()
		{
			if (m_objLayoutManager != null)
			{
				m_objLayoutManager.Layout();
			}
		}

		/// <summary>
		/// Unloads every child even when one fails, then removes the page's own control.
		/// </summary>
		public override void Unload()
		{
			StringBuilder objMessage = new StringBuilder();
			foreach (UIObject objChild in m_listOfChildren)
			{
				try
				{
					objChild.Unload();
				}
				catch (SetupPOSException e)
				{
					objMessage.Append("{" + e.Message + "} ");
				}
			}
			try
			{
				base.Unload();
			}
			catch (SetupPOSException e)
			{
				objMessage.Append("{" + e.Message + "} ");
			}
			if (m_objLayoutManager != null)
			{
				// Selecting the page's own tab first keeps LayoutManager.Unload from moving tabs,
				// which Mono's TabControl does by replacing them.
				TabPage objTabPage = m_objControl as TabPage;
				if ((objTabPage != null) && (objTabPage.Parent is TabControl))
				{
					((TabControl) objTabPage.Parent).SelectedTab = objTabPage;
				}
				m_objLayoutManager.Unload();
				m_objLayoutManager = null;
			}
			m_objControl = null;
			if (objMessage.Length > 0)
			{
				throw new SetupPOSException("Unloading of page " + m_strID + " failed - " + objMessage);
			}
		}
	}
}
