using System;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/// <summary>
	/// Interface that provides a set of properties that describe a specific object of the internal software data model,
	/// that is a value object.   
	/// </summary>
	/// <remarks>All classes are value classes, that represent a value object in the software data model,
	/// must implement this interface.</remarks>
	public interface IValueObjectBase : IObjectBase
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
        
		/// <summary>
		/// Returns a datatable containing all available controlling values with IDs, names, comments, flags of the actual value object
		/// and process variables as used values
		/// </summary>
		DataTable GetAvailableValuesControllingWithDefaultTypeIds();

        /// <summary>
        /// Returns a datatable containing all available monitoring values with IDs, names, comments, flags of the actual value object
        /// and process variables as used values
        /// </summary>
        DataTable GetAvailableValuesMonitoringWithDefaultTypeIds();
        
		/// <summary>
		/// Updates all values
		/// </summary>
		void UpdateValues();

		/// <summary>
		/// Updates the topologies of all values.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Before the topology of the object itself is updated, the topology of all values is
		/// determined. This may be caused by interactions that are described in
		/// the topology table for engineering process. 
		/// After the values are updated, the topology of the object itself may be updated too.
		/// </para>        
		/// </remarks>
		void UpdateTopologyOfValues();
		#endregion

		#region public properties
        /// <summary>
        /// Gets the master value ids (used to speed up configuration or enable group virtual line)
        /// </summary>
        int[] MasterValueIds
        {
            // Used to speed up configuration and to enable the group virtual line.
            get;
        }

        /// <summary>
        /// Returns a datatable containing the protocol types
        /// </summary>
        DataTable ProtocolTypesControlling
        {
            get;
        }

        /// <summary>
        /// Returns a datatable containing the protocol types
        /// </summary>
        DataTable ProtocolTypesMonitoring
        {
            get;
        }

        /// <summary>
        /// Returns a datatable containing the value type attributes
        /// </summary>
        DataTable ProtocolTypeAttributes
        {
            get;
        }

        /// <summary>
        /// Returns a datatable containing the generic types
        /// </summary>
        DataTable GenericTypes
        {
            get;
        }

		/// <summary>
		/// Gets or sets all value and type data
		/// </summary>
        DataTable UsedValuesControlling
        {
            // The used, available and definition tables each come as a controlling and a
            // monitoring pair. Edits to one side do not affect the other, and each side has its
            // own modification notification.
            get;set;
        }

        /// <summary>
        /// Gets or sets all value and type data
        /// </summary>
        DataTable UsedValuesMonitoring
        {
            get;set;
        }

        /// <summary>
        /// Gets or sets all value and type data
        /// </summary>
        DataTable UsedValueAttributes
        {
            get;set;
        }

		/// <summary>
		/// Gets or sets all value and type data
		/// </summary>
		DataTable AvailableValuesControlling
		{
			get;set;
		}

        /// <summary>
        /// Gets or sets all value and type data
        /// </summary>
        DataTable AvailableValuesMonitoring
        {
            get;set;
        }

        /// <summary>
        /// Gets all value and type data
        /// </summary>
        DataTable AvailableValueAttributes
        {
            // Getter only, unlike the controlling and monitoring counterparts, so this table can
            // be changed only in place.
            get;
        }

        /// <summary>
        /// Gets or sets all value and type data
        /// </summary>
        DataTable ValueDefinitionsControlling
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets all value and type data
        /// </summary>
        DataTable ValueDefinitionsMonitoring
        {
            get;
            set;
        }

        /// <summary>
        /// Gets all value and type data
        /// </summary>
        DataTable ValueDefinitionAttributes
        {
            get;
        }
       
		/// <summary>
		/// Gets object used for event propagation within the whole software data model in case the controlling values were modified    
		/// </summary>
		NotificationBase NotificationControllingValuesModified
		{
			get;
		}

        /// <summary>
        /// Gets object used for event propagation within the whole software data model in case the monitoring values were modified    
        /// </summary>
        NotificationBase NotificationMonitoringValuesModified
        {
            get;
        }
		#endregion
		 
	}
	/// <summary>
	/// Flags enum, so values combine bitwise. For example, C0Invalid | C1Invalid gives 3, and
	/// Nothing (0) means that neither flag is set.
	/// </summary>
	[Flags]
	public enum InputMode 
    {
       Nothing      = 0,
       C0Invalid    = 1,
       C1Invalid    = 2
    }
}
