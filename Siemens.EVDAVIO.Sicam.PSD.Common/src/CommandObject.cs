/*
 * Carries one request and its outcome. The constructor fixes the type and sets Status to
 * InProcess, and callers fill Context, Data, Result and Exception as untyped slots. ToString puts
 * all of them on one log line. To do that it casts Data or Result to the shape each type carries:
 * ArrayList results for GetAllApplicationObjects and GetAllApplicationAssemblies (Assembly items
 * for the latter), AttributeTable data for the two attribute-validation types, ObjectDataContainer
 * data for the two value-validation types, and int[] data for MoveAndSaveValues. Any other object
 * in those slots makes ToString throw InvalidCastException.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Text;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public sealed class CommandObject
	{
    /// <summary>
    /// Values are explicit and out of declaration order (ValidateValues = 29 sits after 5), so
    /// members can be reordered without changing them. Each value from 0 through 42 is used once,
    /// so a new member takes 43.
    /// </summary>
    public enum CommandType
    {
      GetObject = 0,
      GetAllApplicationObjects = 1,
      CreateObject = 2,
      ValidateAttributes = 3,
      ValidateAndSaveAttributes = 4,
      ValidateAndSaveValues = 5,
      ValidateValues = 29,
      DeleteObject = 6,
      GetAllApplicationAssemblies = 7,
      CopyObject = 8,
      MoveObject = 9,
			MoveAndSaveValues = 20,
      Export = 10,
      Import = 11,
      Update = 12,
			NewDatabase = 13,
			SaveDatabase = 14,
			CancelCreate = 15,
      ShutDown = 16,
			OpenTool = 21,
			ExecuteDataBaseJobs = 22,
			MappingExport = 23,
			MappingImport = 24,
			MarkProjectAsDemo = 26,
			GetImportFormatInfo = 17,
			GetImportFileInfo = 18,
			GetMappingImportFileInfo = 25,
			GetExportFormatInfo = 19,
			ExistsDataBaseJobs = 27,
			RestartRuntime = 28,
      CheckDatabaseType = 30,
      RearrangeDataBase = 31,
      /// <summary>
      /// Named by the presentation layer with no business command: it handles them itself or
      /// passes them down, where no layer executes them.
      /// </summary>
      RelateObject = 32,
      UnRelateObject = 33,
      CloseSession = 34,
      RestartSession = 35,
      UndelinkProject = 36,
      IsReleased = 37,
      PrepareRenameObject = 38,
      DownLoad = 39,
      CheckTargetSystemStatus = 40,
      IsRelevantForDownload = 41,
      ChangeCurrentLayout = 42
     }

    /// <summary>
    /// Ok and Error aren't set here; whoever handles the command sets them through Status.
    /// </summary>
    public enum CommandStatus
    {
      InProcess,
      Ok,
      Error
    }

    public object Context
    {
      get { return m_Context; }
      set { m_Context = value; }
    }

    public object Data
    {
      get { return m_Data; }
      set { m_Data = value; }
    }

    public object Result
    {
      get { return m_Result; }
      set { m_Result = value; }
    }

    public Exception Exception
    {
      get { return m_Exception; }
      set { m_Exception = value; }
    }

    /// <summary>
    /// Has no setter, so only the constructor writes m_Type and a command keeps its kind.
    /// </summary>
    public CommandType Type
    {
      get { return m_Type; }
    }

    public CommandStatus Status
    {
      get { return m_Status; }
      set { m_Status = value; }
    }

    public CommandObject (CommandType commandType)
    {
      m_Type = commandType;
      m_Status = CommandStatus.InProcess;
    }

    public override string ToString()
    {
      // Each part falls back to the literal "null", so the line names all six fields even when
      // slots are empty.
      string strContext = "null";
      string strData = "null";
      string strResult = "null";
      string strUserMessage = "null";

      if (Exception != null)
        strUserMessage = Exception.Message;

      switch (m_Type)
      {
        case CommandType.GetAllApplicationObjects:
          if (m_Context != null)
            strContext = m_Context.ToString();
          if (m_Data != null)
            strData = m_Data.ToString();
          if (m_Result != null)
          {
            // Entries follow each other with no separator. Two items "a" and "b" give
            // "Arraylist:\n0:\t'a'1:\t'b'", and a null element throws NullReferenceException.
            StringBuilder sb = new StringBuilder("Arraylist:\n");
            for (int i = 0; i < ((ArrayList)m_Result).Count; i++)
            {
              object obj = ((ArrayList)m_Result)[i];
              sb.AppendFormat("{0}:\t'{1}'", i.ToString(), obj.ToString());
            }
            strResult = sb.ToString();
          }
          break;
        case CommandType.ValidateAttributes:
        case CommandType.ValidateAndSaveAttributes:
          if (m_Context != null)
            strContext = m_Context.ToString();
          // HasErrors is true when any row of the table carries an error.
          if (m_Data != null)
            strData = "AttributeTable:" + ((AttributeTable) m_Data).DataTable.TableName + 
              " HasErrors=" + ((AttributeTable) m_Data).DataTable.HasErrors;
          if (m_Result != null)
            strResult = m_Result.ToString();
          break;
        case CommandType.ValidateAndSaveValues:
        case CommandType.ValidateValues:
          if (m_Context != null)
            strContext = m_Context.ToString();
          // Only the first table's name appears; no values are printed.
          if (m_Data != null)
            strData = "ValueTable:" +
              ((ObjectDataContainer) m_Data).Tables [0].TableName;
          if (m_Result != null)
            strResult = m_Result.ToString();
          break;
        case CommandType.GetAllApplicationAssemblies:
          if (m_Context != null)
            strContext = m_Context.ToString();
          if (m_Data != null)
            strData = m_Data.ToString();
          if (m_Result != null)
          {
            StringBuilder sb = new StringBuilder("Arraylist:");
            for (int i = 0; i < ((ArrayList)m_Result).Count; i++)
            {
              object obj = ((ArrayList)m_Result)[i];
              // Each assembly goes on its own line as index and full name, e.g. "\n0:'<full
              // name>'".
              sb.AppendFormat("\n{0}:'{1}'", i.ToString(), ((Assembly)obj).FullName);
            }
            strResult = sb.ToString();
          }
          break;
				case CommandType.MoveAndSaveValues:
					if (m_Context != null)
						strContext = m_Context.ToString();
					if (m_Data != null)
					{
						StringBuilder sb = new StringBuilder("Array:\n");
						// Data holds IDs as int[]; each prints as index and ID, with no separator
						// between entries.
						for (int i = 0; i < ((int[])m_Data).Length; i++)
						{
							sb.AppendFormat("{0}:\tID='{1}'", i.ToString(), ((int[])m_Data)[i].ToString());
						}
						strData = sb.ToString();
					}
					if (m_Result != null)
						strResult = m_Result.ToString();
					break;
				// Every other type prints each slot through its own ToString.
				default:
          if (m_Context != null)
            strContext = m_Context.ToString();
          if (m_Data != null)
            strData = m_Data.ToString();
          if (m_Result != null)
            strResult = m_Result.ToString();
          break;
      }
      // Enum values print by member name, e.g. "Type:GetObject Status:InProcess".
      return "CommandObject Type:" + m_Type + " Status:" + m_Status + " Context:" + strContext + " Data:" + strData +
        " Result:" + strResult + " UserMessage:" + strUserMessage;
    }

		private object m_Context;
		private object m_Data;
    private object m_Result;
		private CommandType m_Type;
    private CommandStatus m_Status;
    private Exception m_Exception;
	}
}
