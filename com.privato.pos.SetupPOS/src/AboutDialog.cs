using System;
using System.Drawing;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
using setuppos.constants;

namespace com.privato.pos.SetupPOS
{
	/// <summary>
	/// Help, About: the program's name, version and copyright year.
	/// </summary>
	internal class AboutDialog : Form
	{
		private Label m_objTextLabel = new Label();
		private Button m_objOKButton = new Button();

		internal AboutDialog()
		{
			Localize objLocalize = Localize.Instance;
			ImageHelper objImageHelper = ImageHelper.Instance;
			// If a text or icon lookup throws SetupPOSException, the error is only logged and the
			// dialog is still built with whatever was set before the failure.
			try
			{
				Text = objLocalize.GetString("AboutSetupPOS");
				m_objTextLabel.Text = objLocalize.GetString("title") + " " + SetupPOSConst.ASSEMBLY_VERSION
					+ " (" + SetupPOSConst.ASSEMBLY_TITLE_VERSION + ")\n\n"
					+ objLocalize.GetString("Copyright") + " " + SetupPOSConst.RELEASE_COPYRIGHT_YEAR;
				m_objOKButton.Text = objLocalize.GetString("OK");
				Icon = objImageHelper.GetIcon("pos.ico");
			}
			catch (SetupPOSException e)
			{
				Log.Error(e);
			}
			finally
			{
				objImageHelper.Release();
				objLocalize.Release();
			}
			m_objTextLabel.Dock = DockStyle.Fill;
			m_objTextLabel.TextAlign = ContentAlignment.MiddleCenter;
			m_objOKButton.Dock = DockStyle.Bottom;
			m_objOKButton.DialogResult = DialogResult.OK;
			// The button is added last, so it is docked first and the Fill label takes only the
			// space above it.
			Controls.Add(m_objTextLabel);
			Controls.Add(m_objOKButton);
			AcceptButton = m_objOKButton;
			CancelButton = m_objOKButton;
			ClientSize = new Size(320, 140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
