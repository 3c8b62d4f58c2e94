/*
 * Maps busbar records, which the native layer holds as substation elements of busbar type, to and
 * from attribute tables. A busbar id is a single int element_id. Store builds the structure
 * entirely from the table instead of loading it first, so every field it writes comes from the
 * table or from defaults. Store passes element_id back through the ref id because the native store
 * call may set it.
 */
using System;
using System.Collections;
using System.Data;


using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Summary description for Busbar.
	/// </summary>
	public class Busbar : DatabaseObjectBase
	{
        #region Public Methods

        /// <summary>
        /// The long id is cast to int, so only its low 32 bits select the element.
        /// </summary>
        public override System.Data.DataTable Load(long id)
        {
            // Data Structure
            OsDat.StructOS_SUBSTATION_ELEMENT osBusbar =
                new OsDat.StructOS_SUBSTATION_ELEMENT();

            osBusbar.element_id = (int)id;

            short ret = OsDat.loadSubstationElement(ref osBusbar);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a busbar!");

            return this.Structure2Table(osBusbar);
        }

		/// <summary>
		/// Table2Structure builds the record, then the native call writes it; a failure throws
		/// before id is touched. On success id becomes the structure's element_id, so a call with
		/// id 0 returns whatever id the store left there.
		/// </summary>
		public override void Store(ref long id, DataTable table)
		{
            // Data Structure
            OsDat.StructOS_SUBSTATION_ELEMENT osBusbar =
                Table2Structure(id, table);

            short ret = OsDat.storeSubstationElement(ref osBusbar);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on storing a busbar!");

            // Id value can be changed!
            id = osBusbar.element_id;
		}

		/// <summary>
		/// Deletes by element id, using only the low 32 bits of id as Load does.
		/// </summary>
		public override void Delete(long id)
		{
            short ret = OsDat.deleteSubstationElement(
                (int)id);
          
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on deleting a busbar!");
		}

		/// <summary>
		/// Because this is a Busbar, SetFilter also marks the filter with the busbar element type.
		/// Every element read is returned with no further filtering.
		/// </summary>
		public override System.Collections.ArrayList LoadDirectory(
			ObjectType parentType,
			long parentId)
		{
            OsDat.StructOS_DIRECTORY directory =
                new OsDat.StructOS_DIRECTORY();

            SetFilter(ref directory.filter, parentType, parentId);

            short ret = OsDat.loadSubstationElementDir(ref directory);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a busbar directory!");

            ArrayList returnVal = new ArrayList();
                
            OsDat.StructOS_SUBSTATION_ELEMENT osBusbar =
                new OsDat.StructOS_SUBSTATION_ELEMENT();

            for (short j=0; j < directory.nCountElements; j++)
            {
                if (OsDat.getAt(ref directory, j, ref osBusbar) == false)
                    throw new Exception("Error on loading a busbar directory element!");

                DataTable busbar = this.Structure2Table(osBusbar);
                returnVal.Add(busbar);
            }

            return returnVal;
		}
        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the default busbar template with name, id and the three owner ids, using the same
        /// literal keys ("networkId", "substationId", "teflDeviceId") that Table2Structure reads
        /// back.
        /// </summary>
        private DataTable Structure2Table(
            OsDat.StructOS_SUBSTATION_ELEMENT osBusbar)
        {
            try
            {
                DataTable dataTable = Items.CreateAttributeTable();
                Items.CreateDefaultBusbar(dataTable);

                AttributeTable table = new AttributeTable(dataTable);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osBusbar.element_name);
                    
                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osBusbar.element_id.ToString());
                table.SetValue(
                    "networkId",
                    GlobalPara.CD_ATTRIBUTE_V,
                    osBusbar.network_id.ToString());
                table.SetValue(
                    "substationId",
                    GlobalPara.CD_ATTRIBUTE_V,
                    osBusbar.substation_id.ToString());
                table.SetValue(
                    "teflDeviceId",
                    GlobalPara.CD_ATTRIBUTE_V,
                    osBusbar.tefl_device_id.ToString());


                return dataTable;
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a busbar structure! " + e.Message);
            }
        }

        /// <summary>
        /// Starts from an empty structure, so any field not read from the table keeps its default.
        /// tefl_device_id goes through ToInt16, so a value outside -32768 to 32767 throws
        /// OverflowException, which is rewrapped.
        /// </summary>
        private OsDat.StructOS_SUBSTATION_ELEMENT Table2Structure(
            long id,
            DataTable dataTable)
        {
            try
            {
                AttributeTable table = new AttributeTable(dataTable);

                OsDat.StructOS_SUBSTATION_ELEMENT osBusbar = new 
                    OsDat.StructOS_SUBSTATION_ELEMENT();

                osBusbar.element_name =
                    System.Convert.ToString(
                        table.GetValue(
                            GlobalPara.CD_FOLDER_NAME,
                            GlobalPara.CD_ATTRIBUTE_V));
                osBusbar.network_id =
                    System.Convert.ToInt32(
                        table.GetValue("networkId", GlobalPara.CD_ATTRIBUTE_V));
                osBusbar.substation_id =
                    System.Convert.ToInt32(
                        table.GetValue(
                            "substationId",
                            GlobalPara.CD_ATTRIBUTE_V));
                osBusbar.tefl_device_id =
                    System.Convert.ToInt16(
                        table.GetValue(
                            "teflDeviceId",
                            GlobalPara.CD_ATTRIBUTE_V));
                    

                // The element type is always forced to busbar, whatever the table holds.
                osBusbar.element_type = OsDat.EnumOS_SUBSTATION_ELEMENT_TYPE.BusbarElement;
                osBusbar.element_id = (int)id;

                // The int cast keeps only the low 32 bits of id, and a result below zero is
                // replaced with 0 before the store call.
                if (osBusbar.element_id < 0)
                {
                    osBusbar.element_id = 0;
                }

                return osBusbar;
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a busbar table! " + e.Message);
            }
        }
        #endregion


    }
}
