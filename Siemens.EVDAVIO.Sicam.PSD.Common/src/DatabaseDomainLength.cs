namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Lengths of the database's text domains, used as the attributeValueLength of
     *            attribute rows
     * </summary>
     */
    #endregion header

    #region Coding

    public class DatabaseDomainLength
    {
        /// <summary>
        /// A name is stored in 33 bytes with its terminator, so it holds up to 32 characters.
        /// </summary>
        public const int DOMAIN_FOLDERNAME_NN = 32;
    }
    #endregion Coding
}
