using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.View.HTMLViewControl
{
	/// <summary>
	/// Shows an HTML page (the information view's short instructions), filling its parent: the
	/// text of the page's body, a paragraph, heading, list item or line break starting a line, and
	/// its links, a click on which is sent to the view (DisplayHTMLFile with the file linked, in
	/// the page's folder) instead of being followed here.
	/// </summary>
	public class HTMLViewControl : BaseControl
	{
		private static readonly Regex s_Link = new Regex("<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex s_LineBreak = new Regex("<br\\s*/?>|</?(p|h[1-6]|li|ul|ol|div|tr|table|title)(\\s[^>]*)?>", RegexOptions.IgnoreCase);
		private static readonly Regex s_Tag = new Regex("<[^>]*>");

		private LinkLabel m_Page = null;
		private string m_FileName = null;

		public HTMLViewControl(Control parent)
			: base(parent)
		{
			Dock = DockStyle.Fill;
			Padding = new Padding(8);
			m_Page = new LinkLabel();
			m_Page.Dock = DockStyle.Fill;
			// the page's "&" is text, not a mnemonic (which would hide it and shift the links after it)
			m_Page.UseMnemonic = false;
			m_Page.LinkClicked += new LinkLabelLinkClickedEventHandler(Page_LinkClicked);
			Controls.Add(m_Page);
		}

		/// <summary>
		/// Shows the page of the file; a file that cannot be read leaves the view empty.
		/// </summary>
		public void DisplayHTMLFile(string fileName)
		{
			m_FileName = fileName;
			m_Page.Links.Clear();
			m_Page.Text = "";
			if (!File.Exists(fileName))
				return;

			string html = File.ReadAllText(fileName);
			Match body = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (body.Success)
				html = body.Groups[1].Value;
			html = Regex.Replace(html, "\\s+", " ");
			html = s_LineBreak.Replace(html, "\n").TrimStart(' ', '\n');

			StringBuilder text = new StringBuilder();
			int position = 0;
			foreach (Match link in s_Link.Matches(html))
			{
				text.Append(Text(html.Substring(position, link.Index - position)));
				string linkText = Text(link.Groups[2].Value);
				m_Page.Links.Add(text.Length, linkText.Length, link.Groups[1].Value);
				text.Append(linkText);
				position = link.Index + link.Length;
			}
			text.Append(Text(html.Substring(position)));
			m_Page.Text = text.ToString();
		}

		/// <summary>
		/// The text of a piece of the page: without its tags, characters decoded, each line without
		/// the blanks at its start.
		/// </summary>
		private static string Text(string html)
		{
			return Regex.Replace(WebUtility.HtmlDecode(s_Tag.Replace(html, "")), "\n[ \n]*", "\n");
		}

		private void Page_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string folder = m_FileName.Substring(0, m_FileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
			SendControlMessage(folder + (string)e.Link.LinkData, ControlMessageType.DisplayHTMLFile);
		}
	}
}
