using System;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/// <summary>
	/// Interface that provides a set of properties that describe an object of the internal software data model.   
	/// </summary>
	/// <remarks>All classes, that represent an internal object of the software data model,
	/// must implement this interface.</remarks>
	public interface IObjectBase
	{
		#region public methods

		/// <summary>
		/// Activates the object with all its properties and behaviours.
		/// </summary>
		/// <remarks>The initialize method is only called by the parent object, if it determined that this was 
		/// necessary.    
		/// Before the initialize method is called, no operations or events will be connected
		/// to the notification objects.</remarks>
		void Initialize();

		/// <summary>
		/// Gets the collection of objects (siblings), which are children of the same father object.
		/// The given child object is also returned by this method.
		/// </summary>
		/// <param name="childObject">Child object, from which the siblings are requested.</param>
		/// <returns>Collection of objects (siblings).</returns>
		ObjectBaseCollection GetSiblings(IObjectBase childObject);

		/// <summary>
		/// Searches for the requested object type in the internal tree structure.  
		/// </summary>
		/// <param name="type">Object type, that has to be found. For more details about object types,
		/// see <see cref="ObjectType"/></param>
		/// <returns>Collection of objects.</returns>
		ObjectBaseCollection FindChildren(ObjectType type); 

		/// <summary>
		/// Creates a new Child object instance.
		/// </summary>
		/// <returns>New Child object instance.</returns>
		IObjectBase CreateNewChild();

		/// <summary>
		/// Stores the modified attributes of the selected object in the database.
		/// </summary>
		void SaveAttributesToDatabase();

		/// <summary>
		/// Deletes the selected object instance and all its child instances.
		/// </summary>
		/// <param name="removeFromParentList"> If true then the object should be removed from the
		/// parent list. </param>
		/// <param name="removeDataBaseEntry"> If true then remove db entry. </param>
		void Delete(bool removeFromParentList, bool removeDataBaseEntry);

		/// <summary>
		/// Validates the attribute value within the scope of a given valid of an available values list. 
		/// </summary>
		/// <param name="data">Value table object. The current value, value flags (defining the input validation mode)
		/// and the available value list.</param>
		void ValidateAttributes(AttributeTable data);

		/// <summary>
		/// Searches for the requested object from type <see cref="ObjectType"/>, that is either the father or the
		/// grandfather etc. of the actual object instance.      
		/// </summary>
		/// <param name="type">Object type, that has to be found.</param>
		/// <returns>Returns the father or grandfather etc. object of the actual object instance.
		/// The deeper hierarchy level, the higher the generation is.</returns>
		IObjectBase FindParent(ObjectType type);
		
		/// <summary>
		/// This method is called after saving an attribute of a device or source object, in order to do some special actions that are necessary to ensure the integrite
		/// of the object
		/// </summary>
		void UpdateAttributes();

		/// <summary>
		/// This method is called after assigning value types or signal shifts in the IED parameter engineering document, in order to do some special actions that are
		/// necessary to ensure the integrite of the object
		/// </summary>
		void UpdateAssignments();

		/// <summary>
		/// Searches for a the file name of given dataExchangeIdentifier
		/// </summary>
		/// <param name="dataExchangeIdentifier">dataExchangeIdentifier describing the import file.</param> 
		/// <returns>The requested file name.</returns>    
		DataExchangeFileInfo GetImportFileInfo(DataExchangeIdentifier dataExchangeIdentifier);

		/// <summary>
		/// Imports all child instances for the selected object.
		/// </summary>
        /// <param name="p_bUpdate">If set to false, the old children are deleted and new children are imported, otherwise the children are updated.</param>
		void ImportInstance(bool p_bUpdate, DataExchangeIdentifier p_DataExchangeIdentifier);

		/// <summary>
		/// Exports all child instances for the selected object.  
		/// </summary>
		void ExportInstance(DataExchangeIdentifier p_DataExchangeIdentifier);
		
		/// <summary>
		/// Copies a instance of the database including all its childrens to the destination parent.
		/// </summary>
		/// <param name="destinationParent">Destination parent where the instance is copied to.</param>
		/// <returns>The copied instance.</returns>
		/// <remarks>The child objects get new instance IDs from the database.</remarks>
		IObjectBase Copy(IObjectBase destinationParent);

		/// <summary>
		/// Moves a instance of the database including all its childrens to the destination parent.
		/// </summary>
		/// <param name="destinationParent">Destination parent where the instance is moved to.</param>
		void Move(IObjectBase destinationParent);


		/// <summary>
		/// Updates the topology information of this object    
		/// </summary>
		/// <remarks>
		/// <para>
		/// All special actions according the topology behaviour are done within this method.
		/// Some objects notify their children or parents after some actions that something may have changed,
		/// that affects the topology informations. For example the importing of a file of signal list, may
		/// cause updates within the topology of some object.
		/// </para>        
		/// </remarks>
		void UpdateTopology();

		/// <summary>
		/// Notifies the registered operations with the actual information.    
		/// </summary>
		/// <param name="notifyType">Indicates what kind of notification should be sent.
		/// Please see <see cref="NotificationType"/> for details on the different notification types.</param>
		void Notify(NotificationType notifyType); 

		/// <summary>
		/// Notifies the registered operations with the given event arguments.    
		/// </summary>
		/// <param name="eventArgs">Event arguments of the notification.</param>
		void Notify(NotificationEventArgs eventArgs);

        #endregion

		#region public properties

		/// <summary>
		/// Gets / sets the unique database id of the object
		/// </summary>
		long Id
		{
			// Settable so that a copy or an import can take a new database id. Other objects that
			// still hold the old value no longer match this object.
			get;
			set;
		}

		/// <summary>
		/// Gets the AdminState id of the object (see TA_STATE table in ValueContainerDB)
		/// </summary>
		int AdminStateId
		{
			// The four state ids refer to rows of a state table in the value container database.
			// They are read-only here, so any state change has to go through the implementation.
			get;
		}

		/// <summary>
		/// Gets the OperState id of the object (see TA_STATE table in ValueContainerDB)
		/// </summary>
		int OperStateId
		{
			get;
		}

		/// <summary>
		/// Gets the blocked AdminState id of the object (see TA_STATE table in ValueContainerDB)
		/// </summary>
		int BlockAdminStateId
		{
			get;
		}		

		/// <summary>
		/// Gets the blocked OperState id of the object (see TA_STATE table in ValueContainerDB)
		/// </summary>
		int BlockOperStateId
		{
			get;
		}	

		/// <summary>
		/// Gets the name of the name attribute
		/// </summary>
		string NameAttributeKey
		{
			// Names the attribute that holds Name, so code that reads or writes the name in
			// attribute tables can find that column.
			get;
		}

		/// <summary>
		/// Gets / sets Name of the object.    
		/// </summary>
		/// <remarks>
		/// The naming of objects is hierarchical,
		/// whereas top level object names have to be unique and sub level objects 
		/// have to be unique within the next higher level of object. For more details
		/// please see <see cref="ObjectType"/></remarks>
		string Name
		{
			// Has to be unique among the siblings under the same parent, and top-level names have
			// to be unique overall. Renaming is expected to raise NotificationNameModified.
			get;set;
		}       

		/// <summary>
		/// Gets type of the object.        
		/// </summary>
		/// <remarks>
		/// <para>
		/// Every object has a defined type, which is defined by <see cref="ObjectType"/>.
		/// </para>
		/// <para>
		/// The object types are in tree structure sorted. The very top element object type is
		/// DataStructure and the lowest elements are Value objects. Please see
		/// the software data model for more details.
		/// </para>
		/// </remarks>
		ObjectType Type
		{
			// Fixes where the object may sit in the tree, from DataStructure at the top down to
			// Value objects. FindParent and FindChildren search by this value.
			get;     
		}

		/// <summary>
		/// Gets / sets the parent of this object.    
		/// </summary>
		IObjectBase Parent
		{
			get;
            // Settable so that Move can re-link the object. The new parent's Children collection
            // has to be kept consistent with it.
            set;
		}

		/// <summary>
		/// Gets a collection of objects, that are child objects of the reference object.    
		/// </summary>
		/// <remarks>
		/// The type of the child object must be set as an attribute <see cref="ObjectBaseCollection"/>) to the child
		/// objects collection. For more details please see <see cref="ObjectType"/></remarks>
		ObjectBaseCollection Children
		{
			get;
		}

		/// <summary>
		/// Gets a collection of objects, that are related to this object.    
		/// </summary>
		/// <remarks>
		/// The class type of the related object must be set as an attribute (<see cref="ObjectBaseCollection"/>) to 
		/// the related objects
		/// collection. For more details please see <see cref="ObjectType"/></remarks>
		ObjectBaseCollection RelatedObjects
		{
			get;
		}

        /// <summary>
        /// Gets or sets the object data of the actual node as datatable.
        /// </summary>
        /// <remarks>If a data view is selected, values for this view are returned.</remarks>
        DataTable Data
        {
            // When a data view is selected, the table holds the values for that view only, so a
            // table read under one view should not be written back under another.
            get;set;
        }

		/// <summary>
		/// Gets the list of possible operations for the object (e.g. editing of data table or add).
		/// Return value is a binary coded integer out of <see cref="Operation"/>.
		/// </summary>		
		int PossibleOperations
		{
			// A bitwise combination of Operation flags. Test single operations with a bitwise AND
			// and not with an equality check.
			get;
		}

		/// <summary>
		/// Gets a list of all possible child object types of this object.
		/// The return value is defined in the interface or in the primary object
		/// (e.g. for value instances the return value is always null, for STA or IED
		/// the implementation is different.</summary>
		Type[] PossibleChildTypes
		{
			// Null for value objects, so callers have to check for null before they enumerate the
			// result.
			get;
		}		

		/// <summary>
		/// Gets format info of this object for data exchange. The data exchange format is used in combination with
		/// the dataexchange identifier in system configurator
		/// </summary>
		DataExchangeFormatInfo ImportFormatInfo
		{
			get;
		}

		/// <summary>
		/// Gets format info of this object for data exchange. The data exchange format is used in combination with
		/// the dataexchange identifier in system configurator
		/// </summary>
		DataExchangeFormatInfo ExportFormatInfo
		{
			get;
		}

		/// <summary>
		/// Gets / sets current state if the object
		/// </summary>
		/// <remarks>True, if the object was imported</remarks>
		bool IsImported
		{
			// Set after an import. ImportInstance with update false replaces the children, and
			// with update true keeps and updates them.
			get;set;
		}

		/// <summary>
		/// Gets current set state flag for the object        
		/// </summary>
		/// <remarks>True, if the object is set as assigned</remarks>
		bool IsAssigned
		{
			get;
		}
		
		/// <summary>
		/// Gets the object used for event propagation within the whole software data model
		/// </summary>
		NotificationBase Notification
		{
			// Connecting handlers to the notification objects before Initialize has run is not
			// supported, because Initialize is where operations and events are attached.
			get;
		}

		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the object was deleted    
		/// </summary>
		NotificationBase NotificationObjectDeleted
		{
			get;
		}

        /// <summary>
		/// Gets object used for event propagation within the whole software data model in case the attributes were modified    
		/// </summary>
		NotificationBase NotificationAttributesModified
		{
			get;
		}

		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the childrens were modified    
		/// </summary>
		NotificationBase NotificationChildrenModified
		{
			get;
		}

		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the name was modified    
		/// </summary>
		NotificationBase NotificationNameModified
		{
			get;
		}

        #endregion
	}
}
