using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView;
using Manager = Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView.Manager;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests.View
{
	/// <summary>
	/// The file, print, help and dialog jobs through the program (data/exchange.txt: a network with a
	/// double line of two sections and a single line, a substation with two busbars and a feeder, a
	/// recorder with a DAU and a channel, the password "secret"; ids other than those an import
	/// gives the objects it stores anew). The dialogs are answered in turn by a timer, as a user
	/// would.
	/// </summary>
	public partial class ViewTests
	{
		const string Exchange = "View/data/exchange.txt";

		/// <summary>The texts of the message boxes answered.</summary>
		static readonly ArrayList Messages = new ArrayList();

		/// <summary>
		/// Answers the program's dialogs in the order they come: a file dialog with the file name,
		/// the print dialog with "file" (print to a file), the password dialog with the password,
		/// a message box with its button (DialogResult name), its text kept in Messages; when the
		/// answers are used up, Cancel.
		/// </summary>
		static Timer Answer(params string[] answers)
		{
			Queue queue = new Queue(answers);
			Form answered = null;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				ArrayList open = new ArrayList(Application.OpenForms);
				Form dialog = (Form)open[open.Count - 1];
				if (dialog == answered)
					return;
				// a dialog not expected is closed, a message box with its text kept
				string answer = queue.Count > 0 ? (string)queue.Peek() : "Cancel";
				if (dialog is MsgBoxForm)
				{
					Messages.Add(Message((MsgBoxForm)dialog));
					dialog.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), answer);
				}
				else if (queue.Count == 0 && (dialog is CheckPasswordDialog || dialog.GetType().Name == "DialogForm"))
					dialog.DialogResult = DialogResult.Cancel;
				else if (dialog is CheckPasswordDialog)
				{
					Find<TextBox>(dialog).Text = answer;
					dialog.BeginInvoke((MethodInvoker)((Button)dialog.AcceptButton).PerformClick);
				}
				else if (dialog.GetType().Name == "DialogForm")
				{
					foreach (Control control in Controls(dialog))
					{
						if (control is CheckBox && control.Text == "Print to fil&e")
							((CheckBox)control).Checked = answer == "file";
						if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = answer;
					}
					dialog.BeginInvoke((MethodInvoker)((Button)dialog.AcceptButton).PerformClick);
				}
				else
					return;
				if (queue.Count > 0)
					queue.Dequeue();
				answered = dialog;
			};
			timer.Start();
			return timer;
		}

		static ArrayList Controls(Control parent)
		{
			ArrayList all = new ArrayList();
			foreach (Control control in parent.Controls)
			{
				all.Add(control);
				all.AddRange(Controls(control));
			}
			return all;
		}

		/// <summary>Clicks the menu item with the dialogs it opens answered.</summary>
		static void Click(Form form, string menu, string item, params string[] answers)
		{
			Timer timer = Answer(answers);
			MenuItem(form, menu, item).PerformClick();
			timer.Stop();
		}

		static string TempFile(string extension)
		{
			return Path.Combine(Path.GetTempPath(), "psdfiles-" + Guid.NewGuid().ToString("N") + extension);
		}

		/// <summary>The trees of the power system and the topology.</summary>
		static string PowerSystemAndTopology()
		{
			return Nodes(Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView).Nodes) + " | "
				+ Nodes(Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView).Nodes);
		}

		[Fact]
		public void ExportThenImportGivesBackTheSameObjects() { program.Run(nameof(RoundTripJob), Exchange); }

		static void RoundTripJob(PSDConfig form)
		{
			string first = TempFile(".xml"), second = TempFile(".xml");
			string before = PowerSystemAndTopology();
			Click(form, "&File", "&Export...", first);
			Assert.Contains("<OSCOP_P ExportTime=", File.ReadAllText(first));

			// the import asks before it replaces the power system and the topology
			Click(form, "&File", "&Import...", first, "Yes");
			Assert.Equal(new object[] { "The import replaces the whole configuration. Do you want to go on?" }, Messages.ToArray());
			Assert.Equal(before, PowerSystemAndTopology());
			// the DAU stored with the substation and the feeder its channel has now (their new ids)
			Assert.Contains("dau_name = DAU 1\nsubstation_id = 1\nelement_id = 2\n", File.ReadAllText(Environment.GetEnvironmentVariable("OSDAT_DATA_FILE")));

			// the same file but the time and the ids (the import stores the power system and the
			// topology anew, so a reference left to an old id shows as an empty name or an object moved)
			Click(form, "&File", "&Export...", second);
			Regex label = new Regex("ExportTime=\"[^\"]*\"|Id=\"[^\"]*\"|Id\" Value=\"[^\"]*\"");
			Assert.Equal(label.Replace(File.ReadAllText(first), ""), label.Replace(File.ReadAllText(second), ""));
			File.Delete(first);
			File.Delete(second);
		}

		[Fact]
		public void ImportRefusesAFileThatIsNoExchangeFile() { program.Run(nameof(ImportRefusalJob), Exchange); }

		static void ImportRefusalJob(PSDConfig form)
		{
			string before = PowerSystemAndTopology();
			// not XML, and XML of another root
			string text = TempFile(".xml"), other = TempFile(".xml");
			File.WriteAllText(text, "North, Alpha - Beta");
			File.WriteAllText(other, "<Resources><PSDPowerSystemDummy /></Resources>");
			Click(form, "&File", "&Import...", text, "OK");
			Click(form, "&File", "&Import...", other, "OK");

			Assert.Equal(new object[] { text + " is not an exchange file of the power system description; it was not imported.",
				other + " is not an exchange file of the power system description; it was not imported." }, Messages.ToArray());
			Assert.Equal(before, PowerSystemAndTopology());
			File.Delete(text);
			File.Delete(other);
		}

		[Fact]
		public void PrintingToATextFileWritesTheViewsTreePropertiesAndValues() { program.Run(nameof(PrintJob), Exchange); }

		static void PrintJob(PSDConfig form)
		{
			string file = TempFile(".txt");
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowPowerSystemView, null);
			Click(form, "&File", "Printer set&up...", "file");
			Click(form, "&File", "&Print", file);
			Assert.Empty(Messages);

			string printed = File.ReadAllText(file);
			// the tree
			Assert.Contains("Power system\n  North\n    Alpha - Beta\n    Alpha - Gamma\n", printed);
			// the properties of each object, the sections of a line
			Assert.Contains("North/Alpha - Beta\n", printed);
			Assert.Contains("Name: Alpha - Beta\n", printed);
			Assert.Contains("\nName\tType\tModal transformation\tLength (km)\tResistance R1\t", printed);
			Assert.Contains("\nOverhead\tOverhead line\tFortescue\t12.500\t0.0500\t0.1885\t", printed);
			// nothing of the other views
			Assert.DoesNotContain("Busbar B", printed);
			File.Delete(file);
		}

		[Fact]
		public void PasswordDialogRefusesAWrongPasswordAndTakesTheRightOne() { program.Run(nameof(PasswordJob), Exchange); }

		static void PasswordJob(PSDConfig form)
		{
			Timer timer = Answer("guess", "OK", "secret");
			DialogResult result = new CheckPasswordDialog().ShowDialog();
			timer.Stop();
			Assert.Equal(new object[] { "The password is wrong." }, Messages.ToArray());
			Assert.Equal(DialogResult.OK, result);
		}

		/// <summary>Clicks the error panel's Next link.</summary>
		static void ClickNextError(PSDConfig form)
		{
			foreach (Control control in Find<ErrorPanel>(form).Controls)
				if (control.Text == "Next")
					typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ErrorPanelsNextGoesToTheObjectWithTheError() { program.Run(nameof(ErrorPanelJob), Exchange); }

		static void ErrorPanelJob(PSDConfig form)
		{
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Beta");
			PASCategoryGridView grid = Find<PASCategoryGridView>(Manager.Singleton.SubManager);
			// the validation refuses the empty name; its message box is closed
			Answer<MsgBoxForm>(box => box.DialogResult = DialogResult.OK,
				delegate { Row(Find<DataGridView>(grid), "Name").Cells[1].Value = ""; });
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowTopologyView, null);
			Application.RaiseIdle(EventArgs.Empty);

			ErrorPanel panel = Find<ErrorPanel>(form);
			Assert.Equal(1, panel.ErrorCount);
			ClickNextError(form);

			Assert.IsType<PowerSystemManager>(Manager.Singleton.SubManager);
			Assert.Equal("Alpha - Beta", tree.SelectedNode.Text);
			DataGridView rows = Find<DataGridView>(grid);
			Assert.Same(Row(rows, "Name"), rows.CurrentCell.OwningRow);
		}

		[Fact]
		public void HelpGivesTheViewerTheHelpFileAndTopicAlsoForF1OnAMenuItem() { program.Run(nameof(HelpJob), Exchange); }

		static void HelpJob(PSDConfig form)
		{
			// the help viewer writes down what it is given
			string viewer = TempFile(".sh"), given = viewer + ".given";
			File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s\\n' \"$1\" >> \"$0.given\"\n");
			Process.Start("chmod", "+x " + viewer).WaitForExit();
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
			string help = Path.Combine(Application.StartupPath, "resources", "languages", "ENGLISH", "PSDConfig.htm");

			Click(form, "&Help", "&Help topics");
			Assert.Equal(new string[] { help + "::/Contents" }, Lines(given, 1));
			// F1 on the highlighted item of an open menu
			ToolStripMenuItem file = (ToolStripMenuItem)Item(form.MainMenuStrip.Items, "&File");
			file.ShowDropDown();
			MenuItem(form, "&File", "&Export...").Select();
			System.Windows.Forms.Message f1 = System.Windows.Forms.Message.Create(file.DropDown.Handle, 0x100 /* WM_KEYDOWN */, (IntPtr)Keys.F1, IntPtr.Zero);
			file.DropDown.PreProcessMessage(ref f1);
			file.HideDropDown();
			Assert.Equal(new string[] { help + "::/Contents", help + "::/ImportExport" }, Lines(given, 2));
			File.Delete(viewer);
			File.Delete(given);
		}

		/// <summary>The file's lines once it has the number asked for (a program writes it), at most after 10 s.</summary>
		static string[] Lines(string file, int count)
		{
			for (int i = 0; i < 200 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++)
				Thread.Sleep(50);
			return File.ReadAllLines(file);
		}

		[Fact]
		public void GoToShowsTheObjectOfThePropertyGridInItsTree() { program.Run(nameof(GoToJob), Exchange); }

		static void GoToJob(PSDConfig form)
		{
			TreeView tree = Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView);
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, "Feeder A1");
			// the focus in the property grid
			Find<PASCategoryGridView>(Manager.Singleton.SubManager).Focus();
			Assert.False(tree.ContainsFocus);

			Click(form, "&Edit", "&Go to");
			Assert.True(tree.ContainsFocus);
			Assert.Equal("Feeder A1", tree.SelectedNode.Text);
		}

		[Fact]
		public void InputFormatButtonShowsTheSectionsOfAllLinesInTheFormatChosen()
		{
			// lengths in miles
			string windir = Path.Combine(TestEnvironment.Root, "miles");
			Directory.CreateDirectory(windir);
			File.WriteAllText(Path.Combine(windir, "win.ini"), "[OSCOP P]\nPath=" + windir + "\n");
			File.WriteAllText(Path.Combine(windir, "oscop.ini"), "[OSCOP]\nLanguage=EN\n[Intl]\niMeasure=1\nsDecimal=.\n");
			program.Run(nameof(InputFormatJob), Exchange, "WINDIR", windir);
		}

		/// <summary>The chosen format's option of the input format dialog the button opens, then OK.</summary>
		static void ChooseFormat(Button button, string format)
		{
			Answer<SelectSegmentInputFormat>(dialog =>
			{
				foreach (Control control in Controls(dialog))
				{
					if (control is RadioButton && control.Text == format)
						((RadioButton)control).Checked = true;
					if (control is Button && ((Button)control).DialogResult == DialogResult.OK)
						((Button)control).PerformClick();
				}
			}, button.PerformClick);
		}

		static double Cell(DataGridView grid, int row, string header)
		{
			foreach (DataGridViewColumn column in grid.Columns)
				if (column.HeaderText == header)
					return Convert.ToDouble(grid.Rows[row].Cells[column.Index].Value);
			throw new ArgumentException(header);
		}

		static void InputFormatJob(PSDConfig form)
		{
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Beta");
			TopologyValueGridControl values = Find<TopologyValueGridControl>(Manager.Singleton.SubManager);
			Button button = Find<Button>(values.Parent);
			Assert.Equal("...", button.Text);
			// the format of the residual compensation chosen in the dialog
			ChooseFormat(button, "RE/RL and XE/XL");

			Assert.Equal("R1, X1 and RE/RL, XE/XL", Find<TabControl>(values).SelectedTab.Text);
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Gamma");
			Assert.Equal("R1, X1 and RE/RL, XE/XL", Find<TabControl>(values).SelectedTab.Text);

			// kL = (Z0 / Z1 - 1) / 3 of the impedances per mile shown for the cable section
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Beta");
			ChooseFormat(button, "Resistance R0 and reactance X0");
			DataGridView grid = Find<DataGridView>(values);
			double r1 = Cell(grid, 1, "Resistance R1"), x1 = Cell(grid, 1, "Reactance X1");
			double r0 = Cell(grid, 1, "Resistance R0"), x0 = Cell(grid, 1, "Reactance X0");
			double z1 = r1 * r1 + x1 * x1;
			double kL = Math.Sqrt(Math.Pow((r0 * r1 + x0 * x1) / z1 - 1, 2) + Math.Pow((x0 * r1 - r0 * x1) / z1, 2)) / 3;
			ChooseFormat(button, "|kL| and angle of kL");
			Assert.InRange(Cell(Find<DataGridView>(values), 1, "|kL|"), kL * 0.999, kL * 1.001);
		}

		[Fact]
		public void OptionsSavesTheLanguageTheNextStartUses()
		{
			string session = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SessionManagement", "ViewJobs.xml");
			if (File.Exists(session))
				File.Delete(session);
			// a second language folder: the English texts with a French File menu
			string languages = Path.Combine(program.Folder, "resources", "languages"), french = Path.Combine(languages, "FRENCH");
			foreach (string file in Directory.GetFiles(Path.Combine(languages, "ENGLISH")))
				TestEnvironment.CopyFile(file, Path.Combine(french, Path.GetFileName(file)));
			string texts = Path.Combine(french, "psdconfig.xml");
			File.WriteAllText(texts, File.ReadAllText(texts).Replace("Language=\"English\"", "Language=\"Français\"").Replace("\"&amp;File\"", "\"&amp;Fichier\""));
			program.Run(nameof(OptionsJob));

			// the next start, where no oscop.ini names the language
			string windir = Environment.GetEnvironmentVariable("WINDIR");
			Environment.SetEnvironmentVariable("WINDIR", Directory.CreateDirectory(Path.Combine(TestEnvironment.Root, "windows-without-oscop")).FullName);
			try
			{
				program.Run(nameof(FrenchJob));
			}
			finally
			{
				Environment.SetEnvironmentVariable("WINDIR", windir);
				Directory.Delete(french, true);
				File.Delete(session);
			}
		}

		static void OptionsJob(PSDConfig form)
		{
			Answer<OptionsDialog>(dialog =>
			{
				Find<ComboBox>(dialog).SelectedItem = "Français";
				((Button)dialog.AcceptButton).PerformClick();
			}, MenuItem(form, "&Tools", "&Options...").PerformClick);
		}

		static void FrenchJob(PSDConfig form)
		{
			Assert.Equal("&Fichier &Edit &Insert &View &Tools &Help", Texts(form.MainMenuStrip.Items));
		}
	}
}
