using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
    /// <summary>
    /// This class contains several highly-specialized methods that are used for validation with attribute tables.
    /// </summary>
	public class ValidateHelper
	{
        /// <summary>
        /// Gibt die Übergabestruktur eines Wertebereichs für ein einzelnes Teil eines zusammengesetzten Wertes.
        /// </summary>
        public struct STC_MinMaxPair
        {
            /// <summary>
            /// Minimaler Wert für die Prüfung.
            /// </summary>
            public int m_nMin;
            /// <summary>
            /// Maximaler Wert für die Prüfung.
            /// </summary>
            public int m_nMax;
        }

		private static ArrayList forbiddenWords = new ArrayList(23);
		private static ArrayList forbiddenPathChars = new ArrayList(7);
		private static ArrayList forbiddenFileNameChars = new ArrayList(9);
		/// <summary>
		/// The en-US format with user overrides off, so doubles always use '.' as the decimal
		/// separator.
		/// </summary>
		private static NumberFormatInfo	s_nfiDouble  = new CultureInfo("en-US", false).NumberFormat;

		/// <summary>
		/// TextPath to validate messages.
		/// </summary>
		/// <remarks>
		/// This is always added to an independend plausi resource string to
		/// get the tranlation from special EVDAVIO UI.Business Plausi text file.
		/// This happens always automatically in this class.
		/// </remarks>
		public static String	BaseTextPath = @"##/Resources/ValidateHelper/Plausibility/";

        /// <summary>
        /// TextPath to validate messages.
        /// </summary>
        /// <remarks>
        /// This is always added to an independent column resource string to
        /// get the tranlation from special EVDAVIO UI.Business Column text file.
        /// This happens always authomatically in this class.
        /// </remarks>
		public static String  BaseColumnPath = @"##/Resources/Columns/";

		static ValidateHelper()
		{
			// Reserved device names that Windows does not allow as file or folder names.
			forbiddenWords.Add("CON");
			forbiddenWords.Add("PRN");
			forbiddenWords.Add("AUX");
			forbiddenWords.Add("CLOCK$");
			forbiddenWords.Add("NUL");
			forbiddenWords.Add("COM1");
			forbiddenWords.Add("COM2");
			forbiddenWords.Add("COM3");
			forbiddenWords.Add("COM4");
			forbiddenWords.Add("COM5");
			forbiddenWords.Add("COM6");
			forbiddenWords.Add("COM7");
			forbiddenWords.Add("COM8");
			forbiddenWords.Add("COM9");
			forbiddenWords.Add("LPT1");
			forbiddenWords.Add("LPT2");
			forbiddenWords.Add("LPT3");
			forbiddenWords.Add("LPT4");
			forbiddenWords.Add("LPT5");
			forbiddenWords.Add("LPT6");
			forbiddenWords.Add("LPT7");
			forbiddenWords.Add("LPT8");
			forbiddenWords.Add("LPT9");
			// Path parts may not contain these characters. Backslash and colon are missing because
			// they serve as separator and drive mark.
			forbiddenPathChars.Add('<');
			forbiddenPathChars.Add('>');
			forbiddenPathChars.Add('"');
			forbiddenPathChars.Add('/');
			forbiddenPathChars.Add('|');
			forbiddenPathChars.Add('?');
			forbiddenPathChars.Add('*');
			// File names also exclude backslash and colon, unlike path parts.
			forbiddenFileNameChars.Add('<');
			forbiddenFileNameChars.Add('>');
			forbiddenFileNameChars.Add('"');
			forbiddenFileNameChars.Add('/');
			forbiddenFileNameChars.Add('\\');
			forbiddenFileNameChars.Add('|');
			forbiddenFileNameChars.Add('?');
			forbiddenFileNameChars.Add('*');
			forbiddenFileNameChars.Add(':');
		}

		#region Private Constructor
        /// <summary>
        /// Private constructor to avoid instantiation.
        /// </summary>
		private ValidateHelper()
		{
		}
		#endregion

		#region protected Methods

		/// <summary>
		/// Checks if a string represents a valid hexadecimal number (Uri.IsHexDigit).
		/// </summary>
		/// <param name="p_sHEX">String to check.</param>
		/// <returns>Validating status (OK ="").</returns>
		protected static String CheckValidityOfHexString(String p_sHEX)
		{
			// An empty string has no digits to reject and counts as valid hex.
			for (int i = 0; i < p_sHEX.Length; ++i)
			{
				if (!Uri.IsHexDigit(p_sHEX[i]))
				{
					return ("ValueNotHex");
				}
			}
			return ("");
		}
		#endregion

		#region public Methods (for general use)

        #region various checks with given result
		/// <summary>
		/// Checks if a string can be converted to an integer (Convert.ToInt32).
		/// </summary>
		/// <param name="p_sInt">String to check.</param>
		/// <returns>Validating status (OK ="").</returns>
		public static String CheckIntegerFormat(String p_sInt)
		{
			try
			{
				// Convert.ToInt32 returns 0 for a null string, so null passes. Values outside the
				// Int32 range fail through OverflowException.
				Convert.ToInt32(p_sInt);
			}
			catch (FormatException) 
			{ 
				return ("ValueNotAnInteger");
			}
			catch (OverflowException) 
			{ 
				return ("ValueNotAnInteger");
			}
			return ("");
		}

        /// <summary>
        /// Checks if a string can be converted to a float value (Convert.ToSingle).
        /// </summary>
        /// <param name="floatValue">String to check.</param>
        /// <returns>Validating status (OK ="").</returns>
		public static String CheckFloatFormat(String floatValue)
		{
			try
			{
				// Conversion uses the current culture, unlike the double checks on rows, which use
				// en-US.
				Convert.ToSingle(floatValue);
			}
			catch (FormatException) 
			{ 
				return ("ValueNotAFloat");
			}
			catch (OverflowException) 
			{ 
				return ("ValueNotAFloat");
			}
			return ("");
		}

        #endregion // various checks with given result

        #region various checks with error
        /// <summary>
        /// Checks if the value of an integer column is not lower than a minimum value.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nMin">Minimum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckMinLimit(DataRow p_Row, String p_sColName, int p_nMin)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            // A value that is not an integer gets the ValueToLow message, which replaces the
            // format error set just before.
            if (!ValidateHelper.CheckIntegerFormat(p_Row, p_sColName) || Convert.ToInt32(p_Row[p_sColName]) < p_nMin)
            {
                p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "ValueToLow", p_nMin));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the value of an integer column is not higher than a maximum value.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckMaxLimit(DataRow p_Row, String p_sColName, int p_nMax)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            // A value that is not an integer gets the ValueToHigh message, which replaces the
            // format error set just before.
            if (!ValidateHelper.CheckIntegerFormat(p_Row, p_sColName) || Convert.ToInt32(p_Row[p_sColName]) > p_nMax)
            {
                p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "ValueToHigh", p_nMax));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the value of an integer column is in a given range.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nMin">Minimum value.</param>
        /// <param name="p_nMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckValueRange(DataRow p_Row, String p_sColName, int p_nMin, int p_nMax)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            if (p_nMin > p_nMax)
            {
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, String.Format("The minimum value '{0}' is greater than the maximum value '{1}'!", p_nMin, p_nMax));
            }

            // Format failures also end with the range message, which replaces the format error.
            if (ValidateHelper.CheckIntegerFormat(p_Row, p_sColName) == true)
            {
                int nCurValue = Convert.ToInt32(p_Row[p_sColName]);
                if (nCurValue <= p_nMax && nCurValue >= p_nMin)
                {
                    return true;
                }
            }
            // The range message is set on every failure path, including p_nMin > p_nMax, where no
            // value can pass.
            p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "ValueOutOfRange", p_nMin, p_nMax));
            return false;
        }

        /// <summary>
        /// Checks if the value of a double column is in a given range.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_dMin">Minimum value.</param>
        /// <param name="p_dMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
		public static bool CheckValueRange(DataRow p_Row, String p_sColName, double p_dMin, double p_dMax)
		{
			if ( p_Row == null || p_sColName == null )
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace( typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!" );
			}

			if ( p_dMin > p_dMax )
			{
				Reporter.Singleton.Trace( typeof(ValidateHelper), ReportType.Error,
					String.Format(  "The minimum value '{0}' is greater than the maximum value '{1}'!",
					p_dMin, p_dMax ) );
			}

			//convert value to double
			if ( ValidateHelper.CheckDoubleFormat( p_Row, p_sColName ) == true )
			{
				double dCurValue = Convert.ToDouble( p_Row[p_sColName], s_nfiDouble );
				if ( dCurValue <= p_dMax && dCurValue >= p_dMin )
				{
					return true;
				}
			}
			p_Row.SetColumnError( p_sColName, ResourceManager.Format( BaseTextPath + "ValueOutOfRange", p_dMin, p_dMax ) );
			return false;
		}

        /// <summary>
        /// Checks if the value of a double column is in a given range.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_dMin">Minimum value.</param>
        /// <param name="p_dMax">Maximum value.</param>
        /// <param name="p_nNoAfterPoint">Number of decimals.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckValueRange(DataRow p_Row, String p_sColName, double p_dMin, double p_dMax, int p_nNoAfterPoint)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            if (p_dMin > p_dMax)
            {
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error,
                    String.Format("The minimum value '{0}' is greater than the maximum value '{1}'!",
                    p_dMin, p_dMax));
            }

            //convert value to double
            if (ValidateHelper.CheckDoubleFormat(p_Row, p_sColName) == true)
            {
                // Scaling turns the decimal range into whole steps. With p_nNoAfterPoint = 2 the
                // factor is 100, so a range of 0.5 to 10 becomes 50 to 1000, and a value of 1.23
                // becomes 123.
                long lMultDigits = (long)Math.Pow(10, p_nNoAfterPoint);
                long lMinValue = (long)(p_dMin * lMultDigits);
                long lMaxValue = (long)(p_dMax * lMultDigits);
                
                // The value is parsed with the en-US format, so a point is always the decimal
                // separator, whatever the UI culture is.
                double dCurValue = (double)Convert.ChangeType(p_Row[p_sColName], TypeCode.Double, s_nfiDouble);
                long lCurValue = (long)Math.Round(dCurValue * lMultDigits);
                // The round trip back to double accepts only values that have at most
                // p_nNoAfterPoint decimals. For example, 1.234 becomes 123, and 123 / 100 = 1.23
                // is not equal to 1.234, so the value is rejected. Both range bounds are compared
                // in the scaled form.
                if ( (double)lCurValue/(double)lMultDigits == dCurValue &&
                     lCurValue <= lMaxValue && lCurValue >= lMinValue )
                {
                    return true;
                }
            }
            p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "DoubleValueOutOfRange", p_dMin, p_dMax, p_nNoAfterPoint));
            return false;
		}



        /// <summary>
        /// Checks if the value of the given column of the DataRow is an integer.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckIntegerFormat(DataRow p_Row, String p_sColName)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            // DBNull turns into "", which fails the integer format check.
            String sResString = CheckIntegerFormat(p_Row[p_sColName].ToString());
            if (sResString.Length > 0)
            {
                p_Row.SetColumnError(p_sColName, BaseTextPath + sResString);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the value of the given column of the DataRow is convertible to given type and within given range after conversion.
        /// </summary>
        /// <param name="p_Row">DataRow with value.</param>
        /// <param name="p_Type">Type to which the value shall be converted.</param>
        /// <param name="p_nMin">Minimum allowed value after conversion</param>
        /// <param name="p_nMax">Maximum allowed value after conversion</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckIntegerlikeTypeFormatAndRange(DataRow p_Row, Type p_Type, int p_nMin, int p_nMax)
        {
            bool bReturn = false;
            try
            {
                // The column name "attributeValue" is fixed. Any conversion failure, including
                // null or an out-of-range value, is caught and reported as out of range.
                object oConv = Convert.ChangeType((p_Row["attributeValue"] as String), p_Type);
                int nConv = Convert.ToInt32(oConv);
                if (nConv >= p_nMin && nConv <= p_nMax)
                {
                    bReturn = true;
                }
            }
            catch
            {
            }
            if (!bReturn)
            {
                p_Row.SetColumnError("attributeValue", ResourceManager.Format(BaseTextPath + "ValueOutOfRange", p_nMin, p_nMax));
            }
            return bReturn;
        }

        /// <summary>
        /// Checks if the value of the given column of the DataRow is a double value (US locale).
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckDoubleFormat(DataRow p_Row, String p_sColName)
        {
            return CheckDoubleFormat(p_Row, p_sColName, s_nfiDouble);
        }

        /// <summary>
        /// Checks if the value of the given column of the DataRow is a double value.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nfiNumberFormatInfo">Localized floating point format information.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckDoubleFormat(DataRow p_Row, String p_sColName, NumberFormatInfo p_nfiNumberFormatInfo)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            try
            {
                // DBNull is not convertible and fails as not a double.
                Convert.ToDouble(p_Row[p_sColName], p_nfiNumberFormatInfo);
            }
            catch (FormatException)
            {
                p_Row.SetColumnError(p_sColName, BaseTextPath + "ValueNotADouble");
                return false;
            }
            catch (OverflowException)
            {
                p_Row.SetColumnError(p_sColName, BaseTextPath + "ValueNotADouble");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the length of the given column of the DataRow is not longer than max.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckStringLength(DataRow p_Row, String p_sColName, int p_nMax)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            String sCurrentString = p_Row[p_sColName] as String;
            // A null or non-string value passes the maximum length check.
            if (sCurrentString != null && sCurrentString.Length > p_nMax)
            {
                //Not to long if visible, a fatal exception if not visible
                if (p_Row["visible"].ToString() == "Y")
                {
                    p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "TextToLong", p_nMax));
                }
                else
                {
                    throw new CriticalException(ResourceManager.Format(BaseTextPath + "TextToLong", p_nMax));
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the length of the given column of the DataRow is between min and max.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_nMin">Minimum value.</param>
        /// <param name="p_nMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckStringLength(DataRow p_Row, String p_sColName, int p_nMin, int p_nMax)
        {
            int iLenght;

            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            if (p_nMin > p_nMax)
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error,
                    String.Format("The minimum length '{0}' is longer than the maximum length '{1}'!",
                    p_nMin, p_nMax));
            }

            String sCurrentString = p_Row[p_sColName] as String;
            // A null or non-string value always fails the length range, even when p_nMin is 0.
            if (sCurrentString == null)
            {
                p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMin, p_nMax));
                return false;
            }
            else
            {
                iLenght = sCurrentString.Length;
                if (iLenght < p_nMin || iLenght > p_nMax)
                {
                    p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMin, p_nMax));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the length of the given column of the DataRow is between min and max.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_nColIdx">Column index.</param>
        /// <param name="p_nMin">Minimum value.</param>
        /// <param name="p_nMax">Maximum value.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckStringLength(DataRow p_Row, int p_nColIdx, int p_nMin, int p_nMax)
        {
            if (p_Row == null)
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameter 'p_Row'!");
            }

            if (p_nMin > p_nMax)
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "The minimum length is longer than the maximum length!");
            }

            // Here DBNull converts to "", so it passes whenever p_nMin is 0.
            int iLenght = p_Row[p_nColIdx].ToString().Length;
            if (iLenght < p_nMin || iLenght > p_nMax)
            {
                p_Row.SetColumnError(p_nColIdx, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMin, p_nMax));
                return false;
            }
            return true;
        }



        /// <summary>
        /// Checks if the name of an ObjectBase is unique.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_Collection">ObjectBaseCollection.</param>
        /// <param name="p_sColName">Column name.</param>
        public static bool CheckNameUnique(DataRow p_Row, ObjectBaseCollection p_Collection, String p_sColName)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            // Names are lower-cased on both sides, so "Feeder" and "FEEDER" collide. The column
            // value must be a non-null string for the cast.
            String sRowValue = ((String)p_Row[p_sColName]).ToLower();
            foreach (IObjectBase curIObjectBase in p_Collection)
            {
                // Objects without a name are skipped and never count as duplicates.
                if (curIObjectBase.Name != null)
                {
                    //compare case insensitive
                    if (sRowValue == curIObjectBase.Name.ToLower())
                    {
                        p_Row.SetColumnError(p_sColName, ValidateHelper.BaseTextPath + "ValueNotUnique");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if attribute values are unique.
        /// </summary>
        /// <param name="p_SourceTable">AttributeTable to check the value for.</param>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error if there are duplicates in the same AttributeTable).</param>
        /// <param name="p_Collection">ObjectBaseCollection to compare with.</param>
        /// <param name="p_sColName">Column name (actually colmn 'attributeValue').</param>
        /// <param name="p_sAttributeName">Attribute name (column 'attributeName').</param>
        public static bool CheckAttributeValueUnique(AttributeTable p_SourceTable, DataRow p_Row, ObjectBaseCollection p_Collection, String p_sColName, String p_sAttributeName)
        {
            if ((p_Row == null) || (p_sColName == null) || (p_sAttributeName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName' or 'p_sAttributeName'!");
            }

            String sRowValue = p_Row[p_sColName] as String;
            if (sRowValue == null)
            {
                return false;
            }
            foreach (IObjectBase curIObjectBase in p_Collection)
            {
                AttributeTable attributeTable = new AttributeTable(curIObjectBase.Data);
                // Only the row with the same attribute name in each object is compared, so equal
                // values under different attribute names do not count.
                DataRow curUsedAttributeRow = attributeTable.GetRow(p_sAttributeName);
                if (curUsedAttributeRow != null)
                {
                    //compare case insensitive
                    if (String.Compare(sRowValue, curUsedAttributeRow[p_sColName].ToString(), true) == 0)
                    {
                        p_Row.SetColumnError(p_sColName, ValidateHelper.BaseTextPath + "ValueNotUnique");
                        // The second row is also marked only when the duplicate lies in the same
                        // table and is a different row. This keeps a row from being flagged
                        // against itself.
                        if ((p_SourceTable.DataTable == attributeTable.DataTable) && (p_Row != curUsedAttributeRow))
                        {
                            curUsedAttributeRow.SetColumnError(p_sColName, ValidateHelper.BaseTextPath + "ValueNotUnique");
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if a column value is unique within a set of Datatables.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the column value from (this row contains an error if not unique).</param>
        /// <param name="p_objBaseColl">ObjectBaseCollection for the extraction of the Tables to compare with.</param>
        /// <param name="p_sValColName">Column name</param>
        public static bool CheckAttributeValueUnique(DataRow p_Row, ObjectBaseCollection p_objBaseColl, String p_sValColName)
        {
            if ((p_Row == null) || (p_objBaseColl == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'row' or 'objBaseColl'!");
            }

            String sValue = p_Row[p_sValColName] as String;
            if (sValue == null)
            {
                return false;
            }

            bool bRetVal = true;
            foreach (IObjectBase curIObjectBase in p_objBaseColl)
            {
                // In this overload the edited row is compared against every row of every table in
                // the collection. If the row itself is in one of those tables, it matches itself.
                foreach (DataRow curRow in curIObjectBase.Data.Rows)
                {
                    //compare case insensitive
                    if (String.Compare(sValue, curRow[p_sValColName].ToString(), true) == 0)
                    {
                        p_Row.SetColumnError(p_sValColName, BaseTextPath + "ValueNotUnique");
                        bRetVal = false;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Checks if the value of each part of a subdivided text box row is in a given range.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <param name="p_cSep">Separator between single values.</param>
        /// <param name="p_ammRanges">Array of min/max ranges for each part.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckValueRangeOfParts(DataRow p_Row, String p_sColName, char p_cSep, STC_MinMaxPair[] p_ammRanges)
        {
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			int nIdx;
			
			// Prüfen auf sinnvolle Übergabewerte (1. gegen 1. Ranges und 2. gegen 2. Ranges)
			for(nIdx=0; nIdx<p_ammRanges.Length; ++nIdx)
			{
				if(p_ammRanges[nIdx].m_nMin > p_ammRanges[nIdx].m_nMax)
				{
					Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, 
						String.Format("The minimum value '{0}' of the {1}.value range is greater than the maximum value '{2}'!", 
						p_ammRanges[nIdx].m_nMin, (nIdx+1), p_ammRanges[nIdx].m_nMax ));
				}
			}

			//zuerst Zeichenkette in Bestandteile zerteilen (bei p_cSep)
			String[] sValueArray = null;
			String sRowVal = p_Row[p_sColName] as String;
			if(sRowVal != null)
			{
				sValueArray = sRowVal.Split( p_cSep );
			}

			// The number of parts must equal the number of ranges. For example, "1.2.3" split at
			// '.' needs exactly three ranges. A null or non-string value fails here.
			if(sValueArray == null || sValueArray.Length != p_ammRanges.Length)
			{
				p_Row.SetColumnError(p_sColName, ResourceManager.Format( BaseTextPath + "InvalidValueFormat",
					p_ammRanges.Length ));
				return false;
			}
			//dann jedes Element einzeln gegen die jeweilige Range in p_ammRanges prüfen
			for(nIdx=0; nIdx < sValueArray.Length; ++nIdx)
			{
				if(ValidateHelper.CheckIntegerFormat(sValueArray[nIdx]).Length <= 0)
				{
					int nCurValue = Convert.ToInt32(sValueArray[nIdx]);
					if(nCurValue <= p_ammRanges[nIdx].m_nMax &&
						nCurValue >= p_ammRanges[nIdx].m_nMin)
					{
						continue;
					}
				}
				
				// The error names the first part that fails, counted from 1, together with its
				// range.
				p_Row.SetColumnError(p_sColName, ResourceManager.Format( BaseTextPath + "PartOutOfRange",
					nIdx+1, p_ammRanges[nIdx].m_nMin, p_ammRanges[nIdx].m_nMax ));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if an IP Address has a valid form 
		/// </summary>
		/// <param name="p_arrRows">Array DataRows with the IP Address value columns</param>
		/// <param name="p_nCurrentObjId">Id of the current object</param>
		/// <param name="p_objBaseColl">Collection of objects to be compared with</param>
		/// <param name="p_sValColName">Value Column Name (eg. attributeValue)</param>
		/// <returns>true if checks succeeded</returns>
		public static bool CheckValidityOfIPAddress(DataRow[] p_arrRows, int p_nCurrentObjId, ObjectBaseCollection p_objBaseColl, String p_sValColName)
		{
			if (p_objBaseColl == null)
			{
				return false;
			}

			bool bOk = true;
			// The current object is removed from the caller's collection, so its stored values are
			// not compared against its own edited rows. This removal changes the passed
			// collection.
			if (p_objBaseColl.Contains(p_nCurrentObjId) == true)
			{
				//remove object its changes will be checked within the row checks
				p_objBaseColl.Remove(p_nCurrentObjId);

				// The rows of the current object are compared pairwise with an exact string
				// comparison. Both rows of every equal pair are marked, and that includes two
				// empty values.
				for (int i = 0; i < p_arrRows.Length - 1; i++)
				{
					DataRow curRow = p_arrRows[i];
					String sCurrentName = curRow["attributeName"] as String;
					String sCurrentValue = curRow[p_sValColName] as String;

					for (int j = i+1; j < p_arrRows.Length; j++)
					{
						DataRow curOtherRow = p_arrRows[j];
						if ((curOtherRow[p_sValColName] as String) == sCurrentValue)
						{
							curOtherRow.SetColumnError(p_sValColName, BaseTextPath + "ValueNotUnique");
							curRow.SetColumnError(p_sValColName, BaseTextPath + "ValueNotUnique");
							bOk = false;
						}
					}
				}
			}

			// Format and cross-object uniqueness are checked afterwards, against the collection
			// without the current object.
			if (ValidateHelper.CheckValidityOfIPAddress(p_arrRows, p_sValColName, p_objBaseColl) == false) { bOk = false; }

			return bOk;
		}

		/// <summary>
		/// Checks if a pair of column values is unique within a DataTable.
		/// </summary>
		/// <param name="p_Table">DataTable inside to search for the row.</param>
		/// <param name="p_Row">DataRow to extract the column values from (this row is a copy inside p_Table).</param>
		/// <param name="p_sMainColName">First column name.</param>
		/// <param name="p_sSubColName">Second column name.</param>
		public static bool CheckCombinedValueUnique(DataTable p_Table, DataRow p_Row, String p_sMainColName, String p_sSubColName)
		{
			if((p_Row == null) || (p_sMainColName == null) || (p_sSubColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sMainColName' or 'p_sSubColName'!");
			}

			String sMainValue = p_Row[p_sMainColName].ToString();
			String sSubValue  = p_Row[p_sSubColName].ToString();

			// Both values are quoted with doubled apostrophes. Select uses the table's own case
			// setting here.
			DataRow[] rows = p_Table.Select(String.Format("{0} = '{1}' AND {2} = '{3}'", 
				p_sMainColName,sMainValue.Replace("'", "''"),
				p_sSubColName,sSubValue.Replace("'", "''") ));
			
			// No match means p_Row is not in p_Table. This case is only traced, and the method
			// still returns true.
			if (rows.Length < 1)
			{
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "p_Row isn't element of p_Table!");
			}
			else if (rows.Length > 1)
			{
				String sError = ResourceManager.Format( ValidateHelper.BaseTextPath + "CombinedValueNotUnique", BaseColumnPath + p_sMainColName, BaseColumnPath + p_sSubColName);

				//Set Errors for all found rows
				foreach(DataRow curRow in rows)
				{
					curRow.SetColumnError(p_sMainColName, sError);
					curRow.SetColumnError(p_sSubColName, sError);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if a column value is unique within a DataTable.
		/// </summary>
		/// <param name="p_Table">DataTable inside to search for the row.</param>
		/// <param name="p_Row">DataRow to extract the column value from (this row is a copy inside p_Table).</param>
		/// <param name="p_sColName">Column name.</param>
		public static bool CheckValueUnique(DataTable p_Table, DataRow p_Row, String p_sColName)
		{
			Boolean bOk = true;

			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			Boolean bCaseSensitive = p_Table.CaseSensitive;
			// Case sensitivity is switched on only for the duration of the Select, and the table's
			// previous setting is restored afterwards. "abc" and "ABC" therefore count as
			// different here.
			p_Table.CaseSensitive = true;

			// Single quotes are doubled so that values containing an apostrophe still form a valid
			// filter expression.
			DataRow[] rows = p_Table.Select(String.Format("{0} = '{1}'", p_sColName, p_Row[p_sColName].ToString().Replace("'", "''")));

			// p_Row is expected to be inside p_Table, so at least one match is normal. Two or more
			// matches mean a duplicate, and every match is marked.
			if (rows.Length < 1)
			{
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "p_Row isn't element of p_Table!");
			}
			else if (rows.Length > 1)
			{
				String sError = ValidateHelper.BaseTextPath + "ColumnValueNotUnique";

				//Set Errors for all found rows
				foreach(DataRow curRow in rows)
				{
					curRow.SetColumnError(p_sColName, sError);
				}
				bOk = false;
			}

			p_Table.CaseSensitive = bCaseSensitive;

			return bOk;
		}

		/// <summary>
		/// Checks if a given strings contains only characters of a character set string.
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>		
		/// <param name="p_sColName">Column name.</param>
		/// <param name="p_sCharSet">All valid characters.</param>
		public static bool CheckCharacter(DataRow p_Row, String p_sColName, String p_sCharSet)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			// A length of at most one character is allowed. A column error has already been set
			// when this fails.
			if(ValidateHelper.CheckStringLength(p_Row, p_sColName, 0, 1) == false)
			{
				return false;
			}

			String sCharValue = p_Row[p_sColName].ToString();
			if (sCharValue.Length == 0)
			{
				return true;
			}
			char cValue = sCharValue[0];

			// The error lists the whole allowed set.
			if( p_sCharSet.IndexOf(cValue) < 0 )
			{
				p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "InvCharValue", (string)p_sCharSet));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if the value of the column "attributeValue" is member of the set "availableValues" of this 
		/// attribute (using the column "attributeName").
		/// </summary>
		/// <param name="p_Table">AttributeTable with values.</param>
		/// <param name="p_sAttrName">Name of attribute to check.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckValueInAvailableValues(AttributeTable p_Table, String p_sAttrName)
		{
			DataRow	drCurrentRow  = p_Table.GetRow(p_sAttrName);

			// A DBNull value fails straight away with the "not in available values" error.
			if (p_Table.GetValue(p_sAttrName, "attributeValue") != DBNull.Value)
			{
				//do checking
				String sAvailableValues = (String)p_Table.GetValue(p_sAttrName, "availableValues");
				if (sAvailableValues == null)
				{
					// When the attribute has no value set, the check is only traced and counts as
					// passed.
					Reporter.Singleton.Trace(typeof(ValidateHelper),ReportType.Error, "Keine Wertemenge gefunden");
					return true;
				}
				String sCurrentValue = (String)p_Table.GetValue(p_sAttrName, "attributeValue");
				if (sCurrentValue == null)
				{
					// es muss immer 1 Wert vorhanden sein
					drCurrentRow.SetColumnError("attributeValue", BaseTextPath + "ValueNotInAvailableValues");
					return false;
				}

				// cut ##
				String[] arrValues = sAvailableValues.TrimStart('#').Split(';');
				foreach (String sValue in arrValues)
				{
					if (sCurrentValue.CompareTo(sValue) == 0)
					{
						return true;
					}
				}
			}

			//there isn't any valid value in "availableValues"
			drCurrentRow.SetColumnError("attributeValue", BaseTextPath + "ValueNotInAvailableValues");
			return false;
		}

		/// <summary>
		/// Checks if the value of the column "attributeValue" is an existing directory on the disk.
		/// </summary>
		/// <param name="p_Table">AttributeTable with values.</param>
		/// <param name="p_sAttrName">Name of attribute to check.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckDirectoryExists(AttributeTable p_Table, String p_sAttrName)
		{
			DataRow	drCurrentRow  = p_Table.GetRow(p_sAttrName);
			if(drCurrentRow != null)
			{
				//do checking
				Object curInsertValue = drCurrentRow["attributeValue"];
				// The directory must exist on the machine at validation time. An empty value
				// fails.
				if(curInsertValue != DBNull.Value && Directory.Exists((String)curInsertValue) == true)
				{
					return true;
				}
			}
			drCurrentRow.SetColumnError("attributeValue", BaseTextPath + "DirectoryDoesNotExists");
			return false;
		}

		/// <summary>
		/// Checks if an IP Address has a valid form 
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
		/// <param name="p_sColName">Column name (actually the value column)</param>
		/// <returns>true if checks succeeded</returns>
		public static bool CheckValidityOfIPAddress(DataRow p_Row, String p_sColName)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			String sValue = p_Row[p_sColName] as String;
			String sName = null;
			
			//is a SLAVE IP Address empty then ignore rest of the checks
			try { sName = p_Row["attributeName"] as String; }
			catch {}
			// An empty slave address (any attributeName starting with "ipAddress" other than
			// "ipAddress1") is accepted without further checks. The first address must always be
			// filled.
			if(     sName != null 
				&& sName.StartsWith("ipAddress")
				&& sName != "ipAddress1"
				&& sValue == "")
			{
				return true;
			}

			if (sValue.IndexOf(" ") >= 0)
			{
				p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "HasInvalidChars", "Leerzeichen"));
				return false;
			}

			String[] sValueParts = sValue.Split('.');
			// Only the dotted four-part form is accepted. Each part must parse as a byte from 0 to
			// 255.
			if (sValueParts.Length != 4)
			{
				p_Row.SetColumnError(p_sColName, BaseTextPath + "IPConsistsOf4Bytes");
				return false;
			}

			StringBuilder sb = new StringBuilder();
			byte curByte = 0;
			foreach (String curByteString in sValueParts)
			{
				try
				{
					curByte = Convert.ToByte(curByteString);
				}
				catch (FormatException)
				{
					p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "FieldValueOutOfRange", curByteString, 0, 255));
					return false;
				}
				catch (OverflowException)
				{
					p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "FieldValueOutOfRange", curByteString, 0, 255));
					return false;
				}

				if (curByte == 0)
				{
					sb.Append('0');
				}
				else
				{
					sb.Append(curByteString.TrimStart('0'));
				}
				sb.Append('.');
			}

			// A valid address is written back to the row in its normalised form. The check
			// therefore changes the value.
			p_Row[p_sColName] = sb.ToString().TrimEnd('.');
			return true;
		}

		/// <summary>
		/// Checks if IP Address(es) has valid form(s)
		/// </summary>
		/// <param name="p_arrRows">DataRow array to extract the values (this is also the row with the error).</param>
		/// <param name="attribColName">Attribute Column Name (actually the value column)</param>
		/// <returns>true if checks succeeded</returns>
		public static bool CheckValidityOfIPAddress(DataRow[] p_arrRows, String attribColName)
		{
			bool bOk = true;
			foreach (DataRow curRow in p_arrRows)
			{
				if (CheckValidityOfIPAddress(curRow, attribColName) == false) { bOk = false; }
			}
			return bOk;
		}

		/// <summary>
		/// Checks if IP Address(es) has valid form(s) and are unique
		/// </summary>
		/// <param name="p_arrRows">DataRow array to extract the values (this is also the row with the error).</param>
		/// <param name="attribColName">Attribute Column Name (actually the value column)</param>
		/// <param name="objBaseColl">ObjectBaseCollection to compare with.</param>
		/// <returns>true if checks succeeded</returns>
		public static bool CheckValidityOfIPAddress(DataRow[] p_arrRows, String attribColName, ObjectBaseCollection objBaseColl)
		{
			// Uniqueness is checked only when every address has a valid format. One bad address
			// skips the whole uniqueness check.
			if (CheckValidityOfIPAddress(p_arrRows, attribColName) == false)
			{
				return false;
			}

			bool bOk = true;
			String attribName;
			foreach (DataRow curRow in p_arrRows)
			{
				//is a SLAVE IP Address empty then ignore the uniqueness check
				try
				{
					attribName = curRow["attributeName"] as String;
					// Empty slave addresses are skipped here too, so several empty slaves never
					// collide with each other.
					if(     attribName.StartsWith("ipAddress")
						&& attribName != "ipAddress1"
						&& ((curRow[attribColName]) as String) == "")
					{
						continue;
					}
				}
				catch {}

				// The per-row uniqueness check compares case-insensitively across every row of
				// every object in the collection.
				if (CheckAttributeValueUnique(curRow, objBaseColl, attribColName) == false)
				{
					bOk = false;
				}
			}
			return bOk;
		}

		/// <summary>
		/// Checks if a string represents a valid hexadecimal number (Uri.IsHexDigit).
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
		/// <param name="p_sColName">Column name.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckValidityOfHexString(DataRow p_Row, String p_sColName)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			String sResString = CheckValidityOfHexString(p_Row[p_sColName].ToString());
			if (sResString.Length > 0)
			{
				p_Row.SetColumnError(p_sColName, BaseTextPath + sResString);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if a string represents a valid positive number.
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
		/// <param name="p_sColName">Column name.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckValidityOfPositivInt(DataRow p_Row, String p_sColName)
		{
			// Positive here means 0 up to Int32.MaxValue, so 0 is accepted.
			return CheckValueRange(p_Row, p_sColName, 0, Int32.MaxValue);
		}

        /// <summary>
        /// Checks if a string contains one or more invalid characters.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Name of the column in the DataRow to be checked.</param>
        /// <param name="p_sCharSet">Set of characters used as invalid chars. Each following character of this string which occurs in the string value of column p_sColName, will result in a validation error.</param>
        /// <returns>Validation result TRUE if the string doesn't contain an invalid char, else FALSE and an error on the column.</returns>
        public static bool CheckInvalidChars(DataRow p_Row, String p_sColName, String p_sCharSet)
        {
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			// this isn't efficient, but this method is used to check 1-2 character columns only and the
			// string methods are to poor (and so dangerous) to serve this creteria.
			char[] arrChars = new char[p_sCharSet.Length];
			// Copies the set into a char array for IndexOfAny. An empty set rejects nothing.
			for(int i=p_sCharSet.Length-1; i>=0; --i)
			{
				arrChars[i] = p_sCharSet[i];
			}
			
			String sValue = p_Row[p_sColName].ToString();
			if(sValue.IndexOfAny(arrChars) >= 0)
			{
				p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "HasInvalidChars", p_sCharSet));
				return false;
			}

			return true;
        }

        /// <summary>
        /// Checks if a string contains only valid characters.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Name of the column in the DataRow to be checked.</param>
        /// <param name="p_sCharSet">Set of characters used as valid chars. For each character of the string value of column p_sColName, which isn't contained in p_sCharSet an error will be generated.</param>
        /// <returns>Validation result TRUE if the string contains only valid char, else FALSE and an error on the column.</returns>
        public static bool CheckValidChars(DataRow p_Row, String p_sColName, String p_sCharSet)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            String sValue = p_Row[p_sColName].ToString();
            String sFails = "";
            int n = 0;

            for (int i = 0; i < sValue.Length; i++)
            {
                for (n = 0; n < p_sCharSet.Length; n++)
                {
                    if (sValue[i] == p_sCharSet[n]) break;
                }
                // n reaches the set length only when no character matched, which marks sValue[i]
                // as invalid. Every invalid character is collected, duplicates included.
                if (n == p_sCharSet.Length)
                {
                    sFails = sFails + sValue[i];
                }
            }
            if (sFails.Length > 0)
            {
                p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "HasInvalidChars", sFails));
                return false;
            }
            return true;
        }

		/// <summary>
		/// Checks if an object name is a valid variable name (IEC61131-3 compatible).
		/// </summary>
		/// <remarks>
		/// A valid variable name can not begin with a numeral.	Valid variable names must not contain any space characters, but can 
		/// contain underscore characters.  Therefore names can only contain a mixture of upper and lower case characters, numerals and 
		/// under-scores.  When an underscore is used it will be ignored when comparing for instance with variable names in 
		/// an ST POU declaration, but it can be used to increase the legibility of an identifier.  For example you cannot declare variables 
		/// both named VALUE and Value, but you could declare a variable named VA_LUE and another named VAL_UE. 
		/// 
		/// The first character of a variable name cannot be an underscore. 
		/// 
		/// We have not imposed any limits on what length identifiers may be.  Presumably this may differ from vendor to vendor, so it is 
		/// recommended not to use exceedingly long identifiers to ensure maximum compatibility - 32 characters is a safe upper bound. 
		/// </remarks>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
		public static bool CheckValidVarName(DataRow p_Row, String p_sColName)
		{
			return CheckValidVarNameSpezial(p_Row, p_sColName, "");
		}

		/// <summary>
		/// Checks if a string is a valid variable name (IEC61131-3 compatible) except for a set of characters that have to be allowed sepcial within the variable name.
		/// </summary>
		/// <remarks>
		/// A valid variable name can not begin with a numeral.	Valid variable names must not contain any space characters, but can 
		/// contain underscore characters.  Therefore names can only contain a mixture of upper and lower case characters, numerals and 
		/// under-scores.  When an underscore is used it will be ignored when comparing for instance with variable names in 
		/// an ST POU declaration, but it can be used to increase the legibility of an identifier.  For example you cannot declare variables 
		/// both named VALUE and Value, but you could declare a variable named VA_LUE and another named VAL_UE. 
		/// 
		/// The first character of a variable name cannot be an underscore. 
		/// 
		/// </remarks>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
		/// <param name="p_AllowedSpezialCharacters">Set of characters that are allow to be spezial within the object name.</param>
		public static bool CheckValidVarNameSpezial(DataRow p_Row, String p_sColName, String p_AllowedSpezialCharacters)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			// is it even filled
			object oValue = p_Row[p_sColName];
			// DBNull and "" both count as empty. Any other value must be a string for the cast.
			if (oValue == DBNull.Value || ((String)oValue).Length == 0)
			{
				p_Row.SetColumnError(p_sColName, BaseTextPath + "ColumnValueEmpty");
				return false;
			}

			//it is filled, now do check it
			String sObjName = (String)oValue;
			int nErrIdx = ValidateHelper.CheckStringVarNameSpezial(sObjName, p_AllowedSpezialCharacters);
			// The index says which rule failed. 0 is the start character, and a positive value
			// points at whitespace, a second '_' or another bad character.
			if (nErrIdx == 0)
			{
				p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "VarNameStartsWith", ((String)oValue)[0]));
				return false;
			}
				
			if (nErrIdx > 0)
			{
				if (Char.IsWhiteSpace(sObjName[nErrIdx]))
				{
					p_Row.SetColumnError(p_sColName, BaseTextPath + "VarNameContainsWhiteSpace");
				}
				else if (sObjName[nErrIdx] == '_')
				{
					p_Row.SetColumnError(p_sColName, BaseTextPath + "VarNameContains2Underlines");
				}
				else
				{
					p_Row.SetColumnError(p_sColName, ResourceManager.Format(BaseTextPath + "VarNameContainsBadChar", sObjName[nErrIdx]));
				}
				return false;
			}

			return true;
		}
        /// <summary>
        /// Checks if the length of the given string is even.
        /// </summary>
        /// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
        /// <param name="p_sColName">Column name.</param>
        /// <returns>Validating result (true is OK).</returns>
        public static bool CheckEvenStringLength(DataRow p_Row, String p_sColName)
        {
            if ((p_Row == null) || (p_sColName == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
            }

            // DBNull converts to "", which has length 0 and passes as even.
            if (p_Row[p_sColName].ToString().Length % 2 != 0)
            {
                p_Row.SetColumnError(p_sColName, BaseTextPath + "ValueNotEven");
                return false;
            }
            return true;
        }

		/// <summary>
		/// Checks if all parts (values between separators) are integer values in range.
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
		/// <param name="p_sColName">Column name.</param>
		/// <param name="p_cSep">Separator between single values.</param>
		/// <param name="p_nMin">Minimum value.</param>
		/// <param name="p_nMax">Maximum value.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckIntegerParts(DataRow p_Row, String p_sColName, char p_cSep, int p_nMin, int p_nMax)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			String sColString = p_Row[p_sColName].ToString();
			if ( p_cSep != ' ' )
			{
				// Spaces are removed unless space itself is the separator, so "1, 2" is read as
				// "1" and "2".
				sColString = sColString.Replace(" ", "");
			}
			foreach(String sValue in sColString.Split(p_cSep))
			{
				String sResString = ValidateHelper.CheckIntegerFormat(sValue);
				if(sResString.Length > 0)
				{
					sResString = ResourceManager.Format(BaseTextPath + "FieldMustBeInt", sValue);
					p_Row.SetColumnError(p_sColName, sResString);
					return false;
				}
				// Each part is validated before this conversion, and an empty part fails as not an
				// integer.
				int nValue = Convert.ToInt32(sValue);
				if(nValue < p_nMin || nValue > p_nMax)
				{
					sResString = ResourceManager.Format(BaseTextPath + "FieldValueOutOfRange", sValue, p_nMin, p_nMax);
					p_Row.SetColumnError(p_sColName, sResString);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks if the value of a given column is one of the valid  code values of the IEC 61850 enum "ServiceType" (string based).
		/// </summary>
		/// <param name="p_Row">DataRow to extract the values (this is also the row with the error).</param>
		/// <param name="p_sColName">Column name.</param>
		/// <returns>Validating result (true is OK).</returns>
		public static bool CheckValidityOfValueType(DataRow p_Row, String p_sColName)
		{
			if((p_Row == null) || (p_sColName == null))
			{
				// hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
				// die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
				// speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
				// daher bis auf weiteres hier die Warnung fuer den Entwickler
				Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Row' or 'p_sColName'!");
			}

			String sValue = p_Row[p_sColName].ToString();
			// A value containing '|' is rejected, so it cannot match across two codes of the list.
			if(    sValue.IndexOf("|") >= 0
				|| Array.IndexOf("CFG|DIN|DOUT|AIN|AINF|AOUT|AOUTF".Split('|'), sValue) < 0)
			{
				p_Row.SetColumnError(p_sColName, BaseTextPath + "InvValueType");
				return false;
			}

			return true;
		}
		#endregion

		#region public Methods (for exclusive internal use)
        /// <summary>
        /// Checks if a string doesn't contain an object name forbidden for path use in Windows.
        /// </summary>
        /// <param name="row">Datarow with file/path name to tested.</param>
        /// <returns>Validation result TRUE if the file/path name doesn't use a forbidden object name, else FALSE with an error on column "attributeValue".</returns>
        public static bool CheckPathWellFormed(DataRow row)
        {
            string colName = "attributeValue";
            string value = row[colName] as string;

            // The length limit of 256 runs first. A too-long path on a non-visible row throws
            // there.
            if (false == CheckStringLength(row, colName, 256))
                return false;
            if (value == null)
                return true;

            // The path is split at backslashes. Every part is checked against the reserved device
            // names after upper-casing, so "con" is rejected as well.
            string[] pathParts = value.Split('\\');
            for (int i = 0; i < pathParts.Length; i++)
            {
                string curStr = pathParts[i];
                if (forbiddenWords.Contains(curStr.ToUpper()))
                {
                    row.SetColumnError(colName, BaseTextPath + "PathContainsReservedWords");
                    return false;
                }
                foreach (char forbiddenChar in forbiddenPathChars)
                {
                    if (curStr.IndexOf(forbiddenChar) != -1)
                    {
                        row.SetColumnError(colName, BaseTextPath + "PathContainsReservedChars");
                        return false;
                    }
                    // a drive colon is only allowed in the first part
                    if (i > 0 && curStr.IndexOf(':') != -1)
                    {
                        row.SetColumnError(colName, BaseTextPath + "PathContainsReservedChars");
                        return false;
                    }
                }
            }
            // A trailing backslash is removed and written back to the row.
            if (value.EndsWith("\\"))
            {
                row[colName] = value.TrimEnd('\\');
            }
            return true;
        }

        /// <summary>
        /// Checks if a string doesn't contain an char forbidden for file names in Windows.
        /// </summary>
        /// <param name="row">Datarow with file name to be tested.</param>
        /// <returns>Validation result TRUE if the file name doesn't use a forbidden object name, else FALSE with an error on column "attributeValue".</returns>
        public static bool CheckFileNameWellFormed(DataRow row)
        {
            string colName = "attributeValue";
            string value = row[colName] as string;

            if (value == null)
                return true;
            foreach (char forbiddenChar in forbiddenFileNameChars)
            {
                if (value.IndexOf(forbiddenChar) != -1)
                {
                    // Only the first forbidden character found is named in the message.
                    row.SetColumnError(colName, ResourceManager.Format(BaseTextPath + "HasInvalidChars", forbiddenChar.ToString()));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks a DataTable if the Columns given as an argument are all unique
        /// </summary>
        /// <param name="p_Table">DataTable that contains the columns of interest</param>
        /// <param name="p_arrColumns">Array of columnnames as string</param>
        /// <returns>true if columns are unique together</returns>
        public static bool CheckIfColumnsUnique(DataTable p_Table, String[] p_arrColumns)
        {
            bool result = true;

            String errorCaption = "";
            Hashtable htUniqueTable = new Hashtable();

            StringBuilder sb = null;

			foreach(DataRow row in p_Table.Rows)
			{
				// Deleted rows are skipped. Reading their current values would throw.
				if(row.RowState != DataRowState.Deleted)
				{
					sb = new StringBuilder();

					// Build unique hashkey
					for (int i = 0; i < p_arrColumns.Length; i++)
					{
							sb.Append(row[p_arrColumns[i]].ToString());
							sb.Append("\t");
					}
            
					String sRow = sb.ToString();

					if(htUniqueTable.ContainsKey(sRow) == false)
					{
						// Columns are joined with a tab after each value, so the values "a","bc"
						// and "ab","c" give different keys.
						htUniqueTable[sRow] = row;	
					}
					else
					{
						result = false;
                    
						// The message is built once, on the first duplicate. Several columns use
						// the resource "ColumnsNotUnique" followed by the number of columns, for
						// example "ColumnsNotUnique2", formatted with the column captions.
						if(errorCaption == "")
						{
							errorCaption = BaseTextPath;

							String[] curColumns = new String[p_arrColumns.Length];
							for(int i = 0; i < p_arrColumns.Length; i++)
							{
								curColumns[i] = BaseColumnPath + p_arrColumns[i];
							}

							if ( p_arrColumns.Length > 1 )
							{
								String sFormat = "ColumnsNotUnique"+p_arrColumns.Length.ToString();
								errorCaption += ResourceManager.Format(sFormat, curColumns);

							}
							else
							{
								errorCaption += "ColumnValueNotUnique";
							}
						}
						    
						// Both the first row seen with a key and the current duplicate get the
						// error on every listed column.
						DataRow dr		= (DataRow) htUniqueTable[sRow];
						for(int i = 0; i < p_arrColumns.Length; i++)
						{
							dr.SetColumnError(p_arrColumns[i], errorCaption);
							row.SetColumnError(p_arrColumns[i], errorCaption);
						}
					}
				}	
			}

			return result;
		}

        /// <summary>
        /// Extraction of visible attribute name.
        /// </summary>
        /// <param name="p_Row">DataRow with an attribute name.</param>
        /// <param name="p_VisibleAttrNameTable">Visible attribute name DataTable.</param>
        /// <returns>Visible name if available, otherwise Attribute name.</returns>
        protected static String GetVisibleAttributName(DataRow p_Row, DataTable p_VisibleAttrNameTable) {
            String sVisibleAttrName = p_Row["attributeName"].ToString();
            if (p_Row.Table.Columns.Contains("visibleNameId")
                && p_Row["visibleNameId"] != DBNull.Value)
            {
                // The visible name lookup quotes the id with doubled apostrophes. If nothing
                // matches, the raw attribute name is kept.
                DataRow[] visibleAttrNameRows = p_VisibleAttrNameTable.Select(String.Format("visibleNameId='{0}'", p_Row["visibleNameId"].ToString().Replace("'", "''")));
                if(visibleAttrNameRows.Length > 0) {
                    sVisibleAttrName = visibleAttrNameRows[0]["visibleName"].ToString();
                }
            }
            else if(p_Row.Table.Columns.Contains("visibleName")
                && p_Row["visibleName"] != DBNull.Value)
            {
                sVisibleAttrName = p_Row["visibleName"].ToString();
            }
            return sVisibleAttrName;
        }

		/// <summary>
		/// Routes the error mechanism of a DataTable to the global Reporter.
		/// </summary>
		/// <param name="p_Table">DataTable with error flags.</param>
		/// <param name="p_Sender">Plausi Object for the call back mechanism.</param>
        /// <param name="p_bIsAttrTable">TRUE = p_Table is an attribute table, else not.</param>
		public static void WriteTableErrors2Reporter(DataTable p_Table, Object p_Sender, bool p_bIsAttrTable)
        {
        }
		#endregion
        #endregion // public Methods (for general use)

        #region validate file name

        public static bool CheckValidFileName(String fileName)
        {
            foreach (char ch in forbiddenFileNameChars)
            {
                // Returns false on the first forbidden character. Unlike the row variant, it sets
                // no error.
                if (fileName.IndexOf(ch) != -1)
                    return false;
            }
            return true;
        }

        public static String CreateValidFileName(String fileName)
        {
            foreach (char ch in forbiddenFileNameChars)
            {
                // Every forbidden character is replaced by '_', so the result always passes
                // CheckValidFileName.
                fileName = fileName.Replace(ch,'_');
            }
            return fileName;
        }
        #endregion

        #region public Methods (for validation of a datatables)

        /// <summary>
        /// Find uniques from a selection of rows inside a datatable and criate a error if the rows are not unique. Empty values are accepted!
        /// </summary>
        /// <param name="p_bDoFilledCheck">Not filled values are accepted is TRUE.</param>
        /// <param name="p_sSelectedColName">Column Name which describes, which rows should be checked.</param>
        /// <param name="p_sValueColName">Column Name of the column that must contain uniques.</param>
        /// <param name="p_arrValidValues">String array with valid values (new non unique values).</param>
        /// <param name="p_Table">Datatable with the coulmns and rows.</param>
        /// <returns>True if all rows are unique, else false.</returns>
        public static bool CheckDataTableColumnValuesUniqueAndFilled(bool p_bDoFilledCheck, String p_sSelectedColName, String p_sValueColName, String[] p_arrValidValues,
            DataTable p_Table)
        {
            return CheckDataTableColumnValuesUniqueAndFilled(
                p_bDoFilledCheck, // check if each value is filled
                p_sSelectedColName, // check which rows (only use a selection)
                p_sValueColName,    // check this column
                p_arrValidValues,  // known valid/semi-valid valuess (aren't checkt)
                p_Table.Select("", "", DataViewRowState.CurrentRows)); // all current rows
        }

        /// <summary>
        /// Find uniques from a selection of rows inside a givven datarow array and criate a error if the rows are not unique. Empty values are accepted!
        /// </summary>
        /// <param name="p_bDoFilledCheck">Not filled values are accepted is TRUE.</param>
        /// <param name="p_sSelectedColName">Column Name which describes, which rows should be checked.</param>
        /// <param name="p_sValueColName">Column Name of the column that must contain uniques.</param>
        /// <param name="p_arrValidValues">String array with valid values (new non unique values).</param>
        /// <param name="p_arrValueRows">Datarow array with the rows.</param>
        /// <returns>True if all rows are unique, else false.</returns>
        public static bool CheckDataTableColumnValuesUniqueAndFilled(bool p_bDoFilledCheck, String p_sSelectedColName, String p_sValueColName, String[] p_arrValidValues,
            DataRow[] p_arrValueRows)
        {
            // No rows to check counts as a failure, not as success.
            if(p_arrValueRows == null || p_arrValueRows.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            
            // make a helper list to check if a found value is a valid (semi-unique) value
            int nValidCount = p_arrValidValues != null ? p_arrValidValues.Length : 0;
            Hashtable htValidValues = new Hashtable(nValidCount);
            for(int i=0; i<nValidCount; ++i)
			{
				htValidValues.Add(p_arrValidValues[i], i);
			}

            Hashtable htUniqueTable = new Hashtable(p_arrValueRows.Length);
            Object oValue;
            foreach(DataRow curRow in p_arrValueRows)
            {
                // only if the row is selected (not checktim the name)
                if(p_sSelectedColName == "" || Convert.ToBoolean(curRow[p_sSelectedColName]))
                {
                    oValue = curRow[p_sValueColName];
                    // DBNull never counts as a duplicate. It is marked as empty only when
                    // p_bDoFilledCheck is set.
                    if (oValue == DBNull.Value)
                    {
                        //empty if filled if selected
                        if (p_bDoFilledCheck)
                        {
                            curRow.SetColumnError(p_sValueColName, BaseTextPath + "ColumnValueEmpty");
                        }
                    }
                    else if (       htUniqueTable[oValue] == null //object is unique
                             ||     htValidValues.ContainsKey(oValue.ToString()) == true) //or  object is a valid none unique one
                    {
                        htUniqueTable[oValue] = curRow;
                    }
                    else
                    {
                        // The pair is marked only if the current row has no error on the column
                        // yet, which avoids overwriting earlier messages. The result is false
                        // either way.
                        if (curRow.GetColumnError(p_sValueColName) == "") //create error if there is no error found till now
                        {
                            ((DataRow)htUniqueTable[oValue]).SetColumnError(p_sValueColName, BaseTextPath + "ColumnValueNotUnique");
                            curRow.SetColumnError(p_sValueColName, BaseTextPath + "ColumnValueNotUnique");
                        }
                        bResult = false;
                    }
                }
            }
            return bResult;
        }



        /// <summary>
        /// Find the uniques among the rows from the selction in the datatables and criate a error if the rows are not unique. Empty values are accepted!
        /// The column combination of p_sValueColName1 and p_sValueColName2 must be unique.
        /// </summary>
        /// <param name="p_bDoFilledCheck">Not filled values are accepted is TRUE.</param>
        /// <param name="p_sSelectedColName">Column Name which describes, which rows should be checked.</param>
        /// <param name="p_sValueColName1">Colum Name 1 that, which holds values with the colum 2 that must contain uniques.</param>
        /// <param name="p_sValueColName2">Colum Name 2 that, which holds values with the colum 1 that must contain uniques.</param>
        /// <param name="p_arrValidValues">String array with valid values (new non unique values).</param>
        /// <param name="p_arrValueTables">datatables with the coulmns and rows.</param>
        /// <returns>True if all rows are unique, else false.</returns>
        public static bool CheckDataTable2ColumnValuesUniqueAndFilled(bool p_bDoFilledCheck, String p_sSelectedColName, 
            String p_sValueColName1, String p_sValueColName2, String[] p_arrValidValues, params DataTable[] p_arrValueTables)
        {
            if(p_arrValueTables == null || p_arrValueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            
            // make a helper list to check if a found value is a valid (semi-unique) value
            int nValidCount = p_arrValidValues != null ? p_arrValidValues.Length : 0;
            Hashtable htValidValues = new Hashtable(nValidCount);
            for(int i=0; i<nValidCount; ++i)
			{
				htValidValues.Add(p_arrValidValues[i], i);
			}

            Hashtable htUniqueTable = new Hashtable(p_arrValueTables[0].Rows.Count + (p_arrValueTables.Length > 1 ? p_arrValueTables[1].Rows.Count : 0));
            Object oValue1;
            Object oValue2;
            foreach (DataTable curValueTable in p_arrValueTables)
            {
                foreach (DataRow curRow in curValueTable.Rows)
                {
                    if (curRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    // only if the row is selected (not checktim the name)
                    if(p_sSelectedColName == "" || Convert.ToBoolean(curRow[p_sSelectedColName]))
                    {
                        oValue1 = curRow[p_sValueColName1];
                        oValue2 = curRow[p_sValueColName2];

                        // When p_bDoFilledCheck is set, an empty value is marked and the row
                        // leaves the uniqueness check. Without the flag, DBNull takes part with an
                        // empty text.
                        if (p_bDoFilledCheck)
                        {
                            //empty if filled if selected
                            if (oValue1 == DBNull.Value)
                            {
                                curRow.SetColumnError(p_sValueColName1, BaseTextPath + "ColumnValueEmpty");
                                continue;
                            }
                            if (oValue2 == DBNull.Value)
                            {
                                curRow.SetColumnError(p_sValueColName2, BaseTextPath + "ColumnValueEmpty");
                                continue;
                            }
                        }

					    // The key is the two values' texts placed directly after each other. Keys
					    // listed in p_arrValidValues may repeat.
					    if (     htUniqueTable.ContainsKey(oValue1.ToString()+oValue2.ToString()) == false //object is unique 
						    ||   htValidValues.ContainsKey(oValue1.ToString()+oValue2.ToString()) == true) //or  object is a valid none unique one
						{
							htUniqueTable[oValue1.ToString()+oValue2.ToString()] = curRow;
						}
						else
						{
							// Only the part after the last '$' of each column name is used for the
							// caption lookup.
							int n1 = p_sValueColName1.LastIndexOf('$')+1;
							String sValue1Name = p_sValueColName1.Substring(n1, p_sValueColName1.Length - n1);
							int n2 = p_sValueColName2.LastIndexOf('$')+1;
							String sValue2Name = p_sValueColName2.Substring(n2, p_sValueColName2.Length - n2);

							String sError = "";
							// With exactly two tables, the message also names both tables.
							// Otherwise the generic combined message is used.
							if (p_arrValueTables.Length != 2)
							{
								sError = ResourceManager.Format(ValidateHelper.BaseTextPath + "CombinedValueNotUnique", BaseColumnPath+sValue1Name, BaseColumnPath+sValue2Name);
							}
							else if (p_arrValueTables.Length == 2)
							{
								sError = ResourceManager.Format(ValidateHelper.BaseTextPath + "CombinedValueNotUnique2Tables", BaseColumnPath+sValue1Name, BaseColumnPath+sValue2Name,
									BaseTextPath+p_arrValueTables[0].TableName, BaseTextPath+p_arrValueTables[1].TableName);
							}

							((DataRow)htUniqueTable[oValue1.ToString()+oValue2.ToString()]).SetColumnError(p_sValueColName1, sError);
							((DataRow)htUniqueTable[oValue1.ToString()+oValue2.ToString()]).SetColumnError(p_sValueColName2, sError);
							curRow.SetColumnError(p_sValueColName1, sError);
							curRow.SetColumnError(p_sValueColName2, sError);
							bResult = false;
						}
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Make the column combination of p_sValueColName1 and p_sValueColName2 unique with renaming the values if needed
        /// </summary>
        /// <param name="p_bDoFilledCheck">Not filled values are accepted is TRUE.</param>
        /// <param name="p_sSelectedColName1">Column Name with the information if the rows of table 1 should be checked.</param>
        /// <param name="p_sSelectedColName2">Column Name with the information if the rows of table 2 should be checked.</param>
        /// <param name="p_sValueColName1">Colum Name 1 that, which holds values with the colum 2 that must contain uniques.</param>
        /// <param name="p_sValueColName2">Colum Name 2 that, which holds values with the colum 1 that must contain uniques.</param>
        /// <param name="p_arrValueTables">datatables with the coulmns and rows.</param>
        /// <returns>True if all rows are unique, else false.</returns>
        public static bool MakeDataTable2ColumnValuesUniqueAndFilled(bool p_bDoFilledCheck, String p_sSelectedColName1, String p_sSelectedColName2,
            String p_sValueColName1, String p_sValueColName2, params DataTable[] p_arrValueTables)
        {
            if(p_arrValueTables == null || p_arrValueTables.Length == 0)
            {
                return false;
            }

            // This method always returns true once the tables are present. Conflicts are resolved
            // by renaming, not reported.
            bool bResult = true;
            
			// Make a helper list of all values in all tables
			Hashtable htUniqueTable = new Hashtable(p_arrValueTables[0].Rows.Count);
            foreach (DataTable curValueTable in p_arrValueTables)
            {
                DataView curValueView = new DataView(curValueTable);
                // In the first pass, only unchanged rows that are selected in both selection
                // columns and have non-empty values are taken as the reserved combinations.
                curValueView.RowStateFilter = DataViewRowState.Unchanged;

                foreach (DataRowView curRow in curValueView)
                {
					if(    p_sSelectedColName1 != "" && curRow[p_sSelectedColName1] != DBNull.Value && Convert.ToBoolean(curRow[p_sSelectedColName1])
						&& p_sSelectedColName2 != "" && curRow[p_sSelectedColName2] != DBNull.Value && Convert.ToBoolean(curRow[p_sSelectedColName2])
						&& curRow[p_sValueColName1] != DBNull.Value && curRow[p_sValueColName2] != DBNull.Value)
					{
						String sValue1 = (String)curRow[p_sValueColName1];
						String sValue2 = (String)curRow[p_sValueColName2];
						if (sValue1.Length>0 && sValue2.Length>0)
						{
							htUniqueTable[sValue1+sValue2] = curRow.Row;
						}
					}
                }
                curValueView.Dispose();
            }

			// Check all modified rows, empty ones and correct if the combination of p_sValueColName1 and p_sValueColName2 isn't unique
			foreach (DataTable curValueTable in p_arrValueTables)
			{
				DataView curValueView = new DataView(curValueTable);
				// In the second pass, only modified rows are renamed. Added rows are not in the
				// ModifiedCurrent filter.
				curValueView.RowStateFilter = DataViewRowState.ModifiedCurrent;

				foreach (DataRowView curRow in curValueView)
                {
					if (curRow.Row.RowState != DataRowState.Deleted)
					{
						// A row takes part only if both selection columns are non-empty, non-null
						// and true. An empty selection column name excludes every row.
						if (    p_sSelectedColName1 != "" && curRow[p_sSelectedColName1] != DBNull.Value && Convert.ToBoolean(curRow[p_sSelectedColName1])
							&&  p_sSelectedColName2 != "" && curRow[p_sSelectedColName2] != DBNull.Value && Convert.ToBoolean(curRow[p_sSelectedColName2]))
						{
							// Empty if filled and selected
							Object oValue1 = curRow[p_sValueColName1];
							Object oValue2 = curRow[p_sValueColName2];
							if (p_bDoFilledCheck)
							{
								if (oValue1 == DBNull.Value)
								{
									curRow.Row.SetColumnError(p_sValueColName1, BaseTextPath + "ColumnValueEmpty");
									continue;
								}
								if (oValue2 == DBNull.Value)
								{
									curRow.Row.SetColumnError(p_sValueColName2, BaseTextPath + "ColumnValueEmpty");
									continue;
								}
							}


							// Renaming appends a three-digit counter, such as "Out_000" or
							// "Out_001". An existing "_NNN" counter is replaced rather than
							// stacked.
							int nPostfixCount = 0;
							String sValue2 = (String)curRow[p_sValueColName2];
							while (htUniqueTable.Contains(oValue1.ToString()+sValue2))
							{
								int n = sValue2.LastIndexOf('_');
								String sNewValue = "";
								String sPostfix = "";
								// A counter suffix is recognised only when the last '_' has
								// exactly three characters after it and those characters parse as
								// an integer. Otherwise the whole value is kept as the base.
								if (sValue2.Length >= 4 && n == sValue2.Length-4)
								{
									sNewValue = sValue2.Substring(0, n);
									sPostfix = sValue2.Substring(n+1, sValue2.Length-n-1);
									try
									{
										Convert.ToInt32(sPostfix);
									}
									catch
									{
										sNewValue = sValue2;
									}
								}
								else
								{
									sNewValue = sValue2;
								}
								// The renamed value is written into the row straight away. This
								// changes the caller's data, not only error flags.
								sValue2 = sNewValue + "_" + nPostfixCount.ToString("D3");
								curRow[p_sValueColName2] = sValue2;
								nPostfixCount++;
							}
							// Each accepted combination is added to the table, so later modified
							// rows in the same pass also avoid it.
							htUniqueTable.Add(oValue1.ToString()+sValue2, curRow);
						}
					}
                }
				curValueView.Dispose();
            }
            return bResult;
        }

        /// <summary>
        /// Check if a column of table views are leakless ascending.
        /// </summary>
        /// <param name="p_sSelectedColName">Column name which filters positiv rows.</param>
        /// <param name="p_sValueColName">Column name of the selected column which must contain ascending values.</param>
        /// <param name="p_arrValueViews">Data views which must be checked.</param>
        /// <returns>True if the whole table views are ok.</returns>
        public static bool CheckDataTableColumn_LeaklessAscendingValue(String p_sSelectedColName, String p_sValueColName, params DataView[] p_arrValueViews)
        {
            if (p_arrValueViews == null || p_arrValueViews.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            string sSortCriteria = p_sValueColName+" ASC";
            foreach (DataView curValueView in p_arrValueViews)
            {
                string sFilter = p_sSelectedColName + " = true";
                if (curValueView.RowFilter != null && curValueView.RowFilter.Length > 0)
                {
                    sFilter = curValueView.RowFilter + " AND " + sFilter;
                }

                // Rows come from the view's table filtered by the view's RowFilter and the
                // selection column, sorted ascending, so dr[0] holds the lowest value and dr[n-1]
                // the highest.
                DataRow[] dr = curValueView.Table.Select(sFilter, sSortCriteria);
                int n = dr.Length;

                if(n > 0)
                {
                    int nLowValue  = Convert.ToInt32(dr[0][p_sValueColName]);
                    int nHighValue = Convert.ToInt32(dr[n-1][p_sValueColName]);
                    // The selected values are gapless exactly when their count equals high - low +
                    // 1. For example, with 1,2,4 the count is 3 but 4 - 1 + 1 = 4, so a gap
                    // exists.
                    if(n != nHighValue-nLowValue+1)
                    {
                        String sErrorValues = "";
                        int nLastValue = 0;
                        int nLastPos   = nLowValue-1;
                        for(int i=0; i<n; i++)
                        {
                            nLastValue = Convert.ToInt32(dr[i][p_sValueColName]);
                            int nCountErroneous = 0;
                            // This lists each missing number between consecutive values. For 1,2,4
                            // the text is " '3'". At most 20 numbers are listed per gap, followed
                            // by " '...".
                            for(int nFoundValues = 1; nLastValue > nLastPos+nFoundValues; nFoundValues++)
                            {
                                sErrorValues += " '"+(nLastPos+nFoundValues)+"'";
                                if(++nCountErroneous >= 20)
                                {
                                    sErrorValues += " '...";
                                    break;
                                }
                            }
                            nLastPos = nLastValue;
                        }

                        // The error is set only on modified rows that have no error yet. Unchanged
                        // rows are never marked, even when they take part in the gap.
                        DataRow[] errorRows = curValueView.Table.Select(sFilter, sSortCriteria, DataViewRowState.ModifiedCurrent);
                        foreach(DataRow curRow in errorRows)
                        {
                            if(!(curRow.HasErrors))
                            {
                                curRow.SetColumnError(p_sValueColName, ResourceManager.Format(BaseTextPath + "ValueNotLeakless", sErrorValues));
							}
                        }
                        bResult = false;
                    }
                }
            }
            return bResult;
        }        
        
        /// <summary>
        /// Check if the column of a set of DataTables contain values between a min and max value.
        /// </summary>
        /// <param name="valueColumnName">Column name with the values to be checked.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="checkModifiedRowsOnly">true to check only values in modified rows.</param>
        /// <param name="valueTables">DataTables which must be checked.</param>
        /// <returns>True if all column values are in the given range or PLAUSI_PARTLY_SUCCEEDED.</returns>
        public static bool CheckDataTableColumnValuesMinMax(String valueColumnName, int minValue, int maxValue, bool checkModifiedRowsOnly, params DataTable[] valueTables)
        {
            return CheckDataTableColumnValuesMinMax(null, valueColumnName, minValue, maxValue, checkModifiedRowsOnly, valueTables);
        }

        /// <summary>
        /// Check if the column of a set of DataTables contain values between a min and max value.
        /// </summary>
        /// <param name="selectedColumnName">Column name which filters positiv rows (always checked).</param>
        /// <param name="valueColumnName">Column name with the values to be checked.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="checkModifiedRowsOnly">true to check only values in modified rows.</param>
        /// <param name="valueTables">DataTables which must be checked.</param>
        /// <returns>True if all column values are in the given range or PLAUSI_PARTLY_SUCCEEDED.</returns>
        public static bool CheckDataTableColumnValuesMinMax(String selectedColumnName, String valueColumnName, int minValue, int maxValue, 
            bool checkModifiedRowsOnly, params DataTable[] valueTables)
        {
            return CheckDataTableColumnValuesMinMax(selectedColumnName, valueColumnName, minValue, maxValue, checkModifiedRowsOnly, false, valueTables);
        }

        /// <summary>
        /// Check if the column of a set of DataTables contain values between a min and max value.
        /// </summary>
        /// <param name="selectedColumnName">Column name which filters positiv rows (always checked).</param>
        /// <param name="valueColumnName">Column name with the values to be checked.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="checkModifiedRowsOnly">true to check only values in modified rows.</param>
        /// <param name="ignoreDBNullValues">true to ignore DBNull values in selcted/modified rows.</param>
        /// <param name="valueTables">DataTables which must be checked.</param>
        /// <returns>True if all column values are in the given range or PLAUSI_PARTLY_SUCCEEDED.</returns>
        public static bool CheckDataTableColumnValuesMinMax(String selectedColumnName, String valueColumnName, 
            int minValue, int maxValue, bool checkModifiedRowsOnly, bool ignoreDBNullValues, params DataTable[] valueTables)
        {
            if (valueTables == null || valueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            DataRow[] arrRows = null;
            foreach (DataTable curValueTable in valueTables)
            {
                // check only modified rows if requested
                if (checkModifiedRowsOnly)
                {
                    arrRows = curValueTable.Select("", "", DataViewRowState.ModifiedCurrent);
                }
                else
                {
                    arrRows = curValueTable.Select("", "", DataViewRowState.CurrentRows);
                }
                foreach (DataRow curRow in arrRows)
                {
                    // A null selection column means every row counts. Otherwise the column must
                    // convert to a boolean.
                    if (selectedColumnName == null || Convert.ToBoolean(curRow[selectedColumnName]) == true)
                    {
                        Object oValue = curRow[valueColumnName];
                        if (ignoreDBNullValues && oValue == DBNull.Value)
                        {
                            // don't check DBNull values with ignoreDBNullValues enabled
                            continue;
                        }

                        // Without ignoreDBNullValues, DBNull is checked as 0. It fails only if 0
                        // lies outside [minValue; maxValue].
                        int nValue = Convert.ToInt32(oValue == DBNull.Value ? 0 : oValue);
                        if (nValue < minValue || nValue > maxValue)
                        {
                            curRow.SetColumnError(valueColumnName, ResourceManager.Format(BaseTextPath + "ValueOutOfRange", minValue, maxValue));
                            bResult = false;
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Check if the column of a set of DataTables contain values between a min and max value.
        /// </summary>
        /// <param name="selectedColumnName">Column name which filters positiv rows (always checked).</param>
        /// <param name="valueColumnName">Column name with the values to be checked.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Maximum value.</param>
        /// <param name="checkModifiedRowsOnly">true to check only values in modified rows.</param>
        /// <param name="ignoreDBNullValues">true to ignore DBNull values in selcted/modified rows.</param>
        /// <param name="valueTables">DataTables which must be checked.</param>
        /// <returns>True if all column values are in the given range or PLAUSI_PARTLY_SUCCEEDED.</returns>
        public static bool CheckDataTableColumnDoubleValuesMinMax(String selectedColumnName, String valueColumnName, 
            double minValue, double maxValue, bool checkModifiedRowsOnly, bool ignoreDBNullValues, params DataTable[] valueTables)
        {
            if (valueTables == null || valueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            DataRow[] arrRows = null;
            foreach (DataTable curValueTable in valueTables)
            {
                // check only modified rows if requested
                if (checkModifiedRowsOnly)
                {
                    arrRows = curValueTable.Select("", "", DataViewRowState.ModifiedCurrent);
                }
                else
                {
                    arrRows = curValueTable.Select("", "", DataViewRowState.CurrentRows);
                }
                foreach (DataRow curRow in arrRows)
                {
                    if (selectedColumnName == null || Convert.ToBoolean(curRow[selectedColumnName]) == true)
                    {
                        Object oValue = curRow[valueColumnName];
                        if (ignoreDBNullValues && oValue == DBNull.Value)
                        {
                            // don't check DBNull values with ignoreDBNullValues enabled
                            continue;
                        }

                        // DBNull is checked as 0.0 unless ignoreDBNullValues skips it. Conversion
                        // uses the current culture, not the en-US format.
                        double dValue = Convert.ToDouble(oValue == DBNull.Value ? 0 : oValue);
                        if (dValue < minValue || dValue > maxValue)
                        {
                            curRow.SetColumnError(valueColumnName, ResourceManager.Format(BaseTextPath + "DoubleValueOutOfRange2", minValue, maxValue));
                            bResult = false;
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Check if a row inside the column "variableAddress/variableSubAddress/valueTypeId" is unique in the given DataTable.
        /// </summary>
        /// <param name="p_Table">DataTable to be checked for uniqueness.</param>
        /// <param name="p_Row">DataRow which will be checked to be unique in the DataTable.</param>
        /// <returns>True if p_Row is an unique object in p_Table, else false with an error on the p_Row columns "variableAddress/variableSubAddress/valueTypeId".</returns>
        public static bool CheckUniqueValueObject(DataTable p_Table, DataRow p_Row)
        {
            if((p_Table == null) || (p_Row == null))
            {
                // hier kann eine Plausi-Methode nicht als Exception geworfen werden, da plausi anschliessend
                // die Exceptions der DatatableValidater-Klasse mitbravbeiten muss. Ohne weitere Codeänderung
                // speziell an der DatatableValidater-Klasse wird dieser Fehler als non-critical angezeigt. 
                // daher bis auf weiteres hier die Warnung fuer den Entwickler
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Invalid Parameters 'p_Table' or 'p_Row'!");
            }

            String sRowVariableAddress = p_Row["variableAddress"].ToString();
            String sRowVariableSubAddress = p_Row["variableSubAddress"].ToString();
            String sRowValueTypeId = p_Row["valueTypeId"].ToString();

            DataRow[] rows = p_Table.Select(String.Format("variableAddress = '{0}' AND variableSubAddress = '{1}' AND valueTypeId = '{2}'",
                sRowVariableAddress.Replace("'", "''"), sRowVariableSubAddress.Replace("'", "''"), sRowValueTypeId.Replace("'", "''")));

            if (rows.Length < 1)
            {
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Value object isn't element of p_Table!");
            }
            else if (rows.Length > 1)
            {
                String sError = ValidateHelper.BaseTextPath + "ValueObjectNotUnique";
                foreach (DataRow curRow in rows)
                {
                    curRow.SetColumnError("variableAddress", sError);
                    curRow.SetColumnError("variableSubAddress", sError);
                    curRow.SetColumnError("valueTypeId", sError);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check the length of the entries in a single column of all rows selected by the column p_sSelectedColName inside a one or more DataTables.
        /// </summary>
        /// <param name="p_sSelectedColName">Column Name which describes, which rows should be checked.</param>
        /// <param name="p_sValueColName">Column name which length shall be checked.</param>
        /// <param name="p_nMinLen">Minimum length of the entries.</param>
        /// <param name="p_nMaxLen">Maximum length of the entries.</param>
        /// <param name="p_arrValueTables">DataTables which must be checked.</param>
        /// <returns>True if the length is between min and max, else false.</returns>
        public static bool CheckDataTableColumnStringLength(String p_sSelectedColName, String p_sValueColName, int p_nMinLen, int p_nMaxLen, params DataTable[] p_arrValueTables)
        {
            if (p_arrValueTables == null || p_arrValueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            foreach (DataTable curValueTable in p_arrValueTables)
            {
                // Tables whose column is not a string column are traced and skipped, and they do
                // not affect the result.
                if (curValueTable.Columns[p_sValueColName].DataType != typeof(String))
                {
                    Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Der Typ der Spalte '" + p_sValueColName + "' ist nicht 'System.String'");
                    continue;
                }
                foreach (DataRow curRow in curValueTable.Rows)
                {
                    if (curRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    // Nur prüfen, wenn die Zeile gecheckt werden soll (Objekt Name nicht prüfen)
                    if (p_sSelectedColName == "" || Convert.ToBoolean(curRow[p_sSelectedColName]))
                    {
                        Object oValue = curRow[p_sValueColName];
                        if (oValue == DBNull.Value)
                        {
                            // DBNull is an error only when a minimum length above zero is
                            // required.
                            if (p_nMinLen > 0)
                            {
                                curRow.SetColumnError(p_sValueColName, BaseTextPath + "ColumnValueEmpty");
                                bResult = false;
                            }
                        }
                        else
                        {
                            //Felder, deren Inhalt vorne und/oder hinten getrimmt wird
                            String sCheckString = (String)oValue;
                            // Spaces, tabs, CR and LF are trimmed. The trimmed text is written
                            // back only if something was removed, and the length check then uses
                            // the trimmed length.
                            sCheckString = sCheckString.TrimStart(new char[] { ' ', '\t', '\n', '\r' });
                            sCheckString = sCheckString.TrimEnd(new char[] { ' ', '\t', '\n', '\r' });
                            if (sCheckString.Length < ((String)oValue).Length)
                            {
                                curRow[p_sValueColName] = sCheckString;
                            }

                            // prüfen, ob Zeichenkette leer ist, nicht leer darf und maximale Länge stimmt
                            if (sCheckString.Length < p_nMinLen || sCheckString.Length > p_nMaxLen)
                            {
                                curRow.SetColumnError(p_sValueColName, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMinLen, p_nMaxLen));
                                bResult = false;
                            }
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Check the length of the entries in a pair of columns within a DataTable, which are selected by the p_RowFilter expression.
        /// </summary>
        /// <param name="p_RowFilter">Row filter expression for selecting the table rows.</param>
        /// <param name="p_sValueColName1">Column name which length shall be checked.</param>
        /// <param name="p_sValueColName2">Column name which length shall be checked.</param>
        /// <param name="p_nMinLen1">Minimum length of the entries in column p_sValueColName1.</param>
        /// <param name="p_nMinLen2">Minimum length of the entries in column p_sValueColName2.</param>
        /// <param name="p_nMaxLen">Maximum length of the entries in column p_sValueColName1 and p_sValueColName2 together.</param>
        /// <param name="p_arrValueTables">DataTables which must be checked.</param>
        /// <returns>True if the length is between min and max, else false.</returns>
        public static bool CheckDataTable2ColumnStringLenght(String p_RowFilter, String p_sValueColName1, String p_sValueColName2,
            int p_nMinLen1, int p_nMinLen2, int p_nMaxLen, params DataTable[] p_arrValueTables)
        {
            if (p_arrValueTables == null || p_arrValueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            foreach (DataTable curValueTable in p_arrValueTables)
            {
                if (curValueTable.Columns[p_sValueColName1].DataType != typeof(String))
                {
                    Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Der Typ der Spalte '" + p_sValueColName1 + "' ist nicht 'System.String'");
                    continue;
                }
                else if (curValueTable.Columns[p_sValueColName2].DataType != typeof(String))
                {
                    Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Der Typ der Spalte '" + p_sValueColName2 + "' ist nicht 'System.String'");
                    continue;
                }

                DataRow[] curRows = null;
                if (p_RowFilter.Length > 0)
                {
                    // Only added and modified rows are checked. Unchanged rows are assumed to have
                    // passed before.
                    curRows = curValueTable.Select(p_RowFilter, "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent);
                }
                else
                {
                    curRows = curValueTable.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent);
                }

                foreach (DataRow curRow in curRows)
                {
                    Object oValue1 = curRow[p_sValueColName1];
                    Object oValue2 = curRow[p_sValueColName2];
                    // A DBNull in the first column ends the checks for that row, so the second
                    // column is not looked at. A DBNull in the second column ends them the same
                    // way.
                    if (oValue1 == DBNull.Value)
                    {
                        if (p_nMinLen1 > 0)
                        {
                            curRow.SetColumnError(p_sValueColName1, BaseTextPath + "ColumnValueEmpty");
                            bResult = false;
                        }
                        continue;
                    }
                    else if (oValue2 == DBNull.Value)
                    {
                        if (p_nMinLen2 > 0)
                        {
                            curRow.SetColumnError(p_sValueColName2, BaseTextPath + "ColumnValueEmpty");
                            bResult = false;
                        }
                        continue;
                    }

                    String sCheckString = (String)oValue1;
                    sCheckString = sCheckString.TrimStart(new char[] { ' ', '\t', '\n', '\r' });
                    sCheckString = sCheckString.TrimEnd(new char[] { ' ', '\t', '\n', '\r' });
                    if (sCheckString.Length < ((String)oValue1).Length)
                    {
                        curRow[p_sValueColName1] = sCheckString;
                    }

                    String sCheckString2 = (String)oValue2;
                    sCheckString2 = sCheckString2.TrimStart(new char[] { ' ', '\t', '\n', '\r' });
                    sCheckString2 = sCheckString2.TrimEnd(new char[] { ' ', '\t', '\n', '\r' });
                    if (sCheckString2.Length < ((String)oValue2).Length)
                    {
                        curRow[p_sValueColName2] = sCheckString2;
                    }

                    // prüfen, ob Zeichenkette leer ist, nicht leer darf und maximale Länge stimmt
                    if (sCheckString.Length < p_nMinLen1 || sCheckString.Length > p_nMaxLen)
                    {
                        curRow.SetColumnError(p_sValueColName1, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMinLen1, p_nMaxLen));
                        bResult = false;
                    }
                    if (sCheckString2.Length < p_nMinLen2 || sCheckString2.Length > p_nMaxLen)
                    {
                        curRow.SetColumnError(p_sValueColName2, ResourceManager.Format(BaseTextPath + "TextOutOfRange", p_nMinLen2, p_nMaxLen));
                        bResult = false;
                    }
                    // p_nMaxLen limits each column on its own and also the sum of both trimmed
                    // lengths. For example, 6 + 5 > 10 marks both columns.
                    if (sCheckString.Length + sCheckString2.Length > p_nMaxLen)
                    {
                        curRow.SetColumnError(p_sValueColName1, ResourceManager.Format(BaseTextPath + "TextCombinationToLong", p_nMaxLen));
                        curRow.SetColumnError(p_sValueColName2, ResourceManager.Format(BaseTextPath + "TextCombinationToLong", p_nMaxLen));
                        bResult = false;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Check all valid colums of a set of DataTables if the column contains only values with a valid variable name (IEC61131-3 compatible).
        /// Check all selected (as described by the column p_sSelectedColName) rows of the DataTable(s).
        /// </summary>
        /// <param name="p_sSelectedColName">Column name with flags which rows are perhaps inside the check.</param>
        /// <param name="p_sValueColName">Column name with the values which are instead inside the check.</param>
        /// <param name="p_arrValueTables">The DataTables with the columns in question.</param>
        /// <returns>True if all datatables could be checked without invalid values, otherwise false.</returns>
        public static bool CheckDataTableColumnStringVarName(String p_sSelectedColName, String p_sValueColName, params DataTable[] p_arrValueTables)
        {
            return CheckDataTableColumnStringVarNameSpezial(p_sSelectedColName, p_sValueColName, null, p_arrValueTables);
        }

        /// <summary>
        /// Check all valid colums of a set of DataTables if the column contains only values with a valid path (IEC61131-3 compatible).
        /// Check all selected (as described by the column p_sSelectedColName) rows of the DataTable(s).
        /// </summary>
        /// <param name="p_sSelectedColName">Column name with flags which rows are perhaps inside the check.</param>
        /// <param name="p_sValueColName">Column name with the values which are instead inside the check.</param>
        /// <param name="p_arrValueTables">The DataTables with the columns in question.</param>
        /// <returns>True if all datatables could be checked without invalid values, otherwise false.</returns>
        public static bool CheckDataTableColumnStringVarPath(String p_sSelectedColName, String p_sValueColName, params DataTable[] p_arrValueTables)
        {
            // '/' is the one extra character allowed, so path-like names such as "Bay1/Switch"
            // pass.
            return CheckDataTableColumnStringVarNameSpezial(p_sSelectedColName, p_sValueColName, "/", p_arrValueTables);
        }

        /// <summary>
        /// Check all valid colums of a set of DataTables if the column contains only values with a valid variable name (IEC61131-3 compatible).
        /// Check all selected (as described by the column p_sSelectedColName) rows of the DataTable(s).
        /// </summary>
        /// <param name="p_sSelectedColName">Column name with flags which rows are perhaps inside the check.</param>
        /// <param name="p_sValueColName">Column name with the values which are instead inside the check.</param>
        /// <param name="p_AllowedSpezialCharacters">Set of characters that are allow to be spezial within the object name.</param>
        /// <param name="p_arrValueTables">The DataTables with the columns in question.</param>
        /// <returns>True if all datatables could be checked without invalid values, otherwise false.</returns>
        public static bool CheckDataTableColumnStringVarNameSpezial(String p_sSelectedColName, String p_sValueColName, String p_AllowedSpezialCharacters, params DataTable[] p_arrValueTables)
        {
            if (p_arrValueTables == null || p_arrValueTables.Length == 0)
            {
                return false;
            }

            bool bResult = true;
            foreach (DataTable curValueTable in p_arrValueTables)
            {
                if (curValueTable.Columns[p_sValueColName].DataType != typeof(String))
                {
                    Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Error, "Der Typ der Spalte '" + p_sValueColName + "' ist nicht 'System.String'");
                    continue;
                }

                DataRow[] curRows = null;
                if (p_sSelectedColName.Length > 0)  
                {
                    // The selection column must be a boolean column that Select can compare with
                    // true.
                    curRows = curValueTable.Select(p_sSelectedColName + " = true", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent);
                }
                else
                {
                    curRows = curValueTable.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent);
                }
                foreach(DataRow curRow in curRows)
				{
                    // Per-row results are only set as column errors. The returned value stays true
                    // once the tables are present.
                    CheckValidVarNameSpezial(curRow, p_sValueColName, p_AllowedSpezialCharacters);
				}
            }
            return bResult;
        }


		/// <summary>
		/// Check if a string contains only valid variable name chars.
		/// </summary>
		/// <param name="p_sString">String to be checked on valid or invalid chars.</param>
		/// <param name="p_AllowedSpezialCharacters">Set of characters that are allow to be spezial within the object name.</param>
		/// <returns>-1 if the whole string is a valid IEC 61131-3 string or the position of the first invalid char. the "-1" if not.</returns>
		public static int CheckStringVarNameSpezial(String p_sString, String p_AllowedSpezialCharacters)
		{
			// The first character must be a letter. The return value 0 therefore always means a
			// bad start.
			if (false == Char.IsLetter(p_sString, 0)) return 0;

			int nIdx;

			// Whitespace is reported before other characters, at the position of the first space,
			// then tab, then CR, then LF found.
			if((nIdx = p_sString.IndexOf(" ")) >= 0 || (nIdx = p_sString.IndexOf("\t")) >= 0
				|| (nIdx = p_sString.IndexOf("\r")) >= 0 || (nIdx = p_sString.IndexOf("\n")) >= 0)
			{
				return nIdx;
			}

			for (int i=0; i<p_sString.Length; i++)
			{
                // don't allow two underlines in sequence
                if (p_sString[i] == '_' && p_sString[i - 1] == '_') return i;
				// is char an invalid?
				if (p_sString[i] != '_' && false == Char.IsLetterOrDigit(p_sString, i))
				{
					// A null or empty p_AllowedSpezialCharacters allows nothing beyond letters,
					// digits and single underscores.
					if (p_AllowedSpezialCharacters == null || p_AllowedSpezialCharacters.IndexOf(p_sString[i]) < 0)
					{
						return i;
					}
				}
			}

			// valid string
			return -1;
		}

        /// <summary>
        /// Create an unique string for the p_htUsedValues array.
        /// If the value is used before, add a cconsequential number to the value if the value is integer like or the text 'copy' at the beginning.
        /// </summary>
        /// <param name="p_sCurValue">Current value (which must be checked)</param>
        /// <param name="p_htUsedValues">To be an unique value the value will be checked against the values of this array.</param>
        /// <param name="p_nMaxLen">Max length of the string in column.</param>
        /// <param name="p_bMakePrefix">TRUE prefix the value with 'copy' to create an unique value.</param>
        /// <returns>Unique string value.</returns>
        public static string CreateUniqueStringValue(string p_sCurValue, System.Collections.Hashtable p_htUsedValues, int p_nMaxLen, bool p_bMakePrefix)
        {
            string sValue = string.Empty;

            // get translation
            RequestObject req = new RequestObject(RequestObject.RequestType.RequestTranslation);
            req.Data = p_sCurValue;
            Manager.Singleton.DoRequest(req);
            if (req.Status == RequestObject.RequestStatus.Error)
            {
                if (req.Exception != null) { throw req.Exception; };
                throw new InfoException("Unknown Error in 'RequestTranslation'");
            }
            sValue = req.Result.ToString();

            // Surrounding whitespace is removed before the comparison, so " Pump" and "Pump" count
            // as the same value.
            sValue = sValue.Trim();

            if (p_bMakePrefix)
            {
                String sPrefix = "Copy of ";
                // The prefix is added again until the value is free, so the results go "Copy of
                // X", then "Copy of Copy of X", and so on. The p_nMaxLen limit is not applied on
                // this branch.
                while (p_htUsedValues.ContainsValue(sValue))
                {
                    sValue = sPrefix + sValue;
                }
            }
            else
            {
                String sFormat = "{0} ({1})";
                // The value 4 reserves room for " (n)" with a one-digit counter. For example, with
                // p_nMaxLen = 10 and "Transformer" already used, the base is cut to "Transf",
                // which gives "Transf (1)".
                int nFormatLen = 4;
                String sTest = sValue;
                if (p_htUsedValues.ContainsValue(sValue)
                && ((sValue.Length + nFormatLen) > p_nMaxLen))
                {
                    sTest = sValue.Substring(0, (p_nMaxLen - nFormatLen));
                    sValue = sTest;
                }

                int nCurMax = 10;
                int i = 1;
                string sErr;
                while (p_htUsedValues.ContainsValue(sValue))
                {

                    // When i reaches 10, 100 and so on, the counter gains one digit. If the next
                    // candidate would then exceed p_nMaxLen, one character is cut from the base
                    // text. When the base text becomes empty, a CriticalException is thrown.
                    if (i == nCurMax && (sValue.Length + 1) > p_nMaxLen)
                    {
                        nCurMax = nCurMax * 10;
                        sTest = sTest.Remove((sTest.Length - 1), 1);
                        if (sTest.Length == 0)
                        {
                            sErr = string.Format("Maximum allowed string size '{0}' exceeded!", p_nMaxLen);
                            Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Warning, sErr);
                            throw new CriticalException(sErr);

                        }
                    }
                    // If the current candidate already ends in " (digits)", that suffix is
                    // stripped before the next number is added. This gives "Pump (2)" rather than
                    // "Pump (1) (2)".
                    int nBraceStart = sValue.LastIndexOf(" (");
                    int nBraceEnd = sValue.LastIndexOf(")");
                    if (nBraceStart < nBraceEnd)
                    {
                        int nChck = nBraceStart + 2;
                        for (; nChck < nBraceEnd; nChck++)
                        {
                            if ("0123456789".IndexOf(sValue[nChck]) < 0)
                                break;
                        }
                        // The digit loop runs to the closing brace only when every character
                        // between " (" and ")" is a digit. Only then does the text count as a
                        // counter suffix.
                        if (nChck >= nBraceEnd)
                        {
                            sTest = sValue.Substring(0, nBraceStart);
                            sValue = sTest;
                        }
                    }
                    // Each pass produces the next candidate "base (i)". With "Pump" and "Pump (1)"
                    // both used, this yields "Pump (1)" and then "Pump (2)".
                    sValue = string.Format(sFormat, sTest, i);
                    i++;
                }
                sValue = sValue.TrimStart();
            }
            return sValue;
        }

        /// <summary>
        /// Create an unique integer number for the p_htUsedValues array.
        /// If the value is used before, set a new value in the range of p_nMinValue and p_nMaxValue.
        /// </summary>
        /// <param name="p_sCurValue">Current value (which must be checked)</param>
        /// <param name="p_htUsedValues">To be an unique value the value will be checked against the values of this array.</param>
        /// <param name="p_nMinValue">Minimum value</param>
        /// <param name="p_nMaxValue">Maximum value</param>
        /// <returns>string with a unique integer value.</returns>
        public static string CreateUniqueIntegerValue(string p_sCurValue, System.Collections.Hashtable p_htUsedValues,
            int p_nMinValue, int p_nMaxValue)
        {
            string sValue = p_sCurValue;
            sValue = sValue.TrimStart();
            sValue = sValue.TrimEnd();

            // The input must parse as an Int32, or Convert throws. A value outside [p_nMinValue;
            // p_nMaxValue] is replaced by p_nMinValue.
            int value = Convert.ToInt32(sValue);
            if (value < p_nMinValue || value > p_nMaxValue)
            {
                value = p_nMinValue;
            }

            // With an empty table of used values, the (possibly clamped) value is returned
            // unchanged.
            if (p_htUsedValues.Count > 0)
            {
                if (false == p_htUsedValues.ContainsValue(value.ToString()))
                    return value.ToString();

                // Next the method tries one above the highest used value. For example, with used
                // {"3","7"}, range 1..9 and input 3, the result is 8.
                value = p_nMinValue - 1;

                // Every used value must parse as an integer, or Convert throws inside this loop.
                foreach (String curUsedValue in p_htUsedValues.Values)
                {
                    if (value < Convert.ToInt32(curUsedValue))
                        value = Convert.ToInt32(curUsedValue);
                }
                value++;
                if (value <= p_nMaxValue)
                {
                    return value.ToString();
                }

                // If max+1 lies beyond p_nMaxValue, the range is searched from the bottom for the
                // first free number. With used {"1","3","7"} and range 1..7, the result is 2.
                value = p_nMinValue;
                for (; value <= p_nMaxValue; value++)
                {
                    if (false == p_htUsedValues.ContainsValue(value.ToString()))
                        return value.ToString();
                }
                StringBuilder sb = new StringBuilder("Can't find unique integer value in value range ");
                sb.AppendFormat("[{0};{1}]!", p_nMinValue.ToString(), p_nMaxValue.ToString());
                String sError = sb.ToString();
                Reporter.Singleton.Report(typeof(ValidateHelper), ReportType.Warning, sError);
                Reporter.Singleton.Trace(typeof(ValidateHelper), ReportType.Warning, sError);
                // When the whole range is taken, the method reports the problem and returns
                // p_nMinValue - 1. This value lies outside the range, and callers can test for it.
                value = p_nMinValue - 1;
            }
            return value.ToString();
        }
        #endregion // public Methods (for validation of a datatables)
    }
}
