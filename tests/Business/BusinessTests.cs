/*
 * Tests pass command objects from a test presentation layer down to Manager.Singleton, then check
 * each command's status and result and what the data file holds, read back through Items. A class
 * fixture copies the project data file to a fresh path, points OSDAT_DATA_FILE at it, reopens the
 * database connection and links the presentation layer and the manager to each other. Dispose
 * undoes those links. The presentation layer forwards commands and answers the requests that come
 * back up. All tests of the class share one copied file and one layer, so a network created or
 * deleted by one test stays for the tests that run after it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;
using Xunit;

namespace Tests.Business
{
	/// <summary>
	/// The business layer's jobs through Business.Manager.DoCommand on the recorder database
	/// stand-in, each checked in what the database then holds (003 Items). The layer above is
	/// played by the test: it passes commands down and answers the requests that come up.
	/// </summary>
	public class BusinessTests : IClassFixture<BusinessTests.Project>
	{
		/// <summary>
		/// The business manager is one per process: it is given the project data file and the
		/// test's upper layer once for all tests of this class.
		/// </summary>
		public class Project : IDisposable
		{
			/// <summary>
			/// The layer is created once with the fixture, so an Answer set by one test is still in
			/// force for the next.
			/// </summary>
			public readonly PresentationLayer Upper = new PresentationLayer();

			public Project()
			{
				TestEnvironment.Use();
				// A GUID in the name gives each fixture its own file, and the shipped project.txt
				// stays unchanged while the tests write to the copy.
				string file = Path.Combine(TestEnvironment.Root, "business-" + Guid.NewGuid().ToString("N") + ".txt");
				File.Copy(Path.Combine(TestEnvironment.BaseDirectory, "Business", "data", "project.txt"), file);
				// The connection is closed before the variable changes and opened after it, so the
				// reopen happens once OSDAT_DATA_FILE names the copy.
				Connection.CloseDataBaseConnection();
				Environment.SetEnvironmentVariable("OSDAT_DATA_FILE", file);
				Connection.OpenDataBaseConnection();
				// The links go both ways: commands travel from Upper to the manager, and the
				// manager's requests come back to Upper.DoRequest.
				Upper.LowerLayer = Manager.Singleton;
				Manager.Singleton.UpperLayer = Upper;
			}

			public void Dispose()
			{
				// The manager is unhooked before the connection closes, so no later request
				// reaches this class's layer.
				Manager.Singleton.UpperLayer = null;
				Connection.CloseDataBaseConnection();
			}
		}

		/// <summary>
		/// What the presentation layer does for the business layer: decisions are answered with
		/// Answer, texts come back as they are (their translations ship with part 005), an
		/// object's hierarchical name is its name.
		/// </summary>
		public class PresentationLayer : ILayerManager
		{
			/// <summary>
			/// Until a test sets it, Answer holds the enum's zero value.
			/// </summary>
			public RequestObject.DecisionDialogData.ResultType Answer;
			/// <summary>
			/// Every decision request is added in arrival order, so the last entry is the most
			/// recent question.
			/// </summary>
			public readonly ArrayList Decisions = new ArrayList();

			public ILayerManager LowerLayer { get; set; }
			public ILayerManager UpperLayer { get; set; }

			public void DoCommand(CommandObject cmdObject)
			{
				LowerLayer.DoCommand(cmdObject);
			}

			public void DoRequest(RequestObject reqObject)
			{
				// Request types the switch does not name get no Result, but their Status is still
				// set to Ok below.
				switch (reqObject.Type)
				{
					case RequestObject.RequestType.RequestDecision:
					case RequestObject.RequestType.RequestDecisionWarning:
						Decisions.Add(reqObject);
						((RequestObject.DecisionDialogData)reqObject.Data).Result = Answer;
						break;
					case RequestObject.RequestType.RequestTranslation:
						// A translation comes back as its own key, which is why a test checks a
						// message only by its ending, such as "/DeleteObject/MessageNetwork".
						reqObject.Result = reqObject.Data;
						break;
					case RequestObject.RequestType.RequestHierarchicalName:
						// The context is cast to IObjectBase, so a context of any other type
						// throws InvalidCastException here.
						reqObject.Result = ((IObjectBase)reqObject.Context).Name;
						break;
				}
				reqObject.Status = RequestObject.RequestStatus.Ok;
			}
		}

		readonly PresentationLayer upper;
		readonly Items items = new Items();

		public BusinessTests(Project project)
		{
			upper = project.Upper;
		}

		/// <summary>
		/// The command goes through the upper layer, as one from the presentation layer would. Its
		/// Status, Result and Exception are read from the same object once DoCommand returns.
		/// </summary>
		CommandObject Do(CommandObject.CommandType type, object context, object data)
		{
			CommandObject cmd = new CommandObject(type);
			cmd.Context = context;
			cmd.Data = data;
			upper.DoCommand(cmd);
			return cmd;
		}

		IObjectBase Root()
		{
			// The root is requested with id -1 and type DataBaseDummy, and it comes back in
			// cmd.Result.
			CommandObject cmd = Do(CommandObject.CommandType.GetObject, null, new ObjectIdentifier(-1, ObjectType.DataBaseDummy));
			Assert.Equal(CommandObject.CommandStatus.Ok, cmd.Status);
			return (IObjectBase)cmd.Result;
		}

		IObjectBase Section(ObjectType type)
		{
			// Root is fetched again on each call, so the sections reflect what the manager holds
			// now. The method returns null when no section has the type.
			foreach (IObjectBase section in Root().Children)
				if (section.Type == type)
					return section;
			return null;
		}

		static IObjectBase Child(IObjectBase parent, string name)
		{
			foreach (IObjectBase child in parent.Children)
				if (child.Name == name)
					return child;
			return null;
		}

		/// <summary>Saves the object's attributes with the given values, as the property grid does.</summary>
		void Save(IObjectBase obj, params string[] namesAndValues)
		{
			// Values are set on a copy of the object's data, so the object itself changes only
			// through the save command.
			AttributeTable table = new AttributeTable(obj.Data.Copy());
			// The arguments are name and value pairs. For example, eight arguments give i = 0, 2,
			// 4, 6. An odd count makes namesAndValues[i + 1] throw IndexOutOfRangeException at the
			// last name.
			for (int i = 0; i < namesAndValues.Length; i += 2)
				table.SetValue(namesAndValues[i], "attributeValue", namesAndValues[i + 1]);
			CommandObject cmd = Do(CommandObject.CommandType.ValidateAndSaveAttributes, obj, table);
			Assert.Equal(CommandObject.CommandStatus.Ok, cmd.Status);
			// Validation marks row errors in the table it was given, so HasErrors shows rejected
			// values even when the status is Ok.
			Assert.False(table.DataTable.HasErrors);
		}

		/// <summary>The attribute tables the database holds under a parent, by name.</summary>
		Hashtable Stored(ObjectType parentType, long parentId)
		{
			Hashtable byName = new Hashtable();
			// Items are keyed by folderName. If two stored items share a name, the later one
			// replaces the earlier.
			foreach (DataTable item in items.LoadRelatedItems(parentType, parentId))
				byName[Value(item, "folderName")] = item;
			return byName;
		}

		static string Value(DataTable table, string attribute)
		{
			// A missing value becomes an empty string, because Convert.ToString turns null into
			// String.Empty.
			return Convert.ToString(new AttributeTable(table).GetValue(attribute, "attributeValue"));
		}

		[Fact]
		public void RootHoldsTheFourSectionsOnceEachWithWhatTheDatabaseHolds()
		{
			IObjectBase root = Root();

			Assert.Equal(4, root.Children.Count);
			foreach (ObjectType type in new ObjectType[] { ObjectType.PSDConfigStationDummy, ObjectType.PSDConfigurationDummy,
				ObjectType.PSDPowerSystemDummy, ObjectType.PSDTopologyDummy })
				Assert.Single(root.Children.Cast<IObjectBase>(), child => child.Type == type);

			IObjectBase north = Child(Section(ObjectType.PSDPowerSystemDummy), "North");
			Assert.Equal(ObjectType.PSDGroupLine, Child(north, "Alpha - Beta").Type);
			IObjectBase station = Child(Section(ObjectType.PSDTopologyDummy), "Alpha");
			Assert.Equal(ObjectType.PSDGroupStation, station.Type);
			Assert.Equal(ObjectType.PSDTopologyBusBar, Child(station, "Busbar A").Type);
			// The substation stands once more in the configuration, holding the devices placed in it.
			IObjectBase configStation = Child(Section(ObjectType.PSDConfigStationDummy), "Alpha");
			Assert.Equal(ObjectType.PSDConfigStation, configStation.Type);
			// The configuration's station and the topology's station are the same object under two
			// sections, so their ids match.
			Assert.Equal(station.Id, configStation.Id);
			Assert.Equal(ObjectType.PSDGroupDevice, Child(configStation, "Recorder Alpha").Type);
			IObjectBase devices = Section(ObjectType.PSDConfigurationDummy);
			Assert.NotNull(Child(devices, "Recorder Spare"));
			Assert.Null(Child(devices, "Recorder Alpha"));
		}

		[Fact]
		public void NetworkAndLineCreatedUnderThePowerSystemAreStored()
		{
			CommandObject create = Do(CommandObject.CommandType.CreateObject, Section(ObjectType.PSDPowerSystemDummy), typeof(PSDGroupNetwork));
			Assert.Equal(CommandObject.CommandStatus.Ok, create.Status);
			IObjectBase network = (IObjectBase)create.Result;
			Save(network, "folderName", "East", "nominalVoltage", "20.000", "operatingVoltage", "21.000", "groundingMode", "Isolated");
			create = Do(CommandObject.CommandType.CreateObject, network, typeof(PSDGroupLine));
			Assert.Equal(CommandObject.CommandStatus.Ok, create.Status);
			IObjectBase line = (IObjectBase)create.Result;
			Save(line, "folderName", "East 1");

			DataTable storedNetwork = (DataTable)Stored(ObjectType.PSDPowerSystemDummy, -4)["East"];
			Assert.Equal(network.Id.ToString(), Value(storedNetwork, "folderNameId"));
			Assert.Equal("20.000", Value(storedNetwork, "nominalVoltage"));
			Assert.Equal("21.000", Value(storedNetwork, "operatingVoltage"));
			Assert.Equal("Isolated", Value(storedNetwork, "groundingMode"));
			Assert.Equal(line.Id.ToString(), Value((DataTable)Stored(ObjectType.PSDGroupNetwork, network.Id)["East 1"], "folderNameId"));
			DataTable sections = null;
			items.LoadItem(ObjectType.PSDGroupLine, line.Id, ref sections);
			// A line gets one section row as soon as it is created and saved, before any section
			// is added to it.
			Assert.Equal(1, sections.Rows.Count);
		}

		[Fact]
		public void DeletionAsksAndDeletesOnlyWhenConfirmed()
		{
			IObjectBase south = Child(Section(ObjectType.PSDPowerSystemDummy), "South");

			upper.Answer = RequestObject.DecisionDialogData.ResultType.Cancel;
			CommandObject delete = Do(CommandObject.CommandType.DeleteObject, south, null);
			Assert.Equal(CommandObject.CommandStatus.Ok, delete.Status);
			// A refused deletion still ends with status Ok. The difference is the result: the same
			// object comes back, where a completed deletion gives null.
			Assert.Same(south, delete.Result);
			Assert.True(Stored(ObjectType.PSDPowerSystemDummy, -4).ContainsKey("South"));
			Assert.True(Stored(ObjectType.PSDGroupStation, 2).ContainsKey("Busbar B"));

			upper.Answer = RequestObject.DecisionDialogData.ResultType.Ok;
			delete = Do(CommandObject.CommandType.DeleteObject, south, null);
			Assert.Equal(CommandObject.CommandStatus.Ok, delete.Status);
			Assert.Null(delete.Result);
			Assert.False(Stored(ObjectType.PSDPowerSystemDummy, -4).ContainsKey("South"));
			// The busbar assigned to the network goes with it, which the question warned of.
			Assert.Empty(Stored(ObjectType.PSDGroupStation, 2));
			Assert.Null(Child(Section(ObjectType.PSDPowerSystemDummy), "South"));
			RequestObject asked = (RequestObject)upper.Decisions[upper.Decisions.Count - 1];
			Assert.Equal(RequestObject.RequestType.RequestDecisionWarning, asked.Type);
			Assert.EndsWith("/DeleteObject/MessageNetwork", ((RequestObject.DecisionDialogData)asked.Data).Message);
		}

		[Fact]
		public void CopiedLineIsStoredWithTheSectionsOfTheOriginal()
		{
			IObjectBase north = Child(Section(ObjectType.PSDPowerSystemDummy), "North");
			IObjectBase original = Child(north, "Alpha - Beta");

			// The command's data is the parent that receives the copy, here the network of the
			// original line.
			CommandObject copy = Do(CommandObject.CommandType.CopyObject, original, north);
			Assert.Equal(CommandObject.CommandStatus.Ok, copy.Status);
			IObjectBase line = (IObjectBase)copy.Result;
			Save(line, "folderName", "Alpha - Beta 2");

			Hashtable lines = Stored(ObjectType.PSDGroupNetwork, north.Id);
			Assert.True(lines.ContainsKey("Alpha - Beta"));
			Assert.Equal(line.Id.ToString(), Value((DataTable)lines["Alpha - Beta 2"], "folderNameId"));
			Assert.Equal("Yes", Value((DataTable)lines["Alpha - Beta 2"], "doubleLine"));
			Assert.NotEqual(original.Id, line.Id);
			DataTable sections = null;
			items.LoadItem(ObjectType.PSDGroupLine, line.Id, ref sections);
			Assert.Equal(1, sections.Rows.Count);
			Assert.Equal("Overhead", sections.Rows[0]["SegmentName"]);
			Assert.Equal(12.5, Convert.ToDouble(sections.Rows[0]["SegmentLength"]));
		}

		[Fact]
		public void CommandWithoutItsObjectEndsInErrorWithTheReason()
		{
			// The failure comes back as status Error with an InfoException in cmd.Exception,
			// rather than being thrown out of Do.
			CommandObject delete = Do(CommandObject.CommandType.DeleteObject, null, null);
			Assert.Equal(CommandObject.CommandStatus.Error, delete.Status);
			Assert.IsType<InfoException>(delete.Exception);

			// A copy with no target parent fails the same way.
			CommandObject copy = Do(CommandObject.CommandType.CopyObject, Section(ObjectType.PSDPowerSystemDummy), null);
			Assert.Equal(CommandObject.CommandStatus.Error, copy.Status);
			Assert.IsType<InfoException>(copy.Exception);
		}
	}
}
