/*
 * Numbers four kinds of selection menu item from 0 to 3; the values count up instead of being
 * bits, so each item holds exactly one kind.
 */
using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of SelectionMenuItemType
     * </summary>
     */
    #endregion header
    
    #region Coding

    public enum SelectionMenuItemType : int
    {
        #region Interface

        Object      = 0,
        Class       = 1,
        Neutral     = 2,
        Delete      = 3

        #endregion Interface
    }
    #endregion Coding
}
