/*
 * Wraps a business-layer object for the user interface. It forwards identity, tree and state
 * queries to that object. It turns the object's attribute table into translated, ordered rows for
 * a property grid, and turns edited texts back into stored values. The constructor links four
 * NotificationPresentation relays to the business notifications. A business event travels through
 * a relay into OnNotificationFromBusiness, which runs an overridable hook and then raises the
 * presentation event again: queued for changes, fired at once for deletion. The Data getter
 * changes the business table in place, adding display columns once and filling translated texts,
 * help texts and positions taken from a per-class layout; that layout is cached in static
 * hashtables and written back by SaveClassSessionData. Per-object session data lives in an
 * XPath-keyed cache saved by SaveObjectSessionData, while the print members feed trees, property
 * lists and value grids to the shared PrintManager.
 */
using System;
using System.Collections;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
    /// <summary>
    /// Subclasses supply the icon, the type name, the class session data, and the TranslationTable
    /// and HelpTable that Data uses. Everything else works against the business object passed to
    /// the constructor, which no shown member replaces afterwards.
    /// </summary>
    public abstract class ObjectBase : IObjectProperties, IObjectTree, IObjectBase
    {
        #region Constructor / Destructor

        /// <summary>
        /// Holds the counter of live presentation objects. It is filled lazily by the PerfCount
        /// property, so it stays null until PerfCount is first read.
        /// </summary>
        private static PerformanceCounterManager.WrappedCounter s_PerfCount;

        /// <summary>
        /// Initializes a new instance of the ObjectBase class.
        /// </summary>
        /// <param name="p_BusinessObject">BusinessObject</param>
        public ObjectBase(Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_BusinessObject)
        {
            // BusinessObject, used below to reach the business notifications, reads this field, so
            // the field has to be set first. A null argument ends construction with
            // CriticalException before any relay is created.
            m_BusinessObject = p_BusinessObject;

            if (m_BusinessObject == null)
            {
                throw new CriticalException("ObjectBase Contruktor: Kein Business Objekt übergeben");
            }

            // Each relay pairs one business notification with OnNotificationFromBusiness. Nothing
            // is subscribed on the business side yet: a relay connects to its business event only
            // when its first presentation handler is added.
            m_NotificationObjectDeleted =
                new NotificationPresentation(OnNotificationFromBusiness, BusinessObject.NotificationObjectDeleted); ;

            m_NotificationAttributesModified =
                new NotificationPresentation(OnNotificationFromBusiness, BusinessObject.NotificationAttributesModified); ;

            m_NotificationChildrenModified =
                new NotificationPresentation(OnNotificationFromBusiness, BusinessObject.NotificationChildrenModified); ;

            m_NotificationNameModified =
                new NotificationPresentation(OnNotificationFromBusiness, BusinessObject.NotificationNameModified); ;

            // An empty name is replaced by TypeName, and a null name is left as it is. TypeName is
            // the derived class's override and runs before the derived constructor body, so the
            // override must not depend on fields that constructor sets.
            if (m_BusinessObject.Name != null &&
                m_BusinessObject.Name.Length == 0)
            {
                m_BusinessObject.Name = this.TypeName;
            }

            // Counts every constructed presentation object. The finalizer decrements the counter
            // again, so it reflects objects not yet finalized rather than objects not yet
            // disposed.
            ObjectBase.PerfCount.Increment();
        }

        /// <summary>
        /// Delete this object
        /// </summary>
        public virtual void Dispose()
        {
            // Releases the four relays built in the constructor. It does not touch the performance
            // counter and leaves the finalizer registered, so the count drops only when the object
            // is finalized.
            m_NotificationObjectDeleted.Dispose();
            m_NotificationAttributesModified.Dispose();
            m_NotificationChildrenModified.Dispose();
            m_NotificationNameModified.Dispose();
        }
        /// <summary>
        /// Destructor of this object
        /// </summary>
        ~ObjectBase() // Must not be virtual ...
        {
            // Balances the Increment in the constructor. It works only on the static counter and
            // uses no instance state.
            PerfCount.Decrement();
        }

        #endregion

        #region Abstract members

        /// <summary>
        /// Returns the session data of the class for the given XPath component.
        /// </summary>
        public abstract Hashtable ClassSessionData(string XPathComponent);

        /// <summary>
        /// Returns the session table data of the class for the given XPath key.
        /// </summary>
        public abstract DataTable ClassSessionTableData(string XPathKey);

        /// <summary>
        /// Returns the icon of this object.
        /// </summary>
        public abstract System.Drawing.Icon Icon(int p_Width, int p_Height);

        /// <summary>
        /// Returns the type name of this object.
        /// </summary>
        public abstract string TypeName
        {
            get;
        }

        #endregion

        #region Static fields for display session management

        /// <summary>
        /// Shared by all subclasses. The first read, normally from the first constructor, fetches
        /// the counter and sets its raw value to zero, so counting starts at that point.
        /// </summary>
        protected static Siemens.EVDAVIO.Sicam.PSD.Common.PerformanceCounterManager.WrappedCounter PerfCount
        {
            get
            {
                if (ObjectBase.s_PerfCount == null)
                {
                    ObjectBase.s_PerfCount = PerformanceCounterManager
                        .Singleton
                        .GetCounter(PerformanceCounterManager.CounterId.NumberOfPresentationObjects);
                    ObjectBase.s_PerfCount.RawValue = 0;
                }
                return ObjectBase.s_PerfCount;
            }
        }

        /// <summary>
        /// Per-instance cache of object session data, mapping an XPath string to a Hashtable. It is
        /// filled by ObjectSessionData and written out by SaveObjectSessionData, and its entries
        /// stay for the object's lifetime.
        /// </summary>
        private Hashtable m_ObjectSessionData = new Hashtable();

        /// <summary>
        /// static Record for a new created sessionmanager
        /// </summary>
        static private SessionManager s_SessionManagerObjectSessionData = SessionManagerObjectSessionData.Singleton;

        /// <summary>
        /// static record to hold all propertyGridLayout for classes
        /// </summary>
        private static Hashtable s_propertyGridLayoutForClass = null;

        /// <summary>
        /// static record to hold all propertyGridLayout for classes
        /// </summary>
        private static Hashtable s_propertySessionManagerForClass = null;

        /// <summary>
        /// property of the class. Get the datatable with the propertylayout for the presentation for
        /// this class.
        /// The static property s_propertyGridLayoutForClass is used to save and use the dataset.
        /// </summary>
        private System.Data.DataTable PropertyGridLayout
        {
            // Both static caches use the same XPath key, one per presentation class, so all
            // instances of a class share one layout table. The second hashtable records which
            // session manager supplied the layout, or will store it.
            get
            {
                if (ObjectBase.s_propertyGridLayoutForClass == null)
                {
                    ObjectBase.s_propertyGridLayoutForClass = new Hashtable();
                }

                if (s_propertySessionManagerForClass == null)
                {
                    s_propertySessionManagerForClass = new Hashtable();
                }

                StringBuilder sXPathComponent = new StringBuilder();

                // Example: a subclass named Feeder uses the key
                // //SessionManagement/Feeder/PropertyGridLayout. The key uses only the short type
                // name, without its namespace.
                sXPathComponent.AppendFormat("//SessionManagement/{0}/PropertyGridLayout", this.GetType().Name);
                string sXPath = sXPathComponent.ToString();

                // first try to read the session object for the propertygrid
                if (!s_propertyGridLayoutForClass.ContainsKey(sXPath))
                {
                    // A stored layout is taken only when it has at least one row. A missing or
                    // empty table falls through to the rebuild below, and that rebuild replaces it
                    // in the cache.
                    System.Data.DataTable sessionTable = this.GetSessionManager().GetSessionDataTypeOfDataTable(sXPath);

                    if ((sessionTable != null) &&
                        (sessionTable.Rows.Count > 0))
                    {
                        s_propertyGridLayoutForClass[sXPath] = sessionTable;
                        s_propertySessionManagerForClass[sXPath] = this.GetSessionManager();
                    }
                }

                // second try (no session object exists): read the properties from the db and sort it by business category position
                if (!s_propertyGridLayoutForClass.ContainsKey(sXPath))
                {
                    // Rebuilds the layout from the business attributes. Visible rows are sorted by
                    // translated category and name, then numbered: categoryPosition counts
                    // categories and attributePosition counts within each category.
                    System.Data.DataTable table = new System.Data.DataTable(sXPath);
                    table.Columns.Add("attributeName", typeof(string));
                    table.Columns.Add("categoryPosition", typeof(int));
                    table.Columns.Add("attributePosition", typeof(int));

                    // Reads the categoryText and visibleNameText columns, which the Data getter
                    // adds and fills. In the shown code this getter is reached only from Data,
                    // after that translation step.
                    System.Data.DataView dataSet = new DataView(m_BusinessObject.Data);
                    dataSet.RowFilter = "visible = 'Y'";
                    dataSet.Sort = "categoryText, visibleNameText ASC";
                    string category = "";
                    int categoryIndex = -1;
                    int attributeIndex = 0;
                    // Example: the sorted rows (Alarms, Delay), (Alarms, Limit), (General, Mode)
                    // give the layout rows (Delay, 0, 0), (Limit, 0, 1), (Mode, 1, 0).
                    // categoryIndex starts at -1, so the first category becomes 0.
                    foreach (System.Data.DataRowView dataRowView in dataSet)
                    {
                        if (category != (string)dataRowView["categoryText"])
                        {
                            // new category detected, reset index
                            categoryIndex++;
                            attributeIndex = 0;
                            category = (string)dataRowView["categoryText"];
                        }
                        table.Rows.Add(new object[] { dataRowView["attributeName"], categoryIndex, attributeIndex });
                        attributeIndex++;

                    }
                    dataSet.Dispose();
                    // The rebuilt table is cached even when it has no rows, and it is tied to the
                    // current session manager. SaveClassSessionData later stores it under the same
                    // key.
                    s_propertyGridLayoutForClass[sXPath] = table;
                    s_propertySessionManagerForClass[sXPath] = this.GetSessionManager();
                }

                // Every path above leaves an entry for this key, so the lookup returns the cached
                // table, which is shared with every other instance of the class.
                return s_propertyGridLayoutForClass[sXPath] as DataTable;
            }
        }

        /// <summary>
        /// constant table with definition of comparer class for alphanummeric sorting method (ascending)
        /// </summary>
        protected static CompareAlphaNumericAscending s_CompareAlphaNumericAscending = new CompareAlphaNumericAscending();
        /// <summary>
        /// constant table with definition of comparer class for alphanummeric sorting method (descending)
        /// </summary>
        protected static CompareAlphaNumericDescending s_CompareAlphaNumericDescending = new CompareAlphaNumericDescending();
        /// <summary>
        /// constant table with definition of comparer class for numeric sorting method (ascending)
        /// </summary>
        protected static CompareNumericAscending s_CompareNumericAscending = new CompareNumericAscending();
        /// <summary>
        /// constant table with definition of comparer class for numeric sorting method (descending)
        /// </summary>
        protected static CompareNumericDescending s_CompareNumericDescending = new CompareNumericDescending();
        /// <summary>
        /// Solves warnings CS0618 (Property is obsolete). Use this instead of IsClassSessionTableDataChanged.
        /// </summary>
        private static bool m_bIsClassSessionTableDataChanged = false;

        #endregion

        #region Proxy for the Business Layer

        /// <summary>
        /// Set once in the constructor and never null after it returns. Every proxy member in this
        /// class reads through it.
        /// </summary>
        private Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase m_BusinessObject;

        /// <summary>
        /// Returns the associated business object.
        /// </summary>
        public Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase BusinessObject
        {
            get { return m_BusinessObject; }
        }

        /// <summary>
        /// Returns the session data of this object for the given XPath component.
        /// </summary>
        /// <param name="XPathComponent">XPathkomponent of the session data</param>
        /// <returns>session data of this object or an empty hashtable</returns>
        public Hashtable ObjectSessionData(string XPathComponent)
        {
            StringBuilder sXPathComponent = new StringBuilder();

            // The key combines the caller's component, the class name and the Id. Example:
            // component Tree, class Feeder and Id 42 give //SessionManagement/Tree/Feeder42, so
            // two objects of one class differ only by their Id.
            sXPathComponent.AppendFormat("//SessionManagement/{0}/{1}{2}", XPathComponent, this.GetType().Name, this.Id.ToString());
            string sXPath = sXPathComponent.ToString();

            // On the first request for a key, the data is loaded from the object-session
            // singleton, not from GetSessionManager. A missing entry becomes an empty Hashtable,
            // so callers never get null.
            if (m_ObjectSessionData[sXPath] == null)
            {
                m_ObjectSessionData[sXPath] = s_SessionManagerObjectSessionData.GetSessionDataTypeOfHashTable(sXPath);

                if (m_ObjectSessionData[sXPath] == null)
                {
                    m_ObjectSessionData[sXPath] = new Hashtable();
                }
            }

            // Returns the cached instance itself. Changes the caller makes stay in
            // m_ObjectSessionData and are written by SaveObjectSessionData if the table is not
            // empty.
            return (Hashtable)m_ObjectSessionData[sXPath];
        }

        /// <summary>
        /// determines wheter in a subclass the data was changed.
        /// sets/gets the value of the property
        /// </summary>
        public virtual bool IsClassSessionTableDataChanged
        {
            // Backed by a static field, so a value set on one object is seen by every ObjectBase,
            // unless a subclass overrides the property.
            set { m_bIsClassSessionTableDataChanged = value; }
            get { return m_bIsClassSessionTableDataChanged; }
        }

        /// <summary>
        /// write class data of the static property s_propertySessionManagerForClass into the sessionstate
        /// </summary>
        public static void SaveClassSessionData(SessionManager sessionManager)
        {
            // stelle sicher, dass überhaupt Session Daten da sind
            if (s_propertyGridLayoutForClass != null &&
                s_propertySessionManagerForClass != null)
            {
                // Writes every cached class layout to the session manager that was recorded with
                // its key. This includes rows that Data appended for attributes the layout lacked.
                foreach (string sXPath in s_propertyGridLayoutForClass.Keys)
                {
                    System.Data.DataTable tableOfOtherClass = s_propertyGridLayoutForClass[sXPath] as DataTable;

                    ((SessionManager)s_propertySessionManagerForClass[sXPath]).SetSessionData(sXPath, tableOfOtherClass);
                }
            }
        }

        /// <summary>
        /// Fill the values of a class about class session data
        /// </summary>
        /// <param name="XPath">XPathkomponent about the class name</param>
        /// <returns>with the class session data or an empty hashtable</returns>
        protected Hashtable FillClassSessionData(string XPath)
        {
            // An exception from the session manager and a missing entry both yield a new empty
            // Hashtable, so callers can always index the result.
            Hashtable classSessionData;

            try
            {
                classSessionData = GetSessionManager().GetSessionDataTypeOfHashTable(XPath);

                if (classSessionData == null)
                {
                    classSessionData = new Hashtable();
                }

                return classSessionData;
            }
            catch
            {
                Hashtable ClassSessionData = new Hashtable();
                return ClassSessionData;
            }
        }

        /// <summary>
        /// Returns the class structure of this object
        /// </summary>
        /// <param name="rootType">type of the root object of the structure (e.g. xxx.ClassStructure(typeof(RootClass)))</param>
        /// <returns>array of class desctiptors sort in tree lowest lvl first</returns>
        public ClassDescriptor[] ClassStructure(Type rootType)
        {
            return MainFactory.Singleton.ClassStructure(rootType);
        }

        /// <summary>
        /// Returns the type name of the specified type.
        /// </summary>
        public virtual string GetTypeNameOf(Type type)
        {
            // Virtual so a subclass can answer differently for a type. The base versions of these
            // three lookups ask the static MainFactory helpers.
            return MainFactory.GetTypeNameOf(type);
        }

        /// <summary>
        /// Returns the icon for the specified type.
        /// </summary>
        /// <param name="width">width of the icon</param>
        /// <param name="height">height of the icon</param>
        /// <param name="type">type of object</param>
        /// <returns>icon for this object type</returns>
        public virtual Icon GetIconOf(Type type, int width, int height)
        {
            return MainFactory.GetIconOf(type, width, height);
        }

        /// <summary>
        /// Returns the help for the specified type.
        /// </summary>
        /// <param name="type">type of object</param>
        /// <returns>help for this object type</returns>
        public virtual string GetHelpOf(Type type)
        {
            return MainFactory.GetHelpOf(type);
        }
        

        /// <summary>
        /// Gibt alle Typen zurück, die unter diesem Objekt in der Systemkonfiguration aufgenommen werden können.
        /// </summary>
        public Type[] PossibleChildTypes
        {
            get
            {
                // Maps each business child type to its presentation type through the factory,
                // keeping positions, so presTypes[i] belongs to busTypes[i]. The loop runs from
                // the end but fills every index, and an empty business array gives an empty
                // result.
                System.Type[] busTypes = m_BusinessObject.PossibleChildTypes;
                System.Type[] presTypes = new System.Type[busTypes.GetLength(0)];
                for (int i = busTypes.GetLength(0) - 1; i >= 0; i--)
                {
                    presTypes[i] = MainFactory.Singleton.GetPresentationType(busTypes[i]);
                }

                return presTypes;
            }
        }

        /// <summary>
        /// Gibt eine Liste von Operationen zurück, die auf diesem Objekt ausgeführt werden können.
        /// </summary>
        public virtual int PossibleOperations
        {
            get
            {
                return m_BusinessObject.PossibleOperations;
            }
        }

        /// <summary>
        /// *This method returns a List of Objects, which are referenced from this object. The List
        /// of ObjectHeaders contains tehnological names.
        /// </summary>
        public ObjectBaseCollection RelatedObjects
        {
            get
            {
                // Builds a fresh presentation collection on each read, wrapping every related
                // business object through MainFactory. Adding to or removing from the returned
                // collection leaves the business collection as it was.
                Siemens.EVDAVIO.Sicam.PSD.UI.Business.ObjectBaseCollection busCol =
                    this.BusinessObject.RelatedObjects;

                ObjectBaseCollection prescol = new ObjectBaseCollection();
                foreach (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase busobj in busCol)
                {
                    prescol.Add(MainFactory.Singleton.GetPresentationObject(busobj));
                }

                return prescol;
            }
        }

        /// <summary>
        /// Kopie der Datenbankstatus DS_6.
        /// </summary>
        public int AdminStateId
        {
            get
            {
                return this.BusinessObject.AdminStateId;
            }
        }

        /// <summary>
        /// These state ids, like AdminStateId, are read from the business object on every access.
        /// The presentation keeps no copy of them.
        /// </summary>
        public int OperStateId
        {
            get
            {
                return this.BusinessObject.OperStateId;
            }
        }

        public int BlockAdminStateId
        {
            get
            {
                return this.BusinessObject.BlockAdminStateId;
            }
        }

        public int BlockOperStateId
        {
            get
            {
                return this.BusinessObject.BlockOperStateId;
            }
        }

        /// <summary>
        /// This method return the online help key associated with objects from this class
        /// </summary>
        /// <returns>The online help key</returns>
        public string HelpKey
        {
            get
            {
                // Example: for a class named Feeder the key passed to the resource manager is
                // ##//Resources/Feeder/TypeName. The resource manager maps that key to the help
                // key returned.
                string key = "##//Resources/" + this.GetType().Name + "/TypeName";
                return this.GetResourceManager().GetHelpKey(key);
            }
        }

        /// <summary>
        /// This method is used by the operation OpenTool
        /// </summary>
        /// <returns>The name of the tool to start</returns>
        public virtual string OpenTool()
        {
            // The base version returns a translated message naming the type, built from the
            // OpenToolNotSupportedByClass resource, not a tool name. A subclass returns a tool
            // name only by overriding this method.
            Type type = this.GetType();
            string typeName = GetTypeNameOf(type);
            return this.GetResourceManager().GetText(
                Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.Format("##//Resources/PresentationErrors/OpenToolNotSupportedByClass", typeName));
        }
        #endregion

        #region Proxy for the Notification Service

        /// <summary>
        /// The four relays are created in the constructor and handed out through the properties
        /// below. Presentation code subscribes to these relays, not to the business events
        /// directly.
        /// </summary>
        private NotificationPresentation m_NotificationObjectDeleted;
        private NotificationPresentation m_NotificationAttributesModified;
        private NotificationPresentation m_NotificationChildrenModified;
        private NotificationPresentation m_NotificationNameModified;

        /// <summary>
        /// Exposed as NotificationBase, so callers only add and remove handlers. The relay's Add
        /// and Remove overrides then attach to and detach from the business side on demand.
        /// </summary>
        public NotificationBase NotificationObjectDeleted
        {
            get { return m_NotificationObjectDeleted; }
        }

        public NotificationBase NotificationAttributesModified
        {
            get { return m_NotificationAttributesModified; }
        }

        public NotificationBase NotificationChildrenModified
        {
            get { return m_NotificationChildrenModified; }
        }

        public NotificationBase NotificationNameModified
        {
            get { return m_NotificationNameModified; }
        }

        /// <summary>
        /// Receives the notifications of the business object and passes them on to the presentation.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event parameters</param>
        protected void OnNotificationFromBusiness(object sender, NotificationEventArgs e)
        {
            // The single entry point for all four relays. Each case first runs the overridable
            // hook so a subclass can update its state, then raises the matching presentation
            // notification. Notification types without a case here are dropped.
            switch (e.Type)
            {
                case NotificationType.ModifyAttributes:
                    {
                        // The base hook refreshes the translated value texts before the
                        // notifications are queued, so listeners read updated texts.
                        OnModifyAttributes();
                        FireNotification(NotificationType.ModifyAttributes);
                        // An attribute change is also announced as a name change, so listeners of
                        // NotificationNameModified see edits to the name attribute as well.
                        FireNotification(NotificationType.ModifyName);
                        break;
                    }
                case NotificationType.Delete:
                    {
                        OnDeleteAttributes();
                        FireNotification(NotificationType.Delete);
                        break;
                    }
                case NotificationType.ModifyChildren:
                    {
                        OnModifyChildren();
                        FireNotification(NotificationType.ModifyChildren);
                        break;
                    }
                case NotificationType.ModifyName:
                    {
                        OnModifyName();
                        FireNotification(NotificationType.ModifyName);
                        break;
                    }
            }
        }

        /// <summary>
        /// Queues or fires the presentation notification of the given type.
        /// </summary>
        /// <param name="type">type of notification</param>
        protected virtual void FireNotification(NotificationType type)
        {
            // Modify notifications are not raised directly. They are queued on
            // Manager.NotifyQueue, with this relay as the target, and later fired through the
            // relay's FireEvent. Delete is fired at once, and any other type only produces a
            // warning trace.
            switch (type)
            {
                case NotificationType.ModifyAttributes:
                    {
                        m_NotificationAttributesModified.QueueEvent(this, new NotificationEventArgs(type));
                        break;
                    }
                case NotificationType.ModifyName:
                    {
                        m_NotificationNameModified.QueueEvent(this, new NotificationEventArgs(type));
                        break;
                    }
                case NotificationType.ModifyChildren:
                    {
                        m_NotificationChildrenModified.QueueEvent(this, new NotificationEventArgs(type));
                        break;
                    }
                case NotificationType.Delete:
                    {
                        // deleted objects must be announced at once
                        m_NotificationObjectDeleted.FireEvent(this, new NotificationEventArgs(type));
                        break;
                    }
                default:
                    {
                        // The trace uses ToString, so the warning names the class and the Id.
                        // Nothing is fired for such a type.
                        Reporter.Singleton.Trace(this, ReportType.Warning,
                            type.ToString() + " is not handled by " + this.ToString());
                        break;
                    }
            }
        }

        /// <summary>
        /// Called when the name of the business object was modified.
        /// </summary>
        protected virtual void OnModifyName()
        {
        }

        /// <summary>
        /// Called when the attributes of the business object were modified.
        /// Translates the values again, if the table was already prepared for the view.
        /// </summary>
        protected virtual void OnModifyAttributes()
        {
            System.Data.DataTable table = BusinessObject.Data;

            // The column test shows whether Data has already prepared this table. Only then do
            // availableValuesText and attributeValueText exist to refresh; a table that was never
            // prepared is left for Data to translate on its next read.
            if ((table != null) &&
                table.Columns.Contains("availableValuesText"))
            {
                TranslateValuesToCurrentLanguage(table);
            }
        }

        /// <summary>
        /// Called when the business object was deleted.
        /// </summary>
        protected virtual void OnDeleteAttributes()
        {
        }

        /// <summary>
        /// Called when the children of the business object were modified.
        /// </summary>
        protected virtual void OnModifyChildren()
        {
        }

        /// <summary>
        /// Die "Event" Objekte in der Presentation.
        /// </summary>
        protected class NotificationPresentation : NotificationBase, IQueueableNotification
        {
            #region constructor

            /// <summary>
            /// Counters shared by all relays in the process. Like ObjectBase.PerfCount, they are
            /// fetched lazily and set to zero on first use.
            /// </summary>
            private static PerformanceCounterManager.WrappedCounter s_PerfCountEventsPerCommandInPresentation = null;
            private static PerformanceCounterManager.WrappedCounter s_PerfCountEventHandlerConnectedAtPresentation = null;

            /// <summary>
            /// Stores the business events and the owner's callback; nothing is subscribed until the
            /// first Add. ObjectBase passes exactly one business event to each relay, though the
            /// params array allows several.
            /// </summary>
            public NotificationPresentation(NotificationHandler p_Handler, params NotificationBase[] p_BusinessEvent)
            {
                m_BusinessEvent = p_BusinessEvent;
                m_Handler = p_Handler;
            }
            #endregion

            #region Properties and Fields

            private static PerformanceCounterManager.WrappedCounter PerfCountEventsPerCommandInPresentation
            {
                get
                {
                    if (s_PerfCountEventsPerCommandInPresentation == null)
                    {
                        s_PerfCountEventsPerCommandInPresentation = PerformanceCounterManager.Singleton.GetCounter(PerformanceCounterManager.CounterId.EventsPerCommandInPresentation);
                        s_PerfCountEventsPerCommandInPresentation.RawValue = 0;
                    }
                    return s_PerfCountEventsPerCommandInPresentation;
                }
            }

            private static PerformanceCounterManager.WrappedCounter PerfCountEventHandlerConnectedAtPresentation
            {
                get
                {
                    if (s_PerfCountEventHandlerConnectedAtPresentation == null)
                    {
                        s_PerfCountEventHandlerConnectedAtPresentation = PerformanceCounterManager.Singleton.GetCounter(PerformanceCounterManager.CounterId.EventHandlerConnectedAtPresentation);
                        s_PerfCountEventHandlerConnectedAtPresentation.RawValue = 0;
                    }
                    return s_PerfCountEventHandlerConnectedAtPresentation;
                }
            }

            /// <summary>
            /// m_NotificationType and m_ObjectType are parallel lists: entry i of one belongs to
            /// entry i of the other. Both stay null until AddDependency is first called, and
            /// m_Handler is the owning object's callback.
            /// </summary>
            private NotificationBase[] m_BusinessEvent;
            private System.Collections.ArrayList m_NotificationType = null;
            private System.Collections.ArrayList m_ObjectType = null;
            private Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler m_Handler;

            #endregion

            #region Methods

            /// <summary>
            /// Records an extra business-manager subscription for one kind of object. Only
            /// RegisterDependency acts on it, and Add calls that only when the first handler
            /// connects. So a dependency added while handlers are connected takes effect only after
            /// all handlers have left and one connects again.
            /// </summary>
            public void AddDependency(NotificationType p_NotificationType, ObjectType p_ObjectType)
            {
                if (m_NotificationType == null)
                {
                    m_NotificationType = new ArrayList();
                    m_ObjectType = new ArrayList();
                }
                m_NotificationType.Add(p_NotificationType);
                m_ObjectType.Add(p_ObjectType);
            }

            /// <summary>
            /// The one forwarding point for both the business events and the manager dependencies,
            /// so the owner's handler sees all of them. Register and unregister each wrap this
            /// method in a new delegate; these match because delegates over the same target and
            /// method compare equal.
            /// </summary>
            protected void OnNotificationFromBusiness(object sender, NotificationEventArgs e)
            {
                m_Handler(sender, e);
            }

            protected void UnregisterDependency()
            {
                // Without recorded dependencies nothing was registered, so there is nothing to
                // undo.
                if (m_NotificationType == null)
                {
                    return;
                }

                NotificationHandler Handler = new NotificationHandler(this.OnNotificationFromBusiness);
                // Walks the parallel lists in insertion order and deregisters each pair with the
                // same kind of handler that RegisterDependency used. Types without a case are
                // skipped here just as they are on the register side.
                for (int i = 0; i < m_NotificationType.Count; i++)
                {
                    ObjectType objectType = (ObjectType)m_ObjectType[i];
                    NotificationType notificationType = (NotificationType)m_NotificationType[i];
                    switch (notificationType)
                    {
                        case NotificationType.ModifyAttributes:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterObjectAttributesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyChildren:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterObjectChildrenModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.Delete:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterObjectDeletedHandler(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyMonitoringValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterMonitoringValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyControllingValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterControllingValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyTopologyValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterTopologyValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyName:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterObjectNameModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.NewObject:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.DeregisterNewObject(objectType, Handler);
                                break;
                            }
                    }
                }
            }

            protected void RegisterDependency()
            {
                // Mirrors UnregisterDependency: each recorded pair is registered with the business
                // Manager, routing its events into OnNotificationFromBusiness. Add calls it only
                // while the relay has no connections.
                if (m_NotificationType == null)
                {
                    return;
                }

                NotificationHandler Handler = new NotificationHandler(this.OnNotificationFromBusiness);
                for (int i = 0; i < m_NotificationType.Count; i++)
                {
                    ObjectType objectType = (ObjectType)m_ObjectType[i];
                    NotificationType notificationType = (NotificationType)m_NotificationType[i];
                    switch (notificationType)
                    {
                        case NotificationType.ModifyAttributes:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterObjectAttributesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyChildren:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterObjectChildrenModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.Delete:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterObjectDeletedHandler(objectType, Handler);
                                break;
                            }

                        case NotificationType.ModifyMonitoringValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterMonitoringValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyControllingValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterControllingValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyTopologyValues:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterTopologyValuesModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.ModifyName:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterObjectNameModified(objectType, Handler);
                                break;
                            }
                        case NotificationType.NewObject:
                            {
                                Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.RegisterNewObject(objectType, Handler);
                                break;
                            }

                    }
                }
            }

            /// <summary>
            /// Connect a Method, which should be called, when the Event occurs.
            /// </summary>
            /// <param name="p_Handler">Methodhandler</param>
            public override void Add(NotificationHandler p_Handler)
            {
                // The first handler triggers the business-side wiring: the relay subscribes to
                // each business event and registers its dependencies. Later handlers reuse that
                // wiring until the last one is removed.
                if (!base.HasConnections)
                {
                    // setup the associated event in the business objects
                    foreach (NotificationBase businessEvent in m_BusinessEvent)
                    {
                        businessEvent.Add(new Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler(OnNotificationFromBusiness));
                    }

                    RegisterDependency();
                }

                // do not register the same handler twice
                if (!this.IsConnected(p_Handler))
                {
                    // A handler that is already connected is ignored, so neither the counter nor
                    // the connection list changes for it. This keeps the counter in step with
                    // Remove, which counts down only for connected handlers.
                    PerfCountEventHandlerConnectedAtPresentation.Increment();
                    base.Add(p_Handler);
                }
            }


            /// <summary>
            /// Disconnect a Method, which should be called, when the Event occurs.
            /// </summary>
            /// <param name="p_Handler">Methodhandler</param>
            public override void Remove(NotificationHandler p_Handler)
            {
                // only deregister, if handler was registered before ...
                if (this.IsConnected(p_Handler))
                {
                    // Only a connected handler is removed and counted down. Removing an unknown
                    // handler does nothing.
                    base.Remove(p_Handler);
                    PerfCountEventHandlerConnectedAtPresentation.Decrement();

                    // No connections any more ?
                    if (!HasConnections)
                    {
                        // Clean up !
                        UnregisterDependency();

                        // When the last handler leaves, the dependencies are deregistered first.
                        // The relay then unsubscribes from each business event, reversing Add's
                        // wiring; the fresh delegate equals the one added because it wraps the
                        // same method on the same relay.
                        foreach (NotificationBase businessEvent in m_BusinessEvent)
                        {
                            // release the associated event in the business objects
                            businessEvent.Remove(new Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler(OnNotificationFromBusiness));
                        }
                    }
                }
            }

            #region IQueueableNotification Members

            /// <summary>
            /// Queue event in the NotifyQueue after event occurs.
            /// </summary>
            /// <param name="sender">Object, wich is the source ot this event</param>
            /// <param name="e">Event parameters</param>
            public void QueueEvent(object sender, NotificationEventArgs e)
            {
                // Calls no handlers. It hands the sender, this relay and the arguments to the
                // business Manager's notify queue.
                Manager.NotifyQueue.Add(sender, this, e);
            }
            /// <summary>
            /// Fires a queued event.
            /// </summary>
            /// <param name="sender">Event source</param>
            /// <param name="e">Event parameters</param>
            public void FireEvent(object sender, NotificationEventArgs e)
            {
                // Fires only when handlers are connected. An event queued for a relay whose
                // handlers have all left is dropped without changing the counter.
                if (this.HasConnections)
                {
                    //find out (statistically) how often an event is fired per command
                    PerfCountEventsPerCommandInPresentation.Increment();
                    base.Fire(sender, e);
                }
            }

            #endregion
            #endregion
        }

        #endregion

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectProperties bereitgestellt.
        /// </summary>
        public virtual string Name
        {
            // Name, Id and Type are read from the business object on every access. Id also feeds
            // ToString and the object-session keys.
            get { return this.BusinessObject.Name; }
        }

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectProperties bereitgestellt.
        /// </summary>
        public virtual long Id
        {
            get { return this.BusinessObject.Id; }
        }

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectProperties bereitgestellt.
        /// </summary>
        public virtual ObjectType Type
        {
            get { return this.BusinessObject.Type; }
        }

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectTree bereitgestellt.
        /// </summary>
        public virtual IObjectBase Parent
        {
            get
            {
                Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase busparent =
                    this.BusinessObject.Parent;

                // A business object without a parent yields null; otherwise the parent is wrapped
                // through MainFactory. GetHierachicalName walks this chain upwards.
                if (busparent == null)
                {
                    return null;
                }

                return MainFactory.Singleton.GetPresentationObject(busparent);
            }
        }

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectTree bereitgestellt.
        /// Gibt die direkten Kinder dieses Objektes zurück.
        /// </summary>
        public virtual ObjectBaseCollection Children
        {
            get
            {
                Siemens.EVDAVIO.Sicam.PSD.UI.Business.ObjectBaseCollection busCol =
                    this.BusinessObject.Children;

                // A new collection is built on each read, in business order. PrintTreeRekursive
                // sorts its own copy by name.
                ObjectBaseCollection prescol = new ObjectBaseCollection();
                foreach (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase busobj in busCol)
                {
                    prescol.Add(MainFactory.Singleton.GetPresentationObject(busobj));
                }

                return prescol;
            }
        }

        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectTree bereitgestellt.
        /// Name des tech. Name Attribut.
        /// </summary>
        public virtual string NameAttributeKey
        {
            get { return this.BusinessObject.NameAttributeKey; }
        }
        /// <summary>
        /// Die Eigenschaften werden vom Interface IObjectTree bereitgestellt.
        /// Attribute dieses Objektes als Datenstruktur basierend auf Mindmaps 3.0
        ///
        /// </summary>
        public virtual AttributeTable AttributeTable
        {
            // Built from Data, so reading it first runs the full translation and layout step on
            // the business table.
            get { return new AttributeTable(this.Data); }
        }

        #region IObjectProperties Members

        /// <summary>
        /// Die übersetzten und auf die Geschäftsregeln überprüften Attribute
        /// werden aus der Business Klasse zurückgegeben. Die Übersetzung
        /// verändert das Table Objekt, bzw. die zurückgegebenen Objecte.
        /// Danach sind alle verarbeiteten Zeilen im Status unchanged.
        /// </summary>
        public virtual DataTable Data
        {
            get
            {
                // Works directly on the business table. The added columns and texts stay in that
                // table, so later reads skip work already done. A null or empty table is returned
                // untouched.
                System.Data.DataTable table = BusinessObject.Data;

                // nur, wenn es attribute gibt, ist eine übersetzung auch möglich
                if ((table != null) &&
                    (table.Rows.Count > 0))
                {
                    Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager resourceManager = GetResourceManager();

                    // visibleNameHelp serves as the marker that the eight display columns exist.
                    // They are always added together, so checking one is enough, and the new
                    // columns start as DBNull in every row.
                    if (!table.Columns.Contains("visibleNameHelp"))
                    {
                        table.Columns.Add("categoryText", typeof(string));
                        table.Columns.Add("visibleNameText", typeof(string));
                        table.Columns.Add("categoryHelp", typeof(string));
                        table.Columns.Add("visibleNameHelp", typeof(string));
                        table.Columns.Add("availableValuesText", typeof(string));
                        table.Columns.Add("attributeValueText", typeof(string));
                        table.Columns.Add("categoryPosition", typeof(int));
                        table.Columns.Add("visibleNamePosition", typeof(int));
                    }

                    // Ordinals are looked up once so the row loop avoids name lookups. visible,
                    // visibleName, categoryTypeName and attributeName are expected to come from
                    // the business table itself.
                    int ordVisibleName = table.Columns.IndexOf("visibleName");
                    int ordCategoryText = table.Columns.IndexOf("categoryText");
                    int ordVisibleNameText = table.Columns.IndexOf("visibleNameText");
                    int ordCategoryHelp = table.Columns.IndexOf("categoryHelp");
                    int ordVisibleNameHelp = table.Columns.IndexOf("visibleNameHelp");
                    int ordAvailableValuesText = table.Columns.IndexOf("availableValuesText");
                    int ordvalueText = table.Columns.IndexOf("attributeValueText");
                    int ordAttributeName = table.Columns.IndexOf("attributeName");
                    int ordcategoryTypeName = table.Columns.IndexOf("categoryTypeName");
                    int ordvisible = table.Columns.IndexOf("visible");

                    string pCategoryName;
                    string pVisibleName;
                    string pCategoryNameTranslated;
                    string pVisibleNameTranslated;

                    string pCategoryNameHelp;
                    string pVisibleNameHelp;

                    // Writes display texts into every visible row that has not been translated
                    // yet. The lookups go through the subclass's TranslationTable and HelpTable
                    // caches.
                    foreach (System.Data.DataRow row in table.Rows)
                    {
                        // Only visible rows whose categoryText is still DBNull are translated. A
                        // row is therefore handled once: on the first read after the columns were
                        // added, or after the row itself was appended.
                        if ((row[ordvisible].ToString() == "Y") &&
                            (row[ordCategoryText] == System.DBNull.Value))
                        {
                            // Precondition: visible rows carry non-null strings in
                            // categoryTypeName and visibleName, as these casts require. Both hold
                            // resource tags that serve as lookup keys.
                            pCategoryName = (string)row[ordcategoryTypeName];
                            pVisibleName = (string)row[ordVisibleName];

                            // The subclass's TranslationTable is tried first. On a miss the tag is
                            // looked up and added, so the table grows with every new tag; if that
                            // lookup fails, no entry is added and the text read back is null.
                            pCategoryNameTranslated = (string)TranslationTable[pCategoryName];
                            if (pCategoryNameTranslated == null)
                            {
                                AddToTranslationTable(TranslationTable, pCategoryName);
                                pCategoryNameTranslated = (string)TranslationTable[pCategoryName];
                            }
                            pVisibleNameTranslated = (string)TranslationTable[pVisibleName];
                            if (pVisibleNameTranslated == null)
                            {
                                AddToTranslationTable(TranslationTable, pVisibleName);
                                pVisibleNameTranslated = (string)TranslationTable[pVisibleName];
                            }

                            // Help texts follow the same pattern of trying the cache and adding on
                            // a miss, through HelpTable and AddToHelpTable.
                            pCategoryNameHelp = (string)HelpTable[pCategoryName];
                            if (pCategoryNameHelp == null)
                            {
                                AddToHelpTable(HelpTable, pCategoryName);
                                pCategoryNameHelp = (string)HelpTable[pCategoryName];
                            }
                            pVisibleNameHelp = (string)HelpTable[pVisibleName];
                            if (pVisibleNameHelp == null)
                            {
                                AddToHelpTable(HelpTable, pVisibleName);
                                pVisibleNameHelp = (string)HelpTable[pVisibleName];
                            }
                            row[ordCategoryText] = pCategoryNameTranslated;
                            row[ordVisibleNameText] = pVisibleNameTranslated;

                            row[ordCategoryHelp] = pCategoryNameHelp;
                            row[ordVisibleNameHelp] = pVisibleNameHelp;

                            // Marks the row as Unchanged, so code that checks row states does not
                            // take the display texts for user edits.
                            row.AcceptChanges();
                        }
                    }

                    // Runs on every read and for all rows, whatever the check above found, so the
                    // value texts follow the current attribute values.
                    TranslateAvailableValuesToCurrentLanguage(table);

                    #region zuerst die Fehlertexte, die von der Validation kommen, übersetzen ...
                    // Error keys written by validation are replaced with translated texts here.
                    // Rows without errors are not visited.
                    if (table.HasErrors)
                    {
                        this.TranslateErrorsToCurrentLanguage(table);
                    }
                    #endregion


                    #region Positionierung der Attributtypen nach Kategoriebezeichnung und f03 Namen

                    // Reading the layout may build and cache it for this class. The build depends
                    // on the categoryText and visibleNameText filled above.
                    DataTable layoutTable = PropertyGridLayout;


                    if (layoutTable != null)
                    {
                        // The view stays on the shared cached layout table. Its filter is changed
                        // once per attribute instead of creating a new view each time.
                        DataView dataViewPropertyGridLayout = new DataView(layoutTable);

                        foreach (System.Data.DataRow tableRow in table.Select("visible = 'Y'"))
                        {
                            // Each visible attribute filters the layout view to its own name. The
                            // first matching layout row supplies the attribute's positions.
                            dataViewPropertyGridLayout.RowFilter = "attributeName = '" + tableRow["attributeName"] + "'";

                            // An attribute missing from the layout is appended to the shared
                            // cached table, with both positions set to the current row count. In a
                            // layout built by PropertyGridLayout, category numbers stay below the
                            // row count, so the new attribute sorts after all others; with 5 rows,
                            // for example, it gets (5, 5).
                            if (dataViewPropertyGridLayout.Count == 0)
                            {
                                // insert missing attribute
                                System.Data.DataRow newRow = layoutTable.NewRow();
                                newRow["categoryPosition"] = layoutTable.Rows.Count;
                                newRow["attributePosition"] = layoutTable.Rows.Count;
                                newRow["attributeName"] = tableRow["attributeName"];
                                layoutTable.Rows.Add(newRow);
                            }
                            // The DataView follows its table, so a row just appended that matches
                            // the filter appears at index 0 here.
                            tableRow["categoryPosition"] = dataViewPropertyGridLayout[0]["categoryPosition"];
                            tableRow["visibleNamePosition"] = dataViewPropertyGridLayout[0]["attributePosition"];
                        }
                    }
                    #endregion
                }

                return table;
            }
        }

        /// <summary>
        /// Fügt die Typen in die Tabelle als additionalData ein.
        /// Werden in Oberflächen gebraucht (Auswahl der Objekttypen).
        /// </summary>
        public virtual void UpdateSpecialAttributesToView(System.Data.DataTable table)
        {

        }

        /// <summary>
        /// Wandelt die modifizierten Daten in der Tabelle wieder in Wert für die BusinessLogik um
        /// </summary>
        public virtual void UpdateSpecialAttributesToDatabase(System.Data.DataTable table)
        {
        }

        /// <summary>
        /// Übersetzt wenn notwendig den visualisierten Wert in den für die Anzeige dargestellten Wert.
        /// Oder: Übersetzt wenn notwendig den angezeigten Wert in den visualisierten Wert.
        /// </summary>
        /// <param name="p_CurRow">Zeile der Tabelle, die bearbeitet wird</param>
        /// <param name="p_sAvailableValues">verfügbaren Werte</param>
        /// <param name="p_bToDatabase">true: datebasebenen false: presentationsebene</param>
        protected virtual void ConvertValueRepresentation(System.Data.DataRow p_CurRow, string p_sAvailableValues,
                                                          bool p_bToDatabase)
        {
            // Rows that already carry errors, and hidden rows, are left untouched. A row marked by
            // a failed conversion below keeps its raw text until its errors are cleared.
            if (p_CurRow.HasErrors == true)
            {
                return;
            }

            // no values in objectBaseGrid
            if (p_CurRow["visible"].ToString() != "Y")
            {
                return;
            }

            // $$double;ENG
            // 1. Double
            // 2. Culture
            p_sAvailableValues = p_sAvailableValues.TrimStart('$');
            // Example: $$double;en-US; becomes double;en-US after trimming and splits into
            // [double, en-US]. The split stops at two parts, so any further ';' stays in the
            // culture part. A string without ';' gives one part, and then nothing is converted.
            string trimmedAvailableValues = p_sAvailableValues.TrimEnd(';');
            string[] sValues = trimmedAvailableValues.Split(new char[] { ';' }, 2);

            if ((sValues != null) &&
                (sValues.Length == 2))
            {
                // Culture tag validierung
                NumberFormatInfo ApplicationNumberFormatOfSpecialAttribute = null;

                // CultureInfo with useUserOverride set to false gives the culture's default number
                // format, so the stored string does not depend on the user's regional settings.
                try
                {
                    ApplicationNumberFormatOfSpecialAttribute =
                        new System.Globalization.CultureInfo(sValues[1], false).NumberFormat;
                }
                catch (Exception xc)
                {
                    // An unknown culture name is reported as InfoException. The message includes
                    // both the stored culture text and the original error.
                    throw new InfoException("DB-String '" + sValues[1] +
                        "' isn´t a valid culture key! (Cause: " + xc.Message + ")");
                }

                // Cloned from the resource manager's current number format, so nothing in this
                // method changes the shared format.
                NumberFormatInfo presentationNumberFormat =
                    (NumberFormatInfo)ResourceManager.Singleton.CurrentNumberFormatInfo.Clone();

                // The type name is compared case-insensitively through ToLower. double is the only
                // type handled; any other throws InfoException.
                switch (sValues[0].ToLower())
                {
                    case "double":
                        {
                            try
                            {
                                // Towards the view, the stored string is parsed with the
                                // attribute's culture and formatted with N in the presentation
                                // culture. Example: 1234.5 stored under en-US, shown in a culture
                                // that uses ',' for decimals, '.' for groups and two digits,
                                // becomes 1.234,50.
                                if (p_bToDatabase == false)
                                {
                                    object objDoubleValue =
                                        System.Convert.ChangeType(p_CurRow["attributeValue"],
                                        System.TypeCode.Double, ApplicationNumberFormatOfSpecialAttribute);

                                    p_CurRow["attributeValueText"] =
                                        ((double)objDoubleValue).ToString("N", presentationNumberFormat);
                                }
                                else
                                {
                                    // Towards the database, the displayed text is parsed with the
                                    // presentation format and written back as a string in the
                                    // attribute's culture. Example: 1.234,50 in that culture
                                    // becomes 1234.5 under en-US.
                                    object objDoubleValue =
                                        System.Convert.ToDouble(p_CurRow["attributeValueText"],
                                        presentationNumberFormat);

                                    p_CurRow["attributeValue"] =
                                        System.Convert.ChangeType(objDoubleValue,
                                        System.TypeCode.String, ApplicationNumberFormatOfSpecialAttribute);
                                }
                            }
                            catch
                            {
                                // If parsing fails towards the view, the stored value is shown as
                                // it is.
                                if (p_bToDatabase == false)
                                {
                                    p_CurRow["attributeValueText"] = p_CurRow["attributeValue"];
                                }
                                else
                                {
                                    // Towards the database, the text that could not be parsed is
                                    // copied into attributeValue, and a resource key is set as the
                                    // column error. TranslateErrorsToCurrentLanguage turns that
                                    // key into readable text, and the HasErrors check above skips
                                    // this row on the next pass.
                                    p_CurRow["attributeValue"] =
                                        p_CurRow["attributeValueText"];
                                    p_CurRow.SetColumnError("attributeValue",
                                        "##/Resources/ValidateHelper/Plausibility/ValueNotADouble");
                                }
                            }
                            break;
                        }
                    default:
                        {
                            throw new InfoException("DB-String '" + sValues[0] +
                                "' isn´t a valid C# type!");
                        }
                }
            }
        }

        /// <summary>
        /// Übersetzt wenn notwendig die AvailableValues in den für die Anzeige dargestellten
        /// Wert. Wird für ComboBoxen bzw. DropDownComboBoxen gebraucht.
        /// </summary>
        public virtual void TranslateAvailableValuesToCurrentLanguage(DataTable table)
        {
            // A table not yet prepared by Data has no availableValuesText column and is left
            // alone.
            int ordAvailableValuesText = table.Columns.IndexOf("availableValuesText");
            if (ordAvailableValuesText < 0)
            {
                return;
            }

            int ordvisible = table.Columns.IndexOf("visible");
            int ordvisibleName = table.Columns.IndexOf("visibleName");
            int ordavailableValues = table.Columns.IndexOf("availableValues");
            int ordattributeValue = table.Columns.IndexOf("attributeValue");
            int ordattributeValueText = table.Columns.IndexOf("attributeValueText");
            int ordattributeAdditionalData = table.Columns.IndexOf("additionalData");

            // Builds the shown list and the shown value for every row that can be read. Each
            // handled row ends with AcceptChanges, so these writes are not taken for edits.
            foreach (System.Data.DataRow row in table.Rows)
            {
                // Deleted rows throw when their current values are read, and detached rows are
                // left out as well.
                if ((row.RowState != System.Data.DataRowState.Deleted) &&
                    (row.RowState != System.Data.DataRowState.Detached))
                {
                    // if availible update the assignmentSelections
                    if (ordattributeAdditionalData >= 0 && row[ordattributeAdditionalData] is System.Data.DataSet)
                    {
                        // Assignment selections stored as a DataSet in additionalData have their
                        // names and icons refreshed before the row's own values.
                        this.TranslateAdditionalDataToCurrentLanguage(row[ordattributeAdditionalData] as System.Data.DataSet);
                    }

                    // available values of the atribute
                    string availableValuesText = row[ordavailableValues].ToString();

                    // this happens if no available values are specified in the database
                    if (availableValuesText.Length > 0)
                    {
                        // Three formats are handled: ## starts a translated list, $$ a typed
                        // number, and anything else a plain list. ## lists are handled only for
                        // visible rows; hidden ones leave through continue before AcceptChanges,
                        // so their row state is kept.
                        if (availableValuesText.IndexOf("##") == 0)
                        {
                            if (row[ordvisible].ToString() != "Y")
                            {
                                continue;
                            }
                            //sort and translate for a user defined sorting method

                            availableValuesText = availableValuesText.TrimStart('#');
                            // visibleName is the key of the cached translation tables, so
                            // attributes sharing a visible name share one table and one sort
                            // order.
                            string visibleName = (String)row[ordvisibleName];
                            // generate or get the translation table
                            ArrayList al = new ArrayList();
                            System.Collections.IComparer applicationSortMethod = null;
                            Hashtable translationTable = TranslationAvaliableValues(visibleName,
                                TranslationMode.BusinessToView,
                                out applicationSortMethod);

                            // translate from the current value in the database
                            string key = row[ordattributeValue].ToString();
                            // The current value is translated through the business-to-view table.
                            // A value without an entry gives a null translation.
                            string translation = (string)translationTable[key];
                            row[ordattributeValueText] = translation;

                            //split the database available values with ';'
                            string[] availableValuesKeys = availableValuesText.TrimEnd(';').Split(new char[] { ';' });

                            // loop over all database available elements for translation
                            // and save the element for sorting in a array list
                            foreach (string item in availableValuesKeys)
                            {
                                // Example: ##a;b;c; with translations A and C for a and c only
                                // becomes the list [A, C]. Keys without a translation are dropped
                                // from the shown list.
                                if (translationTable[item] != null)
                                {
                                    al.Add(translationTable[item]);
                                }
                            }

                            // navigate through availableValuesText and translate the key to the translated text
                            // which sorting gets active. Sorting needs a collection with translated strings because
                            // sorting should be done in the current language.
                            if (applicationSortMethod != null)
                            {
                                // Sorting works on the translated texts, so the order follows the
                                // current language. Without a comparer the database order is kept.
                                al.Sort(applicationSortMethod);
                            }

                            // make final translated available values string and write it into the column
                            System.Text.StringBuilder finalAvailableValuesText = new System.Text.StringBuilder();
                            foreach (string text in al)
                            {
                                if (finalAvailableValuesText.Length > 0)
                                {
                                    finalAvailableValuesText.Append(';');
                                }
                                finalAvailableValuesText.Append(text);
                            }

                            // The texts are joined with ';' and no trailing separator, for example
                            // A;C.
                            row[ordAvailableValuesText] = finalAvailableValuesText.ToString();
                        }
                        else if (availableValuesText.IndexOf("$$") == 0)
                        {
                            // Double ist eine spezialitaet
                            this.ConvertValueRepresentation(row, availableValuesText, false);
                        }
                        else
                        {
                            //write the rest of the available values into the ListViewItem
                            row[ordAvailableValuesText] = availableValuesText;
                            // Plain lists and their values are shown as stored, with no
                            // translation.
                            row[ordattributeValueText] = row[ordattributeValue];
                        }
                    }

                    // No translation, simply copy it over to text element of the property grid ...
                    else
                    {
                        // Without any list, the stored value becomes the display text.
                        row[ordattributeValueText] = row[ordattributeValue];
                    }

                    row.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Übersetzt die Werte DropDown Listen (DropDownComboBox) in den für die Anzeige dargestellten
        /// Wert.
        /// </summary>
        public virtual void TranslateValuesToCurrentLanguage(DataTable table)
        {
            // A lighter variant, used after attribute changes. It refreshes attributeValueText and
            // the additional data but leaves availableValuesText as built earlier, and it visits
            // rows without checking their RowState.
            int ordAvailableValuesText = table.Columns.IndexOf("availableValuesText");
            if (ordAvailableValuesText < 0)
            {
                return;
            }

            int ordvisible = table.Columns.IndexOf("visible");
            int ordvisibleName = table.Columns.IndexOf("visibleName");
            int ordavailableValues = table.Columns.IndexOf("availableValues");
            int ordattributeValue = table.Columns.IndexOf("attributeValue");
            int ordattributeValueText = table.Columns.IndexOf("attributeValueText");
            int ordattributeAdditionalData = table.Columns.IndexOf("additionalData");

            foreach (System.Data.DataRow row in table.Rows)
            {
                // if availible update the assignmentSelections
                if (ordattributeAdditionalData >= 0 && row[ordattributeAdditionalData] is System.Data.DataSet)
                {
                    this.TranslateAdditionalDataToCurrentLanguage(row[ordattributeAdditionalData] as System.Data.DataSet);
                }

                // available values of the atribute
                string availableValuesText = row[ordavailableValues].ToString();

                // this happens if no available values are specified in the database
                if (availableValuesText.Length > 0)
                {
                    // Uses the same three formats as TranslateAvailableValuesToCurrentLanguage.
                    // Hidden rows with ## lists are skipped before AcceptChanges here too.
                    if (availableValuesText.IndexOf("##") == 0)
                    {
                        if (row[ordvisible].ToString() != "Y")
                        {
                            continue;
                        }
                        //sort and translate for a user defined sorting method

                        availableValuesText = availableValuesText.TrimStart('#');
                        string visibleName = (String)row[ordvisibleName];
                        // generate or get the translation table
                        System.Collections.IComparer applicationSortMethod = null;
                        Hashtable translationTable = TranslationAvaliableValues(visibleName,
                            TranslationMode.BusinessToView,
                            out applicationSortMethod);

                        // translate from the current value in the database
                        string key = row[ordattributeValue].ToString();
                        // As in the full variant, a value without an entry gives a null
                        // translation.
                        string translation = (string)translationTable[key];
                        row[ordattributeValueText] = translation;
                    }
                    else if (availableValuesText.IndexOf("$$") == 0)
                    {
                        // Double ist eine spezialitaet
                        this.ConvertValueRepresentation(row, availableValuesText, false);
                    }
                    else
                    {
                        //write the rest of the available values into the ListViewItem
                        row[ordattributeValueText] = row[ordattributeValue];
                    }
                }

                // No translation, simply copy it over to text element of the property grid ...
                else
                {
                    row[ordattributeValueText] = row[ordattributeValue];
                }

                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Visits only rows reported by GetErrors. Texts that do not start with ## are taken as
        /// already readable and kept.
        /// </summary>
        public void TranslateErrorsToCurrentLanguage(DataTable table)
        {
            if (table.HasErrors)
            {
                foreach (System.Data.DataRow row in table.GetErrors())
                {
                    // Row errors starting with ## are translated directly. Column errors below are
                    // looked up inside a try block, so a failed lookup leaves the key in place.
                    if (row.RowError != null && row.RowError.StartsWith("##"))
                    {
                        row.RowError = this.GetResourceManager().GetText(row.RowError);
                    }
                    System.Data.DataColumn[] cols = row.GetColumnsInError();
                    foreach (System.Data.DataColumn col in cols)
                    {
                        string colError = row.GetColumnError(col);

                        if (colError.StartsWith("##"))
                        {
                            string translatedError = colError;
                            // On a failed lookup the ## key stays as the error text, so a later
                            // call tries to translate it again.
                            try
                            {
                                translatedError = this.GetResourceManager().GetText(colError);
                            }
                            catch { }

                            row.SetColumnError(col, translatedError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Übersetzt die using AddAdditionalData() gespeicherten Dataset, wenns eins gibt
        /// </summary>
        public virtual void TranslateAdditionalDataToCurrentLanguage(DataSet dataSet)
        {
            // Only a table named AssignmentSelection is processed. Its icon column is added once
            // and then filled for every row according to its item type.
            DataTable assignmentSelections = dataSet.Tables["AssignmentSelection"];
            if (assignmentSelections == null)
            {
                return;
            }
            if (!assignmentSelections.Columns.Contains("icon"))
            {
                assignmentSelections.Columns.Add("icon", typeof(Icon));
            }

            int ordIcon = assignmentSelections.Columns.IndexOf("icon");
            int ordItemName = assignmentSelections.Columns.IndexOf("itemName");
            int ordItemType = assignmentSelections.Columns.IndexOf("itemType");
            int ordItemObject = assignmentSelections.Columns.IndexOf("itemObject");

            // availible values
            foreach (System.Data.DataRow row in assignmentSelections.Rows)
            {
                // itemType must hold a SelectionMenuItemType. Values that match no case leave the
                // row unchanged.
                switch ((SelectionMenuItemType)row[ordItemType])
                {
                    case SelectionMenuItemType.Object:
                        // include new element
                        Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase americaObject =
                            row[ordItemObject] as Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase;
                        // An object with a positive Id shows its presentation name and icon,
                        // falling back to the NEW toolbar icon when Icon returns null. An Id of
                        // zero or below shows a blank name and the NEW icon.
                        if (americaObject.Id > 0)
                        {
                            IObjectTree presentationObject =
                                Manager.Singleton.ChangeBusinessObjectToPresentation(americaObject)
                                as IObjectTree;

                            row[ordItemName] = presentationObject.Name;
                            row[ordIcon] = presentationObject.Icon(16, 16)
                                ?? Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.GetIcon("FunctionToolbar_NEW.ico", 16, 16);
                        }
                        else
                        {
                            row[ordItemName] = " ";
                            row[ordIcon] =
                                Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.GetIcon("FunctionToolbar_NEW.ico", 16, 16);
                        }
                        break;

                    // For Neutral and Delete rows, itemObject holds a resource key. Its text
                    // becomes the item name, shown with the NEW icon for Neutral and the DELETE
                    // icon for Delete.
                    case SelectionMenuItemType.Neutral:
                        // replace
                        row[ordItemName] = this.GetResourceManager().GetText(row[ordItemObject].ToString());
                        row[ordIcon] =
                            Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.GetIcon("FunctionToolbar_NEW.ico", 16, 16);
                        break;

                    case SelectionMenuItemType.Delete:
                        // remove
                        row[ordItemName] = this.GetResourceManager().GetText(row[ordItemObject].ToString());
                        row[ordIcon] =
                            Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.GetIcon("FunctionToolbar_DELETE.ico", 16, 16);
                        break;
                }
            }
        }

        /// <summary>
        /// Vorbereitet ein Hashtable mit Daten, die für die Validierung gebraucht sind (Übergabe zur Validierung)
        /// </summary>
        public virtual void PreprareDataSetForValidation(ObjectDataContainer dataSet)
        {

        }


        /// <summary>
        /// Für Violation des Umlaut-Tests:
        /// Übersetzt wenn notwendig die AvailableValues mittels NLS in den
        /// Standardwert (UTF-8) für die Datenbank.
        ///
        /// Deshalb wird ausdrücklich der von der BL zurückgegebene Table
        /// herangezogen, da bei der getDataSetForValidation() bereits alle Daten
        /// einer korrekten Umlautuntersuchung unterziehbar sind.
        ///
        /// Die Table-Daten der PL werden somit nicht verändert
        /// </summary>
        public virtual void TranslateAvailableValuesToDataBaseLanguage(DataTable table)
        {
            // The reverse of TranslateAvailableValuesToCurrentLanguage: values move from
            // attributeValueText into attributeValue. It never calls AcceptChanges, so the written
            // rows keep their changed state.
            int ordvisible = table.Columns.IndexOf("visible");
            int ordvisibleName = table.Columns.IndexOf("visibleName");
            int ordavailableValues = table.Columns.IndexOf("availableValues");
            int ordattributeValue = table.Columns.IndexOf("attributeValue");
            int ordattributeValueText = table.Columns.IndexOf("attributeValueText");

            // availible values
            foreach (System.Data.DataRow row in table.Rows)
            {
                string availableValuesText = row[ordavailableValues].ToString();
                if (availableValuesText.Length > 0)
                {
                    // ## lists use the view-to-business table, keyed by the displayed text. Hidden
                    // rows are skipped.
                    if (availableValuesText.IndexOf("##") == 0)
                    {
                        if (row[ordvisible].ToString() != "Y")
                        {
                            continue;
                        }

                        string visibleName = (String)row[ordvisibleName];

                        // generate or get the translation table
                        System.Collections.IComparer sortMethod = null;
                        // This is the same cached pair of tables as the view direction, taking the
                        // other element; the comparer is not needed when mapping back.
                        Hashtable translationTable = TranslationAvaliableValues(
                            visibleName, TranslationMode.ViewToBusiness, out sortMethod);

                        // translate from the current value in the text
                        string key = row[ordattributeValueText].ToString();
                        string translation = (string)translationTable[key];
                        row[ordattributeValue] = translation;
                    }
                    else if (availableValuesText.IndexOf("$$") == 0)
                    {
                        // Double ist eine spezialitaet
                        this.ConvertValueRepresentation(row, availableValuesText, true);
                    }
                    else
                    {
                        //for these types "attributeValueText" should contain the valid
                        //value for the Database, e.g. True for TRUE or TRUE for "Wahr"
                        row[ordattributeValue] = row[ordattributeValueText];
                    }
                }

                // No translation, simply copy it over to text element of the property grid ...
                else
                {
                    // Without a list, the displayed text is the value. Plain lists also copy it
                    // unchanged, so that text must already be a valid database value.
                    row[ordattributeValue] = row[ordattributeValueText];
                }
            }
        }

        #endregion

        #region Translation of Object Attributes

        /// <summary>
        /// Hashtabellen für die Übersetzung von ComboBoxen, etc.
        /// </summary>
        private Hashtable m_TranslationTablesForAvailableValues;
        /// <summary>
        /// Holds the comparer for each visibleName and is filled together with
        /// m_TranslationTablesForAvailableValues. A null entry means the database order is kept,
        /// and both tables are per instance and created on first use.
        /// </summary>
        private Hashtable m_TranslationTablesForAvailableValuesSortingMethod;

        /// <summary>
        /// Abstract Property for all translationtables depended on the subclass.
        /// </summary>
        protected abstract Hashtable TranslationTable
        {
            // Data uses this table to cache translated category and attribute names; the subclass
            // decides how long it lives. FillTranslationFromBusinessToView builds a suitable
            // initial table.
            get;
        }

        /// <summary>
        /// Abstract Property for all helptables depended on the subclass.
        /// </summary>
        protected abstract Hashtable HelpTable
        {
            get;
        }

        /// <summary>
        /// Hilfsfunktion zum Befüllen einer Übersetzungstabelle mit Daten
        /// </summary>
        protected Hashtable FillTranslationFromBusinessToView()
        {
            // Pre-fills a translation table from the visible business rows. Tags without a
            // translation are left out, and Data looks them up again when it meets them.
            System.Data.DataTable table = BusinessObject.Data;

            int visualizeItemCount = table.Rows.Count; // project configurator: max 2 Werte pro row

            // Each visible row adds two tags, so the initial capacity is twice the row count. The
            // load factor of 0.5 trades memory for fewer collisions.
            Hashtable translationHashtable = new Hashtable(
                (visualizeItemCount * 2), 0.5f);

            int ordvisible = table.Columns["visible"].Ordinal;
            int ordcategoryTypeName = table.Columns["categoryTypeName"].Ordinal;
            int ordvisibleName = table.Columns["visibleName"].Ordinal;

            // Hidden rows add nothing; duplicate tags simply overwrite the same entry.
            foreach (System.Data.DataRow row in table.Rows)
            {
                if (row[ordvisible].ToString() == "Y")
                {
                    AddToTranslationTable(translationHashtable, (string)row[ordcategoryTypeName]);
                    AddToTranslationTable(translationHashtable, (string)row[ordvisibleName]);
                }
            }

            return translationHashtable;
        }

        /// <summary>
        /// Versucht einen fehlenden Eintrag zu erstellen
        /// </summary>
        protected bool AddToTranslationTable(Hashtable translationTable, string tag)
        {
            string translation = null;

            try
            {
                // An exception or a null result leaves the table untouched and returns false. On
                // success the tag maps to the text that includes its unit.
                translation = this.GetResourceManager().GetTextWithUnit(tag);
            }
            catch { }

            if (translation == null)
            {
                return false;
            }

            // write translation
            translationTable[tag] = translation;

            return true;
        }


        /// <summary>
        /// The numeric values 0 and 1 index the pair of tables returned by CreateTranslationTables,
        /// so the order of these members matters.
        /// </summary>
        public enum TranslationMode
        {
            BusinessToView,
            ViewToBusiness
        }

        /// <summary>
        /// constant table with available values translation table
        /// </summary>
        protected Hashtable TranslationAvaliableValues(string visibleName, TranslationMode mode, out  System.Collections.IComparer comparer)
        {
            // Caches, per instance and per visibleName, the pair of translation tables and the
            // comparer. The first call for a name asks the resource manager once, and later calls
            // reuse both.
            if (m_TranslationTablesForAvailableValues == null)
            {
                m_TranslationTablesForAvailableValues = new Hashtable(17, 0.5f);
                m_TranslationTablesForAvailableValuesSortingMethod = new Hashtable(17, 0.5f);
            }

            Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortType sortType;
            Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortOrder sortOrder;

            if (!m_TranslationTablesForAvailableValues.ContainsKey(visibleName))
            {
                m_TranslationTablesForAvailableValues[visibleName] = GetResourceManager().CreateTranslationTables(visibleName, out sortType, out sortOrder);
                // The sort type and sort order choose one of four shared static comparers. Any
                // other sort type stores null, so the caller keeps the database order.
                if (sortType == Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortType.AlphaNumeric)
                {
                    if (sortOrder == Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortOrder.Ascending)
                    {
                        m_TranslationTablesForAvailableValuesSortingMethod[visibleName] = s_CompareAlphaNumericAscending;
                    }
                    else
                    {
                        m_TranslationTablesForAvailableValuesSortingMethod[visibleName] = s_CompareAlphaNumericDescending;
                    }
                }
                else if (sortType == Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortType.Numeric)
                {
                    if (sortOrder == Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager.ComboboxSortOrder.Ascending)
                    {
                        m_TranslationTablesForAvailableValuesSortingMethod[visibleName] = s_CompareNumericAscending;
                    }
                    else
                    {
                        m_TranslationTablesForAvailableValuesSortingMethod[visibleName] = s_CompareNumericDescending;
                    }
                }
                else
                {
                    m_TranslationTablesForAvailableValuesSortingMethod[visibleName] = null;
                }

            }

            // Example: mode ViewToBusiness picks element 1 of the cached array, the table that
            // maps displayed texts back to stored keys.
            Hashtable translationHashtable = ((Hashtable[])m_TranslationTablesForAvailableValues[visibleName])[(int)mode];
            comparer = (System.Collections.IComparer)m_TranslationTablesForAvailableValuesSortingMethod[visibleName];
            return translationHashtable;
        }

        /// <summary>
        /// Hilfsfunktion zum Befüllen einer Übersetzungstabelle mit Online Hilfe Texten
        /// </summary>
        protected Hashtable FillHelpTable()
        {
            System.Data.DataTable table = BusinessObject.Data;

            int visualizeItemCount = table.Rows.Count; // project configurator: max 2 Werte pro row

            // Walks the rows like FillTranslationFromBusinessToView, but takes help texts from
            // GetToolTip. Its capacity is only the row count although each row adds two tags, so
            // the table may grow.
            Hashtable helpHashtable = new Hashtable(visualizeItemCount, 0.5f);

            int ordvisible = table.Columns["visible"].Ordinal;
            int ordcategoryTypeName = table.Columns["categoryTypeName"].Ordinal;
            int ordvisibleName = table.Columns["visibleName"].Ordinal;

            foreach (System.Data.DataRow row in table.Rows)
            {
                if (row[ordvisible].ToString() == "Y")
                {
                    AddToHelpTable(helpHashtable, (string)row[ordcategoryTypeName]);
                    AddToHelpTable(helpHashtable, (string)row[ordvisibleName]);
                }
            }

            return helpHashtable;
        }

        /// <summary>
        /// Versucht einen fehlenden Eintrag zu erstellen
        /// </summary>
        protected bool AddToHelpTable(Hashtable helpTable, string tag)
        {
            // Tool tip lookups that throw or return null are ignored and reported as false.
            string helpText = null;

            try
            {
                helpText = this.GetResourceManager().GetToolTip(tag);
            }
            catch { }

            if (helpText == null)
            {
                return false;
            }

            // write translation
            helpTable[tag] = helpText;

            return true;

        }
        #endregion

        #region Printen

        /// <summary>
        /// Liefert das aktuelle Datum als String.
        /// </summary>
        /// <returns></returns>
        protected string GetCurrentTimeString()
        {
            // Uses the current culture's short date pattern; the print methods put it in the page
            // footer.
            return System.DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// Prints the tree below the given node; only nodes marked as shown in the
        /// class session data are printed, the children are sorted by name.
        /// </summary>
        protected void PrintTreeRekursive(PrintManager printManager, object parent, IObjectTree nodeObject, string treeType)
        {
            // A node is printed only when its class session data for this tree type holds Show set
            // to true. Missing data, a missing key or a false value hide it.
            Hashtable sessionData = nodeObject.ClassSessionData(treeType);
            bool show = (sessionData != null) &&
                        (sessionData["Show"] != null) &&
                        (bool)sessionData["Show"];

            // hidden nodes below a printed node end the branch
            if (!show && (parent != null))
            {
                return;
            }

            // A hidden node below a printed node ends its branch. The root, with parent null, is
            // still walked when hidden, so its shown descendants attach at the top level.
            object node = parent;
            if (show)
            {
                // The new node becomes the parent of this node's children. Icon must return an
                // image at 16 by 16 here, as ToBitmap is called on it.
                node = printManager.AddTreeNode(parent, nodeObject.Icon(16, 16).ToBitmap(), nodeObject.Name, true);
            }

            // Children are read through the presentation wrapper each time, so the walk sees the
            // current business tree.
            ObjectBaseCollection children = nodeObject.Children;
            ArrayList sortedChildren = new ArrayList();
            for (int i = 0; i < children.Count; i++)
            {
                sortedChildren.Add(children[i] as IObjectTree);
            }
            // Children are printed in name order through CompareName, whatever order the business
            // layer returns.
            sortedChildren.Sort(new CompareName());

            foreach (IObjectTree child in sortedChildren)
            {
                PrintTreeRekursive(printManager, node, child, treeType);
            }
        }

        public virtual void PrintTree(PrinterSettings printerSettings, string treeType)
        {
            // PrintManager is a process-wide singleton, so it is reset before and after this print
            // to avoid mixing content with other callers.
            PrintManager printManager = PrintManager.Singleton;

            printManager.Reset();

            // For the database root, the left header takes a project name; with several projects,
            // the last one found stays.
            if (this.Type == ObjectType.DataBaseDummy)
            {
                Siemens.EVDAVIO.Sicam.PSD.UI.Business.ObjectBaseCollection projects =
                    BusinessObject.FindChildren(ObjectType.Project);

                if (projects != null)
                {
                    foreach (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase project in projects)
                    {
                        printManager.HeaderTextLeft = project.Name;
                    }
                }
            }
            else
            {
                // Every other object uses its slash-separated path from GetHierachicalName.
                printManager.HeaderTextLeft = GetHierachicalName(this);
            }

            // Header and page texts come from resource keys. The tree type is used as the key
            // suffix, so the tree type Topology, for example, reads
            // ##/Resources/Printing/Topology.
            printManager.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/" + treeType);
            printManager.FooterTextLeft = GetCurrentTimeString();
            printManager.PageOfPagesText = ResourceManager.Singleton.GetText("##/Resources/Printing/PageOfPages");

            PrintTree(printManager, treeType);

            // Only the paper formatter prints to a device, with heading size 12. Null settings or
            // any other formatter write Tree.HTML to the current working directory and then try to
            // open it.
            if ((printerSettings != null) &&
                (printerSettings.Formatter == PrinterSettings.FormatterType.Paper))
            {
                printerSettings.FontSizeHeading1 = 12;
                printManager.Print(printerSettings);
            }
            else
            {
                string file = "Tree.HTML";
                printManager.PrintToFile(file);

                // A missing viewer leaves the file written, as the documentation's print does.
                try
                {
                    // Starting the file by its name relies on the system's handling of that file
                    // type. Any failure is swallowed, and the written file stays in place.
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo.FileName = file;
                    p.Start();
                }
                catch
                {
                }
            }

            printManager.Reset();
        }

        /// <summary>
        /// Empty hooks; subclasses that offer documentation printing override them.
        /// </summary>
        public virtual void PrintDocumentation(PrinterSettings printerSettings, bool configuration, bool mapping,
                                               bool topology, bool templates, string outputfile)
        {
        }

        public virtual void PrintPSDDocumentation(PrinterSettings printerSettings, bool configuration, bool topology,
                                                  bool powersystem, string outputfile)
        {
        }

        /// <summary>
        /// Starts the recursive walk at this object with no parent, printing into a PrintManager
        /// the caller has already prepared.
        /// </summary>
        public virtual void PrintTree(PrintManager printManager, string treeType)
        {
            PrintTreeRekursive(printManager, null, this, treeType);
        }

        public virtual void PrintProperties(PrinterSettings printerSettings)
        {
            // Reading Data translates and positions the rows. An object without attributes prints
            // nothing and leaves the PrintManager untouched.
            System.Data.DataTable tableData = Data;

            if ((tableData == null) ||
                (tableData.Rows.Count == 0))
            {
                return;
            }

            // The same shared PrintManager is reset before filling, as in PrintTree.
            PrintManager printManager = PrintManager.Singleton;

            printManager.Reset();
            {
                printManager.HeaderTextLeft = GetHierachicalName(this);
                printManager.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/Properties");
                printManager.FooterTextLeft = GetCurrentTimeString();
                printManager.PageOfPagesText = ResourceManager.Singleton.GetText("##/Resources/Printing/PageOfPages");

                // Category headings go in at level 1, with one parameter line per visible
                // attribute under them.
                PrintProperties(printManager, 1);

                if ((printerSettings != null) &&
                    (printerSettings.Formatter == PrinterSettings.FormatterType.Paper))
                {
                    printerSettings.FontSizeHeading1 = 12;
                    printManager.Print(printerSettings);
                }
                else
                {
                    string file = "Properties.HTML";
                    printManager.PrintToFile(file);

                    try
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = file;
                        p.Start();
                    }
                    catch
                    {
                    }
                }

                // Resetting afterwards empties the singleton for the next print.
                printManager.Reset();
            }
        }

        /// <summary>
        /// Ausgeben der Informationen an den Printer
        /// </summary>
        /// <param name="printManager"></param>
        public virtual void PrintProperties(PrintManager printManager, int headinglevel)
        {
            // Rows are printed in layout order, by categoryPosition and then visibleNamePosition,
            // which Data has just filled. A new heading starts whenever categoryText changes, so
            // equal categories must be adjacent in that order to form one block.
            DataTable table = this.Data;

            // Proxy for the right order
            DataView dataView = new DataView(table);
            dataView.RowFilter = "visible = 'Y'";
            dataView.Sort = "categoryPosition, visibleNamePosition ASC";

            // 'Bloecke' Bilden
            string lastKategory = null;

            // aus der DataTable die Elemente holen ... ( wurden schon uebersetzt )
            foreach (DataRowView dataRowView in dataView)
            {
                if (((string)dataRowView["categoryText"]) != lastKategory)
                {
                    lastKategory = (string)dataRowView["categoryText"];
                    printManager.AddHeading(headinglevel, lastKategory);
                }

                // in den PrintManager ausgeben
                printManager.AddParameter((string)dataRowView["visibleNameText"],
                    (string)dataRowView["attributeValueText"]);
            }
        }

        /// <summary>
        /// After export the data this method fills in some special data directly to the XML document
        /// </summary>
        public virtual void ExportPostprocessing(DataExchangeIdentifier p_DataExchangeIdentifier)
        {
        }

        /// <summary>
        /// Ausgeben der Objekte/Werte die unter den angegebenen Tabs
        /// angezeigt/konfiguriert werden an den Printer
        /// </summary>
        public virtual void PrintValues(
            PrintManager printManager,
            ControllingOrMonitoring type,
            int headingLevel,
            PrinterSettings.PrintColumns columns,
            bool onlyActivePage)
        {
            // Selects the layout flag that hides a column: the custom set for Custom and the
            // default set for other choices. All ignores both flags, as the switch below shows.
            string hiddenXX = (columns == PrinterSettings.PrintColumns.Custom) ? "hidden" : "hiddenDefault";

            // Only objects implementing IObjectValues have value grids; for any other object
            // nothing is printed.
            IObjectValues map = this as IObjectValues;

            if (map != null)
            {
                // Layout table 0 lists the tab pages, and each page names in typeName another
                // layout table that describes its columns. Values table 0 holds the rows, and
                // further tables serve as lookup sources for combo-box columns.
                ObjectDataContainer layout = map.Layout(type, "ValueGrid");
                ObjectDataContainer tableData = map.Values(type);

                System.Data.DataView layoutView = new System.Data.DataView(layout.Tables[0]);
                layoutView.Sort = "position asc";

                foreach (System.Data.DataRowView layoutRow in layoutView)
                {
                    // With onlyActivePage, a page prints only when Active is true or unset;
                    // otherwise every page prints.
                    if (!onlyActivePage ||
                        (layoutRow["Active"] == System.DBNull.Value) ||
                        ((bool)layoutRow["Active"] == true))
                    {
                        // one table for each page
                        System.Data.DataTable table = new System.Data.DataTable();

                        // Sort + Filter the visible columns
                        System.Data.DataView dataView = new System.Data.DataView(tableData.Tables[0]);

                        // apply filter
                        if (layoutRow["PageFilter"] != System.DBNull.Value &&
                            layoutRow["PageFilter"].ToString() != "" &&
                            layoutRow["filterColumnName"] != System.DBNull.Value &&
                            layoutRow["filterColumnName"].ToString() != "")
                        {
                            // normal data filter, filter column is a attributeName
                            string filterColumnName = layoutRow["filterColumnName"].ToString();
                            // The page filter is applied as a DataView RowFilter expression only
                            // when both PageFilter and filterColumnName are set.
                            string pageFilter = "";
                            pageFilter = layoutRow["PageFilter"].ToString();
                            dataView.RowFilter = pageFilter;
                        }

                        // generate a table for the printmanager
                        Hashtable columnHeaders = new Hashtable();
                        // The column layouts are sorted by position, and that order fixes the
                        // column order of the printed table.
                        System.Data.DataView columnLayout = new System.Data.DataView(
                            layout.Tables[layoutRow["typeName"].ToString()]);

                        columnLayout.Sort = "position asc";

                        System.Data.DataColumn dataColumn = null;

                        // Builds the empty print table from the column layout, one column per
                        // printed field, and records each field's header text.
                        foreach (System.Data.DataRowView fieldLayout in columnLayout)
                        {
                            switch (columns)
                            {
                                case PrinterSettings.PrintColumns.All:
                                    {
                                        break;
                                    }
                                default:
                                    {
                                        // Hidden columns are skipped for every choice except All.
                                        // The continue moves to the next column, not just out of
                                        // the switch.
                                        if ((bool)fieldLayout[hiddenXX])
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                            }

                            // columnHeaders holds only printed columns, and its keys drive both
                            // copy loops below.
                            columnHeaders[(string)fieldLayout["columnName"]] = (string)fieldLayout["columnHeaderName"];
                            // ComboBox columns become strings because they receive display texts
                            // looked up below, and CheckBox columns become bool. Double columns
                            // become strings because their values are formatted, and all other
                            // columns keep the source type.
                            if (fieldLayout["control"].ToString() == "ComboBox")
                            {
                                dataColumn = table.Columns.Add(
                                    (string)fieldLayout["columnName"],
                                    typeof(string));
                            }
                            else if (fieldLayout["control"].ToString() == "CheckBox")
                            {
                                dataColumn = table.Columns.Add(
                                    (string)fieldLayout["columnName"],
                                    typeof(bool));
                            }
                            else
                            {
                                if (dataView.Table.Columns[(string)fieldLayout["columnName"]].DataType == typeof(double))
                                {
                                    dataColumn = table.Columns.Add(
                                        (string)fieldLayout["columnName"],
                                        typeof(string));
                                }
                                else
                                {
                                    dataColumn = table.Columns.Add(
                                        (string)fieldLayout["columnName"],
                                        dataView.Table.Columns[(string)fieldLayout["columnName"]].DataType);
                                }

                            }

                            if (dataColumn != null)
                            {
                                dataColumn.Caption = (string)fieldLayout["columnHeaderName"];
                            }
                        }

                        // Rows are ordered by the first pair of naming columns that the value
                        // table has. With none of them, the view keeps its natural order.
                        if (dataView.Table.Columns.IndexOf("topologicalPath") >= 0 &&
                            dataView.Table.Columns.IndexOf("valueNameSuffix") >= 0)
                        {
                            dataView.Sort = "topologicalPath, valueNameSuffix ASC";
                        }
                        else if (dataView.Table.Columns.IndexOf("valueNameSuffix") >= 0)
                        {
                            dataView.Sort = "valueNameSuffix ASC";
                        }
                        else if (dataView.Table.Columns.IndexOf("topologicalValuePath") >= 0 &&
                            dataView.Table.Columns.IndexOf("technologicalValueName") >= 0)
                        {
                            dataView.Sort = "topologicalValuePath, technologicalValueName ASC";
                        }
                        else if (dataView.Table.Columns.IndexOf("technologicalValueName") >= 0)
                        {
                            dataView.Sort = "technologicalValueName ASC";
                        }

                        // copy data
                        NumberFormatInfo formatter = ResourceManager.Singleton.CurrentNumberFormatInfo;
                        // Copies each value row into the print table column by column. Each cell
                        // is either formatted or mapped through a lookup table according to its
                        // field layout.
                        foreach (System.Data.DataRowView viewRow in dataView)
                        {
                            System.Data.DataRow newRow = table.NewRow();
                            table.Rows.Add(newRow);

                            foreach (string columnName in columnHeaders.Keys)
                            {
                                // Looks the column up again in the layout table to read its data
                                // source and decimal digits. Select on the table ignores the
                                // view's sort.
                                System.Data.DataRow[] fieldLayouts = columnLayout.Table.Select("columnName = '" + columnName + "'");

                                if (fieldLayouts.Length == 0)
                                {
                                    continue;
                                }

                                // Without a data source the value is copied, with doubles
                                // formatted using N. With a data source the stored value is mapped
                                // to a display text.
                                if (fieldLayouts[0]["dataSource"].ToString().Length == 0)
                                {
                                    if (viewRow[columnName].GetType() == typeof(double))
                                    {
                                        // A numberDecimalDigits value outside 0 to 20 falls back
                                        // to 3. For example, -1 turns 12.5 into 12.500 with the
                                        // current separators.
                                        int noDigits = (int)fieldLayouts[0]["numberDecimalDigits"];
                                        // set 3 as default
                                        if ((noDigits < 0) || (noDigits > 20))
                                        {
                                            noDigits = 3;
                                        }
                                        // The formatter's digit count is set for this one value
                                        // and restored right after, so the formatter returned by
                                        // CurrentNumberFormatInfo keeps its earlier setting.
                                        int digits = formatter.NumberDecimalDigits;
                                        formatter.NumberDecimalDigits = noDigits;
                                        string format = ((double)viewRow[columnName]).ToString("N", formatter);
                                        newRow[columnName] = format;
                                        formatter.NumberDecimalDigits = digits;
                                        continue;
                                    }
                                    else
                                    {
                                        newRow[columnName] = viewRow[columnName];
                                        continue;
                                    }
                                }
                                else
                                {
                                    // The three layout fields name the lookup table, the column
                                    // holding stored values and the column holding the texts to
                                    // print.
                                    string dataSource = fieldLayouts[0]["dataSource"].ToString();
                                    string valueMember = fieldLayouts[0]["valueMember"].ToString();
                                    string displayMember = fieldLayouts[0]["displayMember"].ToString();

                                    if (viewRow[columnName] != System.DBNull.Value)
                                    {
                                        // Single quotes are doubled so the value can sit inside a
                                        // quoted filter literal; for example, it's becomes it''s.
                                        string founded = viewRow[columnName].ToString().Replace("'", "''");
                                        System.Data.DataRow[] foundedRows = tableData.Tables[dataSource].Select(valueMember + " = '" + founded + "'");

                                        // The first match's display member is written. No match,
                                        // or a DBNull value, leaves the cell empty.
                                        if (foundedRows.Length > 0)
                                        {
                                            string value = (string)foundedRows[0][displayMember];
                                            newRow[columnName] = value;
                                        }
                                    }
                                }
                            }
                        }

                        // Columns that the layout marks as not changeable become read-only in the
                        // printed table.
                        foreach (string columnName in columnHeaders.Keys)
                        {
                            // the dataGrid Control itself sets the background color
                            System.Data.DataRow[] fieldLayouts = columnLayout.Table.Select("columnName = '" + columnName + "'");

                            if ((fieldLayouts.Length != 0) &&
                                ((bool)fieldLayouts[0]["changeable"] == false))
                            {
                                table.Columns[columnName].ReadOnly = true;
                            }
                        }

                        // Headings are written only for levels above 0. Monitoring and controlling
                        // pages get the page header plus a fixed suffix, and all-values pages get
                        // a resource heading only for PSDGroupLine objects.
                        if (headingLevel > 0)
                        {
                            switch (type)
                            {
                                case ControllingOrMonitoring.Monitoring:
                                    {
                                        printManager.AddHeading(headingLevel,
                                            layoutRow["tabPageHeader"] + " Werte in Überwachungsrichtung");
                                        break;
                                    }
                                case ControllingOrMonitoring.Controlling:
                                    {
                                        printManager.AddHeading(headingLevel,
                                            layoutRow["tabPageHeader"] + " Werte in Steuerrichtung");
                                        break;
                                    }
                                case ControllingOrMonitoring.Allvalues:
                                    {
                                        if (this.Type == ObjectType.PSDGroupLine)
                                        {
                                            printManager.AddHeading(headingLevel,
                                                ResourceManager.Singleton.GetText("##/Resources/Printing/PSDGroupLine"));
                                        }

                                        break;
                                    }
                            }
                        }

                        // One table is added per printed page, in page position order.
                        printManager.AddTable(table);
                    }
                }
            }
        }


        #endregion

        #region Methoden

        /// <summary>
        /// Die Methoden werden vom Interface IObjectBase bereitgestellt.
        /// </summary>
        public virtual AttributeTable GetInitializedAttributes()
        {
            // Works on a copy of Data, so the suggested name does not change the displayed table.
            // A business parent is required, because GetSiblings on it supplies the names to
            // avoid.
            AttributeTable numCollection = new AttributeTable(this.Data.Copy());
            Siemens.EVDAVIO.Sicam.PSD.UI.Business.ObjectBaseCollection siblings = BusinessObject.Parent.GetSiblings(BusinessObject);
            // neuen Snamen generieren ...
            if ((siblings != null) && (siblings.Count > 0))
            {
                ArrayList sameNames = new ArrayList();

                foreach (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase sibling in siblings)
                {
                    sameNames.Add(sibling.Name);
                }

                // Candidates are always built from this object's current name, never from a
                // sibling's name.
                string baseattrValue = Name;
                string attrValue = baseattrValue;
                CompareToString caseInsensitiveComparer = new CompareToString();
                // BinarySearch needs the list sorted with the same comparer it searches with, so
                // one instance is used for both.
                sameNames.Sort(caseInsensitiveComparer);

                for (int i = 0; sameNames.BinarySearch(attrValue, caseInsensitiveComparer) >= 0; i++)
                {
                    attrValue = baseattrValue + " " + i.ToString();
                }

                // The name is set only when there are siblings; with none, the copy keeps the
                // current name.
                numCollection.SetValue(NameAttributeKey, "attributeValueText", attrValue);
            }
            // neuen Name generiert ...

            return numCollection;
        }

        /// <summary>
        /// Die Methoden werden vom Interface IObjectBase bereitgestellt.
        /// Gibt eine Referenz auf den ResourceManager zurück.
        /// </summary>
        public virtual Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager GetResourceManager()
        {
            // Virtual so a subclass can supply another manager. Every translation in this class
            // goes through this call.
            return ResourceManager.Singleton;
        }

        /// <summary>
        /// Die Methoden werden vom Interface IObjectBase bereitgestellt.
        /// Gibt eine Referenz auf den SessionManager zurück.
        /// </summary>
        public virtual SessionManager GetSessionManager()
        {
            // Used for class session data and the property grid layout. Object session data uses a
            // separate singleton held in a static field.
            return SessionManager.Singleton;
        }

        /// <summary>
        /// The Object Session Data is selfwritten.
        /// </summary>
        public void SaveObjectSessionData()
        {
            // speicher die Informationen aus der Hashtable
            foreach (string strXPath in m_ObjectSessionData.Keys)
            {
                // Only non-empty tables are written, so an object whose settings were never filled
                // leaves no entry.
                Hashtable tableOfSessionData = m_ObjectSessionData[strXPath] as Hashtable;
                // only save data with more elements than 0
                if (tableOfSessionData != null && tableOfSessionData.Count > 0)
                {
                    s_SessionManagerObjectSessionData.SetSessionData(strXPath, tableOfSessionData);
                }
            }
        }

        /// <summary>
        /// Fügt ein neues Attribut in eine Datatable ein.
        /// </summary>
        protected void InsertAttributeIntoTable(
            DataTable attributeDataTable, string attributeName, string visibleName, string attributeValue,
            string availableValue, string categoryTypeName, string controlTypeName, char readOnly, char visible,
            int attributeValueLength)
        {
            // The columns named here must exist in the target table; attributeValueLength is the
            // only optional one. The appended row has categoryText still DBNull, so the next read
            // of Data translates it.
            DataRow attributeRow = attributeDataTable.NewRow();
            attributeRow["attributeName"] = attributeName;
            attributeRow["visibleName"] = visibleName;
            attributeRow["attributeValue"] = attributeValue;
            attributeRow["availableValues"] = availableValue;
            attributeRow["categoryTypeName"] = categoryTypeName;
            attributeRow["controlTypeName"] = controlTypeName;
            attributeRow["readOnly"] = readOnly;
            attributeRow["visible"] = visible;

            // Tables without a length column accept the row anyway; the passed length is then
            // ignored.
            if (attributeDataTable.Columns.IndexOf("attributeValueLength") >= 0)
            {
                attributeRow["attributeValueLength"] = attributeValueLength;
            }

            attributeDataTable.Rows.Add(attributeRow);
        }

        /// <summary>
        /// Adds the companion row named after the attribute plus _Activate, once. It gets N when
        /// the attribute's numeric value equals the deactivation value and Y otherwise; an existing
        /// companion row is left unchanged.
        /// </summary>
        protected void AddVirtualActivationAttribute(AttributeTable p_data, string p_strAttributeName, int p_dDeactivValue,
                                                     int p_dDefaultValue, string p_strResourcePart, string p_strResourceCategory)
        {
            DataRow descRow = p_data.GetRow(p_strAttributeName + "_Activate");
            if (descRow == null)
            {
                // Convert.ToInt32 requires a numeric attributeValue. With deactivation value 0, a
                // stored 0 gives N and a stored 5 gives Y.
                if (Convert.ToInt32(p_data.GetValue(p_strAttributeName, "attributeValue")) == p_dDeactivValue)
                {
                    InsertVirtualActivationAttribute(p_strAttributeName, "N", p_strResourcePart, p_strResourceCategory);
                }
                else
                {
                    InsertVirtualActivationAttribute(p_strAttributeName, "Y", p_strResourcePart, p_strResourceCategory);
                }
            }
        }

        protected void InsertVirtualActivationAttribute(string p_strAttributeName, string p_strAttributeValue,
                                                        string p_strResourcePart, string p_strResourceCategory)
        {
            string activationAttributeName = p_strAttributeName + "_Activate";
            // Always targets BusinessObject.Data and builds resource keys from the given parts.
            // Example: Timeout, part Feeder and category General give Timeout_Activate, shown as
            // ##/Resources/Feeder/Attributes/Timeout_Activate. ##Y;N makes it a translated Y/N
            // list; readOnly is N and visible is Y.
            InsertAttributeIntoTable(BusinessObject.Data, activationAttributeName,
                "##/Resources/" + p_strResourcePart + "/Attributes/" + activationAttributeName,
                p_strAttributeValue, "##Y;N", "##/Resources/Categories/" + p_strResourceCategory,
                "PGComboBox", 'N', 'Y', -1);
        }

        protected void ActivateAttribute(AttributeTable p_data, string p_strAttributeName)
        {
            // Shorthand for the usual companion row: the attribute becomes editable when its
            // _Activate row holds Y.
            ActivateAttribute(p_data, p_strAttributeName, p_strAttributeName + "_Activate", "Y");
        }

        protected void ActivateAttribute(AttributeTable p_data, string p_strAttributeName, string p_strActivationAttributeName,
                                         params string[] p_astrActivationActivValue)
        {
            // Sets read-only to N when the activation value equals any listed value, and to Y
            // otherwise. A missing row or a DBNull value changes nothing.
            DataRow descRow = p_data.GetRow(p_strActivationAttributeName);
            if ((descRow != null) && (descRow["attributeValue"] != System.DBNull.Value))
            {
                string activationAttributeValue = (string)descRow["attributeValue"];
                // Values are compared as exact strings, so case matters.
                foreach (string actVal in p_astrActivationActivValue)
                {
                    if (activationAttributeValue == actVal)
                    {
                        SetAttributeReadOnlyStatus(p_data, p_strAttributeName, "N");
                        return;
                    }
                }
                SetAttributeReadOnlyStatus(p_data, p_strAttributeName, "Y");
            }
        }

        protected void ModifyAttribute(AttributeTable p_data, string p_strAttributeName, string p_strDeactivValue,
                                       string p_strDefaultValue)
        {
            ModifyAttribute(p_data, p_strAttributeName, p_strAttributeName + "_Activate", p_strDeactivValue,
                            p_strDefaultValue);
        }

        /// <summary>
        /// Keeps the value in line with its activation row. Example with deactivation 0 and default
        /// 100: activation N with value 50 gives 0; activation Y with value 0 gives 100; activation
        /// Y with value 70 keeps 70.
        /// </summary>
        protected void ModifyAttribute(AttributeTable p_data, string p_strAttributeName, string p_strActivationAttributeName,
                                       string p_strDeactivValue, string p_strDefaultValue)
        {
            DataRow descRow = p_data.GetRow(p_strActivationAttributeName);
            if ((descRow != null) && (descRow["attributeValue"] != System.DBNull.Value))
            {
                if ((string)descRow["attributeValue"] == "Y")
                {
                    if (((string)p_data.GetValue(p_strAttributeName, "attributeValue")) ==
                        p_strDeactivValue)
                    {
                        SetAttributeValueString(p_data, p_strAttributeName, p_strDefaultValue);
                    }
                    // else do nothing, because Attribut was activated again, keep current value
                }
                else if ((!(((string)p_data.GetValue(p_strAttributeName,
                                                     "attributeValue")) ==
                            p_strDeactivValue)))
                {
                    SetAttributeValueString(p_data, p_strAttributeName, p_strDeactivValue);
                }
            }
        }

        protected void SetAttributeValueString(AttributeTable p_Data, string p_strAttributeName, string p_strValue)
        {
            // An empty name or value, a missing row, or a DBNull current value all leave the table
            // unchanged.
            if ((p_strAttributeName != "") && (p_strValue != ""))
            {
                DataRow row = p_Data.GetRow(p_strAttributeName);
                if ((row != null) && (row["attributeValue"] != System.DBNull.Value))
                {
                    row["attributeValue"] = p_strValue;
                }
            }
        }

        protected void SetAttributeReadOnlyStatus(AttributeTable p_Data, string p_strAttributeName, string p_strStatus)
        {
            if ((p_Data != null) && (p_strAttributeName != ""))
            {
                // Only Y, N and P are accepted; any other status string is ignored.
                if ((p_strStatus == "Y") || (p_strStatus == "N") || (p_strStatus == "P"))
                {
                    DataRow row = p_Data.GetRow(p_strAttributeName);
                    if ((row != null) && (row["readonly"] != System.DBNull.Value))
                    {
                        row["readonly"] = p_strStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Optional: Clone Attribute Table &amp; retrofit to Business layer limitations,
        /// before cloned AttributeTable is validated
        /// </summary>
        public virtual AttributeTable OptionalCloneAttributeTableBeforeValidation(AttributeTable OriginalAttributeTable)
        {
            // The default hooks return the table they receive, so validation runs on the original
            // unless a subclass supplies a clone.
            return OriginalAttributeTable;
        }
        /// <summary>
        /// Optional: After ClonedAndValidateAttributeTable was validated,
        /// it has to be later to replace this as well as maybe the original OriginalAttributeTable content!
        /// </summary>
        public virtual AttributeTable OptionalReplaceCloneAttributeTableAfterValidation(AttributeTable ClonedAndValidateAttributeTable)
        {
            return ClonedAndValidateAttributeTable;
        }

        #endregion

        #region Modultest

        /// <summary>
        /// Writes only a heading and a note to the shared PrintManager; the per-object checks are
        /// in ObjectTest.
        /// </summary>
        public static bool ModulTest()
        {
            PrintManager print = PrintManager.Singleton;
            print.AddHeading(1, "Presentation.ObjectBase.ModulTest()");

            print.AddText("Die Prüfung erfolgt über die Objecte der abgeleiteten Klassen.");

            return true;
        }

        public virtual bool ObjectTest()
        {
            PrintManager print = PrintManager.Singleton;
            print.AddHeading(3, "Presentation.ObjectBase.ObjectTest()");

            if (BusinessObject == null)
            {
                print.AddError("No Business Object as reference !");
                return false;
            }

            // Writes a plain error text and a list without a prefix into row 0 of the table that
            // Data returned, then prints Data again, to show how texts that cannot be translated
            // come out.
            DataTable table = Data;
            if (table.Rows.Count > 0 &&
                table.Columns.Count > 0)
            {
                print.AddHeading(4, "Test für nicht erfolgreiche Übersetzung einer Fehlermeldung");
                table.Rows[0].SetColumnError(0, "Dies sollte ein Fehlertext sein.");
                print.AddTable(Data);

                print.AddHeading(4, "Test für nicht erfolgreiche Übersetzung der availableValues");
                table.Rows[0]["availableValues"] = "Bla;Blubb;"; // lässt sich nicht übersetzen ...
                print.AddTable(Data);
            }

            return true;
        }

        #endregion

        #region Overrides and Helper Methods

        public override string ToString()
        {
            // Example: an object of class Ns.Feeder with Id 42 gives Ns.Feeder$42. The warning
            // trace in FireNotification uses this form.
            return this.GetType().ToString() + "$" + this.Id.ToString();
        }

        /// <summary>
        /// This method creates a string with the full hierachical path of the given object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Hierachical path of the object</returns>
        protected string GetHierachicalName(IObjectBase obj)
        {
            // Builds a slash-separated path from the ancestors, leaving out the top root and any
            // level directly under a DataBaseDummy root. Example: DataBaseDummy / Project /
            // Station / Bay gives Station/Bay, and Root / A / B gives A/B.
            if (obj.Parent != null)
            {
                if ((obj.Parent.Parent != null) &&
                    (obj.Parent.Parent.Type != ObjectType.DataBaseDummy))
                {
                    return (GetHierachicalName(obj.Parent) + '/' + obj.Name);
                }
            }

            return (obj.Name);
        }


        /// <summary>
        /// Makes a name usable in XML. Input must not be null. It prefixes X unless the name starts
        /// with a letter, turns every character that is not a letter or digit into '_', and then
        /// shortens runs of underscores. Example: 1 a-b becomes X1_a_b, and an empty string gives
        /// X.
        /// </summary>
        public static string XMLCompatible(string Input)
        {
            if (Input.Length > 0)
            {
                string Output = char.IsLetter(Input, 0) ? Input : "X" + Input;

                for (int i = 0; i < Input.Length; i++)
                {
                    if (!char.IsLetterOrDigit(Input, i))
                    {
                        // Replace swaps every occurrence of that character in the whole string, so
                        // a repeated character is handled at its first position.
                        Output = Output.Replace(Input[i], '_');
                    }
                }

                // A single pass of Replace turns __ into _ but ___ into __, so longer runs are
                // only shortened.
                return Output.Replace("__", "_");
            }

            return ("X");
        }

        #endregion

        /// <summary>
        /// Compares two objects by their name.
        /// </summary>
        public class CompareName : IComparer
        {
            /// <summary>
            /// Casts both arguments to IObjectBase and compares names with string.CompareTo, which
            /// depends on the current culture. PrintTreeRekursive uses it to order children.
            /// </summary>
            public int Compare(object x, object y)
            {
                return ((IObjectBase)x).Name.CompareTo(((IObjectBase)y).Name);
            }
        }
    }
}
