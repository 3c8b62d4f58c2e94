using System;
using System.Resources;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Provides methods to adapt message boxes.
	/// </summary>
	public class MessageBoxForm : Form
	{
		#region Methods
		#region Constructors
		public MessageBoxForm(string text, string caption, string help, ResourceManager resourceManager)
		{
			// is texts marked as resource ?
			if (text.StartsWith("##"))
			{
				// The "##" marker is checked on the text alone, and then caption, text and help
				// are all treated as resource keys.
				caption = resourceManager.GetText(caption);
				text = resourceManager.GetText(text);
				help = resourceManager.GetText(help);
			}

			m_MessageBox =  new MsgBoxForm(caption, text, help, MessageBoxType.OK, MessageBoxIcon.Information, DefaultButton.OK);
		}
		public MessageBoxForm(string text, string caption, string help, MessageBoxType buttons, ResourceManager resourceManager)
		{
			// is texts marked as resource ?
			if (text.StartsWith("##"))
			{
				caption = resourceManager.GetText(caption);
				text = resourceManager.GetText(text);
				help = resourceManager.GetText(help);
			}

			// Shown with the information icon.
			m_MessageBox =  new MsgBoxForm(caption, text, help, buttons, MessageBoxIcon.Information, DefaultButton.OK);
		}
		public MessageBoxForm(string text, string caption, string help, MessageBoxType buttons, MessageBoxIcon icon, ResourceManager resourceManager)
		{
			// is texts marked as resource ?
			if (text.StartsWith("##"))
			{
				caption = resourceManager.GetText(caption);
				text = resourceManager.GetText(text);
				help = resourceManager.GetText(help);
			}

			m_MessageBox =  new MsgBoxForm(caption, text, help, buttons, icon, DefaultButton.OK);
		}
		public MessageBoxForm(string text, string caption, string help, MessageBoxType buttons, MessageBoxIcon icon, DefaultButton defaultbutton, ResourceManager resourceManager)
		{
			// is texts marked as resource ?
			if (text.StartsWith("##"))
			{
				caption = resourceManager.GetText(caption);
				text = resourceManager.GetText(text);
				help = resourceManager.GetText(help);
			}

			m_MessageBox =  new MsgBoxForm(caption, text, help, buttons, icon, defaultbutton);
		}
		public MessageBoxForm(string text, string caption, string help, MessageBoxType buttons, MessageBoxIcon icon, DefaultButton defaultbutton)
		{
			m_MessageBox =  new MsgBoxForm(caption, text, help, buttons, icon, defaultbutton);
		}
		public MessageBoxForm(string text, string caption,  MessageBoxType buttons, MessageBoxIcon icon, DefaultButton defaultbutton, System.Exception e, ResourceManager resourceManager)
		{
			// When the exception or the resource manager is missing, the error box is shown and
			// m_MessageBox stays null, so a later ShowDialog shows nothing more.
			if (e == null || resourceManager == null)
			{
				MessageBox.Show("Wrong parameters!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// is texts marked as resource ?
			if (text.StartsWith("##"))
			{
				caption = resourceManager.GetText(caption);
				text = resourceManager.GetText(text);
			}

			string name = e.GetType().ToString();
			// Keeps the leading dot of the type name; for example "App.InfoException" becomes
			// ".InfoException", the form compared below.
			name = name.Remove(0, name.LastIndexOf('.'));
			// Info and shutdown exceptions never get a details view; a YesDetails request falls
			// back to a plain OK box.
			if ((name == ".InfoException" && buttons == MessageBoxType.YesDetails) ||
				(name == ".ApplicationShutDownException" && buttons == MessageBoxType.YesDetails))
			{
				m_MessageBox =  new MsgBoxForm(caption, text, MessageBoxType.OK, icon, DefaultButton.OK);
			}
			else
			{
				m_MessageBox = new MsgBoxForm(caption, text, buttons, icon, defaultbutton, (Control) new ExceptionVisualizer(e), true);
			}
		}
		#endregion

		/// <summary>
		/// Shows modal box.
		/// </summary>
		/// <remarks>Uses last parent window if a call to this method is performed more than once.</remarks>
		/// <returns>Users choice.</returns>
		public new DialogResult ShowDialog()
		{
			// The visible box is the inner MsgBoxForm; this form itself is never shown.
			return m_MessageBox == null ? DialogResult.None : m_MessageBox.ShowDialog();
		}
		
		/// <summary>
		/// Shows modal box using specified window as owner.
		/// </summary>
		/// <param name="window">Owner window.</param>
		/// <returns>Users choice.</returns>
		public new DialogResult ShowDialog(IWin32Window window)
		{
			return m_MessageBox == null ? DialogResult.None : m_MessageBox.ShowDialog(window);
		}
		#endregion
		
		#region Fields
		protected MsgBoxForm m_MessageBox;
		#endregion
	}
}
