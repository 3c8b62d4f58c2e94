namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This interface describes the members of an object with unique device id
	/// </summary>
	public interface IObjectDevice
	{
		#region Properties

		#region device properties

		/// <summary>
		/// get the information if a the device has the master device id
		/// </summary>
		bool IsMaster { get; }
        
		#endregion

		#endregion
	}//interface IObjectDevice
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
