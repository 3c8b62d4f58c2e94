using System;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View.ValueGrid;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.TopologyValueGridControl
{
	/// <summary>
	/// The grid of a line's value rows (its sections) in the power-system view: the object's
	/// values and their layout for the value grid as the presentation layer gives them, shown
	/// again when the object's attributes or values change.
	/// </summary>
	public class TopologyValueGridControl : ValueGridBase
	{
		private const string ViewControlType = "ValueGrid";

		protected ILayerManagerInternal m_Manager = null;
		private IObjectValues m_MainPresentationObject = null;

		public TopologyValueGridControl(Control parent, ILayerManagerInternal manager)
			: base(parent)
		{
			m_Manager = manager;
		}

		/// <summary>The object whose value rows the grid shows.</summary>
		public object MainPresentationObject
		{
			get { return m_MainPresentationObject; }
			set
			{
				if (m_MainPresentationObject != null)
				{
					m_MainPresentationObject.NotificationAttributesModified.Remove(new NotificationHandler(OnValuesModified));
					m_MainPresentationObject.NotificationTopologyValuesModified.Remove(new NotificationHandler(OnValuesModified));
				}
				m_MainPresentationObject = (IObjectValues)value;
				if (m_MainPresentationObject != null)
				{
					m_MainPresentationObject.NotificationAttributesModified.Add(new NotificationHandler(OnValuesModified));
					m_MainPresentationObject.NotificationTopologyValuesModified.Add(new NotificationHandler(OnValuesModified));
				}
				OnValuesModified(this, null);
			}
		}

		protected override object FocusObject
		{
			get { return m_MainPresentationObject; }
		}

		/// <summary>
		/// Prints the values as shown.
		/// </summary>
		public override void Print(PrinterSettings printerSettings)
		{
			if (m_MainPresentationObject != null && m_Grid != null)
				m_MainPresentationObject.Print(ControllingOrMonitoring.Allvalues, ShownValues(), printerSettings);
		}

		/// <summary>
		/// Shows the help of the object.
		/// </summary>
		public override void HelpContext()
		{
			if (m_MainPresentationObject != null)
				HelpManager.ShowHelp(this, m_MainPresentationObject.HelpKey);
		}

		// The row commands of the menu and the function toolbar; the grid shows the rows, it does
		// not change them.
		public void OnDelete_Click() { }
		public void OnCopy_Click() { }
		public void OnDuplicate_Click() { }
		public void OnPaste_Click() { }
		public void OnCut_Click() { }

		/// <summary>
		/// Shows the object's values by their layout (the layout first: it translates the lists).
		/// </summary>
		private void OnValuesModified(object sender, NotificationEventArgs e)
		{
			if (m_MainPresentationObject == null)
			{
				ShowValues(null, null);
				return;
			}
			ObjectDataContainer layout = m_MainPresentationObject.Layout(ControllingOrMonitoring.Allvalues, ViewControlType);
			ShowValues(m_MainPresentationObject.Values(ControllingOrMonitoring.Allvalues), layout);
		}
	}
}
