using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl
{
	/// <summary>
	/// The grid of a line's value rows (its sections) in the power-system view: the object's
	/// values and their layout for the value grid as the presentation layer gives them, shown
	/// again when the object's attributes or values change.
	/// </summary>
	public class TopologyValueGridControl : ValueGridBase
	{
		private const string ViewControlType = "ValueGrid";

		protected ILayerManagerInternal m_Manager = null;
		private IObjectValues m_MainPresentationObject = null;
		/// <summary>The rows copied or cut, for a paste (into any line's grid); null while none are.</summary>
		private static DataTable s_CopiedRows = null;
		/// <summary>The row pressed on, to drag once the mouse leaves the box around the point pressed.</summary>
		private int m_DragRow = -1;
		private Rectangle m_DragBox;

		public TopologyValueGridControl(Control parent, ILayerManagerInternal manager)
			: base(parent)
		{
			m_Manager = manager;
		}

		/// <summary>The object whose value rows the grid shows.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set
			{
				if (m_MainPresentationObject != null)
				{
					m_MainPresentationObject.NotificationAttributesModified.Remove(new NotificationHandler(OnValuesModified));
					m_MainPresentationObject.NotificationTopologyValuesModified.Remove(new NotificationHandler(OnValuesModified));
				}
				m_MainPresentationObject = (IObjectValues)value;
				if (m_MainPresentationObject != null)
				{
					m_MainPresentationObject.NotificationAttributesModified.Add(new NotificationHandler(OnValuesModified));
					m_MainPresentationObject.NotificationTopologyValuesModified.Add(new NotificationHandler(OnValuesModified));
				}
				OnValuesModified(this, null);
			}
		}

		protected override object FocusObject
		{
			get { return m_MainPresentationObject; }
		}

		/// <summary>
		/// Prints the values as shown.
		/// </summary>
		public override void Print(PrinterSettings printerSettings)
		{
			if (m_MainPresentationObject != null && m_Grid != null)
				m_MainPresentationObject.Print(ControllingOrMonitoring.Allvalues, ShownValues(), printerSettings);
		}

		/// <summary>
		/// Shows the help of the object.
		/// </summary>
		public override void HelpContext()
		{
			if (m_MainPresentationObject != null)
				HelpManager.ShowHelp(this, m_MainPresentationObject.HelpKey);
		}

		/// <summary>
		/// Also paste while rows are copied.
		/// </summary>
		public override MenuActions PossibleMenuActions
		{
			get { return base.PossibleMenuActions | (s_CopiedRows != null && m_Grid != null ? MenuActions.Paste : MenuActions.None); }
		}

		// The row commands of the menu, the function toolbar and the grid's own menu: each changes
		// a copy of the rows, which is handed on to be validated and saved (SaveFormData) and so
		// shown again.

		/// <summary>Deletes the selected rows.</summary>
		public void OnDelete_Click()
		{
			DataTable values = m_Values.Copy();
			foreach (DataRow row in SelectedRows(values))
				row.Delete();
			Save(values);
		}

		/// <summary>Copies the selected rows, for a paste.</summary>
		public void OnCopy_Click()
		{
			s_CopiedRows = m_Values.Clone();
			foreach (DataRow row in SelectedRows(m_Values))
				s_CopiedRows.ImportRow(row);
		}

		/// <summary>Inserts copies of the selected rows before them.</summary>
		public void OnDuplicate_Click()
		{
			OnCopy_Click();
			OnPaste_Click();
		}

		/// <summary>
		/// Inserts the rows copied before the first selected row (after the last without one);
		/// without rows copied, a new section is added.
		/// </summary>
		public void OnPaste_Click()
		{
			DataTable values = m_Values.Copy();
			if (s_CopiedRows == null)
			{
				values.ExtendedProperties["SegmentAdded"] = true;
			}
			else
			{
				DataRow[] selected = SelectedRows(values);
				values.ExtendedProperties["RowIndex4Paste"] = selected.Length > 0 ? selected[0]["SegmentNumber"] : values.Rows.Count + 1;
				foreach (DataRow row in s_CopiedRows.Rows)
					values.Rows.Add(row.ItemArray);
			}
			Save(values);
		}

		/// <summary>Copies the selected rows, then deletes them.</summary>
		public void OnCut_Click()
		{
			OnCopy_Click();
			OnDelete_Click();
		}

		/// <summary>The rows of the values (or of a copy of them) selected in the grid, in the grid's order.</summary>
		private DataRow[] SelectedRows(DataTable values)
		{
			SortedList rows = new SortedList();
			if (m_Grid != null)
			{
				foreach (DataGridViewRow row in m_Grid.SelectedRows)
					rows.Add(row.Index, values.Rows[m_Values.Rows.IndexOf(((DataRowView)row.DataBoundItem).Row)]);
			}
			return (DataRow[])new ArrayList(rows.Values).ToArray(typeof(DataRow));
		}

		private void Save(DataTable values)
		{
			ObjectDataContainer container = new ObjectDataContainer();
			container.Tables.Add(values);
			m_Manager.DoCommand(BaseManager.CommandType.SaveFormData, container);
		}

		/// <summary>
		/// Each page's grid offers to insert and delete rows (InsertRowClick, DeleteRowClick; a
		/// right click selects the row first), lets a row be dragged onto another, before which
		/// it moves (DragDropValueGridRows), hands on a value edited in a cell (one chosen from a
		/// list at once) and has the bars follow its rows selected.
		/// </summary>
		private void AddRowCommands(DataGridView grid)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Insert")).Click += delegate { SendRowCommand(grid, ControlMessageType.InsertRowClick); };
			menu.Items.Add(BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Delete")).Click += delegate { SendRowCommand(grid, ControlMessageType.DeleteRowClick); };
			grid.ContextMenuStrip = menu;
			grid.AllowDrop = true;
			grid.MouseDown += new MouseEventHandler(Grid_MouseDown);
			grid.MouseMove += new MouseEventHandler(Grid_MouseMove);
			grid.DragOver += delegate (object sender, DragEventArgs e) { e.Effect = e.Data.GetDataPresent(typeof(DataGridViewRow)) ? DragDropEffects.Move : DragDropEffects.None; };
			grid.DragDrop += new DragEventHandler(Grid_DragDrop);
			TakeListChoices(grid);
			grid.CellValueChanged += new DataGridViewCellEventHandler(Grid_CellValueChanged);
			grid.DataError += new DataGridViewDataErrorEventHandler(Grid_DataError);
			grid.SelectionChanged += delegate { RefreshBars(); };
		}

		/// <summary>
		/// The values with the one edited in a cell are handed on to be validated and saved, its
		/// column named as the one edited last (the values that follow from it are calculated
		/// again), once the grid's edit is done; refused, the values are shown as they were.
		/// </summary>
		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView grid = (DataGridView)sender;
			((DataRowView)grid.Rows[e.RowIndex].DataBoundItem).EndEdit();
			DataTable values = m_Values.Copy();
			values.ExtendedProperties["LastModifiedColumnName"] = grid.Columns[e.ColumnIndex].Name;
			BeginInvoke(new MethodInvoker(delegate
			{
				Save(values);
				if (values.HasErrors)
					OnValuesModified(this, null);
			}));
		}

		/// <summary>
		/// A text that is no value of its column is refused: the cell keeps its value. A list's text
		/// is its value unchanged (a choice is taken at once): the edit just ends.
		/// </summary>
		private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			bool list = ((DataGridView)sender).EditingControl is ComboBox;
			((DataGridView)sender).CancelEdit();
			if (list)
				return;
			using (MsgBoxForm box = new MsgBoxForm(TopLevelControl.Text, Presentation.ResourceManager.Singleton.GetText("##/Resources/ValidateHelper/Plausibility/ValueNotADouble"),
				MessageBoxType.OK, MessageBoxIcon.Warning, DefaultButton.OK))
				box.ShowDialog(this);
		}

		/// <summary>The grid takes the focus (it becomes the view's active control) before its row command.</summary>
		private void SendRowCommand(DataGridView grid, ControlMessageType command)
		{
			grid.Focus();
			SendControlMessage(m_MainPresentationObject, command);
		}

		private void Grid_MouseDown(object sender, MouseEventArgs e)
		{
			DataGridView grid = (DataGridView)sender;
			m_DragRow = grid.HitTest(e.X, e.Y).RowIndex;
			Size size = SystemInformation.DragSize;
			m_DragBox = new Rectangle(e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height);
			if (e.Button == MouseButtons.Right && m_DragRow >= 0 && !grid.Rows[m_DragRow].Selected)
			{
				grid.ClearSelection();
				grid.Rows[m_DragRow].Selected = true;
			}
		}

		private void Grid_MouseMove(object sender, MouseEventArgs e)
		{
			DataGridView grid = (DataGridView)sender;
			if (e.Button == MouseButtons.Left && m_DragRow >= 0 && !m_DragBox.Contains(e.X, e.Y))
			{
				int row = m_DragRow;
				m_DragRow = -1;
				grid.DoDragDrop(grid.Rows[row], DragDropEffects.Move);
			}
		}

		/// <summary>
		/// The row dropped moves before the row it is dropped on (after the last below the rows):
		/// the ids of the values (ValueId) in their new order are handed on with the object.
		/// </summary>
		private void Grid_DragDrop(object sender, DragEventArgs e)
		{
			DataGridView grid = (DataGridView)sender;
			DataGridViewRow dragged = (DataGridViewRow)e.Data.GetData(typeof(DataGridViewRow));
			Point point = grid.PointToClient(new Point(e.X, e.Y));
			int target = grid.HitTest(point.X, point.Y).RowIndex;
			ArrayList order = new ArrayList();
			foreach (DataGridViewRow row in grid.Rows)
				order.Add(Convert.ToInt32(((DataRowView)row.DataBoundItem)["ValueId"]));
			object moved = order[dragged.Index];
			order.Insert(target < 0 ? order.Count : target, moved);
			order.RemoveAt(target >= 0 && target < dragged.Index ? dragged.Index + 1 : dragged.Index);
			DragDropValuesObject dropped = new DragDropValuesObject();
			dropped.PLOTarget = m_MainPresentationObject;
			dropped.ArValueID = order.ToArray(typeof(int));
			SendControlMessage(dropped, ControlMessageType.DragDropValueGridRows);
		}

		/// <summary>
		/// Shows the object's values by their layout (the layout first: it translates the lists).
		/// </summary>
		private void OnValuesModified(object sender, NotificationEventArgs e)
		{
			if (m_MainPresentationObject == null)
			{
				ShowValues(null, null);
				return;
			}
			ObjectDataContainer layout = m_MainPresentationObject.Layout(ControllingOrMonitoring.Allvalues, ViewControlType);
			ShowValues(m_MainPresentationObject.Values(ControllingOrMonitoring.Allvalues), layout);
			foreach (TabPage page in m_TabControl.TabPages)
				AddRowCommands((DataGridView)page.Tag);
			RefreshBars();
		}

		/// <summary>
		/// The bars follow the rows shown and selected while the grid is its view's active control.
		/// </summary>
		private void RefreshBars()
		{
			if (m_Manager.SubManager.ActiveControl == this)
				m_Manager.DoCommand(BaseManager.CommandType.RefreshSelection, null);
		}
	}
}
