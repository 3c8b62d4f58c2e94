using System;
using System.Diagnostics;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	#region Klassendefinition

	/// <summary>
	/// The Presentation Layers Reporter uses the methods of the Services Layers 
	/// reporter (and therefore it uses the file EventLog.txt too) plusses it uses a resource file
	/// </summary>
	public class Reporter : Common.Reporter
	{
		#region private Felder

		/// <summary>
		/// Holds the one instance. The static constructor fills it before any member is used, so
		/// the getter creates an instance only if this field is still null.
		/// </summary>
		private static Common.IReporter m_SingletonPresentation = null;

		#endregion

		#region public members

		/// <summary>
		/// The singleton refernce
		/// </summary>
		public static Siemens.EVDAVIO.Sicam.PSD.Common.IReporter Singleton
		{
			get
			{
				if (m_SingletonPresentation == null)
				{
					m_SingletonPresentation = new Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.Reporter();
				}
				return m_SingletonPresentation;
			}
		}

		#endregion

		#region Konstruktoren / Destruktoren

		/// <summary>
		/// static Constructor
		/// </summary>
		static Reporter()
		{
			// The instance is built in the static constructor so that its handlers are subscribed
			// to the UI.Business reporter's trace and report events as soon as this class is first
			// touched. Each construction adds another pair of subscriptions, so a second instance
			// would receive every business-layer event twice.
			m_SingletonPresentation = null;
			if (m_SingletonPresentation == null)
			{
				m_SingletonPresentation = new Reporter();
			}
		}//static Reporter

		/// <summary>
		/// private Constructor
		/// </summary>
		private Reporter()
		{
			
			// subscribe UI.Business Reporter
			// the trace event handler
			UI.Business.Reporter.Singleton.TraceEvent += new Siemens.EVDAVIO.Sicam.PSD.Common.ReportHandler(Trace);
		
			// the report event handler
			UI.Business.Reporter.Singleton.ReportEvent += new Siemens.EVDAVIO.Sicam.PSD.Common.ReportHandler(Report);
		
		}//private Reporter()

		#endregion

		#region public Methoden

		/// <summary>
		/// Show a message on the application level
		/// </summary>
		/// <param name="sender"> the passing object</param>
		/// <param name="type">type of report</param>
		/// <param name="text">message text</param>
		public override void Report(object sender, Siemens.EVDAVIO.Sicam.PSD.Common.ReportType type, string text)
		{
			// check if key
			if ( text.StartsWith("##") && (sender != null) )
			{
				// get the resource manager from the passing assembly
				Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager resManager =
					MainFactory.FindResourceManagerInAssembly(sender.GetType().Assembly);
				// A text starting with "##" is a resource key. It is looked up in the sender's own
				// assembly first, then in this layer's resource manager.
				if (resManager != null)
				{
					// call base class method with the localized text
					base.Report(sender, type, resManager.GetText(text));
				}
				else if (ResourceManager.Singleton != null)
				{
					// call base class method with the localized text
					base.Report(sender, type, ResourceManager.Singleton.GetText(text));
				}
				else
				{
					// With no resource manager, a warning is traced and the key is reported
					// unchanged as the message text.
					string msg = String.Format("For the given object {0} in a 'Report' call no Resource Manager was found!", sender.GetType().FullName);
					this.Trace(this, Siemens.EVDAVIO.Sicam.PSD.Common.ReportType.Warning, msg);
					// call base class method without resource manager
					base.Report(sender, type, text);
				}
			}
			else
			{
				// call base class method ignoring resource manager
				base.Report(sender, type, text);
			}
		}//public override void Report

		/// <summary>
		/// trace a datatable       
		/// </summary>
		/// <param name="sender">sender of the trace message</param>
		/// <param name="type">the type of report</param>
		/// <param name="table">the datatable to print</param>
		public static void Trace(object sender, Siemens.EVDAVIO.Sicam.PSD.Common.ReportType type, System.Data.DataTable table)
		{
			// check if datatable exists
			if (table == null)
				return;

			// report the table name
			Reporter.Singleton.Trace(sender, type, table.TableName);

			// check if datatable has rows returns a empty table
			if ((table.Rows.Count == 0)  || (table.Columns.Count == 0))
				return;

			// container for rows
			System.Collections.ArrayList rows = new System.Collections.ArrayList();

			// column length array
			int[] colLength = new int[table.Columns.Count];

			// iter Helper
			int iCol,iRow;

			// Helper Strings
			string strLine;
			// Each column is as wide as its longest text, caption or cell. Cells go through
			// ToString, so DBNull counts as width 0.
			string strRow;

			// from Column Length
			// inital length == length of column name
			for (iCol = 0; iCol < table.Columns.Count; iCol++)
			{
				// initialize array with length of column name
				colLength[iCol] = table.Columns[iCol].Caption.Length;
			}

			// traverse all rows
			for (iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				// traverse all columns
				for (iCol = 0; iCol < table.Columns.Count; iCol++)
				{
					// get length of element as string
					int elLength = table.Rows[iRow][iCol].ToString().Length; 
					
					// check if larger than length of column width from array
					if (colLength[iCol] < elLength)
					{
						// set new length
						colLength[iCol] = elLength; 
					}
				}
			}

			// Strings for "table" border
			const string splitFill = "-";
			// With column width w, a cell prints as "| " + text + padding + " |" and its grid
			// segment as "-" + w dashes + "-+". For example, caption "Id" with the value "123"
			// gives w = 3, so the header is "| Id  |" and the grid line is "+-----+". Output order
			// is: top grid line, header, then a grid line before each data row, and one more grid
			// line after the last row. A table with no rows or no columns traces only its name.
			const string columnFill = " ";
			const string rowStart = "|";
			const string rowEnd = columnFill + "|";
			const string gridStart = "+";
			const string gridEnd = splitFill + "+";

			// first line of table grid
			strLine = gridStart;

			// first line of table empty column titles
			strRow = rowStart;

			// traverse all columns
			for (iCol = 0; iCol < table.Columns.Count; iCol++)
			{
				// length string
				string splitLength = new string(splitFill[0], colLength[iCol]);

				// create one grid line
				strLine += splitFill + splitLength + gridEnd;

				// create title row
				strRow += columnFill + table.Columns[iCol].Caption + new string(columnFill[0], colLength[iCol] - table.Columns[iCol].Caption.Length) + rowEnd;
			}

			// insert first sting in array
			rows.Add(strLine);

			// insert second string in array
			rows.Add(strRow);

			// traverse all rows
			for (iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				// first line of table grid
				strLine = gridStart;

				// first line of table empty Row
				strRow = rowStart;

				// traverse all columns
				for (iCol = 0; iCol < table.Columns.Count; iCol++)
				{
					// length string
					string splitLength = new string(splitFill[0], colLength[iCol]);

					// create one grid line
					strLine += splitFill + splitLength + gridEnd;

					// get element of Table
					string el = table.Rows[iRow][iCol].ToString();

					// fill of column
					string fill = new string(columnFill[0], colLength[iCol] - el.Length);

					// create row
					strRow += columnFill + el + fill + rowEnd;

				}

				// insert first sting in array
				rows.Add(strLine);

				// insert second string in array
				rows.Add(strRow);

				// check if last element in array
				if (iRow == (table.Rows.Count - 1))
				{
					// insert last grid line in array
					rows.Add(strLine);

				}

			}

			// print the table from array
			for(iRow = 0; iRow < rows.Count; iRow++)
			{
				// report one line
				Reporter.Singleton.Trace(sender, type, rows[iRow] as String);
			}

		}//public static void Trace

		#endregion

	}//public class Reporter

	#endregion
	
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
