using System;
using System.IO;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// The machine setup the programs read, made once per test run in a temporary folder:
	/// the Windows directory ($WINDIR, read by the kernel32 stand-in) with win.ini pointing at an
	/// oscop.ini that selects English, the user's data folder ($XDG_DATA_HOME) for session copies,
	/// and the registry ($MONO_REGISTRY_PATH).
	/// </summary>
	public static class TestEnvironment
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "psdtests-" + Guid.NewGuid().ToString("N"));

		/// <summary>The folder of the test assemblies, where the programs' files are copied.</summary>
		public static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

		static TestEnvironment()
		{
			string windir = Path.Combine(Root, "windows");
			Directory.CreateDirectory(windir);
			File.WriteAllText(Path.Combine(windir, "win.ini"), "[OSCOP P]\nPath=" + windir + "\n");
			File.WriteAllText(Path.Combine(windir, "oscop.ini"), "[OSCOP]\nLanguage=EN\n[Intl]\niMeasure=0\nsDecimal=.\n");
			Environment.SetEnvironmentVariable("WINDIR", windir);
			// Deep enough that a path relative to the test host's folder stays inside it.
			string userData = Path.Combine(Root, "user");
			foreach (string unused in Application.StartupPath.Split('/'))
				userData = Path.Combine(userData, "u");
			Directory.CreateDirectory(userData);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
			// The Windows registry, which Mono keeps in files.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
		}

		/// <summary>Makes sure the static setup has run.</summary>
		public static void Use() { }

		/// <summary>
		/// A path relative to Application.StartupPath (the test host's folder), for code that
		/// builds its paths from there.
		/// </summary>
		public static string RelativeToStartup(string path)
		{
			Uri from = new Uri(Application.StartupPath.TrimEnd('/') + "/");
			return Uri.UnescapeDataString(from.MakeRelativeUri(new Uri(path)).ToString());
		}
	}
}
