using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.HTMLViewControl;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The view manager's commands of the File, Tools and Help menus and the navigation: import and
	/// export of the exchange file, the documentation printed or written to a file, the printer
	/// setup, help, the about and options dialogs, Goto, and the error panel's previous and next
	/// error.
	/// </summary>
	public partial class Manager
	{
		private const string FilesResourcePath = "##/Resources/PSDConfig/Files/";

		/// <summary>The validation errors in the views' property grids (a GotoTarget each, Index the attribute row).</summary>
		private ArrayList m_Errors = new ArrayList();
		private int m_ErrorIndex = -1;

		#region Import / Export
		/// <summary>
		/// Writes the power system, topology and configuration to the exchange file chosen.
		/// </summary>
		private void ExportFiles()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = BaseManager.ResourceMgr.GetText(FilesResourcePath + "ExchangeFiles");
			if (dialog.ShowDialog(m_MainForm) != DialogResult.OK)
				return;
			DataExchangeIdentifier identifier = new DataExchangeIdentifier(dialog.FileName, null);
			if (Execute(CommandObject.CommandType.Export, identifier) != null)
			{
				try
				{
					((XmlDocument)identifier.DataExchangeDataObject).Save(dialog.FileName);
				}
				catch (Exception e)
				{
					ShowError(e);
				}
			}
		}

		/// <summary>
		/// Reads an exchange file chosen back in place of the power system and topology (the
		/// business layer asks whether to replace them); a file that is not an exchange file is
		/// refused.
		/// </summary>
		private void ImportFiles()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = BaseManager.ResourceMgr.GetText(FilesResourcePath + "ExchangeFiles");
			if (dialog.ShowDialog(m_MainForm) != DialogResult.OK)
				return;
			DataExchangeIdentifier identifier = new DataExchangeIdentifier(dialog.FileName, null);
			DataExchangeFileInfo info = (DataExchangeFileInfo)Execute(CommandObject.CommandType.GetImportFileInfo, identifier);
			if (info == null)
				return;
			// the document comes with the information only when the file is an exchange file
			if (!info.IsWellBalanced || !(info.DataExchangeBaseObject is XmlDocument))
			{
				ShowMessage(BaseManager.ResourceMgr.GetText(FilesResourcePath + "Import"),
					string.Format(BaseManager.ResourceMgr.GetText(FilesResourcePath + "NoExchangeFile"), dialog.FileName), MessageBoxIcon.Error);
				return;
			}
			identifier.Elements = info.Elements;
			identifier.DataExchangeBaseObject = info.DataExchangeBaseObject;
			Execute(CommandObject.CommandType.Import, identifier);
		}

		/// <summary>
		/// Runs a command on the root of the objects; a failure is shown. The command's result
		/// (the command itself when it has none), null when it failed.
		/// </summary>
		private object Execute(CommandObject.CommandType type, object data)
		{
			CommandObject cmd = new CommandObject(type);
			cmd.Context = m_LoadedDatabase;
			cmd.Data = data;
			try
			{
				DoCommand(cmd);
			}
			catch (Exception e)
			{
				cmd.Status = CommandObject.CommandStatus.Error;
				cmd.Exception = e;
			}
			if (cmd.Status != CommandObject.CommandStatus.Ok)
			{
				ShowError(cmd.Exception ?? new Common.InfoException(cmd.ToString()));
				return null;
			}
			return cmd.Result ?? cmd;
		}

		/// <summary>A message box with OK.</summary>
		private void ShowMessage(string caption, string text, MessageBoxIcon icon)
		{
			using (MsgBoxForm box = new MsgBoxForm(caption, text, MessageBoxType.OK, icon, DefaultButton.OK))
				box.ShowDialog(m_MainForm);
		}

		private void ShowError(Exception e)
		{
			new MessageBoxForm(e.Message, BaseManager.ResourceMgr.GetText("##/Resources/PSDConfig/Caption"), MessageBoxType.OK,
				MessageBoxIcon.Error, DefaultButton.OK, e, BaseManager.ResourceMgr).ShowDialog(m_MainForm);
		}
		#endregion

		#region Printing
		/// <summary>
		/// Prints the documentation of the view shown (its tree, then each object's properties and
		/// values), or previews it; printing to a file writes the file chosen, its format by its
		/// extension (TXT, HTM, HTML, XML).
		/// </summary>
		private void PrintDocumentation(bool preview)
		{
			PrinterSettings.FormatterType formatter = m_PrintSettings.Formatter;
			string file = null;
			if (preview)
			{
				m_PrintSettings.Formatter = PrinterSettings.FormatterType.Paper;
			}
			else if (formatter != PrinterSettings.FormatterType.Paper)
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = BaseManager.ResourceMgr.GetText(FilesResourcePath + "PrintFiles");
				if (dialog.ShowDialog(m_MainForm) != DialogResult.OK)
					return;
				file = dialog.FileName;
			}
			m_PrintSettings.Preview = preview;
			try
			{
				if (IsPrintable())
					((DataBaseDummy)m_LoadedDatabase).PrintPSDDocumentation(m_PrintSettings, m_SubManager == m_MainForm.m_ConfigurationManager,
						m_SubManager == m_MainForm.m_TopologyManager, m_SubManager == m_MainForm.m_PowerSystemManager, file);
			}
			catch (Exception e)
			{
				ShowError(e);
			}
			finally
			{
				m_PrintSettings.Formatter = formatter;
				m_PrintSettings.Preview = false;
			}
		}

		/// <summary>
		/// The printer setup: the printer and its paper, or printing to a file (a file of the
		/// format its extension names, chosen when printing).
		/// </summary>
		private void OpenPrinterDialog()
		{
			PrintDialog dialog = new PrintDialog();
			dialog.PrinterSettings = m_PrintSettings.PageSettings != null ? m_PrintSettings.PageSettings.PrinterSettings : new System.Drawing.Printing.PrinterSettings();
			dialog.PrinterSettings.PrintToFile = m_PrintSettings.Formatter != PrinterSettings.FormatterType.Paper;
			if (dialog.ShowDialog(m_MainForm) != DialogResult.OK)
				return;
			if (dialog.PrinterSettings.PrintToFile)
			{
				m_PrintSettings.Formatter = PrinterSettings.FormatterType.HTML;
				return;
			}
			m_PrintSettings.Formatter = PrinterSettings.FormatterType.Paper;
			try
			{
				m_PrintSettings.PageSettings = dialog.PrinterSettings.DefaultPageSettings;
			}
			catch (System.Drawing.Printing.InvalidPrinterException)
			{
				m_PrintSettings.PageSettings = null;
			}
		}

		/// <summary>
		/// Prints what the active control of the view shown shows (the topology view takes
		/// PrintSubView).
		/// </summary>
		private void PrintDevice()
		{
			if (!IsPrintable())
				return;
			try
			{
				Raise(null, ManagerMessageType.Print);
				Raise(null, ManagerMessageType.PrintSubView);
			}
			catch (Exception e)
			{
				ShowError(e);
			}
		}

		/// <summary>
		/// The print settings are valid (what the bars' print items wait for): a paper output
		/// needs a printer; else a message says so.
		/// </summary>
		private bool IsPrintable()
		{
			if (!m_PrintSettings.IsValid)
				ShowMessage(BaseManager.ResourceMgr.GetText("##/Resources/PSDConfig/Caption"), BaseManager.ResourceMgr.GetText(FilesResourcePath + "NoPrinter"), MessageBoxIcon.Error);
			return m_PrintSettings.IsValid;
		}
		#endregion

		#region Tools and Help
		/// <summary>
		/// The page of the presentation layer's reports.
		/// </summary>
		private void OpenReporter()
		{
			((Common.Reporter)Presentation.Reporter.Singleton).Show();
		}

		private void ShowAboutBox()
		{
			ShowMessage(BaseManager.ResourceMgr.GetText("##/Resources/AboutBox/Caption"),
				BaseManager.ResourceMgr.GetText("##/Resources/PSDConfig/Caption") + "\n" + string.Format(BaseManager.ResourceMgr.GetText("##/Resources/AboutBox/Version"), Application.ProductVersion),
				MessageBoxIcon.Information);
		}

		private void ShowConfigDialog()
		{
			new OptionsDialog().ShowDialog(m_MainForm);
		}

		/// <summary>
		/// The contents of the help file.
		/// </summary>
		private void ShowHelpTopics()
		{
			HelpManager.ShowHelp(m_MainForm, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/HelpTopics"));
		}

		/// <summary>
		/// The help of what the active control of the view shown shows (the information view takes
		/// DisplayHelp).
		/// </summary>
		private void ShowHelpContext()
		{
			Raise(null, ManagerMessageType.Help);
			Raise(null, ManagerMessageType.DisplayHelp);
		}

		/// <summary>
		/// A page linked from the information view, shown there.
		/// </summary>
		private void ViewInInformationPanel(string fileName)
		{
			HTMLViewControl page = m_SubManager.ActiveControl as HTMLViewControl;
			if (page != null)
				page.DisplayHTMLFile(fileName);
		}

		/// <summary>
		/// The input format of the line sections (SelectSegmentInputFormat) for all lines; the line
		/// shown then shows its sections in the format chosen.
		/// </summary>
		internal void ShowSegmentInputFormat()
		{
			if (new SelectSegmentInputFormat(m_MainForm, this).ShowDialog(m_MainForm) == DialogResult.OK)
				Raise(m_SubManager.SelectedObject, ManagerMessageType.Activate);
		}
		#endregion

		#region Goto, Duplicate, error panel
		/// <summary>
		/// Goes to the first other place the selected object (or an object related to it) is
		/// shown at in the views built so far.
		/// </summary>
		private void Goto()
		{
			if (m_SubManager.SelectedObject == null)
				return;
			ArrayList targets = new ArrayList();
			foreach (BaseSubManager view in Views())
			{
				if (view.TreeControl != null)
					view.GetGotToTargets(m_SubManager.SelectedObject, targets);
			}
			if (targets.Count > 0)
				GoTo((GotoTarget)targets[0]);
		}

		/// <summary>
		/// The value rows selected duplicated (the power-system view's value grid).
		/// </summary>
		private void Duplicate()
		{
			Raise(null, ManagerMessageType.Duplicate);
		}

		private BaseSubManager[] Views()
		{
			return new BaseSubManager[] { m_MainForm.m_PowerSystemManager, m_MainForm.m_TopologyManager, m_MainForm.m_ConfigurationManager };
		}

		/// <summary>
		/// Shows the view of the target, selects its object there (with the message the view
		/// selects by) and puts the focus into the target's control.
		/// </summary>
		private void GoTo(GotoTarget target)
		{
			BaseManager.CommandType show = BaseManager.CommandType.ShowConfigView;
			ManagerMessageType select = ManagerMessageType.LayerSelect;
			if (target.SubManager == m_MainForm.m_PowerSystemManager)
			{
				show = BaseManager.CommandType.ShowPowerSystemView;
				select = ManagerMessageType.Activate;
			}
			else if (target.SubManager == m_MainForm.m_TopologyManager)
			{
				show = BaseManager.CommandType.ShowTopologyView;
				select = ManagerMessageType.SelectObject;
			}
			if (m_SubManager != target.SubManager)
				DoCommand(show, null);
			Raise(target.Target, select);
			target.Control.Focus();
		}

		/// <summary>
		/// Joins the main window's error panel: it counts the validation errors left in the views'
		/// property grids whenever the program waits for input, and its Previous and Next go to them.
		/// </summary>
		internal void JoinErrorPanel()
		{
			m_MainForm.m_ErrorPanel.PrevError += delegate { GoToError(-1); };
			m_MainForm.m_ErrorPanel.NextError += delegate { GoToError(1); };
			Application.Idle += new EventHandler(CountErrors);
		}

		private void CountErrors(object sender, EventArgs e)
		{
			if (m_MainForm.IsDisposed)
			{
				Application.Idle -= new EventHandler(CountErrors);
				return;
			}
			ArrayList errors = new ArrayList();
			foreach (BaseSubManager view in Views())
			{
				PASCategoryGridView grid = Find(view, typeof(PASCategoryGridView)) as PASCategoryGridView;
				if (grid == null || grid.DataSource == null)
					continue;
				foreach (DataRow row in grid.DataSource.GetErrors())
					errors.Add(new GotoTarget(view, grid, (IObjectBase)grid.MainPresentationObject, grid.DataSource.Rows.IndexOf(row)));
			}
			m_Errors = errors;
			m_MainForm.m_ErrorPanel.ErrorCount = errors.Count;
		}

		/// <summary>
		/// Goes to the next (step 1) or previous (step -1) error: its view shown, its object
		/// selected, the attribute in error the current cell of the property grid.
		/// </summary>
		private void GoToError(int step)
		{
			if (m_Errors.Count == 0)
				return;
			m_ErrorIndex = ((m_ErrorIndex + step) % m_Errors.Count + m_Errors.Count) % m_Errors.Count;
			GotoTarget error = (GotoTarget)m_Errors[m_ErrorIndex];
			GoTo(error);
			DataGridView grid = (DataGridView)Find(error.Control, typeof(DataGridView));
			DataRow attribute = ((PASCategoryGridView)error.Control).DataSource.Rows[error.Index];
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (row.Tag == attribute)
					grid.CurrentCell = row.Cells[1];
			}
		}

		/// <summary>
		/// The first control of the type in the parent's controls or below them.
		/// </summary>
		private static Control Find(Control parent, Type type)
		{
			foreach (Control control in parent.Controls)
			{
				Control found = type.IsInstanceOfType(control) ? control : Find(control, type);
				if (found != null)
					return found;
			}
			return null;
		}
		#endregion
	}
}
