/*
 * Tests helpers of the common library, each against resources set up under the test root. A layer
 * chain is built from an exe config in a separate application domain. Other tests cover a named
 * single-instance check, archives made through a 7za script found through the registry, name
 * shortening and transliteration, DataTable filter expressions, trace window reports, performance
 * counters, address lookup and long/short path forms. The layer test needs its own domain because
 * the layer configuration is read from that domain's configuration file. The result comes back as
 * a string through SetData and GetData.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using Microsoft.Win32;
using Siemens.Energy.TraceWindowInterop;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Xunit;
using Counters = Siemens.EVDAVIO.Sicam.PSD.Common.PerformanceCounterManager;

namespace Tests.Common
{
	/// <summary>Layers of a chain as an exe config names them: one made by its constructor, one
	/// by a static property, and the uppermost one by its Singleton.</summary>
	public class TestLayer : ILayerManager
	{
		/// <summary>
		/// The chain links layers both ways through these two properties, and BuildLayers checks
		/// both directions.
		/// </summary>
		public ILayerManager LowerLayer { get; set; }
		public ILayerManager UpperLayer { get; set; }
		public void DoCommand(CommandObject cmdObject) { }
		public void DoRequest(RequestObject reqObject) { }
	}
	public class BottomLayer : TestLayer { }
	/// <summary>
	/// Each call returns a new object; the config's constructor attribute names Instance for the
	/// middle layer.
	/// </summary>
	public class MiddleLayer : TestLayer { public static MiddleLayer Instance { get { return new MiddleLayer(); } } }
	public class TopLayer : TestLayer { public static TopLayer Singleton { get { return new TopLayer(); } } }

	public class LibraryTests
	{
		public LibraryTests() { TestEnvironment.Use(); }

		/// <summary>
		/// Runs inside the created domain and walks down from the top layer through LowerLayer. It
		/// appends each type name and adds "&gt;" where the lower layer points back up to it, so a
		/// full two-way chain of three reads "TopLayer&gt;MiddleLayer&gt;BottomLayer". A refused
		/// configuration arrives as an ApplicationException, and its message joined with the inner
		/// message becomes the result.
		/// </summary>
		static void BuildLayers()
		{
			string result = "";
			try
			{
				for (ILayerManager layer = LayerConfig.GetLayer(typeof(TopLayer)); layer != null; layer = layer.LowerLayer)
					result += layer.GetType().Name + (layer.LowerLayer != null && layer.LowerLayer.UpperLayer == layer ? ">" : "");
			}
			catch (ApplicationException e)
			{
				result = e.Message + " " + e.InnerException.Message;
			}
			// The domain's data slot carries the string back, since a DoCallBack target returns
			// nothing.
			AppDomain.CurrentDomain.SetData("layers", result);
		}

		/// <summary>LayerConfig.GetLayer run in a domain whose exe config has these layer lines.</summary>
		static string GetLayerWith(string layers)
		{
			// A new file name per call keeps the configs of separate calls apart. The section
			// handler is written with its assembly-qualified name so the new domain can load it.
			string config = Path.Combine(TestEnvironment.Root, Guid.NewGuid().ToString("N") + ".config");
			File.WriteAllText(config, "<configuration><configSections><section name=\"layerConfig\" type=\""
				+ typeof(LayerConfigSettingsSectionHandler).AssemblyQualifiedName + "\" /></configSections>"
				+ "<layerConfig>" + layers + "</layerConfig></configuration>");
			AppDomainSetup setup = new AppDomainSetup();
			// ApplicationBase is the test output folder, so the domain can resolve the test and
			// library assemblies.
			setup.ApplicationBase = TestEnvironment.BaseDirectory;
			setup.ConfigurationFile = config;
			AppDomain domain = AppDomain.CreateDomain("layers", null, setup);
			try
			{
				domain.DoCallBack(BuildLayers);
				return (string)domain.GetData("layers");
			}
			finally
			{
				// Unloading in finally discards the domain and the layers it built, even when the
				// callback throws.
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void LayerConfigChainsTheConfiguredLayersAndRefusesAGapInPositions()
		{
			// Positions 2 and 1 are listed out of order yet chain bottom to middle, so the order
			// follows pos, with the top layer above them. Positions 1 and 3 leave a gap at 2 and
			// are refused. The message names PASConfig.exe.config, although the domain's config
			// file has another name.
			Assert.Equal("TopLayer>MiddleLayer>BottomLayer", GetLayerWith(
				"<layer pos=\"2\" assembly=\"Tests\" type=\"Tests.Common.MiddleLayer\" constructor=\"Instance\" />"
				+ "<layer pos=\"1\" assembly=\"Tests\" type=\"Tests.Common.BottomLayer\" constructor=\"\" />"));
			Assert.Equal("Configuration file 'PASConfig.exe.config' is not valid! Plausibility error while processing "
				+ "section 'layerConfig' of file 'PASConfig.exe.config': attribute(s) 'pos' not correct!", GetLayerWith(
				"<layer pos=\"1\" assembly=\"Tests\" type=\"Tests.Common.BottomLayer\" constructor=\"\" />"
				+ "<layer pos=\"3\" assembly=\"Tests\" type=\"Tests.Common.MiddleLayer\" constructor=\"Instance\" />"));
		}

		[Fact]
		public void ProcessCheckAnswersFirstThenSecondInstanceUntilTheFirstIsDisposed()
		{
			// A GUID in the name keeps this check apart from other runs. The first instance
			// answers true, and a second one with the same name answers false while the first
			// lives. After both are disposed, a new instance answers true again.
			string name = "PSDTest" + Guid.NewGuid().ToString("N");
			int id = Process.GetCurrentProcess().Id;
			using (ProcessCheck first = new ProcessCheck(name))
			{
				Assert.True(first.CheckLonely(id));
				using (ProcessCheck second = new ProcessCheck(name))
					Assert.False(second.CheckLonely(id));
			}
			using (ProcessCheck again = new ProcessCheck(name))
				Assert.True(again.CheckLonely(id));
		}

		[Fact]
		public void ZipRoundTripWithThePasswordGiven()
		{
			// The install folder the registry names holds ZIP\7za.exe: here Debian's 7za.
			string install = Path.Combine(TestEnvironment.Root, "install");
			Directory.CreateDirectory(Path.Combine(install, "ZIP"));
			// The script passes all its arguments to the 7za on PATH. Zip finds it as ZIP/7za.exe
			// under the folder stored in the registry's Path value.
			File.WriteAllText(Path.Combine(install, "ZIP/7za.exe"), "#!/bin/sh\nexec 7za \"$@\"\n");
			Process.Start("chmod", "+x " + Path.Combine(install, "ZIP/7za.exe")).WaitForExit();
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Definitions.SICAM_PAS_RegistryKey))
				key.SetValue("Path", install);
			string work = Path.Combine(TestEnvironment.Root, "zip");
			Directory.CreateDirectory(work);
			File.WriteAllText(Path.Combine(work, "report.txt"), "alpha");
			string archive = Path.Combine(TestEnvironment.Root, "archive");

			// Zip.Password is static state that each call reads, so it is set before every create
			// or unzip. The wrong password must give a nonzero return code, and the right one 0.
			Zip.Password = "secret";
			Assert.Equal(0, Zip.CreateZipArchive(archive, "report.txt", work, CompressionMethod.Deflate));
			string wrong = Path.Combine(work, "wrong"), right = Path.Combine(work, "right");
			Directory.CreateDirectory(wrong);
			Directory.CreateDirectory(right);
			Zip.Password = "guess";
			Assert.NotEqual(0, Zip.UnzipArchive(archive, wrong));
			Zip.Password = "secret";
			Assert.Equal(0, Zip.UnzipArchive(archive, right));
			Assert.Equal("alpha", File.ReadAllText(Path.Combine(right, "report.txt")));
		}

		[Fact]
		public void StringCompressionShortensNamesToTheLengthAndTransliterates()
		{
			string name = "Substation_North.Feeder_12.Breaker_Position_Indication";
			// The parts before the last separator shrink to "Subst_er_12" and join the last part
			// with a backslash. With the extra arguments 32 and 0, the result also drops
			// "_Indication".
			Assert.Equal("Subst_er_12\\Breaker_Position_Indication", StringCompression.ShrinkValueName(name, '.'));
			Assert.Equal("Subst_er_12\\Breaker_Position", StringCompression.ShrinkValueName(name, '.', 32, 0));
			Assert.Equal("Sub\\\\X1F", StringCompression.ShrinkValueName("Sub.X1F", '.'));
			// Umlauts and ß are spelled out and spaces and hyphens become underscores, while a
			// name starting with a digit gets an "n" in front.
			Assert.Equal("Groesse_1_2_SMaGR", StringCompression.ReplaceSpecialCharacters("Größe 1-2 <a>"));
			Assert.Equal("n3_Phasen", StringCompression.ReplaceSpecialCharacters("3 Phasen"));
		}

		[Fact]
		public void StringHelperBuildsFiltersADataTableAccepts()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Last Name");
			table.Columns.Add("Age", typeof(int));
			table.Rows.Add("O'Neil", 40);
			table.Rows.Add("Smith", 20);
			table.Rows.Add("Jones", 50);

			// A semicolon separates values of one column, and the quote in O'Neil and the space in
			// the column name must not break Select, which matches two rows. An empty value list
			// gives an empty filter.
			Assert.Equal(2, table.Select(StringHelper.PageFilterSqlExpressionBuilder("O'Neil;Smith", "Last Name")).Length);
			Assert.Equal("", StringHelper.PageFilterSqlExpressionBuilder("", "Last Name"));
			// "|" joins conditions that must all hold: Age over 30 keeps O'Neil and Jones, and the
			// name condition leaves only O'Neil.
			Assert.Single(table.Select(StringHelper.UserFilterSqlExpressionBuilder("Age > 30|[Last Name] <> 'Jones'")));
		}

		[Fact]
		public void ReporterSendsTranslatedTextsToTheTraceWindow()
		{
			// A "##" key is translated through the given resource manager before it reaches the
			// trace window, and a plain text such as "Loading" passes unchanged. Both are then
			// found on the page the interop class keeps under that page name.
			Assert.True(CheckReporter.IsReporterInstalled());
			Reporter.Singleton.Report(ResourceManagerCommon.Singleton, ReportType.Warning, "##/Resources/Reporter/Errors/MissingInstall/Message");
			Reporter.Singleton.Report(this, ReportType.AddBegin, "Loading");

			ArrayList page = (ArrayList)TraceWindowCtrlClass.Pages["OSCOP P"];
			Assert.True(page.Contains("The trace window is not installed."));
			Assert.True(page.Contains("Loading"));
		}

		[Fact]
		public void PerformanceCountersAreInactiveUntilTheInstalledCategoryExists()
		{
			// Before the category exists, the wrapped counter answers -1 instead of failing. After
			// the category is created from the installer's definition, a counter fetched anew
			// starts from 0, so one increment gives 1 and adding 2 gives 3.
			Counters.WrappedCounter missing = Counters.Singleton.GetCounter(Counters.CounterId.EventsPerCommandInView);
			Assert.Equal(-1, missing.Increment());

			// What the installer registers (Mono's installer cannot run it, so it is created here).
			PerformanceCounterInstaller category = (PerformanceCounterInstaller)new CounterInstaller().Installers[0];
			PerformanceCounterCategory.Create(category.CategoryName, category.CategoryHelp, PerformanceCounterCategoryType.SingleInstance, category.Counters);

			Counters.WrappedCounter counter = Counters.Singleton.GetCounter(Counters.CounterId.EventsPerCommandInView);
			Assert.Equal(1, counter.Increment());
			Assert.Equal(3, counter.IncrementBy(2));
		}

		[Fact]
		public void SystemResourcesFindTheAddressesOfThisMachine()
		{
			// The machine's own host name must resolve to at least one IPAddress, while a name
			// that cannot resolve gives an empty list rather than an exception.
			ArrayList addresses = SystemResources.GetIPAddresses(Dns.GetHostName());
			Assert.NotEmpty(addresses);
			Assert.IsType<IPAddress>(addresses[0]);
			Assert.Empty(SystemResources.GetIPAddresses("no-such-host.invalid"));
		}

		[Fact]
		public void FileHelperGivesThePathAsItLiesOnDisk()
		{
			string folder = Path.Combine(TestEnvironment.Root, "Long Folder Name");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "Data File.txt");
			File.WriteAllText(file, "");

			// Upper-cased and written with backslashes, the path still maps back to its spelling
			// on disk. The short form here equals the path itself, and a file that does not exist
			// gives "".
			Assert.Equal(file, FileHelper.ToLongPathName(file.ToUpperInvariant().Replace('/', '\\')));
			Assert.Equal(file, FileHelper.ToShortPathName(file));
			Assert.Equal("", FileHelper.ToLongPathName(Path.Combine(folder, "missing.txt")));
		}
	}
}
