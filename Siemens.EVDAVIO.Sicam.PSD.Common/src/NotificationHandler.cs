using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of the NotificationHandler delegate and related types
     * </summary>
     * 
     * <seealso cref="IQueueableNotification">
     * <seealso cref="NotificationType">
     * <seealso cref="NotificationEventArgs">
     * <seealso cref="NotificationHandler(object sender, NotificationEventArgs e)">
     * 
     * </seealso>
     * 
     */
    #endregion header

    #region Coding

    /// <summary>
    /// This interface will be implemnted by all
    /// classes which provide events which can
    /// be queued by the request manager
    /// </summary>
    public interface IQueueableNotification
    {
        #region Interface

        #region FireEvent

        #region header
        /*
        * Summary: 
        *      Definition of the FireEvent method
        * 
        * Details: 
        *      -
        * 
        * Parameters: 
        * ============
        *  [<-]   sender : Object 
        *  [<-]   e      : NotificationEventArgs
        */
        #endregion header	

        #region Coding
        void FireEvent(object sender, NotificationEventArgs e);
        #endregion Coding

        #endregion FireEvent

        #endregion Interface
    }

    #region Documentation
    /// <summary>
    /// Definition of the NotificationHandler
    /// </summary>
    #endregion Documentation
    public delegate void NotificationHandler(object sender, NotificationEventArgs e);

    #region Documentation
    /// <summary>
    /// Definition of NotificationType
    /// 
    /// <seealso cref="Flags">
    /// </seealso>
    /// 
    /// </summary>
    #endregion Documentation
    [Flags]
    public enum NotificationType : int
    {
        #region Interface

        // no default allowed
        None                              = 0x0000,
        /// <summary>
        /// Single bits that may be combined; None is 0 and tests with &amp; must compare against
        /// the flag, not against zero.
        /// </summary>
        ModifyAttributes                  = 0x0001,
        Delete                            = 0x0002,
        ModifyValues                      = 0x0004,
        ModifyChildren                    = 0x0008,
        ModifyMonitoringValues            = 0x0010,
        ModifyControllingValues           = 0x0020,
        ModifyTopologyValues              = 0x0040,
        ModifyTopology                    = 0x0080,
        ModifyName                        = 0x0100,
        NewObject                         = 0x0200,
        ModifyPowerSystemValues           = 0x0400,
        All                               = 0x07FF,

        // internal business notification type
        BusinessInternalNotification      = 0x8000,
        #endregion Interface
    }
    #endregion Coding
}
