/*
 * Holds one section of a line as a DataRow in the parent line's section table, and moves that row
 * to and from XML. The import constructor takes the parent line, picks a row through GetNextRow,
 * and then copies each "Attribute" child's Name/Value pair into the column of that name,
 * converting by column type. Export writes Id from the ValueId column, Name from the
 * NameAttributeKey column, and one Attribute element per column. GetNextRow reuses a table's
 * single existing row once per parent line, tracked by the parent's g_bFirstSectionUsedByImport
 * flag, and otherwise appends a new row.
 */
using System;
using System.Data;
using System.Xml;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	public class PSDGroupSection
	{
		/// <summary>
		/// The text that an imported double value must equal exactly to become double.NaN.
		/// </summary>
		protected const string m_cstrNotANumber = "NaN";

		protected DataRow m_CurrentRow = null;
		protected PSDGroupLine m_Parent = null;
		
		public PSDGroupSection()
		{
		}
		
		public PSDGroupSection(IObjectBase p_Parent, XmlElement p_xmlObj)
		{
			// The parent must be a PSDGroupLine, because Parent is dereferenced on the next line.
			Parent = p_Parent as PSDGroupLine;
			// ImportHierarchy sets Row before it fills any column.
			ImportHierarchy(p_xmlObj, Parent.SectionTable);
		}

		public virtual string NameAttributeKey
		{
			get {return "SegmentName";}
		}

		public virtual DataRow Row 
		{
			get { return m_CurrentRow; }
			set { m_CurrentRow = value; }
		}

		public virtual PSDGroupLine Parent 
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}
		
		public void ImportHierarchy(XmlElement p_xmlObj, DataTable p_SectionTable)
		{
			// The XPath is built from the overridable NameAttributeKey. The element must contain
			// an Attribute with that name, because its Value is read right away.
			XmlNode LabelNode = p_xmlObj.SelectSingleNode("Attribute[@Name='" + NameAttributeKey + "']");
			
			Row = GetNextRow(p_SectionTable, LabelNode.Attributes["Value"].Value);

			XmlNodeList attributeNodeList = p_xmlObj.SelectNodes("Attribute");
			for (int idx=0; idx<attributeNodeList.Count; idx++)
			{
				XmlNode attributeNode = attributeNodeList[idx];
				string strName  = attributeNode.Attributes["Name"].Value;
				string strValue = attributeNode.Attributes["Value"].Value;
				
				// Attribute names without a matching column are ignored, and so are columns of
				// types other than string, bool, int, double and byte.
				if (p_SectionTable.Columns.Contains(strName))
				{
					if (p_SectionTable.Columns[strName].DataType == typeof(string))
					{
						Row[strName] = strValue;
					}
					else if (p_SectionTable.Columns[strName].DataType == typeof(bool))
					{
						// Only a value starting with 'Y' or the exported "True" gives true; an empty
						// or any other value gives false.
						Row[strName] = (strValue.Length > 0 && (strValue[0] == 'Y' || strValue == bool.TrueString));
					}
					else if (p_SectionTable.Columns[strName].DataType == typeof(int))
					{
						// An empty value becomes DBNull. Any other value is parsed with the shared
						// format info.
						if (strValue==string.Empty)
							Row[strName] = DBNull.Value;
						else
							Row[strName] = Convert.ToInt32(strValue, PSDGroupBase.m_scPSD_NFInfo);
					}
					else if (p_SectionTable.Columns[strName].DataType == typeof(double))
					{ 
						// Checked in order: empty gives DBNull, "NaN" gives double.NaN, and
						// anything else is parsed.
						if (strValue==string.Empty)
							Row[strName] = DBNull.Value;
						else if(strValue == m_cstrNotANumber)
							Row[strName] = double.NaN;
						else
							Row[strName] = Convert.ToDouble(strValue, PSDGroupBase.m_scPSD_NFInfo);
					}
					else if (p_SectionTable.Columns[strName].DataType == typeof(byte))
					{
						if (strValue==string.Empty)
							Row[strName] = DBNull.Value;
						else
							Row[strName] = Convert.ToByte(strValue, PSDGroupBase.m_scPSD_NFInfo);
					}
				}
			}
		}

		public virtual void ExportAttributes(XmlDocument p_xmlDoc, XmlElement p_xmlObj)
		{
			XmlAttribute xmlAttr = p_xmlDoc.CreateAttribute("Id");
			// The row's table must have a ValueId column.
			xmlAttr.Value = Row["ValueId"].ToString();
			p_xmlObj.Attributes.Append(xmlAttr);

			xmlAttr = p_xmlDoc.CreateAttribute("Name");
			xmlAttr.Value = Row[NameAttributeKey].ToString();
			p_xmlObj.Attributes.Append(xmlAttr);

			// Every column is written, including ValueId and the name column, so import reads them
			// back as ordinary attributes.
			foreach (DataColumn column in Row.Table.Columns)
			{
				XmlElement xmlElement = p_xmlDoc.CreateElement("Attribute");
				xmlAttr = p_xmlDoc.CreateAttribute("Name");
				xmlAttr.Value = column.ColumnName;
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = p_xmlDoc.CreateAttribute("Value");
				// A DBNull value is written as an empty string, and import turns that back into
				// DBNull for int, double and byte columns.
				xmlAttr.Value = Convert.ToString(Row[column.ColumnName],PSDGroupBase.m_scPSD_NFInfo );
				xmlElement.Attributes.Append(xmlAttr);

				p_xmlObj.AppendChild(xmlElement);
			}
		}
 
		public virtual XmlElement ExportHierarchy(XmlDocument p_xmlDoc)
		{
			// The element is named after the runtime type, so subclasses export under their own
			// name.
			XmlElement xmlElement = p_xmlDoc.CreateElement(GetType().Name);

			ExportAttributes(p_xmlDoc, xmlElement);
			return xmlElement;
		}

		protected DataRow GetNextRow(DataTable p_SectionTable, string p_strSegmentName)
		{
			// Example: a line's table holds one row and the flag is false, so the first section
			// reuses row 0 and sets the flag. The next section sees the flag and appends a row,
			// giving two. A table that starts with 0 or 2 or more rows gets a new row every time.
			if (!m_Parent.g_bFirstSectionUsedByImport && p_SectionTable.Rows.Count == 1)
			{
				/*for import case: first row has was inserted from 
				 * db trigger and will be used
				 */
				m_Parent.g_bFirstSectionUsedByImport = true;
				return p_SectionTable.Rows[0];
				
			}
			else
			{
				DataRow row = p_SectionTable.NewRow();
				// The row joins the table before any of its fields are filled.
				p_SectionTable.Rows.Add(row);
				return row;
			}
		}

	}
}
