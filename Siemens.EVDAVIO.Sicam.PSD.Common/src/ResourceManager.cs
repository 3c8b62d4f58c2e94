/*
 * Loads localized texts, tooltips and help keys from a per-language XML resource file and serves
 * them by XPath. For any file other than Common.xml, lookups that miss here fall back to a shared
 * Common.xml manager. The language folder comes from an ini file found through win.ini or, failing
 * that, from session data, and construction also sets the application culture and its number
 * separators from that ini. Keys starting with "##" are XPath lookups, and a trailing @(@...@)@
 * block carries String.Format parameters, which may themselves be keys and are resolved
 * recursively. Static helpers cache icons, load bitmaps, list installed languages and find an
 * assembly's singleton manager by reflection.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using Siemens.Energy.Printing;


namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Summary description for Ressourcemanager.
	/// </summary>
	public class ResourceManager
	{
		#region Enum

		/// <summary>
		/// Read by name from a container's SortType attribute in CreateTranslationTables; any other
		/// value leaves AlphaNumeric.
		/// </summary>
		public enum ComboboxSortType
		{
			AlphaNumeric,
			Numeric,
			None
		}

		/// <summary>
		/// Descending is chosen only when the SortOrder attribute reads exactly "Descending";
		/// otherwise Ascending stays.
		/// </summary>
		public enum ComboboxSortOrder
		{
			Ascending,
			Descending
		}

		#endregion

		#region Declarations  (Static, private)

		/// <summary>
		/// Per-assembly cache for FindResourceManager, created on first use; an assembly is stored
		/// only once a matching Singleton was found.
		/// </summary>
		static Hashtable s_htResMgr = null;

		#region Declarations for Language

		/// <summary>
		/// Shared by every instance: each constructor or Reload that finds a language overwrites
		/// it, so later managers load from the same folder. Values end with a backslash because
		/// they are joined straight into the file path.
		/// </summary>
		static string s_LanguageFolderPath = "German\\";

		#endregion

		#region Declarations for Params

		static string s_strParamStart = "@(@";
		static string s_strParamEnd = "@)@";
		static char s_chrParamSeparator = ';';

		#endregion

		#region StaticProperties

		// Persistent Icons
		static Hashtable m_IconTable4Size = new Hashtable();
		/// <summary>
		/// Icon caches kept for the process lifetime: the table above maps width*1000+height to a
		/// name-to-icon table, and this one maps a file name to its icon. Reload replaces both.
		/// </summary>
		static Hashtable m_Icon4FileName = new Hashtable();

		#endregion

		/// <summary>
		/// The leading "##" marks these as XPath keys; CutXMLMarking strips it to give
		/// /Resources/CultureKey.
		/// </summary>
		static string s_CultureKey = "##/Resources/CultureKey";
		static string s_CultureInfo = "##/Resources/CultureInfo";

		#endregion

		#region Declarations (private)

		/// <summary>
		/// Parsed resource file; Reload replaces it wholesale.
		/// </summary>
		private XmlDocument m_DOM = null;
		/// <summary>
		/// Asked when a "##" key or translation container is not found here; the constructor sets
		/// it to the Common.xml manager for every other file.
		/// </summary>
		private ResourceManager m_AlternativeRM = null;
		private string m_languageFile = null;
		/// <summary>
		/// Built once, on first access of CurrentNumberFormatInfo.
		/// </summary>
		private NumberFormatInfo m_nfiCurrent = null;
		/// <summary>
		/// Replaces "{-1}" in GetTextWithUnit; GetLengthUnitFromOSCOP overwrites it with resource
		/// text.
		/// </summary>
		private string m_strLengthUnit = "km";
		/// <summary>
		/// -1 means not read yet; GetLengthUnitFromOSCOP sets 0 or 1.
		/// </summary>
		private int m_nLengthUnit = -1;

		/// <summary>
		/// Defaults used when no ini file is found; GetDecimalNumberFormatFromOSCOP resets and
		/// refills them. An empty group separator means no digit grouping.
		/// </summary>
		private string m_strNumberDecimalSeparator = ".";
		private string m_strNumberGroupSeparator = String.Empty;

		/// <summary>
		/// Get the common resource manager
		/// </summary>
		private static ResourceManager CommonResourceManager
		{
			get
			{
				// Created lazily, and the Common.xml manager itself never reads this property, so
				// building it cannot recurse. This instance is separate from
				// ResourceManagerCommon.Singleton.
				if (s_CommonResourceManager == null)
				{
					s_CommonResourceManager = new ResourceManager("Common.xml");
				}
				return s_CommonResourceManager;
			}
		}

		private static ResourceManager s_CommonResourceManager = null;

		#endregion

		#region Properties

		/// <summary>
		/// Get path to current language resource
		/// </summary>
		public static string LanguageFolderPath
		{
			get
			{
				return s_LanguageFolderPath;
			}
		}

		/// <summary>
		/// Current unit of length 0 -> km; 1 -> mile
		/// </summary>
		public int LengthUnit
		{
			get
			{
				// Normally already set by the constructor; this lazy read is a fallback.
				if (m_nLengthUnit == -1)
				{
					GetLengthUnitFromOSCOP();
				}
				return m_nLengthUnit;
			}
		}

		public ResourceManager AlternativeResourceManager
		{
			get
			{
				return m_AlternativeRM;
			}
			set
			{
				m_AlternativeRM = value;
			}
		}

		public NumberFormatInfo CurrentNumberFormatInfo
		{
			get
			{
				if (m_nfiCurrent == null)
				{
					// The culture name is itself a resource text; false ignores the user's
					// regional overrides, and the separators then come from the ini values read at
					// construction.
					string sResID = GetText(s_CultureKey);
					try
					{
						m_nfiCurrent = new CultureInfo(sResID, false).NumberFormat;
						m_nfiCurrent.NumberDecimalDigits = 3;
						m_nfiCurrent.NaNSymbol = GetText(s_CultureInfo + "/NotANumber");
						m_nfiCurrent.NumberDecimalSeparator = m_strNumberDecimalSeparator;
						m_nfiCurrent.NumberGroupSeparator = m_strNumberGroupSeparator;
						// With no group separator the group sizes become {0}, so 1234.5 formatted
						// with "N" gives "1234.500" with no grouping.
						if (m_strNumberGroupSeparator == String.Empty)
						{
							int[] nSize = { 0 };
							m_nfiCurrent.NumberGroupSizes = nSize;
						}
					}
					catch (Exception e)
					{
						// Any failure, such as an unknown culture name or a not-found message
						// returned by GetText, is rethrown as InfoException with the offending
						// text.
						throw new InfoException("Resource-String '" + sResID + "' isn´t a valid culture key! (Cause: " + e.Message + ")");
					}
				}
				return m_nfiCurrent;
			}
		}
		#endregion
		#region Constructor / Destructor

		/// <summary>
		/// Order matters: language folder, file load, culture, separators, fallback manager, then
		/// length unit.
		/// </summary>
		public ResourceManager(string languageFile)
		{
			m_languageFile = languageFile;
			// An empty result means win.ini names no ini folder; any other ini value, even an
			// unknown code, yields a folder, so the session is asked only in the empty case.
			string sLanguage = GetLanguageFromOSCOP();
			if (sLanguage.Length > 0)
			{
				s_LanguageFolderPath = sLanguage; //read the language from the ini file
			}
			else
			{
				// Failures of the session lookup are swallowed, so the folder left by an earlier
				// manager, or the German default, stays in use.
				try
				{
					//if system database connection ist available  
					string sLanguageFromDB = SessionManager.Singleton.GetSessionDataTypeOfString("//SessionManagement/@Language");
					if (sLanguageFromDB.Length > 0)
					{
						s_LanguageFolderPath = sLanguageFromDB;
					}
				}
				catch { }
			}
			//create DOM Parser for readin resourcefile
			m_DOM = new XmlDocument();
			// Without a resolver, external entities referenced by the resource file are not
			// fetched.
			m_DOM.XmlResolver = null;
			//load resource_file
			string strFilePath = Definitions.ApplicationPath + Definitions.RelLanguagePath + s_LanguageFolderPath + languageFile;
			// The relative path is expanded only for the exception message.
			if (!File.Exists(strFilePath))
			{
				strFilePath = Path.GetFullPath(strFilePath);
				throw new FileNotFoundException("Resourcefile not found: " + strFilePath, strFilePath);
			}
			// Loading must come before the culture setup below, which reads NotANumber through
			// GetText.
			m_DOM.Load(strFilePath);
			//Set Currentculture
			switch (s_LanguageFolderPath.ToUpper())
			{
				case "ENGLISH\\":
					Application.CurrentCulture = new CultureInfo("en-US");
					break;
				case "FRENCH\\":
					Application.CurrentCulture = new CultureInfo("fr-FR");
					break;
				case "ITALIAN\\":
					Application.CurrentCulture = new CultureInfo("it-IT");
					break;
				case "SPANISH\\":
					Application.CurrentCulture = new CultureInfo("es-ES");
					break;
				// The switch compares in upper case, so the initial "German\\" and any unknown
				// folder name both end here.
				default:
					Application.CurrentCulture = new CultureInfo("de-DE");
					break;
			}
			// The new CultureInfo objects are writable, so the thread's number format can be
			// edited in place: three decimals, the NaN text, then the ini separators.
			Application.CurrentCulture.NumberFormat.NumberDecimalDigits = 3;
			// The alternative manager is assigned only further down, so NotANumber must exist in
			// this file; otherwise the not-found message becomes the NaN symbol.
			Application.CurrentCulture.NumberFormat.NaNSymbol = GetText(s_CultureInfo + "/NotANumber");

			GetDecimalNumberFormatFromOSCOP();
			Application.CurrentCulture.NumberFormat.NumberDecimalSeparator = m_strNumberDecimalSeparator;
			Application.CurrentCulture.NumberFormat.NumberGroupSeparator = m_strNumberGroupSeparator;
			// Same no-grouping rule as in CurrentNumberFormatInfo.
			if (m_strNumberGroupSeparator == String.Empty)
			{
				int[] nSize = { 0 };
				Application.CurrentCulture.NumberFormat.NumberGroupSizes = nSize;
			}

			//if this is not the Common resourcemanager set the common resourcemanager as alternative
			if (languageFile != "Common.xml")
			{
				// The length unit is read after this assignment, so its texts may come from
				// Common.xml.
				this.AlternativeResourceManager = CommonResourceManager;
			}

			//unit of length (km/mile)
			GetLengthUnitFromOSCOP();

		}

		/// <summary>
		/// Re-reads the language only from the session, not from the ini, reloads the same file
		/// name from the resulting folder and clears the static icon caches for all instances.
		/// Culture, number format and length unit stay as set at construction.
		/// </summary>
		public void Reload()
		{
			try
			{
				//if system database connection ist available  
				string sLanguageFromDB = SessionManager.Singleton.GetSessionDataTypeOfString("//SessionManagement/@Language");
				if (sLanguageFromDB.Length > 0)
				{
					s_LanguageFolderPath = sLanguageFromDB;
				}
			}
			catch { }
			//load resource_file
			string strFilePath = Definitions.ApplicationPath + Definitions.RelLanguagePath + s_LanguageFolderPath + m_languageFile;
			// The new DOM is created only after this check passes, so a missing file leaves the
			// old texts and icons in place.
			if (!File.Exists(strFilePath))
			{
				strFilePath = Path.GetFullPath(strFilePath);
				throw new FileNotFoundException("Resourcefile not found: " + strFilePath, strFilePath);
			}

			// must be set new
			m_DOM = new XmlDocument();
			m_DOM.XmlResolver = null;
			m_IconTable4Size = new Hashtable();
			m_Icon4FileName = new Hashtable();

			m_DOM.Load(strFilePath);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only keys that start with "##" after spaces become underscores are looked up; anything
		/// else is returned unchanged except that a trailing parameter block is removed. The
		/// attribute read is the one named like rType, e.g. Text or ToolTip.
		/// </summary>
		public string GetItem(string absPath, ResourceType rType)
		{
			// Cuts a trailing @(@...@)@ block off absPath through ref before the lookup.
			string[] sParams = CheckForParams(ref absPath);

			//Check if whitespaces were exchanged by _
			string strTestXPath = absPath.Replace(" ", "_");
			//Check if it is an XPath-Reference
			XmlNode referenceNode = null;
			XmlAttribute textAttr = null;
			string strRet = null;

			if (strTestXPath.StartsWith("##"))
			{
				referenceNode = m_DOM.SelectSingleNode(CutXMLMarking(strTestXPath));

				if (referenceNode != null)
				{
					textAttr = referenceNode.Attributes[rType.ToString()];
					if (textAttr != null)
					{
						strRet = textAttr.InnerText;
					}
					else
					{
						// Missing data yields a readable message rather than an exception.
						strRet = rType.ToString() + " not found at " + strTestXPath;
					}
				}
				else if (m_AlternativeRM != null)
				{
					// The fallback gets the key with "##" and underscores but without parameters;
					// those are applied here after it returns.
					strRet = m_AlternativeRM.GetItem(strTestXPath, rType);
				}
				else
				{
					strRet = rType.ToString() + " not found at " + strTestXPath;
				}

				if (sParams != null)
				{
					try
					{
						for (int nIndex = 0; nIndex < sParams.Length; nIndex++)
						{
							// Parameters that are keys themselves are resolved as texts first;
							// their own nested parameter blocks are handled by that recursive
							// call.
							if (sParams[nIndex].StartsWith("##"))
							{
								sParams[nIndex] = GetItem(sParams[nIndex], ResourceType.Text);
							}
						}
						// Doubling the braces keeps "{-1}" literal for GetTextWithUnit, e.g.
						// "Length {0} {-1}" with params ["5"] gives "Length 5 {-1}".
						strRet = String.Format(strRet.Replace("{-1}", "{{-1}}"), sParams);
					}
					catch (FormatException)
					{
						// String.Format throws FormatException when the text refers to more
						// parameters than given or has unbalanced braces; extra parameters are
						// ignored.
						throw new InfoException("ResourceText: " + strRet + "doesn´t match to count of params: " + sParams.Length.ToString());
					}
				}
				return strRet;
			}

			return absPath;
		}

		public string GetIdFromNodeName(string text)
		{
			// Finds the first element anywhere under /Resources whose Text attribute equals text
			// and returns its element name, or an empty string when none matches.
			XmlNode textAttr = m_DOM.SelectSingleNode(string.Format("/Resources//*[@Text={0}]", ToXPathLiteral(text)));

			if (textAttr == null)
				return string.Empty;

			return textAttr.Name;
		}

		/// <summary>
		/// Builds an XPath string literal: single quotes when possible, double quotes when the
		/// value holds a single quote, and concat() when it holds both, e.g. It's "x" becomes
		/// concat('It',"'",'s "x"').
		/// </summary>
		private static string ToXPathLiteral(string value)
		{
			if (value == null)
				return "''";
			if (value.IndexOf('\'') < 0)
				return "'" + value + "'";
			if (value.IndexOf('"') < 0)
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}


		/// <summary>
		/// Joins root and relative part with '/' and resolves the result like GetItem, so the root
		/// decides whether it is treated as a "##" key.
		/// </summary>
		public string GetItem(string xPathRoot, string xPathRelative, ResourceType rType)
		{
			if (xPathRelative.StartsWith("##"))
			{
				CutXMLMarking(xPathRelative);
			}
			StringBuilder xPathBuilder = new StringBuilder(xPathRoot);
			xPathBuilder.Append('/');
			xPathBuilder.Append(xPathRelative);
			return GetItem(xPathBuilder.ToString(), rType);
		}

		/// <summary>
		/// E.g. a text "Range {-1}" with miles selected becomes "Range " followed by the mile text
		/// from the resources.
		/// </summary>
		public string GetTextWithUnit(string absXPath)
		{
			string strRet = GetItem(absXPath, ResourceType.Text);
			strRet = strRet.Replace("{-1}", m_strLengthUnit);
			return strRet;
		}

		public string GetText(string absXPath)
		{
			return GetItem(absXPath, ResourceType.Text);
		}

		public string GetToolTip(string absXPath)
		{
			return GetItem(absXPath, ResourceType.ToolTip);
		}

		public string GetHelpKey(string absXPath)
		{
			return GetItem(absXPath, ResourceType.HelpKey);
		}

		/// <summary>
		/// Removes every leading '#', not just two.
		/// </summary>
		protected string CutXMLMarking(string markedXPath)
		{
			return markedXPath.TrimStart(new char[] { '#' });
		}

		/// <summary>
		/// Returns two tables over the container's children: [0] maps value to text and [1] maps
		/// text to value. The value is the child's Value attribute, or its element name when that
		/// attribute is absent.
		/// </summary>
		public Hashtable[] CreateTranslationTables(string attributeXMLPath, out ComboboxSortType sortType, out ComboboxSortOrder sortOrder)
		{
			sortType = ComboboxSortType.AlphaNumeric;
			sortOrder = ComboboxSortOrder.Ascending;

			// Spaces become underscores, and unlike GetItem, a path without "##" is used as an
			// XPath as well.
			string attrXMLPath = attributeXMLPath.Replace(" ", "_");
			XmlNode containerNode = null;

			if (attrXMLPath.StartsWith("##"))
			{
				containerNode = m_DOM.SelectSingleNode(CutXMLMarking(attrXMLPath));
			}
			else
			{
				containerNode = m_DOM.SelectSingleNode(attrXMLPath);
			}

			if (containerNode == null)
			{
				if (m_AlternativeRM != null)
				{
					return m_AlternativeRM.CreateTranslationTables(attrXMLPath, out sortType, out sortOrder);
				}
				// With no fallback, the error is traced and two empty tables are returned.
				Reporter.Singleton.Trace(this, ReportType.Error, "ResourcePath not found:" + attrXMLPath);
			}

			Hashtable htNameToText = null;
			Hashtable htTextToName = null;
			if (containerNode != null && containerNode.HasChildNodes)
			{
				//check the sorting type for combobox
				XmlAttribute sortTypeAttr = containerNode.Attributes["SortType"];
				if (sortTypeAttr != null)
				{
					string strSortype = sortTypeAttr.Value;
					if (strSortype == ComboboxSortType.None.ToString())
					{
						sortType = ComboboxSortType.None;
					}
					else if (strSortype == ComboboxSortType.Numeric.ToString())
					{
						sortType = ComboboxSortType.Numeric;
					}
				}

				//check the sorting order for combobox
				sortTypeAttr = containerNode.Attributes["SortOrder"];
				if (sortTypeAttr != null)
				{
					string strSorteder = sortTypeAttr.Value;
					if (strSorteder == ComboboxSortOrder.Descending.ToString())
					{
						sortOrder = ComboboxSortOrder.Descending;
					}
				}

				htNameToText = new Hashtable(containerNode.ChildNodes.Count);
				htTextToName = new Hashtable(containerNode.ChildNodes.Count);
				// Each child must be an element with a Text attribute; Hashtable.Add throws
				// ArgumentException if two children share a text or a value.
				foreach (XmlNode subContainer in containerNode.ChildNodes)
				{
					string strText = ((XmlNode)subContainer.Attributes[ResourceType.Text.ToString()]).InnerText;
					string strValue = subContainer.Name;
					XmlNode valueAttr = subContainer.Attributes[ResourceType.Value.ToString()];
					if (valueAttr != null)
					{
						strValue = valueAttr.InnerText;
					}
					htNameToText.Add(strValue, strText);
					htTextToName.Add(strText, strValue);
				}
			}
			else
			{
				htNameToText = new Hashtable(0);
				htTextToName = new Hashtable(0);
			}

			return new Hashtable[2] { htNameToText, htTextToName };
		}

		/// <summary>
		/// Loads from the icon folder once per name and caches the result; a missing file returns
		/// null and is not cached, so it is checked again on the next call.
		/// </summary>
		public static Icon GetIcon(string iconName)
		{
			Icon theIcon = (Icon)(m_Icon4FileName[iconName]);
			if (theIcon == null)
			{
				string iconPath = Definitions.ApplicationPath + Definitions.RelIconPath + iconName;
				if (!File.Exists(iconPath))
					return null;
				theIcon = new Icon(iconPath);
				m_Icon4FileName.Add(iconName, theIcon);
			}
			return theIcon;
		}

		public static Icon GetIcon(string iconName, int width, int height)
		{
			Icon zouIcon = null;
			// Size key, e.g. 32x16 gives 32016; each size holds its own name-to-icon table.
			int iconHash = width * 1000 + height;
			Hashtable sizeHashTable = (Hashtable)m_IconTable4Size[iconHash];

			if (sizeHashTable == null)
			{
				sizeHashTable = new Hashtable();
				Icon tempIcon = ResourceManager.GetIcon(iconName);
				if (tempIcon == null)
					return null;
				// Built from the cached full icon, taking the image nearest the requested size.
				zouIcon = new Icon(tempIcon, width, height);
				sizeHashTable.Add(iconName, zouIcon);
				m_IconTable4Size.Add(iconHash, sizeHashTable);
			}
			else
			{
				zouIcon = (Icon)sizeHashTable[iconName];
				if (zouIcon == null)
				{
					Icon tempIcon = ResourceManager.GetIcon(iconName);
					if (tempIcon == null)
						return null;
					zouIcon = new Icon(tempIcon, width, height);
					sizeHashTable.Add(iconName, zouIcon);
				}
			}
			return zouIcon;
		}

		/// <summary>
		/// Not cached: each call loads a new Bitmap from the icon folder, or returns null when the
		/// file is missing.
		/// </summary>
		public static Bitmap GetBitmap(string bitmapName)
		{
			string bitmapPath = Definitions.ApplicationPath + Definitions.RelIconPath + bitmapName;
			if (!File.Exists(bitmapPath))
				return null;
			return new Bitmap(bitmapPath);
		}

		/// <summary>
		/// Each subfolder of the language path that holds the language config file gives one entry:
		/// the language name from the config root's attribute and the folder name with a trailing
		/// backslash, the form s_LanguageFolderPath uses.
		/// </summary>
		public static ArrayList GetAllLanguages()
		{
			string languageDirPath = Definitions.ApplicationPath + Definitions.RelLanguagePath;
			string[] languageDirs = Directory.GetDirectories(languageDirPath);
			ArrayList langAndFolderArrayList = new ArrayList(2);
			foreach (string langPath in languageDirs)
			{
				int backSlashPos = langPath.LastIndexOfAny(new char[] { '\\', '/' });
				string folderPath = langPath.Remove(0, backSlashPos + 1) + "\\";
				string configFilePath = langPath + "\\" + Definitions.PasConfigLangFileName;
				if (File.Exists(configFilePath))
				{
					XmlDocument configDoc = new XmlDocument();
					configDoc.XmlResolver = null;
					configDoc.Load(configFilePath);
					LanguageAndFolder langFolder;
					langFolder.Language = ((XmlNode)configDoc.DocumentElement.Attributes[Definitions.LanguageAttributeName]).InnerText;
					langFolder.Folder = folderPath;
					langAndFolderArrayList.Add(langFolder);
				}
			}
			return langAndFolderArrayList;
		}

		// Return a array with all param items or null if no params are given.
		// The current xPath will be cuted to the start of param
		private static string[] CheckForParams(ref string xPath)
		{
			// into if- branch when there is somethink like @(@p0;p1;...pn@)@ at the end of the string
			if (xPath.EndsWith(s_strParamEnd))
			{
				// cut the param from xPath and now xPath has format xPathOld@(@ and sParamString has format p0;p1;...pn
				int nParamStart = xPath.IndexOf(s_strParamStart);

				// nParamStart is the first "@(@", so with nesting the outer block is taken. E.g.
				// "##/A@(@##/B@(@1;2@)@;z@)@" leaves xPath "##/A" and sParamString
				// "##/B@(@1;2@)@;z".
				string sParamString = xPath.Substring(nParamStart + s_strParamStart.Length, xPath.Length - nParamStart - s_strParamStart.Length - s_strParamEnd.Length);

				xPath = xPath.Remove(nParamStart, xPath.Length - nParamStart);

				// split all param-Items, but more element than one could be a start element of embbeded params @(@p0;p1@)@
				string[] sParams = null;
				// A plain Split would cut inside an inner block, so the string is scanned with a
				// depth counter and split only at ';' on depth 0. For the example above this gives
				// ["##/B@(@1;2@)@", "z"].
				if (sParamString.IndexOf(s_strParamStart) >= 0)
				{
					ArrayList paramEntriesList = new ArrayList();

					// search embedded params
					int splitCounter = 0;
					int nIndex = 0;
					for (int i = nIndex; i < sParamString.Length; i++)
					{
						// IndexOf(s, i) == i is true only when a marker starts exactly at
						// position i, so the depth changes as each marker is passed.
						if (sParamString.IndexOf(s_strParamStart, i) == i)
							splitCounter++;
						else if (sParamString.IndexOf(s_strParamEnd, i) == i)
							splitCounter--;

						// if splitCounter == 0 -> this is a new param or the end of string
						if (splitCounter == 0 && sParamString[i] == s_chrParamSeparator)
						{
							paramEntriesList.Add(sParamString.Substring(nIndex, i - nIndex));
							nIndex = i + 1;
						}
						else if (splitCounter == 0 && i == sParamString.Length - 1)
							paramEntriesList.Add(sParamString.Substring(nIndex, (i + 1) - nIndex));
					}
					// If nothing was collected, e.g. with unbalanced markers, the whole string
					// stays one parameter.
					if (paramEntriesList.Count > 0)
						sParams = (string[])paramEntriesList.ToArray(typeof(string));
					else
						sParams = new string[1] { sParamString };
				}
				else
					sParams = sParamString.Split(s_chrParamSeparator);

				return sParams;
			}
			return null;
		}

		/// <summary>
		/// Get the current unit of length
		/// </summary>
		public void GetLengthUnitFromOSCOP()
		{
			string sValue = string.Empty;
			string sSectionName = "Intl";
			string sKeyName = "iMeasure";
			StringBuilder strColor = new StringBuilder(256);

			// Defaults to km (unit 0) and switches to miles only when iMeasure in the ini's Intl
			// section is exactly "1"; both unit names are resource texts under CultureInfo.
			m_strLengthUnit = GetText(s_CultureInfo + "/LengthUnitkm");
			m_nLengthUnit = 0;

			string sWinIniPath = GetOSCOP_INIPath();
			if (sWinIniPath != string.Empty)
			{
				sWinIniPath = sWinIniPath + "\\oscop.ini";
				GetStringFromINI(sSectionName, sKeyName, string.Empty, strColor, sWinIniPath);
				sValue = strColor.ToString().ToUpper();
				if (sValue == "1")
				{
					m_strLengthUnit = GetText(s_CultureInfo + "/LengthUnitMile");
					m_nLengthUnit = 1;
				}
			}

		}

		/// <summary>
		/// read language from winini
		/// </summary>
		/// <returns>the language folder</returns>
		public string GetLanguageFromOSCOP()
		{
			// Maps the two-letter code from the OSCOP section (GR, FR, IT, ES) to a folder name,
			// and any other value, empty included, gives ENGLISH\\. An empty string is returned
			// only when win.ini names no ini folder.
			string sValue = string.Empty;
			string sSectionName = "OSCOP";
			string sKeyName = "Language";
			StringBuilder strLanguage = new StringBuilder(256);

			string sOscopIniPath = GetOSCOP_INIPath();
			if (sOscopIniPath != string.Empty)
			{
				sOscopIniPath = sOscopIniPath + "\\oscop.ini";
				GetStringFromINI(sSectionName, sKeyName, string.Empty, strLanguage, sOscopIniPath);
				sValue = strLanguage.ToString().ToUpper();

				switch (sValue)
				{
					case "GR":
						sValue = "GERMAN\\";
						break;
					case "FR":
						sValue = "FRENCH\\";
						break;
					case "IT":
						sValue = "ITALIAN\\";
						break;
					case "ES":
						sValue = "SPANISH\\";
						break;
					default:
						sValue = "ENGLISH\\";
						break;
				}
			}
			return sValue;
		}

		/// <summary>
		/// read number format from winini
		/// </summary>
		public void GetDecimalNumberFormatFromOSCOP()
		{
			string sSectionName = "Intl";
			string sKeyNameDecimal = "sDecimal";
			string sKeyNameThousand = "sThousand";
			// One buffer serves both reads; each read overwrites it, and a missing key yields the
			// default passed in.
			StringBuilder strChar = new StringBuilder(256);

			m_strNumberDecimalSeparator = ".";
			m_strNumberGroupSeparator = String.Empty;

			string sOscopIniPath = GetOSCOP_INIPath();
			if (sOscopIniPath != string.Empty)
			{
				sOscopIniPath = sOscopIniPath + "\\oscop.ini";
				GetStringFromINI(sSectionName, sKeyNameDecimal, m_strNumberDecimalSeparator, strChar, sOscopIniPath);
				m_strNumberDecimalSeparator = strChar.ToString();

				GetStringFromINI(sSectionName, sKeyNameThousand, m_strNumberGroupSeparator, strChar, sOscopIniPath);
				m_strNumberGroupSeparator = strChar.ToString();

				// Identical separators, e.g. both ",", would make numbers ambiguous, so grouping
				// is dropped.
				if (m_strNumberGroupSeparator == m_strNumberDecimalSeparator)
					m_strNumberGroupSeparator = String.Empty;
			}
		}

		public string GetOSCOP_INIPath()
		{
			string sSectionName = "OSCOP P";
			string sKeyName = "Path";
			StringBuilder strWinIniPath = new StringBuilder(256);

			string sSystemDirectoryToCut = Environment.SystemDirectory;
			// Takes the parent of the system directory, for example C:\Windows\System32 gives
			// C:\Windows, and reads win.ini there for the oscop.ini folder. Without a system
			// directory (Mono) the bare name lets the profile API look in the Windows directory.
			// A missing entry returns an empty string.
			int nLenghtToCut = sSystemDirectoryToCut.LastIndexOf("\\");
			string sWinIniPath = (nLenghtToCut < 0 ? "" : sSystemDirectoryToCut.Remove(nLenghtToCut, sSystemDirectoryToCut.Length - nLenghtToCut) + "\\") + "win.ini";
			GetStringFromINI(sSectionName, sKeyName, string.Empty, strWinIniPath, sWinIniPath);

			return strWinIniPath.ToString().ToUpper();
		}

		/// <summary>
		/// Reads up to buffer.Capacity characters (256 for the callers here) into buffer, so longer
		/// values are cut short; the return value is the number of characters copied.
		/// </summary>
		protected uint GetStringFromINI(string sectionName, string keyName, string defaultValue, StringBuilder buffer, string filePath)
		{
			return GetPrivateProfileString(sectionName, keyName, defaultValue, buffer, buffer.Capacity, filePath);
		}

		public static string Format(string ressourceString, params object[] arguments)
		{
			StringBuilder strv = new StringBuilder(ressourceString);
			if (arguments != null && arguments.Length > 0)
			{
				strv.Append(s_strParamStart);
				strv.Append(arguments[0].ToString());
				for (int i = 1; i < arguments.Length; i++)
				{
					strv.Append(s_chrParamSeparator);
					strv.Append(arguments[i].ToString());
				}
				strv.Append(s_strParamEnd);
			}
			return strv.ToString();
		}

		#endregion

		#region Methods using Reflection

		/// <summary>
		/// Scans the exported types of assembly for subclasses of ResourceManager with a Singleton
		/// property of their own type and caches the instance it returns; if several match, the
		/// last one wins. An assembly with no match is not cached, so it is scanned again and null
		/// is returned each time.
		/// </summary>
		public static ResourceManager FindResourceManager(Assembly assembly)
		{
			if (assembly == null)
				return null;

			if (s_htResMgr == null)
				s_htResMgr = new Hashtable();
			if (!s_htResMgr.ContainsKey(assembly))
			{
				Type searchType = typeof(ResourceManager);
				Type[] exportedTypesOfAssembly = assembly.GetExportedTypes();
				for (int i = 0; i < exportedTypesOfAssembly.Length; i++)
				{
					if (exportedTypesOfAssembly[i].IsSubclassOf(searchType))
					{
						PropertyInfo foundSingletonProperty = exportedTypesOfAssembly[i].GetProperty("Singleton", exportedTypesOfAssembly[i]);
						if (foundSingletonProperty != null)
						{
							object result = foundSingletonProperty.GetValue(null, null);
							if (result != null && result.GetType() == exportedTypesOfAssembly[i])
								s_htResMgr[assembly] = result;
						}
					}
				}
			}

			return (ResourceManager)s_htResMgr[assembly];
		}
		#endregion

		#region Dll-Import

		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
		[System.Security.SuppressUnmanagedCodeSecurity]
		protected static extern uint GetPrivateProfileString(
			string sectionName,
			string keyName,
			string defaultValue,
			[In, Out] StringBuilder buffer,
			int bufferSize,
			string fileName);


		#endregion

		#region Declarations (Protected)

		#endregion

	}

	/// <summary>
	/// Summary description for Ressourcemanager.
	/// </summary>
	public class ResourceManagerCommon : ResourceManager
	{
		#region declarations
		/// <summary>
		/// Created lazily by Singleton; the instance loads Common.xml and so has no alternative
		/// manager, and FindResourceManager can find it through that property.
		/// </summary>
		private static ResourceManagerCommon m_Singleton = null;
		#endregion

		#region Singleton Member
		/// <summary>
		/// Get the last created instance
		/// </summary>
		public static ResourceManagerCommon Singleton
		{
			get
			{
				if (m_Singleton == null)
				{
					m_Singleton = new ResourceManagerCommon();

				}
				return m_Singleton;
			}
		}
		#endregion

		#region Constructor / Destructor

		private ResourceManagerCommon()
			: base("Common.xml")
		{
		}

		#endregion
	}
}
