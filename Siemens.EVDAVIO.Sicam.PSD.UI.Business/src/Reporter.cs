using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    /// <summary>
    /// UI-specific reporter for handling business layer reporting
    /// </summary>
    public class Reporter : Siemens.EVDAVIO.Sicam.PSD.Common.Reporter
    {
        /// <summary>
        /// Shared by every caller through Singleton and typed as IReporter, so callers depend only
        /// on the interface and not on this class.
        /// </summary>
        private static IReporter m_SingletonBusiness = null;

        /// <summary>
        /// Singleton instance of the UI reporter
        /// </summary>
        public static IReporter Singleton
        {
            get
            {
                // The check and assignment are not synchronized; they only create an instance if
                // the field is still null.
                if (m_SingletonBusiness == null)
                {
                    m_SingletonBusiness = new Reporter();
                }

                return m_SingletonBusiness;
            }
        }

        /// <summary>
        /// Handles report events from the business layer for UI display
        /// </summary>
        public override void Report(object sender, ReportType type, string text)
        {
            // See if we can find someone to write to
            SendReportEvent(sender, type, text);
        }

        /// <summary>
        /// Handles trace events from the business layer for UI display
        /// </summary>
        public override void Trace(object sender, ReportType type, string text)
        {
            // See if we can find someone to write to
            SendTraceEvent(sender, type, text);
        }

        /// <summary>
        /// Static initializer to ensure singleton instance is created
        /// </summary>
        static Reporter()
        {
            // The static constructor runs once, before the first access to Singleton, so the
            // instance already exists by then and the null check in the getter normally finds it
            // set.
            m_SingletonBusiness = null;

            if (m_SingletonBusiness == null)
            {
                m_SingletonBusiness = new Reporter();
            }
        }

        /// <summary>
        /// Private constructor to enforce singleton pattern
        /// </summary>
        private Reporter() { }
    }
}
