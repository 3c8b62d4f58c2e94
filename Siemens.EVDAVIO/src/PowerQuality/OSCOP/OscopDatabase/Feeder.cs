/*
 * Converts feeder records between the OsDat StructOS_SUBSTATION_ELEMENT structure and the
 * Sicam.PSD attribute DataTable. Load and LoadDirectory fetch structures through OsDat and turn
 * each one into a table with Structure2Table. Store goes the other way: it builds a structure with
 * Table2Structure, passes it to storeSubstationElement, and copies back its element_id. Any OsDat
 * call that returns a status other than zero raises an exception, and both converters rewrap any
 * error with a feeder-specific message. Coded fields such as star point and auto-reclosing are
 * translated between small integers and fixed words in switch statements that mirror each other.
 */
using System;
using System.Data;
using System.Collections;

using Siemens.EVDAVIO.Sicam.PSD.Common;

using OS = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;
using OsDat = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
    public class Feeder : DatabaseObjectBase
    {
        /// <summary>
        /// Only element_id is set before the call; Structure2Table then reads every other field
        /// from the structure as loadSubstationElement leaves it after returning zero.
        /// </summary>
        public override DataTable Load(long id)
        {
            OsDat.StructOS_SUBSTATION_ELEMENT osFeeder = new OsDat.StructOS_SUBSTATION_ELEMENT();

            osFeeder.element_id = (int)id;

            short result = OS.loadSubstationElement(ref osFeeder);
            if (result != 0)
            {
                throw new System.Exception ("Error on loading a feeder!");
            }

            return Structure2Table(osFeeder);
        }

        /// <summary>
        /// Builds the structure from the table, writes it, and reports the id back through the ref
        /// parameter.
        /// </summary>
        public override void Store(ref long id, DataTable table)
        {
            OsDat.StructOS_SUBSTATION_ELEMENT osFeeder =
                Table2Structure(id, table);

            short result = OS.storeSubstationElement(ref osFeeder);
            if (result != 0)
            {
                throw new System.Exception("Error on storing a feeder!");
            }

            // id is overwritten with element_id as it stands after storeSubstationElement, not
            // with the value passed in; Table2Structure had already turned a negative id into 0.
            id = osFeeder.element_id;
        }

        /// <summary>
        /// Like Load and Store, this narrows id to int, and any nonzero status raises.
        /// </summary>
        public override void Delete(long id)
        {
            short result = OS.deleteSubstationElement((int)id);
            if (result != 0)
            {
                throw new System.Exception ("Error on deleting a feeder!");
            }
        }

        public override ArrayList LoadDirectory(ObjectType parentType, long parentId)
        {
            OsDat.StructOS_DIRECTORY osDirectory = new OsDat.StructOS_DIRECTORY ();

            // SetFilter writes the parent type and id into the directory filter, so
            // loadSubstationElementDir runs with that parent's filter.
            SetFilter (ref osDirectory.filter, parentType, parentId);

            short result = OS.loadSubstationElementDir(ref osDirectory);
            if (result != 0)
            {
                throw new System.Exception ("Error on loading a feeder directory!");
            }

            ArrayList arrayList = new ArrayList ();
            // One structure is reused for every element; getAt overwrites it on each pass, and
            // Structure2Table copies its values into a fresh table, so each added table holds its
            // own values.
            OsDat.StructOS_SUBSTATION_ELEMENT osFeeder = new OsDat.StructOS_SUBSTATION_ELEMENT ();

            // nCountElements bounds the loop, so a count of zero returns an empty list; a false
            // from getAt at any index aborts the whole listing with no partial result.
            for (short index = 0; index < osDirectory.nCountElements; index++)
            {
                if (OS.getAt (ref osDirectory, index, ref osFeeder) == false)
                {
                    throw new System.Exception ("Error on loading a feeder directory element!");
                }

                DataTable dataTable = Structure2Table (osFeeder);

                arrayList.Add (dataTable);
            }

            return arrayList;
        }

        /// <summary>
        /// Builds a new attribute table from one structure: numbers are written as strings in the
        /// attributeValue column, and coded fields are turned into words.
        /// </summary>
        private DataTable Structure2Table (OsDat.StructOS_SUBSTATION_ELEMENT osFeeder)
        {
            try
            {
                // The table is given its default feeder content before the values below are set.
                DataTable dataTable = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateAttributeTable ();

                Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultFeeder (dataTable);

                AttributeTable attributeTable = new AttributeTable (dataTable);

                attributeTable.SetValue ("folderName", "attributeValue", osFeeder.element_name);
                attributeTable.SetValue ("folderNameId", "attributeValue", osFeeder.element_id.ToString ());
                attributeTable.SetValue ("networkId", "attributeValue", osFeeder.network_id.ToString ());
                attributeTable.SetValue ("substationId", "attributeValue", osFeeder.substation_id.ToString ());
                attributeTable.SetValue ("busbarId", "attributeValue", osFeeder.busbar_id.ToString ());
                attributeTable.SetValue ("teflDeviceId", "attributeValue", osFeeder.tefl_device_id.ToString ());

                // feeder_type is read, but the feederType attribute is always set to Transmission;
                // the local variable is then reused for the ct_starpoint and auto_reclosing codes.
                short feederType = osFeeder.feeder_type;

                attributeTable.SetValue ("feederType", "attributeValue", "Transmission");

                attributeTable.SetValue ("nominalCurrent", "attributeValue", osFeeder.nominal_current.ToString ());
                attributeTable.SetValue ("maximalCurrent", "attributeValue", osFeeder.maximum_current.ToString ());

                feederType = osFeeder.ct_starpoint;

                // Star point code 2 gives Busbar; 1 and any other value give Line. So an unknown
                // code such as 0 reads as Line and is written back as 1 by Table2Structure.
                switch (feederType)
                {
                    case 1:
                        attributeTable.SetValue ("starPoint", "attributeValue", "Line");
                        break;
                    case 2:
                        attributeTable.SetValue ("starPoint", "attributeValue", "Busbar");
                        break;
                    default:
                        attributeTable.SetValue ("starPoint", "attributeValue", "Line");
                        break;
                }

                feederType = osFeeder.auto_reclosing;

                // Codes 1 to 4 map to Yes, No, SinglePhase and ThreePhase; any other code falls
                // back to No, which Table2Structure stores as 2.
                switch (feederType)
                {
                    case 1:
                        attributeTable.SetValue ("autoReclosing", "attributeValue", "Yes");
                        break;
                    case 2:
                        attributeTable.SetValue ("autoReclosing", "attributeValue", "No");
                        break;
                    case 3:
                        attributeTable.SetValue ("autoReclosing", "attributeValue", "SinglePhase");
                        break;
                    case 4:
                        attributeTable.SetValue ("autoReclosing", "attributeValue", "ThreePhase");
                        break;
                    default:
                        attributeTable.SetValue ("autoReclosing", "attributeValue", "No");
                        break;
                }

                return dataTable;
            }
            catch (System.Exception exception)
            {
                // Any failure in table creation or a SetValue call surfaces as one exception whose
                // message carries the inner message; the inner exception object is not attached.
                throw new System.Exception ("Error on converting a feeder structure! " + exception.Message);
            }
        }

        /// <summary>
        /// Reads each attribute and converts it to the structure's field type; text that does not
        /// parse as a number makes Convert throw, and the catch below reports it as a table
        /// conversion error.
        /// </summary>
        private OsDat.StructOS_SUBSTATION_ELEMENT Table2Structure(long id, DataTable dataTable)
        {
            try
            {
                AttributeTable attributeTable =
                    new AttributeTable(dataTable);

                OsDat.StructOS_SUBSTATION_ELEMENT osFeeder =
                    new OsDat.StructOS_SUBSTATION_ELEMENT();

                osFeeder.element_name =
                    Convert.ToString(attributeTable.GetValue("folderName", "attributeValue"));
                osFeeder.network_id =
                    Convert.ToInt32(attributeTable.GetValue("networkId", "attributeValue"));
                osFeeder.substation_id =
                    Convert.ToInt32(attributeTable.GetValue("substationId", "attributeValue"));
                osFeeder.busbar_id =
                    Convert.ToInt32(attributeTable.GetValue("busbarId", "attributeValue"));
                // tefl_device_id is converted to a 16-bit short, so numeric text outside -32768 to
                // 32767 throws an OverflowException here.
                osFeeder.tefl_device_id =
                    Convert.ToInt16(attributeTable.GetValue("teflDeviceId", "attributeValue"));

                string feederType = attributeTable.GetValue("feederType","attributeValue").ToString();

                // Every feederType string, Transmission or anything else, is stored as code 1.
                switch (feederType)
                {
                    case "Transmission":
                        osFeeder.feeder_type = 1;
                        break;
                    default:
                        osFeeder.feeder_type = 1;
                        break;
                }

                osFeeder.nominal_current =
                    Convert.ToSingle(attributeTable.GetValue("nominalCurrent", "attributeValue"));
                osFeeder.maximum_current =
                    Convert.ToSingle(attributeTable.GetValue("maximalCurrent", "attributeValue"));

                string starPoint = attributeTable.GetValue("starPoint", "attributeValue").ToString();

                // This reverses the star point switch in Structure2Table: Busbar gives 2, and Line
                // or any other text gives 1.
                switch (starPoint)
                {
                    case "Line":
                        osFeeder.ct_starpoint = 1;
                        break;
                    case "Busbar":
                        osFeeder.ct_starpoint = 2;
                        break;
                    default:
                        osFeeder.ct_starpoint = 1;
                        break;
                }

                string autoReclosing = attributeTable.GetValue("autoReclosing", "attributeValue").ToString();

                // This reverses the auto-reclosing switch: the four known words give 1 to 4, and
                // unknown text gives 2, the No code.
                switch (autoReclosing)
                {
                    case "Yes":
                        osFeeder.auto_reclosing = 1;
                        break;
                    case "No":
                        osFeeder.auto_reclosing = 2;
                        break;
                    case "SinglePhase":
                        osFeeder.auto_reclosing = 3;
                        break;
                    case "ThreePhase":
                        osFeeder.auto_reclosing = 4;
                        break;
                    default:
                        osFeeder.auto_reclosing = 2;
                        break;
                }

                // element_type is not read from the table; it is always set to FeederElement.
                osFeeder.element_type = OsDat.EnumOS_SUBSTATION_ELEMENT_TYPE.FeederElement;
                osFeeder.element_id = (int) id;

                // A negative id is sent as 0 (for example -1 becomes 0); any other id passes
                // through after being narrowed to int.
                if (osFeeder.element_id < 0)
                {
                    osFeeder.element_id = 0;
                }

                return osFeeder;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a feeder table! " + exception.Message);
            }
        }
    }
}
