/*
 * Builds a DAU's subtree from its related items. When every channel lies in group 1 or lower, the
 * channels hang directly under the DAU and the DAU itself can be assigned to a feeder. When any
 * channel names a group above 1, channel group objects are created instead and feeder handling is
 * switched off. m_isAssignableToFeeder, set on each UpdateAttributes, controls UpdateAssignments,
 * ValidateAttributes and SaveAttributesToDatabase. The elementId logic matches the channel group:
 * the DAU shows the value all its channels share, and saving pushes an edited value down.
 */
using System;
using System.Collections;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring DAU.
	public class PSDGroupDau : PSDGroupBase
	{
		/// <summary>
		/// Recomputed on every UpdateAttributes and false until then, so an object built with the
		/// parent-only constructor never validates or saves feeder data.
		/// </summary>
		bool m_isAssignableToFeeder = false;
		bool m_CheckAssignmentsOfChildren = true;
		
		#region Protected Constants
		protected static readonly string NameAttributeText  = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		/// <summary>
		/// A new DAU under the parent, with the default attributes of its type.
		/// </summary>
		public PSDGroupDau(IObjectBase parent) : base(parent)
		{
			m_Type = ObjectType.PSDGroupDau;
			m_Data.Tables.Add(m_DataBase.CreateDefaultItem(m_Type));
		}

		public PSDGroupDau(long id, IObjectBase parent) : base(id, parent)
		{
			m_Type = ObjectType.PSDGroupDau;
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

			// Load own attributes.
			DataTable attrTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(attrTable);

			ArrayList relatedItems = m_DataBase.LoadRelatedItems(m_Type, m_Id);
			
			bool bHasChannel = false;
			bool bHasChannelGroup = false;
			// Starts at 1, so bHasChannelGroup becomes true only when some channel has
			// channelGroupNumber 2 or more. A DAU whose channels are all in group 1 keeps them
			// directly.
			long maxChannelGroup = 1;

			foreach (DataTable item in relatedItems)
			{
				AttributeTable parentAttributes = new AttributeTable(item);
				string type = Convert.ToString(parentAttributes.GetValue("folderType", ValueAttributeText));

				if (type == "PSDGroupChannel")
				{
					bHasChannel = true;
					long parentChannelGroupNumber = Convert.ToInt64(parentAttributes.GetValue("channelGroupNumber", ValueAttributeText));
					if (parentChannelGroupNumber > maxChannelGroup )
					{
						maxChannelGroup = parentChannelGroupNumber;
						bHasChannelGroup = true;
					}
				}
			}
			// A DAU without any channel is not assignable either.
			m_isAssignableToFeeder = bHasChannel && !bHasChannelGroup;

			AttributeTable attributes = new AttributeTable(Data);
			
			if (m_isAssignableToFeeder) 
			{
				attributes.SetValue("element", "visible", 'Y');
				AddAdditionalDataColumn();
				
				DataSet dauData = new DataSet();
				attributes.SetValue("element", "additionalData", dauData);
			} 
			else 
			{
				attributes.SetValue("element", "visible", 'N');
			}

			if (bHasChannelGroup)
			{
				for (long i = 1; i <= maxChannelGroup; i++) 
				{
					// The group id packs this DAU id above bit 16 and the group number below it;
					// for example, id 5 and i = 2 give 327682. The shift keeps the DAU id only
					// while it stays below 2^47, and the channel group reads its number back only
					// if that number is below 65536.
					long channelGroupId = i | (m_Id << 16);
					if (Children.Contains(channelGroupId))
					{
						Children[channelGroupId].UpdateAttributes();
					}
					else
					{
						// Only group numbers 1 and 2 have a class; a higher number is passed over
						// and creates no child.
						switch (i)
						{
							case 1:
								new PSDGroupChannelGroup1(channelGroupId, this);
								break;

							case 2:
								new PSDGroupChannelGroup2(channelGroupId, this);
								break;
						}
					}
				}
			}
			else
			{
				string strChannelGroupQuantity = "";
				foreach (DataTable item in relatedItems)
				{
					AttributeTable parentAttributes2 = new AttributeTable(item);
					string type = Convert.ToString(parentAttributes2.GetValue("folderType", ValueAttributeText));
					switch (type)
					{
						case "PSDGroupChannel":
							long childId = Convert.ToInt64(parentAttributes2.GetValue("folderNameId", ValueAttributeText));
							if (Children.Contains(childId))
							{
								Children[childId].UpdateAttributes();
							}
							else
							{
								PSDGroupChannel channel = new PSDGroupChannel(childId, this);
								ModifyChannelName(channel);
							}
						
							// The quantity folds over all channels as in the channel group: the
							// first value is taken, and any different value turns it into "Other".
							// It is written and made visible only when at least one channel
							// exists.
							string parentChannelGroupQuantity = parentAttributes2.GetValue("quantity", ValueAttributeText).ToString();
							if (strChannelGroupQuantity == "")
							{
								strChannelGroupQuantity = parentChannelGroupQuantity;
							}
							else if (parentChannelGroupQuantity != strChannelGroupQuantity)
							{
								strChannelGroupQuantity = "Other";
							}
							attributes.SetValue("quantity", ValueAttributeText, strChannelGroupQuantity);
							attributes.SetValue("quantity", "visible", 'Y');
							break;
					}
				}
			}

			Notify(NotificationType.ModifyAttributes);
		}

		public override void UpdateAssignments()
		{
			base.UpdateAssignments();

			if (m_isAssignableToFeeder)
			{
				if (m_CheckAssignmentsOfChildren)
				{
					// The children are cast to PSDGroupChannel. This holds because the method runs
					// only when the DAU is assignable, which means it has no channel groups.
					CheckAssignmentsOfChildren();
				}
				UpdateFeederAssignment();	// Implemented in PSDGroupBase
				Notify(NotificationType.ModifyAttributes);
			}
		}

		public override void ValidateAttributes(AttributeTable data)
		{
			base.ValidateAttributes(data);
			if (m_isAssignableToFeeder)
			{
				ValidateFeederAssignment(data);	// Implemented in PSDGroupBase
			}
		}

		public override void SaveAttributesToDatabase()
		{
			if (m_isAssignableToFeeder)
			{
			    // When the DAU is not assignable to a feeder, nothing is saved, not even the base
			    // attributes.
			    base.SaveAttributesToDatabase();

                m_CheckAssignmentsOfChildren = false;
                UpdateAssignments();
                m_CheckAssignmentsOfChildren = true;

				m_DataBase.StartWriteTransaction();

				try
				{
					AttributeTable attributes = new AttributeTable(Data);
					long lElementId = Convert.ToInt64(attributes.GetValue("elementId", ValueAttributeText));
					// As in the channel group, -1 is stored as 0. Otherwise the DAU's elementId is
					// copied to each differing channel, which is then saved, and the DAU itself is
					// stored, all inside one write transaction.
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

						DoStore(false);
					}
				}
				finally
				{
					m_DataBase.EndWriteTransaction();
				}
			}
		}

		private void CheckAssignmentsOfChildren()
		{
			// -1 means no channel has been seen yet. Channels that all agree on 4 give 4; any
			// disagreement, or no channel at all, gives 0.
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
				// For example, channelNumber 12 and name I1 give "12: I1".
				string strName = strNumber + ": " + channel.Name;
				attributes.SetValue("folderName", ValueAttributeText, strName);
				channel.Name = strName;
			}
		}	
		#endregion
	}
}
