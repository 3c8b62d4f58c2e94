/*
 * Bridges the native OsDat database calls to the DataTable-based item model. Negative status codes
 * become localized messages through OsDatException.GetText. GetText looks each code up through a
 * lazily created ResourceManager singleton bound to DataBase.xml. Substation converts between the
 * OsDat substation structure and an attribute DataTable for load, store, delete and directory
 * listing, and throws whenever a native call returns a non-zero status. Transaction keeps static
 * depth counters so that nested StartRead/EndRead and StartWrite/EndWrite pairs begin and save the
 * native transaction once each, and every Start must be matched by an End.
 */
using System;
using System.Collections;
using System.Data;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	#region Global
	/// <summary>
	/// helps to get correct error text for the PSD_DB exception
	/// </summary>
	public class OsDatException : Exception
	{
		//*************************************************************************
		//		Constants
		//*************************************************************************
		public const int OS_ERROR_QB						 = -1;
		/// <summary>
		/// The codes run from -1 to -11 without gaps. GetText maps each one to its own resource key
		/// and reports any other negative value as an unknown fault.
		/// </summary>
		public const int OS_ERROR_WRONG_KEY				 = -2;
		public const int OS_ERROR_NOT_PRIMKEY				 = -3;
		public const int OS_ERROR_KEY_NOTFOUND			 = -4;
		public const int OS_ERROR_VERSION					 = -5;
		public const int OS_ERROR_WRONG_ARGS				 = -6;
		public const int OS_ERROR_NOMEMORY				 = -7;
		public const int OS_ERROR_COMPRESSION			 = -8;
		public const int OS_ERROR_PACK_TABLES			 = -9;		
		public const int OS_ERROR_DATABASEBLOCKED		 = -10;
		public const int OS_ERROR_WRONGINSTALLATION		 = -11;

		//*************************************************************************
		//		Member Variables
		//*************************************************************************
		private short m_ErrorCode = OS_ERROR_QB;

		//*************************************************************************
		//		Public Operations
		//*************************************************************************
		public OsDatException( short ErrorCode)
		{
			// Only the code is kept, and the base Exception gets no message. The text is resolved
			// later through Message, so a code of zero or above yields an empty message.
			m_ErrorCode		= ErrorCode;
		}

		//***************************************************************************
		//	return text for error code
		//***************************************************************************
		public static string GetText( short errorCode)
		{
            string text = "";

            // Zero and positive values count as success and return an empty string before the
            // resource manager is ever created.
            if (errorCode >= 0)
            {
                return text;
            }

            // Fully qualified so that the local singleton is used; the first call here constructs
            // it with DataBase.xml.
            ResourceManager resManager = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.ResourceManager.Singleton;

			switch (errorCode)
			{
				case OS_ERROR_QB			:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_QB");
					break;
				case OS_ERROR_WRONG_KEY		:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_WRONG_KEY");
					break;
				case OS_ERROR_NOT_PRIMKEY	:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_NOT_PRIMKEY");
					break;
				case OS_ERROR_KEY_NOTFOUND	:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_KEY_NOTFOUND");
					break;
				case OS_ERROR_VERSION	:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_VERSION");
					break;
                case OS_ERROR_WRONG_ARGS:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_WRONG_ARGS");
                    break;
                case OS_ERROR_NOMEMORY:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_NOMEMORY");
                    break;
                case OS_ERROR_COMPRESSION:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_COMPRESSION");
                    break;
                case OS_ERROR_PACK_TABLES:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_PACK_TABLES");
                    break;
                case OS_ERROR_DATABASEBLOCKED:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_DATABASEBLOCKED");
                    break;
                case OS_ERROR_WRONGINSTALLATION:
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_WRONGINSTALLATION");
					break;
				// Any negative code outside -1..-11 keeps its raw number in the text: for -12, the
				// unknown-fault text is followed by " (-12 )".
				default :
                    text = resManager.GetText("##/Resources/TXT_DbError/OS_ERROR_UNKNOWNFAULT");
                    text += " (";
                    text += Convert.ToString(errorCode);
                    text += " )";
                    break;
			}
            return text;
		}

		/// <summary>
		/// The text is resolved each time Message is read, from the stored code, rather than being
		/// fixed in the base constructor.
		/// </summary>
		override public string Message
		{
			get 
			{
				return GetText(m_ErrorCode);
			}
		}
	}
    #endregion

    /// <summary>
    /// Fixes the shared resource manager's source to DataBase.xml. The private constructor forces
    /// all access through Singleton.
    /// </summary>
    public class ResourceManager : Siemens.EVDAVIO.Sicam.PSD.Common.ResourceManager            
    {
        #region Private Implementation

        private ResourceManager()
            : base("DataBase.xml")
        {
        }

        /// <summary>
        /// Stays null until Singleton is first read; from then on the same instance is returned.
        /// </summary>
        static private ResourceManager m_Singleton = null;

        #endregion

        #region Public Implementation

        /// <summary>
        /// Returns the singleton of the ResourceManager
        /// </summary>
        static public ResourceManager Singleton
        {
            get
            {
                if (m_Singleton == null)
                {
                    m_Singleton = new ResourceManager();
                }

                return m_Singleton;
            }
        }

        #endregion
    }

    /// <summary>
    /// Adapter between the OsDat substation structure and a generic attribute DataTable. Each
    /// operation makes one native call and turns a non-zero status into a plain Exception that does
    /// not carry the status value.
    /// </summary>
    public class Substation : DatabaseObjectBase
    {

        #region IDatabaseObject Members

        /// <summary>
        /// Loads a substation.
        /// </summary>
        /// <param name="id">The id of the substation.</param>
        /// <returns>A DataTable containing the substations attributes.</returns>
        public override DataTable Load(long id)
        {
            OsDat.StructOS_SUBSTATION STRUCT_OS_SUBSTATION = new OsDat.StructOS_SUBSTATION();

            // The long id is narrowed to int to match the structure field.
            STRUCT_OS_SUBSTATION.substation_id = (int)id;

            // Passed by ref so that the native call can fill the structure. Structure2Table then
            // reads the name from it.
            short rval = OsDat.loadSubstation(ref STRUCT_OS_SUBSTATION);

            if (rval != (short)0)
            {
                throw new System.Exception("Error on loading a substation!");
            }

            return Structure2Table(STRUCT_OS_SUBSTATION);
        }


        /// <summary>
        /// Stores a substation.
        /// </summary>
        /// <param name="id">The id of the substation.</param>
        /// <param name="table">A DataTable containing the substations attributes.</param>
        public override void Store(ref long id, DataTable table)
        {
            // Table2Structure takes the name from the table and the id from the argument, mapping
            // a negative id to 0.
            OsDat.StructOS_SUBSTATION STRUCT_OS_SUBSTATION = Table2Structure(id, table);

            short rval = OsDat.storeSubstation(ref STRUCT_OS_SUBSTATION);

            if (rval != (short)0)
            {
                throw new System.Exception("Error on storing a substation!");
            }

            // The caller gets back the id the structure holds after the native store, which can
            // differ from the id passed in, e.g. when -1 was sent as 0.
            id = STRUCT_OS_SUBSTATION.substation_id;
        }

        /// <summary>
        /// Deletes a substation.
        /// </summary>
        /// <param name="id">The id of the substation.</param>
        public override void Delete(long id)
        {
            // Delete needs only the id; no table conversion takes place.
            short rval = OsDat.deleteSubstation((int)id);

            if (rval != (short)0)
            {
                throw new System.Exception("Error on deleting a substation!");
            }
        }

        /// <summary>
        /// Loads the substation directory.
        /// </summary>
        /// <param name="parentType">Parenttype.</param>
        /// <param name="parentId">Parent id.</param>
        /// <returns>An ArrayList containing DataTables. One Datatable for every substation.</returns>
        override public ArrayList LoadDirectory(Siemens.EVDAVIO.Sicam.PSD.Common.ObjectType parentType, long parentId)
        {
            OsDat.StructOS_DIRECTORY STRUCT_OS_DIRECTORY = new OsDat.StructOS_DIRECTORY();

            // The filter embedded in the directory structure must be set from the parent type and
            // id before the native listing call reads it.
            SetFilter(ref STRUCT_OS_DIRECTORY.filter, parentType, parentId);

            short rval = OsDat.loadSubstationDir(ref STRUCT_OS_DIRECTORY);

            if (rval != (short)0)
            {
                throw new System.Exception("Error on loading a substation directory!");
            }

            ArrayList result = new ArrayList();

            // One structure is reused for every element. This works because Structure2Table copies
            // the values it needs into a new DataTable on each pass.
            OsDat.StructOS_SUBSTATION STRUCT_OS_SUBSTATION = new OsDat.StructOS_SUBSTATION();

            // Elements are fetched by index from 0 to nCountElements-1. A count of zero returns an
            // empty list, and a single failed getAt aborts the whole listing.
            for (short i = 0; i < STRUCT_OS_DIRECTORY.nCountElements; i++)
            {
                if (!OsDat.getAt(ref STRUCT_OS_DIRECTORY, i, ref STRUCT_OS_SUBSTATION))
                {
                    throw new System.Exception("Error on loading a substation directory element!");
                }

                DataTable dataTable = Structure2Table(STRUCT_OS_SUBSTATION);

                result.Add(dataTable);
            }

            return result;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Creates a DataTable from a substation-structure.
        /// </summary>
        /// <param name="osSubstation">The structure to convert to a DataTable.</param>
        /// <returns>The DataTable with the substation-attributes.</returns>
        private DataTable Structure2Table(
            OsDat.StructOS_SUBSTATION osSubstation)
        {
            try
            {
                // Starts from a fresh attribute table filled with default station rows. Only the
                // name and id are overwritten below; every other attribute keeps its default.
                DataTable dataTable = Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateAttributeTable();

                Siemens.EVDAVIO.Sicam.PSD.DataBase.Items.CreateDefaultStation(dataTable);

                Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable attributeTable =
                    new Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable(dataTable);

                attributeTable.SetValue("folderName", "attributeValue", osSubstation.substation_name);
                // The numeric id is stored as text, e.g. 42 becomes "42".
                attributeTable.SetValue("folderNameId", "attributeValue", osSubstation.substation_id.ToString());

                return dataTable;
            }
            catch (Exception exception)
            {
                // Any conversion failure is rethrown with the original message appended, but the
                // original exception is not attached as an inner exception.
                throw new Exception("Error on converting a substation structure! " + exception.Message);
            }
        }

        /// <summary>
        /// Creates a substation structure from a DataTable.
        /// </summary>
        /// <param name="id">The id of the substation.</param>
        /// <param name="dataTable">The DataTable to convert to a structure.</param>
        /// <returns>a substation structure.</returns>
        private OsDat.StructOS_SUBSTATION Table2Structure(long id, DataTable dataTable)
        {
            try
            {
                Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable attributeTable =
                    new Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable(dataTable);

                OsDat.StructOS_SUBSTATION substation = new OsDat.StructOS_SUBSTATION();

                // Only folderName is read from the table. The id comes from the argument, not from
                // the folderNameId attribute.
                substation.substation_name = Convert.ToString(attributeTable.GetValue("folderName", "attributeValue"));
                substation.substation_id = (int)id;

				// A negative id such as -1 becomes 0 before the structure reaches the native store
				// call.
				if (substation.substation_id < 0) substation.substation_id = (int)0;

                return substation;
            }
            catch (Exception exception)
            {
                throw new Exception("Error on converting a substation table! " + exception.Message);
            }
        }

        #endregion
    }

    //*************************************************************************
    // handles the sequence of transactions and it is responsibel for starting 
    // and ending the database transactions. 
    //*************************************************************************
    public class Transaction
    {
        /// <summary>
        /// Depth of nested read transactions. The native transaction begins when the depth goes
        /// from 0 to 1 and is saved when it returns from 1 to 0.
        /// </summary>
        static private int m_ReadTransactionCount = 0;
        /// <summary>
        /// Counted separately from reads, so read and write nesting do not affect each other.
        /// </summary>
        static private int m_WriteTransactionCount = 0;

        public static void StartRead()
        {
            if (m_ReadTransactionCount == 0)
            {
                // Reads use read mode combined with SYNC_WRITE.
                short rval = OsDat.beginTransaction((short)OsDat.RW_MODE.OS_READ, (short)OsDat.MODE_REPEAT_READ.SYNC_WRITE);

                if (rval != (short)0)
                {
                    throw new Siemens.EVDAVIO.Sicam.PSD.DataBase.DataBaseException("Error in beginTransaction(read)!", 0);
                }
            }
            // Incremented only after a successful begin, so a failed begin leaves the depth at 0
            // and the next StartRead tries again.
            m_ReadTransactionCount++;
        }

        public static void EndRead()
        {
            // Decremented before the check. With a depth of 2, the first EndRead only drops it to
            // 1 and the second triggers save_db, so each EndRead must pair with an earlier
            // StartRead.
            m_ReadTransactionCount--;

            if (m_ReadTransactionCount == 0)
            {
                // If save_db fails, the depth is already 0, so the next StartRead begins a new
                // native transaction.
                short rval = OsDat.save_db((short)OsDat.RW_MODE.OS_READ);

                if (rval != (short)0)
                {
                    throw new Siemens.EVDAVIO.Sicam.PSD.DataBase.DataBaseException("Error in save_db(read)!", 0);
                }
            }
        }

        public static void StartWrite()
        {
            if (m_WriteTransactionCount == 0)
            {
                // Writes use write mode combined with ASYNC_WRITE.
                short rval = OsDat.beginTransaction((short)OsDat.RW_MODE.OS_WRITE, (short)OsDat.MODE_REPEAT_READ.ASYNC_WRITE);

                if (rval != (short)0)
                {
                    throw new Siemens.EVDAVIO.Sicam.PSD.DataBase.DataBaseException("Error in beginTransaction(write)!", 0);
                }
            }
            // As with reads, the depth rises only after a successful begin.
            m_WriteTransactionCount++;
        }

        public static void EndWrite()
        {
            m_WriteTransactionCount--;
            // Only the outermost EndWrite, the one that brings the depth back to 0, reaches
            // save_db.
            if (m_WriteTransactionCount == 0)
            {
                // A non-zero status here raises a DataBaseException with database error code 0,
                // after the depth has already reached 0.
                short rval = OsDat.save_db((short)OsDat.RW_MODE.OS_READ);

                if (rval != (short)0)
                {
                    throw new Siemens.EVDAVIO.Sicam.PSD.DataBase.DataBaseException("Error in save_db(write)!", 0);
                }
            }
        }
    }

}
