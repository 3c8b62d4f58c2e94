namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Messages a view control sends to the sub manager it stands in.
	/// </summary>
	public enum ControlMessageType
	{
		CopyDevice,
		CopyObject,
		CutDevice,
		CutObject,
		DeleteRowClick,
		DisplayHTMLFile,
		DragDropValueGridRows,
		GotFocus,
		InsertRowClick,
		SelectedIndexChanged,
		SelectedObjectChanged,
		SetFocus,
		ValueDropped
	}

	/// <summary>
	/// Handler of a view control's messages; the object depends on the message.
	/// </summary>
	public delegate void ControlMessageHandler(object objectToProceed, ControlMessageType messageType);
}
