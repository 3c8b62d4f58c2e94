/*
 * Reads groups from OsDat and presents each one as a Sicam.PSD attribute table. A group is
 * identified by one long that packs the device id above the group id. Load unpacks that long to
 * fill the structure before calling loadGroup, and Structure2Table packs the same two fields back
 * into folderNameId. LoadDirectory fetches a filtered list and converts each entry with the same
 * Structure2Table.
 */
using System;
using System.Globalization;
using System.Data;
using System.Collections;

using Siemens.EVDAVIO.Sicam.PSD.Common;

using OS = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;
using OsDat = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
    public class Group : DatabaseObjectBase
    {
        /// <summary>
        /// A fixed en-US format is used so the nominal voltage text always has a period as decimal
        /// separator, whatever the machine culture is.
        /// </summary>
        private NumberFormatInfo m_nfiDouble = new CultureInfo("en-US", false).NumberFormat;

        public override DataTable Load(long id)
        {
            OsDat.StructOS_GROUP osGroup = new OsDat.StructOS_GROUP();

            // The low 16 bits give group_id and the next 16 give device_id; for example, id 196613
            // (3 << 16 | 5) yields device 3, group 5.
            osGroup.group_id = (short) (id & 0xFFFF);
            osGroup.device_id = (short) ((id >> 16) & 0xFFFF);

            short result = OS.loadGroup(ref osGroup, 0);
            if (result != 0)
            {
                throw new System.Exception("Error on loading a Group!");
            }

            return Structure2Table(osGroup);
        }

        public override ArrayList LoadDirectory(ObjectType parentType, long parentId)
        {
            OsDat.StructOS_DIRECTORY osDirectory = new OsDat.StructOS_DIRECTORY();

            SetFilter(ref osDirectory.filter, parentType, parentId);

            // The status is checked before any element is read; when nCountElements is zero, an
            // empty list is returned.
            short result = OS.loadGroupDir(ref osDirectory, 0);

            if (result != 0)
            {
                throw new System.Exception("Error on loading a Group directory!");
            }

            ArrayList arrayList = new ArrayList();
            // One structure is reused for every getAt call, and each entry is copied into its own
            // table before the next read.
            OsDat.StructOS_GROUP osGroup = new OsDat.StructOS_GROUP();

            for (short index = 0; index < osDirectory.nCountElements; index++)
            {
                if (OS.getAt(ref osDirectory, index, ref osGroup) == false)
                {
                    throw new System.Exception("Error on loading a Group directory element!");
                }

                DataTable dataTable = Structure2Table(osGroup);

                arrayList.Add(dataTable);
            }

            return arrayList;
        }

        private DataTable Structure2Table(OsDat.StructOS_GROUP osGroup)
        {
            try
            {
                DataTable dataTable = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateAttributeTable();

                Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultDauGroup(dataTable);

                AttributeTable attributeTable = new AttributeTable(dataTable);

                attributeTable.SetValue("folderName", "attributeValue", osGroup.group_name);
                attributeTable.SetValue("groupName", "attributeValue", osGroup.group_name);
                attributeTable.SetValue("groupNumber", "attributeValue", osGroup.group_id.ToString ());
                // nominal_voltage is divided by 1000 and formatted with N, which gives two
                // decimals and comma grouping; for example, 110000 becomes 110.00 and 1500000
                // becomes 1,500.00.
                attributeTable.SetValue("nominalVoltage", "attributeValue", (osGroup.nominal_voltage/1000.0).ToString("N", m_nfiDouble));

                long groupId = osGroup.group_id;
                // Packs the ids the way Load unpacks them, so device 3 and group 5 give 196613 and
                // the folderNameId value can be passed straight to Load.
                groupId |= (long)osGroup.device_id << 16;
                attributeTable.SetValue("folderNameId", "attributeValue", groupId.ToString());

                return dataTable;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a Group structure! " + exception.Message);
            }
        }
    }
}
