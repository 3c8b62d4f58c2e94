/*
 * Builds an insert toolbar on the shared Syncfusion bar manager and refills its items whenever the
 * manager reports a view change, a new selection or a visibility change. The constructor builds
 * the bar and a placeholder item inside a BeginInit/EndInit pair, subscribes OnManagerEvent to the
 * manager, and then places the bar's command bar. OnManagerEvent rebuilds the items with the base
 * class helpers, passing m_RootType. Activation messages set m_RootType, and later selection and
 * workbench messages reuse it. m_bIsVisible records the user's show or hide choice, so an
 * activation shows the bar only when that choice allows it.
 */
using System;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    /// <summary>
    /// class for the Insert
    /// Toolbar
    /// </summary>
    internal class InsertToolbar : BaseBarPASConfig
    {
        #region private Member Variables

        private Bar m_InsertToolbar;
        private BarItem m_BarItemDummy;
        /// <summary>
        /// Starts true. The SetBarVisibility toggle and SetInsertBarVisibility change it, and the
        /// activation cases read it before showing the bar.
        /// </summary>
        private bool m_bIsVisible;
        /// <summary>
        /// Root type passed to CreateAllBarItems. It stays DataBaseDummy until a Teilnetz or
        /// Topologie activation replaces it.
        /// </summary>
        private Type m_RootType;

        #endregion

        #region Constructor

        public InsertToolbar(System.Windows.Forms.Form parentForm,
            System.ComponentModel.IContainer components,
            Manager manager)
        {
            m_bIsVisible = true;

            m_RootType = typeof(DataBaseDummy);

            m_Components = components;

            m_ParentForm = parentForm;

            m_Manager = manager;

            // The cast throws if MainFrameBarMgr is not a CustomMainFrameBarManager. It must come
            // before InitializeComponent, which builds on this manager.
            m_mainFrameBarManager = (CustomMainFrameBarManager)m_Manager.MainFrameBarMgr;

            InitializeComponent();

            ((Manager)m_Manager).ManagerEvent += new Siemens.EVDAVIO.Sicam.PSD.UI.View.ManagerEventHandler(this.OnManagerEvent);

            // Works only after InitializeComponent has added the bar. If no command bar is
            // returned, the row placement and the close handler are both skipped.
            CommandBar cb = m_mainFrameBarManager.GetBarControl(m_InsertToolbar);
            if (cb != null)
            {
                cb.RowIndex = 2;
                cb.RowOffset = 1;
                cb.CommandBarUserClosed += new EventHandler(On_CommandUserClosed);
            }
        }

        #endregion

        #region public overridden Properties

        public override Bar XPBar
        {
            get { return m_InsertToolbar; }
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Creates a 16x16, 24-bit image list and a bar and category named from resource text, then
        /// adds the placeholder item under category index 1. The icon is added only when it loads,
        /// and the item then takes the last image index, for example index 0 in an empty list.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ImageList = new System.Windows.Forms.ImageList(this.m_Components);
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.m_ImageList.ImageSize = new System.Drawing.Size(16, 16);
            string InsertToolbarStr = BaseManager.ResourceMgr.GetText("##/Resources/InsertToolbar/InsertToolbar");
            this.m_InsertToolbar = new Bar(m_mainFrameBarManager, InsertToolbarStr);
            ((System.ComponentModel.ISupportInitialize)(m_mainFrameBarManager)).BeginInit();
            // 
            // m_InsertToolbar
            // 
            this.m_mainFrameBarManager.Bars.Add(this.m_InsertToolbar);
            // 
            // BarManager
            // 
            this.m_mainFrameBarManager.Categories.Add(InsertToolbarStr);
            this.m_mainFrameBarManager.CurrentBaseFormType = "";
            this.m_mainFrameBarManager.Form = this.m_ParentForm;
            this.m_mainFrameBarManager.ImageList = null;
            this.m_mainFrameBarManager.LargeImageList = null;
            this.m_mainFrameBarManager.EnableCustomizing = false;
			// 
			// BarMenu
			// 
			this.m_InsertToolbar.AllowCustomizing = false;
			this.m_InsertToolbar.BarName = InsertToolbarStr;
			this.m_InsertToolbar.BarStyle = ((BarStyle)((BarStyle.MultiLine
				| BarStyle.RotateWhenVertical)));
			this.m_InsertToolbar.Manager = this.m_mainFrameBarManager;
            // 
            // BarItemDummy
            // 
            this.m_BarItemDummy = new BarItem();
            this.m_mainFrameBarManager.Items.Add(m_BarItemDummy);
            this.m_BarItemDummy.CategoryIndex = 1;
            this.m_BarItemDummy.ID = "InsertToolbar_Dummy";
            this.m_BarItemDummy.Text = "InsertToolbar_Dummy";

            System.Drawing.Icon icoIcon_Dummy = null;
            icoIcon_Dummy = Common.ResourceManager.GetIcon("BaseBarPASConfig_Unknown.ICO", 16, 16);
            if (icoIcon_Dummy != null)
            {
                this.m_ImageList.Images.Add(icoIcon_Dummy);
                this.m_BarItemDummy.ImageIndex = this.m_ImageList.Images.Count - 1;
                this.m_BarItemDummy.ImageList = this.m_ImageList;
            }

            ((System.ComponentModel.ISupportInitialize)(m_mainFrameBarManager)).EndInit();
        }

        /// <summary>
        /// Node stays null when pLObject is null or is not an IObjectBase.
        /// </summary>
        protected override void OnManagerEvent(Object pLObject, ManagerMessageType msgType)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.CommandBarManager commandBarManager = m_InsertToolbar.Manager.MainFrameBarManager.GetCommandBarManager();
            IObjectBase Node = null;

            if (pLObject != null)
            {
                Node = pLObject as IObjectBase;
            }

            switch (msgType)
            {
                // Opening or closing a Teilnetz hides the bar whatever m_bIsVisible says. It comes
                // back only on a later activation.
                case ManagerMessageType.PSDTeilnetzOpen:
                    {
                        commandBarManager.SetBarVisibility(m_InsertToolbar, false);

                        break;
                    }
                case ManagerMessageType.PSDTeilnetzClose:
                    {
                        commandBarManager.SetBarVisibility(m_InsertToolbar, false);

                        break;
                    }
                case ManagerMessageType.PSDTeilnetzActivated:
                    {
                        // For example, a Teilnetz activation sets PSDPowerSystemDummy, so later
                        // selection rebuilds use that type until a Topologie activation sets
                        // PSDTopologyDummy.
                        m_RootType = typeof(PSDPowerSystemDummy);

                        RemoveAllBarItems(m_InsertToolbar.Items);
                        CreateAllBarItems(m_InsertToolbar.Items, m_RootType, Node);
                        if (m_bIsVisible)
                        {
                            commandBarManager.SetBarVisibility(m_InsertToolbar, true);
                        }
                        break;
                    }
                case ManagerMessageType.PSDTopologieActivated:
                    {
                        m_RootType = typeof(PSDTopologyDummy);

                        RemoveAllBarItems(m_InsertToolbar.Items);
                        CreateAllBarItems(m_InsertToolbar.Items, m_RootType, Node);
                        if (m_bIsVisible)
                        {
                            commandBarManager.SetBarVisibility(m_InsertToolbar, true);
                        }

                        break;
                    }
                case ManagerMessageType.SelectionChanged:
                    {
                        // Recalculation is suspended while items are disabled and rebuilt, and
                        // resumed at the end. Outside the database tree view the items stay
                        // disabled.
                        CommandBarExt commandBarExt = commandBarManager.GetCommandBarFromBar(m_InsertToolbar);
                        if (commandBarExt != null)
                        {
                            commandBarExt.SuspendRecalc();
                        }


                        DisableAllBarItems(m_InsertToolbar.Items);

                        BaseControlType ViewType = m_Manager.SubManager.MenubarController.ControlType;
                        if (ViewType == BaseControlType.DataBaseTreeView)
                        {
                            RemoveAllBarItems(m_InsertToolbar.Items);
                            CreateAllBarItems(m_InsertToolbar.Items, m_RootType, m_Manager.SubManager.SelectedObject);
                            this.m_mainFrameBarManager.GetCommandBarManager().RedrawBar(m_InsertToolbar);
                        }


                        if (commandBarExt != null)
                        {
                            commandBarExt.ResumeRecalc(true);
                        }

                        break;
                    }
                case ManagerMessageType.SetBarVisibility:
                    {
                        // Acts only when the sender is this bar. The flag is read back from the
                        // manager after the toggle, so it matches the bar's real state.
                        if (pLObject == m_InsertToolbar)
                        {
                            commandBarManager.SetBarVisibility(m_InsertToolbar, !commandBarManager.IsBarVisible(m_InsertToolbar));
                            
                            m_bIsVisible = commandBarManager.IsBarVisible(m_InsertToolbar);

                        }

                        break;
                    }
                case ManagerMessageType.SetInsertBarVisibility:
                    {
                        // The cast throws if pLObject is not a bool. This stores the preference
                        // without showing or hiding the bar.
                        m_bIsVisible = (bool)pLObject;
                        break;
                    }
                case ManagerMessageType.WorkbenchVisible:
                    {
                        // The cast throws if pLObject is not a bool. True rebuilds the items from
                        // the current selection, and false disables them.
                        if ((bool)pLObject)
                        {

                            RemoveAllBarItems(m_InsertToolbar.Items);
                            CreateAllBarItems(m_InsertToolbar.Items, m_RootType, m_Manager.SubManager.SelectedObject);
                        }
                        else
                        {
                            DisableAllBarItems(m_InsertToolbar.Items);
                        }

                        break;
                    }
            }
        }

        private void On_CommandUserClosed(object sender, EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.CommandBarManager commandBarManager = m_InsertToolbar.Manager.MainFrameBarManager.GetCommandBarManager();
            // The bar is shown again right after the user closes it, and the close is then passed
            // to the manager as a CloseToolbar command with the command bar as argument.
            commandBarManager.SetBarVisibility(m_InsertToolbar, true);

            ((Manager)m_Manager).DoCommand(BaseManager.CommandType.CloseToolbar, sender);
        }

        #endregion
    }
}
