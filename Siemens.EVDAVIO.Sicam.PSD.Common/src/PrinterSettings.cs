/*
 * Holds print output options: which formatter to use, which columns to print, whether to preview,
 * the page setup, and font sizes and styles per heading level, text, table and header/footer. The
 * font defaults are copied from FormatterPRN's static values when an instance is created, and the
 * constructor reads the default printer's page setup.
 */
using System.Drawing;
using System.Drawing.Printing;
using Siemens.Energy.Printing;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class PrinterSettings
	{
		public PageSettings PageSettings;

		/// <summary>
		/// Only the Paper formatter needs page settings; HTML and XML count as valid even when
		/// PageSettings is null.
		/// </summary>
		public bool IsValid
		{ get { return (Formatter != FormatterType.Paper || PageSettings != null); } }

		public FormatterType Formatter = FormatterType.Paper;
		public PrintColumns Columns2Print = PrintColumns.Default;

		public enum FormatterType
		{ Paper, HTML, XML }

		/// <summary>
		/// Each value is a separate bit (1, 2, 4, 8).
		/// </summary>
		public enum PrintColumns
		{	Default     = 0x0001,
			Custom      = 0x0002,
			All         = 0x0004,
			Diagnostic  = 0x0008	};

		public bool Preview = false;

		public string FontFamily = FormatterPRN.FontFamily;

		public float FontSizeHeading1	= FormatterPRN.FontSizeHeading1;
		public float FontSizeHeading2	= FormatterPRN.FontSizeHeading2;
		public float FontSizeHeading3	= FormatterPRN.FontSizeHeading3;
		public float FontSizeHeading4	= FormatterPRN.FontSizeHeading4;
		public float FontSizeHeading5	= FormatterPRN.FontSizeHeading5;
		public float FontSizeHeadingX	= FormatterPRN.FontSizeHeadingX;
		public float FontSizeText		= FormatterPRN.FontSizeText;
		public float FontSizeTable		= FormatterPRN.FontSizeTable;
		public float FontSizeHeaderFooter = FormatterPRN.FontSizeHeaderFooter;

		public FontStyle FontStyleHeading1		= FormatterPRN.FontStyleHeading1;
		public FontStyle FontStyleHeading2		= FormatterPRN.FontStyleHeading2;
		public FontStyle FontStyleHeading3		= FormatterPRN.FontStyleHeading3;
		public FontStyle FontStyleHeading4		= FormatterPRN.FontStyleHeading4;
		public FontStyle FontStyleHeading5		= FormatterPRN.FontStyleHeading5;
		public FontStyle FontStyleHeadingX		= FormatterPRN.FontStyleHeadingX;
		public FontStyle FontStyleText			= FormatterPRN.FontStyleText;
		public FontStyle FontStyleTable			= FormatterPRN.FontStyleTable;
		public FontStyle FontStyleHeaderFooter	= FormatterPRN.FontStyleHeaderFooter;

		public PrinterSettings()
		{
			try
			{
				// Fully qualified because this class is also named PrinterSettings.
				System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
				this.PageSettings = settings.DefaultPageSettings;
				// An empty paper name, or any exception while reading the settings, leaves
				// PageSettings null, which makes IsValid false while Formatter is Paper.
				if (this.PageSettings.PaperSize.PaperName.Length == 0)
					this.PageSettings = null;
			}
			catch
			{
				this.PageSettings = null;
			}
		}
	}
}
