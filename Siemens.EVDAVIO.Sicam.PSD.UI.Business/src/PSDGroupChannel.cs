/*
 * Models a single measuring channel, a leaf object that loads its attribute row and tracks its
 * assigned element through elementId. Its phase is made read-only when it sits inside a
 * three-phase channel group. Saving or assigning recomputes its own assignments and then its
 * parent's, so a channel group or DAU can refresh the common elementId it shows. During XML import
 * it records itself and its parent in two static tables shared by all channels.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;

using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring channel.
	public class PSDGroupChannel : PSDGroupBase
	{
		/// <summary>
		/// Maps a hierarchical name, built from the channel group XML element, to the parent
		/// object. The first channel imported for a key sets the entry, and later channels leave it
		/// unchanged.
		/// </summary>
		public static Hashtable g_htMeasurements = new Hashtable();
		/// <summary>
		/// Maps each imported channel to its hierarchical assignment key. Hashtable.Add throws
		/// ArgumentException if the same channel is imported again while its entry is still
		/// present.
		/// </summary>
		public static Hashtable g_htReferencedChannels = new Hashtable();
		
		#region Protected Constants
		protected static readonly string NameAttributeText  = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		#endregion

		/// <summary>
		/// A new channel under the parent, with the default attributes of its type.
		/// </summary>
		public PSDGroupChannel(IObjectBase parent) : base(parent)
		{
			m_Type = ObjectType.PSDGroupChannel;
			// This constructor only fills default attributes. Unlike the id constructor, it loads
			// nothing from the database and registers no handler for assigned-object
			// notifications.
			m_Data.Tables.Add(m_DataBase.CreateDefaultItem(m_Type));
		}

		public PSDGroupChannel(long id, IObjectBase parent) : base(id, parent)
		{
			m_Type = ObjectType.PSDGroupChannel;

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
				System.Type[] types = { };
				return types;
			}
		}
		#endregion

		#region Public Methods
		public override bool HasReferences()
		{
			return true;
		}

		public override bool IsConstantObject()
		{
			return false;
		}

		public override void UpdateAttributes ()
		{
			// Don't create missing attributes.
			base.UpdateAttributes();
			
			// Load own attributes.
			DataTable attrTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(attrTable);

			AttributeTable attributes = new AttributeTable(Data);
			AddAdditionalDataColumn();
			DataSet channelData = new DataSet();
			// An empty DataSet goes into the additionalData column of the element row, so
			// AddAdditionalDataColumn must run first.
			attributes.SetValue("element", "additionalData", channelData);

			if (Parent.Type == ObjectType.PSDGroupChannelGroup)
			{
				AttributeTable parentAttributes = new AttributeTable(Parent.Data);
				// Only the wiring types Star, Delta and Triple lock the phase. Any other value, or
				// a parent that is not a channel group (such as a DAU), leaves it editable.
				switch (parentAttributes.GetValue("wiringType", ValueAttributeText).ToString())
				{
					case "Star":
					case "Delta":
					case "Triple":
						attributes.SetValue("phase", "readOnly", 'Y');
						break;
				}
			}

			Notify(NotificationType.ModifyAttributes);
		}

		public override void UpdateAssignments()
		{
			base.UpdateAssignments();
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

            UpdateAssignments();
            // The parent is refreshed after this channel, so that a channel group or DAU parent
            // re-derives its shared elementId from its children, including this one.
            Parent.UpdateAssignments();

			DoStore(false);
		}

		public void SetAssignment(long elementId)
		{
			AttributeTable attributes = new AttributeTable(Data);
            attributes.SetValue("elementId", ValueAttributeText, elementId.ToString());
			
			UpdateAssignments();
			DoStore(false);
		}
		#endregion

		#region Protected Methods
		protected override void FillAssignment(AttributeTable p_attrTable, string p_strAssignmentName, PSDGroupBase p_objPartner)
		{
			base.FillAssignment(p_attrTable, p_strAssignmentName, p_objPartner);

			if (p_strAssignmentName == "element")
			{
				// For the element assignment, the partner's id is also written as elementId; for
				// example, partner Id 42 gives elementId "42".
				p_attrTable.SetValue(p_strAssignmentName + "Id", ValueAttributeText, p_objPartner.Id.ToString());
			}
		}
	
		public override bool CreateAssignment(PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey)
		{
			if (p_pPartnerObj == null)
			{
				return false;
			}

			FillHierarchicalAssignment(p_pPartnerObj);

			return true;
		}
		
		protected override bool ImportAssignments(XmlElement p_xmlObj)
		{
			// Import the elementi.e. the assigned measurement and the assigned channel.
			string strBayIds = CreateHierarchicalAssignmentKey(p_xmlObj);
			if (strBayIds != "0/0/0")
			{
				g_htReferencedChannels.Add(this, strBayIds);
			}

			// build hashtable of the measurement assignments
			// key: channelGroupId.channelNumber
			// value: measurement pointer
			XmlElement xmlChanelGroupObj = p_xmlObj.ParentNode as XmlElement;
			string strKey = CreateHierarchicalName(xmlChanelGroupObj, 3);
			if (!g_htMeasurements.ContainsKey(strKey))
			{
				g_htMeasurements.Add(strKey, Parent);
			}

			ResetHierarchicalAssignment();

			return true;
		}
		#endregion Protected Methods
	}
}
