using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid
{
	/// <summary>
	/// The grid of an object's attributes by category, filling the panel it is put into: the
	/// visible rows of the object's attribute table (Data) in the order of their category and
	/// position, a heading row per category, the name and the value of each attribute; a read-only
	/// attribute cannot be edited, one with available values is chosen from them, an assignment
	/// from the items of its selection. An edited value (the id of an assignment's item) goes into
	/// attributeValueText and the table is handed on (SelectedIndexChanged with the attribute
	/// table) to be validated; the errors the validation leaves in the table are shown at their
	/// rows, and the grid is not valid while there are any.
	/// </summary>
	public class PASCategoryGridView : BaseControl
	{
		private object m_MainPresentationObject = null;
		private DataTable m_DataSource = null;
		private DataGridView m_Grid = null;
		/// <summary>True while the grid fills its rows; no value is edited then.</summary>
		private bool m_Filling = false;

		public PASCategoryGridView(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
			m_Grid = new DataGridView();
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.AllowUserToAddRows = false;
			m_Grid.AllowUserToDeleteRows = false;
			m_Grid.AllowUserToResizeRows = false;
			m_Grid.RowHeadersVisible = false;
			m_Grid.ColumnHeadersVisible = false;
			m_Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			m_Grid.Columns.Add("visibleNameText", "");
			m_Grid.Columns.Add("attributeValueText", "");
			m_Grid.Columns[0].ReadOnly = true;
			m_Grid.CurrentCellDirtyStateChanged += new EventHandler(Grid_CurrentCellDirtyStateChanged);
			m_Grid.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
			m_Grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(Grid_CellBeginEdit);
			TakeListChoices(m_Grid);
			Controls.Add(m_Grid);
			// made at once: Mono makes it when a list cell first reads it, which rebinds the grid
			// and moves its current cell away from the cell being edited
			BindingContext = new BindingContext();
		}

		/// <summary>The object whose attributes the grid shows, shown again when they are saved.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set
			{
				if (m_MainPresentationObject != null)
					((IObjectBase)m_MainPresentationObject).NotificationAttributesModified.Remove(new NotificationHandler(OnAttributesModified));
				m_MainPresentationObject = value;
				if (value != null)
					((IObjectBase)value).NotificationAttributesModified.Add(new NotificationHandler(OnAttributesModified));
				m_DataSource = value == null ? null : ((IObjectProperties)value).Data;
				FillRows();
			}
		}

		/// <summary>
		/// The object's attributes are shown again once the edit handed on (which saved them) is done.
		/// </summary>
		private void OnAttributesModified(object sender, NotificationEventArgs e)
		{
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(delegate { MainPresentationObject = m_MainPresentationObject; }));
		}

		/// <summary>The attribute rows the grid edits; null while it edits none.</summary>
		public DataTable DataSource
		{
			get { return m_DataSource; }
		}

		/// <summary>
		/// False while the attribute table holds errors of the last validation.
		/// </summary>
		public override bool IsValid
		{
			get { return m_DataSource == null || !m_DataSource.HasErrors; }
		}

		public override MenuActions PossibleMenuActions
		{
			get { return m_MainPresentationObject == null ? MenuActions.None : MenuActions.Print; }
		}

		protected override object FocusObject
		{
			get { return m_MainPresentationObject; }
		}

		/// <summary>
		/// Prints the object's properties.
		/// </summary>
		public override void Print(PrinterSettings printerSettings)
		{
			if (m_MainPresentationObject != null)
				((IObjectProperties)m_MainPresentationObject).PrintProperties(printerSettings);
		}

		/// <summary>
		/// Shows the help of the object.
		/// </summary>
		public override void HelpContext()
		{
			if (m_MainPresentationObject != null)
				HelpManager.ShowHelp(this, ((IObjectBase)m_MainPresentationObject).HelpKey);
		}

		/// <summary>
		/// A heading row per category, then the category's attributes, each grid row's Tag its
		/// attribute row.
		/// </summary>
		private void FillRows()
		{
			m_Filling = true;
			m_Grid.Rows.Clear();
			if (m_DataSource != null && m_DataSource.Columns.Contains("categoryPosition"))
			{
				DataView attributes = new DataView(m_DataSource, "visible = 'Y'", "categoryPosition, visibleNamePosition", DataViewRowState.CurrentRows);
				string category = null;
				foreach (DataRowView attribute in attributes)
				{
					if (attribute["categoryText"].ToString() != category)
					{
						category = attribute["categoryText"].ToString();
						DataGridViewRow heading = m_Grid.Rows[m_Grid.Rows.Add(category, "")];
						heading.ReadOnly = true;
						heading.DefaultCellStyle.BackColor = SystemColors.ControlLight;
						heading.DefaultCellStyle.Font = new Font(m_Grid.Font, FontStyle.Bold);
					}
					DataGridViewRow row = m_Grid.Rows[m_Grid.Rows.Add(attribute["visibleNameText"], attribute["attributeValueText"])];
					row.Tag = attribute.Row;
					// a value of a list is chosen from it, an assignment from its selection
					if (attribute["controlTypeName"].ToString() == "PGComboBox" || attribute["controlTypeName"].ToString() == "PGDropDownCtrl")
					{
						DataGridViewComboBoxCell values = new DataGridViewComboBoxCell();
						AddChoices(values, attribute.Row);
						row.Cells[1] = values;
						values.Value = attribute["attributeValueText"].ToString();
					}
					row.ReadOnly = attribute["readOnly"].ToString() == "Y";
				}
			}
			ShowErrors();
			m_Filling = false;
		}

		/// <summary>
		/// Shows the errors of each attribute row at its value.
		/// </summary>
		private void ShowErrors()
		{
			foreach (DataGridViewRow row in m_Grid.Rows)
			{
				DataRow attribute = row.Tag as DataRow;
				if (attribute == null)
					continue;
				string error = attribute.RowError;
				foreach (DataColumn column in attribute.GetColumnsInError())
					error = (error + " " + attribute.GetColumnError(column)).Trim();
				row.Cells[1].ErrorText = error;
			}
		}

		/// <summary>
		/// The values a list offers, or the items of an assignment's selection that may be chosen
		/// (AssignmentSelection of its additionalData), each shown with the names of the items it
		/// stands under, their ids in the cell's Tag; the attribute's value among them.
		/// </summary>
		private static void AddChoices(DataGridViewComboBoxCell cell, DataRow attribute)
		{
			if (attribute["controlTypeName"].ToString() == "PGComboBox")
			{
				cell.Items.AddRange(attribute["availableValuesText"].ToString().Split(';'));
			}
			else if (attribute["additionalData"] is DataSet && ((DataSet)attribute["additionalData"]).Tables.Contains("AssignmentSelection"))
			{
				Hashtable ids = new Hashtable();
				ArrayList path = new ArrayList();
				foreach (DataRow item in ((DataSet)attribute["additionalData"]).Tables["AssignmentSelection"].Rows)
				{
					path.RemoveRange((int)item["treeLevel"] - 1, path.Count - (int)item["treeLevel"] + 1);
					path.Add(item["itemName"].ToString());
					string text = string.Join(" \\ ", (string[])path.ToArray(typeof(string)));
					if ((bool)item["enabled"] && !ids.Contains(text))
					{
						cell.Items.Add(text);
						ids[text] = item["itemID"];
					}
				}
				cell.Tag = ids;
			}
			if (!cell.Items.Contains(attribute["attributeValueText"].ToString()))
				cell.Items.Add(attribute["attributeValueText"].ToString());
		}

		/// <summary>
		/// An assignment, when it is edited, offers the selection that the validation of the
		/// attributes gives: a copy of them without changes is handed on (SelectedIndexChanged),
		/// which is only validated; it shares the selections with the attributes.
		/// </summary>
		private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataRow attribute = (DataRow)m_Grid.Rows[e.RowIndex].Tag;
			if (attribute["controlTypeName"].ToString() != "PGDropDownCtrl")
				return;
			DataTable unchanged = m_DataSource.Copy();
			unchanged.AcceptChanges();
			SendControlMessage(new AttributeTable(unchanged), ControlMessageType.SelectedIndexChanged);
			DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)m_Grid.Rows[e.RowIndex].Cells[1];
			cell.Items.Clear();
			AddChoices(cell, attribute);
		}

		/// <summary>
		/// A value chosen from a list is taken at once.
		/// </summary>
		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (m_Grid.CurrentCell is DataGridViewComboBoxCell)
				m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// An edited value goes into its attribute row and the table is handed on to be validated.
		/// </summary>
		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (m_Filling || e.RowIndex < 0 || e.ColumnIndex != 1)
				return;
			DataGridViewRow row = m_Grid.Rows[e.RowIndex];
			string value = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
			Hashtable ids = row.Cells[1].Tag as Hashtable;
			((DataRow)row.Tag)["attributeValueText"] = ids != null && ids.Contains(value) ? ids[value].ToString() : value;
			SendControlMessage(new AttributeTable(m_DataSource), ControlMessageType.SelectedIndexChanged);
			ShowErrors();
		}
	}
}
