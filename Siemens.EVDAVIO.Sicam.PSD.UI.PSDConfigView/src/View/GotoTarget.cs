using System;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// A place an object can be shown at: a sub manager, its control and the object there.
	/// </summary>
	public class GotoTarget
	{
		public readonly BaseSubManager SubManager;
		public readonly BaseControl Control;
		public readonly IObjectBase Target;
		public readonly int Index;

		public GotoTarget(BaseSubManager subManager, BaseControl control, IObjectBase target, int index)
		{
			SubManager = subManager;
			Control = control;
			Target = target;
			Index = index;
		}
	}
}
