/*
 * Hosts a topology tree and a category property grid as two panes of one sub manager; both
 * controls are built on the first Arrange message. Manager messages for label editing, selection,
 * cut/copy, delete, print and help are sent to the tree or to the active pane. Control messages
 * from the two panes are turned into manager commands. m_ActiveControl records which pane has
 * focus, and the caption label colours follow it. The last selected object is kept so that, once
 * the grid passes validation, SelectionChanged can be sent again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Collections;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// Sub manager showing the topology tree together with its property grid.
	/// </summary>
	public class TopologyManager : BaseSubManager
	{
		/// <summary>
		/// Null until the first Arrange message and again after Dispose; every message handler that
		/// uses the tree needs Arrange to have run first.
		/// </summary>
		private TopologyTree m_TopologyTree			= null;
		private PASCategoryGridView	m_CategoryGridView		= null;
   		/// <summary>
   		/// Created in InitializeComponent inside m_PanelWorking; after Arrange it holds the grid,
   		/// the spacer label and the caption label.
   		/// </summary>
   		private Panel	m_PanelPropertyGrid;
		/// <summary>
		/// Caption of the grid pane; OnControlMessage and GridValidated give it the active caption
		/// colours when the grid, not the tree, holds focus.
		/// </summary>
		private Label m_LabelPropGrid;
		private Label m_LabelPropGridSpace;
		/// <summary>
		/// Last object passed with SelectedObjectChanged, stored even when validation blocked it,
		/// so GridValidated can send SelectionChanged with it later.
		/// </summary>
		private Object m_SaveobjectToProceed;

		/// <summary>
		/// Becomes true on the first SelectObject message, so session data is restored only once.
		/// </summary>
		private Boolean m_bTopologyIsRestored = false;

		public TopologyManager(System.ComponentModel.IContainer components, ILayerManagerInternal manager) : base(components, manager)
		{
			// Attached to the base delegate before anything else; Register later subscribes that
			// delegate to the panel's Validated event.
			m_CategoryGridViewValidated += new EventHandler(GridValidated);

			InitializeComponent();

			m_XPathSessionManagement = "/SessionManagement/Topology/TreeWidth";

			// Both stay null here so that the Arrange handler builds them.
			m_TopologyTree = null;
			m_CategoryGridView = null;
		}

		//==============================================================================================================
		/// <summary>
		/// Liest den status der Session Datenspeicherung
		/// </summary>
		public Boolean IsSessionmanagementLoaded
		{
			get
			{
				return m_bTopologyIsRestored; 
			}
		}
		//==============================================================================================================

		//==============================================================================================================
		/// <summary>
		/// Handler for messages
		/// </summary>
		/// <param name="pLObject">Reference to the Parameter</param>
		/// <param name="msgType"></param>
		protected override void OnManagerEvent(Object pLObject, ManagerMessageType msgType)
		{
			switch(msgType)
			{
				case ManagerMessageType.EditLabel:
					m_TopologyTree.StartEditLabel();
					return;

				case ManagerMessageType.SelectObject:
					// The flag is set before the restore call, so a SelectObject raised during the
					// restore does not start a second restore.
					if (!m_bTopologyIsRestored)
					{
						m_bTopologyIsRestored = true;
						RestoreSessionData(false);
					}
				

					// A null object leaves both the tree and the current selection unchanged.
					if(pLObject != null)
					{
						base.SuspendLayout();

						m_TopologyTree.SelectedPresentationObject = (IObjectBase)pLObject;

						// The grid gets a new main object only when the selection actually changes
						// and the grid is not the active pane. If the user is working in the grid,
						// or the same object is selected again, only SelectedObject is updated.
						if (this.SelectedObject != (IObjectBase)pLObject && m_ActiveControl != m_CategoryGridView)
						{
							this.SelectedObject = (IObjectBase)pLObject;
							m_CategoryGridView.MainPresentationObject = pLObject;
						}
						else
						{
							this.SelectedObject = (IObjectBase)pLObject;
						}

						base.ResumeLayout(false);
					}
					return;


				case ManagerMessageType.Select:
					m_TopologyTree.SelectTree();
					return;

				case ManagerMessageType.Arrange:
				{
					// Arrange can arrive more than once; each null check makes sure every control
					// and label is created only once.
					if(m_TopologyTree == null)
					{
						m_TopologyTree = new TopologyTree(m_PanelTree, m_Manager);

 						m_TopologyTree.ControlMessage += new ControlMessageHandler(this.OnControlMessage);
						m_TopologyTree.MainPresentationObject = m_Manager.LoadedDatabase;

						m_TopologyTree.Dock = DockStyle.Fill;
						m_LabelTreeCtrl.Tag = m_TopologyTree;
					}

					if(m_CategoryGridView == null)
					{
						// The panel is emptied before the grid is placed in it; the two labels are
						// added to it afterwards.
						m_PanelPropertyGrid.Controls.Clear();
						m_CategoryGridView = new PASCategoryGridView(m_PanelPropertyGrid);

						m_CategoryGridView.ControlMessage += new ControlMessageHandler(this.OnControlMessage);	
	
						m_CategoryGridView.Visible = true;
					}

					if(m_LabelPropGridSpace == null)
					{
						m_LabelPropGridSpace = new Label();
						m_LabelPropGridSpace.BorderStyle = BorderStyle.None;
						m_LabelPropGridSpace.TabIndex = 0;
						m_LabelPropGridSpace.Dock = DockStyle.Top;
						m_LabelPropGridSpace.Height = 2;
						m_PanelPropertyGrid.Controls.Add(m_LabelPropGridSpace);
					}


					if(m_LabelPropGrid == null)
					{
						m_LabelPropGrid = new Label();
						m_LabelPropGrid.BorderStyle = BorderStyle.FixedSingle;
						m_LabelPropGrid.TabIndex = 0;
						m_LabelPropGrid.Dock = DockStyle.Top;
						m_LabelPropGrid.Height = 16;
						m_LabelPropGrid.Click += new System.EventHandler(this.OnLabelClick);	
						m_LabelPropGrid.Text = BaseManager.ResourceMgr.GetText("##/Resources/TopologyManager/PanelPropertyGrid/Caption");
						// Links the caption to the grid, in the same way that m_LabelTreeCtrl.Tag
						// links to the tree.
						m_LabelPropGrid.Tag = m_CategoryGridView;
						m_PanelPropertyGrid.Controls.Add(m_LabelPropGrid);

					}
					break;
				}


				// Clears the selection and makes the tree the active pane with an active caption;
				// the grid caption colours are not changed here.
				case ManagerMessageType.DeleteSelectedItem:
					base.SelectedObject = null;
					m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
					m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;
					m_ActiveControl = m_TopologyTree;
					m_TopologyTree.Select();
					m_TopologyTree.Focus();
					break;
				
				case ManagerMessageType.CutDevice:
					// A null object clears the cut mark. If the tree is active, the current base
					// selection goes to the clipboard and pLObject is marked for cut; with null
					// this clears the mark a second time.
					if(pLObject == null)
						m_TopologyTree.SetObject4Cut(null);
					if(m_ActiveControl == m_TopologyTree)
						{
						PasClipboard.ClipboardObject = base.SelectedObject;
						m_TopologyTree.SetObject4Cut(pLObject);
						}
					break;


                case ManagerMessageType.CopyDevice:
					// Copy also clears any cut mark in both branches, because a copied object must
					// not stay marked for cut.
					if(pLObject == null)
                        m_TopologyTree.SetObject4Cut(pLObject);
					if(m_ActiveControl == m_TopologyTree)
					{
						PasClipboard.ClipboardObject = base.SelectedObject;
						m_TopologyTree.SetObject4Cut(null);
					}
					break;


				case ManagerMessageType.PrintSubView:
					// Printing, and Help below, go to whichever pane is active; nothing happens if
					// there is none.
					if(m_ActiveControl != null)
						m_ActiveControl.Print(m_Manager.PrintSettings);
						break;


				case ManagerMessageType.Help:
					if(m_ActiveControl != null)
						m_ActiveControl.HelpContext();
						break;

				// These two messages are consumed on purpose so that the default branch does not
				// pass them to the base class.
				case ManagerMessageType.ShowPrintPreview :
				case ManagerMessageType.RibbonMenuExecuting:
					break;

				default:
					base.OnManagerEvent(pLObject, msgType);
					break;
			}

		}
		//==============================================================================================================


		//==============================================================================================================
		/// <summary>
		/// Handler for certain control messages
		/// </summary>
		/// <param name="objectToProceed"></param>
		/// <param name="messageType"></param>
		protected override void OnControlMessage(Object objectToProceed, ControlMessageType messageType)
		{
			switch(messageType)
			{
					// Auswahl in den Trees geändert
				case ControlMessageType.SelectedObjectChanged:

					// m_ActiveControl must be set before this point. If it is not valid, no
					// command is sent, but the object is still stored below.
					if(m_ActiveControl.IsValid)
					{

						if (m_PanelTree.ContainsFocus)
						{
							m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
							m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;

							m_LabelPropGrid.BackColor = SystemColors.Control;
							m_LabelPropGrid.ForeColor = SystemColors.ControlText;

							m_ActiveControl = m_TopologyTree;

							// An object pre-selected in the tree takes the place of the object
							// that came with the message.
							if (m_TopologyTree.PraeSelectedObject != null)
								objectToProceed = m_TopologyTree.PraeSelectedObject;
						}
						else
						{
							m_LabelTreeCtrl.BackColor = SystemColors.Control;
							m_LabelTreeCtrl.ForeColor = SystemColors.ControlText;

							m_LabelPropGrid.BackColor = SystemColors.ActiveCaption;
							m_LabelPropGrid.ForeColor = SystemColors.ActiveCaptionText;

							m_ActiveControl = m_CategoryGridView;
						}
                        
                        ((Manager)m_Manager).DoCommand(BaseManager.CommandType.SelectionChanged, objectToProceed);
					}

					// Stored in both cases; GridValidated sends it again after validation.
					m_SaveobjectToProceed = objectToProceed;
					return;

                case ControlMessageType.CopyDevice:
                    ((Manager)m_Manager).DoCommand(BaseManager.CommandType.CopyObject, objectToProceed);

                    // The base selection is switched to objectToProceed only while Paste runs and
                    // is then restored, so Paste acts on that object and the visible selection is
                    // unchanged.
                    IObjectBase LastSelectedObject = base.SelectedObject;
                    base.SelectedObject = (IObjectBase)objectToProceed;
                    ((Manager)m_Manager).DoCommand(BaseManager.CommandType.Paste, objectToProceed);
                    base.SelectedObject = LastSelectedObject;

                    return;

                case ControlMessageType.CutDevice:
                    ((Manager)m_Manager).DoCommand(BaseManager.CommandType.CutObject, objectToProceed);

                    // Same sequence as CopyDevice, but starting with CutObject instead of
                    // CopyObject.
                    IObjectBase LastSelectedObject2 = base.SelectedObject;
                    base.SelectedObject = (IObjectBase)objectToProceed;
                    ((Manager)m_Manager).DoCommand(BaseManager.CommandType.Paste, objectToProceed);
                    base.SelectedObject = LastSelectedObject2;

                    return;

				case ControlMessageType.ValueDropped:
					// The current selection is saved because DropValues uses the selection as its
					// target; the cast throws if the payload is not a DragDropValuesObject.
					IObjectBase store = base.SelectedObject;

					base.SelectedObject = ((DragDropValuesObject)objectToProceed).PLOTarget;

                    ((Manager)m_Manager).DoCommand(BaseManager.CommandType.DropValues, ((DragDropValuesObject)objectToProceed).ArValueID);

					base.SelectedObject = store;
					return;

				default:
					base.OnControlMessage(objectToProceed, messageType);
					return;

			}
		}
		//==============================================================================================================

		/// <summary>
		/// Component wizard generated code
		/// </summary>
		private void InitializeComponent() 
		{
            this.m_PanelPropertyGrid = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.Text = "configuration";
            //
            // m_PanelPropertyGrid
            //
            this.m_PanelPropertyGrid.Location = new System.Drawing.Point(1, 20);
            this.m_PanelPropertyGrid.Name = "m_PanelPropertyGrid";
            this.m_PanelPropertyGrid.Size = new System.Drawing.Size(318, 499);
            this.m_PanelPropertyGrid.Dock = DockStyle.Fill;
            this.m_PanelWorking.Controls.Add(this.m_PanelPropertyGrid);
            this.m_LabelTreeCtrl.Text = BaseManager.ResourceMgr.GetText("##/Resources/TopologyManager/PanelTreeCtrl/Caption");
            //
            // TopologyManager
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(720, 520);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TopologyManager";
            this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs when the property panel is validated. Unless the base flagged the result as
		/// cancelled, it recolours the captions by focus and sends the stored object as
		/// SelectionChanged. The flag is then reset in every case, so only one validation result is
		/// suppressed.
		/// </summary>
		private void GridValidated(object sender, EventArgs e)
		{
			if(!m_CancelResultOfValidating)
			{
				if (m_PanelTree.ContainsFocus)
				{
					m_LabelTreeCtrl.BackColor = SystemColors.ActiveCaption;
					m_LabelTreeCtrl.ForeColor = SystemColors.ActiveCaptionText;

					m_LabelPropGrid.BackColor = SystemColors.Control;
					m_LabelPropGrid.ForeColor = SystemColors.ControlText;

					m_ActiveControl = m_TopologyTree;
				}
				else
				{
					m_LabelTreeCtrl.BackColor = SystemColors.Control;
					m_LabelTreeCtrl.ForeColor = SystemColors.ControlText;

					m_LabelPropGrid.BackColor = SystemColors.ActiveCaption;
					m_LabelPropGrid.ForeColor = SystemColors.ActiveCaptionText;

					m_ActiveControl = m_CategoryGridView;
				}
			

                ((Manager)m_Manager).DoCommand(BaseManager.CommandType.SelectionChanged, m_SaveobjectToProceed);
			}

			m_CancelResultOfValidating = false;
		}
	
		//==============================================================================================================
		/// <summary>
		/// Handler for the validation of the category grid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void CategoryGrid_Validating(object sender, CancelEventArgs e)
		{
			base.CategoryGrid_Validating(sender, e);
			// Tells the tree whether the base handler cancelled validation, using the value the
			// base left in e.Cancel.
			m_TopologyTree.ValidationCanceled = e.Cancel;
		}
		//==============================================================================================================
		

		#region RESTORE Original Layout, Len and Expanded status

		protected override void RestoreSessionData(bool bFromOriginal)
		{
            // Passes the call unchanged to the base, so every restore detail lives there.
            base.RestoreSessionData(bFromOriginal);
			return;
		}
		#endregion

		//==============================================================================================================
		/// <summary>
		/// Explicit frees all resources of the manager
		/// </summary>
		/// <param name="disposing">If true, managed resources should be disposed; otherwise, only unmanaged 
		/// resources should be released</param>
		protected override void Dispose(bool disposing)
		{

			// The tree reference is cleared whether or not it existed; the grid reference is
			// cleared only when the grid was disposed here.
			if(m_TopologyTree != null)
				m_TopologyTree.Dispose();
            m_TopologyTree = null;

			if(m_CategoryGridView != null && !m_CategoryGridView.IsDisposed)
			{
				m_CategoryGridView.Dispose();
				m_CategoryGridView = null;
			}

			base.Dispose(disposing);
		}
		//==============================================================================================================


		//==============================================================================================================
		/// <summary>
		/// Performs actions being necessary after control of manager has been established
		/// </summary>
		public override void Register()
		{
			// The same two base delegates are removed in Unregister, so calls must alternate;
			// calling Register twice would attach each handler twice.
			if(m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating += m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated += m_CategoryGridViewValidated;
			}
			base.Register();
		}
		//==============================================================================================================

		//==============================================================================================================
		/// <summary>
		/// Performs actions being necessary when control is going over to other manager
		/// </summary>
		public override void Unregister()
		{
			if(m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating -= m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated -= m_CategoryGridViewValidated;
			}
			base.Unregister();
		}
		//==============================================================================================================
		
		/// <summary>
		/// Check whether the object is in topoly tree 
		/// </summary>
		/// <param name="obj">Object to search for</param>
		/// <param name="targetList">The List with found Object targets</param>
		public override void GetGotToTargets(IObjectBase obj, ArrayList targetList)
		{
			// The object, then each of its related objects, becomes a target when the tree
			// contains it. Nothing is added while this manager is current and the tree is its
			// active control. For example, an object with two related objects, all three in the
			// tree and another manager current, adds three targets.
			if (m_Manager.SubManager != this || m_Manager.SubManager.ActiveControl != m_TopologyTree)
			{
				if (m_TopologyTree.Contains(obj))	
				{
					GotoTarget gotoTarget = new GotoTarget(this, m_TopologyTree, obj, 0);
				
					targetList.Add(gotoTarget);
				}
			}
			
			for(int i=0; i< obj.RelatedObjects.Count; i++)
			{
				// The same condition as above is checked again on every pass, although it does not
				// depend on i.
				if (m_Manager.SubManager != this || m_Manager.SubManager.ActiveControl != m_TopologyTree)
				{
					if (m_TopologyTree.Contains(obj.RelatedObjects[i]))	
					{
						GotoTarget gotoTarget = new GotoTarget(this, m_TopologyTree, obj.RelatedObjects[i], 0);
				
						targetList.Add(gotoTarget);
					}
				}
			}
		}


    }
}
