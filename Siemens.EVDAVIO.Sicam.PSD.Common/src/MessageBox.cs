namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of the MessageBox 
     * </summary>
     */
    #endregion header
    
    #region Coding
    /// <summary>
    /// Message types for PDMessageBox. The types will be displayed with a different icon.
    /// </summary>
    public enum MessageBoxType : int
    {
        /// <summary>
        /// Numbers are explicit, so they can cross boundaries unchanged.
        /// </summary>
        OK              = 0,
        OKCancel        = 1,
        OKCancelHelp    = 2,
        RetryCancel     = 3,
        AbortRetryIgnore= 4,
        YesNo           = 5,
        YesNoCancel     = 6,
        YesDetails			= 7,
		YesYesAllNoNoAll	= 8,
	}

	/// <summary>
	/// Default button  for PDMessageBox.
	/// </summary>
	public enum DefaultButton : int
	{
		/// <summary>
		/// Explicit numbers; Help is 7, the last value.
		/// </summary>
		OK      = 0,
		Cancel  = 1,
		Abort	= 2,
		Retry   = 3,
		Ignore  = 4,
		Yes     = 5,
		No      = 6,
		Help	= 7
	}
    #endregion Coding
}
