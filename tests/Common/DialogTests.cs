/*
 * Builds the message box dialogs without showing them modally: MsgBoxForm directly, and
 * MessageBoxForm through the Box subclass, which exposes the inner MsgBoxForm kept in
 * m_MessageBox. Controls are looked up by name and clicked with PerformClick, and the outcome is
 * read from DialogResult. For the exception report, the registry temp path and PATH point at
 * folders under the test root. The report's log file and the mailto link handed to the desktop
 * opener can then be read back as files.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Xunit;

namespace Tests.Common
{
	public class DialogTests
	{
		public DialogTests() { TestEnvironment.Use(); }

		/// <summary>Gives the box a MessageBoxForm would show with ShowDialog.</summary>
		class Box : MessageBoxForm
		{
			public Box(string text, MessageBoxType buttons) : base(text, "Caption", "Help", buttons, ResourceManagerCommon.Singleton) { }
			public Box(string text, string help) : base(text, "Caption", help, MessageBoxType.OKCancelHelp, MessageBoxIcon.Question, DefaultButton.OK) { }
			public Box(Exception e) : base("Saving failed", "Caption", MessageBoxType.YesDetails, MessageBoxIcon.Error, DefaultButton.OK, e, ResourceManagerCommon.Singleton) { }
			public MsgBoxForm Shown { get { return m_MessageBox; } }
		}

		/// <summary>
		/// Searches every descendant and takes the first match, so a name that is not present
		/// throws IndexOutOfRangeException rather than returning null.
		/// </summary>
		static Control Find(Control parent, string name)
		{
			return parent.Controls.Find(name, true)[0];
		}

		[Fact]
		public void MessageBoxesShowTheirButtonsWithTheDefaultSelected()
		{
			using (MsgBoxForm box = new MsgBoxForm("Caption", "Text", MessageBoxType.AbortRetryIgnore, MessageBoxIcon.Warning, DefaultButton.Ignore))
			{
				// The default button is already the active control once the form is constructed,
				// before Show.
				Assert.Equal("Ignore", box.ActiveControl.Text);
				Assert.True(box.Height >= box.MinimumSize.Height);
				// PerformClick only raises Click on a button that can be selected, which is why
				// the form is shown first.
				box.Show();
				((Button)Find(box, "btn_Right")).PerformClick();
				// Clicking btn_Right in an AbortRetryIgnore box gives Abort.
				Assert.Equal(DialogResult.Abort, box.DialogResult);
			}
			using (MsgBoxForm box = new MsgBoxForm("Caption", "Text", MessageBoxType.OKCancelHelp, MessageBoxIcon.Question, DefaultButton.Cancel))
				Assert.Equal("Cancel", box.ActiveControl.Text);
			using (Box box = new Box("Text", MessageBoxType.YesNo))
				Assert.Equal("Yes No", Find(box.Shown, "btn_Left").Text + " " + Find(box.Shown, "btn_Right").Text);
			using (Box box = new Box("Text", "Help text"))
				Assert.Equal("Help text", Find(box.Shown, "pnl_Help").Controls[0].Text);
		}

		[Fact]
		public void ExceptionDetailsAreLoggedAndMailedThroughTheShell()
		{
			string temp = Path.Combine(TestEnvironment.Root, "temp");
			Directory.CreateDirectory(temp);
			// TEMP_DIR under the Paths subkey decides where the report's PasUIException.log is
			// written, here the test's temp folder.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Definitions.SICAM_PAS_RegistryKey + "\\Paths"))
				key.SetValue("TEMP_DIR", temp);
			// The desktop's opener, here one that keeps what it is given.
			string opener = Path.Combine(TestEnvironment.Root, "opener");
			Directory.CreateDirectory(opener);
			// The script writes its first argument, the mailto link, into a file named opened
			// beside itself. Its folder is put first on PATH so that this xdg-open is the one run.
			File.WriteAllText(Path.Combine(opener, "xdg-open"), "#!/bin/sh\nprintf '%s' \"$1\" > \"$(dirname \"$0\")/opened\"\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(opener, "xdg-open")).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", opener + ":" + Environment.GetEnvironmentVariable("PATH"));

			using (Box box = new Box(new CriticalException("Saving failed", new IOException("Disk full"))))
			{
				box.Shown.Show();
				((TabControl)Find(box.Shown, "tab_Categories")).SelectedIndex = 4;
				Find(box.Shown, "txt_Name").Text = "Tester";
				Find(box.Shown, "txt_Company").Text = "Light & Power";
				((Button)Find(box.Shown, "btn_Send")).PerformClick();
			}

			// After Send, the log holds the sender's name, the message and the inner exception's
			// type. The mail link attaches that log by its full path in single quotes.
			string log = File.ReadAllText(Path.Combine(temp, "PasUIException.log"));
			Assert.Contains("Name:      Tester", log);
			Assert.Contains("Message:           Saving failed", log);
			Assert.Contains("Exception:         System.IO.IOException", log);
			string mail = File.ReadAllText(Path.Combine(opener, "opened"));
			Assert.StartsWith("mailto:helpdesk@service.example?Subject=Error-Report", mail);
			// the sender's texts escaped, so an ampersand does not end the body
			Assert.Contains("Company%3A%20%20%20Light%20%26%20Power", mail);
			Assert.Contains("&attachment='" + Path.Combine(temp, "PasUIException.log") + "'", mail);

			// A box for an InfoException has no tab_Categories control, so it offers no report to
			// send.
			using (Box box = new Box(new InfoException("Name exists")))
				Assert.Empty(box.Shown.Controls.Find("tab_Categories", true));
		}
	}
}
