/*
 * Wraps a DataSet and indexes one AttributeTable per DataTable by table name. GetValue, SetValue
 * and GetRow look that table up and delegate to it. An unknown table name gives null from the
 * Hashtable, so the delegated call throws NullReferenceException.
 */
using System.Collections;
using System.Data;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class AttributeSet
	{
		public DataSet DataSet
		{
			get { return m_DataSet; }
		}

		public AttributeSet (DataSet dataSet)
		{
			m_DataSet = dataSet;
			m_DataTables = new Hashtable ();

			// fill the tables and attribute hashtable
			foreach (DataTable dataTable in dataSet.Tables)
				m_DataTables [dataTable.TableName] = new AttributeTable (dataTable);
		}

		public object GetValue (string tableName, string attributeName, string valueColumnName)
		{
			AttributeTable attributeTable = (AttributeTable) m_DataTables [tableName];
			return attributeTable.GetValue (attributeName, valueColumnName);
		}

		public void SetValue (string tableName, string attributeName, string valueColumnName, object val)
		{
			AttributeTable attributeTable = (AttributeTable) m_DataTables [tableName];
			attributeTable.SetValue (attributeName, valueColumnName, val);
		}

		public DataRow GetRow (string tableName, string attributeName)
		{
			AttributeTable attributeTable = (AttributeTable) m_DataTables [tableName];
			return attributeTable.GetRow (attributeName);
		}

		public AttributeSet Clone ()
		{
			// DataSet.Clone copies the schema but no rows, so every table in the new set starts
			// empty.
			return new AttributeSet (m_DataSet.Clone ());
		}

		private DataSet m_DataSet;
		private Hashtable m_DataTables; // attribute table as value and names as keys
	}
}
