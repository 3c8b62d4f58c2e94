using System;
using System.Data;
using System.Collections;

using Siemens.EVDAVIO.Sicam.PSD.DataBase;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using static Siemens.EVDAVIO.Sicam.PSD.Common.PerformanceCounterManager;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    // ************************************************************************
    /// <remarks>
    /// Base implementation of interface IObjecBase
    /// </remarks>
    public abstract class ObjectBase : IObjectBase
    {
        /// <summary>
        /// tablename of the table that contains all attributes of the object.
        /// The table attribute fits to the attribute-based UserInputDocument (UIP).
        /// </summary>
        protected static readonly string AttributeTableName = "ObjectProperties";

        /// <summary>Indicator for destructor functionality</summary>
        private static WrappedCounter s_PerfCount;

        private const string m_csResDecisionDelObjPath = "##/Resources/Request/DecisionDialogData/DeleteObject/";
        /// <summary>
        /// Returns the NameAttributeKey of an object.
        /// All objects that support such an attribute e.g. for validation purposes have to
        /// override this property.
        /// </summary>
        public abstract string NameAttributeKey { get; }
        public abstract System.Type[] PossibleChildTypes { get; }
        #region member variables
        /// <summary>Container of the children objects (IObjectBase) </summary>
        private ObjectBaseCollection m_Childs = new ObjectBaseCollection();
        /// <summary>Reference to the parent object</summary>
        private IObjectBase m_Parent = null;

        private bool m_bIsImported = false;

        #region database ids
        /// <summary>The id number read from the database.</summary>
        protected long m_Id = -1;
        /// <summary>The operation state id number read from the database.</summary>
        protected int m_AdminStateId = -1;
        /// <summary>The operation state id number read from the database.</summary>
        protected int m_OperStateId = -1;

        protected int m_BlockAdminStateId = -1;
        protected int m_BlockOperStateId = -1;
        #endregion

        #region object data
        /// <summary>Object attributes</summary>
        protected ObjectDataContainer m_Data = new ObjectDataContainer();
        #endregion

        /// <summary>Object type.</summary>
        protected ObjectType m_Type = ObjectType.Unspecified;
        /// <summary>Old Name of object. Needed in OnValidate to check for modifications</summary>
        protected string m_OldName = null;

        NotificationBusiness m_Notification = new NotificationBusiness();
        NotificationBusiness m_NotificationObjectDeleted = new NotificationBusiness();
        NotificationBusiness m_NotificationAttributesModified = new NotificationBusiness();
        NotificationBusiness m_NotificationChildrenModified = new NotificationBusiness();
        NotificationBusiness m_NotificationNameModified = new NotificationBusiness();
        #endregion

        #region Construction

        /// <param name="parent">Reference of the reference object.</param>
        public ObjectBase(IObjectBase parent)
        {
            // Assigning through the Parent property also adds this object to the parent's child
            // collection, so a new object is already registered with its parent before its data
            // tables exist. Passing null leaves it as a root with no registration.
            Parent = parent;
            m_Data.Tables.TableNotFound += new ObjectDataTableCollection.TableNotFoundHandler(
                                            OnDataTableNotFound);

            // Every construction increments the shared counter and the finalizer decrements it, so
            // the counter shows how many ObjectBase instances are still alive and not yet
            // finalized.
            PerfCount.Increment();
        }
        /// <param name="id">The id number read from the database.</param>
        /// <param name="parent">Reference of the reference object.</param>
        public ObjectBase(long id, IObjectBase parent)
        {
            m_Id = id;
            Parent = parent;
            m_Data.Tables.TableNotFound += new ObjectDataTableCollection.TableNotFoundHandler(
                                            OnDataTableNotFound);
           
            PerfCount.Increment();
        }
        public virtual void Initialize()
        {
            foreach (IObjectBase child in this.Children)
            {
                child.Initialize();
            }
        }
        #endregion

        #region Deconstruction
        ~ObjectBase()
        {
            // This runs on the finalizer thread at a time the garbage collector chooses, so the
            // counter can lag behind the real number of live objects.
            PerfCount.Decrement();
        }

        #endregion

        #region protected virtual methods
        /// <summary>
        /// Notify event of data table removal.
        /// If a data table is removed accidently, the user interface objects may still have a referenca to the data table
        /// and try to access it. This results in an error!
        /// The object that removed the table has to ensure, the the user interface gets unloaded first before removing the table.
        /// This method gets called of the object that has removed the table. In this method the user interface should be unloaded.
        /// </summary>
        protected virtual void OnDataTableNotFound(object sender, ObjectDataTableCollection.TableNotFoundEventArgs e)
        {
            // user interface object should have been unloaded!
        }

        /// <summary>
        /// Add a column for the objects additionalData.
        /// This column is used e.g. by the UIP to store any object referenced that are related to the
        /// attribute (row).
        /// </summary>
        protected virtual void AddAdditionalDataColumn()
        {
            // The check keeps this idempotent, because adding a second column with the same name
            // would throw.
            if (m_Data.Tables[AttributeTableName].Columns.Contains("additionalData") == false)
            {
                m_Data.Tables[AttributeTableName].Columns.Add("additionalData", typeof(object));
            }
        }
    
        #endregion

        #region Properties
        /// <summary>
        /// PerfCount gives access to the performance counter for the constructor/destructor counter 
        /// counter for the IED implementation
        /// </summary>
        protected static WrappedCounter PerfCount
        {
            get
            {
                if(s_PerfCount == null)
                {
                    // The counter is fetched lazily on first use and reset to zero once, so it
                    // counts only the instances created in this process. The null check has no
                    // lock, so two threads arriving at the same time could each fetch it and reset
                    // it.
                    s_PerfCount = PerformanceCounterManager.Singleton.GetCounter(CounterId.NumberOfBusinessObjects);
                    s_PerfCount.RawValue = 0;
                }
                return s_PerfCount;
            }
        }
        /// <summary>
        /// The id number read from the database.
        /// </summary>
        public long Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// The admin state read from the database.
        /// </summary>
        public int AdminStateId
        {
            get { return m_AdminStateId; }
        }

        /// <summary>
        /// The oper state read from the database.
        /// </summary>
        public int OperStateId
        {
            get { return m_OperStateId; }
        }


        public int BlockAdminStateId
        { 
            get { return m_BlockAdminStateId; }
        }

        public int BlockOperStateId
        {
            get { return m_BlockOperStateId; }
        }
        /// <summary>
        /// Name of an object.
        /// Only available if NameAttributeKey is not null
        /// </summary>
        public string Name
        {
            get {
                if (this.NameAttributeKey != null)
                {
                    AttributeTable attributeTable = 
                        new AttributeTable(this.m_Data.Tables[AttributeTableName]);
                    object name = attributeTable.GetValue(this.NameAttributeKey, "attributeValue");
                    if (name == null)
                    {
                        return null;
                    }
                    else
                    {
                        return name.ToString();
                    }
                }
                else
                {
                    return null;
                }
            }
            set {
                if (this.NameAttributeKey != null)
                {
                    AttributeTable attributeTable =
                        new AttributeTable(this.m_Data.Tables[AttributeTableName]);
                    attributeTable.SetValue(this.NameAttributeKey, "attributeValue", value);
                }
            }
        }
        /// <summary>ObjectType of object</summary>
        public ObjectType Type
        {
            get { return m_Type; }
        }

        /// <summary>
        /// Object Parameter Table.
        /// This is exctually a property table, however the user interface no longer understands 
        /// properties. This term is kept untill later refactoring.
        /// Since the user interface no longer supports properties but attributes only, this datatable
        /// is a represenation of the attributes of an Object entity.
        /// The only exception is the UIP for legacy object representation (configuration database)
        /// which used to base on properties. You need way around code to get the UIP filled with
        /// attributes. This is done by using an AttributeTable class.
        /// The attibute table class puts an interface layer on top of this data table, which converts
        /// the attribute-based entity into a column-based entity on the fly.
        /// Transistion of IObjcet to AttributeTable means the grid or whatever UIP will NOT be changed.
        /// </summary>
        public virtual DataTable Data
        {
            // The indexer raises TableNotFound when the table is missing, which is the hook that
            // OnDataTableNotFound receives.
            get { return this.m_Data.Tables[AttributeTableName]; }
            set 
            { 
                // The old table is removed first because the collection cannot hold two tables
                // with the same name. The incoming table is renamed so that later lookups by
                // AttributeTableName find it.
                m_Data.Tables.Remove(AttributeTableName);
                DataTable dt = value;
                dt.TableName = AttributeTableName;
                m_Data.Tables.Add(dt);
            }
        }

        /// <summary>
        /// Reference of the parent object.
        /// </summary>
        public IObjectBase Parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent = value;
                if (m_Parent != null)
                {
                    // The add runs on every assignment and nothing removes the object from a
                    // previous parent, so setting Parent a second time leaves it in the old
                    // parent's children as well.
                    m_Parent.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// Collection of children.
        /// At the moment returns any ObjectBase derived object
        /// </summary>
        public ObjectBaseCollection Children
        {
            get
            {
                return m_Childs;
            }
        }

        /// <summary>
        /// Collection of related objects.
        /// Empty by default.
        /// </summary>
        public virtual ObjectBaseCollection RelatedObjects
        {
            get
            {
                return (new ObjectBaseCollection());
            }
        }
        /// <summary>Possible operations for given type.</summary>
        public virtual int PossibleOperations
        {
            get { return (int)Operation.None; }
        }

        /// <summary>
        /// Information about the file to use for the import of an object.
        /// </summary>
        public virtual DataExchangeFormatInfo ImportFormatInfo
        {
            get { return null; }
        }
        
        /// <summary>
        /// Information about the file to use for the export of an object.
        /// </summary>
        public virtual DataExchangeFormatInfo ExportFormatInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Indicates if object is imported or not (used to check VariantHolder)
        /// </summary>
        public bool IsImported
        {
            set{m_bIsImported=value;}
            get{return m_bIsImported;}
        }

        /// <summary>
        /// Indicates if object is assigned to an IEC station or not.
        /// </summary>
        public virtual bool IsAssigned 
        {
            get 
            {
                return false;
            }
        }

        /// <summary>Notification.</summary>
        public NotificationBase Notification
        {
            get { return m_Notification; }
        }

        /// <summary>Notification.</summary>
        public NotificationBase NotificationObjectDeleted
        {
            get { return m_NotificationObjectDeleted; }
        }

        /// <summary>Notification.</summary>
        public NotificationBase NotificationAttributesModified
        {
            get { return m_NotificationAttributesModified; }
        }

        /// <summary>Notification.</summary>
        public NotificationBase NotificationChildrenModified
        {
            get { return m_NotificationChildrenModified; }
        }

        /// <summary>Notification.</summary>
        public NotificationBase NotificationNameModified
        {
            get { return m_NotificationNameModified; }
        }
        #endregion

        #region IObjectBase methods
        /// <summary>Return list of objects with same parent as object itself.</summary>
        /// <param name="childObject">Object known to (child-)list</param>
        /// <exception name="CriticalException">Object not found in child list</exception>
        public virtual ObjectBaseCollection GetSiblings(IObjectBase childObject)
        {
            // Membership is tested by Id, not by reference, so a different instance that carries
            // the same Id also counts as a child.
            if (childObject == null || !m_Childs.Contains(childObject.Id))
            {
                throw new CriticalException("Object is null or not a child!");
            }

            ObjectBaseCollection childObjectBaseList = new ObjectBaseCollection();
            foreach (IObjectBase obj in m_Childs)
            {
                // Ids of -4 and below are excluded as constant or virtual entries, together with
                // the asking object itself. For example, with child ids 10, 11 and -5, asking for
                // 10 returns only 11.
                if (obj.Id != childObject.Id && obj.Id > -4) // only accept "real" objects, not constants or virtual
                {
                    childObjectBaseList.Add(obj);
                }
            }

            return childObjectBaseList;
        }
        /// <summary>Return list of children with same ObjectType as expected. Iterate down child hierarchy</summary>
        /// <param name="type">Expected type of children</param>
        public virtual ObjectBaseCollection FindChildren(ObjectType type)
        {
            ObjectBaseCollection childObjectBaseList = new ObjectBaseCollection();

            foreach (IObjectBase child in this.Children)
            {
                if (child.Type == type)
                {
                    childObjectBaseList.Add(child);
                }
                // The matches from each subtree are added right after the child itself, so the
                // result is ordered depth-first, parent before descendants.
                childObjectBaseList.Add(child.FindChildren(type));
            }
            return childObjectBaseList;
        }
        /// <summary>Create new instance of child objectd</summary>
        /// <returns></returns>
        public virtual IObjectBase CreateNewChild()
        {
            Type[] possibleChildTypes = this.PossibleChildTypes;
            if (possibleChildTypes == null)
            {
                return null;
            }
            else if (possibleChildTypes.Length == 1)
            {
                //
                // we only allow copy for objects that have only 1 child type
                //
                Type t = (Type)possibleChildTypes[0];
                // The child type must have a public constructor that takes this object as its only
                // argument. Activator throws when there is none, and the new child registers
                // itself with this parent through its Parent setter.
                object[] p = { this };

                // The "as" cast gives null when the created type does not implement IObjectBase,
                // and an instance created that way may already be in the child list.
                return Activator.CreateInstance(t, p) as IObjectBase;
            }
            else
            {
                return null;
            }
        }
        /// <summary>login into persistant storage</summary>
        public virtual void SaveAttributesToDatabase()
        {
            // m_OldName is captured in ValidateAttributes, so a rename is only detected when
            // validation ran before the save. It is null before the first validation, so any
            // object that has a name then counts as renamed.
            if (m_OldName != this.Name)
            {
                // The topology update runs before the name notification, so listeners see the
                // value tables already changed.
                this.UpdateTopology();
                
                this.Notify(NotificationType.ModifyName);
            }
            this.Notify(NotificationType.ModifyAttributes);
        }
        /// <summary>Delete the object and its children</summary>
        public virtual void Delete(bool removeFromParentList, bool removeDataBaseEntry)
        {
            // remove children
            foreach (IObjectBase obj in this.m_Childs)
            {
                // Passing false keeps a child from removing itself from m_Childs while this loop
                // is enumerating that collection. The whole list is cleared once afterwards
                // instead.
                obj.Delete(false, removeDataBaseEntry);
            }
            m_Childs.Clear();

            // remove from parent list
            if (removeFromParentList == true && m_Parent != null)
            {
                // The parent's collection is keyed by Id, so removal depends on m_Id being unique
                // among the siblings.
                this.Parent.Children.Remove(this.m_Id);
                this.Parent.Notify(NotificationType.ModifyChildren);
            }

            // The delete notification fires before the notifiers are disposed, so subscribers
            // still receive it. Nothing should call Notify on this object after Delete.
            this.Notify(NotificationType.Delete);

            this.Notification.Dispose();
            this.NotificationAttributesModified.Dispose();
            this.NotificationChildrenModified.Dispose();
            this.NotificationNameModified.Dispose();
            this.NotificationObjectDeleted.Dispose();
        }
        /// <summary>
        /// Validate all attributes.
        /// </summary>
        /// <param name="data">The attribute table to validate the complete entity from.</param>
        /// <exception name="ValidationException">One or more attributes are invalid.</exception>
        public virtual void ValidateAttributes(AttributeTable data)
        {
            //
            // The attribute table contains the new values, the DataRow remembers
            // what the old values were.
            //
            this.m_OldName = this.Name;

            //
            // get a list of siblings (including instances of same class but different Ids) to check for duplicates
            //
            ObjectBaseCollection siblings = this.Parent.GetSiblings(this);

            // The name row is read without a null check, so ValidateAttributes needs a non-null
            // NameAttributeKey that exists in the table.
            DataRow nameRow = data.GetRow(this.NameAttributeKey);
            // The name limit is 256 unless the row supplies a positive attributeValueLength. A
            // null or zero length keeps the default.
            int maxLength = 256;

            if (nameRow["attributeValueLength"] != DBNull.Value &&
                (int) nameRow["attributeValueLength"] > 0)
            {
                maxLength = (int) nameRow["attributeValueLength"];
            }
            // The name must be at least one character long, so an empty name fails validation.
            ValidateHelper.CheckStringLength(nameRow, "attributeValue", 1, maxLength);

            //
            // Name not checked for unique names if object type is based on an object instance
            //
            if (this.Type != ObjectType.IecPhysicalObject)
            {
                ValidateHelper.CheckNameUnique(nameRow, siblings, "attributeValue");
            }

            //
            // Check all others
            //
            DataView dv = new DataView(data.DataTable);
            // Rows whose length is zero or null are skipped, so attributes without a declared
            // length are not length-checked at all.
            dv.RowFilter = "attributeValueLength > 0";
            foreach (DataRowView drv in dv)
            {
                ValidateHelper.CheckStringLength(drv.Row, "attributeValue", (int)drv["attributeValueLength"]);
            }
			dv.Dispose();
        }

        public virtual IObjectBase FindParent(ObjectType type)
        {
            IObjectBase parentObject = this.m_Parent;
            while (parentObject != null && parentObject.Type != type)
            {
                parentObject = parentObject.Parent;
            }
            return parentObject;
        }
        /// <summary>
        /// Removes the volatile attribute table so that it gets rebuilt on next access.
        /// </summary>
        public virtual void UpdateAttributes()
        {
            // remove ObjectProperty and/or new table ObjectAttributes 
            if (this.m_Data.Tables.Contains(AttributeTableName))
            {
                // The attribute table is only dropped here. It is rebuilt by whatever code handles
                // the next access, and any UI still bound to the old table must be unloaded first.
                this.m_Data.Tables.Remove(AttributeTableName);
            }
        }
        /// <summary>
        /// Bei automatisch angelegten Hinterlegungen die unvollständig sind wird die 
        /// Hinterlegung auf Basis der zugeordneten Objekte vervollständigt.
        /// </summary>
        public virtual void UpdateAssignments()
        {
            // return object assignment not possible ( --> overwritten in derived classes that need this)
            // duplicate child list (rebuild)
            ArrayList childList = new ArrayList(this.Children.Count);
            foreach (IObjectBase obj in this.Children)
            {
                childList.Add(obj);
            }

            foreach (IObjectBase obj in childList)
            {
                // for child instances from AutoGenerated classes
                obj.UpdateAssignments();
            }
        }

        public virtual DataExchangeFileInfo GetImportFileInfo(DataExchangeIdentifier p_DataExchangeIdentifier)
        {
            DataExchangeFileInfo result = null;

            return result;
        }

        public virtual void ImportInstance(bool p_bUpdate, DataExchangeIdentifier p_DataExchangeIdentifier)
        {
            throw new InfoException("Import not possible for this Object!");
        }

        public virtual void ExportInstance(DataExchangeIdentifier p_DataExchangeIdentifier)
        {
            throw new InfoException("Export not possible for this Object!");
        }
        #endregion
        #region IObjectBase Copy/Move/Topology Update methods
        /// <summary>Create a copy of the object under the given destinationParent. Used for "Copy", "Paste", drag and drop.</summary>
        public virtual IObjectBase Copy(IObjectBase destinationParent)
        {
            return null;    // override is required in all derived classes that allow copy operations
        }
        /// <summary>Move an existing object. Used for "Cut" and "Paste", drag and drop.</summary>
        public virtual void Move(IObjectBase destinationParent)
        {
            // The object is removed from its current parent with its database entry kept. Nothing
            // here attaches it to destinationParent, so any re-parenting has to happen elsewhere.
            this.Delete(true, false);

            destinationParent.UpdateAttributes();
            destinationParent.UpdateTopology();

            destinationParent.Notify(NotificationType.ModifyChildren);
        }
        /// <summary>Update tag values. Step 1 in removing legacy topology data structures</summary>
        public virtual void UpdateTopology()
        {
            ArrayList warnLists = this.CreateAdminAndOperValueIdArrayList();
                        
            if (warnLists.Count > 0)
            {
                // Only ids above zero reach the manager, and the call is skipped when there are
                // none. Children are updated afterwards, so the walk over the whole tree is
                // pre-order.
                Manager.ChangePasValuesInTable((int[])warnLists.ToArray(typeof(int)));
            }

            // update children
            foreach (IObjectBase child in Children)
            {
                child.UpdateTopology();
            }
        }
        #endregion

        #region IObjectBase Notification
        /// <summary>
        /// Create EventArgument and call Notify
        /// </summary>
        /// <param name="notifyType">Notification Type </param>
        public virtual void Notify(NotificationType notifyType)
        {
            this.Notify(new NotificationEventArgs(notifyType));
        }

        /// <summary>
        /// Queue EventArgs and send notification
        /// </summary>
        /// <param name="eventArgs">Event Arguments </param>
        public virtual void Notify(NotificationEventArgs eventArgs)
        {
            switch(eventArgs.Type)
            {
                case NotificationType.ModifyAttributes:
                    // Queued types are added to the manager's queue and then also offered for
                    // immediate firing. ObjectDeleted is never queued and fires at once.
                    Manager.NotifyQueue.Add(this, NotificationAttributesModified as IQueueableNotification, eventArgs);
                    //send notification only if immediate is set
                    Manager.FireObjectAttributesModified(this, this.Type, eventArgs);
                    
                    break;
                case NotificationType.ModifyChildren:
                    Manager.NotifyQueue.Add(this, NotificationChildrenModified as IQueueableNotification, eventArgs);
                    //send notification only if immediate is set
                    Manager.FireObjectChildrenModified(this, this.Type, eventArgs);
                   
                    break;
                case NotificationType.Delete:
                    ((NotificationBusiness)NotificationObjectDeleted).FireEvent(this, eventArgs);
                    Manager.FireObjectDeleted(this, this.Type, eventArgs);

                    break;
                case NotificationType.ModifyName:
                    Manager.NotifyQueue.Add(this, NotificationNameModified as IQueueableNotification, eventArgs);
                    //send notification only if immediate is set
                    Manager.FireObjectNameModified(this, this.Type, eventArgs);
                    
                    break;
                case NotificationType.None:
                    Manager.NotifyQueue.Add(this, Notification as IQueueableNotification, eventArgs);
                    
                    break;
            }
        }

        #endregion

        #region Overriden Object methods

        public override string ToString()
        {
            // The text has the form "Full.Type.Name$Id", for example "X.Y.Bay$42", or "X.Y.Bay$-1"
            // before an Id is assigned.
            return this.GetType().ToString() + "$" + this.Id.ToString();
        }
        #endregion
        #region helper methods
        /// <summary>Create table containing all object attributes</summary>
        /// <returns>Table with defined schema</returns>
        protected DataTable CreateAttributeTable()
        {
            DataTable attributeDataTable = new DataTable(AttributeTableName);

            attributeDataTable.Columns.Add("attributeName", typeof(string));
            attributeDataTable.Columns.Add("visibleName", typeof(string));
            attributeDataTable.Columns.Add("attributeValue", typeof(string));
            attributeDataTable.Columns.Add("availableValues", typeof(string));
            attributeDataTable.Columns.Add("categoryTypeName", typeof(string));
            attributeDataTable.Columns.Add("controlTypeName", typeof(string));
            attributeDataTable.Columns.Add("readOnly", typeof(char));
            attributeDataTable.Columns.Add("visible", typeof(char));
            // This is the version-2 column. InsertAttributeIntoTable checks for it, because tables
            // of the older layout do not have it.
            attributeDataTable.Columns.Add("attributeValueLength", typeof(int));

            return attributeDataTable;
        }

        /// <summary>Create new tow and initialize its columns</summary>
        /// <returns>new DataRow within the attibuteDataTable</returns>
        public DataRow InsertAttributeIntoTable(
            DataTable attributeDataTable,
            string attributeName, 
            string visibleName,
            string attributeValue,
            string availableValue,
            string categoryTypeName,
            string controlTypeName,
            char readOnly,
            char visible, 
            int attributeValueLength)
        {
            DataRow row = attributeDataTable.NewRow();

            row["attributeName"] = attributeName;
            row["visibleName"] = visibleName;
            row["attributeValue"] = attributeValue;
            row["availableValues"] = availableValue;
            row["categoryTypeName"] = categoryTypeName;
            row["controlTypeName"] = controlTypeName;
            row["readOnly"] = readOnly;
            row["visible"] = visible;

            //
            // RU2-Update: not all attribute tables have been upgraded to version 2, this may raise an
            // exception!
            //
            if (attributeDataTable.Columns.IndexOf("attributeValueLength") >= 0 )
                row["attributeValueLength"] = attributeValueLength;
            else
                Reporter.Singleton.Trace(this, 
                                         ReportType.Info, 
                                         "Die Spalte 'attributeValueLength' ist nicht Bestandteil der Attributtabelle");
            

            // add the new row to the table
            attributeDataTable.Rows.Add(row);
            return row;
         }
        /// <summary>
        /// Notfies a project object to initiate computation of operand ids
        /// </summary>
        protected void SetDSIServerCompKey()
        {
            ProjectObject prjObj = this.FindParent(ObjectType.Project) as ProjectObject;
            if (prjObj != null)
            {
                prjObj.ChangeDSIServerCompKey();
            }
        }
        /// <summary>
        /// Notfies a project object to initiate computation of operand ids
        /// </summary>
        protected void SetSystemDriverCompKey()
        {
            ProjectObject prjObj = this.FindParent(ObjectType.Project) as ProjectObject;
            if (prjObj != null)
            {
                prjObj.ChangeSystemDriverCompKey();
            }
        }

        /// <summary>
        /// This function sets the read only status of the parameter container attribute to
        /// the passed value.
        /// The indexer for accessing the parameter container is used because of the new attribute
        /// container that is organized as defined by the UIP xml file.
        /// </summary>
        protected void SetAttributeReadOnlyStatus(AttributeTable p_Data,string p_strAttributeName, string p_strStatus)
        {
            // Only the statuses Y, N and P are applied. Any other value is ignored without an
            // error.
            if( p_Data != null && p_strAttributeName != "")
            {
                if( p_strStatus == "Y" ||
                    p_strStatus == "N" ||
                    p_strStatus == "P")
                {
                    DataRow row = p_Data.GetRow(p_strAttributeName);
                    // A row whose readonly cell is DBNull is left unchanged, so this only
                    // overwrites a status that is already set.
                    if(row != null && row["readonly"] != DBNull.Value)
                        row["readonly"] = p_strStatus;
                }
            }
        }

        /// <summary>
        /// This function checks the special value DeactivValue and the range value.
        /// The indexer for accessing the parameter container is used because of the new attribute
        /// container that is organized as defined by the UIP xml file.
        /// </summary>
        /// <param name="p_strAttributeName">Attribute name</param>
        /// <param name="p_nDeactivValue">Value that controlles deactivation status.</param>
        /// <param name="p_nMinValue">Minimum value</param>
        /// <param name="p_nMaxValue">Maximum value</param>
        /// <exception cref="ValidationException">Value not in the given range.</exception>
        protected bool CheckVirtualAttribute(AttributeTable p_data, string p_strAttributeName, int p_nDeactivValue, int p_nMinValue, int p_nMaxValue)
        {
            DataRow row = p_data.GetRow(p_strAttributeName);
            // A missing row or a null value is reported as deactivated, and a value equal to the
            // deactivation number is treated the same way. Only other values are range-checked.
            if(row == null ||
                row["attributeValue"] == DBNull.Value)
                return false; //deactivated

            // The cast assumes the value is a string. The attributeValue column created by
            // CreateAttributeTable is of type string.
            string check = (string) p_data.GetValue(p_strAttributeName, 
                                                    "attributeValue");
            if( check == p_nDeactivValue.ToString())
                return true; //deactivated

            return ValidateHelper.CheckValueRange(p_data.GetRow(p_strAttributeName), "attributeValue", p_nMinValue, p_nMaxValue);
        }

        #region handling of operation state
        /// <summary>
        /// Inserts operational values into configuration database
        /// </summary>        
        protected void InsertAdminOperValuesIntoValueTables()
        {
            ArrayList adminOperValueIDList = CreateAdminAndOperValueIdArrayList();
            if (adminOperValueIDList.Count > 0)
            {
                Manager.InsertPasValuesIntoTable((int[])adminOperValueIDList.ToArray(typeof(int)));
            }
        }
        /// <summary>
        /// Removes operational values from configuration database
        /// </summary>        
        protected void DeleteAdminOperValuesFromValueTables()
        {
            ArrayList adminOperValueIDList = CreateAdminAndOperValueIdArrayList();
            if (adminOperValueIDList.Count > 0)
            {
                Manager.DeletePasValuesFromTable((int[])adminOperValueIDList.ToArray(typeof(int)));
            }
        }

        private ArrayList CreateAdminAndOperValueIdArrayList()
        {
            ArrayList listAdminOperValueIds = new ArrayList();

            // State ids default to -1, and only ids above zero are collected. The order is always
            // admin, oper, block admin, block oper, for example 5, 0, 7, -1 gives [5, 7].
            if (this.m_AdminStateId > 0)
            {
                listAdminOperValueIds.Add(this.m_AdminStateId);
            }

            if (this.m_OperStateId > 0)
            {
                listAdminOperValueIds.Add(this.m_OperStateId);
            }

            if (this.m_BlockAdminStateId > 0)
            {
                listAdminOperValueIds.Add(this.m_BlockAdminStateId);
            }

            if (this.m_BlockOperStateId > 0)
            {
                listAdminOperValueIds.Add(this.m_BlockOperStateId);
            }

            return listAdminOperValueIds;
        }
        #endregion

        #endregion

        #region nested types
        /// <summary>
        /// Notification that can be queued and fired by the business object.
        /// </summary>
        protected class NotificationBusiness : NotificationBase, IQueueableNotification
        {
            public NotificationBusiness()
            {
            }

            public void FireEvent(object sender, NotificationEventArgs e)
            {
                base.Fire(sender, e);
            }
        }
        #endregion
    }
}
