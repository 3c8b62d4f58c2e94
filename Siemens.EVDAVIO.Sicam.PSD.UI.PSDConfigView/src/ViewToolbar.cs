/*
 * Builds a toolbar with four buttons (power system, topology, configuration and information view)
 * and registers it with the main frame bar manager. A click on a button that is not checked asks
 * the manager to show that view. The checked marks change only when the manager later raises the
 * matching view-selected event. The manager's VIEWTOOLBAR_ONOFF event toggles the bar's
 * visibility. When the user closes the bar, it is shown again and the close is reported to the
 * manager.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Tools;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    internal class ViewToolbar : BaseBarPASConfig
    {
        #region MEMBER VARIABLES
        private Bar m_ViewToolbar;
        private BarItem m_BarItemConfigView;
        private BarItem m_BarItemTopologyView;
        private BarItem m_BarItemInfoView;
        private BarItem m_BarItemPowerSystemView;
        #endregion

        #region CONSTRUCTORS AND DESTRUCTOR

        public ViewToolbar(Form parentForm, System.ComponentModel.IContainer components, Manager manager)
        {
            m_Components = components;
            m_ParentForm = parentForm;
            m_Manager = (Manager)manager;
            m_mainFrameBarManager = (CustomMainFrameBarManager)m_Manager.MainFrameBarMgr;
            // InitializeComponent reads m_Components, m_ParentForm and m_mainFrameBarManager, so
            // these must be assigned before it runs.
            InitializeComponent();
            ((Manager)m_Manager).ManagerEvent += new ManagerEventHandler(this.OnManagerEvent);
            // The bar only exists once InitializeComponent has added it to the manager, so its
            // command bar control is looked up afterwards; a null result skips the layout and
            // close handling.
            CommandBar commandBar = m_mainFrameBarManager.GetBarControl(m_ViewToolbar);
            if (commandBar != null)
            {
                commandBar.RowIndex = 1;
                commandBar.RowOffset = 0;
                commandBar.CommandBarUserClosed += new EventHandler(On_CommandUserClosed);
            }
            
        }

        #endregion
        #region OVERRIDES


        public override Bar XPBar
        {
            get
            {
                return m_ViewToolbar;
            }
        }
        #endregion

        #region METHODS

       
        /// <summary>
        /// The four buttons share one 32x32 image list. Each button takes the image it just added
        /// through Count - 1. A missing icon adds nothing and leaves that button without an image.
        /// For example, with no topology icon, the configuration icon lands at index 1 instead of
        /// 2.
        /// </summary>
        private void InitializeComponent()
        {

            // Create images list
            m_ImageList = new ImageList(m_Components);
            m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            m_ImageList.ImageSize = new System.Drawing.Size(32, 32);

            string locVTbName = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/ViewToolbar/ViewToolbar");

            // Add a new bar to the Managers' Bar Collection
            this.m_ViewToolbar = new Bar(this.m_mainFrameBarManager, locVTbName);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainFrameBarManager)).BeginInit();
            this.m_mainFrameBarManager.Bars.Add(m_ViewToolbar);
            this.m_mainFrameBarManager.Categories.Add(locVTbName);
            //Set up the parent form for Main frame menu bar manager
            this.m_mainFrameBarManager.CurrentBaseFormType = "";
            this.m_mainFrameBarManager.Form = this.m_ParentForm;
            this.m_mainFrameBarManager.ImageList = null;
            this.m_mainFrameBarManager.LargeImageList = null;

            this.m_ViewToolbar.AllowCustomizing = false;
            this.m_ViewToolbar.BarName = locVTbName;
            this.m_ViewToolbar.BarStyle = BarStyle.IDE;
            this.m_ViewToolbar.Manager = this.m_mainFrameBarManager;
            
            this.m_BarItemPowerSystemView = new BarItem();
            m_ViewToolbar.Items.Add(this.m_BarItemPowerSystemView);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemPowerSystemView);
            this.m_BarItemPowerSystemView.CategoryIndex = 1;
            this.m_BarItemPowerSystemView.ID = "ViewToolbarPowerSystem";
            this.m_BarItemPowerSystemView.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/ViewToolbar/PowerSystemView");
            this.m_BarItemPowerSystemView.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/PowerSystem");
            this.m_BarItemPowerSystemView.PaintStyle = PaintStyle.OfficeXP;
            this.m_BarItemPowerSystemView.Click += new EventHandler(this.BarItemPowerSystemView_Click);
            this.m_BarItemPowerSystemView.Selected += new System.EventHandler(this.BarItem_Selected);
            this.m_BarItemPowerSystemView.Unselected += new System.EventHandler(this.BarItem_Unselected);
            System.Drawing.Icon icon = ResourceManager.GetIcon("ViewToolbar_PowerSystem.ICO", 32, 32);
            if (icon != null)
            {
                m_ImageList.Images.Add(icon);
                m_BarItemPowerSystemView.ImageList = m_ImageList;
                m_BarItemPowerSystemView.ImageIndex = m_ImageList.Images.Count - 1;
            }

            this.m_BarItemTopologyView = new BarItem();
            m_ViewToolbar.Items.Add(this.m_BarItemTopologyView);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemTopologyView);
            this.m_BarItemTopologyView.CategoryIndex = 1;
            this.m_BarItemTopologyView.ID = "Topology";
            this.m_BarItemTopologyView.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/ViewToolbar/TopologyView");
            this.m_BarItemTopologyView.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Topology");
            this.m_BarItemTopologyView.PaintStyle = PaintStyle.OfficeXP;
            this.m_BarItemTopologyView.Click += new System.EventHandler(this.BarItemTopologyView_Click);
            this.m_BarItemTopologyView.Selected += new System.EventHandler(this.BarItem_Selected);
            this.m_BarItemTopologyView.Unselected += new System.EventHandler(this.BarItem_Unselected);
            System.Drawing.Icon icon1 = ResourceManager.GetIcon("ViewToolbar_Topology.ICO", 32, 32);
            if (icon1 != null)
            {
                m_ImageList.Images.Add(icon1);
                m_BarItemTopologyView.ImageList = m_ImageList;
                m_BarItemTopologyView.ImageIndex = m_ImageList.Images.Count - 1;
            }

            this.m_BarItemConfigView = new BarItem();
            m_ViewToolbar.Items.Add(this.m_BarItemConfigView);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemConfigView);
            this.m_BarItemConfigView.CategoryIndex = 1;
            this.m_BarItemConfigView.ID = "Configuration";
            this.m_BarItemConfigView.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/ViewToolbar/ConfigurationView");
            this.m_BarItemConfigView.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Configuration");
            this.m_BarItemConfigView.PaintStyle = PaintStyle.OfficeXP;
            this.m_BarItemConfigView.Click += new EventHandler(this.BarItemConfigView_Click);
            this.m_BarItemConfigView.Selected += new System.EventHandler(this.BarItem_Selected);
            this.m_BarItemConfigView.Unselected += new System.EventHandler(this.BarItem_Unselected);
            System.Drawing.Icon icon2 = ResourceManager.GetIcon("ViewToolbar_Configuration.ICO", 32, 32);
            if (icon2 != null)
            {
                m_ImageList.Images.Add(icon2);
                m_BarItemConfigView.ImageIndex = m_ImageList.Images.Count - 1;
                m_BarItemConfigView.ImageList = m_ImageList;
            }

            this.m_BarItemInfoView = new BarItem();
            m_ViewToolbar.Items.Add(this.m_BarItemInfoView);
            this.m_mainFrameBarManager.Items.Add(this.m_BarItemInfoView);
            this.m_BarItemInfoView.CategoryIndex = 1;
            this.m_BarItemInfoView.ID = "ViewToolbarInformation";
            this.m_BarItemInfoView.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/ViewToolbar/InformationView");
            this.m_BarItemInfoView.Tooltip = ((ResourceManager)BaseManager.ResourceMgr).GetToolTip("##/Resources/MenuBar/Information");
            this.m_BarItemInfoView.PaintStyle = PaintStyle.OfficeXP;
            this.m_BarItemInfoView.Click += new EventHandler(this.BarItemInfoView_Click);
            this.m_BarItemInfoView.Selected += new System.EventHandler(this.BarItem_Selected);
            this.m_BarItemInfoView.Unselected += new System.EventHandler(this.BarItem_Unselected);
            System.Drawing.Icon icon3 = ResourceManager.GetIcon("ViewToolbar_Information.ICO", 32, 32);
            if (icon3 != null)
            {
                m_ImageList.Images.Add(icon3);
                m_BarItemInfoView.ImageIndex = m_ImageList.Images.Count - 1;
                m_BarItemInfoView.ImageList = m_ImageList;
            }

            ((System.ComponentModel.ISupportInitialize)(this.m_mainFrameBarManager)).EndInit();
        }


        /// <summary>
        /// Each of the four view-selected messages checks its own button and clears the other
        /// three. Other message types are ignored.
        /// </summary>
        protected override void OnManagerEvent(object pLObject, ManagerMessageType msgType)
        {
            switch (msgType)
            {
                case ManagerMessageType.ConfigurationViewSelected:
                    this.m_BarItemConfigView.Checked = true;
                    this.m_BarItemInfoView.Checked = false;
                    this.m_BarItemPowerSystemView.Checked = false;
                    this.m_BarItemTopologyView.Checked = false;
                    break;
                case ManagerMessageType.TopologyViewSelected:
                    this.m_BarItemTopologyView.Checked = true;
                    this.m_BarItemInfoView.Checked = false;
                    this.m_BarItemPowerSystemView.Checked = false;
                    this.m_BarItemConfigView.Checked = false;
                    break;
                case ManagerMessageType.InformationViewSelected:

                    this.m_BarItemInfoView.Checked = true;
                    this.m_BarItemConfigView.Checked = false;
                    this.m_BarItemPowerSystemView.Checked = false;
                    this.m_BarItemTopologyView.Checked = false;
                    break;
                case ManagerMessageType.PowerSystemViewSelected:

                    this.m_BarItemPowerSystemView.Checked = true;
                    this.m_BarItemConfigView.Checked = false;
                    this.m_BarItemInfoView.Checked = false;
                    this.m_BarItemTopologyView.Checked = false;
                    break;
                case ManagerMessageType.VIEWTOOLBAR_ONOFF:
                    // The toggle only applies when the message names this toolbar's bar, so toggle
                    // requests for other bars are left alone.
                    if (pLObject == this.m_ViewToolbar)
                    {
                        CommandBarManager commandBarManager;
                        commandBarManager = this.m_ViewToolbar.Manager.MainFrameBarManager.GetCommandBarManager();

                        if (commandBarManager.IsBarVisible(m_ViewToolbar))
                            commandBarManager.SetBarVisibility(m_ViewToolbar, false);
                        else
                            commandBarManager.SetBarVisibility(m_ViewToolbar, true);                        
                    }                    
                    break;
            }
        }


        private void BarItemConfigView_Click(object sender, EventArgs e)
        {
            // A click on the already-checked view sends no command, so reselecting the active view
            // does nothing.
            if (false == m_BarItemConfigView.Checked)
            {
                ((Manager)m_Manager).DoCommand(BaseManager.CommandType.ShowConfigView, sender);
            }
        }


        private void BarItemTopologyView_Click(object sender, EventArgs e)
        {
            if (false == m_BarItemTopologyView.Checked)
            {

                ((Manager)m_Manager).DoCommand(BaseManager.CommandType.ShowTopologyView, sender);
            }
        }

        private void BarItemInfoView_Click(object sender, EventArgs e)
        {
            if (false == m_BarItemInfoView.Checked)
            {

                ((Manager)m_Manager).DoCommand(BaseManager.CommandType.ShowInformationView, sender);
            }
        }

        private void BarItemPowerSystemView_Click(object sender, EventArgs e)
        {
            if (false == m_BarItemPowerSystemView.Checked)
            {          
                ((Manager)m_Manager).DoCommand(BaseManager.CommandType.ShowPowerSystemView, sender);
            }
        }

      /// <summary>
      /// Closing the bar by the user does not keep it hidden: it is made visible again at once, and
      /// the manager gets ToolbarUserClosed with the sender.
      /// </summary>
      private void On_CommandUserClosed(object sender, EventArgs e)
      {
         CommandBarManager commandBarManager;
         commandBarManager = this.m_ViewToolbar.Manager.MainFrameBarManager.GetCommandBarManager();
         commandBarManager.SetBarVisibility(m_ViewToolbar, true);
         ((Manager)m_Manager).DoCommand(BaseManager.CommandType.ToolbarUserClosed, sender);
      }
      
        #endregion

    }
}
