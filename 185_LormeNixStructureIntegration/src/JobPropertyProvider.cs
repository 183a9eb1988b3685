using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Daldaren.Shared.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.TrussDesignEngine.Properties;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using static Daldaren.SuiteHelpers.ModelPersistence;
using static Daldaren.Serialization.SerializeHelper;
using LormeNix.DisplayProperties;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using Daldaren.ServiceInterfaces.JobStorage;
using LormeNix.Integration.FramingModel;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Integration.Utilities;
using Daldaren.ServiceManager.SchemesTemplates;

namespace LormeNix.Structure.Integration
{
	//Class will hold functions to extract the job properties as in the job structure level
	partial class JobPropertyProvider
	{
		public static IModelSyncFilters GetSynchronizationFilters(string fileName)
		{
			if (File.Exists(fileName))
			{
				IModelPersistenceAPI modelPersistenceAPI = new ModelPersistenceAPI();
				IModelReaderWriter modelIO = modelPersistenceAPI.CreateModelReaderWriter();
				// The double cast goes through object because the reader returns a settings
				// container, not a Template; a different runtime type throws InvalidCastException.
				var settings = (Template)(object)modelIO.ReadDefaults(fileName);
				return settings.ModelSyncFilters;
			}

			// A missing file gives null, not empty filters, so callers must check for null.
			return null;
		}

		//Will store the properties names and their values all types of job settings like truss , building code settings etc
		public static IEnumerable<IJobPropertyGroup> GetJobPropertyData(Guid modelID)
		{
			//Get the file path of the model given its ID
			var filePathInfo = ModelRetrievalAPI.GetModelPathByModelId(modelID);
			string fileName = filePathInfo.FilePath;

			
			// If the file is missing the sequence is simply empty. Being an iterator, nothing is
			// read until the caller enumerates.
			if (File.Exists(fileName))
			{
				//get the configusration settings list
				IModelPersistenceAPI modelPersistenceAPI = new ModelPersistenceAPI();
				IModelReaderWriter modelIO = modelPersistenceAPI.CreateModelReaderWriter();
				ISettingsContainer<ICommonJobSettings> settings = modelIO.ReadDefaults(fileName);

				yield return GetProperties((DisplayPropertiesBase)settings.GetSettings<DisplayBuildingCodeJobSettings>());
				DisplayPropertiesBase trussSettings = settings.GetSettings<DisplayTrussProperties>();
				// Set to false before extraction so the truss settings are listed in their
				// job-settings form.
				trussSettings.ViewedAsProperties = false;
				yield return GetProperties(trussSettings);
			}
		}

		public static bool CollaborationRulesAreSet(string modelFilePath)
		{
			bool isProtected = false;
			if (File.Exists(modelFilePath))
			{
				IModelPersistenceAPI modelPersistenceAPI = new ModelPersistenceAPI();
				IModelReaderWriter modelIO = modelPersistenceAPI.CreateModelReaderWriter();
				// If the reader is not an IStructureModelReaderWriter this cast gives null and the
				// next line throws.
				var persistenceReader = modelIO as IStructureModelReaderWriter;
				isProtected = persistenceReader.IsFileProtected(modelFilePath);
			}

			return isProtected;
		}
		//extract the properties from the sub settigs of the group class
		private static IJobPropertyGroup GetProperties(DisplayPropertiesBase displaySettings)
		{
			// Libraries are always resolved against the root organization, whatever the model's
			// own organization is.
			ILibrarySettingsAccessor librarySettingsAccessor = LibraryManager.CreateLibrarySettingsAccessor(Daldaren.SuiteHelpers.Facilities.RootOrganization.Id);

			// set library settings accessor
			DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(displaySettings, librarySettingsAccessor);

			//extract setting from the job setting class based on the name of the setting
			return ExtractSettings(displaySettings);
		}

