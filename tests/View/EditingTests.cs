/*
 * Tests of editing through the view. Each job uses the manager's commands, toolbars, menus, trees
 * and grids as a user would, then reads the data file named by OSDAT_DATA_FILE to check what was
 * saved. Records parses that file into one Hashtable per section of a type, and Record and
 * Sections search those results, so every check re-reads the file as it is at that moment. Answer
 * runs a command while a forms timer waits for the first visible form of a type and answers it,
 * which lets commands that open modal dialogs or message boxes return.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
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
	/// Editing through the view's manager (its commands as the bars, trees and grids give them),
	/// each checked in the data file the database stand-in writes (data/project.txt).
	/// </summary>
	public partial class ViewTests
	{
		/// <summary>The records of the type in the data file: field = value.</summary>
		static ArrayList Records(string type)
		{
			// Sections of the file start at a "[type]" line. A header of another type sets record
			// to null, so its fields are skipped until the next matching header. For example,
			// "[line]", "line_name = A", "[network]", "line_name = B" gives one line record
			// holding line_name A.
			ArrayList records = new ArrayList();
			Hashtable record = null;
			foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("OSDAT_DATA_FILE")))
			{
				if (line.StartsWith("["))
				{
					record = line == "[" + type + "]" ? new Hashtable() : null;
					if (record != null)
						records.Add(record);
				}
				else if (record != null && line.Contains(" = "))
				{
					// Field and value are split at the first " = ", and the value stays a string.
					// A repeated field keeps its last value.
					record[line.Substring(0, line.IndexOf(" = "))] = line.Substring(line.IndexOf(" = ") + 3);
				}
			}
			return records;
		}

		/// <summary>The record of the type whose field has the value; null without one.</summary>
		static Hashtable Record(string type, string field, string value)
		{
			// Uses the value's Equals, so fields are compared as strings and a missing field never
			// matches. The first record in file order wins.
			foreach (Hashtable record in Records(type))
				if (value.Equals(record[field]))
					return record;
			return null;
		}

		/// <summary>The names of the line's sections in the data file, by their order.</summary>
		static string Sections(string lineName)
		{
			// The line's id links it to its sections through line_id. The sections are sorted by
			// ordinal, with a missing ordinal counting as 0, so ordinals 2 and 1 list the second
			// one first. SortedList.Add throws when two sections share an ordinal.
			object id = Record("line", "line_name", lineName)["line_id"];
			SortedList sections = new SortedList();
			foreach (Hashtable section in Records("section"))
				if (id.Equals(section["line_id"]))
					sections.Add(Convert.ToInt32(section["ordinal"] ?? "0"), section["section_name"]);
			return string.Join(", ", (string[])new ArrayList(sections.Values).ToArray(typeof(string)));
		}

		/// <summary>
		/// Runs the command; the first form of the type it opens (a dialog, a message box) is
		/// answered by the action.
		/// </summary>
		static void Answer<T>(Action<T> answer, MethodInvoker command) where T : Form
		{
			// Forms timer ticks run on the UI thread, including inside the modal loop of a dialog
			// the command opens. That is why the form can be answered while the command is still
			// running.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in new ArrayList(Application.OpenForms))
				{
					// Only visible forms count, so a form that is created but not yet shown is not
					// answered early. The timer is stopped before the action so the action runs
					// only once.
					if (open is T && open.Visible)
					{
						timer.Stop();
						answer((T)open);
						return;
					}
				}
			};
			timer.Start();
			// The command runs synchronously. If it opens no such form, the timer is stopped when
			// it returns and the action never runs.
			command();
			timer.Stop();
		}

		/// <summary>The message box's text (which it draws).</summary>
		static string Message(MsgBoxForm box)
		{
			// The box draws its text rather than showing it in a child control, so the text is
			// read from the non-public field m_Text by reflection.
			return (string)typeof(MsgBoxForm).GetField("m_Text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
		}

		static Button Button(Form dialog, string text)
		{
			// Searches only the dialog's direct children for a button with the exact text; null
			// when the button sits inside a container.
			foreach (Control control in dialog.Controls)
				if (control is Button && control.Text == text)
					return (Button)control;
			return null;
		}

		static TreeView PowerSystemTreeWith(string selected)
		{
			// Focusing the tree before selecting lets the property and value grids follow the
			// selected object.
			TreeView tree = Tree<PowerSystemTree>(BaseManager.CommandType.ShowPowerSystemView);
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, selected);
			return tree;
		}

		[Fact]
		public void InsertCreatesTheObjectWithTheDialogsPropertiesAndCancelNone() { program.Run(nameof(InsertJob), Data); }

		static void InsertJob(PSDConfig form)
		{
			TreeView tree = PowerSystemTreeWith("North");
			// With a network selected, the Line item of the insert toolbar must be enabled.
			ToolStripItem insertLine = Item(Toolbar(form, "Insert toolbar").Items, "Line");
			Assert.True(insertLine.Enabled);

			// Cancel in the insert dialog creates nothing: North keeps its two lines and the file
			// keeps its two line records.
			Answer<InsertDialog>(dialog => Button(dialog, "Cancel").PerformClick(), insertLine.PerformClick);
			// The text is cut at ", South" so that only North's part is compared.
			Assert.Equal("North(Alpha - Beta, Alpha - Gamma)", Nodes(Node(tree.Nodes, "Power system").Nodes).Split(new string[] { ", South" }, StringSplitOptions.None)[0]);
			Assert.Equal(2, Records("line").Count);

			Answer<InsertDialog>(dialog =>
			{
				// The name is typed into the dialog's own grid before OK. The new line is appended
				// under North with network_id 1 and a single section named Section.
				Row(Find<DataGridView>(dialog), "Name").Cells[1].Value = "Alpha - Delta";
				Button(dialog, "OK").PerformClick();
			}, insertLine.PerformClick);
			Assert.Equal("Power system(North(Alpha - Beta, Alpha - Gamma, Alpha - Delta), South)", Nodes(tree.Nodes));
			Hashtable line = Record("line", "line_name", "Alpha - Delta");
			Assert.Equal("1", line["network_id"]);
			Assert.Equal("Section", Sections("Alpha - Delta"));
		}

		[Fact]
		public void AnEditedPropertyIsSavedAndAnInvalidOneRefused() { program.Run(nameof(PropertiesJob), Data); }

		static void PropertiesJob(PSDConfig form)
		{
			PowerSystemTreeWith("North");
			PASCategoryGridView grid = Find<PASCategoryGridView>(Manager.Singleton.SubManager);
			DataGridView rows = Find<DataGridView>(grid);
			rows.Focus();
			// Setting the cell's Value and then pumping messages is enough for the grid to save.
			// The file stores volts and the grid shows kilovolts with three decimals, so 120
			// becomes 120000 and 120.000.
			Row(rows, "Nominal voltage (kV)").Cells[1].Value = "120";
			Application.DoEvents();
			Assert.Equal("120000", Record("network", "network_name", "North")["nominal_voltage"]);
			Assert.Equal("120.000", Row(Find<DataGridView>(grid), "Nominal voltage (kV)").Cells[1].Value);

			string shown = null;
			// A text that is not a number is refused with a message box naming the valid range.
			// The cell gets the same error text, the grid becomes invalid, and the file keeps
			// 120000.
			Answer<MsgBoxForm>(box =>
			{
				shown = Message(box);
				box.DialogResult = DialogResult.OK;
			}, delegate { Row(Find<DataGridView>(grid), "Nominal voltage (kV)").Cells[1].Value = "high"; });
			Assert.Equal("The value must lie between 0.1 and 1500.", shown);
			Assert.Equal("The value must lie between 0.1 and 1500.", Row(Find<DataGridView>(grid), "Nominal voltage (kV)").Cells[1].ErrorText);
			Assert.False(grid.IsValid);
			Assert.Equal("120000", Record("network", "network_name", "North")["nominal_voltage"]);
		}

		[Fact]
		public void ARefusedPropertyEditLeftForTheTreeKeepsTheViewsAndTheErrorPanelWorking() { program.Run(nameof(RefusedEditJob), Data); }

		static void RefusedEditJob(PSDConfig form)
		{
			// typed into the grid, then the tree clicked: refused, the grid keeps the focus
			TreeView tree = PowerSystemTreeWith("North");
			DataGridView rows = Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager));
			rows.Focus();
			rows.CurrentCell = Row(rows, "Nominal voltage (kV)").Cells[1];
			// The value -7 is typed into the editing control without ending the edit, so the
			// refusal only comes when the tree takes the focus.
			rows.BeginEdit(true);
			rows.EditingControl.Text = "-7";
			Assert.Equal("The value must lie between 0.1 and 1500.", MessageOf(delegate { tree.Focus(); }));
			// The tree's selection stays on North after the refusal.
			Assert.Equal("North", tree.SelectedNode.Text);

			// the views shown in turn, then the error panel's Next from another view
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowTopologyView, null);
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowPowerSystemView, null);
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowTopologyView, null);
			Application.DoEvents();
			Application.RaiseIdle(EventArgs.Empty);
			ClickNextError(form);
			Application.DoEvents();
			// Next must bring back the power system view with the current cell on the refused row,
			// the form must still be alive, and the file must keep 110000, the value from before
			// the edit.
			Assert.False(form.IsDisposed);
			Assert.IsType<PowerSystemManager>(Manager.Singleton.SubManager);
			Assert.Same(Row(rows, "Nominal voltage (kV)"), rows.CurrentCell.OwningRow);
			Assert.Equal("110000", Record("network", "network_name", "North")["nominal_voltage"]);
		}

		[Fact]
		public void RenameSavesTheTreesNewName() { program.Run(nameof(RenameJob), Data); }

		static void RenameJob(PSDConfig form)
		{
			TreeView tree = PowerSystemTreeWith("Alpha - Gamma");
			// Rename puts the selected node into label editing. The text goes into the TextBox the
			// tree shows, and EndEdit(false) commits it rather than cancelling.
			Manager.Singleton.DoCommand(BaseManager.CommandType.Rename, null);
			Assert.True(tree.SelectedNode.IsEditing);
			Find<TextBox>(tree).Text = "Alpha - Omega";
			tree.SelectedNode.EndEdit(false);
			Application.DoEvents();

			// The tree, the property grid's Name and the file must all show the new name, and the
			// old name must be gone from the file.
			Assert.Equal("Power system(North(Alpha - Beta, Alpha - Omega), South)", Nodes(tree.Nodes));
			Assert.Equal("Alpha - Omega", Row(Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager)), "Name").Cells[1].Value);
			Assert.NotNull(Record("line", "line_name", "Alpha - Omega"));
			Assert.Null(Record("line", "line_name", "Alpha - Gamma"));
		}

		[Fact]
		public void CopyPasteCreatesACopyCutPasteMovesAndDeleteAsksFirst() { program.Run(nameof(CopyPasteDeleteJob), Data); }

		static void CopyPasteDeleteJob(PSDConfig form)
		{
			// a copy of the double line, its name given in the insert dialog, with its sections
			TreeView tree = PowerSystemTreeWith("Alpha - Beta");
			// Copy leaves the node's colour unchanged; only Cut greys it.
			Manager.Singleton.DoCommand(BaseManager.CommandType.Copy, null);
			Assert.NotEqual(SystemColors.GrayText, tree.SelectedNode.ForeColor);
			tree.SelectedNode = Node(tree.Nodes, "South");
			// Pasting a copy opens the insert dialog for the new name. The copy lands in South
			// with network_id 2 and both sections, and the original keeps its own sections.
			Answer<InsertDialog>(dialog =>
			{
				Row(Find<DataGridView>(dialog), "Name").Cells[1].Value = "Beta - Delta";
				Button(dialog, "OK").PerformClick();
			}, delegate { Manager.Singleton.DoCommand(BaseManager.CommandType.Paste, null); });
			Assert.Equal("2", Record("line", "line_name", "Beta - Delta")["network_id"]);
			Assert.Equal("Overhead, Cable", Sections("Beta - Delta"));
			Assert.Equal("Overhead, Cable", Sections("Alpha - Beta"));

			// the line cut is marked, and moved by the paste
			tree.Focus();
			tree.SelectedNode = Node(tree.Nodes, "Alpha - Gamma");
			// Cut marks the node with GrayText. The paste then moves the line rather than copying
			// it, so line_id stays 2 and only network_id changes.
			Manager.Singleton.DoCommand(BaseManager.CommandType.Cut, null);
			Assert.Equal(SystemColors.GrayText, tree.SelectedNode.ForeColor);
			tree.SelectedNode = Node(tree.Nodes, "South");
			Manager.Singleton.DoCommand(BaseManager.CommandType.Paste, null);
			Assert.Equal("Power system(North(Alpha - Beta), South(Beta - Delta, Alpha - Gamma))", Nodes(tree.Nodes));
			Assert.Equal("2", Record("line", "line_name", "Alpha - Gamma")["network_id"]);
			Assert.Equal("2", Record("line", "line_name", "Alpha - Gamma")["line_id"]);

			// deleted once the question is answered with OK
			tree.SelectedNode = Node(tree.Nodes, "Beta - Delta");
			// Delete asks first: Cancel keeps the record, and OK removes it from both the file and
			// the tree.
			Answer<MsgBoxForm>(box => box.DialogResult = DialogResult.Cancel, delegate { Manager.Singleton.DoCommand(BaseManager.CommandType.Delete, null); });
			Assert.NotNull(Record("line", "line_name", "Beta - Delta"));
			Answer<MsgBoxForm>(box => box.DialogResult = DialogResult.OK, delegate { Manager.Singleton.DoCommand(BaseManager.CommandType.Delete, null); });
			Assert.Null(Record("line", "line_name", "Beta - Delta"));
			Assert.Equal("Power system(North(Alpha - Beta), South(Alpha - Gamma))", Nodes(tree.Nodes));
			// the property grid shows what the tree selects then
			Assert.Equal(tree.SelectedNode.Text, Row(Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager)), "Name").Cells[1].Value);

			// the topology and configuration views' trees mark a cut object too, not a copied one
			foreach (object[] view in new object[][] { new object[] { BaseManager.CommandType.ShowTopologyView, "Feeder A1" },
				new object[] { BaseManager.CommandType.ShowConfigView, "Recorder Alpha" } })
			{
				// In the topology and configuration trees too, Cut greys the node, and a following
				// Copy removes the mark.
				Manager.Singleton.DoCommand((BaseManager.CommandType)view[0], null);
				TreeView other = Find<TreeView>(Find<BaseTree>(Manager.Singleton.SubManager));
				other.Focus();
				other.SelectedNode = Node(other.Nodes, (string)view[1]);
				Manager.Singleton.DoCommand(BaseManager.CommandType.Cut, null);
				Assert.Equal(SystemColors.GrayText, other.SelectedNode.ForeColor);
				Manager.Singleton.DoCommand(BaseManager.CommandType.Copy, null);
				Assert.NotEqual(SystemColors.GrayText, other.SelectedNode.ForeColor);
			}
		}

		[Fact]
		public void LineSectionRowsAreInsertedMovedAndDeleted() { program.Run(nameof(SectionsJob), Data); }

		static void SectionsJob(PSDConfig form)
		{
			PowerSystemTreeWith("Alpha - Gamma");
			TopologyValueGridControl values = Find<TopologyValueGridControl>(Manager.Singleton.SubManager);

			// a new section at the end (the grid's Insert)
			Find<DataGridView>(values).ContextMenuStrip.Items[0].PerformClick();
			// The first context menu item appends a section named Section after Overhead, both in
			// the file and in the grid.
			Application.DoEvents();
			Assert.Equal("Overhead, Section", Sections("Alpha - Gamma"));
			Assert.Equal(2, Find<DataGridView>(values).Rows.Count);

			// dragged onto the first row, it moves before it
			DataGridView sections = Find<DataGridView>(values);
			// The drop point is the centre of the first row in screen coordinates, as
			// DragEventArgs expects. OnDragDrop is protected, so it is invoked by reflection with
			// the second row as the dragged data.
			Rectangle first = sections.GetRowDisplayRectangle(0, false);
			Point drop = sections.PointToScreen(new Point(first.X + first.Width / 2, first.Y + first.Height / 2));
			typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(sections,
				new object[] { new DragEventArgs(new DataObject(sections.Rows[1]), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move) });
			// The dropped row moves in front of the target, as the ordinals in the file and the
			// grid's first row show.
			Assert.Equal("Section, Overhead", Sections("Alpha - Gamma"));
			Assert.Equal("Section", Find<DataGridView>(values).Rows[0].Cells[0].Value);

			// the selected row deleted (the grid's Delete)
			sections = Find<DataGridView>(values);
			// The grid is looked up again after the move. With the second row current, the second
			// menu item deletes that section, while the line record stays.
			sections.CurrentCell = sections.Rows[1].Cells[0];
			sections.ContextMenuStrip.Items[1].PerformClick();
			Assert.Equal("Section", Sections("Alpha - Gamma"));
			Assert.NotNull(Record("line", "line_name", "Alpha - Gamma"));
		}

		/// <summary>Types the text into the cell of the grid's first row and leaves it, as a user does.</summary>
		static void Edit(DataGridView grid, string column, string text)
		{
			// The cell is chosen by column name in the first row. The edit is opened, its
			// control's text is set, and EndEdit commits it as leaving the cell would.
			grid.Focus();
			grid.CurrentCell = grid.Rows[0].Cells[column];
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
			grid.EndEdit();
		}

		/// <summary>The message of the box the command opens, which is answered with OK.</summary>
		static string MessageOf(MethodInvoker command)
		{
			// Returns null when the command opens no message box, which is how an edit is shown to
			// pass silently.
			string shown = null;
			Answer<MsgBoxForm>(box =>
			{
				shown = Message(box);
				box.DialogResult = DialogResult.OK;
			}, command);
			return shown;
		}

		[Fact]
		public void ASectionsValueEditedInTheGridIsSavedAndARefusedOneKept() { program.Run(nameof(SectionValueJob), Data); }

		static void SectionValueJob(PSDConfig form)
		{
			PowerSystemTreeWith("Alpha - Gamma");
			TopologyValueGridControl values = Find<TopologyValueGridControl>(Manager.Singleton.SubManager);
			// SegmentLength4View is the grid's length column. The file stores 3.5 for the single
			// line's section, and the property grid's line length then reads 3.500.
			Edit(Find<DataGridView>(values), "SegmentLength4View", "3.5");
			Application.DoEvents();
			Assert.Equal("3.5", Record("section", "line_id", "2")["length"]);
			Assert.Equal("3.500", Row(Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager)), "Line length (km)").Cells[1].Value);
			// the grid shown again keeps the edit items of its rows; rename is the tree's
			Assert.True(MenuItem(form, "&Edit", "&Copy").Enabled);
			Assert.False(MenuItem(form, "&Edit", "&Rename").Enabled);

			// a text that is no number (refused by the grid) and a length out of range (by the validation)
			Assert.Equal("The value is not a number.", MessageOf(delegate { Edit(Find<DataGridView>(values), "resistanceR1", "abc"); }));
			Assert.Equal("The value must lie between 0.001 and 100000.", MessageOf(delegate
			{
				Edit(Find<DataGridView>(values), "SegmentLength4View", "0");
				Application.DoEvents();
			}));
			Assert.Equal("3.5", Record("section", "line_id", "2")["length"]);
			Assert.Equal("3.5", Find<DataGridView>(values).Rows[0].Cells["SegmentLength4View"].FormattedValue);
			Assert.Equal("0.05", Find<DataGridView>(values).Rows[0].Cells["resistanceR1"].FormattedValue);
			// the tree given the focus again offers its rename
			Find<TreeView>(Manager.Singleton.SubManager).Focus();
			Application.DoEvents();
			Assert.True(MenuItem(form, "&Edit", "&Rename").Enabled);
		}

		/// <summary>Chooses the item of the property grid's list of the attribute, as a user does.</summary>
		static void Choose(string attribute, string item)
		{
			// Setting SelectedItem from code does not raise SelectionChangeCommitted in WinForms.
			// The protected OnSelectionChangeCommitted is therefore invoked by reflection, as a
			// user's choice would raise it, and DoEvents lets the grid save.
			DataGridView rows = Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager));
			rows.Focus();
			rows.CurrentCell = Row(rows, attribute).Cells[1];
			rows.BeginEdit(false);
			ComboBox list = (ComboBox)rows.EditingControl;
			Assert.Contains(item, list.Items.Cast<object>());
			list.SelectedItem = item;
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		/// <summary>Presses the key on the list of the grid's cell being edited, as the grid hands it on.</summary>
		static void Press(DataGridView grid, Keys key)
		{
			// The protected OnKeyDown of the editing control is invoked by reflection, so its
			// KeyDown handlers run without a real keyboard event. DoEvents then runs whatever the
			// handlers post.
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { new KeyEventArgs(key) });
			Application.DoEvents();
		}

		[Fact]
		public void AListsValueChosenWithTheKeysIsSaved() { program.Run(nameof(ListKeysJob), Data); }

		static void ListKeysJob(PSDConfig form)
		{
			// the value grid's list opens on the cell's value; Up chooses the one before it
			PowerSystemTreeWith("Alpha - Beta");
			DataGridView sections = Find<DataGridView>(Find<TopologyValueGridControl>(Manager.Singleton.SubManager));
			sections.Focus();
			// The cable row's type list opens on Three-phase cable. Up picks the entry before it,
			// and the file stores its id 1 as section_type.
			sections.CurrentCell = sections.Rows[1].Cells["SegmentTypeId"];
			sections.BeginEdit(true);
			Assert.Equal("Three-phase cable", sections.EditingControl.Text);
			Press(sections, Keys.Up);
			Assert.Equal("1", Record("section", "section_name", "Cable")["section_type"]);
			// opened and left unchanged: no message
			sections = Find<DataGridView>(Find<TopologyValueGridControl>(Manager.Singleton.SubManager));
			sections.CurrentCell = sections.Rows[1].Cells["SegmentTypeId"];
			sections.BeginEdit(true);
			Assert.Null(MessageOf(delegate { sections.EndEdit(); }));

			// the property grid's list
			PowerSystemTreeWith("North");
			DataGridView rows = Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager));
			rows.Focus();
			// Down on the network's Nominal frequency list picks 60, which the file stores
			// straight away.
			rows.CurrentCell = Row(rows, "Nominal frequency").Cells[1];
			rows.BeginEdit(true);
			Press(rows, Keys.Down);
			Assert.Equal("60", Record("network", "network_name", "North")["nominal_frequency"]);
		}

		[Fact]
		public void ALinesFeederIsChosenFromItsSelectionAndSaved() { program.Run(nameof(FeederJob), Data); }

		static void FeederJob(PSDConfig form)
		{
			// the feeder taken from the double line is offered to the other line
			PowerSystemTreeWith("Alpha - Beta");
			// Remove assignment clears Feeder 1 of the double line. The ?? treats a stored 0 and
			// an absent left_feeder_id alike.
			Choose("Feeder 1", "Remove assignment");
			Assert.Equal("0", Record("line", "line_name", "Alpha - Beta")["left_feeder_id"] ?? "0");
			PowerSystemTreeWith("Alpha - Gamma");
			// The freed feeder is now offered to the single line, which stores its id 2 and shows
			// its path.
			Choose("Left feeder", "Alpha \\ Busbar A \\ Feeder A1");
			Assert.Equal("2", Record("line", "line_name", "Alpha - Gamma")["left_feeder_id"]);
			Assert.Equal("Alpha \\ Busbar A \\ Feeder A1", Row(Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager)), "Left feeder").Cells[1].Value);

			// a voltage channel measures a busbar of its device's substation
			TreeView configuration = Tree<ConfigurationTree>(BaseManager.CommandType.ShowConfigView);
			configuration.Focus();
			// The voltage channel is assigned busbar B of its device's substation, which stores
			// element_id 3 and leaves the scale factor at 0.5.
			configuration.SelectedNode = Node(configuration.Nodes, "2: UL1 Feeder A1");
			Choose("Feeder", "Alpha \\ Busbar B");
			Assert.Equal("3", Record("channel", "chn_leg", "UL1 Feeder A1")["element_id"]);
			// the channel's calibration is kept
			Assert.Equal("0.5", Record("channel", "chn_leg", "UL1 Feeder A1")["scale_factor"]);
			Assert.Equal("Alpha \\ Busbar B", Row(Find<DataGridView>(Find<PASCategoryGridView>(Manager.Singleton.SubManager)), "Feeder").Cells[1].Value);
		}

		[Fact]
		public void TheInsertMenuOffersTheTreesSelectionsObjects() { program.Run(nameof(InsertMenuJob), Data); }

		static void InsertMenuJob(PSDConfig form)
		{
			TreeView topology = Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView);
			topology.Focus();
			// With a substation selected in the topology tree, the Insert menu enables Busbar but
			// not Feeder. Busbar opens the insert dialog, which is closed with Cancel.
			topology.SelectedNode = Node(topology.Nodes, "Alpha");
			Application.DoEvents();
			Assert.True(MenuItem(form, "&Insert", "Busbar").Enabled);
			Assert.False(MenuItem(form, "&Insert", "Feeder").Enabled);
			bool opened = false;
			Answer<InsertDialog>(dialog =>
			{
				opened = true;
				Button(dialog, "Cancel").PerformClick();
			}, MenuItem(form, "&Insert", "Busbar").PerformClick);
			Assert.True(opened);
		}

		[Fact]
		public void TheInsertDialogOpensAtTheSizeItWasClosedWith() { program.Run(nameof(InsertDialogSizeJob), Data); }

		static void InsertDialogSizeJob(PSDConfig form)
		{
			PowerSystemTreeWith("North");
			ArrayList sizes = new ArrayList();
			// The dialog is opened and cancelled three times, and every opening must have the
			// first opening's size.
			for (int i = 0; i < 3; i++)
				Answer<InsertDialog>(dialog =>
				{
					sizes.Add(dialog.Size);
					Button(dialog, "Cancel").PerformClick();
				}, Item(Toolbar(form, "Insert toolbar").Items, "Line").PerformClick);
			Assert.Equal(new object[] { sizes[0], sizes[0], sizes[0] }, sizes.ToArray());
		}

		[Fact]
		public void ValuesDroppedOnATopologyObjectAreAssignedToIt() { program.Run(nameof(DropJob), Data); }

		static void DropJob(PSDConfig form)
		{
			// The channel object comes from the configuration node's Tag. With Busbar B selected
			// in the topology tree, DropValues receives the channel as its data.
			object channel = Node(Tree<ConfigurationTree>(BaseManager.CommandType.ShowConfigView).Nodes, "2: UL1 Feeder A1").Tag;
			TreeView topology = Tree<TopologyTree>(BaseManager.CommandType.ShowTopologyView);
			topology.Focus();
			topology.SelectedNode = Node(topology.Nodes, "Busbar B");
			Manager.Singleton.DoCommand(BaseManager.CommandType.DropValues, channel);
			// Only the dropped channel moves to element 3; the current channel keeps element 2.
			Assert.Equal("3", Record("channel", "chn_leg", "UL1 Feeder A1")["element_id"]);
			Assert.Equal("2", Record("channel", "chn_leg", "IL1 Feeder A1")["element_id"]);
		}
	}
}
