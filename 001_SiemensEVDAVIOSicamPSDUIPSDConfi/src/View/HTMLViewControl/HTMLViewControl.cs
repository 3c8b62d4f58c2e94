using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.HTMLViewControl
{
	/// <summary>
	/// Shows an HTML page (the information view's short instructions), filling its parent.
	/// </summary>
	public class HTMLViewControl : BaseControl
	{
		private string m_FileName = null;

		public HTMLViewControl(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
		}

		/// <summary>The page shown: the file given last.</summary>
		public void DisplayHTMLFile(string fileName)
		{
			m_FileName = fileName;
		}
	}
}
