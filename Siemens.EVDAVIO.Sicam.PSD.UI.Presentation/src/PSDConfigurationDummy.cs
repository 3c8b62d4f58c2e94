namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
  using System.Drawing;
  using common = Siemens.EVDAVIO.Sicam.PSD.Common;
  using business = Siemens.EVDAVIO.Sicam.PSD.UI.Business;

  ///<summary>
  ///This class implements the Presentation for the PSDConfigurationDummy object.
  ///</summary>
  public class PSDConfigurationDummy : PSDGroupBase
  {
    #region public properties

    /// <summary>
    /// Returns the type name for objects of this type (readonly)
    /// </summary>
    public static string TypeName_static
    {
      get
      {
        string source = @"##/Resources/PSDConfigurationDummy/TypeName";
        ResourceManager theResourceManager = ResourceManager.Singleton;
        return theResourceManager.GetText(source);
      }
    }

    #endregion

    #region static methods

    /// <summary>
    /// This class has no state of its own to save, so it forwards to PSDGroupBase.
    /// </summary>
    public static void SaveClassSessionData(common.SessionManager sessionManager)
    {
      PSDGroupBase.SaveClassSessionData(sessionManager);
    }

    #endregion

    #region static icon
    /// <summary>
    /// Provides the icon for this object
    /// </summary>
    /// <param name="p_Width">desired icon width</param>
    /// <param name="p_Height">desired icon height</param>
    /// <returns>null if no icon was found</returns>
    public static Icon Icon_static(int p_Width, int p_Height)
    {
      return common.ResourceManager.GetIcon("Project.ico", p_Width, p_Height);
    }
    #endregion
    #region constructor

    public PSDConfigurationDummy(business.IObjectBase p_iBusinessObject)
      : base(p_iBusinessObject)
    { }

    #endregion
    #region overrides
    /// <summary>
    /// Returns the type name for objects of this type (readonly)
    /// </summary>
    public override string TypeName
    {
      get
      {
        return TypeName_static;
      }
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
    /// <summary>
    /// This prints a report of the type-name and icon lookups, and returns false if any of them
    /// throws. A null icon throws on icon.Size, which is then reported as not found.
    /// </summary>
    public static bool ModulTest()
    {
      common.PrintManager thePrinter = common.PrintManager.Singleton;
      thePrinter.AddHeading(1, "Presentation.PSDConfigurationDummy.ModulTest()");

      bool result = true;

      thePrinter.AddHeading(2, "Get TypeName for PSDConfigurationDummy");
      try
      {
        thePrinter.AddParameter("TypeName = ", TypeName_static);
      }
      catch
      {
        thePrinter.AddError("TypeName not found!");
        result = false;
      }

      thePrinter.AddHeading(2, "Get Icon for PSDConfigurationDummy");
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

    #region presentation presentation
    ///<summary>
    ///Tests the presentation layer for the specific BusinessObject
    ///</summary>
    ///<returns>false - if errors were found</returns>
    public override bool ObjectTest()
    {
      common.PrintManager thePrinter = common.PrintManager.Singleton;
      thePrinter.AddHeading(3, "Presentation.PSDConfigurationDummy.ObjectTest()");
      return base.ObjectTest();
    }
    #endregion
  }
}
