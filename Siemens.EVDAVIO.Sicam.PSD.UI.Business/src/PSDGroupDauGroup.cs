/*
 * Loads a DAU group and its DAU children from related items, then renames the DAUs so their
 * numbers line up. Each name gets the dauNumber, zero-padded to the width of the longest number
 * among the newly created DAUs. Existing DAUs are only refreshed and do not count toward that
 * width. When no DAU is new, no renaming happens.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring DAU group.
	public class PSDGroupDauGroup : PSDGroupBase
	{
		#region Protected Constants
		protected static readonly string NameAttributeText  = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		/// <summary>
		/// A new DAU group under the parent, with the default attributes of its type.
		/// </summary>
		public PSDGroupDauGroup(IObjectBase parent) : base(parent)
		{
			m_Type = ObjectType.PSDGroupDauGroup;
			m_Data.Tables.Add(m_DataBase.CreateDefaultItem(m_Type));
		}

		public PSDGroupDauGroup(long id, IObjectBase parent) : base(id, parent)
		{
			m_Type = ObjectType.PSDGroupDauGroup;
			UpdateAttributes();
		}

		#region Public Properties
		public override int PossibleOperations
		{
			get
			{
				return 0;
			}
		}

		public override System.Type[] PossibleChildTypes
		{
			get
			{
				System.Type[] types = { typeof(PSDGroupDau) };
				return types;
			}
		}
		#endregion

		#region Public Methods
		public override bool IsConstantObject()
		{
			return true;
		}

		public override void UpdateAttributes ()
		{
			// Don't create missing attributes.
			base.UpdateAttributes();

			// Load own attributes.
			DataTable attrTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(attrTable);

			int maxDigitPosition = 0;

			ArrayList relatedItems = m_DataBase.LoadRelatedItems(m_Type, m_Id);
			foreach (DataTable item in relatedItems)
			{
				AttributeTable parentAttributes = new AttributeTable(item);
				string type = Convert.ToString(parentAttributes.GetValue("folderType", ValueAttributeText));
				// folderNameId is read for every related item, so it must convert to a long even
				// for rows that are not DAUs.
				long childId = Convert.ToInt64(parentAttributes.GetValue("folderNameId", ValueAttributeText));

				switch (type)
				{
					case "PSDGroupDau":
						if (Children.Contains(childId))
						{
							Children[childId].UpdateAttributes();
						}
						else
						{
							PSDGroupDau dau = new PSDGroupDau(childId, this);
							string number = GetDauNumber(dau);
							// The width is measured on the dauNumber text; for example, numbers 3
							// and 12 give width 2.
							if(number.Length>maxDigitPosition)
							{
								maxDigitPosition = number.Length;
							}
						}
						break;
				}
			}

			if (maxDigitPosition > 0)
			{
				// Each child is cast to PSDGroupDau, which matches PossibleChildTypes, and every
				// child, old or new, is renamed.
				foreach (PSDGroupDau dau in Children)
				{
					ModifyDauName(dau, maxDigitPosition);
				}
			}

			Notify(NotificationType.ModifyAttributes);
		}
		#endregion

		#region Private Methods
		private void ModifyDauName(PSDGroupDau dau, int noOfDigits)
		{
			if (dau != null)
			{
				AttributeTable attributes = new AttributeTable(dau.Data);
				// dauNumber must parse as an int, or Convert.ToInt32 throws FormatException.
				int number = Convert.ToInt32(attributes.GetValue("dauNumber", ValueAttributeText).ToString());
				string name = "";
				// For example, number 3 with width 2 gives "03: name" and with width 3 gives "003:
				// name"; widths above 3 use the plain number.
				switch (noOfDigits)
				{
					case 1:
						name = string.Format("{0:D1}: {1}", number, dau.Name);
						break;
					
					case 2:
						name = string.Format("{0:D2}: {1}", number, dau.Name);
						break;

					case 3:
						name = string.Format("{0:D3}: {1}", number, dau.Name);
						break;

					default:
						name = string.Format("{0}: {1}", number, dau.Name);
						break;
				}

				attributes.SetValue("folderName", ValueAttributeText, name);
				dau.Name = name;
			}
		}

		private string GetDauNumber(PSDGroupDau dau)
		{
			// A null DAU yields "0", whose length of 1 still counts toward the width.
			string number = "0";
			if (dau != null)
			{
				AttributeTable attributes = new AttributeTable(dau.Data);
				number = attributes.GetValue("dauNumber", ValueAttributeText).ToString();
			}
			return number;
		}
		#endregion
	}
}
