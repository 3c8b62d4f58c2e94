namespace Siemens.Energy.Oscop.Tefl.Agent
{
    #region Enumerations

    /// <summary>
    /// An enumeration to indicate the class of a log message.
    /// </summary>
    public enum TraceClasses
    {
        None     = 0x00,
        /// <summary>
        /// The values are distinct bits, so classes can be combined into a mask.
        /// </summary>
        Error    = 0x01,
        Standard = 0x02,
        Std      = Standard,
        Info     = 0x04,
        Debug    = 0x08
    }

    /// <summary>
    /// An enumeration to indicate the level of a log message.
    /// </summary>
    public enum LevelNo
    {
        /// <summary>
        /// L1 is set to 1 explicitly, and the rest count up from it to L5 = 5.
        /// </summary>
        L1 = 1,
        L2,
        L3,
        L4,
        L5
    }

    #endregion
}
