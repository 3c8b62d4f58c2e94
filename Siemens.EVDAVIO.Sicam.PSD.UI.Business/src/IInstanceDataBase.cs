using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	/// <summary>
	/// All UI classes that contain instance data must implement this interface, so that instance data exchange
	/// between server and client is possible. To work on this data structure, a cursor mechanism is provided.
	/// </summary>
	/// <remarks>
	/// All classes that build a instance data structure and pass this data structure between
	/// the server and client must implement this interface.
	/// </remarks>
	/// <example>
	/// A class can implement this interface as follows :
	/// <code>
	/// public class MyClass : IInstanceDataBase
	/// {
	///		private string _ident = "";
	///		
	///		public string Identificator
	///		{
	///		 get {return _ident;}
	///		 set {_ident = value;}
	///		}
	///		
	///		private Hashtable _attr = new Hashtable();
	///		public Hashtable Attributes
	///		{
	///		 get {return _attr;}
	///		}
	///		
	///		private Hashtable _chld = new Hashtable();
	///		public Hashtable Children
	///		{
	///		 get {return _chld;}
	///		}
	///		
	///		private IInstanceDataBase _cursor = null;
	///		public IInstanceDataBase Cursor	// Cursor to navigate 
	///		{
	///		 get {return _cursor;}
	///		 set {_cursor = value;}
	///		}
	///		
	///		public IInstanceDataBase SelectSpecificData(string p_sDeviceName,string p_sSourceName)
	///		{
	///		 return (IInstanceDataBase)this;  // Omit this part if the current instance already contains the
	///		}									// correct data.
	///		public void AddAttribute(string p_sName,object p_objValue)
	///		{
	///			this.Attributes.Add(p_sName,p_objValue);
	///		}
	///		public void AddChild(IInstanceDataBase p_instanceData)
	///		{
	///			string sChildName = ((MyClass)p_instanceData).Identificator;
	///			if(sChildName == "Ut.sIOA")
	///			{
	///				((MyClass)p_instanceData).Identificator = "Ut";
	///			}
	///			else if(sChildName == "St.sIOG")
	///			{
	///				((MyClass)p_instanceData).Identificator = "St";
	///			}
	///			this.Children.Add(((MyClass)p_instanceData).Identificator,p_instanceData);
	///		}
	///		public bool HasChild(string p_sChildName)
	///		{
	///			return this.Children.ContainsKey(p_sChildName);
	///		}
	///		public void SetCursorToChild(string p_sChildName)
	///		{
	///			this.Cursor = (IInstanceDataBase)this.Children[p_sChildName];
	///		}
	///		public void ResetCursor()
	///		{
	///			this.Cursor = null;
	///		}
	///		public IInstanceDataBase GetCursorData(string p_sChild)
	///		{
	///			return (IInstanceDataBase)this.Cursor;
	///		}
	///		public ArrayList CollectChildrenIdentifiers()
	///		{
	///			ArrayList objList = new ArrayList();
	///			
	///			foreach(string s in this.Children.Keys)
	///				objList.Add(s);
	///			
	///			return objList;
	///		}
	/// }
	/// </code>
	/// </example>
	public interface IInstanceDataBase
	{
		/// <summary>
		/// A string that represents the identifier for the instance.
		/// </summary>
		String Identificator
		{
			// Serves as the key under which a parent stores this object in its Children table, so
			// changing it after the object has been added leaves the parent entry under the old
			// key.
			get;set;
		}
		/// <summary>
		/// All attributes of the instance are stored
		/// in this table.
		/// </summary>
		Hashtable Attributes
		{
			// Only a getter is declared, so callers fill the same table through AddAttribute or by
			// editing it in place and never replace it.
			get;
		}
		/// <summary>
		/// All children of the instance are stored
		/// in this table.
		/// </summary>
		Hashtable Children
		{
			// Keyed by child identifier. Hashtable rejects a duplicate key, so adding two children
			// with the same identifier throws an exception.
			get;
		}
		/// <summary>
		/// Can be used to cursor to the child data.
		/// </summary>
		IInstanceDataBase Cursor
		{
			// Null means that no child is selected. SetCursorToChild assigns the child found under
			// the given key, and an unknown key gives null because a Hashtable lookup returns null
			// for a missing key.
			get;set;
		}
		
		/// <summary>
		/// This method is used to select data of the instance
		/// with respect to a given device and source name.
		/// </summary>
		/// <param name="p_sDeviceName">Device name for the data selection.</param>
		/// <param name="p_sSourceName">Source name for the data selection.</param>
		/// <returns>Returns an IInstanceDataBase object which must have the requiered device and source names.</returns>
		IInstanceDataBase SelectSpecificData(string p_sDeviceName,string p_sSourceName);

		/// <summary>
		/// Method to add an attribute.
		/// </summary>
		/// <param name="p_sName">Name of the attribute.</param>
		/// <param name="p_objValue">Value as object.</param>
		void AddAttribute(string p_sName,object p_objValue);
		
		/// <summary>
		/// Method to add a child to the instance data structure.
		/// </summary>
		/// <param name="p_instanceData">New child which will be added.</param>
		void AddChild(IInstanceDataBase p_instanceData);
		
		/// <summary>
		/// Method to determ whether a child exists.
		/// </summary>
		/// <param name="p_sChildName">Identifier of the child.</param>
		/// <returns>True if the child exists, otherwise false.</returns>
		bool HasChild(string p_sChildName);
		
		/// <summary>
		/// This method is necessary for cursoring. With this method,
		/// the cursor is set to a specific child.
		/// </summary>
		/// <param name="p_sChildName">Identifier of the child.</param>
		void SetCursorToChild(string p_sChildName);
		
		/// <summary>
		/// Method to reset the cursor to null.
		/// </summary>
		void ResetCursor();
		
		/// <summary>
		/// Method to get the data of the specific child.
		/// </summary>
		/// <param name="p_sChild">Identifier of the child.</param>
		/// <returns>Data of the specific child.</returns>
		IInstanceDataBase GetCursorData(string p_sChild);
		
		/// <summary>
		/// Method to collect the identifiers of all children.
		/// </summary>
		/// <returns>ArrayList object which contains all identifiers of the children.</returns>
		ArrayList CollectChildrenIdentifiers();
	}
}
