using System;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Value rows dragged onto an object: the object dropped on and the rows' value ids.
	/// </summary>
	public class DragDropValuesObject
	{
		public IObjectBase PLOTarget;
		public object ArValueID;
	}
}
