using System;
using System.Text;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// String tools.
	/// </summary>
  public class StringHelper
	{
    private StringHelper() { }

    /// <summary>
    /// Erstellt einen sql-kompatiblen Filterausdruck wie folgt:
    /// [name1] = 'a' OR [name1] = 'b' OR [name1] = 'c'
    /// </summary>
    /// <param name="filterString">Filterstring aus dem Layout, z.B "a;b;c"</param>
    /// <param name="filterColumnName">Spaltenname, auf den der Filter angewendet werden soll, z.B "name1"</param>
    public static string PageFilterSqlExpressionBuilder(string filterString, string filterColumnName)
    {
      // Only an empty string returns early; null is not checked here.
      if (filterString == String.Empty || filterColumnName == String.Empty)
        return String.Empty;

      string[] filters = filterString.Split(';');
      StringBuilder filter = new StringBuilder();

      foreach (string singleFilter in filters)
      {
        if (filter.Length > 0)
          filter.Append(" OR ");

        // A ']' in the column name is escaped with a backslash, and quotes in values are doubled,
        // as DataColumn expressions require, e.g. O'Neil becomes 'O''Neil'.
        filter.AppendFormat("[{0}] = '{1}'", filterColumnName.Replace("]", "\\]"), singleFilter.Replace("'", "''"));
      }
      return filter.ToString();
    }

    /// <summary>
    /// Erstellt einen sql-kompatiblen Filterausdruck anhand von im
    /// Layout angelegten Benutzerangaben.
    /// </summary>
    /// <param name="filterString">Filterstring, z.B "a=b|c=d"</param>
    public static string UserFilterSqlExpressionBuilder(string filterString)
    {
      if (filterString == String.Empty)
        return String.Empty;

      string[] filters = filterString.Split('|');
      StringBuilder filter = new StringBuilder();

      foreach (string singleFilter in filters)
      {
        if (filter.Length > 0)
          filter.Append(" AND ");

        // Each part is inserted unchanged, so it must already be a valid expression such as "a=b";
        // nothing is quoted or escaped.
        filter.Append(singleFilter);
      }
      return filter.ToString();
    }


	}
}
