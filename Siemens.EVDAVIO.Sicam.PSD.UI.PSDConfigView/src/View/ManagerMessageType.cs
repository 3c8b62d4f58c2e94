namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Messages the view's manager sends to the bars and to the active sub manager.
	/// </summary>
	public enum ManagerMessageType
	{
		Activate,
		ActivateSubManager,
		Arrange,
		ClipboardItemsChanged,
		ConfigurationViewSelected,
		Copy,
		CopyDevice,
		CopyObjectSelect,
		CreateForm,
		Cut,
		CutDevice,
		CutObjectSelect,
		DeactivateSubManager,
		DeleteRow,
		DeleteSelectedItem,
		DisplayChanged,
		DisplayHelp,
		Duplicate,
		EditLabel,
		FunctionBarChanged,
		Help,
		InformationViewSelected,
		InsertBarChanged,
		LayerSelect,
		LoadTask,
		MenuBarItemsChanged,
		ObjectSelect,
		Paste,
		PowerSystemViewSelected,
		Print,
		PrintSubView,
		PSDConfigSelected,
		PSDPowerSystemSelected,
		PSDTeilnetzActivated,
		PSDTeilnetzClose,
		PSDTeilnetzOpen,
		PSDTopologieActivated,
		PSDTopologySelected,
		RefreshDefaultCaption,
		RenameObject,
		RibbonMenuExecuting,
		Select,
		SelectAll,
		SelectObject,
		SelectionChanged,
		SelectionForPasteChanged,
		SetBarVisibility,
		SetInsertBarVisibility,
		ShowPrintPreview,
		StatusBarChanged,
		StatusChanged,
		TopologyViewSelected,
		UpdateViews,
		ViewBarChanged,
		VIEWTOOLBAR_ONOFF,
		WorkbenchVisible,
		XPBarVisibilityChanged
	}

	/// <summary>
	/// Handler of the view's manager's messages; the object depends on the message.
	/// </summary>
	public delegate void ManagerEventHandler(object pLObject, ManagerMessageType msgType);
}
