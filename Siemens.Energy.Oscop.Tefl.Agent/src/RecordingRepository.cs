/*
 * Gathers a main recording and the recordings taken close to it in time on the same network. Load
 * reads the main recording and filters its channels through CheckAndFilterRecording and
 * TeflFilterFunction. It then queries the recording directory for a window of plus or minus the
 * tolerance around the main recording's time stamp. Each candidate that survives the same
 * filtering is combined into the main recording, combined into a related recording with an
 * identical time stamp, or kept in m_RelatedRecList, to which Load adds at most one recording per
 * other device. All database access in Load runs inside one read transaction.
 */
using System;
using System.Collections;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	public class RecordingRepository
	{
		private ArrayList m_RecList = null;
		/// <summary>
		/// Related recordings from other devices on the main recording's network. Load fills this
		/// list, and both FindRecording overloads search it.
		/// </summary>
		public ArrayList m_RelatedRecList = null;
		private Recording m_MainRec = null;
		/// <summary>
		/// Half-width, in seconds, of the time window searched around the main recording. It is 60
		/// unless the agent frame supplies a positive value.
		/// </summary>
		private int m_ToleranceTimeInSeconds = 60;
		#region Properties
		public Recording MainRec
		{
			get 
			{ 
				return m_MainRec;
			}
		}
		#endregion Properties
		public RecordingRepository()
		{
			m_RecList = new ArrayList();
			m_RelatedRecList = new ArrayList();
			m_ToleranceTimeInSeconds = TeflAgentFrame.GetToleranceTimeInterface();
			// A zero or negative configured tolerance falls back to 60, so the window never
			// collapses or inverts.
			if(m_ToleranceTimeInSeconds <= 0)
			{
				m_ToleranceTimeInSeconds = 60;
			}
		}
		/// <summary>
		/// Accepts an analog channel only if it passes every check below, in order. The first
		/// failing check writes a critical trace with its resource text and returns false.
		/// </summary>
		public bool TeflFilterFunction(ref AnalogRecordingChannel arc)
		{
			// Current channels need a feeder id; voltage channels may instead rely on a busbar id,
			// which the next check requires.
			if(arc.FeederId == 0 && arc.Quantity == Quantity.QuantityCurrent)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/FeederIdIsNull");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			if(arc.BusbarId == 0 && arc.FeederId == 0)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/BusbarIdIsNull");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			// The value type and the value structure must both equal 1.
			if(arc.m_ValueType != 1)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/ValueNotPeriodic");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			if(arc.m_ValueStructure != 1)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/ValueNotDigit");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			if((arc.Phase != Phase.PhaseR &&
				arc.Phase != Phase.PhaseS &&
				arc.Phase != Phase.PhaseT ))
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/OtherPhase");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			if(	arc.Quantity != Quantity.QuantityVoltage &&
				arc.Quantity != Quantity.QuantityCurrent)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/OtherQuantity");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			// The channel's quantity must also match its QuantityParm, so a voltage channel whose
			// parameter says current is dropped.
			if(arc.Quantity != arc.QuantityParm)
			{
				string	resText = TeflAgentFrame.GetResText("##/Resources/Recording/Channel/CheckChannel/DifferentQuantity");
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					3,
					resText, 
					"RecordingRepository::TeflFilterFunction" , "", "");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Rejects recordings whose writer type is not one of the two accepted ones, then filters
		/// their channels. A recording is kept only if at least one analog channel remains;
		/// otherwise its Conclusion is set to the no-channel text.
		/// </summary>
		private bool CheckAndFilterRecording(ref Recording rec)
		{
			string resText = "";
			string tempText = "";
			if((rec.MvWriter != OSWriterTypeTp.SICAM_TM &&
				rec.MvWriter != OSWriterTypeTp.SICAM_TRANSIENT))
			{
				// wird keine Meldung im Ergebnisfenster erzeugt
				resText = TeflAgentFrame.GetResText("##/Resources/Recording/Records/WriterTypeNotAccept");
				tempText = string.Format(resText, rec.MvWriter.ToString());
				TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
					CConstantValue.TEFLDEST_TO_TRACE_FILE,
					tempText, 
					"RecordingRepository::CheckAndFilterRecording" , "", "");
				return false;
			}
			// TeflFilterFunction is passed as the AFilterFunction delegate, so the checks above
			// judge the channels.
			rec.FilterChannels(new AFilterFunction(
				TeflFilterFunction));
			if(rec.m_AnalogRecChannelList.Count > 0)
			{
				return true;
			}
			resText = TeflAgentFrame.GetResText("##/Resources/Recording/Records/NoChannelFound");
			rec.Conclusion = resText;
			TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_CRITICAL,
				CConstantValue.TEFLDEST_TO_TRACE_FILE,
				resText, 
				"RecordingRepository::CheckAndFilterRecording" , "", "");
			return false;
		}
		/// <summary>
		/// Returns the first related recording with the same device id and exactly the same seconds
		/// and milliseconds as recSrc. recDest is left unchanged when none matches.
		/// </summary>
		private bool FindRecording(ref Recording recSrc, ref Recording recDest)
		{
			for(int i =0; i < m_RelatedRecList.Count; i++)
			{
				Recording rec = (Recording)m_RelatedRecList[i];
				if(rec.DeviceId == recSrc.DeviceId && 
					rec.TimeSec == recSrc.TimeSec &&
					rec.TimeMSec == recSrc.TimeMSec)
				{
					recDest = rec;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Matches by device id only and returns the first hit, whatever its time stamp.
		/// </summary>
		public bool FindRecording(int deviceId, ref Recording recDest)
		{
			for(int i =0; i < m_RelatedRecList.Count; i++)
			{
				Recording rec = (Recording)m_RelatedRecList[i];
				if(rec.DeviceId == deviceId)
				{
					recDest = rec;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns false only when the main recording fails filtering. Errors caught below are
		/// reported as a critical main result status, and the method still returns true.
		/// </summary>
		public bool Load(int recordId)
		{
			// The read transaction spans the main load and every related load. EndRead in the
			// finally block also runs on the early return false.
			Transaction.StartRead();
			try
			{
				try
				{
					m_MainRec = new Recording();
					m_MainRec.Load(recordId);
					if(!CheckAndFilterRecording(ref m_MainRec))
					{
						return false;
					}
					OsDat.StructOS_DIRECTORY directory= new OsDat.StructOS_DIRECTORY();
					OsDat.initRecordingDir(ref directory);
					// For example, a main TimeSec of 1000 with a tolerance of 60 queries 940 to
					// 1060 seconds.
					directory.filter.startTime = m_MainRec.TimeSec - m_ToleranceTimeInSeconds;
					directory.filter.endTime = m_MainRec.TimeSec + m_ToleranceTimeInSeconds;
					OsDat.StructDBTime	dbStartTime = new OsDat.StructDBTime();
					OsDat.unixToString(directory.filter.startTime, ref dbStartTime);
					OsDat.StructDBTime	dbEndTime = new OsDat.StructDBTime();
					OsDat.unixToString(directory.filter.endTime, ref dbEndTime);
					string resText, tempText, text;
					resText = TeflAgentFrame.GetResText("##/Resources/Recording/Related/Load");
					tempText = string.Format(resText,
						dbStartTime.db_time,
						dbEndTime.db_time,
						m_ToleranceTimeInSeconds);
					text = string.Format("RecId:{0}", recordId);
					TeflAgentFrame.Trace(CConstantValue.TEFLTRACE_INFO,
						CConstantValue.TEFLDEST_TO_TRACE_FILE,
						tempText,
						"RecordingRepository::RecordingRepository", 
						text, "");
					int result = OsDat.loadRecordingDir(ref directory, OsDat.BESCHR);
					if(result < 0)
					{
						// A negative directory result becomes an OsDatException, which the first
						// catch below handles.
						throw new OsDatException((short)result);
					}
					for(short i = 0; i < directory.nCountElements; i++)
					{
						OsDat.StructOS_RECORDING rec = new OsDat.StructOS_RECORDING();
						OsDat.getAt(ref directory, i, ref rec);
						// The main recording falls inside its own time window and is skipped here.
						if(rec.record_id != m_MainRec.RecordId)
						{
							Recording newRec = new Recording();
							newRec.Load(rec.record_id);
							// Only recordings from the main recording's network are considered.
							// Filtering runs before any combining, so only channels that passed
							// the checks are merged.
							if(newRec.NetworkId == m_MainRec.NetworkId)
							{
								// erst minimieren 
								if(!CheckAndFilterRecording(ref newRec))
								{
									continue;
								}
								// For the same device, only an identical second and millisecond
								// time stamp is combined into the main recording; time-shifted
								// records from that device are dropped.
								if(newRec.DeviceId == m_MainRec.DeviceId)
								{
									// wenn die Records im gleichen Feederlevel
									// aber zeitlich versetzt sind    --> hier ignorieren wir das 
									// einfach               
									if(newRec.TimeSec == m_MainRec.TimeSec &&
										newRec.TimeMSec == m_MainRec.TimeMSec)
									{
										// Combine
										m_MainRec.Combine(ref newRec);
									}
								}
								else
								{
									// Pruefen ob der gleiche TimeStamp vorhanden ist
									Recording findRec = new Recording();
									// If another device already has a related recording at exactly
									// this time stamp, the channels are merged into it instead of
									// adding a second entry.
									if(FindRecording(ref newRec, ref findRec))
									{
										findRec.Combine(ref newRec);
									}
									else
									{
										if(FindRecording((int)newRec.DeviceId, ref findRec))
										{
											// Same device but a different time: keep whichever
											// recording lies closer to the main one. For example,
											// main 1000.000, kept 1010.500 and new 995.250 give
											// 4.75 < 10.5, so the new recording replaces the kept
											// one.
											double tmpRec = m_MainRec.TimeSec + m_MainRec.TimeMSec / 1000.0;
											double newrec = newRec.TimeSec + newRec.TimeMSec / 1000.0;
											double findrec = findRec.TimeSec + findRec.TimeMSec / 1000.0;
											if(Math.Abs(newrec - tmpRec) < Math.Abs(findrec - tmpRec))
											{
												m_RelatedRecList.Remove(findRec);
												m_RelatedRecList.Add(newRec);
											}
										}
										else
										{
											// This is the first recording seen for this device.
											m_RelatedRecList.Add(newRec);
										}
									}
								}
							}	
						}
					}
				}
				catch(OsDatException e)
				{
					string statusText = string.Format("{0}: {1}", 
						e.GetType().Name, e.Message);
					TeflAgentFrame.SetMainResultStatus(statusText,
						"RecordingRepository::Load", CConstantValue.RESULT_CODE_CRITICAL_ERROR);
				}
				catch(InfoException e)
				{
					string statusText = string.Format("{0}: {1}", 
						e.GetType().Name, e.Message);
					TeflAgentFrame.SetMainResultStatus(statusText,
						"RecordingRepository::Load", CConstantValue.RESULT_CODE_CRITICAL_ERROR);
				}
				catch(System.Exception e)
				{
					string statusText = string.Format("{0}: {1}", 
						e.GetType().Name, e.Message);
					TeflAgentFrame.SetMainResultStatus(statusText,
						"RecordingRepository::Load", CConstantValue.RESULT_CODE_CRITICAL_ERROR);
				}
			}
			finally
			{
				Transaction.EndRead();
			}
			return true;
		}
	}
}
