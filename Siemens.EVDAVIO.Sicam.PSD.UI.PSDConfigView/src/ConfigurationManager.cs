/*
 * Shows a configuration tree beside a category property grid and keeps the two in step for the
 * layer manager. Both controls and the grid's caption labels are created the first time an
 * ActivateSubManager message arrives. Manager messages come in through OnManagerEvent, which
 * updates SelectedObject, the object the grid shows and the tree's context menu. Messages from the
 * tree and the grid come back through OnControlMessage and go to the manager as commands.
 * m_ActiveControl records which of the two controls holds the caption highlight and gets print and
 * help requests. The grid's validation results are passed back to the tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    [CLSCompliant(false)]
    public class ConfigurationManager : BaseSubManager
	{
		#region Constructors

        /// <summary>
        /// The handler is combined into m_CategoryGridViewValidated before anything else, so that
        /// Register can later attach that delegate to the property grid panel's Validated event.
        /// </summary>
        public ConfigurationManager(IContainer components, ILayerManagerInternal manager)
            : base(components, manager)
		{
			m_CategoryGridViewValidated += new EventHandler(CategoryGridViewValidated);

			// InitializeComponent must run before Register or any manager message, because it
			// creates m_PanelPropertyGrid, which both of them use.
			InitializeComponent();

            m_XPathSessionManagement = "/SessionManagement/Configuration/TreeWidth";
            // The tree and the grid stay null until the first ActivateSubManager message creates
            // them, so messages that use them directly assume the view has been activated.
            m_ConfigurationTree = null;
            m_CategoryGridView = null;
		}

		#endregion

		#region Variables

	    private Panel m_PanelPropertyGrid;
		private Label m_LabelPropGrid;
		private Label m_LabelPropGridSpace;
		private Object m_SaveobjectToProceed = null;
        private ConfigurationTree m_ConfigurationTree = null;
        private PASCategoryGridView m_CategoryGridView = null;
		/// <summary>
		/// REQ #1154 Restore session management first after start only 
		/// </summary>
		bool m_bConfigIsRestored = false;

		#endregion

		#region Properties
		/// <summary>
		/// True once the first LayerSelect message has restored the session data; it never goes
		/// back to false.
		/// </summary>
		public bool IsSessionmanagementLoaded
		{
			get
			{
				return m_bConfigIsRestored;
			}
		}

		#endregion

		#region Event handling

        /// <summary>
        /// Handles the manager messages this view knows about and passes every other type to the
        /// base class.
        /// </summary>
        protected override void OnManagerEvent(Object pLObject, ManagerMessageType msgType)
        {
            switch (msgType)
            {
                case ManagerMessageType.ActivateSubManager:
                    // Each control is built only on the first activation, and later activations
                    // reuse it, so the ControlMessage handlers are subscribed only once.
                    if (m_ConfigurationTree == null)
                    {
                        m_ConfigurationTree = new ConfigurationTree(m_PanelTree, m_Manager);
                        m_ConfigurationTree.ControlMessage += OnControlMessage;
                        m_ConfigurationTree.MainPresentationObject = m_Manager.LoadedDatabase;
                        m_ConfigurationTree.Dock = DockStyle.Fill;
                        m_ConfigurationTree.TabIndex = 1;
                        m_LabelTreeCtrl.Tag = m_ConfigurationTree;
                    }

                    if (m_CategoryGridView == null)
                    {
                        // Clearing first leaves the panel holding only the grid and the two
                        // caption labels added below.
                        m_PanelPropertyGrid.Controls.Clear();
                        m_CategoryGridView = new PASCategoryGridView(m_PanelPropertyGrid);
                        m_CategoryGridView.ControlMessage += OnControlMessage;
                        m_CategoryGridView.Visible = true;
                        m_CategoryGridView.TabIndex = 2;
                    }

                    // A borderless label 2 pixels high, docked at the top, that spaces the caption
                    // from the panel edge.
                    if (m_LabelPropGridSpace == null)
                    {
                        m_LabelPropGridSpace = new Label();
                        m_LabelPropGridSpace.BorderStyle = BorderStyle.None;
                        m_LabelPropGridSpace.TabIndex = 0;
                        m_LabelPropGridSpace.Dock = DockStyle.Top;
                        m_LabelPropGridSpace.Height = 2;
                        m_PanelPropertyGrid.Controls.Add(m_LabelPropGridSpace);
                    }

                    if (m_LabelPropGrid == null)
                    {
                        m_LabelPropGrid = new Label();
                        m_LabelPropGrid.BorderStyle = BorderStyle.FixedSingle;
                        m_LabelPropGrid.TabIndex = 0;
                        m_LabelPropGrid.Dock = DockStyle.Top;
                        m_LabelPropGrid.Height = 16;
                        m_LabelPropGrid.Click += OnLabelClick;
                        m_LabelPropGrid.Text = ResourceMgr.GetText("##/Resources/ConfigurationManager/PanelPropertyGrid/Caption");
                        // The Tag pairs this caption with the grid, just as the tree caption's Tag
                        // pairs it with the tree.
                        m_LabelPropGrid.Tag = m_CategoryGridView;
                        m_PanelPropertyGrid.Controls.Add(m_LabelPropGrid);
                    }
                    break;

                // Clears the selection and hands the caption highlight, focus and active-control
                // role back to the tree, so the next activation starts on the tree.
                case ManagerMessageType.DeactivateSubManager:
                    SelectedObject = null;
                    m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
                    m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;
                    m_ActiveControl = m_ConfigurationTree;
                    m_ConfigurationTree.Select();
                    m_ConfigurationTree.Focus();
                    m_ConfigurationTree.ResetContextMenu();
                    break;

                case ManagerMessageType.ObjectSelect:
                    // A null object is ignored, and the selection stays as it is.
                    if (pLObject != null)
                    {
                        // The grid is given the new object only when its contents are valid, the
                        // object really changed and the grid is not the active control. In every
                        // other case only SelectedObject moves, so the grid is not reloaded while
                        // invalid or while the user is working in it.
                        if (m_CategoryGridView.IsValid == true)
                        {
                            if ((SelectedObject != (IObjectBase)pLObject) &&
                                (m_ActiveControl != m_CategoryGridView))
                            {
                                SelectedObject = (IObjectBase)pLObject;
                                m_CategoryGridView.MainPresentationObject = pLObject;
                            }
                            else
                                SelectedObject = (IObjectBase)pLObject;
                        }
                        else
                        {
                            SelectedObject = (IObjectBase)pLObject;
                        }
                        m_ConfigurationTree.ResetContextMenu();
                    }
                    break;

                case ManagerMessageType.LayerSelect:
                    {
                        // The flag is set before the restore call, so a LayerSelect raised during
                        // the restore cannot start a second one.
                        if (m_bConfigIsRestored == false)
                        {
                            m_bConfigIsRestored = true;

                            RestoreSessionData(false);
                        }

                        if (pLObject != null)
                        {
                            // The tree selection and the grid update happen inside one layout
                            // suspension. ResumeLayout(false) then resumes without forcing an
                            // immediate layout pass.
                            SuspendLayout();
                            m_ConfigurationTree.SelectedPresentationObject = (IObjectBase)pLObject;

                            // If sicam-config-tree goes on-top, but the proertygrid is valid.

                            if (SelectedObject != (IObjectBase)pLObject &&
                                m_ActiveControl != m_CategoryGridView &&
                                m_CategoryGridView.IsValid == true)
                            {
                                SelectedObject = (IObjectBase)pLObject;
                                m_CategoryGridView.MainPresentationObject = pLObject;
                            }
                            else
                                SelectedObject = (IObjectBase)pLObject;

                            m_ConfigurationTree.ResetContextMenu();

                            ResumeLayout(false);
                        }
                    }
                    break;

                case ManagerMessageType.CutObjectSelect:
					// A null object clears the tree's cut mark. The clipboard is filled only while
					// the tree is the active control.
					if(pLObject == null)
						m_ConfigurationTree.SetObject4Cut(null);

					if(m_ActiveControl == m_ConfigurationTree)
					{
                        PasClipboard.ClipboardObject = SelectedObject;
                        m_ConfigurationTree.SetObject4Cut(pLObject);
					}
                    break;

                // A copy puts SelectedObject on the clipboard and clears any cut mark, so the tree
                // no longer marks an object as cut.
                case ManagerMessageType.CopyObjectSelect:
					if(pLObject == null && m_ConfigurationTree != null)
						m_ConfigurationTree.SetObject4Cut(pLObject);

					if(m_ActiveControl == m_ConfigurationTree)
					{
                        PasClipboard.ClipboardObject = SelectedObject;
                        m_ConfigurationTree.SetObject4Cut(null);
					}
                    break;

                // Print and Help go to whichever control is active. If none is set, nothing
                // happens.
                case ManagerMessageType.Print:
                    if (m_ActiveControl != null)
                    {
                        m_ActiveControl.Print(m_Manager.PrintSettings);
                        break;
                    }
                    break;

                case ManagerMessageType.Help:
                    if (m_ActiveControl != null)
                    {
                        m_ActiveControl.HelpContext();
                        break;
                    }
                    break;

                // Renaming always opens label editing in the tree, whichever control is active.
                case ManagerMessageType.RenameObject:
                    m_ConfigurationTree.StartEditLabel();
                    break;

                default:
                    base.OnManagerEvent(pLObject, msgType);
                    break;
            }
        }

        /// <summary>
        /// Handles focus, cut and copy messages from the tree and the grid. All other message types
        /// go to the base class.
        /// </summary>
        protected override void OnControlMessage(object objectToProceed, ControlMessageType messageType)
        {
            switch (messageType)
            {
                case ControlMessageType.SetFocus:
                    // While the active control is invalid, the highlight and the active control
                    // stay as they are and no ObjectSelect is sent. The object is still
                    // remembered.
                    if (m_ActiveControl.IsValid)
                    {
						// Whichever panel holds the focus gets the active caption colours and
						// becomes m_ActiveControl. The other caption reverts to normal control
						// colours.
						if(m_PanelPropertyGrid.ContainsFocus)
						{
							m_LabelTreeCtrl.BackColor = SystemColors.Control;
							m_LabelTreeCtrl.ForeColor = SystemColors.ControlText;

                            m_LabelPropGrid.BackColor = SystemColors.ActiveCaption;
                            m_LabelPropGrid.ForeColor = SystemColors.ActiveCaptionText;
							m_ActiveControl = m_CategoryGridView;

						}
						else
						{
							m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
							m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;

                            m_LabelPropGrid.BackColor = SystemColors.Control;
                            m_LabelPropGrid.ForeColor = SystemColors.ControlText;
							m_ActiveControl = m_ConfigurationTree;

                            // Apply changes in property grid as target object in configuration tree
                            if (m_ConfigurationTree.PraeSelectedObject != null)
                                objectToProceed = m_ConfigurationTree.PraeSelectedObject;
						}
						// Selecting through the manager, rather than setting SelectedObject
						// directly, lets the manager spread the selection.
						m_Manager.DoCommand(CommandType.ObjectSelect , objectToProceed);
                    }
                    m_SaveobjectToProceed = objectToProceed;
                    break;

                case ControlMessageType.CutObject:
                    m_Manager.DoCommand(CommandType.CutObject, objectToProceed);

                    // SelectedObject is swapped to the cut object only for the duration of
                    // RefreshSelection and then restored, so the refresh sees the cut object while
                    // the view's own selection ends unchanged.
                    IObjectBase saveObject = SelectedObject;
                    SelectedObject = (IObjectBase)objectToProceed;
                    
                    m_Manager.DoCommand(CommandType.RefreshSelection, objectToProceed);

                    SelectedObject = saveObject;
                    break;

                case ControlMessageType.CopyObject:
                    m_Manager.DoCommand(CommandType.CopyObject, objectToProceed);

					// Same temporary swap as for cut, so RefreshSelection runs with the copied
					// object selected.
					IObjectBase saveObject1 = SelectedObject;
					SelectedObject = (IObjectBase)objectToProceed;
                    
                    m_Manager.DoCommand(CommandType.RefreshSelection, objectToProceed);

                    SelectedObject = saveObject1;
                    break;
                    
				default:
					base.OnControlMessage(objectToProceed, messageType);
					break;
			}
		}
		#endregion

		#region  windows forms designer support



		/// <summary>
		/// Builds the property grid panel, which fills m_PanelWorking, and sets the borderless,
		/// captionless form properties and the tree caption text.
		/// </summary>
		private void InitializeComponent()
		{
			m_PanelPropertyGrid = new Panel();
			SuspendLayout();
			// 
			// m_PanelPropertyGrid
			// 
			m_PanelPropertyGrid.Location = new System.Drawing.Point(1, 20);
			m_PanelPropertyGrid.Name = "m_PanelPropertyGrid";
			m_PanelPropertyGrid.TabIndex = 6;
			m_PanelPropertyGrid.Enter += new System.EventHandler(this.m_PanelControl_Enter);
			m_PanelPropertyGrid.Dock = DockStyle.Fill;

			m_PanelWorking.Controls.Add(m_PanelPropertyGrid);

			//
			// ConfigurationManager
			//
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(720, 520);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ConfigurationManager";
			ShowInTaskbar = false;
			Text = "configuration";

			m_LabelTreeCtrl.Text = ResourceMgr.GetText("##/Resources/ConfigurationManager/PanelTreeCtrl/Caption");

			ResumeLayout(false);
		}

		#endregion

		#region  Control events

		/// <summary>
		/// Runs after the grid panel validates. Unless the validation result was cancelled, it
		/// picks the active control from where the focus is and reselects the tree's
		/// PraeSelectedObject. The cancel flag is reset in every case, so it applies to a single
		/// validation only.
		/// </summary>
		private void CategoryGridViewValidated(object sender, EventArgs e)
        {
            if (m_CancelResultOfValidating == false)
            {
                if (m_PanelPropertyGrid.ContainsFocus == true)
                {
                    m_LabelTreeCtrl.BackColor = SystemColors.Control;
                    m_LabelTreeCtrl.ForeColor = SystemColors.ControlText;
                    m_ActiveControl = m_CategoryGridView;
                }
                else
                {
                    m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
                    m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;
                    m_ActiveControl = m_ConfigurationTree;
                }
                m_Manager.DoCommand(CommandType.ObjectSelect, m_ConfigurationTree.PraeSelectedObject);
            }
            m_CancelResultOfValidating = false;
        }


		private void dockingManager_DockControlDeactivated(object sender, Syncfusion.Windows.Forms.Tools.DockActivationChangedEventArgs arg)
		{
			m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
			m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;
		}

		/// <summary>
		/// Entering the panel passes the focus on to the grid, so keyboard input lands in the grid
		/// rather than the panel.
		/// </summary>
		private void m_PanelControl_Enter(object sender, EventArgs e)
		{
			if(m_CategoryGridView.Focused == false)
			{
				m_CategoryGridView.Focus();
			}
		}

		#endregion

		#region Overrides

        /// <summary>
		/// Register toolstrip event handler.
		/// </summary>
		public override void Register()
		{
			// Attaches the Validating handler and the Validated delegate built in the constructor.
			// Each call adds another subscription, so Register and Unregister must be called in
			// pairs.
			if (m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating += m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated += m_CategoryGridViewValidated;
			}

			base.Register();
		}

		/// <summary>
		/// Unregister toolstrip event handler.
		/// </summary>
		public override void Unregister()
		{
			if (m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating -= m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated -= m_CategoryGridViewValidated;
			}

			base.Unregister();
		}

		#endregion
		
		#region  Overrides

        /// <summary>
        /// Adds a go-to target for obj and for each related object that the tree contains. It adds
        /// nothing when this sub-manager is current and its tree is already active. The condition
        /// does not depend on the loop index, so it either skips all related objects or tests each
        /// one. Example: obj with two related objects, all in the tree, while another sub-manager
        /// is active, gives three targets.
        /// </summary>
        public override void GetGotToTargets(IObjectBase obj, System.Collections.ArrayList targetList)
        {
            if (m_Manager.SubManager == this && m_Manager.SubManager.ActiveControl == m_ConfigurationTree)
            {
                //Do nothing
            }
            else if (m_ConfigurationTree.Contains(obj) == true)
            {
                GotoTarget target = new GotoTarget(this, m_ConfigurationTree, obj, 0);
                targetList.Add(target);
            }

            for (int i = 0; i < obj.RelatedObjects.Count; i++)
            {
                if (m_Manager.SubManager == this && m_Manager.SubManager.ActiveControl == m_ConfigurationTree)
                {
                    // Do nothing
                }
                else if (m_ConfigurationTree.Contains(obj.RelatedObjects[i]) == true)
                {
                    GotoTarget target = new GotoTarget(this, m_ConfigurationTree, obj.RelatedObjects[i], 0);
                    targetList.Add(target);
                }
            }
        }

        /// <summary>
        /// The tree is always released and its reference cleared. The grid is disposed and set to
        /// null only if it exists and is not already disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_ConfigurationTree != null)
                m_ConfigurationTree.Dispose();

			m_ConfigurationTree = null;

            if ((m_CategoryGridView != null) && (m_CategoryGridView.IsDisposed == false))
            {
                m_CategoryGridView.Dispose();
                m_CategoryGridView = null;
            }
            base.Dispose(disposing);
		}

        #endregion

		/// <summary>
		/// Copies the Cancel result of the base validation into the tree's ValidationCanceled
		/// property.
		/// </summary>
		protected override void CategoryGrid_Validating(object sender, CancelEventArgs e)
		{
			base.CategoryGrid_Validating(sender, e);

            m_ConfigurationTree.ValidationCanceled = e.Cancel;
		}
	}
}
