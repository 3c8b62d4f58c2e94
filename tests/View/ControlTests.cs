/*
 * Tests of the view's trees, property grid, value grid and information page. Each fact hands the
 * name of a static job method to program.Run, usually with the data file. The job then drives
 * Manager.Singleton with commands and inspects the controls it finds under the current
 * sub-manager. Controls are found by a depth-first search for the first control of a type, and
 * trees and grids are flattened into single strings (Nodes, Rows, Headers, Cells), so each check
 * compares one text. The only state shared between runs is the session file, which one fact
 * deletes and then writes and reads with two runs in a row.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView;
using Manager = Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView.Manager;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.HTMLViewControl;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Tests.View
{
	/// <summary>
	/// The views' controls through the program (data/project.txt: two networks, a double and a
	/// single line with their sections, a substation with busbars and a feeder, a recorder with a
	/// DAU and two channels): the trees, the property grid, the value grid, the information page.
	/// </summary>
	public partial class ViewTests
	{
		/// <summary>
		/// Data file that most facts hand to program.Run. The expected tree texts, property rows
		/// and section cells below all depend on its contents.
		/// </summary>
		const string Data = "View/data/project.txt";

		/// <summary>
		/// Depth-first search in which each child is tested before its own children, and the first
		/// match in Controls order wins. When two controls have the type, the one earlier in the
		/// control tree is returned; when none has it, null is returned.
		/// </summary>
		static T Find<T>(Control parent) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				// The ?? only recurses into the child when the child itself is not a T.
				T found = control as T ?? Find<T>(control);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>The tree's nodes: "text(children, ...)".</summary>
		static string Nodes(TreeNodeCollection nodes)
		{
			ArrayList texts = new ArrayList();
			// Children are rendered recursively in parentheses. A root R holding A (which has a
			// child C) and B becomes "R(A(C), B)". A leaf gets no parentheses, and an empty
			// collection gives an empty string.
			foreach (TreeNode node in nodes)
				texts.Add(node.Text + (node.Nodes.Count > 0 ? "(" + Nodes(node.Nodes) + ")" : ""));
			// ToArray with typeof(string) gives an array typed string[], which the cast needs
			// before string.Join.
			return string.Join(", ", (string[])texts.ToArray(typeof(string)));
		}

		/// <summary>
		/// The show command has to run first, because the sub-manager changes with the view. The
		/// TreeView is then searched inside the first control of tree type T under the new
		/// sub-manager.
		/// </summary>
		static TreeView Tree<T>(BaseManager.CommandType show) where T : BaseTree
		{
			Manager.Singleton.DoCommand(show, null);
			return Find<TreeView>(Find<T>(Manager.Singleton.SubManager));
		}

		static TreeNode Node(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode node in nodes)
			{
				// Matches the exact text depth-first, so with duplicate texts the node earliest in
				// tree order is returned; null when no node has the text.
				TreeNode found = node.Text == text ? node : Node(node.Nodes, text);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void EachTreeShowsItsObjectsOfTheDatabase() { program.Run(nameof(TreesJob), Data); }

		static void TreesJob(PSDConfig form)
		{
			// Besides the texts, the line node's tooltip must name its kind and its image key must
			// exist in the tree's image list. The configuration tree lists channels under their
			// DAU with an ordinal prefix and ends with the folder for devices without substation.
			TreeView powerSystem = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			Assert.Equal("Power system(North(Alpha - Beta, Alpha - Gamma), South)", Nodes(powerSystem.Nodes));
			TreeNode line = Node(powerSystem.Nodes, "Alpha - Beta");
			Assert.Equal("Line", line.ToolTipText);
			Assert.True(powerSystem.ImageList.Images.ContainsKey(line.ImageKey));
			Assert.Equal("Topology(Alpha(Busbar A(Feeder A1), Busbar B))", Nodes(Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView).Nodes));
			Assert.Equal("Configuration(Alpha(Recorder Alpha(1: DAU 1(1: IL1 Feeder A1, 2: UL1 Feeder A1)))), Devices without substation",
				Nodes(Tree<ConfigurationTree>(BaseManager.CommandType.ShowConfigView).Nodes));
		}

		[Fact]
		public void TreesFollowNewRenamedAndDeletedObjects() { program.Run(nameof(NotificationsJob), Data); }

		static void NotificationsJob(PSDConfig form)
		{
			// The objects are changed through commands and the tree is checked only at the end, so
			// the tree must have followed the create, rename and delete notifications by itself.
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			IObjectBase powerSystem = (IObjectBase)Node(tree.Nodes, "Power system").Tag;

			// a new network under the power system
			CommandObject create = Do(CommandObject.CommandType.CreateObject, powerSystem, typeof(PSDGroupNetwork));
			// The new network's attributes start from its initialized table. The three values set
			// here are enough for validation to pass, which the Ok status and the absence of row
			// errors confirm.
			AttributeTable attributes = ((PSDGroupNetwork)create.Result).GetInitializedAttributes();
			attributes.SetValue("folderName", "attributeValueText", "East");
			attributes.SetValue("nominalVoltage", "attributeValueText", "20");
			attributes.SetValue("operatingVoltage", "attributeValueText", "20");
			Assert.Equal(CommandObject.CommandStatus.Ok, Do(CommandObject.CommandType.ValidateAndSaveAttributes, create.Result, attributes).Status);
			Assert.False(attributes.DataTable.HasErrors);
			// a network renamed
			IObjectBase south = (IObjectBase)Node(tree.Nodes, "South").Tag;
			// The rename edits a copy of the network's data table, so the object keeps its own
			// data until the save command takes the table.
			attributes = new AttributeTable(((IObjectProperties)south).Data.Copy());
			attributes.SetValue("folderName", "attributeValueText", "West");
			Assert.Equal(CommandObject.CommandStatus.Ok, Do(CommandObject.CommandType.ValidateAndSaveAttributes, south, attributes).Status);
			// a line deleted, the question answered with OK
			Timer answer = new Timer();
			// The delete command asks with a modal message box. A forms timer ticks inside that
			// box's message loop and answers every open MsgBoxForm with OK, which lets the command
			// return.
			answer.Tick += delegate
			{
				// OpenForms is copied first, because setting DialogResult closes the form and
				// would change the collection while it is being enumerated.
				foreach (Form open in new ArrayList(Application.OpenForms))
					if (open is MsgBoxForm)
						open.DialogResult = DialogResult.OK;
			};
			answer.Start();
			Assert.Null(Do(CommandObject.CommandType.DeleteObject, Node(tree.Nodes, "Alpha - Gamma").Tag, null).Context);
			answer.Stop();

			// The renamed network keeps its place, the new one is appended last, and the deleted
			// line is gone.
			Assert.Equal("Power system(North(Alpha - Beta), West, East)", Nodes(tree.Nodes));
			Assert.True(Find<PowerSystemTree>(Manager.Singleton.SubManager).Contains((IObjectBase)create.Context));
		}

		static CommandObject Do(CommandObject.CommandType type, object context, object data)
		{
			// Runs a command with the given context and data through the manager, then returns it
			// so the caller can read the Status, Result and Context that DoCommand filled in.
			CommandObject cmd = new CommandObject(type);
			cmd.Context = context;
			cmd.Data = data;
			Manager.Singleton.DoCommand(cmd);
			return cmd;
		}

		[Fact]
		public void AnEmptyDatabaseShowsTheSectionFolders() { program.Run(nameof(EmptyJob), "View/data/empty.txt"); }

		static void EmptyJob(PSDConfig form)
		{
			// With no records, each tree still shows its root folders and nothing beneath them.
			Assert.Equal("Power system", Nodes(Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView).Nodes));
			Assert.Equal("Topology", Nodes(Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView).Nodes));
			Assert.Equal("Configuration, Devices without substation", Nodes(Tree<ConfigurationTree>(BaseManager.CommandType.ShowConfigView).Nodes));
		}

		[Fact]
		public void SelectingALineShowsItsPropertiesAndSections() { program.Run(nameof(LineJob), Data); }

		static void LineJob(PSDConfig form)
		{
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			// The tree takes the focus before the selection. The selected line must then reach the
			// sub-manager as its SelectedObject.
			tree.Focus();
			Assert.True(tree.ContainsFocus);
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Beta");
			Assert.Equal("Alpha - Beta", Manager.Singleton.SubManager.SelectedObject.Name);

			// its attributes by category (in the order the presentation layer gives): name and value;
			// a list's values to choose from, read-only ones not editable
			DataGridView properties = Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager));
			// Category header rows start each group. An unassigned feeder has an empty value,
			// which produces the spaces before the separators.
			Assert.Equal("Feeders: Left feeder= , Right feeder=  | Feeders of the double line: Feeder 1=Alpha \\ Busbar A \\ Feeder A1, Feeder 2=  | "
				+ "General: Double line=Yes, Line length (km)=14.500, Name=Alpha - Beta", Rows(properties));
			// The double-line flag is edited in a combo box cell whose items are exactly No and
			// Yes, in that order.
			Assert.Equal(new object[] { "No", "Yes" }, new ArrayList(((DataGridViewComboBoxCell)Row(properties, "Double line").Cells[1]).Items).ToArray());
			Assert.True(Row(properties, "Line length (km)").ReadOnly);
			Assert.False(Row(properties, "Name").ReadOnly);

			// its sections in the value grid: the columns of the active input format with those of a double line
			TopologyValueGridControl values = Find<TopologyValueGridControl>(Manager.Singleton.SubManager);
			Assert.True(values.Visible);
			TabControl pages = Find<TabControl>(values);
			// The first tab is the R1, X1 and R0, X0 input format. For a double line its grid adds
			// the coupling columns RM/RL and XM/XL at the end.
			Assert.Equal("R1, X1 and R0, X0", pages.TabPages[0].Text);
			DataGridView sections = Find<DataGridView>(pages);
			Assert.Equal("Name, Type, Modal transformation, Length (km), Resistance R1, Reactance X1, Capacitance C1, Resistance R0, Reactance X0, Capacitance C0, RM/RL, XM/XL",
				Headers(sections));
			// Cells compares formatted values, so the numbers are checked as displayed: a 12.5 km
			// overhead section with R1 0.05 and X1 0.188496.
			Assert.Equal("Overhead | Overhead line | Fortescue | 12.5 | 0.05 | 0.188496", Cells(sections.Rows[0], 6));
			Assert.Equal("Cable | Three-phase cable", Cells(sections.Rows[1], 2));
			Assert.Equal(2, sections.Rows.Count);

			// a single line: its section, without the double line's columns
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Gamma");
			Assert.Equal("Alpha - Gamma", Row(properties, "Name").Cells[1].Value);
			// The value grid's DataGridView is looked up again after the new selection instead of
			// reusing the earlier reference.
			sections = Find<DataGridView>(Find<TabControl>(values));
			Assert.DoesNotContain("RM/RL", Headers(sections));
			Assert.Equal("Overhead | Overhead line", Cells(sections.Rows[0], 2));
			Assert.Equal(1, sections.Rows.Count);
		}

		[Fact]
		public void PropertyGridHandsAnEditOnAndShowsTheValidationsErrors() { program.Run(nameof(PropertyEditJob), Data); }

		static void PropertyEditJob(PSDConfig form)
		{
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Beta");
			PASCategoryGridView grid = Find<PASCategoryGridView>(Manager.Singleton.SubManager);
			// the validation (as the view would have it done) refuses the name
			ArrayList handedOn = new ArrayList();
			// The handler takes the place of the validation: it records each message type the grid
			// hands on and puts an error on the name row's attributeValue column, as a refusal
			// would.
			grid.ControlMessage += delegate (object table, ControlMessageType type)
			{
				handedOn.Add(type);
				((AttributeTable)table).GetRow("folderName").SetColumnError("attributeValue", "The text must have 1 to 32 characters.");
			};
			// The grid has no errors before the edit.
			Assert.True(grid.IsValid);

			// Clearing the name hands one message on and then opens a message box, which Answer
			// closes with OK.
			Answer<MsgBoxForm>(box => box.DialogResult = DialogResult.OK, delegate { Row(Find<DataGridView>(grid), "Name").Cells[1].Value = ""; });
			Assert.Equal(new object[] { ControlMessageType.SelectedIndexChanged }, handedOn.ToArray());
			// The empty name stays in the grid's data source even though it was refused.
			Assert.Equal("", grid.DataSource.Select("attributeName = 'folderName'")[0]["attributeValueText"]);
			// The error set on the table shows as the cell's ErrorText, and IsValid turns false.
			Assert.Equal("The text must have 1 to 32 characters.", Row(Find<DataGridView>(grid), "Name").Cells[1].ErrorText);
			Assert.False(grid.IsValid);
		}

		/// <summary>The grid's rows: "category: name=value, ... | category: ...".</summary>
		static string Rows(DataGridView grid)
		{
			string rows = "";
			foreach (DataGridViewRow row in grid.Rows)
			{
				// A null Tag marks a category header, which starts a new "category:" group; other
				// rows are attributes. For example, header General followed by Name=X and Length=1
				// gives "General: Name=X, Length=1", and a second header adds " | " before its own
				// name.
				if (row.Tag == null)
					rows += (rows == "" ? "" : " | ") + row.Cells[0].Value + ":";
				else
					rows += (rows.EndsWith(":") ? " " : ", ") + row.Cells[0].Value + "=" + row.Cells[1].Value;
			}
			return rows;
		}

		static DataGridViewRow Row(DataGridView grid, string name)
		{
			// Only attribute rows, those with a non-null Tag, are matched on the first cell's
			// text, so a category header with the same name is never returned; null when nothing
			// matches.
			foreach (DataGridViewRow row in grid.Rows)
				if (row.Tag != null && (string)row.Cells[0].Value == name)
					return row;
			return null;
		}

		static string Headers(DataGridView grid)
		{
			// Header texts in the Columns collection's order, joined with commas.
			ArrayList headers = new ArrayList();
			foreach (DataGridViewColumn column in grid.Columns)
				headers.Add(column.HeaderText);
			return string.Join(", ", (string[])headers.ToArray(typeof(string)));
		}

		/// <summary>The first cells of the row as shown.</summary>
		static string Cells(DataGridViewRow row, int count)
		{
			// Reads FormattedValue rather than Value, so the texts are the ones the grid displays.
			// A count larger than the row's cell count throws on the index.
			string[] texts = new string[count];
			for (int i = 0; i < count; i++)
				texts[i] = Convert.ToString(row.Cells[i].FormattedValue);
			return string.Join(" | ", texts);
		}

		[Fact]
		public void InformationViewShowsTheShortInstructions() { program.Run(nameof(InformationJob)); }

		static void InformationJob(PSDConfig form)
		{
			// The information page must become the sub-manager's active control. Its text is read
			// from the first LinkLabel inside it, with lines separated by \n.
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowInformationView, null);
			HTMLViewControl page = Find<HTMLViewControl>(Manager.Singleton.SubManager);
			Assert.Same(page, Manager.Singleton.SubManager.ActiveControl);
			Assert.StartsWith("Short instructions\nThe power system description holds the networks", Find<LinkLabel>(page).Text);
			Assert.Contains("\nPower system\nThe tree shows the networks", Find<LinkLabel>(page).Text);
		}

		[Fact]
		public void TheNextStartRestoresTheValueGridHeightAndTreeWidth()
		{
			// The session file sits under LocalApplicationData, which the test environment's
			// XDG_DATA_HOME places in this run's folder. Deleting it first means the save job
			// starts from defaults, and the restore job can only see what the save job wrote.
			string session = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SessionManagement", "ViewJobs.xml");
			if (File.Exists(session))
				File.Delete(session);
			// The two runs are sequential, and the second checks the sizes the first one left
			// behind.
			program.Run(nameof(SessionSaveJob), Data);
			program.Run(nameof(SessionRestoreJob), Data);
		}

		static void SessionSaveJob(PSDConfig form)
		{
			// The cast requires the power system manager to be the sub-manager when the job
			// starts.
			PowerSystemManager powerSystem = (PowerSystemManager)Manager.Singleton.SubManager;
			// The job only sets the sizes and never saves them, so the next run's checks show they
			// were stored as this run ended.
			powerSystem.GetValueGrid.Height = 222;
			Find<PowerSystemTree>(powerSystem).Parent.Width = 300;
		}

		static void SessionRestoreJob(PSDConfig form)
		{
			PowerSystemManager powerSystem = (PowerSystemManager)Manager.Singleton.SubManager;
			// Both values must come back exactly: 222 pixels high and 300 wide.
			Assert.Equal(222, powerSystem.GetValueGrid.Height);
			Assert.Equal(300, Find<PowerSystemTree>(powerSystem).Parent.Width);
		}
	}
}
