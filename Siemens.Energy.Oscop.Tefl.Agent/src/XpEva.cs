/*
 * Declares, without implementing, calls into the C runtime's time functions and into a native
 * diagnostic interface DLL, together with the constants and structs those calls exchange. Every
 * struct uses sequential layout with Pack=1, so field order and sizes must match the native
 * definitions byte for byte. The class holds no state and does not enforce any order between the
 * session calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    public class XpEva
    {
        /// <summary>
        /// Passing IntPtr.Zero asks C time() only for its return value, the current time in
        /// seconds, and stores nothing through the pointer.
        /// </summary>
        [DllImport("MSVCRT.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int time([In] IntPtr dummy);

        /// <summary>
        /// C localtime returns a pointer to runtime-owned static storage, so the caller must copy
        /// it into a tm before any later localtime call overwrites it.
        /// </summary>
        [DllImport("MSVCRT.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr localtime([In] ref int time);

        /// <summary>
        /// Per C wcsftime, length counts wide characters including the terminator, and the result
        /// is 0 when the formatted text does not fit. The StringBuilder's capacity must therefore
        /// be at least length.
        /// </summary>
        [DllImport("MSVCRT.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int wcsftime([Out] StringBuilder buf, Int32 length, String format, [In] ref XpEva.tm timePtr);

        /// <summary>
        /// The type, severity and level values below are distinct powers of two, so values within
        /// one group can be combined with bitwise OR.
        /// </summary>
        public const int XP_DATA_MESSAGE                    = 0x0001;

        public const int XP_MESSAGE_TYPE_PROGRAM         = 0x0001;
        public const int XP_MESSAGE_TYPE_LOG             = 0x0002;
        public const int XP_MESSAGE_TYPE_STATUS          = 0x0004;

        public const int XP_MESSAGE_SEVERITY_FATAL         = 0x0001;
        public const int XP_MESSAGE_SEVERITY_ERROR         = 0x0002;
        public const int XP_MESSAGE_SEVERITY_WARNING       = 0x0004;
        public const int XP_MESSAGE_SEVERITY_STATEMENT     = 0x0008;

        public const int XP_MESSAGE_LEVEL_BASIC          = 0x0001;
        public const int XP_MESSAGE_LEVEL_DETAILS        = 0x0002;
        public const int XP_MESSAGE_LEVEL_DEBUG          = 0x0004;
        public const int XP_MESSAGE_LEVEL_DEBUG_ALL      = 0x0008;

        /// <summary>
        /// These are numerically identical to the BASIC to DEBUG_ALL levels above, 0x0001 to
        /// 0x0008.
        /// </summary>
        public const int XP_MESSAGE_LEVEL_1              = 0x0001;
        public const int XP_MESSAGE_LEVEL_2              = 0x0002;
        public const int XP_MESSAGE_LEVEL_3              = 0x0004;
        public const int XP_MESSAGE_LEVEL_4              = 0x0008;

        /// <summary>
        /// These sizes feed SizeConst in XpMessage, so changing any of them changes that struct's
        /// layout.
        /// </summary>
        public const int XP_MAX_COMPUTER_LENGTH           = 32;
        public const int XP_MAX_APPLICATION_LENGTH        = 32;
        public const int XP_MAX_OPERATION_LENGTH          = 32;
        public const int XP_MAX_DOMAIN_LENGTH             = 32;
        public const int XP_MAX_LOCATION_LENGTH           = 64;
        public const int XP_MAX_CONTEXT_LENGTH            = 256;
        public const int XP_MAX_TEXT_LENGTH               = 256;
        public const int XP_MAX_DETAILS_LENGTH            = 256;

        /// <summary>
        /// A delegate handed to native code must stay referenced on the managed side for as long as
        /// the DLL may call it. Otherwise the garbage collector can reclaim it while the native
        /// side still holds the pointer.
        /// </summary>
        public delegate void CallBackDelegate();

        /// <summary>
        /// Mirrors C struct tm as nine consecutive ints, 36 bytes in total. It is embedded by value
        /// in XpDataSet and passed to wcsftime.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct tm
        {
            public int tm_sec;      //* seconds after the minute - [0,59] 
            public int tm_min;      //* minutes after the hour - [0,59] 
            public int tm_hour;     //* hours since midnight - [0,23] 
            public int tm_mday;     //* day of the month - [1,31] 
            public int tm_mon;      //* months since January - [0,11] 
            public int tm_year;     //* years since 1900 
            public int tm_wday;     //* days since Sunday - [0,6] 
            public int tm_yday;     //* days since January 1 - [0,365] 
            public int tm_isdst;    //* daylight savings time flag 
        }

        /// <summary>
        /// The values are implicit: Comtrade=1, Fos41=2, Smo31=3 and Smg=4. They cross to native
        /// code as integers, so inserting a member would shift every later value.
        /// </summary>
        public enum XpDataSetFileType
        {
            Undefined = 0,
            Comtrade,
            Fos41,
            Smo31,
            Smg,
        }

        /// <summary>
        /// The three LPStr strings are marshalled as pointers to ANSI copies, while time is copied
        /// inline. The struct reaches the DLL through XpLoadInputData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct XpDataSet
        {
            [MarshalAs(UnmanagedType.LPStr)] public String pszRecordUID;
            public tm time;
            public Int32 nMilliSeconds;
            public XpDataSetFileType fileType;
            [MarshalAs(UnmanagedType.LPStr)] public String pszPath;
            [MarshalAs(UnmanagedType.LPStr)] public String pszSubstation;
        }

        /// <summary>
        /// No CharSet is set, so the ByValTStr fields are ANSI, one byte per character, each
        /// truncated to SizeConst-1 characters plus a terminator. The size comes to six Int32
        /// fields (24 bytes) plus strings of 32+32+32+32+64+256+256+256 = 960 bytes, or 984 bytes
        /// with Pack=1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct XpMessage
        {
            public Int32    m_dwType;
            public Int32    m_dwLevel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_COMPUTER_LENGTH)]
            public String   m_szComputer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_APPLICATION_LENGTH)]
            public String   m_szApplication;
            public Int32    m_dwApplicationInstanceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_OPERATION_LENGTH)]
            public String   m_szOperation;
            public Int32    m_dwOperationInstanceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_DOMAIN_LENGTH)]
            public String   m_szDomain;
            public Int32    m_dwDomainInstanceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_LOCATION_LENGTH)]
            public String   m_szLocation;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_CONTEXT_LENGTH)]
            public String   m_szContext;
            public Int32    m_dwID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_TEXT_LENGTH)]
            public String   m_szText;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = XP_MAX_DETAILS_LENGTH)]
            public String   m_szDetails;
        }

        /// <summary>
        /// Passed by reference to XpInit. The language string crosses as a pointer to an ANSI copy.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct XpOptions
        {
            public Int32 test_mode;          // Verbraucht noch unbekannte Menge an Speicher, falls auf 1 gesetzt
            public int debug_level;          // gibt an, welche Debug Objekte instantiiert werden sollen (explizite Kombination aus VW_LEVEL_...) 
            public UInt32 message_filter;    // gibt message-Typen an, welche in der XpEvaInterface.dll ans Hauptprog. gesendet werden
            [MarshalAs(UnmanagedType.LPStr)] public String language; // gibt die Landessprache für swprintf an, in der die Strings ausgegeben werden sollen.
        }

        /**
         * void SetCallBackPointer( CALLBACK_FUNC* func);
         * Uebergibt Pointer auf Callbackfunktion an die DLL die immer aufgerufen wird, 
         * wenn neue Nachrichten von der EVA kommen.
         */
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCallBackPointer([MarshalAs(UnmanagedType.FunctionPtr)] CallBackDelegate delegateFunc);

        /**
         * Die Callbackfunktion triggert das Hauptprogramm, wenn eine oder mehrere Meldungen in der Messagequeue vorliegen.
         * Diese Meldungen können in der Eventschleife ausgelesen werden. Uebergeben von Pointer auf Struct, in das die Meldung von der DLL eingetragen wird
         */
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetData(IntPtr pDataRecord);

        /// <summary>
        /// Both names are marshalled as ANSI strings, and options is passed by pointer. The meaning
        /// of the int return value is not defined here.
        /// </summary>
        [DllImport(".\\XpEvaInterface.dll", CallingConvention=CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpInit([MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string clientName, ref XpOptions options);

        /// <summary>
        /// The session number crosses as a 64-bit integer.
        /// </summary>
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpStartSession(Int64 sessionNumber);

        /// <summary>
        /// The DLL receives a pointer to the referenced struct together with countDataSets.
        /// </summary>
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpLoadInputData(Int32 countDataSets, ref XpDataSet xpDataSet);

        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpRunDiagnostic();

        /// <summary>
        /// The output directory is passed as an ANSI string, so characters outside the current code
        /// page may not survive marshalling.
        /// </summary>
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpProduceDiagReports([MarshalAs(UnmanagedType.LPStr)] string lpszOutputDir);

        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpEndSession();

        /// <summary>
        /// Declared with the same calling convention as the other entry points, which the DLL's
        /// exports must match.
        /// </summary>
        [DllImport(".\\XpEvaInterface.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int XpQuit();
    }
}
