using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    /// <summary>
    /// Device node of the configuration tree. Children are dau groups, daus or channels depending
    /// on family and specific type; m_isAssignableToFeeder decides whether the device itself
    /// carries a feeder (elementId) or is bound directly to a substation (substationId).
    /// </summary>
    public class PSDGroupDevice : PSDGroupBase
    {
        /// <summary>
        /// Import bookkeeping shared by all devices. g_htDoubleNames maps device object to name for
        /// every device whose name occurred more than once; g_htAllDevices maps name to the first
        /// device imported under it; g_htReferencedDevices maps device to its hierarchical partner
        /// key. They are static, so they keep their contents across imports unless cleared
        /// elsewhere.
        /// </summary>
        public static Hashtable g_htDoubleNames = new System.Collections.Hashtable();
        public static Hashtable g_htAllDevices = new System.Collections.Hashtable();
        public static Hashtable g_htReferencedDevices = new System.Collections.Hashtable();

        protected static readonly string NameAttributeText = "attributeName";
        protected static readonly string ValueAttributeText = "attributeValue";

        // Flag that inidcates whether the device, e.g. a SIMEAS R device with channels,
        // should be assigned as a whole to a feeder or whether it children should be assigned.
        public bool m_isAssignableToFeeder = false;

        /// <summary>
        /// Set to false only while SaveAttributesToDatabase runs UpdateAssignments, so that saving
        /// does not derive the device feeder from its children again and overwrite the value being
        /// stored.
        /// </summary>
        private bool m_CheckAssignmentsOfChildren = true;


        #region Constructors

        /// <summary>
        /// Creates a new device with a default data table from the database; no assigned-object
        /// handler is created here, unlike the loading constructor.
        /// </summary>
        public PSDGroupDevice( IObjectBase parent )
            : base( parent )
        {
            m_Type = ObjectType.PSDGroupDevice;
            System.Data.DataTable dataTable = m_DataBase.CreateDefaultItem( m_Type );
            m_Data.Tables.Add( dataTable );
        }

        /// <summary>
        /// Loads an existing device by id, including all its children, and prepares the handler
        /// used to follow rename and delete of the assigned substation.
        /// </summary>
        public PSDGroupDevice( long id, IObjectBase parent )
            : base( id, parent )
        {
            m_Type = ObjectType.PSDGroupDevice;
            UpdateAttributes();
            m_NotificationAssignedObjectChanged = new NotificationHandler( assignedObjectChanged_Notification );
        }

        #endregion

        /// <summary>
        /// Result of CheckSubstationAssignment: NONE when nothing below the device names a
        /// substation, ALL when every checked object names the same one, PARTIAL when some name it
        /// and some have none, MULTIPLE when two different substations occur.
        /// </summary>
        public enum ResultCheckSubstation
        {
            NONE,
            ALL,
            PARTIAL,
            MULTIPLE
        }


        #region Properties

        /// <summary>
        /// The possible operations on an object are combination of flags.
        /// </summary>
        public override int PossibleOperations
        {
            // Fixed operation flag set for devices.
            get { return 2; }
        }

        /// <summary>
        /// Define all possible types of children.
        /// </summary>
        public override System.Type[] PossibleChildTypes
        {
            get
            {
                System.Type[] allowedTypes = new System.Type[3] { 
                    typeof( PSDGroupDauGroup ),
                    typeof( PSDGroupDau ),
                    typeof( PSDGroupChannel )
                };
                return allowedTypes;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Devices have references.
        /// </summary>
        /// <returns></returns>
        public override bool HasReferences()
        {
            return true;
        }


        /// <summary>
        /// Constant objects have no load or store functions.
        /// </summary>
        /// <returns></returns>
        public override bool IsConstantObject()
        {
            return true;
        }

        /// <summary>
        /// Update function for all attributes of a device.
        /// The update procedure is also necessary for missing objects.
        /// </summary>
        public override void UpdateAttributes()
        {
            // load recorder attributes
            base.UpdateAttributes();

            // load additional data
            System.Data.DataTable table = m_DataBase.LoadItem( m_Type, m_Id );
            // The loaded table is added next to the base tables so that the AttributeTable built
            // on Data below sees the device-specific attributes.
            m_Data.Tables.Add( table );

            // read family, specific type, and the attributes for 
            // visibility and element id.
            AttributeTable attrTable = new AttributeTable( Data );
            string strFamily = attrTable.GetValue( "family", ValueAttributeText ).ToString();
            string strSpecificType = attrTable.GetValue( "specificType", ValueAttributeText ).ToString();

            // check whether the device corresponds to one of the exceptional recorders,
            // e.g. DR-Recorders or oscillostore.
            bool isExceptionalRecorder = (strFamily == "SIMEAS_Recorder") && ((strSpecificType == "SIMEAS R") || (strSpecificType == "SIMEAS R-PMU"));
            bool isDR = (strFamily == "SIMEAS_Recorder") && (strSpecificType == "SIMEAS Q");
            m_isAssignableToFeeder = !isExceptionalRecorder && (strFamily != "OSCILLOSTORE");

            // For all devices excepting the exceptional recorders switch column
            // "Feeder" of device list to visible.
            if ( m_isAssignableToFeeder )
            {
                // Device can be assigned to a feeder.
                attrTable.SetValue("element", "visible", 'Y');
                attrTable.SetValue("substation", "visible", 'N');

                // Additional icons should be shown in list view column Feeder.
                AddAdditionalDataColumn();
                // An empty data set is attached to the element attribute so the list view has a
                // place for the additional icons of the Feeder column.
                System.Data.DataSet dsAdditionalData = new DataSet();
                attrTable.SetValue( "element", "additionalData", dsAdditionalData );
            }
            else
            {
                // Device can not be assigned to a feeder.
                attrTable.SetValue("element", "visible", 'N');
                attrTable.SetValue("substation", "visible", 'N');
                // elementId -1 marks a device that has no feeder assignment at all; the
                // feeder-assignable branches elsewhere treat -1 as an invalid or error value.
                attrTable.SetValue("elementId", ValueAttributeText, "-1");
            }

            // Widest group number, in characters, among newly created dau groups; used afterwards
            // to pad every group number to the same width. Stays 0 when no group was created, and
            // then no renaming happens.
            int nMaxNoDigits_RecorderGroup = 0;
            ArrayList childItems = m_DataBase.LoadRelatedItems( m_Type, m_Id );
            foreach (System.Data.DataTable child in childItems)
            {
                AttributeTable childTable = new AttributeTable( child );
                string strFolderType = Convert.ToString( childTable.GetValue( "folderType", ValueAttributeText ) );
                long lFolderNameId = Convert.ToInt64( childTable.GetValue( "folderNameId", ValueAttributeText ) );

                switch (strFolderType)
                {
                    case "PSDGroupDauGroup":
                        if ( Children.Contains( lFolderNameId ) )
                            Children[lFolderNameId].UpdateAttributes();
                        else
                        {
                            PSDGroupDauGroup modPSDGroupDauGroup = new PSDGroupDauGroup( lFolderNameId, this );
                            // Group numbers are measured as strings, so a groupNumber of "12"
                            // counts 2 digits and "7" counts 1.
                            string strGroupNumber = GetGroupNumber( modPSDGroupDauGroup );
                            if (strGroupNumber.Length > nMaxNoDigits_RecorderGroup)
                                nMaxNoDigits_RecorderGroup = strGroupNumber.Length;
                        }
                        break;

                    case "PSDGroupDau":
                        if (isExceptionalRecorder)
                        {
                            if (Children.Contains(lFolderNameId))
                                Children[lFolderNameId].UpdateAttributes();
                            else
                            {
                                PSDGroupDau psdCurrDau = new PSDGroupDau( lFolderNameId, this );
                                // Dau names get their dauNumber as a prefix without padding, for
                                // example dauNumber 3 and name "Bay" give "3: Bay".
                                ModifyDauName( psdCurrDau );
                            }
                        }
                        else if (
                            (strFamily == "ProtectionRelays")
                            || isDR )
                        {
                            // Widest channel number among channels created for this dau group
                            // entry; each dau group entry starts again from 0.
                            int nMaxNoDigits_DauGroup = 0;
                            ArrayList newChannels = new ArrayList();

                            // ProtectionRelays has dau groups. Each dau group has one group level of 
                            // channels, the device itself has no channels.
                            // DR has only channels on device level.
                            ArrayList relatedChannels = m_DataBase.LoadRelatedItems(ObjectType.PSDGroupDauGroup, lFolderNameId);
                            foreach ( System.Data.DataTable channelTable in relatedChannels )
                            {
                                AttributeTable attrChannel = new AttributeTable( channelTable );
                                string strType = Convert.ToString( attrChannel.GetValue( "folderType", ValueAttributeText ) );
                                switch (strType)
                                {
                                    case "PSDGroupChannel":
                                        long lId = Convert.ToInt64( attrChannel.GetValue( "folderNameId", ValueAttributeText ) );
                                        if ( Children.Contains( lId ) )
                                            Children[lId].UpdateAttributes();
                                        else
                                        {
                                            // Channels are created with the device as parent, so
                                            // they end up as direct children of the device.
                                            PSDGroupChannel psdPSDGroupChannel = new PSDGroupChannel( lId, this );
                                            newChannels.Add( psdPSDGroupChannel );
                                            string strChannelNumber = GetChannelNumber( psdPSDGroupChannel );
                                            if (strChannelNumber.Length > nMaxNoDigits_DauGroup)
                                                nMaxNoDigits_DauGroup = strChannelNumber.Length;
                                        }
                                    break;
                                }
                            }

                            // SIMEAS Q channels keep their own names and only get their element
                            // assignment locked; the cast assumes every child of such a device is
                            // a channel.
                            if (isDR)
                            {
                                // Channels are assigned to their corresponding substation.
                                // ( double-click not allowed)
                                foreach (IObjectBase child2 in Children)
                                {
                                    ModifyChannelAssignment( (PSDGroupChannel)child2 );
                                }
                            }
                            else if (nMaxNoDigits_DauGroup > 0)
                            {
                                // For each channel change the name depending on the channelNumber
                                foreach (IObjectBase child2 in newChannels)
                                {
                                    ModifyChannelName( (PSDGroupChannel)child2, nMaxNoDigits_DauGroup );
                                }
                            }
                        }
                        break;
                }
            }

            // This cast assumes that a device with newly created dau groups has only dau groups as
            // children.
            if (nMaxNoDigits_RecorderGroup > 0)
            {
                // For each dau group change the name depending on the groupNumber
                foreach (IObjectBase child in Children)
                {
                    ModifyGroupName( (PSDGroupDauGroup)child, nMaxNoDigits_RecorderGroup );
                }
            }

            Notify( NotificationType.ModifyAttributes );
        }


        /// <summary>
        /// Update the hierarchical assignments of objects with the new objects.
        /// This method is necessary since also references of children depend on 
        /// the upper level objects and therefore have to be updated first.
        /// </summary>
        public override void UpdateAssignments()
        {
            base.UpdateAssignments();

            if ( m_isAssignableToFeeder )
            {
                if (m_CheckAssignmentsOfChildren)
                {
                    // Check if all children of the device have the same element assignment.
                    // If not, change elementId of device to "0"
                    CheckAssignmentsOfChildren();
                }

                // Update the element assignment (feeder) 
                UpdateFeederAssignment();
            }
            else
            {
                // SIMEAS R(-PMU) devices are assigned directly to their corresponding substation.
                // This substation must be found. Additional a notification handler has to be
                // attached to the substation to handle modifications of the object name or
                // deletion of the object.
                RemoveNotificationHandlerFromAssignedStationObject();
                AttributeTable attrTable = new AttributeTable( Data );
                long lSubstationId = Convert.ToInt64(attrTable.GetValue( "substationId", ValueAttributeText ) );
                m_AssignedObject = Manager.FindObject( lSubstationId, ObjectType.PSDConfigStation );
                if (m_AssignedObject != null)
                    attrTable.SetValue( "substation", ValueAttributeText, m_AssignedObject.Name );
                // The substation column stays hidden even after the name has been filled in.
                attrTable.SetValue("substation", "visible", 'N');
                AddNotificationHandlerToAssignedStationObject();
            }

            Notify( NotificationType.ModifyAttributes );
        }


        /// <summary>
        /// Validates the settings of the attribute table.
        /// Object can only be stored in database if settings are valid.
        /// Checks assignments.
        /// </summary>
        /// <param name="data"></param>
        public override void ValidateAttributes( AttributeTable data )
        {
            base.ValidateAttributes( data );
            if (m_isAssignableToFeeder)
                ValidateFeederAssignment( data );
            else
                ValidateAssignments( data );
        }


        /// <summary>
        /// Saves the device and then brings related data into line with it, in this order:
        /// assignments are refreshed without deriving them from the children, substationId is taken
        /// from the parent, the children's elementId is aligned to the device, and the device is
        /// stored. All database writes after the base save run in one write transaction.
        /// </summary>
        public override void SaveAttributesToDatabase()
        {
            base.SaveAttributesToDatabase();

            // Check feeder assingment of each children.
            m_CheckAssignmentsOfChildren = false;
            UpdateAssignments();
            m_CheckAssignmentsOfChildren = true;

            // Ensures valid reference to substation, even after transition to
            // the state % * - missing object.
            AttributeTable attrTable = new AttributeTable( Data );
            // substationId follows the current parent: the parent's id under a device substation,
            // otherwise 0.
            if (Parent.Type == ObjectType.PSDConfigStation)
                attrTable.SetValue( "substationId", ValueAttributeText, Parent.Id.ToString() );
            else 
                attrTable.SetValue( "substationId", ValueAttributeText, "0" );

            m_DataBase.StartWriteTransaction();
            try
            {
                if (m_isAssignableToFeeder)
                {
                    // If the device can be assigned to a feeder similar to the
                    // channels, the elementId of the children has to set equally.
                    long feederId = Convert.ToInt64( attrTable.GetValue( "elementId", ValueAttributeText ) );
                    // -1 is stored as 0 and the children are left unchanged in that case.
                    if (feederId == -1)
                    {
                        // indicates last data base error, e.g. because no ElementObject
                        // corresponds to the elementId.
                        attrTable.SetValue( "elementId", ValueAttributeText, "0" );
                    }
                    else
                    {
                        foreach (IObjectBase child in Children)
                        {
                            // Assumes every child is a channel; any other child type gives null
                            // here and fails on the next line.
                            PSDGroupChannel channel = child as PSDGroupChannel;
                            AttributeTable channelTable = new AttributeTable( channel.Data );
                            long channelFeederId = Convert.ToInt64( channelTable.GetValue( "elementId", ValueAttributeText ) );
                            // Only channels whose feeder differs are written, so unchanged
                            // children cost no database save.
                            if (channelFeederId != feederId)
                            {
                                channelTable.SetValue( "elementId", ValueAttributeText, feederId.ToString() );
                                channel.SaveAttributesToDatabase();
                            }
                        }
                    }
                }

                DoStore( false );
            }
            finally
            {
                m_DataBase.EndWriteTransaction();
            }
        }


        /// <summary>
        /// Move an object from one upper level object to another one
        /// and update the database accordingly.
        /// Additional the upper level objects is notified.
        /// </summary>
        /// <param name="movedObj"></param>
        public override void Move( IObjectBase movedObj )
        {
            // inform the substations, which are assigned, that time assignment must be reconsidered.
            Notify( NotificationType.BusinessInternalNotification );
            
            if ( Parent != movedObj.Parent )
            {
                bool bAskBeforeMove = false;
                // Despite the name, this is the id of the parent of movedObj, which becomes the
                // new parent below.
                long lSubstationIdDeviceOld = movedObj.Parent.Id;
                long lSubstationIdOld = 0;
                long lElementIdOld = 0;
                ResultCheckSubstation allEqual = CheckSubstationAssignment(ref lSubstationIdOld, ref lElementIdOld);

                switch (allEqual)
                {
                    case PSDGroupDevice.ResultCheckSubstation.ALL:
                    case PSDGroupDevice.ResultCheckSubstation.PARTIAL:
                        // Check whether the substation/feeder assignment is different to the origin 
                        // of the device. In this case the user has to be asked before the move 
                        // since the assignment of the device to a substation/feeder is lost.
                        if ((lSubstationIdOld != lSubstationIdDeviceOld)
                            && (lElementIdOld > 0))
                        {
                            bAskBeforeMove = true;
                        }
                        break;

                    case ResultCheckSubstation.MULTIPLE:
                        // Different substations
                        bAskBeforeMove = true;
                        break;

                    case ResultCheckSubstation.NONE:
                        // No assignments
                        bAskBeforeMove = false;
                        break;
                }


                bool bAllowMove = true;
                if (bAskBeforeMove == true)
                    bAllowMove = AskUserForDeletionAllowed( "##/Resources/Request/DecisionDialogData/MoveDevice/" );

                if( bAllowMove == true )
                {
                    // The device is removed from the old parent's children before Parent is
                    // changed; the new parent gets it through the Parent setter.
                    Parent.Children.Remove( Id );
                    Parent = movedObj.Parent;
                    // This has to happen before SaveAttributesToDatabase, which reads the
                    // substationId of the children and writes the elementId the device keeps.
                    SetSubstationAssignment( Parent.Id );
                    SaveAttributesToDatabase();
                }
            }

            // Notification of previous parent is necessary for low level move operation using drag & drop,
            // e.g. for moving a channel.
            // Since object related handler are removed from parent before performing this operation,
            // parent has not been notified at this point of time.
            Parent.Notify( NotificationType.ModifyChildren );
            Notify( NotificationType.ModifyAttributes );
        }
        #endregion


        #region Import


        /// <summary>
        /// For element, the selectable values come from the feeder's parent and elementId takes the
        /// partner id. For substation, an elementId of 0 becomes -1 so the device is not left
        /// marked as assignable to a feeder, and the device goes under the substation's
        /// configuration station, whose id its save stores (an import's devices lost theirs with
        /// the topology).
        /// </summary>
        protected override void FillAssignment( AttributeTable p_attrTable, string p_strAssignmentName, PSDGroupBase p_objPartner )
        {
            if (p_strAssignmentName == "element")
            {
                p_attrTable.SetValue( p_strAssignmentName, "availableValues", GetSelectorString( p_objPartner.Parent ) );
                p_attrTable.SetValue( p_strAssignmentName + "Id", "attributeValue", p_objPartner.Id );
            }
            else
            {
                if (p_strAssignmentName == "substation" && p_attrTable.GetValue( "elementId", "attributeValue" ).ToString() == "0")
                    p_attrTable.SetValue( "elementId", "attributeValue", "-1" );
                base.FillAssignment( p_attrTable, p_strAssignmentName, p_objPartner );
                Parent.Children.Remove( Id );
                Parent = Manager.FindObject( p_objPartner.Id, ObjectType.PSDConfigStation );
            }
        }


        /// <summary>
        /// Returns false and changes nothing when no partner object was found.
        /// </summary>
        public override bool CreateAssignment( PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey )
        {
            if (p_pPartnerObj != null)
            {
                FillHierarchicalAssignment( p_pPartnerObj );
                return true;
            }
            return false;
        }


        /// <summary>
        /// Rejects a device whose name was already imported. The second device with a name moves
        /// the first one from g_htAllDevices into g_htDoubleNames as well, so both are reported;
        /// any further device with that name is only added to g_htDoubleNames. Hashtable.Add throws
        /// if the same device object is already a key.
        /// </summary>
        protected override bool ImportAttributes( XmlElement p_xmlObj )
        {
            string strDeviceName = p_xmlObj.GetAttribute("Name");
            if (g_htDoubleNames.ContainsValue(strDeviceName))
            {
                g_htDoubleNames.Add(this, strDeviceName);
                string sMessage = ResourceManager.Format("##/Resources/PSD_Import_Export/MultipleDeviceNames", new object[1] { strDeviceName });
                Report(false, ReportType.Error, sMessage);
                return false;
            }
            else if (g_htAllDevices.ContainsKey(strDeviceName)) 
            {
                g_htDoubleNames.Add(this, strDeviceName);
                g_htDoubleNames.Add(g_htAllDevices[strDeviceName], strDeviceName);
                g_htAllDevices.Remove(strDeviceName);
                string sMessage = ResourceManager.Format("##/Resources/PSD_Import_Export/DoubleDeviceNames", new object[1] { strDeviceName });
                Report(false, ReportType.Error, sMessage);
                return false;
            }
            else
            {
                g_htAllDevices.Add(strDeviceName, this);
            }
            return base.ImportAttributes(p_xmlObj);
        }


        protected override bool ImportAssignments( XmlElement p_xmlObj )
        {
            // "0/0/0" is the key when no hierarchical partner is given; only real partner keys are
            // recorded for the later assignment step. Add throws if this device is recorded twice.
            string strPartnerKey = this.CreateHierarchicalAssignmentKey( p_xmlObj );            
            if( strPartnerKey != "0/0/0" )
                g_htReferencedDevices.Add(this, strPartnerKey);
            // reset the current assignment data            
            ResetHierarchicalAssignment();
            return true;
        }


        #endregion


        #region Non-public methods

        /// <summary>
        /// Converts the chosen substation name back into substationId and rebuilds the list of
        /// selectable names. A single space means no substation and stores 0; a name that is not
        /// found leaves substationId unchanged.
        /// </summary>
        private void ValidateAssignments( AttributeTable attrTable )
        {
            string strSubstationName = attrTable.GetValue( "substation", ValueAttributeText ).ToString();
            if (strSubstationName == " ")
            {
                attrTable.SetValue( "substationId", ValueAttributeText, "0" );
            }
            else
            {
                IObjectBase psdSubstation = Manager.FindObject( strSubstationName, ObjectType.PSDConfigStation );
                if (psdSubstation != null)
                    attrTable.SetValue( "substationId", ValueAttributeText, psdSubstation.Id.ToString() );
            }

            // -4 is the fixed id looked up for the substation configuration; the code expects that
            // object to exist.
            IObjectBase psdSubstationConfiguration = Manager.FindObject( -4, ObjectType.PSDConfigStationDummy );
            StringBuilder strBuild = new StringBuilder( 1 + 2 * psdSubstationConfiguration.Children.Count );
            // The leading space is the empty choice, so the list reads " ;A;B" for substations A
            // and B.
            strBuild.Append( " " );
            foreach (ObjectBase obj in psdSubstationConfiguration.Children)
            {
                strBuild.Append( ";" );
                strBuild.Append( obj.Name );
            }
 
            attrTable.SetValue( "substation", "availableValues", strBuild.ToString() );
            attrTable.SetValue( "substation", "visible", 'N' );
        }


        /// <summary>
        /// Derives the device feeder from its channels: one shared elementId is copied over,
        /// differing values give 0. -1 is used as the not-yet-set marker, so a channel that itself
        /// holds -1 is not told apart from none.
        /// </summary>
        private void CheckAssignmentsOfChildren()
        {
            // Assignment of a device to a feeder is taken from the assignments 
            // of its children.
            if (Children.Count > 0)
            {
                long lFeederId = -1;
                // Check assignment of each children;
                // If all have equal assigment it can be copied to the device.
                foreach ( IObjectBase child in Children )
                {
                    PSDGroupChannel channel = child as PSDGroupChannel;
                    AttributeTable childTable = new AttributeTable( channel.Data );
                    long currFeederId = Convert.ToInt64( childTable.GetValue( "elementId", ValueAttributeText ) );
                    if (lFeederId == -1)
                        lFeederId = currFeederId;
                    else
                    {
                        // Cannot use Boolean since 0 is different from -1
                        if ( currFeederId != lFeederId )
                            lFeederId = 0;
                    }
                }

                // Assign or remove the selected feeder from the device.
                if (lFeederId == -1)
                    lFeederId = 0;
                AttributeTable attrTable = new AttributeTable( Data );
                attrTable.SetValue( "elementId", ValueAttributeText, lFeederId.ToString() );
            }
        }


        private string GetGroupNumber( PSDGroupDauGroup group )
        {
            string strGroupNumber = "0";
            if (group != null)
            {
                AttributeTable attrTable = new AttributeTable( group.Data );
                strGroupNumber = attrTable.GetValue("groupNumber", ValueAttributeText ).ToString();
            }
            return strGroupNumber;
        }


        private string GetChannelNumber( PSDGroupChannel channel )
        {
            string strChannelNumber = "0";
            if (channel != null)
            {
                AttributeTable attrTable = new AttributeTable( channel.Data );
                strChannelNumber = attrTable.GetValue( "channelNumber", ValueAttributeText ).ToString();
            }
            return strChannelNumber;
        }


        /// <summary>
        /// Prefixes the group name with its number padded to the given width, for example 7 with 2
        /// digits gives "07: Name". Widths above 3 are not padded.
        /// </summary>
        private void ModifyGroupName( PSDGroupDauGroup group, int noOfDigits )
        {
            if (group != null)
            {
                AttributeTable attrDauGroup = new AttributeTable( group.Data );
                int groupNumber = Convert.ToInt32( attrDauGroup.GetValue( "groupNumber", ValueAttributeText ).ToString() );
                string sFolderName = "";

                switch (noOfDigits)
                {
                    case 1:
                        sFolderName = String.Format( "{0:D1}: {1}", groupNumber, group.Name );
                        break;
                    case 2:
                        sFolderName = String.Format( "{0:D2}: {1}", groupNumber, group.Name );
                        break;
                    case 3:
                        sFolderName = String.Format( "{0:D3}: {1}", groupNumber, group.Name );
                        break;
                    default:
                        sFolderName = String.Format( "{0}: {1}", groupNumber, group.Name );
                        break;
                }

                attrDauGroup.SetValue("folderName", ValueAttributeText, sFolderName);
                group.Name = sFolderName;
            }
        }


        private void ModifyDauName( PSDGroupDau dau )
        {
            if (dau != null)
            {
                AttributeTable attrDauGroup = new AttributeTable( dau.Data );

                string sChannelNumber = attrDauGroup.GetValue( "dauNumber", ValueAttributeText ).ToString();
                string sFolderName = sChannelNumber + ": " + dau.Name;

                attrDauGroup.SetValue("folderName", ValueAttributeText, sFolderName);
                dau.Name = sFolderName;
            }
        }


        /// <summary>
        /// Same padding as for groups, for example channel 5 with 3 digits gives "005: Name".
        /// </summary>
        private void ModifyChannelName( PSDGroupChannel channel, int noOfDigits )
        {
            if (channel != null)
            {
                AttributeTable attrDauGroup = new AttributeTable( channel.Data );
                int channelNumber = Convert.ToInt32( attrDauGroup.GetValue( "channelNumber", ValueAttributeText ).ToString() );
                string sFolderName = "";

                switch (noOfDigits)
                {
                    case 1:
                        sFolderName = String.Format("{0:D1}: {1}", channelNumber, channel.Name );
                        break;
                    case 2:
                        sFolderName = String.Format("{0:D2}: {1}", channelNumber, channel.Name );
                        break;
                    case 3:
                        sFolderName = String.Format("{0:D3}: {1}", channelNumber, channel.Name );
                        break;
                    default:
                        sFolderName = String.Format("{0}: {1}", channelNumber, channel.Name );
                        break;
                }

                attrDauGroup.SetValue( "folderName", ValueAttributeText, sFolderName );
                channel.Name = sFolderName;
            }
        }


        /// <summary>
        /// Only locks the element column of the channel; the stored assignment is not changed.
        /// </summary>
        private void ModifyChannelAssignment(PSDGroupChannel channel)
        {
            if (channel != null)
            {
                AttributeTable attrDauGroup = new AttributeTable( channel.Data );
                attrDauGroup.SetValue( "element", "readOnly", 'Y' );
            }
        }

        
        /// <summary>
        /// Check all elements down to ( not including ) the channel level.
        /// </summary>
        public ResultCheckSubstation CheckSubstationAssignment( ref long substationId, ref long elementId )
        {
            bool bAll = true;
            if (m_isAssignableToFeeder)
            {
                AttributeTable attrTable = new AttributeTable(Data);
                long lElementId = Convert.ToInt64(attrTable.GetValue("elementId", ValueAttributeText));
                if (lElementId > 0)
                {
                    elementId = lElementId;
                    if (Children.Count == 0)
                    {
                        return ResultCheckSubstation.ALL;
                    }
                }
            }

            foreach ( IObjectBase child in Children )
            {
                if (child.Type == ObjectType.PSDTopologyFeeder)
                {
                    AttributeTable attrFeeder = new AttributeTable( child.Data );
                    long lSubstationId = Convert.ToInt64( attrFeeder.GetValue( "substationId", ValueAttributeText ) );
                    // Children without a substation make the result PARTIAL instead of ALL, but
                    // only when some other object does carry one.
                    if (lSubstationId > 0)
                    {
                        if (substationId > 0)
                        {
                            if (lSubstationId != substationId)
                                return ResultCheckSubstation.MULTIPLE;
                        }
                        else 
                            substationId = lSubstationId;

                        long lElementId = Convert.ToInt64(attrFeeder.GetValue( "elementId", ValueAttributeText) );
                        if (lElementId > 0)
                            elementId = lElementId;
                    }
                    else
                    {
                        bAll = false;
                    }
                }
                else
                {
                    foreach (IObjectBase dauGroup in child.Children)
                    {
                        foreach (IObjectBase channel in dauGroup.Children)
                        {
                            AttributeTable attrChannel = new AttributeTable( channel.Data );
                            long lChannelId = Convert.ToInt64( attrChannel.GetValue( "substationId", ValueAttributeText ) );
                            if (lChannelId > 0)
                            {
                                if (substationId > 0)
                                {
                                    if (lChannelId != substationId)
                                        return ResultCheckSubstation.MULTIPLE;
                                }
                                else
                                    substationId = lChannelId;

                                long lElementId = Convert.ToInt64(attrChannel.GetValue( "elementId", ValueAttributeText ) );
                                if (lElementId > 0)
                                    elementId = lElementId;
                            }
                            else
                            {
                                bAll = false;
                            }
                        }
                    }
                }
            }

            if (substationId > 0)
            {
                if (bAll)
                    return ResultCheckSubstation.ALL;
                else
                    return ResultCheckSubstation.PARTIAL;
            }
            else
                return ResultCheckSubstation.NONE;
        }


        /// <summary>
        /// Gives the device and everything below it the new substation. A feeder is cleared when it
        /// belongs to a different substation or when the new id is 0; a feeder whose old
        /// substationId is 0 is kept. Children are saved inside one write transaction.
        /// </summary>
        public void SetSubstationAssignment( long newSubstationId )
        {
            AttributeTable attrTable = new AttributeTable( Data );
            m_DataBase.StartWriteTransaction();
            try
            {
                if (m_isAssignableToFeeder)
                {
                    if (newSubstationId > 0)
                    {
                        // Keep feeder only if in the same substation.
                        long lSubstation = Convert.ToInt64(attrTable.GetValue("substationId", ValueAttributeText));
                        if (lSubstation > 0 && lSubstation != newSubstationId)
                        {
                            attrTable.SetValue( "elementId", ValueAttributeText, "0" );
                        }
                    }
                    else
                        attrTable.SetValue( "elementId", ValueAttributeText, "0" );
                }

                foreach (IObjectBase child in Children)
                {
                    if (child.Type == ObjectType.PSDTopologyFeeder)
                    {
                        AttributeTable attrFeeder = new AttributeTable( child.Data );
                        if (newSubstationId > 0)
                        {
                            // Keep feeder only if in the same substation.
                            long lSubstation = Convert.ToInt64(attrFeeder.GetValue("substationId", ValueAttributeText));
                            if (lSubstation > 0 && lSubstation != newSubstationId)
                            {
                                attrFeeder.SetValue( "elementId", ValueAttributeText, "0" );
                            }
                        }
                        else
                            attrFeeder.SetValue( "elementId", ValueAttributeText, "0" );


                        attrFeeder.SetValue( "substationId", ValueAttributeText, newSubstationId.ToString() );
                        child.SaveAttributesToDatabase();
                    }
                    else
                    {
                        foreach (IObjectBase dauGroup in child.Children)
                        {
                            foreach (IObjectBase channel in dauGroup.Children)
                            {
                                AttributeTable attrChannel = new AttributeTable( channel.Data );
                                if (newSubstationId > 0)
                                {
                                    // Keep channel only if in the same substation.
                                    long lSubstation = Convert.ToInt64( attrChannel.GetValue( "substationId", ValueAttributeText ) );
                                    if (lSubstation > 0 && lSubstation != newSubstationId)
                                    {
                                        attrChannel.SetValue( "elementId", ValueAttributeText, "0" );
                                    }
                                }
                                else
                                    attrChannel.SetValue( "elementId", ValueAttributeText, "0" );

                                attrChannel.SetValue( "substationId", ValueAttributeText, newSubstationId.ToString() );
                                channel.SaveAttributesToDatabase();
                            }
                        }
                    }
                }
            }
            finally
            {
                m_DataBase.EndWriteTransaction();
            }

            // The device's own substationId is set only after the transaction, and is not saved
            // here; Move saves it next through SaveAttributesToDatabase.
            attrTable.SetValue( "substationId", ValueAttributeText, newSubstationId.ToString() );
        }


        /// <summary>
        /// Add notification handler to the assigned Substation object.
        /// </summary>
        private void AddNotificationHandlerToAssignedStationObject()
        {
            if (m_AssignedObject != null)
            {
                // In the case that the name of the assigned object or the object itself is removed, 
                // the feeder assignment of the device must be removed too.
                // This modification is triggerd by the notification message in the
                // assignedObjectChanged_Notification method.
                m_AssignedObject.NotificationNameModified.Add( m_NotificationAssignedObjectChanged );
                m_AssignedObject.NotificationObjectDeleted.Add( m_NotificationAssignedObjectChanged );
            }
        }


        /// <summary>
        /// Remove notification handler to the assigned Substation object.
        /// </summary>
        private void RemoveNotificationHandlerFromAssignedStationObject()
        {
            if ( m_AssignedObject != null )
            {
                // In the case that the name of the assigned object or the object itself is removed, 
                // the substation assignment of the device must be removed too.
                // This modification is triggerd by the notification message in the
                // assignedObjectChanged_Notification method.
                m_AssignedObject.NotificationNameModified.Remove( m_NotificationAssignedObjectChanged );
                m_AssignedObject.NotificationObjectDeleted.Remove( m_NotificationAssignedObjectChanged );
                // Cleared so a second call does nothing and the handler is never removed twice.
                m_AssignedObject = null;
            }
        }


        /// <summary>
        /// This method is called, if the event of the assigned object changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void assignedObjectChanged_Notification(object sender, NotificationEventArgs e)
        {
            if (m_isAssignableToFeeder)
            {
                base.assignedObjectChanged_Notification( sender, e );
                return;
            }

            if (e.Type == NotificationType.ModifyName)
            {
                AttributeTable attrTable = new AttributeTable( Data );
                if (m_AssignedObject != null)
                {
                    attrTable.SetValue( "substation", ValueAttributeText, m_AssignedObject.Name );
                    Notify( NotificationType.ModifyAttributes );
                }
            }

            if (e.Type == NotificationType.BusinessInternalNotification)
            {
                AttributeTable attrTable = new AttributeTable( Data );
                // A single space is the empty choice used in the substation list.
                attrTable.SetValue( "substation", ValueAttributeText, " " );
                attrTable.SetValue( "substationId", ValueAttributeText, "0" );
                RemoveNotificationHandlerFromAssignedStationObject();

                // update Location of devices for expert configuration device selector
                Notify( NotificationType.ModifyAttributes );
            }
        }


        #endregion
    }
}
