using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// The bar manager of the main window, which all bars of the program share.
	/// </summary>
	public class CustomMainFrameBarManager : MainFrameBarManager
	{
		public CustomMainFrameBarManager(IContainer container, Form form)
			: base(container, form)
		{
		}
	}
}
