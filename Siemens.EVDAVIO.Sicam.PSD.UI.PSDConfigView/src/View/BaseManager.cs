using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Base of the views' forms. Holds the program's resource manager, which the bars, the sub
	/// managers and the dialogs take their texts from, and the commands the view's manager takes.
	/// </summary>
	public class BaseManager : Form
	{
		/// <summary>
		/// The program's resource manager; set at the start, before any bar or view is built.
		/// </summary>
		public static Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager ResourceMgr = null;

		/// <summary>
		/// Commands of the menu, the toolbars, the views and the dialogs to the view's manager.
		/// </summary>
		public enum CommandType
		{
			ChangeToConfigView,
			ChangeToInfoView,
			ShowPSDPowerSystem,
			ShowPSDTopology,
			ShowConfigView,
			ShowTopologyView,
			ShowInformationView,
			ShowPowerSystemView,
			ToggleFunctionBar,
			ToggleViewBar,
			ToggleInsertBar,
			ToggleStatusBar,
			CloseToolbar,
			ToolbarUserClosed,
			ViewToolBarVisibility,
			Copy,
			Cut,
			Paste,
			Delete,
			Rename,
			Duplicate,
			SelectAllRows,
			EditCopy,
			EditCut,
			EditPaste,
			EditDelete,
			CopyObject,
			CutObject,
			RefreshSelection,
			PrintDocumentation,
			PreviewPrintDocumentation,
			OpenPrinterDialog,
			PrintDevice,
			ImportFiles,
			ExportFiles,
			OpenReporter,
			Exit,
			ShowAboutBox,
			ShowConfigDialog,
			ShowHelpTopics,
			ShowHelpContext,
			HelpContent,
			ViewDiagnosticHelpSystemInJVPanel,
			InsertTypedNode,
			SaveFormData,
			ObjectSelect,
			SelectionChanged,
			Goto,
			SetPaneTwoText,
			MaxCutInformation,
			MaxDeleteInformation,
			MoveSelectedRows,
			DropValues
		}
	}
}
