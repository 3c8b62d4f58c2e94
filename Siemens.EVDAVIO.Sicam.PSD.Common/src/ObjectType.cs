namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of ObjectType
     * </summary>
     */
    #endregion header
    
    #region Coding

    public enum ObjectType : int
    {
        #region Interface

        /// <summary>
        /// Numbers are set explicitly and may be stored, so existing values must not be renumbered.
        /// </summary>
        Unspecified             = 0,
        Project                 = 1,
        Application             = 2,
        System                  = 3,
        Source                  = 4,
        DeviceMaster            = 5,
        DeviceSlave             = 6,
        Group                   = 7,
        Normalization           = 8,
        DataBaseDummy           = 9,

        /// <summary>
        /// The Dummy types mark placeholders in the tree, not real objects.
        /// </summary>
        NormalizationDummy      = 10,
        DeviceDescriptionDummy  = 11,
        ApplicationDefinition   = 12,
        DeviceDescription       = 13,
        TopologicalGroup        = 14,

        TopologicalGroupDummy   = 15,


        /// <summary>
        /// The PSD types start at 16 and run without gaps to 32.
        /// </summary>
        PSDConfigurationDummy   = 16,
        PSDConfigStationDummy   = 17,
        PSDPowerSystemDummy     = 18,
        PSDTopologyDummy        = 19,
        PSDGroup                = 20,
        PSDTopologyBusBar       = 21,
        PSDGroupChannel         = 22,
        PSDGroupChannelGroup    = 23,
        PSDGroupDau             = 24,
        PSDGroupDauGroup        = 25,
        PSDGroupDevice          = 26,
        PSDTopologyFeeder       = 27,
        PSDGroupLine            = 28,
        PSDGroupLineSection     = 29,
        PSDGroupNetwork         = 30,
        PSDGroupStation         = 31,
        PSDConfigStation        = 32,

        /// <summary>
        /// A measurement, listed by the database part without children.
        /// </summary>
        Meas                    = 33,

        /// <summary>
        /// Named by the business layer with no class of their own: the lookup tables of values,
        /// an object whose name need not be unique, and a topology's device folders, terminals
        /// and general devices.
        /// </summary>
        Value                   = 34,
        IecPhysicalObject       = 35,
        LDB_FOLDER              = 36,
        T_PSDTERMINAL           = 37,
        T_PSDGENERALDEVICE      = 38

        #endregion Interface
    }
    #endregion Coding
}
