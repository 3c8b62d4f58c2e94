/*
 * Represents a configuration substation that groups devices. It loads its own attribute row from
 * the database and keeps its name in step with the station object of the same id. On deletion it
 * hands its devices back to the configuration dummy. The substationId attribute links the two
 * sides: the configuration dummy moves a device under the station whose id equals a positive
 * substationId, and Delete resets that value to 0.
 */
using System;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for configuration substation.
	public class PSDConfigStation : PSDGroupBase
	{
		#region Protected Constants
		protected static readonly string NameAttributeText  = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion
		
		public PSDConfigStation(long id, IObjectBase parent) : base(id, parent)
		{
			m_Type = ObjectType.PSDConfigStation;

			UpdateAttributes();
		}

		#region Public Properties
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

			// Load own attributes.
			DataTable attrTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(attrTable);
			Notify(NotificationType.ModifyAttributes);
		}

		public override void SaveAttributesToDatabase()
		{
			// The station object is looked up by this station's own id under the PSDGroupStation
			// type. If it is missing or its name already matches, nothing is written and the base
			// save is skipped.
			IObjectBase obj = Manager.FindObject(Id, ObjectType.PSDGroupStation);
			if (obj != null && obj.Name != Name)
			{
				obj.Name = Name;
				AttributeTable at = new AttributeTable(obj.Data);
				at.SetValue("folderName", ValueAttributeText, Name.ToString());
				obj.Notify(NotificationType.ModifyName);
				base.SaveAttributesToDatabase();
			}
		}

		public override void Delete (bool removeFromParentList, bool removeDataBaseEntry)
		{
			// Both dummy roots use id -4, so the type argument is what selects the configuration
			// dummy rather than the station dummy.
			IObjectBase parent = Manager.FindObject(-4L, ObjectType.PSDConfigurationDummy);

			// The children are copied first because Children.Remove in the next loop changes the
			// collection being enumerated.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach(IObjectBase item in Children)
			{
				list.Add(item);
			}

			foreach (IObjectBase group in list) {
				AttributeTable at = new AttributeTable(group.Data);
				at.SetValue("substationId", ValueAttributeText, "0");
				group.Notify(NotificationType.ModifyAttributes);
				Children.Remove(group.Id);
				group.Parent = parent;
				group.Parent.Notify(NotificationType.ModifyChildren);
			}

			base.Delete(removeFromParentList, removeDataBaseEntry);
		}
		#endregion
	}
}
