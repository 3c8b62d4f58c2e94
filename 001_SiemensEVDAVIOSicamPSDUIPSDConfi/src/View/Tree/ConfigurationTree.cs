using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree
{
	/// <summary>
	/// The tree of the configuration (stations with their devices, devices without a substation).
	/// </summary>
	public class ConfigurationTree : BaseTree
	{
		public ConfigurationTree(Control parent, ILayerManagerInternal manager)
			: base(parent, manager)
		{
		}

		/// <summary>Puts back the context menu of the selected object; the tree has none yet.</summary>
		public void ResetContextMenu()
		{
		}
	}
}
