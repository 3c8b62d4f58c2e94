using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Xunit;
using BusinessLayer = Siemens.EVDAVIO.Sicam.PSD.UI.Business;

namespace Tests.Presentation
{
	/// <summary>
	/// The presentation layer's jobs through Presentation.Manager.DoCommand, with the layers joined
	/// as the configuration program joins them: LayerConfig.GetLayer from the exe's config
	/// (data/PresentationJobs.exe.config: business layer 1, presentation layer 2) under a view layer
	/// that answers the requests coming up, over the recorder database stand-in (data/project.txt).
	/// The presentation layer reads its session files from the program's folder
	/// (Application.StartupPath, the SDK's under the test host), so each job runs as a program:
	/// mono PresentationJobs.exe job, an exe made here whose Main runs the job (a static method of
	/// this class) in a copy of the program files.
	/// </summary>
	public class PresentationTests : IClassFixture<PresentationTests.Program>
	{
		/// <summary>The program folder with the exe, made once for the class.</summary>
		public class Program
		{
			public readonly string Folder = Path.Combine(TestEnvironment.Root, "presentation-" + Guid.NewGuid().ToString("N"));

			public Program()
			{
				TestEnvironment.Use();
				string data = Path.Combine(TestEnvironment.BaseDirectory, "Presentation", "data");
				TestEnvironment.CopyProgram(Folder, new string[] { "Siemens.*", "Stubs.dll", "lib*.so" },
					"PresentationJobs", "Tests.Presentation.PresentationTests.RunJob(args[0])");
				TestEnvironment.CopyFile(Path.Combine(data, "PresentationJobs.exe.config"), Path.Combine(Folder, "PresentationJobs.exe.config"));
				TestEnvironment.CopyFile(Path.Combine(data, "PresentationJobs.xml"), Path.Combine(Folder, "SessionManagement", "PresentationJobs.xml"));
			}

			/// <summary>Runs the job on a fresh copy of the data file and waits for its end.</summary>
			public void Run(string job)
			{
				string dataFile = Path.Combine(TestEnvironment.Root, "presentation-" + Guid.NewGuid().ToString("N") + ".txt");
				File.Copy(Path.Combine(TestEnvironment.BaseDirectory, "Presentation", "data", "project.txt"), dataFile);
				TestEnvironment.RunProgram("--debug \"" + Path.Combine(Folder, "PresentationJobs.exe") + "\" " + job, "OSDAT_DATA_FILE", dataFile);
			}
		}

		/// <summary>
		/// The view layer on top, as LayerConfig takes it (its Singleton): it answers each request
		/// that comes up, a decision with Answer, and keeps them.
		/// </summary>
		public class ViewLayer : ILayerManager
		{
			static readonly ViewLayer s_Singleton = new ViewLayer();
			public static ViewLayer Singleton { get { return s_Singleton; } }

			public RequestObject.DecisionDialogData.ResultType Answer = RequestObject.DecisionDialogData.ResultType.Cancel;
			public readonly ArrayList Requests = new ArrayList();

			public ILayerManager LowerLayer { get; set; }
			public ILayerManager UpperLayer { get; set; }

			public void DoCommand(CommandObject cmdObject)
			{
				LowerLayer.DoCommand(cmdObject);
			}

			public void DoRequest(RequestObject reqObject)
			{
				Requests.Add(reqObject);
				RequestObject.DecisionDialogData decision = reqObject.Data as RequestObject.DecisionDialogData;
				if (decision != null)
					decision.Result = Answer;
				reqObject.Status = RequestObject.RequestStatus.Ok;
			}
		}

