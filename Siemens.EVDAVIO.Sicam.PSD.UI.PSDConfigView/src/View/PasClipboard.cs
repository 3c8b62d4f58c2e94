using System;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// The object cut or copied in a tree, for a later paste; null after a cut or copy of rows.
	/// </summary>
	public class PasClipboard
	{
		public static IObjectBase ClipboardObject = null;
	}
}
