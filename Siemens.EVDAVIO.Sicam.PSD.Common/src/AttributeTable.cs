using System;
using System.Collections;
using System.Data;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
  public class AttributeTable
  {
    private DataView m_DataView;

    public AttributeTable (DataTable dataTable)
    {
      // All lookups go through this one view, so GetRow and GetCategoryTables each leave their
      // filter behind for the next caller.
      m_DataView = new DataView (dataTable);
    }

    /// <summary>
    /// Builds the standard attribute schema; readOnly is a single char rather than a bool.
    /// </summary>
    public AttributeTable (string tableName)
    {
      // build a new datatable
      DataTable dataTable = new DataTable (tableName);
      dataTable.Columns.Add ("attributeName", typeof (string));
      dataTable.Columns.Add ("visibleName", typeof (string));
      dataTable.Columns.Add ("attributeValue", typeof (string));
      dataTable.Columns.Add ("controlTypeName", typeof (string));
      dataTable.Columns.Add ("availableValues", typeof (string));
      dataTable.Columns.Add ("readOnly", typeof (char));

      m_DataView = new DataView (dataTable);
    }

    public object GetValue (string attributeName, string valueColumnName)
    {
      DataRow dataRow = GetRow (attributeName);
      if (dataRow != null)
        return dataRow [valueColumnName];
      else
        return null;
    }

    public void SetValue (string attributeName, string valueColumnName, object val)
    {
      DataRow dataRow = GetRow (attributeName);
      if (dataRow != null)
        dataRow [valueColumnName] = val;
    }

    /// <summary>
    /// Returns the first row whose attributeName matches exactly, or null when none matches or the
    /// filter cannot be evaluated.
    /// </summary>
    public DataRow GetRow (string attributeName)
    {
      try
      {
        // Quotes are doubled so a name like O'Brien stays one string literal in the filter.
        m_DataView.RowFilter = string.Format ("{0} = '{1}'", NameColumn, EscapeFilterValue (attributeName));
      }
      catch (EvaluateException)
      {
        return null;
      }

      if (m_DataView.Count > 0)
        return m_DataView [0].Row;
      else
        return null;
    }

    public DataTable DataTable
    {
      get { return m_DataView.Table; }
    }

    public AttributeTable Clone ()
    {
      return new AttributeTable (m_DataView.Table.Clone ());
    }

    /// <summary>
    /// Splits the rows into one table per distinct value of the given column, each named after that
    /// value.
    /// </summary>
    public DataTable[] GetCategoryTables (string categoryColumnName)
    {
      // Create a helper hashtable to prevent double values
      ArrayList categoryTables = new ArrayList ();
      Hashtable helpHashTable = new Hashtable ();

      // add all categories as key in hashtable
      foreach (DataRow row in m_DataView.Table.Rows)
        // add to hash
        helpHashTable [row[categoryColumnName].ToString ()] = row[categoryColumnName].ToString ();

      // build a copy of this datatable for each category, fill it and add it to categoryTables
      foreach (object category in helpHashTable.Values) {
        // build a table with only the current category name
        DataTable dataTable = m_DataView.Table.Clone ();

        // get rid of the attributes
        dataTable.Rows.Clear ();

        // set the table name to the category itself
        dataTable.TableName = category.ToString ();

        // get all attributes which belong to the above category
        m_DataView.RowFilter = category.ToString ().Length == 0
          ? string.Format ("{0} IS NULL OR {0} = ''", categoryColumnName)
          : string.Format ("{0} = '{1}'", categoryColumnName, EscapeFilterValue (category.ToString ()));

        // copy the rows from this table to the one with this category
        foreach (DataRowView dataRow in m_DataView)
          dataTable.ImportRow (dataRow.Row);

        // add to categoryTables
        categoryTables.Add (dataTable); }

      return (DataTable[]) categoryTables.ToArray (typeof (DataTable));
    }

    /// <summary>
    /// A null value turns into an empty string, which matches only rows whose name is empty.
    /// </summary>
    private static string EscapeFilterValue (string value)
    {
      if (value == null)
        return "";
      return value.Replace ("'", "''");
    }

			public static readonly string NameColumn = "attributeName";
	}
}
