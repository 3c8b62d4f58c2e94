/*
 * Converts networks between the native structure and the default network attribute table; Load,
 * Store, Delete and LoadDirectory each make one native call and turn a nonzero status into a
 * generic exception. Voltages are volts in the native structure and kilovolt strings with three
 * decimals in en-US format in the table, while frequency and grounding codes map to names, with
 * fallbacks for unknown values. Store converts the table first, clamping a negative id to 0, then
 * writes back the id the native store reports. Both conversions set the decimal count of the
 * shared m_nfiDouble format before they use it.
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
    /// <summary>
    /// Maps a network between the native structure and the default network attribute table.
    /// </summary>
    public class Network : DatabaseObjectBase
    {
        /// <summary>
        /// Shared per instance; both conversions set it to three decimals before use.
        /// </summary>
        private NumberFormatInfo m_nfiDouble = new CultureInfo("en-US", false).NumberFormat;

        public override DataTable Load(long id)
        {
            OsDat.StructOS_NETWORK osNetwork = new OsDat.StructOS_NETWORK();

            // The id is narrowed to int, so only its low 32 bits reach the native call.
            osNetwork.network_id = (int) id;

            short result = OS.loadNetwork(ref osNetwork);
            if (result != 0)
            {
                // The native status code is dropped; any nonzero result gives only this message.
                throw new System.Exception ("Error on loading a network!");
            }

            return Structure2Table(osNetwork);
        }

        /// <summary>
        /// Table2Structure takes the id by value, so if the store fails the caller's id stays as it
        /// was passed.
        /// </summary>
        public override void Store(ref long id, DataTable table)
        {
            OsDat.StructOS_NETWORK osNetwork =
                Table2Structure(id, table);

            short result = OS.storeNetwork(ref osNetwork);
            if (result != 0)
            {
                throw new System.Exception("Error on storing a network!");
            }

            // Writes back the id the native store reported, so a caller that passed 0 or a
            // negative id receives the assigned one.
            id = osNetwork.network_id;
        }

        public override void Delete(long id)
        {
            // Only the low 32 bits of the id are sent; a nonzero status throws without the native
            // code.
            short result = OS.deleteNetwork((int)id);
            if (result != 0)
            {
                throw new System.Exception("Error on deleting a network!");
            }
        }

        public override ArrayList LoadDirectory(ObjectType parentType, long parentId)
        {
            OsDat.StructOS_DIRECTORY osDirectory = new OsDat.StructOS_DIRECTORY();

            SetFilter(ref osDirectory.filter, parentType, parentId);

            // The filter set above limits the listing to networks under the given parent.
            short result = OS.loadNetworkDir(ref osDirectory);
            if (result != 0)
            {
                throw new System.Exception("Error on loading a network directory!");
            }

            ArrayList arrayList = new ArrayList();
            OsDat.StructOS_NETWORK osNetwork = new OsDat.StructOS_NETWORK();

            // The short index caps the walk at 32767 networks; getAt overwrites the reused
            // structure on each pass, and a failed element discards the tables built so far.
            for (short index = 0; index < osDirectory.nCountElements; index++)
            {
                if (OS.getAt(ref osDirectory, index, ref osNetwork) == false)
                {
                    throw new System.Exception("Error on loading a network directory element!");
                }

                DataTable dataTable = Structure2Table(osNetwork);

                arrayList.Add(dataTable);
            }

            return arrayList;
        }

        private DataTable Structure2Table(OsDat.StructOS_NETWORK osNetwork)
        {

            // Set outside the try, so formatting is fixed at three decimals for every conversion
            // below.
            m_nfiDouble.NumberDecimalDigits = 3;

            try
            {
                DataTable dataTable = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateAttributeTable();

                // Starting from the default network table keeps the template values for attributes
                // not set below.
                Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultNetwork(dataTable);

                AttributeTable attributeTable =
                    new AttributeTable(dataTable);

                attributeTable.SetValue("folderName", "attributeValue", osNetwork.network_name);
                attributeTable.SetValue("folderNameId", "attributeValue", osNetwork.network_id.ToString());
                // Native volts are shown as kilovolts, e.g. 110000 becomes "110.000".
                attributeTable.SetValue("nominalVoltage", "attributeValue", (osNetwork.nominal_voltage/1000.0).ToString("N", m_nfiDouble));
                // The format groups thousands with commas, so 1500000 V becomes "1,500.000", and
                // Table2Structure parses that back to 1500000; anything below a thousandth of a
                // kilovolt is rounded away, e.g. 110000.4 becomes "110.000".
                attributeTable.SetValue("operatingVoltage", "attributeValue", (osNetwork.operating_voltage / 1000.0).ToString("N", m_nfiDouble));

                // Only 16, 50 and 60 are recognised; any other frequency is shown as NF50 and
                // stored back as 50.
                switch (osNetwork.nominal_frequency)
                {
                    case 16:
                        attributeTable.SetValue ("nominalFrequency", "attributeValue", "NF16");
                        break;
                    case 50:
                        attributeTable.SetValue ("nominalFrequency", "attributeValue", "NF50");
                        break;
                    case 60:
                        attributeTable.SetValue ("nominalFrequency", "attributeValue", "NF60");
                        break;
                    default:
                        attributeTable.SetValue("nominalFrequency", "attributeValue", "NF50");
                        break;
                }

                // Codes 1, 4 and 5 are named; unknown codes are shown as Solid and stored back as
                // 1.
                switch (osNetwork.grounding_mode)
                {
                    case 1:
                        attributeTable.SetValue("groundingMode", "attributeValue", "Solid");
                        break;
                    case 4:
                        attributeTable.SetValue("groundingMode", "attributeValue", "Impedance");
                        break;
                    case 5:
                        attributeTable.SetValue("groundingMode", "attributeValue", "Isolated");
                        break;
                    default:
                        attributeTable.SetValue("groundingMode", "attributeValue", "Solid");
                        break;
                }

                return dataTable;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a network structure! " + exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the native network from the attribute table; a non-numeric voltage or id makes
        /// Convert throw, and the catch below rewraps it.
        /// </summary>
        private OsDat.StructOS_NETWORK Table2Structure(long id, DataTable dataTable)
        {
            m_nfiDouble.NumberDecimalDigits = 3;

            try
            {
                AttributeTable attributeTable = new AttributeTable(dataTable);

                OsDat.StructOS_NETWORK osNetwork =
                    new OsDat.StructOS_NETWORK();

                osNetwork.network_name =
                    Convert.ToString(attributeTable.GetValue("folderName", "attributeValue"));
                // Parses with en-US rules, so "110.000" is read as 110 and scaled to 110000; a
                // comma-decimal string would be read differently.
                double nomVoltageFloat = 1000 * Convert.ToDouble(attributeTable.GetValue("nominalVoltage", "attributeValue"), m_nfiDouble);
                // Convert.ToInt32 rounds rather than truncates, so 109999.6 becomes 110000; a
                // value beyond the int range throws an overflow, which is rewrapped below.
                osNetwork.nominal_voltage =
                    Convert.ToInt32(nomVoltageFloat);
                // The operating voltage is scaled the same way but kept as a single-precision
                // float, so it is not rounded to whole volts.
                double opVoltageFloat = 1000 * Convert.ToDouble (attributeTable.GetValue("operatingVoltage", "attributeValue"), m_nfiDouble);
                osNetwork.operating_voltage =
                    Convert.ToSingle(opVoltageFloat);
                // A null attribute value throws on ToString and becomes a conversion error;
                // matching below is exact and case-sensitive, so "nf60" is stored as 50.
                string frequency =
                    attributeTable.GetValue ("nominalFrequency","attributeValue").ToString();

                switch (frequency)
                {
                    case "NF16":
                        osNetwork.nominal_frequency = 16;
                        break;
                    case "NF50":
                        osNetwork.nominal_frequency = 50;
                        break;
                    case "NF60":
                        osNetwork.nominal_frequency = 60;
                        break;
                    default:
                        osNetwork.nominal_frequency = 50;
                        break;
                }

                string groundingMode =
                    attributeTable.GetValue("groundingMode", "attributeValue").ToString();
                switch (groundingMode)
                {
                    case "Solid":
                        osNetwork.grounding_mode = 1;
                        break;
                    case "Impedance":
                        osNetwork.grounding_mode = 4;
                        break;
                    case "Isolated":
                        osNetwork.grounding_mode = 5;
                        break;
                    // Unlike loading, unknown grounding text is stored as 0 rather than the Solid
                    // code.
                    default:
                        osNetwork.grounding_mode = 0;
                        break;
                }

                // Narrowed to int, so only the low 32 bits of the id are kept before the sign
                // check.
                osNetwork.network_id = (int) id;

                // A negative id, such as one marking a new network, is sent as 0.
                if (osNetwork.network_id < 0)
                {
                    osNetwork.network_id = 0;
                }

                return osNetwork;
            }
            catch (System.Exception exception)
            {
                throw new System.Exception("Error on converting a network table! " + exception.Message);
            }
        }
    }
}
