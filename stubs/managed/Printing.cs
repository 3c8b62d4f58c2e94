// Stand-in for Siemens.Energy.Printing, an outside printing library that cannot be had here.
// Only the members Common's PrintManager and PrinterSettings call: a document model filled in
// call order, written to TXT, HTM/HTML and XML files, and printed or previewed on paper through
// System.Drawing.Printing.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Siemens.Energy.Printing
{
	public enum HorizontalAlignment { Left, Center, Right }
	public enum VerticalAlignment { Top, Middle, Bottom }

	/// <summary>One part of a document; Kind names what it is (Text, Heading, Table, ...).</summary>
	public class Element
	{
		public string Kind;
		public int Level;
		public string Text;
		public string Value;
		public float FontSize;
		public FontStyle FontStyle;
		public DataTable Table;
		public Image Image;
	}

	public class DataTypeTreeNode : Element
	{
		public DataTypeTreeNode Parent;
		public bool Expanded;
		public readonly ArrayList Children = new ArrayList();

		public int Depth { get { return Parent == null ? 0 : Parent.Depth + 1; } }
	}

	public class Document
	{
		readonly ArrayList m_Elements = new ArrayList();
		Image m_Logo;

		public string HeaderTextLeft = "";
		public string HeaderTextRight = "";
		public string FooterTextLeft = "";
		/// <summary>Footer text for the page number; {0} is the page, {1} the page count.</summary>
		public string PageOfPagesText = "{0}/{1}";

		public IList Elements { get { return m_Elements; } }
		public Image Logo { get { return m_Logo; } }

		public void Reset() { m_Elements.Clear(); m_Logo = null; }
		public bool IsEmpty() { return m_Elements.Count == 0; }

		public void SetLogo(Bitmap image, HorizontalAlignment alignment) { m_Logo = image; }

		Element Add(string kind, string text)
		{
			Element e = new Element();
			e.Kind = kind;
			e.Text = text;
			m_Elements.Add(e);
			return e;
		}

		public void BeginBox(int lines, HorizontalAlignment horizontal, VerticalAlignment vertical) { Add("BeginBox", null).Level = lines; }
		public void EndBox() { Add("EndBox", null); }
		public void AddText(string text, float size, FontStyle style)
		{
			Element e = Add("Text", text);
			e.FontSize = size;
			e.FontStyle = style;
		}
		public void AddNewPage() { Add("NewPage", null); }
		public void AddIndex(string title, int levels) { Add("Index", title).Level = levels; }
		public void AddHeading(int level, string text) { Add("Heading", text).Level = level; }
		public void AddText(string text) { Add("Text", text); }
		public void AddParameter(string identifier, string value) { Add("Parameter", identifier).Value = value; }
		public void AddTable(DataTable table) { Add("Table", table.TableName).Table = table; }
		public void AddError(string text) { Add("Error", text); }

		public DataTypeTreeNode AddTreeNode(DataTypeTreeNode parent, Image icon, string text, bool expanded)
		{
			DataTypeTreeNode node = new DataTypeTreeNode();
			node.Kind = "TreeNode";
			node.Text = text;
			node.Image = icon;
			node.Expanded = expanded;
			node.Parent = parent;
			if (parent != null)
				parent.Children.Add(node);
			m_Elements.Add(node);
			return node;
		}

		public void PrintToFile(string fileName, Formatter formatter)
		{
			File.WriteAllText(fileName, formatter.Format(this), Encoding.UTF8);
		}

		public void Print(FormatterPRN formatter) { formatter.CreatePrintDocument(this).Print(); }

		public void Preview(FormatterPRN formatter)
		{
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = formatter.CreatePrintDocument(this);
				dialog.ShowDialog();
			}
		}
	}

	public abstract class Formatter
	{
		public string CurrentUICultureName = "";

		public abstract string Format(Document document);

		/// <summary>The headings of the document, for the index.</summary>
		protected static ArrayList Headings(Document document, int maxLevel)
		{
			ArrayList list = new ArrayList();
			foreach (Element e in document.Elements)
				if (e.Kind == "Heading" && e.Level <= maxLevel)
					list.Add(e);
			return list;
		}

		/// <summary>Plain text lines of the document; the paper and text formatters share them.</summary>
		internal static ArrayList TextLines(Document document)
		{
			ArrayList lines = new ArrayList();
			foreach (Element e in document.Elements)
			{
				switch (e.Kind)
				{
					case "Text":
						lines.Add(e.Text);
						break;
					case "Heading":
						lines.Add("");
						lines.Add(e.Text);
						lines.Add(new string(e.Level <= 1 ? '=' : '-', e.Text.Length));
						break;
					case "Parameter":
						lines.Add(e.Text + ": " + e.Value);
						break;
					case "Error":
						lines.Add("ERROR: " + e.Text);
						break;
					case "TreeNode":
						lines.Add(new string(' ', 2 * ((DataTypeTreeNode)e).Depth) + e.Text);
						break;
					case "Index":
						lines.Add(e.Text);
						foreach (Element h in Headings(document, e.Level))
							lines.Add(new string(' ', 2 * (h.Level - 1)) + h.Text);
						break;
					case "NewPage":
						lines.Add("\f");
						break;
					case "Table":
						StringBuilder header = new StringBuilder();
						foreach (DataColumn column in e.Table.Columns)
							header.Append(column.Caption).Append('\t');
						lines.Add(header.ToString().TrimEnd('\t'));
						foreach (DataRow row in e.Table.Rows)
						{
							StringBuilder line = new StringBuilder();
							foreach (object item in row.ItemArray)
								line.Append(Convert.ToString(item)).Append('\t');
							lines.Add(line.ToString().TrimEnd('\t'));
						}
						break;
				}
			}
			return lines;
		}
	}

	public class FormatterTXT : Formatter
	{
		public override string Format(Document document)
		{
			StringBuilder sb = new StringBuilder();
			if (document.HeaderTextLeft.Length > 0 || document.HeaderTextRight.Length > 0)
				sb.AppendLine((document.HeaderTextLeft + "  " + document.HeaderTextRight).Trim());
			foreach (string line in TextLines(document))
				sb.AppendLine(line);
			if (document.FooterTextLeft.Length > 0)
				sb.AppendLine(document.FooterTextLeft);
			return sb.ToString();
		}
	}

	public class FormatterHTM : Formatter
	{
		readonly bool m_WithIndexLinks;
		readonly bool m_WithStyles;
		readonly bool m_WithHeader;
		readonly bool m_WithFooter;

		public FormatterHTM(bool withIndexLinks, bool withStyles, bool withHeader, bool withFooter)
		{
			m_WithIndexLinks = withIndexLinks;
			m_WithStyles = withStyles;
			m_WithHeader = withHeader;
			m_WithFooter = withFooter;
		}

		static string Encode(string text) { return System.Net.WebUtility.HtmlEncode(text ?? ""); }

		public override string Format(Document document)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<html><head><meta charset=\"utf-8\"/>");
			if (m_WithStyles)
				sb.Append("<style>table{border-collapse:collapse}td,th{border:1px solid #888;padding:2px 4px}.error{color:red}</style>");
			sb.Append("</head><body>\n");
			if (m_WithHeader)
				sb.AppendFormat("<p>{0} {1}</p>\n", Encode(document.HeaderTextLeft), Encode(document.HeaderTextRight));
			int heading = 0;
			foreach (Element e in document.Elements)
			{
				switch (e.Kind)
				{
					case "Text": sb.AppendFormat("<p>{0}</p>\n", Encode(e.Text)); break;
					case "Heading":
						int level = Math.Min(Math.Max(e.Level, 1), 6);
						sb.AppendFormat("<h{0} id=\"h{2}\">{1}</h{0}>\n", level, Encode(e.Text), heading++);
						break;
					case "Parameter": sb.AppendFormat("<p>{0}: {1}</p>\n", Encode(e.Text), Encode(e.Value)); break;
					case "Error": sb.AppendFormat("<p class=\"error\">{0}</p>\n", Encode(e.Text)); break;
					case "TreeNode":
						sb.AppendFormat("<div style=\"margin-left:{0}em\">{1}</div>\n", 2 * ((DataTypeTreeNode)e).Depth, Encode(e.Text));
						break;
					case "Index":
						sb.AppendFormat("<h1>{0}</h1>\n<ul>\n", Encode(e.Text));
						int index = 0;
						foreach (Element h in Headings(document, int.MaxValue))
						{
							if (h.Level <= e.Level)
								sb.AppendFormat(m_WithIndexLinks ? "<li><a href=\"#h{1}\">{0}</a></li>\n" : "<li>{0}</li>\n", Encode(h.Text), index);
							index++;
						}
						sb.Append("</ul>\n");
						break;
					case "Table":
						sb.Append("<table><tr>");
						foreach (DataColumn column in e.Table.Columns)
							sb.AppendFormat("<th>{0}</th>", Encode(column.Caption));
						sb.Append("</tr>\n");
						foreach (DataRow row in e.Table.Rows)
						{
							sb.Append("<tr>");
							foreach (object item in row.ItemArray)
								sb.AppendFormat("<td>{0}</td>", Encode(Convert.ToString(item)));
							sb.Append("</tr>\n");
						}
						sb.Append("</table>\n");
						break;
				}
			}
			if (m_WithFooter)
				sb.AppendFormat("<p>{0}</p>\n", Encode(document.FooterTextLeft));
			sb.Append("</body></html>\n");
			return sb.ToString();
		}
	}

	public class FormatterXML : Formatter
	{
		public override string Format(Document document)
		{
			XmlDocument xml = new XmlDocument();
			XmlElement root = xml.CreateElement("Document");
			root.SetAttribute("Culture", CurrentUICultureName);
			root.SetAttribute("HeaderLeft", document.HeaderTextLeft);
			root.SetAttribute("HeaderRight", document.HeaderTextRight);
			root.SetAttribute("FooterLeft", document.FooterTextLeft);
			xml.AppendChild(root);
			Hashtable treeElements = new Hashtable();
			foreach (Element e in document.Elements)
			{
				XmlElement node = xml.CreateElement(e.Kind);
				XmlElement parent = root;
				if (e.Text != null)
					node.SetAttribute("Text", e.Text);
				if (e.Kind == "Heading" || e.Kind == "Index")
					node.SetAttribute("Level", e.Level.ToString());
				if (e.Value != null)
					node.SetAttribute("Value", e.Value);
				if (e.Table != null)
				{
					foreach (DataRow row in e.Table.Rows)
					{
						XmlElement rowNode = xml.CreateElement("Row");
						foreach (DataColumn column in e.Table.Columns)
						{
							XmlElement cell = xml.CreateElement("Cell");
							cell.SetAttribute("Column", column.Caption);
							cell.InnerText = Convert.ToString(row[column]);
							rowNode.AppendChild(cell);
						}
						node.AppendChild(rowNode);
					}
				}
				DataTypeTreeNode treeNode = e as DataTypeTreeNode;
				if (treeNode != null)
				{
					treeElements[treeNode] = node;
					if (treeNode.Parent != null && treeElements.ContainsKey(treeNode.Parent))
						parent = (XmlElement)treeElements[treeNode.Parent];
				}
				parent.AppendChild(node);
			}
			StringWriter writer = new Utf8StringWriter();
			xml.Save(writer);
			return writer.ToString();
		}

		/// <summary>Says UTF-8, which the file is written in, so the XML declaration names it.</summary>
		class Utf8StringWriter : StringWriter
		{
			public override Encoding Encoding { get { return Encoding.UTF8; } }
		}
	}

	/// <summary>Paper output: the document's text lines laid out page by page.</summary>
	public class FormatterPRN : Formatter
	{
		public static string FontFamily = "Arial";
		public static float FontSizeHeading1 = 16f, FontSizeHeading2 = 14f, FontSizeHeading3 = 12f, FontSizeHeading4 = 11f,
			FontSizeHeading5 = 10f, FontSizeHeadingX = 10f, FontSizeText = 10f, FontSizeTable = 9f, FontSizeHeaderFooter = 8f;
		public static FontStyle FontStyleHeading1 = FontStyle.Bold, FontStyleHeading2 = FontStyle.Bold, FontStyleHeading3 = FontStyle.Bold,
			FontStyleHeading4 = FontStyle.Bold, FontStyleHeading5 = FontStyle.Bold, FontStyleHeadingX = FontStyle.Bold,
			FontStyleText = FontStyle.Regular, FontStyleTable = FontStyle.Regular, FontStyleHeaderFooter = FontStyle.Regular;

		readonly PageSettings m_PageSettings;

		public FormatterPRN(PageSettings pageSettings) { m_PageSettings = pageSettings; }

		public override string Format(Document document) { return new FormatterTXT().Format(document); }

		public PrintDocument CreatePrintDocument(Document document)
		{
			ArrayList lines = TextLines(document);
			PrintDocument printDocument = new PrintDocument();
			if (m_PageSettings != null)
				printDocument.DefaultPageSettings = m_PageSettings;
			int next = 0;
			int page = 0;
			printDocument.BeginPrint += delegate { next = 0; page = 0; };
			printDocument.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				page++;
				using (Font text = new Font(FontFamily, FontSizeText, FontStyleText))
				using (Font small = new Font(FontFamily, FontSizeHeaderFooter, FontStyleHeaderFooter))
				{
					Rectangle bounds = e.MarginBounds;
					e.Graphics.DrawString(document.HeaderTextLeft + "  " + document.HeaderTextRight, small, Brushes.Black, bounds.Left, bounds.Top - 2 * small.Height);
					float y = bounds.Top;
					while (next < lines.Count && y + text.Height <= bounds.Bottom)
					{
						string line = (string)lines[next++];
						if (line == "\f")
							break;
						e.Graphics.DrawString(line, text, Brushes.Black, bounds.Left, y);
						y += text.Height;
					}
					e.Graphics.DrawString(document.FooterTextLeft + "  " + page, small, Brushes.Black, bounds.Left, bounds.Bottom + small.Height);
				}
				e.HasMorePages = next < lines.Count;
			};
			return printDocument;
		}
	}
}
