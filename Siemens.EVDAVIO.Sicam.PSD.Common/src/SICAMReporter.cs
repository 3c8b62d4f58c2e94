/*
 * Wraps the COM trace-window component, creating it once in the constructor and forwarding each
 * method call to the matching DotNet-prefixed method on it. Callers must check IsValid before
 * using any other member, because the forwarding methods use m_reporter directly. Strings go to
 * the component by ref because the interop signatures take them that way; each one is a parameter
 * copy, so nothing the component writes back reaches the caller.
 */
using Siemens.Energy.TraceWindowInterop;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
  /// <summary>
  /// Wrapper for the trace window component.
  /// </summary>
  public class SICAMReporter
  {
    /// <summary>
    /// Trace window component, null if it couldn't be created.
    /// </summary>
    protected ITraceWindowCOM m_reporter = null;

    /// <summary>
    /// Creates the trace window component.
    /// </summary>
    public SICAMReporter()
    {
      // Any exception thrown while creating the component is swallowed and leaves m_reporter null,
      // so a missing component is reported only through IsValid.
      try
      {
        m_reporter = new TraceWindowCtrlClass();
      }
      catch
      {
        m_reporter = null;
      }
    }

    /// <summary>
    /// True if the trace window component is available.
    /// </summary>
    public bool IsValid
    {
      // Reflects only whether creation succeeded in the constructor; it is not checked again
      // later.
      get { return m_reporter != null; }
    }

    public void CreatePage(string title)
    {
      m_reporter.DotNetCreatePage(ref title);
    }

    public void AddColumn(string title, int minChar)
    {
      m_reporter.DotNetAddColumn(ref title, minChar);
    }

    public void ShowPage()
    {
      m_reporter.DotNetShowPage();
    }

    public void AddBegin(string title)
    {
      m_reporter.DotNetAddBegin(ref title);
    }

    public void AddEnd(string summary, bool stopAnimation)
    {
      // The interop method takes an int flag, so true becomes 1 and false becomes 0.
      m_reporter.DotNetAddEnd(ref summary, stopAnimation ? 1 : 0);
    }

    public void AddMessage(string title, SICAMReporter.MessageType messageType)
    {
      // The enum is passed as its underlying int, so the declared numeric values below are what
      // the component receives.
      m_reporter.DotNetAddMessage(ref title, (int)messageType);
    }

    public void ClearPage()
    {
      m_reporter.DotNetClearPage();
    }

    public void SetNames(string windowTitle, string overviewPageTitle, string columnMessagesTitle,
      string columnDateTitle, string columnTimeTitle, string buttonCloseText, string buttonExportText,
      string buttonDeleteText, string buttonDeleteAllText, string buttonPrintText)
    {
      m_reporter.DotNetSetNames(ref windowTitle, ref overviewPageTitle, ref columnMessagesTitle,
        ref columnDateTitle, ref columnTimeTitle, ref buttonCloseText, ref buttonExportText,
        ref buttonDeleteText, ref buttonDeleteAllText, ref buttonPrintText);
    }

    public bool DoesPageExist(string pageName)
    {
      // Any nonzero result counts as existing: 1 gives true, 0 gives false.
      int result = m_reporter.DotNetDoesPageExist(ref pageName);
      return result != 0;
    }

    public void SetColumnNames(string pageName, string columnMessagesTitle, string columnDateTitle,
      string columnTimeTitle)
    {
      m_reporter.DotNetSetPageNames(ref pageName, ref columnMessagesTitle, ref columnDateTitle,
        ref columnTimeTitle);
    }

    public void SetColumnNames(string pageName, string columnMessagesTitle1, string columnMessagesTitle2,
      string columnDateTitle, string columnTimeTitle)
    {
      // This overload takes two message column titles and forwards them to the component's second
      // page-names method.
      m_reporter.DotNetSetPageNames2(ref pageName, ref columnMessagesTitle1, ref columnMessagesTitle2,
        ref columnDateTitle, ref columnTimeTitle);
    }

    public void SetCultureInfo(string p_strCultureInfo)
    {
      m_reporter.DotNetSetCultureInfo(ref p_strCultureInfo);
    }

    /// <summary>
    /// Kind of a message in the trace window.
    /// </summary>
    public enum MessageType : int
    {
      Info = 0,
      Warning = 1,
      Error = 2,
      StartAnimation = 4,
      StopAnimationWithInfo = 5,
      StopAnimationWithWarning = 6,
      StopAnimationWithError = 7,
      AdditionalLine = 8,
      Line = 9,
    }
  }
}
