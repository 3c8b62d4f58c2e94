using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    /// <summary>
	/// Interface that provides a set of properties that describe an PSD value container object.   
	/// </summary>
	/// <remarks>All classes that are used in the psd navigation window, must implement this interface.</remarks>
	public interface IPSDValues : IObjectBase
	{
		#region public methods

        /// <summary>
        /// Returns a datatable containing all available enumerations with name and id
        /// </summary>
        /// <param name="p_bTables4CmdValues">true: Command values, false: all values</param>
        /// <returns>datatable with id and name of all enumerations</returns>
		ObjectDataContainer GetAvailableEnumerationTables(bool p_bTables4CmdValues);

		/// <summary>
		/// Stores valdified parameters to database.    
		/// </summary>
		void SaveValuesToDatabase();

		/// <summary>
		/// Validates the values to the given available values.    
		/// </summary>
		/// <param name="values">Value table container. The current values, value flags (defining the input validation mode)
		/// and the available value list.</param>
		void ValidateValues(ObjectDataContainer values);
        #endregion

		#region public properties

        /// <summary>
        /// Returns a datatable containing the generic types
        /// </summary>
        DataTable GenericTypes
        {
            // Declared again in IValueObjectBase. A class implementing both interfaces satisfies
            // both declarations with one public member unless it implements them explicitly.
            get;
        }

        /// <summary>
        /// Gets the names of all value tables
        /// </summary>
        string[] ValueTableNames
        {
            get;
        }

        /// <summary>
        /// Gets / sets all value and type data
        /// </summary>
        DataTable Values
        {
            // Replacing the table swaps the whole value set, and SaveValuesToDatabase is expected
            // to store what this property holds at that point.
            get;
            set;
        }

		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the topology values were modified    
		/// </summary>
		NotificationBase NotificationTopologyValuesModified
		{
			// Raised when topology values change, as opposed to NotificationTopologyModified for
			// changes to the topology itself.
			get;
		}

		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the topology was modified    
		/// </summary>
		NotificationBase NotificationTopologyModified
		{
			get;
		}
		#endregion
		 
	}

}
