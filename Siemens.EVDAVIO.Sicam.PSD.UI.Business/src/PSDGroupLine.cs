/*
 * Models a line in the PSD object tree. It keeps an attribute table and a segment value table,
 * links up to two topology feeders, and converts between stored per-segment quantities (Segment*
 * columns) and the per-length view quantities that users edit. UpdateAttributes loads or creates
 * the tables, adds the view columns and fills them from the stored columns. ValidateValues handles
 * segment moves, adds and pastes, renumbers the rows, and calls SyncronizeSectionParameterValues
 * to write an edited view column back into the stored columns. UpdateAssignments resolves the
 * feeders from their id attributes, writes this line's id into each feeder and subscribes to
 * rename and delete notifications on the feeder and two of its ancestors. The doubleLine flag
 * decides whether the feeders appear under leftFeeder/rightFeeder or under feeder1/feeder2.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	public class PSDGroupLine : PSDGroupBase
	{
		#region ----- Variables & Constants -----

		#region UI Resource Variables & Constants

		/// <summary>
		/// Resource key prefix for the entries of the segment type and modal transformation
		/// enumeration tables built by InitComboBoxTables.
		/// </summary>
		protected const string							m_csResControlPath = "##/Resources/PSDGroupLine/Controls/";

		#endregion

		#region Object Attribute Names & Constants

		/// <summary>
		/// Shared by all instances. ImportAssignments adds an entry for each imported line that had
		/// at least one Reference with a non-zero Id, keyed by the line's XML Id attribute; Add
		/// throws if that Id is already present.
		/// </summary>
		public static Hashtable							g_htReferencedLines = new Hashtable();
		/// <summary>
		/// Feeder id text taken from an imported Reference named leftFeederId. Any other Reference
		/// with a non-zero Id is stored in m_strRightFeederId.
		/// </summary>
		public string									m_strLeftFeederId;
		public string									m_strRightFeederId;

		/// <summary>
		/// The two enumeration table names are used to replace the tables in InitComboBoxTables and
		/// to return them from GetAvailableEnumerationTables.
		/// </summary>
		public static readonly string					SegmentTypesTableName				= "SegmentTypes";
		public static readonly string					ModalTransformationTableName		= "ModalTransformation";

		protected static readonly string				LineLengthAttributeText			= "lineLength";
		protected static readonly string				NameAttributeText					= "attributeName";
		protected static readonly string				ValueAttributeText					= "attributeValue";

		/// <summary>
		/// Name under which Values looks up the segment table and the Values setter stores its
		/// copy.
		/// </summary>
		protected static readonly string 				ValueTableName						= "LineSectionTable";
		#endregion

		#region Segment Value Definitions
		/// <summary>
		/// View column that holds the segment length in the display unit, i.e. SegmentLength
		/// multiplied by m_dLengthUnitFactor.
		/// </summary>
		protected static readonly string 				SegLengthAttrNameView				= "SegmentLength4View";

		/// <summary>
		/// View columns from here to ratioXM_XL are derived from the stored Segment* columns.
		/// InsertSegmentParameterColumns adds them to the value table, and m_htCalculatedAttrs
		/// lists them so that import skips them.
		/// </summary>
		protected static readonly string				ResistanceR1AttrName				= "resistanceR1";
		protected static readonly string				ReactanceX1AttrName					= "reactanceX1";
		protected static readonly string				PosSequencePhiAttrName				= "argumentPhi";
		protected static readonly string				CapacityC1AttrName					= "capacityC1";
		protected static readonly string				ResistanceR0AttrName				= "resistanceR0";
		protected static readonly string				ReactanceX0AttrName					= "reactanceX0";
		protected static readonly string				CapacityC0AttrName					= "capacityC0";
		protected static readonly string				RatioRE_RLAttrName					= "ratioRE_RL";
		protected static readonly string				RatioXE_XLAttrName					= "ratioXE_XL";
		protected static readonly string				ModuluskLAttrName					= "moduluskL";
		protected static readonly string				ArgumentkLAttrName					= "argumentkL";
		protected static readonly string				ModulusZ0_Z1AttrName				= "modulusZ0_Z1";
		protected static readonly string				ArgumentZ0_Z1AttrName				= "argumentZ0_Z1";
		protected static readonly string				RatioRM_RLAttrName  				= "ratioRM_RL";
		protected static readonly string				RatioXM_XLAttrName   				= "ratioXM_XL";

		/// <summary>
		/// Stored columns follow. Every view value above is computed from them, and
		/// SyncronizeSectionParameterValues writes edits back into them.
		/// </summary>
		protected static readonly string 				SegmentLengthAttrName				= "SegmentLength";

		protected static readonly string				SegmentR0AttrName					= "SegmentR0";
		protected static readonly string				SegmentR1AttrName					= "SegmentR1";
		/// <summary>
		/// SegmentR2, SegmentL2 and SegmentC2 are recomputed from the R1, L1 and C1 values on every
		/// save in DoSaveAttributesAndValues.
		/// </summary>
		protected static readonly string				SegmentR2AttrName					= "SegmentR2";

		protected static readonly string				SegmentL0AttrName					= "SegmentL0";
		protected static readonly string				SegmentL1AttrName					= "SegmentL1";
		protected static readonly string				SegmentL2AttrName					= "SegmentL2";

		protected static readonly string				SegmentC0AttrName					= "SegmentC0";
		protected static readonly string				SegmentC1AttrName					= "SegmentC1";
		protected static readonly string				SegmentC2AttrName					= "SegmentC2";

		/// <summary>
		/// Stored mutual values behind ratioRM_RL and ratioXM_XL.
		/// </summary>
		protected static readonly string				SegmentR0mAttrName					= "SegmentR0m";
		protected static readonly string				SegmentL0mAttrName					= "SegmentL0m";

		/// <summary>
		/// Value 1 selects the first modal transformation entry. Any other value brings in the 0.93
		/// factor on the view side and the 1.07 factor for the R2/L2/C2 values. Rows whose segment
		/// type is not 1 hold DBNull here.
		/// </summary>
		protected static readonly string 				ModTransfIdAttrName					= "ModalTransformationId";

		protected static readonly string 				SegmentTypeIdAttrName				= "SegmentTypeId";

		/// <summary>
		/// Holds InputMode flags. C0Invalid or C1Invalid marks a capacity that was computed because
		/// NaN was entered, and the view then shows NaN for it.
		/// </summary>
		protected static readonly string 				SegmentInputModeAttrName			= "SegmentInputMode";

		#endregion

		/// <summary>
		/// Static initializer. RegisterClass4Import runs once when the type is first used, so
		/// PSDGroupSection is registered for import before any line imports.
		/// </summary>
		private static		bool						m_bImportHelper				= RegisterClass4Import();

		/// <summary>
		/// Set of view column names that IsAttributeToImport rejects. It is static, and only the
		/// constructor for new lines fills it, replacing it each time.
		/// </summary>
		private static		Hashtable					m_htCalculatedAttrs			= null;

		#endregion

		#region ----- Constructor & Destructor -----

		/// <summary>
		/// Constructor for a line that does not exist in the database yet. It loads default tables
		/// and stores the parent's id as networkId.
		/// </summary>
		public PSDGroupLine(IObjectBase parent)
			: base(parent)
		{
			// m_IsNew makes the first ValidateAttributes call initialise networkId and blank the
			// feeder fields.
			m_IsNew = true;

			m_Type = ObjectType.PSDGroupLine;

			// When the global length unit is miles, the factor becomes 0.62137119. It must be set
			// before UpdateAttributes, because that method fills the view columns with it: lengths
			// are multiplied by it and per-length values are divided by it.
			if(((ResourceManager) ResourceManagerCommon.Singleton).LengthUnit == (int) LengthUnits.MILES)
			{
				m_dLengthUnitFactor = 0.62137119;
			}

			// Builds the attribute and value tables in m_Data. The attribute writes below go into
			// these tables.
			UpdateAttributes();

			m_strLeftFeederId = "";
			m_strRightFeederId = "";

			AttributeTable	attrTable = new AttributeTable(Data);

			// The parent's id becomes the line's networkId. UpdateFeederAssignment later compares
			// it with the networkId of candidate objects.
			attrTable.SetValue("networkId", ValueAttributeText, parent.Id.ToString());

			//
			// insert protected attributes and values
			//
			m_htCalculatedAttrs = new Hashtable(14);
			m_htCalculatedAttrs.Add(ResistanceR1AttrName, null);
			m_htCalculatedAttrs.Add(ReactanceX1AttrName, null);
			m_htCalculatedAttrs.Add(PosSequencePhiAttrName, null);
			m_htCalculatedAttrs.Add(CapacityC1AttrName, null);
			m_htCalculatedAttrs.Add(ResistanceR0AttrName, null);
			m_htCalculatedAttrs.Add(ReactanceX0AttrName, null);
			m_htCalculatedAttrs.Add(CapacityC0AttrName, null);
			m_htCalculatedAttrs.Add(RatioRE_RLAttrName, null);
			m_htCalculatedAttrs.Add(RatioXE_XLAttrName, null);
			m_htCalculatedAttrs.Add(ModuluskLAttrName, null);
			m_htCalculatedAttrs.Add(ArgumentkLAttrName, null);
			m_htCalculatedAttrs.Add(ModulusZ0_Z1AttrName, null);
			m_htCalculatedAttrs.Add(ArgumentZ0_Z1AttrName, null);
			m_htCalculatedAttrs.Add(RatioRM_RLAttrName, null);
			m_htCalculatedAttrs.Add(RatioXM_XLAttrName, null);
			m_htCalculatedAttrs.Add(SegLengthAttrNameView, null);

			// Enumeration tables are rebuilt after the data tables exist. Any previous copies are
			// replaced.
			InitComboBoxTables();

			// Creates the handler delegates that UpdateAssignments and Delete later add and
			// remove.
			InitNotificationHandlers();
		}

		/// <summary>
		/// Constructor for a stored line loaded by id. m_IsNew is false, so ValidateAttributes
		/// leaves the stored networkId and feeder fields alone.
		/// </summary>
		public PSDGroupLine(long id, IObjectBase parent)
			: base(id, parent)
		{
			m_IsNew = false;

			m_Type = ObjectType.PSDGroupLine;

			if(((ResourceManager) ResourceManagerCommon.Singleton).LengthUnit == (int) LengthUnits.MILES)
			{
				m_dLengthUnitFactor = 0.62137119;
			}

			UpdateAttributes();

			InitComboBoxTables();

			InitNotificationHandlers();
		}
		#endregion

		#region ----- Properties -----

		/// <summary>
		/// Looked up under DataBase.Items.LineSectionTableName and returns null when m_Data has no
		/// table of that name. ExportHierarchy checks for that null.
		/// </summary>
		public virtual System.Data.DataTable	SectionTable
		{
			get
			{
				return(m_Data.Tables[DataBase.Items.LineSectionTableName]);
			}
		}

		/// <summary>
		/// A line has no child object types, so an empty array is returned.
		/// </summary>
		public		override Type[]			PossibleChildTypes
		{
			get
			{
				Type[]	Result = new Type [0];

				return(Result);
			}
		}

		public		override int			PossibleOperations
		{
			get
			{
				// Bit mask of the ObjectOperations this object offers.
				int		Result = 0;

				// copied by Copy (below)
				Result |= (int)ObjectOperations.Create
					| (int)ObjectOperations.Copy
					| (int)ObjectOperations.Delete
					| (int)ObjectOperations.Move
					| (int)ObjectOperations.Rename
					;

				return Result;
			}
		}

		/// <summary>
		/// Setting Data compares the doubleLine value of the old and new attribute tables. A change
		/// sets m_ChangeTableLayout, which makes the next SaveAttributesToDatabase request
		/// RecreateValueTable. On the first assignment, when base.Data is still null, the flag is
		/// left as it is.
		/// </summary>
		public override DataTable Data
		{
			set
			{
				if(base.Data != null)
				{
					AttributeTable oldAttrTable = new AttributeTable(base.Data);
					AttributeTable attrTable = new AttributeTable(value);

					// object.Equals also handles nulls, so a missing value on both sides counts as
					// unchanged.
					m_ChangeTableLayout = !object.Equals(oldAttrTable.GetValue("doubleLine", ValueAttributeText), attrTable.GetValue("doubleLine", ValueAttributeText));
				}
				base.Data = value;
			}
		}

		#endregion

		#region ----- Public Methods -----

		public override bool HasReferences()
		{
			return true;
		}

		/// <summary>
		/// Loads the attribute and value tables from the database when m_Id &gt; 0, otherwise
		/// creates defaults. It then adds the view columns, fills them from the stored columns,
		/// sums the segment lengths into lineLength and notifies listeners.
		/// </summary>
		public override void UpdateAttributes()
		{
			base.UpdateAttributes();

			DataTable		valueTable = null;

			DataTable		attributeTable = null;

			//
			// load item attributes or create default item if new item
			//
			if(m_Id > 0)
			{
				attributeTable = m_DataBase.LoadItem(m_Type, m_Id, ref valueTable);
			}
			else
			{
				attributeTable = m_DataBase.CreateDefaultItem(m_Type);
				valueTable = m_DataBase.CreateDefaultValueTable(m_Type);
		
				// For a new line, the first cell of the first default value row is sent as a
				// translation request, and the translated text is written into column 0 of every
				// default row. This needs at least one default row. An Error status rethrows the
				// request's exception, or an InfoException when the request carries none.
				RequestObject	reqTrsl = new RequestObject(RequestObject.RequestType.RequestTranslation);

				reqTrsl.Data = valueTable.Rows[0].ItemArray.GetValue(0);

				Manager.Singleton.DoRequest(reqTrsl);

				if(reqTrsl.Status == RequestObject.RequestStatus.Error)
				{
					if(reqTrsl.Exception != null)
					{
						throw (reqTrsl.Exception);
					}
					else
					{
						throw new InfoException("Unknown Error in 'RequestTranslation'");
					}
				}

				foreach(DataRow aRow in valueTable.Rows)
				{
					aRow[0] = reqTrsl.Result.ToString();
				}
			}

			// The attribute table has to be in m_Data before InsertLineLengthAttribute and the
			// additionalData writes below, which go through it.
			m_Data.Tables.Add(attributeTable);

			// Inserts lineLength with the current m_dLineLength. CalculateAndUpdateLineLength
			// overwrites it with the fresh sum at the end of this method.
			InsertLineLengthAttribute(m_dLineLength);

			AddAdditionalDataColumn();

			AttributeTable	aTable = new AttributeTable(attributeTable);

			DataSet valueSet = new DataSet();

			// Each of the four feeder attributes gets its own empty DataSet in additionalData.
			// UpdateAssignmentSelectionTables later puts each side's selection table into it.
			aTable.SetValue("leftFeeder", "additionalData", valueSet);

			valueSet = new DataSet();

			aTable.SetValue("rightFeeder", "additionalData", valueSet);

			valueSet = new DataSet();

			aTable.SetValue("feeder1", "additionalData", valueSet);

			valueSet = new DataSet();

			aTable.SetValue("feeder2", "additionalData", valueSet);

			// Drops a previously loaded segment table, so that repeated calls replace it instead
			// of adding a second copy.
			if(m_Data.Tables.Contains(ValueTableName))
			{
				m_Data.Tables.Remove(ValueTableName);
			}

			// The view columns must exist before FillValueTablewithCalculatedValues writes into
			// them.
			InsertSegmentParameterColumns(valueTable);

			FillValueTablewithCalculatedValues(valueTable);

			// Accepting here keeps the computed view values from looking like user edits.
			// ValidateValues relies on RowState Added and Modified to detect real edits.
			valueTable.AcceptChanges();

			m_Data.Tables.Add(valueTable);

			// Sums the view lengths again and writes the total into the lineLength attribute.
			CalculateAndUpdateLineLength(valueTable);

			Notify(NotificationType.ModifyAttributes);
		}

		/// <summary>
		/// Re-resolves both feeder links. It releases the old feeders (their lineId becomes "0" and
		/// the handlers are removed), finds the new feeders from leftFeederId and rightFeederId,
		/// shows their hierarchical names, writes this line's Id into their lineId, clears the
		/// selection lists, sets the readOnly flags and subscribes again.
		/// </summary>
		public override void UpdateAssignments()
		{
			base.UpdateAssignments();

			#region setting of the old feeder object

			AttributeTable	aTable;

			if(m_LeftFeederObject != null)
			{
				aTable = new AttributeTable(m_LeftFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, "0");
			}

			if(m_RightFeederObject != null)
			{
				aTable = new AttributeTable(m_RightFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, "0");
			}

			#endregion

			RemoveNotificationHandlerFromAssignedFeeder(m_LeftFeederObject, m_NotificationAssignedObjLeftChanged);
			RemoveNotificationHandlerFromAssignedFeeder(m_RightFeederObject, m_NotificationAssignedObjRightChanged);

			#region setting of the new reference objects

			AttributeTable attrTable = new AttributeTable(this.Data);
			// The id attribute must convert to a number. Convert.ToInt64 throws otherwise.
			long		   feederID = Convert.ToInt64(attrTable.GetValue("leftFeederId", ValueAttributeText));

			m_LeftFeederObject = Manager.FindObject(feederID, ObjectType.PSDTopologyFeeder);

			string lhn = GetHierarchicalName(m_LeftFeederObject);

			// With doubleLine "Yes" the name goes to feeder1 and leftFeeder becomes a single
			// space; otherwise the reverse. Throughout this class, a single space is the value
			// that means no feeder is shown.
			if ("Yes".Equals(attrTable.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				attrTable.SetValue("feeder1", ValueAttributeText, lhn);
				attrTable.SetValue("leftFeeder", ValueAttributeText, " ");
			}
			else
			{
				attrTable.SetValue("leftFeeder", ValueAttributeText, lhn);
				attrTable.SetValue("feeder1", ValueAttributeText, " ");
			}

			// A feeder that was found records this line's Id, so UpdateFeederAssignment treats it
			// as already assigned (lineId > 0) when it builds another line's list.
			if(m_LeftFeederObject != null)
			{
				aTable = new AttributeTable(m_LeftFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, Id.ToString());
			}

			feederID = Convert.ToInt64(attrTable.GetValue("rightFeederId", ValueAttributeText));
			m_RightFeederObject = Manager.FindObject(feederID, ObjectType.PSDTopologyFeeder);

			string rhn = GetHierarchicalName(m_RightFeederObject);

			if ("Yes".Equals(attrTable.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				attrTable.SetValue("feeder2", ValueAttributeText, rhn);
				attrTable.SetValue("rightFeeder", ValueAttributeText, " ");
			}
			else
			{
				attrTable.SetValue("rightFeeder", ValueAttributeText, rhn);
				attrTable.SetValue("feeder2", ValueAttributeText, " ");
			}

			if(m_RightFeederObject != null)
			{
				aTable = new AttributeTable(m_RightFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, Id.ToString());
			}

			DataSet		aDataSet;

			// The selection lists are emptied here. UpdateAssignmentSelectionTables fills them
			// again on the next ValidateAttributes.
			aDataSet = attrTable.GetValue("leftFeeder", "additionalData") as DataSet;

			if(aDataSet != null)
			{
				aDataSet.Tables.Clear();
			}

			aDataSet = attrTable.GetValue("rightFeeder", "additionalData") as DataSet;

			if(aDataSet != null)
			{
				aDataSet.Tables.Clear();
			}

			aDataSet = attrTable.GetValue("feeder1", "additionalData") as DataSet;

			if(aDataSet != null)
			{
				aDataSet.Tables.Clear();
			}

			aDataSet = attrTable.GetValue("feeder2", "additionalData") as DataSet;

			if(aDataSet != null)
			{
				aDataSet.Tables.Clear();
			}

			// Only the pair of fields that matches the doubleLine layout stays editable; the other
			// pair is marked read-only.
			if ("Yes".Equals(attrTable.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				attrTable.SetValue("leftFeeder", "readOnly", 'Y');
				attrTable.SetValue("rightFeeder", "readOnly", 'Y');
				attrTable.SetValue("feeder1", "readOnly", 'N');
				attrTable.SetValue("feeder2", "readOnly", 'N');
			}
			else
			{
				attrTable.SetValue("leftFeeder", "readOnly", 'N');
				attrTable.SetValue("rightFeeder", "readOnly", 'N');
				attrTable.SetValue("feeder1", "readOnly", 'Y');
				attrTable.SetValue("feeder2", "readOnly", 'Y');
			}

			#endregion

			// Together with the removal near the top, each call leaves the handlers attached only
			// to the feeders that are current now.
			AddNotificationHandlerToAssignedFeeder(m_LeftFeederObject, m_NotificationAssignedObjLeftChanged);
			AddNotificationHandlerToAssignedFeeder(m_RightFeederObject, m_NotificationAssignedObjRightChanged);

			Notify(NotificationType.ModifyAttributes);
		}

		/// <summary>
		/// Validates the edited attribute set in data. The stored Data is only written for a new
		/// line's first validation.
		/// </summary>
		public override void ValidateAttributes(AttributeTable data)
		{
			base.ValidateAttributes (data);

			AttributeTable	dataTable = new AttributeTable(Data);

			// On a new line's first validation, networkId and blank feeder fields are written into
			// both the edited data and the stored Data. After that, m_IsNew stays false.
			if (m_IsNew)
			{
				m_IsNew = false;

				data.SetValue("networkId", ValueAttributeText, this.Parent.Id.ToString());

				data.SetValue("leftFeeder", ValueAttributeText, " ");
				data.SetValue("feeder1", ValueAttributeText, " ");
				data.SetValue("leftFeederId", ValueAttributeText, "0");

				data.SetValue("rightFeeder", ValueAttributeText, " ");
				data.SetValue("feeder2", ValueAttributeText, " ");
				data.SetValue("rightFeederId", ValueAttributeText, "0");

				dataTable.SetValue("networkId", ValueAttributeText, this.Parent.Id.ToString());

				dataTable.SetValue("leftFeeder", ValueAttributeText, " ");
				dataTable.SetValue("feeder1", ValueAttributeText, " ");
				dataTable.SetValue("leftFeederId", ValueAttributeText, "0");

				dataTable.SetValue("rightFeeder", ValueAttributeText, " ");
				dataTable.SetValue("feeder2", ValueAttributeText, " ");
				dataTable.SetValue("rightFeederId", ValueAttributeText, "0");
			}

			#region Check Desision for deletion of assigned Feeder

			// Looks at the pair of fields that the new doubleLine value does not use. For example,
			// if doubleLine is switched to "Yes" while leftFeeder still holds a name, the flag was
			// toggled with an assignment present and the user is asked what to do.
			bool	assignmentExists = false;

			if("Yes".Equals(data.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				if(	!" ".Equals(data.GetValue("leftFeeder", ValueAttributeText).ToString()) ||
					!" ".Equals(data.GetValue("rightFeeder", ValueAttributeText).ToString())
					)
				{
					assignmentExists = true;
				}
			}
			else
			{
				if(	!" ".Equals(data.GetValue("feeder1", ValueAttributeText).ToString()) ||
					!" ".Equals(data.GetValue("feeder2", ValueAttributeText).ToString())
					)
				{
					assignmentExists = true;
				}
			}


			if(assignmentExists)
			{
				// Agreeing blanks all six feeder fields. Refusing flips doubleLine back, which
				// undoes the toggle and keeps the assignments.
				if(AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/SetDoubleLine/"))
				{
					data.SetValue("leftFeeder", ValueAttributeText, " ");
					data.SetValue("feeder1", ValueAttributeText, " ");
					data.SetValue("leftFeederId", ValueAttributeText, "0");

					data.SetValue("rightFeeder", ValueAttributeText, " ");
					data.SetValue("feeder2", ValueAttributeText, " ");
					data.SetValue("rightFeederId", ValueAttributeText, "0");
				}
				else
				{
					if("Yes".Equals(data.GetValue("doubleLine", ValueAttributeText).ToString()))
					{
						data.SetValue("doubleLine", ValueAttributeText, "No");
					}
					else
					{
						data.SetValue("doubleLine", ValueAttributeText, "Yes");
					}
				}
			}

			#endregion

			// After a selection, the active fields hold a feeder id. ValidateAssignment turns that
			// id into the id attribute plus the displayed hierarchical name.
			if("Yes".Equals(data.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				ValidateAssignment(data, "feeder1", "leftFeederId");
				ValidateAssignment(data, "feeder2", "rightFeederId");
			}
			else
			{
				ValidateAssignment(data, "leftFeeder", "leftFeederId");
				ValidateAssignment(data, "rightFeeder", "rightFeederId");
			}

			// The selection lists are rebuilt only after the ids are settled, because they are
			// filtered by both feeder ids.
			UpdateAssignmentSelectionTables(data);

			if("Yes".Equals(data.GetValue("doubleLine", ValueAttributeText).ToString()))
			{
				data.SetValue("leftFeeder", "readOnly", 'Y');
				data.SetValue("rightFeeder", "readOnly", 'Y');
				data.SetValue("feeder1", "readOnly", 'N');
				data.SetValue("feeder2", "readOnly", 'N');
			}
			else
			{
				data.SetValue("leftFeeder", "readOnly", 'N');
				data.SetValue("rightFeeder", "readOnly", 'N');
				data.SetValue("feeder1", "readOnly", 'Y');
				data.SetValue("feeder2", "readOnly", 'Y');
			}
		}

		/// <summary>
		/// Stores networkId from the parent. A line not yet stored (Id &lt;= 0) is saved once
		/// before UpdateAssignments, which writes Id into the feeders' lineId; everything is then
		/// saved again with the updated assignment fields.
		/// </summary>
		public		override void		SaveAttributesToDatabase()
		{
			base.SaveAttributesToDatabase ();

			AttributeTable			attrTable = new AttributeTable(Data);

			attrTable.SetValue("networkId", ValueAttributeText, this.Parent.Id.ToString());

			if(Id <= 0)
			{
				DoSaveAttributesAndValues();
			}

			UpdateAssignments();

			DoSaveAttributesAndValues();

			// A doubleLine change recorded by the Data setter is consumed here. The flag is reset,
			// and RecreateValueTable is requested with this line as its context.
			if(m_ChangeTableLayout == true)
			{
				m_ChangeTableLayout = false;

				RequestObject	req = new RequestObject(RequestObject.RequestType.RecreateValueTable);
				req.Context = this;
				req.Data = null;

				Manager.Singleton.DoRequest(req);
			}
		}

		/// <summary>
		/// Fires this line's Delete notification first. Only when movedObj has a different parent
		/// does the line leave its old parent's children, take over movedObj's parent and Data, and
		/// save. If feeders are assigned, the user must confirm first. Both notifications at the
		/// end are sent in every case.
		/// </summary>
		public override void Move(IObjectBase movedObj)
		{
			#region database corrections

			this.Notify(NotificationType.Delete);

			if(this.Parent != movedObj.Parent)
			{
				bool	doMove = true;

				if(m_LeftFeederObject != null || m_RightFeederObject != null)
				{
					doMove = AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/MoveLine/");
				}

				if(doMove)
				{
					this.Parent.Children.Remove(this.Id);
				
					this.Parent = movedObj.Parent;
					this.Data = movedObj.Data;

					SaveAttributesToDatabase();
				}
			}

			this.Parent.Notify(NotificationType.ModifyChildren);
			this.Notify(NotificationType.ModifyAttributes);

			#endregion
		}

		/// <summary>
		/// Appends one exported element per segment row to this line's element. A single
		/// PSDGroupSection instance is reused for every row by setting its Row.
		/// </summary>
		public override XmlElement ExportHierarchy(XmlDocument p_xmlDoc)
		{
			XmlElement objectElement = base.ExportHierarchy(p_xmlDoc);

			DataTable		segmentTable = this.SectionTable;

			if(segmentTable != null)
			{
				PSDGroupSection	segmentWork = new PSDGroupSection();
				// CurrentRows skips deleted rows, and the filter drops rows with an empty
				// SegmentName.
				DataRow[]		segmentRows = segmentTable.Select("SegmentName <> ''", "", DataViewRowState.CurrentRows);
				
				for(int i = 0; i < segmentRows.Length; i++)
				{
					segmentWork.Row = segmentRows[i];
					objectElement.AppendChild(segmentWork.ExportHierarchy(p_xmlDoc));
				}
			}

			return(objectElement);
		}

		/// <summary>
		/// Without a partner, an import error naming the old source id and the reference key is
		/// reported and false is returned. Otherwise the assignment is filled under
		/// p_strRefNameKey.
		/// </summary>
		public override bool CreateAssignment(PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey)
		{
			if(p_pPartnerObj == null)
			{
				Report(false, ReportType.Error, ResourceManager.Format("##/Resources/PSD_Import_Export/NoPartnerObject", p_strOldSourceId, "line", p_strRefNameKey));
				return(false);
			}

			FillAssignment(new AttributeTable(Data), p_strRefNameKey, p_pPartnerObj);
			return(true);
		}

		/// <summary>
		/// The target must be a PSDGroupLine, otherwise an InfoException is thrown. Only the
		/// segment value table is transferred, and the Values setter copies it once more and
		/// renames it.
		/// </summary>
		public override IObjectBase Copy( IObjectBase copy )
		{
			if( copy == null || copy.Type != ObjectType.PSDGroupLine )
				throw (new InfoException("Line can only be copied to a network!"));

			PSDGroupLine lineCopy = copy as PSDGroupLine;

			lineCopy.Values = this.Values.Copy();

			return( null );
		}

		/// <summary>
		/// Special implementation of delete method (release references to assigned objects).
		/// </summary>
		/// <param name="removeFromParentList">Indicates whether this object has to been deleted from its parent object.</param>
		/// <param name="removeDataBaseEntry">Indicates whether this objects data has to been deleted.</param>
		public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
		{
			#region release links
			// Resets lineId on both feeders before the base deletion, so that neither feeder still
			// points at this line. The handlers are removed as well.
			if (m_LeftFeederObject != null)
			{
				AttributeTable aTable = new AttributeTable(m_LeftFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, "0");
			}

			if (m_RightFeederObject != null)
			{
				AttributeTable aTable = new AttributeTable(m_RightFeederObject.Data);

				aTable.SetValue("lineId", ValueAttributeText, "0");
			}
			#endregion release links

			RemoveNotificationHandlerFromAssignedFeeder(m_LeftFeederObject, m_NotificationAssignedObjLeftChanged);
			RemoveNotificationHandlerFromAssignedFeeder(m_RightFeederObject, m_NotificationAssignedObjRightChanged);

			base.Delete (removeFromParentList, removeDataBaseEntry);
		}

		/// <summary>
		/// Saves right after the base import, which runs UpdateAssignments and stores attributes
		/// and values.
		/// </summary>
		public override void ImportHierarchy(bool p_bUpdate, XmlElement p_xmlObj)
		{
			base.ImportHierarchy(p_bUpdate, p_xmlObj);

			SaveAttributesToDatabase();
		}

		#endregion

		#region ----- Protected Methods -----

		/// <summary>
		/// Adds the lineLength attribute as text formatted with the shared PSD number format. The
		/// resource key, type string, category, control name, flags and index are fixed arguments.
		/// </summary>
		protected	void		InsertLineLengthAttribute(double p_dLineLength)
		{
			InsertAttributeIntoTable(Data, LineLengthAttributeText
				, "##/Resources/PSDGroupLine/Attributes/lineLength"
				, Convert.ToString(p_dLineLength, PSDGroupBase.m_scPSD_NFInfo)
				, "$$double;en-US"
				, "##/Resources/Categories/Common"
				, "PGTextBox"
				, 'Y'
				, 'Y'
				, -1);
		}

		/// <summary>
		/// Builds each side's feeder selection list and stores it in that side's additionalData
		/// DataSet, choosing feeder1/feeder2 or leftFeeder/rightFeeder according to doubleLine. A
		/// feeder's substation id is the id of its grandparent.
		/// </summary>
		private void UpdateAssignmentSelectionTables(AttributeTable attrTable)
		{
			long feederId		 = Convert.ToInt32(attrTable.GetValue("leftFeederId", ValueAttributeText));
			long otherFeederId   = Convert.ToInt32(attrTable.GetValue("rightFeederId", ValueAttributeText));
			long networkId		 = Convert.ToInt32(attrTable.GetValue("networkId", ValueAttributeText));

			long	substationId     = 0;
			long    otherSubstationId= 0;

			IObjectBase substation = Manager.FindObject(feederId, ObjectType.PSDTopologyFeeder);

			if (substation != null)
				substationId = substation.Parent.Parent.Id;

			substation = Manager.FindObject(otherFeederId, ObjectType.PSDTopologyFeeder);

			if (substation != null)
				otherSubstationId = substation.Parent.Parent.Id;

			bool doubleLine = "Yes".Equals(attrTable.GetValue("doubleLine",
															  ValueAttributeText).ToString());

			// The left list is filtered against the right feeder's substation and excludes the
			// right feeder. The call at the second table does the mirror image for the right side.
			DataTable table = UpdateFeederAssignment(networkId, otherSubstationId, feederId, otherFeederId, doubleLine);

			if (doubleLine)
			{
				DataSet set = attrTable.GetValue("feeder1", "additionalData") as DataSet;

				if (set != null)
				{
					set.Tables.Clear();
					set.Tables.Add(table);
				}
			}
			else
			{
				DataSet set = attrTable.GetValue("leftFeeder", "additionalData") as DataSet;

				if (set != null)
				{
					set.Tables.Clear();
					set.Tables.Add(table);
				}
			}

			table = UpdateFeederAssignment(networkId, substationId, otherFeederId, feederId, doubleLine);

			if (doubleLine)
			{
				DataSet set = attrTable.GetValue("feeder2", "additionalData") as DataSet;

				if (set != null)
				{
					set.Tables.Clear();
					set.Tables.Add(table);
				}
			}
			else
			{
				DataSet set = attrTable.GetValue("rightFeeder", "additionalData") as DataSet;

				if (set != null)
				{
					set.Tables.Clear();
					set.Tables.Add(table);
				}
			}
		}

		/// <summary>
		/// The feeder field is expected to hold the selected feeder id as text. That id is copied
		/// into the id attribute, and the field then shows the hierarchical name. If the field
		/// already holds a name, the conversion throws and the empty catch leaves both attributes
		/// as they were.
		/// </summary>
		private void ValidateAssignment(AttributeTable attrTable, string feederAttr, string feederIdAttr)
		{
			try
			{
				long feederID = Convert.ToInt64(attrTable.GetValue(feederAttr, ValueAttributeText));

				attrTable.SetValue(feederIdAttr, ValueAttributeText, feederID.ToString());

				IObjectBase IObj = Manager.FindObject(feederID, ObjectType.PSDTopologyFeeder);

				attrTable.SetValue(feederAttr, ValueAttributeText, GetHierarchicalName(IObj));
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns a selection table that starts with a "delete assignment" entry and then lists
		/// matching feeders. Each feeder entry is grouped under a header for its root child (level
		/// 1) and for its parent (level 2). The delete entry's flag argument is true only when
		/// p_lFeederId is 0 or less.
		/// </summary>
		private DataTable UpdateFeederAssignment(long p_lNetworkId, long p_lOtherSubstationId, long p_lFeederId, long p_OtherFeederId, bool doubleLine)
		{
			DataTable	resultTable = CreateAssignmentSelectionTable();

			InsertAssignmentItemIntoTable(resultTable, "delete assignment", 0, 1, false, true, (p_lFeederId <= 0), SelectionMenuItemType.Delete, "##/Resources/EditCommands/Assignment/Delete");

			// -4 is the fixed id of the topology root: its substations hold the busbars and their feeders.
			IObjectBase networks = Manager.FindObject(-4, ObjectType.PSDTopologyDummy);

			foreach (ObjectBase network in networks.Children)
			{
				bool foundSubstation = false;
				bool doesntMatchSubstation = false;

				// For a double line with the other feeder set, only the other feeder's substation
				// qualifies. For a single line, that substation is excluded. Example: if the right
				// feeder lies in substation 17, a double line's left list shows only substation
				// 17, while a single line's left list shows everything except 17.
				if (doubleLine)
				{
					if (p_lOtherSubstationId > 0)
						doesntMatchSubstation = network.Id != p_lOtherSubstationId;
				}
				else
					doesntMatchSubstation = network.Id == p_lOtherSubstationId;

				foreach (ObjectBase station in network.Children)
				{
					bool foundBay = false;
					
					AttributeTable stationAttrTable = new AttributeTable(station.Data);
					
					// Second-level objects whose networkId differs from this line's network
					// contribute no feeders, except the currently assigned one.
					bool doesntMatchNetwork = Convert.ToInt64(stationAttrTable.GetValue("networkId", ValueAttributeText)) != p_lNetworkId;

					foreach (ObjectBase feeder in station.Children)
					{
						// The currently assigned feeder is always listed. Any other feeder must
						// pass both filters, must have lineId 0 and must not be the other side's
						// feeder.
						bool isMyself = feeder.Id == p_lFeederId;

						bool matches;

						if (isMyself)
							matches = true;
						else
						{
							AttributeTable feederAttrTable = new AttributeTable(feeder.Data);

							bool isAssigned = (Convert.ToInt64
								(feederAttrTable.GetValue("lineId", ValueAttributeText)) >
											   0)
											  || feeder.Id == p_OtherFeederId;

							matches = (!doesntMatchSubstation) && (!doesntMatchNetwork) && (!isAssigned);
						}

						if (matches)
						{
							// Headers are inserted only when the first matching feeder of a group
							// is found, so groups without a match never appear.
							if (!foundSubstation)
							{
								InsertAssignmentItemIntoTable(resultTable, network.Name, network.Id, 1, true, false,
										  false, SelectionMenuItemType.Object, network);

								foundSubstation = true;
							}

							if (!foundBay)
							{
								InsertAssignmentItemIntoTable(resultTable, station.Name, station.Id, 2, true, false,
										  false, SelectionMenuItemType.Object, station);
								foundBay = true;
							}

							InsertAssignmentItemIntoTable(resultTable, feeder.Name, feeder.Id, 3, false, matches,
									  isMyself, SelectionMenuItemType.Object, feeder);
						}
					}
				}
			}

			if (resultTable.Rows.Count == 0)
			{
				InsertAssignmentItemIntoTable(resultTable,
											  "no assignable object found",
											  0, 1, false, false, false,
											  SelectionMenuItemType.Neutral,
											  "##/Resources/EditCommands/Assignment/Empty");
			}

			return resultTable;
		}

		/// <summary>
		/// Rejects the calculated view columns, so that import only takes stored attributes.
		/// </summary>
		protected override bool		IsAttributeToImport(string p_strName)
		{
			return(!m_htCalculatedAttrs.ContainsKey(p_strName));
		}

		/// <summary>
		/// Reads the Reference children of the imported element. A Reference named leftFeederId
		/// with a non-zero Id fills m_strLeftFeederId, and any other non-zero Reference fills
		/// m_strRightFeederId. The displayed feeder fields are reset. A line with at least one such
		/// reference is recorded in g_htReferencedLines. The method returns true in every case.
		/// </summary>
		protected override bool ImportAssignments(XmlElement p_xmlObj)
		{
			bool			hasParent = false;
			XmlNodeList		refList = p_xmlObj.SelectNodes("Reference");

			for(int i = 0; i < refList.Count; i ++)
			{
				XmlElement aRef = refList[i] as XmlElement;

				if(aRef.GetAttribute("Id") != "0")
				{
					if(aRef.GetAttribute("Name") == "leftFeederId")
					{
						m_strLeftFeederId = aRef.GetAttribute("Id");
					}
					else
					{
						m_strRightFeederId = aRef.GetAttribute("Id");
					}

					hasParent = true;
				}
			}

			this.ResetAssignment("leftFeeder");
			this.ResetAssignment("rightFeeder");

			if(hasParent)
			{
				g_htReferencedLines.Add(p_xmlObj.GetAttribute("Id"), this);
			}

			return(true);
		}

		/// <summary>
		/// Adds every missing view column as a non-null double with default 0. Columns that already
		/// exist keep their settings.
		/// </summary>
		protected		void		InsertSegmentParameterColumns(DataTable valueTable)
		{
			string[]				aCalcColumnNames = {	ResistanceR1AttrName, ReactanceX1AttrName, CapacityC1AttrName
				,										ResistanceR0AttrName, ReactanceX0AttrName, CapacityC0AttrName
				,										RatioRE_RLAttrName, RatioXE_XLAttrName
				,										ModuluskLAttrName, ArgumentkLAttrName
				,										ModulusZ0_Z1AttrName, ArgumentZ0_Z1AttrName
				,										PosSequencePhiAttrName
				,										RatioRM_RLAttrName, RatioXM_XLAttrName
				,										SegLengthAttrNameView
			};

			DataColumn				aColumn = null;

			for(int i = 0; i < aCalcColumnNames.Length; ++i)
			{
				string				strColumnName = aCalcColumnNames[i];

				if(!(valueTable.Columns.Contains(strColumnName)))
				{
					aColumn = new DataColumn(strColumnName, typeof(double));
					aColumn.AllowDBNull = false;
					aColumn.DefaultValue = 0;
					valueTable.Columns.Add(aColumn);
				}
			}

			// C0 and C1 then accept DBNull and get the NANAllowed property, because
			// FillRowWithCalculatedValues writes NaN into them when the InputMode flag marks the
			// capacity as computed.
			aColumn = valueTable.Columns[CapacityC0AttrName];

			aColumn.ExtendedProperties["NANAllowed"] = true;
			aColumn.AllowDBNull = true;

			aColumn = valueTable.Columns[CapacityC1AttrName];

			aColumn.ExtendedProperties["NANAllowed"] = true;
			aColumn.AllowDBNull = true;
		}

		/// <summary>
		/// Registers PSDGroupSection under its type name for special import handling. The bool
		/// return only serves the static field initializer.
		/// </summary>
		private static bool			RegisterClass4Import()
		{
			g_htSpecialImportTypes.Add(typeof(PSDGroupSection).Name, typeof(PSDGroupSection));

			return(true);
		}

		/// <summary>
		/// Rebuilds the two enumeration tables: segment types 1 to 3 and modal transformations 1 to
		/// 4, each with a resource key. Elsewhere, segment type 1 is the only type that keeps a
		/// modal transformation id, and modal transformation 1 is the only one without correction
		/// factors.
		/// </summary>
		private void		InitComboBoxTables()
		{
			DataRow			aRow = null;

			DataTable		aSegmentTypesTable = null;

			if(m_Data.Tables.Contains(SegmentTypesTableName))
			{
				m_Data.Tables.Remove(SegmentTypesTableName);
			}

			aSegmentTypesTable = new DataTable(SegmentTypesTableName);

			aSegmentTypesTable.Columns.Add(new DataColumn("segmentTypeId", typeof(int)));
			aSegmentTypesTable.Columns.Add(new DataColumn("segmentTypeResource", typeof(string)));

			aRow = aSegmentTypesTable.NewRow();

			aRow["segmentTypeId"] = 1;
			aRow["segmentTypeResource"] = m_csResControlPath + "SegmentTypes/OVERHEAD";

			aSegmentTypesTable.Rows.Add(aRow);

			aRow = aSegmentTypesTable.NewRow();

			aRow["segmentTypeId"] = 2;
			aRow["segmentTypeResource"] = m_csResControlPath + "SegmentTypes/ThreeP_CABLE";

			aSegmentTypesTable.Rows.Add(aRow);

			aRow = aSegmentTypesTable.NewRow();

			aRow["segmentTypeId"] = 3;
			aRow["segmentTypeResource"] = m_csResControlPath + "SegmentTypes/SingleP_CABLE";

			aSegmentTypesTable.Rows.Add(aRow);

			aSegmentTypesTable.AcceptChanges();

			m_Data.Tables.Add(aSegmentTypesTable);

			DataTable		aModalTransformationTable = null;

			if(m_Data.Tables.Contains(ModalTransformationTableName))
			{
				m_Data.Tables.Remove(ModalTransformationTableName);
			}

			aModalTransformationTable = new DataTable(ModalTransformationTableName);

			aModalTransformationTable.Columns.Add(new DataColumn("modTransfId", typeof(int)));
			aModalTransformationTable.Columns.Add(new DataColumn("modTransfResource", typeof(string)));

			aRow = aModalTransformationTable.NewRow();

			aRow["modTransfId"] = 1;
			aRow["modTransfResource"] = m_csResControlPath + "ModalTransformation/FORTESCUE";

			aModalTransformationTable.Rows.Add(aRow);

			aRow = aModalTransformationTable.NewRow();

			aRow["modTransfId"] = 2;
			aRow["modTransfResource"] = m_csResControlPath + "ModalTransformation/CLARKE_A";

			aModalTransformationTable.Rows.Add(aRow);

			aRow = aModalTransformationTable.NewRow();

			aRow["modTransfId"] = 3;
			aRow["modTransfResource"] = m_csResControlPath + "ModalTransformation/CLARKE_B";

			aModalTransformationTable.Rows.Add(aRow);

			aRow = aModalTransformationTable.NewRow();

			aRow["modTransfId"] = 4;
			aRow["modTransfResource"] = m_csResControlPath + "ModalTransformation/CLARKE_C";

			aModalTransformationTable.Rows.Add(aRow);

			aModalTransformationTable.AcceptChanges();

			m_Data.Tables.Add(aModalTransformationTable);
		}

		#region Assignment

		private void InitNotificationHandlers()
		{
			m_NotificationAssignedObjLeftChanged = new NotificationHandler(assignedObjectLeftChanged_Notification);
			m_NotificationAssignedObjRightChanged = new NotificationHandler(assignedObjectRightChanged_Notification);
		}

		/// <summary>
		/// Subscribes one handler to the name-modified and deleted notifications of the feeder, its
		/// parent and its grandparent, so renaming any of those levels refreshes the hierarchical
		/// name. It needs two non-null ancestors; a null feeder is skipped.
		/// </summary>
		private void AddNotificationHandlerToAssignedFeeder(IObjectBase p_Feeeder, NotificationHandler p_NotificationHandler)
		{
			if (p_Feeeder != null)
			{
				p_Feeeder.NotificationNameModified.Add(p_NotificationHandler);
				p_Feeeder.Parent.NotificationNameModified.Add(p_NotificationHandler);
				p_Feeeder.Parent.Parent.NotificationNameModified.Add(p_NotificationHandler);
				p_Feeeder.NotificationObjectDeleted.Add(p_NotificationHandler);
				p_Feeeder.Parent.NotificationObjectDeleted.Add(p_NotificationHandler);
				p_Feeeder.Parent.Parent.NotificationObjectDeleted.Add(p_NotificationHandler);
			}
		}

		/// <summary>
		/// Mirror of AddNotificationHandlerToAssignedFeeder. It removes the same handler from the
		/// same six notification lists.
		/// </summary>
		protected override void RemoveNotificationHandlerFromAssignedFeeder(IObjectBase p_Feeeder, NotificationHandler p_NotificationHandler)
		{
			if (p_Feeeder != null)
			{
				p_Feeeder.NotificationNameModified.Remove(p_NotificationHandler);
				p_Feeeder.Parent.NotificationNameModified.Remove(p_NotificationHandler);
				p_Feeeder.Parent.Parent.NotificationNameModified.Remove(p_NotificationHandler);
				p_Feeeder.NotificationObjectDeleted.Remove(p_NotificationHandler);
				p_Feeeder.Parent.NotificationObjectDeleted.Remove(p_NotificationHandler);
				p_Feeeder.Parent.Parent.NotificationObjectDeleted.Remove(p_NotificationHandler);

				p_Feeeder = null;
			}
		}
		#endregion
		#endregion
		#region ----- Values -----
		/// <summary>
		/// Get the tables name of the value tables.
		/// </summary>
		public override string[] ValueTableNames
		{
			get
			{
				// The line has exactly one value table.
				string[] retVal = new string[1];

				retVal[0] = ValueTableName;

				return retVal;
			}
		}

		/// <summary>
		/// This property returns the value DataTable. (name is "LineSectionTable")
		/// </summary>
		public override DataTable Values
		{
			get
			{
				return m_Data.Tables[ValueTableName];
			}
			// Stores a renamed copy of the given table, so the caller's table stays detached.
			// DataTableCollection.Remove by name throws when no table of that name exists, so a
			// segment table must already be present.
			set
			{
				//
				// Remove table for this value container
				//
				m_Data.Tables.Remove(ValueTableName);

				//
				// Add table to this table container.
				//
				DataTable copy = value.Copy();

				copy.TableName = ValueTableName;
				
				m_Data.Tables.Add(copy);
			}
		}

		/// <summary>
		/// This method saves all value data of this line object to the database.
		/// </summary>
		public override void SaveValuesToDatabase()
		{
			// Updates lineLength from the current rows, saves, and accepts changes afterwards so
			// that the saved rows no longer count as edits.
			CalculateAndUpdateLineLength(Values);

			DoSaveAttributesAndValues();

			Values.AcceptChanges();

			Notify(NotificationType.ModifyAttributes);
		}
		/// <summary>
		/// Processes one edit round of the segment grid. The grid signals the kind of edit through
		/// ExtendedProperties on the table: RowIndex4MoveUp or RowIndex4MoveDown, SegmentAdded,
		/// RowIndex4Paste and LastModifiedColumnName. A move or an add returns early. Other edits
		/// renumber the rows, check names, synchronise the edited column and may sum the lengths
		/// again.
		/// </summary>
		public override void ValidateValues(ObjectDataContainer values)
		{
			m_bRecalculateLineLength = false;

			int						firstInsertedRowIndex = -1;
			int						currRowIndex = -1;

			DataTable				table = values.Tables[ValueTableName];
			Hashtable				ht = table.ExtendedProperties;

			// A move swaps the SegmentNumber of the selected row with its neighbour. For example,
			// RowIndex4MoveUp = 3 swaps the rows numbered 3 and 2. Both flags are cleared, and no
			// recalculation happens.
			if(ht["RowIndex4MoveUp"] != null || ht["RowIndex4MoveDown"] != null)
			{
				// Move the selected segment value...

				if(ht["RowIndex4MoveUp"] != null)
				{
					currRowIndex = System.Convert.ToInt32(ht["RowIndex4MoveUp"]);
					// Move up
					Exchange2Rows(table, currRowIndex, currRowIndex - 1);
				}
				else
				{
					currRowIndex = System.Convert.ToInt32(ht["RowIndex4MoveDown"]);
					// Move down
					Exchange2Rows(table, currRowIndex, currRowIndex + 1);
				}

				if (!(values.HasErrors))
				{
					table.AcceptChanges();
				}

				table.ExtendedProperties["RowIndex4MoveUp"]   = null;
				table.ExtendedProperties["RowIndex4MoveDown"] = null;
				return;
			}
			else
			{
				// Adds a default segment and treats the first Added row as the new one. Its name
				// is made unique, and it is given Rows.Count + 1 so that it sorts last.
				// Renumbering then compacts the numbers; with three existing rows the new row ends
				// as 4.
				if(table.ExtendedProperties["SegmentAdded"] != null)
				{
					// Add a segment to the segment table and set its values to default values.
					//
					m_DataBase.AddDefaultSegment(table);

					DataRow[]	rows1 = null;
					rows1 = table.Select("", "", DataViewRowState.Added);

					DataRow		aRow1 = rows1[0];

					aRow1["SegmentName"] = GetUniqueSegmentName(table, aRow1["SegmentName"].ToString());
					aRow1["SegmentNumber"] = (table.Rows.Count +1).ToString();
					aRow1["ValueId"] = aRow1["SegmentNumber"];
					FillRowWithCalculatedValues(aRow1);
					RenumberSegmentRows(table);
					CalculateLineLength(table);
					table.ExtendedProperties["SegmentAdded"] = null;

					if (!(values.HasErrors))
					{
						table.AcceptChanges();
					}
					return;
				}
			}
			
			// Paste: the Added rows are first numbered 1..n among themselves and then shifted to
			// start at RowIndex4Paste. Existing rows at or after that index move back by n.
			// Example: index 3 with two pasted rows gives the pasted rows 3 and 4, and old rows 3,
			// 4 and 5 become 5, 6 and 7.
			if(table.ExtendedProperties["RowIndex4Paste"] != null)
			{
				m_bRecalculateLineLength = true;
				firstInsertedRowIndex = System.Convert.ToInt32(table.ExtendedProperties["RowIndex4Paste"]);

				DataRow[] aRows = null;
				aRows = table.Select("", "", DataViewRowState.Added);

				RenumberSegmentRows(aRows);

				foreach(DataRow aRow in table.Rows)
				{
					// If row is just inserted, adjust its SegmentNumber

					if(aRow.RowState != DataRowState.Deleted)
					{
						if(aRow.RowState == DataRowState.Added)
						{
							aRow["SegmentNumber"] = (Convert.ToInt32(aRow["SegmentNumber"])-1 + firstInsertedRowIndex).ToString();
							aRow["ValueId"] = aRow["SegmentNumber"];
							aRow["SegmentName"] = GetUniqueSegmentName(table, aRow["SegmentName"].ToString());
						}
						else
						{
							currRowIndex = System.Convert.ToInt32(aRow["SegmentNumber"]);
							if(currRowIndex >= firstInsertedRowIndex)
							{
								// Move the rows behind the inserted rows

								aRow["SegmentNumber"] = (currRowIndex + aRows.Length).ToString();
								aRow["ValueId"] = aRow["SegmentNumber"];
							}
						}
					}
				}
			}

			foreach(DataRow	aRow in table.Rows)
			{
				// A row added directly in the grid, outside a paste, gets the highest current
				// SegmentNumber plus one and a unique name.
				if(aRow.RowState == DataRowState.Added && (firstInsertedRowIndex < 0))
				{	// The segment added by the user (insert a row at the end of the segment list without using the Add button.
					m_bRecalculateLineLength = true;

					int		i = 0;

					foreach(DataRow aRow1 in table.Rows)
					{
						if(aRow1.RowState != DataRowState.Deleted && (Convert.ToInt32(aRow1["SegmentNumber"]) > i))
						{
							i = System.Convert.ToInt32(aRow1["SegmentNumber"]);
						}
					}

					i++;
					aRow["SegmentNumber"] = i.ToString();
					aRow["ValueId"] = i.ToString();
					aRow["SegmentName"] = GetUniqueSegmentName(table, aRow["SegmentName"].ToString());
				}

				// A modified row keeps the number it was given. Other rows that collide are pushed
				// up in a chain. Example: the row set to 2 while others hold 2, 3 and 5 moves the
				// old 2 to 3 and the old 3 to 4, and 5 stays; the renumber below then compacts the
				// numbers.
				if(aRow.RowState == DataRowState.Modified)
				{	// The user has change the order of the segment list using cut and past.
					m_bRecalculateLineLength = true;

					currRowIndex = System.Convert.ToInt32(aRow["SegmentNumber"]);

					aRow["ValueId"] = currRowIndex.ToString();

					//
					// Find a value for the new row order
					//
					ArrayList	affectedRows = new ArrayList();

					foreach(DataRow aRow1 in table.Rows)
					{
						if(aRow1.RowState != DataRowState.Deleted && aRow1.Equals(aRow) == false)
						{
							if(Convert.ToInt32(aRow1["SegmentNumber"]) >= currRowIndex)
							{
								affectedRows.Add(aRow1);
							}
						}
					}
					// restore SegmentNumbers
					bool		fMore = true;

					while(fMore && affectedRows.Count > 0)
					{
						fMore = false;
						for(int i = 0; i < affectedRows.Count; i++)
						{
							DataRow aRow2 = affectedRows[i] as DataRow;
							if(Convert.ToInt32(aRow2["SegmentNumber"]) == currRowIndex)
							{
								currRowIndex ++;
								aRow2["SegmentNumber"] = currRowIndex.ToString();
								aRow2["ValueId"] = currRowIndex.ToString();
								affectedRows.Remove(aRow2);
								fMore = true;
								break;
							}
						}
					}
				}

				// Any non-deleted row sets the flag, so the length is summed again whenever the
				// table still has a row.
				if(aRow.RowState != DataRowState.Deleted)
				{
					m_bRecalculateLineLength = true;
				}
			}

			// Compacts SegmentNumber and ValueId to 1..n in the current order of SegmentNumber.
			RenumberSegmentRows(table);

			if(firstInsertedRowIndex > 0)
			{
				table.ExtendedProperties["RowIndex4Paste"] = null;
			}
			
			// Columns that held errors from the previous round are remembered and the errors
			// cleared. Each of those columns is synchronised again below, so its range check runs
			// again.
			ArrayList				errCols = new ArrayList();

			foreach(DataRow aRow in table.GetErrors())
			{
				if(aRow.RowState != DataRowState.Deleted)
				{
					DataColumn[]		errColArray = aRow.GetColumnsInError();
				
					errCols.Add(errColArray);
					aRow.ClearErrors();
				}
			}

			// SegmentName must be 1 to 32 characters long and unique across the rows.
			ValidateHelper.CheckDataTableColumnStringLength("", "SegmentName", 1, 32, values.Tables[0]);

			string[]		aColNames = {"SegmentName"};

			ValidateHelper.CheckIfColumnsUnique(values.Tables[0], aColNames);

			double			nomFreq = GetNomFreqFromNetwork();
			string			strLastModifiedColumnName = table.ExtendedProperties["LastModifiedColumnName"] as string;

			// The column named by the grid is pushed into the stored columns of every row. A null
			// name makes this a no-op.
			SyncronizeSectionParameterValues(table, strLastModifiedColumnName, nomFreq);

			foreach (DataColumn[] columnArray in errCols)
			{
				foreach (DataColumn	aCol in columnArray)
				{
					SyncronizeSectionParameterValues(table, aCol.ColumnName, nomFreq);
				}
			}

			if(m_bRecalculateLineLength)
			{
				CalculateLineLength(table);
			}

			// Changes are accepted only when there are no errors, so failing rows keep their state
			// and errors for the next round.
			if (!(values.HasErrors))
			{
				table.AcceptChanges();
			}
		}
		public override ObjectDataContainer GetAvailableEnumerationTables(bool p_bTables4CmdValues)
		{
			ObjectDataContainer result = new ObjectDataContainer();

			result.Tables.Add(m_Data.Tables[SegmentTypesTableName]);
			result.Tables.Add(m_Data.Tables[ModalTransformationTableName]);
			
			return result;
		}

		#region private methods

		/// <summary>
		/// Fills the view columns of every row and then sums the lengths. The sum is not written to
		/// the lineLength attribute here.
		/// </summary>
		private void FillValueTablewithCalculatedValues(DataTable p_valueTable)
		{
			foreach(DataRow		aRow in p_valueTable.Rows)
			{
				FillRowWithCalculatedValues(aRow);
			}

			CalculateLineLength(p_valueTable);
		}

		/// <summary>
		/// Computes all view columns of one row from its stored columns. ModalTransformationId must
		/// be non-null on entry because it is cast to int. A value other than 1 brings in the
		/// factor 0.93, so with SegmentR1 = 0.12 and a unit factor of 1 the view resistanceR1
		/// becomes 0.12 / 0.93 ≈ 0.129.
		/// </summary>
		private void FillRowWithCalculatedValues(DataRow p_dataRow)
		{
			double nomFreq = GetNomFreqFromNetwork();

			double modTransfCorrFact = 1.0;
			InputMode mode = (InputMode)p_dataRow[SegmentInputModeAttrName];

			if((int)p_dataRow[ModTransfIdAttrName] != 1)
			{
				modTransfCorrFact = 0.93;
			}

			// The R0 and X0 views are filled first, because CalculateValuesZ0_Z1 and
			// CalculateXE_XL read the view reactances.
			CalculateR04View(p_dataRow);
			CalculateX04View(p_dataRow);

			// Handle Capacity C0
			if ((mode & InputMode.C0Invalid) == InputMode.C0Invalid)
			{
				p_dataRow[CapacityC0AttrName] = double.NaN;
			}
			else
			{
				// View C0 = stored C0 / unit factor × 1e6. For example, a stored 1e-8 shows as
				// 0.01 at unit factor 1.
				p_dataRow[CapacityC0AttrName] = ((Convert.ToDouble(p_dataRow[SegmentC0AttrName]) / m_dLengthUnitFactor) * 1000000.0);
			}

			// The X1 view must be set before CalculateXE_XL and the Z0/Z1 and kL calculations
			// below, which read it.
			CalculateR14View(p_dataRow, modTransfCorrFact);
			CalculateX14View(p_dataRow, modTransfCorrFact);
			CalculatePhi4View(p_dataRow);

			// Handle Capacity C1
			if ((mode & InputMode.C1Invalid) == InputMode.C1Invalid)
			{
				p_dataRow[CapacityC1AttrName] = double.NaN;
			}
			else
			{
				p_dataRow[CapacityC1AttrName] = ((Convert.ToDouble(p_dataRow[SegmentC1AttrName]) / m_dLengthUnitFactor)
												 * modTransfCorrFact * 1000000.0);
			}

			CalculateRE_RL(p_dataRow);
			CalculateXE_XL(p_dataRow);
			CalculateValuesKL(p_dataRow);
			CalculateValuesZ0_Z1(p_dataRow);
			CalculateRM_RL(p_dataRow, modTransfCorrFact);
			CalculateXM_XL(p_dataRow, modTransfCorrFact);

			// Example: a 10 km segment shows as about 6.214 when the unit factor is 0.62137119.
			p_dataRow[SegLengthAttrNameView] = (System.Convert.ToDouble(p_dataRow[SegmentLengthAttrName]) * m_dLengthUnitFactor);

			// Rows whose segment type is not 1 lose their modal transformation id after the
			// calculations that needed it.
			if((int)p_dataRow[SegmentTypeIdAttrName] != 1)
			{
				p_dataRow[ModTransfIdAttrName] = System.DBNull.Value;
			}
		}

		/// <summary>
		/// Maps the nominalFrequency attribute of the nearest PSDGroupNetwork ancestor: "NF16"
		/// gives 16, "NF60" gives 60, and "NF50" or any other value gives 50. A network ancestor
		/// must exist.
		/// </summary>
		private		double		 GetNomFreqFromNetwork()
		{
			double nomFreq = 0;

			IObjectBase network = FindParent(ObjectType.PSDGroupNetwork);

		    AttributeTable aTable = new AttributeTable(network.Data);

            string strPsdGroupPSDNetworkNominalFrequency = (string)aTable.GetValue("nominalFrequency", ValueAttributeText);
            switch (strPsdGroupPSDNetworkNominalFrequency)
            {
                case "NF16":
                    {
                        nomFreq = 16.0;
                        break;
                    }
                case "NF50":
                    {
                        nomFreq = 50.0;
                        break;
                    }
                case "NF60":
                    {
                        nomFreq = 60.0;
                        break;
                    }
                default:
                    {
                        nomFreq = 50.0;
                        break;
                    }
            }
			return(nomFreq);
		}

		private void CheckColumnDoubleValuesMinMax(string p_valueColumnName, double p_minValue, double p_maxValue, ObjectDataContainer p_values)
		{
			ValidateHelper.CheckDataTableColumnDoubleValuesMinMax(null, p_valueColumnName, p_minValue, p_maxValue, true, true, p_values.Tables[0]);
		}

		/// <summary>
		/// View R0 = stored R0 / unit factor. For example, a stored 0.1 shows as about 0.161 when
		/// the unit factor is 0.62137119.
		/// </summary>
		private void CalculateR04View(DataRow p_rowValue)
		{
			p_rowValue[ResistanceR0AttrName] = (Convert.ToDouble(p_rowValue[SegmentR0AttrName]) / m_dLengthUnitFactor);
		}

		private void CalculateR14View(DataRow p_rowValue, double p_dModTransfCorrectionFactor)
		{
			p_rowValue[ResistanceR1AttrName] = (Convert.ToDouble(p_rowValue[SegmentR1AttrName]) / m_dLengthUnitFactor) / p_dModTransfCorrectionFactor;
		}

		/// <summary>
		/// View X0 = 2πf·L0 / unit factor. For example, L0 = 0.001 at 50 Hz and unit factor 1 gives
		/// about 0.314.
		/// </summary>
		private void CalculateX04View(DataRow p_rowValue)
		{
			p_rowValue[ReactanceX0AttrName] = (Convert.ToDouble(p_rowValue[SegmentL0AttrName]) * 2.0 * Math.PI * GetNomFreqFromNetwork()) / m_dLengthUnitFactor;
		}

		private void CalculateX14View(DataRow p_rowValue, double p_dModTransfCorrectionFactor)
		{
			p_rowValue[ReactanceX1AttrName] = ((Convert.ToDouble(p_rowValue[SegmentL1AttrName]) * 2.0 * Math.PI * GetNomFreqFromNetwork()) / m_dLengthUnitFactor) / p_dModTransfCorrectionFactor;
		}

		/// <summary>
		/// Angle in degrees of the stored R1 and 2πf·L1. The view R1 and X1 are divided by the same
		/// unit and correction factors, so their angle is the same. For example, R1 = 0.314 with L1
		/// = 0.001 at 50 Hz gives 45.
		/// </summary>
		private void CalculatePhi4View(DataRow p_rowValue)
		{
			p_rowValue[PosSequencePhiAttrName] = (180.0 / Math.PI) * Math.Atan2(Convert.ToDouble(p_rowValue[SegmentL1AttrName]) * 2.0 * Math.PI * GetNomFreqFromNetwork(), Convert.ToDouble(p_rowValue[SegmentR1AttrName]));
		}

		/// <summary>
		/// RE/RL = (R0/R1 − 1) / 3 from stored values, with R1 divided by 0.93 for a modal
		/// transformation other than 1. For example, R0 = 0.3 and R1 = 0.1 give about 0.667. When
		/// R1 is 1e-6 or less, the old value is left untouched.
		/// </summary>
		private void CalculateRE_RL(DataRow p_rowValue)
		{
			double	r1 = Convert.ToDouble(p_rowValue[SegmentR1AttrName]);
			double	r0 = Convert.ToDouble(p_rowValue[SegmentR0AttrName]);

			if (p_rowValue[ModTransfIdAttrName] != DBNull.Value && (int)p_rowValue[ModTransfIdAttrName] != 1)
			{
				r1 /= 0.93;
			}
			if (r1 > 1.0e-006)
			{
				p_rowValue[RatioRE_RLAttrName] = (r0 / r1 - 1.0) / 3.0;
			}
		}

		/// <summary>
		/// Uses the view reactances, so the X0 and X1 views must be current before this is called.
		/// For X1 ≤ 1e-6 the old ratio stays.
		/// </summary>
		private void CalculateXE_XL(DataRow p_rowValue)
		{
            double x1 = Convert.ToDouble(p_rowValue[ReactanceX1AttrName]);

            if (x1 > 1.0e-006)
			{
                double x0 = Convert.ToDouble(p_rowValue[ReactanceX0AttrName]);

                p_rowValue[RatioXE_XLAttrName] = (x0 / x1 - 1.0) / 3.0;            
            }
		}

		private void CalculateValuesZ0_Z1(DataRow p_rowValue)
		{
			p_rowValue[ModulusZ0_Z1AttrName] = CalculateComplexZ0_Z1(p_rowValue).Modulus;
			p_rowValue[ArgumentZ0_Z1AttrName] = CalculateComplexZ0_Z1(p_rowValue).Argument;
		}

		/// <summary>
		/// kL = (Z0/Z1 − 1) / 3. For example, Z0/Z1 = 4 gives kL = 1.
		/// </summary>
		private void CalculateValuesKL(DataRow p_rowValue)
		{
			Complex	z = (CalculateComplexZ0_Z1(p_rowValue) - (Complex)1.0) / (Complex)3.0;

			p_rowValue[ModuluskLAttrName] = z.Modulus;
			p_rowValue[ArgumentkLAttrName] = z.Argument;
		}

		private Complex CalculateComplexZ0_Z1(DataRow p_rowValue)
		{
            // Z0 uses stored R0 with the view X0, and Z1 uses stored R1 with the view X1. This
            // method divides R0 and R1 by the length factor to match the view reactances.
            Complex z0 = new Complex(Convert.ToDouble(p_rowValue[SegmentR0AttrName]) / m_dLengthUnitFactor,
                                     Convert.ToDouble(p_rowValue[ReactanceX0AttrName]));

			double	r1 = Convert.ToDouble(p_rowValue[SegmentR1AttrName]) / m_dLengthUnitFactor;
			double	x1 = Convert.ToDouble(p_rowValue[ReactanceX1AttrName]);

			// Only R1 gets the 0.93 division here, because the view X1 already contains it.
			if (p_rowValue[ModTransfIdAttrName] != DBNull.Value && (int)p_rowValue[ModTransfIdAttrName] != 1)
			{
				r1 /= 0.93;
			}

			Complex	z1 = new Complex(r1, x1);

			return z0 / z1;
		}
		
		/// <summary>
		/// RM/RL = R0m / (3·R1 / factor) from stored values. For example, R0m = 0.06 and R1 = 0.1
		/// with factor 1 give 0.2. For R1 ≤ 1e-6 the old ratio stays.
		/// </summary>
		private void CalculateRM_RL(DataRow p_rowValue, double p_dModTransfCorrectionFactor)
		{
			double r0 = Convert.ToDouble(p_rowValue[SegmentR0mAttrName]);
			double r1 = Convert.ToDouble(p_rowValue[SegmentR1AttrName]) / p_dModTransfCorrectionFactor;

			if (r1 > 1.0e-006)
			{
				p_rowValue[RatioRM_RLAttrName] = (r0 / (r1 * 3.0));
			}
		}

		/// <summary>
		/// Same scheme for the reactive mutual ratio, using stored L0m and L1.
		/// </summary>
		private void CalculateXM_XL(DataRow p_rowValue, double p_dModTransfCorrectionFactor)
		{
			double x0 = Convert.ToDouble(p_rowValue[SegmentL0mAttrName]);
			double x1 = Convert.ToDouble(p_rowValue[SegmentL1AttrName]) / p_dModTransfCorrectionFactor;

			if (x1 > 1.0e-006)
			{
				p_rowValue[RatioXM_XLAttrName] = (x0 / (x1 * 3.0));
			}
		}

       
		/// <summary>
		/// Converts the edited view column back into the stored columns of every non-deleted row,
		/// not only the edited row. It then recomputes the dependent view values and range-checks
		/// the edited column. The frequency is read from the network again and not taken from
		/// p_NomFreq.
		/// </summary>
		private void SyncronizeSectionParameterValues(DataTable valueTable, string lastModifiedColumnName, double p_NomFreq)
		{
			if(lastModifiedColumnName == null)
			{
				return;
			}

			double 	nomFreq = GetNomFreqFromNetwork();
			double	correctionFactor = 1.0;

			foreach(DataRow	dataRow in valueTable.Rows)
			{
				correctionFactor = 1.0;

				if(dataRow.RowState != DataRowState.Deleted)
				{
					// Picks the correction factor 0.93 for a modal transformation other than 1. It
					// also clears the id on rows whose segment type is not 1, after the factor has
					// been chosen for this pass.
					if(dataRow[ModTransfIdAttrName] != DBNull.Value && (int)dataRow[ModTransfIdAttrName] != 1)
					{
						correctionFactor = 0.93;
						if((int)dataRow[SegmentTypeIdAttrName] != 1)
						{
							dataRow[ModTransfIdAttrName] = DBNull.Value;
						}
					}

					switch(lastModifiedColumnName)
					{
						case "resistanceR0": // resistanceR0
							// Inverse of CalculateR04View. For example, a view 0.161 at unit
							// factor 0.62137119 stores about 0.1.
							dataRow[SegmentR0AttrName] = (System.Convert.ToDouble(dataRow[ResistanceR0AttrName]) * m_dLengthUnitFactor);
							CalculateRE_RL(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ResistanceR0AttrName, 0.001, 100000000.0);
							break;

						case "resistanceR1": // resistanceR1
							// Inverse of CalculateR14View: the factors that the view divides by
							// are multiplied back in.
							dataRow[SegmentR1AttrName] = (System.Convert.ToDouble(dataRow[ResistanceR1AttrName]) * m_dLengthUnitFactor * correctionFactor);
							CalculateRE_RL(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							CalculatePhi4View(dataRow);
							CalculateRM_RL(dataRow, correctionFactor);
							ValidateHelper.CheckValueRange(dataRow, ResistanceR1AttrName, 0.001, 100000000.0);
							break;

						case "reactanceX0": // reactanceX0
							// Inverse of CalculateX04View. For example, X0 = 0.314 at 50 Hz and
							// unit factor 1 stores L0 ≈ 0.001.
							dataRow[SegmentL0AttrName] = (System.Convert.ToDouble(dataRow[ReactanceX0AttrName]) / 2.0 / Math.PI / nomFreq * m_dLengthUnitFactor);
							CalculateXE_XL(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ReactanceX0AttrName, 0.001, 100000000.0);
							break;

						case "reactanceX1": // reactanceX1
							dataRow[SegmentL1AttrName] = (System.Convert.ToDouble(dataRow[ReactanceX1AttrName]) / 2.0 / Math.PI / nomFreq * m_dLengthUnitFactor * correctionFactor);
							CalculateXE_XL(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							CalculatePhi4View(dataRow);
							CalculateXM_XL(dataRow, correctionFactor);
							ValidateHelper.CheckValueRange(dataRow, ReactanceX1AttrName, 0.001, 100000000.0);
							break;
						
						case "argumentPhi": // argumentPhi
							// R1 = 2πf·L1 / tan(φ). For example, L1 = 0.001 at 50 Hz with φ = 45
							// stores R1 ≈ 0.314. The R1 view is then refreshed from it.
							dataRow[SegmentR1AttrName] = (System.Convert.ToDouble(dataRow[SegmentL1AttrName]) * 2.0 * Math.PI * nomFreq / Math.Tan((Math.PI / 180.0) * System.Convert.ToDouble(dataRow[PosSequencePhiAttrName])));

							CalculateR14View(dataRow, correctionFactor);

							CalculateRE_RL(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							CalculateRM_RL(dataRow, correctionFactor);
							ValidateHelper.CheckValueRange(dataRow, PosSequencePhiAttrName, -180.0, 180.0);
							break;

						case "capacityC0": // capacityC0
							// NaN means the capacity is computed from other values and flagged.
							// The range check applies only to entered numbers.
							CalculateC04Database(dataRow);
							if (!double.IsNaN(Convert.ToDouble(dataRow[CapacityC0AttrName])))
							{
								ValidateHelper.CheckValueRange(dataRow, CapacityC0AttrName, 0.0, 1000.0);
							}
							break;

						case "capacityC1": // capacityC1
							CalculateC14Database(dataRow, correctionFactor);
							if (!double.IsNaN(Convert.ToDouble(dataRow[CapacityC1AttrName])))
							{
								ValidateHelper.CheckValueRange(dataRow, CapacityC1AttrName, 0.0, 1000.0);
							}
							break;
						
						case "ratioRE_RL": // ratioRE_RL
							// R0 = (3·RE/RL + 1)·R1. For example, a ratio of 0.667 with R1 = 0.1
							// gives R0 ≈ 0.3. At the lower bound of −0.3333333, R0 becomes about
							// 0.
							dataRow[SegmentR0AttrName] = (System.Convert.ToDouble(dataRow[RatioRE_RLAttrName]) * 3.0 + 1) * System.Convert.ToDouble(dataRow[SegmentR1AttrName]);
							CalculateR04View(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, RatioRE_RLAttrName, -0.3333333, 100000000.0);
							break;
						
						case "ratioXE_XL": // ratioXE_XL
							dataRow[SegmentL0AttrName] = (System.Convert.ToDouble(dataRow[RatioXE_XLAttrName]) * 3.0 + 1) * System.Convert.ToDouble(dataRow[SegmentL1AttrName]);
							CalculateX04View(dataRow);
							CalculateValuesKL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, RatioXE_XLAttrName, -0.3333333, 100000000.0);
							break;

						// An edit of either part of kL rebuilds stored R0 and L0 from the view Z1
						// and the polar kL, then refreshes every view that depends on them.
						case "moduluskL": // moduluskL & argumentkL
							// needs recalculation of resistanceR0 & reactanceX0
							CalculateR0AndL04DatabaseFromKL(dataRow);
							CalculateR04View(dataRow);
							CalculateX04View(dataRow);
							CalculateRE_RL(dataRow);
							CalculateXE_XL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ModuluskLAttrName, 0.000001, 1000.0);
							break;
						
						case "argumentkL": // moduluskL & argumentkL
							// needs recalculation of resistanceR0 & reactanceX0
							CalculateR0AndL04DatabaseFromKL(dataRow);
							CalculateR04View(dataRow);
							CalculateX04View(dataRow);
							CalculateRE_RL(dataRow);
							CalculateXE_XL(dataRow);
							CalculateValuesZ0_Z1(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ArgumentkLAttrName, -180.0, 180.0);
							break;

						// Same as the kL cases, but Z0 is built from the polar Z0/Z1 ratio.
						case "modulusZ0_Z1": // modulusZ0_Z1 & argumentZ0_Z1
							// needs recalculation of resistanceR0 & reactanceX0
							CalculateR0AndL04DatabaseFromZ0_Z1(dataRow);
							CalculateR04View(dataRow);
							CalculateX04View(dataRow);
							CalculateRE_RL(dataRow);
							CalculateXE_XL(dataRow);
							CalculateValuesKL(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ModulusZ0_Z1AttrName, 0.000001, 1000.0);
							break;
						
						case "argumentZ0_Z1": // modulusZ0_Z1 & argumentZ0_Z1
							// needs recalculation of resistanceR0 & reactanceX0
							CalculateR0AndL04DatabaseFromZ0_Z1(dataRow);
							CalculateR04View(dataRow);
							CalculateX04View(dataRow);
							CalculateRE_RL(dataRow);
							CalculateXE_XL(dataRow);
							CalculateValuesKL(dataRow);
							ValidateHelper.CheckValueRange(dataRow, ArgumentZ0_Z1AttrName,  -180.0, 180.0);
							break;
						
						// Inverse of CalculateRM_RL: R0m = 3·(R1 / factor)·ratio.
						case "ratioRM_RL": // ratioRM_RL
							// needs recalculation of resistenceR0m
							double r1 = System.Convert.ToDouble(dataRow[SegmentR1AttrName]) / correctionFactor;
							
							dataRow[SegmentR0mAttrName] = (3 * r1 * System.Convert.ToDouble(dataRow[RatioRM_RLAttrName]));
							ValidateHelper.CheckValueRange(dataRow, RatioRM_RLAttrName, 0.0, 100000000.0);
							break;
						
						case "ratioXM_XL": // ratioXM_XL
							// needs recalculation of L0m
							double l1 = System.Convert.ToDouble(dataRow[SegmentL1AttrName]) / correctionFactor;
							
							dataRow[SegmentL0mAttrName] = (3 * l1 * System.Convert.ToDouble(dataRow[RatioXM_XLAttrName]));
							ValidateHelper.CheckValueRange(dataRow, RatioXM_XLAttrName, 0.0, 100000000.0);
							break;

						// A segment type other than 1 loses its modal transformation. Type 1
						// without one gets id 1.
						case "SegmentTypeId":	// Segement typ changed
							if ((int)dataRow[SegmentTypeIdAttrName] != 1)
							{
								dataRow[ModTransfIdAttrName] = DBNull.Value;
							}
							else
							{
								if (dataRow[ModTransfIdAttrName] == DBNull.Value)
								{
									dataRow[ModTransfIdAttrName] = 1;	// must be Fortescue
								}
							}
							break;

						// Stored length = view length / unit factor. The flag makes ValidateValues
						// sum the lengths again.
						case "SegmentLength4View":
							m_bRecalculateLineLength = true;	
							dataRow[SegmentLengthAttrName] = (System.Convert.ToDouble(dataRow[SegLengthAttrNameView]) / m_dLengthUnitFactor);
							ValidateHelper.CheckValueRange(dataRow, SegLengthAttrNameView, 0.001, 100000.0);
							break;

						// The view values stay as they are. Stored R1, L1 and C1 are recomputed
						// from them with the new factor, so the displayed numbers do not change
						// after switching the modal transformation.
						case "ModalTransformationId":
							dataRow[SegmentR1AttrName] = (System.Convert.ToDouble(dataRow[ResistanceR1AttrName]) * m_dLengthUnitFactor * correctionFactor);
							dataRow[SegmentL1AttrName] = (System.Convert.ToDouble(dataRow[ReactanceX1AttrName]) / 2.0 / Math.PI / nomFreq * m_dLengthUnitFactor * correctionFactor);
							CalculateC14Database(dataRow, correctionFactor);
							break;

						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// View C0 NaN: C0 is computed from the segment type and the C0Invalid flag is set. Type 1
		/// uses 1/(l·v²)·1000 with l = L0/1000, type 2 copies C1, type 3 uses 0.6·C1, and other
		/// types leave C0 as it is but still set the flag. An entered number is stored as view ×
		/// unit factor × 1e-6 and clears the flag.
		/// </summary>
		private void CalculateC04Database(DataRow p_valueRow)
		{
			InputMode mode = (InputMode)p_valueRow[SegmentInputModeAttrName];

			if (double.IsNaN(Convert.ToDouble(p_valueRow[CapacityC0AttrName])))
			{
				int segementType = (int)p_valueRow[SegmentTypeIdAttrName];

				double v, l;

				switch (segementType)
				{
					case 1:
						v = 220000000.0;
						l = Convert.ToDouble(p_valueRow[SegmentL0AttrName]) / 1000;
						p_valueRow[SegmentC0AttrName] = (1.0 / (l * v * v)) * 1000.0;
						break;
					case 2:
						p_valueRow[SegmentC0AttrName] = p_valueRow[SegmentC1AttrName];
						break;
					case 3:
						p_valueRow[SegmentC0AttrName] = (Convert.ToDouble(p_valueRow[SegmentC1AttrName]) * 0.6);
						break;
				}
				p_valueRow[SegmentInputModeAttrName] = (mode | InputMode.C0Invalid);
			}
			else
			{
				p_valueRow[SegmentC0AttrName] = ((Convert.ToDouble(p_valueRow[CapacityC0AttrName]) * m_dLengthUnitFactor) * 1.0e-6);
				p_valueRow[SegmentInputModeAttrName] = (mode & (~InputMode.C0Invalid));
			}
		}

		/// <summary>
		/// Same scheme for C1. A NaN view computes C1 from L1: the type-1 formula for segment type
		/// 1, otherwise (L1/1000)/2500·1000, and sets C1Invalid. An entered number is stored as
		/// view × unit factor / correction × 1e-6 and clears the flag.
		/// </summary>
		private void CalculateC14Database(DataRow p_valueRow, double p_dModTransfCorrectionFactor)
		{
			InputMode mode = (InputMode)p_valueRow[SegmentInputModeAttrName];

			if (double.IsNaN(Convert.ToDouble(p_valueRow[CapacityC1AttrName])))
			{
				double l = Convert.ToDouble(p_valueRow[SegmentL1AttrName]) / 1000;

				if ((int)p_valueRow[SegmentTypeIdAttrName] == 1)
				{
					double v = 295000000.0;
					p_valueRow[SegmentC1AttrName] = (1.0 / (l * v * v)) * 1000.0;
				}
				else
				{
					p_valueRow[SegmentC1AttrName] = ((l / 2500.0) * 1000.0);
				}
				p_valueRow[SegmentInputModeAttrName] = (mode | InputMode.C1Invalid);
			}
			else
			{
				p_valueRow[SegmentC1AttrName] = (((Convert.ToDouble(p_valueRow[CapacityC1AttrName]) * m_dLengthUnitFactor) / p_dModTransfCorrectionFactor) * 1.0e-6);
				p_valueRow[SegmentInputModeAttrName] = (mode & (~InputMode.C1Invalid));
			}
		}

		/// <summary>
		/// Builds kL from the modulus and argument columns and Z1 from the view R1 and X1, then
		/// sets Z0 = Z1·(3kL + 1). For example, kL = 1 at argument 0 with Z1 = 0.1 + 0.3j gives Z0
		/// = 0.4 + 1.2j. The real part is stored as R0 and the imaginary part as L0 via /(2πf),
		/// both multiplied by the unit factor.
		/// </summary>
		private void CalculateR0AndL04DatabaseFromKL(DataRow p_valueRow)
		{
			double	k = Convert.ToDouble(p_valueRow[ModuluskLAttrName]);
			double	l = Convert.ToDouble(p_valueRow[ArgumentkLAttrName]);
			Complex	kL = new Complex(1.0, 0);

			kL.SetPolar(k, l);

			Complex	z1 = new Complex(Convert.ToDouble(p_valueRow[ResistanceR1AttrName]), Convert.ToDouble(p_valueRow[ReactanceX1AttrName]));

			Complex	z0 = z1 * (3.0 * kL + 1.0);

			// Set the attributes
			p_valueRow[SegmentR0AttrName] = z0.Real * m_dLengthUnitFactor;
			p_valueRow[SegmentL0AttrName] = (z0.Imag / 2.0 / Math.PI / GetNomFreqFromNetwork() * m_dLengthUnitFactor);
		}

		/// <summary>
		/// Same conversion as CalculateR0AndL04DatabaseFromKL, with Z0 = Z1 multiplied by the polar
		/// Z0/Z1 ratio.
		/// </summary>
		private void CalculateR0AndL04DatabaseFromZ0_Z1(DataRow p_valueRow)
		{
			double	m = Convert.ToDouble(p_valueRow[ModulusZ0_Z1AttrName]);
			double	a = Convert.ToDouble(p_valueRow[ArgumentZ0_Z1AttrName]);
			Complex z0_z1 = new Complex(1, 0);

			z0_z1.SetPolar(m, a);

			Complex	z1 = new Complex(Convert.ToDouble(p_valueRow[ResistanceR1AttrName]), Convert.ToDouble(p_valueRow[ReactanceX1AttrName]));

			Complex	z0 = z1 * z0_z1;
			
			// Set the attributes
			p_valueRow[SegmentR0AttrName] = z0.Real * m_dLengthUnitFactor;
			p_valueRow[SegmentL0AttrName] = (z0.Imag / 2.0 / Math.PI / GetNomFreqFromNetwork() * m_dLengthUnitFactor);
		}

		/// <summary>
		/// Sums the view lengths of all non-deleted rows in the display unit, overwriting
		/// m_dLineLength, and clears the recalculation flag.
		/// </summary>
		private void CalculateLineLength(DataTable p_valueTable)
		{
			m_dLineLength = 0;

			foreach(DataRow aRow in p_valueTable.Rows)
			{
				if(aRow.RowState != DataRowState.Deleted)
				{
					m_dLineLength += Convert.ToDouble(aRow[SegLengthAttrNameView]);
				}
			}

			m_bRecalculateLineLength = false;
		}

		/// <summary>
		/// Also writes the sum into the lineLength attribute as text in the shared number format.
		/// </summary>
		private void CalculateAndUpdateLineLength(DataTable p_valueTable)
		{
			CalculateLineLength(p_valueTable);

			AttributeTable attrTable = new AttributeTable(Data);
			attrTable.SetValue(LineLengthAttributeText, ValueAttributeText, Convert.ToString(m_dLineLength, PSDGroupBase.m_scPSD_NFInfo));
		}

		/// <summary>
		/// Merges p_aValues into the value table keyed by availableValueId and ValueId. For an
		/// existing row, each slave column named in p_slaveNameTable that is true in the source is
		/// set to true. A new row is added with five leading fields and gets every slave column
		/// copied. A later source row with the same id merges into that new row.
		/// </summary>
		private void FillValueTable(DataTable p_valueTable, DataTable p_slaveNameTable, DataRow[] p_aValues)
		{
			Hashtable	aHT = new Hashtable(p_valueTable.Rows.Count + p_aValues.Length);

			foreach(DataRow aRow in p_valueTable.Rows)
			{
				aHT.Add(aRow["ValueId"], aRow);
			}

			foreach(DataRow aRow in p_aValues)
			{
				DataRow	aValueRow = null;

				if((aValueRow = (DataRow) aHT[aRow["availableValueId"]]) != null)
				{
					for(int i = 0; i < p_slaveNameTable.Rows.Count; i++)
					{
						DataRow		aSlaveNameRow = p_slaveNameTable.Rows[i];

						if((bool) aRow[(string) aSlaveNameRow["SlaveColName"]])
						{
							aValueRow[(string) aSlaveNameRow["SlaveColName"]] = true;
						}
					}
				}
				else
				{
					aValueRow = p_valueTable.Rows.Add(new object[]{m_Id, aRow["availableValueId"], aRow["technologicalValueName"],
																	  	 aRow["genericTypeId"], aRow["technologicalValuePath"]});
					
					for(int i = 0; i < p_slaveNameTable.Rows.Count; i++)
					{
						DataRow	aSlaveNameRow = p_slaveNameTable.Rows[i];

						aValueRow[(string) aSlaveNameRow["SlaveColName"]] = aRow[(string) aSlaveNameRow["SlaveColName"]];
					}

					aHT.Add(aRow["availableValueId"], aValueRow);

				}
			}
		}

		/// <summary>
		/// Make unique the value column names 
		/// </summary>
		/// <returns>unique value column name</returns>
		private string GetUniqueSegmentName(DataTable p_valueTable, string p_currentName)
		{
			// Collects the names of all non-deleted rows, including the row being named. The
			// unique-name helper creates names up to 32 characters long.
			Hashtable	currentNames = new Hashtable();

			foreach(DataRow aRow in p_valueTable.Rows)
			{
				if(aRow.RowState != DataRowState.Deleted)
				{
					currentNames.Add(aRow, aRow["SegmentName"].ToString());
				}
			}

			string uniqueName;

			uniqueName = ValidateHelper.CreateUniqueStringValue(p_currentName, currentNames, 32, false);

			return uniqueName;
		}
		
		/// <summary>
		/// This method renumbers the row identifiers according to the current order
		/// of the value table rows.
		/// </summary>
		/// <param name="p_segmentTable">Value table containing the rows which have to been renumbered.</param>
		private void RenumberSegmentRows(DataTable p_segmentTable)
		{
			if(p_segmentTable.Rows.Count > 0)
			{
				// CurrentRows leaves out deleted rows, so only live rows are renumbered.
				DataRow [] selectedSegments = p_segmentTable.Select("", "", DataViewRowState.CurrentRows);

				RenumberSegmentRows(selectedSegments);
			}
		}

		/// <summary>
		/// This method renumbers the row identifiers according to the current order
		/// the given array elements (value table rows).
		/// </summary>
		/// <param name="p_segmentRows">Array of data rows which have to been renumbered.</param>
		private void RenumberSegmentRows(DataRow[] p_segmentRows)
		{
			if(!(p_segmentRows.Length > 0))
			{
				return;
			}

			// Sort Rows according to the actual segment number
			SortedList sortedRows = new SortedList(p_segmentRows.Length);

			foreach(DataRow aRow in p_segmentRows)
			{
				if(aRow.RowState != DataRowState.Deleted)
				{
					int segNumber = Convert.ToInt32(aRow["SegmentNumber"]);

					// Equal numbers are separated by adding 500 until the key is free. For
					// example, numbers 1, 2, 2 and 3 become keys 1, 2, 502 and 3, so the second
					// row numbered 2 sorts last and ends up as 4.
					while(sortedRows.ContainsKey(segNumber))
					{
						segNumber += 500;
					}

					sortedRows.Add(segNumber, aRow);
				}
			}

			// Renumber the rows according the actual segment order
			for(int i = 0; i < sortedRows.Count; i++)
			{
				DataRow aRow = (DataRow) sortedRows.GetByIndex(i);

				aRow["SegmentNumber"] = (i + 1).ToString();
				aRow["ValueId"] = (i + 1).ToString();
			}
		}

		/// <summary>
		/// Swaps SegmentNumber and ValueId between the rows numbered p_row1 and p_row2. If either
		/// number is missing, for example when moving row 1 up looks for row 0, nothing changes. j
		/// counts the hits so that the scan stops after both rows are found.
		/// </summary>
		private void Exchange2Rows(DataTable p_segmentTable, int p_row1, int p_row2)
		{
			DataRow		row1 = null;
			DataRow		row2 = null;
			int			j = 0;

			foreach(DataRow aRow in p_segmentTable.Rows)
			{
				if(aRow.RowState != DataRowState.Deleted)
				{
					if(System.Convert.ToInt32(aRow["SegmentNumber"]) == p_row1)
					{
						row1 = aRow;
						j++;
					}

					if(System.Convert.ToInt32(aRow["SegmentNumber"]) == p_row2)
					{
						row2 = aRow;
						j++;
					}
					if(j > 1)
					{
						break;
					}
				}
			}

			if(row1 != null && row2 != null)
			{
				row1["SegmentNumber"] = p_row2.ToString();
				row1["ValueId"]       = p_row2.ToString();
				row2["SegmentNumber"] = p_row1.ToString();
				row2["ValueId"]       = p_row1.ToString();
			}
		}

		private void DoSaveAttributesAndValues()
		{
			double	correctionFactor = 1.0;

			foreach(DataRow	aSegmentRow in Values.Rows)
			{
				correctionFactor = 1.0;

				if(aSegmentRow.RowState != DataRowState.Deleted)
				{
					// An empty id becomes 1 before the int cast below, so segments without a modal
					// transformation are stored with id 1.
					if(aSegmentRow[ModTransfIdAttrName] == DBNull.Value)
					{
						aSegmentRow[ModTransfIdAttrName] = 1;
					}
					if((int)aSegmentRow[ModTransfIdAttrName] != 1)
					{
						// A modal transformation other than 1 stores R2 = R1·1.07, L2 = L1·1.07
						// and C2 = C1/1.07. For example, R1 = 0.1 gives R2 = 0.107.
						correctionFactor = 1.07;
					}

					aSegmentRow[SegmentR2AttrName] = (System.Convert.ToDouble(aSegmentRow[SegmentR1AttrName]) * correctionFactor);
					aSegmentRow[SegmentL2AttrName] = (System.Convert.ToDouble(aSegmentRow[SegmentL1AttrName]) * correctionFactor);
					aSegmentRow[SegmentC2AttrName] = (System.Convert.ToDouble(aSegmentRow[SegmentC1AttrName]) / correctionFactor);
				}
			}

			this.DoStore(true);

			#region Check correctness of the segment attributes. (ModalTransformationId,  segmentTypeId)

			// After storing, rows whose segment type is not 1 get DBNull again in memory, so the
			// value written just before DoStore applies only to the stored data.
			foreach(DataRow	aSegmentRow in Values.Rows)
			{
				if(aSegmentRow.RowState != DataRowState.Deleted)
				{
					if((int)aSegmentRow[SegmentTypeIdAttrName] != 1)
					{
						aSegmentRow[ModTransfIdAttrName] = DBNull.Value;
					}
				}
			}

			#endregion
		}
		#endregion
		#endregion
		#region ----- Assignment -----

		#region private methods

		/// <summary>
		/// A rename of the feeder or of either ancestor refreshes the displayed name in the field
		/// of the current layout. A delete blanks both left fields, resets leftFeederId to "0" and
		/// unsubscribes.
		/// </summary>
		private void assignedObjectLeftChanged_Notification(object sender, NotificationEventArgs e)
		{
			if (e.Type == NotificationType.ModifyName)
			{
				AttributeTable attrTable = new AttributeTable(Data);
				
				if (m_LeftFeederObject != null)
				{
					if ("Yes".Equals(attrTable.GetValue("doubleLine", ValueAttributeText).ToString()))
					{
						attrTable.SetValue("feeder1", ValueAttributeText, GetHierarchicalName(m_LeftFeederObject));  
					}
					else
					{
						attrTable.SetValue("leftFeeder", ValueAttributeText, GetHierarchicalName(m_LeftFeederObject));
					}
					Notify(NotificationType.ModifyAttributes);
				}
			}

			if (e.Type == NotificationType.Delete)
			{
				AttributeTable attrTable = new AttributeTable(Data);
				attrTable.SetValue("leftFeeder", ValueAttributeText, " ");
				attrTable.SetValue("feeder1", ValueAttributeText, " ");
				attrTable.SetValue("leftFeederId", ValueAttributeText, "0");
				Notify(NotificationType.ModifyAttributes);

				RemoveNotificationHandlerFromAssignedFeeder(m_LeftFeederObject, m_NotificationAssignedObjLeftChanged);
			}
		}

		/// <summary>
		/// Right-side counterpart of assignedObjectLeftChanged_Notification, using rightFeeder,
		/// feeder2 and rightFeederId.
		/// </summary>
		private void assignedObjectRightChanged_Notification(object sender, NotificationEventArgs e)
		{
			if (e.Type == NotificationType.ModifyName)
			{
				AttributeTable attrTable = new AttributeTable(Data);
				
				if (m_RightFeederObject != null)
				{
					if ("Yes".Equals(attrTable.GetValue("doubleLine", ValueAttributeText).ToString()))
					{
						attrTable.SetValue("feeder2", ValueAttributeText, GetHierarchicalName(m_RightFeederObject));  
					}
					else
					{
						attrTable.SetValue("rightFeeder", ValueAttributeText, GetHierarchicalName(m_RightFeederObject));
					}
					
					Notify(NotificationType.ModifyAttributes);
				}
			}

			if (e.Type == NotificationType.Delete)
			{
				AttributeTable attrTable = new AttributeTable(Data);
				attrTable.SetValue("rightFeeder", ValueAttributeText, " ");
				attrTable.SetValue("feeder2", ValueAttributeText, " ");
				attrTable.SetValue("rightFeederId", ValueAttributeText, "0");
				Notify(NotificationType.ModifyAttributes);
				RemoveNotificationHandlerFromAssignedFeeder(m_RightFeederObject, m_NotificationAssignedObjRightChanged);
			}
		}

		#endregion

		/// <summary>
		/// Feeders resolved by UpdateAssignments. Their lineId holds this line's Id while they are
		/// assigned, and they are null when no feeder was found.
		/// </summary>
		protected IObjectBase		m_LeftFeederObject = null;
		protected IObjectBase		m_RightFeederObject = null;

		/// <summary>
		/// Created by InitNotificationHandlers and passed both when subscribing to and when
		/// unsubscribing from the feeder notifications.
		/// </summary>
		private NotificationHandler m_NotificationAssignedObjLeftChanged;
		private NotificationHandler m_NotificationAssignedObjRightChanged;

		#endregion

		#region ----- Variables -----

		public bool	g_bFirstSectionUsedByImport = false;
		/// <summary>
		/// Total of the view segment lengths in the display unit, kept by CalculateLineLength.
		/// </summary>
		protected double				m_dLineLength = 0;
		/// <summary>
		/// Stays 1.0 unless the constructors find the miles length unit.
		/// </summary>
		protected double				m_dLengthUnitFactor = 1.0;

		private bool					m_IsNew = true;
		/// <summary>
		/// Set by the Data setter when doubleLine changes and consumed by SaveAttributesToDatabase.
		/// </summary>
		private bool					m_ChangeTableLayout = false;
		/// <summary>
		/// Set by ValidateValues and by length edits, and cleared by CalculateLineLength.
		/// </summary>
		private bool					m_bRecalculateLineLength = false;
		#endregion

	}
}
