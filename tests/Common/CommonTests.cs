/*
 * Checks two shared services against files set up by TestEnvironment. The resource manager turns
 * "##/..." keys into texts from the language folder. The session manager reads an XML base file
 * and saves changes to a per-user copy under local application data, and the base file keeps its
 * old value.
 */
using System.IO;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Xunit;

namespace Tests.Common
{
	public class CommonTests
	{
		public CommonTests() { TestEnvironment.Use(); }

		[Fact]
		public void ResourceManagerReadsTextsFromTheLanguageFile()
		{
			ResourceManager resources = ResourceManagerCommon.Singleton;

			Assert.Equal("ENGLISH\\", ResourceManager.LanguageFolderPath);
			Assert.Equal("OK", resources.GetText("##/Resources/MessageBox/ButtonOK"));
			// The "@(@Name@)@" suffix passes Name as an argument, and the expected sentence shows
			// it quoted inside the looked-up text.
			Assert.Equal("The field 'Name' must not be empty.",
				resources.GetText("##/Resources/MessageBox/Details/TabSend/FieldNotEmpty@(@Name@)@"));
			// An unknown key gives a "Text not found at" message that carries the key, and text
			// without the "##" prefix comes back unchanged.
			Assert.Equal("Text not found at ##/Resources/MessageBox/NoSuchKey",
				resources.GetText("##/Resources/MessageBox/NoSuchKey"));
			Assert.Equal("plain text", resources.GetText("plain text"));
		}

		/// <summary>
		/// SessionManager is used through this subclass, whose constructor only passes the file
		/// name on.
		/// </summary>
		class FileSessionManager : SessionManager
		{
			public FileSessionManager(string file) : base(file) { }
		}

		[Fact]
		public void SessionManagerKeepsASavedValue()
		{
			string folder = Path.Combine(TestEnvironment.Root, "session");
			Directory.CreateDirectory(folder);
			string baseFile = Path.Combine(folder, "Test.xml");
			File.WriteAllText(baseFile, "<SessionManagement BaseVersion=\"0\" Language=\"ENGLISH\\\"><Tree Width=\"100\" /></SessionManagement>");
			string relative = TestEnvironment.RelativeToStartup(baseFile);
			// The path relative to the startup folder is appended to the local application data
			// folder, which gives the user copy that saving writes.
			string userCopy = Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/" + relative);
			Directory.CreateDirectory(Path.GetDirectoryName(userCopy));

			SessionManager first = new FileSessionManager(relative);
			Assert.Equal("100", first.GetSessionDataTypeOfString("//SessionManagement/Tree/@Width"));
			first.SetSessionData("//SessionManagement/Tree/@Width", 250);
			first.SaveXmlToFile();

			// A second manager on the same relative path reads 250, so loading takes the user
			// copy, while the base file still holds 100.
			SessionManager second = new FileSessionManager(relative);
			Assert.Equal("250", second.GetSessionDataTypeOfString("//SessionManagement/Tree/@Width"));
			Assert.Contains("250", File.ReadAllText(userCopy));
			Assert.Contains("100", File.ReadAllText(baseFile));
		}
	}
}
