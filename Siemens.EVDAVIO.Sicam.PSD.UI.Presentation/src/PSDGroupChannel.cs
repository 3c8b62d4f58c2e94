namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
  using System.Collections;
  using System.Drawing;

  using common = Siemens.EVDAVIO.Sicam.PSD.Common;
  using business = Siemens.EVDAVIO.Sicam.PSD.UI.Business;

  ///<summary>
  ///This class implements the Presentation for the PSDGroupChannel object.
  ///</summary>
  public class PSDGroupChannel : PSDGroupBase
  {
    #region private member variables

    /// <summary>
    /// These caches are static, so every instance of this class shares them. Each is built on first
    /// access and then reused.
    /// </summary>
    private static Hashtable s_TranslationTable = null;
    private static Hashtable s_HelpTable = null;

    #endregion

    #region public methods

    public static void SaveClassSessionData(common.SessionManager sessionManager)
    {
    }

    #endregion

    #region protected properties

    ///<summary>
    ///Returns a Hashtable with PropertyDescriptors that are used in the PropertyBrowser to
    ///overwrite the ReadOnlyness of properties 
    ///</summary>
    protected override Hashtable TranslationTable
    {
      get
      {
        // This check has no lock. Concurrent first callers could each build the table, and the
        // last assignment wins.
        if (s_TranslationTable == null)
        {
          s_TranslationTable = FillTranslationFromBusinessToView();
        }
        return s_TranslationTable;
      }
    }

    ///<summary>
    ///Returns a Hashtable with PropertyDescriptors that are used in the PropertyBrowser to
    ///overwrite the HelpString of properties 
    ///</summary>
    protected override Hashtable HelpTable
    {
      get
      {
        // The help table is built lazily, with the same sharing as the translation table.
        if (s_HelpTable == null)
        {
          s_HelpTable = FillHelpTable();
        }
        return s_HelpTable;
      }
    }

    #endregion

    #region public properties

    /// <summary>
    /// Returns the type name for objects of this type (readonly)
    /// </summary>
    public static string TypeName_static
    {
      // The type name is read from the resource manager again on every access.
      get
      {
        string source = @"##/Resources/PSDGroupChannel/TypeName";
        ResourceManager theResourceManager = ResourceManager.Singleton;
        return theResourceManager.GetText(source);
      }
    }

    /// <summary>
    /// Provides the icon for this object
    /// </summary>
    /// <param name="p_Width">desired icon width</param>
    /// <param name="p_Height">desired icon height</param>
    /// <returns>null if no icon was found</returns>
    public static Icon Icon_static(int p_Width, int p_Height)
    {
      return common.ResourceManager.GetIcon("PSDGroupChannel.ico", p_Width, p_Height);
    }
    #endregion


    #region overrides of base class

    /// <summary>
    /// Returns the type name for objects of this type (readonly)
    /// </summary>
    public override string TypeName
    {
      get { return TypeName_static; }
    }

    /// <summary>
    /// Provides the icon for this object
    /// </summary>
    /// <param name="p_Width">desired icon width</param>
    /// <param name="p_Height">desired icon height</param>
    /// <returns>null if no icon was found</returns>
    public override Icon Icon(int p_Width, int p_Height)
    {
      return Icon_static(p_Width, p_Height);
    }

    #endregion

    #region constructor

    public PSDGroupChannel(business.IObjectBase p_iBusinessObject)
      : base(p_iBusinessObject)
    {
    }

    #endregion

    #region static test methods

    /// <summary>
    /// This prints a report of the type-name and icon lookups, and returns false if any of them
    /// throws. A null icon throws on icon.Size, which is then reported as not found.
    /// </summary>
    public static bool ModulTest()
    {
      common.PrintManager thePrinter = common.PrintManager.Singleton;
      thePrinter.AddHeading(1, "Presentation.PSDGroupChannel.ModulTest()");

      bool result = true;

      thePrinter.AddHeading(2, "Get TypeName for PSDGroupChannel");
      try
      {
        thePrinter.AddParameter("TypeName = ", TypeName_static);
      }
      catch
      {
        thePrinter.AddError("TypeName not found!");
        result = false;
      }

      thePrinter.AddHeading(2, "Get Icon for PSDGroupChannel");
      try
      {
        Icon icon = Icon_static(16, 16);
        thePrinter.AddParameter("Icon (16*16) = ", icon.Size.ToString());
      }
      catch
      {
        thePrinter.AddError("Icon (16*16) not found!");
        result = false;
      }
      // The 32x32 check is separate, so each size is reported on its own.
      try
      {
        Icon icon = Icon_static(32, 32);
        thePrinter.AddParameter("Icon (32*32) = ", icon.Size.ToString());
      }
      catch
      {
        thePrinter.AddError("Icon (32*32) not found!");
        result = false;
      }

      return result;
    }

    #endregion

    #region presentation presentation
    ///<summary>
    ///Tests the presentation layer for the specific BusinessObject
    ///</summary>
    ///<returns>false - if errors were found</returns>
    public override bool ObjectTest()
    {
      common.PrintManager thePrinter = common.PrintManager.Singleton;
      thePrinter.AddHeading(3, "Presentation.PSDGroupChannel.ObjectTest()");
      return base.ObjectTest();
    }
    #endregion
  }
}
