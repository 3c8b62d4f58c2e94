/*
 * Models one channel group of a DAU. Its id packs the DAU id above bit 16 and the group number
 * into the low 16 bits. UpdateAttributes builds default attributes, copies the matching wiring
 * type from the DAU and creates the channels that carry this group number. Its elementId mirrors
 * the children: it shows the value all channels share, or 0, and saving pushes an edited value
 * down to every channel. PSDGroupChannelGroup1 and PSDGroupChannelGroup2 differ from this class
 * only in which wiring attribute of the DAU they read.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring channel group.
	public class PSDGroupChannelGroup : PSDGroupBase
	{
		/// <summary>
		/// Switched off while saving, so that UpdateAssignments keeps the group's edited elementId
		/// instead of replacing it with the children's common value.
		/// </summary>
		private bool	m_CheckAssignmentsOfChildren	= true;
		
		#region Protected Constants
		protected static readonly string NameAttributeText  = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		/// <summary>
		/// A new channel group under the parent, with the default attributes of its type.
		/// </summary>
		public PSDGroupChannelGroup(IObjectBase parent) : base(parent)
		{
			m_Type = ObjectType.PSDGroupChannelGroup;
			m_Data.Tables.Add(m_DataBase.CreateDefaultItem(m_Type));
		}

		public PSDGroupChannelGroup(long id, IObjectBase parent) : base(id, parent)
		{
			m_Type = ObjectType.PSDGroupChannelGroup;
			UpdateAttributes();

			m_NotificationAssignedObjectChanged = new NotificationHandler(assignedObjectChanged_Notification);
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
				System.Type[] types = { typeof(PSDGroupChannel) };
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

			// For example, DAU id 5 and group 2 give id (5 << 16) | 2 = 327682. Here 327682 &
			// 0xFFFF yields 2, and further down 327682 >> 16 yields 5.
			long channelGroupNum    = m_Id &  0x0FFFFL;
			string strChannelGroupQuantity = "";

			// Attributes start from defaults, not from a stored row, and are then filled from the
			// id, the DAU and the channels.
			DataTable attrTable = m_DataBase.CreateDefaultItem(m_Type);
			m_Data.Tables.Add(attrTable);
			AttributeTable attributes = new AttributeTable(attrTable);
			AddAdditionalDataColumn();
			DataSet additionalData = new DataSet();
			attributes.SetValue("element", "additionalData", additionalData);
			
			attributes.SetValue("folderNameId", ValueAttributeText, m_Id.ToString());
			AttributeTable parentAttributes = new AttributeTable(Parent.Data);
			string strWiringType;
			// The exact runtime type decides: only PSDGroupChannelGroup1 reads wiringType1, while
			// this class itself or any other subclass reads wiringType2.
			if (GetType() == typeof(PSDGroupChannelGroup1))
			{
				strWiringType = "wiringType1";
			}
			else
			{
				strWiringType = "wiringType2";
			}
			attributes.SetValue("wiringType", ValueAttributeText, parentAttributes.GetValue(strWiringType, ValueAttributeText));

			// Look for channels
			long measuringFolderId = m_Id >> 16;
			ArrayList relatedItems = m_DataBase.LoadRelatedItems(ObjectType.PSDGroupDau, measuringFolderId);
			foreach (DataTable item in relatedItems)
			{
				AttributeTable parentAttributes2 = new AttributeTable(item);
				string type = Convert.ToString(parentAttributes2.GetValue("folderType", ValueAttributeText));
				switch (type)
				{
					case "PSDGroupChannel":
						long childId						= Convert.ToInt64(parentAttributes2.GetValue("folderNameId", ValueAttributeText));
						long parentChannelGroupNum			= Convert.ToInt64(parentAttributes2.GetValue("channelGroupNumber", ValueAttributeText));
						long parentElementId				= Convert.ToInt64(parentAttributes2.GetValue("elementId", ValueAttributeText));
						string parentChannelGroupQuantity	= Convert.ToString(parentAttributes2.GetValue("quantity", ValueAttributeText));
						// Existing children are refreshed whatever their group number, but a new
						// channel is created only when its channelGroupNumber equals this group's
						// number.
						if (Children.Contains(childId))
						{
							Children[childId].UpdateAttributes();
						}
						else if (parentChannelGroupNum == channelGroupNum)
						{
							PSDGroupChannel channel = new PSDGroupChannel(childId, this);
							ModifyChannelName(channel);
						}

						if (parentChannelGroupNum == channelGroupNum)
						{
							if (strChannelGroupQuantity == "")
							{
								strChannelGroupQuantity = parentChannelGroupQuantity;
							}
							else if (parentChannelGroupQuantity != strChannelGroupQuantity)
							{
								strChannelGroupQuantity = "Other";
							}
						}
						break;
				}
			}
			attributes.SetValue("quantity", ValueAttributeText, strChannelGroupQuantity);

			Notify(NotificationType.ModifyAttributes);
		}

		public override void UpdateAssignments()
		{
			base.UpdateAssignments();
			if (m_CheckAssignmentsOfChildren)
			{
				CheckAssignmentsOfChildren();
			}
			UpdateFeederAssignment();	// Implemented in PSDGroupBase
			Notify(NotificationType.ModifyAttributes);
		}

		public override void ValidateAttributes(AttributeTable data)
		{
			base.ValidateAttributes(data);
			ValidateFeederAssignment(data);	// Implemented in PSDGroupBase
		}

		public override void SaveAttributesToDatabase()
		{
			base.SaveAttributesToDatabase();

			// The flag is restored before the children are saved, so their calls back into this
			// group's UpdateAssignments do check the children again.
			m_CheckAssignmentsOfChildren = false;
			UpdateAssignments();
			m_CheckAssignmentsOfChildren = true;

			m_DataBase.StartWriteTransaction();

			try
			{
				AttributeTable attributes = new AttributeTable(Data);
				long lElementId = Convert.ToInt64(attributes.GetValue("elementId", ValueAttributeText));
				// A value of -1 is stored as 0 and nothing is pushed to the channels. Any other
				// value, 0 included, is copied to each channel that differs, and that channel is
				// then saved.
				if (lElementId == -1)
				{
					attributes.SetValue("elementId", ValueAttributeText, "0");
				}
				else
				{
					foreach (IObjectBase item in Children)
					{
						PSDGroupChannel channel = item as PSDGroupChannel;
						AttributeTable channelGroupAttributes = new AttributeTable(channel.Data);
						long lChannelElementId = Convert.ToInt64(channelGroupAttributes.GetValue("elementId", ValueAttributeText));
						if (lChannelElementId != lElementId)
						{
							channelGroupAttributes.SetValue("elementId", ValueAttributeText, lElementId.ToString());
							channel.SaveAttributesToDatabase();
						}
					}
				}
			}
			finally
			{
				// This runs even if a channel save throws, so the write transaction is always
				// ended.
				m_DataBase.EndWriteTransaction();
			}
		}

		private void CheckAssignmentsOfChildren()
		{
			// -1 marks that no child has been seen yet. For example, channels with 7 and 7 give 7,
			// channels with 7 and 9 give 0, and no channels give 0.
			long lElementId = -1;
			foreach (IObjectBase item in Children)
			{
				PSDGroupChannel channel = item as PSDGroupChannel;
				AttributeTable channelGroupAttributes = new AttributeTable(channel.Data);
				long lChannelElementId = Convert.ToInt64(channelGroupAttributes.GetValue("elementId", ValueAttributeText));
				if (lElementId == -1)
				{
					lElementId = lChannelElementId;
				}
				else if (lChannelElementId != lElementId)
				{
					lElementId = 0;
				}
			}

			if (lElementId == -1)
			{
				lElementId = 0;
			}

			AttributeTable attributes = new AttributeTable(Data);
			attributes.SetValue("elementId", ValueAttributeText, lElementId.ToString());
		}
		#endregion

		#region Private Methods
		private void ModifyChannelName(PSDGroupChannel channel)
		{
			if (channel != null)
			{
				AttributeTable attributes = new AttributeTable(channel.Data);
				string strNumber = attributes.GetValue("channelNumber", ValueAttributeText).ToString();
				// For example, channelNumber 3 and name Ua give "3: Ua". The result is stored both
				// as folderName and as Name.
				string strName = strNumber + ": " + channel.Name;
				attributes.SetValue("folderName", ValueAttributeText, strName);
				channel.Name = strName;
			}
		}	
		#endregion
	}
}