		public static void TurnOffTrussLibraries(string modelFilePath)
		{
			if (File.Exists(modelFilePath))
			{
				IModelPersistenceAPI modelPersistenceAPI = new ModelPersistenceAPI();
				IModelReaderWriter modelIO = modelPersistenceAPI.CreateModelReaderWriter();
				ISettingsContainer<ICommonJobSettings> defaults = modelIO.ReadDefaults(modelFilePath);

				//Turn off truss libraries in job's settings
				DisplayTrussLibrariesJobSettings trussLibrariesSettings = defaults.GetSettings<DisplayTrussLibrariesJobSettings>();
				trussLibrariesSettings.TurnOffTrussLibraries();
				// Changing the settings object alone is not enough; it must be put back into the
				// container before the write below.
				defaults.SetSettings(trussLibrariesSettings);

				//Update job file after changing the settings
				ModelExtractor modelExtractor = new ModelExtractor();
				IJob job;
				// The job is rebuilt from the same file only so the save has a job to write the
				// changed defaults with.
				modelExtractor.CreateFramingModel(modelFilePath, false, out job, null, null);

				const ModelDataTypes saveMode = ModelDataTypes.Defaults;
				DefaultsSaveContent jobContent1 = new DefaultsSaveContent(job, defaults, PersistType.AllStructureJobSettings, false);
				// Only the defaults part of the file is rewritten, as a normal save.
				PersistenceAPI.Write(jobContent1, modelFilePath, saveMode, LormeNix.Common.BusinessEntities.WriteContextMode.Full);
			}
		}
		//Extract the browsable properties of a settings class
		private static IJobPropertyGroup ExtractSettings(DisplayPropertiesBase displayProps)
		{
			//get list of properties
			PropertyDescriptorCollection props = displayProps.GetProperties();
			JobPropertyGroup jobPropertyGroup = new JobPropertyGroup(displayProps.DisplayPropertyName);
			foreach (PropertyDescriptor prop in props)
			{
				//browsable properties are the only ones we are interested in for project properties
				if (prop.IsBrowsable)
				{
					//set the job property which will contain names and values of all the
					//properties of a particular setting class 
					JobProperty jobProperty = new JobProperty(prop);

					jobProperty.Value = GetValue(prop, displayProps);
					jobPropertyGroup.Properties.Add(jobProperty);

					//if the type of the property is an expandable object (holds multiple shild properties)
					if (prop.Converter is ExpandableObjectConverter)
					{
						// Nested children are added right after their parent, so the group keeps
						// parent-then-children order.
						List<JobProperty> properties = GetNestedProperties(prop, displayProps);
						foreach (var nestedProp in properties)
						{
							jobPropertyGroup.Properties.Add(nestedProp);
						}
					}
				}
			}

			return jobPropertyGroup;
		}

		//if the PropertyDescriptor has nested properties, get those properties too
		private static List<JobProperty> GetNestedProperties(
			PropertyDescriptor expandablePropertyDescriptor,
			object properties)
		{
			List<JobProperty> nestedProperties = new List<JobProperty>();
			object value = expandablePropertyDescriptor.GetValue(properties);
			//go through all members of the expandable converter type
			foreach (PropertyDescriptor prop in expandablePropertyDescriptor.Converter.GetProperties(value))
			{
				//create a new setting item for this
				JobProperty nestedProp = new JobProperty(prop);

				// Prefixing the parent name keeps nested names unique across parents; for example,
				// parent Span with child Max gives SpanMax.
				nestedProp.Name = expandablePropertyDescriptor.Name + nestedProp.Name;
				nestedProp.DisplayName = expandablePropertyDescriptor.DisplayName + ": " + nestedProp.DisplayName;

				nestedProp.Value = GetValue(prop, value);
				nestedProperties.Add(nestedProp);
			}

			return nestedProperties;
		}

