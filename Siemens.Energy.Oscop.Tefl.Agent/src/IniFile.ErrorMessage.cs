using System;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	#region IniFile

	public partial class IniFile
	{
		private const int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
		private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
		private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

		//	Funktion:			Liefert den Systemtext zu einem Fehlercode.
		//	Input:				Fehlercode (GetLastWin32Error)
		//	Output:				Text, oder der Code als Zahl, wenn es keinen Text gibt
		private unsafe string GetErrorMessage(int errorCode)
		{
			string message = "";
			IntPtr source = IntPtr.Zero;
			IntPtr arguments = IntPtr.Zero;

			int length = FormatMessage(FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS,
				ref source, errorCode, 0, ref message, 0, &arguments);
			if (length == 0 || message == null)
				return errorCode.ToString();

			return message.TrimEnd();
		}
	}

	#endregion // IniFile
}
