using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This interface describes the specific properties represents the data object.
	/// </summary>
	public interface IObjectProperties : IObjectBase
	{
		#region Properties
		/// <summary>
		/// The tabular data of the object as shown in the property view.
		/// </summary>
		DataTable Data { get; }
		#endregion

		#region public methods
		/// <summary>
		/// Print members of the selected object  
		/// </summary>
		void PrintProperties(PrinterSettings printerSettings);
		#endregion
	}//public interface IObjectProperties
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
