/*
 * Caches per-class session data and translation and help tables in static hashtables that every
 * instance of the class shares, and prints project documentation by walking the object's child
 * tree. ClassSessionData loads a settings bag once per XPath through FillClassSessionData.
 * SaveClassSessionData later writes every cached non-null bag back through a SessionManager. Each
 * public print entry point resets the PrintManager singleton and sets headers, footers and a title
 * page. It then hands off to an overload that picks the top-level children, which descends with
 * RekurseTree or RekursePSDTree. Finally the output goes to a file or printer and the singleton is
 * reset again.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Diagnostics;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;



namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation {
	public class DataBaseDummy : ObjectBase {
		/// <summary>
		/// Filled lazily by the TranslationTable getter on first read and then reused by every
		/// instance.
		/// </summary>
		private static Hashtable s_TranslationTable;

		/// <summary>
		/// Maps a full session XPath to the bag FillClassSessionData returned for it;
		/// SaveClassSessionData walks this same table.
		/// </summary>
		private static Hashtable s_ClassSessionData = new Hashtable();

		public override Hashtable ClassSessionData(string XPathComponent) {
			// build the real path
			StringBuilder sb = new StringBuilder();
			// For an instance whose runtime type is exactly DataBaseDummy and an argument of
			// "ConfigurationTree", the key is
			// "//SessionManagement/DataBaseDummy/ConfigurationTree".
			sb.AppendFormat("{0}/{1}/{2}", "//SessionManagement", this.GetType().Name, XPathComponent);
			string XPath = sb.ToString();

			// A missing key and a stored null both read as null here, so a null result from
			// FillClassSessionData is asked for again on the next call.
			if (s_ClassSessionData[XPath] == null)
				s_ClassSessionData[XPath] = FillClassSessionData(XPath);
			return (Hashtable)s_ClassSessionData[XPath];
		}

		/// <summary>
		/// Unlike s_ClassSessionData, this cache is keyed by the raw XPathKey with no class-name
		/// prefix.
		/// </summary>
		private static Hashtable s_ClassSessionTableData = new Hashtable();

		public override System.Data.DataTable ClassSessionTableData(string XPathKey) {
			// Callers get the cached DataTable object itself, so changes they make to its rows
			// persist in the cache.
			System.Data.DataTable ret = (System.Data.DataTable)s_ClassSessionTableData[XPathKey];
			if (ret == null) {
				ret = GetSessionManager().GetSessionDataTypeOfDataTable(XPathKey);
				foreach (System.Data.DataRow dr in ret.Rows) {
					// Runs only when the table is first loaded, because later calls hit the cache;
					// for example a first-column value "A.B" becomes "A$B".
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
			// Only reads values while enumerating the keys, so the Hashtable is not modified
			// during the loop.
			foreach (string key in s_ClassSessionData.Keys) {
				Hashtable val = (Hashtable)s_ClassSessionData[key];
				if (val != null)
					sessionManager.SetSessionData(key, val);
			}
		}

		#region Translation / Help
		/// <summary>
		/// Filled once per class on first access; later reads return the same table.
		/// </summary>
		protected override Hashtable TranslationTable {
			get {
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
		/// <summary>
		/// Static so that ModulTest can read the localized type name without creating an instance.
		/// </summary>
		public static string TypeName_static {
			get {
				string sKeyPath = "##/Resources/DataBaseDummy/TypeName";
				ResourceManager rm = ResourceManager.Singleton;
				return rm.GetText(sKeyPath);
			}
		}
		public static Icon Icon_static(int p_Width, int p_Height) {
			return ResourceManager.GetIcon("DataBaseDummy.ico", p_Width, p_Height);
		}

		/// <summary>
		/// Get the objects type as displayed in the UI
		/// </summary>
		public override string TypeName {
			get {
				return DataBaseDummy.TypeName_static;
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
			return DataBaseDummy.Icon_static(p_Width, p_Height);
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the DataBaseDummy type
		/// </summary>
		/// <param name="p_iBusinessObject">reference to appropriate business object</param>
		public DataBaseDummy(Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_iBusinessObject)
			: base(p_iBusinessObject) {
		}

		#region TestAllPS (used for ProduktTest)
		/// <summary>
		/// Each check runs in its own try block, so one failing lookup is reported and the
		/// remaining checks still run; the result is false if any check failed.
		/// </summary>
		public static bool ModulTest() {
			PrintManager printer = PrintManager.Singleton; // alias

			printer.AddHeading(1, "Presentation.DataBaseDummy.ModulTest()");
			bool allRight = true;

			printer.AddHeading(2, "Get TypeName for DataBaseDummy");
			try {
				printer.AddParameter("TypeName = ", TypeName_static);
			}
			catch {
				printer.AddError("TypeName not found!");
				allRight = false;
			}

			printer.AddHeading(2, "Get Icon for DataBaseDummy");
			try {
				// If GetIcon returns null, reading iconS.Size throws a NullReferenceException,
				// which the catch reports as "not found".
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
			printer.AddHeading(3, "Presentation.DataBaseDummy.ObjectTest()");
			// Performs no checks and always reports success.
			printer.AddText("nothing to do");
			return true;
		}

		#endregion



		#region PrintDocumentation
		/// <summary>
		/// Reset first clears content left on the singleton. When printerSettings is null the
		/// content is built but neither printed nor written, and the final Reset discards it.
		/// outputfile is used only for HTML or XML output.
		/// </summary>
		public override void PrintDocumentation(PrinterSettings printerSettings, bool configuration, bool mapping, bool topology, bool templates, string outputfile) {
			PrintManager printManager = PrintManager.Singleton;
			printManager.Reset();

			// The loop does not stop at the first match, so with several Project children the last
			// one's name becomes the left header.
			for (int i = 0; i < this.Children.Count; i++) {
				IObjectBase currentChild = this.Children[i];
				if (currentChild.Type == ObjectType.Project)
					printManager.HeaderTextLeft = currentChild.Name;
			}
			printManager.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/Documentation");
			printManager.FooterTextLeft = GetCurrentTimeString();
			printManager.PageOfPagesText = ResourceManager.Singleton.GetText("##/Resources/Printing/PageOfPages");
			string logoName = ResourceManager.Singleton.GetText("##/Resources/Printing/Logo");
			// The resource text is used as a file path, and the logo is set only if that file
			// exists.
			if (System.IO.File.Exists(logoName)) {
				printManager.SetLogo(logoName);
			}

			printManager.AddTitlePageAndIndex(printManager.HeaderTextRight, ResourceManager.Singleton.GetText("##/Resources/Printing/Index"));
			// The templates flag is passed for both deviceDescriptions and normalizations.
			// Without printerSettings the default column selection is used.
			PrintDocumentation(printManager, 1, configuration, mapping, topology, templates, templates, printerSettings != null ? printerSettings.Columns2Print : PrinterSettings.PrintColumns.Default);

			if (printerSettings != null) {
				if (printerSettings.Formatter == PrinterSettings.FormatterType.HTML || printerSettings.Formatter == PrinterSettings.FormatterType.XML) {
					// For HTML or XML output, the file is written and then opened with its
					// associated application. Failures when opening the file are ignored, because
					// the file has already been written.
					printManager.PrintToFile(outputfile);
					try {
						Process proc = new Process();
						proc.StartInfo.FileName = outputfile;
						proc.Start();
					}
					catch {
					}
				}
				else {
					printManager.Print(printerSettings);
				}
			}


			// Clears the shared singleton so that the next caller does not inherit this document's
			// content or headers.
			printManager.Reset();
		}
		/// <summary>
		/// NewLine is set only when a section is printed at heading level 1. A later section
		/// therefore starts on a new page only for top-level documents.
		/// </summary>
		public void PrintDocumentation(PrintManager printManager, int headingLevel, bool configuration, bool mapping, bool topology, bool deviceDescriptions, bool normalizations, PrinterSettings.PrintColumns columns) {
			bool NewLine = false;

			//configuration
			if (configuration) {
				string TreeType = "ConfigurationTree";
				printManager.AddHeading(headingLevel, ResourceManager.Singleton.GetText("##/Resources/Printing/Configuration"));
				NewLine = (headingLevel == 1);
				for (int i = 0; i < Children.Count; i++) {
					IObjectBase currentChild = Children[i];
					if (currentChild.Type == ObjectType.Project) {
						((ObjectBase)currentChild).PrintTree(printManager, TreeType);
						// Passes the Project object itself rather than its children, so
						// RekurseTree prints a heading for the project before descending.
						RekurseTree(printManager, TreeType, currentChild as IObjectTree, headingLevel + 1, columns);
					}
				}
			}

			//topology
			if (topology) {
				if (NewLine) printManager.AddNewPage();
				printManager.AddHeading(headingLevel, ResourceManager.Singleton.GetText("##/Resources/Printing/Topology"));
				NewLine = (headingLevel == 1);
			}

		}

		/// <summary>
		/// Same output flow as PrintDocumentation, but it sets no logo and builds different
		/// sections.
		/// </summary>
		public override void PrintPSDDocumentation(PrinterSettings printerSettings, bool configuration, bool topology, bool powersystem, string outputfile) {
			PrintManager printManager = PrintManager.Singleton;
			printManager.Reset();

			for (int i = 0; i < this.Children.Count; i++) {
				IObjectBase currentChild = this.Children[i];
				if (currentChild.Type == ObjectType.Project)
					printManager.HeaderTextLeft = currentChild.Name;
			}
			printManager.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/Documentation");
			printManager.FooterTextLeft = GetCurrentTimeString();
			printManager.PageOfPagesText = ResourceManager.Singleton.GetText("##/Resources/Printing/PageOfPages");
			// Overwrites whatever the loop above assigned, so the left header shows the
			// application-name text.
			printManager.HeaderTextLeft = ResourceManager.Singleton.GetText("##/Resources/Printing/ApplicationName");

			printManager.AddTitlePageAndIndex(printManager.HeaderTextRight, ResourceManager.Singleton.GetText("##/Resources/Printing/Index"));
			PrintPSDDocumentation(printManager, 1, configuration, topology, powersystem, printerSettings != null ? printerSettings.Columns2Print : PrinterSettings.PrintColumns.Default);

			if (printerSettings != null) {
				if (printerSettings.Formatter == PrinterSettings.FormatterType.HTML || printerSettings.Formatter == PrinterSettings.FormatterType.XML) {
					printManager.PrintToFile(outputfile);
					try {
						Process proc = new Process();
						proc.StartInfo.FileName = outputfile;
						proc.Start();
					}
					catch {
					}
				}
				else {
					printManager.Print(printerSettings);
				}
			}


			printManager.Reset();
		}
		/// <summary>
		/// Each enabled section prints its heading, calls PrintTree on the matching top-level
		/// child, and then recurses into that child's own children. The folder itself gets no
		/// recursive entry.
		/// </summary>
		public void PrintPSDDocumentation(PrintManager printManager, int headingLevel, bool configuration, bool topology, bool powersystem, PrinterSettings.PrintColumns columns) {
			bool NewLine = false;

			//configuration
			if (configuration) {
				string TreeType = "ConfigurationTree";
				printManager.AddHeading(headingLevel, ResourceManager.Singleton.GetText("##/Resources/Printing/Configuration"));
				NewLine = (headingLevel == 1);
				IObjectBase deviceFolder = null;
				IObjectBase batteryFolder = null;
				// The loop does not break, so if several children share a type, the last one is
				// used.
				for (int i = 0; i < Children.Count; i++) {
					IObjectBase currentChild = Children[i];
					if (currentChild.Type == ObjectType.PSDConfigurationDummy) deviceFolder = currentChild;
					if (currentChild.Type == ObjectType.PSDConfigStationDummy) batteryFolder = currentChild;
				}
				// Needs both folders. If either is missing, the configuration section contains
				// only its heading.
				if (deviceFolder != null && batteryFolder != null) {
					((ObjectBase)deviceFolder).PrintTree(printManager, TreeType);
					((ObjectBase)batteryFolder).PrintTree(printManager, TreeType);
					for (int i = 0; i < deviceFolder.Children.Count; i++) {
						IObjectBase currentChild = deviceFolder.Children[i];
						RekursePSDTree(printManager, TreeType, currentChild as IObjectTree, headingLevel + 1, columns);
					}
					for (int i = 0; i < batteryFolder.Children.Count; i++) {
						IObjectBase currentChild = batteryFolder.Children[i];
						RekursePSDTree(printManager, TreeType, currentChild as IObjectTree, headingLevel + 1, columns);
					}
				}
			}

			//topology
			if (topology) {
				string TreeType = "TopologyTree";
				if (NewLine) printManager.AddNewPage();
				printManager.AddHeading(headingLevel, ResourceManager.Singleton.GetText("##/Resources/Printing/Topology"));
				NewLine = (headingLevel == 1);
				for (int i = 0; i < Children.Count; i++) {
					IObjectBase currentChild = Children[i];
					if (currentChild.Type == ObjectType.PSDTopologyDummy) {
						((ObjectBase)currentChild).PrintTree(printManager, TreeType);
						for (int j = 0; j < currentChild.Children.Count; j++) {
							IObjectBase currentChild2 = currentChild.Children[j];
							RekursePSDTree(printManager, TreeType, currentChild2 as IObjectTree, headingLevel + 1, columns);
						}
					}
				}
			}

			//powersystem
			if (powersystem) {
				string TreeType = "PowerSystemTree";
				// Starts a new page if either earlier section was printed at heading level 1.
				if (NewLine) printManager.AddNewPage();
				printManager.AddHeading(headingLevel, ResourceManager.Singleton.GetText("##/Resources/Printing/PowerSystem"));
				NewLine = (headingLevel == 1);
				for (int i = 0; i < Children.Count; i++) {
					IObjectBase currentChild = Children[i];
					if (currentChild.Type == ObjectType.PSDPowerSystemDummy) {
						((ObjectBase)currentChild).PrintTree(printManager, TreeType);
						for (int j = 0; j < currentChild.Children.Count; j++) {
							IObjectBase currentChild2 = currentChild.Children[j];
							RekursePSDTree(printManager, TreeType, currentChild2 as IObjectTree, headingLevel + 1, columns);
						}
					}
				}
			}

		}
		/// <summary>
		/// Reads the object's session bag for treeType. The node gets its heading and content only
		/// if "Show" is true and "Disabled" is absent or false. Its children are visited only when
		/// "Show" is true, even if the node is disabled. In the implementations shown, the bag is
		/// keyed by class name, so all objects of one class share these flags.
		/// </summary>
		protected void RekursePSDTree(PrintManager printManager, string treeType, IObjectTree obj, int headingLevel, PrinterSettings.PrintColumns columns) {
			Hashtable h = obj.ClassSessionData(treeType);
			if (h["Show"] != null && (bool)h["Show"]) {
				if (h["Disabled"] == null || !(bool)h["Disabled"]) {
					printManager.AddHeading(headingLevel, GetHierachicalName(obj));

					//configuration
					if (treeType == "ConfigurationTree" || treeType == "TopologyTree" || treeType == "PowerSystemTree") {
						((ObjectBase)obj).PrintProperties(printManager, headingLevel + 1);
					}
					// Only lines in the power-system tree print their values. The last argument
					// is true, whereas RekurseTree passes false.
					if (treeType == "PowerSystemTree" && obj.Type == ObjectType.PSDGroupLine) {
						((ObjectBase)obj).PrintValues(printManager, Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ControllingOrMonitoring.Allvalues, headingLevel + 1, columns, true);
					}
				}

				//Sort objekts by name
				ObjectBaseCollection childs = obj.Children;
				// Copying into a separate ArrayList lets the sort leave the object's own Children
				// collection in its original order.
				ArrayList sortList = new ArrayList();
				for (int i = 0; i < childs.Count; i++) {
					IObjectTree current = childs[i] as IObjectTree;
					sortList.Add(current);
				}
				// Children are printed in the order given by CompareName rather than in their
				// stored order.
				sortList.Sort(new Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ObjectBase.CompareName());

				foreach (IObjectTree objektChild in sortList) {
					// headingLevel is passed unchanged, so all descendants get the same heading
					// level as this node.
					RekursePSDTree(printManager, treeType, objektChild, headingLevel, columns);
				}
			}
		}
		/// <summary>
		/// Walks the tree like RekursePSDTree. It prints properties only for "ConfigurationTree"
		/// and values only for "TopologyTree", passing false as the last PrintValues argument.
		/// </summary>
		protected void RekurseTree(PrintManager printManager, string treeType, IObjectTree obj, int headingLevel, PrinterSettings.PrintColumns columns) {
			Hashtable h = obj.ClassSessionData(treeType);
			if (h["Show"] != null && (bool)h["Show"]) {
				if (h["Disabled"] == null || !(bool)h["Disabled"]) {
					printManager.AddHeading(headingLevel, GetHierachicalName(obj));

					//configuration
					if (treeType == "ConfigurationTree") {
						((ObjectBase)obj).PrintProperties(printManager, headingLevel + 1);
					}
					//mapping
					if (treeType == "TopologyTree") {
						((ObjectBase)obj).PrintValues(printManager, Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ControllingOrMonitoring.Allvalues, headingLevel + 1, columns, false);
					}

				}

				//Sort objekts by name
				ObjectBaseCollection childs = obj.Children;
				// Sorting a copy keeps the object's Children collection unchanged.
				ArrayList sortList = new ArrayList();
				for (int i = 0; i < childs.Count; i++) {
					IObjectTree current = childs[i] as IObjectTree;
					sortList.Add(current);
				}
				sortList.Sort(new Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.ObjectBase.CompareName());

				foreach (IObjectTree objektChild in sortList) {
					// Descendants keep the caller's heading level rather than getting a deeper
					// one.
					RekurseTree(printManager, treeType, objektChild, headingLevel, columns);
				}
			}
		}

		#endregion

	}
}
