using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree
{
	/// <summary>
	/// Base of the views' trees of presentation objects: a tree view filling the control, each
	/// node's Tag the object it shows. A tree shows the objects whose class session data names it
	/// (//SessionManagement/&lt;class&gt;/&lt;tree class&gt;/Show), as the presentation layer prints
	/// it, with the name, icon and type name the object gives, and follows the objects'
	/// notifications (renamed, children changed, deleted).
	/// </summary>
	public class BaseTree : BaseControl
	{
		protected ILayerManagerInternal m_Manager = null;
		protected TreeView m_TreeView = null;
		private object m_MainPresentationObject = null;
		private bool m_ValidationCanceled = false;
		/// <summary>The node of each object shown.</summary>
		private Hashtable m_Nodes = new Hashtable();
		private TreeNode m_NodeCut = null;
		/// <summary>True while the tree selects a node itself; the selection is not reported then.</summary>
		private bool m_Selecting = false;
		private ContextMenuStrip m_ContextMenu = new ContextMenuStrip();

		public BaseTree(Control parent, ILayerManagerInternal manager)
			: base(parent)
		{
			m_Manager = manager;
			m_TreeView = new TreeView();
			m_TreeView.Dock = DockStyle.Fill;
			m_TreeView.HideSelection = false;
			m_TreeView.ShowNodeToolTips = true;
			m_TreeView.ImageList = new ImageList();
			m_TreeView.ContextMenuStrip = m_ContextMenu;
			m_TreeView.BeforeSelect += new TreeViewCancelEventHandler(TreeView_BeforeSelect);
			m_TreeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
			m_TreeView.AfterLabelEdit += new NodeLabelEditEventHandler(TreeView_AfterLabelEdit);
			m_TreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseClick);
			Controls.Add(m_TreeView);

			AddMenuItem("Cut", BaseManager.CommandType.Cut, MenuActions.Cut);
			AddMenuItem("Copy", BaseManager.CommandType.Copy, MenuActions.Copy);
			AddMenuItem("Paste", BaseManager.CommandType.Paste, MenuActions.Paste);
			AddMenuItem("Delete", BaseManager.CommandType.Delete, MenuActions.Delete);
			AddMenuItem("Rename", BaseManager.CommandType.Rename, MenuActions.Rename);
			m_ContextMenu.Opening += delegate { ResetContextMenu(); };
		}

		public override BaseControlType ControlType
		{
			get { return BaseControlType.DataBaseTreeView; }
		}

		/// <summary>
		/// The root of the objects; the tree shows its part of them.
		/// </summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set
			{
				foreach (TreeNode node in new ArrayList(m_TreeView.Nodes))
					RemoveNode(node);
				m_MainPresentationObject = value;
				if (value != null)
					AddNodes(m_TreeView.Nodes, (IObjectBase)value, false);
				foreach (TreeNode node in m_TreeView.Nodes)
					node.Expand();
			}
		}

		/// <summary>
		/// Selects the object's node, without reporting it back to the view.
		/// </summary>
		public IObjectBase SelectedPresentationObject
		{
			get { return PraeSelectedObject; }
			set
			{
				TreeNode node = value == null ? null : (TreeNode)m_Nodes[value];
				if (node != null && node != m_TreeView.SelectedNode)
				{
					m_Selecting = true;
					m_TreeView.SelectedNode = node;
					m_Selecting = false;
					node.EnsureVisible();
				}
			}
		}

		/// <summary>The object the tree has selected, which the view takes when the tree gets the focus.</summary>
		public IObjectBase PraeSelectedObject
		{
			get { return m_TreeView.SelectedNode == null ? null : (IObjectBase)m_TreeView.SelectedNode.Tag; }
		}

		/// <summary>True while the property grid refuses to let the focus go: the selection stays.</summary>
		public bool ValidationCanceled
		{
			get { return m_ValidationCanceled; }
			set { m_ValidationCanceled = value; }
		}

		protected override object FocusObject
		{
			get { return PraeSelectedObject; }
		}

		/// <summary>
		/// What can be done with the selected object: its operations, paste when the clipboard's
		/// object may be one of its children, and printing the tree.
		/// </summary>
		public override MenuActions PossibleMenuActions
		{
			get
			{
				IObjectBase obj = PraeSelectedObject;
				if (obj == null)
					return MenuActions.None;
				ObjectOperations operations = (ObjectOperations)obj.PossibleOperations;
				MenuActions actions = MenuActions.Print;
				if ((operations & ObjectOperations.Copy) != 0)
					actions |= MenuActions.Copy;
				if ((operations & ObjectOperations.Move) != 0)
					actions |= MenuActions.Cut;
				if ((operations & ObjectOperations.Delete) != 0)
					actions |= MenuActions.Delete;
				if ((operations & ObjectOperations.Rename) != 0)
					actions |= MenuActions.Rename;
				if (PasClipboard.ClipboardObject != null && Array.IndexOf(obj.PossibleChildTypes, PasClipboard.ClipboardObject.GetType()) >= 0)
					actions |= MenuActions.Paste;
				return actions;
			}
		}

		/// <summary>
		/// Marks the node of the object cut (greyed); null clears the mark.
		/// </summary>
		public void SetObject4Cut(object objectForCut)
		{
			if (m_NodeCut != null)
				m_NodeCut.ForeColor = Color.Empty;
			m_NodeCut = objectForCut == null ? null : (TreeNode)m_Nodes[objectForCut];
			if (m_NodeCut != null)
				m_NodeCut.ForeColor = SystemColors.GrayText;
		}

		/// <summary>Starts editing the selected node's text.</summary>
		public void StartEditLabel()
		{
			if (m_TreeView.SelectedNode != null)
			{
				m_TreeView.LabelEdit = true;
				m_TreeView.SelectedNode.BeginEdit();
			}
		}

		public void SelectTree()
		{
			m_TreeView.Select();
		}

		/// <summary>True when a node of the tree shows the object.</summary>
		public bool Contains(IObjectBase obj)
		{
			return m_Nodes.Contains(obj);
		}

		/// <summary>
		/// Enables the items of the context menu by what can be done with the selected object.
		/// </summary>
		public void ResetContextMenu()
		{
			MenuActions actions = PossibleMenuActions;
			foreach (ToolStripItem item in m_ContextMenu.Items)
				item.Enabled = (actions & (MenuActions)item.Tag) != 0;
		}

		/// <summary>
		/// Prints the tree (the objects this tree shows).
		/// </summary>
		public override void Print(PrinterSettings printerSettings)
		{
			((IObjectTree)m_MainPresentationObject).PrintTree(printerSettings, GetType().Name);
		}

		/// <summary>
		/// Shows the help of the selected object.
		/// </summary>
		public override void HelpContext()
		{
			if (PraeSelectedObject != null)
				HelpManager.ShowHelp(this, PraeSelectedObject.HelpKey);
		}

		/// <summary>
		/// An item of the context menu giving the menu bar's command (text from the menu bar's).
		/// </summary>
		private void AddMenuItem(string name, BaseManager.CommandType command, MenuActions action)
		{
			ToolStripItem item = m_ContextMenu.Items.Add(BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/" + name));
			item.Tag = action;
			item.Click += delegate { m_Manager.DoCommand(command, null); };
		}

		/// <summary>
		/// True when the tree shows objects of the object's class.
		/// </summary>
		private bool Shows(IObjectBase obj)
		{
			Hashtable sessionData = obj.ClassSessionData(GetType().Name);
			return sessionData != null && sessionData["Show"] is bool && (bool)sessionData["Show"];
		}

		/// <summary>
		/// Adds the node of the object, when the tree shows it, with the nodes of its children. Below
		/// a node an object the tree does not show ends the branch; above the first nodes the tree
		/// looks on in the children.
		/// </summary>
		private void AddNodes(TreeNodeCollection nodes, IObjectBase obj, bool belowNode)
		{
			ObjectBaseCollection children = obj.Children;
			if (!Shows(obj))
			{
				if (!belowNode)
				{
					for (int i = 0; i < children.Count; i++)
						AddNodes(nodes, children[i], false);
				}
				return;
			}

			string imageKey = obj.GetType().Name;
			if (!m_TreeView.ImageList.Images.ContainsKey(imageKey))
			{
				Icon icon = obj.GetIconOf(obj.GetType(), 16, 16);
				if (icon != null)
					m_TreeView.ImageList.Images.Add(imageKey, icon);
			}
			TreeNode node = new TreeNode(obj.Name);
			node.Tag = obj;
			node.ToolTipText = obj.GetTypeNameOf(obj.GetType());
			node.ImageKey = imageKey;
			node.SelectedImageKey = imageKey;
			nodes.Add(node);
			m_Nodes[obj] = node;
			obj.NotificationNameModified.Add(new NotificationHandler(OnNameModified));
			obj.NotificationChildrenModified.Add(new NotificationHandler(OnChildrenModified));
			obj.NotificationObjectDeleted.Add(new NotificationHandler(OnObjectDeleted));

			for (int i = 0; i < children.Count; i++)
				AddNodes(node.Nodes, children[i], true);
		}

		/// <summary>
		/// Removes the node with those below it and stops following their objects.
		/// </summary>
		private void RemoveNode(TreeNode node)
		{
			foreach (TreeNode child in new ArrayList(node.Nodes))
				RemoveNode(child);
			IObjectBase obj = (IObjectBase)node.Tag;
			obj.NotificationNameModified.Remove(new NotificationHandler(OnNameModified));
			obj.NotificationChildrenModified.Remove(new NotificationHandler(OnChildrenModified));
			obj.NotificationObjectDeleted.Remove(new NotificationHandler(OnObjectDeleted));
			m_Nodes.Remove(obj);
			if (node == m_NodeCut)
				m_NodeCut = null;
			node.Remove();
		}

		private void OnNameModified(object sender, NotificationEventArgs e)
		{
			TreeNode node = (TreeNode)m_Nodes[sender];
			if (node != null)
				node.Text = ((IObjectBase)sender).Name;
		}

		/// <summary>
		/// Removes the nodes of the children gone and adds those of the new ones.
		/// </summary>
		private void OnChildrenModified(object sender, NotificationEventArgs e)
		{
			TreeNode node = (TreeNode)m_Nodes[sender];
			if (node == null)
				return;
			ObjectBaseCollection children = ((IObjectBase)sender).Children;
			ArrayList current = new ArrayList();
			for (int i = 0; i < children.Count; i++)
				current.Add(children[i]);
			foreach (TreeNode child in new ArrayList(node.Nodes))
			{
				if (!current.Contains(child.Tag))
					RemoveNode(child);
			}
			foreach (IObjectBase child in current)
			{
				if (!m_Nodes.Contains(child))
					AddNodes(node.Nodes, child, true);
			}
		}

		private void OnObjectDeleted(object sender, NotificationEventArgs e)
		{
			TreeNode node = (TreeNode)m_Nodes[sender];
			if (node != null)
				RemoveNode(node);
		}

		private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (m_ValidationCanceled && !m_Selecting)
				e.Cancel = true;
		}

		/// <summary>
		/// A selection of the user is reported to the view.
		/// </summary>
		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (!m_Selecting)
				SendControlMessage(PraeSelectedObject, FocusMessage);
		}

		/// <summary>
		/// A right click selects the node before its context menu opens.
		/// </summary>
		private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				m_TreeView.SelectedNode = e.Node;
		}

		/// <summary>
		/// A new name is handed on to be saved, in a copy of the object's attributes
		/// (SelectedIndexChanged, as the property grid hands on an edit). The node keeps showing its
		/// object's name: a saved name shows through its NameModified notification.
		/// </summary>
		private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			e.CancelEdit = true;
			m_TreeView.LabelEdit = false;
			if (e.Label == null)
				return;
			IObjectBase obj = (IObjectBase)e.Node.Tag;
			AttributeTable attributes = new AttributeTable(((IObjectProperties)obj).Data.Copy());
			attributes.SetValue(obj.NameAttributeKey, "attributeValueText", e.Label);
			SendControlMessage(attributes, ControlMessageType.SelectedIndexChanged);
		}
	}
}
