/*
 * A group-box panel that passes lifecycle calls on to its child UIObjects. Show must run first: it
 * creates the GroupBox and a LayoutManager for the children, and it remembers the parent layout
 * manager that Hide, Show, Layout and Unload later use. Unload unhooks events, unloads the
 * children, unregisters the panel's ID, and removes the GroupBox only when all of those succeeded.
 */
using System.Text;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.util;

using com.privato.pos.SetupPOS.@dynamic.data;


namespace com.privato.pos.SetupPOS.@dynamic.ui
{
	/// <summary>Class to display a GroupBox.</summary>
	internal class UIPanel: UIObject
	{
		private GroupBox m_objGroup = null;
		private bool m_bHasTitle = false;
		private LayoutManager m_objLayoutManager = null;

		/// <summary>
		/// base.Add runs first; only UIObject elements are then added to the child list that this
		/// class walks.
		/// </summary>
		public override void Add(Element objNew)
		{
			base.Add(objNew);
            if (objNew is UIObject)
                m_listOfChildren.Add(objNew);
		}

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes (strName, strValue);
			// Only the exact value "TitledBorder" gives a titled panel; any other border value
			// turns the title off.
			if(strName == "border")
			{
				if(strValue == "TitledBorder")
				{
					m_bHasTitle = true;
				}
				else
					m_bHasTitle = false;
			}
		}

		public override void Initialize()
		{
			//Go through all children, and initialize.
			foreach(UIObject objTemp in m_listOfChildren)
			{
				objTemp.Initialize();
			}
		}

		public override void Refresh()
		{
			Log.Debug("Refreshing this panel(" + Label + ") and all its components.");
			foreach(UIObject objTemp in m_listOfChildren)
			{
				objTemp.Refresh();
			}
		}

		public override void Show(LayoutManager objLayoutManager)
		{
			// A second Show is ignored, so children are never created twice for the same panel.
			if(m_objGroup != null)
			{
				Log.Warn("Panel already shown");
				return;
			}

			m_objParentLayoutManager = objLayoutManager;
			m_objGroup = new GroupBox();
			m_objLayoutManager = new LayoutManager(m_objGroup);

			// The label is passed only when a title border was requested; the tooltip is passed
			// either way.
			if (m_bHasTitle)
				objLayoutManager.Add(m_objLayoutManager, m_objDataLabel, m_objDataToolTip);
			else
				objLayoutManager.Add(m_objLayoutManager, null, m_objDataToolTip);

			//Go through all children, and create.
			foreach(UIObject objTemp in m_listOfChildren)
			{
				objTemp.Show(m_objLayoutManager);
			}
		}

		public override void Enable()
		{
			// Enable and Disable dereference the GroupBox, so they need Show to have run and
			// Unload not to have cleared it.
			m_objGroup.Enabled = true;
		}

		public override void Disable()
		{
			m_objGroup.Enabled = false;
		}

		public override void Hide()
		{
			m_objParentLayoutManager.Hide(m_objGroup);
		}

		public override void Show()
		{
			m_objParentLayoutManager.Show(m_objGroup);
		}

		internal void Layout()
		{
			m_objParentLayoutManager.Layout();
		}

		public override void Unload()
		{
			if(m_objGroup == null)
			{
				Log.Warn("Unloading panel more than once");
				return;
			}

			Log.Debug(ToString());

			//First cleanup the event handlers.
			OnExit();

			// Child failures are collected rather than rethrown at once, so one failing child does
			// not stop the others from unloading.
			bool bThrownException = false;

			StringBuilder exceptionMessage = new StringBuilder("Unloading of UIObjects threw the following error message(s) - ");

			//Go through all children, and unload.
			foreach(UIObject objTemp in m_listOfChildren)
			{
				try
				{
					objTemp.Unload();
				}
				catch(SetupPOSException spe)
				{
					bThrownException = true;
					exceptionMessage.Append("{" + spe.Message + "} \n");
				}
			}

			// An empty ID means the panel was never registered, so no removal is attempted.
			if(m_strID.Length > 0)
			{
				try
				{
					this.IDManager.RemoveID(m_strID);
				}
				catch(SetupPOSException spe)
				{
					bThrownException = true;
					exceptionMessage.Append("{" + this + ":" + spe + "} ");
				}
			}

			if(bThrownException == true)
			{
				// Throws before the GroupBox is removed and set to null, so after a failure the
				// panel still counts as shown and a later Unload runs again.
				throw new SetupPOSException(exceptionMessage.ToString());
			}

			m_objParentLayoutManager.Remove(m_objGroup);
			m_objGroup = null;
		}
	}
}
