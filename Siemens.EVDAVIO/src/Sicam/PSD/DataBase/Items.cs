/*
 * Builds, loads, stores and deletes configuration objects held as DataTables, each kind chosen by
 * an ObjectType. Every database call creates a fresh DatabaseObjectBase for the type and wraps the
 * work in a static read or write Transaction, which a finally block closes. Any failure inside
 * that work is rethrown as DataBaseException, with the original as inner exception. When a load
 * finds nothing, the result is replaced by a default attribute table whose rows give each
 * property's name, display key, default value, allowed values, category, control, flags and
 * length. RelatedTypes maps a parent type to the child types that LoadRelatedItems gathers, and
 * line objects also carry a separate segment value table.
 */
using System;
using System.Data;
using System.Collections;

using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.DataBase
{

	/// <summary>
	/// Zum Suchen, Erstellen und Modifizieren aller Objekte.
	/// </summary>
  public class Items : IItems
	{
		/// <summary>
		/// Name given to every attribute table built by CreateAttributeTable. It is private, so
		/// callers see it only as the returned table's TableName.
		/// </summary>
		private static readonly string AttributeTableName		= "ObjectProperties";

    /// <summary>
    /// Public name of the segment value table built by CreateDefaultSectionTable, so callers can
    /// recognise that table by its TableName.
    /// </summary>
    public static readonly string LineSectionTableName = "LineSectionTable";

    #region Constructor

		/// <summary>
		/// Returniert ein neues "Items" Objekt.
		/// </summary>
		public Items() {}

		#endregion Constructor

		#region Interface

    /// <summary>
    /// Laed das angegebene Object.
    /// </summary>
    /// <param name="type">Typ des Objectes.</param>
    /// <param name="id">Id des Objectes.</param>
    /// <returns>DataTable; ein Default-Object, wenn kein Object gefunden wird.</returns>
    /// <exception cref="DataBaseException">Wenn beim Laden ein Fehler auftritt,
    /// wird eine DataBaseException geworfen.</exception>
    public DataTable LoadItem(ObjectType type, long id)
    {
      // The factory is created before the transaction opens. Any exception from
      // CreateDatabaseObject therefore reaches the caller unwrapped, and no read is started or
      // ended for it.
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(type);
      DataTable dataTable = null;

      Transaction.StartRead();
      // Only Load sits inside the try. Its exceptions become a DataBaseException with the same
      // message and the original as inner exception, and the finally block still ends the read, so
      // StartRead and EndRead stay paired on every path.
      try {
        dataTable = nodeFactory.Load(id);
      } 
      catch (Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndRead();
      }

      // A null result means nothing was loaded for this id, and the caller gets a default table
      // for the type instead. A null check on the result therefore cannot tell a missing object
      // from a new one. The default is built after the read has ended because it needs no database
      // access.
      if (dataTable == null) {
        dataTable = CreateDefaultItem(type);
      }

      return dataTable;
    }


    /// <summary>
    /// Works like the other LoadItem overload but also hands back the factory's Values table
    /// through valueTable, read on the same factory right after Load and inside the same read. If
    /// Load throws, valueTable keeps what the caller passed in. If Load returns null, valueTable is
    /// still overwritten with Values, while only the attribute table is replaced by a default. No
    /// default value table is made here; that is left to CreateDefaultValueTable.
    /// </summary>
    public DataTable LoadItem(ObjectType type, long id, ref DataTable valueTable)
    {
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(type);
      DataTable dataTable = null;

      Transaction.StartRead();
      try {
        dataTable  = nodeFactory.Load(id);
        valueTable = nodeFactory.Values;
      } 
      catch (Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndRead();
      }

      if (dataTable == null) {
        dataTable = CreateDefaultItem(type);
      }

      return dataTable;
    }


    /// <summary>
    /// Speichert das angegebene Object.
    /// </summary>
    /// <param name="type">Typ des Objectes.</param>
    /// <param name="id">Id des Objectes.</param>
    /// <param name="dataTable">DataTable mit dem zu speichernden Object.</param>
    /// <exception cref="DataBaseException">Wenn ein Fehler beim Speichern auftritt,
    /// wird eine DataBaseException geworfen.</exception>
    public void StoreItem(ObjectType type, ref long id, DataTable dataTable)
    {
      // Store receives id by reference, so any value Store writes to it reaches this method's
      // caller.
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(type);

      // Writes use the StartWrite and EndWrite pair, not the read pair. The finally block ends the
      // write even when Store throws, and the failure then surfaces as DataBaseException.
      Transaction.StartWrite();
      try  {
        nodeFactory.Store(ref id, dataTable);
      } 
      catch (Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndWrite();
      }
    }


    /// <summary>
    /// Stores a value table together with the attributes. Values must be set before Store is
    /// called, because Store runs on this same factory object and can only see what has been
    /// assigned to it by then.
    /// </summary>
    public void StoreItem(ObjectType type, ref long id, DataTable dataTable, DataTable valueTable)
    {
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(type);

      Transaction.StartWrite();
      try  {
        nodeFactory.Values = valueTable;
        nodeFactory.Store(ref id, dataTable);
      } 
      catch (Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndWrite();
      }
    }


    /// <summary>
    /// Loescht das angegebene Object.
    /// </summary>
    /// <param name="type">Typ des zu loeschenden Objectes.</param>
    /// <param name="id">Id des zu loeschenden Objectes.</param>
    /// <exception cref="DataBaseException">Wenn das Object nicht geloescht werden kann,
    /// wird eine DataBaseException geworfen.</exception>
    public void DeleteItem(ObjectType type, long id)
    {
      // Deletion uses the same per-type factory inside a write transaction. A failure inside
      // Delete comes back as DataBaseException, and the write is still ended.
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(type);

      Transaction.StartWrite();
      try  {
        nodeFactory.Delete(id);
      } 
      catch (Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndWrite();
      }
    }

    /// <summary>
    /// Laed alle Kind-Objecte.
    /// </summary>
    /// <param name="parentType">Typ des Parent-Objectes.</param>
    /// <param name="parentId">Id des Parent-Objectes.</param>
    /// <returns>ArrayList mit Kind-Objecten als DataTable.</returns>
    /// <exception cref="DataBaseException">Wenn beim Laden ein Fehler auftritt,
    /// wird eine DataBaseException geworfen.</exception>
    public ArrayList LoadRelatedItems(ObjectType parentType, long parentId)
    {
      // ArrayList der geladenen Items
      ArrayList temp   = new ArrayList();
      // The order of RelatedTypes fixes the order of the result. For a PSDGroupDevice parent, all
      // loaded PSDGroupDauGroup tables come first, then PSDGroupDau, then PSDGroupChannel. A
      // parent type with no child types gives an empty list, never null.
      ObjectType[] childTypeList = RelatedTypes(parentType);

      foreach (ObjectType childType in childTypeList)    {
        // Each child type is loaded in its own read transaction inside LoadRelatedItemsByType. A
        // DataBaseException for any type stops the loop and discards the items gathered so far.
        ArrayList itemsByType = LoadRelatedItemsByType(childType, parentType, parentId);
        // A null list from LoadDirectory is skipped. The foreach casts each element to DataTable,
        // so an element of another type would raise InvalidCastException.
        if (itemsByType != null) {
          foreach (DataTable item in itemsByType)
            temp.Add(item);
        }
      }

      return temp;
    }

    /// <summary>
    /// Erstelllt ein Default-Objekt vom angegebenen Typen.
    /// </summary>
    /// <param name="type">Der angegebene Typ.</param>
    /// <returns>DefaultObject.</returns>
    public DataTable CreateDefaultItem(ObjectType type)
    {
      // Every type starts from the same nine column layout; a type with no case below, such as
      // PSDConfigurationDummy or Meas, gets that empty table with no rows rather than null.
      DataTable retValue = CreateAttributeTable();

      // PSDGroupStation and PSDConfigStation share the same default rows. Each helper appends rows
      // in its call order, so the row order of the result follows that helper.
      switch(type) {
        case ObjectType.PSDTopologyBusBar:
          CreateDefaultBusbar(retValue);
          break;

        case ObjectType.PSDGroupChannel:
          CreateDefaultChannel(retValue);
          break;

        case ObjectType.PSDGroupChannelGroup:
          CreateDefaultChannelGroup(retValue);
          break;

        case ObjectType.PSDGroupDau:
          CreateDefaultDau(retValue);
          break;

        case ObjectType.PSDGroupDauGroup:
          CreateDefaultDauGroup(retValue);
          break;

        case ObjectType.PSDGroupDevice:
          CreateDefaultDevice(retValue);
          break;

        case ObjectType.PSDTopologyFeeder:
          CreateDefaultFeeder(retValue);
          break;

        case ObjectType.PSDGroupLine:
          CreateDefaultLine(retValue);
          break;

        case ObjectType.PSDGroupNetwork:
          CreateDefaultNetwork(retValue);
          break;

        case ObjectType.PSDGroupStation:
        case ObjectType.PSDConfigStation:
          CreateDefaultStation(retValue);
          break;
      }

      return retValue;
    }

    /// <summary>
    /// Erstelllt ein Default-Value-Objekt vom angegebenen Typen.
    /// </summary>
    /// <param name="type">Der angegebene Typ.</param>
    /// <returns>DefaultValueObject.</returns>
    public DataTable CreateDefaultValueTable(ObjectType type)
    {
      // Only PSDGroupLine has a value table: the segment table holding one default segment row.
      // Every other type returns null, so callers must check the result before using it.
      DataTable retValue = null;

      switch(type)  {
        case ObjectType.PSDGroupLine:
          retValue = CreateDefaultSectionTable();
          AddDefaultSection(retValue);
          break;
      }

      return retValue;
    }

    /// <summary>
    /// Appends another default segment row and ignores a null table. The row always has
    /// SegmentNumber and ValueId 1, so after a second call the table holds two rows with ValueId 1.
    /// The key is only recorded in ExtendedProperties, so the DataTable does not reject the second
    /// row. A table without the segment columns makes the row assignments throw ArgumentException.
    /// </summary>
    public void AddDefaultSegment(DataTable valueTable)
    {
      if (valueTable != null) {
        AddDefaultSection(valueTable);
      }
    }

		/// <summary>
		/// These four methods expose the same static Transaction calls that the item methods use,
		/// for callers that bracket their own work. Each Start is matched by its End, as the item
		/// methods do in their finally blocks.
		/// </summary>
		public void StartReadTransaction()
		{
			Transaction.StartRead();
		}

		public void EndReadTransaction()
		{
			Transaction.EndRead();
		}

		/// <summary>
		/// Write counterpart of StartReadTransaction; it is closed by EndWriteTransaction, not by
		/// EndReadTransaction.
		/// </summary>
		public void StartWriteTransaction()
		{
			Transaction.StartWrite();
		}

		public void EndWriteTransaction()
		{
			Transaction.EndWrite();
		}


		#endregion Interface

		#region Private

    /// <summary>
    /// Appends the busbar defaults to attrTable, which must have the columns from
    /// CreateAttributeTable. The two char arguments before the length are readOnly and visible, as
    /// 'Y' or 'N'. Here folderName is editable and visible, while the id rows are read-only and
    /// hidden. The voltageMeasurement drop-down passes -1 as its length instead of
    /// DOMAIN_FOLDERNAME_NN.
    /// </summary>
    public static void CreateDefaultBusbar(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName",         "##/Resources/PSDTopologyBusBar/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId",       "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType",         "folderType", 
        "PSDTopologyBusBar", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    // network is a visible combo box whose default and available values are both a single
	    // space, so this row supplies no list entries of its own.
	    InsertAttributeIntoTable(attrTable, "network",            "##/Resources/PSDTopologyBusBar/Attributes/network", 
        " ", " ", "##/Resources/Categories/Assignments", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "voltageMeasurement", "##/Resources/PSDTopologyBusBar/Attributes/voltageMeasurement", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsMeasChannels", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "substationId",       "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    // Rows whose category is "Reference" name the referenced object type in availableValues,
	    // here PSDGroupNetwork, and start with the id "0".
	    InsertAttributeIntoTable(attrTable, "networkId",          "networkId", 
		    "0", "PSDGroupNetwork", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "teflDeviceId",       "teflDeviceId", 
		    "0", "PSDGroupDevice", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "voltageMeasurementId", "voltageMeasurementId", 
		    "0", "", "voltageMeasurementId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Channel defaults. Unlike the busbar, folderName is read-only here. Combo rows list their
    /// allowed values after a "##" marker, separated by semicolons, and each default is one of
    /// those entries, as "Other" in Voltage;Current;Other or "Undefined" at the end of the phase
    /// list.
    /// </summary>
    public static void CreateDefaultChannel(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupChannel/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupChannel", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    // channelGroupNumber is read-only and hidden, and it starts empty rather than with "0"
	    // like the other id rows.
	    InsertAttributeIntoTable(attrTable, "channelGroupNumber", "channelGroupNumber", 
        "", "", "channelGroupNumber", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "legend", "##/Resources/PSDGroupChannel/Attributes/legend", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "shortName", "##/Resources/PSDGroupChannel/Attributes/shortName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "channelNumber", "##/Resources/PSDGroupChannel/Attributes/channelNumber", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "quantity", "##/Resources/PSDGroupChannel/Attributes/quantity", 
        "Other", "##Voltage;Current;Other", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "timeSkew", "##/Resources/PSDGroupChannel/Attributes/timeSkew", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "phase", "##/Resources/PSDGroupChannel/Attributes/phase", 
        "Undefined", "##A;B;C;AB;BC;CA;N;Res;Mono;Undefined", "##/Resources/Categories/Common", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "inverted", "##/Resources/PSDGroupChannel/Attributes/inverted", 
        "No", "##No;Yes", "##/Resources/Categories/Common", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    // The row is stored under the name "element" but takes its display key from the feeder
	    // resource entry. The elementId row below holds the matching reference as a
	    // PSDTopologyFeeder id.
	    InsertAttributeIntoTable(attrTable, "element", "##/Resources/PSDGroupChannel/Attributes/feeder", 
        " ", "SelectElement", "##/Resources/Categories/Assignments", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "elementId", "elementId", 
        "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Channel group defaults. folderName is read-only but visible here, and quantity reuses the
    /// channel's display key and list, so both offer the same choices.
    /// </summary>
    public static void CreateDefaultChannelGroup(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupChannelGroup/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupChannelGroup", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "quantity", "##/Resources/PSDGroupChannel/Attributes/quantity", 
        "Other", "##Voltage;Current;Other", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "wiringType", "##/Resources/PSDGroupChannelGroup/Attributes/wiringType", 
        "Undefined", "##Star;Delta;Single;Triple;Undefined", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "element", "##/Resources/PSDGroupChannelGroup/Attributes/feeder", 
        " ", "SelectElement", "##/Resources/Categories/Assignments", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "elementId", "elementId", 
        "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Defaults for PSDGroupDau. quantity is read-only and hidden here, unlike the visible quantity
    /// rows of channel and channel group. wiringType1 and wiringType2 are hidden fields that start
    /// at "0".
    /// </summary>
    public static void CreateDefaultDau(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupDau/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupDau", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "dauName", "##/Resources/PSDGroupDau/Attributes/dauName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "dauNumber", "##/Resources/PSDGroupDau/Attributes/dauNumber", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "dauType", "##/Resources/PSDGroupDau/Attributes/dauType", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "quantity", "##/Resources/PSDGroupChannel/Attributes/quantity", 
        "Other", "##Voltage;Current;Other", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "wiringType1", "wiringType1", 
        "0", "", "wiringType1", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "wiringType2", "wiringType2", 
        "0", "", "wiringType2", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "element", "##/Resources/PSDGroupDau/Attributes/feeder", 
        " ", "SelectElement", "##/Resources/Categories/Assignments", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "elementId", "elementId", 
        "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Defaults for PSDGroupDauGroup. There is no element drop-down, and the elementId row uses its
    /// own name as category with no referenced type, unlike the "Reference" rows of the other
    /// types. nominalVoltage carries "$$double;en-US" in availableValues instead of a "##" list.
    /// </summary>
    public static void CreateDefaultDauGroup(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupDauGroup/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupDauGroup", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "groupName", "##/Resources/PSDGroupDauGroup/Attributes/groupName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "groupNumber", "##/Resources/PSDGroupDauGroup/Attributes/groupNumber", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "nominalVoltage", "##/Resources/PSDGroupDauGroup/Attributes/nominalVoltage", 
        "", "$$double;en-US", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    InsertAttributeIntoTable(attrTable, "elementId", "elementId", 
      "0", "", "elementId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Device defaults. family starts at the first entry of its three-entry list. substationId here
    /// is a "Reference" row to PSDGroupStation, while the channel, PSDGroupDau and feeder defaults
    /// keep substationId as a plain hidden field.
    /// </summary>
    public static void CreateDefaultDevice(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupDevice/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupDevice", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "family", "##/Resources/PSDGroupDevice/Attributes/family", 
        "SIMEAS_Recorder", "##SIMEAS_Recorder;OSCILLOSTORE;ProtectionRelays", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "specificType", "##/Resources/PSDGroupDevice/Attributes/specificType", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'Y', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "substation", "##/Resources/PSDGroupDevice/Attributes/substation", 
        " ", " ", "##/Resources/Categories/Assignments", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "element", "##/Resources/PSDGroupDevice/Attributes/feeder", 
        " ", "SelectElement", "##/Resources/Categories/Assignments", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "PSDGroupStation", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "elementId", "elementId", 
        "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Feeder defaults, the longest set. feederType's available values have no "##" marker and hold
    /// only the default itself, and that row is read-only. autoReclosing is added hidden. Two
    /// drop-downs take the voltage and current channels, and each has a hidden id row further down.
    /// </summary>
    public static void CreateDefaultFeeder(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDTopologyFeeder/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDTopologyFeeder", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "feederType", "##/Resources/PSDTopologyFeeder/Attributes/feederType", 
        "Transmission", "Transmission", "##/Resources/Categories/Common", "PGComboBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "nominalCurrent", "##/Resources/PSDTopologyFeeder/Attributes/nominalCurrent", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "maximalCurrent", "##/Resources/PSDTopologyFeeder/Attributes/maximalCurrent", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "starPoint", "##/Resources/PSDTopologyFeeder/Attributes/starPoint", 
        "Line", "##Line;Busbar", "##/Resources/Categories/FaultLocator", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "autoReclosing", "##/Resources/PSDTopologyFeeder/Attributes/autoReclosing", 
        "No", "##Yes;No;ThreePhase;SinglePhase", "##/Resources/Categories/FaultLocator", "PGComboBox", 'N', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "voltageMeasurement", "##/Resources/PSDTopologyFeeder/Attributes/voltageMeasurement", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsMeasChannels", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "currentMeasurement", "##/Resources/PSDTopologyFeeder/Attributes/currentMeasurement", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsMeasChannels", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "networkId", "networkId", 
        "0", "", "networkId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "substationId", "substationId", 
        "0", "", "substationId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "busbarId", "busbarId", 
        "0", "", "busbarId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    InsertAttributeIntoTable(attrTable, "lineId", "lineId", 
      "0", "", "lineId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    // teflDeviceId is the feeder's only "Reference" row and points to PSDGroupDevice. The
	    // network, substation, busbar, line and measurement ids are plain hidden fields.
	    InsertAttributeIntoTable(attrTable, "teflDeviceId", "teflDeviceId", 
        "0", "PSDGroupDevice", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "voltageMeasurementId", "voltageMeasurementId", 
		    "0", "", "voltageMeasurementId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "currentMeasurementId", "currentMeasurementId", 
        "0", "", "currentMeasurementId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Line defaults. Two drop-down pairs sit in different categories: leftFeeder and rightFeeder
    /// under AssignmentsSingleLine, and feeder1 and feeder2 under AssignmentsDoubleLine. Only the
    /// left and right feeders get Reference id rows. Segment data lives in the table from
    /// CreateDefaultValueTable, not here.
    /// </summary>
    public static void CreateDefaultLine(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupLine/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupLine", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "networkId", "networkId", 
        "0", "", "networkId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "doubleLine", "##/Resources/PSDGroupLine/Attributes/doubleLine", 
        "No", "##No;Yes", "##/Resources/Categories/Common", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "leftFeeder", "##/Resources/PSDGroupLine/Attributes/leftFeeder", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsSingleLine", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "rightFeeder", "##/Resources/PSDGroupLine/Attributes/rightFeeder", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsSingleLine", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "feeder1", "##/Resources/PSDGroupLine/Attributes/feeder1", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsDoubleLine", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "feeder2", "##/Resources/PSDGroupLine/Attributes/feeder2", 
        " ", "SelectElement", "##/Resources/Categories/AssignmentsDoubleLine", "PGDropDownCtrl", 'N', 'Y', -1);
	    InsertAttributeIntoTable(attrTable, "leftFeederId", "leftFeederId", 
		    "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "rightFeederId", "rightFeederId", 
		    "0", "PSDTopologyFeeder", "Reference", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }

    /// <summary>
    /// Network defaults, with no id or reference rows beyond the three common ones.
    /// nominalFrequency defaults to the middle entry of its three-entry list. groundingMode is
    /// added hidden, like folderNameId and folderType.
    /// </summary>
    public static void CreateDefaultNetwork(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName",
          "##/Resources/PSDGroupNetwork/Attributes/folderName", 
        "", "",
          "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

      InsertAttributeIntoTable(attrTable, "folderNameId",
          "folderNameId", 
				"-1", "",
          "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

      InsertAttributeIntoTable(attrTable, "folderType", 
          "folderType", 
        "PSDGroupNetwork", "", 
          "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

      InsertAttributeIntoTable(attrTable, "nominalFrequency", 
          "##/Resources/PSDGroupNetwork/Attributes/nominalFrequency", 
        "NF50", "##NF16;NF50;NF60", 
          "##/Resources/Categories/Common", "PGComboBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

	    InsertAttributeIntoTable(attrTable, "nominalVoltage", 
          "##/Resources/PSDGroupNetwork/Attributes/nominalVoltage", 
        "", "$$double;en-US", 
          "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

	    InsertAttributeIntoTable(attrTable, "operatingVoltage", 
          "##/Resources/PSDGroupNetwork/Attributes/operatingVoltage", 
        "", "$$double;en-US", 
          "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);

	    InsertAttributeIntoTable(attrTable, "groundingMode", 
          "##/Resources/PSDGroupNetwork/Attributes/groundingMode", 
        "Solid", "##Solid;Impedance;Isolated", 
          "##/Resources/Categories/Common", "PGComboBox", 'N', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    
		}

    /// <summary>
    /// Station defaults hold only the three rows that every helper here starts with: folderName,
    /// folderNameId set to "-1", and folderType. CreateDefaultItem uses this helper for
    /// PSDConfigStation too, so that type also gets "PSDGroupStation" as its folderType.
    /// </summary>
    public static void CreateDefaultStation(DataTable attrTable)
    {
      InsertAttributeIntoTable(attrTable, "folderName", "##/Resources/PSDGroupStation/Attributes/folderName", 
        "", "", "##/Resources/Categories/Common", "PGTextBox", 'N', 'Y', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
      InsertAttributeIntoTable(attrTable, "folderNameId", "folderNameId", 
        "-1", "", "folderNameId", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
	    InsertAttributeIntoTable(attrTable, "folderType", "folderType", 
        "PSDGroupStation", "", "folderType", "PGTextBox", 'Y', 'N', DatabaseDomainLength.DOMAIN_FOLDERNAME_NN);
    }



		/// <summary>
		/// Erstellt ein default "ObjectProperties" DataTable.
		/// </summary>
		/// <returns>DataTable vom Definition "ObjectProperties".</returns>
		public static DataTable CreateAttributeTable() {
			// These column names must match the ones InsertAttributeIntoTable writes. readOnly and
			// visible are char columns holding 'Y' or 'N' in the rows built here, and
			// attributeValueLength is an int, -1 for the drop-down rows. The table is returned
			// empty.
			DataTable attributeDataTable	= new DataTable(AttributeTableName);

			attributeDataTable.Columns.Add("attributeName",			typeof(string));
			attributeDataTable.Columns.Add("visibleName",		    typeof(string));
			attributeDataTable.Columns.Add("attributeValue",		typeof(string));
			attributeDataTable.Columns.Add("availableValues",		typeof(string));
			attributeDataTable.Columns.Add("categoryTypeName",		typeof(string));
			attributeDataTable.Columns.Add("controlTypeName",		typeof(string));
      attributeDataTable.Columns.Add("readOnly",				typeof(char));
      attributeDataTable.Columns.Add("visible",				  typeof(char));
			attributeDataTable.Columns.Add("attributeValueLength",	typeof(int));

			return attributeDataTable;
		}

    /// <summary>
    /// Erstellt ein default "SectionTable" DataTable.
    /// </summary>
    /// <returns>DataTable vom Definition "SectionTable".</returns>
    public static DataTable CreateDefaultSectionTable() {
        // Each row holds one segment: its name, numbers, length, and the R, L and C columns with
        // suffixes 0, 1 and 2, plus input mode and the R0m and L0m columns.
        DataTable _SectionTable	= new DataTable(LineSectionTableName);

        _SectionTable.Columns.Add("SegmentName", typeof(string));
				_SectionTable.Columns.Add("SegmentNumber", typeof(int));
				_SectionTable.Columns.Add("ValueId", typeof(int));
				_SectionTable.Columns.Add("SegmentTypeId", typeof(int));
				_SectionTable.Columns.Add("SegmentLength", typeof(double));
				_SectionTable.Columns.Add("ModalTransformationId", typeof(int));
				_SectionTable.Columns.Add("SegmentR0", typeof(double));
				_SectionTable.Columns.Add("SegmentR1", typeof(double));
				_SectionTable.Columns.Add("SegmentR2", typeof(double));
				_SectionTable.Columns.Add("SegmentL0", typeof(double));
				_SectionTable.Columns.Add("SegmentL1", typeof(double));
				_SectionTable.Columns.Add("SegmentL2", typeof(double));
				_SectionTable.Columns.Add("SegmentC0", typeof(double));
				_SectionTable.Columns.Add("SegmentC1", typeof(double));
				_SectionTable.Columns.Add("SegmentC2", typeof(double));
				_SectionTable.Columns.Add("SegmentInputMode", typeof(int));
				_SectionTable.Columns.Add("SegmentR0m", typeof(double));
				_SectionTable.Columns.Add("SegmentL0m", typeof(double));
				// ValueId is marked as key only through ExtendedProperties under
				// Definitions.PrimaryKeyProperty. DataTable.PrimaryKey stays unset, so the table
				// itself enforces no uniqueness.
				_SectionTable.ExtendedProperties[Definitions.PrimaryKeyProperty] = new string [1] { "ValueId" };

        return _SectionTable;
    }

    private static void AddDefaultSection(DataTable valueTable)
    {
			// Fills one segment row with fixed starting values. SegmentR2, SegmentL2 and SegmentC2
			// are not set and stay DBNull. The int 1 given to SegmentLength is stored as 1.0 by
			// the double column.
			DataRow row = valueTable.NewRow();

			row["SegmentName"]       = "##/Resources/Segmente/Segment";
			row["SegmentNumber"]     = 1;
			row["ValueId"]           = 1;
			row["SegmentTypeId"]     = 1;
			row["SegmentLength"]     = 1;
			row["ModalTransformationId"] = 1;
			row["SegmentR0"]         = 0.2;
			row["SegmentR1"]         = 0.05;
      row["SegmentL0"]         = 0.002546479089470325;   // H
      row["SegmentL1"]         = 0.0006366197723675813;  // H
			row["SegmentC0"]         = 1e-08;
			row["SegmentC1"]         = 1e-08;
			row["SegmentInputMode"]  = 3;
      row["SegmentR0m"] = 0.02;
      row["SegmentL0m"] = 0.00025464790894703254;  // H

			// NewRow only creates a row with the table's schema; the row becomes part of the table
			// here.
			valueTable.Rows.Add(row);

    }

		/// <summary>
		/// Appends one attribute row and returns it; the callers here ignore the return value. The
		/// first eight columns must exist, or the assignment throws ArgumentException.
		/// attributeValueLength is written only when the table has that column, so a table without
		/// it still accepts rows.
		/// </summary>
		private static DataRow InsertAttributeIntoTable(DataTable attributeDataTable, 
			string attributeName,
			string visibleName,
			string attributeValue,
			string availableValue,
			string categoryTypeName,
			string controlTypeName,
			char readOnly,
			char visible,
			int attributeValueLength)
		{
			DataRow row = attributeDataTable.NewRow();

			row["attributeName"]		= attributeName;
			row["visibleName"]		    = visibleName;
			row["attributeValue"]		= attributeValue;
			row["availableValues"]		= availableValue;
			row["categoryTypeName"]		= categoryTypeName;
			row["controlTypeName"]		= controlTypeName;
		  row["readOnly"]             = readOnly;
      row["visible"]              = visible;
			if (attributeDataTable.Columns.IndexOf("attributeValueLength") >= 0) {
			row["attributeValueLength"]	= attributeValueLength;
			}

			attributeDataTable.Rows.Add(row);

			return row;
		}

    #endregion Private

    #region "protected" Methoden

    /// <summary>
    /// Gibt alle untergeordneten Objektarten als ObjectType[] zurueck.
    /// </summary>
    /// <param name="type">Objektart des Objektes.</param>
    /// <returns>ObjectType[]</returns>
    public static ObjectType[] RelatedTypes(ObjectType type)
    {
      // Each call returns a new array, so callers may change it freely. Types without children,
      // and any type not listed, give an empty array. Each type with Dummy in its name maps to
      // exactly one child type. The station variants differ: PSDGroupStation lists five child
      // types, PSDConfigStation only PSDGroupDevice.
      switch (type) {
        case ObjectType.PSDConfigurationDummy:
          return new ObjectType[] { ObjectType.PSDGroupDevice };
        case ObjectType.PSDConfigStationDummy:
          return new ObjectType[] { ObjectType.PSDGroupStation };
        case ObjectType.PSDPowerSystemDummy:
          return new ObjectType[] { ObjectType.PSDGroupNetwork };
        case ObjectType.PSDTopologyDummy:
          return new ObjectType[] { ObjectType.PSDGroupStation };
        case ObjectType.PSDTopologyBusBar:
          return new ObjectType[] { ObjectType.PSDTopologyFeeder, ObjectType.PSDGroupDevice, ObjectType.PSDGroupDau, ObjectType.PSDGroupChannel };
        case ObjectType.PSDGroupChannel:
          return new ObjectType[] {};
        case ObjectType.PSDGroupChannelGroup:
          return new ObjectType[] { ObjectType.PSDGroupChannel };
        case ObjectType.PSDGroupDau:
          return new ObjectType[] { ObjectType.PSDGroupChannel };
        case ObjectType.PSDGroupDauGroup:
          return new ObjectType[] { ObjectType.PSDGroupDau };
        case ObjectType.PSDGroupDevice:
          return new ObjectType[] { ObjectType.PSDGroupDauGroup, ObjectType.PSDGroupDau, ObjectType.PSDGroupChannel };
        case ObjectType.PSDTopologyFeeder:
          // The feeder is the only parent besides PSDGroupNetwork that lists PSDGroupLine as a
          // child.
          return new ObjectType[] { ObjectType.PSDGroupDevice, ObjectType.PSDGroupDau, ObjectType.PSDGroupChannel, ObjectType.PSDGroupLine };
        case ObjectType.PSDGroupLine:
          return new ObjectType[] {};
        case ObjectType.Meas:
          return new ObjectType[] {};
        case ObjectType.PSDGroupNetwork:
          return new ObjectType[] { ObjectType.PSDGroupLine };
        case ObjectType.PSDGroupStation:
          return new ObjectType[] { ObjectType.PSDTopologyBusBar, ObjectType.PSDTopologyFeeder, ObjectType.PSDGroupDevice, ObjectType.PSDGroupDau, ObjectType.PSDGroupChannel };
        case ObjectType.PSDConfigStation:
          return new ObjectType[] { ObjectType.PSDGroupDevice };
        default:
          return new ObjectType[] {};
      }  
    }

    /// <summary>
    /// Laed alle Kind-Objecte.
    /// </summary>
    /// <param name="childType">Typ der zu ladenden Kind-Objecte.</param>
    /// <param name="parentType">Typ des Parent-Objectes.</param>
    /// <param name="parentId">Id des Parent-Objectes.</param>
    /// <returns>ArrayList mit Kind-Objecten als DataTable.</returns>
    public ArrayList LoadRelatedItemsByType(ObjectType childType, ObjectType parentType, long parentId)
    {
      // The factory is made for the child type, and LoadDirectory receives the parent's type and
      // id. The list comes back as it is and may be null, a case that LoadRelatedItems skips. As
      // in the item methods, the read is ended in finally and failures are wrapped in
      // DataBaseException.
      DatabaseObjectBase nodeFactory = DatabaseObjectBase.CreateDatabaseObject(childType);
      ArrayList temp = null;

      Transaction.StartRead();
      try {
        temp = nodeFactory.LoadDirectory(parentType, parentId);
      }
      catch(Exception e) {
        throw new DataBaseException(e.Message, e);
      }
      finally  {
        Transaction.EndRead();
      }
      return temp;
    }

    #endregion "protected" Methoden

  }

}
