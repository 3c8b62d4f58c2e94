using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// describes the members of an value object
	/// </summary>
	public interface IObjectValues : IObjectBase
	{

		#region public methods
		/// <summary>
		/// read the copy value datatable from Datasource
		/// </summary>
		/// <param name="ValueTypes">the type of values</param>
		ObjectDataContainer Values(ControllingOrMonitoring ValueTypes);

		/// <summary>
		/// read the viewColumnLayout value datatable
		/// </summary>
		ObjectDataContainer Layout(ControllingOrMonitoring ValueTypes, string ViewControlType);

		/// <summary>
		/// print the tab control value lables with the service layer
		/// </summary>
		/// <param name="ValueTypes">the type of values</param>
		/// <param name="tabViewData">the layout for the special gui type</param>
		void Print(ControllingOrMonitoring ValueTypes, System.Data.DataTable tabViewData, PrinterSettings printerSettings);
		#endregion

		#region notification

		/// <summary>
		/// One notification per value group. Controlling and Monitoring match the
		/// ControllingOrMonitoring values passed to Values and Layout. Topology and power-system
		/// values have no enum member here.
		/// </summary>
		NotificationBase NotificationControllingValuesModified {get;}
		
		NotificationBase NotificationMonitoringValuesModified {get;}

		NotificationBase NotificationTopologyValuesModified {get;}

		NotificationBase NotificationPowerSystemValuesModified {get;}

		#endregion

	}//public interface IObjectValues
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
