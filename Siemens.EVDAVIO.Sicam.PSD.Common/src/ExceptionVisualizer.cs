/*
 * A Windows Forms user control that shows an exception and its chain of inner exceptions on tabs
 * and lets the user send a report by mail. The constructor stores the exception and an
 * ExceptionInfo for the current thread and lays out the controls. UserInit then sets the localized
 * texts, the log path and the recipient, and builds the tree. Selecting a tree node rebuilds
 * ExceptionInfo and refreshes every tab through ShowException. The send button first writes a
 * plain-text log from SenderInfo, ApplicationInformation and one ErrorLogReport per tree node,
 * then builds a mailto link with subject, optional copy, body and attachment path, and opens it
 * through ShellExecute. Report texts use '*' as the line separator for the log and %0D%0A / %20
 * codes for the mail body, and m_ErrorOccured carries the result of the mandatory-field checks
 * from SenderInfo to the click handler.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{

	/// <summary>
	/// delivers a very smart UI to analyze a given exception
	/// </summary>
	public class ExceptionVisualizer : System.Windows.Forms.UserControl
	{
		#region variable declarations

		/// <summary>
		/// These values match the error codes that ShellExecute can return.
		/// </summary>
		private enum ErrorCodes : short
		{
			/// <summary>
			/// Each value is 32 or below, the range that btn_Send_Click treats as a failed
			/// ShellExecute call.
			/// </summary>
			FileNotFound = 2,
			PathNotFound = 3,
			AccessDenied = 5,
			OutOfMemory = 8,
			DllNotFound = 32
		}

		/// <summary>
		/// btn_Send_Click passes the control's window handle, the verb "open", the whole mailto
		/// link as the file, two empty strings and 1 as the show command.
		/// </summary>
		[DllImport("Shell32.DLL")]
		public static extern int ShellExecute(
			int hwnd,
			string operation,
			string file,
			string parameters,
			string directory,
			int command
			);

		/// <summary>
		/// StringNotEmpty sets this when a mandatory sender field is empty, and btn_Send_Click
		/// resets it at the start of each click. While it is true, the mail is not opened.
		/// </summary>
		private bool m_ErrorOccured = false;

		/// <summary>
		/// Report texts meant for the mail body are written with these codes. MailEncode and
		/// CreateLogFile turn them back into CR LF and blanks.
		/// </summary>
		private static readonly string HTMLEnter = "%0D%0A";
		private static readonly string HTMLBlank = "%20";

		/// <summary>
		/// Prefix of every resource key read in the constructor's error dialog and in UserInit.
		/// </summary>
		private static readonly string BaseResourceNode = "##/Resources/MessageBox/Details/";

		// controls
		private System.Windows.Forms.TabControl tab_Categories;
		private System.Windows.Forms.TabPage tpg_General;
		private System.Windows.Forms.TabPage tpg_StackTrace;
		private System.Windows.Forms.TabPage tpg_Application;
		private System.Windows.Forms.TabPage tpg_Enhanced;
		private System.Windows.Forms.TabPage tpg_Send;

		private System.Windows.Forms.Label lbl_Exceptions;
		private System.Windows.Forms.Label lbl_Method;
		private System.Windows.Forms.Label lbl_Class;
		private System.Windows.Forms.Label lbl_Assembly;
		private System.Windows.Forms.Label lbl_AppDomain;
		private System.Windows.Forms.Label lbl_SourceFile;
		private System.Windows.Forms.Label lbl_LineRow;
		private System.Windows.Forms.Label lbl_NativeOffset;
		private System.Windows.Forms.TreeView tvw_Exceptions;
		private System.Windows.Forms.Label lbl_MethodText;
		private System.Windows.Forms.Label lbl_ClassText;
		private System.Windows.Forms.Label lbl_AssemblyText;
		private System.Windows.Forms.Label lbl_AppDomainText;
		private System.Windows.Forms.Label lbl_SourceFileText;
		private System.Windows.Forms.Label lbl_LineRowText;
		private System.Windows.Forms.Label lbl_NativeOffsetText;
		private System.Windows.Forms.RichTextBox rtb_StackTrace;
		private System.Windows.Forms.Label lbl_Title;
		private System.Windows.Forms.Label lbl_Version;
		private System.Windows.Forms.Label lbl_Directory;
		private System.Windows.Forms.Label lbl_OS;
		private System.Windows.Forms.Label lbl_FrameWorkVersion;
		private System.Windows.Forms.Label lbl_TitleText;
		private System.Windows.Forms.Label lbl_VersionText;
		private System.Windows.Forms.Label lbl_DirectoryText;
		private System.Windows.Forms.Label lbl_OSText;
		private System.Windows.Forms.Label lbl_FrameWorkVersionText;
		private System.Windows.Forms.Label lbl_To;
		private System.Windows.Forms.TextBox txt_To;
		private System.Windows.Forms.Button btn_Send;
		private System.Windows.Forms.Label lbl_Reference;
		private System.Windows.Forms.TextBox txt_Reference;

		// exception infos
		private System.Exception m_Exception;
		/// <summary>
		/// Describes m_Exception for the thread given when it was built. It is replaced on every
		/// tree selection and, inside CreateLogFile, once for each chain entry.
		/// </summary>
		private ExceptionInfo m_ExceptionInfo;

		/// <summary>
		/// Source of all localized texts. The constructor assigns the shared singleton before
		/// UserInit reads from it.
		/// </summary>
		private ResourceManager m_ResourceManager;
		/// <summary>
		/// Full path of the report file, built from the temp folder and the configured file name.
		/// CreateLogFile, MailHeader and the attachment check all use it.
		/// </summary>
		private string m_LogFilePath;
		/// <summary>
		/// Shows the public properties of the exception selected in the tree, on the extended tab.
		/// </summary>
		private System.Windows.Forms.PropertyGrid pgrd_Extended;
		private System.Windows.Forms.Label lbl_ThreadId;
		private System.Windows.Forms.Label lbl_Memory;
		private System.Windows.Forms.Label lbl_ThreadUser;
		private System.Windows.Forms.Label lbl_ThreadUserText;
		private System.Windows.Forms.Label lbl_ThreadIdText;
		private System.Windows.Forms.Label lbl_MemoryText;
		private System.Windows.Forms.TextBox txt_CC;
		private System.Windows.Forms.Label lbl_CC;
		private System.Windows.Forms.Label lbl_Name;
		private System.Windows.Forms.Label lbl_Company;
		private System.Windows.Forms.Label lbl_Telefon;
		private System.Windows.Forms.Label lbl_Address;
		private System.Windows.Forms.Label lbl_MandatoryField;
		private System.Windows.Forms.TextBox txt_Name;
		private System.Windows.Forms.TextBox txt_Company;
		private System.Windows.Forms.TextBox txt_Telefon;
		private System.Windows.Forms.TextBox txt_Address;
		private System.Windows.Forms.ToolTip tool_Tip;
		/// <summary>
		/// Container the tooltip is registered with. Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region construction / finalization

		/// <summary>
		/// creates a new object
		/// </summary>
		/// <param name="ex">exception to analyze</param>
		public ExceptionVisualizer(Exception ex)
		{
			// With a null exception, only the dialog is shown and the constructor returns at once.
			// InitializeComponent and UserInit are not run, and the control stays without child
			// controls.
			if(ex == null)
			{
				// Caption, text and help come from the Error keys under BaseResourceNode.
				MessageBoxForm msgBox = 
					new MessageBoxForm(
					BaseResourceNode + "Error/Text",
					BaseResourceNode + "Error/Caption",
					BaseResourceNode + "Error/Help",
					MessageBoxType.OK,
					MessageBoxIcon.Information,
					ResourceManagerCommon.Singleton);

				msgBox.ShowDialog();
				return;
			}
			
			m_Exception = ex;
			// The current thread is recorded with the exception, so the thread id and user shown
			// are those of the thread that builds this control.
			m_ExceptionInfo = new ExceptionInfo(ex, Thread.CurrentThread);
			// This must be set before UserInit, which reads every label text through it.
			m_ResourceManager = ResourceManagerCommon.Singleton;

			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Fügen Sie Initialisierungen nach dem InitializeComponent-Aufruf hinzu
			UserInit();
		}

		#region Component Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tab_Categories = new System.Windows.Forms.TabControl();
			this.tpg_General = new System.Windows.Forms.TabPage();
			this.lbl_NativeOffsetText = new System.Windows.Forms.Label();
			this.lbl_LineRowText = new System.Windows.Forms.Label();
			this.lbl_SourceFileText = new System.Windows.Forms.Label();
			this.lbl_AppDomainText = new System.Windows.Forms.Label();
			this.lbl_AssemblyText = new System.Windows.Forms.Label();
			this.lbl_ClassText = new System.Windows.Forms.Label();
			this.lbl_MethodText = new System.Windows.Forms.Label();
			this.tvw_Exceptions = new System.Windows.Forms.TreeView();
			this.lbl_NativeOffset = new System.Windows.Forms.Label();
			this.lbl_LineRow = new System.Windows.Forms.Label();
			this.lbl_SourceFile = new System.Windows.Forms.Label();
			this.lbl_AppDomain = new System.Windows.Forms.Label();
			this.lbl_Assembly = new System.Windows.Forms.Label();
			this.lbl_Class = new System.Windows.Forms.Label();
			this.lbl_Method = new System.Windows.Forms.Label();
			this.lbl_Exceptions = new System.Windows.Forms.Label();
			this.tpg_Application = new System.Windows.Forms.TabPage();
			this.lbl_MemoryText = new System.Windows.Forms.Label();
			this.lbl_ThreadIdText = new System.Windows.Forms.Label();
			this.lbl_ThreadUserText = new System.Windows.Forms.Label();
			this.lbl_ThreadUser = new System.Windows.Forms.Label();
			this.lbl_Memory = new System.Windows.Forms.Label();
			this.lbl_ThreadId = new System.Windows.Forms.Label();
			this.lbl_FrameWorkVersionText = new System.Windows.Forms.Label();
			this.lbl_OSText = new System.Windows.Forms.Label();
			this.lbl_DirectoryText = new System.Windows.Forms.Label();
			this.lbl_VersionText = new System.Windows.Forms.Label();
			this.lbl_TitleText = new System.Windows.Forms.Label();
			this.lbl_FrameWorkVersion = new System.Windows.Forms.Label();
			this.lbl_OS = new System.Windows.Forms.Label();
			this.lbl_Directory = new System.Windows.Forms.Label();
			this.lbl_Version = new System.Windows.Forms.Label();
			this.lbl_Title = new System.Windows.Forms.Label();
			this.tpg_StackTrace = new System.Windows.Forms.TabPage();
			this.rtb_StackTrace = new System.Windows.Forms.RichTextBox();
			this.tpg_Enhanced = new System.Windows.Forms.TabPage();
			this.pgrd_Extended = new System.Windows.Forms.PropertyGrid();
			this.tpg_Send = new System.Windows.Forms.TabPage();
			this.txt_Reference = new System.Windows.Forms.TextBox();
			this.lbl_Reference = new System.Windows.Forms.Label();
			this.btn_Send = new System.Windows.Forms.Button();
			this.txt_To = new System.Windows.Forms.TextBox();
			this.lbl_To = new System.Windows.Forms.Label();
			this.txt_CC = new System.Windows.Forms.TextBox();
			this.lbl_CC = new System.Windows.Forms.Label();
			this.txt_Name = new System.Windows.Forms.TextBox();
			this.txt_Company = new System.Windows.Forms.TextBox();
			this.txt_Telefon = new System.Windows.Forms.TextBox();
			this.txt_Address = new System.Windows.Forms.TextBox();
			this.lbl_Name = new System.Windows.Forms.Label();
			this.lbl_Company = new System.Windows.Forms.Label();
			this.lbl_Telefon = new System.Windows.Forms.Label();
			this.lbl_Address = new System.Windows.Forms.Label();
			this.lbl_MandatoryField = new System.Windows.Forms.Label();
			this.tool_Tip = new System.Windows.Forms.ToolTip(this.components);
			this.tab_Categories.SuspendLayout();
			this.tpg_General.SuspendLayout();
			this.tpg_Application.SuspendLayout();
			this.tpg_StackTrace.SuspendLayout();
			this.tpg_Enhanced.SuspendLayout();
			this.tpg_Send.SuspendLayout();
			this.SuspendLayout();
			// 
			// tab_Categories
			// 
			this.tab_Categories.Controls.Add(this.tpg_General);
			this.tab_Categories.Controls.Add(this.tpg_Enhanced);
			this.tab_Categories.Controls.Add(this.tpg_StackTrace);
			this.tab_Categories.Controls.Add(this.tpg_Application);
			this.tab_Categories.Controls.Add(this.tpg_Send);
			this.tab_Categories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tab_Categories.Location = new System.Drawing.Point(0, 0);
			this.tab_Categories.Name = "tab_Categories";
			this.tab_Categories.SelectedIndex = 0;
			this.tab_Categories.Size = new System.Drawing.Size(544, 241);
			this.tab_Categories.TabIndex = 0;
			// 
			// tpg_General
			// 
			this.tpg_General.Controls.Add(this.lbl_NativeOffsetText);
			this.tpg_General.Controls.Add(this.lbl_LineRowText);
			this.tpg_General.Controls.Add(this.lbl_SourceFileText);
			this.tpg_General.Controls.Add(this.lbl_AppDomainText);
			this.tpg_General.Controls.Add(this.lbl_AssemblyText);
			this.tpg_General.Controls.Add(this.lbl_ClassText);
			this.tpg_General.Controls.Add(this.lbl_MethodText);
			this.tpg_General.Controls.Add(this.tvw_Exceptions);
			this.tpg_General.Controls.Add(this.lbl_NativeOffset);
			this.tpg_General.Controls.Add(this.lbl_LineRow);
			this.tpg_General.Controls.Add(this.lbl_SourceFile);
			this.tpg_General.Controls.Add(this.lbl_AppDomain);
			this.tpg_General.Controls.Add(this.lbl_Assembly);
			this.tpg_General.Controls.Add(this.lbl_Class);
			this.tpg_General.Controls.Add(this.lbl_Method);
			this.tpg_General.Controls.Add(this.lbl_Exceptions);
			this.tpg_General.Location = new System.Drawing.Point(4, 22);
			this.tpg_General.Name = "tpg_General";
			this.tpg_General.Size = new System.Drawing.Size(536, 215);
			this.tpg_General.TabIndex = 0;
			this.tpg_General.Text = "Allgemein";
			// 
			// lbl_NativeOffsetText
			// 
			this.lbl_NativeOffsetText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_NativeOffsetText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_NativeOffsetText.Location = new System.Drawing.Point(400, 192);
			this.lbl_NativeOffsetText.Name = "lbl_NativeOffsetText";
			this.lbl_NativeOffsetText.Size = new System.Drawing.Size(128, 16);
			this.lbl_NativeOffsetText.TabIndex = 15;
			// 
			// lbl_LineRowText
			// 
			this.lbl_LineRowText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_LineRowText.Location = new System.Drawing.Point(120, 192);
			this.lbl_LineRowText.Name = "lbl_LineRowText";
			this.lbl_LineRowText.Size = new System.Drawing.Size(136, 16);
			this.lbl_LineRowText.TabIndex = 14;
			// 
			// lbl_SourceFileText
			// 
			this.lbl_SourceFileText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_SourceFileText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_SourceFileText.Location = new System.Drawing.Point(120, 168);
			this.lbl_SourceFileText.Name = "lbl_SourceFileText";
			this.lbl_SourceFileText.Size = new System.Drawing.Size(408, 16);
			this.lbl_SourceFileText.TabIndex = 13;
			// 
			// lbl_AppDomainText
			// 
			this.lbl_AppDomainText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_AppDomainText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_AppDomainText.Location = new System.Drawing.Point(120, 144);
			this.lbl_AppDomainText.Name = "lbl_AppDomainText";
			this.lbl_AppDomainText.Size = new System.Drawing.Size(408, 16);
			this.lbl_AppDomainText.TabIndex = 12;
			// 
			// lbl_AssemblyText
			// 
			this.lbl_AssemblyText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_AssemblyText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_AssemblyText.Location = new System.Drawing.Point(120, 120);
			this.lbl_AssemblyText.Name = "lbl_AssemblyText";
			this.lbl_AssemblyText.Size = new System.Drawing.Size(408, 16);
			this.lbl_AssemblyText.TabIndex = 11;
			// 
			// lbl_ClassText
			// 
			this.lbl_ClassText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_ClassText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_ClassText.Location = new System.Drawing.Point(120, 96);
			this.lbl_ClassText.Name = "lbl_ClassText";
			this.lbl_ClassText.Size = new System.Drawing.Size(408, 16);
			this.lbl_ClassText.TabIndex = 10;
			// 
			// lbl_MethodText
			// 
			this.lbl_MethodText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_MethodText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_MethodText.Location = new System.Drawing.Point(120, 72);
			this.lbl_MethodText.Name = "lbl_MethodText";
			this.lbl_MethodText.Size = new System.Drawing.Size(408, 16);
			this.lbl_MethodText.TabIndex = 9;
			// 
			// tvw_Exceptions
			// 
			this.tvw_Exceptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tvw_Exceptions.ImageIndex = -1;
			this.tvw_Exceptions.Location = new System.Drawing.Point(120, 8);
			this.tvw_Exceptions.Name = "tvw_Exceptions";
			this.tvw_Exceptions.SelectedImageIndex = -1;
			this.tvw_Exceptions.Size = new System.Drawing.Size(408, 56);
			this.tvw_Exceptions.TabIndex = 8;
			this.tvw_Exceptions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvw_Exceptions_AfterSelect);
			// 
			// lbl_NativeOffset
			// 
			this.lbl_NativeOffset.Location = new System.Drawing.Point(288, 192);
			this.lbl_NativeOffset.Name = "lbl_NativeOffset";
			this.lbl_NativeOffset.Size = new System.Drawing.Size(100, 16);
			this.lbl_NativeOffset.TabIndex = 7;
			this.lbl_NativeOffset.Text = "IL- / Native-Offset:";
			// 
			// lbl_LineRow
			// 
			this.lbl_LineRow.Location = new System.Drawing.Point(12, 192);
			this.lbl_LineRow.Name = "lbl_LineRow";
			this.lbl_LineRow.Size = new System.Drawing.Size(100, 16);
			this.lbl_LineRow.TabIndex = 6;
			this.lbl_LineRow.Text = "Zeile / Spalte:";
			// 
			// lbl_SourceFile
			// 
			this.lbl_SourceFile.Location = new System.Drawing.Point(12, 168);
			this.lbl_SourceFile.Name = "lbl_SourceFile";
			this.lbl_SourceFile.Size = new System.Drawing.Size(100, 16);
			this.lbl_SourceFile.TabIndex = 5;
			this.lbl_SourceFile.Text = "Source-Datei:";
			// 
			// lbl_AppDomain
			// 
			this.lbl_AppDomain.Location = new System.Drawing.Point(12, 144);
			this.lbl_AppDomain.Name = "lbl_AppDomain";
			this.lbl_AppDomain.Size = new System.Drawing.Size(100, 16);
			this.lbl_AppDomain.TabIndex = 4;
			this.lbl_AppDomain.Text = "App-Domain:";
			// 
			// lbl_Assembly
			// 
			this.lbl_Assembly.Location = new System.Drawing.Point(12, 120);
			this.lbl_Assembly.Name = "lbl_Assembly";
			this.lbl_Assembly.Size = new System.Drawing.Size(100, 16);
			this.lbl_Assembly.TabIndex = 3;
			this.lbl_Assembly.Text = "Assembly:";
			// 
			// lbl_Class
			// 
			this.lbl_Class.Location = new System.Drawing.Point(12, 96);
			this.lbl_Class.Name = "lbl_Class";
			this.lbl_Class.Size = new System.Drawing.Size(100, 16);
			this.lbl_Class.TabIndex = 2;
			this.lbl_Class.Text = "Klasse:";
			// 
			// lbl_Method
			// 
			this.lbl_Method.Location = new System.Drawing.Point(12, 72);
			this.lbl_Method.Name = "lbl_Method";
			this.lbl_Method.Size = new System.Drawing.Size(100, 16);
			this.lbl_Method.TabIndex = 1;
			this.lbl_Method.Text = "Methode:";
			// 
			// lbl_Exceptions
			// 
			this.lbl_Exceptions.Location = new System.Drawing.Point(12, 8);
			this.lbl_Exceptions.Name = "lbl_Exceptions";
			this.lbl_Exceptions.Size = new System.Drawing.Size(100, 16);
			this.lbl_Exceptions.TabIndex = 0;
			this.lbl_Exceptions.Text = "Ausnahmen:";
			// 
			// tpg_Application
			// 
			this.tpg_Application.Controls.Add(this.lbl_MemoryText);
			this.tpg_Application.Controls.Add(this.lbl_ThreadIdText);
			this.tpg_Application.Controls.Add(this.lbl_ThreadUserText);
			this.tpg_Application.Controls.Add(this.lbl_ThreadUser);
			this.tpg_Application.Controls.Add(this.lbl_Memory);
			this.tpg_Application.Controls.Add(this.lbl_ThreadId);
			this.tpg_Application.Controls.Add(this.lbl_FrameWorkVersionText);
			this.tpg_Application.Controls.Add(this.lbl_OSText);
			this.tpg_Application.Controls.Add(this.lbl_DirectoryText);
			this.tpg_Application.Controls.Add(this.lbl_VersionText);
			this.tpg_Application.Controls.Add(this.lbl_TitleText);
			this.tpg_Application.Controls.Add(this.lbl_FrameWorkVersion);
			this.tpg_Application.Controls.Add(this.lbl_OS);
			this.tpg_Application.Controls.Add(this.lbl_Directory);
			this.tpg_Application.Controls.Add(this.lbl_Version);
			this.tpg_Application.Controls.Add(this.lbl_Title);
			this.tpg_Application.Location = new System.Drawing.Point(4, 22);
			this.tpg_Application.Name = "tpg_Application";
			this.tpg_Application.Size = new System.Drawing.Size(536, 215);
			this.tpg_Application.TabIndex = 2;
			this.tpg_Application.Text = "Anwendung";
			// 
			// lbl_MemoryText
			// 
			this.lbl_MemoryText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_MemoryText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_MemoryText.Location = new System.Drawing.Point(344, 188);
			this.lbl_MemoryText.Name = "lbl_MemoryText";
			this.lbl_MemoryText.Size = new System.Drawing.Size(184, 16);
			this.lbl_MemoryText.TabIndex = 15;
			// 
			// lbl_ThreadIdText
			// 
			this.lbl_ThreadIdText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_ThreadIdText.Location = new System.Drawing.Point(120, 188);
			this.lbl_ThreadIdText.Name = "lbl_ThreadIdText";
			this.lbl_ThreadIdText.Size = new System.Drawing.Size(80, 16);
			this.lbl_ThreadIdText.TabIndex = 14;
			// 
			// lbl_ThreadUserText
			// 
			this.lbl_ThreadUserText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_ThreadUserText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_ThreadUserText.Location = new System.Drawing.Point(120, 159);
			this.lbl_ThreadUserText.Name = "lbl_ThreadUserText";
			this.lbl_ThreadUserText.Size = new System.Drawing.Size(408, 16);
			this.lbl_ThreadUserText.TabIndex = 13;
			// 
			// lbl_ThreadUser
			// 
			this.lbl_ThreadUser.Location = new System.Drawing.Point(8, 159);
			this.lbl_ThreadUser.Name = "lbl_ThreadUser";
			this.lbl_ThreadUser.Size = new System.Drawing.Size(112, 16);
			this.lbl_ThreadUser.TabIndex = 12;
			this.lbl_ThreadUser.Text = "Thread - Benutzer:";
			// 
			// lbl_Memory
			// 
			this.lbl_Memory.Location = new System.Drawing.Point(208, 188);
			this.lbl_Memory.Name = "lbl_Memory";
			this.lbl_Memory.Size = new System.Drawing.Size(136, 16);
			this.lbl_Memory.TabIndex = 11;
			this.lbl_Memory.Text = "verw. Speicher:";
			// 
			// lbl_ThreadId
			// 
			this.lbl_ThreadId.Location = new System.Drawing.Point(8, 188);
			this.lbl_ThreadId.Name = "lbl_ThreadId";
			this.lbl_ThreadId.Size = new System.Drawing.Size(112, 16);
			this.lbl_ThreadId.TabIndex = 10;
			this.lbl_ThreadId.Text = "Thread - Id:";
			// 
			// lbl_FrameWorkVersionText
			// 
			this.lbl_FrameWorkVersionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_FrameWorkVersionText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_FrameWorkVersionText.Location = new System.Drawing.Point(120, 130);
			this.lbl_FrameWorkVersionText.Name = "lbl_FrameWorkVersionText";
			this.lbl_FrameWorkVersionText.Size = new System.Drawing.Size(408, 16);
			this.lbl_FrameWorkVersionText.TabIndex = 9;
			// 
			// lbl_OSText
			// 
			this.lbl_OSText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_OSText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_OSText.Location = new System.Drawing.Point(120, 101);
			this.lbl_OSText.Name = "lbl_OSText";
			this.lbl_OSText.Size = new System.Drawing.Size(408, 16);
			this.lbl_OSText.TabIndex = 8;
			// 
			// lbl_DirectoryText
			// 
			this.lbl_DirectoryText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_DirectoryText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_DirectoryText.Location = new System.Drawing.Point(120, 72);
			this.lbl_DirectoryText.Name = "lbl_DirectoryText";
			this.lbl_DirectoryText.Size = new System.Drawing.Size(408, 16);
			this.lbl_DirectoryText.TabIndex = 7;
			// 
			// lbl_VersionText
			// 
			this.lbl_VersionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_VersionText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_VersionText.Location = new System.Drawing.Point(120, 43);
			this.lbl_VersionText.Name = "lbl_VersionText";
			this.lbl_VersionText.Size = new System.Drawing.Size(408, 16);
			this.lbl_VersionText.TabIndex = 6;
			// 
			// lbl_TitleText
			// 
			this.lbl_TitleText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_TitleText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_TitleText.Location = new System.Drawing.Point(120, 14);
			this.lbl_TitleText.Name = "lbl_TitleText";
			this.lbl_TitleText.Size = new System.Drawing.Size(408, 16);
			this.lbl_TitleText.TabIndex = 5;
			// 
			// lbl_FrameWorkVersion
			// 
			this.lbl_FrameWorkVersion.Location = new System.Drawing.Point(8, 130);
			this.lbl_FrameWorkVersion.Name = "lbl_FrameWorkVersion";
			this.lbl_FrameWorkVersion.Size = new System.Drawing.Size(112, 16);
			this.lbl_FrameWorkVersion.TabIndex = 4;
			this.lbl_FrameWorkVersion.Text = "Framework-Version:";
			// 
			// lbl_OS
			// 
			this.lbl_OS.Location = new System.Drawing.Point(8, 101);
			this.lbl_OS.Name = "lbl_OS";
			this.lbl_OS.Size = new System.Drawing.Size(100, 16);
			this.lbl_OS.TabIndex = 3;
			this.lbl_OS.Text = "Betriebssystem:";
			// 
			// lbl_Directory
			// 
			this.lbl_Directory.Location = new System.Drawing.Point(8, 72);
			this.lbl_Directory.Name = "lbl_Directory";
			this.lbl_Directory.Size = new System.Drawing.Size(100, 16);
			this.lbl_Directory.TabIndex = 2;
			this.lbl_Directory.Text = "Startverzeichnis:";
			// 
			// lbl_Version
			// 
			this.lbl_Version.Location = new System.Drawing.Point(8, 43);
			this.lbl_Version.Name = "lbl_Version";
			this.lbl_Version.Size = new System.Drawing.Size(100, 16);
			this.lbl_Version.TabIndex = 1;
			this.lbl_Version.Text = "Version:";
			// 
			// lbl_Title
			// 
			this.lbl_Title.Location = new System.Drawing.Point(8, 14);
			this.lbl_Title.Name = "lbl_Title";
			this.lbl_Title.Size = new System.Drawing.Size(100, 16);
			this.lbl_Title.TabIndex = 0;
			this.lbl_Title.Text = "Titel:";
			// 
			// tpg_StackTrace
			// 
			this.tpg_StackTrace.Controls.Add(this.rtb_StackTrace);
			this.tpg_StackTrace.Location = new System.Drawing.Point(4, 22);
			this.tpg_StackTrace.Name = "tpg_StackTrace";
			this.tpg_StackTrace.Size = new System.Drawing.Size(536, 215);
			this.tpg_StackTrace.TabIndex = 1;
			this.tpg_StackTrace.Text = "Aufrufkette";
			// 
			// rtb_StackTrace
			// 
			this.rtb_StackTrace.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtb_StackTrace.Location = new System.Drawing.Point(0, 0);
			this.rtb_StackTrace.Name = "rtb_StackTrace";
			this.rtb_StackTrace.ReadOnly = true;
			this.rtb_StackTrace.Size = new System.Drawing.Size(536, 215);
			this.rtb_StackTrace.TabIndex = 0;
			this.rtb_StackTrace.Text = "";
			this.rtb_StackTrace.WordWrap = false;
			// 
			// tpg_Enhanced
			// 
			this.tpg_Enhanced.Controls.Add(this.pgrd_Extended);
			this.tpg_Enhanced.Location = new System.Drawing.Point(4, 22);
			this.tpg_Enhanced.Name = "tpg_Enhanced";
			this.tpg_Enhanced.Size = new System.Drawing.Size(536, 215);
			this.tpg_Enhanced.TabIndex = 3;
			this.tpg_Enhanced.Text = "Erweitert";
			// 
			// pgrd_Extended
			// 
			this.pgrd_Extended.CommandsVisibleIfAvailable = true;
			this.pgrd_Extended.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgrd_Extended.HelpVisible = false;
			this.pgrd_Extended.LargeButtons = false;
			this.pgrd_Extended.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgrd_Extended.Location = new System.Drawing.Point(0, 0);
			this.pgrd_Extended.Name = "pgrd_Extended";
			this.pgrd_Extended.Size = new System.Drawing.Size(536, 215);
			this.pgrd_Extended.TabIndex = 0;
			this.pgrd_Extended.Text = "PropertyGrid";
			this.pgrd_Extended.ToolbarVisible = false;
			this.pgrd_Extended.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgrd_Extended.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// tpg_Send
			// 
			this.tpg_Send.Controls.Add(this.lbl_MandatoryField);
			this.tpg_Send.Controls.Add(this.lbl_Address);
			this.tpg_Send.Controls.Add(this.lbl_Telefon);
			this.tpg_Send.Controls.Add(this.lbl_Company);
			this.tpg_Send.Controls.Add(this.lbl_Name);
			this.tpg_Send.Controls.Add(this.txt_Address);
			this.tpg_Send.Controls.Add(this.txt_Telefon);
			this.tpg_Send.Controls.Add(this.txt_Company);
			this.tpg_Send.Controls.Add(this.txt_Name);
			this.tpg_Send.Controls.Add(this.txt_Reference);
			this.tpg_Send.Controls.Add(this.lbl_Reference);
			this.tpg_Send.Controls.Add(this.btn_Send);
			this.tpg_Send.Controls.Add(this.txt_To);
			this.tpg_Send.Controls.Add(this.lbl_To);
			this.tpg_Send.Controls.Add(this.txt_CC);
			this.tpg_Send.Controls.Add(this.lbl_CC);
			this.tpg_Send.Location = new System.Drawing.Point(4, 22);
			this.tpg_Send.Name = "tpg_Send";
			this.tpg_Send.Size = new System.Drawing.Size(536, 215);
			this.tpg_Send.TabIndex = 4;
			this.tpg_Send.Text = "Versenden";
			// 
			// txt_Reference
			// 
			this.txt_Reference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_Reference.Location = new System.Drawing.Point(112, 89);
			this.txt_Reference.Name = "txt_Reference";
			this.txt_Reference.Size = new System.Drawing.Size(416, 20);
			this.txt_Reference.TabIndex = 6;
			this.txt_Reference.Text = "Exception";
			// 
			// lbl_Reference
			// 
			this.lbl_Reference.Location = new System.Drawing.Point(8, 91);
			this.lbl_Reference.Name = "lbl_Reference";
			this.lbl_Reference.Size = new System.Drawing.Size(100, 16);
			this.lbl_Reference.TabIndex = 5;
			this.lbl_Reference.Text = "Betreff:";
			// 
			// btn_Send
			// 
			this.btn_Send.Location = new System.Drawing.Point(8, 8);
			this.btn_Send.Name = "btn_Send";
			this.btn_Send.TabIndex = 4;
			this.btn_Send.Text = "Senden";
			this.btn_Send.Click += new System.EventHandler(this.btn_Send_Click);
			// 
			// txt_To
			// 
			this.txt_To.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_To.Location = new System.Drawing.Point(112, 39);
			this.txt_To.Name = "txt_To";
			this.txt_To.Size = new System.Drawing.Size(416, 20);
			this.txt_To.TabIndex = 3;
			this.txt_To.Text = "contact.person@mail.example";
			// 
			// lbl_To
			// 
			this.lbl_To.Location = new System.Drawing.Point(8, 41);
			this.lbl_To.Name = "lbl_To";
			this.lbl_To.Size = new System.Drawing.Size(100, 16);
			this.lbl_To.TabIndex = 2;
			this.lbl_To.Text = "Empfänger:";
			// 
			// txt_CC
			// 
			this.txt_CC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_CC.Location = new System.Drawing.Point(112, 64);
			this.txt_CC.Name = "txt_CC";
			this.txt_CC.Size = new System.Drawing.Size(416, 20);
			this.txt_CC.TabIndex = 1;
			this.txt_CC.Text = "";
			// 
			// lbl_CC
			// 
			this.lbl_CC.Location = new System.Drawing.Point(8, 66);
			this.lbl_CC.Name = "lbl_CC";
			this.lbl_CC.Size = new System.Drawing.Size(100, 16);
			this.lbl_CC.TabIndex = 0;
			this.lbl_CC.Text = "Kopie:";
			// 
			// txt_Name
			// 
			this.txt_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_Name.Location = new System.Drawing.Point(112, 114);
			this.txt_Name.Name = "txt_Name";
			this.txt_Name.Size = new System.Drawing.Size(416, 20);
			this.txt_Name.TabIndex = 7;
			this.txt_Name.Text = "";
			// 
			// txt_Company
			// 
			this.txt_Company.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_Company.Location = new System.Drawing.Point(112, 139);
			this.txt_Company.Name = "txt_Company";
			this.txt_Company.Size = new System.Drawing.Size(416, 20);
			this.txt_Company.TabIndex = 8;
			this.txt_Company.Text = "";
			// 
			// txt_Telefon
			// 
			this.txt_Telefon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_Telefon.Location = new System.Drawing.Point(112, 164);
			this.txt_Telefon.Name = "txt_Telefon";
			this.txt_Telefon.Size = new System.Drawing.Size(416, 20);
			this.txt_Telefon.TabIndex = 9;
			this.txt_Telefon.Text = "";
			// 
			// txt_Address
			// 
			this.txt_Address.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txt_Address.Location = new System.Drawing.Point(112, 189);
			this.txt_Address.Name = "txt_Address";
			this.txt_Address.Size = new System.Drawing.Size(416, 20);
			this.txt_Address.TabIndex = 10;
			this.txt_Address.Text = "";
			// 
			// lbl_Name
			// 
			this.lbl_Name.Location = new System.Drawing.Point(8, 120);
			this.lbl_Name.Name = "lbl_Name";
			this.lbl_Name.Size = new System.Drawing.Size(100, 16);
			this.lbl_Name.TabIndex = 11;
			this.lbl_Name.Text = "Name:";
			// 
			// lbl_Company
			// 
			this.lbl_Company.Location = new System.Drawing.Point(8, 144);
			this.lbl_Company.Name = "lbl_Company";
			this.lbl_Company.Size = new System.Drawing.Size(100, 16);
			this.lbl_Company.TabIndex = 12;
			this.lbl_Company.Text = "Firma:";
			// 
			// lbl_Telefon
			// 
			this.lbl_Telefon.Location = new System.Drawing.Point(8, 168);
			this.lbl_Telefon.Name = "lbl_Telefon";
			this.lbl_Telefon.Size = new System.Drawing.Size(100, 16);
			this.lbl_Telefon.TabIndex = 13;
			this.lbl_Telefon.Text = "Telefon:";
			// 
			// lbl_Address
			// 
			this.lbl_Address.Location = new System.Drawing.Point(8, 192);
			this.lbl_Address.Name = "lbl_Address";
			this.lbl_Address.Size = new System.Drawing.Size(100, 16);
			this.lbl_Address.TabIndex = 14;
			this.lbl_Address.Text = "Adresse:";
			// 
			// lbl_MandatoryField
			// 
			this.lbl_MandatoryField.Location = new System.Drawing.Point(112, 11);
			this.lbl_MandatoryField.Name = "lbl_MandatoryField";
			this.lbl_MandatoryField.Size = new System.Drawing.Size(416, 16);
			this.lbl_MandatoryField.TabIndex = 15;
			// 
			// ExceptionVisualizer
			// 
			this.Controls.Add(this.tab_Categories);
			this.Name = "ExceptionVisualizer";
			this.Size = new System.Drawing.Size(544, 241);
			this.tab_Categories.ResumeLayout(false);
			this.tpg_General.ResumeLayout(false);
			this.tpg_Application.ResumeLayout(false);
			this.tpg_StackTrace.ResumeLayout(false);
			this.tpg_Enhanced.ResumeLayout(false);
			this.tpg_Send.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region properties

		/// <summary>
		/// Each read builds a new string from the current m_ExceptionInfo. A send click reads it
		/// twice: once in CreateLogFile, after the codes there are turned into '*' and blanks, and
		/// once for the mail body through MailEncode.
		/// </summary>
		private string ApplicationInformation
		{
			get
			{
				StringBuilder log = new StringBuilder();

				// This text is already in mailto form: line breaks are %0D%0A and blanks are %20.
				// Other characters go in as they are. CreateLogFile turns both codes back into
				// plain text.
				log.Append("Application-Information:");
				log.Append(HTMLEnter);
				log.Append(HTMLEnter);
				log.Append("Product:");
				// The blanks pad every label to 11 characters. For example, "Product:" has 8
				// characters plus 3 blanks, "Directory:" has 10 plus 1, and "OS:" has 3 plus 8.
				InsertBlanks(log, 3);
				log.Append(m_ExceptionInfo.ProductName); 
				log.Append(HTMLEnter);
				log.Append("Version:");
				InsertBlanks(log, 3);
				log.Append(
					m_ExceptionInfo.ProductVersion);
				log.Append(HTMLEnter);
				log.Append("Directory:");
				InsertBlanks(log, 1);
				log.Append(m_ExceptionInfo.ExecutablePath);
				log.Append(HTMLEnter);
				log.Append("OS:");
				InsertBlanks(log, 8);
				log.Append(
					m_ExceptionInfo.OperatingSystem.ToString());
				log.Append(HTMLEnter);
				log.Append("Framework:");
				InsertBlanks(log, 1);
				log.Append(
					m_ExceptionInfo.FrameworkVersion.ToString());
				log.Append(HTMLEnter);

				return log.ToString();
			}
		}

		/// <summary>
		/// Builds one exception's section for the log file from m_ExceptionInfo: type, message,
		/// location, memory, the stack frames and the inner exception's message, all separated by
		/// '*'. CreateLogFile reads it once per tree node after replacing m_ExceptionInfo, so each
		/// read describes a different exception.
		/// </summary>
		private string ErrorLogReport
		{
			get
			{
				StringBuilder log = new StringBuilder();

				log.Append("General information:");
				// '*' acts as the line separator and is split on when the log file is written. A
				// '*' inside a message or stack frame therefore also starts a new line there.
				log.Append('*');
				log.Append('*');
				// Every label is padded to 19 characters so the values line up in the log file.
				log.Append("Exception:         ");
				// GetType().ToString() gives the full type name including its namespace.
				log.Append(
					m_ExceptionInfo.Exception.GetType().ToString());
				log.Append('*');
				log.Append("Message:           ");
				log.Append(m_ExceptionInfo.Exception.Message);
				log.Append('*');
				log.Append("Method:            ");
				log.Append(
					m_ExceptionInfo.GetMethodName(m_ExceptionInfo.Exception));
				log.Append('*');
				log.Append("Class:             ");
				log.Append(
					m_ExceptionInfo.GetClassName(m_ExceptionInfo.Exception));
				log.Append('*');
				log.Append("Assembly:          ");
				log.Append(m_ExceptionInfo.AssemblyName);
				log.Append('*');
				log.Append("App-Domain:        ");
				log.Append(m_ExceptionInfo.AppDomainName);
				log.Append('*');
				log.Append("Source-File:       ");
				log.Append(
					m_ExceptionInfo.GetFileName(m_ExceptionInfo.Exception));
				log.Append('*');
				log.Append("Line/Row:          ");
				log.Append(
					m_ExceptionInfo.GetFileLineNumber(m_ExceptionInfo.Exception).ToString());
				log.Append('/');
				log.Append(
					m_ExceptionInfo.GetFileColumnNumber(m_ExceptionInfo.Exception).ToString());
				log.Append('*');
				log.Append("IL-/Native-Offset: ");
				log.Append(
					m_ExceptionInfo.GetILOffset(m_ExceptionInfo.Exception).ToString());
				log.Append('/');
				log.Append(
					m_ExceptionInfo.GetNativeOffset(m_ExceptionInfo.Exception).ToString());
				log.Append('*');

				log.Append("used memory:       ");
				log.Append(
					m_ExceptionInfo.WorkingSet.ToString());
				log.Append(" bytes");

				log.Append('*');
				log.Append('*');
				log.Append("Stack-Trace:");
				log.Append('*');
				log.Append('*');
				// CreateStackTrace ends every frame with '*', so whatever follows starts on a new
				// log line.
				CreateStackTrace(log);

				// Inner Exception
				if(m_ExceptionInfo.Exception.InnerException != null)
				{
					// Only the direct inner exception's message goes in here. Deeper levels get a
					// full section of their own, because CreateLogFile walks every tree node.
					log.Append('*');
					log.Append("InnerException-Information:");
					log.Append('*');
					log.Append('*');
					log.Append(m_ExceptionInfo.Exception.InnerException.Message);
				}

				return log.ToString();
			}
		}

		/// <summary>
		/// Builds the sender block from the text boxes, one field per '*'-separated line. Every
		/// read also runs the mandatory checks, which can show a dialog and set m_ErrorOccured.
		/// </summary>
		private string SenderInfo
		{
			get
			{
				StringBuilder log = new StringBuilder();

				log.Append("Sender informations:");
				// Together with the '*' placed before each field, this leaves an empty line after
				// the heading.
				log.Append("*");

				// Name and Company are mandatory and checked through StringNotEmpty. Address and
				// Telefon below are optional and are simply left out when empty.
				if(StringNotEmpty("Name", txt_Name.Text))
				{
					log.Append('*');
					log.Append("Name:      ");
					log.Append(txt_Name.Text);
				}

				if(StringNotEmpty("Company", txt_Company.Text))
				{
					log.Append('*');
					log.Append("Company:   ");
					log.Append(txt_Company.Text);
				}

				if(txt_Address.Text != string.Empty)
				{
					log.Append('*');
					log.Append("Address:   ");
					log.Append(txt_Address.Text);
				}

				if(txt_Telefon.Text != string.Empty)
				{
					log.Append('*');
					log.Append("Telefon:   ");
					log.Append(txt_Telefon.Text);
				}

				// The trailing separator ends the block with a line break in both the log and the
				// mail body.
				log.Append('*');

				return log.ToString();
			}
		}

		/// <summary>
		/// Fixed introduction for the mail body. It includes the log file path so the user can
		/// attach the file by hand. It uses the same percent codes as ApplicationInformation and is
		/// passed through MailEncode.
		/// </summary>
		private string MailHeader
		{
			get
			{
				StringBuilder log = new StringBuilder();									
			
				log.Append("This mail was generated automatically. It only contains information needed by the service team solve the problem.");
				log.Append(" Thanks for your assistance!");
				log.Append(HTMLEnter);
				log.Append(
					"Note: The attachment to this file provides all information regarding the exception occured. If you don´t use ");
				log.Append("Outlook / Outlook Express as your email client, the attachment is not attached automatically.");
				log.Append(HTMLEnter);
				log.Append("You can also find the file in following directory on your computer: ");
				// m_LogFilePath is set in UserInit, so this text is only complete after UserInit
				// has run.
				log.Append(m_LogFilePath);
				log.Append(HTMLEnter);
				log.Append(HTMLEnter);
				log.Append("For further information also refer to the PAS reporter traces.");

				return log.ToString();
			}
		}
		#endregion

		#region private member methods
		/// <summary>
		/// creates the visualizer
		/// </summary>
		private void UserInit()
		{
			// init log file path
			string folder = Definitions.TempFolderPath;
			// This makes sure a separator sits between the folder and the file name whether or not
			// the path ends in one (either kind); the one added is the system's (a slash on Linux).
			if(!folder.EndsWith("\\") && !folder.EndsWith("/"))
				folder += System.IO.Path.DirectorySeparatorChar;
			// The path stays fixed for the life of the control, so every send writes to the same
			// file.
			m_LogFilePath = folder + Definitions.ExceptionLogFileName;

			#region init language specific texts

			// Tabs
			tpg_General.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabCommon");
			tpg_Enhanced.Text   = m_ResourceManager.GetText(BaseResourceNode + "TabExtended");
			tpg_Application.Text= m_ResourceManager.GetText(BaseResourceNode + "TabApplication");
			tpg_StackTrace.Text = m_ResourceManager.GetText(BaseResourceNode + "TabStack");
			tpg_Send.Text       = m_ResourceManager.GetText(BaseResourceNode + "TabSend");

			// General Tab
			lbl_AppDomain.Text  = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelDomain");
			lbl_Assembly.Text   = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelAssembly");
			lbl_Class.Text      = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelClass");
			lbl_Exceptions.Text = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelException");
			lbl_LineRow.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelPos");
			lbl_Method.Text     = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelFunction");
			lbl_NativeOffset.Text=m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelOffset");
			lbl_SourceFile.Text = m_ResourceManager.GetText(BaseResourceNode + "TabCommon/LabelSource");

			// Application Tab
			lbl_FrameWorkVersion.Text = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/LabelFramework");
			lbl_Directory.Text  = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/LabelStartDir");
			lbl_OS.Text         = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/LabelOS");
			lbl_Title.Text      = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/LabelTitle");
			lbl_Version.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/LabelVersion");
			lbl_ThreadId.Text   = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/ThreadId");
			lbl_ThreadUser.Text = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/ThreadUser");
			lbl_Memory.Text     = m_ResourceManager.GetText(BaseResourceNode + "TabApplication/Memory");

			// Send Tab
			lbl_Reference.Text  = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Reference");
			btn_Send.Text       = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Button");
			lbl_CC.Text         = m_ResourceManager.GetText(BaseResourceNode + "TabSend/CC");
			lbl_To.Text         = m_ResourceManager.GetText(BaseResourceNode + "TabSend/To");
			lbl_Name.Text       = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Name");
			lbl_Company.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Company");
			lbl_Address.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Address");
			lbl_Telefon.Text    = m_ResourceManager.GetText(BaseResourceNode + "TabSend/Telefon");
			lbl_MandatoryField.Text	= m_ResourceManager.GetText(BaseResourceNode + "TabSend/MandatoryField");
			
			#endregion
			#region defaults for destination and property grid

			// predefine recipient
			txt_To.Text = "helpdesk@service.example";
			// This runs after all texts are set. Building the tree selects the root node, and
			// through AfterSelect and ShowException that fills the value labels and replaces the
			// subject text.
			CreateExceptionTree();

			#endregion
		}

		/// <summary>
		/// escapes a text given in mailto form ("%0D%0A" and "%20") for the mailto link
		/// </summary>
		private static string MailEncode(string text)
		{
			// The percent codes are turned back into CR LF and blanks first, and the whole text is
			// then escaped once. For example, "A%20B%0D%0A" becomes "A B\r\n" and then
			// "A%20B%0D%0A" again. Characters such as '&' or '?' in product names are escaped as
			// well.
			return Uri.EscapeDataString(text.Replace(HTMLEnter, "\r\n").Replace(HTMLBlank, " "));
		}

		/// <summary>
		/// adds blanks (in html: "%20") to a string builder
		/// </summary>
		/// <param name="builder">StringBuilder object</param>
		/// <param name="count">number of blanks to be insertet</param>
		private void InsertBlanks(StringBuilder builder, int count)
		{
			// Each blank is added as "%20" because the text goes into a mailto link. A count of
			// zero or less adds nothing.
			for(int i=0; i<count; i++)
				builder.Append(HTMLBlank);
		}

		/// <summary>
		/// provides a proper string for the exception's stack trace string
		/// </summary>
		/// <param name="builder">string builder object used for stack trace editing</param>
		private void CreateStackTrace(StringBuilder builder)
		{
			string stackTrace = m_ExceptionInfo.GetStackTrace(m_ExceptionInfo.Exception);

			// Splitting on '\n' gives one entry per frame. TrimStart removes the leading
			// indentation of each frame line.
			string[] stringArray = stackTrace.Split(new char[] {'\n'});

			foreach(string s in stringArray)
			{
				// Only leading blanks are trimmed, and each frame is closed with '*' so it becomes
				// its own log line. An empty trace still gives one empty entry, because splitting
				// "" yields one element.
				builder.Append(s.TrimStart(new char[] {' '}));
				builder.Append('*');
			}
		}

		/// <summary>
		/// checks whether given text is empty or not
		/// shows an error message if it is an empty text
		/// </summary>
		/// <param name="attribute">name of attribute to be checked</param>
		/// <param name="text">text to be checked</param>
		/// <returns>true: string is not empty; false: string is empty, false should lead to abort sending process</returns>
		private bool StringNotEmpty(string attribute, string text)
		{
			// Only the exact empty string counts as empty, so a field holding just blanks passes
			// the check.
			if(text == string.Empty)
			{
				// Only the first empty field per click shows a dialog. Later empty fields still
				// return false, but silently.
				if(m_ErrorOccured == false)
				{
					string caption = ResourceManagerCommon.Singleton.GetText("##/Resources/MessageBox/Details/TabSend/FieldNotEmptyCaption");
					// The resource text is a format string whose {0} receives the field name that
					// SenderInfo passes, "Name" or "Company".
					string message = string.Format(ResourceManagerCommon.Singleton.GetText("##/Resources/MessageBox/Details/TabSend/FieldNotEmpty"), attribute);
					MsgBoxForm form = new MsgBoxForm(caption, message, MessageBoxType.OK, MessageBoxIcon.Error, DefaultButton.OK);
					form.ShowDialog();
					m_ErrorOccured = true;
				}				
				return false;
			}
			return true;
		}

		/// <summary>
		/// overrides function to be sure that colse can be done properly
		/// </summary>
		/// <param name="disposing">dispose all resources on closing</param>
		protected override void Dispose( bool disposing )
		{
			// Only managed components such as the tooltip are released, and only when called from
			// Dispose, not from the finalizer.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class is always called, so it releases the control's own resources in both
			// cases.
			base.Dispose( disposing );
		}

		/// <summary>
		/// displays the exception stored in the member variable at runtime
		/// </summary>
		private void ShowException()
		{
			// If the selected node's Tag is not an Exception, m_Exception is null here. A message
			// box then appears and no label changes.
			if(m_Exception != null)
			{
				// Application, thread and memory values come from m_ExceptionInfo. Class, method,
				// file, trace and offsets below are read for m_Exception itself.
				lbl_AssemblyText.Text     = m_ExceptionInfo.AssemblyName;
				lbl_AppDomainText.Text    = m_ExceptionInfo.AppDomainName;
				lbl_DirectoryText.Text    = m_ExceptionInfo.ExecutablePath;
				lbl_FrameWorkVersionText.Text   = m_ExceptionInfo.FrameworkVersion.ToString();
				lbl_OSText.Text           = m_ExceptionInfo.OperatingSystem.ToString();
				lbl_VersionText.Text      = m_ExceptionInfo.ProductVersion;
				lbl_TitleText.Text        = m_ExceptionInfo.ProductName;

				lbl_ThreadIdText.Text     = m_ExceptionInfo.ThreadId.ToString();
				lbl_ThreadUserText.Text   = m_ExceptionInfo.ThreadUser;
				lbl_MemoryText.Text       = m_ExceptionInfo.WorkingSet.ToString();
				// This reads the title and assembly labels, so it must stay after the lines that
				// fill them.
				txt_Reference.Text        = string.Format("Error-Report: Product = {0}, Assembly = {1}", lbl_TitleText.Text, lbl_AssemblyText.Text);

				lbl_ClassText.Text        = m_ExceptionInfo.GetClassName(m_Exception);
				lbl_MethodText.Text			= m_ExceptionInfo.GetMethodName(m_Exception);
				lbl_SourceFileText.Text   = m_ExceptionInfo.GetFileName(m_Exception);
				// The stack tab shows the trace as returned, with its indentation kept. The log
				// file trims it.
				rtb_StackTrace.Text       = m_ExceptionInfo.GetStackTrace(m_Exception);				
				// Both pairs use the same line/column and IL/native layout as ErrorLogReport, so
				// the screen and the log agree.
				lbl_LineRowText.Text      = m_ExceptionInfo.GetFileLineNumber(m_Exception).ToString() + "/" + 
					m_ExceptionInfo.GetFileColumnNumber(m_Exception).ToString();
				lbl_NativeOffsetText.Text = m_ExceptionInfo.GetILOffset(m_Exception).ToString() + "/" + 
					m_ExceptionInfo.GetNativeOffset(m_Exception).ToString();

				#region extended tab
				// The property grid reflects over the public properties of the selected exception.
				pgrd_Extended.SelectedObject = m_Exception;
				#endregion

				// set tool tip for long labels
				tool_Tip.SetToolTip(lbl_MethodText, lbl_MethodText.Text);
				// Only these four labels get tooltips. Each one shows the label's full text as
				// just set.
				tool_Tip.SetToolTip(lbl_AssemblyText, lbl_AssemblyText.Text);
				tool_Tip.SetToolTip(lbl_ClassText, lbl_ClassText.Text);
				tool_Tip.SetToolTip(lbl_DirectoryText, lbl_DirectoryText.Text);
			}
			else
				MessageBox.Show("The Exception assigned is null!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// creates a tree structure for all exception objects contained in the exception which was delivered
		/// </summary>
		private void CreateExceptionTree()
		{
			// Clearing first means a rebuild replaces the old chain instead of adding a second
			// root.
			tvw_Exceptions.Nodes.Clear();
			// m_Exception must not be null here, because GetType is called on it directly.
			TreeNode current = new TreeNode(m_Exception.GetType().ToString());
			// Tag carries the exception, so AfterSelect and CreateLogFile can read it back from
			// the node.
			current.Tag = m_Exception;
			tvw_Exceptions.Nodes.Add(current);

			// next is always the deepest node so far, and each inner exception becomes its only
			// child. An exception with two nested inner exceptions therefore gives root, child and
			// grandchild on a single path.
			TreeNode next = current;
			Exception ex = m_Exception;
			// The chain ends at the first null InnerException. A single exception gives just one
			// node.
			while(ex.InnerException != null)
			{
				ex = ex.InnerException;
				TreeNode n = new TreeNode(ex.GetType().ToString());
				n.Tag = ex;
				next.Nodes.Add(n);
				next = n;
			}
			// Expands the whole path so every level is visible without clicking.
			current.ExpandAll();
			// Setting SelectedNode raises AfterSelect, which runs ShowException. This is how the
			// labels get their first values.
			tvw_Exceptions.SelectedNode = current;
		}

		/// <summary>
		/// selects another exception as the new exception to be shown
		/// </summary>
		/// <param name="sender">the tvw_Exceptions object</param>
		/// <param name="e">Event object</param>
		private void tvw_Exceptions_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Every node's Tag holds the exception it was created for. The info object is rebuilt
			// so that all tabs show the selected exception.
			m_Exception = e.Node.Tag as Exception;
			// Built again for the selected exception, with the thread that runs the event handler.
			m_ExceptionInfo = 
				new ExceptionInfo(m_Exception, Thread.CurrentThread);			
			ShowException();
		}

		/// <summary>
		/// creates the log file with all exception informations;
		/// informations are stored in the %temp% directory
		/// </summary>
		private void CreateLogFile()
		{
			// false overwrites any earlier log file, so it always holds only the last report.
			System.IO.StreamWriter sw = new System.IO.StreamWriter(m_LogFilePath, false);

			// sender information
			foreach(string text in SenderInfo.Split(new char[] {'*'}))
				sw.WriteLine(text);

			// application information
			foreach(string text in ApplicationInformation.Replace(HTMLEnter, "*").Split(new char[] {'*'}))
				sw.WriteLine(text.Replace(HTMLBlank, " "));

			// root node
			TreeNode root   = tvw_Exceptions.Nodes[0];
			// The walk follows the tree rather than the exception objects, so the log lists the
			// chain from the outermost exception inward.
			TreeNode next   = root;

			while(next != null)
			{
				// Puts an empty line before each exception's section.
				sw.WriteLine(string.Empty);

				// This replaces m_ExceptionInfo for every node. Once the loop ends, it describes
				// the innermost exception, so later readers such as ApplicationInformation in the
				// mail body use that one, while m_Exception stays unchanged.
				m_ExceptionInfo = 
					new ExceptionInfo(next.Tag as Exception, Thread.CurrentThread);
				// Each read of ErrorLogReport uses the m_ExceptionInfo set just above.
				foreach(string text in ErrorLogReport.Split(new char[] {'*'}))
					sw.WriteLine(text);

				// Each node has at most one child, as built by CreateExceptionTree, so FirstNode
				// walks the inner-exception chain. It becomes null after the innermost exception,
				// which ends the loop.
				next = next.FirstNode;
			}

			// Close flushes the written text to disk before btn_Send_Click checks whether the file
			// exists.
			sw.Close();
		}

		/// <summary>
		/// generates a mail which allows the user to send exception informations via Outlook / OutlookExpress
		/// </summary>
		private void btn_Send_Click(object sender, System.EventArgs e)
		{
			// Reset before anything reads SenderInfo. SenderInfo is built twice per click, once
			// for the log file and once for the mail body. The flag makes sure only the first
			// empty mandatory field raises a dialog, and it blocks the mail from opening.
			m_ErrorOccured = false;

			// The log file is written before the mailto string is built, so the File.Exists check
			// further down can add it as an attachment.
			CreateLogFile();
		
			// create mailto string
			StringBuilder mail = new StringBuilder("mailto:");

			// set recipient
			mail.Append(txt_To.Text);

			// set header text
			if(txt_CC.Text == "")
			{
				// Without a copy recipient, the subject is the first query parameter and starts
				// with '?'. Otherwise '?cc=' comes first and the subject follows with '&'.
				mail.Append("?Subject=");
				mail.Append(Uri.EscapeDataString(txt_Reference.Text));
			}
			else
			{
				mail.Append("?cc=");
				mail.Append(Uri.EscapeDataString(txt_CC.Text));
				mail.Append("&Subject=");
				mail.Append(Uri.EscapeDataString(txt_Reference.Text));
			}

			// additional information about how to proceed with this mail
			mail.Append("&Body=");
			// The body parts are joined with raw %0D%0A codes, which are already in escaped form
			// and are not encoded again.
			mail.Append(MailEncode(MailHeader));
			mail.Append(HTMLEnter);
			mail.Append(HTMLEnter);

			// user delivered information
			mail.Append(Uri.EscapeDataString(SenderInfo.Replace("*", "\r\n")));

			// The sender block above had its '*' separators turned into CR LF before escaping, so
			// each field is on its own line. This break separates it from the application block.
			mail.Append(HTMLEnter);

			// application information
			mail.Append(MailEncode(ApplicationInformation));
			// The attachment parameter is added only if the log file exists. The path goes into
			// the link in single quotes and is not escaped.
			mail.Append(HTMLEnter);
			
			// add attachment
			if(System.IO.File.Exists(m_LogFilePath))
				mail.Append(string.Format("&attachment='{0}'", m_LogFilePath));

			// show send mail mask - only of no error has occured
			if(m_ErrorOccured == false)
			{
				// ShellExecute returns a value above 32 on success; 32 or less is an error code,
				// which is shown to the user as a number.
				int result = ShellExecute(Handle.ToInt32(), "open", mail.ToString(), "","",1);
			
				// error occured
				if(result <= 32)
					MessageBox.Show(string.Format("error occured, code: {0}", result));
			}
		}
		#endregion
	}
}
