/*
 * Collects what is reported about an exception: facts about the process, read from the entry
 * assembly, the application domain, the Windows Forms application and the environment each time a
 * property is read, plus the managed id of the thread that was passed in. Each Get method builds a
 * new stack trace from the exception it is given and reads frame 0. It returns an empty string or
 * 0 when the exception, the frame or that detail is missing.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// What the exception visualizer shows and logs about an exception: the application, the
	/// thread and the frame the exception was thrown in.
	/// </summary>
	public class ExceptionInfo
	{
		private readonly Exception m_Exception;
		private readonly Thread m_Thread;

		public ExceptionInfo (Exception exception, Thread thread)
		{
			m_Exception = exception;
			m_Thread = thread;
		}

		public Exception Exception { get { return m_Exception; } }
		/// <summary>
		/// Empty when there is no entry assembly, as when the code was started from unmanaged code.
		/// </summary>
		public string AssemblyName { get { return Assembly.GetEntryAssembly () == null ? "" : Assembly.GetEntryAssembly ().FullName; } }
		public string AppDomainName { get { return AppDomain.CurrentDomain.FriendlyName; } }
		public string ExecutablePath { get { return Application.ExecutablePath; } }
		public string ProductVersion { get { return Application.ProductVersion; } }
		public string ProductName { get { return Application.ProductName; } }
		public string ThreadUser { get { return Environment.UserDomainName + "\\" + Environment.UserName; } }
		public Version FrameworkVersion { get { return Environment.Version; } }
		public OperatingSystem OperatingSystem { get { return Environment.OSVersion; } }
		/// <summary>
		/// Reads the thread given to the constructor, which need not be the calling thread; a null
		/// thread throws here.
		/// </summary>
		public int ThreadId { get { return m_Thread.ManagedThreadId; } }
		public long WorkingSet { get { return Environment.WorkingSet; } }

		public string GetStackTrace (Exception exception)
		{
			// An exception that was never thrown has a null StackTrace, so it gives "".
			return exception == null || exception.StackTrace == null ? "" : exception.StackTrace;
		}

		/// <summary>
		/// The frame the exception was thrown in, or null when it has no stack trace.
		/// </summary>
		private static StackFrame GetFrame (Exception exception)
		{
			if (exception == null)
				return null;
			// The true adds file, line and column, which exist only when symbols are found;
			// without them the file name is null and the numbers are 0.
			return new StackTrace (exception, true).GetFrame (0);
		}

		public string GetClassName (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null || frame.GetMethod () == null ? "" : frame.GetMethod ().DeclaringType.FullName;
		}

		public string GetMethodName (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null || frame.GetMethod () == null ? "" : frame.GetMethod ().Name;
		}

		public string GetFileName (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null || frame.GetFileName () == null ? "" : frame.GetFileName ();
		}

		public int GetFileLineNumber (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			// 0 means either that there is no frame or that the frame has no line information.
			return frame == null ? 0 : frame.GetFileLineNumber ();
		}

		public int GetFileColumnNumber (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null ? 0 : frame.GetFileColumnNumber ();
		}

		public int GetILOffset (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null ? 0 : frame.GetILOffset ();
		}

		public int GetNativeOffset (Exception exception)
		{
			StackFrame frame = GetFrame (exception);
			return frame == null ? 0 : frame.GetNativeOffset ();
		}
	}
}
