/*
 * Shows a fixed-size modal dialog with a drop-down of the languages that
 * Common.ResourceManager.GetAllLanguages reports, preselecting the one whose folder matches the
 * current language folder path. On OK, the chosen language's folder, not its display name, is
 * written to the session data under @Language. Display names and folders are kept in parallel, so
 * an index picked in the combo box maps straight to its folder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The program's options (Tools - Options): the language of its texts, one of the language
	/// folders it ships (each marked by its psdconfig.xml), kept in the session file
	/// (@Language) and used from the next start where no oscop.ini names a language.
	/// </summary>
	public class OptionsDialog : Form
	{
		private Label m_LabelLanguage = new Label();
		private ComboBox m_Languages = new ComboBox();
		private Button m_ButtonOK = new Button();
		private Button m_ButtonCancel = new Button();
		/// <summary>
		/// Each entry sits at the same index as its language name in m_Languages, which is how
		/// ButtonOK_Click turns SelectedIndex back into a folder.
		/// </summary>
		private ArrayList m_Folders = new ArrayList();

		public OptionsDialog()
		{
			Text = BaseManager.ResourceMgr.GetText("##/Resources/OptionsDialog/Caption");
			Icon = Common.ResourceManager.GetIcon("PSDConfig_Application.ico");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(290, 80);

			m_LabelLanguage.Text = BaseManager.ResourceMgr.GetText("##/Resources/OptionsDialog/Language");
			m_LabelLanguage.Location = new Point(10, 12);
			m_LabelLanguage.Size = new Size(100, 21);
			m_Languages.DropDownStyle = ComboBoxStyle.DropDownList;
			m_Languages.Location = new Point(110, 10);
			m_Languages.Size = new Size(170, 21);
			foreach (LanguageAndFolder language in Common.ResourceManager.GetAllLanguages())
			{
				m_Folders.Add(language.Folder);
				m_Languages.Items.Add(language.Language);
				// The folder paths are compared case-insensitively. If no folder matches,
				// SelectedIndex stays -1 and the list opens with nothing chosen.
				if (string.Compare(language.Folder, Common.ResourceManager.LanguageFolderPath, true) == 0)
					m_Languages.SelectedIndex = m_Languages.Items.Count - 1;
			}

			m_ButtonOK.Text = BaseManager.ResourceMgr.GetText("##/Resources/Common/Buttons/OK");
			// With this DialogResult set, clicking the button closes the modal dialog with OK.
			m_ButtonOK.DialogResult = DialogResult.OK;
			m_ButtonOK.Location = new Point(124, 45);
			m_ButtonOK.Click += new EventHandler(ButtonOK_Click);
			m_ButtonCancel.Text = BaseManager.ResourceMgr.GetText("##/Resources/Common/Buttons/Cancel");
			m_ButtonCancel.DialogResult = DialogResult.Cancel;
			m_ButtonCancel.Location = new Point(205, 45);
			AcceptButton = m_ButtonOK;
			CancelButton = m_ButtonCancel;
			Controls.AddRange(new Control[] { m_LabelLanguage, m_Languages, m_ButtonOK, m_ButtonCancel });
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// Without a selection nothing is written, so the session keeps whatever language it
			// already had.
			if (m_Languages.SelectedIndex >= 0)
				SessionManager.Singleton.SetSessionData("//SessionManagement/@Language", (string)m_Folders[m_Languages.SelectedIndex]);
		}
	}
}
