/*
 * Provides the shared base for grouping objects: it writes an object and its children out as
 * nested XML elements with Attribute and Reference children, and reads such XML back by creating
 * one child object per element and recursing into it. On import, ImportAttributes runs first.
 * Objects with references then run ImportAssignments, saving to the database before or after as
 * SaveBeforeAssignmentImport decides, and only then are child elements descended into. A second
 * part keeps the element and substation assignment attributes consistent: ValidateFeederAssignment
 * reconciles the selected and stored element ids and rebuilds the selection table, and
 * UpdateFeederAssignment resolves m_AssignedObject, may move the owning device under the matching
 * station, and re-registers m_NotificationAssignedObjectChanged on the assigned object and its two
 * ancestors. Static state shared by every instance covers the import flag, the number format used
 * for export and the table of special import types.
 */
using System;
using System.Xml;
using System.Data;
using System.Text;
using System.Globalization;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{

	/// <summary>
    /// This class contains the complete logic to vold grouping obejcts.
	/// It is base class of all greouping objects.
	/// </summary>
	public abstract class PSDGroupBase : ObjectBase, IPSDValues
	{
        // <summary> string for getting resource text in import export flow </summary>
        protected const string m_csResImportPath = "##/Resources/PSD_Import_Export/";

        /// <summary>
        /// Put between the names of two levels by CreateHierarchicalName, giving results such as "N
        /// \ S \ F".
        /// </summary>
        protected const string m_csHierarchicalNameSeparator = " \\ ";

        /// <summary>
        /// Placeholder used by CreateHierarchicalName for each requested level once the walk up the
        /// XML has run out of element ancestors.
        /// </summary>
        protected const string m_csMissedObjectName = "<?>";

        // <summary> local storage of database item </summary>
        protected IItems				m_DataBase  = new Items();

        // <summary> empsty folder names with id's of linked objects </summary>
        // <key>id of linked obejct as string</key>
        // <value>GroupBase object</value>
        public System.Collections.Hashtable m_htNotLinkedPartner= new System.Collections.Hashtable(2);

        /// <summary>
        /// Handler that AddNotificationHandlerToAssignedFeeder attaches to the assigned object and
        /// its parent and grandparent; UpdateFeederAssignment removes it before it resolves a new
        /// assignment.
        /// </summary>
        protected NotificationHandler m_NotificationAssignedObjectChanged;

        /// <summary>
        /// Object last resolved from elementId by UpdateFeederAssignment. It is kept so the
        /// handlers can later be removed from that same object, and so
        /// assignedObjectChanged_Notification can rebuild its hierarchical name.
        /// </summary>
        protected IObjectBase   m_AssignedObject = null;

        // <summary> base directory of resources concerning the request for storing decision </summary>
        protected const string m_csResDecisionStoringErrorMessagePath = "##/Resources/Request/DecisionDialogData/ErrorOnStoring/";

		
		// <summary> notifier for substation / bay value modification </summary>
        private NotificationBusiness m_NotificationTopologyValuesModified = new NotificationBusiness();

        // <summary> notifier for substation / bay modification </summary>
        private NotificationBusiness m_NotificationTopologyModified = new NotificationBusiness();


        /// <summary>
        /// Static, so a single value is shared by all instances in the process instead of one per
        /// object.
        /// </summary>
        public static bool g_bImportRuns = false;

        /// <summary>
        /// Numeric folder kinds; folderTypeUndefined is -1, which lies outside the 0 to 8 range
        /// used by the defined kinds.
        /// </summary>
        public enum folderTypeIds
        {
            folderTypeUndefined = -1,
            folderTypeNetwork   = 0, 
            folderTypeStation   = 1,
            folderTypeDevice    = 2,
            folderTypeBusBar    = 3,
            folderTypeLine      = 4,
            folderTypeFeeder    = 5,
            folderTypeDau       = 6,
            folderTypeChannel   = 7,
            folderTypeSection	= 8
        }

		#region Class Constructor(s)

        public PSDGroupBase(IObjectBase parent)
            : base(parent)
        {
        }

        public PSDGroupBase(long id, IObjectBase parent)
            : base(id, parent)
		{
		}

        /// <summary>
        /// Identity helper: the type passed in is returned unchanged.
        /// </summary>
        protected System.Type ParentTreeType(System.Type p_type)
        {
            return p_type;
        }

        /// <summary>
        /// Builds &lt;Attribute Name=".." Value=".."/&gt; from an attribute row. The value is
        /// converted with the en-US number format, so a decimal such as 1.5 is written with a '.'
        /// whatever the current culture is, and ImportAttributes reads it back as the same text.
        /// </summary>
        private XmlElement GetAttributeElement(XmlDocument p_xmlDoc, DataRow p_curAttrRow)
        {
            XmlElement objAttrElem = p_xmlDoc.CreateElement("Attribute");
            // exports only the name and the value attribute
            XmlAttribute attrNode = p_xmlDoc.CreateAttribute("Name");
            attrNode.Value = p_curAttrRow["attributeName"].ToString();
            objAttrElem.Attributes.Append(attrNode);
            attrNode = p_xmlDoc.CreateAttribute("Value");
            attrNode.Value = System.Convert.ToString(p_curAttrRow["attributeValue"], m_scPSD_NFInfo);
            objAttrElem.Attributes.Append(attrNode);
            return objAttrElem;
        }

        /// <summary>
        /// Strips a trailing "Id" only when it ends the string: "substationId" becomes
        /// "substation", "Id" becomes "", and "Identity" is returned unchanged because its last
        /// "Id" sits at index 0 and not at length-2.
        /// </summary>
        public virtual string GetRefKey(string p_strFullRefName)
        {
            string strRefKey = p_strFullRefName;
            int idPos = strRefKey.LastIndexOf("Id");
            if ( idPos != -1 && strRefKey.Length >= 2 && idPos == strRefKey.Length-2)
            {
                strRefKey = strRefKey.Substring(0, strRefKey.Length-2);
            }
            return strRefKey;
        }

        /// <summary>
        /// Builds a name of p_nLevel levels ending at p_xmlObj, from the root side. Each level's
        /// Name is prepended while walking up ParentNode, with a separator after every level but
        /// the first. Example with level 3, F under S under N: i=2 gives "F", then " \ F"; i=1
        /// gives "S \ F", then " \ S \ F"; i=0 gives "N \ S \ F". The document element's parent is
        /// not an XmlElement, so levels past the root become "&lt;?&gt;". Level 0 returns "".
        /// </summary>
        public virtual string CreateHierarchicalName( XmlElement p_xmlObj, int p_nLevel)
        {
            StringBuilder strBuilder = new StringBuilder(2*p_nLevel);
            XmlElement xmlObj = p_xmlObj;
            for ( int i=p_nLevel-1; i>=0; --i)
            {
                if ( xmlObj != null)
                {
                    strBuilder.Insert(0, xmlObj.GetAttribute("Name"));
                    xmlObj = xmlObj.ParentNode as XmlElement;
                }
                else
                {
                    strBuilder.Insert(0, PSDGroupBase.m_csMissedObjectName );
                }
                if ( i>0)
                {
                    strBuilder.Insert( 0, PSDGroupBase.m_csHierarchicalNameSeparator);
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Marks both the named attribute row and its companion "...Id" row with the same RowError,
        /// so both rows must exist in the attribute table.
        /// </summary>
        public virtual void SetError( string p_strAttrBaseName, string p_strError)
        {
            AttributeTable attrTable = new AttributeTable(Data);
            DataRow curRow = attrTable.GetRow(p_strAttrBaseName);
            curRow.RowError = p_strError;
            curRow = attrTable.GetRow(p_strAttrBaseName+"Id");
            curRow.RowError = p_strError;
        }

        /// <summary>
        /// Looks for the value id in the controlling table first and falls back to the monitoring
        /// table only when that finds nothing. The first matching row is returned. With id 5 the
        /// filter is "availableValueId = 5". A CriticalException is thrown when neither table has
        /// it.
        /// </summary>
        public static DataRow GetPasValuesRow(int p_valueId)
        {
            string filter = "availableValueId = "+p_valueId;
            DataRow pasValuesRow = null;
            DataRow[] foundRows = Manager.PasValuesControlling.Select( filter);
            if ( foundRows.Length <= 0)
            {
                foundRows = Manager.PasValuesMonitoring.Select( filter);
                if ( foundRows.Length <= 0 )
                {
                    throw new CriticalException( "Value not found in table PasValuesControlling and PasValuesMonitoring!");
                }
            }
            pasValuesRow = foundRows[0] as DataRow;
            return pasValuesRow;
        }

        /// <summary>
        /// Returning true makes ImportHierarchy store changed attributes before assignments are
        /// imported, not only afterwards.
        /// </summary>
        public virtual bool SaveBeforeAssignmentImport()
        {
            return false;
        }
		
        /// <summary>
        /// Gates assignment import in ImportHierarchy and the export of Reference rows in
        /// ExportAttributes; the base class reports no references.
        /// </summary>
        public virtual bool HasReferences()
        {
            return( false);
        }

        /// <summary>
        /// When overridden to true, CreateObject looks up an existing object by id instead of
        /// creating a new child.
        /// </summary>
        public virtual bool IsConstantObject()
        {
            return( false);
        }

        /// <summary>
        /// Expects the element to carry a Name attribute; if it is missing, the indexer yields null
        /// and reading Value throws.
        /// </summary>
        public virtual string GetInstanceName(XmlElement p_xmlObj)
        {
            return( p_xmlObj.Attributes["Name"].Value);
        }

        /// <summary>
        /// Returns -1 whenever the Id attribute is missing, non-numeric or outside the long range,
        /// because every failure of the lookup or the conversion is caught.
        /// </summary>
        public virtual long GetInstanceId(XmlElement p_xmlObj)
        {
            long nInstanceId = -1;
            try 
            {
                nInstanceId = Convert.ToInt64( p_xmlObj.Attributes["Id"].Value);
            }
            catch
            {
                nInstanceId = -1;
            }
            return( nInstanceId);
        }

        /// <summary>
        /// Case-sensitive match of the simple type name (without namespace) against
        /// PossibleChildTypes; the first match wins, and null means this parent accepts no child of
        /// that name.
        /// </summary>
        public virtual System.Type GetClassType( string p_strClassName)
        {
            for ( int i=0; i<PossibleChildTypes.Length; ++i)
            {
                if ( PossibleChildTypes[i].Name.Equals(p_strClassName))
                {
                    return( PossibleChildTypes[i]);
                }
            }
            return( null);
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and also accepts numeric text such as "3"; any parse
        /// failure gives ObjectType.Unspecified.
        /// </summary>
        public static ObjectType GetObjectType( string p_strClassName)
        {
            ObjectType ot = ObjectType.Unspecified;
            try 
            {
                ot = (ObjectType)Enum.Parse( typeof(ObjectType), p_strClassName);
            }
            catch 
            {
                ot = ObjectType.Unspecified;
            }
            return( ot);
        }
		
        /// <summary>
        /// Recursive export: the element is named after the Type enum value and gets the object's
        /// own attributes before the children's subtrees, in Children order. The foreach casts each
        /// child, so every child must derive from PSDGroupBase.
        /// </summary>
        public virtual XmlElement ExportHierarchy(XmlDocument p_xmlDoc)
        {
            XmlElement xeRoot = p_xmlDoc.CreateElement(Type.ToString());
            ExportAttributes(p_xmlDoc, xeRoot);
            foreach( PSDGroupBase itemObj in Children)
            {
                XmlElement xeObjRoot = itemObj.ExportHierarchy( p_xmlDoc);
                xeRoot.AppendChild( xeObjRoot);
            }
            return( xeRoot);
        }

		/// <summary>
		/// Imports one object from its XML element, then creates and imports one child object per
		/// nested element that is neither Attribute nor Reference. p_bUpdate is passed unchanged to
		/// every recursive call.
		/// </summary>
		public virtual void ImportHierarchy( bool p_bUpdate, XmlElement p_xmlObj)
        {
            // True also for an object not yet stored (Id below 0), so new objects are saved even
            // when no attribute value differs.
            bool bAttrModified = ImportAttributes( p_xmlObj);

            if( HasReferences())
            {
                // An early save when attributes changed; the flag is then cleared so the same
                // changes are not stored a second time below.
                if ( SaveBeforeAssignmentImport())
                {
                    if ( bAttrModified)
                    {
                        SaveAttributesToDatabase();
                        bAttrModified = false;
                    }
                }
                // ImportAssignments sits on the left of ||, so it still runs when attributes
                // already changed; with the operands swapped, short-circuiting would skip it.
                bAttrModified = ImportAssignments( p_xmlObj) || bAttrModified;
            }

            if( bAttrModified)
            {
                // A single save covers both attribute and assignment changes.
                SaveAttributesToDatabase();
            }

            XmlNodeList allChildren = p_xmlObj.ChildNodes;
            for ( int i=0; i<allChildren.Count; ++i)
            {
                // Every child node is treated as an element; a non-element node such as a comment
                // would give null here and fail on the Name check.
                XmlElement childElement = allChildren[i] as XmlElement;
                if ( (childElement.Name != "Attribute") && (childElement.Name != "Reference") )
                {
                    bool bRefresh = true;
                    // An informational report naming the child is issued before each child object
                    // is created.
                    this.Report(bRefresh, ReportType.Info, ResourceManager.Format(PSDGroupBase.m_csResImportPath+"ObjectImportRuns", GetInstanceName(childElement) ));

                    // CreateObject gives an existing constant object, a new instance of a matching
                    // child type, or null. For special import types the object is constructed
                    // inside CreateObject itself and null comes back, so no recursion follows.
                    PSDGroupBase childObj = CreateObject( childElement.Name, this, childElement) as PSDGroupBase;
                    if( childObj != null)
                    {
                        childObj.ImportHierarchy( p_bUpdate, childElement);
                    }
                    else
                    {
                        // no PSD-Object is created, check if special types is configured for import
                        if( !g_htSpecialImportTypes.ContainsKey(childElement.Name))
                        {
                            bRefresh = false;
                            this.Report(bRefresh, ReportType.Warning, ResourceManager.Format(PSDGroupBase.m_csResImportPath+"CreatingObjectFails", childElement.Name ));
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Default for classes without references: the call reports a warning naming the partner's
		/// type and creates nothing; classes with assignments override it.
		/// </summary>
		public virtual bool CreateAssignment( PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey)
		{
            this.Report(false, ReportType.Warning, ResourceManager.Format(PSDGroupBase.m_csResImportPath+"ClassWithoutAssignments", p_pPartnerObj.Type.ToString() ));
			return( false);
		}

		/// <summary>
		/// Reset the hierarchical assignment of the object. Means the substation, busbar and element
		/// assignments will be cleared.
		/// </summary>
		public virtual void ResetHierarchicalAssignment()
		{
            // Clears all three levels of the hierarchical assignment through ResetAssignment.
            ResetAssignment("substation");
            ResetAssignment("busbar");
            ResetAssignment("element");
		}

		/// <summary>
		/// Reset a given assignment.
		/// </summary>
		/// <param name="p_strAssignmentName">The given assignment to reset.</param>
		public virtual void ResetAssignment(string p_strAssignmentName) 
		{
            // An assignment is stored in two rows: the named row holds the selectable names and
            // the display text, and the "...Id" row holds the id. Here the choices become the
            // parent's children, the id is set to "0" and the display text is cleared; "0" is the
            // same value that ImportAssignment treats as unassigned.
            AttributeTable attrTable = new AttributeTable(Data);
            attrTable.SetValue( p_strAssignmentName, "availableValues", GetSelectorString( Parent));
            attrTable.SetValue( p_strAssignmentName + "Id", "attributeValue", "0");
            attrTable.SetValue( p_strAssignmentName, "attributeValue", "");
		}

		/// <summary>
		/// creates a unique key of substation Id, busbar Id and element Id
		/// </summary>
		/// <param name="p_xmlObj">xml element of object to search for substasion Id, busbar Id and element Id </param>
		/// <returns>unique key of sustation Id, busbar Id and element Id</returns>
		protected virtual string CreateHierarchicalAssignmentKey( XmlElement p_xmlObj)
		{
			// Builds "substation/busbar/element" from the Reference children. For references
			// substationId=12 and elementId=40, the result is "12//40", because a missing slot
			// stays null and string.Format prints it as empty. A later reference of the same name
			// overwrites an earlier one, and references with other names are ignored.
			XmlNodeList references = p_xmlObj.SelectNodes("Reference");
			string[] key = new string[3];
			int id = -1;
			for ( int i=0; i<references.Count; ++i)
			{
                XmlElement xmlRef = references[i] as XmlElement;
				if( xmlRef.GetAttribute("Name") == "substationId")
				{
					id = 0;
				}
				else if( xmlRef.GetAttribute("Name") == "busbarId")
				{
					id = 1;
				}
				else if ( xmlRef.GetAttribute("Name") == "elementId")
				{
					id = 2;
				}

				if ( id > -1 )
				{
					// Resetting id after each hit keeps an unrecognised reference from writing
					// into the slot of the previous match.
					key[id] = xmlRef.GetAttribute("Id");
					id = -1;
				}
			}
            return string.Format("{0}/{1}/{2}", key[0], key[1], key[2]);
		}

        /// <summary>
        /// Builds &lt;Reference Name Id TypeName&gt;: Id comes from the row's attributeValue and
        /// TypeName from its availableValues, both formatted with the en-US number format.
        /// </summary>
        protected virtual XmlElement GetReferenceElement(XmlDocument p_xmlDoc, DataRow p_curAttrRow)
        {
            XmlElement objAttrElem = p_xmlDoc.CreateElement("Reference");
            // exports only the name and the value attribute
            XmlAttribute attrNode = p_xmlDoc.CreateAttribute("Name");
            attrNode.Value = p_curAttrRow["attributeName"].ToString();
            objAttrElem.Attributes.Append(attrNode);
            attrNode = p_xmlDoc.CreateAttribute("Id");
            attrNode.Value = System.Convert.ToString(p_curAttrRow["attributeValue"], m_scPSD_NFInfo);
            objAttrElem.Attributes.Append(attrNode);
            attrNode = p_xmlDoc.CreateAttribute("TypeName");
            attrNode.Value = System.Convert.ToString(p_curAttrRow["availableValues"], m_scPSD_NFInfo);
            objAttrElem.Attributes.Append(attrNode);
            return objAttrElem;
        }

        /// <summary>
        /// Report an failure or an info.
        /// 
        /// </summary>
        /// <param name="p_bSuppressAssert">True, if you want that no assertion is made.</param>
        /// <param name="p_Type">Type of <code>ReportType</code>.</param>
        /// <param name="p_strMsg">The text of the report.&nbsp;<br /> should be a reference to a resource</param>
        protected void Report(bool p_bSuppressAssert, ReportType p_Type, string p_strMsg) 
        {
            // Forwards the message to the shared reporter with this object as source;
            // p_bSuppressAssert plays no part in the call.
            Reporter.Singleton.Report(this, p_Type, p_strMsg);
        }

        protected virtual void ExportAttributes( XmlDocument p_xmlDoc, XmlElement p_xmlObj)
        {
            // The object's id is written as an XML attribute; GetInstanceId reads it back on
            // import.
            XmlAttribute attrNode = p_xmlDoc.CreateAttribute("Id");
            attrNode.Value = Id.ToString();
            p_xmlObj.Attributes.Append(attrNode);
            // Looks up the name row by NameAttributeKey. Only Added, modified-current and
            // Unchanged rows count, so a deleted name row is not exported. If no row matches, the
            // Name attribute is written as empty.
            DataRow[] foundRows = Data.Select("attributeName = '" + NameAttributeKey + "'",
                "", DataViewRowState.Added|DataViewRowState.ModifiedCurrent|DataViewRowState.Unchanged);

            attrNode = p_xmlDoc.CreateAttribute("Name");
            attrNode.Value = foundRows.Length > 0 ? foundRows[0]["attributeValue"].ToString() : string.Empty;
            p_xmlObj.Attributes.Append(attrNode);
            XmlElement objAttrElem = null;

            // Non-reference rows are exported first, sorted by attributeName, so the output order
            // does not depend on row order.
            DataRow[] attrRows = Data.Select("categoryTypeName <> 'Reference'", "attributeName ASC");
            foreach (DataRow curAttrRow in attrRows)
            {
                objAttrElem = GetAttributeElement(p_xmlDoc, curAttrRow);
                p_xmlObj.AppendChild(objAttrElem);
            }

            if ( HasReferences() )
            {
                // Reference rows follow the Attribute elements and are written only for objects
                // that report references.
                DataRow[] refRows = Data.Select("categoryTypeName = 'Reference'", "attributeName ASC");
                foreach (DataRow curRefRow in refRows)
                {
                    objAttrElem = GetReferenceElement(p_xmlDoc, curRefRow);
                    p_xmlObj.AppendChild(objAttrElem);
                }
            }
        }

        protected virtual IObjectBase CreateObject(string p_strClassName, IObjectBase p_objParent, XmlElement p_xmlObj)
        {
            // Class names not starting with "PSD" only produce a warning; creation is still
            // attempted below.
            string strError = ResourceManager.Format(m_csResImportPath+"NoPSDClass", p_strClassName );
            if ( p_strClassName.IndexOf("PSD") != 0 )
            {
                Reporter.Singleton.Report(this, ReportType.Warning, strError);
            }

            if( IsConstantObject())
            {
                // A constant object is never instantiated: its id and the ObjectType parsed from
                // the element name select an existing object, and null is returned after a warning
                // when none is found.
                long nConstantId = GetInstanceId(p_xmlObj);
                IObjectBase constantObj = Manager.FindObject( nConstantId, GetObjectType(p_strClassName));
                if( constantObj == null)
                {
                    this.Report(false, ReportType.Warning, ResourceManager.Format(m_csResImportPath+"NoConstantObject", p_strClassName, nConstantId.ToString(), GetInstanceName(p_xmlObj)));
                }
                return constantObj;
            }
            Type classType = GetClassType( p_strClassName);
            if ( classType != null )
            {
                object[] args = { this };
                // Reflection requires a constructor that takes the parent as its single argument;
                // a type without one makes CreateInstance throw.
                IObjectBase createdObj = System.Activator.CreateInstance( classType, args) as IObjectBase;
                return( createdObj);
            }
            else if ( g_htSpecialImportTypes.ContainsKey(p_strClassName))
            {
                object[] args = { this, p_xmlObj };                
                Type specialType = g_htSpecialImportTypes[p_strClassName] as Type;
                // Special types are constructed with the parent and the XML element and must
                // handle the element themselves; the instance is not returned, so the caller sees
                // null.
                System.Activator.CreateInstance( specialType, args);
            }
            else
            {
                Report(false, ReportType.Warning, string.Format("NoPossibleChildTypeDefined", p_strClassName));
            }
            return null;
        }

        /// <summary>
        /// Hook for subclasses to skip named attributes during import; the base class imports all
        /// of them.
        /// </summary>
        protected virtual bool IsAttributeToImport( string p_strName)
        {
            return true;
        }

        /// <summary>
        /// Copies Attribute values from XML into the attribute table and returns whether anything
        /// changed or the object is new.
        /// </summary>
        protected virtual bool ImportAttributes(XmlElement p_xmlObj)
        {
            bool bChanged = Id<0;
            AttributeTable attrTable = new AttributeTable(Data);
            XmlNodeList attributes = p_xmlObj.SelectNodes("Attribute");
            for ( int i=0; i<attributes.Count; ++i)
            {
                XmlNode attrElement = attributes[i];
                string strAttrName = attrElement.Attributes["Name"].Value;
                string strAttrValue = attrElement.Attributes["Value"].Value;
                if ( IsAttributeToImport( strAttrName))
                {
                    DataRow foundRow = attrTable.GetRow(strAttrName);
                    if (foundRow != null) 
                    {
                        // A value is changed only for a row that is not read-only, is visible and
                        // differs. Example: readonly "N", visible "Y", stored "10", XML "12" gives
                        // "12" and marks the object as changed; an equal value or a read-only row
                        // leaves the row as it is.
                        if (foundRow["readonly"].ToString() != "Y" && foundRow["visible"].ToString() == "Y" 
                            && foundRow["attributeValue"].ToString() != strAttrValue) 
                        {
                            foundRow["attributeValue"] = strAttrValue;
                            bChanged = true;
                        }
                    }
                    else
                    {
                        // An attribute unknown to this object is not dropped: it is reported, then
                        // added as a new text-box row in the common category with a resource path
                        // built from its name, and the object counts as changed.
                        this.Report(false, ReportType.Warning, ResourceManager.Format(m_csResImportPath+"NoAttributePredefined", ((XmlElement)p_xmlObj).Name, strAttrName));
                        InsertAttributeIntoTable( attrTable.DataTable, strAttrName, "##/Resources/PSDGroupBase/Attributes/"+strAttrName, strAttrValue, "",
                                                  "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', -1   );
                        bChanged = true;
                    }
                }
            }
            return bChanged;
        }


        /// <summary>
        /// A feeder or busbar partner fills the element assignment and then climbs to its nearest
        /// PSDGroupStation ancestor, which becomes the substation assignment. Any other partner is
        /// itself used as the substation. The climb expects such a station above the partner.
        /// </summary>
        protected virtual void FillHierarchicalAssignment(PSDGroupBase p_objPartner)
        {
            AttributeTable attrTable = new AttributeTable(Data);
            PSDGroupBase objParent = p_objPartner as PSDGroupBase;
            if( (objParent.GetType() == typeof(PSDTopologyFeeder))
                || (objParent.GetType() == typeof(PSDTopologyBusBar)))
            { 
                FillAssignment( attrTable, "element", objParent);
                do
                {
                    objParent = objParent.Parent as PSDGroupBase;
                }
                while( objParent.GetType() != typeof( PSDGroupStation));
            }
            FillAssignment( attrTable, "substation", objParent);
        }

        /// <summary>
        /// Sets the same two rows as ResetAssignment, but with the partner's values: the choices
        /// are the partner's siblings, the id row gets the partner's id, and the display row gets
        /// its name.
        /// </summary>
        protected virtual void FillAssignment( AttributeTable p_attrTable, string p_strAssignmentName, PSDGroupBase p_objPartner)
        {
            p_attrTable.SetValue( p_strAssignmentName, "availableValues", GetSelectorString( p_objPartner.Parent));
            p_attrTable.SetValue( p_strAssignmentName + "Id", "attributeValue", p_objPartner.Id.ToString());
            p_attrTable.SetValue( p_strAssignmentName, "attributeValue", p_objPartner.Name);
        }

        /// <summary>
        /// The base class imports no assignments; classes that report references override this.
        /// </summary>
        protected virtual bool ImportAssignments( XmlElement p_xmlObj)
        {
            return false;
        }

        /// <summary>
        /// Resolves one Reference element against p_htPartner, keyed by id text. It returns true
        /// when the assignment was reset or created, and false after reporting an invalid or
        /// unresolved id.
        /// </summary>
        protected virtual bool ImportAssignment( XmlElement p_xmlObj, XmlElement p_xmlRef, System.Collections.Hashtable p_htRefs, 
            System.Collections.Hashtable p_htPartner, bool p_bRemovePartner)
        {
            string strError = null;
            string strId = p_xmlObj.GetAttribute("Id");
            string strRefName = p_xmlRef.GetAttribute("Name");
            string strRefId = p_xmlRef.GetAttribute("Id");
            // An id must be non-empty and start with a digit; "" or "x5" is reported as an error
            // and nothing is recorded.
            if ( (strRefId  == null ) || (strRefId.Length <= 0) || !Char.IsDigit( strRefId, 0))
            {
                strError = ResourceManager.Format(m_csResImportPath+"InvalidAssignmentId", 
                                                  strRefId != null ? strRefId : "null",
                                                  p_xmlObj.GetAttribute("Name"), 
                                                  strRefName );
                Report(true, ReportType.Error, strError);
                return false;
            }
            // Hashtable.Add throws on a duplicate key, so this object may be recorded only once
            // per p_htRefs table.
            p_htRefs.Add(this, strRefId);
            // Any id starting with '0', such as "0", clears the assignment. Dropping the last two
            // characters turns "busbarId" into "busbar" for ResetAssignment.
            if ( strRefId[0] == '0' )
            {
                ResetAssignment(strRefName.Substring(0, strRefName.Length-2));
                return true;
            }

            PSDGroupBase pPartnerObj = p_htPartner[strRefId] as PSDGroupBase;
            if ( pPartnerObj != null )
            {
                CreateAssignment( pPartnerObj, strRefId, GetRefKey(strRefName));
                if ( p_bRemovePartner)
                {
                    // Removing the matched partner makes a later reference with the same id fall
                    // through to the not-found warning.
                    p_htPartner.Remove( strRefId);
                }
                return true;
            }
            strError = ResourceManager.Format( m_csResImportPath + "AssignmentObjectNotFound",
                                                  p_xmlRef.GetAttribute("TypeName"),
                                                  strRefId,
                                                  p_xmlObj.GetAttribute("Name"), 
                                                  strRefName );
            Report(false, ReportType.Warning, strError);
            return false;
        }
		#endregion Class Constructor(s)
	
		#region Protected methods
		protected void InsertFolderNameAttribute()
		{
			// Adds the row keyed by NameAttributeKey ("folderName") in the folder category, with
			// its text length limited by the folder-name domain.
			InsertAttributeIntoTable( m_Data.Tables[ObjectBase.AttributeTableName], NameAttributeKey, "##/Resources/" + Type.ToString() + "/Attributes/folderName", "", "", 
				                                                       "##/Resources/Categories/Folder", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
		}

        /// <summary>
        /// Schema for the assignment selection menu: each row is one menu entry with its tree
        /// depth, its enabled and activated flags and the object it stands for.
        /// </summary>
        protected DataTable CreateAssignmentSelectionTable()
        {
            DataTable tmpTable = new DataTable( AssignmentTableName);
            tmpTable.Columns.Add( "itemName", typeof(string));
            tmpTable.Columns.Add( "itemID", typeof(long));
            tmpTable.Columns.Add( "treeLevel", typeof(int));
            tmpTable.Columns.Add( "isParent", typeof(bool));
            tmpTable.Columns.Add( "enabled", typeof(bool));
            tmpTable.Columns.Add( "activated", typeof(bool));
            tmpTable.Columns.Add( "itemType", typeof(SelectionMenuItemType));
            tmpTable.Columns.Add( "itemObject", typeof(object));
                
            return( tmpTable);
        }

        protected DataRow InsertAssignmentItemIntoTable( DataTable assignmentDataTable, string itemName, long itemID, int treeLevel,
            bool isParent, bool enabled, bool activated, SelectionMenuItemType itemType, object itemObject)
        {
            // The row is appended to the table at once, so rows appear in the menu in the order
            // they are inserted.
            DataRow dataRow = assignmentDataTable.NewRow();
            dataRow["itemName"] = itemName;
            dataRow["itemID"] = itemID;
            dataRow["treeLevel"] = treeLevel;
            dataRow["isParent"] = isParent;
            dataRow["enabled"] = enabled;
            dataRow["activated"] = activated;
            dataRow["itemType"] = itemType;
            dataRow["itemObject"] = itemObject;

            assignmentDataTable.Rows.Add( dataRow);
            return( dataRow);
        }

        /// <summary>
        /// Gets full item path of a given object that represents the item.
        /// </summary>
        /// <param name="p_Object">Pointer to the ObjectBase to get the item path.</param>
        /// <returns>Reference to a <code>string</code> containing the full item path.</returns>
        protected string GetHierarchicalName(IObjectBase p_Object)
        {
            if(null == p_Object)
                return(" ");

            RequestObject req = new RequestObject(RequestObject.RequestType.RequestHierarchicalName);
            req.Context = p_Object;
            req.Data = null;
            Manager.Singleton.DoRequest(req);

            if(req.Status == RequestObject.RequestStatus.Ok)
                return(req.Result as string);
            
            return(" ");
        }

        /// <summary>
        /// Builds the selector string of all children names of a given container.
        /// </summary>
        /// <param name="p_objContainer">The container whose children are listed.</param>
        /// <returns>An empty entry followed by the children names, separated by ';'.</returns>
        protected string GetSelectorString(IObjectBase p_objContainer)
        {
            // Children A and B give " ;A;B". The leading blank entry stands for "no selection", so
            // an empty container gives just " ".
            StringBuilder strSelector = new StringBuilder(1 + 2*p_objContainer.Children.Count);
            strSelector.Append(" ");
            foreach( ObjectBase childObj in p_objContainer.Children)
            {
                strSelector.Append(";");
                strSelector.Append(childObj.Name);
            }
            return strSelector.ToString();
        }
        
        /// <summary>
        /// Refreshes the choices of an assignment row and, when its stored id is above 0, looks up
        /// that object and shows its name. An id of 0 or below leaves the display text unchanged
        /// and returns null.
        /// </summary>
        protected IObjectBase UpdateAssignmentData( AttributeTable p_attrTable, string p_strRefAttrName, IObjectBase p_objContainer, ObjectType p_objType)
        {
            IObjectBase aObject = null;
            p_attrTable.SetValue( p_strRefAttrName, "availableValues", GetSelectorString( p_objContainer));
            long refId = Convert.ToInt32( p_attrTable.GetValue( p_strRefAttrName+"Id", "attributeValue") );
            if ( refId > 0 )
            {
                aObject = Manager.FindObject( refId, p_objType);
                p_attrTable.SetValue( p_strRefAttrName, "attributeValue", aObject.Name);
            }
            return( aObject);
        }

        protected void ValidateFeederAssignment( AttributeTable attrTable)
        {
            try
            {
                // The "element" row's value holds the id picked in the selector, while "elementId"
                // holds the id currently stored; a difference means the user has made a new
                // choice.
                long selectorId = Convert.ToInt64( attrTable.GetValue("element", "attributeValue"));
                long goId = Convert.ToInt64( attrTable.GetValue("elementId", "attributeValue"));
                if( goId != selectorId)
                {
                    bool assignmentFound = false;
                    // Without a stored id, the PSDGroupChannel children are checked for an element
                    // other than the selected one; only such a conflict leads to a question to the
                    // user.
                    if ( goId <= 0)
                    {   // search for an assignment
                        foreach ( IObjectBase childObj in this.Children)
                        {
                            if( childObj.Type == ObjectType.PSDGroupChannel)
                            {
                                AttributeTable childAttrTable = new AttributeTable(childObj.Data);
                                long childGoId = Convert.ToInt64( childAttrTable.GetValue("elementId", "attributeValue"));
                                if ( (childGoId > 0) && (childGoId != selectorId) )
                                {
                                    assignmentFound = true;
                                }
                            }
                        }
                    }

                    bool canOverwriteAssignment = true;
                    if ( assignmentFound)
                    {
                        String messagePath;
                        // The dialog resource path depends on the object type; any type not listed
                        // uses the device texts.
                        if( Type == ObjectType.PSDGroupDevice)
                        {
                            messagePath = "##/Resources/Request/DecisionDialogData/AssignDevice/";
                        }
                        else if( Type == ObjectType.PSDGroupDau)
                        {
                            messagePath = "##/Resources/Request/DecisionDialogData/AssignDau/";
                        }
                        else if ( Type == ObjectType.PSDGroupChannelGroup)
                        {
                            messagePath = "##/Resources/Request/DecisionDialogData/AssignChannelGroup/";
                        }
                        else
                        {
                            messagePath = "##/Resources/Request/DecisionDialogData/AssignDevice/";
                        }

                        canOverwriteAssignment = AskUserForDeletionAllowed( messagePath);
                    }
                    if ( canOverwriteAssignment )
                    {
                        attrTable.SetValue( "elementId", "attributeValue", selectorId.ToString());
                        // The selected id is resolved as a feeder first and then as a line, to
                        // build the display name.
                        IObjectBase feederObj = Manager.FindObject( selectorId, ObjectType.PSDTopologyFeeder);
                        if ( feederObj == null)
                        {
                            feederObj = Manager.FindObject( selectorId, ObjectType.PSDGroupLine);
                        }
                        attrTable.SetValue( "element", "attributeValue", GetHierarchicalName( feederObj));
                    }
                    else
                    {	// the user doesnt want to overwrite the old assignment
                        // Refusal stores -1, which makes UpdateFeederAssignment skip the lookup,
                        // and shows a blank name.
                        attrTable.SetValue( "elementId", "attributeValue", "-1");
                        attrTable.SetValue( "element", "attributeValue", " ");
                    }
                }
                else
                {
                    // Same id as before: only the display name is refreshed, for example after the
                    // feeder was renamed.
                    IObjectBase feederObj = Manager.FindObject( selectorId, ObjectType.PSDTopologyFeeder);
                    if ( feederObj == null)
                    {
                        feederObj = Manager.FindObject( selectorId, ObjectType.PSDGroupLine);
                    }
                    attrTable.SetValue( "element", "attributeValue", GetHierarchicalName( feederObj));
                }
            }
            catch(Exception)
            {
            }
            // Runs even after an exception in the block above, such as non-numeric text in either
            // row, so the selection menu is rebuilt in every case.
            UpdateAssignmentSelectionTable(attrTable);
        }

        /// <summary>
        /// Rebuilds the element selection menu: a delete entry, then per station its second-level
        /// objects and their children as three-level rows, placed in the DataSet held in the
        /// "element" row's additionalData.
        /// </summary>
        protected virtual void UpdateAssignmentSelectionTable( AttributeTable attrTable)
        {
            long goId = Convert.ToInt64( attrTable.GetValue("elementId", "attributeValue"));
            long refId = 0;

            IObjectBase hierarchie = this;
            // Climbs from this object itself to the nearest PSDGroupDevice; that device's
            // substationId limits which stations are enabled.
            while ( (hierarchie != null) && (hierarchie.Type != ObjectType.PSDGroupDevice))
            {
                hierarchie = hierarchie.Parent;
            }

            if ( hierarchie != null )
            {
                AttributeTable hierarchieAttrTable = new AttributeTable(hierarchie.Data);
                refId = Convert.ToInt64(hierarchieAttrTable.GetValue( "substationId", "attributeValue"));
            }

            bool isVoltageSelected = false;
            try
            {
                // Only a quantity of exactly "Voltage" enables the second-level entries; a missing
                // row or any other failure counts as not voltage.
                string strQuantityType = attrTable.GetValue("quantity", "attributeValue").ToString();				
                isVoltageSelected = (strQuantityType == "Voltage");
            }
            catch(System.Exception)
            {
                isVoltageSelected = false;
            }

            DataTable tmpTable = CreateAssignmentSelectionTable();
            // The delete entry is activated when nothing is assigned, which means an elementId of
            // 0 or below.
            InsertAssignmentItemIntoTable( tmpTable, "delete assignment", 0, 1, false, true, goId <= 0,
                    SelectionMenuItemType.Delete, "##/Resources/EditCommands/Assignment/Delete");

            // Its children are iterated as the stations of the menu, their children as the second
            // level and their grandchildren as the third.
            IObjectBase feederRootObj = Manager.FindObject(-4, ObjectType.PSDTopologyDummy);
            foreach( ObjectBase substationObj in feederRootObj.Children)
            {
                bool overallEnabled = true;
                if ( refId > 0)
                {
                    // With substationId 12, only the child with id 12 stays enabled and the others
                    // add no rows; with 0 or below, all are enabled.
                    overallEnabled = (substationObj.Id == refId);
                }
                bool voltageEnabled = (overallEnabled && isVoltageSelected);
                bool firstEnabledFeeder = false;
                foreach ( ObjectBase feederLevelObj in substationObj.Children)
                {
                    // Second-level objects without children are listed only when the station is
                    // enabled and the quantity is voltage.
                    if ( feederLevelObj.Children.Count == 0)
                    {
                        if ( voltageEnabled)
                        {
                            if ( !firstEnabledFeeder)
                            {
                                // The station header is inserted once, just before its first
                                // listed entry, and is not enabled itself, so it only groups its
                                // rows.
                                InsertAssignmentItemIntoTable(tmpTable, substationObj.Name, substationObj.Id, 1, true, false, false,
                                    SelectionMenuItemType.Object, substationObj);
                                firstEnabledFeeder = true;
                            }
                            InsertAssignmentItemIntoTable(tmpTable, feederLevelObj.Name, feederLevelObj.Id, 2, true, voltageEnabled, 
                                feederLevelObj.Id == goId, SelectionMenuItemType.Object, feederLevelObj);
                        }
                    }
                    else
                    {
                        bool firstEnabledLevel = false;
                        // A second-level object with children is listed once as a parent row
                        // (enabled only for voltage), followed by each child as an enabled level-3
                        // row.
                        foreach ( ObjectBase embeddedFeeder in feederLevelObj.Children)
                        {
                            if ( overallEnabled)
                            {
                                if ( !firstEnabledFeeder)
                                {
                                    InsertAssignmentItemIntoTable(tmpTable, substationObj.Name, substationObj.Id, 1, true, false, false,
                                        SelectionMenuItemType.Object, substationObj);
                                    firstEnabledFeeder = true;
                                }
                                if ( !firstEnabledLevel)
                                {
                                    InsertAssignmentItemIntoTable(tmpTable, feederLevelObj.Name, feederLevelObj.Id, 2, true, voltageEnabled, 
                                        feederLevelObj.Id == goId, SelectionMenuItemType.Object, feederLevelObj);
                                    firstEnabledLevel = true;
                                }
                                InsertAssignmentItemIntoTable(tmpTable, embeddedFeeder.Name, embeddedFeeder.Id, 3, false, overallEnabled,
                                    embeddedFeeder.Id == goId, SelectionMenuItemType.Object, embeddedFeeder);
                            }
                        } // inner foreach loop
                    }
                }// outer foreach loop
            }

            // If the table is still empty, insert default item
            if ( tmpTable.Rows.Count == 0)
            {
                InsertAssignmentItemIntoTable( tmpTable, "no assignable object found", 0, 1, false, false, false,
                    SelectionMenuItemType.Neutral, "##/Resources/EditCommands/Assignment/Empty");
            }

            // The menu is published only when the "element" row holds a DataSet; its previous
            // tables are replaced with the new one.
            DataSet assignmentDataSet = attrTable.GetValue( "element", "additionalData") as DataSet;
            if( assignmentDataSet != null)
            {
                assignmentDataSet.Tables.Clear();
                assignmentDataSet.Tables.Add(tmpTable);
            }
        }

        protected void UpdateFeederAssignment()
        {

            // First remove the listeners
            RemoveNotificationHandlerFromAssignedFeeder(m_AssignedObject, m_NotificationAssignedObjectChanged);

            AttributeTable attrTable = new AttributeTable(Data);
            long goId = Convert.ToInt64( attrTable.GetValue("elementId", "attributeValue"));
            // -1 means "no assignment"; ValidateFeederAssignment stores it when the user refuses
            // to overwrite.
            if( goId != -1)
            {
                // The id is tried as a feeder, then as a line, then as a busbar, and the first
                // object found is kept.
                m_AssignedObject = Manager.FindObject( goId, ObjectType.PSDTopologyFeeder);
                if ( m_AssignedObject == null)
                {
                    m_AssignedObject = Manager.FindObject( goId, ObjectType.PSDGroupLine);
                }
                // a voltage channel may measure a busbar (its selection offers them)
                if ( m_AssignedObject == null)
                {
                    m_AssignedObject = Manager.FindObject( goId, ObjectType.PSDTopologyBusBar);
                }

                // An id that resolves to nothing still sets the display value, which then becomes
                // a single space.
                attrTable.SetValue( "element", "attributeValue", GetHierarchicalName( m_AssignedObject));

                // check if an assigned feeder was found
                if(m_AssignedObject != null)
                {
                    // Check if the station assignment of the feeder must be changed.
                    IObjectBase assignedStation = m_AssignedObject;
                    // The climb starts at the parent and expects a PSDGroupStation somewhere above
                    // the assigned object.
                    do
                    {
                        assignedStation = assignedStation.Parent;
                    }
                    while( assignedStation.Type != ObjectType.PSDGroupStation);
                
                    long selectedSubstationId = assignedStation.Id;
                    long devSubsAssId = Convert.ToInt64( attrTable.GetValue("substationId", "attributeValue"));

                    // The device is moved only when a station was found and the device has no
                    // substation assignment yet (0 or below).
                    if( selectedSubstationId > 0 && devSubsAssId <= 0)
                    {
                        IObjectBase newSubStation = Manager.FindObject( selectedSubstationId, ObjectType.PSDConfigStation);
                    
                        if( newSubStation != null)
                        {
                            // Climbs from this object to the owning PSDGroupDevice; a device that
                            // is already under the selected station is left alone.
                            IObjectBase parentDevice = this;
                            while( parentDevice.Type != ObjectType.PSDGroupDevice)
                            {
                                parentDevice = parentDevice.Parent;
                            }
                            PSDGroupDevice	dev = parentDevice as PSDGroupDevice;

                            if( dev.Parent.Id != selectedSubstationId)
                            {
                                AttributeTable devAttrTable = new AttributeTable(dev.Data);
                                string family = devAttrTable.GetValue("family", "attributeValue").ToString();
                                // Devices of the "OSCILLOSTORE" family are never moved here.
                                if( family != "OSCILLOSTORE")
                                {									
                                    PSDGroupDevice.ResultCheckSubstation result = PSDGroupDevice.ResultCheckSubstation.NONE;
                                    // A childless device skips the check and counts as NONE; the
                                    // out values returned by the check are not used here.
                                    if (dev.Children.Count > 0)
                                    {
                                        long outdau = 0;
                                        long outsection = 0;
                                        result = dev.CheckSubstationAssignment(ref outdau, ref outsection);
                                    }                                
                                    if ( result == PSDGroupDevice.ResultCheckSubstation.NONE)
                                    {									
                                        // Order matters: Delete is announced while the device
                                        // still hangs under its old parent, then it is removed by
                                        // id, reparented, the new parent announces its changed
                                        // topology, and finally the substation assignment is
                                        // stored.
                                        dev.Notify(NotificationType.Delete);
                                        dev.Parent.Children.Remove(dev.Id); 
                                        dev.Parent = newSubStation;
                                        dev.Parent.Notify( NotificationType.ModifyTopology);

                                        dev.SetSubstationAssignment( selectedSubstationId);
                                        dev.SaveAttributesToDatabase();                                               
                                    }
                                }
                            }
                        }
                    }
                    // The substation id is updated on this object whether or not the device was
                    // moved.
                    attrTable.SetValue( "substationId", "attributeValue", selectedSubstationId.ToString());
                }
            }

            DataSet assignmentDataSet = attrTable.GetValue( "element", "additionalData") as DataSet;
            if( assignmentDataSet != null)
            {
                // Emptying the menu DataSet makes the next UpdateAssignmentSelectionTable call
                // fill it from scratch.
                assignmentDataSet.Tables.Clear();
            }

            // Add the Notification Handler to the new assigned Feeder.
            AddNotificationHandlerToAssignedFeeder(m_AssignedObject, m_NotificationAssignedObjectChanged);        
        }

        /// <summary>
        /// Registers the handler for renames and deletions of the assigned object, its parent and
        /// its grandparent, since any of them changes the hierarchical name shown in "element".
        /// Both ancestors must exist.
        /// </summary>
        private void AddNotificationHandlerToAssignedFeeder( IObjectBase p_Feeeder, NotificationHandler p_NotificationHandler)
        {
            // now register to the feeder (or line) object if something changes
            if(p_Feeeder != null)
            {
                p_Feeeder.NotificationNameModified.Add(p_NotificationHandler);
                p_Feeeder.Parent.NotificationNameModified.Add(p_NotificationHandler);
                p_Feeeder.Parent.Parent.NotificationNameModified.Add(p_NotificationHandler);
                                
                p_Feeeder.NotificationObjectDeleted.Add(p_NotificationHandler);
                p_Feeeder.Parent.NotificationObjectDeleted.Add(p_NotificationHandler);
                p_Feeeder.Parent.Parent.NotificationObjectDeleted.Add(p_NotificationHandler);                
            }
        }

        /// <summary>
        /// Counterpart of AddNotificationHandlerToAssignedFeeder; it has to receive the same object
        /// that was registered, otherwise handlers stay attached to the old ancestors.
        /// </summary>
        protected virtual void RemoveNotificationHandlerFromAssignedFeeder( IObjectBase p_Feeeder, NotificationHandler p_NotificationHandler)
        {
            if(p_Feeeder != null)
            {
                p_Feeeder.NotificationNameModified.Remove(p_NotificationHandler);
                p_Feeeder.Parent.NotificationNameModified.Remove(p_NotificationHandler);
                p_Feeeder.Parent.Parent.NotificationNameModified.Remove(p_NotificationHandler);
            
                p_Feeeder.NotificationObjectDeleted.Remove(p_NotificationHandler);
                p_Feeeder.Parent.NotificationObjectDeleted.Remove(p_NotificationHandler);
                p_Feeeder.Parent.Parent.NotificationObjectDeleted.Remove(p_NotificationHandler);
                p_Feeeder = null;
            }
        }


        /// <summary>
        /// Passing m_Id by reference lets the store give a new object its database id; with
        /// storeValues the Values table is stored as well.
        /// </summary>
        protected void DoStore(bool storeValues)
        {
            if( storeValues)
            {
                m_DataBase.StoreItem(m_Type, ref m_Id, Data, Values);
            }
            else
            {
                m_DataBase.StoreItem(m_Type, ref m_Id, Data);
            }
        }

        /// <summary>
        /// 
        /// Request user for allowance for deletion of existing assignments
        /// </summary>      
        /// <returns>True if, if the user allows for the deletion</returns>
        protected bool AskUserForDeletionAllowed(String messagePath)
        {
            // Default return is false
            bool retVal = false;

            // Creating of DecisionDialogData
            RequestObject.DecisionDialogData dialogData = new RequestObject.DecisionDialogData();
            dialogData.Caption = messagePath+"Caption";
            dialogData.Help = messagePath+"Message";
            dialogData.Buttons = RequestObject.DecisionDialogData.ButtonType.Yes_No;
            dialogData.Result = RequestObject.DecisionDialogData.ResultType.Undecided;
            dialogData.Message = messagePath+"Message";

            // Initialising Request-Object
            RequestObject req = new RequestObject(RequestObject.RequestType.RequestDecision);
            req.Context = (IObjectBase)this;
            req.Data = dialogData;

            Manager.Singleton.DoRequest(req);

            // Check if Manager successfully handled request
            if (req.Status == RequestObject.RequestStatus.InProcess || req.Data != dialogData)
            {
                throw new InfoException("Error in Request Handling: "  + req.ToString());
            }

            if (req.Status == RequestObject.RequestStatus.Error)
            {
                if (req.Exception != null)
                {
                    // The request's own exception is rethrown when present; otherwise an
                    // InfoException is thrown.
                    throw req.Exception;
                }
                throw new  InfoException("Unknown Error in 'RequestDecision'");
            }
            else
            {
                // Only Ok together with Yes gives true; No, Undecided or any other outcome gives
                // false.
                if (req.Status == RequestObject.RequestStatus.Ok && ((RequestObject.DecisionDialogData)(req.Data)).Result == RequestObject.DecisionDialogData.ResultType.No)
                {
                    return retVal;//no accession
                }
                else
                {
                    if (req.Status == RequestObject.RequestStatus.Ok && ((RequestObject.DecisionDialogData)(req.Data)).Result == RequestObject.DecisionDialogData.ResultType.Yes)
                    {
                        retVal = true;//accession
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Handler registered on the assigned object and its ancestors. An attribute change
        /// rebuilds the shown name, while a Delete clears both the name (to a single space) and the
        /// id (to "0"); in both cases this object then announces its own attribute change.
        /// </summary>
        protected virtual void assignedObjectChanged_Notification(object sender, NotificationEventArgs e)
        {
            if(e.Type == NotificationType.ModifyAttributes && m_AssignedObject != null)
            {
                AttributeTable attrTable = new AttributeTable(Data);
                attrTable.SetValue( "element", "attributeValue", GetHierarchicalName(m_AssignedObject));

                Notify(NotificationType.ModifyAttributes);           
            }

            if (e.Type == NotificationType.Delete)
            {
                AttributeTable attrTable = new AttributeTable(Data);
                attrTable.SetValue("element", "attributeValue", " ");
                attrTable.SetValue("elementId", "attributeValue", "0");
                            
                Notify(NotificationType.ModifyAttributes);           
            }
        }
        #endregion Protected methods
		
		#region Class Properties
        /// <summary>
        /// This key selects the name row in ExportAttributes and is the row that
        /// InsertFolderNameAttribute adds.
        /// </summary>
        public override string NameAttributeKey { get { return("folderName"); } }
		public override int PossibleOperations { get { return(4); } }
		#endregion Class Properties

		#region Public methods
        /// <summary>
        /// Ignores destinationParent and copies no data: it returns whatever Manager.FindObject
        /// gives for id -1 and ObjectType.PSDGroup.
        /// </summary>
        public override IObjectBase Copy(IObjectBase destinationParent)
        {
            int id = -1;
            
            IObjectBase obj = Manager.FindObject( id, ObjectType.PSDGroup);

            return(obj);
        }

        /// <summary>
        /// Groups are not moved by this method; the call has no effect.
        /// </summary>
        public override void Move(IObjectBase destinationParent)
        {
        }

        /// <summary>
        /// After the base deletion, the database entry is removed only for a stored object (id
        /// above 0) and only when requested. A failure is wrapped in a CriticalException, and both
        /// topology notifiers are disposed before the id is set to a negative value, which makes a
        /// repeated call skip the database step.
        /// </summary>
        public override void Delete( bool removeFromParentList, bool removeDataBaseEntry)
        {
            base.Delete(removeFromParentList, removeDataBaseEntry);

			if ( m_Id >0 )
			{
				if ( removeDataBaseEntry )
				{
					try 
					{
                        m_DataBase.DeleteItem( m_Type, m_Id);
					}
					catch (Exception e )
					{
						throw new CriticalException( "Could not save moved Values in topology!", e);
					}
				}
			}

            NotificationTopologyModified.Dispose();
			NotificationTopologyValuesModified.Dispose();

            m_Id = -13;
        }
		
		/// <summary>
		/// Saves the attributes to the database.
		/// </summary>
		/// <remarks>
		///	Sets the mode to state unchanged.
		/// </remarks>
		public override void SaveAttributesToDatabase()
		{
			// A new group changes its parent's children (the views' trees listen to that; nothing
			// takes ModifyTopology).
			if (m_Id < 0)
			{
				// An unsaved group (negative id) first makes its parent announce changed children,
				// so views showing the parent's tree update.
				Parent.Notify(NotificationType.ModifyChildren);
            }
			
			// A line stores its attributes together with its sections (PSDGroupLine).
			switch(m_Type)
            {
                // Only these three types store their attributes here, without values; for any
                // other type this step stores nothing and only the base save follows.
                case ObjectType.PSDGroupNetwork:
                case ObjectType.PSDGroupStation:
                case ObjectType.PSDConfigStation:
                    DoStore(false);
                    break;
			}

            base.SaveAttributesToDatabase();
		}

		/// <summary>
		/// method to notify attribute tables to update from basic data
		/// - update from basic data to attribure table for topology attributes
		/// - performs notifications on change
		/// </summary>
		public override void UpdateAttributes()
		{
			base.UpdateAttributes();
		}

		/// <summary>
		/// method to notify attribute tables to update from database
		/// </summary>
		public override void UpdateTopology()
		{
			base.UpdateTopology();
		}

        public override void Notify(NotificationEventArgs eventArgs)
        {
            // Topology value changes are queued on the manager with this object's notifier and
            // also fired as a manager-wide event; every other notification type goes to the base
            // class.
            switch(eventArgs.Type)
            {
                case NotificationType.ModifyTopologyValues:
                    Manager.NotifyQueue.Add( this, NotificationTopologyValuesModified as IQueueableNotification, eventArgs);
                    Manager.FireTopologyValuesModified(this, Type, eventArgs);
                    break;
                default:
                    base.Notify(eventArgs);
                    break;
            }
        }

		#region IPSDValues Members

        /// <summary>
        /// Default IPSDValues member: no value tables.
        /// </summary>
        public virtual string[] ValueTableNames
        {
            get 
            { 
                return( new string[]{});
            }
        }

        /// <summary>
        /// Returns null and ignores assignments, so DoStore(true) passes null as the values of
        /// groups that do not override it.
        /// </summary>
        public virtual DataTable Values
        {
            get
            {
                return( null);
            }
            set
            {
            }
        }

        /// <summary>
        /// No generic types by default.
        /// </summary>
        public virtual DataTable GenericTypes
        {
            get
            {
                return( null);
            }
        }

        public virtual void SaveValuesToDatabase()
        {
        }

        public virtual void ValidateValues(ObjectDataContainer values)
        {
        }

        /// <summary>
        /// No enumeration tables by default, whatever p_bTables4CmdValues says.
        /// </summary>
        public virtual ObjectDataContainer GetAvailableEnumerationTables(bool p_bTables4CmdValues)
		{
			return( null);
		}

        #endregion

        #endregion Public methods

        #region properties

        /// <summary>
        /// Notifier for the NotificationEvent (SubStation/Bay Values Modified).
        /// </summary>
        public NotificationBase NotificationTopologyValuesModified { get { return( m_NotificationTopologyValuesModified); } }

        /// <summary>
        /// Notifier for the NotificationEvent (SubStation/Bay Modified).
        /// </summary>
        public NotificationBase NotificationTopologyModified { get { return(m_NotificationTopologyModified); } }
        #endregion properties

		// Members
        public static readonly NumberFormatInfo		m_scPSD_NFInfo					= new CultureInfo( "en-US", false).NumberFormat;

        /// <summary>
        /// Name given to the DataTable that CreateAssignmentSelectionTable creates.
        /// </summary>
        protected static readonly string				AssignmentTableName		= "AssignmentSelection";

        /// <summary>
        /// Maps an XML element name to a Type that CreateObject constructs with (parent,
        /// XmlElement) when the name is not a possible child type; ImportHierarchy does not warn
        /// about these names.
        /// </summary>
        public static System.Collections.Hashtable        g_htSpecialImportTypes= new System.Collections.Hashtable();

    }


}
