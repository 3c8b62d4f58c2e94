/*
 * Converts DAU records between the native structure and attribute tables. A DAU id packs dau_id
 * into bits 0–15 and device_id into bits 16–31, the same layout SetFilter reads for a DAU parent.
 * Load and LoadDirectory turn structures into tables through Structure2Table, which also expands
 * the type and wiring codes into text. Store loads the existing record, lets UpdateStructure
 * change only the substation and element ids, and writes it back, so DAUs can be edited here but
 * not created.
 */
using System;
using System.Collections;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Summary description for Dau.
	/// </summary>
	public class Dau : DatabaseObjectBase
	{
		#region Public Methods

		/// <summary>
		/// Unpacks the id and loads with flag 0x01, while Store's preliminary load passes 0.
		/// Example: id 196610 gives dau_id 2 (196610 &amp; 0xFFFF) and device_id 3 (196610 &gt;&gt;
		/// 16); bits above 31 are ignored.
		/// </summary>
		public override System.Data.DataTable Load(long id)
		{
            // Data Structure
            OsDat.StructOS_DAU osDau = new OsDat.StructOS_DAU();

            osDau.dau_id =
                (short)(id & 0xFFFF);
            osDau.device_id =
                (short)((id >> 16) & 0xFFFF);

            short ret = OsDat.loadDau(ref osDau, 0x01);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a DAU!");

            return this.Structure2Table(osDau);
		}

		/// <summary>
		/// Edits an existing DAU, and a non-positive id throws at once. Loading first keeps every
		/// field the table does not supply, including name, type and wiring, which Structure2Table
		/// shows but UpdateStructure never reads.
		/// </summary>
		public override void Store(ref long id, DataTable table)
		{
            if (id <= 0)
            {
                throw new Exception("Unable to create a DAU!");
            }

            // Data Structure
            OsDat.StructOS_DAU osDau = new OsDat.StructOS_DAU();

            osDau.dau_id =
                (short)(id & 0xFFFF);
            osDau.device_id =
                (short)((id >> 16) & 0xFFFF);

            short ret = OsDat.loadDau(ref osDau, 0);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading existing DAU!");

            // Only substation_id and element_id are taken from the table. A conversion failure
            // throws here, before anything is written.
            UpdateStructure(ref osDau, table);

            // Flag 3 is handed to the native store unchanged. The key fields still hold the values
            // unpacked from id, so the ref id stays as passed.
            ret = OsDat.storeDau(
                ref osDau,
                3);       

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on storing a DAU!");

            // Id value cannot be changed!        
		}

		/// <summary>
		/// Lists the DAUs that match the filter SetFilter derives from the parent. Every element
		/// read is returned with no further filtering, and a failed element read throws and
		/// discards the partial list.
		/// </summary>
		public override System.Collections.ArrayList LoadDirectory(
			ObjectType parentType,
			long parentId)
		{
            OsDat.StructOS_DIRECTORY directory =
                new OsDat.StructOS_DIRECTORY();

            SetFilter(ref directory.filter, parentType, parentId);

            short ret = OsDat.loadDauDir(ref directory, 0);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a DAU directory!");

            ArrayList returnVal = new ArrayList();
                
            // One structure is reused across iterations: getAt overwrites it each time and
            // Structure2Table copies its values out.
            OsDat.StructOS_DAU osDau = new OsDat.StructOS_DAU();

            for (short j=0; j < directory.nCountElements; j++)
            {
                if (OsDat.getAt(ref directory, j, ref osDau) == false)
                    throw new Exception("Error on loading a DAU directory element!");

                DataTable dau = this.Structure2Table(osDau);
                returnVal.Add(dau);
            }


			return returnVal;
		}

		#endregion

		#region Private Methods
        
        /// <summary>
        /// Fills the default DAU template. Folder name and DAU name both carry dau_name. The DAU
        /// number is dau_id alone, while the folder id is the full packed id that Load and Store
        /// accept.
        /// </summary>
        private DataTable Structure2Table(
            OsDat.StructOS_DAU osDau)
        {
            try
            {
                DataTable dataTable = Items.CreateAttributeTable();
                Items.CreateDefaultDau(dataTable);

                AttributeTable table = new AttributeTable(dataTable);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDau.dau_name);
                    
                table.SetValue(
                    GlobalPara.CD_DAU_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDau.dau_name);
                table.SetValue(
                    GlobalPara.CD_DAU_NUMBER,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDau.dau_id.ToString());

                table.SetValue(
                    GlobalPara.CD_SUBSTATION_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDau.substation_id.ToString());
                table.SetValue(
                    GlobalPara.CD_ELEMENT_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDau.element_id.ToString());

                // Repacks dau_id and device_id into the layout Load unpacks; dau 2 and device 3
                // give 2 | 196608 = 196610. The round trip holds for parts in 0 to 32767.
                long id = osDau.dau_id;
                id = id | ((long)osDau.device_id << 16);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    id.ToString());

                // Each listed type code becomes its short label, and unlisted codes become
                // "Unknown". UpdateStructure does not read the label back, so Store never changes
                // type_nr.
                switch (osDau.type_nr)
                {
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_ADAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "ADAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_BDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "BDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_DDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "DDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_FDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "FDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_PDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "PDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_REMOVED:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "REMOVED");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_VDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "VDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_VCDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "VCDAU");
                        break;
                    case (int)OsDat.EnumOS_DAU_TYPE.DAU_CDAU:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "CDAU");
                        break;
                    default:
                        table.SetValue(
                            GlobalPara.CD_DAU_TYPE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Unknown");
                        break;
                }

                // For the DDAU type both wiring attributes are set to "Undefined" whatever
                // wiring_type1 and wiring_type2 hold; every other type decodes each wiring code
                // separately.
                if (osDau.type_nr == (int)OsDat.EnumOS_DAU_TYPE.DAU_DDAU)
                {
                    table.SetValue(
                        GlobalPara.CD_WIRING_TYPE_1,
                        GlobalPara.CD_ATTRIBUTE_V,
                        "Undefined");
                    table.SetValue(
                        GlobalPara.CD_WIRING_TYPE_2,
                        GlobalPara.CD_ATTRIBUTE_V,
                        "Undefined");                        
                }
                else
                {
                    // The two codes map independently, so a star wiring_type1 with an unlisted
                    // wiring_type2 gives "Star" and "Undefined". Like the type label, these labels
                    // are not read back by Store.
                    switch (osDau.wiring_type1)
                    {
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_STAR:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_1,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Star");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_DELTA:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_1,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Delta");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_SINGLE:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_1,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Single");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_TRIPLE:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_1,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Triple");
                            break;
                        default:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_1,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Undefined");
                            break;
                    }
                    // Same mapping as for wiring_type1, written to the second wiring attribute.
                    switch (osDau.wiring_type2)
                    {
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_STAR:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_2,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Star");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_DELTA:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_2,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Delta");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_SINGLE:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_2,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Single");
                            break;
                        case (int)OsDat.EnumOS_CONNECTION_TYPE.CONNECTION_TRIPLE:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_2,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Triple");
                            break;
                        default:
                            table.SetValue(
                                GlobalPara.CD_WIRING_TYPE_2,
                                GlobalPara.CD_ATTRIBUTE_V,
                                "Undefined");
                            break;
                    }
                }


                return dataTable;
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a DAU structure! " + e.Message);
            }
        }

        /// <summary>
        /// Writes the two editable ids into the loaded structure. Neither value is clamped, so a
        /// negative substation id from the table is stored as given. Convert.ToInt32 throws on
        /// non-numeric text, and the catch rewraps that failure with this method's message.
        /// </summary>
        private void UpdateStructure(
            ref OsDat.StructOS_DAU osDau,
            DataTable dataTable)
        {
            try
            {
                AttributeTable table = new AttributeTable(dataTable);

                osDau.substation_id =
                    System.Convert.ToInt32(
                        table.GetValue(
                            GlobalPara.CD_SUBSTATION_ID,
                            GlobalPara.CD_ATTRIBUTE_V));
                osDau.element_id =
                    System.Convert.ToInt32(
                        table.GetValue(
                            GlobalPara.CD_ELEMENT_ID,
                            GlobalPara.CD_ATTRIBUTE_V));
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a DAU table! " + e.Message);
            }
        }

		#endregion
	}
}
