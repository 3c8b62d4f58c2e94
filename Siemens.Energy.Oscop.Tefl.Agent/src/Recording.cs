/*
 * Holds one recording read from the OsDat database and exports it as a COMTRADE file pair. Load
 * copies the header, looks up the device name and event conclusion, and builds
 * m_AnalogRecChannelList with one AnalogRecordingChannel per readable entry in the recording's
 * analog channel directory. Each entry is enriched with channel, DAU, group and substation element
 * data. Callers then narrow or extend that list with FilterChannels, Combine, AddChannel and
 * FindChannel, and add feeder, substation and network context with SetElementNames and SetNetwork.
 * ExportComtrade writes the CFG text from the list and header fields, then the ASCII DAT after
 * GetChannelValues copies the sample arrays out of database memory handles. Every database read
 * sits between Transaction.StartRead and a Transaction.EndRead placed in a finally block.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
  /// <summary>
  /// The fields are filled in stages: Load or one of the Init overloads first, then SetElementNames
  /// and SetNetwork. FindChannel relies on CtStartPoint, which only SetElementNames sets. The CFG
  /// frequency line relies on NominalFrequency, which SetNetwork (or the copying Init) sets.
  /// Calling the export before these steps writes the default zeros.
  /// </summary>
  public class Recording
  {
    /// <summary>
    /// Holds AnalogRecordingChannel objects. The constructor creates it empty, but the setter
    /// accepts null. GetAnalogRecChannelCount and IsComplete test for null; Load, FilterChannels,
    /// Combine, FindChannel and both export methods use it directly, so it must not be null when
    /// they run.
    /// </summary>
    public ArrayList m_AnalogRecChannelList = null;    
    
    /// <summary>
    /// GlobalLock turns a memory handle into a readable address, passed and returned as int.
    /// GetChannelValues locks each channel's value handle, reads 16-bit samples through the
    /// returned address, and then calls GlobalUnlock with the same handle.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern int GlobalLock(int hData);  
    [DllImport("kernel32.dll")]
    public static extern int GlobalUnlock(int hData);  
   
    private int	           m_RecordId = 0;
    private string		       m_TimeString = "";
    private short		       m_DeviceId = 0;
	  private int	           m_EventId = 0;
    private	string	         m_SubstationName = "";
    private	int	             m_SubstationId = 0;
    private string	         m_ElementName = "";
    private string	         m_BusbarName = "";
    private int	             m_ElementId = 0;
    /// <summary>
    /// Copied from the loaded recording; the copying Init overload resets it to 0.
    /// </summary>
    private int              m_StorageTimeSec = 0;
    /// <summary>
    /// Trigger time in whole seconds. ExportComtradeCFG passes it to OsDat.unixToString for the
    /// date text and combines it with m_TimeMSec into a microsecond timestamp.
    /// </summary>
    private	int	             m_TimeSec = 0;
    /// <summary>
    /// Millisecond part of the trigger time. ExportComtradeCFG multiplies it by 1000 to get the
    /// microseconds it writes into the CFG.
    /// </summary>
    private short	           m_TimeMSec = 0;
    private string	         m_DeviceName = "";
    private int	             m_DeviceType = 0;
    /// <summary>
    /// Written as the line-frequency line of the CFG. It stays 0 unless SetNetwork succeeds or the
    /// copying Init overload copies it.
    /// </summary>
    private	short	           m_NominalFrequency = 0;
    private string	         m_NetworkName = "";
    private	int	             m_NetworkId = 0;
    private	int	             m_LineId = 0;
    private	int	             m_NominalVoltage = 0;
    private	float	           m_OperatingVoltage = 0;
    private	short	           m_FeederType = 0;
    private	float	           m_NominalCurrent = 0;
    /// <summary>
    /// Compared with CurrentTransformerSite.BUSBAR in FindChannel to decide whether a found current
    /// channel gets its scale factor inverted.
    /// </summary>
    private	short	           m_CtStartPoint = 0;
    private	string	         m_Conclusion = "";
    /// <summary>
    /// Only the copying Init overload and the property setter change this.
    /// </summary>
    private bool	           m_bLimitValueReached = false;

    /// <summary>
    /// Public field backing the MvWriter property; set from the recording's mv_writer by Init.
    /// </summary>
    public OSWriterTypeTp m_MvWriter;

    public ArrayList AnalogRecChannelList 
    { 
      set{this.m_AnalogRecChannelList = value;}
      get{return this.m_AnalogRecChannelList;}  
    }
    public OSWriterTypeTp MvWriter 
    { 
      set{this.m_MvWriter = value;}
      get{return this.m_MvWriter;}  
    }
    public int RecordId  {set{this.m_RecordId = value;}get{return this.m_RecordId;}} 															
	  public short DeviceId { set { this.m_DeviceId = value; } get { return this.m_DeviceId; } } 																			
    public int EventId { set { this.m_EventId = value; } get { return this.m_EventId; } } 																					
    public string TimeString { set { this.m_TimeString = value; } get { return this.m_TimeString; } } 															
    public string SubstationName { set { this.m_SubstationName = value; } get { return this.m_SubstationName; } } 										
    public int ElementId  {set{this.m_ElementId = value;}get{return this.m_ElementId;}} 								
    public string NetworkName { set { this.m_NetworkName = value; } get { return this.m_NetworkName; } } 														
    public int NetworkId { set { this.m_NetworkId = value; } get { return this.m_NetworkId; } } 										

    public int LineId { set { this.m_LineId = value; } get { return this.m_LineId; } } 										
    public int SubstationId { set { this.m_SubstationId = value; } get { return this.m_SubstationId; } } 																
    public string ElementName { set { this.m_ElementName = value; } get { return this.m_ElementName; } } 																	
    public string BusbarName { set { this.m_BusbarName = value; } get { return this.m_BusbarName; } } 																		
    public int StorageTimeSec { set { this.m_StorageTimeSec = value; } get { return this.m_StorageTimeSec; } } 													
    public int TimeSec { set { this.m_TimeSec = value; } get { return this.m_TimeSec; } } 																	
    public short TimeMSec { set { this.m_TimeMSec = value; } get { return this.m_TimeMSec; } } 																
    public string DeviceName  {set{this.m_DeviceName = value;}get{return this.m_DeviceName;}} 															
    public int DeviceType { set { this.m_DeviceType = value; } get { return this.m_DeviceType; } } 														
    public short NominalFrequency { set { this.m_NominalFrequency = value; } get { return this.m_NominalFrequency; } } 										
    public int NominalVoltage { set { this.m_NominalVoltage = value; } get { return this.m_NominalVoltage; } } 													
    public float OperatingVoltage { set { this.m_OperatingVoltage = value; } get { return this.m_OperatingVoltage; } } 											
    public short FeederType { set { this.m_FeederType = value; } get { return this.m_FeederType; } } 												
    public float NominalCurrent { set { this.m_NominalCurrent = value; } get { return this.m_NominalCurrent; } } 											
    public short CtStartPoint { set { this.m_CtStartPoint = value; } get { return this.m_CtStartPoint; } } 										
    public string Conclusion	{ set { m_Conclusion = value; }	get { return m_Conclusion; } } 
    public bool LimitValueReached	{ set { m_bLimitValueReached = value; }	get { return m_bLimitValueReached; } } 

    /// <summary>
    /// The constructor creates the empty channel list that Load, AddChannel and Combine append to.
    /// The id fields already start at 0, so the assignments only restate their defaults.
    /// </summary>
    public Recording()
    {            
		DeviceId = 0;
        EventId = 0;
        RecordId = 0;
        NominalFrequency = 0;
        m_AnalogRecChannelList = new ArrayList();
    }
    /// <summary>
    /// Walks the list from the end so that RemoveAt(i) shifts only entries that were already
    /// visited. A channel is dropped when the delegate returns false. If the delegate assigns a
    /// different object to arc, the list entry is not replaced. The method returns true in every
    /// case.
    /// </summary>
    public bool FilterChannels(AFilterFunction TheFilterFunction)
    {
      for (int i = m_AnalogRecChannelList.Count - 1; i >= 0; i--)
      {
        AnalogRecordingChannel arc = (AnalogRecordingChannel)m_AnalogRecChannelList[i];        
        if (!TheFilterFunction(ref arc))
        {
          m_AnalogRecChannelList.RemoveAt(i);
        }
      }
      return true;
    }
    /// <summary>
    /// Copies the header columns from the loaded structure. Device name, conclusion, element and
    /// network fields and the channel list are not touched here.
    /// </summary>
    public void Init(ref OsDat.StructOS_RECORDING structRec)
    {
      RecordId = structRec.record_id;
      DeviceId = structRec.device_id;
      EventId = structRec.event_id;
      TimeString = structRec.time;
      SubstationName = structRec.substation_name;
      ElementName = structRec.element_name;
      StorageTimeSec = structRec.storage_time_sec;
      TimeSec = structRec.time_sec;
      TimeMSec = structRec.time_msec;
      MvWriter = (OSWriterTypeTp)structRec.mv_writer;
    }
	  /// <summary>
	  /// Copies trigger time, ids, names, writer, device name, device type, nominal frequency and
	  /// the limit flag from another recording. It sets EventId and StorageTimeSec to 0 and does
	  /// not copy the channel list, the busbar, network, feeder or CT fields, or Conclusion. The
	  /// copy therefore needs its own channels, for example through AddChannel or Combine.
	  /// </summary>
	  public void Init(ref Recording rec)
	  {
		RecordId = rec.RecordId;
		DeviceId = rec.DeviceId;
		EventId = 0;
		TimeString = rec.TimeString;
		SubstationName = rec.SubstationName;
		ElementName = rec.ElementName;
		StorageTimeSec = 0;
		TimeSec = rec.TimeSec;
		TimeMSec = rec.TimeMSec;
		MvWriter = rec.m_MvWriter;
		DeviceName = rec.DeviceName;
		NominalFrequency = rec.NominalFrequency;
	    LimitValueReached = rec.LimitValueReached;
        DeviceType = rec.DeviceType;
	  }
    // Load record from database and fill properties of object
    public bool Load(int recordId)
    {
      OsDat.StructOS_RECORDING structRec = new OsDat.StructOS_RECORDING();
      // loadRecording finds the row by record_id, so the key must be set before the call. The mask
      // asks for all columns.
      structRec.record_id = recordId;
      short rc;
      try
      {
        // The matching EndRead is in the finally block, so the read transaction also ends when a
        // load throws.
        Transaction.StartRead();
        rc = OsDat.loadRecording(ref structRec, (int)OsDat.EnumOS_RECORDING_MASK.OS_REC_ALL);
        // Negative codes mean failure here. The event load below treats any non-zero code as
        // failure.
        if(rc < 0)
        {
          throw new OsDatException(rc);
        }
        Init(ref structRec);
        // GetDeviceName reads DeviceId, which Init has just set, so it must come after Init. A
        // false result is ignored and leaves DeviceName and DeviceType as they were.
        GetDeviceName();
        // Recordings without a positive event id keep their current Conclusion.
        if (EventId > 0)
        {          
          OsDat.StructOS_EVENT structEvent = new OsDat.StructOS_EVENT();
          structEvent.event_id = EventId;
          rc = OsDat.loadEvent(ref structEvent, (int)OsDat.EnumOS_EVENT_MASK.OS_EVT_ALL);
          if (rc != 0)
          {
            throw new OsDatException(rc);
          }          
          Conclusion = structEvent.conclusion;
        }
        OsDat.StructOS_DIRECTORY structDir = new OsDat.StructOS_DIRECTORY();
        // Builds a directory of the recording's analog channel entries from structRec. Entries for
        // which getAt returns false are skipped, so the list can end up shorter than
        // nCountElements.
        OsDat.makeAnalogChannelRecordingDir(ref structRec, ref structDir);
        short i;
        for (i = 0; i < structDir.nCountElements; i++)
        {
          OsDat.StructOS_ANALOG_CHANNEL_RECORDING rec = new OsDat.StructOS_ANALOG_CHANNEL_RECORDING();
          bool b = OsDat.getAt (ref structDir, i,ref rec);
          if (b)
          {
            OsDat.StructOS_ANALOG_CHANNEL a = new OsDat.StructOS_ANALOG_CHANNEL();
            a.device_id = DeviceId; 
            a.dau_id = rec.dau_id;
            a.chn_id = rec.chn_id;
            // This result code is kept and chooses the branch at the rc < 0 test below, because
            // the DAU and group loads in between do not assign rc.
            rc = OsDat.loadAnalogChannel(ref a,0);
            string dauName = "", groupName = "";
            OsDat.StructOS_DAU dau = new OsDat.StructOS_DAU();
            // The DAU is looked up with the device id from the channel entry, while the channel
            // load above uses the recording's DeviceId. If the DAU load fails, dauName stays empty
            // and the group is looked up with the group_id the new DAU structure was created with.
            dau.device_id = rec.device_id;
            dau.dau_id = rec.dau_id;
            if (OsDat.loadDau(ref dau, (int)OsDat.EnumOS_DAU_MASK.OS_DAU_ALL) == 0)
            {
              dauName = dau.dau_name;
            }
            OsDat.StructOS_GROUP group = new OsDat.StructOS_GROUP();
            group.device_id = dau.device_id;
            group.group_id = dau.group_id; 
            if(OsDat.loadGroup(ref group,(int)OsDat.EnumOS_GROUP_MASK.OS_GROUP_ALL) == 0)
            {
              groupName = group.group_name;
            }           
            AnalogRecordingChannel arc = new AnalogRecordingChannel();            
            // Without channel master data, the channel is built from the recording entry, group
            // and DAU names only, so it carries no feeder, busbar or network ids.
            if( rc < 0)
            {
              arc.Init(ref rec, (int)group.group_id, groupName, dauName);
            }
            else
            {
              int feederId = 0;
              int busbarId = 0;
              int networkId = 0;
              // A channel on a bay gets the bay as feeder and the bay's busbar as busbar. Any
              // other element type is treated as the busbar itself, with feeder 0. Example: bay 12
              // on busbar 3 gives FeederId 12 and BusbarId 3; element 3 itself gives FeederId 0
              // and BusbarId 3.
              if (a.element_id > 0)
              {              
                OsDat.StructOS_SUBSTATION_ELEMENT element = new OsDat.StructOS_SUBSTATION_ELEMENT();
                element.element_id = a.element_id; 
                rc = OsDat.loadSubstationElement(ref element);
                if (element.element_type == OsDat.EnumOS_SUBSTATION_ELEMENT_TYPE.EN_OSELT_BAY)
                {
                  feederId = element.element_id;
                  busbarId = element.busbar_id;
                }
                else
                {
                  feederId = 0;
                  busbarId = element.element_id;
                }
                networkId = element.network_id;
                // The recording's NetworkId is overwritten by every channel that has an element,
                // so the last such channel in directory order decides it.
                NetworkId = element.network_id;
              }
              arc.Init(ref rec, ref a, feederId, busbarId, networkId, (int)group.group_id, groupName, dauName);
            }
            m_AnalogRecChannelList.Add(arc);       
          }
        }
        // Traces how many channels the list holds after the load, together with the record id.
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/Channel/FoundChannels");
        string msgText = string.Format(resText, m_AnalogRecChannelList.Count , structRec.record_id);
        string traceInfo = string.Format("RecId:{0}",structRec.record_id);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_EXTENDEDINFO, TraceGroupTp.TG_DEFAULT, msgText, "Recording::Load", traceInfo, "");
      
      }
      catch (OsDatException osEx)
      {
        // Each catch block rethrows, so callers see every failure as an exception. The finally
        // block still releases structRec's contents and ends the read.
        throw osEx;
      }
      catch (InfoException enhEx)
      {
        throw enhEx;
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // Releases what loadRecording placed in structRec, on success and on failure alike.
        OsDat.deleteRecordingContents(ref structRec);
        Transaction.EndRead();
      }
      return true;
    }
    /// <summary>
    /// Appends channels of rec to this list. For each channel arc of rec, the inner k loop gives
    /// true only if every channel of rec has a scanning frequency within 0.000001 of arc's
    /// frequency. When it does, arc is appended once for each entry this list holds when the j loop
    /// starts. Example: this list has 3 channels and rec has 2 channels, both at 2000 Hz. rec's
    /// last channel is added 3 times, making 6 entries, and then its first channel is added 6
    /// times. An empty list here receives nothing. rec is not changed.
    /// </summary>
    public void Combine(ref Recording rec)
    {
      for (int i = rec.m_AnalogRecChannelList.Count - 1; i >= 0; i--)
      {
        AnalogRecordingChannel arc = (AnalogRecordingChannel)rec.m_AnalogRecChannelList[i];
        for (int j = m_AnalogRecChannelList.Count - 1; j >= 0; j--)
        {
          bool b = false;
          for (int k = 0; k < rec.m_AnalogRecChannelList.Count; k++)
          {
            AnalogRecordingChannel arcCurrent = (AnalogRecordingChannel)rec.m_AnalogRecChannelList[k];
            if (Math.Abs(arc.ScanningFrequency - arcCurrent.ScanningFrequency) < 0.000001)
            {
              b = true;
            }
            else
            {
              b = false;
              break;
            }
          }
          if (b)
          {
            m_AnalogRecChannelList.Add(arc);
          }
        }
      }     
    }
    /// <summary>
    /// Returns the first channel whose FeederId or BusbarId equals elementId and whose phase and
    /// quantity both match. When nothing matches, arc is left as passed and false is returned.
    /// </summary>
    public bool FindChannel(int elementId, Quantity quantity, Phase phase, ref AnalogRecordingChannel arc)
    {
      string quantityText = GetQuantityString(ref quantity);
      string phaseText = GetPhaseString(ref phase);
      string msgText = "";
      string resText = "";
      int i;
      for (i = 0; i < m_AnalogRecChannelList.Count; i++)
      {
        AnalogRecordingChannel obj =  (AnalogRecordingChannel)m_AnalogRecChannelList[i];
        if (obj.FeederId == elementId || obj.BusbarId == elementId)
        {
          if (obj.Phase == phase && obj.Quantity == quantity)
          {
            // A current channel with a busbar-side CT start point has InvertScaleFactor called
            // each time it is found, so two successful calls for the same channel call it twice.
            if (obj.Quantity == Quantity.Current && CtStartPoint == (short)CurrentTransformerSite.BUSBAR)
            {
              obj.InvertScaleFactor ();
            }
            arc = obj;
            resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/Channel/Found");
            msgText = string.Format(resText, arc.ChannelName, elementId, quantityText, phaseText);
            string traceInfo = string.Format("ChnId:{0}", arc.ChnId);
            Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_INFO, TraceGroupTp.TG_DEFAULT, msgText, "Recording::FindChannel", traceInfo, "");
            return true;
          }
        }       
      }
      resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/Channel/NotFound");
      msgText = string.Format(resText, elementId, quantityText, phaseText);
      Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_INFO, TraceGroupTp.TG_DEFAULT, msgText, "Recording::FindChannel", "", "");
      return false;      
    }
    /// <summary>
    /// Appends the same reference without checking for duplicates.
    /// </summary>
    public void AddChannel(ref AnalogRecordingChannel arc)
    {
      m_AnalogRecChannelList.Add(arc);
    }
    /// <summary>
    /// Fills element, feeder, substation and busbar fields from the database. No exception leaves
    /// this method: failures are only traced. Fields assigned before a failing load stay set. For
    /// example, if the substation load fails, ElementName, ElementId, FeederType, NominalCurrent
    /// and CtStartPoint are already updated but the substation and busbar fields are not.
    /// </summary>
    public void SetElementNames(int feederId, int busbarId)
    {
      // A non-positive feeder id is traced and ends the method before any transaction starts,
      // leaving every field unchanged.
      if (feederId <= 0)
      {
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/Feeder/Invalid");
        string msgText = string.Format(resText,feederId);
        string traceInfo = string.Format ("FeederId:{0}",feederId);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_EXTENDEDINFO, TraceGroupTp.TG_DEFAULT, msgText, "Recording::SetFeederName", traceInfo, "");
        return;
      }
      try
      {
        Transaction.StartRead();
        OsDat.StructOS_SUBSTATION_ELEMENT feeder = new OsDat.StructOS_SUBSTATION_ELEMENT();
        feeder.element_id = feederId;
        short rc = OsDat.loadSubstationElement(ref feeder);
        if (rc < 0)
        {
          throw new OsDatException(rc);
        }       
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/Feeder/Found");
        string msgText = string.Format(resText, feeder.element_name, feederId);
        string traceInfo = string.Format("FeederId:{0}",feederId);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_EXTENDEDINFO, TraceGroupTp.TG_DEFAULT, msgText, "Recording::SetFeederName", traceInfo, "");
        ElementName = feeder.element_name;              
        ElementId = feeder.element_id;
        FeederType = feeder.feeder_type;
        NominalCurrent = feeder.nominal_current;
        CtStartPoint = feeder.ct_starpoint;
        OsDat.StructOS_SUBSTATION substation = new OsDat.StructOS_SUBSTATION();
        substation.substation_id = feeder.substation_id;
        rc = OsDat.loadSubstation(ref substation);
        if (rc < 0)
        {
          throw new OsDatException(rc);
        }
        SubstationName = substation.substation_name;
        SubstationId = substation.substation_id;
        // The busbar name is loaded only for a positive id; otherwise BusbarName keeps its
        // previous value.
        if (busbarId > 0)
        {
          OsDat.StructOS_SUBSTATION_ELEMENT busbar = new OsDat.StructOS_SUBSTATION_ELEMENT();
          busbar.element_id = busbarId;
          rc = OsDat.loadSubstationElement(ref busbar);
          if (rc < 0)
          {
            throw new OsDatException(rc);
          }
          BusbarName = busbar.element_name;
        }       
      }
      catch (OsDatException osEx)
      {
        string msgText = string.Format("{0}: {1}", osEx.GetType().Name, osEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetFeederName", "", "");
      }
      catch (InfoException enhEx)
      {
        string msgText = string.Format("{0}: {1}", enhEx.GetType().Name, enhEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetFeederName", "", "");
      }
      catch (Exception ex)
      {
        string msgText = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetFeederName", "", "");
      }
      finally
      {
        Transaction.EndRead();
      }
    }
    /// <summary>
    /// Copies frequency, voltages, id and name of the network only when the load succeeds. On
    /// failure all of them keep their previous values and the error is only traced, never thrown.
    /// </summary>
    public void SetNetwork(int networkId)
    {
      try
      {
        Transaction.StartRead();
        OsDat.StructOS_NETWORK network = new OsDat.StructOS_NETWORK();
        network.network_id = networkId;
        short rc = OsDat.loadNetwork(ref network);
        if (rc >= 0)
        {
          NominalFrequency = network.nominal_frequency;
          NominalVoltage = network.nominal_voltage;
          OperatingVoltage = network.operating_voltage;
          NetworkId = network.network_id;
          NetworkName = network.network_name;
        }
        else
        {
          throw new OsDatException(rc);
        }
      }
      catch (OsDatException osEx)
      {
        string msgText = string.Format("{0}: {1}", osEx.GetType().Name, osEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetNetwork", "", "");
      }
      catch (InfoException enhEx)
      {
        string msgText = string.Format("{0}: {1}", enhEx.GetType().Name, enhEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetNetwork", "", "");
      }
      catch (Exception ex)
      {
        string msgText = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::SetNetwork", "", "");
      }
      finally
      {
        Transaction.EndRead();
      }
    }
    /// <summary>
    /// Returns 0 for a null list instead of throwing.
    /// </summary>
    public int GetAnalogRecChannelCount()
    {
      if (m_AnalogRecChannelList == null)
      {
        return 0;
      }
      return m_AnalogRecChannelList.Count;
    }
    /// <summary>
    /// True only for exactly six channels; a null list, or 5 or 7 channels, gives false.
    /// </summary>
    public bool IsComplete()
    {
      if (m_AnalogRecChannelList == null)
      {
        return false;
      }
      if (m_AnalogRecChannelList.Count == 6)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Copies each channel's samples into its m_ArrayListValues, cut so that all channels share one
    /// window around the trigger. Returns false, after tracing, if any load or release fails. In
    /// that case channels earlier in the list may already hold new values while later ones do not.
    /// </summary>
    public bool GetChannelValues()
    {
      bool bRet = true;
      try
      {
        // ValuesLen counts bytes of 16-bit samples, so ValuesLen/2 is the sample count and
        // subtracting History gives the samples after the trigger. history becomes the smallest
        // pre-trigger count and historyLen the smallest post-trigger count. Example: A has History
        // 500 and 2000 samples, B has History 400 and 1500 samples. That gives history 400 and
        // historyLen 1100.
        long history = Int32.MaxValue;
        long historyLen = Int32.MaxValue;
        for (int i = 0; i < m_AnalogRecChannelList.Count; i++)
        {
          AnalogRecordingChannel arc = (AnalogRecordingChannel)m_AnalogRecChannelList[i];
          if (arc != null)
          {
            history = Math.Min(history,arc.History);
            historyLen = Math.Min(historyLen, (arc.ValuesLen/2) - arc.History);
          }
        }
        // The read transaction starts only after the window has been computed; EndRead is in the
        // finally block.
        Transaction.StartRead();
        for (int i = 0; i < m_AnalogRecChannelList.Count; i++)
        {
          OsDat.StructOS_ANALOG_CHANNEL_RECORDING structAcRec = new OsDat.StructOS_ANALOG_CHANNEL_RECORDING();
          AnalogRecordingChannel arc = (AnalogRecordingChannel)m_AnalogRecChannelList[i];
          structAcRec.record_id = arc.RecordId;
          structAcRec.device_id = arc.DeviceId;
          structAcRec.dau_id = arc.DauId;
          structAcRec.chn_id = arc.ChnId;
          // Asks for uncompressed values, which the read loop below consumes directly as 16-bit
          // integers.
          structAcRec.comp_mode = (short)COMPRESSION_MODE.NONE;
          structAcRec.end_time = arc.EndTime;
          structAcRec.start_time = arc.StartTime;
          structAcRec.values_len = (int)arc.ValuesLen;
          // Cleared before the load, which returns a memory handle for the samples in hValues.
          structAcRec.hValues = 0;
          structAcRec.value_type = arc.m_ValueType;
          structAcRec.value_structure = arc.m_ValueStructure;
          short rc = OsDat.loadAnalogChannelRecording(ref structAcRec, (int)OsDat.EnumOS_ANALOG_CHANNEL_RECORDING_MASK.OS_ACRM_VALUES);
          if (rc < 0)
          {
            bRet = false;
            throw new OsDatException(rc);
          }
          arc.m_HValues = structAcRec.hValues;
          // Clearing first lets GetChannelValues run again, as each DAT export does, without
          // doubling the samples.
          arc.m_ArrayListValues.Clear();
          IntPtr pData = (IntPtr)GlobalLock(arc.m_HValues);          
          // Reads history + historyLen samples starting history samples before this channel's
          // trigger, so every channel's trigger lands on the same index. In the example above, A
          // reads indexes 100 to 1599 and B reads 0 to 1499, which gives 1500 samples each with
          // the trigger at index 400.
          for (int j = (int)(arc.History - history); j < historyLen + arc.History; j++)
          {
            short m_Wert = System.Runtime.InteropServices.Marshal.ReadInt16(pData,j*2);              
            arc.m_ArrayListValues.Add(m_Wert);
          } 
          GlobalUnlock(arc.m_HValues);
          IntPtr destStructAcRec = new IntPtr(0);
          // Releases the loaded channel contents after the samples have been copied into the
          // managed list.
          rc = OsDat.deleteChannelRecordingContents(ref structAcRec,destStructAcRec);   
          if (rc < 0)
          {
            bRet = false;
            throw new OsDatException(rc);
          }  
        }
      }
      catch (OsDatException osEx)
      {
        // Database errors are traced at info level in the error group; the other two handlers
        // trace at error level.
        string msgText = string.Format("{0}: {1}", osEx.GetType().Name, osEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_INFO, TraceGroupTp.TG_ERROR, msgText, "Recording::GetChannelValues", "", "");
        bRet = false;
      }
      catch (InfoException enhEx)
      {
        string msgText = string.Format("{0}: {1}", enhEx.GetType().Name, enhEx.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::GetChannelValues", "", "");
        bRet = false;
      }
      catch (Exception ex)
      {
        string msgText = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::GetChannelValues", "", "");
        bRet = false;
      }
      finally
      {
        Transaction.EndRead();
      }
      return bRet;
    }
    /// <summary>
    /// Writes the CFG first and the DAT only if the CFG succeeded. The temporary culture also makes
    /// doubles such as the scale factors use '.' as decimal separator, so 0.5 is written as 0.5 and
    /// not 0,5. Each return path restores the caller's culture. bDummy only affects the CFG header
    /// line.
    /// </summary>
    public bool ExportComtrade(string fileNameCFG, string fileNameDAT, bool bDummy)
    {
      // opening files corresponding to the Portugese locale does not work
      // therefore switch the locale temporarily
      CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
      if(!ExportComtradeCFG(fileNameCFG, bDummy))
      {
        Thread.CurrentThread.CurrentCulture = currCulture;
        return false;
      }
      if(!ExportComtradeInAsciiDAT(fileNameDAT))
      {
        Thread.CurrentThread.CurrentCulture = currCulture;
        return false;
      }
      Thread.CurrentThread.CurrentCulture = currCulture;

      return true;
    }
    /// <summary>
    /// Marshals a device structure carrying DeviceId into a 2000-byte unmanaged block, lets
    /// loadDevice fill that block, and reads it back only when the result is 0. On any other code
    /// it returns false and leaves DeviceName and DeviceType unchanged. Exceptions are rethrown to
    /// the caller.
    /// </summary>
    bool GetDeviceName()
    {
      bool bDeviceName = false;
      try
      {
        IntPtr ptr = Marshal.AllocCoTaskMem(2000);
        OsDat.StructOS_DEVICE device = new OsDat.StructOS_DEVICE();
        device.device_id = DeviceId;
        Marshal.StructureToPtr(device, ptr, false);         
        short rc = OsDat.loadDevice(ptr,(int)OsDat.EnumOS_DEVICE_MASK.OS_DEV_ALL);
        if (rc == 0)
        {
          device = (OsDat.StructOS_DEVICE)Marshal.PtrToStructure(ptr, typeof(OsDat.StructOS_DEVICE));
          DeviceName = device.device_name;
          DeviceType = device.device_type;
          bDeviceName = true;
        }
      }
      catch (OsDatException osEx)
      {
        throw osEx;
      }
      catch (InfoException enhEx)
      {
        throw enhEx;
      }
      catch (Exception ex)
      {
        throw ex;
      }
      return bDeviceName;
    }
    /// <summary>
    /// Returns false and traces instead of throwing when the delete fails. ArgumentNullException
    /// must stay before ArgumentException, and DirectoryNotFoundException and PathTooLongException
    /// before IOException, because each is a subtype of the later one and the compiler rejects a
    /// handler that follows its base type.
    /// </summary>
    bool Delete(string fileName)
    {
      bool bDel = true;
      try
      {
        File.Delete(fileName);        
      }
      catch (UnauthorizedAccessException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (DirectoryNotFoundException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (ArgumentNullException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (ArgumentException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (PathTooLongException except)
      {
        bDel = false;   
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (NotSupportedException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      catch (IOException except)
      {
        bDel = false;
        string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
        string msgText = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText, "Recording::Delete", "", "");
      }
      return bDel;
    }
    /// <summary>
    /// Writes the COMTRADE configuration text. An empty channel list returns true without touching
    /// the file. Errors are reported and turn the result false. The finish status is still set
    /// afterwards and the file is closed in the finally block.
    /// </summary>
    bool ExportComtradeCFG(string fileName,bool bDummy)
    {
      int analogChannels = m_AnalogRecChannelList.Count;
      if (analogChannels <= 0)
      {
        return true;
      }
      if (File.Exists(fileName))
      {
        Delete(fileName);
      }
      string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/ExportComtrade/Beginning");
      string msgText = string.Format(resText, fileName);
      Agent.TeflAgentFrame.SetCurrentStatus(msgText, "Recording::ExportComtradeCFG");
      bool bRet = true;     
      ConvertFile myfile = new ConvertFile (fileName,true);      
      try
      {
        if (bDummy)
        {
          // Station name and device id, followed by the 1997 revision year; the dummy form keeps
          // the device name out of the file.
          myfile.WriteLine(string.Format("Dummy,Dummy,1997"));          
        }
        else
        {          
          myfile.WriteLine(string.Format("{0},{1},1997", myfile.Convert(DeviceName), myfile.Convert(DeviceName)));
        }        
        // Total channel count, analog count with the A suffix, and zero digital channels. Six
        // channels give "6,6A,0D".
        myfile.WriteLine(string.Format("{0},{1}A,0D", analogChannels, analogChannels));
        int scanFreq = 0;
        int measFreq = 0;
        long valuesLen = long.MaxValue;
        bool bFirst = true;
        int i = 0;
        int chNr =1;
        while (i < analogChannels)
        {
          AnalogRecordingChannel arc = (AnalogRecordingChannel)m_AnalogRecChannelList[i];
          string phase;
          // Single phases are written as the letters A, B and C; any other phase is written as the
          // text of its enum value.
          switch(arc.Phase)
          {
            case Phase.PhaseA:
              phase = "A";
              break;
            case Phase.PhaseB:
              phase = "B";
              break;
            case Phase.PhaseC:
              phase = "C";
              break;
            default:
              phase = Convert.ToString(arc.Phase);
              break;
          }
          // Overwritten for every channel, so the sample rate written later is the last channel's
          // ScanningFrequency, truncated to whole Hz.
          scanFreq = (int) arc.ScanningFrequency;
          if (bFirst)
          {
            bFirst = false;
            // measFreq ends up as the smallest History across channels, matching the pre-trigger
            // cut made in GetChannelValues.
            measFreq = (int) arc.History;
          }
          else
          {
            if (arc.History < measFreq)
            {
              measFreq = (int) arc.History;
            }
          }
          // The smallest count of samples after the trigger, as GetChannelValues keeps for the
          // DAT file.
          valuesLen = Math.Min(valuesLen, arc.ValuesLen/2 - arc.History);
          // range is the multiplier and zero the offset in the COMTRADE rule value = a * sample +
          // b. Example: MaxValue 1000, MinValue -1000 and Resolution 65534 give a of about 0.0305
          // and b of 0.
          double range = (arc.MaxValue-arc.MinValue)/arc.Resolution;
          double zero = (arc.MaxValue+arc.MinValue)/2;

          // After the skew come fixed minimum and maximum sample codes of -32767 and 32767,
          // primary and secondary ratios of 1, and P for primary values.
          myfile.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},-32767,32767,1,1,P", 
            chNr, myfile.Convert(arc.ChannelName), phase, myfile.Convert(arc.ChannelLabel), myfile.Convert(arc.Unit), range, zero, arc.Skew));
          i++;
          chNr++;
        }          
        // Line frequency, then the count of sample-rate entries, which is 1.
        myfile.WriteLine(string.Format("{0}",NominalFrequency));
        myfile.WriteLine(string.Format("1"));

        // The sample rate in Hz (ScanningFrequency), as COMTRADE wants it, and the DAT rows: the
        // smallest pre-trigger count and the smallest count after the trigger.
        myfile.WriteLine(string.Format("{0},{1}",scanFreq,measFreq+valuesLen));
        // Pre-trigger time in microseconds is the smallest pre-trigger sample count divided by the
        // sample rate. Example: 500 samples at 2000 Hz gives 500/2000*1000000 = 250000, then +0.5
        // rounds. measFreq here holds a sample count, not a frequency.
        long deltaTimeUSec = (long)(((double)measFreq/(double)scanFreq*1000000)+0.5);
        // Start time in microseconds is the trigger time minus the pre-trigger time. Example:
        // TimeSec 1000, TimeMSec 100 and deltaTimeUSec 250000 give 999850000, so startSec is 999
        // and startUSec is 850000. The 1000000L literal keeps the multiplication in long.
        long startTimeUSec = (TimeSec*1000000L)+(TimeMSec*1000)-deltaTimeUSec;        
        int startSec = (int)(startTimeUSec/1000000);
        int startUSec = (int)(startTimeUSec - (startSec*1000000L));
        OsDat.StructDBTime structDBStartTime = new OsDat.StructDBTime();
        OsDat.unixToString(startSec,ref structDBStartTime);
        // Dots in the database time text become slashes, and the space between date and time
        // becomes the comma that COMTRADE puts there.
        string startTime = structDBStartTime.db_time.Replace(".", "/");
        startTime = startTime.Replace(" ", ",");
        myfile.WriteLine(string.Format("{0}.{1:000000}",startTime,startUSec));
        OsDat.StructDBTime structDBTime = new OsDat.StructDBTime();
        OsDat.unixToString(TimeSec,ref structDBTime);
        string time = structDBTime.db_time.Replace(".", "/");
        time = time.Replace(" ", ",");
        // Trigger timestamp, with the milliseconds written as six-digit microseconds.
        myfile.WriteLine(string.Format("{0}.{1:000000}",time,TimeMSec*1000));
        // Data file type and the time-stamp multiplier.
        myfile.WriteLine(string.Format("ASCII"));
        myfile.WriteLine(string.Format("1.0"));
      }
      catch(IOException except)
      {
        bRet = false;        
        resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
        string msg = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.SetResultStatus(msg, "Recording::ExportComtradeCFG", 1);
      }
      catch(ObjectDisposedException except)
      {
        bRet = false;        
        resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/ObjectDisposed");
        string msg = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.SetResultStatus(msg, "Recording::ExportComtradeCFG", 1);
      }
      catch (FormatException except)
      {
        bRet = false;        
        resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
        string msg = string.Format(resText, except.GetType().Name);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msg, "Recording::ExportComtradeInAsciiDAT", "", "");
      }
      catch (ArgumentNullException except)
      {
          bRet = false;        
          msgText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
          string msg = string.Format(msgText, except.GetType().Name, fileName);
          Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msg, "Recording::ExportComtradeInAsciiDAT", "", "");
      }
      finally
      {
        myfile.Close();
      }     
      resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/ExportComtrade/Finish");
      msgText = string.Format(resText, fileName);      
      Agent.TeflAgentFrame.SetResultStatus(msgText, "Recording::ExportComtradeCFG", 2);
      return bRet;
    }

    /// <summary>
    /// Writes the ASCII sample rows. An empty list returns true without touching the file. The
    /// samples are loaded before the old file is deleted, so a failed load returns false and leaves
    /// any existing DAT file in place.
    /// </summary>
    bool ExportComtradeInAsciiDAT(string fileName)
    {
      if (m_AnalogRecChannelList.Count <= 0)
      {
        return true;
      }
      if (!GetChannelValues())
      {
        return false;
      }
      if (File.Exists(fileName))
      {
        Delete(fileName);
      }
      AnalogRecordingChannel arc = (AnalogRecordingChannel)m_AnalogRecChannelList[0];
      // The row count comes from the first channel. After GetChannelValues every channel holds the
      // same count, and a channel with fewer values would simply be left out of the later rows.
      int lineCount = arc.m_ArrayListValues.Count;

      string resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/ExportComtrade/Beginning");
      string msgText = string.Format(resText, fileName);      
      Agent.TeflAgentFrame.SetCurrentStatus(msgText, "Recording::ExportComtradeInAsciiDAT");
      bool bRet = true;     
      int h = 0;
      string buff = "";
      long counterValue = 0;
      ConvertFile myfile= new ConvertFile(fileName,true);
      try
      {
        for (; h < lineCount; h++)
        {
          double freq = 0;
          buff = "";
          for (int ch = 0; ch < m_AnalogRecChannelList.Count; ch++)
          {
            arc = (AnalogRecordingChannel)m_AnalogRecChannelList[ch];
            if (h < arc.m_ArrayListValues.Count)
            {
              short wert = (short)arc.m_ArrayListValues[h];
              // Each sample is padded to eight digits, so 12 becomes 00000012 and -5 becomes
              // -00000005. freq ends up as the scanning frequency of the last channel that
              // supplied a value in this row.
              buff += string.Format("{0:00000000},", wert);
              freq = arc.ScanningFrequency;
            }
          }
          double samplePeriod = 1000/freq;
          // Timestamp in the DAT file in microseconds: period times 1000 times the row index.
          // Example: 2000 Hz gives 0.5 ms, so row 3 gives 1500.
          counterValue = (long)(samplePeriod*1000*h);
          buff = buff.TrimEnd(new char[] { ',' });
          // Row number counting from 1, timestamp and samples, each number padded to ten digits.
          // Example at 2000 Hz with samples 12 and -5: h = 2 gives
          // "0000000003,0000001000,00000012,-00000005".
          myfile.WriteLine(string.Format("{0:0000000000},{1:0000000000},{2}",(h+1),counterValue,buff));
        }
      }
      catch(IOException except)
      {
        bRet = false;        
        resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
        string msgText2 = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.SetResultStatus(msgText2, "Recording::ExportComtradeInAsciiDAT", 1);
      }
      catch(ObjectDisposedException except)
      {
        bRet = false;        
        resText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/ObjectDisposed");
        string msgText2 = string.Format(resText, except.GetType().Name, fileName);
        Agent.TeflAgentFrame.SetResultStatus(msgText2, "Recording::ExportComtradeInAsciiDAT", 1);
      }
      catch (FormatException except)
      {
        bRet = false;
        string msg = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
        string msgText2 = string.Format(msg, except.GetType().Name);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msgText2, "Recording::ExportComtradeInAsciiDAT", "", "");
      }
      catch (ArgumentNullException except)
      {
        bRet = false;
        msgText = Agent.TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
        string msg = string.Format(msgText, except.GetType().Name,fileName);
        Agent.TeflAgentFrame.Trace(TraceLevelTp.TL_ERROR, TraceGroupTp.TG_ERROR, msg, "Recording::ExportComtradeInAsciiDAT", "", "");
      }
      finally
      {
        myfile.Close();
      }
      resText = Agent.TeflAgentFrame.GetResText("##/Resources/Recording/ExportComtrade/Finish");
      msgText = string.Format(resText, fileName);           
      Agent.TeflAgentFrame.SetResultStatus(msgText, "Recording::ExportComtradeInAsciiDAT", 2);      
      return bRet;
    }
    #region Quantity Phase
 
    /// <summary>
    /// Gives the enum member's name for a known quantity, or "Quantity:&lt;value&gt; unknown"
    /// otherwise; FindChannel uses the result only in trace text. The default label's position does
    /// not change which case matches.
    /// </summary>
    string GetQuantityString(ref Quantity quantity)
    {
      string quantityText = "";
      switch (quantity)
      {
        default : 
          quantityText = string.Format ("Quantity:{0} unknown",quantity);
          break;           
        case Quantity.AllQuantities: 
          quantityText = "AllQuantities"; 
          break;
        case Quantity.BinaryQuantity: 
          quantityText = "BinaryQuantity"; 
          break;		
        case Quantity.UndefinedQuantity: 
          quantityText = "UndefinedQuantity"; 
          break;		
        case Quantity.Voltage: 
          quantityText = "Voltage"; 
          break;		
        case Quantity.Current: 
          quantityText = "Current"; 
          break;		
        case Quantity.Torque: 
          quantityText = "Torque"; 
          break;		
        case Quantity.Speed: 
          quantityText = "Speed"; 
          break;		
        case Quantity.Frequency: 
          quantityText = "Frequency"; 
          break;		
        case Quantity.ActivePower: 
          quantityText = "ActivePower"; 
          break;		
        case Quantity.ReactivePower: 
          quantityText = "ReactivePower"; 
          break;
        case Quantity.ApparentPower: 
          quantityText = "ApparentPower"; 
          break;
        case Quantity.PowerFactor: 
          quantityText = "PowerFactor"; 
          break;
        case Quantity.DistortionFactor: 
          quantityText = "DistortionFactor"; 
          break;
        case Quantity.HarmonicU0: 
          quantityText = "HarmonicU0"; 
          break;
        case Quantity.HarmonicU1: 
          quantityText = "HarmonicU1"; 
          break;
        case Quantity.HarmonicU50: 
          quantityText = "HarmonicU50"; 
          break;
        case Quantity.HarmonicI0: 
          quantityText = "HarmonicI0"; 
          break;
        case Quantity.HarmonicI1: 
          quantityText = "HarmonicI1"; 
          break;
        case Quantity.HarmonicI50: 
          quantityText = "HarmonicI50"; 
          break;
        case Quantity.PositiveSequenceU: 
          quantityText = "PositiveSequenceU"; 
          break;
        case Quantity.NegativeSequenceU: 
          quantityText = "NegativeSequenceU"; 
          break;
        case Quantity.AsymmetryU: 
          quantityText = "AsymmetryU"; 
          break;
        case Quantity.PositiveSequenceI: 
          quantityText = "PositiveSequenceI"; 
          break;
        case Quantity.NegativeSequenceI: 
          quantityText = "NegativeSequenceI"; 
          break;
        case Quantity.AsymmetryI: 
          quantityText = "AsymmetryI"; 
          break;
        case Quantity.FlickerShortTime: 
          quantityText = "FlickerShortTime"; 
          break;
        case Quantity.FlickerLongTime: 
          quantityText = "FlickerLongTime"; 
          break;
        case Quantity.FlickerP5f: 
          quantityText = "FlickerP5f"; 
          break;
        case Quantity.EnergyPRecieve: 
          quantityText = "EnergyPRecieve"; 
          break;
        case Quantity.EnergyPDeliver: 
          quantityText = "EnergyPDeliver"; 
          break;
        case Quantity.EnergyQInductive: 
          quantityText = "EnergyQInductive"; 
          break;
        case Quantity.EnergyQCapacitive: 
          quantityText = "EnergyQCapacitive"; 
          break;
        case Quantity.EnergyS: 
          quantityText = "EnergyS"; 
          break;
      }
      return quantityText;           
    }
    /// <summary>
    /// Gives the enum member's name for a known phase, or "Phase:&lt;value&gt; unknown" otherwise;
    /// it leaves phase unchanged despite the ref.
    /// </summary>
    public static string GetPhaseString(ref Phase phase)
    {
      string phaseText = "";
      switch (phase)
      {
        default : 
          phaseText = string.Format ("Phase:{0} unknown",phase);
          break;           
        case Phase.AllPhases: 
          phaseText = "AllPhases"; 
          break;
        case Phase.UndefinedPhase: 
          phaseText = "UndefinedPhase"; 
          break;
        case Phase.PhaseA: 
          phaseText = "PhaseA"; 
          break;
        case Phase.PhaseB: 
          phaseText = "PhaseB"; 
          break;
        case Phase.PhaseC: 
          phaseText = "PhaseC"; 
          break;
        case Phase.PhaseAB: 
          phaseText = "PhaseAB"; 
          break;
        case Phase.PhaseBC: 
          phaseText = "PhaseBC"; 
          break;
        case Phase.PhaseCA: 
          phaseText = "PhaseCA"; 
          break;
        case Phase.PhaseNeutral: 
          phaseText = "PhaseNeutral"; 
          break;
        case Phase.PhaseResidual: 
          phaseText = "PhaseResidual"; 
          break;
        case Phase.SinglePhase: 
          phaseText = "SinglePhase"; 
          break;
        case Phase.AC: 
          phaseText = "AC"; 
          break;
        case Phase.Field: 
          phaseText = "Field"; 
          break;
        case Phase.DC: 
          phaseText = "DC"; 
          break;
        case Phase.Other: 
          phaseText = "Other"; 
          break;
        case Phase.PhaseSum: 
          phaseText = "PhaseSum"; 
          break;          
      }
      return phaseText;
    }
    public static string GetSignalString(ref Quantity quantity, ref Phase phase)
    {
      // Only Voltage gets the prefix "u"; every other quantity, not just current, gets "i".
      string quantityPrefix = (quantity == Quantity.Voltage)? "u" : "i"; 
      string phaseText = "";
      // Only phases A, B and C carry the prefix: Voltage with PhaseB gives "uL2" and Current with
      // PhaseA gives "iL1". Line-to-line, neutral, residual and single phase get fixed text
      // whatever the quantity. AllPhases and UndefinedPhase give an empty string. AC, Field, DC,
      // Other and PhaseSum fall to the default text.
      switch(phase)
      {
        default : 
          phaseText = string.Format ("Phase:{0} unknown",phase);
          break;           
        case Phase.AllPhases: 
          phaseText = ""; 
          break;
        case Phase.UndefinedPhase: 
          phaseText = ""; 
          break;
        case Phase.PhaseA: 
          phaseText = quantityPrefix + "L1"; 
          break;
        case Phase.PhaseB: 
          phaseText = quantityPrefix + "L2"; 
          break;
        case Phase.PhaseC: 
          phaseText = quantityPrefix + "L3"; 
          break;
        case Phase.PhaseAB: 
          phaseText = "L12"; 
          break;
        case Phase.PhaseBC: 
          phaseText = "L23"; 
          break;
        case Phase.PhaseCA: 
          phaseText = "L31"; 
          break;
        case Phase.PhaseNeutral: 
          phaseText = "uen"; 
          break;
        case Phase.PhaseResidual: 
          phaseText = "3i0"; 
          break;
        case Phase.SinglePhase: 
          phaseText = "L"; 
          break;
      }      
      return phaseText;     
    }
    #endregion

    /// <summary>
    /// Sets MarkCurrentAsMachined on every channel whose network, feeder and busbar all equal the
    /// given ids, and never clears it. Channels built without an element carry 0 for all three ids,
    /// and channels on a non-bay element carry feeder 0, so passing 0 for those ids also marks such
    /// channels.
    /// </summary>
    public void MarkCurrentFromRemoteFeeder(int remoteNetworkId, int remoteFeederId, int remoteBusbarId)
    {
      for (int ind=0;ind<AnalogRecChannelList.Count;ind++)
      {
        AnalogRecordingChannel arc = (AnalogRecordingChannel)AnalogRecChannelList[ind];
        if ((arc.NetworkId == remoteNetworkId) && (arc.FeederId == remoteFeederId) && (arc.BusbarId == remoteBusbarId))
          arc.MarkCurrentAsMachined = true;
      }
    }
  }
}
