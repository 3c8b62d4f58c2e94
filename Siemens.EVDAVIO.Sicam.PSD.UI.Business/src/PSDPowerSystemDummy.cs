using System;
using System.Collections;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/// <summary>
	/// Root object that loads the networks; it has no editable attributes of its own and allows no
	/// operations.
	/// </summary>
	public class PSDPowerSystemDummy : PSDGroupBase
	{
		protected static readonly string ValueAttributeText = "attributeValue";

		public PSDPowerSystemDummy(long id, IObjectBase parent)
			: base(id, parent)
		{
			// to handle update of powersystem dummy, we need a static id
			m_Id = -4;			
			m_Type = ObjectType.PSDPowerSystemDummy;

			UpdateAttributes();
		}

		#region PSDPowerSystemDummy properties

		public override string NameAttributeKey
		{
			get {return "folderName";}
		}
		
		public override Type[] PossibleChildTypes
		{
			get 
			{ 
				Type[] PossibleChildTypes = new Type[1];
				PossibleChildTypes[0] = typeof(PSDGroupNetwork);
				return PossibleChildTypes;
			}
		}

		public override int PossibleOperations
		{
			get { return 0; }
		}
		
		#endregion

		#region PSDPowerSystemDummy methods
		
		public override void UpdateAttributes()
		{
			//load from db
			base.UpdateAttributes();

			//create local table for relationship metadata
			DataTable dataTable = CreateAttributeTable();
			// A local attribute table is needed to hold folderName, which is not read from the
			// database.
			m_Data.Tables.Add(dataTable);

			//insert the non db attribute
			InsertFolderNameAttribute();

			// load all networks, that are assigned to this config
			ArrayList networkTables = m_DataBase.LoadRelatedItems(m_Type, m_Id);
			
			foreach (DataTable table in networkTables)
			{
				AttributeTable networkData = new AttributeTable(table);

				DataRow row = networkData.GetRow("folderType");

				if (row != null)
				{
					//which objecttype ?
					string sType = Convert.ToString(row[ValueAttributeText]);
					switch(sType)					
					{
						case "PSDGroupNetwork":
							long nNetworkId = Convert.ToInt64(networkData.GetValue("folderNameId", ValueAttributeText));
							if (Children.Contains(nNetworkId))
								Children[nNetworkId].UpdateAttributes();
							else
								new PSDGroupNetwork(nNetworkId, this);
							break;
					}
				}
			}
			// the children read again (the views' trees follow them; nothing takes NewObject)
			Notify(NotificationType.ModifyChildren);
		}

		public override void ValidateAttributes(AttributeTable data)
		{
			// no validation
		}

		/// <summary>
		/// Nothing is stored, because this object has no database record of its own.
		/// </summary>
		public override void SaveAttributesToDatabase()
		{
		}

		protected override bool IsAttributeToImport(string p_strName)
		{
			// do nothing due, that we do not want to import powersystem dummy attributes
			return false;
		}

		#endregion

	}
}
