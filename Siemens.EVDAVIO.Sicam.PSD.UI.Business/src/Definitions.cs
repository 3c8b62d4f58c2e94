namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/** @brief		Definitions for the UI.Business project.
	 *	@details	This class contains all necessary definitions for
	 *				project wide settings or usage.
	 */
	public class Definitions
	{
		/// Global working number format info
		public static System.Globalization.NumberFormatInfo NumberFormatInfo;
		/// Current number format info
		public static System.Globalization.NumberFormatInfo CurrentNumberFormatInfo;
		
		/** @brief		Private constructor to prevent instance creation.
		  */
		private Definitions() {}

		/// <summary>
		/// The static constructor runs once, before either field is first accessed.
		/// </summary>
		static Definitions()
		{
			// Initial global numberformatting info.
			NumberFormatInfo				= new System.Globalization.NumberFormatInfo();
			// CurrentInfo captures the culture of the thread that first touches this class and
			// does not follow later culture changes.
			CurrentNumberFormatInfo			= System.Globalization.NumberFormatInfo.CurrentInfo;
		}
	}
}
