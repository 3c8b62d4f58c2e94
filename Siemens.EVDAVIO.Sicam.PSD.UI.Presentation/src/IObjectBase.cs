using System;
using System.Drawing;
using System.Collections;
using System.Data;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This interface describes the basic members of an object
	/// </summary>
	public interface IObjectBase
	{
		#region Properties

		#region object own properties

		/// <summary>
		/// the name of the object
		/// </summary>
		System.String Name { get; }

		/// <summary>
		/// get the unique id of the object
		/// </summary>
		long Id { get; }

		/// <summary>
		/// get the type of the object
		/// </summary>
		Siemens.EVDAVIO.Sicam.PSD.Common.ObjectType Type { get; }

		#endregion

		#region related properties 

		/// <summary>
		/// get the parent of this object
		/// </summary>
		IObjectBase Parent { get; }

		/// <summary>
		/// get the children of this object
		/// </summary>
		ObjectBaseCollection Children { get; }

		/// <summary>
		/// get objects in the power system which have a direct relation
		/// </summary>
		ObjectBaseCollection RelatedObjects { get; }

		/// <summary>
		/// the key of the value in att Table with the name attribution
		/// </summary>
		string NameAttributeKey { get; }


		/// <summary>
		/// get the attribute collection
		/// </summary>
		Siemens.EVDAVIO.Sicam.PSD.Common.AttributeTable AttributeTable { get; }

		#endregion

		#region object sessions

		/// <summary>
		/// get the object session data of an special individual object
		/// </summary>
		/// <param name="XPathComponent">the key to the individual object</param>
		System.Collections.Hashtable ObjectSessionData(string XPathComponent);

		#endregion

		#region class sessions

		/// <summary>
		/// get the session data for a class
		/// </summary>
		/// <param name="XPathComponent">the key to the class</param>
		System.Collections.Hashtable ClassSessionData(string XPathComponent);

		/// <summary>
		/// get the session data table for a class
		/// </summary>
		/// <param name="XPathKey">the key to the class</param>
		DataTable ClassSessionTableData(string XPathKey);

		/// <summary>
		/// get and set the isChanged property of the Class Session Data Table
		/// </summary>
		bool IsClassSessionTableDataChanged { get; set; }

		#endregion

		#region object structure

		/// <summary>
		/// get the special structure of a class
		/// </summary>
		/// <param name="rootType">the type of the root node</param>
		ClassDescriptor[] ClassStructure(System.Type rootType);

		/// <summary>
		/// the typeName of the related class view
		/// </summary>
		/// <param name="type">the type of related tree node</param>
		string GetTypeNameOf(System.Type type);

		/// <summary>
		/// get the related icon for a choosen node
		/// </summary>
		/// <param name="type">the type of the node</param>
		/// <param name="width">the width of the icon</param>
		/// <param name="height">the height of the icon</param>
		System.Drawing.Icon GetIconOf(System.Type type, int width, int height);

		/// <summary>
		/// Get the Help for a Type
		/// </summary>
		/// <param name="type">the type of the node</param>
		string GetHelpOf(Type type);

		#endregion

		#region object operation

		/// <summary>
		/// the type of the possible child nodes
		/// </summary>
		System.Type[] PossibleChildTypes { get; }

		/// <summary>
		/// Returns the possible Operations of the selected object
		/// </summary>
		int PossibleOperations { get; }

		/// <summary>
		/// the state of the normal activity of the object
		/// see <c>Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState</c> values number 0 - 3
		/// </summary>
		int AdminStateId { get; }

		/// <summary>
		/// the operational state of the object
		/// <see c="Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState">Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState</see> 
		/// values number 100 - 102
		/// </summary>
		int OperStateId { get; }

		/// <summary>
		/// the block state of the normal activity of the object
		/// <see c="Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState">Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState</see> 
		/// values number 110 - 112
		/// </summary>
		int BlockAdminStateId { get; }

		/// <summary>
		/// the operational block state of the object
		/// <see c="Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState">Siemens.EVDAVIO.Sicam.PSD.Common.IAdmOperState</see> 
		/// values number 200 - 202
		/// </summary>
		int BlockOperStateId { get; }

		#endregion

		#region notification

		/// <summary>
		/// key for help
		/// </summary>
		string HelpKey { get; }

		/// <summary>
		/// Notification objects for deletion of this object and for changes to its attributes,
		/// children and name. Their members are defined by Common.NotificationBase.
		/// </summary>
		Siemens.EVDAVIO.Sicam.PSD.Common.NotificationBase NotificationObjectDeleted{ get; }

		Siemens.EVDAVIO.Sicam.PSD.Common.NotificationBase NotificationAttributesModified { get; }

		Siemens.EVDAVIO.Sicam.PSD.Common.NotificationBase NotificationChildrenModified { get; }

		Siemens.EVDAVIO.Sicam.PSD.Common.NotificationBase NotificationNameModified { get; }

		#endregion

		#endregion
	}//interface IObjectBase
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
