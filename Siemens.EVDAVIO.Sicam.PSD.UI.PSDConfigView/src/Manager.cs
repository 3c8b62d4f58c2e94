using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The view layer's manager, the top of the layers (LayerConfig joins the presentation layer
	/// under it). It takes the commands of the bars, the views and the dialogs, shows the view
	/// asked for and tells the bars and the view shown with its ManagerEvent messages; commands for
	/// the objects go down to the presentation layer, its questions come up here.
	/// </summary>
	public partial class Manager : ILayerManagerInternal
	{
		private static Manager m_Singleton = null;
		/// <summary>The button sets of a decision (RequestObject.DecisionDialogData.ButtonType), in its order.</summary>
		private static readonly MessageBoxType[] s_BoxTypes = { MessageBoxType.OK, MessageBoxType.OKCancel, MessageBoxType.YesNo,
			MessageBoxType.YesNoCancel, MessageBoxType.YesYesAllNoNoAll, MessageBoxType.AbortRetryIgnore, MessageBoxType.RetryCancel };
		private static readonly DefaultButton[] s_DefaultButtons = { DefaultButton.OK, DefaultButton.OK, DefaultButton.Yes,
			DefaultButton.Yes, DefaultButton.Yes, DefaultButton.Abort, DefaultButton.Retry };

		private ILayerManager m_LowerLayer = null;
		private ILayerManager m_UpperLayer = null;
		private PSDConfig m_MainForm = null;
		private MainFrameBarManager m_MainFrameBarMgr = null;
		private BaseSubManager m_SubManager = null;
		private object m_LoadedDatabase = null;
		private PrinterSettings m_PrintSettings = null;
		private Icon m_AppIcon = null;

		public event ManagerEventHandler ManagerEvent;

		private Manager()
		{
		}

		/// <summary>The one manager; LayerConfig.GetLayer takes it by this property.</summary>
		public static Manager Singleton
		{
			get
			{
				if (m_Singleton == null)
				{
					m_Singleton = new Manager();
				}
				return m_Singleton;
			}
		}

		#region Properties
		public ILayerManager LowerLayer
		{
			get { return m_LowerLayer; }
			set { m_LowerLayer = value; }
		}

		public ILayerManager UpperLayer
		{
			get { return m_UpperLayer; }
			set { m_UpperLayer = value; }
		}

		/// <summary>The main window, which holds the bars and the views.</summary>
		internal PSDConfig MainForm
		{
			get { return m_MainForm; }
			set { m_MainForm = value; }
		}

		public MainFrameBarManager MainFrameBarMgr
		{
			get { return m_MainFrameBarMgr; }
			set { m_MainFrameBarMgr = value; }
		}

		public BaseSubManager SubManager
		{
			get { return m_SubManager; }
		}

		/// <summary>The root of the presentation objects (a DataBaseDummy).</summary>
		public object LoadedDatabase
		{
			get { return m_LoadedDatabase; }
		}

		public PrinterSettings PrintSettings
		{
			get { return m_PrintSettings; }
			set { m_PrintSettings = value; }
		}

		public Icon AppIcon
		{
			get { return m_AppIcon; }
			set { m_AppIcon = value; }
		}
		#endregion

		/// <summary>
		/// Gets the root of the objects from the layers below.
		/// </summary>
		internal void LoadDatabase()
		{
			CommandObject cmd = new CommandObject(CommandObject.CommandType.GetObject);
			cmd.Data = new ObjectIdentifier(-1, ObjectType.DataBaseDummy);
			DoCommand(cmd);
			if (cmd.Status != CommandObject.CommandStatus.Ok)
				throw cmd.Exception;
			m_LoadedDatabase = cmd.Result;
		}

		/// <summary>
		/// Commands for the objects go down to the presentation layer.
		/// </summary>
		public void DoCommand(CommandObject cmdObject)
		{
			m_LowerLayer.DoCommand(cmdObject);
		}

		/// <summary>
		/// Answers the questions of the layers below: a decision is asked in a message box (its
		/// texts already translated below); the rest (translations done below, session data and
		/// value tables changed) needs no answer here.
		/// </summary>
		public void DoRequest(RequestObject reqObject)
		{
			switch (reqObject.Type)
			{
				case RequestObject.RequestType.RequestDecision:
				case RequestObject.RequestType.RequestDecisionWarning:
					RequestObject.DecisionDialogData data = (RequestObject.DecisionDialogData)reqObject.Data;
					MsgBoxForm box = new MsgBoxForm(data.Caption, data.Message, s_BoxTypes[(int)data.Buttons],
						reqObject.Type == RequestObject.RequestType.RequestDecision ? MessageBoxIcon.Question : MessageBoxIcon.Warning,
						s_DefaultButtons[(int)data.Buttons]);
					data.Result = DecisionResult(box.ShowDialog(m_MainForm), data.Buttons);
					// the view's control gets the focus back at once (Mono gives it back later)
					m_SubManager.ActiveControl.Focus();
					break;
			}
			reqObject.Status = RequestObject.RequestStatus.Ok;
		}

		/// <summary>
		/// The answer for the button pressed; the message box reports Yes to all as OK and No to
		/// all as Ignore.
		/// </summary>
		private static RequestObject.DecisionDialogData.ResultType DecisionResult(DialogResult result, RequestObject.DecisionDialogData.ButtonType buttons)
		{
			bool toAll = buttons == RequestObject.DecisionDialogData.ButtonType.Yes_YesAll_No_NoAll;
			switch (result)
			{
				case DialogResult.OK: return toAll ? RequestObject.DecisionDialogData.ResultType.YesAll : RequestObject.DecisionDialogData.ResultType.Ok;
				case DialogResult.Ignore: return toAll ? RequestObject.DecisionDialogData.ResultType.NoAll : RequestObject.DecisionDialogData.ResultType.Ignore;
				case DialogResult.Yes: return RequestObject.DecisionDialogData.ResultType.Yes;
				case DialogResult.No: return RequestObject.DecisionDialogData.ResultType.No;
				case DialogResult.Abort: return RequestObject.DecisionDialogData.ResultType.Abort;
				case DialogResult.Retry: return RequestObject.DecisionDialogData.ResultType.Retry;
				case DialogResult.Cancel: return RequestObject.DecisionDialogData.ResultType.Cancel;
				default: return RequestObject.DecisionDialogData.ResultType.Undecided;
			}
		}

		/// <summary>
		/// Carries out a command of the bars, the views or the dialogs.
		/// </summary>
		public void DoCommand(BaseManager.CommandType command, object obj)
		{
			IObjectBase shown;
			switch (command)
			{
				case BaseManager.CommandType.ShowPSDPowerSystem:
				case BaseManager.CommandType.ShowPowerSystemView:
					ShowSubManager(m_MainForm.m_PowerSystemManager);
					shown = ObjectToShow(typeof(PSDPowerSystemDummy));
					Raise(null, ManagerMessageType.CreateForm);
					Raise(shown, ManagerMessageType.Activate);
					Raise(null, ManagerMessageType.PSDPowerSystemSelected);
					Raise(null, ManagerMessageType.PowerSystemViewSelected);
					Raise(shown, ManagerMessageType.PSDTeilnetzActivated);
					break;

				case BaseManager.CommandType.ShowPSDTopology:
				case BaseManager.CommandType.ShowTopologyView:
					ShowSubManager(m_MainForm.m_TopologyManager);
					shown = ObjectToShow(typeof(PSDTopologyDummy));
					Raise(null, ManagerMessageType.Arrange);
					Raise(shown, ManagerMessageType.SelectObject);
					Raise(null, ManagerMessageType.PSDTopologySelected);
					Raise(null, ManagerMessageType.TopologyViewSelected);
					Raise(shown, ManagerMessageType.PSDTopologieActivated);
					break;

				case BaseManager.CommandType.ChangeToConfigView:
				case BaseManager.CommandType.ShowConfigView:
					ShowSubManager(m_MainForm.m_ConfigurationManager);
					shown = ObjectToShow(typeof(PSDConfigStationDummy));
					Raise(null, ManagerMessageType.ActivateSubManager);
					Raise(shown, ManagerMessageType.LayerSelect);
					Raise(null, ManagerMessageType.LoadTask);
					Raise(null, ManagerMessageType.ConfigurationViewSelected);
					// no objects to insert in this view
					Raise(null, ManagerMessageType.PSDTeilnetzClose);
					break;

				case BaseManager.CommandType.ChangeToInfoView:
				case BaseManager.CommandType.ShowInformationView:
					ShowSubManager(m_MainForm.m_InformationManager);
					Raise(null, ManagerMessageType.DisplayChanged);
					// nothing selected: the HTML view becomes the active control
					Raise(false, ManagerMessageType.SelectionChanged);
					// the menu bar's message for this view
					Raise(null, ManagerMessageType.PSDConfigSelected);
					Raise(null, ManagerMessageType.InformationViewSelected);
					Raise(null, ManagerMessageType.PSDTeilnetzClose);
					break;

				case BaseManager.CommandType.SelectionChanged:
				case BaseManager.CommandType.ObjectSelect:
					// the view's own message selects the object there, then the bars follow the selection
					if (command == BaseManager.CommandType.ObjectSelect)
						Raise(obj, ManagerMessageType.ObjectSelect);
					else if (m_SubManager == m_MainForm.m_PowerSystemManager)
						Raise(obj, ManagerMessageType.Activate);
					else
						Raise(obj, ManagerMessageType.SelectObject);
					// the full recompute first (it keeps the insert items for a grid only), then the selection's
					Raise(obj, ManagerMessageType.StatusChanged);
					Raise(obj != null, ManagerMessageType.SelectionChanged);
					break;

				// toggled from the View menu, or closed by the user with the bar's close button
				case BaseManager.CommandType.ToggleFunctionBar:
				case BaseManager.CommandType.ViewToolBarVisibility:
					Raise(m_MainForm.m_FunctionToolbar.XPBar, ManagerMessageType.XPBarVisibilityChanged);
					Raise(IsBarVisible(m_MainForm.m_FunctionToolbar.XPBar), ManagerMessageType.FunctionBarChanged);
					break;

				case BaseManager.CommandType.ToggleViewBar:
				case BaseManager.CommandType.ToolbarUserClosed:
					Raise(m_MainForm.m_ViewToolbar.XPBar, ManagerMessageType.VIEWTOOLBAR_ONOFF);
					Raise(IsBarVisible(m_MainForm.m_ViewToolbar.XPBar), ManagerMessageType.ViewBarChanged);
					break;

				case BaseManager.CommandType.ToggleInsertBar:
				case BaseManager.CommandType.CloseToolbar:
					Raise(m_MainForm.m_InsertToolbar.XPBar, ManagerMessageType.SetBarVisibility);
					Raise(IsBarVisible(m_MainForm.m_InsertToolbar.XPBar), ManagerMessageType.InsertBarChanged);
					break;

				case BaseManager.CommandType.ToggleStatusBar:
					m_MainForm.m_StatusBar.Visible = !m_MainForm.m_StatusBar.Visible;
					Raise(null, ManagerMessageType.StatusBarChanged);
					break;

				case BaseManager.CommandType.SetPaneTwoText:
					m_MainForm.m_PaneTwo.Text = (string)obj;
					break;

				case BaseManager.CommandType.Exit:
					m_MainForm.Close();
					break;

				// editing (Manager.Editing.cs)
				case BaseManager.CommandType.Copy:
				case BaseManager.CommandType.EditCopy:
					CopyOrCut(false);
					break;
				case BaseManager.CommandType.Cut:
				case BaseManager.CommandType.EditCut:
					CopyOrCut(true);
					break;
				case BaseManager.CommandType.CopyObject:
				case BaseManager.CommandType.CutObject:
					PutOnClipboard((IObjectBase)obj, command == BaseManager.CommandType.CutObject);
					break;
				case BaseManager.CommandType.Paste:
				case BaseManager.CommandType.EditPaste:
					Paste();
					break;
				case BaseManager.CommandType.Delete:
				case BaseManager.CommandType.EditDelete:
					Delete();
					break;
				case BaseManager.CommandType.Rename:
					Rename();
					break;
				case BaseManager.CommandType.RefreshSelection:
				case BaseManager.CommandType.MaxCutInformation:
				case BaseManager.CommandType.MaxDeleteInformation:
					RefreshEditItems();
					break;
				case BaseManager.CommandType.SelectAllRows:
					Raise(null, ManagerMessageType.SelectAll);
					break;
				case BaseManager.CommandType.InsertTypedNode:
					InsertTypedNode((Type)obj);
					break;
				case BaseManager.CommandType.SaveFormData:
					SaveFormData(obj);
					break;
				case BaseManager.CommandType.MoveSelectedRows:
					MoveSelectedRows(obj);
					break;
				case BaseManager.CommandType.DropValues:
					DropValues(obj);
					break;
				case BaseManager.CommandType.PrintDocumentation:
					PrintDocumentation(false);
					break;

				case BaseManager.CommandType.PreviewPrintDocumentation:
					PrintDocumentation(true);
					break;

				case BaseManager.CommandType.OpenPrinterDialog:
					OpenPrinterDialog();
					// Print follows the printer set up
					RefreshEditItems();
					break;

				case BaseManager.CommandType.PrintDevice:
					PrintDevice();
					break;

				case BaseManager.CommandType.ImportFiles:
					ImportFiles();
					break;

				case BaseManager.CommandType.ExportFiles:
					ExportFiles();
					break;

				case BaseManager.CommandType.OpenReporter:
					OpenReporter();
					break;

				case BaseManager.CommandType.ShowAboutBox:
					ShowAboutBox();
					break;

				case BaseManager.CommandType.ShowConfigDialog:
					ShowConfigDialog();
					break;

				case BaseManager.CommandType.ShowHelpTopics:
					ShowHelpTopics();
					break;

				case BaseManager.CommandType.ShowHelpContext:
				case BaseManager.CommandType.HelpContent:
					ShowHelpContext();
					break;

				case BaseManager.CommandType.ViewDiagnosticHelpSystemInJVPanel:
					ViewInInformationPanel((string)obj);
					break;

				case BaseManager.CommandType.Goto:
					Goto();
					break;

				case BaseManager.CommandType.Duplicate:
					Duplicate();
					break;
			}
		}

		/// <summary>
		/// Hands the display over to the view: the view shown so far lets go of it
		/// (DeactivateSubManager, Unregister) and is hidden behind the new one, which then takes it
		/// (Register); the focus moves between the views before they listen to it.
		/// </summary>
		private void ShowSubManager(BaseSubManager subManager)
		{
			BaseSubManager previous = m_SubManager;
			if (previous != null)
			{
				Raise(null, ManagerMessageType.DeactivateSubManager);
				previous.Unregister();
			}
			subManager.Show();
			subManager.BringToFront();
			if (previous != null && previous != subManager)
				previous.Hide();
			m_SubManager = subManager;
			subManager.Register();
		}

		/// <summary>
		/// The object a view shows when it is shown: its selected object, at first the root's section
		/// of that type.
		/// </summary>
		private IObjectBase ObjectToShow(Type sectionType)
		{
			if (m_SubManager.SelectedObject != null)
				return m_SubManager.SelectedObject;
			ObjectBaseCollection sections = ((IObjectBase)m_LoadedDatabase).Children;
			for (int i = 0; i < sections.Count; i++)
			{
				if (sectionType.IsInstanceOfType(sections[i]))
					return sections[i];
			}
			return null;
		}

		private bool IsBarVisible(Bar bar)
		{
			return m_MainFrameBarMgr.GetCommandBarManager().IsBarVisible(bar);
		}

		private void Raise(object obj, ManagerMessageType msgType)
		{
			if (ManagerEvent != null)
				ManagerEvent(obj, msgType);
		}
	}
}
