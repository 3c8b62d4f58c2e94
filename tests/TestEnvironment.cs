using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The machine setup the programs read, made once per test run in its own folder:
	/// the Windows directory ($WINDIR, read by the kernel32 stand-in) with win.ini pointing at an
	/// oscop.ini that selects English, the user's data folder ($XDG_DATA_HOME) for session copies,
	/// and the registry ($MONO_REGISTRY_PATH).
	/// </summary>
	public static class TestEnvironment
	{
		/// <summary>The folder of the test assemblies, where the programs' files are copied.</summary>
		public static readonly string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

		/// <summary>This run's folder, beside the tests (not in $TMPDIR, which may forbid running programs).</summary>
		public static readonly string Root = Path.Combine(BaseDirectory, "runs", Guid.NewGuid().ToString("N"));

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

		/// <summary>
		/// Copies the programs' files of the test folder to the folder: the files matching the
		/// patterns, and the folders resources/ and SessionManagement/. With a job name it adds the
		/// job program job.exe, made with the C# compiler, whose Main returns the call (of a static
		/// method of this assembly, with Main's args).
		/// </summary>
		public static void CopyProgram(string folder, string[] patterns, string job = null, string call = null)
		{
			ArrayList files = new ArrayList(patterns);
			if (job != null)
				files.AddRange(new string[] { "Tests.*", "xunit.*.dll" });
			foreach (string pattern in files)
				foreach (string file in Directory.GetFiles(BaseDirectory, pattern))
					CopyFile(file, Path.Combine(folder, Path.GetFileName(file)));
			foreach (string part in new string[] { "resources", "SessionManagement" })
				if (Directory.Exists(Path.Combine(BaseDirectory, part)))
					foreach (string file in Directory.GetFiles(Path.Combine(BaseDirectory, part), "*", SearchOption.AllDirectories))
						CopyFile(file, folder + file.Substring(BaseDirectory.Length));
			if (job == null)
				return;
			CompilerParameters exe = new CompilerParameters(new string[] { Path.Combine(folder, "Tests.dll"), Path.Combine(folder, "xunit.core.dll") }, Path.Combine(folder, job + ".exe"));
			exe.GenerateExecutable = true;
			CompilerResults made = new CSharpCodeProvider().CompileAssemblyFromSource(exe,
				"static class " + job + " { static int Main(string[] args) { return " + call + "; } }");
			Assert.Empty(made.Errors);
		}

		public static void CopyFile(string from, string to)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(from, to, true);
		}

		/// <summary>
		/// Runs mono with the arguments, with MONO_IOMAP=all and the environment given as name,
		/// value, ...; fails when the program ends with an error or has not ended in a minute (with
		/// its threads' stacks, which mono prints on SIGQUIT).
		/// </summary>
		public static void RunProgram(string arguments, params string[] environment)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", arguments);
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			for (int i = 0; i + 1 < environment.Length; i += 2)
				start.EnvironmentVariables[environment[i]] = environment[i + 1];
			using (Process program = Process.Start(start))
			{
				// read on threads of their own, so that a full pipe never stops the program
				string errors = null, output = null;
				Thread errorReader = new Thread(delegate () { errors = program.StandardError.ReadToEnd(); });
				Thread outputReader = new Thread(delegate () { output = program.StandardOutput.ReadToEnd(); });
				errorReader.Start();
				outputReader.Start();
				bool ended = program.WaitForExit(60000);
				if (!ended)
				{
					Process.Start("kill", "-QUIT " + program.Id).WaitForExit();
					Thread.Sleep(3000);
					program.Kill();
				}
				program.WaitForExit(10000);
				errorReader.Join(10000);
				outputReader.Join(10000);
				Assert.True(ended && program.ExitCode == 0, arguments + (ended ? " failed: " : " did not end: ") + errors + output);
			}
		}
	}
}
