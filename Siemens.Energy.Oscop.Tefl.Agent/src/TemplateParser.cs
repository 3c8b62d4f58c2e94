using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	/// <summary>
	/// Fills a template file: each "[%Name%]" placeholder is replaced by the value of its tag. A
	/// tag added again under the same name replaces the earlier one; placeholders without a tag are
	/// left out.
	/// </summary>
	public class TemplateParser
	{
		private Hashtable m_Tags = new Hashtable();

		public TemplateParser()
		{
		}

		public void AddTag(TemplateTag tag)
		{
			m_Tags[tag.Tag] = tag;
		}

		public string ParseTemplateFile(string templateFile)
		{
			string text = File.ReadAllText(templateFile);

			foreach (TemplateTag tag in m_Tags.Values)
			{
				text = text.Replace(tag.Tag, tag.Value);
			}
			return Regex.Replace(text, @"\[%\w+%\]", "");
		}
	}
}
