using System;
using System.Xml;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This class represents the given types by parameter value
	/// </summary>
	public class ResourceManager : Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager
	{
		#region private Felder	
		
		/// <summary>
		/// Created on first access. The base constructor loads "Presentation.xml".
		/// </summary>
		static private Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager m_Singleton = null;

		#endregion 

		#region public Properties

		/// <summary>
		/// Statisch
		/// realisiert die Singleton-Eigenschaft
		/// </summary>
		/// <value>Referenz auf die einzig existierende Instanz von
		///	<classname>ResourceManager</classname>.
		///</value>
		static public Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager Singleton
		{
			get
			{
				if (m_Singleton == null)
				{
					m_Singleton = new Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager();
				}
				return m_Singleton;
			}//get
		}//public Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager Singleton

		#endregion 

		#region Konstruktoren / Destruktoren
		/// <summary>
		/// Constructor for the Singleton "Presentation" should be private!
		/// </summary>
		private ResourceManager():base("Presentation.xml")
		{
		}//private ResourceManager

		#endregion 

		#region public static Methoden
		/// <summary>
		/// ModulTest ResourceManager
		/// </summary>
		static public bool ModulTest()
		{
			// declare persistent Variable
			Siemens.EVDAVIO.Sicam.PSD.Common.PrintManager PRINT = Siemens.EVDAVIO.Sicam.PSD.Common.PrintManager.Singleton;
			PRINT.AddHeading(1,"Presentation.ResourceManager.ModulTest()"); 

			PRINT.AddHeading(2,"Create ResourceManager and open Xml-File");

			// Only creation of the singleton is checked here. Any exception from loading the file
			// makes the test return false.
			try
			{
				// create Singleton of class ResourceManager
				Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager res = Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ResourceManager.Singleton;
			}
			catch(Exception except)
			{
				PRINT.AddError("Unexpected Exception: " + except.ToString());
				return false;
			}
			PRINT.AddParameter("Presentation.ResourceManager.Singleton", "Created");

			PRINT.AddHeading(2,"Get TypeName for any ObjectType");

			// The type name lookups named in the heading are not tested here. The printed text
			// refers them to the MainFactory check.
			PRINT.AddText("Die Prüfung erfolgt im Rahmen der Mainfactory"); 
 
			// nothing failed return true
			return true;
		}//public static ModulTest
		#endregion 
	}//public class ResourceManager
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
