/*
 * Holds the description of one recorded analog channel and the list that receives its sample
 * values. The four-argument Init copies the recording-level fields from the database recording
 * struct and zeroes the substation, feeder and network ids. The eight-argument Init calls the
 * four-argument one first, then overlays location ids, names, phase, quantity parameter and scale
 * factor from the channel struct. After the eight-argument Init, ScaleFactor therefore holds the
 * channel struct's value, not the recording struct's. The value list and HValues are public and
 * are filled by callers, not by either Init.
 */
using System.Collections;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;		// for Database access

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	public class AnalogRecordingChannel
	{
		//*****************************************
		// user members
		//*****************************************
		private int m_SubstationId;
		private int m_FeederId;
		private int m_NetworkId;
		private int m_BusbarId;
		private int m_RecordId;
		private short m_DeviceId;
		private short m_DauId;
		private short m_ChnId;			// unique within DAU	
		/// <summary>
		/// Public fields, unlike the rest; Init assigns these two straight from the recording
		/// struct without going through a property.
		/// </summary>
		public short m_ValueType;
		public short m_ValueStructure;
		private string m_ChannelLabel = "";
		private string m_ChannelName = "";
		private string m_GroupName = "";
		private string m_DauName = "";					// to store channels of one dau
		private int m_GroupId;
		private long m_History;
		private double m_ScanningFrequency;
		private float m_Skew;
		private string m_Unit = "";
		private long m_Resolution;		// 16-bit int, 32-bit float etc.
		private float m_MaxValue;
		private float m_MinValue;
		private float m_ScaleFactor;
		private float m_SignalFrequency; // (IEC 60870-5-103: Bit50-52)
		private long m_ValuesLen;		// values data length in bytes
		private double m_EndTime;
		private double m_StartTime;			// t0 of oscillography record 
		private short m_SourceChnId;		// used with group channels

		private Phase m_Phase;						// L1/L2/L3/N
		private Quantity m_Quantity;				// Urms/Irms/P/Q/f
		/// <summary>
		/// Filled only by the eight-argument Init, from the channel struct's quantity; Quantity
		/// comes from the recording struct's quantity instead, so the two can differ.
		/// </summary>
		private Quantity m_QuantityParm;			// System/Control Quantities only
 
		/// <summary>
		/// Neither Init sets this flag, so it stays false unless a caller sets
		/// MarkCurrentAsMachined.
		/// </summary>
		private bool m_bCurrentAsMachined = false;

		public ArrayList m_ArrayListValues = null;	// array of float of 1000 values per second
		public int m_HValues;			// number of hostorical samples values

		public AnalogRecordingChannel()
		{
			m_SubstationId=0;
			m_FeederId=0;
			m_BusbarId=0;
			m_RecordId=0;
			m_DeviceId=0;
			m_DauId=0;
			m_ChnId=0;

			m_ValueType=0;
			m_ValueStructure=0;
			m_ChannelLabel="";
			m_ChannelName="";
			m_GroupName="";
			m_DauName="";
			m_History=0;
			m_ScanningFrequency=0;
			m_Skew=0;
			m_Unit="";
			m_Resolution=0;
			m_MaxValue=0;
			m_MinValue=0;
			m_ScaleFactor=0;
			m_SignalFrequency=0;
			m_ValuesLen=0;
			m_EndTime=0;
			m_StartTime=0;
			m_SourceChnId=0;

			m_HValues=0;
			m_ValuesLen=0;

			m_Phase=0;
			m_Quantity=0;

			// Created empty here so callers can add values without a null check; neither Init
			// replaces or clears it.
			m_ArrayListValues=new ArrayList();
		}

		public void Init(ref OsDat.StructOS_ANALOG_CHANNEL_RECORDING structOSChannelRec, 
						ref OsDat.StructOS_ANALOG_CHANNEL structOSAnaChannel, 
            			int feederId, int busbarId, int networkId,
						int groupId, string groupName, string dauName)
		{
			Init(ref structOSChannelRec, groupId, groupName, dauName);

			this.SubstationId=structOSAnaChannel.substation_id;
			this.FeederId=feederId;
			this.BusbarId=busbarId;
			this.NetworkId=networkId;
			this.DauName=dauName;
			this.GroupId=groupId;
			this.GroupName=groupName;
			this.ChannelLabel=structOSAnaChannel.chn_short;
			this.ChannelName=structOSAnaChannel.chn_leg;
			// Raw numeric codes are cast to the enums without a range check; a code with no named
			// member still becomes an enum value.
			this.Phase=(Phase)structOSAnaChannel.phase;
			this.QuantityParm=(Quantity)structOSAnaChannel.quantity;
			this.ScaleFactor=structOSAnaChannel.scale_factor;
		}



		public void Init(ref OsDat.StructOS_ANALOG_CHANNEL_RECORDING structOSChannelRec,
						int groupId, string groupName, string dauName)
		{
			this.RecordId=structOSChannelRec.record_id;
			this.DeviceId=structOSChannelRec.device_id;
			this.DauId=structOSChannelRec.dau_id;
			this.ChnId=structOSChannelRec.chn_id;

			m_ValueType=structOSChannelRec.value_type;
			m_ValueStructure=structOSChannelRec.value_structure;
			this.History=structOSChannelRec.history;
			this.ScanningFrequency=structOSChannelRec.scanning_frequency;
			this.Skew=structOSChannelRec.skew;
			this.Unit=structOSChannelRec.unit;
			this.Resolution=structOSChannelRec.resolution;
			this.MaxValue=structOSChannelRec.max_value;
			this.MinValue=structOSChannelRec.min_value;
			this.ScaleFactor=structOSChannelRec.scale_factor;
			this.SignalFrequency=structOSChannelRec.signal_frequency;
			this.ValuesLen=structOSChannelRec.values_len;
			this.EndTime=structOSChannelRec.end_time;
			m_StartTime=structOSChannelRec.start_time;
			this.SourceChnId=structOSChannelRec.source_chn_id;
			this.Quantity=(Quantity)structOSChannelRec.quantity;
			this.HValues=structOSChannelRec.hValues;
			this.ValuesLen=structOSChannelRec.values_len;

			// BusbarId is not assigned in this overload, so it keeps its previous value (0 after
			// construction).
			this.SubstationId=0; //--> should be not used in special case
			this.FeederId=0;
			this.NetworkId=0;
			this.DauName=dauName;
			this.GroupId=groupId;
			this.GroupName=groupName;
		}
		//*****************************************
		// user methods
		//*****************************************
		public int SubstationId
		{
			get{ return m_SubstationId; }
			set{ m_SubstationId=value; }
		}
		public int FeederId
		{
			get{ return m_FeederId; }
			set{ m_FeederId=value; }
		}
		public int NetworkId
		{
			get{ return m_NetworkId; }
			set{ m_NetworkId=value; }
		}
		public int BusbarId
		{
			get{ return m_BusbarId; }
			set{ m_BusbarId=value; }
		}
		public int RecordId
		{
			get{ return m_RecordId; }
			set{ m_RecordId=value; }
		}
		public short DeviceId
		{
			get{ return m_DeviceId; }
			set{ m_DeviceId=value; }
		}
		public short DauId
		{
			get{ return m_DauId; }
			set{ m_DauId=value; }
		}
		public short ChnId
		{
			get{ return m_ChnId; }
			set{ m_ChnId=value; }
		}
		public string ChannelLabel
		{
			get{ return m_ChannelLabel; }
			set{ m_ChannelLabel=value; }
		}
		public string ChannelName
		{
			get{ return m_ChannelName; }
			set{ m_ChannelName=value; }
		}
		public long History
		{
			get{ return m_History; }
			set{ m_History=value; }
		}
		public double ScanningFrequency
		{
			get{ return m_ScanningFrequency; }
			set{ m_ScanningFrequency=value; }
		}
		public float Skew
		{
			get{ return m_Skew; }
			set{ m_Skew=value; }
		}
		public string Unit
		{
			get{ return m_Unit; }
			set{ m_Unit=value; }
		}
		public long Resolution
		{
			get{ return m_Resolution; }
			set{ m_Resolution=value; }
		}
		public float MaxValue
		{
			get{ return m_MaxValue; }
			set{ m_MaxValue=value; }
		}
		public float MinValue
		{
			get{ return m_MinValue; }
			set{ m_MinValue=value; }
		}
		public float ScaleFactor
		{
			get{ return m_ScaleFactor; }
			set{ m_ScaleFactor=value; }
		}
		public float SignalFrequency
		{
			get{ return m_SignalFrequency; }
			set{ m_SignalFrequency=value; }
		}
		public long ValuesLen
		{
			get{ return m_ValuesLen; }
			set{ m_ValuesLen=value; }
		}
		public double EndTime
		{
			get{ return m_EndTime; }
			set{ m_EndTime=value; }
		}

		public double StartTime
		{
			get{ return m_StartTime; }
			set{ m_StartTime=value; }
		}
		public short SourceChnId
		{
			get{ return m_SourceChnId; }
			set{ m_SourceChnId=value; }
		}
		public Phase Phase
		{
			get{ return m_Phase; }
			set{ m_Phase=value; }
		}
		public Quantity Quantity
		{
			get{ return m_Quantity; }
			set{ m_Quantity=value; }
		}
		public Quantity QuantityParm
		{
			get{ return m_QuantityParm; }
			set{ m_QuantityParm=value; }
		}
		public int HValues
		{
			get{ return m_HValues; }
			set{ m_HValues=value; }
		}
		public string DauName
		{
			get{ return m_DauName; }
			set{ m_DauName=value; }
		}
		public string GroupName
		{
			get{ return m_GroupName; }
			set{ m_GroupName=value; }
		}
		public int GroupId
		{
			get{ return m_GroupId; }
			set{ m_GroupId=value; }
		}
		public bool MarkCurrentAsMachined
		{
			get{  return m_bCurrentAsMachined; }
			set{  m_bCurrentAsMachined= value; }
		}

		/// <summary>
		/// A GroupId of 0 selects the DAU name; for example GroupId 0 with DauName "D1" gives "D1",
		/// while GroupId 5 gives GroupName whatever DauName holds.
		/// </summary>
		public string GetGroupNameForReport()
		{
			if( m_GroupId == 0 )
				return m_DauName; 
			else
				return m_GroupName;
		}
		// inverts the scale factor from (+) to (-) and vice versa
		public void InvertScaleFactor()
		{
			// For example 2.5 becomes -2.5 and -0.8 becomes 0.8; calling it twice restores the
			// original value, and 0 keeps its magnitude of zero.
			m_ScaleFactor = m_ScaleFactor * -1;
		}

	}
}
