/*
 * Converts analog channel records between the native database structure and the attribute
 * DataTable used by the rest of the program. A channel is addressed by one long id that packs
 * three 16-bit parts: channel in bits 0–15, DAU in bits 16–31 and device in bits 32–47. Load and
 * LoadDirectory read structures through the native calls and pass each one through
 * Structure2Table. Store first loads the existing record, lets UpdateStructure overwrite the few
 * editable fields from the table, then writes it back, so channels can be changed here but not
 * created. Every native status other than DB_OK, and every failed element read, is raised as an
 * exception.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Summary description for AnalogChannel.
	/// </summary>
	public class AnalogChannel : DatabaseObjectBase
	{
        #region Public Methods

        /// <summary>
        /// Unpacks the id into its three parts and reads that channel's record. Example: id
        /// 12885032965 gives chn_id 5 from the low 16 bits, dau_id 2 from the next 16 and device_id
        /// 3 from bits 32–47; bits above 47 are ignored.
        /// </summary>
        public override System.Data.DataTable Load(long id)
        {
            OsDat.StructOS_ANALOG_CHANNEL osChannel =
                new OsDat.StructOS_ANALOG_CHANNEL();

            osChannel.chn_id =
                (short)(id & 0xFFFF);
            osChannel.dau_id =
                (short)((id >> 16) & 0xFFFF);
            osChannel.device_id =
                (short)((id >> 32) & 0xFFFF);

            // On entry the structure carries only the key fields; Structure2Table then reads every
            // other field from what this call leaves in it through the ref parameter.
            short ret = OsDat.loadAnalogChannel(ref osChannel, 0);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a channel!");
                
            return this.Structure2Table(osChannel);
        }

        /// <summary>
        /// Updates an existing channel in place, and an id of zero or below throws at once. Loading
        /// the full record first means every field the table does not carry keeps its stored value;
        /// UpdateStructure then overwrites only substation, element, phase and the sign of the
        /// scale factor before the record is written back.
        /// </summary>
        public override void Store(ref long id, DataTable table)
        {
            if (id <= 0)
            {
                throw new Exception("Unable to create a channel!");
            }
            OsDat.StructOS_ANALOG_CHANNEL osChannel =
                new OsDat.StructOS_ANALOG_CHANNEL();

            osChannel.chn_id =
                (short)(id & 0xFFFF);
            osChannel.dau_id =
                (short)((id >> 16) & 0xFFFF);
            osChannel.device_id =
                (short)((id >> 32) & 0xFFFF);

            // Same unpacking as Load. If this load does not return DB_OK the method throws before
            // anything is written.
            short ret = OsDat.loadAnalogChannel(ref osChannel, 0);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading existing channel!");

            UpdateStructure(ref osChannel, table);

            // The flag is handed to the native store unchanged. The ref id stays as passed because
            // the key fields came from id and UpdateStructure never touches them.
            ret = OsDat.storeAnalogChannel(
                ref osChannel,
                0xC00001);

            if (ret != OsDat.DB_OK)
                throw new Exception("Error on storing a channel!");

            // No id change necessary!
        }

		/// <summary>
		/// SetFilter turns the parent into the native filter. For a DAU parent, for example,
		/// parentId is read as dau_id in the low 16 bits and device_id in the next 16, the same
		/// packing Dau uses for its own ids. An empty directory yields an empty list.
		/// </summary>
		public override System.Collections.ArrayList LoadDirectory(
			ObjectType parentType,
			long parentId)
		{
            OsDat.StructOS_DIRECTORY directory =
                new OsDat.StructOS_DIRECTORY();

            SetFilter(ref directory.filter, parentType, parentId);

            short ret = OsDat.loadAnalogChannelDir(ref directory, 0);
                
            if (ret != OsDat.DB_OK)
                throw new Exception("Error on loading a channel directory!");

            ArrayList returnVal = new ArrayList();
                
            // One structure is reused for every element: getAt overwrites it on each pass, and
            // Structure2Table copies its values into a new table.
            OsDat.StructOS_ANALOG_CHANNEL osChannel =
                new OsDat.StructOS_ANALOG_CHANNEL();

            for (short j=0; j < directory.nCountElements; j++)
            {
                // A failed element read throws and discards the channels collected so far.
                if (OsDat.getAt(ref directory, j, ref osChannel) == false)
                    throw new Exception("Error on loading a channel directory element!");

                // Only elements with is_source_channel set are returned, so the list can be
                // shorter than nCountElements.
                if (osChannel.is_source_channel != 0)
                {
                    DataTable channel = this.Structure2Table(osChannel);
                    returnVal.Add(channel);
                }
            }


			return returnVal;
		}

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Starts from the default channel template and overwrites its values with the structure's
        /// fields, storing numbers as their ToString text. Both the folder name and the legend take
        /// chn_leg. Any failure is rethrown as a new Exception that keeps only the original
        /// message.
        /// </summary>
        private DataTable Structure2Table(
            OsDat.StructOS_ANALOG_CHANNEL osChannel)
        {
            try
            {
                DataTable dataTable = Items.CreateAttributeTable();
                Items.CreateDefaultChannel(dataTable);

                AttributeTable table = new AttributeTable(dataTable);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.chn_leg);
                table.SetValue(
                    GlobalPara.CD_LEGEND,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.chn_leg);
                table.SetValue(
                    GlobalPara.CD_SHORT_NAME,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.chn_short);
                table.SetValue(
                    GlobalPara.CD_CHANNEL_NUMBER,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.physical_chn_nr.ToString());

                table.SetValue(
                    GlobalPara.CD_SUBSTATION_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.substation_id.ToString());
                table.SetValue(
                    GlobalPara.CD_ELEMENT_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.element_id.ToString());

                table.SetValue(
                    GlobalPara.CD_TIME_SKEW,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.skew.ToString());
                table.SetValue(
                    GlobalPara.CD_CHANNEL_GROUP_NUMBER,
                    GlobalPara.CD_ATTRIBUTE_V,
                    osChannel.channel_group_nr.ToString());

                // Repacks the key into the layout that Load and Store unpack and stores it as the
                // folder id, so the table can be handed back to them. Example: chn 5, dau 2 and
                // device 3 give 5 | 131072 | 12884901888 = 12885032965. The round trip holds for
                // parts in 0 to 32767.
                long id = osChannel.chn_id;
                id = id | ((long)osChannel.dau_id << 16);
                id = id | ((long)osChannel.device_id << 32);

                table.SetValue(
                    GlobalPara.CD_FOLDER_NAME_ID,
                    GlobalPara.CD_ATTRIBUTE_V,
                    id.ToString());
        
                // Any code other than voltage or current becomes "Other". UpdateStructure does not
                // read quantity back, so Store never changes it.
                switch (osChannel.quantity)
                {
                    case (int)Quantity.Voltage:
                        table.SetValue(
                            "quantity",
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Voltage");
                        break;
                    case (int)Quantity.Current:
                        table.SetValue(
                            "quantity",
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Current");
                        break;
                    default:
                        table.SetValue(
                            "quantity",
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Other");
                        break;
                }

                // Phase codes map to the short labels that UpdateStructure parses back. An unknown
                // code shows as "Undefined", which has no case in UpdateStructure and is therefore
                // written back as phase 0.
                switch (osChannel.phase)
                {
                    case (int)Phase.PhaseA:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "A");
                        break;

                    case (int)Phase.PhaseB:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "B");
                        break;

                    case (int)Phase.PhaseC:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "C");
                        break;

                    case (int)Phase.PhaseAB:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "AB");
                        break;

                    case (int)Phase.PhaseBC:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "BC");
                        break;

                    case (int)Phase.PhaseCA:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "CA");
                        break;

                    case (int)Phase.PhaseNeutral:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "N");
                        break;

                    case (int)Phase.PhaseResidual:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Res");
                        break;

                    case (int)Phase.SinglePhase:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Mono");
                        break;

                    default:
                        table.SetValue(
                            GlobalPara.CD_PHASE,
                            GlobalPara.CD_ATTRIBUTE_V,
                            "Undefined");
                        break;
                }

                // Only the sign of the scale factor is shown: a negative factor gives "Yes", and
                // zero or a positive factor gives "No".
                if (osChannel.scale_factor < 0)
                {
                    table.SetValue(
                        GlobalPara.CD_INVERTED,
                        GlobalPara.CD_ATTRIBUTE_V,
                        "Yes");
                }
                else
                {
                    table.SetValue(
                        GlobalPara.CD_INVERTED,
                        GlobalPara.CD_ATTRIBUTE_V,
                        "No");
                }

                return dataTable;
            }
            catch (Exception e)
            {
                throw new Exception("Error on converting a channel structure! " + e.Message);
            }
        }

        /// <summary>
        /// Writes the editable values into a structure that Store has already loaded and leaves
        /// every other field as it was loaded. Convert.ToInt32 throws on text that is not an
        /// integer, and the catch rewraps that failure with this method's message.
        /// </summary>
        private void UpdateStructure(
            ref OsDat.StructOS_ANALOG_CHANNEL osChannel,
            DataTable dataTable)
        {
            try
            {
                AttributeTable table = new AttributeTable(dataTable);

                osChannel.substation_id =
                    System.Convert.ToInt32(
                        table.GetValue(
                            GlobalPara.CD_SUBSTATION_ID,
                            GlobalPara.CD_ATTRIBUTE_V));
                    
                // A negative substation id is clamped to 0; element_id gets no such clamp.
                if (osChannel.substation_id < 0)
                {
                    osChannel.substation_id = 0;
                }

                osChannel.element_id =
                    System.Convert.ToInt32(
                    table.GetValue(
                        GlobalPara.CD_ELEMENT_ID,
                        GlobalPara.CD_ATTRIBUTE_V));
                    
                string phase = 
                    table.GetValue(
                        GlobalPara.CD_PHASE,
                        GlobalPara.CD_ATTRIBUTE_V).ToString();
                    
                // Labels must match exactly, including case, the ones Structure2Table writes; "a"
                // or "Undefined" both fall to the default and set phase 0.
                switch (phase)
                {
                    case "A":
                        osChannel.phase = (int)Phase.PhaseA;
                        break;
                    case "B":
                        osChannel.phase = (int)Phase.PhaseB;
                        break;
                    case "C":
                        osChannel.phase = (int)Phase.PhaseC;
                        break;
                    case "AB":
                        osChannel.phase = (int)Phase.PhaseAB;
                        break;
                    case "BC":
                        osChannel.phase = (int)Phase.PhaseBC;
                        break;
                    case "CA":
                        osChannel.phase = (int)Phase.PhaseCA;
                        break;
                    case "N":
                        osChannel.phase = (int)Phase.PhaseNeutral;
                        break;
                    case "Res":
                        osChannel.phase = (int)Phase.PhaseResidual;
                        break;
                    case "Mono":
                        osChannel.phase = (int)Phase.SinglePhase;
                        break;
                    default:
                        osChannel.phase = 0;
                        break;
                }

                object tableValue = 
                    table.GetValue(
                    GlobalPara.CD_INVERTED,
                    GlobalPara.CD_ATTRIBUTE_V);
                    
                // The comparison is exact and case-sensitive, so any other value, including "yes",
                // takes the non-inverted branch.
                if (tableValue.ToString() == "Yes")
                {
                    // Only the sign is set from the table. The loaded magnitude is kept, and a
                    // zero factor becomes 1.
                    if (osChannel.scale_factor == 0)
                        osChannel.scale_factor = -1;
                    else if (osChannel.scale_factor > 0)
                        osChannel.scale_factor *= -1;
                }
                else
                {
                    // In the non-inverted branch the magnitude is kept and a negative factor turns
                    // positive, so -4 becomes 4. A zero factor becomes 1 here, whereas the
                    // inverted branch turns it into -1.
                    if (osChannel.scale_factor == 0)
                        osChannel.scale_factor = 1;
                    else if (osChannel.scale_factor < 0)
                        osChannel.scale_factor *= -1;
                }
            }
            catch (Exception e)
            {
				throw new Exception("Error on converting a channel table! " + e.Message);
            }
        }
        #endregion
    }
}
