using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.privato.upos {
	/// <summary>
	/// The dialog of an interactive health check: a message, a text field for what the device
	/// reports, an action button that runs the service's check, and OK and Cancel. It ends with
	/// OK or SetComplete ("Complete"), Cancel ("Cancel"), or SetError (the error).
	/// </summary>
	public class CommonCheckHealthDialog : Form, BaseCheckHealth {

		private Form				m_frmOwner;
		private Label				m_lblMessage = new Label();
		private TextBox				m_txtField = new TextBox();
		private Button				m_btnAction = new Button();
		private Button				m_btnOK = new Button();
		private Button				m_btnCancel = new Button();
		private CheckHealthCallback	m_objCallback;
		private string				m_strResult = "Cancel";
		private Exception			m_objException;
		private volatile bool		m_bEnded;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="frmOwner">
		/// Owner of the dialog
		/// </param>
		public CommonCheckHealthDialog(Form frmOwner){
			m_frmOwner = frmOwner;
			ClientSize = new Size(360, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			m_lblMessage.SetBounds(10, 10, 340, 40);
			m_txtField.SetBounds(10, 55, 340, 60);
			m_txtField.Multiline = true;
			m_txtField.ReadOnly = true;
			m_btnAction.SetBounds(10, 130, 100, 28);
			m_btnOK.SetBounds(140, 130, 100, 28);
			m_btnOK.Text = "OK";
			m_btnCancel.SetBounds(250, 130, 100, 28);
			m_btnCancel.Text = "Cancel";
			m_btnAction.Click += new EventHandler(OnAction);
			m_btnOK.Click += new EventHandler(OnOK);
			m_btnCancel.Click += new EventHandler(OnCancel);
			Controls.AddRange(new Control[] { m_lblMessage, m_txtField, m_btnAction, m_btnOK, m_btnCancel });
		}

		public void SetTitle(string strTitle){
			RunOnDialog(delegate { Text = strTitle; });
		}

		public void SetActionButtonText(string strTitle){
			RunOnDialog(delegate { m_btnAction.Text = strTitle; });
		}

		public void SetMessage(string strMessage){
			RunOnDialog(delegate { m_lblMessage.Text = strMessage; });
		}

		public void SetTextField(string strText){
			RunOnDialog(delegate { m_txtField.Text = strText; });
		}

		public void SetActionButtonVisible(bool bVisible){
			RunOnDialog(delegate { m_btnAction.Visible = bVisible; });
		}

		public string GetResultString(){
			return m_strResult;
		}

		public Exception GetException(){
			return m_objException;
		}

		/// <summary>
		/// Ends the check with an error.
		/// </summary>
		public void SetError(Exception objException){
			m_objException = objException;
			EndDialog();
		}

		/// <summary>
		/// Ends the check as complete.
		/// </summary>
		public void SetComplete(){
			m_strResult = "Complete";
			EndDialog();
		}

		public void ShowHealthDialog(){
			ShowDialog(m_frmOwner);
		}

		public void DestroyDialog(){
			Dispose();
		}

		public void AddActionCallback(CheckHealthCallback callback){
			m_objCallback = callback;
		}

		public void RemoveActionCallback(){
			m_objCallback = null;
		}

		private void OnAction(object sender, EventArgs e){
			if(m_objCallback == null){
				return;
			}
			try{
				m_objCallback.ActionCheckHealthInteractive(this);
			}
			catch(Exception ex){
				SetError((ex as Microsoft.PointOfService.PosControlException) ??
					new Microsoft.PointOfService.PosControlException(ex.Message, Microsoft.PointOfService.ErrorCode.Failure, ex));
			}
		}

		private void OnOK(object sender, EventArgs e){
			SetComplete();
		}

		private void OnCancel(object sender, EventArgs e){
			m_strResult = "Cancel";
			Close();
		}

		/// <summary>
		/// Closes the dialog; a check that ends before the dialog shows closes it as soon as it shows.
		/// </summary>
		private void EndDialog(){
			m_bEnded = true;
			if(IsHandleCreated){
				RunOnDialog(delegate { Close(); });
			}
		}

		protected override void OnShown(EventArgs e){
			base.OnShown(e);
			if(m_bEnded){
				Close();
			}
		}

		/// <summary>
		/// Runs a change of the dialog on its own thread; a device thread reports through here.
		/// </summary>
		private void RunOnDialog(MethodInvoker fnChange){
			if(InvokeRequired){
				BeginInvoke(fnChange);
			}
			else{
				fnChange();
			}
		}
	}
}
