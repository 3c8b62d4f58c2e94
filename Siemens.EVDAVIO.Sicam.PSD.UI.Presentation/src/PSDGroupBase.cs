/*
 * Wraps a topology group business object for the user interface. It hands out the object's values
 * together with its enumeration tables, builds tab-page and grid layout tables from session data
 * with translated headers and tooltips, prints value tables, and turns business notifications into
 * ModifyTopologyValues notifications. Session layout data is kept in static hashtables keyed by
 * XPath and shared by every instance. While a table is cached, its first column uses '$' in place
 * of '.'; SaveClassSessionData turns it back to '.' before writing to the SessionManager. Module
 * and object tests report their steps and errors through the PrintManager singleton.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;





namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	///   Summary description for PSDGroupBase.
	/// </summary>
	public class PSDGroupBase : ObjectBase, IObjectValues
	{
		#region Enumerated types

		#endregion

		#region Public Properties

		/// <summary>
		/// Static and lazily filled, so the instance that first reads TranslationTable supplies the
		/// table that every later instance uses, subclasses included. The same holds for
		/// s_HelpTable.
		/// </summary>
		private static Hashtable s_TranslationTable;
		private static Hashtable s_HelpTable;

		protected override Hashtable TranslationTable
		{
			get
			{
				if (s_TranslationTable == null)
				{
					// Filled only while the field is null. If FillTranslationFromBusinessToView
					// returns null, the next read calls it again.
					s_TranslationTable = this.FillTranslationFromBusinessToView();
				}
				return s_TranslationTable;
			}
		}
		protected override Hashtable HelpTable
		{
			get
			{
				if (s_HelpTable == null)
				{
					// Same lazy fill as TranslationTable: a null result from FillHelpTable is
					// requested again on the next read.
					s_HelpTable = this.FillHelpTable();
				}
				return s_HelpTable;
			}
		}
		/// <summary>
		/// Static public functions to use the function without an instance
		/// </summary>
		public static string TypeName_static
		{
			get
			{
				// Resolved through the ResourceManager singleton on every call; the result is not
				// cached here.
				string resId = "##/Resources/PSDGroupBase/TypeName";
				ResourceManager resman = ResourceManager.Singleton;
				return resman.GetText(resId);
			}
		}
		/// <summary>
		/// The icon file name is fixed, so every subclass that does not override Icon shows the
		/// same icon. The requested size is passed straight to GetIcon.
		/// </summary>
		public static Icon Icon_static(int p_Width, int p_Height)
		{
			return ResourceManager.GetIcon("TopologicalGroupBase.ico", p_Width, p_Height);
		}
		#endregion

		#region Public Methods

		#endregion

		#region Class Constructor, Destructor



		/// <summary>
		/// constructor
		/// </summary>
		public PSDGroupBase(Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_iBusinessObject)
			: base(p_iBusinessObject)
		{

			// Links the business object's topology notification to MergeNotificationFromBusiness.
			// The business object must implement IPSDValues, or this cast throws while the object
			// is being constructed.
			m_NotificationTopologyValuesModified =
				new NotificationPresentation(
				new NotificationHandler(this.MergeNotificationFromBusiness),
				((IPSDValues)this.BusinessObject).NotificationTopologyValuesModified);

			// Registers NewObject notifications for PSDConfigStation objects with this
			// notification. MergeNotificationFromBusiness refreshes on NewObject only when the
			// sender is one of the station or group types it lists.
			m_NotificationTopologyValuesModified.AddDependency(
				NotificationType.NewObject,
				ObjectType.PSDConfigStation
				);


		} // constructor



		/// <summary>
		/// destructor
		/// </summary>
		public override void Dispose()
		{

			// Releases the notification created in the constructor before the base class disposes
			// the rest of the object.
			m_NotificationTopologyValuesModified.Dispose();

			base.Dispose();
		} // destructor


		#endregion


		/// <summary>
		/// Maps a full key such as
		/// "//SessionManagement/&lt;class&gt;/ValueGrid/Allvalues/&lt;page&gt;Default" to a
		/// Hashtable of column name to hidden flag. It is filled by ClassSessionData and written
		/// back by SaveClassSessionData.
		/// </summary>
		private static Hashtable s_ClassSessionData = new Hashtable();

		/// <summary>
		/// Maps a session XPath to its layout DataTable. The first column of each cached table
		/// holds names with '$' instead of '.'.
		/// </summary>
		private static Hashtable s_ClassSessionTableData = new Hashtable();

		protected ObjectDataContainer LayoutSet
		{
			get
			{
				return m_LayoutSet;
			}
		}



		public override System.String TypeName
		{
			get
			{
				return TypeName_static;
			}

		}


		#region IObjectBase Members

		private ObjectBase.NotificationPresentation m_NotificationControllingValuesModified = null;
		private ObjectBase.NotificationPresentation m_NotificationMonitoringValuesModified = null;
		// Fired by this object alone (FireNotification); no business notification feeds it.
		private ObjectBase.NotificationPresentation m_NotificationPowerSystemValuesModified = new NotificationPresentation(null);
		/// <summary>
		/// Set only by Layout. It holds the last layout built and is read through LayoutSet.
		/// </summary>
		ObjectDataContainer m_LayoutSet;
		private ObjectBase.NotificationPresentation m_NotificationTopologyValuesModified;


		public override System.Drawing.Icon Icon(System.Int32 p_Width, System.Int32 p_Height)
		{
			return Icon_static(p_Width, p_Height);
		}

		#endregion

		#region IObjectValues Members

		/// <summary>
		/// Only Allvalues produces a result; Controlling and Monitoring give null. The result is a
		/// new "ValueSet" container that holds the business Values table followed by every
		/// enumeration table from GetAvailableEnumerationTables(false).
		/// </summary>
		public ObjectDataContainer Values(ControllingOrMonitoring ValueTypes)
		{
			//--- for the topologic objects, we may have controlling or monitoring values. 
			//--- thus we have to think over the returned structure seriously!       
			//--- now for simplicity only all values are used for all classes   
			if (
				(ValueTypes == ControllingOrMonitoring.Allvalues))
			{
				ObjectDataContainer outValues = new ObjectDataContainer("ValueSet");
				outValues.Tables.Add(((IPSDValues)this.BusinessObject).Values);
				ObjectDataContainer availableEnums =
					((IPSDValues)this.BusinessObject).GetAvailableEnumerationTables(false);
				foreach (DataTable table in availableEnums.Tables)
				{
					outValues.Tables.Add(table);
				}
				return outValues;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Only Allvalues builds a layout. It is stored in m_LayoutSet and then returned through
		/// LayoutSet. Any other value type returns null and leaves the previous layout in place.
		/// </summary>
		public ObjectDataContainer Layout(ControllingOrMonitoring ValueTypes,
		                                  string ViewControlType)
		{
			//--- for the topologic objects, we may have controlling or monitoring values. 
			//--- thus we have to think over the returned structure seriously!       
			//--- now for simplicity only all values are used for all classes
			if (
				(ValueTypes == ControllingOrMonitoring.Allvalues))
			{
				this.m_LayoutSet = this.AddLayout(ValueTypes,
				                                  ViewControlType);
				return LayoutSet;
			}
			else
			{
				return null;
			}


		}




		/// <summary>
		/// Builds the "LayoutSet" container. The first table lists the tab pages, and each later
		/// table holds the grid column layout of one page, named after that page's typeName. If no
		/// tab-page table exists in session data, the container comes back empty. If a page has no
		/// grid table, a CriticalException stops the whole build.
		/// </summary>
		private ObjectDataContainer AddLayout(ControllingOrMonitoring ValueTypes,
		                                      string ViewControlType)
		{
			//-- store Session manager

			string className = this.GetType().Name; // e.g. "PSDTopologyFeeder"
			// ViewControlType is already a string, so ToString returns the same text.
			string viewType = ViewControlType.ToString(); // e.g. "ValueGrid"
			string ValueType = ValueTypes.ToString(); // e.g. "Monitoring"
			// Starts as "TabPages" for the tab-page XPath. Inside the row loop it is reused to
			// hold each row's typeName.
			string tabPageSearchKey = "TabPages";

			StringBuilder xPath = new StringBuilder();
			// Through Layout the value type is always Allvalues, so for a PSDTopologyFeeder in a
			// ValueGrid this gives
			// "//SessionManagement/PSDTopologyFeeder/ValueGrid/Allvalues/TabPages".
			xPath.AppendFormat("//SessionManagement/{0}/{1}/{2}/{3}",
			                   className, viewType,
			                   ValueType, tabPageSearchKey);

			SessionManager sm = GetSessionManager();

			Common.ResourceManager rmTranslation = GetResourceManager();

			ObjectDataContainer layoutSet = new
				ObjectDataContainer("LayoutSet");

			// The tab-page table comes from the static cache, so the column additions below change
			// the shared cached table and persist into later calls.
			DataTable tabPageLayout =
				ClassSessionTableData(xPath.ToString());
			if (tabPageLayout != null)
			{
				layoutSet.Tables.Add(tabPageLayout);

				int tabPageHeaderColIndx = 0;
				int tabHelpKeyColIndx = 0;
				// A cached table that already went through this method has "tabPageHeader", so its
				// existing ordinals are reused. The IndexOf call on "filterColumnName" has no
				// effect on the result.
				if (tabPageLayout.Columns.IndexOf("tabPageHeader") >= 0)
				{
					tabPageHeaderColIndx =
						tabPageLayout.Columns.IndexOf("tabPageHeader");
					tabHelpKeyColIndx = tabPageLayout.Columns.IndexOf("tabHelpKey");
					tabPageLayout.Columns.IndexOf("filterColumnName");
				}
				else
				{
					// On the first build, the five display columns are appended once. The header
					// and help-key ordinals are taken from the columns just added.
					tabPageHeaderColIndx =
						tabPageLayout.Columns.Add("tabPageHeader", typeof (string)).Ordinal;
					tabHelpKeyColIndx =
						tabPageLayout.Columns.Add("tabHelpKey", typeof (string)).Ordinal;
					tabPageLayout.Columns.Add("PageFilter", typeof (string));
					tabPageLayout.Columns.Add("labelToolTip", typeof (string));
					tabPageLayout.Columns.Add("filterColumnName", typeof (string));
				}


				foreach (DataRow aRow in tabPageLayout.Rows)
				{
					// Each row must have a "typeName" column. Its value names the tab page, and is
					// used below for the header resource key, the grid XPath, the grid table name
					// and the hidden-default key.
					tabPageSearchKey = aRow["typeName"].ToString();
					// Tab Page Header
					aRow[tabPageHeaderColIndx] = rmTranslation.GetText("##/Resources/Pages/" +
					                                                   tabPageSearchKey);
					// The help key does not depend on the row. Every page of a given class, view
					// and value type gets the help key of "##/Resources/<class>/<view>/Allvalues".
					xPath = new StringBuilder();
					xPath.AppendFormat("##/Resources/{0}/{1}/{2}",
					                   className, viewType,
					                   ValueType);
					aRow[tabHelpKeyColIndx] =
						rmTranslation.GetHelpKey(xPath.ToString());
					// The tab-page table must have a "filterColumn" column; its value is copied
					// into the "filterColumnName" display column.
					aRow["filterColumnName"] = aRow["filterColumn"];

					//------------------------------------------------------
					//--- Layout data for the different Grids
					//------------------------------------------------------

					xPath = new StringBuilder();
					// Per-page grid key. For example, typeName "Page1" gives
					// "//SessionManagement/PSDTopologyFeeder/ValueGrid/Allvalues/Page1".
					xPath.AppendFormat("//SessionManagement/{0}/{1}/{2}/{3}",
					                   className, viewType,
					                   ValueType, tabPageSearchKey);
					// When the object's "doubleLine" attribute is "Yes", the grid layout is read
					// from a separate key with "DL" appended, such as ".../Page1DL".
					if ((String) AttributeTable.GetValue("doubleLine",
					                                     "attributeValue")
					    == "Yes")
					{
						xPath.Append("DL");
					}

					DataTable aTable =
						ClassSessionTableData(xPath.ToString());

					if (aTable == null)
					{
						// A missing grid layout for any listed page aborts AddLayout, and so
						// Layout, with this exception.
						throw new CriticalException("No SessionData found for " + xPath.ToString());
					}
					// The "Sort" column is added once, with an empty string in every row. The
					// table is then written back to the session manager under the same key, so the
					// new column is kept.
					int SortIndx = aTable.Columns.IndexOf("Sort");
					if (SortIndx < 0)
					{
						SortIndx = aTable.Columns.Add("Sort", typeof (string)).Ordinal;
						foreach (DataRow sortRow in aTable.Rows)
						{
							sortRow[SortIndx] = "";
						}
						// Xpath of SessionManager.
						SessionManager sessionMan = GetSessionManager();
						sessionMan.SetSessionData(xPath.ToString(), aTable);
					}


					//------------------------------------------------------
					//--- Fill available values in columns
					//------------------------------------------------------

					ObjectDataContainer enumsAvail =
						((IPSDValues) this.BusinessObject).GetAvailableEnumerationTables(ValueTypes
							== ControllingOrMonitoring.Controlling);

					// if table contains "resourceMember" name -> layout should be translated by using the ResourceManager
					if (aTable.Columns.Contains("resourceMember"))
					{
						// Rows with a non-empty resourceMember describe columns whose values come
						// from an enumeration table. dataSource names that table, resourceMember
						// names the column holding resource keys, and displayMember names the
						// column that receives the translated text. Rows whose dataSource is not
						// among the available enumeration tables are skipped. Through Layout the
						// enumeration tables are requested with false, because the value type is
						// never Controlling there.
						string filterString = "resourceMember <> ''";

						DataRow[] candidatesResourceMember = aTable.Select(filterString);
						if (candidatesResourceMember != null && (candidatesResourceMember.Length > 0))
						{
							foreach (DataRow rowToAlter in candidatesResourceMember)
							{
								if (enumsAvail.Tables.Contains(rowToAlter["dataSource"].ToString()))
								{
									string resourceMemberToConsider = rowToAlter["resourceMember"].ToString();
									string columnToLayout = rowToAlter["displayMember"].ToString();
									DataTable datasource = enumsAvail.Tables[rowToAlter["dataSource"].ToString()];
									if (!datasource.Columns.Contains(columnToLayout))
									{
										// The display column is created on demand, so an
										// enumeration table without it still receives the
										// translated texts.
										datasource.Columns.Add(columnToLayout, System.Type.GetType("System.String"));
									}

									foreach (DataRow row in datasource.Rows)
									{
										string name = row[resourceMemberToConsider] as String;
										name = rmTranslation.GetText(name);
										row[columnToLayout] = name;
									}
									// Accepting the changes keeps the translated texts from
									// showing up as pending row edits in the enumeration table.
									datasource.AcceptChanges();
								}
							}
						}
					}


					//------------------------------------------------------
					//--- Modify layout table
					//------------------------------------------------------

					int headerIndx = -1;
					int tooltipIndx = -1;
					// The grid table must have a "columnName" column; without it,
					// Columns["columnName"] is null and reading Ordinal throws.
					int columnNameIdx = aTable.Columns["columnName"].Ordinal;
					DataColumn column;
					// The header and tooltip columns are created on the first build and reused
					// afterwards, because the grid table lives in the static cache.
					if ((column = aTable.Columns["columnHeaderName"]) == null)
					{
						column = aTable.Columns.Add("columnHeaderName", typeof (string));
					}
					headerIndx = column.Ordinal;

					if ((column = aTable.Columns["columnHeaderToolTip"]) == null)
					{
						column = aTable.Columns.Add("columnHeaderToolTip", typeof (string));
					}
					tooltipIndx = column.Ordinal;

					// Makes columnName the key of the grid table. Duplicate or null column names
					// in the session data make this assignment throw.
					DataColumn[] PrimaryKeyColumns = new DataColumn[1];
					PrimaryKeyColumns[0] = aTable.Columns["columnName"];
					aTable.PrimaryKey = PrimaryKeyColumns;

					//Fill "columnHeaderName" and "columnHeaderToolTip" from the resources
					foreach (DataRow DataRow in aTable.Rows)
					{
						// Looked up as "ColumnName"; DataRow column lookup falls back to a
						// case-insensitive match, so it reads the "columnName" value. The cached
						// '$' form goes back to '.' for the resource key, so "a$b" looks up
						// "##/Resources/Columns/a.b".
						string Key = ((string) DataRow["ColumnName"]).Replace('$', '.');
						DataRow[headerIndx] =
							rmTranslation.GetTextWithUnit("##/Resources/Columns/" + Key);
						DataRow[tooltipIndx] =
							rmTranslation.GetToolTip("##/Resources/Columns/" + Key);
					}
					// Naming the grid table after the page typeName lets each grid be matched to
					// its tab-page row in the LayoutSet.
					aTable.TableName = tabPageSearchKey;

					// update hiddens in sessiondata with session data for ClassSpecific
					StringBuilder xPathClassSpecific = new StringBuilder();

					// Gives a key such as "ValueGrid/Allvalues/Page1Default". ClassSessionData
					// prefixes it with "//SessionManagement/<class>/".
					xPathClassSpecific.AppendFormat("{0}/{1}/{2}Default", viewType,
					                                ValueType, tabPageSearchKey);
					// The returned Hashtable is the cached instance itself. Entries added below
					// stay in the cache and are written out by SaveClassSessionData.
					Hashtable sessionHiddens = this.ClassSessionData(xPathClassSpecific.ToString());
					int indxHiddenDefault = aTable.Columns.IndexOf("hiddenDefault");
					if (indxHiddenDefault < 0)
					{
						indxHiddenDefault = aTable.Columns.Add("hiddenDefault", typeof (bool)).Ordinal;
					}

					foreach (DataRow aDataRow in aTable.Rows)
					{
						// Deleted rows are skipped because reading their values throws
						// DeletedRowInaccessibleException.
						if (!(aDataRow.RowState == DataRowState.Deleted))
						{
							// do only if column name really exists.
							string colName = XMLCompatible(aDataRow[0].ToString());
							// The first session value for a column wins. Only columns that have no
							// entry yet take the layout's "hidden" value, and every row's
							// hiddenDefault then mirrors the stored entry.
							if (sessionHiddens[colName] == null)
							{
								sessionHiddens[colName] = aDataRow["hidden"];
							}
							aDataRow[indxHiddenDefault] = sessionHiddens[colName];
						}
					}

					// Changes are accepted before the table is added, so the header, tooltip and
					// hidden columns filled here do not count as edits. The tab-page table is
					// accepted after the loop for the same reason.
					aTable.AcceptChanges();
					layoutSet.Tables.Add(aTable);
				}
				tabPageLayout.AcceptChanges();
			}

			return layoutSet;

		}


		/// <summary>
		/// Uses the shared PrintManager singleton, which is reset before and after so no earlier or
		/// later output is mixed in. The header shows the object's hierarchical name and a
		/// translated title for the value type. PSDGroupLine objects always get their own title
		/// instead.
		/// </summary>
		public void Print(ControllingOrMonitoring ValueTypes, DataTable tabViewData, Common.PrinterSettings printerSettings)
		{
			PrintManager printMan = PrintManager.Singleton;
			printMan.Reset();
			printMan.HeaderTextLeft = GetHierachicalName(this);
			printMan.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/" + ValueTypes.ToString());
			if (this.Type == ObjectType.PSDGroupLine)
			{
				printMan.HeaderTextRight = ResourceManager.Singleton.GetText("##/Resources/Printing/PSDGroupLine");
			}


			// This clears the name of the caller's table, not a copy, before it is handed to the
			// print manager.
			tabViewData.TableName = "";
			printMan.FooterTextLeft = GetCurrentTimeString();
			printMan.PageOfPagesText = ResourceManager.Singleton.GetText("##/Resources/Printing/PageOfPages");

			printMan.AddTable(tabViewData);

			// Only a Paper formatter prints directly, in landscape with table font size 8. Every
			// other case, including null settings, writes "Values.HTML" to the working directory
			// and opens it with the program registered for that file type.
			if (printerSettings != null &&
			    printerSettings.Formatter == PrinterSettings.FormatterType.Paper)
			{
				printerSettings.PageSettings.Landscape = true;
				printerSettings.FontSizeTable = 8;
				printMan.Print(printerSettings);
			}
			else
			{
				string fileName = "Values.HTML";
				printMan.PrintToFile(fileName);

				try
				{
					// The file is opened by starting a process with the file name alone. Any
					// failure to start is swallowed, leaving only the written file.
					Process explorerProcess = new Process();
					explorerProcess.StartInfo.FileName = fileName;
					explorerProcess.Start();
				}
				catch
				{
				}
			}
			printMan.Reset();
		}

		#endregion

		#region INotify Members

		public NotificationBase NotificationControllingValuesModified
		{
			get
			{
				return m_NotificationControllingValuesModified;
			}
		}

		public NotificationBase NotificationMonitoringValuesModified
		{
			get
			{
				return m_NotificationMonitoringValuesModified;
			}
		}

		/// <summary>
		/// Returns the notification built in the constructor. It is fed by the business object's
		/// topology notification and queued by FireNotification.
		/// </summary>
		public NotificationBase NotificationTopologyValuesModified
		{
			get
			{
				return m_NotificationTopologyValuesModified;
			}
		}

		public NotificationBase NotificationPowerSystemValuesModified
		{
			get
			{
				return m_NotificationPowerSystemValuesModified;
			}
		}


		#endregion

		/// <summary>
		/// Topology and power-system changes are queued on this object's own notifications, with
		/// this object as sender. Every other type goes to the base class.
		/// </summary>
		protected override void FireNotification(NotificationType type)
		{
			switch (type)
			{
				case NotificationType.ModifyTopologyValues:
					((NotificationPresentation) NotificationTopologyValuesModified).QueueEvent(this,
					                                              new NotificationEventArgs(type));
					break;
				case NotificationType.ModifyPowerSystemValues:
					((NotificationPresentation) NotificationPowerSystemValuesModified).QueueEvent(this,
					                                                 new NotificationEventArgs(type));
					break;
				default:
					base.FireNotification(type);
					break;
			}
		}

		/// <summary>
		/// Every handled change refreshes the topology values first and then fires
		/// ModifyTopologyValues, so listeners see the refreshed values.
		/// </summary>
		protected void MergeNotificationFromBusiness(object sender, NotificationEventArgs e)
		{
			// Delete is treated like a topology change. NewObject and ModifyChildren refresh only
			// when the sender is a business IObjectBase of one of the listed types; a null sender
			// or any other type is ignored. Any other notification type is dropped.
			switch (e.Type)
			{
				case NotificationType.ModifyTopologyValues:
					OnModifyTopologyValues();
					FireNotification(NotificationType.ModifyTopologyValues);
					break;
				case NotificationType.Delete:
					OnModifyTopologyValues();
					FireNotification(NotificationType.ModifyTopologyValues);
					break;
				case NotificationType.NewObject:
					if (sender != null)
					{
						Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase obj = sender as Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase;
						if ((obj != null)
						    && ((obj.Type == ObjectType.PSDConfigStation)
						        || (obj.Type == ObjectType.PSDGroupNetwork)
						        || (obj.Type == ObjectType.PSDGroupDevice)
						        || (obj.Type == ObjectType.PSDGroupLine)
						        || (obj.Type == ObjectType.PSDGroupDau)
						        || (obj.Type == ObjectType.PSDGroupStation)))
						{
							OnModifyTopologyValues();
							FireNotification(NotificationType.ModifyTopologyValues);
						}
					}
					break;
				case NotificationType.ModifyChildren:
					if (sender != null)
					{
						Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase obj = sender as Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase;
						// Unlike NewObject, PSDConfigStation is not among the types accepted here.
						if ((obj != null)
						    && ((obj.Type == ObjectType.PSDGroupStation)
						        || (obj.Type == ObjectType.PSDGroupNetwork)
						        || (obj.Type == ObjectType.PSDGroupDevice)
						        || (obj.Type == ObjectType.PSDGroupLine)
						        || (obj.Type == ObjectType.PSDGroupDau)))
						{
							OnModifyTopologyValues();
							FireNotification(NotificationType.ModifyTopologyValues);
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Empty by default. Subclasses override it to refresh their topology values; it always
		/// runs before ModifyTopologyValues is fired.
		/// </summary>
		protected virtual void OnModifyTopologyValues()
		{
		}

		/// <summary>
		/// On a cache miss, the table is read from the session manager and each row's first column
		/// is rewritten from '.' to '$'; for example, "a.b" becomes "a$b". The first column must
		/// hold strings, since the cast throws on DBNull.
		/// </summary>
		public override DataTable ClassSessionTableData(string XPathKey)
		{
			DataTable sessionData = (DataTable) s_ClassSessionTableData[XPathKey];

			if (sessionData == null)
			{
				sessionData = GetSessionManager().GetSessionDataTypeOfDataTable(XPathKey);

				// A key without session data gives null, which AddLayout checks for.
				if (sessionData != null)
				{
					foreach (DataRow datarow in sessionData.Rows)
					{
						// The first column (the column name) keeps '$' for '.' while cached.
						datarow[0] = ((string) datarow[0]).Replace('.', '$');
					}
				}
				// A null result is stored as well, but it reads back as null, so the next call for
				// that key asks the session manager again.
				s_ClassSessionTableData[XPathKey] = sessionData;
			}

			return sessionData;
		}

		public override Hashtable ClassSessionData(string XPathComponent)
		{
			StringBuilder xPath = new StringBuilder();
			// The key is scoped by the concrete class name. All instances of one subclass share
			// the same Hashtable, but different subclasses do not.
			xPath.AppendFormat("//SessionManagement/{0}/{1}", this.GetType().Name, XPathComponent);

			string key = xPath.ToString();
			// Filled once per key. If FillClassSessionData returns null, it is called again on the
			// next request.
			if (s_ClassSessionData[key] == null)
			{
				s_ClassSessionData[key] = this.FillClassSessionData(key);
			}
			return (Hashtable) s_ClassSessionData[key];
		}

		/// <summary>
		/// A session-table change handler whose UpdateLine override does nothing, so column changes
		/// cause no per-line update here.
		/// </summary>
		public class SessionTableDataChangeHandlerTopology : SessionTableDataChangeHandler
		{
			public SessionTableDataChangeHandlerTopology(DataTable originalTable, String keyColumnName)
				: base(originalTable, keyColumnName)
			{
			}


			protected override void UpdateLine(DataColumnChangeEventArgs e)
			{
			}
		}

		/// <summary>
		/// Writes every cached hidden-default Hashtable and every cached layout table back to the
		/// session manager. Null entries are skipped. Because this is static, it covers the data of
		/// all subclasses at once.
		/// </summary>
		public static void SaveClassSessionData(SessionManager sessionManager)
		{
			Hashtable hashTable;
			foreach (string key in s_ClassSessionData.Keys)
			{
				hashTable = (Hashtable) s_ClassSessionData[key];
				if (hashTable != null)
				{
					sessionManager.SetSessionData(key, hashTable);
				}
			}
			DataTable sessionData;
			foreach (string key in s_ClassSessionTableData.Keys)
			{
				sessionData = (DataTable) s_ClassSessionTableData[key];
				if (sessionData != null)
				{
					// The cached table's rows are rewritten in place, so after saving the cache
					// holds '.' names until the table is read from the session manager again.
					foreach (DataRow datarow in sessionData.Rows)
					{
						// The column names are stored with '.' again.
						datarow[0] = ((string) datarow[0]).Replace('$', '.');
					}
					sessionManager.SetSessionData(key, sessionData);
				}
			}
		}

		/// <summary>
		/// Appends the number of siblings to the base name. For example, a base name "Group" with 3
		/// siblings gives "Group 3". The business object must have a Parent, and the name attribute
		/// must be in row 0 of the attribute table.
		/// </summary>
		public override AttributeTable GetInitializedAttributes()
		{
			AttributeTable attributes;
			attributes = base.GetInitializedAttributes();
			Business.ObjectBaseCollection siblings = this.BusinessObject.Parent.GetSiblings(this.BusinessObject);
			attributes.SetValue(NameAttributeKey,
			                    "attributeValueText",
			                    attributes.DataTable.Rows[0]["attributeValueText"]
			                    + " " + siblings.Count.ToString());
			return attributes;
		}

		#region ModulTest

		#region DuplicateCode - Methods

		/// <summary>
		/// Creates one child folder under this object for each of the nine group and topology
		/// types, and saves each folder's initialized attributes. The returned array keeps the type
		/// order, so index i matches TestFolderTypes[i]; it holds null wherever creation or saving
		/// failed. Only a failed save sets p_bResult to false.
		/// </summary>
		protected PSDGroupBase[] CreateTestFolders(string p_strAdditionalText, ref bool p_bResult)
		{
			PrintManager printMan = PrintManager.Singleton;
			PSDGroupBase[] TestFolders = new PSDGroupBase[9];
			Type[] TestFolderTypes = new Type[] {typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.
				                                             PSDGroupStation),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupNetwork),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupDevice),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDTopologyBusBar),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupLine),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDTopologyFeeder),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupDau),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupChannel),
			                                    typeof (global::Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDGroupSection)}
			                                       ;
			for (int i = 0; i < (TestFolderTypes.Length); i++)
			{
				Type createObjType = TestFolderTypes[i];
				CommandObject cmdCreateObj = new CommandObject(
					CommandObject.CommandType.CreateObject);

				cmdCreateObj.Context = this;
				cmdCreateObj.Data = createObjType;


				try
				{
					// A creation that throws or ends with a non-Ok status skips to the next type.
					// The delete command built in either branch is never passed to DoCommand.
					Manager.Singleton.DoCommand(cmdCreateObj);
					if (cmdCreateObj.Status != CommandObject.CommandStatus.Ok)
					{
						CommandObject cmdDel = new CommandObject(
							CommandObject.CommandType.DeleteObject);
						cmdDel.Context = cmdCreateObj.Result;
						continue;
					}
				}
				catch
				{
					CommandObject cmdDel = new CommandObject(
						CommandObject.CommandType.DeleteObject);
					cmdDel.Context = cmdCreateObj.Result;
					printMan.AddError("Gruppe erzeugen fehlgeschlagen " + p_strAdditionalText);

					continue;
				}
				//--- we have to copy the data into the new folder first before moving or deleting   

				CommandObject cmdSetBA = new CommandObject(
					CommandObject.CommandType.ValidateAndSaveAttributes);
				cmdSetBA.Context = cmdCreateObj.Result;
				cmdSetBA.Data =
					((PSDGroupBase) cmdCreateObj.Result).GetInitializedAttributes();
				((AttributeTable) cmdSetBA.Data).DataTable.AcceptChanges();
				Manager.Singleton.DoCommand(cmdSetBA);
				if (((AttributeTable) cmdSetBA.Data).DataTable.HasErrors)
				{
					DataRow[] rowEr = ((AttributeTable) cmdSetBA.Data).DataTable.GetErrors();
					printMan.AddError("Folgende Fehler sind aufgetreten: ");
					foreach (DataRow rdError in rowEr)
					{
						printMan.AddError(rdError.RowError);
					}
				}
				if (cmdSetBA.Status == CommandObject.CommandStatus.Ok)
				{
					TestFolders.SetValue(cmdSetBA.Context, i);
					printMan.AddParameter("Neue Topologische Gruppe " + p_strAdditionalText,
					                      (string) ((IObjectBase) cmdSetBA.Context).AttributeTable.GetValue(
						                                                                NameAttributeKey,
						                                                                "attributeValue"));
				}
				else
				{
					printMan.AddParameter("Topologische Gruppe erzeugen " + p_strAdditionalText,
					                      cmdSetBA.Status.ToString());
					p_bResult = false;
				}
			}
			return TestFolders;

		}




		/// <summary>
		/// Prints, for each value id, the monitoring row's technological name, folder id and
		/// topological path. Each id must match at least one row, or Values[0] throws.
		/// </summary>
		protected void PrintValuesinFolder(int[] p_aValueIds)
		{
			PrintManager printMan = PrintManager.Singleton;
			for (int i = 0; i < p_aValueIds.Length; i++)
			{
				DataRow[] Values = Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.PasValuesMonitoring.Select("availableValueId = " + p_aValueIds[i]);
				printMan.AddParameter((string) Values[0]["technologicalValueName"] + " jetzt in Folder ",
				                      Values[0]["folderNameId"].ToString() + " " +
				                      (string) Values[0]["topologicalValuePath"]);
			}
		}

		#endregion

		#region UnitTest - Methods

		/// <summary>
		/// Hides the base class's static ModulTest. It checks that the type name and the 16 and 32
		/// pixel icons can be loaded; any exception marks the test failed but does not stop it.
		/// </summary>
		public static new Boolean ModulTest()
		{
			PrintManager printMan = PrintManager.Singleton;
			printMan.AddHeading(1, "Presentation.PSDGroupBase.ModulTest()");
			Boolean result = true;

			printMan.AddHeading(2, "Get TypeName for PSDGroupBase");
			try
			{
				printMan.AddParameter("TypeName = ", TypeName_static);
			}
			catch
			{
				printMan.AddError("TypeName not found!");
				result = false;
			}

			printMan.AddHeading(2, "Get Icon for PSDGroupBase");
			{
				Icon icon16;
				try
				{
					icon16 = Icon_static(16, 16);
					printMan.AddParameter("Icon (16*16) = ", icon16.Size.ToString());
				}
				catch
				{
					printMan.AddError("Icon (16*16) not found!");
					result = false;
				}

				Icon icon32;
				try
				{
					icon32 = Icon_static(32, 32);
					printMan.AddParameter("Icon (32*32) = ", icon32.Size.ToString());
				}
				catch
				{
					printMan.AddError("Icon (32*32) not found!");
					result = false;
				}
			}
			return (result);
		} // ModulTest()

		/// <summary>
		/// Runs against the live Manager. It builds two sets of test folders, moves monitoring
		/// values through the first set and into this object, fills and deletes each folder of the
		/// second set, and then prints the business values, the Allvalues ValueGrid layout and the
		/// Values container. Each stage catches its own exceptions, so a failure clears testResult
		/// but later stages still run.
		/// </summary>
		public override bool ObjectTest()
		{
			PrintManager printMan = PrintManager.Singleton;
			printMan.AddHeading(3, "Presentation.PSDGroupBase.ObjectTest()");
			bool testResult = true;

			PSDGroupBase[] MoveFolders = this.CreateTestFolders("für MoveValues", ref testResult);
			PSDGroupBase[] DeleteFolders = this.CreateTestFolders("für Delete", ref testResult);


			printMan.AddHeading(4, "Values in Foldern verschieben");

			try
			{
				//--- second the needed arrays and filter.
				int[] valueIdsToMove = null;
				int[] containerIdForValuesToGo = null;
				// At least six rows are needed: rows 0 to 2 become the values moved around and
				// rows 3 to 5 the values for the first destination. Fewer rows are reported and
				// leave the arrays null.
				DataRow[] TestValues = Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.PasValuesMonitoring.Select("folderNameId = -4");
				try
				{
					valueIdsToMove = new int[] {Convert.ToInt32(TestValues[0]["availableValueId"]),
					                           Convert.ToInt32(TestValues[1]["availableValueId"]),
					                           Convert.ToInt32(TestValues[2]["availableValueId"])};
					printMan.AddParameter("Wert 1 für Roundtrip: (Id, Tech Name)",
					                      TestValues[0]["availableValueId"].ToString() + " " +
					                      TestValues[0]["technologicalValueName"].ToString());
					printMan.AddParameter("Wert 2 für Roundtrip: (Id, Tech Name)",
					                      TestValues[1]["availableValueId"].ToString() + " " +
					                      TestValues[1]["technologicalValueName"].ToString());
					printMan.AddParameter("Wert 3 für Roundtrip: (Id, Tech Name)",
					                      TestValues[2]["availableValueId"].ToString() + " " +
					                      TestValues[2]["technologicalValueName"].ToString());

					containerIdForValuesToGo = new int[] {Convert.ToInt32(TestValues[3]["availableValueId"]),
					                                     Convert.ToInt32(TestValues[4]["availableValueId"]),
					                                     Convert.ToInt32(TestValues[5]["availableValueId"])};
					printMan.AddParameter("Wert 1 für erstes Ziel: (Id, Tech Name)",
					                      TestValues[3]["availableValueId"].ToString() + " " +
					                      TestValues[3]["technologicalValueName"].ToString());
					printMan.AddParameter("Wert 2 für erstes Ziel: (Id, Tech Name)",
					                      TestValues[4]["availableValueId"].ToString() + " " +
					                      TestValues[4]["technologicalValueName"].ToString());
					printMan.AddParameter("Wert 3 für erstes Ziel: (Id, Tech Name)",
					                      TestValues[5]["availableValueId"].ToString() + " " +
					                      TestValues[5]["technologicalValueName"].ToString());
				}
				catch (Exception ex)
				{
					printMan.AddError("Hoppala, zuwenig Values zum Verschieben?");
					printMan.AddError(ex.ToString());
				}
				//--- third the roundtrip movement
				foreach (PSDGroupBase dest in MoveFolders)
				{
					if (dest != null)
					{
						if (dest.Id >= 0)
						{
							// from topo obj to itself
							CommandObject command = new CommandObject(
								CommandObject.CommandType.MoveAndSaveValues);
							command.Context = dest;
							command.Data = valueIdsToMove;
							Manager.Singleton.DoCommand(command);
							printMan.AddParameter("Werte verschieben Roundtrip", command.Status.ToString());
							if (command.Status != CommandObject.CommandStatus.Ok)
							{
								testResult = false;
							}
							this.PrintValuesinFolder(valueIdsToMove);
						}
					}
				}
				// this folder to itself
				CommandObject cmdMoveVals = new CommandObject(CommandObject.CommandType.MoveAndSaveValues);
				cmdMoveVals.Context = this;
				cmdMoveVals.Data = valueIdsToMove;
				Manager.Singleton.DoCommand(cmdMoveVals);
				printMan.AddParameter("Werte verschieben nach \'this\'", cmdMoveVals.Status.ToString());
				if (cmdMoveVals.Status != CommandObject.CommandStatus.Ok)
				{
					testResult = false;
				}
				this.PrintValuesinFolder(valueIdsToMove);
				//--- forth a movement to collect the values at first destination
				PSDGroupBase firstDest = null;

				int indxDest = 0;
				// Checks indices 0 to 4 at most. For example, with folders 0 and 1 null and folder
				// 2 present, firstDest is folder 2; if all five are null, no move is made.
				while ((firstDest = MoveFolders[indxDest]) == null && indxDest < 4)
				{
					indxDest++;
				}
				if (firstDest != null)
				{
					CommandObject cmdMoveVals2 = new CommandObject(CommandObject.CommandType.MoveAndSaveValues);
					cmdMoveVals2.Context = firstDest;
					cmdMoveVals2.Data = containerIdForValuesToGo;
					Manager.Singleton.DoCommand(cmdMoveVals2);
					printMan.AddParameter("Werte verschieben in erstes Ziel", cmdMoveVals2.Status.ToString());
					if (cmdMoveVals2.Status != CommandObject.CommandStatus.Ok)
					{
						testResult = false;
					}
				}
				this.PrintValuesinFolder(containerIdForValuesToGo);

			}
			catch (Exception error)
			{
				printMan.AddError(error.ToString());
				testResult = false;
			}
			printMan.AddHeading(4, "Einen Folder löschen, der Values enthält");
			try
			{
				//--- second the needed arrays and filter -> needs only the first
				int[] valuesForDelete = null;
				foreach (PSDGroupBase folderToDelete in DeleteFolders)
				{
					if (folderToDelete != null)
					{
						if (folderToDelete.Id >= 0)
						{
							printMan.AddHeading(5, "Für topologische Gruppe " + folderToDelete.Name);
							// The row query is repeated for each folder, so each delete test takes
							// the first two rows that still match.
							DataRow[] TestValues = Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager.PasValuesMonitoring.Select("folderNameId = -4");
							try
							{
								valuesForDelete = new int[] {Convert.ToInt32(TestValues[0]["availableValueId"]),
								                            Convert.ToInt32(TestValues[1]["availableValueId"])};
								for (int i = 0; i < (valuesForDelete.Length); i++)
								{
									printMan.AddParameter("Wert " + i + " für FolderDeleteTest: (Id, Tech Name)",
									                      TestValues[i]["availableValueId"].ToString() + " " +
									                      TestValues[i]["technologicalValueName"].ToString());
								}
							}
							catch (Exception ex)
							{
								printMan.AddError("Hoppala, zuwenig Values zum Testen?");
								printMan.AddError(ex.ToString());
							}
							if (folderToDelete != null)
							{
								if (folderToDelete.Id >= 0)
								{
									CommandObject cmdMoveV = new CommandObject(CommandObject.CommandType.MoveAndSaveValues);
									cmdMoveV.Context = folderToDelete;
									cmdMoveV.Data = valuesForDelete;
									Manager.Singleton.DoCommand(cmdMoveV);
									printMan.AddParameter("Werte verschieben für Löschtest",
									                      cmdMoveV.Status.ToString());
									if (cmdMoveV.Status != CommandObject.CommandStatus.Ok)
									{
										testResult = false;
									}

									// The folder's business values are printed after the move and
									// before the delete. Printing the moved ids afterwards shows
									// where they ended up once their folder was deleted.
									printMan.AddTable(((IPSDValues) folderToDelete.BusinessObject).Values);
									if (folderToDelete != null)
									{
										if (folderToDelete.Id >= 0)
										{
											//--- now delete the folder
											CommandObject cmdDelObj = new CommandObject(
												CommandObject.CommandType.DeleteObject);
											cmdDelObj.Context = folderToDelete;
											Manager.Singleton.DoCommand(cmdDelObj);
											printMan.AddParameter("Folder löschen", cmdDelObj.Status.ToString());
											if (cmdDelObj.Status != CommandObject.CommandStatus.Ok)
											{
												testResult = false;
											}
											this.PrintValuesinFolder(valuesForDelete);
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception error)
			{
				printMan.AddError(error.ToString());
				testResult = false;
			}
			printMan.AddHeading(4, "Tabellen vom Businesslayer");
			try
			{
				printMan.AddTable(((IPSDValues) this.BusinessObject).Values);
			}
			catch (Exception error)
			{
				printMan.AddError(error.Message);
				testResult = false;
			}
			printMan.AddHeading(4, "Tabellen im Presentationlayer Layout");
			try
			{
				ObjectDataContainer tLayout = this.Layout(ControllingOrMonitoring.Allvalues,
				                                          "ValueGrid");
				foreach (DataTable tab in tLayout.Tables)
				{
					printMan.AddTable(tab);
				}
			}
			catch (Exception error)
			{
				printMan.AddError(error.Message);
				testResult = false;
			}

			printMan.AddHeading(4, "Tabellen im Presentationlayer Values");
			try
			{
				ObjectDataContainer tValues = this.Values(ControllingOrMonitoring.Allvalues);
				foreach (DataTable tab in tValues.Tables)
				{
					printMan.AddTable(tab);
				}
			}
			catch (Exception error)
			{
				printMan.AddError(error.Message);
				testResult = false;
			}
			return (testResult);

		}

		#endregion
		#endregion
	}
}
