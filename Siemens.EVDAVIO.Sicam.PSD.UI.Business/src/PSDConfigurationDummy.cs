/*
 * Hidden root for devices. It loads every related PSDGroupDevice under its fixed id -4. It then
 * moves each device whose substationId is positive beneath the configuration substation with that
 * id, which it finds under the sibling station dummy. Devices left here are those assigned to no
 * substation; PSDConfigStation.Delete returns devices to this object with substationId reset to 0.
 * Like the station dummy, it validates, saves and imports nothing.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// This configuration station is hidden. This station holds all configuration measuring folders.
	public class PSDConfigurationDummy : PSDGroupBase
	{
		#region Protected Constants
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		public PSDConfigurationDummy(long id, IObjectBase parent) : base(id, parent)
		{
			m_Id   = -4;
			m_Type = ObjectType.PSDConfigurationDummy;

			UpdateAttributes();
		}

		#region Public Properties
		public override string NameAttributeKey
		{
			get
			{
				return "folderName";
			}
		}

		public override System.Type[] PossibleChildTypes
		{
			get
			{
				System.Type[] types = { typeof(PSDGroupDevice) };
				return types;
			}
		}

		public override int PossibleOperations
		{
			get
			{
				return 0;
			}
		}
		#endregion

		#region Public Methods
		public override void UpdateAttributes ()
		{
			// Don't create missing attributes.
			base.UpdateAttributes();

			DataTable attrTable = CreateAttributeTable();
			m_Data.Tables.Add(attrTable);
			InsertFolderNameAttribute();

			ArrayList relatedItems = m_DataBase.LoadRelatedItems(m_Type, m_Id);
			foreach (DataTable item in relatedItems)
			{
				AttributeTable parentAttributes = new AttributeTable(item);

				DataRow row = parentAttributes.GetRow("folderType");
				if(row != null)
				{
					switch (Convert.ToString(row[ValueAttributeText]))
					{
						case "PSDGroupDevice":
							long childId = Convert.ToInt64(parentAttributes.GetValue("folderNameId", ValueAttributeText));
							if (Children.Contains(childId))
							{
								Children[childId].UpdateAttributes();
							}
							else
							{
								new PSDGroupDevice(childId, this);
							}
							break;
					}
				}
			}

			// The station dummy is searched for among this object's siblings. If it is not yet in
			// Parent.Children, no device is re-parented on this pass and all devices stay here.
			IObjectBase configStationDummy = null;
			foreach (IObjectBase configStation in Parent.Children)
			{
				if(configStation.Type == ObjectType.PSDConfigStationDummy)
				{
					configStationDummy = configStation;
				}
			}

			if(configStationDummy != null)
			{
				// Devices are collected into a separate list first, because moving one removes it
				// from Children and would break enumeration of that collection.
				ArrayList devices = new ArrayList();
				foreach (IObjectBase device in Children)
				{
					if(device.Type == ObjectType.PSDGroupDevice)
					{
						devices.Add(device);
					}
				}

				foreach (IObjectBase device in devices)
				{
					AttributeTable attributes = new AttributeTable(device.Data);
					long substationId = Convert.ToInt64(attributes.GetValue("substationId", ValueAttributeText));
					// A substationId of 0 or less means unassigned. For example, substationId 7
					// moves the device under the PSDConfigStation with Id 7, while a value that
					// matches no station leaves the device here.
					if (substationId > 0)
					{
						foreach (IObjectBase station in configStationDummy.Children)
						{
							if (station.Type == ObjectType.PSDConfigStation && station.Id == substationId)
							{
								device.Parent.Children.Remove(device.Id);
								device.Parent = station;
							}
						}
					}
				}
			}

			Notify(NotificationType.ModifyChildren);
		}

		public override void ValidateAttributes (AttributeTable data)
		{
		}

		public override void SaveAttributesToDatabase ()
		{
		}

		public override bool IsConstantObject()
		{
			return true;
		}

		#endregion

		protected override bool IsAttributeToImport(string p_strName)
		{
			return false;
		}
	}
}
