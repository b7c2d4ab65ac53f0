/*
 * A modal dialog whose content is built from an embedded XML description; it shows over the main
 * frame and reports whether OK was chosen. Display creates a UIParent for the entry, localizes
 * captions, subscribes to UIParent's shared validation and page events, parses the XML into the
 * UIParent, and fires page event (0, 0). PagesUpdated then places page 0 in the panel.
 * EntryValidation enables or disables OK, and the button handlers set the flag that Display
 * returns after ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.privato.pos.SetupPOS.dynamic;
using com.privato.pos.SetupPOS.dynamic.events;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS
{
	internal class ChangeLDNDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar m_objStatusBar;
		private System.Windows.Forms.Button m_objOKButton;
		private System.Windows.Forms.Button m_objCancelButton;
		private Panel m_objParentPanel;

		private UIParent m_objUIParent;

		/// <summary>
		/// Stays false unless OK is clicked, so any other way of closing makes Display return
		/// false.
		/// </summary>
		private bool m_bOKSelected = false;
		private System.ComponentModel.Container m_objComponents = null;
		
		internal ChangeLDNDialog()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if (bDisposing && (m_objComponents != null))
			{
				m_objComponents.Dispose();
			}
			base.Dispose( bDisposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_objStatusBar = new StatusBar();
			this.m_objOKButton = new Button();
			this.m_objCancelButton = new Button();
			this.m_objParentPanel = new Panel();
			this.SuspendLayout();
			// 
			// m_objStatusBar
			// 
			this.m_objStatusBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_objStatusBar.Location = new System.Drawing.Point(0, 201);
			this.m_objStatusBar.Name = "m_objStatusBar";
			this.m_objStatusBar.Size = new System.Drawing.Size(342, 22);
			this.m_objStatusBar.SizingGrip = false;
			this.m_objStatusBar.TabIndex = 0;
			// 
			// m_objOKButton
			// 
			this.m_objOKButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_objOKButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_objOKButton.Location = new System.Drawing.Point(182, 178);
			this.m_objOKButton.Name = "m_objOKButton";
			this.m_objOKButton.TabIndex = 1;
			this.m_objOKButton.Click += new EventHandler(OKButtonClicked);
			// 
			// m_objCancelButton
			// 
			this.m_objCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_objCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_objCancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_objCancelButton.Location = new System.Drawing.Point(262, 178);
			this.m_objCancelButton.Name = "m_objCancelButton";
			this.m_objCancelButton.TabIndex = 2;
			this.m_objCancelButton.Click += new EventHandler(CancelButtonClicked);
			// 
			// m_objParentPanel
			//
			this.m_objParentPanel.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right)));
			this.m_objParentPanel.Location = new System.Drawing.Point(0, 0);
			this.m_objParentPanel.Name = "m_objParentPanel";
			this.m_objParentPanel.Size = new System.Drawing.Size(342, 178);
			this.m_objParentPanel.TabIndex = 3;
			// 
			// ChangeLDNDialog
			// 
			ImageHelper objImageHelper = ImageHelper.Instance;
			try
			{
				Icon = objImageHelper.GetIcon("pos.ico");
			}
			catch (SetupPOSException objException)
			{
				Log.Error(objException);
			}
			finally
			{
				objImageHelper.Release();
			}
			AcceptButton = m_objOKButton;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = m_objCancelButton;
			ClientSize = new System.Drawing.Size(342, 223);
			this.Controls.Add(this.m_objParentPanel);
			this.Controls.Add(this.m_objCancelButton);
			this.Controls.Add(this.m_objOKButton);
			this.Controls.Add(this.m_objStatusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeLDNDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion

		private void OKButtonClicked(object objSender, EventArgs objEventArgs)
		{
			m_bOKSelected = true;
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void CancelButtonClicked(object objSender, EventArgs objEventArgs)
		{
			m_bOKSelected = false;
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		internal bool Display(Entry objEntry)
		{
			m_objUIParent = new UIParent(objEntry);

			Localize objProps = Localize.Instance;
			Text = objProps.GetString("ChangeLogicalName");
			m_objOKButton.Text = objProps.GetString("OK");
			m_objCancelButton.Text = objProps.GetString("Cancel");
			objProps.Release();

			// The events are reached through the type name, so they are shared; handlers are added
			// before parsing and firing page 0 so that events raised then can reach this dialog.
			UIParent.EntryValidationHandler objEntryValidationHandler = new UIParent.EntryValidationHandler(EntryValidation);
			UIParent.EntryValidateEvent += objEntryValidationHandler;

			UIParent.PageEventHandler objPageEventHandler = new UIParent.PageEventHandler(PagesUpdated);
			UIParent.PageEvent += objPageEventHandler;

			SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
			AssemblyHelper objAssemblyHelper = null;
			Stream objXMLStream = null;
			try
			{
				objAssemblyHelper = objSetupPOSProps.GetAssemblyHelper("Location.SetupXML");
				objXMLStream = objAssemblyHelper.GetEntryInputStream("SetupXML.SetupXML.ChangeLDNDialog.xml");
				Log.Info("Loading...SetupXML.SetupXML.ChangeLDNDialog.xml");
				DynamicUIParser.Parse(objXMLStream, m_objUIParent);
				m_objUIParent.FirePageEvent(0, 0);
			}
			finally
			{
				if (objXMLStream != null)
				{
					// A failed close is only logged, so the helper and props below are still
					// released.
					try
					{
						objXMLStream.Close();
					}
					catch (IOException objException)
					{
						Log.Warn(objException);
					}
				}
				if (objAssemblyHelper != null)
				{
					objSetupPOSProps.Free(objAssemblyHelper);
				}
				objSetupPOSProps.Release();
			}

			// Blocks until a button sets DialogResult or the form is closed.
			ShowDialog(MainFrame.Instance);
			return m_bOKSelected;
		}

		internal void EntryValidation(object objSender, EntryValidationArgs objValidationArgs)
		{
			// Because the events are shared, validation from any other UIParent is ignored.
			if (objSender != m_objUIParent)
			{
				return;
			}
			// Type 0 means valid and 1 invalid; any other value leaves the status text and OK
			// button unchanged.
			switch(objValidationArgs.Type)
			{
				case 0:	// Valid
					m_objStatusBar.Text = objValidationArgs.Message;
					m_objOKButton.Enabled = true;
					break;
				case 1:  // Invalid
					m_objStatusBar.Text = objValidationArgs.Message;
					m_objOKButton.Enabled = false;
					break;
			}
		}

		internal virtual void PagesUpdated(object objSender, PageEventArgs objPageEventArgs)
		{
			// Page events from another UIParent are logged and dropped.
			if (m_objUIParent != objPageEventArgs.UIParent)
			{
				Log.Warn("UIParent does not match!");
				return;
			}
			// Index picks the page among the UIParent's children; the child is cast to UIPage.
			UIPage objCurrentPage = (UIPage)objPageEventArgs.UIParent.Children[objPageEventArgs.Index];
			switch(objPageEventArgs.Type)
			{
				// The page is put in the panel before Initialize and shown after it; other event
				// types are ignored.
				case 0:	// Initialize
					objCurrentPage.Show(m_objParentPanel);
					objCurrentPage.Initialize();
					objCurrentPage.Show();
					break;
			}
		}
	}
}
