using System;
using System.Collections;
using System.Drawing;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation {
	/// <summary>
	/// presentation object for Project
	/// </summary>
	public class ProjectObject : ObjectBase {
		private static Hashtable s_TranslationTable;

		/// <summary>
		/// Static cache of the per-class settings for ProjectObject, keyed by full XPath and shared
		/// by all instances.
		/// </summary>
		private static Hashtable s_ClassSessionData = new Hashtable();

		public override Hashtable ClassSessionData(string XPathComponent) {
			// build the real path
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// For example, the component "ConfigurationTree" gives the key
			// "//SessionManagement/ProjectObject/ConfigurationTree".
			sb.AppendFormat("{0}/{1}/{2}", "//SessionManagement", this.GetType().Name, XPathComponent);
			string XPath = sb.ToString();

			// The bag is loaded on first request and the same instance is reused, so changes made
			// to it are saved by SaveClassSessionData.
			if (s_ClassSessionData[XPath] == null)
				s_ClassSessionData[XPath] = FillClassSessionData(XPath);

			return (Hashtable)s_ClassSessionData[XPath];
		}

		private static Hashtable s_ClassSessionTableData = new Hashtable();

		public override System.Data.DataTable ClassSessionTableData(string XPathKey) {
			// The table is loaded and has '.' rewritten to '$' only once per key. Later calls
			// return the cached table, including any changes made to it.
			System.Data.DataTable ret = (System.Data.DataTable)s_ClassSessionTableData[XPathKey];
			if (ret == null) {
				ret = GetSessionManager().GetSessionDataTypeOfDataTable(XPathKey);
				foreach (System.Data.DataRow dr in ret.Rows) {
					dr[0] = ((string)dr[0]).Replace('.', '$');
				}
				// replacement was required since column names in SICAM ITEMSCHNITTNAME used a '.'
				// which was replaced by the session manager with '&#x2E;' and that '#' was replaced
				// by system.net.vb with '&23;'  -> preventing the use of 'x' as an index
				// This also added extra characters to column headers in the database dialog.
				s_ClassSessionTableData[XPathKey] = ret;
			}
			return ret;
		}

		/// <summary>
		/// Persists session data of static bag.
		/// </summary>
		/// <param name="sessionManager">The session manager to store the data to</param>
		public static void SaveClassSessionData(SessionManager sessionManager) {
			// Writes back every bag that is not null, whether or not it was changed.
			foreach (string key in s_ClassSessionData.Keys) {
				Hashtable val = (Hashtable)s_ClassSessionData[key];
				if (val != null)
					sessionManager.SetSessionData(key, val);
			}
		}

		#region Translation / Help
		protected override Hashtable TranslationTable {
			get {
				// Created lazily on first access and shared by all ProjectObject instances.
				if (s_TranslationTable == null) {
					s_TranslationTable = FillTranslationFromBusinessToView();
				}
				return s_TranslationTable;
			}
		}

		/// <summary>
		/// Fills the column title and tool tip / info text
		/// </summary>
		private static Hashtable s_HelpTable;
		protected override Hashtable HelpTable {
			get {
				if (s_HelpTable == null) {
					s_HelpTable = FillHelpTable();
				}
				return s_HelpTable;
			}
		}
		#endregion
		#region custom implementation of interface
		public static string TypeName_static {
			get {
				string sKeyPath = "##/Resources/ProjectObject/TypeName";
				ResourceManager rm = ResourceManager.Singleton;
				return rm.GetText(sKeyPath);
			}
		}
		public static Icon Icon_static(int p_Width, int p_Height) {
			// The icon file name differs from the class name.
			return ResourceManager.GetIcon("Project.ico", p_Width, p_Height);
		}

		/// <summary>
		/// Get the objects type as displayed in the UI
		/// </summary>
		public override string TypeName {
			get {
				return ProjectObject.TypeName_static;
			}
		}
		/// <summary>
		/// Get the icon with the specified size.
		/// If no icon with the specified size reuturn the icon which is near.
		/// </summary>
		/// <param name="p_Width">width for the icon</param>
		/// <param name="p_Height">height for the icon</param>
		/// <returns>icon for the object</returns>
		public override Icon Icon(int p_Width, int p_Height) {
			return ProjectObject.Icon_static(p_Width, p_Height);
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the ProjectObject type
		/// </summary>
		/// <param name="p_iBusinessObject">reference to appropriate business object</param>
		public ProjectObject(Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_iBusinessObject)
			: base(p_iBusinessObject) {
		}

		#region TestAllPS (used for ProduktTest)
		/// <summary>
		/// Checks the type name and both icon sizes. Each check records its own error and clears
		/// allRight without stopping the ones after it.
		/// </summary>
		public static bool ModulTest() {
			PrintManager printer = PrintManager.Singleton; // alias

			printer.AddHeading(1, "Presentation.ProjectObject.ModulTest()");
			bool allRight = true;

			printer.AddHeading(2, "Get TypeName for ProjectObject");
			try {
				printer.AddParameter("TypeName = ", TypeName_static);
			}
			catch {
				printer.AddError("TypeName not found!");
				allRight = false;
			}

			printer.AddHeading(2, "Get Icon for ProjectObject");
			try {
				Icon iconS = Icon_static(16, 16);			// 16*16
				printer.AddParameter("Icon (16*16) = ", iconS.Size.ToString());
			}
			catch {
				printer.AddError("Icon (16*16) not found!");
				allRight = false;
			}
			try {
				Icon iconM = Icon_static(32, 32);		// 32*32
				printer.AddParameter("Icon (32*32) = ", iconM.Size.ToString());
			}
			catch {
				printer.AddError("Icon (32*32) not found!");
				allRight = false;
			}
			return allRight;
		}

		/// <summary>
		/// Product test the object.
		/// </summary>
		/// <returns>true if test was ok otherwise false</returns>
		public override bool ObjectTest() {
			PrintManager printer = PrintManager.Singleton; // alias
			printer.AddHeading(3, "Presentation.ProjectObject.ObjectTest()");

			printer.AddText("nothing to do");
			return true;
		}
		#endregion
	}
}
