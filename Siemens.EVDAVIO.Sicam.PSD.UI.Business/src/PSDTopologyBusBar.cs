using System;
using System.Xml;
using System.Data;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
  public class PSDTopologyBusBar : PSDGroupBase
  {
    private const string m_csResImportBasePath = "##/Resources/PSD_Import_Export/";
    public static System.Collections.Hashtable g_htVMeasurementRefs = new System.Collections.Hashtable();
    public static System.Collections.Hashtable g_htBusBar = new System.Collections.Hashtable();
    public static System.Collections.Hashtable g_htNetworkRefs = new System.Collections.Hashtable();
    public static System.Collections.Hashtable g_htDeviceRefs = new System.Collections.Hashtable();

    protected static readonly string  NameAttributeText = "attributeName";
    protected static readonly string  ValueAttributeText = "attributeValue";

    //extra Notification-Handler for changed network name
    private Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler m_NotificationAssignedNetworkObjChanged;
    //extra Notification-Handler for changed name of voltage measurement
    private Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler m_NotificationAssignedObjVoltageChanged;

    public IObjectBase m_AssignedNetworkObject = null;

    //vars for busbar voltage measurement object
    private IObjectBase m_voltageMeasurementObject = null;
      
    //vars for the hierarchy of the busbar
    private bool m_IsNew = true;

    //vars to remember baychannel-object (e.g. decision between busbar & breaker-channel measurement)
    private bool m_TakeChannelAssignmentsFromTeflDevice = true;

    /// <summary>
    /// constructor for object creation
    /// </summary>
    /// <param name="parent">the parent object</param>
    public PSDTopologyBusBar(IObjectBase parent) : base (parent)
    {
      m_IsNew = true;
      m_Type = Common.ObjectType.PSDTopologyBusBar;

      //Normal assignments
      System.Data.DataTable newTable = m_DataBase.CreateDefaultItem(m_Type);
      m_Data.Tables.Add(newTable);
      AttributeTable attrTable = new AttributeTable(newTable);

      attrTable.SetValue(Constants.SUBSTATION_ID, Constants.ATTRIBUTE_VALUE, parent.Id.ToString());
      AddAdditionalDataColumn();

      //special assignments
      System.Data.DataSet ds = new DataSet();
      attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ROW_NAME_ADDITIONAL_DATA, ds);

      //update existing
      InitNotificationHandlers();
    }

    /// <summary>
    /// constructor for object access by ID
    /// </summary>
    /// <param name="id">the unique object's id</param>
    /// <param name="parent">the parent object</param>
    public PSDTopologyBusBar(Int64 id, IObjectBase parent) : base (id, parent)
    {
      m_IsNew = false;

      m_Type = Common.ObjectType.PSDTopologyBusBar;

      UpdateAttributes();

      //update existing
      InitNotificationHandlers();
    }

    /// <summary> 
    /// type(s) of children
    /// </summary>
    public override System.Type[] PossibleChildTypes
    {
      get
      {
        System.Type[] childTypes = { typeof(PSDTopologyFeeder) };
        return childTypes;
      }
    }

    /// <summary> 
    /// returns the childrens possible operations
    /// (e.g. line for substation folder)
    /// </summary>
    public override Int32 PossibleOperations
    {
      get
      { 
       return (Int32)ObjectOperations.Delete | 
               (Int32)ObjectOperations.Move | 
                (Int32)ObjectOperations.Copy;
      }
    }

    /// <summary>
    /// true if a assignment to a network is defined
    /// </summary>
    public override bool IsAssigned
    {
      get
      {
        AttributeTable attrTable = new AttributeTable(Data);
        Int64 idVoltMeasBusbar =  Convert.ToInt64(attrTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));

        // Iterate over all feeders and check if at least one of the children is assigned
        // Busbar assigned if at least a single feeder is assigned
        AttributeTable fedTable;
        Int64 idLine, idVoltMeas, idCurrMeas;

        foreach (IObjectBase feed in Children)
        {
          fedTable = new AttributeTable(feed.Data);

          idLine = Convert.ToInt64(fedTable.GetValue(Constants.LINE_ID, Constants.ATTRIBUTE_VALUE));
          idVoltMeas = Convert.ToInt64(fedTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));
          idCurrMeas = Convert.ToInt64(fedTable.GetValue(Constants.CURRENT_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));

          // The && binds tighter than ||, so a feeder voltage channel counts only while the busbar
          // has none of its own. A feeder voltage inherited from the busbar does not make the
          // busbar assigned.
          if (idLine > 0 ||
              idVoltMeas > 0 && idVoltMeasBusbar <= 0 ||
              idCurrMeas > 0)
          {
            return true;
          }
        }
        return false;
      }
    }

    //access to the busbar voltage measurement object
    public IObjectBase VoltageMeasurementObject
    {
      get
      {
        return m_voltageMeasurementObject; 
      }
    }

    /// <summary>
    /// some type have cross references with other types and need to be imported
    /// after all data were imported.
    /// </summary>
    /// <returns>true if it has cross references</returns>
    public override bool HasReferences()
    {
      return true;
    }

    //update attributes from database on object creation and after store
    //access the busbar voltage measurement object inside
    public override void UpdateAttributes()
    {
      //get busbar attributes
      base.UpdateAttributes();

      System.Data.DataTable newTable = m_DataBase.LoadItem(m_Type, m_Id);
      m_Data.Tables.Add(newTable);
      AddAdditionalDataColumn();

      // special assignments
      AttributeTable attrTable = new AttributeTable(newTable);
      
      DataSet ds = new DataSet();
      attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ROW_NAME_ADDITIONAL_DATA, ds);

      //get children attributes
      System.Collections.ArrayList rowList = 
          m_DataBase.LoadRelatedItems(m_Type, m_Id);

      foreach (System.Data.DataTable curTable in rowList)
      {
        AttributeTable curAttrTable = new AttributeTable(curTable);
        String folderType = Convert.ToString(curAttrTable.GetValue(Constants.FOLDER_TYPE, Common.Constants.ATTRIBUTE_VALUE));

        //see which object it is -> find or create, update
        switch (folderType)
        {
          case "PSDTopologyFeeder":
            
            Int64 objectId = Convert.ToInt64(curAttrTable.GetValue("folderNameId", Common.Constants.ATTRIBUTE_VALUE));
            if (Children.Contains(objectId))
            {
              (Children[objectId]).UpdateAttributes();
            }
            else
            {
              PSDTopologyFeeder newObject = new PSDTopologyFeeder(objectId, this);
            }

            break;

          default:
            break;
        }
      }
      Notify(NotificationType.ModifyAttributes);
    }

    /// <summary>
    /// transfers ids into object links
    /// </summary>
    public override void UpdateAssignments()
    {
      // Handlers are detached from the previous network and channel before the fields are
      // re-resolved. Otherwise the old objects would keep calling this busbar.
      RemoveNotificationHandlerFromAssignedNetwork();               
      RemoveNotificationHandlerFromAssignedChannels(m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);

      AttributeTable attrTable = new AttributeTable(Data);

      Int64 id =  Convert.ToInt64(attrTable.GetValue(Constants.NETWORK_ID, Constants.ATTRIBUTE_VALUE));
      m_AssignedNetworkObject = Manager.FindObject(id, Common.ObjectType.PSDGroupNetwork);

      // Set name of network
      if (m_AssignedNetworkObject != null)
      {
        attrTable.SetValue(Constants.NETWORK, Constants.ATTRIBUTE_VALUE, m_AssignedNetworkObject.Name);
      }

      // This runs before the voltage id is read below, so a channel whose ELEMENT_ID points at
      // this busbar overrides the stored id.
      if (m_TakeChannelAssignmentsFromTeflDevice)
      {
        TakeChannelAssignmentsFromTeflDevice();
      }

      //busbar voltage measurement object (compare with measurement channel)
      Common.ObjectType availableType = GetObjectType(
        Convert.ToString(attrTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, "availableValues")));
      Int64 availableId =
        Convert.ToInt64(attrTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));

      m_voltageMeasurementObject = Manager.FindObject(availableId, availableType);
      attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, GetHierarchicalName(m_voltageMeasurementObject));
      // With no resolvable channel the device link is also cleared, so the device id cannot
      // outlive the channel.
      if (m_voltageMeasurementObject == null)
      {
        attrTable.SetValue(Constants.TEFL_DEVICE_ID, Constants.ATTRIBUTE_VALUE, "0");
      }
      DataSet ds = attrTable.GetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ROW_NAME_ADDITIONAL_DATA) as DataSet;
      if (ds != null)
      {
        // The cached selection table is dropped. It is rebuilt on the next validation from current
        // data.
        ds.Tables.Clear();
      }               

      AddNotificationHandlerToAssignedNetwork();
      AddNotificationHandlerToAssignedChannels(m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);

      Notify(NotificationType.ModifyAttributes);

      base.UpdateAssignments();
    }

    /// <summary>
    /// finish consistency and make some default settings
    /// (do not store, occur also while import)
    /// </summary>
    /// <param name="data">correct data here</param>
    public override void ValidateAttributes(AttributeTable data)
    {
      base.ValidateAttributes(data);

      // This runs only on the first validation after the creation constructor. It clears the
      // voltage channel in both the edited table and the in-memory data, so a copied template
      // starts unassigned.
      if (m_IsNew)
      {
        m_IsNew = false;
        data.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, " ");
        data.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");

        // additional data on data in data base only accessible via memory
        AttributeTable dataBaseAttrTable = new AttributeTable(Data);
        dataBaseAttrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, " ");
        dataBaseAttrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
      }

      ValidateAssignments(data);
      ValidateAssignment(data, Constants.VOLTAGE_MEASUREMENT_OBJECT);
    }

    /// <summary>
    /// store attributes into data base
    /// </summary>
    public override void SaveAttributesToDatabase()
    {
      base.SaveAttributesToDatabase();

      AttributeTable attrTable = new AttributeTable(Data);
      attrTable.SetValue(Constants.SUBSTATION_ID, Constants.ATTRIBUTE_VALUE, Parent.Id.ToString());

      m_DataBase.StartWriteTransaction();
      try
      {

      // A busbar that was never stored (negative id) is written once first, so it has a real id.
      // That id is then written into the channel's ELEMENT_ID below.
      if (m_Id < 0)
      {
        DoStore(false);
      }

      //save old voltage measurement object before busbar update (can be altered on store)
      IObjectBase oldVoltageMeasurementObject = m_voltageMeasurementObject;

      UpdateAssignmentsInternal();

      // check if the voltage measurement object was changed
      bool voltageMeasurementChanged = (oldVoltageMeasurementObject != m_voltageMeasurementObject);

      //update voltage measurement object if necessary, reference removed
      if (oldVoltageMeasurementObject != null &&
          oldVoltageMeasurementObject != m_voltageMeasurementObject)
      {
        AttributeTable voltageMeasuremetTable = new AttributeTable(oldVoltageMeasurementObject.Data);
        // Clearing ELEMENT_ID on the old channel frees it, so other busbars can assign it in
        // UpdateAssignmentSelectionTable.
        voltageMeasuremetTable.SetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
        //update
        oldVoltageMeasurementObject.SaveAttributesToDatabase();
        //unlink so busbar table gets updated
        oldVoltageMeasurementObject = null;
      }

      //update voltage measurement object if necessary, reference update
      if (m_voltageMeasurementObject != null)
      {
        AttributeTable voltageMeasuremetTable =
        new AttributeTable(m_voltageMeasurementObject.Data);
        // The back reference from the channel to this busbar is what
        // TakeChannelAssignmentsFromTeflDevice and the voltage notification handler check.
        voltageMeasuremetTable.SetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE, Id.ToString());
        //update
        m_voltageMeasurementObject.SaveAttributesToDatabase();
      }

      //update feeder references if necessary, because voltage could be changed
      if (voltageMeasurementChanged)
      {
        foreach (IObjectBase feeder in Children)
        {
          PSDTopologyFeeder pSDTopologyFeeder = feeder as PSDTopologyFeeder;
          pSDTopologyFeeder.SetBusbarVoltageMeasurement(m_voltageMeasurementObject);
        }
      }


      //access internal saving method via DataBase object (to remove the complete update)
      DoStore(false);

      }
      finally
      {
        m_DataBase.EndWriteTransaction();
      }
    }

    /// <summary>
    /// not really copy or clone, for TopologyBusBar
    /// feeder's reference data are also copied.
    /// (if they do not fit at destination they have to be dropped later)
    /// </summary>
    /// <param name="copy"></param>
    /// <returns>null</returns>
    public override IObjectBase Copy(IObjectBase copy)
    {
      // The copy target must be a busbar. The message says feeder because this method copies the
      // busbar's feeders into the target.
      if (copy == null ||
          copy.Type != Common.ObjectType.PSDTopologyBusBar)
        throw new InfoException("Feeder can only be copied to a busbar!");

      PSDTopologyBusBar dest = copy as PSDTopologyBusBar;
      AttributeTable destBusbarTable = new AttributeTable(dest.Data);
      //dont copy names from busbars

      foreach (PSDTopologyFeeder src in this.Children)
      {
        //copy attributes
        PSDTopologyFeeder child = new PSDTopologyFeeder(dest);
        // Feeder data is copied wholesale. Current channels are always cleared, and voltage
        // follows the target busbar's channel when it has one.
        child.Data = src.Data.Copy();

        AttributeTable childAttrTable = new AttributeTable(child.Data);
        //keep names
        if (dest.VoltageMeasurementObject != null)
        {
          child.SetBusbarVoltageMeasurement(dest.VoltageMeasurementObject);
        }
        else
        {          
          childAttrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, " ");
          childAttrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
          childAttrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ROW_READ_ONLY, 'N');
        }
        childAttrTable.SetValue(Constants.CURRENT_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, " ");
        childAttrTable.SetValue(Constants.CURRENT_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
        child.SaveAttributesToDatabase();        
      }
      // Callers get no object back. The copies are stored as children of the target.
      return null;
    }

    public override void Move(IObjectBase movedObj)
    {
      // Compare old parent and new parent, not a move command just a change in name
      if (Parent != movedObj.Parent)
      {
        // Attribute valid if VM or CM is assigned

        bool attValid = false; // at least VM or CM
        // BSME-Meas. or Ch. Assignments
        AttributeTable attrTable = new AttributeTable(Data);
        Int64 idVoltMeasBusbar = Convert.ToInt64(attrTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));
        if (idVoltMeasBusbar > 0)
        {
          attValid = true;
        }

        // Iterate over all feeders and check if at least one of the children is assigned
        // Busbar assigned if at least a single feeder is assigned
        AttributeTable fedTable;
        Int64 idLine, idVoltMeas, idCurrMeas;

        foreach (IObjectBase feed in Children)
        {
          fedTable = new AttributeTable(feed.Data);

          idLine = Convert.ToInt64(fedTable.GetValue(Constants.LINE_ID, Constants.ATTRIBUTE_VALUE));
          idVoltMeas = Convert.ToInt64(fedTable.GetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));
          idCurrMeas = Convert.ToInt64(fedTable.GetValue(Constants.CURRENT_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));

          // This applies the same rule as IsAssigned, plus the busbar's own voltage channel. Any
          // assignment makes the move require user confirmation, because it would be dropped.
          if (idLine > 0 ||
              (idVoltMeas > 0 && idVoltMeasBusbar <= 0) ||
              idCurrMeas > 0)
          {
            attValid = true;
          }
        }

        // No Changes to decision => all good
        // 1. if Attribute not valid
        // 2. User commited to delete
        bool userHasDeleted = true;

        if (attValid)
          userHasDeleted = AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/MoveBusbar/");

        //  Deleted Parent-Element and Store-All
        if (userHasDeleted)
        {
          Parent.Children.Remove(Id);
          Notify(NotificationType.Delete);

          Parent = movedObj.Parent;
          // The moved object's data replaces this busbar's data, and the save then writes it under
          // the new parent.
          Data = movedObj.Data;

          SaveAttributesToDatabase();
        }
      }

      // Always notify
      Parent.Notify(NotificationType.ModifyChildren);
      Notify(NotificationType.ModifyAttributes);
    }

    public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
    {      
      //remove possible references
      if (m_voltageMeasurementObject != null)
      {
        AttributeTable voltageMeasuremetTable = new AttributeTable(m_voltageMeasurementObject.Data);
        voltageMeasuremetTable.SetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
        m_voltageMeasurementObject.SaveAttributesToDatabase();
      }      

      RemoveNotificationHandlerFromAssignedNetwork();

      //remove notification handlers from channels
      RemoveNotificationHandlerFromAssignedChannels(m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);

      base.Delete(removeFromParentList, removeDataBaseEntry);
    }

    /// <summary>
    /// assign a partner object w/o export/import functionality
    /// if no partner is given a warning is reported
    /// </summary>
    /// <param name="p_pPartnerObj">partner object of relation</param>
    /// <param name="p_strOldSourceId">old id of partner</param>
    /// <param name="p_strRefNameKey">ref-key of relation</param>
    /// <returns>success of relation building</returns>
    public override bool CreateAssignment(PSDGroupBase p_pPartnerObj, String p_strOldSourceId, String p_strRefNameKey)
    {      
      if (p_pPartnerObj == null)
      {
        Report(false, ReportType.Warning,
         Common.ResourceManager.Format(m_csResImportBasePath + "NoPartnerObject",
                  p_strOldSourceId,
                  "busbar",
                  p_strRefNameKey));
        
        return false;
      }
      AttributeTable newTopMeasurementAssignment = new AttributeTable(Data);
      FillAssignment(newTopMeasurementAssignment, p_strRefNameKey, p_pPartnerObj);

      return true;
    }

    //import attributes from xml
    protected override bool ImportAttributes(XmlElement p_xmlObj)
    {
      // Busbars are registered in the shared feeder map under their XML id. Add throws on a
      // duplicate id within one import.
      PSDTopologyFeeder.g_htAllFeeders.Add(p_xmlObj.GetAttribute(Constants.XML_ID), this);
      return base.ImportAttributes(p_xmlObj);
    }

    //the only reference handled here is the device: its id is replaced with the device name
    protected override XmlElement GetReferenceElement(XmlDocument p_xmlDoc, System.Data.DataRow p_curAttrRow)
    {
      XmlElement result = base.GetReferenceElement(p_xmlDoc, p_curAttrRow);
      String refName = result.GetAttribute(Constants.XML_NAME);

      if (refName == Constants.DAUTEFLDEVICEID)
      {
        //get old data (notification) 
        String oldName = result.GetAttribute(Constants.XML_ID);
        // Blank, "0" and "-1" mean no device and are exported as they are. Any other id is
        // replaced by the device name, or by empty text if no such device exists.
        if ((oldName == string.Empty) || (oldName == " ") 
         || (oldName == "0") || (oldName == "-1"))
        {
            return result;
        }
        Int64 teflDeviceId = Convert.ToInt64(oldName, m_scPSD_NFInfo);

        String newName = "";
        IObjectBase device = Manager.FindObject(teflDeviceId, Common.ObjectType.PSDGroupDevice);
        if (device != null)
        {
          newName = device.Name;
        }
        result.SetAttribute(Constants.XML_ID, newName);
      }
      return result;
    }

    protected override bool ImportAssignment(XmlElement p_xmlObj, XmlElement p_xmlRef,
      System.Collections.Hashtable p_htRefs, System.Collections.Hashtable p_htPartner, bool p_bRemovePartner)
    {
      string refName = p_xmlRef.GetAttribute(Constants.XML_NAME); 
      // Network references use the base handling. All other references, such as the device, are
      // resolved by XML id here.
      if (refName == Constants.XML_NETWORK_ID)
        return base.ImportAssignment(p_xmlObj, p_xmlRef, p_htRefs, p_htPartner, p_bRemovePartner);

      string resultmsg = null;

      //get old data (notification) 
      string oldName = p_xmlObj.GetAttribute(Constants.XML_ID); 

      string idName = p_xmlRef.GetAttribute(Constants.XML_ID);
      if (idName == null)
      {
        resultmsg = Common.ResourceManager.Format(m_csResImportBasePath + "InvalidAssignmentName",
         " ",
         p_xmlObj.GetAttribute(Constants.XML_NAME),
         refName);
        Report(true, ReportType.Error, resultmsg);
        return false;
      }

      // The reference is recorded before the empty check. A second reference for the same busbar
      // in this map would make Add throw.
      p_htRefs.Add(this, idName);    
      // An empty id or one starting with '0' means unassigned. The last two characters are removed
      // from the reference name to get the attribute to reset.
      if ((idName.Length == 0) || (idName[0] == '0'))
      {
        ResetAssignment(refName.Substring(0, refName.Length - 2));
        return true;
      }

      PSDGroupBase partner = p_htPartner[idName] as PSDGroupBase;

      if (partner != null)
      {
        CreateAssignment(partner, idName, GetRefKey(refName));
        if (p_bRemovePartner)
        {
          p_htPartner.Remove(idName);
        }
        return true;
      }
      
      resultmsg = Common.ResourceManager.Format(m_csResImportBasePath + "AssignmentObjectNotFound",
        p_xmlRef.GetAttribute("TypeName"),
        idName,
        p_xmlObj.GetAttribute(Constants.XML_NAME),
        refName);
      Report(false, ReportType.Warning, resultmsg);       
      return false;
    }

    //update of all assignments (idName-property is stored in the data base)
    protected override bool ImportAssignments(XmlElement p_xmlObj)
    {        
      bool result = false;

      //get oldId (notification) and store it to resolve it later
      string id = p_xmlObj.GetAttribute(Constants.XML_ID);      
      // The busbar stays in this map until its network reference resolves. Unresolved entries
      // remain for later passes.
      g_htBusBar.Add(id, this);
      
      XmlNodeList assignments = p_xmlObj.SelectNodes("Reference");
      for (int j = 0; j < assignments.Count; j++)
      {
        XmlElement elemP_xmlRef = assignments[j] as XmlElement;

        switch (elemP_xmlRef.GetAttribute(Constants.XML_NAME))
        {
          case Constants.XML_NETWORK_ID:
            {

              if (!ImportAssignment(p_xmlObj, elemP_xmlRef, g_htNetworkRefs, PSDGroupNetwork.g_htNetwork, false))
              {
                continue;
              }
              //remove from list after updating
              g_htNetworkRefs.Remove(this);
              g_htBusBar.Remove(id);
              continue;
            }
          case Constants.XML_TEFL_DEVICE_ID:
            {

              result = ImportAssignment(p_xmlObj, elemP_xmlRef, g_htDeviceRefs, PSDGroupDevice.g_htAllDevices, false);
              if (!result)
              { 
                continue;
              }
              //remove from list after updating
              g_htDeviceRefs.Remove(this);
              continue;
            }
          default:
            {
              string resultmsg = Common.ResourceManager.Format(m_csResImportBasePath + "UnknownXMLReference4Feeder",
                                                                elemP_xmlRef.GetAttribute(Constants.XML_NAME),
                                                                p_xmlObj.GetAttribute(Constants.XML_NAME));
              Report(false, ReportType.Warning, resultmsg);
              continue;
            }
          }

      }

      // Only the device reference's outcome is returned. Network success and unknown references do
      // not affect the result.
      return result;
    }

    protected bool ImportAssignments2(XmlElement p_xmlObj)
    {
      //get oldId (notification) and store it to resolve it later
      string id = p_xmlObj.GetAttribute(Constants.XML_ID);
    
      g_htBusBar.Add(id, this);
      
      XmlElement elemP_xmlRef = p_xmlObj.SelectSingleNode("Reference") as XmlElement;
      if (ImportAssignment(p_xmlObj, elemP_xmlRef, g_htNetworkRefs, PSDGroupNetwork.g_htNetwork, false))
      {
        //remove from list after updating
        g_htNetworkRefs.Remove(this);
        g_htBusBar.Remove(id);
      }
      return true;
    }


    ////
    //// private impl.
    //// do not use inside ValidateAttributes since attributes are changed!
    //// -> use UpdateAssignments while saving and ValidateAssignments for validating atributes
    ////    (e.g. on Import)
    ////
    
    //update identifier (refer to current data base information)
    private void UpdateAssignmentsInternal()
    {
      // This skips re-deriving the voltage channel from the device during save, so the user's
      // explicit choice is not overwritten. The flag is restored afterwards, but not if
      // UpdateAssignments throws.
      m_TakeChannelAssignmentsFromTeflDevice = false;
      UpdateAssignments();
      m_TakeChannelAssignmentsFromTeflDevice = true;
    }

    //remove identifier (no data base access), update display values and values
    //to get a complete assignment
    private void ValidateAssignments(AttributeTable attrTable)
    {
      // The network folder is looked up with the fixed id -4. The capacity is only a size hint for
      // the list of names joined by the delimiter.
      IObjectBase networkFolder = Manager.FindObject(-4L, Common.ObjectType.PSDPowerSystemDummy);
      StringBuilder sb = new StringBuilder(1 + 2 * networkFolder.Children.Count);
      
      string sNetwork = attrTable.GetValue(Constants.NETWORK, Constants.ATTRIBUTE_VALUE).ToString();
      // A single blank means no network. It flags a column error and seeds the list with a blank
      // entry, so "no network" stays selectable.
      if (sNetwork == " ")
      {
        attrTable.GetRow(Constants.NETWORK).SetColumnError(Constants.ATTRIBUTE_VALUE, "##/Resources/BusinessErrors/AssignBusbarToNetwork");
        sb.Append(" ");
      }
      else
      {
        IObjectBase network = Manager.FindObject(sNetwork, Common.ObjectType.PSDGroupNetwork);
        if (network != null)
        {
          bool deleteLinksToLine = false;
          long existingNetworkID = Convert.ToInt64(attrTable.GetValue(Constants.NETWORK_ID, Constants.ATTRIBUTE_VALUE));
          // Switching network invalidates feeder-to-line links, because lines belong to a network.
          // Those links are cut on both sides once the user agrees, or automatically when none
          // exist.
          if (existingNetworkID != network.Id)
          {
            // check if the USER has to confirm the deletion
            //   remove assignments from children 
            // check if feeders are referenced in lines (if so: ask user if references can be removed)
            // remove line references, remove busbar changes and show old values                        

            // Iterate over all feeders and check if at least one of the children is assigned
            // Busbar assigned if at least a single feeder is assigned
            AttributeTable fedTable;

            foreach (IObjectBase feed in Children)
            {
              fedTable = new AttributeTable(feed.Data);
              Int64 idLine = Convert.ToInt64(fedTable.GetValue(Constants.LINE_ID, Constants.ATTRIBUTE_VALUE));
              if (idLine > 0)
              {
                deleteLinksToLine = true;
              }
            }

            // No Changes to decision => all good
            // 1. if busbar NOT referenced by lines
            // 2. User commited to delete
            bool userHasDeleted = true;

            if (deleteLinksToLine)  // Ask user because lines would become invalid
              userHasDeleted = AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/AssignBusbarNetwork/");

            //  Deleted Parent-Element and Store-All
            if (userHasDeleted)
            {
              // Before setting the network all lines have to be removed from
              // Busbar
              // Network gets update so old line gets read later again !!!
              foreach (IObjectBase feed in Children)
              {
                fedTable = new AttributeTable(feed.Data);

                Int64 idLine = Convert.ToInt64(fedTable.GetValue(Constants.LINE_ID, Constants.ATTRIBUTE_VALUE));
                if (idLine > 0) // line still assigned
                {
                  fedTable.SetValue(Constants.LINE_ID, Constants.ATTRIBUTE_VALUE, "0");
                 
                  IObjectBase line = Manager.FindObject(idLine, Common.ObjectType.PSDGroupLine);
                  if (line != null)
                  {
                    AttributeTable lineTable = new AttributeTable(line.Data);
                    Int64 leftFideId = Convert.ToInt64(lineTable.GetValue(Constants.LEFT_FEEDER_ID, Constants.ATTRIBUTE_VALUE));
                    // A line references feeders on two ends. Only the end pointing at this feeder
                    // is cleared, so the other end keeps its link.
                    if ( leftFideId == feed.Id)
                    {
                      lineTable.SetValue(Constants.LEFT_FEEDER_ID, Constants.ATTRIBUTE_VALUE, "0");
                    }

                    Int64 rightFeedId = Convert.ToInt64(lineTable.GetValue(Constants.RIGHT_FEEDER_ID, Constants.ATTRIBUTE_VALUE));
                    if (rightFeedId == feed.Id)
                    {
                      lineTable.SetValue(Constants.RIGHT_FEEDER_ID, Constants.ATTRIBUTE_VALUE, "0");
                    }

                    line.SaveAttributesToDatabase();
                  }
                }
              }
              attrTable.SetValue(Constants.NETWORK_ID, Constants.ATTRIBUTE_VALUE, network.Id.ToString());
            }
            else
            {
              // On refusal the old network name is shown again and NETWORK_ID is left untouched.
              IObjectBase oldNetObject = Manager.FindObject(existingNetworkID, Common.ObjectType.PSDGroupNetwork);
              if (oldNetObject != null)
              {
                attrTable.SetValue(Constants.NETWORK, Constants.ATTRIBUTE_VALUE, oldNetObject.Name);
              }
            }
          }
        }
      }     

      // create available values
      foreach (ObjectBase net in networkFolder.Children)
      {
        if (sb.Length > 0)
        {
          sb.Append(Constants.ARRAY_DELIMITER);
        }
        sb.Append(net.Name);
      }
      attrTable.SetValue(Constants.NETWORK, "availableValues", sb.ToString());
    }
    
    //remove identifier, determine display values, set defaults and
    //create available values (no data base access)
    private void ValidateAssignment(AttributeTable attrTable, string selectedItem)
    {
      // Any failure while resolving the chosen row (missing dataset, index out of range,
      // non-numeric value) is swallowed. The selection table is rebuilt afterwards either way.
      try
      {
        int pos = Convert.ToInt32(attrTable.GetValue(selectedItem, Constants.ATTRIBUTE_VALUE));
        // The stored value is a row index into the selection table, not an object id. Row 0 is
        // always the "delete assignment" entry, so any value of 0 or less clears the assignment.
        if (pos > 0)
        {
          DataSet ds = attrTable.GetValue(selectedItem, Constants.ROW_NAME_ADDITIONAL_DATA) as System.Data.DataSet;
          System.Data.DataTable dataTable = ds.Tables[PSDGroupBase.AssignmentTableName];
          System.Data.DataRow dataRow = dataTable.Rows[pos];
          IObjectBase childObj = dataRow["itemObject"] as IObjectBase;
          long newDeviceID = GetParentDeviceId(childObj);
                    
          // obtain actual Id of measurement object
          AttributeTable curMeasurementTable = new AttributeTable(Data);
          Int64 oldId = Convert.ToInt64(curMeasurementTable.GetValue(selectedItem + Constants.ID, Constants.ATTRIBUTE_VALUE));
          bool userHasDeleted = true;
          bool confirmDelete = false;

          foreach (IObjectBase child in Children)
          {
            AttributeTable fedTable = new AttributeTable(child.Data);
            Int64 idDev = Convert.ToInt64(fedTable.GetValue(Constants.TEFL_DEVICE_ID, Constants.ATTRIBUTE_VALUE));
            // A feeder bound to a different device than the new channel's device loses nothing
            // unless it also holds a current measurement, so only then is the user asked.
            if ( idDev != 0 && idDev != newDeviceID)
            {
              Int64 idCurrMeasFeed = Convert.ToInt64(fedTable.GetValue(Constants.CURRENT_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE));
              if (idCurrMeasFeed > 0)
              {
                confirmDelete = true;
              }
            }
            
            // no measurement is currently selected, check if measurement of new objet is used somewhere else as well
            if (oldId == 0)
            {
              Int64 idMeasFeed = Convert.ToInt64(fedTable.GetValue(selectedItem + Constants.ID, Constants.ATTRIBUTE_VALUE));
              if (idMeasFeed != 0 && idMeasFeed != childObj.Id)
              {
                confirmDelete = true;
              }
            }
          }
          if (confirmDelete)
          {
            userHasDeleted = AskUserForDeletionAllowed("##/Resources/Request/DecisionDialogData/AssignBusbarMeasurement/");
          }

          if (userHasDeleted)
          {
            attrTable.SetValue(selectedItem + Constants.ID, Constants.ATTRIBUTE_VALUE, childObj.Id.ToString());
            attrTable.SetValue(selectedItem + Constants.ID, "availableValues", childObj.Type.ToString());
            attrTable.SetValue(selectedItem, Constants.ATTRIBUTE_VALUE, GetHierarchicalName(childObj));

            attrTable.SetValue(Constants.TEFL_DEVICE_ID, Constants.ATTRIBUTE_VALUE, GetParentDeviceId(childObj).ToString());
          }
          else
          {
            // On refusal the display value is restored from the stored data, which leaves the row
            // index the user picked out of the attribute.
            attrTable.SetValue(selectedItem, Constants.ATTRIBUTE_VALUE, curMeasurementTable.GetValue(selectedItem, Constants.ATTRIBUTE_VALUE));
          }
        }
        else
        {
          attrTable.SetValue(selectedItem, Constants.ATTRIBUTE_VALUE, " ");
          attrTable.SetValue(selectedItem + Constants.ID, Constants.ATTRIBUTE_VALUE, "0");
          attrTable.SetValue(Constants.TEFL_DEVICE_ID, Constants.ATTRIBUTE_VALUE, "0");
        }
      }
      catch (Exception)
      {
        // ignored on purpose
      }
      UpdateAssignmentSelectionTable(attrTable, selectedItem);
    }

    protected void UpdateAssignmentSelectionTable(AttributeTable attrTable, string measurement)
    {
      Common.ObjectType availableType =
        GetObjectType(Convert.ToString(attrTable.GetValue(measurement + Constants.ID, "availableValues")));
      Int64 availableId =
        Convert.ToInt64(attrTable.GetValue(measurement + Constants.ID, Constants.ATTRIBUTE_VALUE));

      DataTable assignmentSelectionTable = CreateAssignmentSelectionTable();

      int rowCount = 0;

      // Row 0 is the delete entry and is pre-selected when nothing is assigned. This keeps
      // ValidateAssignment's "pos > 0" rule consistent.
      InsertAssignmentItemIntoTable(assignmentSelectionTable, "delete assignment", rowCount++, 1, false, true, (availableId <= 0),
        SelectionMenuItemType.Delete, "##/Resources/EditCommands/Assignment/Delete");
      
      System.Collections.ArrayList plants = new System.Collections.ArrayList();

      // Candidate plants are the children of the parent's substations folder plus all channel maps
      // under the fixed id -4.
      Int64 idSubstation = Parent.Id;
      IObjectBase substationsFolder = Manager.FindObject(idSubstation, Common.ObjectType.PSDConfigStation);
      foreach (ObjectBase sub in substationsFolder.Children)
      {
        plants.Add(sub);
      }

      IObjectBase chmapsFolder = Manager.FindObject(-4L, Common.ObjectType.PSDConfigurationDummy);
      foreach (ObjectBase plant in chmapsFolder.Children)
      {
        plants.Add(plant);
      }

      foreach (ObjectBase plant in plants)
      {
        bool deviceAdded = false;
        bool otherSubstation = false;
        AttributeTable plantAttrTable = new AttributeTable(plant.Data);
        Int64 plantSubstationId = Convert.ToInt64(plantAttrTable.GetValue(Constants.SUBSTATION_ID, Constants.ATTRIBUTE_VALUE));
        // Plants bound to another substation are still listed but not assignable. Unbound plants
        // (id 0 or less) count as local.
        if (plantSubstationId > 0 && plantSubstationId != Parent.Id)
        {
          otherSubstation = true;
        }
        foreach (ObjectBase substObj in plant.Children)
        {
          if (substObj.Type == Common.ObjectType.LDB_FOLDER)
          {
            continue;
          }

          if (substObj.Type == Common.ObjectType.PSDGroupDau)
          {
            AttributeTable deviceAttrTable = new AttributeTable(substObj.Data);
            string dauType = deviceAttrTable.GetValue(Constants.DAU_TYPE, Constants.ATTRIBUTE_VALUE).ToString();

            // Only voltage-capable and current DAU modules are scanned. Other DAU types are
            // skipped entirely.
            if ((dauType != Constants.VDAU) && (dauType != Constants.VCDAU) && (dauType != Constants.CDAU))
              continue;            
          }

          bool channelAdded = false;

          foreach (ObjectBase measurementObj in substObj.Children)
          {        
            AttributeTable attrTableChModule = new AttributeTable(measurementObj.Data);
            string quantity = attrTableChModule.GetValue(Constants.QUANTITY, Constants.ATTRIBUTE_VALUE).ToString();

            bool assignableQuantity = false;
            switch (measurement)
            {
              case Constants.VOLTAGE_MEASUREMENT_OBJECT:
                if (quantity == Constants.VOLTAGE)
                {
                  assignableQuantity = true;
                }
                break;
              case Constants.CURRENT_MEASUREMENT_OBJECT:
                if (quantity == Constants.CURRENT)
                {
                  assignableQuantity = true;
                }
                break;
            }
            // Phase channels qualify only with star or "Triple" wiring. Other wirings are excluded
            // even when the quantity matches.
            if (measurementObj.Type == Common.ObjectType.PSDGroupChannelGroup)
            {
              string phaseWiring = attrTableChModule.GetValue("wiringType", Constants.ATTRIBUTE_VALUE).ToString();

              switch (phaseWiring)
              {
                case Constants.STAR:
                case "Triple":
                  break;
                default:
                  assignableQuantity = false;
                  break;
              }
            }
            Int64 measurementId = Convert.ToInt64(attrTableChModule.GetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE));
            bool assignable = (assignableQuantity && !otherSubstation);
            // A channel already bound elsewhere is offered only when it is bound to this busbar or
            // one of its feeders.
            if ((assignable) && (measurementId > 0) && (measurementId != this.Id))
            {
              assignable = false;
              foreach (IObjectBase child in Children)
              {
                if (measurementId == child.Id)
                {
                  assignable = true;
                  break;
                }
              }
            }
            bool selected = ((measurementObj.Type == availableType) && (measurementObj.Id == availableId));
            if (assignable)
            {
              // Plant and module header rows are inserted lazily, so containers with no assignable
              // channel never appear.
              if (!deviceAdded)
              {
                InsertAssignmentItemIntoTable(assignmentSelectionTable, plant.Name, rowCount++, 1, 
                                (plant.Children.Count > 0), false, false, SelectionMenuItemType.Object, plant);
                deviceAdded = true;
              }
              if (!channelAdded)
              {
                InsertAssignmentItemIntoTable(assignmentSelectionTable, substObj.Name, rowCount++, 2, 
                                (substObj.Children.Count > 0), false, false, SelectionMenuItemType.Object, substObj);
                channelAdded = true;
              }
              InsertAssignmentItemIntoTable(assignmentSelectionTable, measurementObj.Name, rowCount++, 3,
                            !assignable, assignable, selected, SelectionMenuItemType.Object, measurementObj);
            }
          }
        }
      }

      // The delete row is always added first, so this fallback row with index -1 is never reached.
      if (assignmentSelectionTable.Rows.Count == 0)
      {
        InsertAssignmentItemIntoTable(assignmentSelectionTable, "no assignable object found", -1, 1, false, false, false, 
                        SelectionMenuItemType.Neutral, "##/Resources/EditCommands/Assignment/Empty");        
      }

      DataSet ds = attrTable.GetValue(measurement, Constants.ROW_NAME_ADDITIONAL_DATA) as System.Data.DataSet;
      if (ds != null)
      {
        ds.Tables.Clear();
        ds.Tables.Add(assignmentSelectionTable);
      }

      return;
    }

    /// <summary>
    /// Walks up from a channel to its owning device; returns 0 for null. The loop has no root
    /// check, so the child must sit somewhere below a DEV_DEVICE object.
    /// </summary>
    private Int64 GetParentDeviceId(IObjectBase child)
    {
      // not a valid child
      if (child == null)
        return 0;

      IObjectBase parent = child;
      do
      {
        parent = parent.Parent;
      }
      while (parent.Type != Common.ObjectType.PSDGroupDevice);

      return parent.Id;
    }

    private void TakeChannelAssignmentsFromTeflDevice()
    {
      AttributeTable attrTable = new AttributeTable(Data);
      Int64 id =  Convert.ToInt64(attrTable.GetValue(Constants.TEFL_DEVICE_ID, Constants.ATTRIBUTE_VALUE));

      IObjectBase device = Manager.FindObject(id,Common.ObjectType.PSDGroupDevice);
      if (device != null)
      {
        AttributeTable deviceAttrTable = new AttributeTable(device.Data);
        string family = deviceAttrTable.GetValue(Constants.FAMILY, Constants.ATTRIBUTE_VALUE).ToString();
        string specificType = deviceAttrTable.GetValue(Constants.SPECIFIC_TYPE, Constants.ATTRIBUTE_VALUE).ToString();
     
        switch (family)
        {
          case Constants.SIMEAS_RECORDER:
            if ((specificType == Constants.SIMEAS_R) || (specificType == Constants.SIMEAS_R_PMU))
            {
              foreach (ObjectBase dau in device.Children)
              {
                AttributeTable dauTable = new AttributeTable(dau.Data);

                string dauType = dauTable.GetValue(Constants.DAU_TYPE, Constants.ATTRIBUTE_VALUE).ToString();
                switch (dauType)
                {
                  case Constants.VDAU:
                  case Constants.VCDAU:
                  case Constants.CDAU:
                    foreach (ObjectBase measurment in dau.Children)
                    {
                      AttributeTable measTable = new AttributeTable(measurment.Data);
                      Int64 elementId = Convert.ToInt64(measTable.GetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE));
                      if (elementId == this.Id)
                      {
                        string phaseWiring = measTable.GetValue("wiringType", Constants.ATTRIBUTE_VALUE).ToString();
                        switch (phaseWiring)
                        {
                          case Constants.STAR:
                          case "Triple":
                            {
                              string quantityName = measTable.GetValue(Constants.QUANTITY, Constants.ATTRIBUTE_VALUE).ToString();
                              switch (quantityName)
                              {
                                case Constants.VOLTAGE:
                                  attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, 
                                    measurment.Id.ToString());
                                  attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, "availableValues", 
                                    measurment.Type.ToString());
                                  break;
                              }
                              break;
                            }
                        }
                      }
                    }
                    break;
                  // These module types carry no busbar channels, so skipping them is intended and
                  // raises no error.
                  case Constants.BDAU:
                  case Constants.DDAU:
                    // no error, busbars connected only via ABN
                    break;
                }
              }
            }
            else
            {
              // For other recorder types only the L1 phase-voltage channel is considered. The
              // check uses the channel's ELEMENT_ID attribute.
              IObjectBase channelObject = Manager.FindObject(Constants.PHASE_VOLTAGE_L1, Common.ObjectType.PSDGroupChannelGroup);
              if (channelObject != null)
              {
                Int64 elementId = Convert.ToInt64(new AttributeTable(channelObject.Data).GetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE));
                if (elementId == this.Id)
                {
                  attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, channelObject.Id.ToString());
                  attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, "availableValues", channelObject.Type.ToString());
                }
              }
            }
            break;

          case Constants.OSCILLOSTORE:
            // Only voltage channels that point back at this busbar are taken. If several match,
            // the last one wins.
            foreach (ObjectBase module in device.Children) // VDAU, BDAU
            {
              foreach (ObjectBase channel in module.Children)
              {
                AttributeTable channelTable = new AttributeTable(channel.Data);
                Int64 elementId = Convert.ToInt64(channelTable.GetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE));
                if (elementId == this.Id)
                {
                  string quantity = channelTable.GetValue(Constants.QUANTITY, Constants.ATTRIBUTE_VALUE).ToString();
                  switch (quantity)
                  {
                    case Constants.VOLTAGE:
                      attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, channel.Id.ToString());
                      attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, "availableValues", channel.Type.ToString());
                      break;

                  }
                }
              }
            }
            break;

          case Constants.ProtectionRelays:
          default:
            break;
        }
      }      
    }

    /// <summary>
    /// initialize the notification handlers
    /// </summary>
    private void InitNotificationHandlers()
    {
      this.m_NotificationAssignedNetworkObjChanged = 
        new Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler(this.assignedObjectChanged_Notification);
      this.m_NotificationAssignedObjVoltageChanged = 
        new Siemens.EVDAVIO.Sicam.PSD.Common.NotificationHandler(this.assignedObjectVoltageChanged_Notification);
    }

    /// <summary>
    /// add a notification handler to notify if a assigned network object changes
    /// </summary>
    private void AddNotificationHandlerToAssignedNetwork()
    {
      //add notification handler at assigned objects
      if (this.m_AssignedNetworkObject != null)
      {
        this.m_AssignedNetworkObject.NotificationNameModified.Add(this.m_NotificationAssignedNetworkObjChanged);
        this.m_AssignedNetworkObject.NotificationObjectDeleted.Add(this.m_NotificationAssignedNetworkObjChanged);        
      }
    }

    /// <summary>
    /// remove a notification handler for notification of assigned network object changes
    /// </summary>
    private void RemoveNotificationHandlerFromAssignedNetwork()
    {
      if (this.m_AssignedNetworkObject != null)
      {
        this.m_AssignedNetworkObject.NotificationNameModified.Remove(this.m_NotificationAssignedNetworkObjChanged);
        this.m_AssignedNetworkObject.NotificationObjectDeleted.Remove(this.m_NotificationAssignedNetworkObjChanged);        
        this.m_AssignedNetworkObject = null;
      }
    }

    /// <summary>
    /// add a notification handler to notify if a assigned channel or measurement object changes
    /// </summary>
    private void AddNotificationHandlerToAssignedChannels(IObjectBase p_Object, NotificationHandler p_NotificationHandler)
    {
      if (p_Object != null)
      {
        p_Object.NotificationAttributesModified.Add(p_NotificationHandler);
        p_Object.NotificationNameModified.Add(p_NotificationHandler);
        // Handlers are also hooked on the parent and grandparent, because the hierarchical display
        // name includes their names. Remove must mirror these four registrations.
        p_Object.Parent.NotificationNameModified.Add(p_NotificationHandler);
        p_Object.Parent.Parent.NotificationNameModified.Add(p_NotificationHandler);
      }
    }

    /// <summary>
    /// remove a notification handler for notification of assigned channel or measurement object changes
    /// </summary>
    private void RemoveNotificationHandlerFromAssignedChannels(IObjectBase p_Object, NotificationHandler p_NotificationHandler)
    {
      if (p_Object != null)
      {
        p_Object.NotificationAttributesModified.Remove(p_NotificationHandler);
        p_Object.NotificationNameModified.Remove(p_NotificationHandler);
        p_Object.Parent.NotificationNameModified.Remove(p_NotificationHandler);
        p_Object.Parent.Parent.NotificationNameModified.Remove(p_NotificationHandler);        
        // This only clears the local parameter. The caller's field keeps its reference.
        p_Object = null;
      }
    }

    /// <summary>
    /// Notify method to notify if a assigned object changes
    /// </summary>
    /// <param name="sender">the sender of the notification</param>
    /// <param name="e">the notification event arguments</param>
    protected override void assignedObjectChanged_Notification(object sender, Siemens.EVDAVIO.Sicam.PSD.Common.NotificationEventArgs e)
    {
      // A rename refreshes the shown network name. A deletion blanks it and detaches, but leaves
      // NETWORK_ID unchanged.
      if (e.Type == NotificationType.ModifyName)
      {
        if (this.m_AssignedNetworkObject != null)
        {
          AttributeTable attrTable = new AttributeTable(Data);
          attrTable.SetValue(Constants.NETWORK, Common.Constants.ATTRIBUTE_VALUE, this.m_AssignedNetworkObject.Name);
          Notify(NotificationType.ModifyAttributes);
        }
      }

      //notify if the assigned object is deleted
      if (e.Type == NotificationType.Delete)
      {
        AttributeTable attrTable = new AttributeTable(Data);
        attrTable.SetValue(Constants.NETWORK, Common.Constants.ATTRIBUTE_VALUE, " ");
        Notify(NotificationType.ModifyAttributes);

        RemoveNotificationHandlerFromAssignedNetwork();
      }
    }

    private void assignedObjectVoltageChanged_Notification(object sender, Siemens.EVDAVIO.Sicam.PSD.Common.NotificationEventArgs e)
    {
      // different action for attribute change, name change and deletion

      //respond attribute change
      if (e.Type == NotificationType.ModifyAttributes)
      {
        // notification is sent even if out not assigned
        if (m_voltageMeasurementObject != null)
        {
          AttributeTable voltageMeasuremetTable = new AttributeTable(m_voltageMeasurementObject.Data);
          Int64 idObj = Convert.ToInt64(voltageMeasuremetTable.GetValue(Constants.ELEMENT_ID, Constants.ATTRIBUTE_VALUE));
          // Verify that it is still assigned to this busbar
          if (idObj != this.Id)
          {
            AttributeTable attrTable = new AttributeTable(Data);
            attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");
            UpdateAssignmentsInternal();
            DoStore(false);
          }
        }
      }

      //respond name change
      if (e.Type == NotificationType.ModifyName)
      {
        // notification is sent even if out not assigned
        if (m_voltageMeasurementObject != null)
        {
          AttributeTable attrTable = new AttributeTable(Data);
          attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, 
                                  GetHierarchicalName(m_voltageMeasurementObject));

          Notify(NotificationType.ModifyAttributes);
        }
      }

      //notify if the assigned object is deleted
      if (e.Type == NotificationType.Delete)
      {
        // On deletion both the name and the id are cleared. The id is also cleared so the next
        // save does not find a stale channel.
        AttributeTable attrTable = new AttributeTable(Data);
        attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_OBJECT, Constants.ATTRIBUTE_VALUE, " ");
        attrTable.SetValue(Constants.VOLTAGE_MEASUREMENT_ID, Constants.ATTRIBUTE_VALUE, "0");        
        Notify(NotificationType.ModifyAttributes);

        RemoveNotificationHandlerFromAssignedChannels(m_voltageMeasurementObject, m_NotificationAssignedObjVoltageChanged);        
        m_voltageMeasurementObject = null;
      }
    }
  }
}
