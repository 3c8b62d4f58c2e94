namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of the ILayerManager interface
     * </summary>
     * 
     * <seealso cref="ILayerManager()">
     * 
     * </seealso>
     * 
     */
    #endregion header
    
    #region Coding

    public interface ILayerManager
    {
        #region Interface

        #region LowerLayer

        #region header
        /*
        * Summary: 
        *      Gets or Sets LowerLayer property
        * 
        * Details: 
        *      -
        */
        #endregion header	

        #region Coding
        ILayerManager LowerLayer
        {
            // Together with UpperLayer this links managers into a chain in both directions;
            // setting one side does not set the other.
            get;
            set;
        }
        #endregion Coding

        #endregion LowerLayer


        #region UpperLayer

        #region header
        /*
        * Summary: 
        *      Gets or Sets UpperLayer property
        * 
        * Details: 
        *      -
        */
        #endregion header	

        #region Coding
        ILayerManager UpperLayer
        {
            // May be null at the top or bottom of the chain, so callers should check before
            // passing a command on.
            get;
            set;
        }
        #endregion Coding

        #endregion UpperLayer


        #region DoCommand

        #region header
        /*
        * Summary: 
        *      Definition of the DoCommand method
        * 
        * Details: 
        *      -
        * 
        * Parameters: 
        * ============
        *  [<-]   cmdObject : CommandObject
        */
        #endregion header	

        #region Coding
        void DoCommand(CommandObject cmdObject);
        #endregion Coding

        #endregion DoCommand


        #region DoRequest

        #region header
        /*
        * Summary: 
        *      Definition of the DoRequest method
        * 
        * Details: 
        *      -
        * 
        * Parameters: 
        * ============
        *  [<-]   reqObject : RequestObject
        */
        #endregion header	

        #region Coding
        void DoRequest(RequestObject reqObject);
        #endregion Coding

        #endregion DoRequest

        #endregion Interface
    }
    #endregion Coding
}
