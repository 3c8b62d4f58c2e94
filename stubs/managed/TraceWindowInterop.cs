// Stand-in for Siemens.Energy.TraceWindowInterop, the COM interop of a separate trace-window
// program that cannot be had here. It shows no window: it records the pages, columns and
// messages it is given, so that callers run and what they sent can be read back.
using System.Collections;

namespace Siemens.Energy.TraceWindowInterop
{
	public interface ITraceWindowCOM
	{
		void DotNetCreatePage(ref string title);
		void DotNetAddColumn(ref string title, int minChar);
		void DotNetShowPage();
		void DotNetAddBegin(ref string title);
		void DotNetAddEnd(ref string summary, int stopAnimation);
		void DotNetAddMessage(ref string title, int messageType);
		void DotNetClearPage();
		void DotNetSetNames(ref string windowTitle, ref string overviewPageTitle, ref string columnMessagesTitle,
			ref string columnDateTitle, ref string columnTimeTitle, ref string buttonCloseText, ref string buttonExportText,
			ref string buttonDeleteText, ref string buttonDeleteAllText, ref string buttonPrintText);
		int DotNetDoesPageExist(ref string pageName);
		void DotNetSetPageNames(ref string pageName, ref string columnMessagesTitle, ref string columnDateTitle,
			ref string columnTimeTitle);
		void DotNetSetPageNames2(ref string pageName, ref string columnMessagesTitle1, ref string columnMessagesTitle2,
			ref string columnDateTitle, ref string columnTimeTitle);
		void DotNetSetCultureInfo(ref string cultureInfo);
	}

	public class TraceWindowCtrlClass : ITraceWindowCOM
	{
		/// <summary>Page title -> list of the lines added to it, shared by all instances like the one window.</summary>
		public static readonly Hashtable Pages = new Hashtable();
		static string s_CurrentPage = "";

		static ArrayList Current
		{
			get
			{
				if (!Pages.ContainsKey(s_CurrentPage))
					Pages[s_CurrentPage] = new ArrayList();
				return (ArrayList)Pages[s_CurrentPage];
			}
		}

		public void DotNetCreatePage(ref string title) { s_CurrentPage = title; object unused = Current; }
		public void DotNetAddColumn(ref string title, int minChar) { }
		public void DotNetShowPage() { }
		public void DotNetAddBegin(ref string title) { Current.Add(title); }
		public void DotNetAddEnd(ref string summary, int stopAnimation) { Current.Add(summary); }
		public void DotNetAddMessage(ref string title, int messageType) { Current.Add(title); }
		public void DotNetClearPage() { Current.Clear(); }
		public void DotNetSetNames(ref string windowTitle, ref string overviewPageTitle, ref string columnMessagesTitle,
			ref string columnDateTitle, ref string columnTimeTitle, ref string buttonCloseText, ref string buttonExportText,
			ref string buttonDeleteText, ref string buttonDeleteAllText, ref string buttonPrintText) { }
		public int DotNetDoesPageExist(ref string pageName) { return Pages.ContainsKey(pageName) ? 1 : 0; }
		public void DotNetSetPageNames(ref string pageName, ref string columnMessagesTitle, ref string columnDateTitle,
			ref string columnTimeTitle) { }
		public void DotNetSetPageNames2(ref string pageName, ref string columnMessagesTitle1, ref string columnMessagesTitle2,
			ref string columnDateTitle, ref string columnTimeTitle) { }
		public void DotNetSetCultureInfo(ref string cultureInfo) { }
	}
}
