using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View
{
	/// <summary>
	/// Base of the program's main window, the container of the bars and the views.
	/// </summary>
	public class BaseForm : Form
	{
		/// <summary>
		/// The base form type a bar manager is told its form has.
		/// </summary>
		public const string CONTAINER_STRING = "Siemens.EVDAVIO.Sicam.PSD.UI.View.BaseForm";
	}
}
