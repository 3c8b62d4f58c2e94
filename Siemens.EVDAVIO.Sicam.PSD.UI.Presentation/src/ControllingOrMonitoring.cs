namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// to rund in fuction Values with ControllingOrMonitoring Values
	/// </summary>
	public enum ControllingOrMonitoring : int
	{
		/// <summary>
		/// Controlling Values 0
		/// </summary>
		Controlling = 0,
		/// <summary>
		/// Monitoring Values 1
		/// </summary>
		Monitoring = 1,
		/// <summary>
		/// All Values
		/// </summary>
		Allvalues = 2
	}
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
