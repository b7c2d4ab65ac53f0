/*
 * Provides the base for small fixed-size option dialogs: an options panel filling the form above a
 * bottom buttons panel that holds OK and Cancel. A subclass calls InitializeComponent and adds its
 * controls through a LayoutManager passed to AddLayoutManager. It then calls SetButtonSize,
 * SetDialogSize, ManageLayout and SetButtonLocation in that order, since each sizing step reads
 * the one before. Subclasses supply OKButtonClicked, and any close releases the shared settings
 * and localisation instances.
 */
using System;
using System.Windows.Forms;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic;
using System.Drawing;

namespace com.privato.pos.SetupPOS
{
	/// <summary>
	/// Process UI for simple window
	/// </summary>
	internal abstract class SimpleDialog : Form
	{
		/// <summary>
		/// Added to the widest item's text width when sizing a combo box; a 100-pixel item gives a
		/// width of 121.
		/// </summary>
		protected const int     EXTRAWIDTH = 21;

		/// <summary>
		/// Top-level layout for the options panel; child layouts are nested into it through
		/// AddLayoutManager.
		/// </summary>
		protected LayoutManager m_objLayoutManager;
		protected Panel         m_objOptionsPanel;
		protected Panel         m_objButtonsPanel;
		protected Button        m_objCancelButton;
		protected Button        m_objOKButton;

		protected SetupPOSProps m_objSetupPOSProps = SetupPOSProps.Instance;
		protected Localize      m_objLocalize = Localize.Instance;

		protected SimpleDialog()
		{
			
		}

