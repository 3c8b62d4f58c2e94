using System.Runtime.InteropServices;
using System.Text;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Provides functions to process content of files.
	/// </summary>
	public class FileHelper
	{
		#region Imports
		[DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		private static extern uint GetLongPathName(string lpszShortPath,
			[Out] StringBuilder lpszLongPath,
			uint cchBuffer);

		[DllImport("kernel32.dll")]
		private static extern uint GetShortPathName(string lpszLongPath,
			[Out] StringBuilder lpszShortPath,
			uint cchBuffer);
		#endregion

		#region Methods
		/// <summary>
		/// Converts an existing (short) path into a long one.
		/// </summary>
		/// <param name="p_strShortName">A short path.</param>
		/// <returns>A long path.</returns>
		public static string ToLongPathName(string p_strShortName) 
		{ 
			uint returnValue;
			// The buffer holds 256 characters; a longer result leaves the buffer unfilled.
			StringBuilder longPath = new StringBuilder(256); //MAX_PATH  
			uint bufferSize = (uint)longPath.Capacity;

			// The return value is not checked, so a failed conversion yields whatever the buffer
			// holds, an empty string for a fresh buffer.
			returnValue = GetLongPathName(p_strShortName, longPath, bufferSize); 
            return longPath.ToString();
		}

		/// <summary>
		/// Converts an existing (long) path into a short one.
		/// </summary>
		/// <param name="p_strLongName">A long path.</param>
		/// <returns>A short path.</returns>
		public static string ToShortPathName(string p_strLongName) 
		{ 
			uint returnValue;
			// The buffer holds 256 characters; a longer result leaves the buffer unfilled.
			StringBuilder shortPath = new StringBuilder(256); //MAX_PATH  
			uint bufferSize = (uint)shortPath.Capacity;

			// The return value is not checked, so a failed conversion yields the buffer contents,
			// an empty string for a fresh buffer.
			returnValue = GetShortPathName(p_strLongName, shortPath, bufferSize); 
		    return shortPath.ToString();
		}
		#endregion

        #region Constructors
        /// <summary>
        /// Private so the class is used only through its static methods.
        /// </summary>
        private FileHelper()
        {
        }
        #endregion
    }
}
