/*
 * Runs the business layer of a layered command pipeline. DoCommand first hands each command to the
 * lower layer, then sends it by type to an Execute method. That method checks Context and Data,
 * works on the object tree rooted at a DataBaseDummy, and records Status, Result and Exception on
 * the command. Requests such as delete confirmations go the other way, to the upper layer. Changes
 * are announced through static notifiers kept per ObjectType: deletions fire at once, while the
 * other seven kinds wait in NotifyQueue until the outermost DoCommand ends. Static DataTables hold
 * value rows split into controlling and monitoring sets.
 */
using System;
using System.Collections;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;
using Microsoft.Win32;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    public partial class Manager : ILayerManager
    {
        /// <summary>
        /// Per-type notifier used by every Register, Deregister and Fire method below. FireEvent
        /// exposes the base class's Fire so FireObjectDeleted can raise the event directly, and the
        /// IQueueableNotification interface lets the same instance be handed to NotifyQueue.Add so
        /// it can fire later.
        /// </summary>
        private class NotificationBusiness : NotificationBase, IQueueableNotification
        {
            public void FireEvent(Object sender, NotificationEventArgs e)
            {
                Fire(sender, e);
            }
        }

        /// <summary>
        /// Resource key prefixes. Full keys are built by appending a suffix such as
        /// "GetImportFileInfo" or "BeginRestart", and they are passed to the Reporter or
        /// ResourceManager rather than shown as they are.
        /// </summary>
        private const string m_ResourcePrefix = @"##/Resources/Reporter/Manager/";
        private const string m_ResourceRestarterPath = @"##/Resources/BusinessErrors/Restarter/";

        #region DecisionDialog KeyStrings
        /// <summary>
        /// Prefix for the delete-confirmation dialog keys. AskUserForDeletionAllowed appends
        /// Caption, Message or a type-specific message name to it.
        /// </summary>
        private const string m_csResDecisionDelObjPath =
            @"##/Resources/Request/DecisionDialogData/DeleteObject/";
        #endregion

        /// <summary>
        /// Backing field for Singleton. It is created lazily on first access and never reset, not
        /// even by Dispose.
        /// </summary>
        private static ILayerManager m_Singleton = null;
        /// <summary>
        /// Neighbouring layers. Commands go down to the lower layer before this layer runs them,
        /// and requests go up to the upper layer. Either may be null: a null lower layer is simply
        /// skipped, and a null upper layer answers requests with NoServerDefined.
        /// </summary>
        private ILayerManager m_LowerLayerManager = null;
        private ILayerManager m_UpperLayerManager = null;
        /// <summary>
        /// Root of the object tree. It stays null until the first DoCommand calls
        /// InitializeBusinessObjects, and FindObject, ExecuteGetObject and UpdateObject all start
        /// their searches here.
        /// </summary>
        private DataBaseDummy m_DataBaseObject = null;
        /// <summary>
        /// Describes a pending copy or move. ExecuteValidateAttributes compares the saved context
        /// with its TemporaryObject to decide whether a save completes that copy or move.
        /// </summary>
        private CopyMoveIdentifier m_CopyMoveIdentifier;

        /// <summary>
        /// One Hashtable per notification kind, each mapping every ObjectType except Unspecified to
        /// its own NotificationBusiness. They are static, so registered handlers outlive any single
        /// command and are shared by all callers of the Register methods.
        /// </summary>
        private static Hashtable m_NotificationsObjectDeleted = new Hashtable();
        private static Hashtable m_NotificationsAttributesModified = new Hashtable();
        private static Hashtable m_NotificationsChildrenModified = new Hashtable();
        private static Hashtable m_NotificationsNameModified = new Hashtable();
        private static Hashtable m_NotificationsNewObject = new Hashtable();
        private static Hashtable m_NotificationsMonitoringValuesModified = new Hashtable();
        private static Hashtable m_NotificationsControllingValuesModified = new Hashtable();
        private static Hashtable m_NotificationsTopologyValuesModified = new Hashtable();

        /// <summary>
        /// Depth of nested DoCommand calls on this manager. A value of 0 means the next call is the
        /// outermost one, which clears the queue at its start and fires it at its end.
        /// </summary>
        private int m_DoCommandInstanceCounter = 0;
        /// <summary>
        /// True while NotifyQueue.Fire runs, so a DoCommand started by a handler during firing does
        /// not clear the queue that is being fired.
        /// </summary>
        private bool m_ProcessingNotificationQueue = false;
        /// <summary>
        /// Number of business tokens currently held. Every GetBusinessManagerToken must be matched
        /// by ReleaseBusinessManagerToken, and the outermost DoCommand throws a CriticalException
        /// if the count is above zero when it finishes.
        /// </summary>
        private int m_HaveBusinessManagerTokenCounter = 0;
        /// <summary>
        /// When set, the next ExecuteDataBaseJobs only refreshes the root object's attributes and
        /// clears the flag, instead of running the update selected by notification type.
        /// </summary>
        private bool m_UpdateDatabaseObject = false;

        /// <summary>
        /// Filter text for controlling values: the row must be visible and also controllable or
        /// writeable, each flag being a 'Y' or 'N' column.
        /// </summary>
        public static readonly string ControllingValuesDefaultFilter =
            "(visible = ''Y'') and ((controllable = ''Y'') or (writeable = ''Y''))";
        /// <summary>
        /// Filter text for monitoring values: generic type 7 always qualifies; any other row must
        /// be visible, readable and not writeable.
        /// </summary>
        public static readonly string MonitoringValuesDefaultFilter =
            "(genericTypeId = 7) or ((visible = ''Y'') and (readable = ''Y'') and (writeable = ''N''))";

        private static PerformanceCounterManager s_PerfCountManager = null;
        /// <summary>
        /// Caches PerformanceCounterManager.Singleton on first use, so each DoCommand reads the
        /// static field after that.
        /// </summary>
        private static PerformanceCounterManager PerfCount
        {
            get
            {
                if (s_PerfCountManager == null)
                {
                    s_PerfCountManager = PerformanceCounterManager.Singleton;
                }
                return s_PerfCountManager;
            }
        }

        /// <summary>
        /// contains the last assigned (i.e., the greatest assigned) BusinessManagerId;
        /// always negative - because it is a dummy-id only during creation of an instance;
        /// the final id is the one of the created object itself
        /// </summary>
        public static int BusinessManagerId = -1;

        #region Helpdata PAS-Values and Attributes
        /// <summary>
        /// Shared value tables. InitializePasValuesAndAttributes replaces all four with new
        /// instances, so a reference or view taken earlier keeps pointing at the old tables.
        /// </summary>
        public static DataTable PasValuesControlling = null;
        public static DataTable PasValuesMonitoring = null;
        public static DataTable PasGenericTypes = null;
        public static DataTable PasValueAttributes = null;
        #endregion
        
        #region Notification Queue
        /// <summary>
        /// Static queue for deferred notifications. Every Fire method except FireObjectDeleted adds
        /// to it, and only the outermost DoCommand drains it.
        /// </summary>
        public static NotificationQueue NotifyQueue = new NotificationQueue();
        #endregion
       
        #region Construction & Destruction
        /// <summary>
        /// Creates one notifier per ObjectType and kind of event, except Unspecified. Fire and register
        /// look-ups for any other type therefore always find an entry.
        /// </summary>
        static Manager()
        {
            foreach (ObjectType type in Enum.GetValues(typeof(ObjectType)))
            {
                if (type != ObjectType.Unspecified)
                {
                    m_NotificationsObjectDeleted[type] = new NotificationBusiness();
                    m_NotificationsAttributesModified[type] = new NotificationBusiness();
                    m_NotificationsChildrenModified[type] = new NotificationBusiness();

                    m_NotificationsNameModified[type] = new NotificationBusiness();
                    m_NotificationsNewObject[type] = new NotificationBusiness();

                    m_NotificationsControllingValuesModified[type] = new NotificationBusiness();
                    m_NotificationsMonitoringValuesModified[type] = new NotificationBusiness();
                    m_NotificationsTopologyValuesModified[type] = new NotificationBusiness();
                }
            }
        }

        /// <summary>
        /// Private, so instances come only from Singleton. Because the constructor opens the
        /// connection, the first access to Singleton, including one made through FindObject or the
        /// static table helpers, already needs the database.
        /// </summary>
        private Manager()
        {
            Connection.OpenDataBaseConnection();

            // inserting a new BusinessManager Instance will increment the appropriate Counter Object by Trigger insert
            InsertBusinessManagerInstance();
        }

        /// <summary>
        /// Closes the database connection and nothing else: the singleton, the object tree and all
        /// registered handlers stay in place. ExecuteShutDown calls this.
        /// </summary>
        public void Dispose()
        {
            Connection.CloseDataBaseConnection();
        }

        /// <summary>
        /// Creates the single Manager on first access and returns the same instance afterwards. The
        /// static helpers cast this back to Manager to reach the instance fields.
        /// </summary>
        public static ILayerManager Singleton
        {
            get
            {
                if (m_Singleton == null)
                {
                    m_Singleton = new Manager();
                }
                return m_Singleton;
            }
        }
        #endregion

        #region ILayerManager Members

        public ILayerManager LowerLayer
        {
            get { return m_LowerLayerManager; }

            set { m_LowerLayerManager = value; }
        }

        public ILayerManager UpperLayer
        {
            get { return m_UpperLayerManager; }

            set { m_UpperLayerManager = value; }
        }

        /// <summary>
        /// Sends a request one layer up. Without an upper layer the request is not answered but
        /// marked NoServerDefined, which AskUserForDeletionAllowed treats as a refusal because that
        /// status is neither Error nor Ok.
        /// </summary>
        public void DoRequest(RequestObject reqObject)
        {
            if (UpperLayer != null)
            {
                UpperLayer.DoRequest(reqObject);
            }
            else
            {
                reqObject.Status = RequestObject.RequestStatus.NoServerDefined;
            }
        }

        /// <summary>
        /// Entry point for every command. The steps run in this order: build the object tree on
        /// first use, start timing, let the lower layer see the command, clear the queue if this is
        /// the outermost call, run the matching Execute method while the status is still InProcess,
        /// then at depth 0 fire the queued notifications and check the token count. A command type
        /// with no case below is left untouched.
        /// </summary>
        public void DoCommand(CommandObject cmdObject)
        {
            // initialize business objects if not alredy done
            // must be done before performance counter increment because of 
            // database is opened by InitializeBusinessObjects
            if (m_DataBaseObject == null)
            {
                InitializeBusinessObjects();
            }

            PerfCount.GetCounter(PerformanceCounterManager.CounterId.CommandsPerTimeInBusiness).Increment();
            // DateTime.Ticks count 100-nanosecond units, so a command that takes 0.25 s adds
            // 2,500,000 to the time counter at the end.
            long start_time = DateTime.Now.Ticks;

            // Begin Trace command execution
            Reporter.Singleton.Trace(this, ReportType.Info, "Begin DoCommand :" + cmdObject.ToString());

            // pass request to lower layer
            if (LowerLayer != null)
            {
                // Called before the depth counter is raised, so a call back into this DoCommand
                // made from here would still count as the outermost one.
                LowerLayer.DoCommand(cmdObject);
            }

            // clear notification queue if starting top level and not processing notifications
            if ((m_DoCommandInstanceCounter == 0) &&
                (!m_ProcessingNotificationQueue))
            {
                // Drops notifications left over from an earlier command, including any that stayed
                // unfired because a previous command ended with an exception.
                NotifyQueue.Clear();
            }

            // count DoCommand calls
            m_DoCommandInstanceCounter++;
            // The finally block keeps the depth counter balanced when an Execute method throws;
            // HandleCommandExecutionException rethrows database and unexpected errors. In that
            // case the firing and the end trace below are skipped.
            try
            {
                // Only commands still in state InProcess are executed. A lower layer may already have
                // changed the status, and then this layer leaves the command alone.
                if (cmdObject.Status == CommandObject.CommandStatus.InProcess)
                {
                    // The validate commands share their Execute method with the save variants
                    // through the save flag, and CopyObject and MoveObject share ExecuteCopyObject
                    // through the move flag. None of the calls made from this switch bypasses the
                    // business token.
                    switch (cmdObject.Type)
                    {
                        case CommandObject.CommandType.GetObject:
                            ExecuteGetObject(cmdObject);
                            break;
                        case CommandObject.CommandType.CreateObject:
                            ExecuteCreateObject(cmdObject);
                            break;
                        case CommandObject.CommandType.ValidateAttributes:
                            ExecuteValidateAttributes(cmdObject, false, false);
                            break;
                        case CommandObject.CommandType.ValidateAndSaveAttributes:
                            ExecuteValidateAttributes(cmdObject, true, false);
                            break;
                        case CommandObject.CommandType.ValidateValues:
                            ExecuteValidateValues(cmdObject, false, false);
                            break;
                        case CommandObject.CommandType.ValidateAndSaveValues:
                            ExecuteValidateValues(cmdObject, true, false);
                            break;
                        case CommandObject.CommandType.DeleteObject:
                            ExecuteDeleteObject(cmdObject);
                            break;
                        case CommandObject.CommandType.CopyObject:
                            ExecuteCopyObject(cmdObject, false);
                            break;
                        case CommandObject.CommandType.MoveObject:
                            ExecuteCopyObject(cmdObject, true);
                            break;
                        case CommandObject.CommandType.Export:
                            ExecuteExport(cmdObject);
                            break;
                        case CommandObject.CommandType.Import:
                            ExecuteImport(cmdObject);
                            break;
                        case CommandObject.CommandType.Update:
                            ExecuteUpdate(cmdObject);
                            break;
                        case CommandObject.CommandType.NewDatabase:
                            ExecuteNewDataBase(cmdObject);
                            break;
                        case CommandObject.CommandType.RearrangeDataBase:
                            ExecuteRearrangeDataBase(cmdObject);
                            break;
                        case CommandObject.CommandType.SaveDatabase:
                            ExecuteSaveDataBase(cmdObject);
                            break;
                        case CommandObject.CommandType.CancelCreate:
                            ExecuteCancelCreate(cmdObject);
                            break;
						case CommandObject.CommandType.ShutDown:
							ExecuteShutDown(cmdObject);
                            break;
                        case CommandObject.CommandType.GetImportFormatInfo:
                            ExecuteGetImportFormatInfo(cmdObject);
                            break;
                        case CommandObject.CommandType.GetImportFileInfo:
                            ExecuteGetImportFileInfo(cmdObject);
                            break;
                        case CommandObject.CommandType.GetExportFormatInfo:
                            ExecuteGetExportFormatInfo(cmdObject);
                            break;
                        case CommandObject.CommandType.MoveAndSaveValues:
                            ExecuteMoveAndSaveValues(cmdObject);
                            break;
                        case CommandObject.CommandType.ExecuteDataBaseJobs:
                            ExecuteDataBaseJobs(cmdObject);
                            break;
                        case CommandObject.CommandType.ExistsDataBaseJobs:
                            ExecuteExistsDataBaseJobs(cmdObject);
                            break;
                        case CommandObject.CommandType.MarkProjectAsDemo:
                            ExecuteMarkProjectAsDemo(cmdObject);
                            break;
                        case CommandObject.CommandType.RestartRuntime:
                            ExecuteRestartRuntime(cmdObject);
                            break;
                        case CommandObject.CommandType.CheckDatabaseType:
                            ExecuteCheckDatabaseType(cmdObject);
                            break;
                    }
                }
            }
            finally
            {
                m_DoCommandInstanceCounter--;
            }

            // on top level fire notifications resulting from command execution
            if (m_DoCommandInstanceCounter == 0)
            {
                // Firing happens only at depth 0, after all nested commands have finished, so
                // handlers see the result of the whole operation rather than intermediate states.
                m_ProcessingNotificationQueue = true;
                NotifyQueue.Fire();
                m_ProcessingNotificationQueue = false;

                // Checked after firing, so commands run by handlers are included. A count above
                // zero means some token was taken and never released.
                if (m_HaveBusinessManagerTokenCounter > 0)
                {
                    throw new CriticalException(
                        "ERROR: BusinessManager token has not been released!!!");
                }
            }


            // End Trace command execution
            Reporter.Singleton.Trace(this, ReportType.Info, "End   DoCommand :" + cmdObject.ToString());

            // The time counter grows by the elapsed ticks and the base counter by one, so the pair
            // yields the average time per command.
            long stop_time = DateTime.Now.Ticks;
            // Add up DoCommand execution times
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.TimePerCommandInBusiness).IncrementBy(
                stop_time - start_time);
            // Use counter also for Base
            PerfCount.GetCounter(PerformanceCounterManager.CounterId.TimeBasePerCommandInBusiness).Increment();
        }

        #region Datastructures for management
        /// <summary>
        /// Called only by the first DoCommand. The value tables are reset first, then the root is
        /// created and initialized with an empty queue. When this runs from a top-level DoCommand,
        /// the clear there also drops anything Initialize queued.
        /// </summary>
        private void InitializeBusinessObjects()
        {
            Reporter.Singleton.Trace(this, ReportType.Info, "Begin InitializePasValuesAndAttributes()");
            InitializePasValuesAndAttributes();
            Reporter.Singleton.Trace(this, ReportType.Info, "End InitializePasValuesAndAttributes()");
            // dummy has undefined id to avoid sql evaluation
            m_DataBaseObject = new DataBaseDummy(-1, null);
            NotifyQueue.Clear();
            m_DataBaseObject.Initialize();
        }
        #endregion
        #region Public methods to ease access from IObjectBase
        /// <summary>
        /// Save entry points for objects that need a validate-and-save outside the DoCommand
        /// switch. Passing bypassToken true skips GetBusinessManagerToken, and with it the matching
        /// release.
        /// </summary>
        public void ValidateAndSaveAttributes(CommandObject cmdObject, bool bypassToken)
        {
            ExecuteValidateAttributes(cmdObject, true, bypassToken);
        }

        public void ValidateAndSaveValues(CommandObject cmdObject, bool bypassToken)
        {
            ExecuteValidateValues(cmdObject, true, bypassToken);
        }

        public static IObjectBase FindObject(long id, ObjectType type)
        {
            ObjectIdentifier oIdentifier = new ObjectIdentifier(id, type);
            // Searches the whole tree from the root for an object that matches both id and type.
            // The root is null until the first DoCommand has run, and the search reads the root's
            // Type, so that command must come first.
            return ((Manager)Singleton).FindChildByTypeAndId(((Manager)Singleton).m_DataBaseObject, oIdentifier);
        }

        public static IObjectBase FindObject(string name, ObjectType type)
        {
            // Same search by name: returns the first object, in depth-first order, whose type
            // matches and whose name is equal under ordinal string comparison.
            return ((Manager)Singleton).FindChildByTypeAndName(((Manager)Singleton).m_DataBaseObject, name, type);
        }
        #endregion
        #region Datastructures for management
        /// <summary>
        /// Creates empty tables, and only PasValueAttributes gets columns here. Because it is
        /// called from InitializeBusinessObjects, the first DoCommand resets all four tables.
        /// </summary>
        public static void InitializePasValuesAndAttributes()
        {
            PasValuesControlling = new DataTable();
            PasValuesMonitoring = new DataTable();
            PasValueAttributes = new DataTable();
            PasValueAttributes.Columns.Add("attributeId");
            PasValueAttributes.Columns.Add("availableValueId");
            PasValueAttributes.Columns.Add("attributeName");
            PasValueAttributes.Columns.Add("attributeValue");
            PasGenericTypes = new DataTable();
        }

        /// <summary>
        /// Reads the given value ids from the database and appends each row to the controlling
        /// table, the monitoring table, both or neither. Example: readable Y, writeable Y,
        /// controllable N goes to controlling only; readable Y, writeable N, controllable Y goes to
        /// both; generic type 7 always goes to monitoring. Each table's notification is queued at
        /// most once per call, and only if that table received a row.
        /// </summary>
        public static void InsertPasValuesIntoTable(int[] availableValueIds)
        {
            bool controllingModified = false;
            bool monitoringModified = false;

            // A null or empty id list skips the query, so no flag is set and nothing is queued.
            if (availableValueIds != null && availableValueIds.Length > 0)
            {
                DataTable pasValues = GetValuesFromDataBase(availableValueIds);
                // Renamed so the column names match those of the target tables, because rows are
                // copied column by column by name.
                pasValues.Columns["valueId"].ColumnName = "availableValueId";
                pasValues.Columns["typeId"].ColumnName = "valueTypeId";
                foreach (DataRow updatedRowValue in pasValues.Rows)
                {
                    char readable = Convert.ToChar(updatedRowValue["readable"]);
                    char writeable = Convert.ToChar(updatedRowValue["writeable"]);
                    char controllable = Convert.ToChar(updatedRowValue["controllable"]);
                    int genericTypeId = Convert.ToInt32(updatedRowValue["genericTypeId"]);
                    // The two checks are independent, so one row can be added to both tables.
                    if (controllable == 'Y' || writeable == 'Y')
                    {
                        DataRow newPasValue = PasValuesControlling.NewRow();
                        foreach (DataColumn column in pasValues.Columns)
                        {
                            newPasValue[column.ColumnName] = updatedRowValue[column.ColumnName];
                        }
                        PasValuesControlling.Rows.Add(newPasValue);
                        controllingModified = true;
                    }
                    if ((readable == 'Y' && writeable == 'N') || genericTypeId == 7)
                    {
                        DataRow newPasValue = PasValuesMonitoring.NewRow();
                        foreach (DataColumn column in pasValues.Columns)
                        {
                            newPasValue[column.ColumnName] = updatedRowValue[column.ColumnName];
                        }
                        PasValuesMonitoring.Rows.Add(newPasValue);
                        monitoringModified = true;
                    }
                }
            }
            // AcceptChanges marks the new rows as Unchanged before the notification is queued.
            if (monitoringModified)
                {
                    PasValuesMonitoring.AcceptChanges();
                    FireMonitoringValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyMonitoringValues));
                }
            if (controllingModified)
                {
                    PasValuesControlling.AcceptChanges();
                    FireControllingValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyControllingValues));
                }
        }

        /// <summary>
        /// Overwrites existing rows with fresh database data, finding them through Rows.Find on the
        /// tables' primary key. A row that is not already in a table is skipped, not inserted, so
        /// new ids go through InsertPasValuesIntoTable instead.
        /// </summary>
        public static void ChangePasValuesInTable(int[] availableValueIds)
        {
            bool controllingModified = false;
            bool monitoringModified = false;

            if (availableValueIds != null && availableValueIds.Length > 0)
            {
                DataTable pasValues = GetValuesFromDataBase(availableValueIds);
                pasValues.Columns["valueId"].ColumnName = "availableValueId";
                pasValues.Columns["typeId"].ColumnName = "valueTypeId";
                foreach (DataRow updatedRowValue in pasValues.Rows)
                {
                    if (Convert.ToChar(updatedRowValue["controllable"]) == 'Y' ||
                            Convert.ToChar(updatedRowValue["writeable"]) == 'Y')
                    {
                        DataRow originalCValue = PasValuesControlling.Rows.Find(updatedRowValue["availableValueId"]);
                        if (originalCValue != null)
                        {
                            // BeginEdit and EndEdit group the column assignments into a single
                            // edit of the row.
                            originalCValue.BeginEdit();
                            foreach (DataColumn column in pasValues.Columns)
                            {
                                originalCValue[column.ColumnName] = updatedRowValue[column.ColumnName];
                            }
                            originalCValue.EndEdit();
                            controllingModified = true;
                        }
                    }
                    // Any readable row is looked up in the monitoring table, and the lookup finds
                    // only rows that were placed there before.
                    if (Convert.ToChar(updatedRowValue["readable"]) == 'Y')
                    {        
                        DataRow originalMValue = PasValuesMonitoring.Rows.Find(updatedRowValue["availableValueId"]);
                        if (originalMValue != null)
                        {
                            originalMValue.BeginEdit();
                            foreach (DataColumn column in pasValues.Columns)
                            {
                                originalMValue[column.ColumnName] = updatedRowValue[column.ColumnName];
                            }
                            originalMValue.EndEdit();
                            monitoringModified = true;
                        }
                    }

                }
            }
            if (monitoringModified)
                {
                    PasValuesMonitoring.AcceptChanges();
                    FireMonitoringValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyMonitoringValues));
                }
            if (controllingModified)
                {
                    PasValuesControlling.AcceptChanges();
                    FireControllingValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyControllingValues));
                }
        }

        /// <summary>
        /// Removes the rows with the given ids from both tables in one merge-style pass, walking
        /// the ids and both tables in ascending order with separate cursors. The caller's array is
        /// sorted in place. Example: ids {9,3,5}, monitoring rows {3,4,9}, controlling rows {5}.
        /// After sorting, 3 deletes monitoring row 3, 5 deletes controlling row 5 and 9 deletes
        /// monitoring row 9, while row 4 stays.
        /// </summary>
        public static void DeletePasValuesFromTable(int[] availableValueIds)
        {
            if (availableValueIds == null || availableValueIds.Length == 0)
                return;
            bool monitoringModified = false;
            bool controllingModified = false;
            // improve performance for every item we have to find in the table
            Array.Sort (availableValueIds);
            // pre-load values and their last item's id for faster access
            DataRow[] monitoringValues = PasValuesMonitoring.Select("","availableValueId ASC");
            DataRow[] controllingValues = PasValuesControlling.Select("","availableValueId ASC");
            // An empty table gets int.MinValue, so every id counts as beyond its end.
            int monitoringLastId = monitoringValues.Length > 0 ? Convert.ToInt32(monitoringValues[monitoringValues.Length -1]["availableValueId"]) : int.MinValue;
            int controllingLastId = controllingValues.Length > 0 ? Convert.ToInt32(controllingValues[controllingValues.Length -1]["availableValueId"]) : int.MinValue;
            int idx = 0;
            int mIdx = 0;
            int cIdx = 0;
            bool mNext = false;
            bool cNext = false;
            while(idx < availableValueIds.Length)
            {
                int currentDelId = availableValueIds[idx];
                // break if id is greater than the content of tables
                if(currentDelId > monitoringLastId && currentDelId > controllingLastId)
                    break;
                // search monitoring valueId to delete
                if(!mNext && mIdx < monitoringValues.Length )
                {
                    DataRow row = monitoringValues[mIdx];
                    int mTabId = Convert.ToInt32(row["availableValueId"]);
                    // Each table has three outcomes: an equal id deletes the row and advances; a
                    // smaller table id only advances the cursor; a larger one means the table has
                    // no row for this id, so mNext parks the table until the id moves on.
                    if(mTabId == currentDelId)
                    {
                        row.Delete();
                        monitoringModified = true;
                        mIdx ++;
                    }
                    else if(mTabId < currentDelId)
                    {
                        mIdx ++;
                    }
                    else
                    {
                        mNext = true;
                    }
                }
                if(!cNext && cIdx < controllingValues.Length)
                {
                    DataRow row = controllingValues[cIdx];
                    int cTabId = Convert.ToInt32(row["availableValueId"]);
                    if(cTabId == currentDelId)
                    {
                        row.Delete();
                        controllingModified = true;
                        cIdx ++;
                    }
                    else if(cTabId < currentDelId)
                    {
                        cIdx ++;
                    }
                    else
                    {
                        cNext = true;      
                    }
                }
                // Trace with id 3 and monitoring rows 3 then 4: the first pass deletes row 3 and
                // moves mIdx to row 4, but mDone is still false. The second pass finds 4 > 3 and
                // sets mNext, and only then does idx advance.
                bool mDone = mNext || mIdx >= monitoringValues.Length;
                bool cDone = cNext || cIdx >= controllingValues.Length;
                // The id only moves on after both tables are past it or exhausted. While a table
                // row is still smaller, the same id is compared again with the next row.
                if(mDone && cDone)
                {
                    // do not delete two times (because of previous deletion, the next row should be checkt with the same id)
                    idx ++;
                    // Both flags are cleared so each table is compared with the next id again.
                    mNext = false;
                    cNext = false;
                }
            }
            // AcceptChanges commits the deletions, which removes the rows marked Deleted from the
            // table, before the notification is queued.
            if (monitoringModified)
                {
                    PasValuesMonitoring.AcceptChanges();
                    FireMonitoringValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyMonitoringValues));
                }
            if (controllingModified)
                {
                    PasValuesControlling.AcceptChanges();
                    FireControllingValuesModified(Singleton, ObjectType.Value, new NotificationEventArgs(NotificationType.ModifyControllingValues));
                }
        }

        public static void UpdateValueTableFromDataBase(char controllable)
        {
        }

        public static void UpdateValueTableColumns(string[] columnNames, DataView valueView)
        {
        }
        #endregion

        #region Notification and Registration

        /// <summary>
        /// Passing ObjectType.Unspecified registers the handler for every type; see
        /// AddRemoveStaticEventHandler.
        /// </summary>
        public static void RegisterObjectDeletedHandler(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsObjectDeleted, true);
        }

        public static void DeregisterObjectDeletedHandler(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsObjectDeleted, false);
        }

        /// <summary>
        /// Unlike every other Fire method, this raises the event immediately instead of queueing
        /// it, so handlers run in the middle of the command. A type without a notifier, such as
        /// Unspecified, is ignored.
        /// </summary>
        public static void FireObjectDeleted(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            NotificationBusiness notification = m_NotificationsObjectDeleted[objectType] as NotificationBusiness;
            if (notification != null)
            {
                notification.FireEvent(sender, eventArgs);
            }
        }

        public static void RegisterObjectAttributesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsAttributesModified, true);
        }

        public static void DeregisterObjectAttributesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsAttributesModified, false);
        }

        public static void FireObjectAttributesModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Queued, not fired: handlers run when the outermost DoCommand ends. If this is called
            // outside any DoCommand, the entry waits and is dropped by the clear of the next
            // top-level command.
            NotificationBusiness notification = m_NotificationsAttributesModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }

        public static void RegisterObjectChildrenModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsChildrenModified, true);
        }

        public static void DeregisterObjectChildrenModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsChildrenModified, false);
        }

        public static void FireObjectChildrenModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Queued like attribute changes. Unspecified has no notifier here, so firing with it
            // does nothing, even though registering with it covers every type.
            NotificationBusiness notification = m_NotificationsChildrenModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }

        public static void RegisterObjectNameModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsNameModified, true);
        }

        public static void DeregisterObjectNameModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsNameModified, false);
        }

        public static void FireObjectNameModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Queued like the other modification notices, so a name change reaches handlers only
            // after the outermost command.
            NotificationBusiness notification = m_NotificationsNameModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }


        public static void RegisterNewObject(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsNewObject, true);
        }

        public static void DeregisterNewObject(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsNewObject, false);
        }

        /// <summary>
        /// HINWEIS !!! Weil der Eventhandler im Client NICHT im UI-Thread aufgerufen wird, kommt es zu
        /// eigenartigem Verhalten, wenn Sender selbst wieder das UI refreshed (überlappende Controls), 
        /// Lösung: InvalidateDelayed statt Invalidate im Client verwenden
        /// </summary>
        public static void FireNewObject(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Queued, so handlers receive the new object after the command that created it has
            // finished, not while it is still being built.
            NotificationBusiness notification = m_NotificationsNewObject[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }

        public static void RegisterControllingValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsControllingValuesModified, true);
        }

        public static void DeregisterControllingValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsControllingValuesModified, false);
        }

        /// <summary>
        /// HINWEIS !!! Weil der Eventhandler im Client NICHT im UI-Thread aufgerufen wird, kommt es zu
        /// eigenartigem Verhalten, wenn Sender selbst wieder das UI refreshed (überlappende Controls), 
        /// Lösung: InvalidateDelayed statt Invalidate im Client verwenden
        /// </summary>
        public static void FireControllingValuesModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // InsertPasValuesIntoTable, ChangePasValuesInTable and DeletePasValuesFromTable call
            // this with ObjectType.Value after AcceptChanges.
            NotificationBusiness notification = m_NotificationsControllingValuesModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }


        public static void RegisterMonitoringValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsMonitoringValuesModified, true);
        }

        public static void DeregisterMonitoringValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsMonitoringValuesModified, false);
        }

        /// <summary>
        /// HINWEIS !!! Weil der Eventhandler im Client NICHT im UI-Thread aufgerufen wird, kommt es zu
        /// eigenartigem Verhalten, wenn Sender selbst wieder das UI refreshed (überlappende Controls), 
        /// Lösung: InvalidateDelayed statt Invalidate im Client verwenden
        /// </summary>
        public static void FireMonitoringValuesModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Raised by the same table helpers for the monitoring table, and by objects reporting
            // ModifyMonitoringValues.
            NotificationBusiness notification = m_NotificationsMonitoringValuesModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }

        public static void RegisterTopologyValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsTopologyValuesModified, true);
        }

        public static void DeregisterTopologyValuesModified(ObjectType objectType, NotificationHandler handler)
        {
            AddRemoveStaticEventHandler(objectType, handler, m_NotificationsTopologyValuesModified, false);
        }

        /// <summary>
        /// HINWEIS !!! Weil der Eventhandler im Client NICHT im UI-Thread aufgerufen wird, kommt es zu
        /// eigenartigem Verhalten, wenn Sender selbst wieder das UI refreshed (überlappende Controls), 
        /// Lösung: InvalidateDelayed statt Invalidate im Client verwenden
        /// </summary>
        public static void FireTopologyValuesModified(object sender, ObjectType objectType, NotificationEventArgs eventArgs)
        {
            // Queued like the other value notices; only handlers registered for the given type, or
            // through Unspecified, receive it.
            NotificationBusiness notification = m_NotificationsTopologyValuesModified[objectType] as NotificationBusiness;
            if (notification != null)
            {
                NotifyQueue.Add(sender, notification, eventArgs);
            }
        }
        #endregion

        #endregion

        #region Command - Execution
        private void ExecuteGetObject(CommandObject cmdObject)
        {
            // The status starts as Error and becomes Ok only when an object is returned.
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate identifier for object to return
            if (cmdObject.Data.GetType() != typeof(ObjectIdentifier))
            {
                cmdObject.Exception = new InfoException("Command GetObject without valid contents: " + cmdObject);
                return;
            }
            else
            {
                ObjectIdentifier oIdentifier = (ObjectIdentifier)cmdObject.Data;
                // An identifier of type DataBaseDummy returns the root without needing a context.
                // Any other identifier needs a DataBaseDummy as Context; without one, the command
                // stays Error and no exception is set.
                if (oIdentifier.Type == ObjectType.DataBaseDummy)
                {
                    cmdObject.Result = m_DataBaseObject;
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
					return;
                }
            }
            // validate context
            DataBaseDummy dummy = cmdObject.Context as DataBaseDummy;
            if (dummy != null)
            {
                // search hirarchy for object with identifier
                ObjectIdentifier oIdentifier = (ObjectIdentifier)cmdObject.Data;
                // Searches depth-first from the context downwards; the identifier must match both
                // type and id.
                IObjectBase oBase = FindChildByTypeAndId(dummy, oIdentifier);
                if (oBase == null)
                {
                    cmdObject.Exception = new InfoException("Command GetObject failed (requested object not found!): " + cmdObject);
                    return;
                }
                else
                {
                    // return found object
                    cmdObject.Result = oBase;
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
            }
        }

        private void ExecuteCreateObject(CommandObject cmdObject)
        {
            // Creates a child only if the requested Type is among the parent's PossibleChildTypes.
            // If no entry matches, the loop ends and the command stays Error with no exception
            // set.
            Type newType = cmdObject.Data as Type;
            IObjectBase parent = cmdObject.Context as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and type
            if (newType == null || parent == null)
            {
                cmdObject.Exception = new InfoException("Command CreateObject without valid contents: " + cmdObject);
                return;
            }
            // search possible child types for type to create
            foreach (Type t in parent.PossibleChildTypes)
            {
                    if (t == newType)
                    {
                        // create instance
                        try
                        {
                            // The new instance is built through a constructor that takes the
                            // parent as its only argument.
                            cmdObject.Result = Activator.CreateInstance(newType, new object[] { parent });
                            cmdObject.Status = CommandObject.CommandStatus.Ok;
                        }
                        catch (Exception e)
                        {
                            // remove new instance from hirarchy to avoid wrong causal relationship
                            if (parent.Children.Contains((long)-1))
                            {
                                // The child kept under id -1 is the unsaved new object. Deleting
                                // it keeps the parent from holding a half-built instance.
                                parent.Children[-1].Delete(true, false);
                            }
                            // Wrapping the error in InfoException makes the handler keep it on the
                            // command instead of escalating it, because the handler compares exact
                            // exception types.
                            HandleCommandExecutionException(cmdObject, new InfoException(e.Message, e));
                        }
                        break;
                    }
            }

        }


        private void ExecuteValidateAttributes(CommandObject cmdObject, bool save, bool bypassToken)
        {                  
            // Validates first, and with save false it stops there. With save true, a table without
            // errors is copied into the object and saved, either plainly or as the completion of a
            // pending copy or move. If the table has errors, nothing is saved and the status stays
            // Ok from validation, so callers must check the table for errors.
            IObjectBase context = cmdObject.Context as IObjectBase;
            AttributeTable validationTable = cmdObject.Data as AttributeTable;
            cmdObject.Status = CommandObject.CommandStatus.Error;
            // validate context and data
            if (context == null ||
                validationTable == null)
            {
                cmdObject.Exception = new InfoException("Command ValidateAttributes without valid contents: " + cmdObject);
                return;
            }
            // validate
            try
            {
                context.ValidateAttributes(validationTable);
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
                return;
            }
            if (save)
            {
                // save table to object
                if (validationTable.DataTable.HasErrors == false)
                {
                    // Set back to Error, so Ok is reported again only once the save itself has
                    // finished.
                    cmdObject.Status = CommandObject.CommandStatus.Error;

                    // get exclusive right to save into database
                    bool haveToken = false;
                    if (!bypassToken)
                    {
                        // The token is a counter and is always granted. It matters only because it
                        // must be released, so that DoCommand's check for zero passes.
                        haveToken = GetBusinessManagerToken();
                    }
                    if (haveToken || bypassToken)
                    {
                        try
                        {
                            // A copy of the validated table becomes the object's data, so later
                            // edits to the caller's table do not reach the object.
                            context.Data = validationTable.DataTable.Copy();
                            
                            // moving or copying instance
                            if (context == m_CopyMoveIdentifier.TemporaryObject)
                            {
                                // move object
                                if (m_CopyMoveIdentifier.Move)
                                {
                                    // For a move, the original object is moved under the temporary
                                    // object, and then the temporary object is deleted. Ok is set
                                    // before the delete, but a failing delete still ends as Error
                                    // through the catch below.
                                    IObjectBase newParent = m_CopyMoveIdentifier.TemporaryObject;
                                    m_CopyMoveIdentifier.OriginalObject.Move(newParent);

                                    cmdObject.Status = CommandObject.CommandStatus.Ok;

                                    // delete temporray object
                                    context.Delete(true, false);
                                }
                                else // copy object
                                {
                                    IObjectBase newParent = m_CopyMoveIdentifier.TemporaryObject;
                                    if (newParent != null)
                                    {
                                        // update changed object with new state (no overwrite with e.g. default values
                                        // to enable database update without server simulation)
                                        newParent.SaveAttributesToDatabase();
                                        // The save before Copy stores the validated attributes;
                                        // the save after it stores what Copy added. After that the
                                        // object reloads its attributes and assignments and
                                        // initializes again.
                                        m_CopyMoveIdentifier.OriginalObject.Copy(newParent);
                                        newParent.SaveAttributesToDatabase();
                                        newParent.UpdateAttributes();
                                        newParent.UpdateAssignments();
                                        newParent.Initialize();
                                    }
                                    // NOTE: this commands succeeds successfully (working against TemporaryObject knows
                                    //       about its dummy InstanceID)
                                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                                }
                            }
                            else
                            {
                                context.SaveAttributesToDatabase();
                                cmdObject.Status = CommandObject.CommandStatus.Ok;
                            }
                        }
                        catch (Exception e)
                        {
                            // revert changes done by creation by removing created dummy object
                            if (context.Id < 0)
                            {
                                // A negative id marks an object that was never saved, so it is
                                // removed; an existing object keeps its state.
                                context.Delete(true, false);
                            }
                            HandleCommandExecutionException(cmdObject, e);
                        }
                        finally
                        {
                            // Releases only what was taken: with bypassToken no token was taken,
                            // so none is released.
                            if (haveToken)
                            {
                                ReleaseBusinessManagerToken();
                            }
                        }
                    }
                    else
                    {
                        cmdObject.Exception = new InfoException("Unable to get BusinessManager token!");
                    }
                }
            }
        }

        private void ExecuteValidateValues(CommandObject cmdObject, bool save, bool bypassToken)
        {
            // Same shape as attribute validation, but for value tables and without a business
            // token. Only tables whose names appear in the object's ValueTableNames are copied
            // from the container, each by assigning Values, and then one SaveValuesToDatabase
            // follows. If the container has errors, nothing is saved and the Ok from validation
            // stands.
            IPSDValues oBase = cmdObject.Context as IPSDValues;
            ObjectDataContainer oData = cmdObject.Data as ObjectDataContainer;
            cmdObject.Status = CommandObject.CommandStatus.Error;
            // validate context and data
            if (oBase == null || oData == null)
            {
                cmdObject.Exception = new InfoException("Command ValidateValues without valid contents: " + cmdObject);
                return;
            }
            // validate
            try
            {
                oBase.ValidateValues(oData);
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
                return;
            }
            if (save)
            {
                if (oData.HasErrors == false)
                {
                    cmdObject.Status = CommandObject.CommandStatus.Error;
                    try
                    {
                        // Tables in the container that the object does not list are ignored, and
                        // listed tables missing from the container leave the object's current
                        // values in place.
                        foreach (string tableName in oBase.ValueTableNames)
                        {
                            if (oData.Tables.Contains(tableName))
                            {
                                oBase.Values = oData.Tables[tableName];
                            }
                        }
                        oBase.SaveValuesToDatabase();
                        cmdObject.Status = CommandObject.CommandStatus.Ok;
                    }
                    catch (Exception e)
                    {
                        HandleCommandExecutionException(cmdObject, e);
                    }
                }
            }
        }

        private void ExecuteDataBaseJobs(CommandObject cmdObject)
        {
            // Data, when present, must be a NotificationType that selects which kinds of change to
            // refresh; null means All. Data of any other type fails the cast, and the handler
            // escalates that as a critical error.
            cmdObject.Status = CommandObject.CommandStatus.Error;
            try
            {
                if (m_UpdateDatabaseObject)
                {
                    m_DataBaseObject.UpdateAttributes();
                    m_UpdateDatabaseObject = false;
                }
                else
                {
                    NotificationType notificationTypes = NotificationType.All;
                    if (cmdObject.Data != null)
                    {
                        notificationTypes = (NotificationType)cmdObject.Data;
                    }
                    UpdateBusinessObjectsFromDataBase(notificationTypes);
                }
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }
        private void ExecuteExistsDataBaseJobs(CommandObject cmdObject)
        {
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }

        /// <summary>
        /// Deletes only after the user confirms. If the user declines, the object is returned as
        /// Result and the command still counts as Ok.
        /// </summary>
        private void ExecuteDeleteObject(CommandObject cmdObject)
        {
            IObjectBase context = cmdObject.Context as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and data
            if (context == null)
            {
                cmdObject.Exception = new InfoException("Command DeleteObject without valid contents: " + cmdObject);
                return;
            }
            // get exclusive right to delete object from database
            if (GetBusinessManagerToken())
            {
                try
                {
                    // Asked while the token is held, so the token stays taken during the dialog
                    // and is released afterwards in every case.
                    if (AskUserForDeletionAllowed(context))
                    {
                        context.Delete(true, true);
                    }
                    else
                    {
                        cmdObject.Result = context;
                    }

                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
                catch (InfoException f)
                {
                     HandleCommandExecutionException(cmdObject, f);
                }
                catch (Exception e)
                {
                    HandleCommandExecutionException(cmdObject, e);
                }
                finally
                {
                    // Released in finally, so a declined, failed or rethrown delete still gives
                    // the token back.
                    ReleaseBusinessManagerToken();
                }
            }
            else
            {
                cmdObject.Exception = new InfoException("Unable to get BusinessManager token!");
            }
        }

        private void ExecuteCancelCreate(CommandObject cmdObject)
        {
            // Discards an object whose creation was abandoned, using the same Delete(true, false)
            // call that failed creations and imports use.
            IObjectBase context = cmdObject.Context as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and data
            if (context == null)
            {
                cmdObject.Exception = new InfoException("Command CancelCreate without valid contents: " + cmdObject);
                return;
            }
            try
            {
                context.Delete(true, false);
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }

        private void ExecuteShutDown(CommandObject cmdObject)
        {
            try
            {
                // Only closes the database connection; the manager stays the singleton and keeps
                // its object tree.
                Dispose();
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }


        private void ExecuteGetImportFormatInfo(CommandObject cmdObject)
        {
            IObjectBase context = cmdObject.Context as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context 
            if (context == null)
            {
                cmdObject.Exception = new InfoException("Command 'GetImportFormatInfo' without valid contents: " + cmdObject);
                return;
            }
            try
            {
                cmdObject.Result = context.ImportFormatInfo;
                // Ok only with a non-null result. Otherwise the command stays Error without an
                // exception.
                if (cmdObject.Result != null)
                {
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }

        /// <summary>
        /// Reads the file header of an import without taking a business token.
        /// </summary>
        private void ExecuteGetImportFileInfo(CommandObject cmdObject)
        {
            IObjectBase context = cmdObject.Context as IObjectBase;
            DataExchangeIdentifier identifier = cmdObject.Data as DataExchangeIdentifier;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and identifier
            if (context == null || identifier == null)
            {
                cmdObject.Exception = new InfoException("Command 'GetImportFileInfo' without valid contents: " + cmdObject);
                return;
            }
            // Brackets the call with AddBegin and AddEndStopAnimation reports. The end report sits
            // in finally, so it is sent even when the handler rethrows.
            string resource = m_ResourcePrefix + "GetImportFileInfo";
            Reporter.Singleton.Report(this, ReportType.AddBegin, resource);
            try
            {
                // NOTE: key for head-info as presented by cancel import dialog 
                cmdObject.Result = context.GetImportFileInfo(identifier);
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
            finally
            {
                resource = m_ResourcePrefix + "GetImportFileInfoEnd";
                Reporter.Singleton.Report(this, ReportType.AddEndStopAnimation, resource);
            }
        }

        private void ExecuteGetExportFormatInfo(CommandObject cmdObject)
        {
            // Like the import variant: a null ExportFormatInfo leaves the command as Error with no
            // exception set.
            IObjectBase context = cmdObject.Context as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context 
            if (context == null)
            {
                cmdObject.Exception = new InfoException("Command 'GetExportFormatInfo' without valid contents: " + cmdObject);
                return;
            }
            try
            {
                cmdObject.Result = context.ExportFormatInfo;
                if (cmdObject.Result != null)
                {
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }

        private void ExecuteImport(CommandObject cmdObject)
        {
            // Imports under the business token. ImportInstance gets false here and true in
            // ExecuteUpdate; otherwise the two methods are the same.
            IObjectBase context = cmdObject.Context as IObjectBase;
            DataExchangeIdentifier identifier = cmdObject.Data as DataExchangeIdentifier;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and identifier
            if (context == null || identifier == null)
            {
                cmdObject.Exception = new InfoException("Command 'Import' without valid contents: " + cmdObject);
                return;
            }
            // get exclusive right to save into database
            if (GetBusinessManagerToken())
            {
                try
                {
                    context.ImportInstance(false, identifier);
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
                catch (Exception e)
                {
                    // restore database situation
                    if (context.Id < 0)
                    {
                        // An import that fails while creating a new, never-saved object removes
                        // that object; an existing object is left as it is.
                        context.Delete(true, false);
                    }
                    HandleCommandExecutionException(cmdObject, e);
                }
                finally
                {
                    ReleaseBusinessManagerToken();
                }
            }
            else
            {
                cmdObject.Exception = new InfoException("Unable to get BusinessManager token!");
            }
        }

        private void ExecuteUpdate(CommandObject cmdObject)
        {
            IObjectBase context = cmdObject.Context as IObjectBase;
            DataExchangeIdentifier identifier = cmdObject.Data as DataExchangeIdentifier;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and identifier
            if (context == null || identifier == null)
            {
                cmdObject.Exception = new InfoException("Command 'Update' without valid contents: " + cmdObject);
                return;
            }
            // get exclusive right to save into database
            if (GetBusinessManagerToken())
            {
                try
                {
                    context.ImportInstance(true, identifier);
                    cmdObject.Status = CommandObject.CommandStatus.Ok;
                }
                catch (Exception e)
                {
                    // restore database situation on creation otherwise save old settings on update
                    if (context.Id < 0)
                    {
                        context.Delete(true, false);
                    }
                    HandleCommandExecutionException(cmdObject, e);
                }
                finally
                {
                    ReleaseBusinessManagerToken();
                }
            }
            else
            {
                cmdObject.Exception = new InfoException("Unable to get BusinessManager token!");
            }
        }


        private void ExecuteExport(CommandObject cmdObject)
        {
            // Runs without a business token, unlike Import and Update.
            IObjectBase context = cmdObject.Context as IObjectBase;
            DataExchangeIdentifier identifier = cmdObject.Data as DataExchangeIdentifier;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and identifier
            if (context == null || identifier == null)
            {
                cmdObject.Exception = new InfoException(
                    "Command 'Export' without valid contents: " + cmdObject);
                return;
            }
            try
            {
                context.ExportInstance(identifier);
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
        }

        /// <summary>
        /// Puts the object's values in a new order (Data: their ids, the values' key, in that
        /// order; a line orders its sections by SegmentNumber), then validates and saves them as
        /// ValidateAndSaveValues does.
        /// </summary>
        private void ExecuteMoveAndSaveValues(CommandObject cmdObject)
        {
            IPSDValues oBase = cmdObject.Context as IPSDValues;
            int[] valueIds = cmdObject.Data as int[];
            cmdObject.Status = CommandObject.CommandStatus.Error;
            // validate context and data
            if (oBase == null || valueIds == null || oBase.Values == null)
            {
                cmdObject.Exception = new InfoException("Command MoveAndSaveValues without valid contents: " + cmdObject);
                return;
            }
            // Works on a copy, so the object's own table changes only through the
            // validate-and-save that follows.
            DataTable values = oBase.Values.Copy();
            // The key column is the first name in the table's primary-key extended property.
            string key = ((string[])values.ExtendedProperties[Common.Definitions.PrimaryKeyProperty])[0];
            for (int i = 0; i < valueIds.Length; i++)
            {
                // Example: Data {42, 17} sets SegmentNumber 1 on the row with key 42 and 2 on the
                // row with key 17, while rows that are not listed keep their numbers. An id with
                // no row makes the [0] index throw before the try, so that exception does not pass
                // through HandleCommandExecutionException.
                values.Select(key + " = " + valueIds[i])[0]["SegmentNumber"] = i + 1;
            }
            ObjectDataContainer moved = new ObjectDataContainer();
            moved.Tables.Add(values);
            // Data holds the container for a while because ExecuteValidateValues reads its input
            // from the command.
            cmdObject.Data = moved;
            try
            {
                ExecuteValidateValues(cmdObject, true, false);
            }
            finally
            {
                // Restored in finally, so the caller gets its own id array back even when
                // validation throws.
                cmdObject.Data = valueIds;
            }
        }

        private void ExecuteNewDataBase(CommandObject cmdObject)
        {
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }

        private void ExecuteRearrangeDataBase(CommandObject cmdObject)
        {
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }

        private void ExecuteSaveDataBase(CommandObject cmdObject)
        {
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }


		private void ExecuteMarkProjectAsDemo(CommandObject cmdObject)
		{
		}

        /// <summary>
        /// Executes a restart with starting the systemrestarter with the right parameter
        /// </summary>
        /// <param name="cmdObject">commandobject of the request</param>
        private void ExecuteRestartRuntime(CommandObject cmdObject)
        {
            // NOTE: this command leaves working state to generate restart info message
            // for UI *after* the restarter call.
            cmdObject.Status = CommandObject.CommandStatus.InProcess;
            try
            {
                string tmpFolder = Common.Definitions.TempFolderPath;
                RegistryKey rk;
                // Reads ProductInstalled from the key named in Common.Definitions under
                // HKEY_LOCAL_MACHINE. A missing key makes OpenSubKey return null, and the GetValue
                // call after it then throws into the catch.
                rk = Registry.LocalMachine.OpenSubKey(Common.Definitions.SICAM_PAS_RegistryKey);
                string productInstalled = rk.GetValue("ProductInstalled") as string;
                rk.Close();
                
                string tmpLogFile = tmpFolder + @"\SysRestarter.log";
                // The arguments become "-r -l <temp folder>\SysRestarter.log", followed by " -h "
                // and the IPAddress1 value when the product is not the full-server installation.
                System.Text.StringBuilder exeParameter = new System.Text.StringBuilder("-r -l ");
                exeParameter.Append(tmpLogFile);

                if (productInstalled != "Full Server")
                {
                    rk = Registry.LocalMachine.OpenSubKey(Common.Definitions.SICAM_PAS_RegistryKey +
                        @"\DSI Central Server\Server");
                    exeParameter.Append(@" -h ");
                    exeParameter.Append(rk.GetValue("IPAddress1") as string);
                    rk.Close();
                }


                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = "systemrestarter.exe";
                myProcess.StartInfo.Arguments = exeParameter.ToString();

                Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(this, ReportType.Error, "");
                // This begin report is paired with the end report that HandleRestarterExitCode
                // sends on success.
                Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(this, ReportType.AddBegin, m_ResourceRestarterPath + "BeginRestart");

                myProcess.Start();
                // Waits at most 10 * 60 * 1000 = 600,000 ms, which is ten minutes. If the
                // restarter is still running by then, reading ExitCode throws because the process
                // has not exited, and the catch escalates that as a critical error.
                myProcess.WaitForExit(10 * 60 * 1000);

                // check exit code and report if necessery
                HandleRestarterExitCode(myProcess.ExitCode, tmpLogFile, this);
            }
            catch (Exception e)
            {
                HandleCommandExecutionException(cmdObject, e);
            }
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }


        private void ExecuteCheckDatabaseType(CommandObject cmdObject)
        {
            cmdObject.Status = CommandObject.CommandStatus.Ok;
        }

        #region DecisionDialogs
        /// <summary>
        /// Returns true only when the user answers Ok. Abort, Cancel, no answer or any other answer
        /// refuses the deletion. An assigned Network, GroupStation, ConfigStation, Busbar or Feeder
        /// gets its own message, with request type RequestDecisionWarning. Every other object gets a
        /// plain RequestDecision request.
        /// </summary>
        private bool AskUserForDeletionAllowed(IObjectBase objectToDelete)
        {
            bool deletionAlloawed = false;

            // The caption and help keys are the same for every object; only the message key and
            // the request type depend on the object.
            RequestObject.DecisionDialogData data = new RequestObject.DecisionDialogData();

            //Fill DecisionDialogData

            data.Caption = m_csResDecisionDelObjPath + "Caption";
            data.Help = m_csResDecisionDelObjPath + "Message";
            data.Buttons = RequestObject.DecisionDialogData.ButtonType.Ok_Cancel;
            data.Result = RequestObject.DecisionDialogData.ResultType.Undecided;

            // Starts as the warning type; both the default branch and the branch for unassigned
            // objects switch to the plain decision type.
            RequestObject.RequestType type = RequestObject.RequestType.RequestDecisionWarning;
            if (objectToDelete.IsAssigned)
            {
                switch (objectToDelete.Type)
                {
                    case ObjectType.PSDGroupNetwork:
                        data.Message = m_csResDecisionDelObjPath + "MessageNetwork";
                        break;
                    case ObjectType.PSDGroupStation:
                        data.Message = m_csResDecisionDelObjPath + "MessageGroupStation";
                        break;
                    case ObjectType.PSDConfigStation:
                        data.Message = m_csResDecisionDelObjPath + "MessageConfigStation";
                        break;
                    case ObjectType.PSDTopologyBusBar:
                        data.Message = m_csResDecisionDelObjPath + "MessageBusbar";
                        break;
                    case ObjectType.PSDTopologyFeeder:
                        data.Message = m_csResDecisionDelObjPath + "MessageFeeder";
                        break;
                    default:
                        data.Message = m_csResDecisionDelObjPath + "Message";
                        type = RequestObject.RequestType.RequestDecision;
                        break;
                }
            }
            else
            {
                data.Message = m_csResDecisionDelObjPath + "Message";
                type = RequestObject.RequestType.RequestDecision;
            }
            
            RequestObject reqObject = new RequestObject(type);
            reqObject.Context = objectToDelete;
            reqObject.Data = data;

            DoRequest(reqObject);
            // A status still InProcess, or a Data object that was replaced, means the upper layer
            // did not answer this dialog, and that is treated as an error.
            if (reqObject.Status == RequestObject.RequestStatus.InProcess ||
                reqObject.Data != data)
            {
                throw new InfoException("Error in Request Handling: " + reqObject);
            }
            // Error rethrows the request's own exception when there is one; ExecuteDeleteObject's
            // catch then passes it to HandleCommandExecutionException.
            if (reqObject.Status == RequestObject.RequestStatus.Error)
            {
                if (reqObject.Exception != null)
                {
                    throw reqObject.Exception;
                }

                throw new InfoException("Unknown Error in 'RequestDecision'");
            }
            else if (reqObject.Status == RequestObject.RequestStatus.Ok)
            {
                // Abort returns false early; the final return gives the same value, because only
                // an Ok answer sets the flag.
                if (data.Result == RequestObject.DecisionDialogData.ResultType.Abort)
                {
                    return deletionAlloawed;
                }
                else if (data.Result == RequestObject.DecisionDialogData.ResultType.Ok)
                {
                    deletionAlloawed = true;
                }
            }

            return deletionAlloawed;
        }
        #endregion

        /// <summary>
        /// Unspecified acts as a wildcard: it (de)registers the handler for every type in the table.
        /// The static constructor never creates an Unspecified entry, so the recursion cannot loop. An
        /// unknown type is ignored silently.
        /// </summary>
        private static void AddRemoveStaticEventHandler(ObjectType objectType, NotificationHandler handler, Hashtable eventTable, bool add)
        {
            // The recursive calls only add or remove handlers on the notifiers and never change
            // the table, so enumerating its Keys is not disturbed.
            if (objectType == ObjectType.Unspecified)
            {
                foreach (ObjectType type in eventTable.Keys)
                {
                    AddRemoveStaticEventHandler(type, handler, eventTable, add);
                }
            }
            else
            {
                NotificationBusiness notification = eventTable[objectType] as NotificationBusiness;
                if (notification != null)
                {
                    if (add)
                    {
                        notification.Add(handler);
                    }
                    else
                    {
                        notification.Remove(handler);
                    }
                }
            }
        }

        private static string GetUnavailableRessourcesList(long sourceId, long systemId)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            return builder.ToString();
        }

        private static void HandleCommandExecutionException(CommandObject cmdObject, Exception e)
        {
            // Compares exact runtime types, so a subclass of InfoException or DataBaseException
            // falls into the last branch and becomes a CriticalException. Only an InfoException
            // stays on the command; the other two branches throw out of the Execute method and up
            // through DoCommand.
            Type exceptionType = e.GetType();

            // The status is set to Error, so a command that failed never stays marked Ok, even if
            // Ok had been set before the exception.
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // pass infos
            if (exceptionType == typeof(InfoException))
            {
                cmdObject.Exception = e;
            }
            // pass database shutdown
            else if (exceptionType == typeof(DataBaseException))
            {
                string reporterMessage = @"##/Resources/BusinessErrors/DataBaseError";
                throw new ApplicationShutDownException(reporterMessage, e);
            }
            // escalate all other errors
            else
            {
                string tmp = string.Format("Critical Error on Command: {0}\n ErrorMessage: {1}", cmdObject.ToString(), e.Message);
                throw new CriticalException(tmp, e);
            }
        }


        private static DataTable GetValuesFromDataBase(int[] valueIds)
        {
            return null;
        }

        /// <summary>
        /// this method interprets the exit code of systemrestarter.exe and reports
        /// the result; on errors the restarter log is kept in an error log file
        /// </summary>
        /// <param name="exitCode">exit code of systemrestarter.exe</param>
        /// <param name="tmpLogFile">log file written by systemrestarter.exe</param>
        /// <param name="reportSender">sender of the reports</param>
        private static void HandleRestarterExitCode(int exitCode, string tmpLogFile, object reportSender)
        {
            // Exit code 0 reports success. Code 5 gets its own warning. Any other code is reported
            // with the system message for that code followed by the number in parentheses; for
            // code 2 that is the message text and " (2)". For every non-zero code, the restarter
            // log is then appended to a persistent error log.
            if (exitCode == 0)
            { Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(reportSender, ReportType.AddEndStopAnimation, m_ResourceRestarterPath + "EndRestartSuccessful"); }
            else
            {
                if (exitCode == 5)
                {
                    Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(reportSender, ReportType.Warning, m_ResourceRestarterPath + "EndRestartError5");
                }
                else
                {
                    System.ComponentModel.Win32Exception w32Exception = new System.ComponentModel.Win32Exception(exitCode);
                    Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(reportSender, ReportType.Warning,
                        ResourceManager.Format(m_ResourceRestarterPath + "EndRestartOtherErrors",
                        new object[] { w32Exception.Message + " (" + exitCode + ")" }));
                }

                if (System.IO.File.Exists(tmpLogFile))
                {
                    string persLogFile = Common.Definitions.TempFolderPath + @"\SysRestarterError.log";
                    // The reader detects the encoding from a byte order mark. The writer appends
                    // in UTF-8, so entries from earlier failed restarts stay in the file.
                    System.IO.StreamReader sr = new System.IO.StreamReader(tmpLogFile, true);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(persLogFile, true, System.Text.Encoding.UTF8);
                    string sLine = String.Empty;
                    while (sr.Peek() >= 0)
                    {
                        sLine = sr.ReadLine();
                        sw.WriteLine(sLine);
                    }
                    // Footer lines and a separator mark the end of this run's copy within the
                    // persistent log.
                    sw.WriteLine("Don´t wonder: informations were copied by PAS UI so filename in trace isn´t correct.");
                    sw.WriteLine("Only defective actions get durably stored.");
                    sw.WriteLine("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    sw.WriteLine();
                    sw.Close();
                    sr.Close();
                    Siemens.EVDAVIO.Sicam.PSD.Common.Reporter.Singleton.Report(reportSender, ReportType.Info,
                        ResourceManager.Format(m_ResourceRestarterPath + "HowToFindInfo", new object[] { persLogFile }));
                }
            }

            // tidy
            if (System.IO.File.Exists(tmpLogFile))
            {
                // The temporary log is deleted in every case, success or failure, after any copy
                // has been made.
                System.IO.File.Delete(tmpLogFile);
            }
        }

        /// <summary>
        /// Finds object with given type and id in object-hirarchy starting at current level
        /// </summary>
        /// <param name="oBase"></param>
        /// <param name="oIdentifier"></param>
        /// <returns></returns>
        private IObjectBase FindChildByTypeAndId(IObjectBase oBase, ObjectIdentifier oIdentifier)
        {
            // check for object itself
            if (oBase.Type == oIdentifier.Type &&
                oBase.Id == oIdentifier.Id)
            {
                // Checks the node itself before its children, so the search is depth-first in
                // pre-order and the first match wins. Recursion goes as deep as the tree.
                return oBase;
            }
            else
            {
                // check for object with id as child
                foreach (IObjectBase child in oBase.Children)
                {
                    IObjectBase tmp = FindChildByTypeAndId(child, oIdentifier);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }
            // return nothing if not found
            return null;
        }

        private IObjectBase FindChildByTypeAndName(IObjectBase oBase, string name, ObjectType type)
        {
            if (oBase.Type == type &&
                oBase.Name == name)
            {
                // Same pre-order search as the id variant. With duplicate names of one type, the
                // object met first in child order is returned.
                return oBase;
            }
            else
            {
                foreach (IObjectBase child in oBase.Children)
                {
                    IObjectBase tmp = FindChildByTypeAndName(child, name, type);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }
            // return nothing if not found
            return null;
        }

        #region Database updates
        private void UpdateBusinessObjectsFromDataBase(NotificationType notificationTypes)
        {
        }

        private void InsertBusinessManagerInstance()
        {
        }

        private void UpdateObject(long id, ObjectType type, NotificationType operation)
        {
            // Applies a change that came from the database to the matching object in the tree and
            // raises the matching notifications. An id that is not in the tree is ignored, as are
            // the None and NewObject operations.
            IObjectBase oBase = FindChildByTypeAndId(m_DataBaseObject, new ObjectIdentifier(id, type));

            if (oBase != null)
            {
                // only 'Modified' Event will bubble up to this level
                switch (operation)
                {
                    case NotificationType.None:
                        break;
                    case NotificationType.NewObject:
                        break;
                    case NotificationType.Delete:
                        // After deleting itself, the object still reports ModifyAttributes.
                        oBase.Delete(true, false);
                        oBase.Notify(NotificationType.ModifyAttributes);
                        break;
                    case NotificationType.ModifyName:
                        oBase.UpdateAttributes();
                        oBase.Notify(NotificationType.ModifyName);
                        break;
                    case NotificationType.ModifyAttributes:
                        oBase.UpdateAttributes();
                        oBase.Notify(NotificationType.ModifyAttributes);
                        oBase.Notify(NotificationType.ModifyName); // NOTE: this will update corresponding treeview element
                        break;
                    case NotificationType.ModifyChildren:
                        oBase.UpdateAttributes();
                        oBase.Notify(NotificationType.ModifyChildren);
                        break;
                    case NotificationType.ModifyValues:
                        // Refreshes the value tables for both flag values before the object
                        // reloads its values and reports both kinds of value change.
                        UpdateValueTableFromDataBase('Y');
                        UpdateValueTableFromDataBase('N');
                        IValueObjectBase oValueBase = oBase as IValueObjectBase;
                        if (oValueBase != null)
                        {
                            oValueBase.UpdateValues();
                            oValueBase.Notify(NotificationType.ModifyControllingValues);
                            oValueBase.Notify(NotificationType.ModifyMonitoringValues);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Business token handling
        private bool GetBusinessManagerToken()
        {
            // Always succeeds and only counts. DoCommand checks that the count is back to zero
            // after the outermost command.
            m_HaveBusinessManagerTokenCounter++;
            return true;
        }
        private void ReleaseBusinessManagerToken()
        {
            m_HaveBusinessManagerTokenCounter--;
        }
        #endregion

        #endregion
	}
}
