namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
  /// <summary>
  /// Class to check for the availability of the reporter
  /// </summary>
  public class CheckReporter
  {
    /// <summary>
    /// Check for the reporter component. If it isn't available throw a CriticalException.
    /// </summary>
    /// <returns>True if available, CriticalException otherwise</returns>
    /// <exception cref="CriticalException">Component 'TraceWindow' isn't correct installed!</exception>
    public static bool IsReporterInstalled()
    {
      bool bIsInstalled = false;
      SICAMReporter reporter = null;
      
      try
      {
        // Creating the COM control fails or yields an invalid wrapper when the component is not
        // registered. Both cases are turned into the exception below.
        reporter = new SICAMReporter();
        if (reporter != null && reporter.IsValid)
					bIsInstalled = true;
      }
      catch
      {
      }

      reporter = null;
      
      if (!bIsInstalled)
			{
				// This method never returns false; callers get true or this exception.
				throw new CriticalException("Reuse component 'TraceWindow' isn't correct installed!");
			}
            
      return bIsInstalled;
    }

    private CheckReporter() { }
  }
}
