/*
 * Gives the agent one lazily created, shared resource manager backed by TeflAgent.xml. The private
 * constructor forces all access through Singleton.
 */
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	public class ResourceManager : Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager
	{
		#region singleton 
		private static ResourceManager m_Singleton = null;
		public static ResourceManager Singleton
		{ 
			get 
			{ 
				if(m_Singleton == null)
				{
					m_Singleton = new ResourceManager();
				}
				return m_Singleton;
			}
		}
		#endregion singleton 
		private ResourceManager() : base("TeflAgent.xml")
		{
		}
	}
}
