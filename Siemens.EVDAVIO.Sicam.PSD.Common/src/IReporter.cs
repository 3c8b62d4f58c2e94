using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	#region header
	/**
	 * <summary>
	 * Item     : Definition of the IReporter interface
	 * </summary>
     * 
     * <seealso cref="ReportHandler(object sender, ReportType type, string text)">
     * 
     * </seealso>
     * 
	 */
	#endregion header
	
	#region Coding


	public interface IReporter
	{
		#region Interface

		/// <summary>
		/// Trace and Report presumably raise these events; Show makes the output visible.
		/// </summary>
		event ReportHandler				TraceEvent;
		event ReportHandler				ReportEvent;
		/// <summary>
		/// Both methods take the same arguments as ReportHandler, so they can be forwarded to the
		/// events unchanged.
		/// </summary>
		void Trace(object sender, ReportType type, string text);
		void Report(object sender, ReportType type, string text);
		void Show();
		#endregion Interface
	}
	#endregion Coding
}