		//Function to extract properties key value pair 
		public static IEnumerable<IJobPropertyGroup> GetJobProperties()
		{
			//Get the Building Code Trades Properties  
			var bcSchemes = SchemeTemplateManager.GetStructureSchemes(typeof(DisplayBuildingCodeJobSettings), Daldaren.SuiteHelpers.Facilities.RootOrganization);
			yield return GetProperties(bcSchemes, "Building Code Settings");

			//Get the Truss settings
			var trussSchemes = SchemeTemplateManager.GetStructureSchemes(typeof(DisplayTrussProperties), Daldaren.SuiteHelpers.Facilities.RootOrganization);
			yield return GetProperties(trussSchemes, "General Truss Properties");
		}

		/// <summary>
		/// Settings from all schemes are merged into one group; the first scheme that has a
		/// property name decides its entry and later duplicates are ignored.
		/// </summary>
		private static IJobPropertyGroup GetProperties(IEnumerable<Scheme> schemes, string jobPropertyGroupName)
		{
			Dictionary<string, JobProperty> dict = new Dictionary<string, JobProperty>();
			JobPropertyGroup group = new JobPropertyGroup(jobPropertyGroupName);

			foreach (Scheme scheme in schemes)
			{
				var bcSetting = scheme.Properties as BuildingCodeJobSettings;
				if (bcSetting != null)
				{
					var displayBCSetting = new DisplayBuildingCodeJobSettings(bcSetting);
					GetPropertyMap(ref dict, ref group, displayBCSetting);
				}
				else
				{
					var trussJobSettings = scheme.Properties as TrussInputProperties;
					if (trussJobSettings != null)
					{
						DisplayPropertiesBase displayTrussSettings = new DisplayTrussProperties(trussJobSettings);
						displayTrussSettings.ViewedAsProperties = false;
						GetPropertyMap(ref dict, ref group, displayTrussSettings);
					}
				}
			}

			foreach (var item in dict.Values)
			{
				group.Properties.Add(item);
			}

			return group;
		}

		//Function to extract just the properties names from the model/scheme 

		private static void GetPropertyMap(
			ref Dictionary<string, JobProperty> propertyMap,
			ref JobPropertyGroup group,
			DisplayPropertiesBase displayProps)
		{
			// Overwritten for every scheme, so the group ends up named after the last scheme
			// processed, replacing the name passed in.
			group.GroupName = displayProps.DisplayPropertyName;

			foreach (PropertyDescriptor prop in GetViewableProperties(displayProps))
			{
				if (!propertyMap.ContainsKey(prop.Name))
				{
					JobProperty jobProperty = new JobProperty(prop);
					propertyMap.Add(jobProperty.Name, jobProperty);
				}

				//if the type of the property is an expandable object (holds multiple shild properties)
				if (prop.Converter is ExpandableObjectConverter)
				{
					//Fetching the nested property 
					//Nested property refers to the child properties of any parent property
					List<JobProperty> properties = GetNestedProperties(prop, displayProps);

					foreach (var nestedProp in properties)
					{
						if (!propertyMap.ContainsKey(nestedProp.Name))
						{
							propertyMap.Add(nestedProp.Name, nestedProp);
						}
					}
				}

			}
		}
		private static PropertyDescriptorCollection GetViewableProperties(IDisplayProperties displayProps)
		{
			var allProps = (displayProps as DisplayPropertiesBase)?.GetProperties();
			List<PropertyDescriptor> listOfViewableProperties = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor pd in allProps)
			{
				// A property counts as viewable if it is browsable or carries a dynamic browsable
				// attribute; a config attribute, if present, overrides both.
				bool isViewable = pd.IsBrowsable || pd.Attributes.OfType<DynamicBrowsableAttribute>().Any();
				if (isViewable)
				{
					DynamicBrowsableConfigAttribute dynamicConfig = pd.Attributes.OfType<DynamicBrowsableConfigAttribute>().FirstOrDefault();
					if (dynamicConfig != null)
					{
						isViewable = dynamicConfig.IsBrowsable;
					}

					if (isViewable)
					{
						listOfViewableProperties.Add(pd);
					}
				}
			}

			return new PropertyDescriptorCollection(listOfViewableProperties.ToArray());
		}
	}
}
