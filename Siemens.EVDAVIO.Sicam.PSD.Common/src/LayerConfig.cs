using System;
using System.Collections;
using System.Reflection;
using System.Configuration;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	#region LayerAttr
	/// <summary>
	/// Provides attributes for a layer representation.
	/// </summary>
	public class LayerAttr
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="assembly">Name of the assembly of a layer.</param>
		/// <param name="type">Name of the type of a layer.</param>
		/// <param name="constructor">Constructor of a layer.</param>
		public LayerAttr(string assembly, string type, string constructor)
		{
			Assembly = assembly;
			Type = type;
			Constructor = constructor;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Name of the assembly of a layer.
		/// </summary>
		public string Assembly;
		/// <summary>
		/// Name of the type of a layer.
		/// </summary>
		public string Type;
		/// <summary>
		/// Constructor of a layer.
		/// </summary>
		public string Constructor;
		#endregion
	}
	#endregion

	#region LayerConfigSettingsSectionHandler
	/// <summary>
	/// Container for layer attributes out of XML file section.
	/// </summary>
	public class LayerConfigSettingsSectionHandler : IConfigurationSectionHandler
	{
		#region Constructors
		/// <summary>
		/// Static constructor.
		/// </summary>
		static LayerConfigSettingsSectionHandler ()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Overrided method of IConfigurationSectionHandler.
		/// </summary>
		/// <param name="parent">Parent section.</param>
		/// <param name="configContext">Configuration context.</param>
		/// <param name="section">Section containing layer attributes.</param>
		/// <returns>Container for layer attributes from XML file section.</returns>
		public object Create(object parent, object configContext, System.Xml.XmlNode section)
		{
			// create container
			Hashtable result = new Hashtable(5);

			// Create LayerAttr objects which then are passed to container

			// iterate over all layers
			foreach (System.Xml.XmlNode child in section.ChildNodes)
			{
				// Nodes other than "layer" are skipped, so comments and other elements in the
				// section are ignored.
				switch (child.Name)
				{
					case "layer": 
						// A missing attribute makes the indexer return null and this line throw,
						// so every layer element needs assembly, type and constructor.
						LayerAttr attr = new LayerAttr(((System.Xml.XmlNode) child.Attributes["assembly"]).Value, 
							((System.Xml.XmlNode) child.Attributes["type"]).Value,
							((System.Xml.XmlNode) child.Attributes["constructor"]).Value);
						// The "pos" value is the key; a repeated position makes Add throw, so
						// positions must be unique.
						result.Add(((System.Xml.XmlNode) child.Attributes["pos"]).Value, attr);
						break;
					default: break;
				}
			}
			// return container
			return result;
		}
		#endregion
	}
	#endregion

	#region LayerConfigSettings
	/// <summary>
	/// Provides general methods to read settings from application configuration file.
	/// </summary>
	public class LayerConfigSettings
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="sectionName">Name of the section of the XML file to be read.</param>
		public LayerConfigSettings(string sectionName)
		{
			// set name of configuration file section
			m_SectionName = sectionName;

			// check plausibility of settings
			CheckPlausibility();
		}
		#endregion

		#region Methods
		#region GetCount()
		/// <summary>
		/// Get number of layer specifications in configuration file.
		/// </summary>
		public int GetCount
		{
			// The section is read again on each access, and the count equals the number of layer
			// elements.
			get
			{
				return GetConfig().Count;
			}
		}
		#endregion

		#region GetAssemblyName()
		/// <summary>
		/// At given position, return appropriate assembly name.
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <returns>Appropriate assembly name or empty string.</returns>
		public string GetAssemblyName(string pos)
		{
			// get hashtable
			Hashtable result = this.GetConfig();
			// Positions are string keys, so "1" matches but "01" does not.
			if (result[pos] != null) // if there is an entry with passed position
			{
				LayerAttr attr = (LayerAttr) result[pos];
				// return assembly name
				return attr.Assembly; 
			}
			else // ... else return default value
			{
				// An unknown position gives an empty string instead of null.
				return String.Empty; ;
			}
		}
		#endregion

		#region GetTypeName()
		/// <summary>
		/// At given position, return appropriate type name.
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <returns>Appropriate type name or empty string.</returns>
		public string GetTypeName(string pos)
		{
			// get hashtable
			Hashtable result = this.GetConfig();
			if (result[pos] != null) // if there is an entry with passed position
			{
				LayerAttr attr = (LayerAttr) result[pos];
				// return type name
				return attr.Type; 
			}
			else // ... else return default value
			{
				return String.Empty; ;
			}
		}
		#endregion

		#region GetConstructorName()
		/// <summary>
		/// At given position, return appropriate constructor name.
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <returns>Appropriate constructor name or empty string.</returns>
		public string GetConstructorName(string pos)
		{
			// get hashtable
			Hashtable result = this.GetConfig();
			if (result[pos] != null) // if there is an entry with passed position
			{
				LayerAttr attr = (LayerAttr) result[pos];
				// return constructor name
				return attr.Constructor; 
			}
			else // ... else return default value
			{
				return String.Empty; ;
			}
		}
		#endregion

		#region GetConfig()
		/// <summary>
		/// Read configuration file and return section.
		/// </summary>
		/// <returns>Section of configuration file</returns>
		private Hashtable GetConfig()
		{
			// The cast assumes the section is handled by LayerConfigSettingsSectionHandler; a
			// missing section returns null.
			return (Hashtable) ConfigurationSettings.GetConfig(m_SectionName);
		}
		#endregion

		#region CheckPlausibility()
		/// <summary>
		/// Check plausibility of settings within configuration file.
		/// </summary>
		/// <remarks>Throw exception if settings are not plausible.</remarks>
		private void CheckPlausibility()
		{
			// flag meaning, that something is wrong
			bool error = false;

			// get configuration section
			Hashtable hashTable = this.GetConfig();

			// if we couldn't read config we got to stop everything
			if (hashTable == null)
			{
				throw new ApplicationException("File 'PASConfig.exe.config' doesn´t exist!");
			}

			// count all entries in section
			int count = hashTable.Count;
			// With N entries every key "1" to "N" must exist, so positions form a gapless sequence
			// from 1. Example: keys 1, 2, 4 fail because "3" is missing.
			for (int i = 1; i <= count; i++)
			{
				// Only string keys written exactly as i.ToString() pass, so "01" or " 1" fail.
				if (!hashTable.ContainsKey(i.ToString()))
				{
					// not all positions (keys) are set correct.
					error = true;
					break;
				}
			}
			
			if (error)
			{
				// operation could not be executed because of wrong settings of an other application!
				throw new ApplicationException(String.Format("Plausibility error while processing section '{0}' of file 'PASConfig.exe.config': attribute(s) 'pos' not correct!" ,m_SectionName));
			}
		}
		#endregion
		#endregion

		#region Fields
		/// <summary>
		/// Name of section within configuration file to be read.
		/// </summary>
		private string m_SectionName;
		#endregion
	}
	#endregion

	#region LayerConfig
	/// <summary>
	/// Provides method to create layer in accordance to configuration file.
	/// </summary>
	public class LayerConfig
	{
		#region Methods
		/// <summary>
		/// Creates layer following configured layer settings.
		/// </summary>
		/// <param name="upperLayerType">Type of the uppermost configured layer.</param>
		/// <returns>A configured layer which references - directly or indirectly - all other layers.</returns>
		public static ILayerManager GetLayer(Type upperLayerType)
		{
			// Any failure while reading the configuration is wrapped so callers see a single
			// configuration error.
			ILayerManager result = null; // result
			LayerAttr[] attributes = null; // layer attributes

			// get layer attributes
			try
			{
				attributes = GetFileLayerConfig();
			}
			catch (Exception e)
			{
				throw new ApplicationException("Configuration file 'PASConfig.exe.config' is not valid!", e);
			}

			// if there are any layer attributes
			if (attributes != null && attributes.Length > 0)
			{
				// The layers are built from position 1 upward, and each one is linked to the one
				// built before it.
				Assembly assembly; // assembly
				Type type; // type
				PropertyInfo propertyInfo; // property info
				ConstructorInfo constructorInfo; // constructor info
				ILayerManager lowerLayer = null; // lower layer
				ILayerManager currentLayer = null; // current layer
				try
				{
					// create all configured layers
					for(int i=0;i<attributes.Length;i++)
					{
						// layer attribute
						LayerAttr attribute = attributes[i];
		
						// load assembly
						assembly  = Assembly.Load(attribute.Assembly);
				
						// get type
						type = assembly.GetType(attribute.Type);

						// The constructor attribute names a static property that returns the
						// layer; when no such property exists, a public parameterless constructor
						// is used instead.
						propertyInfo = type.GetProperty(attribute.Constructor);
						if (propertyInfo == null)
						{
							constructorInfo = type.GetConstructor(Type.EmptyTypes);
							currentLayer = (ILayerManager) constructorInfo.Invoke(null); 
						}
						else
						{
							// layerinstance 
							currentLayer = (ILayerManager) propertyInfo.GetValue(null, null);
						}
						// not for first layer
						if (i != 0)
						{
							// Set reference to upper layer for lower layer
							currentLayer.LowerLayer = lowerLayer;

							// Set reference to lower layer for upper layer
							lowerLayer.UpperLayer = currentLayer;
						}
						// After the loop, currentLayer is the highest configured layer and gets
						// linked beneath the given upper type.
						lowerLayer = currentLayer;
					}
					
					// for uppermost layer
					// get property info from uppermost layer type
					propertyInfo = upperLayerType.GetProperty("Singleton");

					// create instance of uppermost layer type
					result = (ILayerManager) propertyInfo.GetValue(null, null);

					// Set reference to lower layer for upper layer
					result.LowerLayer = currentLayer;

					// Set reference to upper layer for lower layer
					currentLayer.UpperLayer = result;
				}
				catch(System.IO.FileNotFoundException e)
				{
					// Only a missing assembly file is wrapped; a missing type or constructor
					// escapes as a raw exception.
					throw new ApplicationException("Error while creating layer(s) which are specified within file 'PASConfig.exe.config'!", e);
				}
			}
			else
			{
				// There are no attributes!
				throw new ApplicationException("Plausibility error while processing file 'PASConfig.exe.config', no layer specified!");
			}
			// The returned layer comes from the "Singleton" property of upperLayerType and heads
			// the chain.
			return result;
		}

		/// <summary>
		/// Get layer configuration container.
		/// </summary>
		/// <returns>Layer configuration container.</returns>
		private static LayerAttr[] GetFileLayerConfig()
		{
			// object to access to file
			LayerConfigSettings layerConfigSettings = new LayerConfigSettings("layerConfig");

			// number of layers to be used
			int layerNo = layerConfigSettings.GetCount;

			// array which contains all required layer attributes
			LayerAttr[] layerAttrs = new LayerAttr[layerNo];

			// get all layer attributes; starting with lowest layer
			for (int i = 1; i <= layerNo; i++)
			{
				// get layer of a specific layer number
				string currentLayer = i.ToString();

				// get settings entry
				string assembly = layerConfigSettings.GetAssemblyName(currentLayer);
				// Plausibility was already checked, so every position from 1 to the count resolves
				// to an entry here.
				string type = layerConfigSettings.GetTypeName(currentLayer);
				string constructor = layerConfigSettings.GetConstructorName(currentLayer);

				LayerAttr attr = new LayerAttr(assembly, type, constructor);

				// store layer attributes
				layerAttrs[i - 1] = attr; 
			}

			// return layer attributes
			return layerAttrs;
		}	
		#endregion
	}
	#endregion
}
