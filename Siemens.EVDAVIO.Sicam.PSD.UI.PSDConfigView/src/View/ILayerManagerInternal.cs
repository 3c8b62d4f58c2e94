using System;
using System.Drawing;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// The view's manager as the bars, the sub managers and the dialogs see it.
	/// </summary>
	public interface ILayerManagerInternal : ILayerManager
	{
		/// <summary>The bar manager of the main window.</summary>
		MainFrameBarManager MainFrameBarMgr { get; }

		/// <summary>Raised for every message to the bars and the sub managers.</summary>
		event ManagerEventHandler ManagerEvent;

		/// <summary>The sub manager shown.</summary>
		BaseSubManager SubManager { get; }

		/// <summary>The root of the presentation objects.</summary>
		object LoadedDatabase { get; }

		PrinterSettings PrintSettings { get; }

		Icon AppIcon { get; }

		void DoCommand(BaseManager.CommandType command, object obj);
	}
}
