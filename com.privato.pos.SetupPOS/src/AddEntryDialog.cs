/*
 * Runs a modal wizard that steps through the UI pages of one entry, one page at a time, and
 * reports whether the user finished it. Display creates the UIParent for the entry, listens to its
 * validation event and starts loading, then shows the first page and opens the dialog. Load builds
 * each page into its own hidden panel, and Unload moves the view off a page that is about to go.
 * Previous and Next hide the current page and show its neighbour, UpdateButtons keeps Previous and
 * the Next/Done label in step with the position, and validation messages enable or disable Next.
 * Next on the last page records success and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.@dynamic;
using com.privato.pos.SetupPOS.@dynamic.ui;
using com.privato.pos.SetupPOS.@dynamic.events;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS
{
	internal class AddEntryDialog : EntryControl
	{
		private                 SetupPOSProps           m_objSetupPOSProps = SetupPOSProps.Instance;
		private                 Localize                m_objLocalize = Localize.Instance;
		private                 MainFrame               m_objMainFrame = MainFrame.Instance;
		/// <summary>
		/// The dialog is a separate Form held by this object, not this object itself; every control
		/// is added to it and ShowDialog is called on it.
		/// </summary>
		private                 Form                    m_objAddDialogForm = new Form();
		private                 Button                  m_objPreviousButton;
		private                 Button                  m_objNextButton;
		private                 Button                  m_objCancelButton;
		private                 StatusBar               m_objStatusBar;
		private                 Panel                   m_objParentPanel;
		/// <summary>
		/// Becomes true only when Next is pressed on the last page; Display returns it, so a
		/// cancelled or closed dialog returns false.
		/// </summary>
		private                 bool                    m_bEntryAdded = false;
		/// <summary>
		/// Null until Display picks the first page; UpdateButtons does nothing while it is null, so
		/// Load calls made before then leave the buttons alone.
		/// </summary>
		private                 UIPage                  m_objCurrentPage = null;

		internal AddEntryDialog()
		{
			
			m_objAddDialogForm.SuspendLayout();
			m_objAddDialogForm.Text = m_objLocalize.GetString("AddEntry");
			m_objAddDialogForm.Size = new Size(480, 480);
			m_objAddDialogForm.AutoScaleBaseSize = new Size(5, 13);
			m_objAddDialogForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			m_objAddDialogForm.MaximizeBox = false;
			m_objAddDialogForm.MinimizeBox = false;
			m_objAddDialogForm.Name = "AddEntry";
			m_objAddDialogForm.ShowInTaskbar = false;
			m_objAddDialogForm.StartPosition = FormStartPosition.CenterParent;
			
			ImageHelper objImageHelper = ImageHelper.Instance;
			try 
			{
				m_objAddDialogForm.Icon = objImageHelper.GetIcon("pos.ico");
			} 
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
			finally
			{
				objImageHelper.Release();
			}
			// The client size is read after the form size is fixed, and every control below is
			// placed from its bottom edge: the status bar at the very bottom, the buttons just
			// above it.
			Size objClientSize = m_objAddDialogForm.ClientSize;

			m_objStatusBar = new StatusBar();
			m_objStatusBar.ImeMode = ImeMode.NoControl;
			m_objStatusBar.Size = new Size(472, 22);
			m_objStatusBar.Location = new Point(0, objClientSize.Height - m_objStatusBar.Height);
			m_objStatusBar.SizingGrip = false;
			
			m_objPreviousButton = new Button();
			m_objPreviousButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// Starts disabled because the dialog opens on the first page, which has no
			// predecessor.
			m_objPreviousButton.Enabled = false;
			m_objPreviousButton.ImeMode = ImeMode.NoControl;
			// Previous, Next and Cancel sit 80 pixels apart at x 229, 309 and 389, each with its
			// bottom edge on the status bar's top.
			m_objPreviousButton.Location = new Point(229, objClientSize.Height - m_objStatusBar.Height - m_objPreviousButton.Height);
			m_objPreviousButton.TabIndex = 1;
			m_objPreviousButton.Text = m_objLocalize.GetString("Prev");
			m_objPreviousButton.Click += new System.EventHandler(this.PreviousButtonClicked);

			m_objNextButton = new Button();
			m_objNextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_objNextButton.ImeMode = ImeMode.NoControl;
			m_objNextButton.Location = new Point(309, objClientSize.Height - m_objStatusBar.Height - m_objNextButton.Height);
			m_objNextButton.TabIndex = 2;
			m_objNextButton.Text = m_objLocalize.GetString("Next");
			m_objNextButton.Click += new System.EventHandler(this.NextButtonClicked);

			m_objCancelButton = new Button();
			m_objCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// The button's own DialogResult closes the modal form on a click; the handler also
			// sets the same result on the form.
			m_objCancelButton.DialogResult = DialogResult.Cancel;
			m_objCancelButton.ImeMode = ImeMode.NoControl;
			m_objCancelButton.Location = new Point(389, objClientSize.Height - m_objStatusBar.Height - m_objCancelButton.Height);
			m_objCancelButton.TabIndex = 3;
			m_objCancelButton.Text = m_objLocalize.GetString("Cancel");
			m_objCancelButton.Click += new System.EventHandler(this.CancelButtonClicked);

			// Enter acts as Next, and so as Done on the last page; Escape acts as Cancel.
			m_objAddDialogForm.AcceptButton = (IButtonControl) m_objNextButton;
			m_objAddDialogForm.CancelButton = (IButtonControl) m_objCancelButton;

			// The page area stops above the tallest button so pages never overlap the button row;
			// e.g. a client height of 446, a status bar of 22 and buttons of 23 give a panel 401
			// high.
			int iButtonHeight = Math.Max(Math.Max(m_objPreviousButton.Height, m_objNextButton.Height), m_objCancelButton.Height);

			m_objParentPanel = new Panel();
			m_objParentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_objParentPanel.Location = new Point(0, 0);
			m_objParentPanel.Size = new Size(466, objClientSize.Height - m_objStatusBar.Height - iButtonHeight);
			
			m_objAddDialogForm.Controls.Add(m_objParentPanel);
			m_objAddDialogForm.Controls.Add(m_objStatusBar);
			m_objAddDialogForm.Controls.Add(m_objCancelButton);
			m_objAddDialogForm.Controls.Add(m_objNextButton);
			m_objAddDialogForm.Controls.Add(m_objPreviousButton);
			m_objAddDialogForm.ResumeLayout(false);
		}
			
		internal bool Display(Entry objEntry)
		{
			if (objEntry == null)
			{
				// A null entry is rejected before any state is touched.
				throw new SetupPOSException("objEntry == null");
			}
			this.m_objEntry = objEntry;
			try
			{
				m_objUIParent = new UIParent(m_objEntry);
				// The event is declared on the UIParent type, so this handler receives events from
				// every UIParent; EntryValidation filters them by sender.
				UIParent.EntryValidateEvent += new UIParent.EntryValidationHandler(this.EntryValidation);
				BeginLoading();

				// The first page is shown before ShowDialog so the dialog opens on it; an empty
				// page list throws here and is rethrown as SetupPOSException.
				m_objCurrentPage = (UIPage) m_listUIPages[0];
				m_objCurrentPage.Show();
				UpdateButtons();
				// Blocks until the dialog closes, whether through Cancel, the close box or Next on
				// the last page.
				m_objAddDialogForm.ShowDialog(m_objMainFrame);
				UIParent.PageEvent -= objPageHandler;
				return m_bEntryAdded;
			}
			catch (Exception objException)
			{
				// Any failure, including one raised by a page, is rethrown as SetupPOSException
				// carrying only the message.
				throw new SetupPOSException(objException.Message);
			}
			finally
			{
				// Runs on success and failure alike: releases the two instances taken by the field
				// initialisers and unloads the UIParent if one was made; cleanup errors are only
				// logged, so they do not replace the result or the exception in flight.
				try
				{
					m_objSetupPOSProps.Release();
					m_objLocalize.Release();
					if (m_objUIParent != null)
					{
						m_objUIParent.Unload();
					}
					Log.Info("The Add Entry dialog is now disposed.");
				}
				catch (SetupPOSException e)
				{
					Log.Error(e);
				}
			}
		}

		internal void EntryValidation(object objSender, EntryValidationArgs objValidationArgs)
		{
			// Ignores events from other UIParents, since the event is shared by all of them.
			if (objSender != m_objUIParent) 
			{
				return;
			}
			// Type 1 marks the page input invalid and disables Next, type 0 marks it valid and
			// enables Next; both show the message in the main window's and this dialog's status
			// bars, and any other type changes nothing.
			switch (objValidationArgs.Type)
			{
				case 1:
					m_objMainFrame.StatusBarText = objValidationArgs.Message;
					SetMessage(objValidationArgs.Message, false);
					break;
				case 0:
					m_objMainFrame.StatusBarText = objValidationArgs.Message;
					SetMessage(objValidationArgs.Message, true);
					break;
				default:
					break;
			}
		}

		internal override void Load(int iIndex)
		{
			if (iIndex < 0 || iIndex >= m_listUIPages.Count)
			{
				throw new SetupPOSException("Invalid load index");
			}

			// Each loaded page gets its own panel filling the parent panel, so all pages stack in
			// the same area and only the shown one is visible.
			Panel objPanel = new Panel();
			m_objParentPanel.Controls.Add(objPanel);
			objPanel.Dock = DockStyle.Fill;

			UIPage objUIPage = (UIPage) m_listUIPages[iIndex];
			// The page is shown in its new panel, initialised, then hidden again, so loading
			// leaves the visible page unchanged.
			objUIPage.Show(objPanel);
			objUIPage.Initialize();
			objUIPage.Hide();
				
			UpdateButtons();
		}
		
		internal override void Unload(int iIndex)
		{
			// This is the position before any move below, or -1 if the current page is not in the
			// list.
			int iCurrentIndex = m_listUIPages.IndexOf(m_objCurrentPage);

			// If the page being unloaded is the one on screen and another page exists, the view
			// moves off it first: forward from the first page, otherwise back one.
			if (iIndex == iCurrentIndex && m_listUIPages.Count > 1)
			{
				if (iCurrentIndex == 0)
				{
					NextButtonClicked(null, null);
				}
				else
				{
					PreviousButtonClicked(null, null);
				}
			}
			
			// Unloading page 0 while page 1 is current leaves no earlier page, so Previous is
			// disabled.
			if (iCurrentIndex == 1 && iIndex == 0) 
			{
				m_objPreviousButton.Enabled = false;
			}

			// When the unloaded index is one of the last two, Next is relabelled Done; e.g. with 4
			// pages, unloading index 2 or 3 gives Done.
			if (iIndex >= m_listUIPages.Count - 2)
			{
				m_objNextButton.Text = m_objLocalize.GetString("Done");
			}
		}

		private void UpdateButtons() 
		{
			if (m_objCurrentPage == null)
			{
				return;
			}
			
			int iCurrentIndex = m_listUIPages.IndexOf(m_objCurrentPage);

			// A page not found in the list (index -1) counts as the first page, so Previous is
			// disabled.
			bool bFirstPage = iCurrentIndex <= 0;
			bool bLastPage = iCurrentIndex >= m_listUIPages.Count - 1;
			
			m_objPreviousButton.Enabled = !bFirstPage;
			
			if (bLastPage)
			{
				m_objNextButton.Text = m_objLocalize.GetString("Done");
			}
			else
			{
				m_objNextButton.Text = m_objLocalize.GetString("Next");
			}
		}

		private void PreviousButtonClicked(Object objSender, EventArgs objEventArgs) 
		{
			int iCurrentIndex = m_listUIPages.IndexOf(m_objCurrentPage);
			
			// There is nothing to go back to on the first page, or when the current page is not in
			// the list.
			if (iCurrentIndex < 1)
			{
				return;
			}

			// The old page is hidden before the new one is shown, so only one page is visible in
			// the shared area.
			m_objCurrentPage.Hide();
			m_objCurrentPage = (UIPage) m_listUIPages[iCurrentIndex - 1];
			m_objCurrentPage.Show();
			UpdateButtons();
		}
		
		private void CancelButtonClicked(Object objSender, EventArgs objEventArgs)
		{
			// Setting DialogResult ends ShowDialog, and m_bEntryAdded stays false.
			m_objAddDialogForm.DialogResult = DialogResult.Cancel;
		}

		private void NextButtonClicked(Object objSender, EventArgs objEventArgs)
		{
			int iCurrentIndex = m_listUIPages.IndexOf(m_objCurrentPage);
			// On the last page this button reads Done and finishes the wizard instead of
			// advancing.
			bool bLastPage = iCurrentIndex >= m_listUIPages.Count - 1;
			
			if (bLastPage)
			{
				m_bEntryAdded = true;
				// ShowDialog returns only after this handler finishes, so UpdateSerialPortSetting
				// still runs before Display returns true.
				m_objAddDialogForm.DialogResult = DialogResult.OK;
				UpdateSerialPortSetting();
			} 
			else
			{
				m_objCurrentPage.Hide();
				m_objCurrentPage = (UIPage) m_listUIPages[iCurrentIndex + 1];
				m_objCurrentPage.Show();
				UpdateButtons();
			}
		}

		private void SetMessage(string strMessage, bool bValid) 
		{
			// Next is enabled only for a valid message, so an invalid page blocks both moving
			// forward and finishing.
			if (bValid)
			{
				m_objNextButton.Enabled = true;
			} 
			else
			{
				m_objNextButton.Enabled = false;
			}
			m_objStatusBar.Text = strMessage;
		}
	}
}
