/*
 * Loads, updates and lists device records through a 2000-byte unmanaged buffer rather than a ref
 * structure. Load and Store read or write raw ints at byte offsets 611 and 685 of that buffer as
 * the substation and element ids, and Load reads a second structure at offset 1166 for
 * type-specific details. In this file the managed StructOS_DEVICE supplies only name, id and type.
 * A device id is a short, so only the low 16 bits of the long id are used.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Summary description for Device.
	/// </summary>
	public class Device : DatabaseObjectBase
	{

		public override System.Data.DataTable Load(long id)
		{
            // The structure is copied into this buffer, the native call fills it in place, and the
            // values are then read back from it with PtrToStructure and ReadInt32.
            IntPtr osMarshal = Marshal.AllocCoTaskMem(2000);

            // Data Structure
            OsDat.StructOS_DEVICE osDevice = 
                new OsDat.StructOS_DEVICE();
            osDevice.device_id = (short)id;

            // Passing false is correct here because the newly allocated buffer holds no earlier
            // structure whose references would need freeing first.
            Marshal.StructureToPtr(
                osDevice,
                osMarshal,
                false);

            short ret = OsDat.loadDevice(
                osMarshal,
                0x8000);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a device!");

            // PtrToStructure returns a managed copy of the filled record, so it stays valid after
            // the buffer is freed.
            osDevice =
                (OsDat.StructOS_DEVICE)Marshal.PtrToStructure(
                    osMarshal,
                    typeof(OsDat.StructOS_DEVICE));

            DataTable dataTable = Structure2Table(osDevice);

            AttributeTable table = new AttributeTable(dataTable);

            // Add substation and element
            int substation = Marshal.ReadInt32(osMarshal,
                611);
            int element = Marshal.ReadInt32(osMarshal,
                685);
            // These are the same "substationId" and "elementId" keys that Store reads and writes
            // back to the same offsets, so a table from Load round-trips these two values.
            table.SetValue("substationId",
                GlobalPara.CD_ATTRIBUTE_V,
                substation.ToString());
            table.SetValue("elementId",
                GlobalPara.CD_ATTRIBUTE_V,
                element.ToString());

            // Add specific information
            OsDat.StructOS_DEVICE_spec osSpec =
                new OsDat.StructOS_DEVICE_spec();

            // The specific part is read from offset 1166 of the same buffer. Its recorder_type is
            // matched against a different enum for each family below.
            osSpec = (OsDat.StructOS_DEVICE_spec)Marshal.PtrToStructure(
                (IntPtr)((long)osMarshal + 1166),
                typeof (OsDat.StructOS_DEVICE_spec));


            
            // Only three device types set "family" and "specificType". Any other type, or a
            // recorder code that an inner switch does not list, leaves those attributes as the
            // default device template set them. Protection relays copy the protection_type text
            // directly.
            switch (osDevice.device_type)
            {
				case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_OSCILLOSTORE:
					table.SetValue("family",
						GlobalPara.CD_ATTRIBUTE_V,
						"OSCILLOSTORE");
					switch (osSpec.recorder_type)
					{
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P531_12b:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P531 12 bit");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P531_8b:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P531 8 bit");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P500:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P500");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P510:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P510");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P520:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P520");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P530:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"P530");
							break;
						case (int)OsDat.EnumOS_DEVICE_RE_TYPE.RE_P531:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"OSCILLOSTORE D");
							break;
					}
					break;
				case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_PROT_RELAY:
					table.SetValue("family",
						GlobalPara.CD_ATTRIBUTE_V,
						"ProtectionRelays");
					table.SetValue("specificType",
						GlobalPara.CD_ATTRIBUTE_V,
						osSpec.protection_type);
					break;
				case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_SIMEAS_RECORDER:
					table.SetValue("family",
						GlobalPara.CD_ATTRIBUTE_V,
						"SIMEAS_Recorder");
					switch (osSpec.recorder_type)
					{
						case (int)OsDat.EnumOS_DEVICE_SIMEAS_RR_TYPE.RR_Q50_R:
							table.SetValue("specificType", 
                                GlobalPara.CD_ATTRIBUTE_V,
								"SIMEAS R");
							break;
						case (int)OsDat.EnumOS_DEVICE_SIMEAS_RR_TYPE.RR_Q50_Q:
							table.SetValue("specificType",
                                GlobalPara.CD_ATTRIBUTE_V,
								"SIMEAS Q");
							break;
						case (int)OsDat.EnumOS_DEVICE_SIMEAS_RR_TYPE.RR_P513:
							table.SetValue("specificType",
                                GlobalPara.CD_ATTRIBUTE_V,
								"SIMEAS N (P513)");
							break;
						case (int)OsDat.EnumOS_DEVICE_SIMEAS_RR_TYPE.RR_Q50_R_PMU:
							table.SetValue("specificType",
                                GlobalPara.CD_ATTRIBUTE_V,
								"SIMEAS R-PMU");
							break;
					}
					break;
			}

            Marshal.FreeCoTaskMem(osMarshal);

            return dataTable;
		}

		/// <summary>
		/// Changes only the substation and element ids of an existing device, and a non-positive id
		/// throws. The full record is loaded into the buffer, the ints at offsets 611 and 685 are
		/// overwritten from the table, and the whole buffer is stored with flag 1. Every other byte
		/// is written back as it was loaded, and id is not changed.
		/// </summary>
		public override void Store(ref long id, DataTable table)
		{

            if (id <= 0)
            {
                throw new Exception("Unable to create a device!");
            }

            IntPtr osMarshal = Marshal.AllocCoTaskMem(2000);

            // Data Structure
            OsDat.StructOS_DEVICE osDevice = 
                new OsDat.StructOS_DEVICE();
            osDevice.device_id = (short)id;

            Marshal.StructureToPtr(
                osDevice,
                osMarshal,
                false);

            short ret = OsDat.loadDevice(
                osMarshal,
                0x8000);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading device assignment!");

            AttributeTable attTable = new AttributeTable(table);

            // Get element id from table
            int substation = Convert.ToInt32(
                attTable.GetValue(
                    "substationId",              
                    GlobalPara.CD_ATTRIBUTE_V));
            int element = Convert.ToInt32(
                attTable.GetValue(
                    "elementId",              
                    GlobalPara.CD_ATTRIBUTE_V));

            // Set substation and element
            Marshal.WriteInt32(osMarshal, 
                611,
                substation);
            Marshal.WriteInt32(osMarshal,
                685,
                element);


            ret = OsDat.storeDevice(
                osMarshal,
                1);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on storing a device!");

            Marshal.FreeCoTaskMem(osMarshal);
    	}

		/// <summary>
		/// For this class SetFilter also sets the filter's device_type to 19. Each element is read
		/// into the buffer and converted. Only the three handled device types are kept, so the list
		/// can be shorter than nCountElements.
		/// </summary>
		public override System.Collections.ArrayList LoadDirectory(
			ObjectType parentType, long parentId)
		{
            OsDat.StructOS_DIRECTORY directory =
                new OsDat.StructOS_DIRECTORY();

            SetFilter(ref directory.filter, parentType, parentId);

            short ret = OsDat.loadDeviceDir(ref directory, 
                0x8000);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a device directory!");

            ArrayList returnVal = new ArrayList();
                
            IntPtr osMarshal = Marshal.AllocCoTaskMem(2000);
            OsDat.StructOS_DEVICE osDevice =
                new OsDat.StructOS_DEVICE();

            for (short j=0; j < directory.nCountElements; j++)
            {
                if (OsDat.getAt(ref directory, j, osMarshal) == false)
                    throw new Exception("Error on loading a device directory element!");

                osDevice = (OsDat.StructOS_DEVICE)
                    Marshal.PtrToStructure(
                        osMarshal,
                        typeof(OsDat.StructOS_DEVICE));

                // Filter use of type 1, 2 and 16
                bool valid = false;
                switch (osDevice.device_type)
                {
                    case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_OSCILLOSTORE:
                    case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_PROT_RELAY:
                    case (int)OsDat.EnumOS_DEVICE_TYPE.DEVICE_SIMEAS_RECORDER:
                        valid = true;
                        break;
                }
                if (!valid)
                    continue;

                // Directory tables come from Structure2Table alone, so they hold only name and id.
                // They lack the substation, element, family and type attributes that Load adds.
                DataTable device = Structure2Table(osDevice);
                returnVal.Add(device);
            }

            Marshal.FreeCoTaskMem(osMarshal);

            // Of the classes in this document, only this one calls removeAll on its directory,
            // after every element has been read out of it.
            OsDat.removeAll(ref directory);

            return returnVal;
		}


        #region Private Methods

        /// <summary>
        /// Fills the default device template with the device name and its id as text. The folder id
        /// is device_id alone, which matches the short id that Load and Store take.
        /// </summary>
        private DataTable Structure2Table(
            OsDat.StructOS_DEVICE osDevice)
        {
            try
            {
                DataTable dataTable = Items.CreateAttributeTable();
                Items.CreateDefaultDevice(dataTable);

                AttributeTable table = new AttributeTable(dataTable);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDevice.device_name);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osDevice.device_id.ToString());


                return dataTable;
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a device structure! " + e.Message);
            }
        }
        #endregion

    }
}
