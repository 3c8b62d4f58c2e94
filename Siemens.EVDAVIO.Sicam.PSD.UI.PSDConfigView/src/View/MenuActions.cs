using System;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// The menu and toolbar actions the active view control allows. The menu bar reads the short
	/// names, the function toolbar the MenuAction… names; both name the same flags.
	/// </summary>
	[Flags]
	public enum MenuActions
	{
		None = 0,
		Copy = 1,
		Cut = 2,
		Paste = 4,
		Delete = 8,
		Rename = 16,
		SelectAllRows = 32,
		Print = 64,
		MenuActionEditCopy = Copy,
		MenuActionEditCut = Cut,
		MenuActionEditPaste = Paste,
		MenuActionEditDelete = Delete,
		MenuActionPrint = Print
	}

	/// <summary>
	/// Kind of the active view control; the insert toolbar follows the selection only in a
	/// database tree.
	/// </summary>
	public enum BaseControlType
	{
		Unknown,
		DataBaseTreeView
	}

	/// <summary>
	/// What the menu bar and the toolbars ask the active sub manager's control.
	/// </summary>
	public interface IMenubarController
	{
		MenuActions PossibleMenuActions { get; }
		BaseControlType ControlType { get; }
	}
}
