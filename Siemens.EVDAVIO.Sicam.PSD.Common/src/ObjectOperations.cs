/*
 * Lists the operations on an object as single-bit flags, so a set of operations is combined with
 * bitwise OR and tested with AND; for example, Copy | Delete gives 0x0005.
 */
using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region Documentation
    /// <summary>
    /// Item     : enum ObjectOperations<br>
    /// </summary>
    #endregion Documentation

    #region Coding
    [Flags]
    public enum ObjectOperations: int
    {
        #region Interface

        // no default allowed
        Copy = 0x0001,
        Move = 0x0002,
        Delete = 0x0004,
        BayBlockage = 0x0008,
        TelecontrolBlockage = 0x0010,
        Import = 0x0020,
        UpdateImport = 0x0040,
        Export = 0x0080,
        MoveValues = 0x0100,
        OpenTool = 0x0200,
        MappingImport = 0x0400,
        MappingExport = 0x0800,
        Create = 0x1000,
        Rename = 0x2000,
        #endregion Interface
    };
    #endregion Coding
}
