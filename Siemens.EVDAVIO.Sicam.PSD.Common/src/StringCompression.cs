using System;



namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
  /// String tools.
	/// </summary>
	public class StringCompression
	{
    /// <summary>
    /// calculate the length of the value name
    /// </summary>
    public static int GetInfoNameLength (string p_strName, char p_chDivider)
    {
      // Without the divider the whole name counts, e.g. "a.b.Value" with '.' gives 5 and "Value"
      // gives 5.
      int divider = p_strName.LastIndexOf (p_chDivider);
      string sValueName = "";

      if (divider >= 0)
      {
        sValueName = p_strName.Remove (0, divider + 1);
      }
      else
      {
        sValueName = p_strName;
      }

      return sValueName.Length;
    }

    /// <summary>
    /// Shrinks a value name by cutting off characters from the value
    /// and from the middle of the hierarchy string left to the value
    /// </summary>
    /// <remarks>
    /// This method is useful to avoid overlapping in UI labels
    /// </remarks>
    /// <param name="p_strName">Value name to shorten, includes hierarchy left to the value</param>
    /// <param name="p_chDivider">Separates hierarchy and value</param>
    /// <param name="p_dMaxLen">Total maximum name length</param>
    /// <param name="p_nMaxInfoLen">Maximum info length</param>
    /// <returns>shortened name</returns>
    public static string ShrinkValueName (string p_strName, char p_chDivider, int p_dMaxLen, 
      int p_nMaxInfoLen)
    {
      int divider = p_strName.LastIndexOf (p_chDivider);
      string sValueName = "";
      string strHierName = "";

      if(divider >= 0)
      {
        sValueName = p_strName.Remove (0, divider + 1);
        // Removes the divider and everything after it, leaving the hierarchy part, e.g.
        // "a.b.Value" gives "a.b".
        strHierName = p_strName.Remove (divider, 
          sValueName.Length + 1);
      }
      else 
      {
        sValueName = p_strName;
      }

      // A zero info length means the whole value name, capped at max minus 16, e.g. 48 for a limit
      // of 64.
      if (p_nMaxInfoLen == 0)
      {
        p_nMaxInfoLen = sValueName.Length;

        if (p_nMaxInfoLen > p_dMaxLen - 16)
        {
          p_nMaxInfoLen = p_dMaxLen - 16;
        }          
      }

      // Room for the hierarchy; 11 is subtracted for the divider and the five start characters
      // plus the joining underscore.
      int dMaxHierLen = p_dMaxLen - 
        (11 + p_nMaxInfoLen);

      // Too little room keeps five hierarchy characters and shrinks the value to max minus 16
      // instead.
      if (dMaxHierLen < 5 )
      {
        dMaxHierLen = 5;
        p_nMaxInfoLen = p_dMaxLen - 4 - 12;
      }

      // shorten value name and hierarchy
      sValueName = ShrinkOnlyValueName (sValueName, 
        p_nMaxInfoLen, false);
      strHierName = ShrinkOnlyPathName (strHierName, 
        5, dMaxHierLen, false);

      // Check whether value name starts with X plus 2 hex digits
      // This definition conflicts with SICAM88 convention where values with 23 character
      // addresses start with nn. Names that start with X should be avoided surely.
      if (sValueName.StartsWith("X") || sValueName.StartsWith("x"))
      {
        if (sValueName.Length >= 3)
        {
          string s = sValueName.Substring (1, 2);
          if (Uri.IsHexDigit(s[0]) && Uri.IsHexDigit(s[1]))
            sValueName = '\\' + sValueName;
        }
      }

      // concatenate value name and hierarchy path again												
      if(!String.Equals(strHierName, String.Empty)) 
      {
        return (strHierName + '\\' + sValueName );
      }

      return sValueName;
    }



    /// <summary>
    /// Shrinks a value name by cutting off characters from the value
    /// and from the middle of the hierarchy string left to the value
    /// </summary>
    /// <remarks>
    /// This method is useful to avoid overlapping in UI labels
    /// </remarks>
    /// <param name="p_strName">Value name to shorten, includes hierarchy left to the value</param>
    /// <param name="p_chDivider">Separates hierarchy and value</param>
    /// <param name="p_dMaxLen">Total maximum name length</param>
    /// <returns>shortened name</returns>
    public static string ShrinkValueName (string p_strName, char p_chDivider, int p_dMaxLen) 
    {
      int divider = p_strName.LastIndexOf (p_chDivider);
      string sValueName = "";
      string strHierName = "";

      if(divider >= 0)
      {
        sValueName = p_strName.Remove (0, divider + 1);
        strHierName = p_strName.Remove (divider, 
          sValueName.Length + 1);
      }
      else 
      {
        sValueName = p_strName;
      }

      // shorten value name and hierarchy
      sValueName = ShrinkOnlyValueName (sValueName, 
        p_dMaxLen - 4 - 12 , false);
      strHierName = ShrinkOnlyPathName (strHierName, 
        5, 5, false);

      // Check whether value name starts with X plus 2 hex digits
      // This definition conflicts with SICAM88 convention where values with 23 character
      // addresses start with nn. Names that start with X should be avoided surely.
      if (sValueName.StartsWith("X") || sValueName.StartsWith("x"))
      {
        if (sValueName.Length >= 3)
        {
          string s = sValueName.Substring (1, 2);
          if (Uri.IsHexDigit(s[0]) && Uri.IsHexDigit(s[1]))
            sValueName = '\\' + sValueName;
        }
      }

      // concatenate value name and hierarchy path again												
      if(!String.Equals(strHierName, String.Empty)) 
      {
        return (strHierName + '\\' + sValueName );
      }

      return sValueName;
    }

    /// <summary>
    /// Shrinks a value name to a maximum of 64 characters by cutting off characters
    /// from the value and from the middle of the hierarchy string left to the value
    /// </summary>
    /// <remarks>
    /// This method is useful to avoid overlapping in UI labels
    /// </remarks>
    /// <param name="p_strName">Value name to shorten, includes hierarchy left to the value</param>
    /// <param name="p_chDivider">Separates hierarchy and value</param>
    /// <returns>shortened name</returns>
    public static string ShrinkValueName (string p_strName, char p_chDivider)
    {
      return ShrinkValueName(p_strName, p_chDivider, 64);
    }

    /// <summary>
    /// Shrinks a value name to a maximum of max characters
    /// </summary>
    /// <remarks>
    /// Shortens attribute name by cutting off characters 
    /// </remarks>
    /// <param name="p_strName">Name to shorten</param>
    /// <param name="p_dMaxNameLength">Total maximum name length</param>
    /// <param name="p_bReplaceSpecialCharacters">True to replace special characters first</param>
    /// <returns>shortened name</returns>
    public static string ShrinkOnlyValueName (string p_strName, int p_dMaxNameLength, bool p_bReplaceSpecialCharacters)
    {
      string newName = p_strName;

      if (p_bReplaceSpecialCharacters)
        newName = ReplaceSpecialCharacters(p_strName);

      string tempName = null;
      if(newName.Length > p_dMaxNameLength)
      {
        tempName = newName.Substring(0, p_dMaxNameLength);
      }
      else
      {
        tempName = newName;
      }

      return tempName;
    }

    public static string ShrinkOnlyPathName (string p_strHierName, 
      int p_dStartNum, int p_dEndNum, bool p_bReplaceSpecialCharacters)
    {
      string newName = p_strHierName;

      if (p_bReplaceSpecialCharacters)
        newName = ReplaceSpecialCharacters(p_strHierName);

      // Short names stay as they are, e.g. up to 11 characters for 5 and 5, since cutting would
      // not shorten them.
      if (newName.Length <= p_dStartNum + p_dEndNum + 1)
        return newName;

      string strLeft = newName.Substring(0,  p_dStartNum);
      string strDivider = "_";
      string strRight = newName.Substring(newName.Length - p_dEndNum, p_dEndNum);	
      // When the left part already ends with '_', the right part takes one more character in place
      // of the divider, so the length stays the same.
      if(strLeft[strLeft.Length - 1] == '_')
      {
        strRight = newName.Substring(newName.Length - p_dEndNum - 1, p_dEndNum + 1);	
        strDivider = "";
      }
      // A leading '_' on the right is dropped so no double underscore appears; the result is then
      // one character shorter.
      if(strRight[0] == '_')
      {
        strRight = newName.Substring(newName.Length - p_dEndNum + 1, p_dEndNum - 1);	
      }
      string tempName = strLeft + strDivider + strRight;
      return tempName;
    }

    /// <summary>
    /// Replaces german umlauts transliterated and other special characters.
    /// </summary>
    public static string ReplaceSpecialCharacters (string p_strIn)
    {
      string strRetVal = p_strIn;
      strRetVal = strRetVal.Replace("Ä", "Ae");
      strRetVal = strRetVal.Replace("ä", "ae");
      strRetVal = strRetVal.Replace("Ö", "Oe");
      strRetVal = strRetVal.Replace("ö", "oe");
      strRetVal = strRetVal.Replace("Ü", "Ue");
      strRetVal = strRetVal.Replace("ü", "ue");
      strRetVal = strRetVal.Replace("ß", "ss");
      strRetVal = strRetVal.Replace("=", "EQ");
      strRetVal = strRetVal.Replace("<", "SM");
      strRetVal = strRetVal.Replace(">", "GR");

      //if name starts with number, append "n"
      if (strRetVal.IndexOfAny(new char[]{'1','2','3','4','5','6','7','8','9','0'}) == 0)
      {
        strRetVal = 'n' + strRetVal; //fängt mit Zahl an, daher "n" vorne ran
      }

      //alle Leerzeichen und Bindestriche durch "_" ersetzen
      for (int i = 0; i < strRetVal.Length; i++)
      {
        // Replace changes every occurrence of that character in the whole string, not just this
        // one; a repeat right after '_' is removed instead.
        if (!Char.IsLetterOrDigit(strRetVal, i))
        {
          if (i > 0 && strRetVal[i - 1] == '_')
          {
            strRetVal = strRetVal.Remove(i, 1); //doppelte weg
            i--;
          }
          else
            strRetVal = strRetVal.Replace(strRetVal[i], '_'); //sonst replace
        }
      }
      // The trimming can leave an empty string for names with no letters or digits.
      strRetVal = strRetVal.TrimStart('_'); //falls namen mit "_" anfangen, weg damit
      strRetVal = strRetVal.TrimEnd('_'); //falls namen mit "_" enden, weg damit
      return strRetVal;
    }
	}
}
