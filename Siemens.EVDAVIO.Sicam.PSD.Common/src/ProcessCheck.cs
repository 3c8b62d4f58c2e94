using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Diese Klasse stellt eine Möglichkeit da zu Überprüfen ob ein Process einzigartig ist.
	/// Dazu wird in der CheckLonely-Methode eine Share-Mem-Datei im Betriebsystem mit dem Process-Name als
	/// Prefix angelegt, falls noch keine offen ist. Beim Dispose wird die Datei wieder geschlossen. Ruft man die CheckLonely-
	/// Methode auf wird geprüft ob noch eine ShareMemDatei mit dem Name offen ist. Wenn ja, dann wissen wir
	/// der Prozess mit seiner Process-ID für diese Applikation bereits laeuft.
	/// </summary>
	public class ProcessCheck : IDisposable
	{
		// WindowsAPI
		[DllImport("user32.dll")]
		static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")]
		static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll")]
		static extern bool IsIconic(IntPtr hWnd);

		const int SW_RESTORE = 9; 

		// Kernel32
		const int INVALID_HANDLE_VALUE = -1;

		[DllImport("Kernel32.dll")]
		internal static extern IntPtr CreateFileMapping(
			IntPtr handle,
			IntPtr Attributes,
			ProtectionLevel Protect,
			int MaximumSizeHigh,
			int MaximumSizeLow,
			string Name);
		[DllImport("Kernel32.dll")]
		internal static extern IntPtr OpenFileMapping(
			FileMap DesiredAccess,
			bool InheritHandle,
			string Name);
		[DllImport("Kernel32.dll")]
		internal static extern bool CloseHandle(IntPtr handle);
		[DllImport("Kernel32.dll")]
		internal static extern IntPtr MapViewOfFile(
			IntPtr FileMappingObject,
			FileMap DesiredAccess,
			int FileOffsetHigh,
			int FileOffsetLow,
			int NumberOfBytesToMap);
		[DllImport("Kernel32.dll")]
		internal static extern bool UnmapViewOfFile(IntPtr map);

		internal enum FileMap
		{
			READ = 4,
			WRITE = 2
		}
		internal enum ProtectionLevel
		{
			READONLY = 2,
			READWRITE = 4
		}

		private Mutex m_Mutex;
		private string m_ProcessName;
		private IntPtr m_Handle = IntPtr.Zero;
		private IntPtr m_Pointer = IntPtr.Zero;
		
		/// <summary>
		/// The mutex and the mapping are named from p_ProcessName. Every instance constructed with
		/// the same name, in any process, shares both.
		/// </summary>
		public ProcessCheck(String p_ProcessName)
		{
			this.m_Mutex = new Mutex(false,p_ProcessName + "Mutex");
			this.m_ProcessName = p_ProcessName;
		}

		/// <summary>
		/// Public Methode um zu prüfen ob der Prozess nur einmal laeuft. Wenn öfter,
		/// dann wird der zuerst gestartet Prozess hervorgehoben
		/// </summary>
		public bool CheckLonely(int procID)
		{
			bool first = false;

			// Wichtig, da asynchron..!
			this.m_Mutex.WaitOne();
			
			try
			{
				// Holding the mutex makes open-or-create a single step, so two instances started
				// together cannot both create the mapping and both report themselves as first.
				m_Handle = OpenFileMapping(FileMap.READ,true,m_ProcessName + "SHM");

				if (m_Handle == IntPtr.Zero)
				{
					// Backed by the page file rather than a disk file. The mapping exists while
					// any process holds a handle to it, so the claim lasts until the first
					// instance closes its handle in Dispose.
					m_Handle = CreateFileMapping((IntPtr)INVALID_HANDLE_VALUE,IntPtr.Zero,ProtectionLevel.READWRITE,0,1000,m_ProcessName + "SHM");
					first = true;
				}

				
				if (m_Handle != IntPtr.Zero)
				{
					// Only the creating instance maps for writing. Later instances only read the
					// stored id.
					m_Pointer = first
						? MapViewOfFile(m_Handle,FileMap.READ | FileMap.WRITE,0,0,0)
						: MapViewOfFile(m_Handle,FileMap.READ,0,0,0);
				}
				else
				{
					first = false;
				}

				if (m_Pointer != IntPtr.Zero)
				{
					// The first instance stores procID as a 64-bit value at the start of the
					// mapping. Later instances bring that process's main window to the front,
					// restoring it first if it is minimized.
					if(first) this.CopyProcId2SHM(procID);
					else
					{
						Process p = Process.GetProcessById(Convert.ToInt32(this.GetProcIdFromSHM()));
						IntPtr wnd = p.MainWindowHandle;
						if (IsIconic(wnd)) ShowWindowAsync(wnd, SW_RESTORE); 
						SetForegroundWindow(wnd); 
						
					}
				}
			}
			catch 
			{
				// Any failure, including a stored id whose process is no longer running, is
				// reported as not first.
				first = false;
			}

			m_Mutex.ReleaseMutex();
			
			// true only when this call created the mapping and no exception occurred.
			return first;
		}
		
		/// <summary>
		/// Interface-Method um den Memory-Käse wegzumachen
		/// </summary>
		public void Dispose() 
		{
			// Unmaps and closes under the same mutex as CheckLonely, then closes the mutex, so the
			// instance cannot be checked again. Errors are swallowed.
			GC.SuppressFinalize(this);
			
			// Wichtig, da asynchron..!
			try
			{
				this.m_Mutex.WaitOne();

				if (this.m_Pointer != IntPtr.Zero)
					UnmapViewOfFile(m_Pointer);

				if (this.m_Handle != IntPtr.Zero)
					CloseHandle(m_Handle);

				m_Mutex.ReleaseMutex();
				m_Mutex.Close();
			}
			catch 
			{}
		}
		
		/// <summary>
		/// Methode um den aktuellen Prozid in das Share-Mem zu kopieren
		/// </summary>
		private void CopyProcId2SHM(long procId) 
		{
			Int64[] tmp = new Int64[1];
			tmp[0]=procId;
			Marshal.Copy(tmp,0,m_Pointer,tmp.Length);
		}

		/// <summary>
		/// Methode um aus dem Share-Mem die gespeicherte Prozid auszulesen
		/// </summary>
		private long GetProcIdFromSHM() 
		{
			Int64[] tmp = new Int64[1];
			tmp[0]=-1;
			Marshal.Copy(m_Pointer,tmp,0,1);
			return tmp[0];
		}		
	}	
	
}
