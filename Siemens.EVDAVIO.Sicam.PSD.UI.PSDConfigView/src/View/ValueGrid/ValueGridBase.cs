using System;
using System.Data;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid
{
	/// <summary>
	/// Base of the grids of an object's value rows, filling the panel they are put into: the values
	/// table shown by its layout, a tab page per visible page of the layout (its header the page's
	/// text) with a grid of the columns the page's table lists, in its order, headed by their texts
	/// and without the hidden ones; a column with a data source shows the display texts of that
	/// enumeration table. The columns the layout marks changeable can be edited, in a copy of the
	/// values.
	/// </summary>
	public class ValueGridBase : BaseControl
	{
		/// <summary>The grid of the page shown; null without one.</summary>
		protected DataGridView m_Grid = null;
		protected TabControl m_TabControl = null;
		/// <summary>A copy of the values shown; null without any.</summary>
		protected DataTable m_Values = null;

		public ValueGridBase(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
			m_TabControl = new TabControl();
			m_TabControl.Dock = DockStyle.Fill;
			m_TabControl.SelectedIndexChanged += delegate { m_Grid = m_TabControl.SelectedTab == null ? null : (DataGridView)m_TabControl.SelectedTab.Tag; };
			Controls.Add(m_TabControl);
		}

		/// <summary>
		/// Rows to select all of while there are any, the rows selected to copy, cut and delete.
		/// </summary>
		public override MenuActions PossibleMenuActions
		{
			get
			{
				MenuActions actions = MenuActions.None;
				if (m_Grid != null && m_Grid.Rows.Count > 0)
					actions |= MenuActions.SelectAllRows | MenuActions.Print;
				if (m_Grid != null && m_Grid.SelectedRows.Count > 0)
					actions |= MenuActions.Copy | MenuActions.Cut | MenuActions.Delete;
				return actions;
			}
		}

		public void OnSelectAllRows_Click()
		{
			if (m_Grid != null)
				m_Grid.SelectAll();
		}

		/// <summary>
		/// Shows the first table of the values (the others are its enumeration tables) by the
		/// layout (the tab pages' table "TabPages", then a table per page named by its typeName);
		/// null shows nothing. The grid shown keeps the focus the grid it replaces had.
		/// </summary>
		protected void ShowValues(ObjectDataContainer values, ObjectDataContainer layout)
		{
			bool focused = ContainsFocus;
			int shown = 0;
			m_Grid = null;
			m_Values = values == null ? null : values.Tables[0].Copy();
			if (m_Values == null || layout == null || layout.Tables["TabPages"] == null)
			{
				RemovePagesFrom(0);
				return;
			}
			foreach (DataRow page in layout.Tables["TabPages"].Select("visible = 'True'"))
			{
				DataGridView grid = new DataGridView();
				grid.Dock = DockStyle.Fill;
				grid.AutoGenerateColumns = false;
				grid.AllowUserToAddRows = false;
				grid.AllowUserToDeleteRows = false;
				grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				grid.CellFormatting += new DataGridViewCellFormattingEventHandler(Grid_CellFormatting);
				DataTable columns = layout.Tables[page["typeName"].ToString()];
				foreach (DataRow column in columns.Rows)
				{
					// the layout keeps a '.' of a column name as '$'
					string name = column["columnName"].ToString().Replace('$', '.');
					if (!m_Values.Columns.Contains(name) || true.Equals(column["hidden"]))
						continue;
					DataTable list = columns.Columns.Contains("dataSource") ? values.Tables[column["dataSource"].ToString()] : null;
					DataGridViewColumn gridColumn;
					if (list != null)
					{
						DataGridViewComboBoxColumn listColumn = new DataGridViewComboBoxColumn();
						listColumn.DataSource = list;
						listColumn.ValueMember = column["valueMember"].ToString();
						listColumn.DisplayMember = column["displayMember"].ToString();
						listColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
						gridColumn = listColumn;
					}
					else
					{
						gridColumn = new DataGridViewTextBoxColumn();
					}
					gridColumn.Name = name;
					gridColumn.DataPropertyName = name;
					gridColumn.HeaderText = column["columnHeaderName"].ToString();
					gridColumn.ReadOnly = !true.Equals(column["changeable"]);
					if (m_Values.Columns[name].DataType == typeof(double))
						gridColumn.DefaultCellStyle.Format = "G6";
					grid.Columns.Add(gridColumn);
				}
				// the rows in the order of the values' key
				DataView rows = new DataView(m_Values);
				if (m_Values.ExtendedProperties[Definitions.PrimaryKeyProperty] is string[])
					rows.Sort = string.Join(", ", (string[])m_Values.ExtendedProperties[Definitions.PrimaryKeyProperty]);
				grid.DataSource = rows;

				// the pages shown take the new grids (Mono's tab control fails when it gets the
				// focus of a grid removed with its page)
				TabPage tabPage = shown < m_TabControl.TabPages.Count ? m_TabControl.TabPages[shown] : new TabPage();
				tabPage.Text = page["tabPageHeader"].ToString();
				tabPage.Controls.Clear();
				tabPage.Tag = grid;
				tabPage.Controls.Add(grid);
				if (shown++ == m_TabControl.TabPages.Count)
					m_TabControl.TabPages.Add(tabPage);
			}
			RemovePagesFrom(shown);
			if (focused && m_Grid != null)
				m_Grid.Focus();
		}

		/// <summary>
		/// Removes the pages after those shown (the last first, as Mono's tab control then selects
		/// the one before); the grid shown is the selected page's.
		/// </summary>
		private void RemovePagesFrom(int count)
		{
			while (m_TabControl.TabPages.Count > count)
				m_TabControl.TabPages.RemoveAt(m_TabControl.TabPages.Count - 1);
			m_Grid = m_TabControl.SelectedTab == null ? null : (DataGridView)m_TabControl.SelectedTab.Tag;
		}

		/// <summary>
		/// A value of a list column shows as its display text (Mono's list cell shows the value).
		/// </summary>
		private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridViewComboBoxColumn column = ((DataGridView)sender).Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
			if (column == null || e.Value == null)
				return;
			foreach (DataRow item in ((DataTable)column.DataSource).Rows)
			{
				if (item[column.ValueMember].Equals(e.Value))
				{
					e.Value = item[column.DisplayMember];
					e.FormattingApplied = true;
				}
			}
		}

		/// <summary>
		/// The values as the page shown shows them (its columns under their headers, the texts
		/// shown), for printing.
		/// </summary>
		protected DataTable ShownValues()
		{
			DataTable shown = new DataTable();
			foreach (DataGridViewColumn column in m_Grid.Columns)
				shown.Columns.Add(column.HeaderText);
			foreach (DataGridViewRow row in m_Grid.Rows)
			{
				object[] texts = new object[m_Grid.Columns.Count];
				for (int i = 0; i < texts.Length; i++)
					texts[i] = row.Cells[i].FormattedValue;
				shown.Rows.Add(texts);
			}
			return shown;
		}
	}
}
