using System.Xml;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This class represents the application session object data
	/// </summary>
	public sealed class SessionManagerObjectSessionData : Siemens.EVDAVIO.Sicam.PSD.Common.SessionManager
	{
		#region private Felder	
		
		/// <summary>
		/// Created on first access. The base constructor is given the relative path
		/// "SessionManagement\ObjectSessionData.xml".
		/// </summary>
		static private SessionManagerObjectSessionData m_Singleton = null;

		#endregion 

		#region public Properties

		/// <summary>
		/// Statisch
		/// realisiert die Singleton-Eigenschaft
		/// </summary>
		/// <value>Referenz auf die einzig existierende Instanz von
		///	<classname>SessionManagerObjectSessionData</classname>.
		///</value>
		static public SessionManagerObjectSessionData Singleton
		{
			get
			{
				if (m_Singleton == null)
				{
					m_Singleton = new SessionManagerObjectSessionData();
				}
				return m_Singleton;
			}//get
		}//public SessionManagerObjectSessionData Singleton

		#endregion 

		#region Konstruktoren / Destruktoren
		/// <summary>
		/// Constructor for the Singleton "ObjectSessionData" should be private!
		/// </summary>
		private SessionManagerObjectSessionData():base(@"SessionManagement\ObjectSessionData.xml")
		{
		}//private SessionManagerObjectSessionData
		#endregion 

		#region public Funktionen
		/// <summary>
		/// resets the session objects
		/// </summary>
		public void Reset()
		{
			// Only the children of the "SessionManagement" root are removed; the root element
			// itself stays. If the root is missing, nothing changes.
			XmlNode rootNode = m_sessionManagementXml.SelectSingleNode("SessionManagement");
			if(rootNode != null)
			{
				// The first child is removed repeatedly rather than iterating the child list,
				// because removing nodes while enumerating that list would skip nodes.
				while (rootNode.HasChildNodes)
				{
					rootNode.RemoveChild(rootNode.FirstChild);
				}
			}
		}//public void Reset

		#endregion 

	}//public class SessionManagerObjectSessionData
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
