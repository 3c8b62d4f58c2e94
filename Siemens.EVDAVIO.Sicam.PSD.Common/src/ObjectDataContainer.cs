using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Groups named tables with one untyped data object and a name; the parameterless constructor
	/// leaves the name null.
	/// </summary>
	public class ObjectDataContainer
	{
		//holds all data containers of the object
		private ObjectDataTableCollection m_DataTables = new ObjectDataTableCollection();

		//holds the received data after an exccuting
		private object m_Data;
		private string m_Name;

		/// <summary>
		/// Creates a new ObjectDataContainer instance
		/// </summary>
		public ObjectDataContainer()
		{}

		/// <summary>
		/// Creates a new ObjectDataContainer instance with a given name
		/// </summary>
		/// <param name="Name">the name of data container</param>
		public ObjectDataContainer(string Name) : this()
		{
			m_Name = Name;
		}	// ObjectDataContainer
		
		/// <summary>
		/// Returns a collection of all tables
		/// </summary>
		public ObjectDataTableCollection  Tables
		{
			get
			{
				return m_DataTables;
			}
		}	// Tables


		/// <summary>
		/// Returns the data container data
		/// </summary>
		public object Data
		{
			get{ return m_Data;}
			set{m_Data = value;}
		}	// Data


		/// <summary>
		/// Returns the data container name
		/// </summary>
		public string DataSetName
		{
			get{ return m_Name;}
			set{m_Name = value;}
		}	// DataSetName

		/// <summary>
		/// True as soon as any table reports errors; false for an empty table collection.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				// Recomputed on every read by scanning all tables.
				foreach (DataTable table in Tables)
				{
					if (table.HasErrors)
					{
						return true;
					}	
				}	 
				return false;
			}
		}	//HasError
	}	// class
}	// namespace
