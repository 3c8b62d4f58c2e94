using System.Collections;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.DataBase
{
	/// <summary>
	/// Interface of settings reader
	/// </summary>
	public interface IItems
	{
		/// <summary>
		/// Load items data
		/// </summary>
		/// <param name="type">type of requested items</param>
		/// <param name="id">ID of requested items</param>
		/// <returns>Loaded table</returns>
		System.Data.DataTable		LoadItem		(ObjectType type, long id);
		/// <summary>
		/// Load items data and values
		/// </summary>
		/// <param name="type">type of requested items</param>
		/// <param name="id">ID of requested items</param>
		/// <param name="valueTable">returned values</param>
		/// <returns>Loaded table</returns>
		System.Data.DataTable		LoadItem		(ObjectType type, long id, ref System.Data.DataTable valueTable);

		/// <summary>
		/// Store items data
		/// </summary>
		/// <param name="type">type of items</param>
		/// <param name="id">ID of items</param>
		/// <param name="attributeTable">Attributes to store</param>
		void						StoreItem		(ObjectType type, ref long id, System.Data.DataTable attributeTable);
		/// <summary>
		/// Store items data and values
		/// </summary>
		/// <param name="type">type of items</param>
		/// <param name="id">ID of items</param>
		/// <param name="attributeTable">Attributes to store</param>
		/// <param name="valueTable">Values to store</param>
		void						StoreItem		(ObjectType type, ref long id, System.Data.DataTable attributeTable, System.Data.DataTable valueTable);

		/// <summary>
		/// Delete items data
		/// </summary>
		/// <param name="type">type of items</param>
		/// <param name="id">ID of items</param>
		void						DeleteItem		(ObjectType type, long id);

		/// <summary>
		/// Load all items of this type relating to the already loaded parent
		/// </summary>
		/// <param name="parentType">type of parent item</param>
		/// <param name="parentId">ID of parent item</param>
		/// <returns>ID list of all items of the type of the already loaded parent</returns>
		ArrayList					LoadRelatedItems(ObjectType parentType, long parentId);
		

		/// <summary>
		/// Create a item table without loading data from database
		/// </summary>
		/// <param name="type">type of items</param>
		/// <returns>table of new item</returns>
		System.Data.DataTable		CreateDefaultItem(ObjectType type);

		/// <summary>
		/// Create a value table without loading data from database
		/// </summary>
		/// <param name="type">type of items</param>
		/// <returns>table of new values</returns>
		System.Data.DataTable		CreateDefaultValueTable(ObjectType type);
		/// <summary>
		/// Add segment information to values table
		/// </summary>
		/// <param name="valueTable">table of values</param>
		void						AddDefaultSegment(System.Data.DataTable valueTable);

		/// <summary>
		/// Begin reading from database
		/// </summary>
		void						StartReadTransaction();		
		/// <summary>
		/// Finish reading from database
		/// </summary>
		void						EndReadTransaction();		

		/// <summary>
		/// Begin writing to database
		/// </summary>
		void						StartWriteTransaction();
		/// <summary>
		/// Finish writing to database
		/// </summary>
		void						EndWriteTransaction();		
	}
}