		/// <summary>
		/// Build the GUI
		/// </summary>
		protected void InitializeComponent()
		{
			this.SuspendLayout();
			
			m_objOptionsPanel = new Panel();
			m_objOptionsPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
			m_objOptionsPanel.Dock = DockStyle.Fill;
			m_objOptionsPanel.TabIndex = 1;
			
			m_objButtonsPanel = new Panel();
			m_objButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			m_objButtonsPanel.Location = new System.Drawing.Point(0, 288);
			m_objButtonsPanel.TabIndex = 0;
			
			m_objOKButton = new Button();
			m_objOKButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			m_objOKButton.TabIndex = 0;
			m_objOKButton.Click += new System.EventHandler(this.OKButtonClicked);
			
			m_objCancelButton = new Button();
			m_objCancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			m_objCancelButton.TabIndex = 1;
			m_objCancelButton.Click += new System.EventHandler(this.CancelButtonClicked);
			
			m_objButtonsPanel.Controls.Add(m_objOKButton);
			m_objButtonsPanel.Controls.Add(m_objCancelButton);
			
			this.Controls.Add(m_objOptionsPanel);
			this.Controls.Add(m_objButtonsPanel);

			m_objLayoutManager = new LayoutManager(m_objOptionsPanel);

			// do not resize the dialog
			AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			AcceptButton = m_objOKButton;
			CancelButton = m_objCancelButton;
			StartPosition = FormStartPosition.CenterParent;
			Closing += new System.ComponentModel.CancelEventHandler(this.DialogClosing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs on every close, whichever button or the close box caused it; it releases both
		/// instances and sets the result to Cancel.
		/// </summary>
		protected void DialogClosing(Object objSender, System.ComponentModel.CancelEventArgs objEventArgs) 
		{
			m_objSetupPOSProps.Release();
			m_objLocalize.Release();
			DialogResult = DialogResult.Cancel;
		}

		protected void AddTitleBarImage() 
		{
			ImageHelper objImageHelper = ImageHelper.Instance;
			try 
			{
				this.Icon = objImageHelper.GetIcon("pos.ico");
			} 
			catch(SetupPOSException e)
			{
				Log.Error(e);
			}
			finally
			{
				objImageHelper.Release();
			}
		}

		protected void AddLayoutManager(LayoutManager objChild, String strLabel, String strTooltip)
		{
			m_objLayoutManager.Add(objChild, strLabel, strTooltip);			
		}

		protected void ManageLayout()
		{
			m_objLayoutManager.Layout();
		}

		/// <summary>
		/// Adjust the size in relation to the text of the buttons.
		/// </summary>
		protected void SetButtonSize()
		{
			// Both buttons take the width of the wider caption plus 5, so they match; e.g.
			// captions 20 and 38 wide give two buttons 43 wide.
			int iOKStringWidth = LayoutManager.StringWidth(m_objOKButton, m_objOKButton.Text);
			int iCancelStringWidth = LayoutManager.StringWidth(m_objCancelButton, m_objCancelButton.Text);

			if (iCancelStringWidth > iOKStringWidth) 
			{
				m_objOKButton.Width = iCancelStringWidth + 5;
				m_objCancelButton.Width = iCancelStringWidth + 5;
			} 
			else
			{
				m_objOKButton.Width = iOKStringWidth + 5;
				m_objCancelButton.Width = iOKStringWidth + 5;
			}
			// Leaves 10 pixels of panel height around the buttons.
			m_objButtonsPanel.Height = m_objOKButton.Height + 10;
		}

		/// <summary>
		/// Update the relation of the button with the dialog.
		/// Place the "Cancel" button in bottom right corner
		/// and the "OK" button to the left of the "Cancel" button
		/// </summary>
		protected void SetButtonLocation()
		{
			int iX;
			int iY;
			
			Size objDialogSize = this.ClientSize;
			
			// Cancel sits flush with the right edge, 5 pixels above the panel bottom, and OK sits
			// 5 pixels to its left, which assumes the equal widths from SetButtonSize; with a
			// client width of 300 and buttons 43 wide, Cancel is at x 257 and OK at x 209.
			iX = objDialogSize.Width - m_objCancelButton.Width;
			iY = m_objButtonsPanel.Height - 5 - m_objCancelButton.Height;
			m_objCancelButton.Location = new System.Drawing.Point(iX, iY);
			
			iX = this.ClientSize.Width - (5 + 2 * m_objCancelButton.Width);
			m_objOKButton.Location = new System.Drawing.Point(iX, iY);
		}
		
		/// <summary>
		/// Resize the dropped portion of the "ComboBox" to match
		/// the size of the value of the longest setting.
		/// </summary>
		protected void ResizeDropDownBox(ComboBox objComboBox)
		{
			int iMaxLength = 0;
			int iStringLength;

			foreach(Object objItem in objComboBox.Items)
			{
				iStringLength = LayoutManager.StringWidth(objComboBox, objItem.ToString());
				if (iMaxLength < iStringLength)
				{
					iMaxLength = iStringLength;
				}
			}
			objComboBox.Width = iMaxLength + EXTRAWIDTH;
		}

		/// <summary>
		/// Resize the dialog according to the specified
		/// "ClientSize" which is determined based on the
		/// amount of settings shown in the dialog
		/// </summary>	
		protected void SetDialogSize()
		{
			// The layout size plus the border and title bar size (Bounds minus ClientSize); the
			// height also adds the buttons panel.
			int iDWidth = m_objLayoutManager.Width + (this.Bounds.Width - ClientSize.Width);
			int iDHeight = m_objLayoutManager.Height + (this.Bounds.Height - ClientSize.Height) + m_objButtonsPanel.Height;

			// The dialog is never smaller than half the configured minimum window size; e.g. a
			// width of 256 with Size.Width.Min 600 becomes 300.
			Size = new Size(Math.Max(iDWidth, m_objSetupPOSProps.GetInt("Size.Width.Min")/2), Math.Max(iDHeight, m_objSetupPOSProps.GetInt("Size.Height.Min")/2));
		}

		protected abstract void OKButtonClicked(Object objSender, EventArgs objEventArgs);

		protected void CancelButtonClicked(Object objSender, EventArgs objEventArgs) 
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
