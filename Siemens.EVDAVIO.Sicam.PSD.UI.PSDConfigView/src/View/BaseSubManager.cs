using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Base of the four views (power system, topology, configuration, information): a form with a
	/// tree panel under its caption label on the left, a splitter and a working panel. Only the
	/// sub manager shown gets the manager's messages; its active control answers the bars.
	/// </summary>
	public class BaseSubManager : BaseManager
	{
		protected ILayerManagerInternal m_Manager = null;
		/// <summary>Session key the tree width is saved and restored under (set by the view).</summary>
		protected string m_XPathSessionManagement = null;
		protected Panel m_PanelTree = null;
		protected Label m_LabelTreeCtrl = null;
		protected Splitter m_Splitter = null;
		protected Panel m_PanelWorking = null;
		/// <summary>The control that has the view's focus; the first control in the tree panel at first.</summary>
		protected BaseControl m_ActiveControl = null;
		/// <summary>True when the last validation of a panel was cancelled.</summary>
		protected bool m_CancelResultOfValidating = false;
		/// <summary>Handlers of a panel's Validated, attached by the view in Register.</summary>
		protected EventHandler m_CategoryGridViewValidated = null;
		/// <summary>Handler of a panel's Validating: CategoryGrid_Validating.</summary>
		protected CancelEventHandler m_CategoryGrid_Validating = null;
		private IObjectBase m_SelectedObject = null;
		private BaseControl m_TreeControl = null;

		public BaseSubManager(IContainer components, ILayerManagerInternal manager)
		{
			m_Manager = manager;
			// No scaling by the views' designer font size (5x13, Windows' font): under Mono it made
			// the tree 320 wide when a view was first shown, which could come after its session width.
			AutoScale = false;

			m_PanelWorking = new Panel();
			m_PanelWorking.Dock = DockStyle.Fill;
			m_Splitter = new Splitter();
			m_Splitter.Dock = DockStyle.Left;
			m_Splitter.Width = 4;
			m_PanelTree = new Panel();
			m_PanelTree.Dock = DockStyle.Left;
			m_PanelTree.Width = 250;
			// the tree first in the tab order
			m_PanelTree.TabIndex = 0;
			m_PanelWorking.TabIndex = 1;
			m_LabelTreeCtrl = new Label();
			m_LabelTreeCtrl.BorderStyle = BorderStyle.FixedSingle;
			m_LabelTreeCtrl.Dock = DockStyle.Top;
			m_LabelTreeCtrl.Height = 16;
			m_LabelTreeCtrl.Click += new EventHandler(OnLabelClick);
			m_PanelTree.Controls.Add(m_LabelTreeCtrl);
			m_PanelTree.ControlAdded += new ControlEventHandler(PanelTree_ControlAdded);
			// docked in reverse order of adding: tree panel, splitter, then the working panel fills the rest
			Controls.Add(m_PanelWorking);
			Controls.Add(m_Splitter);
			Controls.Add(m_PanelTree);

			m_CategoryGrid_Validating = new CancelEventHandler(CategoryGrid_Validating);
			m_Manager.ManagerEvent += new ManagerEventHandler(Manager_ManagerEvent);
		}

		/// <summary>
		/// The object selected in the view.
		/// </summary>
		public IObjectBase SelectedObject
		{
			get { return m_SelectedObject; }
			set { m_SelectedObject = value; }
		}

		public new BaseControl ActiveControl
		{
			get { return m_ActiveControl; }
		}

		/// <summary>
		/// The view's tree: the first control put into the tree panel.
		/// </summary>
		internal BaseControl TreeControl
		{
			get { return m_TreeControl; }
		}

		/// <summary>
		/// What the menu bar and the toolbars ask: the active control.
		/// </summary>
		public IMenubarController MenubarController
		{
			get { return m_ActiveControl; }
		}

		private void Manager_ManagerEvent(object pLObject, ManagerMessageType msgType)
		{
			if (m_Manager.SubManager == this)
				OnManagerEvent(pLObject, msgType);
		}

		/// <summary>
		/// A control put into the tree panel fills the room under the caption label; the first is
		/// the view's tree and becomes the active control.
		/// </summary>
		private void PanelTree_ControlAdded(object sender, ControlEventArgs e)
		{
			e.Control.BringToFront();
			if (m_TreeControl == null)
				m_TreeControl = e.Control as BaseControl;
			if (m_ActiveControl == null)
				m_ActiveControl = e.Control as BaseControl;
		}

		/// <summary>
		/// A click on a caption label puts the focus into the control in its Tag.
		/// </summary>
		protected void OnLabelClick(object sender, EventArgs e)
		{
			Control control = ((Control)sender).Tag as Control;
			if (control != null)
				control.Focus();
		}

		protected virtual void OnManagerEvent(object pLObject, ManagerMessageType msgType)
		{
		}

		/// <summary>
		/// An attribute table edited in the view (a value of its property grid, a name in its
		/// tree) is handed on to be saved.
		/// </summary>
		protected virtual void OnControlMessage(object objectToProceed, ControlMessageType messageType)
		{
			if (messageType == ControlMessageType.SelectedIndexChanged)
				m_Manager.DoCommand(CommandType.SaveFormData, objectToProceed);
		}

		/// <summary>
		/// Called when the view is shown, before the manager's messages that fill it.
		/// </summary>
		public virtual void Register()
		{
		}

		/// <summary>
		/// Called when another view is shown.
		/// </summary>
		public virtual void Unregister()
		{
		}

		/// <summary>
		/// Writes the tree width into the session data.
		/// </summary>
		public virtual void SaveSessionData()
		{
			SessionManager.Singleton.SetSessionData(m_XPathSessionManagement, m_PanelTree.Width);
		}

		/// <summary>
		/// Sets the tree width from the session data; a missing or unreadable value leaves it.
		/// </summary>
		protected virtual void RestoreSessionData(bool bFromOriginal)
		{
			string width = SessionManager.Singleton.GetSessionDataTypeOfString(m_XPathSessionManagement);
			try
			{
				if (width != null)
					m_PanelTree.Width = Convert.ToInt32(width);
			}
			catch
			{
			}
		}

		/// <summary>
		/// A panel holding a control with an input it cannot take keeps the focus.
		/// </summary>
		protected virtual void CategoryGrid_Validating(object sender, CancelEventArgs e)
		{
			if (m_ActiveControl != null && !m_ActiveControl.IsValid)
				e.Cancel = true;
			m_CancelResultOfValidating = e.Cancel;
		}

		/// <summary>
		/// Adds the places in this view the object can be shown at.
		/// </summary>
		public virtual void GetGotToTargets(IObjectBase obj, ArrayList targetList)
		{
		}
	}
}
