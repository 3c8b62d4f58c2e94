/*
 * Keeps DataTable objects in a list in which each table name appears at most once, with lookup by
 * name or by position. Name lookups compare TableName exactly, and a failed name lookup raises
 * TableNotFound before searching.
 */
using System;
using System.Data;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class ObjectDataTableCollection : CollectionBase
	{
		public void Add(DataTable dataTable)
		{
			if (dataTable == null)
				return;
			// A second table with the same name throws CriticalException; a null table is ignored
			// by the check above.
			if (Contains(dataTable.TableName))
				throw new CriticalException("Collection contains already the Name: " + dataTable.TableName); 
			// add to list
			List.Add(dataTable);
		}	// Add

	    public void Remove(string tableName)
		{
			DataTable table = this[tableName];
			Remove(table);
		}	// Remove

		public void Remove(DataTable dataTable)
		{		
			List.Remove(dataTable);
		}	// Remove

		public bool Contains(string tableName)
		{
			foreach (DataTable data in List)
			{
				if (data.TableName == tableName)
					return true;
			}	// foreach
			return false;
		}	// Contains
		
		public bool Contains(DataTable dataTable)
		{
			return List.Contains(dataTable);
		}	// Contains

		public event TableNotFoundHandler TableNotFound;
		public class TableNotFoundEventArgs : EventArgs
		{
			private string m_TableName;
			public string TableName
			{
				get { return m_TableName; }
			}	// TableName

			public TableNotFoundEventArgs(string tableName)
			{
				m_TableName = tableName;
			} 
		}	// class

		public delegate void TableNotFoundHandler(object sender, TableNotFoundEventArgs e);

		public DataTable this[string tableName] 
		{
			get
			{
				// The event fires before the loop, so a table that a handler adds under this name
				// is found and returned; otherwise the result is null.
				if (!Contains(tableName) && TableNotFound != null)
				{
					TableNotFound(this, new TableNotFoundEventArgs(tableName));
				}

				foreach (DataTable table in List)
				{
					if (table.TableName == tableName)
						return table;
				}	// foreach
				return null;
			}
		}	// this (string)

		public DataTable this[int index]
		{
			get
			{
				// bounds?
				if (Count == 0)
					return null;
				// Out of range gives null instead of throwing: with Count 3, index 3 fails because
				// 2 < 3, and index 2 returns the last table.
				if (Count-1 < index)
					return null;
				// return it
				return (DataTable)List[index];
			}
		}	    
	}	// class
}	// namespace
