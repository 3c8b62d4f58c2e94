using System;
using System.Collections;
using System.IO;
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
					record[line.Substring(0, line.IndexOf(" = "))] = line.Substring(line.IndexOf(" = ") + 3);
				}
			}
			return records;
		}

		/// <summary>The record of the type whose field has the value; null without one.</summary>
		static Hashtable Record(string type, string field, string value)
		{
			foreach (Hashtable record in Records(type))
				if (value.Equals(record[field]))
					return record;
			return null;
		}

		/// <summary>The names of the line's sections in the data file, by their order.</summary>
		static string Sections(string lineName)
		{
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
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in new ArrayList(Application.OpenForms))
				{
					if (open is T && open.Visible)
					{
						timer.Stop();
						answer((T)open);
						return;
					}
				}
			};
			timer.Start();
			command();
			timer.Stop();
		}

		static Button Button(Form dialog, string text)
		{
			foreach (Control control in dialog.Controls)
				if (control is Button && control.Text == text)
					return (Button)control;
			return null;
		}

		static TreeView PowerSystemTreeWith(string selected)
		{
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
			ToolStripItem insertLine = Item(Toolbar(form, "Insert toolbar").Items, "Line");
			Assert.True(insertLine.Enabled);

			Answer<InsertDialog>(dialog => Button(dialog, "Cancel").PerformClick(), insertLine.PerformClick);
			Assert.Equal("North(Alpha - Beta, Alpha - Gamma)", Nodes(Node(tree.Nodes, "Power system").Nodes).Split(new string[] { ", South" }, StringSplitOptions.None)[0]);
			Assert.Equal(2, Records("line").Count);

			Answer<InsertDialog>(dialog =>
			{
				Row(Find<DataGridView>(dialog), "Name").Cells[1].Value = "Alpha - Delta";
				Button(dialog, "OK").PerformClick();
			}, insertLine.PerformClick);
			Assert.Equal("Power system(North(Alpha - Beta, Alpha - Gamma, Alpha - Delta), South)", Nodes(tree.Nodes));
			Hashtable line = Record("line", "line_name", "Alpha - Delta");
			Assert.Equal("1", line["network_id"]);
			Assert.Equal("Section", Sections("Alpha - Delta"));
		}
	}
}
