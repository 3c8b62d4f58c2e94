using System;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl
{
	/// <summary>
	/// The grid of a line's value rows (its sections) in the power-system view.
	/// </summary>
	public class TopologyValueGridControl : ValueGridBase
	{
		protected ILayerManagerInternal m_Manager = null;
		private object m_MainPresentationObject = null;

		public TopologyValueGridControl(Control parent, ILayerManagerInternal manager)
			: base(parent)
		{
			m_Manager = manager;
		}

		/// <summary>The object whose value rows the grid shows.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set { m_MainPresentationObject = value; }
		}

		// The row commands of the menu and the function toolbar; the grid holds no rows yet.
		public void OnDelete_Click() { }
		public void OnCopy_Click() { }
		public void OnDuplicate_Click() { }
		public void OnPaste_Click() { }
		public void OnCut_Click() { }
	}
}
