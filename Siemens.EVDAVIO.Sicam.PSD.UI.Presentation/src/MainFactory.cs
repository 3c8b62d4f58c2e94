/*
 * Maps business-layer object types to their presentation-layer counterparts and hands out
 * presentation objects through one lazily created factory instance. Lookups are split by assembly:
 * when the business or presentation type's assembly has an entry in the subfactory table, that
 * subfactory's ClassDictionary or object handling is used instead of this factory's own. Static
 * helpers use reflection to find per-assembly singletons (resource and session managers), read
 * static type names, icons and help keys, and cache the managers by assembly. Navigation trees for
 * the dummy root nodes are fixed arrays built in ClassStructure. ModulTest cross-checks these
 * trees against the class mappings and writes the results to the print report.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	public sealed class MainFactory : FactoryBase
	{
		/// <summary>
		/// Holds the one instance created on first read of Singleton; the constructor is private,
		/// so that getter is the only way to get one.
		/// </summary>
		private static MainFactory m_Singelton = null;
		#region Resources from Assemblys
		/// <summary>
		/// Cache of resource managers keyed by Assembly, shared by all callers of
		/// FindResourceManagerInAssembly; initial capacity 50, load factor 0.5.
		/// </summary>
		private static Hashtable s_ResourceManagers = new Hashtable(50,0.5F);
		/// <summary>
		/// Same kind of per-assembly cache as above, for session managers returned by
		/// FindSessionManagerInAssembly.
		/// </summary>
		private static Hashtable s_SessionManagers = new Hashtable(50,0.5F);
		#endregion
		
		/// <summary>
		/// Maps an Assembly to the FactoryBase responsible for its types; GetPresentationObject,
		/// Remove, GetPresentationType, GetBusinessType, GetDerivedClasses, SaveSessionData,
		/// ShutDown and ModulTest all consult it.
		/// </summary>
		private Hashtable m_SubFactories;
		#region Constructors, init, and dispose
		private MainFactory():base(20,0.5F,2000,0.5F)
		{
			// Init runs before the mappings below so that the subfactory table exists before any
			// lookup can read it.
			Init();
			// Each entry maps a business type to the presentation type of the same name;
			// GetPresentationType reads it forward and GetBusinessType in reverse, so each
			// presentation type appears as a value only once.
			ClassDictionary[typeof(Business.ObjectBase)]=typeof(Presentation.ObjectBase);
			ClassDictionary[typeof(Business.ProjectObject)]=typeof(Presentation.ProjectObject);

			//Dummy's for navigation nodes
			ClassDictionary[typeof(Business.DataBaseDummy)]=typeof(Presentation.DataBaseDummy);
			ClassDictionary[typeof(Business.PSDConfigurationDummy)]=typeof(Presentation.PSDConfigurationDummy);
			ClassDictionary[typeof(Business.PSDConfigStationDummy)]=typeof(Presentation.PSDConfigStationDummy);
			ClassDictionary[typeof(Business.PSDPowerSystemDummy)]=typeof(Presentation.PSDPowerSystemDummy);
			ClassDictionary[typeof(Business.PSDTopologyDummy)]=typeof(Presentation.PSDTopologyDummy);

			// configuration
			ClassDictionary[typeof(Business.PSDGroupBase)]=typeof(Presentation.PSDGroupBase);
			ClassDictionary[typeof(Business.PSDGroupStation)]=typeof(Presentation.PSDGroupStation);
			ClassDictionary[typeof(Business.PSDConfigStation)]=typeof(Presentation.PSDConfigStation);
			ClassDictionary[typeof(Business.PSDGroupNetwork)]=typeof(Presentation.PSDGroupNetwork);
			ClassDictionary[typeof(Business.PSDGroupDevice)]=typeof(Presentation.PSDGroupDevice);

			// locations
			ClassDictionary[typeof(Business.PSDTopologyBusBar)]=typeof(Presentation.PSDTopologyBusBar);
			ClassDictionary[typeof(Business.PSDGroupLine)]=typeof(Presentation.PSDGroupLine);
			ClassDictionary[typeof(Business.PSDTopologyFeeder)]=typeof(Presentation.PSDTopologyFeeder);
			
			// instances
			ClassDictionary[typeof(Business.PSDGroupDauGroup)]=typeof(Presentation.PSDGroupDauGroup);
			ClassDictionary[typeof(Business.PSDGroupDau)]=typeof(Presentation.PSDGroupDau);
			ClassDictionary[typeof(Business.PSDGroupChannelGroup1)]=typeof(Presentation.PSDGroupChannelGroup1);
			ClassDictionary[typeof(Business.PSDGroupChannelGroup2)]=typeof(Presentation.PSDGroupChannelGroup2);
			ClassDictionary[typeof(Business.PSDGroupChannel)]=typeof(Presentation.PSDGroupChannel);
			ClassDictionary[typeof(Business.PSDGroupSection)]=typeof(Presentation.PSDGroupSection);
		}
		
		/// <summary>
		/// Replaces the subfactory table with a new empty one; calling it again after entries were
		/// added discards them.
		/// </summary>
		internal void Init()
		{
			int l_TabSize = 0;
			m_SubFactories=new Hashtable(l_TabSize,0.5F);
		}
		#endregion
		#region Singleton
		public static MainFactory Singleton
		{
			get
			{
				// The instance, and with it the class mappings, is built on the first read of this
				// property.
				if(m_Singelton==null)
				{
					m_Singelton = new MainFactory();
				}
				return m_Singelton;
			}
		}
		#endregion
		#region Properties
		private Hashtable SubFactories
		{
			get
			{
				return m_SubFactories;
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Tries the subfactory registered for the business object's assembly first and returns its
		/// object if it is non-null; otherwise falls back to the base factory's lookup.
		/// </summary>
		public override IObjectBase GetPresentationObject(Business.IObjectBase p_BusinessObject)
		{
			IObjectBase l_PresentationObject = null;
			Type l_Type = p_BusinessObject.GetType();
			FactoryBase l_SubFactory = FindSubfactory(p_BusinessObject);
			if(l_SubFactory!=null)
			{
				l_PresentationObject=l_SubFactory.GetPresentationObject(p_BusinessObject);
				if(l_PresentationObject!=null)
				{
					return l_PresentationObject;
				}
			}
			l_PresentationObject=base.GetPresentationObject(p_BusinessObject);
			if(l_PresentationObject!=null)
			{
				return l_PresentationObject;
			}
			ObjectDictionary[GetObjectKey(p_BusinessObject)]=l_PresentationObject;
			p_BusinessObject.NotificationObjectDeleted.Add(new Common.NotificationHandler(NotifyObjectDeleted));
			return l_PresentationObject;
		}

		/// <summary>
		/// Exactly one factory handles the removal: the subfactory for the business object's
		/// assembly if one is registered, otherwise the base factory.
		/// </summary>
		public override void Remove(ObjectBase p_PresentationObject)
		{
			FactoryBase l_SubFactory = FindSubfactory(p_PresentationObject.BusinessObject);
			if(l_SubFactory!=null)
			{
				l_SubFactory.Remove(p_PresentationObject);
			}
			else
			{
				base.Remove(p_PresentationObject);
			}
		}

		/// <summary>
		/// Selects by the assembly that defines the business object's runtime type; returns null
		/// when no subfactory is registered for it.
		/// </summary>
		private FactoryBase FindSubfactory(Business.IObjectBase p_BusinessObject)
		{
			Assembly l_Assembly = p_BusinessObject.GetType().Assembly;
			if(SubFactories.ContainsKey(l_Assembly))
			{
				return (FactoryBase)SubFactories[l_Assembly];
			}
			else 
			{
				return 	null;
			}
		}

		/// <summary>
		/// Unlike the manager lookups this neither caches nor falls back: a missing FactoryBase
		/// singleton in the assembly raises CriticalException.
		/// </summary>
		private static FactoryBase FindSubfactoryInAssembly(Assembly assembly)
		{
			Type l_Type = typeof(FactoryBase);
			Object l_Singelton = FindSingletonInAssembly(assembly,l_Type);
			if(l_Singelton==null)
			{
				throw new CriticalException(l_Type.Name+" not found in Assembly "+assembly.FullName);
			}
			return l_Singelton as FactoryBase;
		}

		/// <summary>
		/// gets ResourceManager from presentation Assembly
		/// </summary>
		/// <param name="assembly">presentation Assembly</param>
		public static Common.ResourceManager FindResourceManagerInAssembly(Assembly assembly)
		{
			// The Hashtable indexer yields null for an absent key, so a null here means the
			// assembly has not been resolved yet.
			Common.ResourceManager l_Manager = (Common.ResourceManager) s_ResourceManagers[assembly];
			if (l_Manager == null)
			{
				Type l_Type = typeof(Common.ResourceManager);
				l_Manager = (Common.ResourceManager) FindSingletonInAssembly(assembly, l_Type);
				// No suitable singleton found: only the Presentation and Business assemblies
				// themselves may fall back to the shared ResourceManager singleton; any other
				// assembly raises CriticalException.
				if (l_Manager == null)
				{
					// eigene Manager verwenden, wenn kein eigener zur Verfuegung steht
					if ( assembly == typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.Manager).Assembly ||
						assembly == typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager).Assembly)
					{
						l_Manager = ResourceManager.Singleton;
					}
					else
					{
						throw new CriticalException(l_Type.Name + " not found in Assembly " + assembly.FullName);
					}
				}
				// Only non-null managers reach this line, so each assembly is searched by
				// reflection at most once per successful lookup.
				s_ResourceManagers[assembly] = l_Manager;
			}
			return l_Manager;
		}
		/// <summary>
		/// gets SessionManager from presentation Assembly
		/// </summary>
		/// <param name="assembly">presentation Assembly</param>
		public static Common.SessionManager FindSessionManagerInAssembly(Assembly assembly)
		{
			// Same cache-then-reflect-then-fallback sequence as FindResourceManagerInAssembly,
			// applied to session managers.
			Common.SessionManager l_Manager = (Common.SessionManager) s_SessionManagers[assembly];
			if (l_Manager == null)
			{
				Type l_Type = typeof(Common.SessionManager);
				l_Manager = (Common.SessionManager) FindSingletonInAssembly(assembly, l_Type);
				if (l_Manager == null)
				{
					// eigene Manager verwenden, wenn kein eigener zur Verfuegung steht
					if ( assembly == typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.Manager).Assembly ||
						assembly == typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Business.Manager).Assembly)
					{
						l_Manager = Common.SessionManager.Singleton;
					}
					else
					{
						throw new CriticalException(l_Type.Name + " not found in Assembly " + assembly.FullName);
					}
				}
				s_SessionManagers[assembly] = l_Manager;
			}
			return l_Manager;
		}

		/// <summary>
		/// static: looks for the singleton
		/// </summary>
		/// <param name="assembly">assembly object</param>
		/// <param name="baseType">factory type</param>
		private static object FindSingletonInAssembly(Assembly assembly,Type baseType)
		{
			PropertyInfo l_SingletonProperty;
			Object l_SingletonValue;
			// Only public types are searched, and IsSubclassOf excludes baseType itself, so the
			// base class's own Singleton is never picked up here.
			Type[] l_ExportedTypes = assembly.GetExportedTypes();
			foreach(Type l_Type in l_ExportedTypes)
			{
				// The first exported subclass decides the result: every branch below returns, so
				// later subclasses in the same assembly are never examined.
				if(l_Type.IsSubclassOf(baseType))
				{
					// Looks for a public property named Singleton whose type is exactly the
					// subclass; GetValue(null, null) then reads it as a static property.
					l_SingletonProperty = l_Type.GetProperty("Singleton",l_Type);
					if(l_SingletonProperty!=null)
					{
						l_SingletonValue = l_SingletonProperty.GetValue(null,null);
						// The value must have the subclass as its exact runtime type; for example
						// a Singleton of type B that returns an instance of a class derived from B
						// yields null.
						if(l_SingletonValue!=null&&l_SingletonValue.GetType()==l_Type)
						{
							return l_SingletonValue;
						}
						else
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
			}
			return null;
		}

		public Type GetPresentationType(Type businessType)
		{
			Hashtable l_Classes = null;
			// The dictionary is chosen by the business type's assembly; a subfactory's dictionary
			// replaces this factory's own rather than being searched in addition to it.
			Assembly l_Assembly = businessType.Assembly;
			//check also subfactories
			if(SubFactories.ContainsKey(l_Assembly))
			{
				l_Classes=((FactoryBase)SubFactories[l_Assembly]).ClassDictionary;
			}
			else
			{
				l_Classes=ClassDictionary;
			}
			// For example Business.PSDGroupDau, when its assembly has no subfactory entry,
			// resolves to Presentation.PSDGroupDau from the constructor's mappings; an unmapped
			// type raises CriticalException.
			if(l_Classes.ContainsKey(businessType))
			{
				return (Type)l_Classes[businessType];
			}
			else
			{
				throw new CriticalException("Die Klasse "+businessType.ToString()+" ist in keiner Factory bekannt!");
			}
		}

		/// <summary>
		/// Reverse lookup by linear scan over the chosen dictionary; it throws CriticalException
		/// rather than returning null when the presentation type is not a value there.
		/// </summary>
		public Type GetBusinessType(Type presentationType)
		{
			Hashtable l_Classes = null;
			Assembly l_Assembly = presentationType.Assembly;
			//check also subfactories
			if(SubFactories.ContainsKey(l_Assembly))
			{
				l_Classes=((FactoryBase)SubFactories[l_Assembly]).ClassDictionary;
			}
			else
			{
				l_Classes=ClassDictionary;
			}
			if(l_Classes.ContainsValue(presentationType))
			{
				foreach(Type l_Key in l_Classes.Keys)
				{
					if((Type)l_Classes[l_Key]==presentationType)
					{
						return l_Key;
					}
				}
			}
			throw new CriticalException("Die Klasse "+presentationType.ToString()+" ist in keiner Factory bekannt!");
		}

		/// <summary>
		/// Returns a flat array in display order for each navigation dummy; the indentation of the
		/// entries has no effect on the array. The unqualified types refer to the presentation
		/// classes of this namespace.
		/// </summary>
		public ClassDescriptor[] ClassStructure(Type rootType)
		{
			ClassDescriptor[] l_Tree;
			if(rootType==typeof(DataBaseDummy))
			{
				// The database root yields an empty array, while an unknown root yields null
				// below, so callers must tell these two cases apart.
				l_Tree= new ClassDescriptor[]
							{
							};
			}
			else if (rootType == typeof(PSDConfigurationDummy))
			{
				l_Tree = new ClassDescriptor[]
					{
						new ClassDescriptor(typeof(PSDGroupDevice)),
							new ClassDescriptor(typeof(PSDGroupDauGroup)),
							new ClassDescriptor(typeof(PSDGroupDau)),
							new ClassDescriptor(typeof(PSDGroupChannelGroup1)),
							new ClassDescriptor(typeof(PSDGroupChannelGroup2)),
							new ClassDescriptor(typeof(PSDGroupChannel))
					};
			}
			else if (rootType == typeof(PSDConfigStationDummy))
			{
				l_Tree = new ClassDescriptor[]
					{
						new ClassDescriptor(typeof(PSDConfigStation)),
							new ClassDescriptor(typeof(PSDGroupDevice)),
							new ClassDescriptor(typeof(PSDGroupDauGroup)),
							new ClassDescriptor(typeof(PSDGroupDau)),
							new ClassDescriptor(typeof(PSDGroupChannelGroup1)),
							new ClassDescriptor(typeof(PSDGroupChannelGroup2)),
							new ClassDescriptor(typeof(PSDGroupChannel))
					};
			}
			else if (rootType == typeof(PSDPowerSystemDummy))
			{
				l_Tree = new ClassDescriptor[]
					{
						new ClassDescriptor(typeof(PSDGroupNetwork)),
							new ClassDescriptor(typeof(PSDGroupLine))
					};
			}
			else if (rootType == typeof(PSDTopologyDummy))
			{
				l_Tree = new ClassDescriptor[]
					{
						new ClassDescriptor(typeof(PSDGroupStation)),
							new ClassDescriptor(typeof(PSDTopologyBusBar)),
							new ClassDescriptor(typeof(PSDTopologyFeeder))
					};
			}
			else
			{
				l_Tree = null;
			}

			return l_Tree;
		}

		public static string GetTypeNameOf(Type type)
		{
			// GetProperty with only a name finds public properties, static or instance; the getter
			// is then accepted even if non-public, but only when it is static.
			PropertyInfo l_TypeName = type.GetProperty("TypeName_static");
			if(l_TypeName!=null)
			{
				MethodInfo l_Method = l_TypeName.GetGetMethod(true);
				if(l_Method!=null&&l_Method.IsStatic)
				{
					return (string)l_Method.Invoke(null,null);
				}
			}
			// A missing or non-static TypeName_static yields this descriptive text instead of an
			// exception.
			return "No TypeName Property for "+type.FullName;
		}

		public static Icon GetIconOf(Type type, int width, int height)
		{
			// Requires a public method Icon_static taking exactly (int, int); a missing or
			// non-static method gives null, and a return value that is not an Icon makes the cast
			// throw.
			MethodInfo l_Method = type.GetMethod("Icon_static",new Type[]{typeof(int),typeof(int)});
			if(l_Method!=null && l_Method.IsStatic)
			{
				return (Icon)l_Method.Invoke(null,new object[]{width,height});
			}
			else
			{
				return null;
			}
		}

		public static string GetHelpOf(Type type)
		{
			Assembly l_Assembly = type.Assembly;
			// FindResourceManagerInAssembly itself throws CriticalException when no manager can be
			// found.
			Common.ResourceManager l_ResourceManager = FindResourceManagerInAssembly(l_Assembly);
			//		Do not use Property here because Factory has not been initialized yet.
			if(l_ResourceManager==null)
			{
				throw new CriticalException("ResourceManager not found");
			}

			//get helpkey
			string l_helpKey="##Resources/"+type.Name+"/TypeName";

			//return help
			return l_ResourceManager.GetHelpKey(l_helpKey);
		}

		/// <summary>
		/// Collects presentation types that strictly derive from p_Type, from this factory's
		/// ClassDictionary and then every subfactory's; p_Type itself is excluded, the result is
		/// empty when nothing matches, and a type mapped in several dictionaries is added once per
		/// dictionary.
		/// </summary>
		public System.Type[] GetDerivedClasses(System.Type p_Type)
		{
			ArrayList l_Types = new ArrayList();
			//test local ClassDictionary
			foreach (System.Type l_Type in ClassDictionary.Values)
			{
				if(l_Type.IsSubclassOf(p_Type))
				{
					l_Types.Add(l_Type);
				}
			}

			// test in all SubFactories
			foreach(FactoryBase l_SubFactory in SubFactories.Values)
			{
				foreach(System.Type l_Type in l_SubFactory.ClassDictionary.Values)
				{
					if(l_Type.IsSubclassOf(p_Type))
					{
						l_Types.Add(l_Type);
					}
				}
			}

			//Return Value
			return (Type[])l_Types.ToArray(typeof(System.Type));
		}
		#endregion
		#region Overrides
		#region Save
		/// <summary>
		/// Saves this factory's session data first, then that of each registered subfactory.
		/// </summary>
		public override void SaveSessionData()
		{
			base.SaveSessionData();
			foreach(FactoryBase l_Factory in SubFactories.Values)
			{
				l_Factory.SaveSessionData();
			}
		}
		/// <summary>
		/// The main factory always uses the common session manager singleton rather than searching
		/// an assembly.
		/// </summary>
		protected override Common.SessionManager GetAssemblySessionManager()
		{
			return Common.SessionManager.Singleton;
		}
		#endregion
		#region ShutDown
		/// <summary>
		/// Shuts down this factory before its subfactories, in the same order as SaveSessionData.
		/// </summary>
		public override void ShutDown()
		{
			base.ShutDown();
			foreach(FactoryBase l_Factory in SubFactories.Values)
			{
				l_Factory.ShutDown();
			}
		}
		#endregion
		#endregion
		#region Selftest
		/// <summary>
		/// Runs three report sections: the class structure of the database root, the type names and
		/// icons of the structure's types, and reverse business-type lookups of the mapped types.
		/// The first section returns false at once on an exception or a null or empty array; the
		/// later sections only clear the result flag, so all their rows are reported.
		/// </summary>
		public static bool ModulTest()
		{
			bool l_Result = true;

			#region Content
			Common.PrintManager l_Report = Common.PrintManager.Singleton;
			l_Report.AddHeading(1,"Presentation.MainFactory.ModulTest()");
			MainFactory l_Factory = MainFactory.Singleton;
			System.Collections.ArrayList l_TypesFromStructure = new System.Collections.ArrayList();
			
			l_Report.AddHeading(2,"Try Property ClassStructure");
			try
			{
				ClassDescriptor[] l_Classes = l_Factory.ClassStructure(typeof(DataBaseDummy));
				if(l_Classes ==null)
				{
					l_Report.AddError("Keine Array erhalten für Presentation.DataBaseDummy!");
					return false;
				}
				else if (l_Classes.Length<1)
				{
					l_Report.AddError("Leeres Array erhalten für Presentation.DataBaseDummy!");
					return false;
				}
				else
				{
					System.Data.DataTable l_ListTable = new System.Data.DataTable("Presentation.DataBaseDummy");
					l_ListTable.Columns.Add("No.",typeof(string));
					l_ListTable.Columns.Add("Type",typeof(string));
					l_ListTable.Columns.Add("Help",typeof(string));
					l_ListTable.Columns.Add("SubTypes",typeof(string));
					for (int i=0;i<l_Classes.Length;i++)
					{
						// Both the listed types and their derived classes are collected here; this
						// list drives the cross-check and the icon table below.
						l_TypesFromStructure.Add(l_Classes[i].Type);
						l_TypesFromStructure.AddRange(l_Classes[i].DerivedClasses);
						System.Text.StringBuilder l_Derived = new System.Text.StringBuilder();
						if(l_Classes[i].DerivedClasses!=null)
						{
							foreach(System.Type l_Type in l_Classes[i].DerivedClasses)
							{
								l_Derived.Append(l_Type.FullName+" ");
							}
						}
						else
						{
							l_Report.AddError("Kein Array für Presentation.DataBaseDummy DerivedClasses an Index [" + i.ToString() + "] erhalten !"); 
							l_Result = false;
						}
						l_ListTable.Rows.Add(
							new object[]
							{
								i.ToString(),l_Classes[i].Type.FullName,MainFactory.GetHelpOf(l_Classes[i].Type),l_Derived.ToString()
							});
					}
					l_Report.AddTable(l_ListTable);
				}
			}
			catch(Exception e)
			{
				l_Report.AddError("Unexpected Exception: "+e.ToString());
				return false;
			}
			
			System.Collections.ArrayList l_TypesFromFactory = new System.Collections.ArrayList();
			// Every mapped presentation class must occur in the collected structure types; the
			// four root and base classes listed below are only reported as text, while any other
			// missing class counts as an error.
			foreach(Type l_PresentationClass in l_Factory.ClassDictionary.Values)
			{
				if(!l_TypesFromStructure.Contains(l_PresentationClass))
				{
					if(l_PresentationClass==typeof(DataBaseDummy)||
						l_PresentationClass==typeof(ProjectObject)||
						l_PresentationClass==typeof(ObjectBase)||
						l_PresentationClass==typeof(PSDGroupBase)
						)
					{
						l_Report.AddText(l_PresentationClass.FullName+" is in "+l_Factory.GetType().FullName+" but not in ClassStructure");
					}
					else
					{
						l_Report.AddError(l_PresentationClass.FullName+" is in "+l_Factory.GetType().FullName+" but not in ClassStructure");
						l_Result = false;
					}
				}
				l_TypesFromFactory.Add(l_PresentationClass);
			}
			foreach(FactoryBase l_SubFactory in l_Factory.SubFactories.Values)
			{
				foreach(System.Type l_PresentationClass in l_SubFactory.ClassDictionary.Values)
				{
					if(!l_TypesFromStructure.Contains(l_PresentationClass))
					{
						l_Report.AddError(l_PresentationClass.FullName+" is in "+l_SubFactory.GetType().FullName+" but not in ClassStructure");
						l_Result = false;
					}
					l_TypesFromFactory.Add(l_PresentationClass);
				}
			}
			// The reverse check: each structure type must be mapped by this factory or one of its
			// subfactories.
			foreach(Type l_PresentationClass in l_TypesFromStructure)
			{
				if(!l_TypesFromFactory.Contains(l_PresentationClass))
				{
					l_Report.AddError(l_PresentationClass.FullName+" is in ClassStructure but not in Factory");
					l_Result = false;
				}
			}

			l_Report.AddHeading(2,"Try Properties TypeNameOf and IconOf");
			try
			{
				System.Data.DataTable l_ListTable = new System.Data.DataTable();
				l_ListTable.Columns.Add("Type",typeof(string));
				l_ListTable.Columns.Add("TypeName",typeof(string));
				l_ListTable.Columns.Add("Icon(16,16)",typeof(string));
				l_ListTable.Columns.Add("Icon(32,32)",typeof(string));
				foreach(System.Type l_Type in l_TypesFromStructure)
				{
					string l_Icon16 = "OK";
					// Each type is probed at both 16x16 and 32x32 sizes; a null icon is reported
					// as "not found" without failing the test.
					if(MainFactory.GetIconOf(l_Type,16,16)==null)
					{
						l_Icon16 = "not found";
					}
					string l_Icon32 = "OK";
					if(MainFactory.GetIconOf(l_Type,32,32)==null)
					{
						l_Icon32 = "not found";
					}
					l_ListTable.Rows.Add(
						new object[]
						{
							l_Type.FullName,MainFactory.GetTypeNameOf(l_Type),l_Icon16,l_Icon32
						});
				}
				l_Report.AddTable(l_ListTable);
			}
			catch(Exception e)
			{
				l_Report.AddError("Unexpected Exception: "+e.ToString());
				l_Result = false;
			}

			l_Report.AddHeading(2,"Try Properties GetPresentationType");
			try
			{
				System.Data.DataTable l_ListTable = new System.Data.DataTable();
				l_ListTable.Columns.Add("PresentaitonType",typeof(string));
				l_ListTable.Columns.Add("BusinessType",typeof(string));
				foreach(System.Type l_Type in l_TypesFromFactory)
				{
					// GetBusinessType throws for an unmapped type, so such a failure ends this
					// section through the catch block below and clears the result flag.
					System.Type l_BusinessType = l_Factory.GetBusinessType(l_Type);
					if(l_BusinessType==null)
					{
						l_Report.AddError(l_Type.FullName+" has no corresponding business type in Factory ");
						l_Result = false;
						l_ListTable.Rows.Add(
							new object[]
							{
								l_Type.FullName," - "
							});
					}
					else
					{
						l_ListTable.Rows.Add(
							new object[]
							{
								l_Type.FullName,l_BusinessType.FullName
							});
					}
				}
				l_Report.AddTable(l_ListTable);
			}
			catch(Exception e)
			{
				l_Report.AddError("Unexpected Exception: "+e.ToString());
				l_Result = false;
			}

			#endregion

            return l_Result;
		}
		#endregion

    }
}
