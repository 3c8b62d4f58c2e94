using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Base of the menu bar and the toolbars: what each bar is built with and its handler of the
	/// manager's messages.
	/// </summary>
	public abstract class BaseBar
	{
		protected IContainer m_Components = null;
		protected Form m_ParentForm = null;
		protected ILayerManagerInternal m_Manager = null;
		protected CustomMainFrameBarManager m_mainFrameBarManager = null;
		protected ImageList m_ImageList = null;

		public BaseBar()
		{
		}

		protected abstract void OnManagerEvent(object pLObject, ManagerMessageType msgType);
	}
}
