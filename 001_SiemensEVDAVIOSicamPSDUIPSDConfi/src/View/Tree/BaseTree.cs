using System;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree
{
	/// <summary>
	/// Base of the views' trees of presentation objects: a tree view filling the control, each
	/// node's Tag the object it shows.
	/// </summary>
	public class BaseTree : BaseControl
	{
		protected ILayerManagerInternal m_Manager = null;
		protected TreeView m_TreeView = null;
		private object m_MainPresentationObject = null;
		private IObjectBase m_SelectedPresentationObject = null;
		private object m_Object4Cut = null;
		private bool m_ValidationCanceled = false;

		public BaseTree(Control parent, ILayerManagerInternal manager)
			: base(parent)
		{
			m_Manager = manager;
			m_TreeView = new TreeView();
			m_TreeView.Dock = DockStyle.Fill;
			m_TreeView.HideSelection = false;
			Controls.Add(m_TreeView);
		}

		public override BaseControlType ControlType
		{
			get { return BaseControlType.DataBaseTreeView; }
		}

		/// <summary>The object whose part of the presentation objects the tree shows.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set { m_MainPresentationObject = value; }
		}

		public IObjectBase SelectedPresentationObject
		{
			get { return m_SelectedPresentationObject; }
			set { m_SelectedPresentationObject = value; }
		}

		/// <summary>The object the tree has selected, which the view takes when the tree gets the focus.</summary>
		public IObjectBase PraeSelectedObject
		{
			get { return m_SelectedPresentationObject; }
		}

		/// <summary>True while the property grid refuses to let the focus go.</summary>
		public bool ValidationCanceled
		{
			get { return m_ValidationCanceled; }
			set { m_ValidationCanceled = value; }
		}

		/// <summary>The object marked as cut, null for none.</summary>
		public void SetObject4Cut(object objectForCut)
		{
			m_Object4Cut = objectForCut;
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
			return Contains(m_TreeView.Nodes, obj);
		}

		private static bool Contains(TreeNodeCollection nodes, IObjectBase obj)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == obj || Contains(node.Nodes, obj))
					return true;
			}
			return false;
		}
	}
}
