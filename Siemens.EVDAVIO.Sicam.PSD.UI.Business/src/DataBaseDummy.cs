using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	#region class DataBaseDummy
	/**
	 * @brief		Class that implements a project Dummy.
	 * @details		The Project Dummy is a object having all the Project that
	 *				have to be handled in one project. The artificial node is
	 *				necessary, to get a common root object and therefore a single
	 *				table in the database level.
	 * @ingroup Core
	 */
	public class DataBaseDummy : ObjectBase
	{
		/// Path inside Application's Resource Database
		/// for PowerSystem Import/Export dialogs
		private const string	m_csResImportPath = "##/Resources/PSD_Import_Export/";
		/// Path inside Application's Resource Database
		/// for the clear project decision dialog
		private const string	m_csResDecisionPath = "##/Resources/Request/DecisionDialogData/ClearProject/";
		
		/// The version of the Import/Export file format
		public const string		m_cstrExportVersion = "1.02";
		
		/// reference to the physical database management system
		private DataBase.IItems m_DataBase = new Siemens.EVDAVIO.Sicam.PSD.DataBase.Items();

		/** @brief		Default constructor.
		 * @param [in]	parent	Should always point to 'null'.
		 * @details		A project Dummy has no real parent. The parent
		 *				pointer don't make sense and therefore should be 'null'.
		 */
		private DataBaseDummy( IObjectBase parent ) : base( parent )
		{ }

		/** @brief		Default constructor.
		 * @param [in]	id	Database Id for this project often '-4'.
		 * @param [in]	parent	Should always point to 'null'.
		 * @details		A project Dummy has no real parent. The parent
		 *				pointer don't make sense and therefore should be 'null'.
		 */
		public DataBaseDummy( long id, IObjectBase parent ) : base( id, parent )
		{
			// Set the type of ourself (otherwise we would have been constructed
			// as general IObjectBase type).
			m_Type = ObjectType.DataBaseDummy;

			// Gets the attributes for the project Dummy.
			UpdateAttributes();
		}

		/** @brief		Method for final Initialization.
		  * @details	Because of the virtual behaviour of some internal
		  *				methods it is important to do some initialization after
		  *				the complete contruction of an derived type. This is
		  *				done by the creator of the object (see also 'Items.CreateObject()').
		  */
		public override void Initialize()
		{
			// The base initialization must complete before assignments are evaluated, since
			// UpdateAssignments may rely on state the base sets up.
			base.Initialize();

			// Check if object is somehow assigned
			UpdateAssignments();
		}

		#region Attribute Settings
		/** @brief		Key of the name attribute.
		 *	@return		Always null, a project Dummy has no name attribute.
		 */
		public override string NameAttributeKey
		{
			get
			{
				// Returning null tells callers there is no name attribute to read or edit for this
				// root node.
				return null;
			}
		}

		/** @brief		Collects all possible child types.
		 *	@return		The array of all allowed child types.
		 */
		public override Type[] PossibleChildTypes
		{
			get
			{
				// UpdateAttributes creates one child of each of these types when it is missing, so
				// this list and that method must stay in step.
				Type[]	retValue = { typeof(PSDConfigurationDummy), 
								   typeof(PSDConfigStationDummy), 
								   typeof(PSDPowerSystemDummy), 
								   typeof(PSDTopologyDummy) };

				// A new array is built on every call, so callers may modify the result without
				// affecting later calls.
				return retValue;
			}
		}


		/** @brief		Gets the import information for this instance.
		  *	@return		This instance's import Information.
		  */
		public override DataExchangeFormatInfo ImportFormatInfo
		{
			// Import and export use the same "PSDESC" format so an exported file can be read back
			// by GetImportFileInfo.
			get{ return new DataExchangeFormatInfo( "PSDESC", false ); }
		}


		/** @brief		Gets the export format (when supported).
		  *	@return		Export information.
		  */
		public override DataExchangeFormatInfo ExportFormatInfo
		{
			get{ return new DataExchangeFormatInfo( "PSDESC", false ); }
		}

		#endregion

		/** @brief		Application type
		  * @details	Gets the type of the outside application, which is
		  *				used for saving or reading data.
		  *	@return		Name of import/export application
		  */
		public string	GetApplicationName()
		{
			// This name is written as the root element by ExportAttributes and compared against
			// the file type on import, so changing it makes older exports unreadable.
			return "OSCOP_P";
		}



		#region Import / Export Handling
		/** @brief		Import Info from import file
		  * @details	Gets an IObject containing all import information for selected
		  *				import file, including the type of the XML file
		  * @param [in]	p_DataExchangeIdentifier	found data exchange entities
		  * @return		Now constructed import information
		  */
		public override DataExchangeFileInfo GetImportFileInfo( DataExchangeIdentifier p_DataExchangeIdentifier )
		{
			DataExchangeFileInfo	retValue = new DataExchangeFileInfo( false, new System.Collections.ArrayList(), 
				new System.Collections.ArrayList(), this, null );

			System.Xml.XmlDocument	pDataExchangeXMLDoc = null;
			string					strFileType         = null;


			// The XML document is only used further when the format check succeeds and the file
			// type matches this application.
			retValue.IsWellBalanced = IsFileFormatOK( p_DataExchangeIdentifier.FileName, out strFileType, out pDataExchangeXMLDoc );

			retValue.SpecialInfo = strFileType;
      
			// A well-formed file written by another application is still rejected here; Elements
			// and the base object then stay at their defaults.
			if( retValue.IsWellBalanced && (GetApplicationName() == ( (string)retValue.SpecialInfo) && pDataExchangeXMLDoc != null ) )
			{
				retValue.DataExchangeBaseObject	= pDataExchangeXMLDoc;
				retValue.Elements				= CollectAllDeviceNames( pDataExchangeXMLDoc );
			}

			return retValue;
		}


		/** @brief		Checks the format of an import file
		  * @param [in]	p_strFileName	file to be read
		  * @param [out]	p_strFileType	name of the file's root element, null when not well formed
		  * @param [out]	p_XMLDoc		the loaded document, null when not well formed
		  * @return		true when the file is a well formed XML document
		  */
		protected bool IsFileFormatOK( string p_strFileName, out string p_strFileType, out System.Xml.XmlDocument p_XMLDoc )
		{
			p_strFileType	= null;
			p_XMLDoc		= new System.Xml.XmlDocument();
			try
			{
				p_XMLDoc.Load( p_strFileName );
			}
			catch( System.Xml.XmlException )
			{
				p_XMLDoc = null;
				return false;
			}

			p_strFileType = p_XMLDoc.DocumentElement.Name;
			return true;
		}

		#endregion


		#region Special Implementation for the Dummy object
		/** @brief		Deletes the system and all it's children.
		 *	@param [in]	removeFromParentList if set to <c>true</c>, this object
		 *				will be removed from the list of parent's child
		 *				objects (optional).
		 *	@param [in]	removeDataBaseEntry if set to <c>true</c>, will this
		 *				object tried to be deleted from the database (optional).
		 *	@remarks	Overrides 'IItem.Delete' and forwards to the base implementation.
		 */
		public override void Delete( bool removeFromParentList, bool removeDataBaseEntry )
		{   
			// This override adds nothing to the base deletion and exists only to mark the override
			// point.
			base.Delete( removeFromParentList, removeDataBaseEntry );
		}


		/** @brief		Saves the attributes to the database.
		  * @remarks	A project Dummy don't have any attributes to save. Anyway
		  *				the existence of this function is needed, because the
		  *				basic implementation is pure virtual.
		  */
		public override void SaveAttributesToDatabase()
		{
			// Don't have anything to do.
		} 


		/** @brief		Validates the attributes to the database.
		  * @param [in]	data				Attribute table
		  * @remarks	A project Dummy don't have any attributes to save.
		  *				Also: the object has no responsibilities for attribute keys
		  */
		public override	void ValidateAttributes( AttributeTable data )
		{}


		/** @brief		Gets the attributes from the database.
		  */
		public override void UpdateAttributes()
		{
			// All child lookups and any creation of missing children happen inside one read
			// transaction; the finally block ends it even when an update throws.
			m_DataBase.StartReadTransaction();
			try
			{
				// Update the base attributes.
				base.UpdateAttributes();

				// Create the corresponding data table object.
				m_Data.Tables.Add( new System.Data.DataTable( AttributeTableName ));

				// Update child configuration station dummy first, this dummy
				// should contain only 1 object
				bool	bFound = false;
				// Only the first configuration station child is updated, because a single instance
				// is expected.
				foreach( IObjectBase childObject in Children )
				{
					if( childObject.Type == ObjectType.PSDConfigStationDummy )
					{
						bFound = true;
						childObject.UpdateAttributes();
						break;
					}
				}
				// PSDConfigurationStationDummy must exist
				if( !bFound )
				{
					// The constructor registers the new child with this parent, so the instance
					// does not need to be kept here.
					new PSDConfigStationDummy( -1L, this );
				}

				// The same find-or-create step is repeated for each required section, so all four
				// children exist once this method returns.
				bFound = false;
				foreach( IObjectBase childObject in Children )
				{
					if (childObject.Type == ObjectType.PSDConfigurationDummy)
					{
						bFound = true;
						childObject.UpdateAttributes();
						break;
					}
				}
				// PSDConfigurationDummy must exist
				if (!bFound)
				{
					new PSDConfigurationDummy(-1L, this);
				}

				bFound = false;
				foreach( IObjectBase childObject in Children )
				{
					if (childObject.Type == ObjectType.PSDPowerSystemDummy)
					{
						bFound = true;
						childObject.UpdateAttributes();
						break;
					}
				}
				// PSDPowerSystemDummy must exist
				if (!bFound)
				{
					new PSDPowerSystemDummy(-1L, this);
				}

				bFound = false;
				foreach( IObjectBase childObject in Children )
				{
					if (childObject.Type == ObjectType.PSDTopologyDummy)
					{
						bFound = true;
						childObject.UpdateAttributes();
						break;
					}
				}
				// PSDTopologyDummy must exist
				if (!bFound)
				{
					new PSDTopologyDummy(-1L, this);
				}
			}
			finally
			{
				// Observers are notified only after the transaction has ended, so they never see
				// data that is half read.
				m_DataBase.EndReadTransaction();
			}

			// Notify the observers.
			Notify( NotificationType.ModifyAttributes );
		}      

		#endregion

		/** @brief		Export from instance
		  * @details	Do a data export in all dependant sub / sub - sub;... branches
		  *				and forward project object to Export Method of object data model
		  * @param [in]	p_DataExchangeIdentifier	found data exchange entities, we update our part in p_DataExchangeIdentifier
		  */
		public override void ExportInstance( DataExchangeIdentifier p_DataExchangeIdentifier )
		{
			// create instance of xml document and write header data
			System.Xml.XmlDocument	pXMLDoc = new System.Xml.XmlDocument();
			// The declaration, the version comments and the root element must exist before any
			// child is appended to DocumentElement.
			ExportAttributes(pXMLDoc);

			System.Xml.XmlElement	pXSDTypes = null;

			// Loop over all children of PSD element dummy and ask to export Runs
			System.Xml.XmlElement	pXMLChildNod = pXMLDoc.DocumentElement;
			// Each child is cast to PSDGroupBase here, so any child of another type causes an
			// InvalidCastException.
			foreach( PSDGroupBase pPowerSysGrp in this.Children )
			{
				// The start and end reports are paired by the finally block, so the progress
				// display stays balanced if an export throws.
				Report( true, ReportType.AddBegin, ResourceManager.Format( m_csResImportPath + "ExportRuns", pPowerSysGrp.Name ) );
				try
				{
					pXSDTypes = pPowerSysGrp.ExportHierarchy( pXMLDoc );
				}
				finally
				{
					Report( true, ReportType.AddEndStopAnimation, ResourceManager.Format( m_csResImportPath + "ExportStops", pPowerSysGrp.Name ) );
				}

				// If ExportHierarchy throws, the exception escapes this loop and no document is
				// handed back to the caller.
				pXMLChildNod.AppendChild( pXSDTypes );
			}

			p_DataExchangeIdentifier.DataExchangeDataObject = pXMLDoc;  
		}


		/** @brief		Import into instance
		  * @details	Forward update/create signal into all sub branches
		  * @param [in]	p_bUpdate					Sets creation or update mode for import
		  * @param [in]	p_DataExchangeIdentifier	found data exchange entities
		  */
		public override void ImportInstance(bool p_bUpdate, DataExchangeIdentifier p_DataExchangeIdentifier)
		{
			// -4 is the database id of the project root; the section groups are looked up through
			// it.
			PSDGroupBase	pNetworkGrp = Manager.FindObject( -4L,PSDGroupBase.GetObjectType( "PSDPowerSystemDummy" ) ) as PSDGroupBase;
			PSDGroupBase	pTopologyGrp = Manager.FindObject( -4L,PSDGroupBase.GetObjectType( "PSDTopologyDummy" ) ) as PSDGroupBase;
			// The user is only asked when the network or topology section already holds data; an
			// empty project is overwritten without asking.
			if( (pNetworkGrp != null && pNetworkGrp.Children.Count > 0) ||
				(pTopologyGrp != null && pTopologyGrp.Children.Count > 0) )
			{
				// Ask user whether existing children should be deleted or stay
				if( !AskUserForProjectRemoving() )
				{
					// If the user declines, nothing is deleted and the import is abandoned.
					return;
				}

			}

			// update or create information
			m_DataBase.StartWriteTransaction();
			try
			{
				// Make sure that the objects get deleted properly
				RemoveChildren( "PSDTopologyDummy", true );
				// The topology is deleted before the power system, which is the reverse of the
				// import order.
				RemoveChildren( "PSDPowerSystemDummy", true );
			}
			finally
			{
				m_DataBase.EndWriteTransaction();
			}

			System.Xml.XmlDocument	pXMLDoc = p_DataExchangeIdentifier.DataExchangeBaseObject as System.Xml.XmlDocument;

			// At this point existing data has already been removed, even when no document is
			// present.
			if( pXMLDoc == null )
			{
				return;		// cancel and return to last level
			}

			// Import runs, stations and feeders from XML file
			m_DataBase.StartWriteTransaction();
			try
			{
                // the order of the object types to import (e.g. for network plausibility attributes must already be read)
				string[] sObjects = {"PSDConfigurationDummy", "PSDPowerSystemDummy", "PSDTopologyDummy" };
				System.Xml.XmlElement	pXMLNode = pXMLDoc.DocumentElement;
				// The devices of the file's substations are re-assigned with the others: their
				// configuration stations went with the topology, which put them under the
				// configuration dummy.
				foreach( System.Xml.XmlNode pXMLDevice in pXMLNode.SelectNodes( "PSDConfigStationDummy/PSDConfigStation/PSDGroupDevice" ) )
				{
					pXMLNode.SelectSingleNode( "PSDConfigurationDummy" ).AppendChild( pXMLDevice );
				}

				PSDGroupBase	pGroupBase = null;
				for( int i=0; i < sObjects.Length; i++ )
				{
					System.Xml.XmlNode	pXMLChildNode = pXMLNode.SelectSingleNode(sObjects[i]);
					// A missing section group is reported as a warning and skipped, and the import
					// of the other sections continues.
					pGroupBase = Manager.FindObject(-4L,PSDGroupBase.GetObjectType( sObjects[ i ] )) as PSDGroupBase;
					if( pGroupBase == null )
					{
						Report( false, ReportType.Warning, ResourceManager.Format(m_csResImportPath + "DummyNotFound", sObjects[i]) );
					}
					else
					{
						Report( true, ReportType.AddBegin, ResourceManager.Format( m_csResImportPath + "ImportRuns", pGroupBase.Name ) );
						try
						{
							// The static flag tells the group classes that an import is running;
							// the finally block resets it even when an import throws.
							PSDGroupBase.g_bImportRuns	= true;
							// When the file has no element for this section, a null element is
							// passed on.
							pGroupBase.ImportHierarchy( p_bUpdate, pXMLChildNode as System.Xml.XmlElement );
						}
						finally
						{
							PSDGroupBase.g_bImportRuns	= false;
							Report( true, ReportType.AddEndStopAnimation, ResourceManager.Format( m_csResImportPath + "ImportStops", pGroupBase.Name ) );
						}
					}
				}
				
				// References collected while reading the sections are resolved inside the same
				// write transaction as the import.
				CreateAssignments();
			}
			finally
			{
				m_DataBase.EndWriteTransaction();
			}

			// These are in-memory removals only (the second argument is false), so the hierarchy
			// can be rebuilt from the database by UpdateAttributes.
			RemoveChildren( "PSDTopologyDummy", false );
			RemoveChildren( "PSDPowerSystemDummy", false );
			RemoveChildren( "PSDConfigurationDummy", false );

			// discard queued notifications
			Manager.NotifyQueue.Clear();

			// update base attributes to get hierarchy; the sections keep the names the layer above
			// gave them (their attributes are made anew, without a name)
			System.Collections.Hashtable	htNames = new System.Collections.Hashtable();
			foreach( IObjectBase childObject in Children )
			{
				htNames[childObject] = childObject.Name;
			}
			UpdateAttributes();
			foreach( IObjectBase childObject in Children )
			{
				childObject.Name = htNames[childObject] as string;
			}
			// Queued notifications raised during the import are cleared above so observers are not
			// flooded with stale events.
			UpdateAssignments();
		}

		/** @brief		Ask to delete existing PSD objects
		  * @return		Answer from user
		  */
		protected bool AskUserForProjectRemoving()
		{
			bool	bRetVal = false;

			// Show according dialog
			RequestObject.DecisionDialogData	decisionDialog	= new RequestObject.DecisionDialogData();
			decisionDialog.Caption				= m_csResDecisionPath + "Caption";
			decisionDialog.Message				= m_csResDecisionPath + "Message";
			decisionDialog.Help					= m_csResDecisionPath + "Message";
			decisionDialog.Buttons				= RequestObject.DecisionDialogData.ButtonType.Yes_No;
			decisionDialog.Result				= RequestObject.DecisionDialogData.ResultType.Undecided;

			RequestObject	req = new RequestObject( RequestObject.RequestType.RequestDecision );
			req.Context						= this;
			req.Data						= decisionDialog;

			Manager.Singleton.DoRequest( req );
			// Throws if no handler took the request or if the handler replaced the dialog data
			// object.
			if( req.Status == RequestObject.RequestStatus.InProcess ||
				!object.ReferenceEquals( req.Data, decisionDialog ))
			{
				throw new InfoException( "Error in Request Handling: " + req.ToString() );
			}

			// Check if there was a forced termination
			if( req.Status == RequestObject.RequestStatus.Error)
			{
				if( req.Exception != null)
				{
					// An error status passes on the handler's exception, or a generic
					// InfoException when the handler gave none.
					throw req.Exception;
				}
				else
				{
					throw new InfoException( "Unknown Error in 'RequestDecision'" );
				}
			}

			// Check if question could be dessolved
			if( (req.Status == RequestObject.RequestStatus.Ok) &&
				(decisionDialog.Result == RequestObject.DecisionDialogData.ResultType.Undecided) )
			{
				// An undecided result returns false without reporting anything to the user.
				return bRetVal;
			}

			// Notify user about decision
			string	sMsg = null;
			if( (req.Status == RequestObject.RequestStatus.Ok) &&
				(decisionDialog.Result == RequestObject.DecisionDialogData.ResultType.Yes ) )
			{
				// Only an explicit Yes with status Done allows the deletion; any other outcome
				// counts as No.
				bRetVal = true;
				sMsg = m_csResDecisionPath + "Result_Yes";
			}
			else
			{
				sMsg = m_csResDecisionPath + "Result_No";
			}

			Report( true,ReportType.Info, sMsg );
			Report( true,ReportType.ShowPage, string.Empty );

			return bRetVal;
		}

		/** @brief		Removes all children from objtype defined via string
		  * @param [in]	p_strClassName			child to be removed
		  * @param [in]	removeDataBaseEntry		do we need to remove from database as well
		  */
		protected void RemoveChildren( string p_strClassName, bool removeDataBaseEntry )
		{
			PSDGroupBase	pParent = Manager.FindObject( -4L,PSDGroupBase.GetObjectType( p_strClassName ) ) as PSDGroupBase;
			if( null == pParent )
			{
				return;
			}

			// The children are copied first because Delete removes each child from the parent's
			// list, which would break an enumeration of that list.
			System.Collections.ArrayList	lstChildren = new System.Collections.ArrayList();
			foreach( PSDGroupBase childObject in pParent.Children )
			{
				lstChildren.Add( childObject );
			}

			foreach( PSDGroupBase child in lstChildren )
			{
				child.Delete( true, removeDataBaseEntry );
			}
		}

		/** @brief		Issues a report to the user.
		  * @param[in]	p_bSuppressAssert	Assert suppression flag
		  * @param[in]	p_Type				Type of the report
		  * @param[in]	p_strMsg			Message which should be reported.
		  * @remarks	Forwards the message to the reporter.
		  *				For convinience purposes only
		  */
		protected void Report( bool p_bSuppressAssert, ReportType p_Type, string p_strMsg )
		{
			// p_bSuppressAssert is accepted but not forwarded to the reporter.
			Reporter.Singleton.Report( this, p_Type, p_strMsg );
		}

		/** @brief		Defines the context, a particular feeder is used within the hierarchy 
		  * @param [in]	p_objFeeder		particular feeder to be examined
		  * @param [in]	p_strErrorTextBase	base of the resource path to be used for reporting
		  * @param [in]	p_htPartnerNos	references of corresponding PSD Groups via partner numbers
		  * @param [in]	p_htPartnerObjs	references of potential targets determined via partner numbers
		  */
		protected void DefineMissedAssignmentContext( PSDGroupBase p_objFeeder, string p_strErrorTextBase, System.Collections.Hashtable p_htPartnerNos, System.Collections.Hashtable p_htPartnerObjs )
		{
			string	targetsErrorText = null;
			string	feederPartnerNo = p_htPartnerNos[p_objFeeder] as string;

			if( feederPartnerNo != null )
			{
				// A partner number is defined
				if( feederPartnerNo != "0" )
				{
					// The partner number is properly used
					PSDGroupBase	partner = p_htPartnerObjs[feederPartnerNo] as PSDGroupBase;
					if( partner != null )
					{
						// partner's PSD Group found
						targetsErrorText = m_csResImportPath + ResourceManager.Format( p_strErrorTextBase + "1", partner.Name );
					}
					else
					{
						// Unknown partner number.
						targetsErrorText = m_csResImportPath + ResourceManager.Format( p_strErrorTextBase + "2", feederPartnerNo );
					}
				}
				else
				{
					// The partner number is '0'
					targetsErrorText = m_csResImportPath + ResourceManager.Format( p_strErrorTextBase + "3" );
				}
			}

			// A feeder with no partner number at all is not reported.
			if( targetsErrorText != null )
			{
				Report( true,ReportType.Info, targetsErrorText );
			}
		}

		/** @brief		Creates the assignments collected during import
		  * @details	The collections of references are at hand during import
		  *				This is the best moment to do so
		  */
		protected void CreateAssignments()
		{
			string	text		= null;
			string[]	strIds	= null;

            // Lines are resolved first, using their stored left and right feeder ids; an empty id
            // means that side has no feeder.
            if (PSDGroupLine.g_htReferencedLines.Count > 0)
            {
                text = m_csResImportPath + ResourceManager.Format(
                    "RestoreLineAssignments", PSDGroupLine.g_htReferencedLines.Count);
                Report(false, ReportType.Info, text);

                foreach (PSDGroupLine line in PSDGroupLine.g_htReferencedLines.Values)
                {
                    if (line.m_strLeftFeederId != string.Empty)
                    {
                        line.CreateAssignment(PSDTopologyFeeder.g_htAllFeeders[line.m_strLeftFeederId] as PSDGroupBase,
                            line.m_strLeftFeederId,"leftFeeder" );
                    }
                    if (line.m_strRightFeederId != string.Empty)
                    {
                        line.CreateAssignment(PSDTopologyFeeder.g_htAllFeeders[line.m_strRightFeederId] as PSDGroupBase,
                            line.m_strRightFeederId, "rightFeeder");
                    }

                    line.SaveAttributesToDatabase();
                }
            }
            // This table is cleared even when it was empty, and again with all the other tables at
            // the end of this method.
            PSDGroupLine.g_htReferencedLines.Clear();

			// Channels are handled before devices
			if( PSDGroupChannel.g_htReferencedChannels.Count > 0 )
			{
				text = m_csResImportPath + ResourceManager.Format( "RestoreChannelAssignments", PSDGroupChannel.g_htReferencedChannels.Count );
				Report( false, ReportType.Info, text );
				foreach( PSDGroupChannel key in PSDGroupChannel.g_htReferencedChannels.Keys )
				{
					// The value is a '/'-separated id path and index 2 holds the feeder id, for
					// example "5/7/12" gives feeder "12".
					strIds	= (PSDGroupChannel.g_htReferencedChannels[key] as string).Split( '/' );
					// The round trip through Int64 normalizes the id text, so "012" looks up "12";
					// non-numeric text throws a FormatException.
					Int64	lFeederId = System.Convert.ToInt64( strIds[2] );
					key.CreateAssignment( PSDTopologyFeeder.g_htAllFeeders[lFeederId.ToString()] as PSDGroupBase, strIds[2],"element" );
					key.SaveAttributesToDatabase();
				}
				// A DAU takes its element and substation from its channels (as their save above
				// told it); it is stored with them.
				foreach( PSDGroupChannel key in PSDGroupChannel.g_htReferencedChannels.Keys )
				{
					if( key.Parent.Type == ObjectType.PSDGroupDau )
					{
						key.Parent.SaveAttributesToDatabase();
					}
				}
				
				PSDGroupChannel.g_htReferencedChannels.Clear();
			}

			if( PSDGroupDevice.g_htReferencedDevices.Count > 0 )
			{
				text = m_csResImportPath + ResourceManager.Format( "RestoreDeviceAssignments", PSDGroupDevice.g_htReferencedDevices.Count );
				Report( false, ReportType.Info, text );
				foreach( PSDGroupDevice key in PSDGroupDevice.g_htReferencedDevices.Keys )
				{
					bool	bSuccess = false;
					strIds	= (PSDGroupDevice.g_htReferencedDevices[key] as string).Split( '/' );
					// A feeder id of "0" or "-1" means the device hangs directly under a station,
					// so the station id at index 0 is used instead.
					if( (strIds[2] == null) || (strIds[2] == "0") || (strIds[2] == "-1" ))
					{
						bSuccess = key.CreateAssignment( PSDGroupStation.g_htAllStations[strIds[0]] as PSDGroupBase, strIds[0],"substation" );
					}
					else
					{
						bSuccess = key.CreateAssignment( PSDTopologyFeeder.g_htAllFeeders[strIds[2]] as PSDGroupBase, strIds[2],"element" );
					}
					// The device is only saved when the assignment succeeded, unlike lines and
					// channels, which are always saved.
					if( bSuccess )
					{
						key.SaveAttributesToDatabase();
					}
				}
				
				PSDGroupDevice.g_htReferencedDevices.Clear();
			}

			// Any feeder references still left in these tables were not resolved, so every feeder
			// is listed with its context.
			if( PSDTopologyFeeder.g_htAllFeeders.Count > 0 )
			{
				if( (PSDTopologyFeeder.g_htDeviceRefs.Count > 0)      ||
					(PSDTopologyFeeder.g_htVMeasurementRefs.Count > 0)||
					(PSDTopologyFeeder.g_htCMeasurementRefs.Count>0))
				{
					// report assignments between Feeders and Devices / Measurements that 
					// couldn't be resolved.
					foreach( System.Collections.DictionaryEntry keyval in PSDTopologyFeeder.g_htAllFeeders )
					{
						// The feeders are reported for every entry in the table, not only for
						// those with an open reference.
						PSDGroupBase	objFeeder = keyval.Value as PSDGroupBase;

						// Inform about the feeder
						text = m_csResImportPath + ResourceManager.Format( "NotProcessedFeederAssignments", objFeeder.Name );
						Report(true, ReportType.AddBegin, text );
                        try
                        {
                            DefineMissedAssignmentContext(objFeeder, "DeviceAssignment",
                                PSDTopologyFeeder.g_htDeviceRefs,
                                PSDGroupDevice.g_htAllDevices);
                            DefineMissedAssignmentContext(objFeeder, "VMeasurementAssignment",
                                PSDTopologyFeeder.g_htVMeasurementRefs,
                                PSDGroupChannel.g_htMeasurements);
                            DefineMissedAssignmentContext(objFeeder, "CMeasurementAssignment",
                                PSDTopologyFeeder.g_htCMeasurementRefs,
                                PSDGroupChannel.g_htMeasurements);
                        }
                        finally
                        {
                            Report(true, ReportType.AddEndStopAnimation, "");
                        }
                    }
				}
			}
			// The PowerSystem is not imported, so the connections between the feeders/lines and network are missing!
			if( PSDTopologyBusBar.g_htBusBar.Count > 0 )
			{
				text = m_csResImportPath + ResourceManager.Format( "NotProcessedNetworkAssignments", PSDTopologyBusBar.g_htBusBar.Count );
				Report(true, ReportType.AddBegin, text );
                try
                {
                    // report assignments between BusBars and Networks that 
                    // couldn't be resolved. 
                    foreach (System.Collections.DictionaryEntry keyval in PSDTopologyBusBar.g_htBusBar)
                    {
                        PSDGroupBase objBusBar = keyval.Value as PSDGroupBase;
                        string networkID = PSDTopologyBusBar.g_htNetworkRefs[objBusBar] as string;
                        // A missing network id or "0" means no network was assigned, which is
                        // reported with the "3" message.
                        if ((null != networkID) && (networkID != "0"))
                        {
                            PSDGroupBase objNetwork = PSDGroupNetwork.g_htNetwork[networkID] as PSDGroupBase;
                            if (null != objNetwork)
                            {
                                text = m_csResImportPath + ResourceManager.Format("BusbarAssignment1", objBusBar.Name, objNetwork.Name);
                            }
                            else
                            {
                                text = m_csResImportPath + ResourceManager.Format("BusbarAssignment2", objBusBar.Name, networkID);
                            }
                        }
                        else
                        {
                            text = m_csResImportPath + ResourceManager.Format("BusbarAssignment3", objBusBar.Name);
                        }
                        Report(true, ReportType.Info, text);
                    }
                }
                finally
                {
                    Report(true, ReportType.AddEndStopAnimation, "");
                }
            }
			// clear all dictionaries!
			PSDGroupStation.g_htAllStations.Clear();
			PSDGroupDevice.g_htDoubleNames.Clear();
			PSDGroupDevice.g_htAllDevices.Clear();
			PSDGroupChannel.g_htMeasurements.Clear();
			PSDTopologyFeeder.g_htAllFeeders.Clear();
			PSDTopologyFeeder.g_htVMeasurementRefs.Clear();
			PSDTopologyFeeder.g_htCMeasurementRefs.Clear();
			PSDTopologyFeeder.g_htReferencedFeeders.Clear();
			PSDTopologyFeeder.g_htDeviceRefs.Clear();
			PSDGroupLine.g_htReferencedLines.Clear();
			PSDGroupNetwork.g_htNetwork.Clear();
			PSDTopologyBusBar.g_htBusBar.Clear();
			PSDTopologyBusBar.g_htNetworkRefs.Clear();
		}

		/** @brief		Collects all available station objects
		  * @param [in]	p_xmlDoc	Document, in which to look after groups
		  * @return		storage of all station names
		  */
		protected virtual System.Collections.ArrayList CollectAllDeviceNames( System.Xml.XmlDocument p_xmlDoc )
		{
			System.Collections.ArrayList	alNames	= new System.Collections.ArrayList();

			// Only station elements directly under the topology section are collected; a station
			// without a Name attribute causes a NullReferenceException.
			System.Xml.XmlNodeList	listOfAllStations	= p_xmlDoc.DocumentElement.SelectNodes( "PSDTopologyDummy/PSDGroupStation" );        
			for( int i = 0; i < listOfAllStations.Count; ++i )
			{
				alNames.Add( listOfAllStations[i].Attributes[ "Name" ].Value );
			}

			return alNames;
		}

		/** @brief		Exports the header xml element to import/export file.
		  * @param [in]	p_xmlDoc	Document to configuration file
		  */
		protected void ExportAttributes( System.Xml.XmlDocument p_xmlDoc )
		{
			System.Xml.XmlNode		childNode = p_xmlDoc.CreateXmlDeclaration( "1.0", "UTF-8", "yes" );
			p_xmlDoc.AppendChild( childNode );
			// The assembly version is written as a comment so the file records which build
			// produced it, separate from the file format version.
			string	strVersion	= System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			childNode = p_xmlDoc.CreateComment( "ProductVersion: " + strVersion );
			p_xmlDoc.AppendChild( childNode );
			childNode = p_xmlDoc.CreateComment( "ExportVersion: " + m_cstrExportVersion );
			p_xmlDoc.AppendChild( childNode );

			System.Xml.XmlElement	pElemInfo = p_xmlDoc.CreateElement( GetApplicationName() );
			p_xmlDoc.AppendChild( pElemInfo );
			// the only information we have is the export date
			System.Xml.XmlAttribute	attrib = p_xmlDoc.CreateAttribute( "ExportTime" );
			// The time is written in UTC with the fixed en-US culture, so the text does not depend
			// on the user's regional settings.
			attrib.Value = System.DateTime.UtcNow.ToString(
				new System.Globalization.CultureInfo( "en-US", false ) );
			pElemInfo.Attributes.Append( attrib );
		}


	}
	#endregion

    #region struct CopyMoveIdentifier

    /** @brief		Contains information about a original and a temporary
      *             object.
      * @remarks	Normally it doesn't make sense to handover temporary objects
      *             across method boundaries. The underlying ObjectData table is
      *             created and destroyed within one method. The only exception
      *             form this rule are dragged (IObjectBase)objects due to the
      *             passing form one application to another application. This
      *             struct is intented for such a case.
      */
    public struct CopyMoveIdentifier
    {
		/** @brief		Original object. */
		public IObjectBase	OriginalObject;      
		/** @brief		Temporary object. */
		public IObjectBase	TemporaryObject;     
		/** @brief		TemporaryObject Move flag to move the object. */
		public bool			Move;                

		/** @brief		Standard constructor.
		  * @param[in]	originalObject		link to the original object
		  * @param[in]	temporaryObject		link to the temporary object
		  * @param[in]	move		        copy or move flag
		  */
	  	public CopyMoveIdentifier(IObjectBase originalObject, IObjectBase temporaryObject, bool move)
        {
            // A struct constructor must assign every field before it returns.
            OriginalObject = originalObject;
            TemporaryObject = temporaryObject;
            Move = move;
        }
    }

    #endregion
}
