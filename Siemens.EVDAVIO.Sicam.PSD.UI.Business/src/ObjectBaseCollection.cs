namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	using System;
	using System.Collections;
	using Siemens.EVDAVIO.Sicam.PSD.Common;

	/// <summary>
	/// A collection of <see cref="IObjectBase"/> objects.
	/// </summary>
	public class ObjectBaseCollection : CollectionBase
	{
		/// <summary>
		/// Backing field for the explicit add/remove accessors; it stays null until a handler
		/// subscribes, so every raise checks for null first.
		/// </summary>
		private EventHandler collectionChanged;

		/// <summary>
		/// This event is used to notify a changed collection.
		/// </summary>
		public event EventHandler CollectionChanged
		{
			add{collectionChanged += value;}
			remove{collectionChanged -= value;}
		}

		/// <summary>
		/// This method is used to add an object to the collection.
		/// </summary>
		/// <param name="configObject">The <see cref="IObjectBase"/> object that has to be added.</param>
		public void Add(IObjectBase configObject)
		{
			// A null argument is ignored silently rather than rejected, and no change event is
			// raised for it.
			if (configObject == null) {return;}

			// Ids must be unique within the collection; a second object with an existing id throws
			// instead of replacing the first.
			if (Contains(configObject.Id))
			{
				string errorText = string.Format("Collection contains already an object with this Id: " + configObject);
				throw new CriticalException(errorText);
			}

			List.Add(configObject);

			// The change event fires only after the object is in the list, so handlers already see
			// the new item.
			if (collectionChanged != null)
			{
				collectionChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// This method copies all ObjectBase derived objects of one collection into another ObjectBase
		/// derived collection.
		/// </summary>
		/// <param name="objectCollection">The object collection that has to be added.</param>
		public void Add(ObjectBaseCollection objectCollection)
		{
			// Each item goes through the single-item Add, so a duplicate id throws partway through
			// and the items copied before it stay in this collection.
			foreach (IObjectBase objectBase in objectCollection)
			{
				this.Add(objectBase);
			}
		}

		/// <summary>
		/// Removes an object with a specified id from the collection.
		/// </summary>
		/// <param name="id">The specified id.</param>
		public void Remove(long id)
		{
			// The indexer returns null for an unknown id, so removing a missing id changes
			// nothing.
			IObjectBase o = this[id];
			if (o != null)
			{
				List.Remove(o);
			}

			//notify the treeview that something has changed.
			if (collectionChanged != null)
			{
				// The event is raised even when no object with the id was found.
				collectionChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// This method checks if the collection contains a certain object.
		/// </summary>
		/// <param name="id">The Id of the searched object</param>
		/// <returns><b>True</b>, if the collection contains an object with the specified id,
		///			 otherwise <b>False</b>.</returns>
		public bool Contains(long id)
		{
			// Linear search; the first match wins, which holds because Add keeps ids unique.
			foreach (IObjectBase objectBase in List)
			{
				if (objectBase.Id == id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This method checks if the collection contains a certain object.
		/// </summary>
		/// <param name="name">The name of the searched object</param>
		/// <returns><b>True</b>, if the collection contains an object with the specified name,
		///			 otherwise <b>False</b>.</returns>
		public bool Contains(string name)
		{
			foreach (IObjectBase objectBase in List)
			{
				// Names are not kept unique, so this only tells whether at least one object
				// carries the name.
				if (objectBase.Name == name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Method to find an object with the specified id.
		/// </summary>
		/// <param name="Id">The id of the object that has to be returned.</param>
		public IObjectBase this[long Id]
		{
			get 
			{
				foreach (IObjectBase objectBase in List)
				{
					if (objectBase.Id == Id)
					{
						return objectBase;
					}
				}
				// Returns null rather than throwing when no object has the id.
				return null;
			}
		}

		/// <summary>
		/// Method to find an object with the specified name.
		/// </summary>
		/// <param name="Name">The name of the object that has to be returned.</param>
		public IObjectBase this[string Name]
		{
			get 
			{
				foreach (IObjectBase objectBase in List)
				{
					// The comparison is ordinal and case-sensitive; with duplicate names the first
					// object added is returned.
					if (objectBase.Name == Name)
					{
						return objectBase;
					}
				}
				return null;
			}
		}
	}
}
