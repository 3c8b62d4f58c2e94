namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of the ReportHandler delegate
     * </summary>
     * 
     * <seealso cref="ReportHandler(object sender, ReportType type, string text)">
     * 
     * </seealso>
     * 
     */
    #endregion header
    
    #region Coding

    /// <summary>
    /// Summary description for InteropReportHandler.
    /// </summary>
    public delegate void ReportHandler(object sender, ReportType type, string text);

    /// <summary>
    /// Summary description for InteropReportType.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Values count up from Info = 0, so inserting a member shifts all later numbers.
        /// </summary>
        Info                   = 0,
        Warning,
        Error,
        /// <summary>
        /// StartAnimation opens a busy state which one of the StopAnimation values is expected to
        /// close with its final status.
        /// </summary>
        StartAnimation,
        StopAnimationWithInfo,
        StopAnimationWithWarning,
        StopAnimationWithError,
        AdditionalLine,
        Line,
        AddBegin,
        AddEndStopAnimation,
        AddEndStopAnimationNot,
        ShowPage
    }
    #endregion Coding
}
