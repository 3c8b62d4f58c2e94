/*
 * Builds and drives the power-system page of the configuration window: a tree in the inherited
 * tree panel, a category property grid filling the working area, and a topology value grid docked
 * at the bottom behind a splitter. The CreateForm message creates these controls the first time it
 * arrives. After that, OnManagerEvent routes edit, print and help commands to whichever control
 * m_ActiveControl holds. OnControlMessage and GridValidated keep m_ActiveControl and the caption
 * colours in step with focus and report the selection to the manager. The value grid and splitter
 * are shown only for a selected PSDGroupLine, and the grid's height is restored from session data
 * on the first Activate and saved with the session.
 */
using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;


using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl;



namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// Relies on members inherited from BaseSubManager (m_PanelTree, m_PanelWorking,
	/// m_LabelTreeCtrl, m_ActiveControl, SelectedObject, m_Manager) and adds the property grid and
	/// value grid panels to the inherited working panel.
	/// </summary>
	public class PowerSystemManager : BaseSubManager
	{		

		//----- Instanzvariablen -----
		private PowerSystemTree m_PowerSystemTree = null;
		/// <summary>
		/// The two grids and the tree stay null until the CreateForm message builds them. Dispose
		/// releases them again.
		/// </summary>
		private PASCategoryGridView m_CategoryGridView = null;
		/// <summary>
		/// Hosted in m_PanelValueGrid and shown only while a PSDGroupLine is selected.
		/// </summary>
		private TopologyValueGridControl m_PowerSystemValueGrid = null;

		//----- For memory of valuegrid-height -----
		private Panel			m_PanelValueGrid;
		/// <summary>
		/// Set on the first Activate so that session data is restored once only. Read through
		/// IsSessionmanagementLoaded.
		/// </summary>
		private bool			m_bPowerSystemIsRestored = false;
		private Panel			m_PanelPropertyGrid;

		/// <summary>
		/// Caption above the property grid. Its Tag holds the grid, and a click goes to
		/// OnLabelClick.
		/// </summary>
		private Label			m_LabelPropGrid;
		/// <summary>
		/// Two-pixel borderless gap label docked at the top of the property grid panel.
		/// </summary>
		private Label			m_LabelPropGridSpace;
	
		/// <summary>
		/// Caption above the value grid. It also carries the "..." input-format button.
		/// </summary>
		private Label			m_LabelValueGrid;
		private Label			m_LabelValueGridSpace;

		private Splitter		m_SplitterMain;

		/// <summary>
		/// Last object passed with GotFocus, kept even when validation blocks the focus change, so
		/// GridValidated can report it afterwards.
		/// </summary>
		private object			m_SaveobjectToProceed;

		/// <summary>
		/// Last value grid height above 150 pixels. The resize handler restores it when the panel
		/// is made smaller than 150.
		/// </summary>
		int						lastValueGridHeight = 150;

		public PowerSystemManager(System.ComponentModel.IContainer components, ILayerManagerInternal manager) : base(components, manager) 
		{		
			// Subscribed before InitializeComponent, so GridValidated is part of the inherited
			// delegate when Register later attaches it to the panels.
			base.m_CategoryGridViewValidated += new EventHandler(GridValidated);


			InitializeComponent();

			// Sets the inherited session path for this page. The value grid height uses the
			// sibling key "ValueGridHeight".
			m_XPathSessionManagement = "/SessionManagement/PowerSystem/TreeWidth";

			m_PowerSystemTree = null;
			m_PowerSystemValueGrid = null;
			m_CategoryGridView = null;

			// Must follow InitializeComponent, because the panel is created there.
			this.m_PanelValueGrid.Resize += new System.EventHandler(this.m_PanelValueGrid_Resize);
		}

		public bool IsSessionmanagementLoaded
		{
			get { return m_bPowerSystemIsRestored; } 
		}

		//----- protected member functions -----
		protected override void OnManagerEvent(object pLObject, ManagerMessageType msgType)
		{
			// Most commands act only on the control named by m_ActiveControl. Message types not
			// handled here fall through to the base class.
			switch(msgType)
			{
				case ManagerMessageType.RenameObject:
					m_PowerSystemTree.StartEditLabel();
					break;

				case ManagerMessageType.Activate:
					//----- Open SessionData for PowerSystem -----
					if (m_bPowerSystemIsRestored == false)
					{
						// The flag is set before the restore call, so a later Activate never
						// restores again.
						m_bPowerSystemIsRestored = true;
						RestoreSessionData(false);
					}   
                    // When the selected object's session table data has changed, the value grid is
                    // reloaded by reassigning its main object, and the change flag is cleared.
                    if(SelectedObject != null && SelectedObject.IsClassSessionTableDataChanged)
                    {
                        SuspendLayout();
                        m_PowerSystemValueGrid.MainPresentationObject = SelectedObject;
                        SelectedObject.IsClassSessionTableDataChanged = false;
                        ResumeLayout(false);
                    }
					//----- Select object -----
					if (pLObject != null)
					{
						
						SuspendLayout();
						// The tree selection always follows pLObject. The value grid and splitter
						// change only when the object differs from the current selection: a
						// PSDGroupLine is loaded and shown, and any other object hides both.
						m_PowerSystemTree.SelectedPresentationObject = (IObjectBase)pLObject;
						if(SelectedObject != (IObjectBase)pLObject)
						{
							if(pLObject is PSDGroupLine)
							{
								m_PowerSystemValueGrid.MainPresentationObject = pLObject;

								//----- show Splitter -----
								this.m_SplitterMain.Visible =true;
								this.m_PanelValueGrid.Visible = true;
									
							}
							else
							{
								//----- hide Splitter -----
								this.m_SplitterMain.Visible =false;
								this.m_PanelValueGrid.Visible = false;
							}

							
						}
						// The property grid is reloaded only when the selection changes and the
						// property grid is not the active control. Otherwise only SelectedObject
						// is updated, so a grid being edited is not reloaded under the user.
						if(SelectedObject != (IObjectBase)pLObject && m_ActiveControl != m_CategoryGridView)
						{
							SelectedObject = (IObjectBase)pLObject;
							m_CategoryGridView.MainPresentationObject = pLObject;
						}
						else
						{
							SelectedObject = (IObjectBase)pLObject;
						}
						ResumeLayout(false);
					}
					break;

				case ManagerMessageType.Select:
					m_PowerSystemTree.SelectTree();
					break;
				

				case ManagerMessageType.CreateForm:
					// create tree
					if(m_PowerSystemTree == null)
					{
						// The tree fills the inherited tree panel, and its root is the manager's
						// loaded database.
						m_PowerSystemTree = new PowerSystemTree(m_PanelTree, m_Manager);
						m_PowerSystemTree.ControlMessage += new ControlMessageHandler(OnControlMessage);
						m_PowerSystemTree.MainPresentationObject = m_Manager.LoadedDatabase;
						m_PowerSystemTree.Dock  = DockStyle.Fill;
						m_LabelTreeCtrl.Tag = m_PowerSystemTree;
					}
			
					// create property grid
					if(m_CategoryGridView == null)
					{
						// Clears the panel before adding the grid, so the panel holds only the
						// grid and the labels added below.
						m_PanelPropertyGrid.Controls.Clear();
						m_CategoryGridView = new PASCategoryGridView(m_PanelPropertyGrid);
						m_CategoryGridView.ControlMessage += new ControlMessageHandler(OnControlMessage);
						m_CategoryGridView.Visible = true;
					}

					// create Label PropGrid space
					if (m_LabelPropGridSpace == null)
					{
						m_LabelPropGridSpace = new Label();
						m_LabelPropGridSpace.BorderStyle = BorderStyle.None;
						m_LabelPropGridSpace.TabIndex = 0;
						m_LabelPropGridSpace.Dock = DockStyle.Top;
						m_LabelPropGridSpace.Height = 2;
						m_PanelPropertyGrid.Controls.Add(m_LabelPropGridSpace);
					}					

					// create Label PropGrid
					if(m_LabelPropGrid == null)
					{
						
						m_LabelPropGrid = new Label();
						m_LabelPropGrid.BorderStyle = BorderStyle.FixedSingle;
						m_LabelPropGrid.TabIndex = 0;
						m_LabelPropGrid.Dock = DockStyle.Top;
						m_LabelPropGrid.Height = 16;
						m_LabelPropGrid.Click += new EventHandler(this.OnLabelClick);
						m_LabelPropGrid.Text = BaseManager.ResourceMgr.GetText("##/Resources/PowerSystemManager/PanelPropertyGrid/Caption");
						// The Tag links the caption to its control for the label click handler.
						m_LabelPropGrid.Tag = m_CategoryGridView;
						m_PanelPropertyGrid.Controls.Add(m_LabelPropGrid);
					}	
					

					// create ValueGrid
					if(m_PowerSystemValueGrid == null)
					{
						m_PowerSystemValueGrid = new TopologyValueGridControl(m_PanelValueGrid, m_Manager);

						m_PowerSystemValueGrid.ControlMessage += new ControlMessageHandler(this.OnControlMessage);
						m_PowerSystemValueGrid.Visible = true;
					}	

					// create Label ValueGrid space
					if (m_LabelValueGridSpace == null)
					{
						m_LabelValueGridSpace = new Label();
						m_LabelValueGridSpace.BorderStyle = BorderStyle.None;
						m_LabelValueGridSpace.TabIndex = 0;
						m_LabelValueGridSpace.Dock = DockStyle.Top;
						m_LabelValueGridSpace.Height = 2;
						m_PanelValueGrid.Controls.Add(m_LabelValueGridSpace);
					}					

					// create Label ValueGrid
					if(m_LabelValueGrid == null)
					{
						
						m_LabelValueGrid = new Label();
						m_LabelValueGrid.BorderStyle = BorderStyle.FixedSingle;
						m_LabelValueGrid.TabIndex = 0;
						m_LabelValueGrid.Dock = DockStyle.Top;
						m_LabelValueGrid.Height = 16;
						m_LabelValueGrid.Click += new EventHandler(this.OnLabelClick);
						m_LabelValueGrid.Text = BaseManager.ResourceMgr.GetText("##/Resources/PowerSystemManager/PanelValueGrid/Caption");
						m_LabelValueGrid.Tag = m_PowerSystemValueGrid;
						m_PanelValueGrid.Controls.Add(m_LabelValueGrid);

						// the "..." button of the sections' input format (SelectSegmentInputFormat)
						Button inputFormat = new Button();
						inputFormat.Text = "...";
						inputFormat.Dock = DockStyle.Right;
						inputFormat.Width = 24;
						inputFormat.TabStop = false;
						inputFormat.Click += delegate { ((Manager)m_Manager).ShowSegmentInputFormat(); };
						m_LabelValueGrid.Controls.Add(inputFormat);
						// Ends handling the same way the break below does, since nothing follows
						// the switch.
						return;
					}


					break;
				case ManagerMessageType.RefreshDefaultCaption:
					// Clears the selection, highlights the tree caption and makes the tree the
					// active, focused control.
					this.SelectedObject = null;
					m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.ActiveCaption;
					m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
					m_ActiveControl = m_PowerSystemTree;
					m_PowerSystemTree.Select();
					m_PowerSystemTree.Focus();
					break;

				case ManagerMessageType.DeleteRow:
					// Row deletion applies only to the value grid.
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						m_PowerSystemValueGrid.OnDelete_Click();
					}
					break;

				case ManagerMessageType.Copy:
					// A null object clears the tree's cut mark. Copying from the tree puts
					// SelectedObject on PasClipboard. Copying from the value grid clears
					// PasClipboard and lets the grid copy its rows itself.
					if(pLObject == null)
					{
						m_PowerSystemTree.SetObject4Cut(null);
					}		
					if(m_ActiveControl == m_PowerSystemTree)
					{
						PasClipboard.ClipboardObject = SelectedObject;
						m_PowerSystemTree.SetObject4Cut(null);
					}
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						PasClipboard.ClipboardObject = null;
						m_PowerSystemValueGrid.OnCopy_Click();
					}
					break;

				case ManagerMessageType.SelectAll:
					// The cast works because the value grid is the active control here, and the
					// call selects all of its rows.
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						PasClipboard.ClipboardObject = null;
						((ValueGridBase)m_ActiveControl).OnSelectAllRows_Click();
					}
					break;

				case ManagerMessageType.Duplicate:
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						PasClipboard.ClipboardObject = null;
						m_PowerSystemValueGrid.OnDuplicate_Click();
					}
					break;

				case ManagerMessageType.Paste:
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						m_PowerSystemValueGrid.OnPaste_Click();
					}
					break;

				case ManagerMessageType.Cut:
					// Mirrors Copy: cutting from the tree puts SelectedObject on the clipboard and
					// passes pLObject to SetObject4Cut. Cutting from the value grid clears
					// PasClipboard and lets the grid cut its rows.
					if(pLObject == null)
					{
						m_PowerSystemTree.SetObject4Cut(pLObject);
					}		
					if(m_ActiveControl == m_PowerSystemTree)
					{
						PasClipboard.ClipboardObject = SelectedObject;
						m_PowerSystemTree.SetObject4Cut(pLObject);
					}
					if(m_ActiveControl == m_PowerSystemValueGrid)
					{
						PasClipboard.ClipboardObject = null;
						m_PowerSystemValueGrid.OnCut_Click();
					}
					break;

				case ManagerMessageType.Print:
					// Print and Help go to the active control if there is one. Otherwise the
					// message is ignored.
					if(m_ActiveControl != null)
						m_ActiveControl.Print(m_Manager.PrintSettings);
					break;

				case ManagerMessageType.Help:
					if(m_ActiveControl != null)
						m_ActiveControl.HelpContext();
					break;

				default:
					base.OnManagerEvent(pLObject, msgType);
					break;
			}
		}

		protected override void OnControlMessage(Object objectToProceed, ControlMessageType messageType)
		{
			IObjectBase orgObject;

			switch(messageType)
			{
				case ControlMessageType.GotFocus:
					// Focus is accepted only while the active control is valid. The panel that
					// contains focus decides, in order tree, value grid, property grid, which
					// caption is highlighted and which control becomes active. SelectionChanged is
					// then reported.
					if(m_ActiveControl.IsValid)
					{
						
						if(m_PanelTree.ContainsFocus)
						{
							m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.ActiveCaption;
							m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
							m_LabelPropGrid.BackColor = System.Drawing.SystemColors.Control;
							m_LabelPropGrid.ForeColor = System.Drawing.SystemColors.ControlText;
							m_LabelValueGrid.BackColor = System.Drawing.SystemColors.Control;
							m_LabelValueGrid.ForeColor = System.Drawing.SystemColors.ControlText;
							m_ActiveControl = m_PowerSystemTree;
							// When the tree holds a pending PraeSelectedObject, that object is
							// reported instead of the one passed in.
							if(this.m_PowerSystemTree.PraeSelectedObject != null)
							{
								objectToProceed = m_PowerSystemTree.PraeSelectedObject;
							}

						}
						else if(m_PanelValueGrid.ContainsFocus)
						{
							m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.Control;
							m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ControlText;
							m_LabelPropGrid.BackColor = System.Drawing.SystemColors.Control;
							m_LabelPropGrid.ForeColor = System.Drawing.SystemColors.ControlText;
							m_LabelValueGrid.BackColor = System.Drawing.SystemColors.ActiveCaption;
							m_LabelValueGrid.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
							m_ActiveControl = m_PowerSystemValueGrid;
						}
						else
						{
							m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.Control;
							m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ControlText;
							m_LabelPropGrid.BackColor = System.Drawing.SystemColors.ActiveCaption;
							m_LabelPropGrid.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
							m_LabelValueGrid.BackColor = System.Drawing.SystemColors.Control;
							m_LabelValueGrid.ForeColor = System.Drawing.SystemColors.ControlText;
							m_ActiveControl = m_CategoryGridView;
						}
						((Manager)m_Manager).DoCommand(BaseManager.CommandType.SelectionChanged, objectToProceed);
					}					
					
					// Stored even when the active control is invalid, so GridValidated can report
					// this object once validation passes.
					m_SaveobjectToProceed = objectToProceed;
					break;

				// The selected object is swapped to the row's object just for the Paste (Delete)
				// command and then put back, so the command acts on that row and the visible
				// selection stays the same.
				case ControlMessageType.InsertRowClick:
					((Manager)m_Manager).DoCommand(BaseManager.CommandType.MaxCutInformation, objectToProceed);
					orgObject = SelectedObject;
					SelectedObject = (IObjectBase)objectToProceed;
					((Manager)m_Manager).DoCommand(BaseManager.CommandType.Paste, objectToProceed);
					SelectedObject = orgObject;
					break;
			
				case ControlMessageType.DeleteRowClick:
					((Manager)m_Manager).DoCommand(BaseManager.CommandType.MaxDeleteInformation, objectToProceed);
					// As with InsertRowClick, MaxDeleteInformation is sent with the row object
					// before the selection swap.
					orgObject = SelectedObject;
					SelectedObject = (IObjectBase)objectToProceed;
					((Manager)m_Manager).DoCommand(BaseManager.CommandType.Delete, objectToProceed);
					SelectedObject = orgObject;
					break;
			
				case ControlMessageType.DragDropValueGridRows:

					//----- set new Device... still in  -----
					orgObject = SelectedObject;
					// The drop target becomes the selection so that MoveSelectedRows moves the
					// dragged value IDs under it. The previous selection is then put back.
					SelectedObject = ((DragDropValuesObject)objectToProceed).PLOTarget;

					//----... execute move -----
					((Manager)m_Manager).DoCommand(BaseManager.CommandType.MoveSelectedRows, ((DragDropValuesObject)objectToProceed).ArValueID);

					//----- restore selected object -----
					SelectedObject = orgObject ;
					break;


				default:
					base.OnControlMessage(objectToProceed, messageType);
					break;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// InitializeComponents
		/// </summary>
		private void InitializeComponent()
		{

			this.m_PanelValueGrid = new System.Windows.Forms.Panel();
	

			this.m_PanelPropertyGrid = new System.Windows.Forms.Panel();
			
			this.SuspendLayout();

			//
			// m_PanelPropertyGrid
			//
			this.m_PanelPropertyGrid.Name = "m_PanelPropertyGrid";
			this.m_PanelPropertyGrid.TabIndex = 6;
			this.m_PanelPropertyGrid.Enter += new System.EventHandler(m_PanelControl_Enter);
			this.m_PanelPropertyGrid.Dock = DockStyle.Fill;
			this.m_PanelWorking.Controls.Add(this.m_PanelPropertyGrid);
			//
			// m_SplitterMain
			//
			this.m_SplitterMain = new System.Windows.Forms.Splitter();
			this.m_SplitterMain.Width = 4;
			this.m_SplitterMain.Dock = DockStyle.Bottom ;
			this.m_SplitterMain.MinSize = 150;		//Topology area minimum height
			this.m_SplitterMain.MinExtra = 150;		//propertygrid minimum height
			this.m_SplitterMain.Move += new System.EventHandler(this.m_SplitterMain_Move);
			this.m_PanelWorking.Controls.Add(this.m_SplitterMain);

			//
			// m_PanelValueGrid
			// Topology
			this.m_PanelValueGrid.Name = "m_PanelValueGrid";
			this.m_PanelValueGrid.TabIndex = 6;
			this.m_PanelValueGrid.Enter += new System.EventHandler(m_PanelControl_Enter);
			this.m_PanelValueGrid.Dock = DockStyle.Bottom; 
			this.m_PanelValueGrid.Height = 250;
			this.m_PanelWorking.Controls.Add(this.m_PanelValueGrid);
			
			//
			// PowerSystemControl
			//
			this.m_LabelTreeCtrl.Text = BaseManager.ResourceMgr.GetText("##/Resources/PowerSystemManager/PanelTreeCtrl/Caption");

			//
			// PowerSystemManager
			//

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 520);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PowerSystemManager";
			
			this.ShowInTaskbar = false;
			this.Text = "configuration";
			this.ResumeLayout(false);

		}

		#endregion

		private void GridValidated(object sender, EventArgs e)
		{
			// Runs after a registered panel validates. If the base did not cancel, the active
			// control is chosen from focus: tree, then value grid, else property grid. Only the
			// tree caption's colours are updated, and the object saved in GotFocus is reported.
			if(m_CancelResultOfValidating == false)
			{
				if(m_PanelTree.ContainsFocus)
				{
					m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.ActiveCaption;
					m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
					m_ActiveControl = m_PowerSystemTree;
				}
				else
				{
					m_LabelTreeCtrl.BackColor = System.Drawing.SystemColors.Control;
					m_LabelTreeCtrl.ForeColor = System.Drawing.SystemColors.ControlText;

					if(this.m_PanelValueGrid.ContainsFocus)
					{
						m_ActiveControl = m_PowerSystemValueGrid;
					}
					else
					{
						m_ActiveControl = m_CategoryGridView;
					}
				}
				
				((Manager)m_Manager).DoCommand(BaseManager.CommandType.SelectionChanged, m_SaveobjectToProceed);
			}
			// Reset every time, so a cancel affects only one validation.
			m_CancelResultOfValidating = false;
		}

		protected override void CategoryGrid_Validating(object sender, CancelEventArgs e)
		{
			base.CategoryGrid_Validating(sender, e);
			// Passes the cancel result to the tree so it knows the focus change was refused.
			m_PowerSystemTree.ValidationCanceled = e.Cancel;
		}

		private void m_PanelControl_Enter(object sender, System.EventArgs e)
		{
			// Entering a panel hands focus on to the control it hosts.
			if(sender == m_PanelPropertyGrid)
			{
				if(m_CategoryGridView.Focused == false)
				{
					m_CategoryGridView.Focus();
				}
			}
			else if(sender == m_PanelValueGrid)
			{
				if(m_PowerSystemValueGrid.Focused == false)
				{
					m_PowerSystemValueGrid.Focus();
				}			
			}
		}

			
		protected override void RestoreSessionData(bool bFromOriginal)
		{
			base.RestoreSessionData (bFromOriginal);
			string strValueGridHeight;

			// A height below the splitter's MinSize of 150 is ignored. For example "120" keeps the
			// current height and "300" applies. A missing key gives 0 from Convert.ToInt32(null)
			// and is ignored too. A non-numeric string throws and is swallowed, which also leaves
			// the designer default of 250.
			strValueGridHeight = SessionManager.Singleton.GetSessionDataTypeOfString("/SessionManagement/PowerSystem/ValueGridHeight");
			try
			{
				int intValueGridHeight = Convert.ToInt32(strValueGridHeight);

				if(intValueGridHeight >= m_SplitterMain.MinSize)
				{
					m_PanelValueGrid.Height = intValueGridHeight;
				}
			}
			catch
			{
			}
		}

		public override  void SaveSessionData()
		{
			// Saves the height before the base saves its own data.
			SessionManager.Singleton.SetSessionData("/SessionManagement/PowerSystem/ValueGridHeight", m_PanelValueGrid.Height );
			base.SaveSessionData ();
		}
		protected override void Dispose(bool disposing)
		{
			// The tree and value grid are disposed when present. The category grid is disposed
			// only if not already disposed.
			if(m_PowerSystemTree != null)
				m_PowerSystemTree.Dispose();
			m_PowerSystemTree = null;

			if(m_PowerSystemValueGrid != null)
				m_PowerSystemValueGrid.Dispose();
			m_PowerSystemValueGrid = null;

			if ( m_CategoryGridView != null  && !m_CategoryGridView.IsDisposed )
			{
				m_CategoryGridView.Dispose();
				m_CategoryGridView = null;
			}

			base.Dispose (disposing);
		}

		public override void Register()
		{
			// Attaches the inherited validation handlers to both grid panels so that leaving a
			// panel triggers CategoryGrid_Validating and GridValidated. Unregister removes the
			// same handlers, so the two calls should be paired.
			if(m_PanelValueGrid != null) 
			{
				m_PanelValueGrid.Validating += base.m_CategoryGrid_Validating;
				m_PanelValueGrid.Validated +=base.m_CategoryGridViewValidated;
			}

			if(m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating += base.m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated +=base.m_CategoryGridViewValidated;
			}
			base.Register ();
		}

		public override void Unregister()
		{
			if(m_PanelValueGrid != null) 
			{
				m_PanelValueGrid.Validating -= base.m_CategoryGrid_Validating;
				m_PanelValueGrid.Validated -=base.m_CategoryGridViewValidated;
			}

			if(m_PanelPropertyGrid != null)
			{
				m_PanelPropertyGrid.Validating -= base.m_CategoryGrid_Validating;
				m_PanelPropertyGrid.Validated -=base.m_CategoryGridViewValidated;
			}
			base.Unregister ();
		}

		public override void GetGotToTargets(IObjectBase obj, ArrayList targetList)
		{
			// The tree is offered as a go-to target for obj and for each related object it
			// contains, unless this sub-manager is current with the tree already active.
			if(m_Manager.SubManager != this || m_Manager.SubManager.ActiveControl != m_PowerSystemTree)
			{
				if(m_PowerSystemTree.Contains(obj))
				{
					GotoTarget targetObject = new GotoTarget(this, m_PowerSystemTree, obj, 0);
					targetList.Add(targetObject);
				}
			}

			for(int i = 0; i < obj.RelatedObjects.Count; i++ )
			{
				if(m_Manager.SubManager != this || m_Manager.SubManager.ActiveControl != m_PowerSystemTree)
				{
					if(m_PowerSystemTree.Contains(obj.RelatedObjects[i]))
					{
						GotoTarget targetObject = new GotoTarget(this, m_PowerSystemTree, obj.RelatedObjects[i], 0);
						targetList.Add(targetObject);
					}
				}
			}

		}

		//---- Splitter event: keep the minimum space above the value grid
		private void m_SplitterMain_Move(object sender, System.EventArgs e)
		{
			// Keeps at least MinExtra (150) pixels above the splitter. For example, with Top at
			// 120 the value grid shrinks by 30, which moves the splitter back to 150.
			if(m_SplitterMain.Top <= m_SplitterMain.MinExtra)
			{
				m_PanelValueGrid.Height -= m_SplitterMain.MinExtra - m_SplitterMain.Top;
			}
		}

		//---- Set Background of valuegrid panel for tooltips
		public Panel GetValueGrid
		{
			get {return m_PanelValueGrid;}
		}


		private void m_PanelValueGrid_Resize(object sender, System.EventArgs e)
		{
			// Heights above 150 are remembered, and a height below 150 snaps back to the last
			// remembered one. For example, 300 dragged to 100 returns to 300. Exactly 150 is left
			// alone. The reassignment raises Resize again, and that call simply stores the same
			// value.
			if(this.m_PanelValueGrid.Height > 150)
			{
				this.lastValueGridHeight = this.m_PanelValueGrid.Height;
			}
			else if(this.m_PanelValueGrid.Height < 150)
			{
				this.m_PanelValueGrid.Height = this.lastValueGridHeight;
			}
		}

	}
}
