using System;
using System.Data;
using Microsoft.Win32;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/// <summary>
	/// The project object of the configuration tree.
	/// </summary>
	public class ProjectObject : ObjectBase
	{
		protected static readonly string RootDirForTemporaryFilesAttrName = "RootDirForTemporaryFiles";
		protected static readonly string DatabaseBackupDirectoryAttrName = "DatabaseBackupDirectory";

		/// <summary>
		/// Constructor for a project that does not exist in the database yet: it builds the
		/// attribute table and fills the system folders from the registry.
		/// </summary>
		public ProjectObject(IObjectBase parent)
			: base(parent)
		{
			//assign the type of this object
			m_Type = ObjectType.Project;

			// The table must be added to the data set before InsertAttributeIntoTable, which looks
			// it up by AttributeTableName.
			DataTable attributeTable = CreateAttributeTable();
			m_Data.Tables.Add(attributeTable);

			// now we have to insert all attributes into the tables
			InsertAttributeIntoTable(
				m_Data.Tables[AttributeTableName],
				NameAttributeKey,
				"##/Resources/PSDGroupBase/Attributes/folderName",
				"PSD",
				"",
				"##/Resources/Categories/Common",  
				"PGTextBox",
				'Y',
				'Y',
				Siemens.EVDAVIO.Sicam.PSD.Common.DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

			// The table and its rows must exist at this point, because the folder values are
			// compared with and written into it.
			UpdateSystemDependingAttributes();
		}

		/// <summary>
		/// Constructor for a project loaded by id; the attributes are rebuilt through
		/// UpdateAttributes, and the registry folders are not read here.
		/// </summary>
		public ProjectObject(long id, IObjectBase parent) :
			base(id, parent)
		{
			//assign the type of this object
			m_Type = ObjectType.Project;

			UpdateAttributes();
		}

		/// <summary>
		/// Implementation of abstract property <see cref="Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase.NameAttributeKey"/>.
		/// </summary>
		public override string NameAttributeKey
		{
			// Key of the mandatory name attribute; the table rows for the name are keyed by this
			// string.
			get {return "projectName";}
		}

		/// <summary>
		/// Implementation of virtual property <see cref="Siemens.EVDAVIO.Sicam.PSD.UI.Business.ObjectBase.PossibleChildTypes"/>.
		/// </summary>
		public override Type[] PossibleChildTypes
		{
			get 
			{
				// A project takes no child objects, so an empty array is returned rather than
				// null.
				Type[] allowedTypes = null;
				allowedTypes = new Type[]{};
				return allowedTypes;
			}
		}

		/// <summary>
		/// Override for the <see cref="Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase.Delete(bool,bool)"/> method.
		/// </summary>
		/// <param name="removeFromParentList">A parameter for the internal Delete method.</param>
		/// <param name="removeDataBaseEntry">A parameter for the internal Delete method.</param>		
		public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
		{
			// now we have to call the base method to delete the
			// object.
			base.Delete(removeFromParentList, removeDataBaseEntry);
		}

		/// <summary>
		/// This method is used to save all <see cref="AttributeTable"/>s to the 
		/// database.
		/// </summary>
		public override void SaveAttributesToDatabase()
		{
			// only when the object was not saved in the db
			// the id is smaller than 0 -> create a new object in the database
			if (m_Id < 0)
			{
				// A negative id marks a project that is not in the database yet; the browser node
				// and the new-object event are raised only in that case.
				Parent.Notify(NotificationType.NewObject);
				Manager.FireNewObject(this, Type, new NotificationEventArgs(NotificationType.NewObject));
			}

			// the project has to be saved first
			SaveProjectAttributesToDatabase();
			// then the ProjectObject has to call the rest of the SaveAttriubtesToDtabase
			// method to save all other data tables into the db.
			base.SaveAttributesToDatabase();
		}

		/// <summary>
		/// This method is used to validate data of this object.
		/// </summary>
		/// <param name="data">The attribute table to validate.</param>
		public override void ValidateAttributes(AttributeTable data)
		{
			// first validate all default attributes		
			base.ValidateAttributes(data);

			// then validate specified object attributes
			ValidateHelper.CheckValueRange(data.GetRow("prjId"), "attributeValue", 1, 32);
		}

		/// <summary>
		/// Update all attributes of a project. Updates are e.g. done, if 
		/// The language was changed.
		/// </summary>
		public override void UpdateAttributes()
		{
			// The base update runs first, then the attribute table is rebuilt and listeners are
			// told to refresh.
			base.UpdateAttributes ();

			DataTable attributeTable = CreateAttributeTable();
			m_Data.Tables.Add(attributeTable);

			// now we have to insert all attributes into the tables
			InsertAttributeIntoTable(
				m_Data.Tables[AttributeTableName],
				NameAttributeKey,
				"##/Resources/PSDGroupBase/Attributes/folderName",
				"PSD",
				"",
				"##/Resources/Categories/Common",  
				"PGTextBox",
				'Y',
				'Y',
				Siemens.EVDAVIO.Sicam.PSD.Common.DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

			Notify(NotificationType.ModifyAttributes);
		}

		public void ChangeDSIServerCompKey()
		{
			ChangeCompKey("DSIServerCompKey");
		}	

		public void ChangeSystemDriverCompKey()
		{
			ChangeCompKey("SystemDriverCompKey");
		}	

		protected void UpdateSystemDependingAttributes()
		{
			AttributeTable attributeTable = new AttributeTable(m_Data.Tables[AttributeTableName]);

			RegistryKey localMachineKey = Registry.LocalMachine;
			// Reads from HKEY_LOCAL_MACHINE; if the key or one of the values is missing, the calls
			// below throw.
			RegistryKey pathKey = localMachineKey.OpenSubKey(@"Software\Siemens\SICAM PAS\Paths");

			// temporary directory
			string tempDir = pathKey.GetValue("TEMP_DIR").ToString();
			// The value is written only when it differs from the registry, so an unchanged folder
			// leaves the row untouched.
			if(attributeTable.GetValue(RootDirForTemporaryFilesAttrName, "attributeValue").ToString() != tempDir)
			{
				attributeTable.SetValue(RootDirForTemporaryFilesAttrName, "attributeValue", tempDir);
			}

			// database backup dir
			string backupDir = pathKey.GetValue("DB_DIR").ToString();
			if(attributeTable.GetValue(DatabaseBackupDirectoryAttrName, "attributeValue").ToString() != backupDir)
			{
				attributeTable.SetValue(DatabaseBackupDirectoryAttrName, "attributeValue", backupDir);
			}
		}

		protected void SaveProjectAttributesToDatabase()
		{
			foreach (DataTable attrTable in m_Data.Tables)
			{
				foreach (DataRow attributeRow in attrTable.Rows)
				{
					object visibleNameId = attributeRow["visibleNameId"];
				}
			}
		}

		protected void ChangeCompKey(string attributeName)
		{
			AttributeTable attributeTable = new AttributeTable(m_Data.Tables[AttributeTableName]);
			DataRow collectionRow = attributeTable.GetRow(attributeName);

			// The counter is stored as text, so it is parsed, raised by one and written back as a
			// string; for example "7" becomes "8". A value of int.MaxValue wraps to a negative
			// number in the default unchecked context.
			int compKey = Convert.ToInt32(collectionRow["attributeValue"]);
			compKey++;

			collectionRow["attributeValue"] = compKey.ToString();			
		}
	}
}
