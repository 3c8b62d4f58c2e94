/*
 * Wraps one printing document in a facade that builds report content and then writes it out. That
 * content can be a title page, index, headings, text, parameter lines, tables, data sets, tree
 * nodes, errors, a logo and header or footer texts. Callers either take the shared instance from
 * Singleton, which makes its own empty document, or wrap a document they already have through the
 * public constructor. Every Add call appends to that one document in call order, so the order of
 * calls is the layout, and Reset empties it for reuse. Output goes either to a file, with the
 * formatter chosen by the file extension, or to a printer or print preview. For printing, the
 * printer formatter's static font settings are swapped for the user's choices and put back
 * afterwards.
 */
using System;
using System.Drawing;
using System.Data;
using System.Configuration.Install;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class PrintManager
	{
		/// <summary>
		/// Stays null until Singleton is first read; after that the same instance is returned for
		/// the life of the process.
		/// </summary>
		private static PrintManager m_Singelton = null;
		/// <summary>
		/// Every property and Add method forwards straight to this document, so its state is the
		/// only state this class has.
		/// </summary>
		private Siemens.Energy.Printing.Document m_Document = null;

		/// <summary>
		/// Protected, so outside code can only reach a self-made document through Singleton or a
		/// subclass.
		/// </summary>
		protected PrintManager()
		{
			m_Document = new Siemens.Energy.Printing.Document();
		}

		/// <summary>
		/// Stores the caller's reference, so content added through this manager goes into the
		/// document the caller passed in.
		/// </summary>
		public PrintManager(Siemens.Energy.Printing.Document document)
		{
			m_Document = document;
		}

		public static PrintManager Singleton
		{
			get
			{
				if(m_Singelton == null)
				{
					m_Singelton = new PrintManager();
				}
				return m_Singelton;
			}
		}

		/// <summary>
		/// Resets all text, images, etc. (so the document can be used for the next one eventually)
		/// </summary>
		public void Reset()
		{
			m_Document.Reset();
		}

		/// <summary>
		/// Returns whether the document is empty (contains no data)
		/// </summary>
		public bool IsEmpty()
		{
			return m_Document.IsEmpty();
		}

		/// <summary>
		/// Header and footer texts are not kept here; reading returns whatever the document
		/// currently holds.
		/// </summary>
		public string HeaderTextLeft
		{
			set
			{
				m_Document.HeaderTextLeft = value;
			}
			get
			{
				return m_Document.HeaderTextLeft;
			}
		}
		public string HeaderTextRight
		{
			set
			{
				m_Document.HeaderTextRight = value;
			}
			get
			{
				return m_Document.HeaderTextRight;
			}
		}
		public string FooterTextLeft
		{
			set
			{
				m_Document.FooterTextLeft = value;
			}
			get
			{
				return m_Document.FooterTextLeft;
			}
		}
		public string PageOfPagesText
		{
			set
			{
				m_Document.PageOfPagesText = value;
			}
			get
			{
				return m_Document.PageOfPagesText;
			}
		}

		/// <summary>
		/// Sets a logo
		/// </summary>
		public virtual void SetLogo(string fileName, int MaxSize)
		{
			// Any exception is caught here, including one thrown while scaling in the Image
			// overload. It triggers the placeholder image under pics, resolved against the current
			// working directory, and if that also fails the logo is silently left unchanged.
			try
			{
				Bitmap img = new Bitmap(fileName);
				SetLogo(img, MaxSize);
			}
			catch
			{
				try
				{
					Bitmap img = new Bitmap(@"pics\dummy.gif");
					SetLogo(img, MaxSize);
				}
				catch
				{
					return;
				}
			}
		}

		/// <summary>
		/// Same fallback as the scaled overload, but the image is placed unscaled and
		/// right-aligned.
		/// </summary>
		public virtual void SetLogo(string fileName)
		{
			try
			{
				Bitmap img = new Bitmap(fileName);
				m_Document.SetLogo(img, Siemens.Energy.Printing.HorizontalAlignment.Right);
			}
			catch
			{
				try
				{
					Bitmap img = new Bitmap(@"pics\dummy.gif");
					m_Document.SetLogo(img, Siemens.Energy.Printing.HorizontalAlignment.Right);
				}
				catch
				{
				}
			}
		}

		public virtual void SetLogo(Image image, int MaxSize)
		{
			// Scale factor starts at 1, so an image that already fits within MaxSize in both
			// directions is never enlarged.
			double verkl = 1;
			double max = MaxSize;
			// Width is checked first and height is then tested against the already-reduced size.
			// For example, 400x200 with MaxSize 100 gives 0.25 and 100x50, while 100x400 leaves
			// the width alone and gives 0.25 and 25x100.
			if(image.Width > max) verkl = max / (double) image.Width;
			if((double) image.Height * verkl > max) verkl = max / (double) image.Height;
			// Sizes are truncated to whole pixels, so a result may fall just under MaxSize. A zero
			// MaxSize yields a zero size, which Bitmap rejects.
			Bitmap returnImage = new Bitmap(
				image, 
				(int) ((double) image.Width * verkl), 
				(int) ((double) image.Height * verkl));
			m_Document.SetLogo(returnImage, Siemens.Energy.Printing.HorizontalAlignment.Right);
		}

		public virtual void AddTitlePageAndIndex(string title, string indexTitle)
		{
			// The title goes into a box aligned right and bottom, set in 32-point bold, followed
			// by a page break.
			m_Document.BeginBox(
				4, Siemens.Energy.Printing.HorizontalAlignment.Right, Siemens.Energy.Printing.VerticalAlignment.Bottom);
			m_Document.AddText(title, 32.0f, System.Drawing.FontStyle.Bold);
			m_Document.EndBox();
			m_Document.AddNewPage();

			// A null indexTitle skips the index page and its page break, leaving only the title
			// page.
			if(indexTitle != null)
			{
				m_Document.AddIndex(indexTitle, 2);
				m_Document.AddNewPage();
			}
		}

		public virtual void AddNewPage()
		{
			m_Document.AddNewPage();
		}

		public virtual void AddHeading(int level, string text)
		{
			m_Document.AddHeading(level, text);
		}

		public virtual void AddText(string text)
		{
			m_Document.AddText(text);
		}

		/// <summary>
		/// Adds another parameter line
		/// </summary>
		/// <param name="identifierText">An identifier for the value</param>
		/// <param name="valueText">The value itself</param>
		public virtual void AddParameter(string identifierText, string valueText)
		{
			m_Document.AddParameter(identifierText, valueText);
		}

		public virtual void AddTable(DataTable data)
		{
			m_Document.AddTable(data);
		}

		public virtual void AddDataSet(DataSet dataSet)
		{
			// The data set name is written only when it is non-empty; each table is still preceded
			// by its own name, even an empty one.
			if(dataSet.DataSetName != null && dataSet.DataSetName.Length > 0)
			{
				m_Document.AddText(dataSet.DataSetName);	// name of dataset
			}

			foreach(DataTable dataTable in dataSet.Tables)
			{
				m_Document.AddText(dataTable.TableName);	// name of datatable
				// Calling the virtual AddTable rather than the document directly means a subclass
				// override also applies to tables added through data sets.
				AddTable(dataTable);						// datatable itself
			}
		}

		/// <summary>
		/// Same layout as the DataSet overload, for the container type's name and tables.
		/// </summary>
		public virtual void AddDataSet(ObjectDataContainer dataSet)
		{
			if (dataSet.DataSetName != null && dataSet.DataSetName.Length > 0)
			{
				m_Document.AddText(dataSet.DataSetName);	// name of dataset
			}

			foreach(DataTable dataTable in dataSet.Tables)
			{
				m_Document.AddText(dataTable.TableName);	// name of datatable
				AddTable(dataTable);						// datatable itself
			}
		}

		public virtual object AddTreeNode(
			object parent, Image iconImage, string text, bool expanded)
		{
			// Any parent that is not a tree node of the printing library, including null, reaches
			// the document as null. The returned node can be passed back as the parent of later
			// calls to build a hierarchy.
			return m_Document.AddTreeNode(
				parent as Siemens.Energy.Printing.DataTypeTreeNode, iconImage, text, expanded);
		}

		public virtual void AddError(string text)
		{
			m_Document.AddError(text);
		}

		/// <summary>
		/// Prints the whole document to a file
		/// </summary>
		public void PrintToFile(string fileName)
		{
			// The extension is the text after the last dot: "report.v2.htm" gives "htm" and picks
			// HTM. A name without a dot gives the whole name, which normally matches no case and
			// falls through to plain text.
			string[] strings = fileName.Split('.');
			string ext = strings[strings.Length-1];
			switch(ext.ToUpper())
			{
				case "XML":
					Siemens.Energy.Printing.FormatterXML theFormatterXML
						= new Siemens.Energy.Printing.FormatterXML();
					// Each formatter is given the application's current culture name before the
					// document is written with it.
					theFormatterXML.CurrentUICultureName
						= System.Windows.Forms.Application.CurrentCulture.Name;
					m_Document.PrintToFile(fileName, theFormatterXML);
					break;
				case "HTM":
					// HTM and HTML use the same formatter type with different constructor flags,
					// so the two extensions can produce different output.
					Siemens.Energy.Printing.FormatterHTM theFormatterHTM
						= new Siemens.Energy.Printing.FormatterHTM(false, true, true, true);
					theFormatterHTM.CurrentUICultureName
						= System.Windows.Forms.Application.CurrentCulture.Name;
					m_Document.PrintToFile(fileName, theFormatterHTM);
					break;
				case "HTML":
					Siemens.Energy.Printing.FormatterHTM theFormatterHTML
						= new Siemens.Energy.Printing.FormatterHTM(false, false, false, true);
					theFormatterHTML.CurrentUICultureName
						= System.Windows.Forms.Application.CurrentCulture.Name;
					m_Document.PrintToFile(fileName, theFormatterHTML);
					break;
				case "TXT":
				// TXT and every unrecognised extension share the plain text formatter.
				default:
					Siemens.Energy.Printing.FormatterTXT theFormatterTXT
						= new Siemens.Energy.Printing.FormatterTXT();
					theFormatterTXT.CurrentUICultureName
						= System.Windows.Forms.Application.CurrentCulture.Name;
					m_Document.PrintToFile(fileName, theFormatterTXT);
					break;
			}
		}

		/// <summary>
		/// Prints or previews the whole document using the given printer settings.
		/// </summary>
		public void Print(PrinterSettings p_PrinterSettings)
		{
			// Fonts are not passed to this formatter; they live in static members shared by every
			// printer formatter, which is why they are saved, overridden and restored around
			// printing.
			Siemens.Energy.Printing.FormatterPRN theFormatterPRN
				= new Siemens.Energy.Printing.FormatterPRN(
				p_PrinterSettings.PageSettings);

			// Remember current fonts in case new document is used
			string fontFamily = Siemens.Energy.Printing.FormatterPRN.FontFamily;
			float fontSizeHeading1 = Siemens.Energy.Printing.FormatterPRN.FontSizeHeading1;
			float fontSizeHeading2 = Siemens.Energy.Printing.FormatterPRN.FontSizeHeading2;
			float fontSizeHeading3 = Siemens.Energy.Printing.FormatterPRN.FontSizeHeading3;
			float fontSizeHeading4 = Siemens.Energy.Printing.FormatterPRN.FontSizeHeading4;
			float fontSizeHeading5 = Siemens.Energy.Printing.FormatterPRN.FontSizeHeading5;
			float fontSizeHeadingX = Siemens.Energy.Printing.FormatterPRN.FontSizeHeadingX;
			float fontSizeText = Siemens.Energy.Printing.FormatterPRN.FontSizeText;
			float fontSizeTable = Siemens.Energy.Printing.FormatterPRN.FontSizeTable;
			float fontSizeHeaderFooter = Siemens.Energy.Printing.FormatterPRN.FontSizeHeaderFooter;
			FontStyle fontStyleHeading1 = Siemens.Energy.Printing.FormatterPRN.FontStyleHeading1;
			FontStyle fontStyleHeading2 = Siemens.Energy.Printing.FormatterPRN.FontStyleHeading2;
			FontStyle fontStyleHeading3 = Siemens.Energy.Printing.FormatterPRN.FontStyleHeading3;
			FontStyle fontStyleHeading4 = Siemens.Energy.Printing.FormatterPRN.FontStyleHeading4;
			FontStyle fontStyleHeading5 = Siemens.Energy.Printing.FormatterPRN.FontStyleHeading5;
			FontStyle fontStyleHeadingX = Siemens.Energy.Printing.FormatterPRN.FontStyleHeadingX;
			FontStyle fontStyleText = Siemens.Energy.Printing.FormatterPRN.FontStyleText;
			FontStyle fontStyleTable = Siemens.Energy.Printing.FormatterPRN.FontStyleTable;
			FontStyle fontStyleHeaderFooter = Siemens.Energy.Printing.FormatterPRN.FontStyleHeaderFooter;

			// fonts selected by user should be used for printing
			Siemens.Energy.Printing.FormatterPRN.FontFamily = p_PrinterSettings.FontFamily;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading1 = p_PrinterSettings.FontSizeHeading1;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading2 = p_PrinterSettings.FontSizeHeading2;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading3 = p_PrinterSettings.FontSizeHeading3;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading4 = p_PrinterSettings.FontSizeHeading4;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading5 = p_PrinterSettings.FontSizeHeading5;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeadingX = p_PrinterSettings.FontSizeHeadingX;
			Siemens.Energy.Printing.FormatterPRN.FontSizeText = p_PrinterSettings.FontSizeText;
			Siemens.Energy.Printing.FormatterPRN.FontSizeTable = p_PrinterSettings.FontSizeTable;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeaderFooter = p_PrinterSettings.FontSizeHeaderFooter;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading1 = p_PrinterSettings.FontStyleHeading1;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading2 = p_PrinterSettings.FontStyleHeading2;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading3 = p_PrinterSettings.FontStyleHeading3;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading4 = p_PrinterSettings.FontStyleHeading4;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading5 = p_PrinterSettings.FontStyleHeading5;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeadingX = p_PrinterSettings.FontStyleHeadingX;
			Siemens.Energy.Printing.FormatterPRN.FontStyleText = p_PrinterSettings.FontStyleText;
			Siemens.Energy.Printing.FormatterPRN.FontStyleTable = p_PrinterSettings.FontStyleTable;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeaderFooter = p_PrinterSettings.FontStyleHeaderFooter;

			theFormatterPRN.CurrentUICultureName 
				= System.Windows.Forms.Application.CurrentCulture.Name;
			// The Preview flag alone chooses between preview and printing; both use the same
			// formatter and fonts.
			if (p_PrinterSettings.Preview)
			{
				m_Document.Preview(theFormatterPRN);
			}
			else
			{
				m_Document.Print(theFormatterPRN);
			}
			
			// Reset fonts
			Siemens.Energy.Printing.FormatterPRN.FontFamily = fontFamily;
			// Restoring every saved value here means later printer formatters start from the fonts
			// in place before this call.
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading1 = fontSizeHeading1;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading2 = fontSizeHeading2;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading3 = fontSizeHeading3;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading4 = fontSizeHeading4;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeading5 = fontSizeHeading5;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeadingX = fontSizeHeadingX;
			Siemens.Energy.Printing.FormatterPRN.FontSizeText = fontSizeText;
			Siemens.Energy.Printing.FormatterPRN.FontSizeTable = fontSizeTable;
			Siemens.Energy.Printing.FormatterPRN.FontSizeHeaderFooter = fontSizeHeaderFooter;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading1 = fontStyleHeading1;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading2 = fontStyleHeading2;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading3 = fontStyleHeading3;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading4 = fontStyleHeading4;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeading5 = fontStyleHeading5;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeadingX = fontStyleHeadingX;
			Siemens.Energy.Printing.FormatterPRN.FontStyleText = fontStyleText;
			Siemens.Energy.Printing.FormatterPRN.FontStyleTable = fontStyleTable;
			Siemens.Energy.Printing.FormatterPRN.FontStyleHeaderFooter = fontStyleHeaderFooter;
		}
	}
}
