using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.Loading
{
	/// <summary>
	/// This is used during library loading to build the Loading Categories library from the multiple sub library containers.
	/// </summary>
	internal class LoadingCategoriesLibraryBuilder : ILibrarySettingsPropertyBuilder
	{
		private LoadingCategoriesLibrary library;
		private LoadingCategoriesLibrary roofLiveLoadingCategory;
		private LoadingCategoriesLibrary snowLoadingCategory;
		private LoadingCategoriesLibrary windLoadingCategory;
		private Dictionary<string, LoadingCategoryPropsCollection> loadingCategoryProps = new Dictionary<string, LoadingCategoryPropsCollection>();
		private Dictionary<string, GroundSnowLoadLocationPropsCollection> groundSnowLoadCategoryProps = new Dictionary<string, GroundSnowLoadLocationPropsCollection>();
		private Dictionary<string, WindLoadPropsCollection> windLoadCategoryProps = new Dictionary<string, WindLoadPropsCollection>();

		/// <summary>
		/// Construct a LoadingCategoriesLibraryBuilder
		/// </summary>
		internal LoadingCategoriesLibraryBuilder()
		{
			library = new LoadingCategoriesLibrary();
			// Each sub library is looked up by its localised name, and a new one is made when none
			// is found. This means the three fields are never null once construction finishes.
			roofLiveLoadingCategory = library.FindLoadingCategoriesLibrary(Strings.Text((BuildingCodeStrings.RoofLive)));
			if (roofLiveLoadingCategory == null)
			{
				roofLiveLoadingCategory = new LoadingCategoriesLibrary(Strings.Text((BuildingCodeStrings.RoofLive)));
			}
			snowLoadingCategory = library.FindLoadingCategoriesLibrary(Strings.Text((BuildingCodeStrings.GroundSnowLoad)));
			if (snowLoadingCategory == null)
			{
				snowLoadingCategory = new LoadingCategoriesLibrary(Strings.Text((BuildingCodeStrings.GroundSnowLoad)));
			}
			windLoadingCategory = library.FindLoadingCategoriesLibrary(Strings.Text(BuildingCodeStrings.Wind));
			if (windLoadingCategory == null)
			{
				windLoadingCategory = new LoadingCategoriesLibrary(Strings.Text(BuildingCodeStrings.Wind));
			}
			// This runs after the sub libraries are set, so collections already in the library are
			// registered before AddSetting can create duplicates. Dictionary.Add throws if two
			// collections share a name.
			AddPropertiesBaseToDictionary(library);
		}

		/// <summary>
		/// Moves the setting to the correct sub library in the LoadingCategoriesLibrary.
		/// </summary>
		/// <param name="setting">The setting to update.</param>
		/// <param name="containerDescriptor">Contains information about the type of settings in the container.</param>
		public void AddSetting(ISaveLibrarySettings setting, LibraryContainerDescriptor containerDescriptor)
		{
			if (setting is GroundSnowLoadLocationPropsCollection)
			{
				GroundSnowLoadLocationPropsCollection groundSnowLoadLocationPropsCollection = null;
				// Snow collections are looked up by the setting's own name, but a new one is
				// created and stored under the container's display name.
				if (!groundSnowLoadCategoryProps.TryGetValue(setting.SettingName, out groundSnowLoadLocationPropsCollection))
				{
					groundSnowLoadLocationPropsCollection = new GroundSnowLoadLocationPropsCollection(containerDescriptor.Displayname);
					groundSnowLoadCategoryProps.Add(groundSnowLoadLocationPropsCollection.Name, groundSnowLoadLocationPropsCollection);
					snowLoadingCategory.Add(groundSnowLoadLocationPropsCollection);
				}
				// Only non-default entries are copied in, so built-in defaults are never
				// duplicated when several containers are merged.
				GroundSnowLoadLocationPropsCollection tempProps = new GroundSnowLoadLocationPropsCollection();
				foreach (GroundSnowLoadLocationProperties item in (GroundSnowLoadLocationPropsCollection)setting)
				{
					if (item.IsDefault == false)
					{
						tempProps.Add(item);
					}
				}
				groundSnowLoadLocationPropsCollection.AddRange(tempProps);
			}
			else if (setting is LoadingCategoryProperties)
			{
				LoadingCategoryPropsCollection loadingCategoryPropsCollection = null;
				// Loading categories arrive one at a time and are grouped by container display
				// name. The first entry seen for a container creates its collection under the roof
				// live sub library.
				if (!loadingCategoryProps.TryGetValue(containerDescriptor.Displayname, out loadingCategoryPropsCollection))
				{
					loadingCategoryPropsCollection = new LoadingCategoryPropsCollection(containerDescriptor.Displayname);
					loadingCategoryProps.Add(loadingCategoryPropsCollection.Name, loadingCategoryPropsCollection);
					roofLiveLoadingCategory.Add(loadingCategoryPropsCollection);
				}
				// Default entries are ignored. The collection only gains user entries from saved
				// settings.
				if (((LoadingCategoryProperties)setting).IsDefault == false)
				{
					loadingCategoryPropsCollection.Add((LoadingCategoryProperties)(setting as PropertiesBase));
				}
			}
			else if (setting is WindLoadPropsCollection)
			{
				WindLoadPropsCollection collection = null;
				// Wind collections are looked up by the setting's name. A new one is registered
				// under the container's display name and added to the wind sub library.
				if (!windLoadCategoryProps.TryGetValue(setting.SettingName, out collection))
				{
					collection = new WindLoadPropsCollection(containerDescriptor.Displayname);
					windLoadCategoryProps.Add(collection.Name, collection);
					windLoadingCategory.Add(collection);
				}
				// Non-defaults are gathered first and then added in one AddRange, which keeps
				// their original order.
				WindLoadPropsCollection tempProps = new WindLoadPropsCollection();
				foreach (WindLoadProperties item in (WindLoadPropsCollection)setting)
				{
					if (item.IsDefault == false)
					{
						tempProps.Add(item);
					}
				}
				collection.AddRange(tempProps);
			}
		}

		/// <summary>
		/// Gets the LoadingCategoriesLibrary.
		/// </summary>
		/// <returns>The LoadingCategoriesLibrary.</returns>
		public PropertiesBase GetTopLevelProperties()
		{
			return library;
		}

		/// <summary>
		/// Returns the name of the properties container.
		/// </summary>
		public string Name
		{
			get
			{
				// The container name is the localised text of the RoofAndCeilingLoadLevels string.
				return Strings.Text((BuildingCodeStrings.RoofAndCeilingLoadLevels));
			}
		}

		/// <summary>
		/// Returns the class type of the display properties associated with the PropertyBuilder.
		/// </summary>
		public Type DisplayPropertyType
		{
			get
			{
				return typeof(LormeNix.Engineering.Loading.Display.DisplayLoadingCategoriesLibrary);
			}
		}

		private void AddPropertiesBaseToDictionary(PropertiesBase propertiesBaseLibrary)
		{
			foreach (PropertiesBase item in propertiesBaseLibrary)
			{
				if (item is LoadingCategoriesLibrary)
				{
					// Nested libraries are searched recursively, so collections at any depth are
					// indexed.
					AddPropertiesBaseToDictionary(item);
				}
				else if (item is LoadingCategoryPropsCollection)
				{
					loadingCategoryProps.Add(((LoadingCategoryPropsCollection)item).Name, (LoadingCategoryPropsCollection)item);
				}
				else if (item is GroundSnowLoadLocationPropsCollection)
				{
					groundSnowLoadCategoryProps.Add(((GroundSnowLoadLocationPropsCollection)item).Name, (GroundSnowLoadLocationPropsCollection)item);
				}
				else if (item is WindLoadPropsCollection)
				{
					windLoadCategoryProps.Add(((WindLoadPropsCollection)item).Name, (WindLoadPropsCollection)item);
				}
			}
		}
	}

	/// <summary>
	/// Properties of a LoadingCategory. These are used to determine how the levels are displayed. The settings are managed in LoadingCategoriesLibrary.
	/// </summary>
	/// See Also:
	/// LoadingCategoriesLibrary
	[Serializable]
	public class LoadingCategoryProperties : PropertiesBase, System.Runtime.Serialization.ISerializable,
		ILibrarySettingsAccess, ISaveLibrarySettings
	{
		private string loadCategoryName;
		private string description;
		private float uniformDistributedAction;
		private float concentratedFloorLiveLoad;
		private bool isDefault;

		/// <summary>
		/// Gets and sets the name of the LoadCategory.
		/// </summary>
		public string LoadCategoryName
		{
			get { return loadCategoryName; }
			set { loadCategoryName = value; }
		}

		/// <summary>
		/// Gets and sets the description of the Data Set.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Gets and sets the uniform distributed action of the LoadCategory.
		/// </summary>
		public float UniformDistributedAction
		{
			get { return uniformDistributedAction; }
			set { uniformDistributedAction = value; }
		}

		///<summary>
		/// Gets and sets the concentrated floor live load.
		///</summary>
		public float ConcentratedFloorLiveLoad
		{
			get { return concentratedFloorLiveLoad; }
			set { concentratedFloorLiveLoad = value; }
		}

		/// <summary>
		/// Gets whether this is a Balcony Load type.
		/// </summary>
		public bool BalconyLoad
		{
			// The check is ordinal and case-sensitive, so a name containing "balcony" in lower
			// case does not count as a balcony load.
			get { return loadCategoryName.Contains("Balcony") || loadCategoryName.Contains("Balc/Roof"); }
		}

		/// <summary>
		/// Gets the maximum building height for this load category.
		/// </summary>
		public float MaximumHeight
		{
			get
			{
				// This finds the first "< " followed by a digit. Only that one digit is read, so
				// "Roof < 3" gives 3 and "< 12" gives 1. With no match, float.MaxValue means no
				// height limit. A null name throws here.
				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(loadCategoryName, @"< \d");
				if (match.Success)
				{
					match = System.Text.RegularExpressions.Regex.Match(match.Value, @"\d");
					return float.Parse(match.Value);
				}
				return float.MaxValue;
			}
		}

		///<summary>
		/// Gets whether this loading category is Read-only. Defaults are Read-Only.
		///</summary>
		public bool ReadOnly
		{
			get { return IsDefault; }
		}

		///<summary>
		/// Gets whether this loading category is Default. Defaults are Read-Only.
		///</summary>
		public bool IsDefault
		{
			get { return isDefault; }
		}

		///<summary>
		/// Default constructor
		///</summary>
		public LoadingCategoryProperties()
		{
			// InitializeDefaultValues leaves isDefault alone, so it is cleared here to make new
			// entries user entries.
			InitializeDefaultValues();
			isDefault = false;
		}

		///<summary>
		/// Copy constructor
		///</summary>
		///<param name="props"></param>
		public LoadingCategoryProperties(LoadingCategoryProperties props)
		{
			// Every field is overwritten from props, including isDefault, so a copy keeps its
			// read-only state.
			CopyProps(props);
		}

		/// <summary>
		/// Construct a LoadingCategoryProperties outside of a container.
		/// Changing this version's properties will not update anything, but fields must be initialized externally.
		/// </summary>
		public LoadingCategoryProperties(string _loadCategoryName, string _description, float _uniformDistributedAction, float _concentratedFloorLiveLoad, bool _isDefault)
		{
			loadCategoryName = _loadCategoryName;
			description = _description;
			uniformDistributedAction = _uniformDistributedAction;
			concentratedFloorLiveLoad = _concentratedFloorLiveLoad;
			isDefault = _isDefault;
		}

		/// <summary>
		/// Serializable constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private LoadingCategoryProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);

			// Older data stored only "readOnly". Its value is carried into isDefault, but only
			// when no "isDefault" field exists, so newer data is never overridden.
			if (LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "readOnly") &&
				!LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "isDefault"))
			{
				bool readOnly = (bool)info.GetValue("readOnly", typeof(bool));
				isDefault = readOnly;
			}
			// Older data used "cantileverEdgeFloorLiveLineLoad". It is mapped onto
			// concentratedFloorLiveLoad only when the newer field is absent.
			if (LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "cantileverEdgeFloorLiveLineLoad") &&
				!LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "concentratedFloorLiveLoad"))
			{
				float value = (float)info.GetValue("cantileverEdgeFloorLiveLineLoad", typeof(float));
				concentratedFloorLiveLoad = value;
			}
		}

		///<summary>
		/// ISerializable method
		///</summary>
		///<param name="info"></param>
		///<param name="context"></param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
		}

		///<summary>
		/// Resets values to their defaults
		///</summary>
		public override void InitializeDefaultValues()
		{
			loadCategoryName = string.Empty;
			description = string.Empty;
			uniformDistributedAction = 0;
			concentratedFloorLiveLoad = 0;
		}

		/// <summary>
		/// Copys all members from idp.
		/// </summary>
		/// <param name="idp">DisplayProperties to clone.</param>
		public override void Update(LormeNix.DisplayProperties.IDisplayPropertiesBase idp)
		{
			LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryProperties dp = idp as LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryProperties;
			if (dp == null)
				return;

			CopyProps(dp.LoadingCategoryProps);
		}
		private void CopyProps(LoadingCategoryProperties props)
		{
			loadCategoryName = props.loadCategoryName;
			description = props.description;
			uniformDistributedAction = props.uniformDistributedAction;
			isDefault = props.isDefault;
			concentratedFloorLiveLoad = props.concentratedFloorLiveLoad;
		}

		/// <summary>
		/// Gets the display version of this setting.
		/// </summary>
		/// <returns>The display version of this setting.</returns>
		public LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplaySetting()
		{
			// Returning null means no display setting is offered for live editing.
			return null; // library settings are not modifiable on the fly, they need the extra steps in the of loading/saving the library
		}

		/// <summary>
		/// Gets or sets whether the setting has been modified.
		/// </summary>
		public bool IsModified
		{
			get
			{
				return false;
			}
			set
			{
				// no modified state, so just ignore
			}
		}

		/// <summary>
		/// Gets or sets the name of the setting.
		/// </summary>
		public string SettingName
		{
			get
			{
				return LoadCategoryName;
			}
			set
			{
				// automatically based on file name
			}
		}

		/// <summary>
		/// Create the builder to manage settings of this type.
		/// </summary>
		/// <returns>The builder for settings of this type.</returns>
		public ILibrarySettingsPropertyBuilder GetContainerBuilder()
		{
			return new LoadingCategoriesLibraryBuilder();
		}
	}

	/// <summary>
	/// Comparer for comparing to LoadingCategoryProperties based on load category name (used for sorting).
	/// </summary>
	public class LoadingCategoryPropsNameComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Implements IComparer method to compare to LoadingCategoryProperties. X before Y if returns less than 0.
		/// </summary>
		/// <param name="x">The first element.</param>
		/// <param name="y">The second element.</param>
		/// <returns>Returns Less than zero if first before second, zero if same, greater than zero if second before first.</returns>
		public int Compare(object x, object y)
		{
			LoadingCategoryProperties loadCatX = x as LoadingCategoryProperties;
			LoadingCategoryProperties loadCatY = y as LoadingCategoryProperties;
			// If either item is not a LoadingCategoryProperties, the two count as equal and keep
			// no defined order.
			if (loadCatX == null || loadCatY == null)
				return 0;
			else
				return string.Compare(loadCatX.LoadCategoryName, loadCatY.LoadCategoryName);
		}
	}

	/// <summary>
	/// A collection of LoadingCategoryProperties.  All of the LoadingCategoryProperties in a library file.
	/// </summary>
	[Serializable]
	public class LoadingCategoryPropsCollection : PropertiesBase, System.Runtime.Serialization.ISerializable, ILibrarySettingsAccessContainer
	{
		#region Private Members
		private string name;
		#endregion

		/// <summary>
		/// Gets the name of this file.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the load category names.
		/// </summary>
		public List<string> LoadCategoryNameList
		{
			get
			{
				List<string> retVal = new List<string>();
				foreach (PropertiesBase loadCategoryProps in this)
				{
					LoadingCategoryProperties loadCategoryPropsFromSetting = loadCategoryProps as LoadingCategoryProperties;
					if (loadCategoryPropsFromSetting != null)
					{
						retVal.Add(loadCategoryPropsFromSetting.LoadCategoryName);
					}
				}
				return retVal;
			}
		}

		/// <summary>
		/// Default constructor.  Sets to string empty.
		/// </summary>
		public LoadingCategoryPropsCollection()
		{
			name = string.Empty;
		}

		/// <summary>
		/// Constructor that accepts a string.
		/// </summary>
		/// <param name="_name">String to set this to.</param>
		public LoadingCategoryPropsCollection(string _name)
		{
			name = _name;
		}

		/// <summary>
		///  Copy constructor.
		/// </summary>
		public LoadingCategoryPropsCollection(LoadingCategoryPropsCollection props)
		{
			name = props.name;
			foreach (PropertiesBase pBase in props)
			{
				LoadingCategoryProperties loadCategoryProps = pBase as LoadingCategoryProperties;
				if (loadCategoryProps != null)
				{
					LoadingCategoryProperties newProps = new LoadingCategoryProperties(loadCategoryProps);

					Add(newProps);
				}
			}
		}

		/// <summary>
		///  Deserializing constructor
		/// </summary>
		private LoadingCategoryPropsCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// As with saving, the loaded collection holds only the user entries that were written.
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Serializing function
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Default loading categories don't need to be serialized, since they are prepopulated.
			List<LoadingCategoryProperties> defaults = new List<LoadingCategoryProperties>();
			for (int i = 0; i < Count; i++)
			{
				// The indexer returns a copy, so the list below holds copies of the default
				// entries, not the stored objects themselves.
				if (((LoadingCategoryProperties)this[i]).IsDefault)
				{
					defaults.Add(this[i] as LoadingCategoryProperties);
					// Removing shifts later items down one place, so i is stepped back to look at
					// the item that moved into this slot. For example, with defaults at 0 and 1,
					// both are removed and the loop still ends at the right count.
					RemoveAt(i--);
				}
			}
			// Only user entries are written here. The defaults were taken out just before this
			// call and are put back afterwards.
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
			// The defaults come back at the end of the list. Any order they had among the user
			// entries before saving is lost.
			AddRange(defaults);
		}

		/// <summary>
		/// Add only LoadingCategoryProperties to this list.
		/// </summary>
		/// <param name="a">The LoadingCategoryProperties to add.</param>
		/// <returns>The index of the new PropertiesBase.</returns>
		public override int Add(PropertiesBase a)
		{
			// Items of any other type are rejected with -1 instead of an exception. Callers must
			// check the return value to tell whether the item was added.
			if (!(a is LoadingCategoryProperties))
				return -1;

			return base.Add(a);
		}

		/// <summary>
		/// Does nothing; the collection has no default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Updates the contents of this with the contents of idp.
		/// </summary>
		/// <param name="idp">DisplayProperties to copy from.</param>
		public override void Update(LormeNix.DisplayProperties.IDisplayPropertiesBase idp)
		{
			LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryPropsCollection dp = idp as LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryPropsCollection;
			if (dp == null)
				return;

			name = dp.LoadingCategoryPropsCollection.Name;
			// The contents are rebuilt entirely from the display copy, so any entry missing there
			// is dropped.
			Clear();
			foreach (LormeNix.DisplayProperties.IDisplayProperties disp in dp)
			{
				LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryProperties dlc = disp as LormeNix.Engineering.Loading.Display.DisplayLoadingCategoryProperties;
				if (dlc != null)
				{
					// Each entry is built fresh and then filled by Update, so the stored items are
					// never the display layer's own objects.
					LoadingCategoryProperties slc = new LoadingCategoryProperties();
					slc.Update(dlc);
					Add(slc);
				}
			}
		}

		/// <summary>
		/// Returns a copy of the item at the specified index.  Changes will not get propaged until they are written to this list.
		/// </summary>
		/// <param name="index">The index of the item desired.</param>
		/// <returns>A copy of the item at the specified index.</returns>
		public override PropertiesBase GetItem(int index)
		{
			// Callers get a copy. Edits must be written back through the indexer setter to take
			// effect.
			LoadingCategoryProperties props = (LoadingCategoryProperties)base.GetItem(index);
			if (props == null)
				return null;
			return new LoadingCategoryProperties(props);
		}

		/// <summary>
		/// Returns a copy of the item at the specified index.  Changes will not get propagated until they are written to this list.
		/// </summary>
		/// <param name="index">The index of the item desired.</param>
		/// <returns>A copy of the item at the specified index.</returns>
		public override PropertiesBase this[int index]
		{
			get
			{
				// Reads return copies, but the setter below stores the value it is given as is.
				LoadingCategoryProperties temp = (LoadingCategoryProperties)(base[index]);
				if (temp == null)
					return null;
				return new LoadingCategoryProperties(temp);
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the setting has been modified.
		/// </summary>
		public bool IsModified
		{
			get
			{
				return false;
			}
			set
			{
				// no modified state, so just ignore
			}
		}

		/// <summary>
		/// Gets or sets the name of the setting.
		/// </summary>
		public string SettingName
		{
			get
			{
				return Name;
			}
			set
			{
				// automatically based on file name
			}
		}

		/// <summary>
		/// Gets the string describing the type of setting this is.
		/// </summary>
		public string SettingType
		{
			// The type string names the element type, not this collection type.
			get { return typeof(LoadingCategoryProperties).ToString(); }
		}

		private LoadingCategoryProperties Find(string name)
		{
			foreach (LoadingCategoryProperties loadCategoryProperties in this)
			{
				// Exact, case-sensitive match on the name. The first match wins when names repeat.
				if (loadCategoryProperties.LoadCategoryName == name)
				{
					return loadCategoryProperties;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of this object from the list.
		/// </summary>
		/// <param name="name">The object's name.</param>
		/// <returns></returns>
		public LoadingCategoryProperties FindCopy(string name)
		{
			LoadingCategoryProperties prop = Find(name);
			if (prop == null)
				return null;
			// This returns a copy, so changing it leaves the list unchanged.
			return new LoadingCategoryProperties(prop);
		}
	}

	/// <summary>
	/// Contains wind load properties.
	/// </summary>
	[Serializable]
	public class WindLoadProperties : PropertiesBase, System.Runtime.Serialization.ISerializable
	{
		#region Private Members
		private WindClassificationType windClassification;
		private float windSpeed;
		private WindRegionType windRegion;
		private bool isDefault;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the wind classification.
		/// </summary>
		public WindClassificationType WindClassification
		{
			get { return windClassification; }
			set { windClassification = value; }
		}

		/// <summary>
		/// Gets or sets the Design Wind Speed.
		/// </summary>
		public float DesignWindSpeed
		{
			get { return windSpeed; }
			set { windSpeed = value; }
		}

		/// <summary>
		/// Gets or sets the Wind Region type.
		/// </summary>
		/// <returns></returns>
		public WindRegionType WindRegion
		{
			get { return windRegion; }
			set { windRegion = value; }
		}

		/// <summary>
		/// Gets whether this wind load is Read-only. Defaults are Read-Only.
		/// </summary>
		public bool ReadOnly
		{
			get { return IsDefault; }
		}

		/// <summary>
		/// Gets whether this wind load is Default. Defaults are Read-Only.
		/// </summary>
		public bool IsDefault
		{
			get { return isDefault; }
		}
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public WindLoadProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="props"></param>
		public WindLoadProperties(WindLoadProperties props)
		{
			CopyProps(props);
		}

		/// <summary>
		/// Creates WindLoadProperties with an existing data set from an external library.
		/// </summary>
		/// <param name="_windClassification">The wind classification.</param>
		/// <param name="_designWindSpeed">The design wind speed load.</param>
		/// <param name="_windRegionType">The type of region the wind is in.</param>
		/// <param name="_isDefault">Whether the settings are default or not.</param>
		public WindLoadProperties(WindClassificationType _windClassification, float _designWindSpeed, WindRegionType _windRegionType, bool _isDefault) : this()
		{
			// The call to this() sets the defaults first, and then every field is overwritten with
			// the given values.
			windClassification = _windClassification;
			windSpeed = _designWindSpeed;
			windRegion = _windRegionType;
			isDefault = _isDefault;
		}

		#region ISerializable
		/// <summary>
		/// Serializable constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected WindLoadProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);

			// This maps the older "readOnly" field onto isDefault, the same as for loading
			// categories, and only when "isDefault" is missing.
			if (LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "readOnly") &&
				!LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "isDefault"))
			{
				bool readOnly = (bool)info.GetValue("readOnly", typeof(bool));
				isDefault = readOnly;
			}
			if (LormeNix.Foundation.Utilities.Serialization.SerializationHelper.ContainsName(info, "designWindSpeed"))
			{
				// When the older "designWindSpeed" field is present, its value is scaled by 1000
				// and replaces whatever SetFields read. For example, 0.05 becomes 50.
				windSpeed = 1000 * info.GetSingle("designWindSpeed");
			}
		}

		/// <summary>
		/// ISerializable method
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
		}
		#endregion

		/// <summary>
		/// Resets to the default settings.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			windClassification = WindClassificationType.None;
			// The default speed is 50 kph, converted to internal units. Code reading windSpeed
			// must treat it as already converted.
			windSpeed = LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.SpeedMeasurementUnit, float>(50f, LormeNix.Foundation.Units.SpeedMeasurementUnit.KilometerPerHour);
			windRegion = WindRegionType.NonCyclonic;
			// Reset always clears isDefault, so a reset entry becomes editable.
			isDefault = false;
		}

		/// <summary>
		/// Copys all members from idp.
		/// </summary>
		/// <param name="idp">DisplayProperties to clone.</param>
		public override void Update(LormeNix.DisplayProperties.IDisplayPropertiesBase idp)
		{
			Display.DisplayWindLoadProperties dp = idp as Display.DisplayWindLoadProperties;
			if (dp == null)
				return;

			CopyProps(dp.ContainedProps);
		}
		private void CopyProps(WindLoadProperties props)
		{
			windClassification = props.windClassification;
			windSpeed = props.windSpeed;
			windRegion = props.windRegion;
			isDefault = props.isDefault;
		}

		/// <summary>
		/// Gets the enum picker in accordance to region and whether it is commercial or not
		/// </summary>
		/// <param name="selectedWindClassification">Current value that is editable in the library</param>
		/// <param name="isCommercial">Is commercial grade or not</param>
		/// <returns>Enum'ized list</returns>
		public static LormeNix.DisplayProperties.EnumPicker GetAustraliaWindClassificationsEnumPicker(WindClassificationType selectedWindClassification, bool isCommercial)
		{
			var possibleValues = new List<System.Enum>();
			// Commercial use offers only UserDefined. The N1 to N6 and C1 to C4 classes are listed
			// for non-commercial use only.
			if (!isCommercial)
			{
				// Non-Cyclonic
				possibleValues.Add(WindClassificationType.N1);                                        
				possibleValues.Add(WindClassificationType.N2);
				possibleValues.Add(WindClassificationType.N3);
				possibleValues.Add(WindClassificationType.N4);
				possibleValues.Add(WindClassificationType.N5);
				possibleValues.Add(WindClassificationType.N6);

				// Cyclonic
				possibleValues.Add(WindClassificationType.C1);
				possibleValues.Add(WindClassificationType.C2);
				possibleValues.Add(WindClassificationType.C3);
				possibleValues.Add(WindClassificationType.C4);
			}

			//User Defined
			possibleValues.Add(WindClassificationType.UserDefined);

			// Create Enum
			return new LormeNix.DisplayProperties.EnumPicker(selectedWindClassification, possibleValues.ToArray());
		}

		/// <summary>
		/// Gets the enum picker for New Zealand region
		/// </summary>
		/// <param name="selectedWindClassification">Current value that is editable in the library</param>
		/// <returns>Enum'ized list</returns>
		public static LormeNix.DisplayProperties.EnumPicker GetNewZealandWindClassificationsEnumPicker(WindClassificationType selectedWindClassification)
		{
			//  No Commercial
			System.Enum[] allPossibleValues = 
			{
				// Significant Load
				WindClassificationType.None,
				WindClassificationType.Low,
				WindClassificationType.Medium,
				WindClassificationType.High,
				WindClassificationType.VeryHigh,
				WindClassificationType.ExtraHigh,

				//User Defined
				WindClassificationType.UserDefined
			};
			// Create Enum
			return new LormeNix.DisplayProperties.EnumPicker(selectedWindClassification, allPossibleValues);
		}
	}

	/// <summary>
	/// A collection of WindLoadProperties.  All of the WindLoadProperties in a library file.
	/// </summary>
	[Serializable]
	public class WindLoadPropsCollection : PropertiesBase, System.Runtime.Serialization.ISerializable, LormeNix.Settings.ILibrarySettingsAccess, LormeNix.Settings.ISaveLibrarySettings
	{
		#region Private Members
		private string name;
		#endregion

		/// <summary>
		/// Gets the name of this file.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the wind load names.
		/// </summary>
		public List<string> WindLoadNameList
		{
			get
			{
				List<string> retVal = new List<string>();
				foreach (PropertiesBase windProps in this)
				{
					WindLoadProperties windPropsFromSetting = windProps as WindLoadProperties;
					if (windPropsFromSetting != null)
					{
						// Wind entries have no name field, so the classification's enum name is
						// used as the name. Two entries with the same classification therefore
						// show the same name.
						retVal.Add(windPropsFromSetting.WindClassification.ToString());
					}
				}
				return retVal;
			}
		}

		/// <summary>
		/// Default constructor.  Sets to string empty.
		/// </summary>
		public WindLoadPropsCollection()
		{
			name = string.Empty;
		}

		/// <summary>
		/// Constructor that accepts a string.
		/// </summary>
		/// <param name="_name">String to set this to.</param>
		public WindLoadPropsCollection(string _name)
		{
			name = _name;
		}

		/// <summary>
		///  Copy constructor
		/// </summary>
		public WindLoadPropsCollection(WindLoadPropsCollection props)
		{
			name = props.name;
			foreach (PropertiesBase pBase in props)
			{
				WindLoadProperties windLoadProps = pBase as WindLoadProperties;
				if (windLoadProps != null)
				{
					WindLoadProperties newProps = new WindLoadProperties(windLoadProps);

					Add(newProps);
				}
			}
		}

		/// <summary>
		/// Add only WindLoadProperties to this list.
		/// </summary>
		/// <param name="a">The WindLoadProperties to add.</param>
		/// <returns>The index of the new PropertiesBase.</returns>
		public override int Add(PropertiesBase a)
		{
			// Items of any other type are not added, and -1 is returned.
			if (!(a is WindLoadProperties))
				return -1;

			return base.Add(a);
		}

		/// <summary>
		/// Does nothing; the collection has no default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Updates the contents of this with the contents of idp.
		/// </summary>
		/// <param name="idp">DisplayProperties to copy from.</param>
		public override void Update(LormeNix.DisplayProperties.IDisplayPropertiesBase idp)
		{
			Display.DisplayWindLoadPropsCollection dp = idp as Display.DisplayWindLoadPropsCollection;
			if (dp == null)
				return;

			name = dp.ContainedProps.Name;
			// The list is replaced entirely with fresh entries built from the display copy.
			Clear();
			foreach (LormeNix.DisplayProperties.IDisplayProperties disp in dp)
			{
				Display.DisplayWindLoadProperties dlc = disp as Display.DisplayWindLoadProperties;
				if (dlc != null)
				{
					WindLoadProperties slc = new LormeNix.Engineering.Loading.WindLoadProperties();
					slc.Update(dlc);
					Add(slc);
				}
			}
		}

		/// <summary>
		/// Returns a copy of the item at the specified index.  Changes will not get propaged until they are written to this list.
		/// </summary>
		/// <param name="index">The index of the item desired.</param>
		/// <returns>A copy of the item at the specified index.</returns>
		public override PropertiesBase GetItem(int index)
		{
			// Callers receive a copy. Changes must be stored back through the indexer setter.
			WindLoadProperties props = (WindLoadProperties)base.GetItem(index);
			if (props == null)
				return null;
			return new WindLoadProperties(props);
		}

		/// <summary>
		/// Returns a copy of the item at the specified index.  Changes will not get propagated until they are written to this list.
		/// </summary>
		/// <param name="index">The index of the item desired.</param>
		/// <returns>A copy of the item at the specified index.</returns>
		public override PropertiesBase this[int index]
		{
			get
			{
				WindLoadProperties temp = (WindLoadProperties)(base[index]);
				if (temp == null)
					return null;
				return new WindLoadProperties(temp);
			}
			set
			{
				base[index] = value;
			}
		}

		#region ISerializable
		/// <summary>
		///  Deserializing constructor
		/// </summary>
		protected WindLoadPropsCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Saved data holds no defaults, so after loading only user entries are present until
			// defaults are added elsewhere.
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Serializing function
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Default don't need to be serialized, since they are prepopulated.
			List<WindLoadProperties> defaults = new List<WindLoadProperties>();
			for (int i = 0; i < Count; i++)
			{
				// This does the same as the loading category save: defaults are taken out for the
				// write and put back afterwards. The indexer hands back copies, and i-- keeps the
				// index on the item that moved up.
				if (((WindLoadProperties)this[i]).IsDefault)
				{
					defaults.Add(this[i] as WindLoadProperties);
					RemoveAt(i--);
				}
			}
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
			// Restored defaults are appended, so they now follow all user entries.
			AddRange(defaults);
		}
		#endregion

		/// <summary>
		/// Gets the display version of this setting.
		/// </summary>
		/// <returns>The display version of this setting.</returns>
		public LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplaySetting()
		{
			// Null means this setting has no live editing form.
			return null; // library settings are not modifiable on the fly, they need the extra steps in the of loading/saving the library
		}

		/// <summary>
		/// Gets or sets whether the setting has been modified.
		/// </summary>
		public bool IsModified
		{
			get
			{
				return false;
			}
			set
			{
				// no modified state, so just ignore
			}
		}

		/// <summary>
		/// Gets or sets the name of the setting.
		/// </summary>
		public string SettingName
		{
			get
			{
				return Name;
			}
			set
			{
				// automatically based on file name
			}
		}

		/// <summary>
		/// Create the builder to manage settings of this type.
		/// </summary>
		/// <returns>The builder for settings of this type.</returns>
		public ILibrarySettingsPropertyBuilder GetContainerBuilder()
		{
			return new LoadingCategoriesLibraryBuilder();
		}

		private WindLoadProperties Find(string windLoadPropertiesName)
		{
			foreach (WindLoadProperties windCategoryProperties in this)
			{
				// The name is matched against the classification's enum name. The first entry with
				// that classification is returned.
				if (windCategoryProperties.WindClassification.ToString() == windLoadPropertiesName)
				{
					return windCategoryProperties;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of this object from the list.
		/// </summary>
		/// <param name="windLoadPropertiesName">The object's name.</param>
		/// <returns></returns>
		public WindLoadProperties FindCopy(string windLoadPropertiesName)
		{
			WindLoadProperties prop = Find(windLoadPropertiesName);
			if (prop == null)
				return null;
			return new WindLoadProperties(prop);
		}
	}
}
