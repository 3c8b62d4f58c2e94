/*
 * Hidden root that builds the configuration substations. On each refresh it reads the related
 * items of its fixed id, refreshes each existing PSDConfigStation child and creates the ones not
 * yet present. It has no attributes of its own to validate, save or import, and it reports itself
 * as constant.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// This configuration station is hidden. This station holds all configuration substations.
	public class PSDConfigStationDummy : PSDGroupBase
	{
		#region Protected Constants
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		public PSDConfigStationDummy(long id, IObjectBase parent) : base(id, parent)
		{
			// The id passed in is overridden, so every instance has id -4. The configuration dummy
			// shares this id and is told apart only by type.
			m_Id   = -4;
			m_Type = ObjectType.PSDConfigStationDummy;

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
				System.Type[] types = { typeof(PSDGroupStation) };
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
					// Only related items whose folderType is PSDGroupStation produce a child. Rows
					// without folderType or with another type are skipped, and the child id comes
					// from folderNameId.
					switch (Convert.ToString(row[ValueAttributeText]))
					{
						case "PSDGroupStation":
							long childId = Convert.ToInt64(parentAttributes.GetValue("folderNameId", ValueAttributeText));
							if (Children.Contains(childId))
							{
								Children[childId].UpdateAttributes();
							}
							else
							{
								new PSDConfigStation(childId, this);
							}
							break;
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
