using System;
using System.Data;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid
{
	/// <summary>
	/// The grid of an object's attributes by category, filling the panel it is put into.
	/// </summary>
	public class PASCategoryGridView : BaseControl
	{
		private object m_MainPresentationObject = null;
		private DataTable m_DataSource = null;

		public PASCategoryGridView(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
		}

		/// <summary>The object whose attributes the grid shows.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set { m_MainPresentationObject = value; }
		}

		/// <summary>The attribute rows the grid edits; null while it edits none.</summary>
		public DataTable DataSource
		{
			get { return m_DataSource; }
		}
	}
}
