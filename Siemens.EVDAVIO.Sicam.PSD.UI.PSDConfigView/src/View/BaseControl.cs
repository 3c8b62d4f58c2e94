using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Base of the view controls a sub manager shows (trees, grids, HTML view). A control puts
	/// itself into the parent it is given and reports to its sub manager with ControlMessage; the
	/// sub manager's active control answers the menu bar (IMenubarController), prints and shows
	/// its help.
	/// </summary>
	public class BaseControl : UserControl, IMenubarController
	{
		public event ControlMessageHandler ControlMessage;

		public BaseControl(Control parent)
		{
			parent.Controls.Add(this);
		}

		/// <summary>
		/// Sends a message to the sub manager; without a listener nothing happens.
		/// </summary>
		protected void SendControlMessage(object objectToProceed, ControlMessageType messageType)
		{
			if (ControlMessage != null)
				ControlMessage(objectToProceed, messageType);
		}

		/// <summary>
		/// The object the control shows, sent with its focus message.
		/// </summary>
		protected virtual object FocusObject
		{
			get { return null; }
		}

		/// <summary>
		/// A value chosen from a list of the grid is its cell's at once (the list's value, else its
		/// item), with the mouse or the keys, as Mono's list does not tell its grid; the edit then
		/// ends. The list opens on the cell's value (Mono's list of a bound column shows its first).
		/// </summary>
		protected static void TakeListChoices(DataGridView grid)
		{
			EventHandler committed = delegate (object sender, EventArgs e)
			{
				ComboBox list = (ComboBox)sender;
				grid.CurrentCell.Value = list.SelectedValue ?? list.SelectedItem;
				// the list's text is not parsed again
				grid.CancelEdit();
			};
			KeyEventHandler keyed = delegate (object sender, KeyEventArgs e)
			{
				ComboBox list = (ComboBox)sender;
				if (!Equals(list.SelectedValue ?? list.SelectedItem, grid.CurrentCell.Value))
					committed(sender, e);
			};
			grid.EditingControlShowing += delegate (object sender, DataGridViewEditingControlShowingEventArgs e)
			{
				ComboBox list = e.Control as ComboBox;
				if (list != null)
				{
					if (list.DataSource != null)
						list.SelectedValue = grid.CurrentCell.Value;
					list.SelectionChangeCommitted -= committed;
					list.SelectionChangeCommitted += committed;
					list.KeyDown -= keyed;
					list.KeyDown += keyed;
				}
			};
		}

		/// <summary>
		/// The message the control sends when it gets the focus: the one its view listens for, which
		/// the view's tree names (GotFocus outside a view with a tree).
		/// </summary>
		protected virtual ControlMessageType FocusMessage
		{
			get
			{
				BaseSubManager view = FindForm() as BaseSubManager;
				BaseControl tree = view == null ? null : view.TreeControl;
				return tree != null && tree != this ? tree.FocusMessage : ControlMessageType.GotFocus;
			}
		}

		/// <summary>
		/// The view takes the control that gets the focus as its active control (not one only made
		/// the active control of a view without the focus); asked again once the focus has moved
		/// when Mono enters a control before it gives it the focus.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			MethodInvoker focused = delegate
			{
				if (ContainsFocus)
					SendControlMessage(FocusObject, FocusMessage);
			};
			if (ContainsFocus || !IsHandleCreated)
				focused();
			else
				BeginInvoke(focused);
		}

		/// <summary>
		/// Mono makes the panel whose validation was refused (a view's property grid with an error)
		/// the active control of the control the focus was going to; given the focus later, the
		/// control would activate that panel outside it, so it selects its first control instead.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x0007 /* WM_SETFOCUS */ && ActiveControl != null && !Contains(ActiveControl))
				SelectNextControl(null, true, true, true, true);
			else
				base.WndProc(ref m);
		}

		/// <summary>
		/// False while the control holds an input it cannot take; the sub manager then keeps it active.
		/// </summary>
		public virtual bool IsValid
		{
			get { return true; }
		}

		public virtual MenuActions PossibleMenuActions
		{
			get { return MenuActions.None; }
		}

		public virtual BaseControlType ControlType
		{
			get { return BaseControlType.Unknown; }
		}

		/// <summary>
		/// Prints what the control shows; a control that prints overrides it.
		/// </summary>
		public virtual void Print(Siemens.EVDAVIO.Sicam.PSD.Common.PrinterSettings printerSettings)
		{
		}

		/// <summary>
		/// Shows the help of what the control shows; a control with a help topic overrides it.
		/// </summary>
		public virtual void HelpContext()
		{
		}
	}
}
