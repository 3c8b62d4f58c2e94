/*
 * Models a network group whose children are line groups. The constructors either start a new item
 * from a default data table or load a stored one by id through UpdateAttributes. UpdateAttributes
 * loads the network's own table and its related tables, then refreshes or creates a PSDGroupLine
 * for each related entry typed "PSDGroupLine". Busbars under the topology object found by the
 * fixed id -4 point at a network through m_AssignedNetworkObject: IsAssigned checks them, and
 * Delete removes them before the network itself. Copy clones each line into another network, and
 * XML import records the network in the shared g_htNetwork.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	public class PSDGroupNetwork : PSDGroupBase
	{
		/// <summary>
		/// Keyed by the "Id" attribute of the imported XML element. Hashtable.Add throws if the
		/// same Id is added again while the first entry is still present.
		/// </summary>
		public static Hashtable g_htNetwork = new Hashtable();

		public PSDGroupNetwork(IObjectBase parent)
			: base(parent)
		{
			m_Type = ObjectType.PSDGroupNetwork;

			// A new item gets the database layer's default table for this type, and nothing is
			// loaded by id.
			DataTable dataTable = m_DataBase.CreateDefaultItem(m_Type);
			m_Data.Tables.Add(dataTable);
		}

		public PSDGroupNetwork(long id, IObjectBase parent)
			: base(id, parent)
		{
			m_Type = ObjectType.PSDGroupNetwork;

			// m_Type must already be set here, because UpdateAttributes passes it to the database
			// loads.
			UpdateAttributes();
		}

		#region PSDGroupNetwork properties

		public override Type[] PossibleChildTypes
		{
			get
			{
				Type[] PossibleChildTypes = new Type[1];
				PossibleChildTypes[0] = typeof (PSDGroupLine);
				return PossibleChildTypes;
			}
		}

		public override int PossibleOperations
		{
			get { return 5; }
		}

		public override bool IsAssigned
		{
			get
			{
				// Only two levels are searched: the stations under the topology object, then each
				// station's children. The search stops at the first busbar whose assigned network
				// is this same object, compared by reference.
				IObjectBase config = Manager.FindObject(-4, ObjectType.PSDTopologyDummy);

				foreach (ObjectBase station in config.Children)
				{
					foreach (ObjectBase bus in station.Children)
					{
						PSDTopologyBusBar psdBus = bus as PSDTopologyBusBar;
						if (psdBus.m_AssignedNetworkObject != null && psdBus.m_AssignedNetworkObject == this)
							return true;
					}
					
				}
				return false;
			}
		}

		#endregion


		#region PSDGroupNetwork methods
		public override bool HasReferences()
		{
			// Always reports references, whatever the network's state.
			return true;
		}

		public override void ValidateAttributes(AttributeTable data)
		{
			base.ValidateAttributes(data);

			// check if all necessary attributes have valid values
			ValidateHelper.CheckValueRange(data.GetRow("nominalVoltage"), ValueAttributeText, 0.1, 1500);
			// The base checks run first. Nominal voltage must lie in 0.1..1500 and operating
			// voltage in 0.1..1600, so 1550 passes as an operating voltage but fails as a nominal
			// one.
			ValidateHelper.CheckValueRange(data.GetRow("operatingVoltage"), ValueAttributeText, 0.1, 1600);
		}

		public override void UpdateAttributes()
		{
			base.UpdateAttributes();

			// load all network relevant values
			DataTable dataTable = m_DataBase.LoadItem(m_Type, m_Id);
			m_Data.Tables.Add(dataTable);

			// load all lines, that are assigned to this network
			ArrayList lineTables = m_DataBase.LoadRelatedItems(m_Type, m_Id);

			// Related tables with no folderType row, or with any type other than "PSDGroupLine",
			// are skipped.
			foreach (DataTable table in lineTables)
			{
				AttributeTable lineData = new AttributeTable(table);
				DataRow row = lineData.GetRow("folderType");

				if (row != null)
				{
					string sType = Convert.ToString(row[ValueAttributeText]);
					switch (sType)
					{
						case "PSDGroupLine":
							long nLineId = Convert.ToInt64(lineData.GetValue("folderNameId", ValueAttributeText));
							// An existing child is refreshed in place. Otherwise a line is
							// constructed with this network as parent, and the new object is not
							// kept in a local variable.
							if (Children.Contains(nLineId))
								Children[nLineId].UpdateAttributes();
							else
								new PSDGroupLine(nLineId, this);
							break;
					}
				}
			}
			// Sent once, after every related table has been handled.
			Notify(NotificationType.ModifyChildren);
		}

		public override IObjectBase Copy(IObjectBase copyNetwork)
		{
            if (copyNetwork == null || copyNetwork.Type != ObjectType.PSDGroupNetwork)
				throw new InfoException("Line can only be copied to a network!");

			// The foreach casts every child to PSDGroupLine.
			foreach (PSDGroupLine childLine in Children)
			{
				PSDGroupLine line = new PSDGroupLine(copyNetwork);
				// The new line receives a copy of the source data before the source's own Copy is
				// called with it.
				line.Data = childLine.Data.Copy();
				childLine.Copy(line);

				AttributeTable table = new AttributeTable(line.Data);
				// The feeder names are blanked and their ids set to "0", so the copy does not
				// point at the source's feeders. This happens before the line is saved.
				table.SetValue("leftFeeder", ValueAttributeText, " ");
				table.SetValue("leftFeederId", ValueAttributeText, "0");
				table.SetValue("rightFeeder", ValueAttributeText, " ");
				table.SetValue("rightFeederId", ValueAttributeText, "0");

				line.SaveAttributesToDatabase();
			}

			// Returns null rather than one of the new lines.
			return null;
		}


		public override void Delete(bool removeFromParentList, bool removeDataBaseEntry)
		{
			// Busbars are collected first and deleted afterwards, so the stations' child lists are
			// not changed while they are being enumerated.
			ArrayList deleteList = new ArrayList();

			IObjectBase lConfig = Manager.FindObject(-4, ObjectType.PSDTopologyDummy);
			foreach (ObjectBase station in lConfig.Children)
			{
				foreach (ObjectBase bus in station.Children)
				{
					PSDTopologyBusBar psdBus = bus as PSDTopologyBusBar;
					if (psdBus.m_AssignedNetworkObject != null && psdBus.m_AssignedNetworkObject == this)
						deleteList.Add(psdBus);
				}

			}

			for (int i = 0; i < deleteList.Count; i++)
			{				
				((PSDTopologyBusBar)(deleteList[i])).Delete(true, removeDataBaseEntry);
			}

			// The base delete runs only after the assigned busbars are gone.
			base.Delete(removeFromParentList, removeDataBaseEntry);
		}
		
		public override bool CreateAssignment(PSDGroupBase p_pPartnerObj, string p_strOldSourceId, string p_strRefNameKey)
		{
			return false;
		}
		protected override bool ImportAssignments(XmlElement p_xmlObj)
		{
			// Records this network under its exported Id, then returns false.
			g_htNetwork.Add(p_xmlObj.GetAttribute("Id"), this);
			return false;
		}

		protected static readonly string NameAttributeText = "attributeName";
		protected static readonly string ValueAttributeText = "attributeValue";
		
		#endregion
	}
}
