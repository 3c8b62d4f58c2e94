namespace Siemens.Energy.Oscop.Tefl.Agent
{
	#region Trace and status constants

	// The names the files use for a trace's class (TraceClasses bits: Error 1, Std 2, Info 4,
	// Debug 8) and level (1 always traced, higher numbers up to the registry's LoggingLevel), and
	// for the class of a status line.

	public sealed class TraceLevelTp
	{
		public const int TL_ERROR = (int)TraceClasses.Error;
		public const int TL_INFO = (int)TraceClasses.Info;
		public const int TL_EXTENDEDINFO = (int)TraceClasses.Debug;
	}

	public sealed class TraceGroupTp
	{
		public const int TG_ERROR = 1;
		public const int TG_DEFAULT = 2;
	}

	public sealed class CConstantValue
	{
		public const int TEFLTRACE_CRITICAL = (int)TraceClasses.Error;
		public const int TEFLTRACE_INFO = (int)TraceClasses.Info;
		public const int TEFLDEST_TO_TRACE_FILE = 1;
		public const int RESULT_CODE_CRITICAL_ERROR = (int)TraceClasses.Error;
	}

	public sealed class ResultStatusFlags
	{
		public const int Error = (int)TraceClasses.Error;
		public const int Information = (int)TraceClasses.Info;
		public const int StepSucceeded = (int)TraceClasses.Std;
	}

	public sealed class ResultStatus
	{
		public const int OK = (int)TraceClasses.Std;
		public const int Error = (int)TraceClasses.Error;
	}

	public sealed class TeflAgentTrcLevel
	{
		public const int EXCEPTION = (int)TraceClasses.Error;
		public const int INFO = (int)TraceClasses.Info;
	}

	public sealed class TeflAgentTrcSide
	{
		public const int CLIENT_SIDE = 1;
	}

	public enum TraceingMessageType
	{
		Error = TraceClasses.Error,
		Info = TraceClasses.Info,
		Message = TraceClasses.Std
	}

	public enum TraceingMessageAttribute
	{
		All = 1,
		Verbose = 3
	}

	/// <summary>
	/// Compression of a channel recording's values (comp_mode).
	/// </summary>
	public enum COMPRESSION_MODE
	{
		NONE = 0
	}

	#endregion
}
