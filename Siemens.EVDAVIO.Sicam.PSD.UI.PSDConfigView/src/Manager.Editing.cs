using System;
using System.Data;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The editing commands of the bars, the trees, the grids and the insert dialog, carried out
	/// by the layers below: cut, copy and paste of a tree's object or of the value grid's rows,
	/// delete, rename, insert, edited attributes, moved rows and dropped values.
	/// </summary>
	public partial class Manager
	{
		/// <summary>True when the object on the clipboard was cut (a paste moves it), false when copied.</summary>
		private bool m_ClipboardCut = false;
		/// <summary>The new object while the insert dialog shows it; its edits are only validated.</summary>
		private IObjectBase m_NewObject = null;

		/// <summary>
		/// The view puts the selected object of its tree on the clipboard (each view hears its own
		/// message, a cut object is marked in the tree), or the value grid its selected rows; the
		/// object is given only from a tree, so the rows' cut or copy clears the tree's mark.
		/// </summary>
		private void CopyOrCut(bool cut)
		{
			object selected = m_SubManager.ActiveControl is BaseTree ? m_SubManager.SelectedObject : null;
			m_ClipboardCut = cut;
			Raise(selected, cut ? ManagerMessageType.Cut : ManagerMessageType.Copy);
			Raise(selected, cut ? ManagerMessageType.CutDevice : ManagerMessageType.CopyDevice);
			Raise(selected, cut ? ManagerMessageType.CutObjectSelect : ManagerMessageType.CopyObjectSelect);
			RefreshEditItems();
		}

		/// <summary>
		/// An object a view hands over (dragged) goes on the clipboard, copied or cut.
		/// </summary>
		private void PutOnClipboard(IObjectBase obj, bool cut)
		{
			PasClipboard.ClipboardObject = obj;
			m_ClipboardCut = cut;
		}

		/// <summary>
		/// The bars follow what the active control, the selection and the clipboard allow now (the
		/// selection's insert items after the full recompute, which keeps them for a grid only).
		/// </summary>
		private void RefreshEditItems()
		{
			Raise(m_SubManager.SelectedObject, ManagerMessageType.StatusChanged);
			Raise(m_SubManager.SelectedObject != null, ManagerMessageType.SelectionChanged);
			Raise(null, ManagerMessageType.ClipboardItemsChanged);
			Raise(null, ManagerMessageType.SelectionForPasteChanged);
		}

		/// <summary>
		/// Pastes the object of the clipboard into the object selected in a tree: a copy gets its
		/// attributes in the insert dialog, a cut object is moved there with its own; the value
		/// grid pastes its rows.
		/// </summary>
		private void Paste()
		{
			IObjectBase original = PasClipboard.ClipboardObject;
			IObjectBase target = m_SubManager.SelectedObject;
			if (!(m_SubManager.ActiveControl is BaseTree))
			{
				Raise(target, ManagerMessageType.Paste);
				return;
			}
			if (original == null || target == null)
				return;
			// a temporary object under the target, which the saving of its attributes makes the
			// copy or the moved object
			CommandObject cmd = new CommandObject(m_ClipboardCut ? CommandObject.CommandType.MoveObject : CommandObject.CommandType.CopyObject);
			cmd.Context = original;
			cmd.Data = target;
			DoCommand(cmd);
			if (!Succeeded(cmd, null))
				return;
			IObjectBase temporary = (IObjectBase)cmd.Result;
			if (!m_ClipboardCut)
				CompleteNewObject(temporary);
			else if (SaveAttributes(temporary, new AttributeTable(((IObjectProperties)temporary).Data.Copy())))
				PasClipboard.ClipboardObject = null;
			else if (temporary.Id == -1)
				CancelCreate(temporary);
			RefreshEditItems();
		}

		/// <summary>
		/// Deletes the object selected in a tree (the layers below ask first); the value grid
		/// deletes its selected rows.
		/// </summary>
		private void Delete()
		{
			IObjectBase selected = m_SubManager.SelectedObject;
			if (!(m_SubManager.ActiveControl is BaseTree))
			{
				Raise(selected, ManagerMessageType.DeleteRow);
				return;
			}
			if (selected == null)
				return;
			CommandObject cmd = new CommandObject(CommandObject.CommandType.DeleteObject);
			cmd.Context = selected;
			DoCommand(cmd);
			// kept when the question was declined
			if (!Succeeded(cmd, null) || cmd.Context != null)
				return;
			if (PasClipboard.ClipboardObject == selected)
				PasClipboard.ClipboardObject = null;
			// nothing is selected then: the power-system and topology views give their tree the focus
			Raise(null, ManagerMessageType.RefreshDefaultCaption);
			Raise(null, ManagerMessageType.DeleteSelectedItem);
			RefreshEditItems();
		}

		/// <summary>
		/// The view's tree, when active, edits the selected object's name (each view by its own
		/// message); the tree hands the new name on to be saved (SaveFormData).
		/// </summary>
		private void Rename()
		{
			if (!(m_SubManager.ActiveControl is BaseTree))
				return;
			Raise(null, ManagerMessageType.RenameObject);
			Raise(null, ManagerMessageType.EditLabel);
		}

		/// <summary>
		/// Creates an object of the type under the selected object and completes it in the insert
		/// dialog.
		/// </summary>
		private void InsertTypedNode(Type type)
		{
			CommandObject cmd = new CommandObject(CommandObject.CommandType.CreateObject);
			cmd.Context = m_SubManager.SelectedObject;
			cmd.Data = type;
			DoCommand(cmd);
			if (Succeeded(cmd, null))
				CompleteNewObject((IObjectBase)cmd.Result);
		}

		/// <summary>
		/// The insert dialog shows the new object's attributes, validating each edit; OK saves the
		/// object, Cancel (or attributes the validation refuses) takes it back.
		/// </summary>
		private void CompleteNewObject(IObjectBase created)
		{
			bool saved = false;
			m_NewObject = created;
			try
			{
				using (InsertDialog dialog = new InsertDialog(this, created))
				{
					if (dialog.ShowDialog(m_MainForm) == DialogResult.OK)
						saved = SaveAttributes(created, (AttributeTable)dialog.AttributeTable4Validate);
				}
			}
			finally
			{
				m_NewObject = null;
			}
			// a failed save has taken it back already
			if (!saved && created.Id == -1)
				CancelCreate(created);
		}

		private void CancelCreate(IObjectBase created)
		{
			CommandObject cmd = new CommandObject(CommandObject.CommandType.CancelCreate);
			cmd.Context = created;
			DoCommand(cmd);
		}

		/// <summary>
		/// Edited values of the value grid (the selected object's value tables) are validated and
		/// saved. An edited attribute table (of the property grid, a tree's new name, the insert
		/// dialog): the insert dialog's new object is only validated, the errors left in the
		/// table, and so is a table handed on unchanged (for what the validation fills in, the
		/// selections of its assignments); else the selected object is saved with the edit, and an
		/// edit refused is shown and marked in the table while the object keeps its attributes.
		/// </summary>
		private void SaveFormData(object data)
		{
			ObjectDataContainer values = data as ObjectDataContainer;
			if (values != null)
			{
				CommandObject cmdValues = new CommandObject(CommandObject.CommandType.ValidateAndSaveValues);
				cmdValues.Context = m_SubManager.SelectedObject;
				cmdValues.Data = values;
				DoCommand(cmdValues);
				Succeeded(cmdValues, values.Tables[0]);
				return;
			}
			AttributeTable attributes = (AttributeTable)data;
			if (m_NewObject != null || attributes.DataTable.GetChanges() == null)
			{
				CommandObject cmd = new CommandObject(CommandObject.CommandType.ValidateAttributes);
				cmd.Context = m_NewObject ?? m_SubManager.SelectedObject;
				cmd.Data = attributes;
				DoCommand(cmd);
				return;
			}
			AttributeTable edited = new AttributeTable(attributes.DataTable.Copy());
			if (SaveAttributes(m_SubManager.SelectedObject, edited))
				return;
			for (int i = 0; i < edited.DataTable.Rows.Count; i++)
			{
				DataRow from = edited.DataTable.Rows[i];
				DataRow to = attributes.DataTable.Rows[i];
				to.RowError = from.RowError;
				foreach (DataColumn column in from.GetColumnsInError())
					to.SetColumnError(column.ColumnName, from.GetColumnError(column));
			}
		}

		/// <summary>
		/// Validates and saves the object's attributes; false (and the errors shown) when refused.
		/// </summary>
		private bool SaveAttributes(IObjectBase obj, AttributeTable attributes)
		{
			CommandObject cmd = new CommandObject(CommandObject.CommandType.ValidateAndSaveAttributes);
			cmd.Context = obj;
			cmd.Data = attributes;
			DoCommand(cmd);
			return Succeeded(cmd, attributes.DataTable);
		}

		/// <summary>
		/// Rows dragged in the value grid: the selected object's values (their ids in their new
		/// order) are saved in that order.
		/// </summary>
		private void MoveSelectedRows(object valueIds)
		{
			CommandObject cmd = new CommandObject(CommandObject.CommandType.MoveAndSaveValues);
			cmd.Context = m_SubManager.SelectedObject;
			cmd.Data = valueIds;
			DoCommand(cmd);
			Succeeded(cmd, null);
		}

		/// <summary>
		/// An object dropped on the selected one (a device, DAU or channel on a feeder) is
		/// assigned to it: its element becomes the selected object.
		/// </summary>
		private void DropValues(object values)
		{
			IObjectBase dropped = (IObjectBase)values;
			AttributeTable attributes = new AttributeTable(((IObjectProperties)dropped).Data.Copy());
			attributes.SetValue("element", "attributeValueText", m_SubManager.SelectedObject.Id.ToString());
			SaveAttributes(dropped, attributes);
		}

		/// <summary>
		/// True when the command succeeded and left no errors in the table; else its errors (or
		/// its exception) are shown.
		/// </summary>
		private bool Succeeded(CommandObject cmd, DataTable table)
		{
			string message = "";
			if (table != null && table.HasErrors)
			{
				foreach (DataRow row in table.GetErrors())
				{
					message += row.RowError;
					foreach (DataColumn column in row.GetColumnsInError())
						message += (message.Length > 0 ? "\n" : "") + row.GetColumnError(column);
				}
			}
			else if (cmd.Status != CommandObject.CommandStatus.Ok)
			{
				message = cmd.Exception != null ? cmd.Exception.Message : cmd.ToString();
			}
			if (message.Length == 0)
				return true;
			ShowMessage(m_MainForm.Text, message, MessageBoxIcon.Warning);
			return false;
		}
	}
}
