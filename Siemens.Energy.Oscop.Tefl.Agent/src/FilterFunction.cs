using System;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    #region Delegate

    /// <summary>
    /// Signature for a filter function applied to an analog recording channel.
    /// </summary>
    public delegate bool AFilterFunction(ref AnalogRecordingChannel arc);

    #endregion
}
