/*
 * Builds a Syncfusion XP toolbar with print, cut, copy, paste, delete and help buttons, registers
 * it with the main frame bar manager, and keeps the buttons' enabled states in step with manager
 * events. The constructor stores the form, container and manager, builds the bar in
 * InitializeComponent, then subscribes to ManagerEvent and pins the command bar to a fixed row.
 * OnManagerEvent reads the PossibleMenuActions flags from the sub-manager's menubar controller and
 * enables each edit button whose flag is set; Print also needs valid print settings. Each click
 * handler forwards to Manager.DoCommand with a matching command type, so the toolbar holds no
 * editing logic itself. When the user closes the bar, it is shown again and the view-toolbar
 * command is issued.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Syncfusion.Windows.Forms.Tools.XPMenus;

    using Siemens.EVDAVIO.Sicam.PSD.UI.View;
    using Siemens.EVDAVIO.Sicam.PSD.Common;

    /// <summary>
    /// Class for the function toolbar
    /// </summary>
    internal class FunctionToolbar : BaseBarPASConfig
    {
        #region Member Variables, attributes, constructors
        /// <summary>
        /// The XP bar for the toolbar
        /// </summary>
        private Bar m_FunctionToolbar = null;

        #region Bar items
        /// <summary>
        /// The items are created in the order print, cut, copy, paste, delete, help, so their item
        /// indices are 0 to 5 and the separator indices set at the end of InitializeComponent refer
        /// to that order.
        /// </summary>
        private BarItem m_BarItemPrint = null;
        /// <summary>
        /// Print, paste, copy, cut and delete are fields because OnManagerEvent toggles their
        /// Enabled state later; the help item is only a local in InitializeComponent because
        /// nothing changes it after creation.
        /// </summary>
        private BarItem m_BarItemPaste = null;
        private BarItem m_BarItemCopy = null;
        private BarItem m_BarItemCut = null;
        private BarItem m_BarItemDelete = null;
        #endregion Bar items

        #endregion Member Variables, attributes, constructors

        #region construktors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="components"></param>
        /// <param name="manager"></param>
        public FunctionToolbar(Form parentForm, IContainer components, Manager manager)
        {
            // Save the member variables
            this.m_Components = components;
            this.m_ParentForm = parentForm;
            // m_Manager has to be set before the next line reads its MainFrameBarMgr, and
            // InitializeComponent relies on m_Components, m_ParentForm and m_mainFrameBarManager
            // already being assigned.
            this.m_Manager = manager;
            // Necessary for XP style bars etc.
            this.m_mainFrameBarManager = (CustomMainFrameBarManager)this.m_Manager.MainFrameBarMgr;

            // The bar and its items are built before the ManagerEvent subscription, so
            // OnManagerEvent never runs while the bar item fields are still null, and before
            // GetBarControl below, which looks the control up by m_FunctionToolbar.
            this.InitializeComponent();

            // Hook up to all the events we plan to handle
            this.m_Manager.ManagerEvent += new ManagerEventHandler(this.OnManagerEvent);

            // Get CommandBar and register to CommandBarUserClosed event.
            // this event is due to Syncfusion
            Syncfusion.Windows.Forms.Tools.CommandBar commandBar =
                this.m_mainFrameBarManager.GetBarControl(this.m_FunctionToolbar);
            // Without a command bar control, the row pinning and the user-close handling are both
            // skipped.
            if (null != commandBar)
            {
                // don't allow to modify the position
                commandBar.RowIndex = 2;
                // Row index 2 with offset 0 places the bar at the start of that row.
                commandBar.RowOffset = 0;

                // register to the event "The command bar is closed by the user" 
                commandBar.CommandBarUserClosed +=
                    new EventHandler(this.On_CommandUserClosed);
            }
        } // end of constructor
        #endregion construktors

        #region XP Bar
        /// <summary>
        /// Hands the built bar to the base class; it is null until InitializeComponent has run in
        /// the constructor.
        /// </summary>
        public override Syncfusion.Windows.Forms.Tools.XPMenus.Bar XPBar
        {
            get { return this.m_FunctionToolbar; }
        }
        #endregion XP Bar

        #region Initialization
        /// <summary>
        /// Initializes the toolbar
        /// </summary>
        private void InitializeComponent()
        {            
            // create a new image list
            this.m_ImageList = new ImageList(this.m_Components);
            this.m_ImageList.ColorDepth = ColorDepth.Depth24Bit;
            this.m_ImageList.ImageSize = new Size(16, 16);

            string strMenuName = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/FunctionToolbar");

            // create a new XP bar and add it to the list of bars
            //  it is added to the manager - that means you don't have to add it to the main form
            //  or the CommandBar of the main form
            this.m_FunctionToolbar = new Bar(this.m_mainFrameBarManager, strMenuName);
            this.m_mainFrameBarManager.BeginInit();
            this.m_mainFrameBarManager.Bars.Add(this.m_FunctionToolbar);
            // create a new category in our manager, in order to be able to group
            // our own toolbar items
            this.m_mainFrameBarManager.Categories.Add(strMenuName);

            this.m_mainFrameBarManager.CurrentBaseFormType = BaseForm.CONTAINER_STRING;
            this.m_mainFrameBarManager.Form = this.m_ParentForm;

            this.m_mainFrameBarManager.ImageList = null;
            this.m_mainFrameBarManager.LargeImageList = null;
            this.m_mainFrameBarManager.EnableCustomizing = false;

            // now setup the new XP bar
            this.m_FunctionToolbar.AllowCustomizing = false;
            this.m_FunctionToolbar.BarName = strMenuName;
            this.m_FunctionToolbar.BarStyle = Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.Toolbar;
            this.m_FunctionToolbar.Manager = this.m_mainFrameBarManager;

            #region Add BarItems

            #region Print
            this.m_BarItemPrint = new BarItem();
            this.m_FunctionToolbar.Items.Add(this.m_BarItemPrint);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemPrint);
            this.m_BarItemPrint.CategoryIndex = 1; // Caption menu (0) of menu (1)
            this.m_BarItemPrint.ID = "FunctionToolbar_Print";
            this.m_BarItemPrint.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Print");
            this.m_BarItemPrint.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Print");
            this.m_BarItemPrint.Click += new EventHandler(this.BarItemPrint_Click);
            this.m_BarItemPrint.Selected += new EventHandler(this.BarItem_Selected);
            this.m_BarItemPrint.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon iconPrint = ResourceManager.GetIcon("FunctionToolbar_PRINT.ICO", 16, 16);
            if (null != iconPrint)
            {
                m_ImageList.Images.Add(iconPrint);
                this.m_BarItemPrint.ImageList = this.m_ImageList;
                this.m_BarItemPrint.ImageIndex = (this.m_ImageList.Images.Count - 1);
            }
            #endregion Print

            #region Cut
            this.m_BarItemCut = new BarItem();
            this.m_FunctionToolbar.Items.Add(this.m_BarItemCut);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemCut);
            this.m_BarItemCut.CategoryIndex = 1; // Caption menu (0) of menu (1)
            this.m_BarItemCut.ID = "FunctionToolbar_Cut";
            this.m_BarItemCut.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Cut");
            this.m_BarItemCut.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Cut");
            this.m_BarItemCut.Click += new EventHandler(this.BarItemCut_Click);
            this.m_BarItemCut.Selected += new EventHandler(this.BarItem_Selected);
            this.m_BarItemCut.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon iconCut = ResourceManager.GetIcon("FunctionToolbar_CUT.ICO", 16, 16);
            if (null != iconCut)
            {
                m_ImageList.Images.Add(iconCut);
                this.m_BarItemCut.ImageList = this.m_ImageList;
                this.m_BarItemCut.ImageIndex = (this.m_ImageList.Images.Count - 1);
            }
            #endregion Cut
            
            #region Copy
            this.m_BarItemCopy = new BarItem();
            this.m_FunctionToolbar.Items.Add(this.m_BarItemCopy);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemCopy);
            this.m_BarItemCopy.CategoryIndex = 1; // Caption menu (0) of menu (1)
            this.m_BarItemCopy.ID = "FunctionToolbar_Copy";
            this.m_BarItemCopy.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Copy");
            this.m_BarItemCopy.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Copy");
            this.m_BarItemCopy.Click += new EventHandler(this.BarItemCopy_Click);
            this.m_BarItemCopy.Selected += new EventHandler(this.BarItem_Selected);
            this.m_BarItemCopy.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon iconCopy = ResourceManager.GetIcon("FunctionToolbar_COPY.ICO", 16, 16);
            if (null != iconCopy)
            {
                m_ImageList.Images.Add(iconCopy);
                this.m_BarItemCopy.ImageList = this.m_ImageList;
                this.m_BarItemCopy.ImageIndex = (this.m_ImageList.Images.Count - 1);
            }
            #endregion Copy

            #region Paste
            this.m_BarItemPaste = new BarItem();
            this.m_FunctionToolbar.Items.Add(this.m_BarItemPaste);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemPaste);
            this.m_BarItemPaste.CategoryIndex = 1; // Caption menu (0) of menu (1)
            this.m_BarItemPaste.ID = "FunctionToolbar_Paste";
            this.m_BarItemPaste.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Paste");
            this.m_BarItemPaste.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Paste");
            this.m_BarItemPaste.Click += new EventHandler(this.BarItemPaste_Click);
            this.m_BarItemPaste.Selected += new EventHandler(this.BarItem_Selected);
            this.m_BarItemPaste.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon iconPaste = ResourceManager.GetIcon("FunctionToolbar_PASTE.ICO", 16, 16);
            if (null != iconPaste)
            {
                m_ImageList.Images.Add(iconPaste);
                this.m_BarItemPaste.ImageList = this.m_ImageList;
                this.m_BarItemPaste.ImageIndex = (this.m_ImageList.Images.Count - 1);
            }
            #endregion Paste

            #region Delete
            this.m_BarItemDelete = new BarItem();
            this.m_FunctionToolbar.Items.Add(this.m_BarItemDelete);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemDelete);
            this.m_BarItemDelete.CategoryIndex = 1; // Caption menu (0) of menu (1)
            this.m_BarItemDelete.ID = "FunctionToolbar_Delete";
            this.m_BarItemDelete.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Delete");
            this.m_BarItemDelete.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Delete");
            this.m_BarItemDelete.Click += new EventHandler(this.BarItemDelete_Click);
            this.m_BarItemDelete.Selected += new EventHandler(this.BarItem_Selected);
            this.m_BarItemDelete.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon iconDelete = ResourceManager.GetIcon("FunctionToolbar_Delete.ICO", 16, 16);
            if (null != iconDelete)
            {
                m_ImageList.Images.Add(iconDelete);
                this.m_BarItemDelete.ImageList = this.m_ImageList;
                this.m_BarItemDelete.ImageIndex = (this.m_ImageList.Images.Count - 1);
            }
            #endregion Delete

            #region Help
            BarItem barItemHelp = new BarItem();
            this.m_FunctionToolbar.Items.Add(barItemHelp);
            this.m_mainFrameBarManager.Items.Add(barItemHelp);
            barItemHelp.CategoryIndex = 1; // Caption menu (0) of menu (1)
            barItemHelp.ID = "FunctionToolbar_Help";
            barItemHelp.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/FunctionToolbar/Help");
            barItemHelp.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/HelpContext");
            barItemHelp.Click += new EventHandler(this.BarItemHelp_Click);
            barItemHelp.Selected += new EventHandler(this.BarItem_Selected);
            barItemHelp.Unselected += new EventHandler(this.BarItem_Unselected);
            #endregion Help

            #endregion Add BarItems

            // add a separator at item index one, four and five
            this.m_FunctionToolbar.SeparatorIndices.AddRange(new int[] { 1, 4, 5 });

            // we are done with the layout
            this.m_mainFrameBarManager.EndInit();
        } // end of method InitializeComponent
        #endregion Initialization

        #region UI event handling
        /// <summary>
        /// Recomputes button availability from the PossibleMenuActions flag set; each test (flags
        /// &amp; X) == X is true only when bit X is set, so flags Copy|Delete enable Copy and
        /// Delete and disable Cut and Paste.
        /// </summary>
        protected override void OnManagerEvent(object pLObject, ManagerMessageType msgType)
        {
            switch (msgType)
            {
                case ManagerMessageType.SelectionForPasteChanged:
                    // If the manager, sub-manager or menubar controller is missing, Paste is
                    // disabled instead of being read from the flags.
                    if ((null != this.m_Manager) 
                        && (null != this.m_Manager.SubManager) 
                        && (null != this.m_Manager.SubManager.MenubarController))
                    {
                        MenuActions actionPaste = this.m_Manager.SubManager.MenubarController.PossibleMenuActions;
                        this.m_BarItemPaste.Enabled = ( MenuActions.MenuActionEditPaste == 
                                                        (actionPaste & MenuActions.MenuActionEditPaste) );
                    }
                    else
                    {
                        this.m_BarItemPaste.Enabled = false;
                    }
                    break;

                // A selection change refreshes the four edit buttons from one flag read; Print
                // keeps its previous state.
                case ManagerMessageType.SelectionChanged:
                    // update the Copy, Cut, Paste, Delete buttons
                    MenuActions actionsEditCopyCutDelete = 
                        this.m_Manager.SubManager.MenubarController.PossibleMenuActions;
                    this.m_BarItemCopy.Enabled = ( MenuActions.MenuActionEditCopy == 
                                                    (actionsEditCopyCutDelete & MenuActions.MenuActionEditCopy) );
                    this.m_BarItemCut.Enabled = ( MenuActions.MenuActionEditCut == 
                                                    (actionsEditCopyCutDelete & MenuActions.MenuActionEditCut) );
                    this.m_BarItemPaste.Enabled = ( MenuActions.MenuActionEditPaste == 
                                                    (actionsEditCopyCutDelete & MenuActions.MenuActionEditPaste) );
                    this.m_BarItemDelete.Enabled = ( MenuActions.MenuActionEditDelete == 
                                                    (actionsEditCopyCutDelete & MenuActions.MenuActionEditDelete) );
                    break;

                // UpdateViews refreshes the same four edit buttons and also Print.
                case ManagerMessageType.UpdateViews:
                    // update the Copy, Cut, Paste, Delete, Print buttons buttons
                    MenuActions actionsUpdateViews =
                        this.m_Manager.SubManager.MenubarController.PossibleMenuActions;
                    this.m_BarItemCopy.Enabled = (MenuActions.MenuActionEditCopy ==
                                                    (actionsUpdateViews & MenuActions.MenuActionEditCopy));
                    this.m_BarItemCut.Enabled = (MenuActions.MenuActionEditCut ==
                                                    (actionsUpdateViews & MenuActions.MenuActionEditCut));
                    this.m_BarItemPaste.Enabled = (MenuActions.MenuActionEditPaste ==
                                                    (actionsUpdateViews & MenuActions.MenuActionEditPaste));
                    this.m_BarItemDelete.Enabled = (MenuActions.MenuActionEditDelete ==
                                                    (actionsUpdateViews & MenuActions.MenuActionEditDelete));
                    // Print needs both valid print settings and the print flag; with IsValid false
                    // the button is disabled whatever the flags say.
                    this.m_BarItemPrint.Enabled = (this.m_Manager.PrintSettings.IsValid &&
                                                 (MenuActions.MenuActionPrint == ((actionsUpdateViews & MenuActions.MenuActionPrint))));
                    break;

                // Visibility messages for other bars are ignored because only this toolbar object
                // is matched.
                case ManagerMessageType.XPBarVisibilityChanged:
                    // pLObject is the XPBar
                    if (pLObject == this.m_FunctionToolbar)
                    {
                        CommandBarManager manager = ((BarManager)m_FunctionToolbar.Manager.MainFrameBarManager).GetCommandBarManager();
                        bool isVisible  = manager.IsBarVisible(this.m_FunctionToolbar);
                        // Flips the current state: a visible bar is hidden and a hidden bar is
                        // shown.
                        manager.SetBarVisibility(this.m_FunctionToolbar, !isVisible);
                    }
                    break;

                default: break;
            } // end switch
        } // end of method OnManagerEvent
        #endregion UI event handling

        #region Action events
        #region Action Print
        /// <summary>
        /// Sends PrintDevice with the clicked item as sender; no enabled check is made here, the
        /// button's Enabled state set in OnManagerEvent is the only gate.
        /// </summary>
        private void BarItemPrint_Click(object sender, System.EventArgs e)
        {
            // Standard Print (similar to menu "File" - "Print" -> BaseManager.CommandType.Print
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.PrintDevice, sender);
        }
        #endregion Action Print

        #region Action Paste
        /// <summary>
        /// Paste, copy, cut and delete all pass the clicked item as sender to DoCommand and rely on
        /// OnManagerEvent having enabled the button.
        /// </summary>
        private void BarItemPaste_Click(object sender, System.EventArgs e)
        {
            // Standard Paste (similar to menu "Edit" - "Paste" -> BaseManager.CommandType.EditPaste
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.EditPaste, sender);
        }
        #endregion Action Paste

        #region Action Copy
        private void BarItemCopy_Click(object sender, System.EventArgs e)
        {
            // Standard Copy (similar to menu "Edit" - "Copy" -> BaseManager.CommandType.EditCopy
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.EditCopy, sender);
        }
        #endregion Action Copy

        #region Action Cut
        private void BarItemCut_Click(object sender, System.EventArgs e)
        {
            // Standard Cut (similar to menu "Edit" - "Cut" -> BaseManager.CommandType.EditCut
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.EditCut, sender);
        }
        #endregion Action Cut

        #region Action Help
        /// <summary>
        /// Help is never disabled by OnManagerEvent, so this command can be sent in any selection
        /// state.
        /// </summary>
        private void BarItemHelp_Click(object sender, System.EventArgs e)
        {
            // Standard Help (similar to menu "Help" - "Help" -> BaseManager.CommandType.HelpContent
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.HelpContent, sender);
        }
        #endregion Action Help

        #region Action Delete
        private void BarItemDelete_Click(object sender, System.EventArgs e)
        {
            // Standard Delete (similar to menu "Edit" - "Delete" -> BaseManager.CommandType.EditDelete
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.EditDelete, sender);
        }
        #endregion Action Delete

        #region "Stop" Button
        /// <summary>
        /// The bar is made visible again before ViewToolBarVisibility is sent with the same sender,
        /// so the close button itself never leaves the bar hidden and any visibility change goes
        /// through the manager's command.
        /// </summary>
        private void On_CommandUserClosed(object sender, System.EventArgs e)
        {
            // console bar manager (Syncfusion)
            CommandBarManager mainMenuManager = ((BarManager)this.m_FunctionToolbar.Manager.MainFrameBarManager).GetCommandBarManager();
            // make toolbar visible again
            mainMenuManager.SetBarVisibility(this.m_FunctionToolbar, true);

            // undo the selection of the menu entry  (check mark)
            ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.ViewToolBarVisibility, sender);
        }
        #endregion "Stop" Button

        #endregion Action events
    }
}
