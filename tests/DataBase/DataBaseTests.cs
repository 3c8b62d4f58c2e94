/*
 * Runs the database layer on a data file named by the OSDAT_DATA_FILE environment variable. Each
 * test connects to a new file, either empty or copied from a prepared one in DataBase/data, so
 * tests share no data. Items is driven through DataTables read and written with AttributeTable by
 * attribute name in the attributeValue column. Stored items get their ids through a ref parameter
 * and are read back after reconnecting. The recording tests call the OsDat functions directly
 * inside a read transaction and free the directory, channel and recording contents in turn.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;
using Xunit;

namespace Tests.DataBase
{
	/// <summary>
	/// The database part (003) over the recorder database: the configuration program's object store
	/// (Items) and the agent's reading of recordings, each test on its own data file.
	/// </summary>
	public class DataBaseTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance of the class for each test, so every test gets its own
		/// Items.
		/// </summary>
		readonly Items items = new Items();

		public DataBaseTests() { TestEnvironment.Use(); }

		/// <summary>
		/// Closing here releases the data file after each test, including failed ones.
		/// </summary>
		public void Dispose() { Connection.CloseDataBaseConnection(); }

		/// <summary>Connects to the given data file, as the programs do at their start.</summary>
		static void Connect(string dataFile)
		{
			// The open call takes no file name, so the variable must be set between closing the
			// old connection and opening the new one.
			Connection.CloseDataBaseConnection();
			Environment.SetEnvironmentVariable("OSDAT_DATA_FILE", dataFile);
			Connection.OpenDataBaseConnection();
		}

		static string NewDataFile(string copyOf)
		{
			// The GUID gives every test its own file. With null nothing is written, so the
			// connection opens on a file that does not exist yet.
			string file = Path.Combine(TestEnvironment.Root, "db-" + Guid.NewGuid().ToString("N") + ".txt");
			if (copyOf != null)
				File.Copy(Path.Combine(TestEnvironment.BaseDirectory, "DataBase", "data", copyOf), file);
			return file;
		}

		static string Value(DataTable table, string attribute)
		{
			return Convert.ToString(new AttributeTable(table).GetValue(attribute, "attributeValue"));
		}

		static void Set(DataTable table, string attribute, string value)
		{
			new AttributeTable(table).SetValue(attribute, "attributeValue", value);
		}

		long StoreNetwork(string name)
		{
			DataTable network = items.CreateDefaultItem(ObjectType.PSDGroupNetwork);
			Set(network, "folderName", name);
			Set(network, "nominalVoltage", "110.000");
			Set(network, "operatingVoltage", "111.500");
			Set(network, "nominalFrequency", "NF60");
			Set(network, "groundingMode", "Isolated");
			// -1 marks a new item; StoreItem replaces it through ref with the assigned id, which
			// the tests expect to be above 0 and different per item.
			long id = -1;
			items.StoreItem(ObjectType.PSDGroupNetwork, ref id, network);
			return id;
		}

		[Fact]
		public void NetworkStoredThroughItemsIsLoadedAfterReconnect()
		{
			string file = NewDataFile(null);
			Connect(file);

			long north = StoreNetwork("North");
			long south = StoreNetwork("South");
			Assert.True(north > 0);
			Assert.NotEqual(north, south);

			// Reconnecting before loading shows the values were written to the file and not only
			// kept by the open connection.
			Connect(file);
			DataTable loaded = items.LoadItem(ObjectType.PSDGroupNetwork, north);
			Assert.Equal("North", Value(loaded, "folderName"));
			// folderNameId is filled with the stored id when the item is loaded.
			Assert.Equal(north.ToString(), Value(loaded, "folderNameId"));
			Assert.Equal("110.000", Value(loaded, "nominalVoltage"));
			Assert.Equal("111.500", Value(loaded, "operatingVoltage"));
			Assert.Equal("NF60", Value(loaded, "nominalFrequency"));
			Assert.Equal("Isolated", Value(loaded, "groundingMode"));
		}

		[Fact]
		public void LineWithSectionsStoredThroughItemsIsLoadedAfterReconnect()
		{
			string file = NewDataFile(null);
			Connect(file);
			long network = StoreNetwork("North");

			DataTable line = items.CreateDefaultItem(ObjectType.PSDGroupLine);
			Set(line, "folderName", "Alpha - Beta");
			Set(line, "networkId", network.ToString());
			Set(line, "doubleLine", "Yes");
			// The default value table starts with one section and AddDefaultSegment adds a second,
			// which is why Rows[1] exists and is numbered 2 here.
			DataTable sections = items.CreateDefaultValueTable(ObjectType.PSDGroupLine);
			items.AddDefaultSegment(sections);
			sections.Rows[1]["SegmentNumber"] = 2;
			sections.Rows[1]["SegmentName"] = "Cable";
			sections.Rows[1]["SegmentLength"] = 2.5;
			foreach (DataRow row in sections.Rows)
			{
				row["SegmentR2"] = row["SegmentR1"];
				row["SegmentL2"] = row["SegmentL1"];
				row["SegmentC2"] = row["SegmentC1"];
			}
			long id = -1;
			items.StoreItem(ObjectType.PSDGroupLine, ref id, line, sections);
			Assert.True(id > 0);

			Connect(file);
			DataTable loadedSections = null;
			DataTable loaded = items.LoadItem(ObjectType.PSDGroupLine, id, ref loadedSections);
			Assert.Equal("Alpha - Beta", Value(loaded, "folderName"));
			Assert.Equal(id.ToString(), Value(loaded, "folderNameId"));
			Assert.Equal(network.ToString(), Value(loaded, "networkId"));
			Assert.Equal("Yes", Value(loaded, "doubleLine"));
			Assert.Equal(2, loadedSections.Rows.Count);
			Assert.Equal("Cable", loadedSections.Rows[1]["SegmentName"]);
			Assert.Equal(2, Convert.ToInt32(loadedSections.Rows[1]["SegmentNumber"]));
			Assert.Equal(2.5, Convert.ToDouble(loadedSections.Rows[1]["SegmentLength"]));
			// The first section keeps its defaults: R1 reads back as 0.05 to six places and the
			// input mode as 3.
			Assert.Equal(0.05, Convert.ToDouble(loadedSections.Rows[0]["SegmentR1"]), 6);
			Assert.Equal(3, Convert.ToInt32(loadedSections.Rows[0]["SegmentInputMode"]));

			// Loading the items related to the network returns the one line whose networkId names
			// it.
			ArrayList lines = items.LoadRelatedItems(ObjectType.PSDGroupNetwork, network);
			Assert.Single(lines);
			Assert.Equal(id.ToString(), Value((DataTable)lines[0], "folderNameId"));
		}

		[Fact]
		public void DeviceAssignedThroughItemsKeepsItsFeeder()
		{
			Connect(NewDataFile("recordings.txt"));

			DataTable device = items.LoadItem(ObjectType.PSDGroupDevice, 3);
			Assert.Equal("Recorder Alpha", Value(device, "folderName"));
			Assert.Equal("SIMEAS_Recorder", Value(device, "family"));
			Set(device, "elementId", "1");
			// Storing with the device's existing id 3 updates that record in place, and a fresh
			// load shows elementId 1.
			long id = 3;
			items.StoreItem(ObjectType.PSDGroupDevice, ref id, device);

			Assert.Equal("1", Value(items.LoadItem(ObjectType.PSDGroupDevice, 3), "elementId"));
		}

		[Fact]
		public void RecordingInTheTimeRangeIsLoadedWithItsChannelSamples()
		{
			Connect(NewDataFile("recordings.txt"));
			// The raw OsDat calls run between StartRead and EndRead, and finally ends the read
			// even when an assertion fails.
			Transaction.StartRead();
			try
			{
				OsDat.StructDBTime from = new OsDat.StructDBTime();
				OsDat.StructDBTime to = new OsDat.StructDBTime();
				from.db_time = "12.03.2021 08:00:00";
				to.db_time = "12.03.2021 08:30:00";
				OsDat.StructOS_DIRECTORY dir = new OsDat.StructOS_DIRECTORY();
				OsDat.initRecordingDir(ref dir);
				// The filter takes both text times converted to Unix seconds, and the prepared
				// file has one recording in that window, id 10.
				dir.filter.startTime = OsDat.stringToUnix(ref from);
				dir.filter.endTime = OsDat.stringToUnix(ref to);
				Assert.Equal(0, OsDat.loadRecordingDir(ref dir, OsDat.BESCHR));
				Assert.Equal(1, dir.nCountElements);
				OsDat.StructOS_RECORDING listed = new OsDat.StructOS_RECORDING();
				Assert.True(OsDat.getAt(ref dir, 0, ref listed));
				Assert.Equal(10, listed.record_id);
				// The directory's contents are freed once the listed record has been read from it.
				OsDat.deleteRecordingDirContents(ref dir);

				OsDat.StructOS_RECORDING rec = new OsDat.StructOS_RECORDING();
				rec.record_id = 10;
				Assert.Equal(0, OsDat.loadRecording(ref rec, (int)OsDat.EnumOS_RECORDING_MASK.OS_REC_ALL));
				Assert.Equal("12.03.2021 08:15:30.250", rec.time);
				// 08:15:30 lies 930 seconds, 15 minutes 30 seconds, after the 08:00:00 start of
				// the filter. The 250 ms are kept apart in time_msec.
				Assert.Equal(dir.filter.startTime + 930, rec.time_sec);
				Assert.Equal(250, rec.time_msec);
				OsDat.StructOS_EVENT ev = new OsDat.StructOS_EVENT();
				ev.event_id = rec.event_id;
				Assert.Equal(0, OsDat.loadEvent(ref ev, (int)OsDat.EnumOS_EVENT_MASK.OS_EVT_ALL));
				Assert.Equal("Fault L1-E", ev.conclusion);

				OsDat.StructOS_DIRECTORY channels = new OsDat.StructOS_DIRECTORY();
				OsDat.makeAnalogChannelRecordingDir(ref rec, ref channels);
				Assert.Equal(2, channels.nCountElements);
				OsDat.StructOS_ANALOG_CHANNEL_RECORDING channel = new OsDat.StructOS_ANALOG_CHANNEL_RECORDING();
				Assert.True(OsDat.getAt(ref channels, 0, ref channel));
				Assert.Equal("IL1", channel.channel_label);
				// values_len counts bytes: 10 bytes hold five 16-bit samples, read from the native
				// hValues buffer with ReadInt16 in 2-byte steps.
				Assert.Equal(10, channel.values_len);
				Assert.Equal(0, OsDat.loadAnalogChannelRecording(ref channel,
					(int)OsDat.EnumOS_ANALOG_CHANNEL_RECORDING_MASK.OS_ACRM_VALUES));
				short[] samples = new short[channel.values_len / 2];
				for (int i = 0; i < samples.Length; i++)
					samples[i] = Marshal.ReadInt16((IntPtr)channel.hValues, 2 * i);
				Assert.Equal(new short[] { 0, 100, 200, -100, -200 }, samples);
				Assert.Equal(0, OsDat.deleteChannelRecordingContents(ref channel, IntPtr.Zero));
				// Freeing the channel contents sets hValues to 0, so the samples must be copied
				// out before this call.
				Assert.Equal(0, channel.hValues);
				Assert.Equal(0, OsDat.deleteRecordingContents(ref rec));
			}
			finally
			{
				Transaction.EndRead();
			}
		}

		[Fact]
		public void MissingRecordsRaiseTheExceptionsTheirCallersCatch()
		{
			Connect(NewDataFile("recordings.txt"));

			// A missing network surfaces as DataBaseException with the cause inside. A raw OsDat
			// call returns a code instead, which OsDatException turns into text.
			DataBaseException missing = Assert.Throws<DataBaseException>(() => items.LoadItem(ObjectType.PSDGroupNetwork, 99));
			Assert.Equal("Error on loading a network!", missing.InnerException.Message);

			OsDat.StructOS_RECORDING rec = new OsDat.StructOS_RECORDING();
			rec.record_id = 99;
			short rc = OsDat.loadRecording(ref rec, (int)OsDat.EnumOS_RECORDING_MASK.OS_REC_ALL);
			Assert.Equal("No database record has this key.", new OsDatException(rc).Message);

			Connection.CloseDataBaseConnection();
			// With no data file set, opening fails with a DataBaseException whose message contains
			// -11.
			Environment.SetEnvironmentVariable("OSDAT_DATA_FILE", null);
			DataBaseException notConnected = Assert.Throws<DataBaseException>(() => Connection.OpenDataBaseConnection());
			Assert.Contains("-11", notConnected.Message);
		}
	}
}
