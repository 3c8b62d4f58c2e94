using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The configuration program's texts: psdconfig.xml of the language folder (whose root names
	/// the language), falling back to Common.xml through the base class.
	/// </summary>
	public class ResourceManager : Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager
	{
		private static ResourceManager m_Singleton = null;

		public static ResourceManager Singleton
		{
			get
			{
				if (m_Singleton == null)
				{
					m_Singleton = new ResourceManager();
				}
				return m_Singleton;
			}
		}

		private ResourceManager() : base(Definitions.PasConfigLangFileName)
		{
		}
	}
}