		/// <summary>The program's Main: joins the layers and runs the job; 1 with the fault on stderr.</summary>
		public static int RunJob(string job)
		{
			try
			{
				LayerConfig.GetLayer(typeof(ViewLayer));
				typeof(PresentationTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
				return 1;
			}
		}

		readonly Program program;

		public PresentationTests(Program program)
		{
			this.program = program;
		}

		static CommandObject Do(CommandObject.CommandType type, object context, object data)
		{
			CommandObject cmd = new CommandObject(type);
			cmd.Context = context;
			cmd.Data = data;
			Manager.Singleton.DoCommand(cmd);
			return cmd;
		}

		static IObjectBase Root()
		{
			CommandObject cmd = Do(CommandObject.CommandType.GetObject, null, new ObjectIdentifier(-1, ObjectType.DataBaseDummy));
			Assert.Equal(CommandObject.CommandStatus.Ok, cmd.Status);
			return (IObjectBase)cmd.Result;
		}

		static IObjectBase Child(IObjectBase parent, string nameOrType)
		{
			for (int i = 0; i < parent.Children.Count; i++)
				if (parent.Children[i].Name == nameOrType || parent.Children[i].Type.ToString() == nameOrType)
					return parent.Children[i];
			return null;
		}

		static ObjectBase NorthLine()
		{
			return (ObjectBase)Child(Child(Child(Root(), "PSDPowerSystemDummy"), "North"), "North 1");
		}

		[Fact]
		public void RootHoldsTheSectionsAsPresentationObjects() { program.Run(nameof(RootJob)); }

		static void RootJob()
		{
			// the chain LayerConfig joined, each layer knowing both neighbours
			Assert.Same(Manager.Singleton, ViewLayer.Singleton.LowerLayer);
			Assert.Same(ViewLayer.Singleton, Manager.Singleton.UpperLayer);
			Assert.Same(BusinessLayer.Manager.Singleton, Manager.Singleton.LowerLayer);
			Assert.Same(Manager.Singleton, BusinessLayer.Manager.Singleton.UpperLayer);

			IObjectBase root = Root();
			Assert.IsType<DataBaseDummy>(root);
			Assert.IsType<PSDConfigStationDummy>(Child(root, "Configuration"));
			Assert.IsType<PSDConfigurationDummy>(Child(root, "Devices without substation"));
			Assert.IsType<PSDPowerSystemDummy>(Child(root, "Power system"));
			Assert.IsType<PSDTopologyDummy>(Child(root, "Topology"));
			IObjectBase north = Child(Child(root, "Power system"), "North");
			Assert.IsType<PSDGroupNetwork>(north);
			Assert.IsType<PSDGroupLine>(Child(north, "North 1"));
			Assert.Same(north, Child(Child(Root(), "Power system"), "North"));
			Assert.IsType<PSDTopologyBusBar>(Child(Child(Child(root, "Topology"), "Alpha"), "Busbar A"));
			Assert.IsType<PSDGroupDevice>(Child(Child(Child(root, "Configuration"), "Alpha"), "Recorder Alpha"));
		}

		[Fact]
		public void NewLineIsStoredAndReadBackWithItsTexts() { program.Run(nameof(NewLineJob)); }

		static void NewLineJob()
		{
			IObjectBase north = Child(Child(Root(), "PSDPowerSystemDummy"), "North");
			CommandObject create = Do(CommandObject.CommandType.CreateObject, north, typeof(PSDGroupLine));
			Assert.Equal(CommandObject.CommandStatus.Ok, create.Status);
			AttributeTable attributes = Assert.IsType<PSDGroupLine>(create.Result).GetInitializedAttributes();
			attributes.SetValue("folderName", "attributeValueText", "North 2");
			Assert.Equal(CommandObject.CommandStatus.Ok, Do(CommandObject.CommandType.ValidateAndSaveAttributes, create.Result, attributes).Status);

			ObjectBase line = Assert.IsType<PSDGroupLine>(Child(north, "North 2"));
			Assert.True(line.Id > 0);
			AttributeTable read = line.AttributeTable;
			Assert.Equal("North 2", read.GetValue("folderName", "attributeValue"));
			Assert.Equal("Name", read.GetValue("folderName", "visibleNameText"));
			Assert.Equal("Double line", read.GetValue("doubleLine", "visibleNameText"));
			Assert.Equal("No", read.GetValue("doubleLine", "attributeValue"));
			Assert.Equal("Line length (km)", read.GetValue("lineLength", "visibleNameText"));
			// the first section's name, the text the business layer asked the presentation layer for
			Assert.Equal("Section", ((BusinessLayer.IPSDValues)line.BusinessObject).Values.Rows[0]["SegmentName"]);
		}

		[Fact]
		public void RenameReachesTheBusinessObjectAndItsListeners() { program.Run(nameof(RenameJob)); }

		static void RenameJob()
		{
			ObjectBase line = NorthLine();
			ArrayList heard = new ArrayList();
			line.NotificationNameModified.Add(delegate (object sender, NotificationEventArgs e) { heard.Add(sender); heard.Add(e.Type); });
			AttributeTable attributes = new AttributeTable(line.Data.Copy());
			attributes.SetValue("folderName", "attributeValueText", "North 1a");

			Assert.Equal(CommandObject.CommandStatus.Ok, Do(CommandObject.CommandType.ValidateAndSaveAttributes, line, attributes).Status);
			Assert.Equal("North 1a", line.BusinessObject.Name);
			Assert.Equal(new object[] { line, NotificationType.ModifyName }, heard.ToArray());
		}

		[Fact]
		public void InvalidNameIsRefusedWithTheReasonInTheLanguage() { program.Run(nameof(InvalidNameJob)); }

		static void InvalidNameJob()
		{
			ObjectBase line = NorthLine();
			AttributeTable attributes = new AttributeTable(line.Data.Copy());
			attributes.SetValue("folderName", "attributeValueText", "");

			Do(CommandObject.CommandType.ValidateAndSaveAttributes, line, attributes);
			Assert.Equal("The text must have 1 to 32 characters.", attributes.GetRow("folderName").GetColumnError("attributeValue"));
			Assert.Equal("North 1", line.BusinessObject.Name);
		}

		[Fact]
		public void DeletionIsAnsweredThroughTheDecisionRequest() { program.Run(nameof(DeleteJob)); }

		static void DeleteJob()
		{
			IObjectBase powerSystem = Child(Root(), "PSDPowerSystemDummy");
			IObjectBase north = Child(powerSystem, "North");

			CommandObject delete = Do(CommandObject.CommandType.DeleteObject, north, null);
			Assert.Equal(CommandObject.CommandStatus.Ok, delete.Status);
			Assert.Same(north, delete.Context);
			Assert.Same(north, delete.Result);
			Assert.Same(north, Child(powerSystem, "North"));
			// asked with the object and the texts of the presentation layer
			RequestObject asked = (RequestObject)ViewLayer.Singleton.Requests[ViewLayer.Singleton.Requests.Count - 1];
			Assert.Equal(RequestObject.RequestType.RequestDecisionWarning, asked.Type);
			Assert.Same(north, asked.Context);
			Assert.Equal("Delete", ((RequestObject.DecisionDialogData)asked.Data).Caption);
			Assert.StartsWith("The network is assigned to busbars.", ((RequestObject.DecisionDialogData)asked.Data).Message);

			ViewLayer.Singleton.Answer = RequestObject.DecisionDialogData.ResultType.Ok;
			delete = Do(CommandObject.CommandType.DeleteObject, north, null);
			Assert.Equal(CommandObject.CommandStatus.Ok, delete.Status);
			Assert.Null(delete.Context);
			Assert.Null(Child(powerSystem, "North"));
		}
	}
}
