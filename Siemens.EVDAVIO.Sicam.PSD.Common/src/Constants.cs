namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Names of the attribute rows and columns, of the references in the exchange file
     *            and the values of the device and channel attributes, as the database part
     *            writes them
     * </summary>
     */
    #endregion header

    #region Coding

    public class Constants
    {
        #region Interface

        // columns of an attribute table
        public const string ATTRIBUTE_VALUE             = "attributeValue";
        public const string ROW_NAME_ADDITIONAL_DATA    = "additionalData";
        public const string ROW_READ_ONLY               = "readOnly";

        /// <summary>
        /// Separates the entries of availableValues.
        /// </summary>
        public const string ARRAY_DELIMITER             = ";";

        /// <summary>
        /// An assignment row "x" keeps the id of the assigned object in the row "x" + ID.
        /// </summary>
        public const string ID                          = "Id";

        // attribute rows
        public const string FOLDER_TYPE                 = "folderType";
        public const string ELEMENT_ID                  = "elementId";
        public const string SUBSTATION_ID               = "substationId";
        public const string NETWORK                     = "network";
        public const string NETWORK_ID                  = "networkId";
        public const string LINE_ID                     = "lineId";
        public const string LEFT_FEEDER_ID              = "leftFeederId";
        public const string RIGHT_FEEDER_ID             = "rightFeederId";
        public const string TEFL_DEVICE_ID              = "teflDeviceId";
        public const string VOLTAGE_MEASUREMENT_OBJECT  = "voltageMeasurement";
        public const string VOLTAGE_MEASUREMENT_ID      = "voltageMeasurementId";
        public const string CURRENT_MEASUREMENT_OBJECT  = "currentMeasurement";
        public const string CURRENT_MEASUREMENT_ID      = "currentMeasurementId";
        public const string FAMILY                      = "family";
        public const string SPECIFIC_TYPE               = "specificType";
        public const string DAU_TYPE                    = "dauType";
        public const string QUANTITY                    = "quantity";

        // exchange file: attributes of an object and names of its references
        public const string XML_ID                      = "Id";
        public const string XML_NAME                    = "Name";
        public const string XML_NETWORK_ID              = "networkId";
        public const string XML_TEFL_DEVICE_ID          = "teflDeviceId";
        public const string DAUTEFLDEVICEID             = "teflDeviceId";

        // values of family and specificType
        public const string SIMEAS_RECORDER             = "SIMEAS_Recorder";
        public const string OSCILLOSTORE                = "OSCILLOSTORE";
        public const string ProtectionRelays            = "ProtectionRelays";
        public const string SIMEAS_R                    = "SIMEAS R";
        public const string SIMEAS_R_PMU                = "SIMEAS R-PMU";

        // values of dauType
        public const string BDAU                        = "BDAU";
        public const string CDAU                        = "CDAU";
        public const string DDAU                        = "DDAU";
        public const string VDAU                        = "VDAU";
        public const string VCDAU                       = "VCDAU";

        // values of quantity and wiringType, and the name of a phase voltage channel
        public const string VOLTAGE                     = "Voltage";
        public const string CURRENT                     = "Current";
        public const string STAR                        = "Star";
        public const string PHASE_VOLTAGE_L1            = "UL1";

        #endregion Interface
    }
    #endregion Coding
}
