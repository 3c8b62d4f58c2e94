namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/** @brief		RegistryKeys
	  */
	public class RegistryKeys
	{
		/// System wide registry mainpath which points to the installed SICAM PAS path
		public const string		RegistryKey_SICAMPAS_Paths		= @"Software\Siemens\SICAM PAS\Paths";
		/// System wide registry path entry defining a new path
		public const string		RegistryKey_SICAMPAS			= @"Software\Siemens\SICAM PAS";
		/// <summary>
		/// Registry path of the RecPro settings, read together with the RecProApplicationDir entry.
		/// </summary>
		public const string		RegistryKey_SICAMPAS_RecPro		= @"Software\Siemens\SICAM Common\RecPro";
		
		/// System wide registry entry which points to the installed Tmp directory
		public const string		RegistryEntryName_TempDir		= "TEMP_DIR";
		/// System wide registry entry which points to the installed TopologyDB directory
		public const string		RegistryEntryName_DBDir			= "DB_DIR";
		/// System wide registry entry which points to the installed RecPro directory
		public const string		RegistryEntryName_ApplDir		= "RecProApplicationDir";
		/// System wide registry entry which points to the installed SICAM PAS path
		public const string		RegistryEntryName_Path			= "Path";

		/** @brief		Private constructor to prevent instance creation.
		  */
		private RegistryKeys() {}
	}
}
