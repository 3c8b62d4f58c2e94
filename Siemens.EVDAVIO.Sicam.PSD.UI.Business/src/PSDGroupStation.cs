/*
 * Models a substation group whose children are busbars, kept in step with a PSDConfigStation of
 * the same id. UpdateAttributes loads the station's table and its related tables, then refreshes
 * or creates a PSDTopologyBusBar for each related entry typed "PSDTopologyBusBar". Saving a
 * station whose Id was below zero creates a configuration station under the object found by -4.
 * Saving an existing station copies its name across, and Delete removes the configuration station
 * as well. Copy clones each busbar into another station, and XML import records each station in
 * the shared g_htAllStations.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	public class PSDGroupStation : PSDGroupBase
	{
		/// <summary>
		/// Keyed by the "Id" attribute of the imported XML element. Add throws when the same Id is
		/// added twice.
		/// </summary>
		public static Hashtable g_htAllStations = new Hashtable();

		public PSDGroupStation(IObjectBase parent)
			: base(parent)
		{
			m_Type = ObjectType.PSDGroupStation;

			DataTable dataTable = m_DataBase.CreateDefaultItem(m_Type);
			m_Data.Tables.Add(dataTable);
		}

		public PSDGroupStation(long id, IObjectBase parent)
			: base(id, parent)
		{
			m_Type = ObjectType.PSDGroupStation;
			
			UpdateAttributes();
		}

		#region PSDGroupStation properties
		public override Type[] PossibleChildTypes
		{
			get 
			{ 
				Type[] PossibleChildTypes = new Type[1];
				PossibleChildTypes[0] = typeof(PSDTopologyBusBar);
				return PossibleChildTypes;
			}
		}

		public override int PossibleOperations
		{
			get { return 5; }
		}

		public override bool IsAssigned
		{
			get
			{
				// The first busbar that is assigned, or whose voltageMeasurementId is above 0,
				// makes the station count as assigned. Example: an unassigned busbar with id 12
				// gives true, an id of 0 moves on to the next busbar, and an empty station gives
				// false.
				foreach (IObjectBase bus in Children)
				{
					if (bus.IsAssigned)
						return true;

					AttributeTable busObject = new AttributeTable(bus.Data);
					long voltageMesurementId = Convert.ToInt64(busObject.GetValue("voltageMeasurementId", ValueAttributeText));
					if (voltageMesurementId > 0)
						return true;
				}
				return false;
			}
		}

		public override DataExchangeFormatInfo ImportFormatInfo
		{
			//xml is the only possible import format
			get { return new DataExchangeFormatInfo("XML", false); }
		}
		#endregion

		#region PSDGroupStation methods


		public override void UpdateAttributes()
		{
			base.UpdateAttributes();

			// load all station relevant values
			DataTable dataTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(dataTable);

			// load all busses, that are assigned to this station
			ArrayList busTables = m_DataBase.LoadRelatedItems(m_Type, m_Id);
			
			foreach (DataTable table in busTables)
			{
				AttributeTable busData = new AttributeTable(table);
				DataRow row = busData.GetRow("folderType");

				if (row != null)
				{
					string sType = Convert.ToString(row[ValueAttributeText]);
					switch (sType)
					{
						case "PSDTopologyBusBar":
							DataRow idRow = busData.GetRow("folderNameId");
							// The id is read straight from the folderNameId row's value column and
							// converted to long.
							long nBusId = Convert.ToInt64(idRow[ValueAttributeText]);
							if (Children.Contains(nBusId))
								Children[nBusId].UpdateAttributes();
							else
								new PSDTopologyBusBar(nBusId,this);
							break;
					}
				}
			}
			
			Notify(NotificationType.ModifyChildren);
		}

		public override void SaveAttributesToDatabase()
		{
            // Whether the station is new is decided from Id before the base save runs. After the
            // save, Id becomes the id of the new configuration station.
            bool bCreate = Id < 0;

			base.SaveAttributesToDatabase();

			if (bCreate)
			{
                            IObjectBase config = Manager.FindObject(-4, ObjectType.PSDConfigStationDummy);
				// When no configuration-station object is found, no configuration station is
				// created.
				if (config != null)
				{
					new PSDConfigStation(Id,config);
					config.Notify(NotificationType.NewObject);
				}
			}
			else								// change or restore name
			{
				IObjectBase Station = Manager.FindObject(Id, ObjectType.PSDConfigStation);
				// The name is copied only when it differs: both Name and the folderName attribute
				// change, and then a ModifyAttributes notification is sent.
				if (Station != null && Station.Name != Name)
				{
					Station.Name = Name;
					AttributeTable Data = new AttributeTable(Station.Data);
					Data.SetValue("folderName", ValueAttributeText, Name.ToString());
                    Station.Notify(NotificationType.ModifyAttributes);
				}
			}
		}		

		public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
		{
            // The configuration station is found by the same id before the station itself is
            // deleted.
            IObjectBase lConfigStation = Manager.FindObject(Id, ObjectType.PSDConfigStation);

            base.Delete(removeFromParentList, removeDataBaseEntry);

            // The configuration station stands for the same substation record, deleted above.
            if (lConfigStation != null)
                lConfigStation.Delete(removeFromParentList, false);

		}

		public override IObjectBase Copy(IObjectBase copyStation)
		{
			// Copying is allowed only into another station group.
			if (copyStation == null || copyStation.Type != ObjectType.PSDGroupStation)
				throw new InfoException("Busbar can only be copied to a substation!");

			foreach (IObjectBase childBus in Children)
			{
				IObjectBase bus = new PSDTopologyBusBar(copyStation);
				bus.Data = childBus.Data.Copy();

				AttributeTable busData = new AttributeTable(bus.Data);
				// Each clone points at the target station, and its voltage measurement is reset to
				// a blank name and id "0".
				busData.SetValue("substationId", ValueAttributeText, copyStation.Id.ToString());
				busData.SetValue("voltageMeasurement", ValueAttributeText, " ");
				busData.SetValue("voltageMeasurementId", ValueAttributeText, "0");

				// Unlike the line copy in the network group, the clone is saved before the source
				// busbar's Copy is called with it.
				bus.SaveAttributesToDatabase();
				childBus.Copy(bus);
			}
			// Returns null rather than one of the new busbars.
			return null;
		}

		protected static readonly string NameAttributeText = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";

		protected override bool ImportAttributes(XmlElement p_xmlObj)
		{
			//Construct a hashtable containing all the station ID's from the XML file
			g_htAllStations.Add(p_xmlObj.GetAttribute("Id"), this);
							
			return base.ImportAttributes(p_xmlObj);
		}

		/// <summary>
		/// Both instance overrides have empty bodies, so this type does no per-instance import or
		/// export.
		/// </summary>
		public override void ImportInstance(bool p_bUpdate, DataExchangeIdentifier p_DataExchangeIdentifier)
		{
		}

		public override void ExportInstance(DataExchangeIdentifier p_DataExchangeIdentifier)
		{
		}
		#endregion

	}
}
