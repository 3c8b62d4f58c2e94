using System;
using System.Collections;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Business;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// Describes a view type together with its derived types, which are sorted once at
	/// construction.
	/// </summary>
	public class ClassDescriptor
	{
		/// <summary>
		/// A class to compare object by the TypeName of the corresponding Businessobject
		/// </summary>
		public class CompareObjectsByTypeName : IComparer
		{
			/// <summary>
			/// The arguments must be Types. Any other object becomes null through "as" before the
			/// type name is looked up.
			/// </summary>
			public int Compare(object x, object y)
			{
				string l_TypeName = MainFactory.GetTypeNameOf (x as Type);
				string l_OtherTypeName = MainFactory.GetTypeNameOf (y as Type);
				
				return l_TypeName.CompareTo (l_OtherTypeName);
			}	// Compare
		}	// CompareObjectsByTypeName

		protected readonly Type m_Type;
		protected readonly Type[] m_DerivedClasses;


		/// <summary>
		/// The derived list is fixed and ordered when the descriptor is created. Types registered
		/// later do not appear in it.
		/// </summary>
		public ClassDescriptor (Type p_Type)
		{
			m_Type = p_Type;
			
			// get all derived Type of the View Type (p_Type)
			ArrayList l_DerivedClassList = new ArrayList (MainFactory.Singleton.GetDerivedClasses (p_Type));
			// Sort the derivde Types by the TypeName of the corresponding BusinessObject
			l_DerivedClassList.Sort (new CompareObjectsByTypeName());
			// create Array from ArrayList
			m_DerivedClasses = l_DerivedClassList.ToArray (typeof(Type)) as Type[];
		}	// ctor


		public Type[] DerivedClasses
		{
			get
			{
				return m_DerivedClasses;
			}	// get
		}	// DerivedClasses

		public Type Type
		{
			get
			{
				return m_Type;
			}	// get
		}	// Type
	}	// ClassDescriptor


	/// <summary>
	/// Caches presentation objects by business object key and maps business classes to presentation
	/// classes.
	/// </summary>
	public abstract class FactoryBase
	{
		#region private / protected Attribute
		private Hashtable m_ObjectDictionary;
		private Hashtable m_ClassDictionary;

		protected abstract SessionManager GetAssemblySessionManager ();

		protected Hashtable ObjectDictionary
		{
			get { return m_ObjectDictionary; }
		}	// ObjectDictionary
		
		public Hashtable ClassDictionary
		{
			get { return m_ClassDictionary; }
		}	// ClassDictionary
		#endregion

		#region Construction
		/// <summary>
		/// Capacity and load factor go straight to Hashtable. The load factor must lie between 0.1
		/// and 1.0, or Hashtable throws.
		/// </summary>
		protected FactoryBase (int objectDictionaryCapacity, float objectDictionaryLoadFactor, 
							   int classDictionaryCapacity, float classDictionaryLoadFactor)
		{
			m_ObjectDictionary = new Hashtable (objectDictionaryCapacity, objectDictionaryLoadFactor);
			m_ClassDictionary  = new Hashtable (classDictionaryCapacity,  classDictionaryLoadFactor);
		}	// ctor
		#endregion // Construction

		#region ShutDown
		/// <summary>
		/// Detaches the delete handler from every cached object before clearing, so a later delete
		/// notification cannot reach this factory.
		/// </summary>
		public virtual void ShutDown ()
		{
			foreach (ObjectBase objectBase in ObjectDictionary.Values)
			{
				objectBase.NotificationObjectDeleted.Remove (new NotificationHandler (NotifyObjectDeleted));
			}

			ObjectDictionary.Clear ();
		}	// ShutDown
		#endregion // ShutDown

		#region Create Object
		/// <summary>
		/// The key is the runtime type name plus the Id, for example "X.Y.Station.42". Two types
		/// that share an Id still get different keys.
		/// </summary>
		protected string GetObjectKey (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_BusinessObject)
		{
			return p_BusinessObject.GetType ().ToString() + "." + p_BusinessObject.Id.ToString ();
		}	// GetObjectKey


		/// <summary>
		/// Returns the cached object when there is one. Otherwise it creates one, which may be null
		/// when no presentation class is mapped.
		/// </summary>
		public virtual IObjectBase GetPresentationObject (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_BusinessObject)
		{
			IObjectBase l_PresentationObject = null;
			string l_Key = GetObjectKey (p_BusinessObject);
			
			if (ObjectDictionary.ContainsKey (l_Key))
			{
				return (ObjectBase)ObjectDictionary [l_Key];
			}

			l_PresentationObject = CreatePresentationObject (p_BusinessObject);

			if (l_PresentationObject != null)
			{
				// When it is a new object (Id is -1) Type has to be ObjectType.PSDPowerSystemDummy.
				// This could happen if it is a new BusinessObject.
				// Also it happens if it is a Dummy object which is associated to an undefined object type.
				if ((l_PresentationObject.Id != -1) || (l_PresentationObject.Type == ObjectType.PSDPowerSystemDummy))
				{
					ObjectDictionary [l_Key] = l_PresentationObject;
					// The handler lets a deleted object drop itself from the cache.
					l_PresentationObject.NotificationObjectDeleted.Add (new NotificationHandler (NotifyObjectDeleted));
				}
			}

			return (ObjectBase)l_PresentationObject;
		}	// GetPresentationObject


		/// <summary>
		/// The presentation class needs a public constructor that takes one Business.IObjectBase.
		/// Without it this throws CriticalException. A failure inside that constructor is wrapped
		/// the same way.
		/// </summary>
		protected virtual ObjectBase CreatePresentationObject (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase p_BusinessObject)
		{
			// First find the class of the corresponding Presentation Object with the businessObjectClass.
			Type      l_BusinessObjectClass = p_BusinessObject.GetType ();
			Type      l_PresentationObjectClass = (Type)ClassDictionary [l_BusinessObjectClass];
			ObjectBase l_ObjectBase = null;
			
			if (l_PresentationObjectClass == null)
			{
				// Zu einem Type im Business existiert kein Creator

				return null;
			}

			// Get the Constructor Method Info
			System.Reflection.ConstructorInfo l_ConstructorInfo = l_PresentationObjectClass.GetConstructor (new Type[] {typeof (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase)});
			
			if (l_ConstructorInfo == null)
			{
				throw new CriticalException ("No Contructor using one Business.IObjectBase Parameter for class: " + l_PresentationObjectClass.ToString ());
			}

			// Invoke the Constructor to create the Object
			try
			{
				l_ObjectBase = (ObjectBase)l_ConstructorInfo.Invoke (new object[] { p_BusinessObject });
			}
			catch (Exception Exception)
			{
				throw new CriticalException ("Create Presentation Object failed", Exception);
			}
			
			return l_ObjectBase;
		}	// CreatePresentationObject


		/// <summary>
		/// Unhooks, uncaches and disposes the object. It works even when the object was never
		/// cached, for example one with Id -1.
		/// </summary>
		public virtual void Remove (ObjectBase p_PresentationObject)
		{
			// First remove the Notification Handler
			p_PresentationObject.NotificationObjectDeleted.Remove (new NotificationHandler (NotifyObjectDeleted));

			// Remove the PresentationObject
			string l_Key = GetObjectKey (p_PresentationObject.BusinessObject);
			
			if (ObjectDictionary.ContainsKey (l_Key))
			{
				ObjectDictionary.Remove (l_Key);
			}

			p_PresentationObject.Dispose ();
		}	// Remove


		/// <summary>
		/// Reacts only to ObjectDeleted. A sender that is not an ObjectBase becomes an
		/// InfoException.
		/// </summary>
		protected void NotifyObjectDeleted (object sender, NotificationEventArgs e)
		{
			if (e.Type == NotificationType.Delete)
			{
				try
				{
					IObjectBase l_iBusinessObject = (IObjectBase)sender;
					
					Remove ((ObjectBase)l_iBusinessObject);
				}
				catch (InvalidCastException exception)
				{
					throw new InfoException ("Ein Notify Delete wurde gesendet von einem unerwarteten Typ :" + sender.GetType().ToString(), exception);
				}
			}
		}	// NotifyObjectDeleted
		#endregion // Create Object

		#region Session
		/// <summary>
		/// Saves class static data first, then data of each cached object, and writes the file
		/// last, so everything saved lands in one write.
		/// </summary>
		public virtual void SaveSessionData ()
		{
			SessionManager l_SessionManager = GetAssemblySessionManager ();
			System.Reflection.MethodInfo l_MethodInfo;
			
			// Save all static Data of all ClassType
			foreach (Type l_Type in ClassDictionary.Values)
			{
				// Found by name through reflection, so any public static
				// SaveClassSessionData(SessionManager) is called. A type with no such method is
				// skipped.
				l_MethodInfo = l_Type.GetMethod ("SaveClassSessionData");
				
				// Wenn die Methode "SaveClassSessionData" existiert dann ausführen
				if (l_MethodInfo != null)
				{
					// A null target works only for a static method. An instance method of this
					// name would throw here.
					l_MethodInfo.Invoke (null, new object[] { l_SessionManager });
				}
			}

			// Save all non static Data of all Objects
			foreach (ObjectBase l_Object in ObjectDictionary.Values)
			{
				l_Object.SaveObjectSessionData ();
			}

			l_SessionManager.SaveXmlToFile ();
		}	// SaveSessionData
		#endregion // Session
	}	// FactoryBase
}
