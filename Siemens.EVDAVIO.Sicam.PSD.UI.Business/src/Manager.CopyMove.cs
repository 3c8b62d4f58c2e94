using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    public partial class Manager
    {
        #region Command - Execution
        /// <summary>
        /// First step of copy and move: the original is the context, the destination parent the
        /// data. A temporary child (id -1) of the destination's child type is created and returned
        /// in Result; the following ValidateAndSaveAttributes on it finishes the copy or move.
        /// </summary>
        private void ExecuteCopyObject(CommandObject cmdObject, bool move)
        {
            IObjectBase original = cmdObject.Context as IObjectBase;
            IObjectBase destination = cmdObject.Data as IObjectBase;
            cmdObject.Status = CommandObject.CommandStatus.Error;

            // validate context and data
            if (original == null || destination == null)
            {
                cmdObject.Exception = new InfoException("Command CopyObject without valid contents: " + cmdObject);
                return;
            }
            try
            {
                IObjectBase temporary = destination.CreateNewChild();
                if (temporary == null)
                {
                    cmdObject.Exception = new InfoException("Command CopyObject to an object without a single child type: " + cmdObject);
                    return;
                }
                // the temporary object starts with the original's attributes
                temporary.Data = original.Data.Copy();
                m_CopyMoveIdentifier = new CopyMoveIdentifier(original, temporary, move);
                cmdObject.Result = temporary;
                cmdObject.Status = CommandObject.CommandStatus.Ok;
            }
            catch (Exception e)
            {
                // remove the temporary instance from the hirarchy
                if (destination.Children.Contains((long)-1))
                {
                    destination.Children[-1].Delete(true, false);
                }
                HandleCommandExecutionException(cmdObject, new InfoException(e.Message, e));
            }
        }
        #endregion
    }
}
