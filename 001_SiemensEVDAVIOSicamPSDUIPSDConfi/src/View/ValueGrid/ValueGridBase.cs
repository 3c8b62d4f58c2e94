using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid
{
	/// <summary>
	/// Base of the grids of an object's value rows, filling the panel they are put into.
	/// </summary>
	public class ValueGridBase : BaseControl
	{
		protected DataGridView m_Grid = null;

		public ValueGridBase(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
			m_Grid = new DataGridView();
			m_Grid.Dock = DockStyle.Fill;
			Controls.Add(m_Grid);
		}

		public void OnSelectAllRows_Click()
		{
			m_Grid.SelectAll();
		}
	}
}
