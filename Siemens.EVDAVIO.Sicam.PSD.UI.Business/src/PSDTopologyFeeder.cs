/*
 * Models one feeder under a busbar node. The feeder links to at most one voltage measurement and
 * one current measurement, taken from a device's channels or from a protection device as a whole.
 * The ids and type names of those links live in this object's attribute rows. ValidateAttributes
 * turns the user's combobox choice into ids, UpdateAssignments resolves the ids to live objects
 * through Manager.FindObject, and SaveAttributesToDatabase writes this feeder's id into the
 * assigned objects' "elementId" inside one write transaction. When the parent busbar already
 * carries a voltage measurement, the feeder borrows it read-only and never writes its own id into
 * it. Handlers subscribed on the assigned objects clear or refresh the links when those objects
 * change elsewhere.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
      public class PSDTopologyFeeder : PSDGroupBase
	{
        private const string m_csResImportBasePath = "##/Resources/PSD_Import_Export/";
		/// <summary>
		/// Live objects resolved from the stored ids by UpdateAssignments; null while nothing
		/// resolves, and checked for null before every use.
		/// </summary>
		private IObjectBase m_voltageMeasurementObject = null;
		private IObjectBase m_currentMeasurementObject = null;		

		/// <summary>
		/// Delegates created once in InitNotificationHandlers, so the same instance that was added
		/// to an event list can later be removed from it.
		/// </summary>
		private NotificationHandler m_NotificationAssignedObjVoltageChanged;
		private NotificationHandler m_NotificationAssignedObjCurrentChanged;
		
		/// <summary>
		/// Static tables shared by every feeder instance; of these, only g_htAllFeeders is filled
		/// in this class, by ImportAttributes.
		/// </summary>
		static public Hashtable g_htVMeasurementRefs = new Hashtable();
		static public Hashtable g_htCMeasurementRefs = new Hashtable();
		static public Hashtable g_htReferencedFeeders = new Hashtable();
		static public Hashtable g_htAllFeeders = new Hashtable();
		static public Hashtable g_htDeviceRefs = new Hashtable();

		/// <summary>
		/// True until the first ValidateAttributes call, or until a busbar voltage is adopted;
		/// while true, that call resets all assignment attributes to empty.
		/// </summary>
		private bool m_IsNew = true;
		/// <summary>
		/// One-shot flag: the next UpdateAssignments rebuilds the assignment ids from the device's
		/// back-references and then clears it. UpdateAttributes sets it again.
		/// </summary>
		private bool m_TakeChannelAssignmentsFromTeflDevice = true;
		/// <summary>
		/// True when the voltage link is borrowed from the parent busbar; such a voltage object is
		/// never given or stripped of this feeder's elementId.
		/// </summary>
		private bool m_BusbarVoltages = false;
		/// <summary>
		/// Set only while SetBusbarVoltageMeasurement runs its save, so that
		/// SaveAttributesToDatabase recomputes m_BusbarVoltages and the read-only flag.
		/// </summary>
		private bool m_SetBusbarVoltages = false;
		/// <summary>
		/// Computed at the end of ValidateAttributes; UpdateAssignmentSelectionTable uses it to
		/// decide whether channels of other devices may be offered.
		/// </summary>
		private bool m_BothMeasurementsAssigned = false;
		/// <summary>
		/// True when one protection device fills both the voltage and current slots with the same
		/// id.
		/// </summary>
		private bool m_ProtectionDeviceAssigned = false;

		/// <summary>
		/// Objects replaced by UpdateAssignments, kept so the next save can reset their elementId
		/// to "0" and then forget them.
		/// </summary>
		private IObjectBase m_OldVoltageMeasurementObject = null;
		private IObjectBase m_OldCurrentMeasurementObject = null;

		/// <summary>
		/// Column names used in the attribute table rows.
		/// </summary>
		protected static readonly string NameAttributeText = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		protected static readonly string ValueTableName = "Values in PSDFeeder";

        /// <summary>
        /// Creates a new, not yet stored feeder. It starts from the default row table for the type
        /// and copies the busbar id, network id and substation id from the parent.
        /// </summary>
        public PSDTopologyFeeder(IObjectBase parent) : base((IObjectBase)parent)
      	{
			m_voltageMeasurementObject = null;
			m_currentMeasurementObject = null;
			m_IsNew = true;
			m_TakeChannelAssignmentsFromTeflDevice = true;
			m_BusbarVoltages = false;
			m_SetBusbarVoltages = false;
			m_BothMeasurementsAssigned = false;
			m_ProtectionDeviceAssigned = false;
			m_OldVoltageMeasurementObject = null;
			m_OldCurrentMeasurementObject = null;

            m_IsNew = true;
            m_Type = ObjectType.PSDTopologyFeeder;

            // The default item table becomes this object's attribute table; every later
            // AttributeTable over Data reads and writes it.
            DataTable curTable = m_DataBase.CreateDefaultItem(m_Type);
            m_Data.Tables.Add(curTable);

            AttributeTable curAttrTable = new AttributeTable(curTable);
            curAttrTable.SetValue("busbarId", ValueAttributeText, parent.Id.ToString());
			AttributeTable busbarAttrTable = new AttributeTable (parent.Data);
			curAttrTable.SetValue("networkId", ValueAttributeText, busbarAttrTable.GetValue("networkId", ValueAttributeText));
			curAttrTable.SetValue("substationId", ValueAttributeText, busbarAttrTable.GetValue("substationId", ValueAttributeText));

			// The extra column must exist before any "additionalData" value is set on the rows.
			AddAdditionalDataColumn();
			// Each measurement row gets its own empty DataSet. UpdateAssignmentSelectionTable
			// later fills it with the combobox table that ValidateAssignment reads back.
			DataSet additionalData = new DataSet ();
			curAttrTable.SetValue("voltageMeasurement", "additionalData", additionalData);
			DataSet additionalData2 = new DataSet ();
			curAttrTable.SetValue("currentMeasurement", "additionalData", additionalData2);
	
			AttributeTable busbarNodeAttrTable = new AttributeTable (this.Parent.Data);
			// A voltage measurement id greater than 0 on the busbar means the feeder inherits it
			// and shows it read-only.
			Int64 assignedQuantityObjId = Convert.ToInt64 (busbarNodeAttrTable.GetValue ("voltageMeasurementId", "attributeValue"));
			if (assignedQuantityObjId > 0)
			{
				m_BusbarVoltages = true;
				// Clearing m_IsNew keeps ValidateAttributes from wiping the inherited voltage
				// link.
				m_IsNew = false;
				// The type of an assigned object is stored by name in the "availableValues" column
				// of its Id row, and GetObjectType turns it back into an ObjectType.
				ObjectType assignedQuantityObjType = PSDGroupBase.GetObjectType (Convert.ToString(busbarNodeAttrTable.GetValue ("voltageMeasurementId", "availableValues")));
				m_voltageMeasurementObject = Manager.FindObject (assignedQuantityObjId, assignedQuantityObjType);

				curAttrTable.SetValue ("voltageMeasurement", "attributeValue", GetHierarchicalName (m_voltageMeasurementObject));
				curAttrTable.SetValue ("voltageMeasurement", "readOnly", 'Y');
				curAttrTable.SetValue ("voltageMeasurementId", "attributeValue", assignedQuantityObjId.ToString());
				curAttrTable.SetValue ("voltageMeasurementId", "availableValues", assignedQuantityObjType.ToString());
				// teflDeviceId holds the id of the nearest PSDGroupDevice above the voltage
				// object; the selection table uses it to limit which devices' channels may be
				// offered.
				curAttrTable.SetValue ("teflDeviceId", "attributeValue", GetParentDeviceId (m_voltageMeasurementObject).ToString());
			}
			m_ProtectionDeviceAssigned = false;
			m_TakeChannelAssignmentsFromTeflDevice = true;			

			// Handlers are only created here; UpdateAssignments attaches them to the resolved
			// objects.
			InitNotificationHandlers();
      }

	  /// <summary>
	  /// Opens an existing feeder by id. UpdateAttributes loads its stored row table and re-arms
	  /// the one-shot device lookup.
	  /// </summary>
	  public PSDTopologyFeeder(Int64 id, IObjectBase parent) : base (id, parent)
        {
			m_IsNew = false;
			m_Type = ObjectType.PSDTopologyFeeder;
			UpdateAttributes();
			InitNotificationHandlers();
        }

		public override System.Type[] PossibleChildTypes
		{
			get 
			{
				// The feeder is a leaf: the array is empty, so no child types are offered.
				Type[] returnValues = new Type[] 
				{
				};
				return returnValues;
			}
		}

		public override int PossibleOperations
		{
			get
			{ 
				return (int) (ObjectOperations.Move | ObjectOperations.Copy | ObjectOperations.Delete);
			}
		}

		/// <summary>
		/// Reports true only when a line is linked, e.g. lineId "42" gives true and "0" gives
		/// false; measurement links do not count here.
		/// </summary>
		public override bool IsAssigned
		{
			get
			{ 
				AttributeTable attrTable = new AttributeTable (this.Data);
				Int64 assignedQuantityObjId = Convert.ToInt64 (attrTable.GetValue ("lineId", "attributeValue"));
				return assignedQuantityObjId > 0;
			}
		}

		public override bool HasReferences ()
		{
			return true;
		}

		public override bool SaveBeforeAssignmentImport ()
		{
			return true;
		}

		/// <summary>
		/// Reloads the stored row table and appends it to m_Data. Empty "additionalData" DataSets
		/// are attached again, which discards any selection tables built before.
		/// </summary>
		public override void UpdateAttributes()
		{
			base.UpdateAttributes();

			DataTable curTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(curTable);
			AddAdditionalDataColumn();

			AttributeTable curAttrTable = new AttributeTable (curTable);
			DataSet additionalData = new DataSet ();
			curAttrTable.SetValue("voltageMeasurement", "additionalData", additionalData);
			DataSet additionalData2 = new DataSet ();
			curAttrTable.SetValue("currentMeasurement", "additionalData", additionalData2);

			// Resetting these two flags means the next UpdateAssignments reads the assignments
			// from the device again; the protection-device pairing is rediscovered there.
			m_ProtectionDeviceAssigned = false;
			m_TakeChannelAssignmentsFromTeflDevice = true;
			
			//update all attributes in GUI
			Notify(NotificationType.ModifyAttributes);
		}

		/// <summary>
		/// Resolves the stored ids to objects, records replaced objects for the next save,
		/// refreshes the displayed names and re-subscribes to change notifications.
		/// SaveAttributesToDatabase and both change handlers call it.
		/// </summary>
		public override void UpdateAssignments ()
		{
			base.UpdateAssignments ();
			// Handlers are detached from the current objects first, because the resolved objects
			// may change below; they are attached again at the end.
			RemoveNotificationHandlerFromAssignedChannels (m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);
			RemoveNotificationHandlerFromAssignedChannels (m_currentMeasurementObject, m_NotificationAssignedObjCurrentChanged);

			AttributeTable curAttrTable = new AttributeTable (this.Data);

			if (m_TakeChannelAssignmentsFromTeflDevice)
			{
				m_TakeChannelAssignmentsFromTeflDevice = false;
				AttributeTable busbarNodeAttrTable = new AttributeTable (this.Parent.Data);
				// The busbar voltage is written before TakeChannelAssignmentsFromTeflDevice runs.
				// m_BusbarVoltages is then true, so that method leaves the voltage slot alone and
				// only picks up the current channel.
				Int64 assignedBusbarVoltagesId = Convert.ToInt64(busbarNodeAttrTable.GetValue("voltageMeasurementId", "attributeValue"));
				if (assignedBusbarVoltagesId > 0)
				{
					m_BusbarVoltages = true;
					curAttrTable.SetValue ("voltageMeasurementId", "attributeValue", assignedBusbarVoltagesId.ToString());
					curAttrTable.SetValue("voltageMeasurementId", "availableValues", busbarNodeAttrTable.GetValue("voltageMeasurementId", "availableValues").ToString());
					curAttrTable.SetValue("voltageMeasurement", "readOnly", 'Y');
				}
				TakeChannelAssignmentsFromTeflDevice();
			}

			Int64 assignedVoltageMeasurementObjId = Convert.ToInt64 (curAttrTable.GetValue ("voltageMeasurementId", "attributeValue"));
			Int64 assignedCurrentMeasurementObjId = Convert.ToInt64 (curAttrTable.GetValue ("currentMeasurementId", "attributeValue"));
			// A protection device must fill both slots. If either id is lost, both are cleared:
			// for example voltage 57 with current 0 becomes 0 and 0, and the pairing flag drops.
			if (m_ProtectionDeviceAssigned)
			{
				if (assignedVoltageMeasurementObjId <= 0 || assignedCurrentMeasurementObjId <= 0)
				{
					assignedVoltageMeasurementObjId = assignedCurrentMeasurementObjId = 0;
					curAttrTable.SetValue("voltageMeasurementId", "attributeValue", "0");
					curAttrTable.SetValue("voltageMeasurement", "attributeValue", " ");
					curAttrTable.SetValue("currentMeasurementId", "attributeValue", "0");
					curAttrTable.SetValue("currentMeasurement", "attributeValue", " ");
					m_ProtectionDeviceAssigned = false;
				}
			}

			//get voltage measurement
			ObjectType assignedVoltageMeasurementObjType = GetObjectType (Convert.ToString (curAttrTable.GetValue ("voltageMeasurementId", "availableValues")));
			// The previously resolved object is kept in curObject so that a change of target can
			// be recorded in m_OldVoltageMeasurementObject.
			IObjectBase curObject = m_voltageMeasurementObject;
			m_voltageMeasurementObject = Manager.FindObject (assignedVoltageMeasurementObjId, assignedVoltageMeasurementObjType);
			if (curObject != m_voltageMeasurementObject)
			{
				// Only the latest replaced object is kept; a second change before a save
				// overwrites it, and that earlier object's elementId is not reset here.
				m_OldVoltageMeasurementObject = curObject;
			}
			curAttrTable.SetValue ("voltageMeasurement", "attributeValue", GetHierarchicalName (m_voltageMeasurementObject));

			//get current measurement
			ObjectType assignedCurrentMeasurementObjType = GetObjectType (Convert.ToString (curAttrTable.GetValue ("currentMeasurementId", "availableValues")));
			curObject = m_currentMeasurementObject;
            m_currentMeasurementObject = Manager.FindObject (assignedCurrentMeasurementObjId, assignedCurrentMeasurementObjType);
			if (curObject != m_currentMeasurementObject)
			{
				m_OldCurrentMeasurementObject = curObject;
			}
			curAttrTable.SetValue ("currentMeasurement", "attributeValue", GetHierarchicalName (m_currentMeasurementObject));

			// teflDeviceId is only reset when neither measurement resolved; if one link is still
			// in place, the device restriction stays.
			if (m_voltageMeasurementObject == null && m_currentMeasurementObject == null)
			{
				curAttrTable.SetValue("teflDeviceId", "attributeValue", "0");
			}

			// Stale combobox tables are emptied so that ValidateAssignment cannot map an index
			// into an outdated list; ValidateAttributes builds them again.
			DataSet additionalData = curAttrTable.GetValue ("voltageMeasurement", "additionalData") as DataSet;
			if (additionalData != null)
			{
				additionalData.Tables.Clear();
			}
			additionalData = curAttrTable.GetValue ("currentMeasurement", "additionalData") as DataSet;
			if (additionalData != null)
			{
				additionalData.Tables.Clear();
			}

			// Subscriptions cover the objects just resolved; a null object is skipped inside the
			// helper.
			AddNotificationHandlerToAssignedChannels (m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);
			AddNotificationHandlerToAssignedChannels (m_currentMeasurementObject, m_NotificationAssignedObjCurrentChanged);

			//update all attributes in GUI
			Notify(NotificationType.ModifyAttributes);
		}

		/// <summary>
		/// Checks and normalises the edited attribute table in a fixed order: name uniqueness, the
		/// reset of a new feeder, value ranges, conversion of the combobox choice into ids,
		/// protection-device pairing, and finally new selection lists built from the final ids.
		/// </summary>
		public override void ValidateAttributes(AttributeTable data)
		{
			base.ValidateAttributes(data);

			CheckNameUniqueWithinSubstation (data);

			// On the first validation of a new feeder, the assignment fields are reset to empty in
			// both the edited table and the object's own Data, and the substation id is taken from
			// the parent.
			if (m_IsNew)
			{
				m_IsNew = false;
				AttributeTable attrTable = new AttributeTable (this.Parent.Data);
				data.SetValue("substationId", "attributeValue", attrTable.GetValue("substationId", "attributeValue"));
				data.SetValue("teflDeviceId", "attributeValue", "0");
				data.SetValue("voltageMeasurement", "attributeValue", " ");
				data.SetValue("voltageMeasurementId", "attributeValue", "0");
				data.SetValue("voltageMeasurement", "readOnly", 'N');
				data.SetValue("currentMeasurement", "attributeValue", " ");
				data.SetValue("currentMeasurementId", "attributeValue", "0");
				data.SetValue("lineId", "attributeValue", "0");
				AttributeTable curAttrTable = new AttributeTable (this.Data);
				curAttrTable.SetValue("substationId", "attributeValue", attrTable.GetValue("substationId", "attributeValue"));
				curAttrTable.SetValue("teflDeviceId", "attributeValue", "0");
				curAttrTable.SetValue("voltageMeasurement", "attributeValue", " ");
				curAttrTable.SetValue("voltageMeasurementId", "attributeValue", "0");
				curAttrTable.SetValue("voltageMeasurement", "readOnly", 'N');
				curAttrTable.SetValue("currentMeasurement", "attributeValue", " ");
				curAttrTable.SetValue("currentMeasurementId", "attributeValue", "0");
				curAttrTable.SetValue("lineId", "attributeValue", "0");
			}

			// Both currents must lie between 1 and 100000; ValidateHelper.CheckValueRange is given
			// these bounds for each row.
			ValidateHelper.CheckValueRange(data.GetRow("nominalCurrent"), ValueAttributeText, 1, 100000);
			ValidateHelper.CheckValueRange(data.GetRow("maximalCurrent"), ValueAttributeText, 1, 100000);
	
			// Must run before the ids are read below, because it turns a chosen combobox row index
			// into an object id.
			ValidateAssignment(data, "voltageMeasurement");
			ValidateAssignment(data, "currentMeasurement");

			Int64 voltageMeasurementId = Convert.ToInt64(data.GetValue("voltageMeasurementId", ValueAttributeText));
			Int64 currentMeasurementId = Convert.ToInt64(data.GetValue("currentMeasurementId", ValueAttributeText));
			// While a protection device fills both slots, clearing either slot clears both.
			if (m_ProtectionDeviceAssigned)
			{
				if (voltageMeasurementId <= 0 || currentMeasurementId <= 0)
				{
					voltageMeasurementId = currentMeasurementId = 0;
					data.SetValue("voltageMeasurementId", ValueAttributeText, "0");
					data.SetValue("voltageMeasurement", ValueAttributeText, " ");
					data.SetValue("currentMeasurementId", ValueAttributeText, "0");
					data.SetValue("currentMeasurement", ValueAttributeText, " ");
					m_ProtectionDeviceAssigned = false;
				}
			}
			else
			{
				// Choosing a protection device (type PSDGroupDevice) in one slot copies it into
				// the other. For example, voltage id 12 of that type sets the current id to 12.
				// The current slot is only examined when the voltage id is 0 or less.
				if (voltageMeasurementId > 0)
				{
					string selectedItem = data.GetValue("voltageMeasurementId", "availableValues").ToString();
					if (selectedItem == ObjectType.PSDGroupDevice.ToString())
					{
						currentMeasurementId = voltageMeasurementId;
						data.SetValue("currentMeasurementId", ValueAttributeText, data.GetValue("voltageMeasurementId", ValueAttributeText));
						data.SetValue("currentMeasurementId", "availableValues", data.GetValue("voltageMeasurementId", "availableValues"));
						data.SetValue("currentMeasurement", ValueAttributeText, data.GetValue("voltageMeasurement", ValueAttributeText));
						m_ProtectionDeviceAssigned = true;
					}
				}
				else 
				{
					if (currentMeasurementId > 0)
					{
						string selectedItem = data.GetValue("currentMeasurementId", "availableValues").ToString();
						if (selectedItem == ObjectType.PSDGroupDevice.ToString())
						{
							voltageMeasurementId = currentMeasurementId;
							data.SetValue("voltageMeasurementId", ValueAttributeText, data.GetValue("currentMeasurementId", ValueAttributeText));
							data.SetValue("voltageMeasurementId", "availableValues", data.GetValue("currentMeasurementId", "availableValues"));
							data.SetValue("voltageMeasurement", ValueAttributeText, data.GetValue("currentMeasurement", ValueAttributeText));
							m_ProtectionDeviceAssigned = true;
						}
					}
				}
			}
			// Only the case where both ids are exactly 0 resets teflDeviceId.
			if (voltageMeasurementId == 0 && currentMeasurementId == 0)
			{
				data.SetValue("teflDeviceId", "attributeValue", "0");
			}

			m_BothMeasurementsAssigned = (voltageMeasurementId > 0) && (currentMeasurementId > 0);

			// Built last so that the lists reflect the final ids and the pairing state.
			UpdateAssignmentSelectionTable(data, "voltageMeasurement");
			UpdateAssignmentSelectionTable(data, "currentMeasurement");
		}

		/// <summary>
		/// Stores the feeder and keeps the elementId back-references of old and new measurement
		/// objects consistent, all within one write transaction. The parent fields are taken again
		/// from the current parent, which matters after Move has changed Parent.
		/// </summary>
		public override void SaveAttributesToDatabase()
		{
			base.SaveAttributesToDatabase();

			AttributeTable curAttrTable = new AttributeTable (this.Data);
			curAttrTable.SetValue("busbarId", "attributeValue", this.Parent.Id.ToString());
			AttributeTable busbarAttrTable = new AttributeTable (this.Parent.Data);
			curAttrTable.SetValue("networkId", "attributeValue", busbarAttrTable.GetValue("networkId", "attributeValue"));
			curAttrTable.SetValue("substationId", "attributeValue", busbarAttrTable.GetValue("substationId", "attributeValue"));

			m_DataBase.StartWriteTransaction();
			try
			{
				// An unsaved feeder (m_Id below 0) is stored first, so that it has a real Id
				// before that Id is written into the measurement objects' elementId.
				if (m_Id < 0)
				{
					DoStore(false);
				}

				// Resolves the current objects and records any replaced ones, which the release
				// steps below depend on.
				UpdateAssignments();

				// Releases a replaced voltage object by setting its elementId to "0". This is
				// skipped for busbar voltages, because that channel stays tied to the busbar.
				if (m_OldVoltageMeasurementObject != null && m_OldVoltageMeasurementObject != m_voltageMeasurementObject && !m_BusbarVoltages)
				{
					//day voltage measurement is removed
					AttributeTable busbarAttrTable1 = new AttributeTable (m_OldVoltageMeasurementObject.Data);
					busbarAttrTable1.SetValue ("elementId", ValueAttributeText, "0");
					m_OldVoltageMeasurementObject.SaveAttributesToDatabase();
					m_OldVoltageMeasurementObject = null; //remove the reference
				}
				// Only during SetBusbarVoltageMeasurement: the busbar state follows whether a
				// voltage object resolved, and the row is locked or unlocked to match.
				if (m_SetBusbarVoltages)
				{
					m_BusbarVoltages = m_voltageMeasurementObject != null;
					if (m_BusbarVoltages)
					{
						curAttrTable.SetValue("voltageMeasurement", "readOnly", 'Y');
					}
					else
					{
						curAttrTable.SetValue("voltageMeasurement", "readOnly", 'N');
					}
				}
				// A replaced current object is always released; there is no busbar exception for
				// current.
				if (m_OldCurrentMeasurementObject != null && m_OldCurrentMeasurementObject != m_currentMeasurementObject)
				{
					//day current measurement is removed
					AttributeTable busbarAttrTable1 = new AttributeTable (m_OldCurrentMeasurementObject.Data);
					busbarAttrTable1.SetValue ("elementId", ValueAttributeText, "0");
					m_OldCurrentMeasurementObject.SaveAttributesToDatabase();
					m_OldCurrentMeasurementObject = null; //remove the reference
				}
	
				//save assignments
				if (m_voltageMeasurementObject != null)
				{
					if (!m_BusbarVoltages)
					{
						AttributeTable busbarAttrTable1 = new AttributeTable (m_voltageMeasurementObject.Data);
						busbarAttrTable1.SetValue ("elementId", ValueAttributeText, this.Id.ToString());
						m_voltageMeasurementObject.SaveAttributesToDatabase();
					}
				}
				else
				{
					m_BusbarVoltages = false;
				}
				if (m_currentMeasurementObject != null)
				{
					AttributeTable busbarAttrTable1 = new AttributeTable (m_currentMeasurementObject.Data);
					busbarAttrTable1.SetValue ("elementId", ValueAttributeText, this.Id.ToString());
					m_currentMeasurementObject.SaveAttributesToDatabase();
				}

				// The final store persists the attribute changes made above. The transaction is
				// ended in finally, so it also closes when a step throws.
				DoStore(false);
			}
			finally
			{
				m_DataBase.EndWriteTransaction();
			}

		}

		/// <summary>
		/// Handles a drop of this feeder onto another position; only a move to a different parent
		/// changes anything structural.
		/// </summary>
		public override void Move(IObjectBase movedObj)
		{
			//notify an update of the source (of move) an update of the destination is done in Notify
			if (this.Parent != movedObj.Parent)
			{
				bool logicalUnitRemoved = false;
				AttributeTable curAttrTable = new AttributeTable (this.Data);
				Int64 assignLineId = Convert.ToInt64 (curAttrTable.GetValue ("lineId", "attributeValue"));
				Int64 assignedVoltageObjectId = Convert.ToInt64 (curAttrTable.GetValue ("voltageMeasurementId", "attributeValue"));
				// A borrowed busbar voltage does not count as a link that the move would remove.
				if (m_BusbarVoltages)
				{
					assignedVoltageObjectId = 0;
				}
				Int64 assignedCurrentObjectId = Convert.ToInt64 (curAttrTable.GetValue ("currentMeasurementId", "attributeValue"));
				if (assignLineId > 0 || assignedVoltageObjectId > 0 || assignedCurrentObjectId > 0)
				{
					logicalUnitRemoved = true;
				}
				bool isDeleteAllowed = true;
				if (logicalUnitRemoved)
				{
					// The user is asked only when a line, an own voltage or a current link exists;
					// with none of them the move proceeds without a dialog.
					isDeleteAllowed = AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/MoveFeeder/");
				}
				
				if (isDeleteAllowed)
				{
					// The feeder is removed from the old parent and announces Delete before Parent
					// is switched, so the notification reaches the old side.
					Parent.Children.Remove (Id); //... del old object from Collection
					Notify (NotificationType.Delete);
					
					Parent = movedObj.Parent; //change the reference to the new parent
					// Data is replaced by the moved object's data. The save then writes the new
					// busbar, network and substation ids and re-resolves the assignments.
					Data = movedObj.Data; //change the reference to the new parent
					SaveAttributesToDatabase();
				}
			}
			// The parent (the new one after a move) and the feeder are notified in every case,
			// including when the user declined.
			this.Parent.Notify(NotificationType.ModifyChildren);
			Notify(NotificationType.ModifyAttributes);
		}

		/// <summary>
		/// Releases the back-references before the base deletion: an own voltage object and the
		/// current object get elementId "0" and are saved, and the handlers are detached.
		/// </summary>
		public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
		{
			//remove assignment objects

			//voltage measurement
			if (m_voltageMeasurementObject != null &&  !m_BusbarVoltages)
			{
				AttributeTable measurementAttrTable = new AttributeTable (m_voltageMeasurementObject.Data);
				measurementAttrTable.SetValue ("elementId", ValueAttributeText, "0");
				m_voltageMeasurementObject.SaveAttributesToDatabase();
			}
			//current measurement
			if (m_currentMeasurementObject != null)
			{
				AttributeTable measurementAttrTable = new AttributeTable (m_currentMeasurementObject.Data);
				measurementAttrTable.SetValue ("elementId", ValueAttributeText, "0");
				m_currentMeasurementObject.SaveAttributesToDatabase();
			}

			RemoveNotificationHandlerFromAssignedChannels (m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);
			RemoveNotificationHandlerFromAssignedChannels (m_currentMeasurementObject, m_NotificationAssignedObjCurrentChanged);

			//remove myself
			base.Delete (removeFromParentList, removeDataBaseEntry);
		}
	
		/// <summary>
		/// Accepts only terminal, protection-device and general-device partners and fills the named
		/// link from the partner. Any other type, or a null partner, returns false without change.
		/// </summary>
		public override bool CreateAssignment(PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey)
		{
			bool assignmentCreated = true;
            if (p_pPartnerObj == null)
                return false;

			AttributeTable curAttrTable = new AttributeTable(Data);
			switch(p_pPartnerObj.Type)
			{
				case ObjectType.T_PSDTERMINAL:
					FillAssignment (curAttrTable, p_strRefNameKey, p_pPartnerObj);
					break;
				case ObjectType.PSDGroupDevice:
					FillAssignment (curAttrTable, p_strRefNameKey, p_pPartnerObj);
					break;
                case ObjectType.T_PSDGENERALDEVICE:
                    FillAssignment(curAttrTable, p_strRefNameKey, p_pPartnerObj);
                    break;
				default:
					assignmentCreated = false;
					break;
			}

			return assignmentCreated;
		}

		/// <summary>
		/// Adopts the busbar's voltage object, or clears the voltage id when null, then saves with
		/// m_SetBusbarVoltages raised. A current link on another device is dropped: for example,
		/// voltage on device 5 and current on device 9 sets the current id to "0".
		/// </summary>
		public void SetBusbarVoltageMeasurement (IObjectBase assignedObject)
		{
			AttributeTable curAttrTable = new AttributeTable (Data);
			if (assignedObject == null)
			{
				curAttrTable.SetValue("voltageMeasurementId", "attributeValue", "0");
			}
			else
			{
				curAttrTable.SetValue("voltageMeasurementId", "attributeValue", assignedObject.Id.ToString());
				curAttrTable.SetValue("voltageMeasurementId", "availableValues", assignedObject.Type.ToString());
				curAttrTable.SetValue("teflDeviceId", "attributeValue", GetParentDeviceId (assignedObject).ToString());
				if (m_currentMeasurementObject != null)
				{
					Int64 parentDeviceIdBusbarNode = GetParentDeviceId (assignedObject);
					Int64 parentDeviceIdFeeder = GetParentDeviceId (m_currentMeasurementObject);
					if (parentDeviceIdBusbarNode != parentDeviceIdFeeder)
					{
						curAttrTable.SetValue ("currentMeasurementId", "attributeValue", "0");
					}
				}
			}
			Int64 voltageMeasurementId = Convert.ToInt64(curAttrTable.GetValue("voltageMeasurementId", ValueAttributeText));
			Int64 currentMeasurementId = Convert.ToInt64(curAttrTable.GetValue("currentMeasurementId", ValueAttributeText));
			// When both ids end up 0, the device restriction is lifted as well.
			if (voltageMeasurementId == 0 && currentMeasurementId == 0)
			{
				curAttrTable.SetValue("teflDeviceId", "attributeValue", "0");
			}

			m_SetBusbarVoltages = true;
			SaveAttributesToDatabase();

			m_SetBusbarVoltages = false;
			// The feeder now counts as configured, so a later ValidateAttributes will not reset
			// the adopted voltage.
			m_IsNew = false;
		}

		protected override bool ImportAttributes(XmlElement p_xmlObj)
		{
			// Registers the feeder under its XML "Id" before the base import. Hashtable.Add throws
			// ArgumentException if that id is already present.
			g_htAllFeeders.Add (p_xmlObj.GetAttribute ("Id"), this);
			return base.ImportAttributes (p_xmlObj);
		}

		/// <summary>
		/// For the two measurement links, the partner's type name is stored in the Id row's
		/// "availableValues". UpdateAssignments and the selection table read it back with
		/// GetObjectType.
		/// </summary>
		protected override void FillAssignment(AttributeTable p_attrTable, string p_strAssignmentName, PSDGroupBase p_objPartner)
		{
			base.FillAssignment(p_attrTable, p_strAssignmentName, p_objPartner);
			if (p_strAssignmentName == "voltageMeasurement" || p_strAssignmentName == "currentMeasurement")
			{
				p_attrTable.SetValue(p_strAssignmentName + "Id", "availableValues", p_objPartner.Type.ToString());
			}
		}

		/// <summary>
		/// Export step: rewrites the "Id" attribute of a reference element. lineId and empty,
		/// blank, "0" or "-1" ids pass through unchanged.
		/// </summary>
		protected override XmlElement GetReferenceElement(XmlDocument p_xmlDoc, DataRow p_curAttrRow)
		{
			XmlElement retVal = base.GetReferenceElement (p_xmlDoc, p_curAttrRow);
			string assignmentName = retVal.GetAttribute ("Name");
			if (assignmentName == "lineId")//property support
			{
				return retVal;
			}
			string strAssignmentId = retVal.GetAttribute ("Id");
			if (strAssignmentId == string.Empty || strAssignmentId ==" " || strAssignmentId == "0" || strAssignmentId == "-1")
			{
				//noting is assigned: no reference needed
				return retVal;
			}
			// The id is parsed with the shared number format m_scPSD_NFInfo.
			Int64 assignmentId = Convert.ToInt64(strAssignmentId, PSDGroupBase.m_scPSD_NFInfo);
			string assignmentName1 = "";
			// For any link other than the two measurement ids, the Id attribute becomes the name
			// of the PSDGroupDevice with that id. For the two measurement ids, assignmentName1
			// keeps its initial value.
			if (assignmentName != "voltageMeasurementId" && assignmentName != "currentMeasurementId")
			{
				//in other cases assignments shell be a protection device
				IObjectBase assignObj = Manager.FindObject (assignmentId, ObjectType.PSDGroupDevice);
				assignmentName1 = assignObj.Name;
			}

			retVal.SetAttribute ("Id", assignmentName1);
			return retVal;
		}

		/// <summary>
		/// Import step: maps one reference element to a link. lineId goes to the base class. An id
		/// that is empty or starts with '0' resets the link. An id found in p_htPartner creates the
		/// link, and anything else reports and returns false.
		/// </summary>
		protected override bool ImportAssignment (XmlElement p_xmlObj, XmlElement p_xmlRef, Hashtable p_htRefs, Hashtable p_htPartner, bool p_bRemovePartner)
		{
			string assignmentName = p_xmlRef.GetAttribute ("Name");
			if (assignmentName == "lineId")//property support
			{
				return base.ImportAssignment (p_xmlObj, p_xmlRef, p_htRefs, p_htPartner, p_bRemovePartner);
			}
			string nameObj = null;
			string paramObjId = p_xmlObj.GetAttribute ("Id");

			string partnerObjId = p_xmlRef.GetAttribute ("Id");
			if (partnerObjId == null)//no reference found
			{
				//if the quantity influence shell not imported, this point is reached. But this assignment does not need to be set.

				string messageText = "##/Resources/PSD_Import_Export/InvalidAssignmentName";
				nameObj = ResourceManager.Format (messageText, new object [] {" ", p_xmlObj.GetAttribute ("Name"), assignmentName});
				Report (true, ReportType.Error, nameObj);
				return false;
			}
			else
			{
				// Records this feeder against the partner id in p_htRefs. Every non-null reference
				// is recorded, including one that only resets the link.
				p_htRefs.Add (this, partnerObjId);
			}		

			if (partnerObjId.Length == 0 || partnerObjId [0] == '0')
			{
				//assignment should be removed
				ResetAssignment (assignmentName.Substring (0, assignmentName.Length - 2));
				return true;
			}

			PSDGroupBase partnerObj = p_htPartner [partnerObjId] as PSDGroupBase;
			if (partnerObj != null)
			{
				CreateAssignment (partnerObj, partnerObjId, this.GetRefKey (assignmentName));
				// When asked, the partner is removed after use, so the same id is not matched
				// again from this table.
				if(p_bRemovePartner)
					p_htPartner.Remove (partnerObjId);
				return true;
			}

			string messageText1 = "##/Resources/PSD_Import_Export/AssignmentObjectNotFound";
			nameObj = ResourceManager.Format (messageText1, new object [] {p_xmlRef.GetAttribute ("TypeName"), partnerObjId, p_xmlObj.GetAttribute ("Name"), assignmentName});
			Report (false, ReportType.Info, nameObj);
			return false;

		}

		#region validation methods

		/// <summary>
		/// Turns the combobox choice into a link. attributeValue holds the chosen row index, and
		/// row 0 is the "delete assignment" entry. An index above 0 copies the row's object id,
		/// type, name and device; 0 or less clears the link.
		/// </summary>
		private void ValidateAssignment (AttributeTable attrTable, string selectedItem)
		{
			try
			{
				// When attributeValue still holds a display name instead of an index,
				// Convert.ToInt32 throws. The empty catch below then leaves the stored id
				// untouched, and any other exception in the block is ignored the same way.
				Int32 selectedItemIndex = Convert.ToInt32(attrTable.GetValue(selectedItem, "attributeValue"));

				if (selectedItemIndex > 0)
				{
					DataSet additionalData = attrTable.GetValue (selectedItem, "additionalData") as DataSet;
					DataTable comboboxData = additionalData.Tables[AssignmentTableName];
					DataRow selectedRow = comboboxData.Rows[selectedItemIndex];
					IObjectBase obj1 = selectedRow["itemObject"] as IObjectBase;
					attrTable.SetValue(selectedItem + "Id", "attributeValue", obj1.Id.ToString());
					attrTable.SetValue(selectedItem + "Id", "availableValues", obj1.Type.ToString());
					attrTable.SetValue(selectedItem, "attributeValue", GetHierarchicalName(obj1));
					attrTable.SetValue ("teflDeviceId", "attributeValue", GetParentDeviceId(obj1).ToString());
				}
				else
				{
					attrTable.SetValue(selectedItem, "attributeValue", " ");
					attrTable.SetValue(selectedItem + "Id", "attributeValue", "0");
				}
			}
			catch (Exception)
			{}
		}

        /// <summary>
        /// Builds the combobox table for one measurement slot from the devices of the feeder's
        /// substation plus the children of the object FindObject returns for id -4 and type
        /// PSDConfigurationDummy. Rows carry an indent level from 1 to 3 and a selectable flag.
        /// </summary>
        protected void UpdateAssignmentSelectionTable(AttributeTable attrTable, string measurement)
        {
			// A borrowed busbar voltage cannot be changed here, so its table is left as it is.
			if (measurement == "voltageMeasurement" && m_BusbarVoltages)
			{
				//no assignment possible
				return;
			}
            ObjectType singleAssignType = GetObjectType(Convert.ToString(attrTable.GetValue(measurement + "Id", "availableValues")));
            Int64 singleAssignId = Convert.ToInt64(attrTable.GetValue(measurement + "Id", "attributeValue"));

            DataTable AssignmentTable = CreateAssignmentSelectionTable();

            int rowIndex = 0;
            // Row 0 is always the delete entry, marked as selected when nothing is assigned (id 0
            // or less).
            InsertAssignmentItemIntoTable(AssignmentTable, "delete assignment", rowIndex++, 1, false, true, singleAssignId <= 0, SelectionMenuItemType.Delete, @"##/Resources/EditCommands/Assignment/Delete");

			ArrayList assignObjctList = new ArrayList ();
			
			//collect the feeders channels in same substation
			Int64 substationId = this.Parent.Parent.Id;
			IObjectBase substationObj = Manager.FindObject (substationId, ObjectType.PSDConfigStation);
			foreach (ObjectBase sibling in substationObj.Children)
			{
				assignObjctList.Add (sibling);
			}

            //collect the protection devices
            IObjectBase protDeviceObj = Manager.FindObject (-4, ObjectType.PSDConfigurationDummy);
            foreach (ObjectBase sibling in protDeviceObj.Children)
            {
                assignObjctList.Add (sibling);
            }

			//all channels of DV devices in the same substation whose channels do not assigned to a terminal
			foreach (ObjectBase sibling in assignObjctList)
			{
				bool deviceRowInserted = false;
				// A device is eligible when no device is bound yet (teflDeviceId 0) or it is the
				// bound one. While only this slot is filled, every device is offered, so the
				// pairing can still change.
				Int64 assignedDeviceId = Convert.ToInt64(attrTable.GetValue("teflDeviceId", "attributeValue"));
				bool channelAssignAllowed1 = (assignedDeviceId == 0 || assignedDeviceId == sibling.Id);
				bool channelAssignAllowed = channelAssignAllowed1;
				if (singleAssignId > 0 && !m_BothMeasurementsAssigned)
				{
					channelAssignAllowed = true;//if assignment is already assigned, then show all possible assignments
				}
				bool substationAssignmentAllowed = true;
				AttributeTable otherProtDevAttrTable = new AttributeTable (sibling.Data);
				Int64 otherProtDevSubstationId = Convert.ToInt64 (otherProtDevAttrTable.GetValue ("substationId", "attributeValue"));
				// A device whose substationId is above 0 and differs from this feeder's substation
				// is excluded; 0 or less does not restrict.
				if (otherProtDevSubstationId > 0 && otherProtDevSubstationId != Parent.Parent.Id)
				{
					substationAssignmentAllowed = false;
				}
				string family = otherProtDevAttrTable.GetValue ("family", "attributeValue").ToString ();
				// A protection relay is listed as a whole. It is hidden when its elementId names
				// another element, unless it is the device this feeder is bound to.
				if (family == "ProtectionRelays")
				{
					Int64 refId = Convert.ToInt64(otherProtDevAttrTable.GetValue("elementId", "attributeValue"));
					bool channelAssignAllowedForProtectionDevice = refId > 0 && refId != Id ? false : channelAssignAllowed && substationAssignmentAllowed;
					bool assigned = assignedDeviceId == sibling.Id;//protecton device obj is assigned to this teflDevice
					if (channelAssignAllowedForProtectionDevice || assigned)
					{
                        InsertAssignmentItemIntoTable(AssignmentTable, sibling.Name, rowIndex++, 1, false, true, assigned, SelectionMenuItemType.Object, sibling);
					}
				}
				foreach (ObjectBase child in sibling.Children)
				{
					// Single channels are never offered; only channel groups and acquisition units
					// below the device are searched.
					if (child.Type == ObjectType.PSDGroupChannel)
					{
						continue;
					}
					// Acquisition units count only with one of the three listed dauType values;
					// any other value skips the unit.
					if (child.Type == ObjectType.PSDGroupDau)
					{
						AttributeTable FGConnAttrTable = new AttributeTable (child.Data);
						string daType = FGConnAttrTable.GetValue ("dauType", "attributeValue").ToString ();
						switch (daType)
						{
							case "VDAU":
							case "VCDAU":
							case "CDAU":
								//OK continue
								break;
							default:
								continue;
						}
					}

					bool noCategoryAllowed = false;
					foreach (ObjectBase quantity in child.Children)
					{
						AttributeTable quantityAttrTable = new AttributeTable (quantity.Data);
						string curQuantity = quantityAttrTable.GetValue ("quantity", "attributeValue").ToString ();
						bool quantityFits = false;
						// A quantity fits when its "quantity" attribute matches the slot:
						// "Voltage" for the voltage slot and "Current" for the current slot.
						switch (measurement)
						{
							case "voltageMeasurement":
								if (curQuantity == "Voltage")
								{
									quantityFits = true;
								}
								break;
							case "currentMeasurement":
								if (curQuantity == "Current")
								{
									quantityFits = true;
								}
								break;
						}
						// Channel groups must also have Star or Triple wiring, or they do not fit.
						if (quantity.Type == ObjectType.PSDGroupChannelGroup)
						{
							string wiringType = quantityAttrTable.GetValue ("wiringType", "attributeValue").ToString ();
							switch (wiringType)
							{
								case "Star":
								case "Triple":
									//OK continue
									break;
								default:
									quantityFits = false;
									break;
							}
						}
						Int64 refId = Convert.ToInt64(quantityAttrTable.GetValue("elementId", "attributeValue"));
						// A quantity is offered only when it is not bound to another element (its
						// elementId is 0 or less, or equals this Id), fits the slot, and its
						// device is allowed by both the device and the substation rule.
						bool channelAssignAllowedForChannelBlock = refId > 0 && refId != Id ? false : quantityFits && channelAssignAllowed;
						channelAssignAllowedForChannelBlock = channelAssignAllowedForChannelBlock && substationAssignmentAllowed;
						// The selected row is found by matching both type and id, because ids of
						// different object types may coincide.
						bool assigned = quantity.Type == singleAssignType && quantity.Id == singleAssignId;//channel is assigned to this teflDevice
						if (channelAssignAllowedForChannelBlock)
						{
							// Device (level 1) and unit (level 2) header rows are inserted only
							// before the first offered quantity beneath them, so branches without
							// candidates never appear.
							if (!deviceRowInserted)
							{
                                InsertAssignmentItemIntoTable(AssignmentTable, sibling.Name, rowIndex++, 1, (sibling.Children.Count > 0), false, false, SelectionMenuItemType.Object, sibling);
								deviceRowInserted = true;
							}
							if (!noCategoryAllowed)
							{
                                InsertAssignmentItemIntoTable(AssignmentTable, child.Name, rowIndex++, 2, (child.Children.Count > 0), false, false, SelectionMenuItemType.Object, child);
								noCategoryAllowed = true;
							}
                            InsertAssignmentItemIntoTable(AssignmentTable, quantity.Name, rowIndex++, 3, channelAssignAllowedForChannelBlock == false, channelAssignAllowedForChannelBlock, assigned, SelectionMenuItemType.Object, quantity);
						}
					}
				}
			}
            if (AssignmentTable.Rows.Count == 0)
            {
                // Placeholder row used when the table has no rows after the scan.
                InsertAssignmentItemIntoTable(AssignmentTable, "no assignable object found", -1, 1, false, false, false, SelectionMenuItemType.Neutral, @"##/Resources/EditCommands/Assignment/Empty");
            }
			{
				// The new table replaces any previous one in the slot's DataSet, and
				// ValidateAssignment later looks up the user's row index in it.
				DataSet additonalData = attrTable.GetValue (measurement, "additionalData") as DataSet;
				if (additonalData != null)
				{
					additonalData.Tables.Clear ();
					additonalData.Tables.Add (AssignmentTable);
				}
			}
        }

		/// <summary>
		/// Returns the id of the nearest PSDGroupDevice at or above the object, or 0 for null. For
		/// example, channel group, then unit, then device gives the device id, and a protection
		/// device returns its own id.
		/// </summary>
		Int64 GetParentDeviceId (IObjectBase child)
		{
			if (child == null)
			{
				return 0;
			}
			IObjectBase curParent = child;
			while (curParent.Type != ObjectType.PSDGroupDevice)
			{
				curParent = curParent.Parent;
			}
			return curParent.Id;
		}

		/// <summary>
		/// Rebuilds the link ids from back-references: it searches the device named by teflDeviceId
		/// for quantities whose elementId equals this feeder's Id. If several quantities of one
		/// kind match, the last one found wins.
		/// </summary>
		void TakeChannelAssignmentsFromTeflDevice ()
		{
			AttributeTable curAttrTable = new AttributeTable (Data);
			Int64 assignedDeviceId = Convert.ToInt64(curAttrTable.GetValue("teflDeviceId", "attributeValue"));
			IObjectBase deviceObj = Manager.FindObject (assignedDeviceId, ObjectType.PSDGroupDevice);
			if (deviceObj != null)
			{
				AttributeTable deviceAttrTable = new AttributeTable (deviceObj.Data);
				String familyName = deviceAttrTable.GetValue ("family", "attributeValue").ToString ();
				String specificTypeName = deviceAttrTable.GetValue ("specificType", "attributeValue").ToString ();
				switch (familyName)
				{
					case "SIMEAS_Recorder":
						// In the first family case, only the two listed specific types are
						// searched, and only units with one of the three dauType values.
						if (specificTypeName == "SIMEAS R" || specificTypeName == "SIMEAS R-PMU")
						{
							//SMEAR R and SIMEAS R-PMU
							string currentQuantity;
							foreach (ObjectBase child in deviceObj.Children)
							{
								AttributeTable childAttrTable = new AttributeTable (child.Data);
								string dauType = childAttrTable.GetValue ("dauType", "attributeValue").ToString ();
								switch (dauType)
								{
									case "VDAU":
									case "VCDAU":
									case "CDAU":
										foreach (ObjectBase quantity in child.Children)
										{
											AttributeTable quantityAttrTable = new AttributeTable (quantity.Data);
											Int64 refId = Convert.ToInt64(quantityAttrTable.GetValue("elementId", "attributeValue"));
											if (refId == this.Id)
											{
												string wiringType = quantityAttrTable.GetValue ("wiringType", "attributeValue").ToString ();
												switch (wiringType)
												{
													case "Star":
													case "Triple":
														//OK continue
														break;
													default:
														// Inside a switch, continue applies to the enclosing
														// foreach, so a channel group with any other wiring
														// is skipped.
														continue;
												}
												currentQuantity = quantityAttrTable.GetValue ("quantity", "attributeValue").ToString ();
												switch (currentQuantity)
												{
													case "Voltage":
													{
														if (m_BusbarVoltages)
														{
															// With a borrowed busbar voltage, voltage quantities
															// are skipped, and the busbar's id already set in
															// UpdateAssignments stays.
															continue;//no setting measurement
														}
													    curAttrTable.SetValue("voltageMeasurementId", "attributeValue", quantity.Id.ToString());
													    curAttrTable.SetValue("voltageMeasurementId", "availableValues", quantity.Type.ToString());
														break;
													}
													case "Current":
													{
													    curAttrTable.SetValue("currentMeasurementId", "attributeValue", quantity.Id.ToString());
													    curAttrTable.SetValue("currentMeasurementId", "availableValues", quantity.Type.ToString());
														break;
													}
												}
											}
										}
										break;
								}
							}
						}
						break;
					// The second family case searches every grandchild of the device, with no
					// unit-type or wiring filter.
					case "OSCILLOSTORE":
						{
							string currentQuantity;
							foreach (ObjectBase child in deviceObj.Children)
							{
								foreach (ObjectBase quantity in child.Children)
								{
									AttributeTable quantityAttrTable = new AttributeTable (quantity.Data);
									Int64 refId = Convert.ToInt64(quantityAttrTable.GetValue("elementId", "attributeValue"));
									if (refId == this.Id)
									{
										currentQuantity = quantityAttrTable.GetValue ("quantity", "attributeValue").ToString ();
										switch (currentQuantity)
										{
											case "Voltage":
											{
												if (m_BusbarVoltages)
												{
													continue;//no setting measurement
												}
												curAttrTable.SetValue("voltageMeasurementId", "attributeValue", quantity.Id.ToString());
												curAttrTable.SetValue("voltageMeasurementId", "availableValues", quantity.Type.ToString());
												break;
											}
											case "Current":
											{
												curAttrTable.SetValue("currentMeasurementId", "attributeValue", quantity.Id.ToString());
												curAttrTable.SetValue("currentMeasurementId", "availableValues", quantity.Type.ToString());
												break;
											}
										}
									}
								}
							}
						}
						break;
					// A protection relay bound to this feeder fills both slots with its own id and
					// type and raises the pairing flag.
					case "ProtectionRelays":
						{
							AttributeTable protectAttrTable = new AttributeTable (deviceObj.Data);
							Int64 refId = Convert.ToInt64(protectAttrTable.GetValue("elementId", "attributeValue"));
							if (refId == this.Id)
							{
							    curAttrTable.SetValue("voltageMeasurementId", "attributeValue", deviceObj.Id.ToString());
							    curAttrTable.SetValue("voltageMeasurementId", "availableValues", deviceObj.Type.ToString());
							    curAttrTable.SetValue("currentMeasurementId", "attributeValue", deviceObj.Id.ToString());
							    curAttrTable.SetValue("currentMeasurementId", "availableValues", deviceObj.Type.ToString());
								m_ProtectionDeviceAssigned = true;
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Marks the name as a duplicate when any other feeder on any busbar of the same substation
		/// has the same name, ignoring case; for example "F1" against an existing "f1" fails. The
		/// search stops at the first match.
		/// </summary>
		private void CheckNameUniqueWithinSubstation(AttributeTable data)
		{
			DataRow attrRow = data.GetRow(NameAttributeKey);
			string curFeederName = attrRow[ValueAttributeText].ToString().ToLower();
			IObjectBase substationObj = this.Parent.Parent;
			foreach (IObjectBase busbarObj in substationObj.Children)
			{
				foreach (IObjectBase feederObj in busbarObj.Children)
				{
					if ((feederObj != this) && (feederObj.Name != null) && (feederObj.Name.ToLower() == curFeederName))
					{
						attrRow.SetColumnError(ValueAttributeText, "##/Resources/ValidateHelper/Plausibility/FeederNameNotUnique");
						return;
					}
				}
			}
		}

		#endregion

		#region assignment change notification

		private void InitNotificationHandlers ()
		{
			m_NotificationAssignedObjVoltageChanged = new NotificationHandler(assignedObjectVoltageChanged_Notification);
			m_NotificationAssignedObjCurrentChanged = new NotificationHandler(assignedObjectCurrentChanged_Notification);
		}

		/// <summary>
		/// Listens for attribute changes on the object and for renames of the object, its parent
		/// and its grandparent. The object must therefore have both ancestors.
		/// </summary>
		private void AddNotificationHandlerToAssignedChannels (IObjectBase p_Object, NotificationHandler p_NotificationHandler)
		{
			if (p_Object != null)
			{
				p_Object.NotificationAttributesModified.Add (p_NotificationHandler);
				p_Object.NotificationNameModified.Add (p_NotificationHandler);
				p_Object.Parent.NotificationNameModified.Add (p_NotificationHandler);
				p_Object.Parent.Parent.NotificationNameModified.Add (p_NotificationHandler);
			}
		}

		/// <summary>
		/// Mirrors the subscription above and needs the same delegate instance that was added.
		/// </summary>
		private void RemoveNotificationHandlerFromAssignedChannels (IObjectBase p_Object, NotificationHandler p_NotificationHandler)
		{
			if (p_Object != null)
			{
				p_Object.NotificationAttributesModified.Remove (p_NotificationHandler);
				p_Object.NotificationNameModified.Remove (p_NotificationHandler);
				p_Object.Parent.NotificationNameModified.Remove (p_NotificationHandler);
				p_Object.Parent.Parent.NotificationNameModified.Remove (p_NotificationHandler);
				p_Object = null;
			}
		}

		/// <summary>
		/// Reacts to changes on the voltage object. An attribute change that moves its elementId
		/// away from both this feeder and the parent busbar drops the link, unlocks the row and
		/// stores. A rename refreshes the shown name, and a delete clears the link and
		/// unsubscribes.
		/// </summary>
		private void assignedObjectVoltageChanged_Notification(object sender, NotificationEventArgs e)
		{
			if (e.Type == NotificationType.ModifyAttributes && m_voltageMeasurementObject != null)
			{
				AttributeTable assignedObjAttrTable = new AttributeTable (m_voltageMeasurementObject.Data);
				Int64 assignedObjFeederId = Convert.ToInt64(assignedObjAttrTable.GetValue ("elementId", "attributeValue"));
				if (assignedObjFeederId != this.Id && assignedObjFeederId != this.Parent.Id)//assigned channel is not assigned to this feeder further more its not assigned to bustar voltage
				{
					AttributeTable curAttrTable = new AttributeTable (Data);
					curAttrTable.SetValue("voltageMeasurementId", "attributeValue", "0");
					curAttrTable.SetValue("voltageMeasurement", "readOnly", 'N');
					m_BusbarVoltages = false;
					UpdateAssignments();
					DoStore (false);
				}
			}
			if (e.Type == NotificationType.ModifyName && m_voltageMeasurementObject != null)
			{
				AttributeTable attrTable = new AttributeTable (this.Data);
				attrTable.SetValue("voltageMeasurement", "attributeValue", GetHierarchicalName (m_voltageMeasurementObject));
				Notify (NotificationType.ModifyAttributes);
			}
			if (e.Type == NotificationType.Delete)
			{
				AttributeTable attrTable = new AttributeTable (this.Data);
				attrTable.SetValue ("voltageMeasurement", "attributeValue", " ");
				attrTable.SetValue ("voltageMeasurementId", "attributeValue", "0");
				Notify (NotificationType.ModifyAttributes);
				RemoveNotificationHandlerFromAssignedChannels (m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);
			}
		}

		/// <summary>
		/// Same handling for the current object, except that only this feeder's Id counts as a
		/// valid elementId, since current is never borrowed from the busbar.
		/// </summary>
		private void assignedObjectCurrentChanged_Notification(object sender, NotificationEventArgs e)
		{
			if (e.Type == NotificationType.ModifyAttributes && m_currentMeasurementObject != null)
			{
				AttributeTable assignedObjAttrTable = new AttributeTable (m_currentMeasurementObject.Data);
				Int64 assignedObjFeederId = Convert.ToInt64(assignedObjAttrTable.GetValue ("elementId", "attributeValue"));
				if (assignedObjFeederId != this.Id)//assigned channel is not assigned to this feeder
				{
					AttributeTable curAttrTable = new AttributeTable (Data);
					curAttrTable.SetValue("currentMeasurementId", "attributeValue", "0");
					UpdateAssignments();
					DoStore (false);
				}
			}
			if (e.Type == NotificationType.ModifyName && m_currentMeasurementObject != null)
			{
				AttributeTable attrTable = new AttributeTable (this.Data);
				attrTable.SetValue("currentMeasurement", "attributeValue", GetHierarchicalName (m_currentMeasurementObject));
				Notify (NotificationType.ModifyAttributes);
			}
			if (e.Type == NotificationType.Delete)
			{
				AttributeTable attrTable = new AttributeTable (this.Data);
				attrTable.SetValue ("currentMeasurement", "attributeValue", " ");
				attrTable.SetValue ("currentMeasurementId", "attributeValue", "0");
				Notify (NotificationType.ModifyAttributes);
				RemoveNotificationHandlerFromAssignedChannels (m_currentMeasurementObject, m_NotificationAssignedObjCurrentChanged);
			}
		}

		#endregion
	}
}
