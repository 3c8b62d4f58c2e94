/*
 * Keeps per-user settings in an XML document that persists between runs. A shipped base file lies
 * under the startup folder, and a user copy with the same relative path lies under the local
 * application data folder. The constructor loads the user copy unless it is missing, unreadable or
 * older than the base file; otherwise it loads the base file and stamps it with that file's
 * last-write ticks in the BaseVersion attribute. Getters read nodes by XPath, while setters first
 * call buildXPath to create any missing elements or attributes and then write. Changes stay in
 * memory, shared by every caller of Singleton, until SaveXmlToFile writes them to the user path.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;


namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Session management.  Based on singleton pattern.
	/// used for saving current settings (e.g. window layout)
	/// between application sessions
	/// </summary>
	public class SessionManager
	{
    /// <summary>
    /// A culture invariant culture info for storing values as strings
    /// into the Session.xml
    /// </summary>
    static private CultureInfo s_SessionCulture = new CultureInfo("en-US");

    /// <summary>
    /// Singleton object.
    /// </summary>
    static SessionManager m_Singleton = null;


    /// <summary>
    /// Static property to get the global instance of this class.
    /// the xml base on this class was opened automatically.
    /// </summary>
    public static SessionManager Singleton {
      get { 
        if (m_Singleton == null) {
          Process proc = Process.GetCurrentProcess();
          // The file name is the module name cut at its last dot, so MyApp.exe gives
          // SessionManagement\MyApp.xml.
          string sessionFileName = proc.MainModule.ModuleName.Substring (0, 
            proc.MainModule.ModuleName.LastIndexOf('.'));
          m_Singleton = new SessionManager (@"SessionManagement\" + sessionFileName + ".xml");
        }
        return m_Singleton;
      }
		}
    /// <summary>
    /// Sessionmanagement xml.
    /// </summary>
    protected XmlDocument m_sessionManagementXml;

    /// <summary>
    /// Sessionmanagement save file.
    /// </summary>
    private string sessionManagementFileSave;

    /// <summary>
    /// Constructor, open of the given xmlfile.
    /// </summary>
    /// <param name="sessionManagementFile">complete path to the sessionmanagement xmlfile.</param>
    protected SessionManager(string sessionManagementFile)
		{
      string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      // This user-copy path is the one that SaveXmlToFile and Reload use.
      sessionManagementFileSave = folder + @"\" + sessionManagementFile;

      m_sessionManagementXml = new XmlDocument();
      // With no resolver, Load does not fetch external DTDs or entities that the file refers to.
      m_sessionManagementXml.XmlResolver = null;
      string sSessionPath = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData) 
				+ @"\" + sessionManagementFile;
			string sSessionBasePath = Application.StartupPath + @"\" + sessionManagementFile;


			// The base file is needed even when a user copy exists, because its timestamp decides
			// whether the user copy is still current.
			if( ! File.Exists ( sSessionBasePath ) )
			{
				throw new CriticalException ("SessionManagement file '" + sSessionBasePath + "' not found!");
			}

			// The folder name is fixed here, so it matches the file path only when
			// sessionManagementFile starts with SessionManagement\, as Singleton's path does.
			if (!Directory.Exists (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData) 
				+ @"\SessionManagement"))
			{
				Directory.CreateDirectory (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData)
					+ @"\SessionManagement");
			}
			if( ! File.Exists ( sSessionPath ) )
			{
				// This is the first-run case: the base document becomes the working copy, and
				// nothing reaches the user path until SaveXmlToFile is called.
				m_sessionManagementXml.Load( sSessionBasePath );
				DateTime lastWriteTime = File.GetLastWriteTime( sSessionBasePath );
        // The ticks are written with the fixed culture so that the constructor can read them back
        // with Convert.ToInt64 on a later start.
        SetSessionData("//SessionManagement/@BaseVersion", 
          Convert.ToString(lastWriteTime.Ticks, s_SessionCulture));
			}
			else
			{
        // These defaults force a reload from the base file if any step in the try fails. If
        // BaseVersion is missing, the getter returns null and Convert.ToInt64(null) gives 0, which
        // also forces a reload.
        long lBaseVersion = 0;
        long lFileVersion = Int64.MaxValue;

        try
        {
          m_sessionManagementXml.Load( sSessionPath );
          lBaseVersion = Convert.ToInt64(
            GetSessionDataTypeOfString("//SessionManagement/@BaseVersion"));

          lFileVersion = File.GetLastWriteTime( sSessionBasePath ).Ticks;
        }
        catch
        {
          Reporter.Singleton.Trace (this, ReportType.Warning, 
            String.Format("Unable to read session data from file '{0}'.", sSessionPath));
          Reporter.Singleton.Trace (this, ReportType.AdditionalLine, 
            "Loading default settings!");
        }

        // The user copy stores the base file's ticks from when it was made. If the stored value is
        // 100 and the base file now has 200, the base file is newer and the user copy is replaced;
        // equal values keep the user copy.
        if (lBaseVersion == 0 || lBaseVersion < lFileVersion)
        {
          // A fresh document replaces one that may have been partly loaded before a failure.
          m_sessionManagementXml = new XmlDocument();
          m_sessionManagementXml.XmlResolver = null;
          m_sessionManagementXml.Load(sSessionBasePath);
          SetSessionData("//SessionManagement/@BaseVersion",
            Convert.ToString(File.GetLastWriteTime(sSessionBasePath).Ticks, s_SessionCulture));
        }
      }
    }

    /// <summary>
    /// The method returns the first child's value: for an attribute or a text-only element this is
    /// its text. It returns null for a missing node, an empty element, an element whose first child
    /// is an element, or an XPath that throws.
    /// </summary>
    public string GetSessionDataTypeOfString (string xPath)
    {
      string sRetVal = null;

      try
      {
        XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath);
				temp = (temp==null)?null:temp.FirstChild;
				sRetVal = (temp==null)?null:temp.Value;
      }
      catch { return null; }

      return sRetVal;

    }

    /// <summary>
    /// Method to get a string array of a structure.
    /// </summary>
    /// <param name="xPath">XPath to the structure in the xml</param>
		/// <returns>string[] containing the nodename of the structure</returns>
    public string[] GetStructureDataTypeOfStringArray (string xPath)
    {
      // The method returns the child node names in document order and an empty array when the node
      // is missing; text children appear as "#text".
      XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath);
      if (temp == null)
				return new string[] {};

      XmlNodeList nodes = temp.ChildNodes;

      string[] result = new string[nodes.Count];
      for (int i = 0; i < nodes.Count; i++)
      {
        result[i] = nodes[i].Name;
      }

      return result;
    }

    /// <summary>
    /// Hashtable in xml.
    /// </summary>
    /// structure of the XML:<para/>
    /// <![CDATA[
    /// <node>
    ///   <key0 type="Data.TypeOfValue0" value="valueAsString0"/>
    ///   <key1 type="Data.TypeOfValue1" value="valueAsString1"/>
    ///   <key2 type="Data.TypeOfValue2" value="valueAsString2"/>
    /// </node>]]>
    public Hashtable GetSessionDataTypeOfHashTable (string xPath)
    {
      XmlNode	  temp = m_sessionManagementXml.SelectSingleNode (xPath);
      // A missing or childless node gives null, not an empty table.
      if (temp == null || temp.ChildNodes.Count <= 0)
        return null;

      Hashtable h_table = new Hashtable (temp.ChildNodes.Count, 0.5f);
      string  sTypeAsString;
      string  sValueAsString;

      foreach (XmlNode tempNode in temp.ChildNodes)
      {
        sTypeAsString = "";
        sValueAsString = "";
        try
        {
					// A child with fewer than two attributes keeps an empty type name, so the
					// conversion below throws and the catch skips that entry.
					if(tempNode.Attributes.Count >= 2)
					{
						sTypeAsString = tempNode.Attributes["type"].InnerText;
						sValueAsString = tempNode.Attributes["value"].InnerText;
					}
          // The type attribute must be a name Type.GetType resolves; for example type System.Int32
          // with value 5 stores a boxed int 5. Children with the same name overwrite earlier
          // entries.
          h_table[tempNode.Name] = Convert.ChangeType(
            sValueAsString,
            Type.GetType(sTypeAsString), s_SessionCulture);
        }
        catch
        {
          //keine Einträge verworfen werden
        }
      }
      return h_table;
    }



		public DataTable GetSessionDataTypeOfDataTable (string xPath)
		{
			// The table is named after the last path segment; for example //A/Grid gives Grid.
			DataTable dt = new DataTable(xPath.Substring(xPath.LastIndexOf("/") + 1));

			// Each child of Columns gives a column name and, in its text, a type name. The method
			// returns null if either Columns or Rows is missing.
			XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath + "/Columns");
			if (temp == null) return null;

			XmlNodeList nodes = temp.ChildNodes;

			foreach (XmlNode node in nodes)
			{
				DataColumn column = new DataColumn();
				dt.Columns.Add(node.Name , Type.GetType (node.InnerText));
			}


			temp = m_sessionManagementXml.SelectSingleNode (xPath + "/Rows");
			if (temp == null) return null;

			nodes = temp.ChildNodes;
			foreach (XmlNode rowNode in nodes)
			{
				XmlNodeList values = rowNode.ChildNodes;
				DataRow	row = dt.NewRow();
				foreach (XmlNode node in values)
				{

					// The text is assigned as a string and the DataRow converts it to the column
					// type. A child whose name matches no column throws.
					row[node.Name] = node.InnerText;

				}
				dt.Rows.Add(row);
				row = null;
			}

			return dt;
		}


    public byte[] GetSessionDataTypeOfStream (string xPath)
		  {
        MemoryStream memoryStream = new MemoryStream();
        StreamWriter sw = new StreamWriter(memoryStream);

			  try 
			  {
					sw.Write (m_sessionManagementXml.SelectSingleNode (xPath).InnerXml);
			  }
			  catch { return null; }


			  // Closing the writer flushes its buffer into the stream first; ToArray still works
			  // after the stream is closed. A missing node throws inside the try and gives null.
			  sw.Close();
				memoryStream.Close();

        return memoryStream.ToArray();



		  }


    /// <summary>
    /// Get the data from the install path.
    /// </summary>
    public byte[] GetSessionDataTypeOfStreamFromInstallPath(string xPath)
    {
      // The base and user paths are rebuilt from the process module here, independent of the path
      // passed to the constructor.
      Process proc = Process.GetCurrentProcess();
      string sessionFileName = proc.MainModule.ModuleName.Substring (0, 
        proc.MainModule.ModuleName.LastIndexOf('.'));
      sessionFileName = @"SessionManagement\" + sessionFileName + ".xml";

      string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      string sessionManagementFileSave = folder + @"\" + sessionFileName;

      string pStartupPath = proc.MainModule.FileName;
      if (pStartupPath != null)
        pStartupPath = pStartupPath.Substring(0, pStartupPath.LastIndexOf('\\') + 1);
      else
        pStartupPath = "";

      string sessionBaseManagementFile = pStartupPath + sessionFileName;


      MemoryStream memoryStream = new MemoryStream();
      StreamWriter sw = new StreamWriter(memoryStream);
      // The current document is kept so that it can be restored if anything below throws.
      XmlDocument sessionXml = m_sessionManagementXml;

      try 
			{
        // Unsaved edits are written first, because the working document is replaced by the base
        // file next and would otherwise lose them.
        SaveXmlToFile();

        m_sessionManagementXml = null;
        m_sessionManagementXml = new XmlDocument();
        m_sessionManagementXml.XmlResolver = null;
        // The shipped base file is loaded so that the caller receives its default content for
        // xPath.
        m_sessionManagementXml.Load(sessionBaseManagementFile);
        
        sw.Write(m_sessionManagementXml.SelectSingleNode(xPath).InnerXml);
        

        // Reloads the user copy so later calls work on user data again. If anything above throws,
        // the previous document is restored.
        if (File.Exists (sessionManagementFileSave))
        {
          m_sessionManagementXml = null;
          m_sessionManagementXml = new XmlDocument();
          m_sessionManagementXml.XmlResolver = null;
          m_sessionManagementXml.Load(sessionManagementFileSave);
        }
			}
			catch
			{
				// The document from before the call becomes the working copy again, although the
				// save at the start has already happened.
				m_sessionManagementXml = sessionXml;
				return null;
			}


			sw.Close();
			memoryStream.Close();

      return memoryStream.ToArray();



		}

    public void SetSessionData (string xPath, int information)
    {
      // buildXPath creates any missing part, so the select below finds a node; the int is
      // formatted with the fixed culture.
      buildXPath(xPath);
      XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath);
      temp.InnerText = Convert.ToString (information, s_SessionCulture);
    }


    public void SetSessionData (string xPath, string information)
		{
      buildXPath(xPath);
      XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath);
			// On an attribute this sets its value; on an element it replaces all children with one
			// text node.
			temp.InnerText = information;
		}

    public void SetSessionData (string xPath, bool information)
		{
      buildXPath(xPath);
      XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath);
      temp.InnerText = Convert.ToString (information, s_SessionCulture);
		}

    /// <summary>
    /// Hashtable in xml.
		/// </summary>
		/// structure of the XML:<para/>
		/// <![CDATA[
		/// <node>
		///   <key0 type="Data.TypeOfValue0" value="valueAsString0"/>
		///   <key1 type="Data.TypeOfValue1" value="valueAsString1"/>
		///   <key2 type="Data.TypeOfValue2" value="valueAsString2"/>
		/// </node>]]>
		public void SetSessionData (string xPath, Hashtable hashTable)
    {
      string  sDataType;

			foreach (string strKey in hashTable.Keys)
			{
        // The full type name, such as System.Int32, selects the case, and each case runs the same
        // steps. A new key gets its element and both attributes from buildXPath; an existing key
        // has its type and value attributes overwritten.
        sDataType = Convert.ToString(hashTable[strKey].GetType(), s_SessionCulture);

        switch (sDataType)
        {
          case "System.Boolean":
            if (m_sessionManagementXml.SelectSingleNode(xPath + "/" + strKey) == null)
              buildXPath(xPath, hashTable, strKey);
            else
            {
              // The string overload calls buildXPath, so a missing type or value attribute on an
              // existing element is created here.
              SetSessionData(xPath + "/" + strKey + "/@type", sDataType);
              SetSessionData(xPath + "/" + strKey + "/@value",
                Convert.ToString(hashTable[strKey], s_SessionCulture));
            }
            break;
          case "System.Int32":
            if (m_sessionManagementXml.SelectSingleNode(xPath + "/" + strKey) == null)
              buildXPath(xPath, hashTable, strKey);
            else
            {
              SetSessionData(xPath + "/" + strKey + "/@type", sDataType);
              SetSessionData(xPath + "/" + strKey + "/@value",
                Convert.ToString(hashTable[strKey],  s_SessionCulture));
            }
            break;
          default: //case "System.String":
            if (m_sessionManagementXml.SelectSingleNode(xPath + "/" + strKey) == null)
              buildXPath(xPath, hashTable, strKey);
            else
            {
              SetSessionData(xPath + "/" + strKey + "/@type", sDataType);
              SetSessionData(xPath + "/" + strKey + "/@value",
                Convert.ToString(hashTable[strKey], s_SessionCulture));
            }
            break;
        }
			}
		}

		public void SetSessionData (string xPath, DataTable information) 
		{
      // The Columns and Rows elements are built detached and then replace any existing ones under
      // xPath. Each column element stores the type's full name, which the DataTable getter passes
      // back to Type.GetType.
      buildXPath(xPath);
			XmlElement columns = m_sessionManagementXml.CreateElement("Columns");
			foreach (DataColumn dc in information.Columns)
			{
				XmlElement column = m_sessionManagementXml.CreateElement(dc.ColumnName);
				column.InnerText = dc.DataType.ToString();
				columns.AppendChild(column);
			}

			XmlElement  rows = m_sessionManagementXml.CreateElement ("Rows");
			foreach (DataRow dr in information.Rows)
			{
				XmlElement row = m_sessionManagementXml.CreateElement ("Row");
				foreach( DataColumn col in information.Columns)
				{
					XmlElement value = m_sessionManagementXml.CreateElement (col.ColumnName);
					// The cell is formatted by ToString with the current culture, unlike the other
					// setters, which use the fixed culture.
					value.InnerText = dr[col].ToString ();
					row.AppendChild (value);
				}
				rows.AppendChild (row);
			}
			// Old Columns and Rows elements are removed before appending, because the reader
			// selects only the first of each.
			XmlNode temp = m_sessionManagementXml.SelectSingleNode (xPath + "/Columns");
			if (temp != null)
				m_sessionManagementXml.SelectSingleNode (xPath).RemoveChild (temp);

			temp = m_sessionManagementXml.SelectSingleNode (xPath + "/Rows");
			if (temp != null)
				m_sessionManagementXml.SelectSingleNode (xPath).RemoveChild (temp);

			m_sessionManagementXml.SelectSingleNode (xPath).AppendChild(columns);
			m_sessionManagementXml.SelectSingleNode (xPath).AppendChild(rows);


		}


	  public void SetSessionData( string xPath, byte[] information)
		  {
      buildXPath(xPath);
      // The bytes are decoded by StreamReader and parsed as an XML fragment that replaces the
      // node's content; malformed XML makes the setter throw.
      MemoryStream memoryStream = new MemoryStream (information);
      StreamReader sr = new StreamReader (memoryStream);

      m_sessionManagementXml.SelectSingleNode (xPath).InnerXml = sr.ReadToEnd();
		  }	


    /// <summary>
    /// Checks and creates the XML structure according to the given xPath.
    /// </summary>
    /// <param name="m_xPath">XPath of the structure to create</param>
    private void buildXPath(string m_xPath)
    {
      // The path is split on '/', so //SessionManagement/@BaseVersion gives "", "",
      // SessionManagement and @BaseVersion. The walk goes "/" (the document node), then
      // //SessionManagement, then the attribute, which is created on the last existing node held
      // in temp if missing.
      string[] xPathCollection = null;
      char[] cHelper = { '/' };
      xPathCollection = m_xPath.Split(cHelper);


      string sTempPath = xPathCollection[0];
      //first collectionelement = xmlpos 0 is allways defined!
      XmlNode temp = null;
      for (int i = 1; i < xPathCollection.Length; i++)
      {
        sTempPath += "/" + xPathCollection[i];
        if (m_sessionManagementXml.SelectSingleNode(sTempPath) == null)
        {
          //structure doesn't exist
          if (xPathCollection[i].StartsWith("@"))
          {
            //creates attribute collectionelement
            XmlAttribute newAttribute = m_sessionManagementXml.CreateAttribute(xPathCollection[i].Substring(1));
            temp.Attributes.Append(newAttribute);
          }
          else
          {
            //creates element collectionelement
            XmlElement newElement = m_sessionManagementXml.CreateElement(xPathCollection[i]);
            temp.AppendChild(newElement);
          }
          temp = m_sessionManagementXml.SelectSingleNode(sTempPath);
        }
        else
        {
          //structure exists
          temp = m_sessionManagementXml.SelectSingleNode(sTempPath);
        }
      }
    }


    /// <summary>
    /// Checks and creates the XML structure according to the given xPath and hashtable key.
    /// </summary>
    /// <param name="m_xPath">XPath of the parent structure</param>
    /// <param name="m_hashTable">Hashtable holding the value</param>
    /// <param name="m_key">Key of the value in the hashtable</param>
    private void buildXPath(string m_xPath, Hashtable m_hashTable, string m_key)
    {
      // The walk matches the other buildXPath but creates only elements; the final element for the
      // key then gets its type and value attributes.
      m_xPath = m_xPath + "/" + m_key;
      string[] xPathCollection = null;
      char[] cHelper = { '/' };
      xPathCollection = m_xPath.Split(cHelper);


      string sTempPath = xPathCollection[0];
      XmlNode temp = null;
      for (int i = 1; i < xPathCollection.Length; i++)
      {
        sTempPath += "/" + xPathCollection[i];
        if (m_sessionManagementXml.SelectSingleNode(sTempPath) == null)
        {
          XmlElement newElement = m_sessionManagementXml.CreateElement(xPathCollection[i]);
          temp.AppendChild(newElement);
          temp = m_sessionManagementXml.SelectSingleNode(sTempPath);
        }
        else
        {
          temp = m_sessionManagementXml.SelectSingleNode(sTempPath);
        }
      }

      XmlAttribute value = m_sessionManagementXml.CreateAttribute("value");
      // Values use the fixed culture, so true gives "True" with type System.Boolean, which the
      // hashtable getter converts back.
      value.Value = Convert.ToString(m_hashTable[m_key], s_SessionCulture);

      XmlAttribute type = m_sessionManagementXml.CreateAttribute("type");
      type.Value = Convert.ToString(m_hashTable[m_key].GetType(), s_SessionCulture);

      XmlElement element = (XmlElement)m_sessionManagementXml.SelectSingleNode(sTempPath);
      element.SetAttributeNode(type);
      element.SetAttributeNode(value);
    }

		/// <summary>
		/// Remove a Branch of the Xml
		/// </summary>
		/// <param name="xPath">XPath to the branch</param>
		/// <returns>true if removing was successfull, false otherwise</returns>
		public bool removeBranch(string xPath)
		{
			XmlNode temp;
			try
			{
				// A missing node throws here and gives false. An attribute also gives false,
				// because an attribute's ParentNode is null.
				temp = m_sessionManagementXml.SelectSingleNode (xPath).ParentNode;
			}
			catch
			{
				return false;
			}
			temp.RemoveChild (m_sessionManagementXml.SelectSingleNode (xPath));
			return true;
		}

    #region save xml file
    /// <summary>
    /// Method to save the xml session file.
    /// </summary>
    public void SaveXmlToFile()
    {
      try
      {
        m_sessionManagementXml.Save(sessionManagementFileSave);
      }
      catch (UnauthorizedAccessException)
      {
        // On access denied, a read-only file has the flag cleared and the save is tried again.
        // Otherwise the exception is swallowed and nothing is saved.
        FileInfo xmlFileInfo = new FileInfo(sessionManagementFileSave);
        if ((xmlFileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          xmlFileInfo.Attributes ^= FileAttributes.ReadOnly;
          SaveXmlToFile();
        }
      }
      catch (Exception)
      {
        // Other errors, such as a locked file, block the calling thread for five seconds before
        // one more try. A second failure goes to the caller.
        Thread.Sleep(5000);
        m_sessionManagementXml.Save(sessionManagementFileSave);
      }
    }

		

		/// <summary>
		/// Method to reload the sessionmanagement xml
		/// </summary>
		public void Reload ()
		{
			// Unsaved in-memory changes are discarded. The load throws if no user copy has been
			// saved yet.
			m_sessionManagementXml = new XmlDocument();
			m_sessionManagementXml.XmlResolver = null;
			m_sessionManagementXml.Load(sessionManagementFileSave);
		}

    /// <summary>
    /// Method to save the xml file (only for modultest).
    /// </summary>
    /// <param name="dateiname">Name of the target file</param>
    public void SaveXmlToFileModultest(string dateiname)
    {
      // This writes to the given file and leaves the user-copy path untouched.
      m_sessionManagementXml.Save(dateiname);
    }

    #endregion
	}
}
