/*
 * Mirrors edits in a session DataTable back into an original table. A column-change handler finds
 * the original row with the same key and the column with the same name, and copies the new value
 * into it. When no single row matches, the event is handed to the subclass.
 */
using System;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
    public abstract class SessionTableDataChangeHandler
    {
        protected readonly DataTable m_OriginalTable;
        protected readonly string m_keyColumnName;
        public SessionTableDataChangeHandler(DataTable originalTable, string keyColumnName)
        {
            m_OriginalTable = originalTable;
            m_keyColumnName = keyColumnName;           
        }

        public void SessionTableData_Changed(object sender, DataColumnChangeEventArgs e)
        {
            Reporter.Singleton.Trace(this, ReportType.Info, "SessionTableData_Changed: col:" + e.Column.ColumnName + " colindex:" + e.Column.Ordinal + " row key:" + e.Row[0].ToString() + " value:" + e.Row[e.Column.Ordinal].ToString() );
            // Columns that exist only in the session table are ignored.
            int originalIndex = m_OriginalTable.Columns.IndexOf(e.Column.ColumnName);
            if (originalIndex < 0)
            {
                return;
            }
            int myColIndex = e.Column.Ordinal;
            // Single quotes are doubled so the Select filter stays well formed; a key a'b becomes
            // 'a''b'.
            string filter = m_keyColumnName + " = '" + e.Row[m_keyColumnName].ToString().Replace("'", "''") + "'";
            DataRow[] matches = m_OriginalTable.Select(filter);
            if (matches.Length == 1)
            {
                matches[0][originalIndex] = e.Row[myColIndex];
            }
            else
            {
                // Both zero matches and several matches land here.
                UpdateLine(e);
            }
        }
        protected abstract void UpdateLine(DataColumnChangeEventArgs e);
    }
}
