/*
 * A fixed group node, always with id -4, whose only child type is PSDGroupStation and which
 * permits no operations. Construction triggers UpdateAttributes, which refreshes base attributes,
 * adds an attribute table with a folder name, loads related items from the database and, for each
 * item marked as a station folder, refreshes the matching child or creates a new station under
 * this node. It then notifies that children changed. Validation, saving and import do nothing.
 */
using System;
using System.Collections;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
  public class PSDTopologyDummy : PSDGroupBase
  {
    public PSDTopologyDummy(long id,IObjectBase parent):base(id,parent)
    {
      // The id argument is replaced by -4, and m_Type is set, before UpdateAttributes, because the
      // database lookup there uses m_Type and m_Id.
      m_Id = -4;
      m_Type = Siemens.EVDAVIO.Sicam.PSD.Common.ObjectType.PSDTopologyDummy;
      UpdateAttributes();
    }

    #region implementation of PSDBase.

    public override string NameAttributeKey
    {
      get
      {
        return "folderName";
      }
    }


    public override System.Type[] PossibleChildTypes
    {
      get { return new Type[]{typeof(PSDGroupStation)}; }
    }

    public override int PossibleOperations
    {
      get
      {
        return 0;
      }
    }

    public override void UpdateAttributes()
    {
      base.UpdateAttributes();
      DataTable table =CreateAttributeTable();

      m_Data.Tables.Add(table);
      InsertFolderNameAttribute();
      // insert Children
      ArrayList childrenIds =m_DataBase.LoadRelatedItems(m_Type,m_Id);
      //Create a attributeTable from DataTable
      Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable attributeTable;
      DataRow folderTypeRow;
      string folderType =string.Empty;
      long childId;

      // Items without a folderType row, or with any other folder type, are skipped.
      foreach(DataTable childTable in childrenIds)
      {
        attributeTable = new AttributeTable(childTable);
        folderTypeRow = attributeTable.GetRow("folderType");
        if (null != folderTypeRow)
        {
          folderType =Convert.ToString(folderTypeRow["attributeValue"]);
          switch(folderType)
          {
            case "PSDGroupStation":
              {
                // The child id comes from the folderNameId row's attributeValue, e.g. 12 refreshes
                // child 12 if present.
                childId = Convert.ToInt64(attributeTable.GetValue("folderNameId","attributeValue"));
                if (true == Children.Contains(childId))
                {
                  Children[childId].UpdateAttributes();
                }
                else
                {
                  PSDGroupStation station = new PSDGroupStation(childId,this);
                }
                break;
              }
          }
        }
      }
      // the children read again (the views' trees follow them), as the configuration dummies tell
      Notify(NotificationType.ModifyChildren);
    }
    
    public override void ValidateAttributes(AttributeTable data)
    {
    }

    public override void SaveAttributesToDatabase()
    {
    }

    /// <summary>
    /// Returning false means no attribute name is accepted for import.
    /// </summary>
    protected override bool IsAttributeToImport(string p_strName)
    {
      return false;
    }

    #endregion
  }
}
