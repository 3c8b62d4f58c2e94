using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.Tree
{
	/// <summary>
	/// The tree of the power system (networks with their lines).
	/// </summary>
	public class PowerSystemTree : BaseTree
	{
		public PowerSystemTree(Control parent, ILayerManagerInternal manager)
			: base(parent, manager)
		{
		}

		/// <summary>
		/// The message its view listens for when the tree gets the focus or the user selects in it.
		/// </summary>
		protected override ControlMessageType FocusMessage
		{
			get { return ControlMessageType.GotFocus; }
		}
	}
}
