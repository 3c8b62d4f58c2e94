using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree
{
	/// <summary>
	/// The tree of the topology (substations with their busbars and feeders).
	/// </summary>
	public class TopologyTree : BaseTree
	{
		public TopologyTree(Control parent, ILayerManagerInternal manager)
			: base(parent, manager)
		{
		}
	}
}
