namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Siemens.EVDAVIO.Sicam.PSD.Common;
    using Siemens.EVDAVIO.Sicam.PSD.UI.View;
    using Siemens.EVDAVIO.Sicam.PSD.UI.View.HTMLViewControl;


    /// <summary>
    /// Summary description for InformationManager.
    /// </summary>
    public class InformationManager : BaseSubManager
    {
        #region Member Variables

        /// <summary>
        /// Nothing here sets this to true, so IsSessionmanagementLoaded returns its initial false.
        /// </summary>
        private bool m_bInfoViewIsRestored = false;
        private HTMLViewControl m_HTMLViewControl = null;

        #endregion Member Variables

        #region Constructor, Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationManager"/> class.
        /// </summary>
        /// <param name="components">The components.</param>
        /// <param name="manager">The manager.</param>
        public InformationManager(IContainer components, ILayerManagerInternal manager)
            : base(components, manager)
        {
           InitializeComponent();
            // The HTML view is created lazily on the first DisplayChanged, not here.
            this.m_HTMLViewControl = null;
         }

        #endregion Constructor, Destructor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is sessionmanagement loaded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is sessionmanagement loaded; otherwise, <c>false</c>.
        /// </value>
        public bool IsSessionmanagementLoaded
        {
            get{ return this.m_bInfoViewIsRestored; }
        }
        #endregion Properties

        #region Base controller stuff

        /// <summary>
        /// Handles the receipt of manager events.
        /// Messages are send to the platform
        /// </summary>
        /// <param name="pLObject">The LObject.</param>
        /// <param name="msgType">Type of the MSG.</param>
        protected override void OnManagerEvent(object pLObject, ManagerMessageType msgType)
        {
            switch (msgType)
            {
                case ManagerMessageType.DisplayChanged:
                    // The control is built and the file loaded only once; later display changes
                    // just hide the tree panel again.
                    if (null == m_HTMLViewControl)
                    {
                        this.m_HTMLViewControl = new HTMLViewControl(this.m_PanelWorking);
                        this.m_HTMLViewControl.ControlMessage += new ControlMessageHandler(this.OnControlMessage);
                        this.m_HTMLViewControl.Dock = DockStyle.Fill;

                        // The path is application path, relative language path and the language
                        // folder, so the page is taken from the folder of the current language.
                        string strFileNamePath = Definitions.ApplicationPath + Definitions.RelLanguagePath + ResourceManager.LanguageFolderPath;
                        // The session file name is upper-cased before it is appended to the path.
                        string strFileName = SessionManager.Singleton.GetSessionDataTypeOfString("//SessionManagement/InformationView/ShortInstructionFilename/@FileName").ToUpper();
                        strFileNamePath += strFileName;
                        this.m_HTMLViewControl.DisplayHTMLFile(strFileNamePath);
                    }

                    // The information view has no tree, so the tree panel and its splitter are
                    // hidden on every display change.
                    this.m_PanelTree.Visible = false;
                    this.m_Splitter.Visible = false;
                    break;

                case ManagerMessageType.SelectionChanged:
                    this.m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
                    this.m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;
                    // Relies on DisplayChanged having run first; before that m_HTMLViewControl is
                    // null.
                    this.m_ActiveControl = this.m_HTMLViewControl;
                    this.m_HTMLViewControl.Select();
                    this.m_HTMLViewControl.Focus();
                    break;

                case ManagerMessageType.Print:
                    // Print and help go to whichever control is active and do nothing when none is
                    // set.
                    if (null != this.m_ActiveControl)
                    {
                        this.m_ActiveControl.Print(this.m_Manager.PrintSettings);
                    }
                    break;

                case ManagerMessageType.DisplayHelp:
                    if (null != this.m_ActiveControl)
                    {
                        this.m_ActiveControl.HelpContext();
                    }
                    break;

                default:
                    base.OnManagerEvent (pLObject, msgType);
                    break;
            } // end switch
        } // end of method OnManagerEvent


        /// <summary>
        /// Handles control message
        /// </summary>
        /// <param name="objectToProceed">The object to proceed.</param>
        /// <param name="messageType">Type of the message.</param>
        protected override void OnControlMessage(object objectToProceed, ControlMessageType messageType)
        {
            switch (messageType)
            {
                case ControlMessageType.DisplayHTMLFile:
                    // A link to an HTML file is only forwarded while the active control is valid;
                    // afterwards the HTML view becomes the active control again.
                    if (this.m_ActiveControl.IsValid)
                    {
                        ((Manager)this.m_Manager).DoCommand(BaseManager.CommandType.ViewDiagnosticHelpSystemInJVPanel, objectToProceed);
                        this.m_ActiveControl = this.m_HTMLViewControl;
                    }
                    break;

                default:
                    base.OnControlMessage(objectToProceed, messageType);
                    break;
            } // end of switch
        } // end of method OnControlMessage
        #endregion Base controller stuff

        #region Windows Form Designer generated code
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InformationManager
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(720, 520);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InformationManager";
            this.ShowInTaskbar = false;
            this.Text = "information";
            this.m_LabelTreeCtrl.Text = ((ResourceManager)BaseManager.ResourceMgr).GetText("##/Resources/InformationManager/PanelTreeCtrl/Caption");
            this.ResumeLayout(false);

        } // end of method InitializeComponent


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The HTML view is released here, and the field is cleared so a second Dispose call
            // does not dispose it again.
            if (null != this.m_HTMLViewControl)
            {
                this.m_HTMLViewControl.Dispose();
            }
            this.m_HTMLViewControl = null;
            base.Dispose(disposing);
        } // end of method Dispose
        #endregion Windows Form Designer generated code
        
    } // end of class InformationManager
}
