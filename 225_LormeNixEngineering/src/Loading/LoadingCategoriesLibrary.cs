/*
 * Holds a named tree of structural loading data: floor and roof live-load categories, ground snow
 * load locations and wind load classifications, each kept in its own typed collection, with nested
 * libraries of the same class as children. The parameterless constructor fills the tree with
 * system defaults. The hard-coded metric values are converted to internal units by three small
 * helper methods, and several of the default lists depend on whether the Australia or New Zealand
 * application configuration is current. Other entry points copy another library child by child,
 * rebuild the contents from a display-side library object, or refill one named collection with its
 * matching defaults. Lookups search only the direct children by exact name. Most return a copy,
 * but the sub-library lookup returns the stored instance. Serialization hands field reading and
 * writing to a shared helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Engineering;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.FramingStudio;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.Loading.Display;

namespace LormeNix.Engineering.Loading
{
	/// <summary>
	/// A properties object that is also a non-generic list of PropertiesBase items. The Add
	/// override below limits those items to four types: LoadingCategoryPropsCollection,
	/// GroundSnowLoadLocationPropsCollection, WindLoadPropsCollection and LoadingCategoriesLibrary
	/// itself, so libraries can nest to any depth.
	/// </summary>
	[Serializable]
	public class LoadingCategoriesLibrary : 
		PropertiesBase, ISerializable, ILibrarySettingsAccessContainer, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Read-only to callers. The value is set only by the constructors, by Update and by
		/// deserialization, and SettingName exposes the same value.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Starts as an empty string so a library is never left with a null name by default. The
		/// string constructor stores whatever it is given, including null.
		/// </summary>
		private string name = string.Empty;

		/// <summary>
		/// Builds the top-level library under its resource display name and fills it with system
		/// defaults. The child libraries made during that fill use the string-only constructor, so
		/// they do not run CreateSystemDefaultLibrary again; if they used this constructor, each
		/// child would build its own defaults and construction would never end.
		/// </summary>
		public LoadingCategoriesLibrary()
		{
			// The name is looked up from string resources once, at construction, and later changes
			// to the resource text do not rename this instance.
			name = Strings.Text(BuildingCodeStrings.LoadingCategoriesLibraryProps_DisplayName);
			// Must come after the name is set only for consistency. The defaults do not read this
			// instance's name; they are built by static methods and added through the Add
			// override.
			CreateSystemDefaultLibrary();
		}
		
		/// <summary>
		/// Creates an empty library with the given name and no children. The default builders use
		/// it for the roof, snow and wind sub-libraries so that only the parameterless constructor
		/// ever adds system defaults.
		/// </summary>
		public LoadingCategoriesLibrary(string _name)
		{
			name = _name;
		}
		
		/// <summary>
		/// Copy constructor. It walks the source's direct children and rebuilds each recognised one
		/// through that type's own copy constructor, so the new library does not share child
		/// objects with the source. Nested libraries are copied by calling this constructor again,
		/// so the whole tree is duplicated level by level. A child of any other type is skipped
		/// without error, and the copy then has fewer items than the source.
		/// </summary>
		public LoadingCategoriesLibrary(LoadingCategoriesLibrary props)
		{
			name = props.name;
			// Each item is cast to PropertiesBase by the foreach. The type tests below then choose
			// the matching copy constructor, testing in this order: category collection, library,
			// snow collection, wind collection. The first test that matches wins.
			foreach (PropertiesBase properties in props)
			{
				LoadingCategoryPropsCollection props2 = properties as LoadingCategoryPropsCollection;
				if (props2 != null)
				{
					// A new collection built from the source keeps the source's name, because the
					// lookups and AppendSystemDefaultsToCollection find collections by name.
					LoadingCategoryPropsCollection propsToAdd = new LoadingCategoryPropsCollection(props2);
					Add(propsToAdd);
				}
				else
				{
					LoadingCategoriesLibrary props3 = properties as LoadingCategoriesLibrary;
					if (props3 != null)
					{
						// Recursion point: a nested library is copied with its own children, so a
						// tree three levels deep is still copied in full.
						LoadingCategoriesLibrary propsToAdd = new LoadingCategoriesLibrary(props3);
						Add(propsToAdd);
					}
					else
					{
						GroundSnowLoadLocationPropsCollection props4 = properties as GroundSnowLoadLocationPropsCollection;
						if (props4 != null)
						{
							// Snow location collections are copied in the source's current order,
							// including any sorting already done.
							GroundSnowLoadLocationPropsCollection propsToAdd = new GroundSnowLoadLocationPropsCollection(props4);
							Add(propsToAdd);
						}
						else
						{
							WindLoadPropsCollection props5 = properties as WindLoadPropsCollection;
							if (props5 != null)
							{
								WindLoadPropsCollection propsToAdd = new WindLoadPropsCollection(props5);
								// Wind collections are the last type tested. A child matching none
								// of the four types falls through every branch and is not added.
								Add(propsToAdd);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called by the serialization formatter because the class implements ISerializable. It
		/// fills fields only through SerializationHelper.SetFields and does not call
		/// CreateSystemDefaultLibrary, so a deserialized library holds only what was stored, not
		/// fresh defaults.
		/// </summary>
		private LoadingCategoriesLibrary(SerializationInfo info, StreamingContext context)
		{
			// The field restore is handed to the shared helper. Field-by-field behaviour,
			// including how list items are restored, is decided there.
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// The writing half of ISerializable. It must stay compatible with the deserialization
		/// constructor above, since both go through the same helper, one to write fields and one to
		/// read them back.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The shared helper writes this object's fields into the SerializationInfo for the
			// formatter.
			SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// Adds nothing. System defaults reach a library only through the parameterless constructor
		/// or through AppendSystemDefaultsToCollection, not through this override.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Rebuilds this library from its display-side counterpart. If idp is null or is not a
		/// DisplayLoadingCategoriesLibrary, the method returns with the name and contents
		/// unchanged. Otherwise it takes the name, clears every child, and creates a fresh model
		/// object for each recognised display child, filling each one through that object's own
		/// Update. Display children of other types are dropped, so after the call this library
		/// holds exactly the recognised display children, in display order.
		/// </summary>
		public override void Update(IDisplayPropertiesBase idp)
		{
			DisplayLoadingCategoriesLibrary displayLoadingCategoriesLibrary = idp as DisplayLoadingCategoriesLibrary;
			if (displayLoadingCategoriesLibrary != null)
			{
				// The name comes from the LoadingCategoriesLibrary property of the display object,
				// not from the display object itself, so renames made on the display side must
				// reach that property to be kept.
				name = displayLoadingCategoriesLibrary.LoadingCategoriesLibrary.Name;

				// Clearing before the loop is required: Add only appends, so without it the
				// rebuilt children would be added after the old ones and each edit would duplicate
				// the list.
				Clear();

				// Walks the display children in order. Each one is matched against the display
				// collection types and then against the display library type, and the matching
				// model type is built.
				foreach (DisplayPropertiesBase displayProperties in displayLoadingCategoriesLibrary)
				{
					DisplayLoadingCategoryPropsCollection displayLoadCategoryProps = displayProperties as DisplayLoadingCategoryPropsCollection;
					if (displayLoadCategoryProps != null)
					{
						// Built empty with the parameterless collection constructor, then filled
						// from the display data, so the result reflects the display state and not
						// the source library's old contents.
						LoadingCategoryPropsCollection props = new LoadingCategoryPropsCollection();
						props.Update(displayLoadCategoryProps);
						Add(props);
					}
					else
					{
						DisplayGroundSnowLoadLocationPropsCollection displayGroundSnowLoadLocProps = displayProperties as DisplayGroundSnowLoadLocationPropsCollection;
						if (displayGroundSnowLoadLocProps != null)
						{
							// Same pattern for snow locations. The new collection's contents come
							// entirely from the display object through Update.
							GroundSnowLoadLocationPropsCollection props = new GroundSnowLoadLocationPropsCollection();
							props.Update(displayGroundSnowLoadLocProps);
							Add(props);
						}
						else
						{
							DisplayWindLoadPropsCollection displayWindLoadProps = displayProperties as DisplayWindLoadPropsCollection;
							if (displayWindLoadProps != null)
							{
								// Same pattern for wind classifications: an empty
								// WindLoadPropsCollection filled by its own Update.
								WindLoadPropsCollection props = new WindLoadPropsCollection();
								props.Update(displayWindLoadProps);
								Add(props);
							}
							else
							{
								DisplayLoadingCategoriesLibrary displayProps = displayProperties as DisplayLoadingCategoriesLibrary;
								if (displayProps != null)
								{
									// This uses the parameterless constructor, which first fills
									// the nested library with all system defaults. The
									// props.Update call on the next line passes a
									// DisplayLoadingCategoriesLibrary, so it reaches Clear and
									// discards those defaults before rebuilding. For example, a
									// nested display library with two wind collections ends as
									// exactly those two, not the four default children plus two.
									LoadingCategoriesLibrary props = new LoadingCategoriesLibrary();
									props.Update(displayProps);
									Add(props);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Part of the library settings contract. It always reports unmodified, and the setter
		/// discards any value assigned.
		/// </summary>
		public bool IsModified
		{
			get
			{
				// Fixed false: nothing in this class tracks changes, including those made by Add,
				// Clear or Update.
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// The settings name is the library name. The setter ignores its value, so renaming through
		/// this interface has no effect. Only Update or construction changes the name.
		/// </summary>
		public string SettingName
		{
			get
			{
				return Name;
			}
			set
			{
			}
		}

		/// <summary>
		/// Reports the full type name of LoadingCategoryPropsCollection, namespace included,
		/// because Type.ToString gives the namespace-qualified name. It does not report this
		/// class's type.
		/// </summary>
		public string SettingType
		{
			get
			{
				return typeof(LoadingCategoryPropsCollection).ToString();
			}
		}

		/// <summary>
		/// Filters what enters the list. Only the four accepted types are passed to the base Add,
		/// and its return value is returned unchanged. Anything else, including null (for which
		/// every is test is false), is not stored and yields -1. Every constructor, Update and
		/// CreateSystemDefaultLibrary goes through this override, so the filter covers all
		/// additions made by this class.
		/// </summary>
		public override int Add(PropertiesBase a)
		{
			// An instance of a subclass of an accepted type also passes, since the is operator
			// matches derived types.
			if (!(a is LoadingCategoryPropsCollection) && 
				!(a is GroundSnowLoadLocationPropsCollection) && 
				!(a is LoadingCategoriesLibrary) && 
				!(a is WindLoadPropsCollection))
			{
				// -1 tells the caller nothing was added. Callers that use the result as an index
				// must check for it.
				return -1;
			}
			return base.Add(a);
		}

		/// <summary>
		/// Resource name of the floor live-load collection. Each property in this group reads
		/// Strings.Text on every access, with no caching. The same text both names a default
		/// collection when it is built and selects it again in AppendSystemDefaultsToCollection.
		/// </summary>
		private static string FloorLiveLoadLibraryName
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoryPropsCollection_System_FloorLiveLoadName);
			}
		}

		/// <summary>
		/// Name of the roof live-load sub-library, which holds the Australian and New Zealand roof
		/// collections. AppendSystemDefaultsToCollection has no branch for this name, because it
		/// only refills single collections.
		/// </summary>
		private static string RoofLiveLoadLibraryName
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoryPropsCollection_System_RoofLiveLoad_LibName);
			}
		}

		/// <summary>
		/// Name of the Australian roof live-load collection, used when it is built and when it is
		/// matched in AppendSystemDefaultsToCollection.
		/// </summary>
		private static string RoofLiveLoadLibraryNameAustralia
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoryPropsCollection_System_AustraliaRoofLiveLoadName);
			}
		}

		/// <summary>
		/// Name of the New Zealand roof live-load collection, used in the same two places as the
		/// Australian one.
		/// </summary>
		private static string RoofLiveLoadLibraryNameNewZealand
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoryPropsCollection_System_NewZealandRoofLiveLoadName);
			}
		}

		/// <summary>
		/// Name of the ground snow sub-library that holds both countries' snow location
		/// collections.
		/// </summary>
		private static string GroundSnowLoadLibraryName
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoriesLibraryProps_SnowLoading_LibName);
			}
		}

		/// <summary>
		/// Name of the Australian snow location collection, which AppendSystemDefaultsToCollection
		/// matches ignoring case.
		/// </summary>
		private static string GroundSnowLoadLibraryNameAustralia
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.GroundSnowLoadLocProps_AustraliaSnowLoad_LibName);
			}
		}

		/// <summary>
		/// Name of the New Zealand snow location collection, matched the same way.
		/// </summary>
		private static string GroundSnowLoadLibraryNameNewZealand
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.GroundSnowLoadLocProps_NewZealandSnowLoad_LibName);
			}
		}

		/// <summary>
		/// Name of the wind sub-library that holds both countries' wind classification collections.
		/// </summary>
		private static string WindLoadLibraryName
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.LoadingCategoriesLibraryProps_WindLoading_LibName);
			}
		}

		/// <summary>
		/// Name of the Australian wind classification collection.
		/// </summary>
		private static string WindLoadLibraryNameAustralia
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.sLoadCategoryLibWindLoadAustralia);
			}
		}

		/// <summary>
		/// Name of the New Zealand wind classification collection.
		/// </summary>
		private static string WindLoadLibraryNameNewZealand
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.sLoadCategoryLibWindLoadNewZealand);
			}
		}

		/// <summary>
		/// Returns a copy of the first direct child that is a LoadingCategoryPropsCollection with
		/// exactly this name, or null. The search does not go into nested libraries. The default
		/// floor collection is a direct child, but the roof collections sit inside the roof
		/// sub-library and must be looked up on that sub-library instead. Because it returns a
		/// copy, edits to the result do not change this library.
		/// </summary>
		public LoadingCategoryPropsCollection FindLoadingCategoryPropsCollection(string name)
		{
			foreach (PropertiesBase propertyBase in this)
			{
				LoadingCategoryPropsCollection loadingCategoryPropsCollection = propertyBase as LoadingCategoryPropsCollection;
				// The == comparison is ordinal and case-sensitive, unlike
				// AppendSystemDefaultsToCollection, which ignores case. A name differing only in
				// case is found there but not here. A null name matches only a collection whose
				// name is null.
				if (loadingCategoryPropsCollection != null && (loadingCategoryPropsCollection.Name == name)) 
				{
					// Built with the copy constructor, so each call returns a separate object. Two
					// calls with the same name return two different instances.
					return new LoadingCategoryPropsCollection(loadingCategoryPropsCollection);
				}
			}
			// Reached when there are no children, no child of this type, or no exact name match.
			return null;
		}

		/// <summary>
		/// Finds a direct child library by exact, case-sensitive name. Unlike the other finders, it
		/// returns the stored instance itself, so changes made through the result, such as Add or
		/// Update, change this library's tree. This is the step needed before looking up
		/// collections that sit one level down.
		/// </summary>
		public LoadingCategoriesLibrary FindLoadingCategoriesLibrary(string name)
		{
			foreach (PropertiesBase propertyBase in this)
			{
				LoadingCategoriesLibrary loadingCategoriesLibrary = propertyBase as LoadingCategoriesLibrary;
				if (loadingCategoriesLibrary != null && (loadingCategoriesLibrary.Name == name))
				{
					// Not copied: the caller and this library share this object from here on.
					return loadingCategoriesLibrary;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of the first direct child snow location collection with exactly this
		/// name, or null. It searches one level only. In the default tree both snow collections sit
		/// inside the ground snow sub-library, so the top-level library does not find them.
		/// </summary>
		public GroundSnowLoadLocationPropsCollection FindGroundSnowLoadLocPropsCollection(string name)
		{
			foreach (PropertiesBase propertyBase in this)
			{
				GroundSnowLoadLocationPropsCollection locCollection = propertyBase as GroundSnowLoadLocationPropsCollection;
				if (locCollection != null && (locCollection.Name == name)) 
				{
					// The copy keeps the source's location order, which for default collections is
					// alphabetical after the sort in their builders.
					return new GroundSnowLoadLocationPropsCollection(locCollection);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of the first direct child wind collection with exactly this name, or
		/// null. It follows the same one-level, case-sensitive and copy-on-return rules as the
		/// other collection finders.
		/// </summary>
		public WindLoadPropsCollection FindWindLoadPropsCollection(string name)
		{
			foreach (PropertiesBase propertyBase in this)
			{
				WindLoadPropsCollection windLoadCollection = propertyBase as WindLoadPropsCollection;
				if (windLoadCollection != null && (windLoadCollection.Name == name)) 
				{
					// A copy, so changing speeds or classifications on the result does not change
					// the stored collection.
					return new WindLoadPropsCollection(windLoadCollection);
				}
			}
			return null;
		}

		/// <summary>
		/// Appends the system default entries that match the collection's type and name, ignoring
		/// case. A collection that matches no branch is left unchanged: an unrecognised name, a
		/// LoadingCategoriesLibrary, or a collection named like the roof, snow or wind
		/// sub-libraries. Existing entries are not removed here, so calling it twice on the same
		/// collection passes the defaults to AddRange twice. The ref parameter is never reassigned,
		/// so the caller's reference still points to the same object.
		/// </summary>
		public static void AppendSystemDefaultsToCollection(ref PropertiesBase properties)
		{
			// Branches are tested in order and only the first match runs. Each test checks both
			// the runtime type and the name, so a wind collection that happens to carry the floor
			// name is not matched here. string.Compare with ignoreCase true uses the current
			// culture.
			if (properties is LoadingCategoryPropsCollection && string.Compare(((LoadingCategoryPropsCollection)properties).Name, FloorLiveLoadLibraryName, true) == 0)
			{
				// The floor defaults depend on configuration. Under New Zealand this appends four
				// categories, under Australia the long Australian list, and under any other
				// configuration an empty collection.
				properties.AddRange(GetSystemDefaultFloorLiveLoadingCategoryProps());
			}
			else if (properties is LoadingCategoryPropsCollection && string.Compare(((LoadingCategoryPropsCollection)properties).Name, RoofLiveLoadLibraryNameAustralia, true) == 0)
			{
				// GetSystemDefaultAustraliaRoofLiveLoadingCategoryProps checks the Australia
				// configuration itself, so outside it this appends an empty collection and the
				// target is unchanged.
				properties.AddRange(GetSystemDefaultAustraliaRoofLiveLoadingCategoryProps());
			}
			else if (properties is LoadingCategoryPropsCollection && string.Compare(((LoadingCategoryPropsCollection)properties).Name, RoofLiveLoadLibraryNameNewZealand, true) == 0)
			{
				// The New Zealand roof defaults are also filled only under the Australia
				// configuration. A collection with this name therefore gains the two R2 entries
				// under Australia and nothing under New Zealand.
				properties.AddRange(GetSystemDefaultNewZealandRoofLiveLoadingCategoryProps());
			}
			else if (properties is GroundSnowLoadLocationPropsCollection && string.Compare(((GroundSnowLoadLocationPropsCollection)properties).Name, GroundSnowLoadLibraryNameAustralia, true) == 0)
			{
				// Snow location defaults are not configuration-gated. The appended entries arrive
				// already sorted by location name, but they follow the target's existing entries
				// unless the target is sorted afterwards.
				properties.AddRange(GetSystemDefaultAustraliaGroundSnowLoadLocProps());
			}
			else if (properties is GroundSnowLoadLocationPropsCollection && string.Compare(((GroundSnowLoadLocationPropsCollection)properties).Name, GroundSnowLoadLibraryNameNewZealand, true) == 0)
			{
				// Appends the nineteen New Zealand snow locations, each with a zero snow load
				// value.
				properties.AddRange(GetSystemDefaultNewZealandGroundSnowLoadLocProps());
			}
			else if (properties is WindLoadPropsCollection && string.Compare(((WindLoadPropsCollection)properties).Name, WindLoadLibraryNameAustralia, true) == 0)
			{
				// Appends the ten Australian wind classifications, N1 to N6 and C1 to C4, under
				// any configuration.
				properties.AddRange(GetSystemDefaultAustraliaWindLoadProps());
			}
			else if (properties is WindLoadPropsCollection && string.Compare(((WindLoadPropsCollection)properties).Name, WindLoadLibraryNameNewZealand, true) == 0)
			{
				// Appends the six New Zealand wind classifications, from None to ExtraHigh.
				properties.AddRange(GetSystemDefaultNewZealandWindLoadProps());
			}
		}

		/// <summary>
		/// Fills a new top-level library with four children, in this order: the floor collection,
		/// then the roof, snow and wind sub-libraries. Each passes the Add filter. The floor child
		/// is a collection, while the other three are LoadingCategoriesLibrary instances holding
		/// per-country collections. So the top-level finder sees only the floor collection, and the
		/// rest are reached through FindLoadingCategoriesLibrary.
		/// </summary>
		private void CreateSystemDefaultLibrary()
		{
			Add(GetSystemDefaultFloorLiveLoadingCategoryProps());
			Add(GetSystemDefaultRoofLiveLoadingCategoryProps());
			Add(GetSystemDefaultGroundSnowLoadingCategoriesProps());
			Add(GetSystemDefaultWindLoadingCategoryProps());
		}

		/// <summary>
		/// Builds the floor live-load collection. Each entry is a name, a description, a uniformly
		/// distributed action in kilopascals and a concentrated load in kilonewtons; for example,
		/// "General Office" is 3.0 kPa and 2.7 kN. The two configuration checks are separate ifs,
		/// not an if and else, so a configuration that satisfied both would get both lists. One
		/// that satisfies neither gets an empty, named collection.
		/// </summary>
		private static LoadingCategoryPropsCollection GetSystemDefaultFloorLiveLoadingCategoryProps()
		{
			LoadingCategoryPropsCollection loadingCategoryPropsCollection = new LoadingCategoryPropsCollection(FloorLiveLoadLibraryName);
			// New Zealand gets four categories. Their values match the Australian entries with the
			// same description, for example 0.5 kPa and 1.4 kN for non-habitable roof space in
			// both lists.
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NewZealand))
			{
				AddDefaultLoadingCategoryProps("Non-habitable Roof Space", "Non-habitable roof spaces in self-contained dwellings", 0.5f, 1.4f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("General Domestic", "General areas, private kitchens and laundries in self-contained dwellings", 1.5f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("Domestic Balcony", "Balconies, and roofs used for floor type activities, in self-contained dwellings greater than 1m above ground level", 2.0f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("General Office", "Offices for general use", 3.0f, 2.7f, loadingCategoryPropsCollection);
			}
			// The Australian list is grouped by the prefix in each name (A1, A2, B, C1 to C5, D),
			// and entries are added in the order written. No sort is applied to this collection.
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				// Floor Uniform Distributed Actions
				AddDefaultLoadingCategoryProps("A1 - General", "General areas, private kitchens and laundries in self-contained dwellings", 1.5f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A1 - Balc/Roof < 1m", "Balconies, and roofs used for floor type activities, in self-contained dwellings less than 1m above ground level", 1.5f, 1.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A1 - Balc/Roof > 1m", "Balconies, and roofs used for floor type activities, in self-contained dwellings greater than 1m above ground level", 2.0f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A1 - Stairs/Landings", "Stairs and landings in self-contained dwellings", 2.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A1 - Nonhab Roof Space", "Non-habitable roof spaces in self-contained dwellings", 0.5f, 1.4f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A2 - General", "General areas , bedrooms, hospital wards, hotel rooms, toilet areas", 2.0f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A2 - Communal kitchens", "Communal kitchens", 3.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("A2 - Balc/Roof", "Balconies, and roofs used for floor type activities, with community access", 4.0f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Theatres, X-ray, Utility", "Operating theatres, X-ray rooms, utility rooms", 3.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Work Rooms w/o Storage", "Work rooms (light industrial) without storage", 3.0f, 3.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Office - general", "Offices for general use", 3.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Communal Kitchens", "Communal kitchens", 3.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Commercial Kitchen", "Commercial/institutional kitchens", 5.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Laundries", "Laundries", 3.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Laboratories", "Laboratories", 3.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - General Industrial", "Factories, workshops and similar building (general industrial)", 5.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("B - Balc/Roof", "Balconies, and roofs used for floor type activities", 4.0f, 1.8f, loadingCategoryPropsCollection);
				// The concentrated load here is 0 kN, so the conversion in
				// AddDefaultLoadingCategoryProps passes a zero value through.
				AddDefaultLoadingCategoryProps("B - Grids", "Grids (over the area of proscenium width by stage depth)", 2.8f, 0f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C1 - Public", "Public, institutional and communal dining rooms and lounges, cafes and restaurants", 2.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C1 - Reading", "Reading rooms w/ no book storage", 2.5f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C1 - Classrooms", "Classrooms", 3.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C2 - Institutional", "Institutional assembly areas such as classrooms, lecture theatres and similar", 3.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C2 - Public", "Public assembly areas such as public halls, theatres, courts of law, auditoria, conference centres and similar", 4.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C2 - Worship", "Places of worship", 4.0f, 2.7f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C3 - Corridors w/o vehicles", "Corridors, hallways, aisles, stairs, landings, concourses, terraces, plazas, etc., not subject to wheeled vehicles", 4.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C3 - Corridors w/ vehicles", "Corridors, hallways, aisles, stairs, landings, etc., subject to wheeled vehicles, trolleys, etc.", 5.0f, 4.5f, loadingCategoryPropsCollection);
				// The largest concentrated load in the list, 31.0 kN, paired with 5.0 kPa.
				AddDefaultLoadingCategoryProps("C3 - Footpaths", "Footpaths, terraces and plazas at ground level subject to wheeled vehicles", 5.0f, 31.0f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C3 - Museum", "Museum floors and art galleries for exhibition purposes", 4.0f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C3 - Balconies", "Balconies, and roofs used for floor type activities", 4.0f, 1.8f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C4 - Dance", "Dance halls and studios, gymnasia", 5.0f, 3.6f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C4 - Drill", "Drill halls and drill rooms", 5.0f, 9.0f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C5 - Assembly w/o fixed seating", "Assembly areas without fixed seating (concert halls, bars, vestibules, public lounges, places of worship, shopping malls) and grandstands", 5.0f, 3.6f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("C5 - Stages", "Stages in public assembly areas", 7.5f, 4.5f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("D - Shopping", "Shop floors for the sale and display of merchandise", 4.0f, 3.6f, loadingCategoryPropsCollection);
			}

			// The collection is returned without sorting and is owned by the caller, which here is
			// CreateSystemDefaultLibrary or AppendSystemDefaultsToCollection.
			return loadingCategoryPropsCollection;
		}

		/// <summary>
		/// Builds the roof sub-library with the string constructor, so it starts empty and runs no
		/// defaults of its own. It receives the Australian and New Zealand roof collections only
		/// under the Australia configuration. Under any other configuration it stays an empty named
		/// library.
		/// </summary>
		private static LoadingCategoriesLibrary GetSystemDefaultRoofLiveLoadingCategoryProps()
		{
			// Uses the string constructor on purpose. The parameterless constructor would add a
			// full default set inside this sub-library.
			LoadingCategoriesLibrary loadingCategoriesLibrary = new LoadingCategoriesLibrary(RoofLiveLoadLibraryName);
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				loadingCategoriesLibrary.Add(GetSystemDefaultAustraliaRoofLiveLoadingCategoryProps());
				loadingCategoriesLibrary.Add(GetSystemDefaultNewZealandRoofLiveLoadingCategoryProps());
			}
			return loadingCategoriesLibrary;
		}

		/// <summary>
		/// Builds the Australian roof live-load collection. It has one R2 entry at 0.25 kPa under
		/// the Australia configuration, and is empty with only its name otherwise. The check is
		/// repeated here even though the sub-library builder checks the same configuration, because
		/// AppendSystemDefaultsToCollection calls this method directly, without that outer check.
		/// </summary>
		private static LoadingCategoryPropsCollection GetSystemDefaultAustraliaRoofLiveLoadingCategoryProps()
		{
			LoadingCategoryPropsCollection loadingCategoryPropsCollection = new LoadingCategoryPropsCollection(RoofLiveLoadLibraryNameAustralia);
			if(ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				// The concentrated value -1.0 goes through the same kilonewton conversion as every
				// other entry. No special case for it exists in this class.
				AddDefaultLoadingCategoryProps("R2 - Structural Elements", "Structural Elements", 0.25f, -1.0f, loadingCategoryPropsCollection);
			}
			return loadingCategoryPropsCollection;
		}

		/// <summary>
		/// Builds the New Zealand roof collection, with two R2 entries sharing 0.25 kPa and -1.0.
		/// It is filled only when the Australia configuration is current; under the New Zealand
		/// configuration it is returned with only its name.
		/// </summary>
		private static LoadingCategoryPropsCollection GetSystemDefaultNewZealandRoofLiveLoadingCategoryProps()
		{
			LoadingCategoryPropsCollection loadingCategoryPropsCollection = new LoadingCategoryPropsCollection(RoofLiveLoadLibraryNameNewZealand);
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				AddDefaultLoadingCategoryProps("R2 - Structural Elements (Standard)", "Structural Elements (Standard)", 0.25f, -1.0f, loadingCategoryPropsCollection);
				AddDefaultLoadingCategoryProps("R2 - Structural Elements (Special Design)", "Structural Elements (Special Design)", 0.25f, -1.0f, loadingCategoryPropsCollection);
			}
			return loadingCategoryPropsCollection;
		}

		/// <summary>
		/// Builds the ground snow sub-library. Under the Australia configuration it holds the
		/// Australian and New Zealand location collections in that order; otherwise it is an empty
		/// named library.
		/// </summary>
		private static LoadingCategoriesLibrary GetSystemDefaultGroundSnowLoadingCategoriesProps()
		{
			LoadingCategoriesLibrary loadingCategoriesLibrary = new LoadingCategoriesLibrary(GroundSnowLoadLibraryName);
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				// Each location collection is already sorted by location name when it is added
				// here.
				loadingCategoriesLibrary.Add(GetSystemDefaultAustraliaGroundSnowLoadLocProps());
				loadingCategoriesLibrary.Add(GetSystemDefaultNewZealandGroundSnowLoadLocProps());
			}
			return loadingCategoriesLibrary;
		}

		/// <summary>
		/// Builds the wind sub-library. It holds the Australian and New Zealand wind collections
		/// only under the Australia configuration, following the same pattern as the roof and snow
		/// sub-libraries.
		/// </summary>
		private static LoadingCategoriesLibrary GetSystemDefaultWindLoadingCategoryProps()
		{
			LoadingCategoriesLibrary loadingCategoriesLibrary = new LoadingCategoriesLibrary(WindLoadLibraryName);
			if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Australia))
			{
				loadingCategoriesLibrary.Add(GetSystemDefaultAustraliaWindLoadProps());
				loadingCategoriesLibrary.Add(GetSystemDefaultNewZealandWindLoadProps());
			}
			return loadingCategoriesLibrary;
		}

		/// <summary>
		/// Builds the Australian wind classifications regardless of configuration. Each entry pairs
		/// a classification with a design wind speed in metres per second and a region type. The
		/// collection is not sorted, so entries keep this order.
		/// </summary>
		private static WindLoadPropsCollection GetSystemDefaultAustraliaWindLoadProps()
		{
			WindLoadPropsCollection windLoadPropsCollection = new WindLoadPropsCollection(WindLoadLibraryNameAustralia);
			// Non-cyclonic entries run N1 to N6 with speeds rising from 34 to 86 m/s.
			AddDefaultWindLoadProps(WindClassificationType.N1, 34.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.N2, 40.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.N3, 50.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.N4, 61.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.N5, 74.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.N6, 86.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			// Cyclonic entries C1 to C4 reuse speeds from the N3 to N6 entries (50, 61, 74, 86
			// m/s). Each pair shares a speed and differs in classification and region type.
			AddDefaultWindLoadProps(WindClassificationType.C1, 50.0f, WindRegionType.Cyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.C2, 61.0f, WindRegionType.Cyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.C3, 74.0f, WindRegionType.Cyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.C4, 86.0f, WindRegionType.Cyclonic, windLoadPropsCollection);

			return windLoadPropsCollection;
		}

		/// <summary>
		/// Builds the New Zealand wind classifications regardless of configuration. There are six
		/// entries, all non-cyclonic, with speeds rising from 0 to 55 m/s in the order added.
		/// </summary>
		private static WindLoadPropsCollection GetSystemDefaultNewZealandWindLoadProps()
		{
			WindLoadPropsCollection windLoadPropsCollection = new WindLoadPropsCollection(WindLoadLibraryNameNewZealand);
			// The None classification carries a speed of 0, which converts to an internal value of
			// 0.
			AddDefaultWindLoadProps(WindClassificationType.None, 0.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.Low, 32.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.Medium, 37.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.High, 44.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.VeryHigh, 50.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			AddDefaultWindLoadProps(WindClassificationType.ExtraHigh, 55.0f, WindRegionType.NonCyclonic, windLoadPropsCollection);
			return windLoadPropsCollection;
		}

		/// <summary>
		/// Builds the Australian ground snow locations regardless of configuration. Each entry
		/// gives the general region, location name, altitude in metres, region type, snow region,
		/// terrain category and a snow load value in kilopascals. Some entries also pass two extra
		/// gradient and intercept values. The list is sorted by location name before it is
		/// returned, so the insertion order here does not set the final order.
		/// </summary>
		private static GroundSnowLoadLocationPropsCollection GetSystemDefaultAustraliaGroundSnowLoadLocProps()
		{
			GroundSnowLoadLocationPropsCollection groundSnowLoadLocPropsColl = new GroundSnowLoadLocationPropsCollection(GroundSnowLoadLibraryNameAustralia);
			// The first entries are sub-alpine, with NoTerrain as the terrain category. They are
			// grouped by region type (AC, then AN, then AS). For example, Blackheath is at 1065 m
			// with 1.3 kPa.
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Blackheath", 1065.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Blayney", 867.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Crookwell", 887.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Katoomba", 1017.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Lithgow", 920.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mt Victoria", 1044.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Orange", 867.0f, RegionGroundSnowLoadingProperties.RegionType.AC, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Guyra", 1320.0f, RegionGroundSnowLoadingProperties.RegionType.AN, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.7f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Adaminaby", 1010.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.7f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Anglers Reach", 1180.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.1f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Berridale", 860.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Bombala", 705.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Bullocks Flat", 1150.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Cooma", 800.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Dalgety", 760.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Eucumbene Cove", 1200.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Jindabyne", 930.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Kalkite", 930.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Nimmitabel", 1056.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Old Adaminaby", 1180.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.1f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Providence Portal", 1110.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.1f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Tumbarumba", 693.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Tyrolean Village", 930.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Yarrangobilly Village", 1050.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.6f, groundSnowLoadLocPropsColl);
			// From here the AS entries are alpine and carry a real terrain category. Entries that
			// omit the last two arguments get the helper defaults of 0 for the gradient and the
			// intercept.
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Baw Baw Plateau", 1500.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			// One of the few entries that passes explicit gradient and intercept values (0.7279
			// and -1.1806). They go to the location object unconverted, since the helper does not
			// pass them through the units API.
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Dinner Plain", 1580.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 7.5f, groundSnowLoadLocPropsColl, 0.7279f, -1.1806f);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Donna Buang", 1250.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 2.7f, groundSnowLoadLocPropsColl, 0.4044f, -0.2115f);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Falls Creek Summit Area", 1760.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 8.4f, groundSnowLoadLocPropsColl, 0.3959f, -0.1859f);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Falls Creek Sun Valley", 1600.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 10.3f, groundSnowLoadLocPropsColl, 0.3951f, -0.1837f);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Falls Creek Village Bowl", 1500.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Lake Mountain", 1400.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 4.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Buffalo Chalet", 1350.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 3.7f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Buffalo Dingo Dell", 1440.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 5.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Buffalo Tatra", 1500.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Buller Baldy", 1737.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 7.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Buller Village", 1585.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 7.6f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Hotham Davenport", 1760.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 12.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Hotham Village Centre", 1760.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 8.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Stirling", 1737.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 7.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Cabramurra", 1480.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 5.5f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Charlotte Pass Village", 1800.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 13.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Diggers Creek", 1600.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 7.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Guthega Village", 1650.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 9.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Kiandra", 1372.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 4.0f, groundSnowLoadLocPropsColl);
			// Sites with TC1, TC2 and TC3 variants share one altitude but differ in terrain
			// category and load. At Mount Blue Cow, 1900 m gives 11.8, 16.9 and 21.9 kPa for
			// removal, no change and increase of ground snow depth.
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Blue Cow - TC1", 1900.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 11.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Blue Cow – TC2", 1900.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 16.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Blue Cow – TC3", 1900.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 21.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Kosciuszko – TC1", 2228.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 23.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Kosciuszko – TC2", 2228.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 34.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Kosciuszko – TC3", 2228.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 44.1f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mount Selwyn", 1580.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 5.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Perisher Range – TC1", 2050.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 16.5f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Perisher Range – TC2", 2050.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 23.6f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Perisher Range – TC3", 2050.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 30.6f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Perisher Valley", 1740.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 11.4f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Rules Point", 1311.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 2.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Sawpit Creek", 1200.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 2.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Smiggin Holes", 1650.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 9.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Smiggin Range – TC1", 1850.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 10.5f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Smiggin Range – TC2", 1850.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 15.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Smiggin Range – TC3", 1850.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 19.5f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Crackenback – TC1", 1950.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 13.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Crackenback – TC2", 1950.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 18.9f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Crackenback – TC3", 1950.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.IncreaseOfGroundSnowDepth, 24.5f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Kareela", 1860.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 15.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Merritts Spur", 1680.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 9.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Thredbo Village", 1500.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Three Mile Dam", 1463.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 5.3f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Wilsons Valley", 1500.0f, RegionGroundSnowLoadingProperties.RegionType.AS, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			//Tasmania
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Bothwell", 360.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Derwent Bridge", 750.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Intertaken", 750.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.8f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Strathgordon", 400.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Tarraleah", 600.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.1f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "The Spring (Fern Tree)", 732.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 2.7f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Tullah", 400.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Waratah", 400.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 1.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Ben Lomond Ski Field", 1200.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 6.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Cradle Valley", 1000.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 3.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Great Lake Area", 1000.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoChangeOfGroundSnowDepth, 3.2f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.AS, "Mt Field Ski Field", 1200.0f, RegionGroundSnowLoadingProperties.RegionType.AT, RegionGroundSnowLoadingProperties.SnowRegionType.Alpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.RemovalOfGroundSnowDepth, 4.2f, groundSnowLoadLocPropsColl);
			// Sorting by location name fixes the order that callers and
			// AppendSystemDefaultsToCollection receive. The comparer class decides how names are
			// ordered.
			GroundSnowLoadLocationPropsLocNameComparer locationNameComparer = new GroundSnowLoadLocationPropsLocNameComparer();
			groundSnowLoadLocPropsColl.Sort(locationNameComparer);
			return groundSnowLoadLocPropsColl;
		}

		/// <summary>
		/// Builds the New Zealand ground snow locations regardless of configuration. Every entry is
		/// sub-alpine with NoTerrain, region types range over N1 to N5, and every snow load value
		/// is 0.0. The collection is sorted by location name before it is returned.
		/// </summary>
		private static GroundSnowLoadLocationPropsCollection GetSystemDefaultNewZealandGroundSnowLoadLocProps()
		{
			GroundSnowLoadLocationPropsCollection groundSnowLoadLocPropsColl = new GroundSnowLoadLocationPropsCollection(GroundSnowLoadLibraryNameNewZealand);
			// A snow load value of 0.0 converts to 0 in internal units. The location, altitude and
			// region type vary between these entries, while the snow load value does not.
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Alexandra", 200.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Blenheim", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N3, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Christchurch", 100.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Dunedin", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Greymouth", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N2, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Hanmer Springs", 380.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Hokitika", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N2, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Invercargill", 200.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Methven", 340.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Nelson", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N3, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Oamaru", 100.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Queenstown", 320.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Te Anau", 230.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Tekapo", 720.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Timaru", 100.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Twizel", 480.0f, RegionGroundSnowLoadingProperties.RegionType.N4, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Waiouru", 770.0f, RegionGroundSnowLoadingProperties.RegionType.N1, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Wanaka", 290.0f, RegionGroundSnowLoadingProperties.RegionType.N5, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType.NZS, "Westport", 220.0f, RegionGroundSnowLoadingProperties.RegionType.N2, RegionGroundSnowLoadingProperties.SnowRegionType.SubAlpine, RegionGroundSnowLoadingProperties.TerrainCategoryType.NoTerrain, 0.0f, groundSnowLoadLocPropsColl);
			// The entries are sorted with the same comparer used for the Australian list, so both
			// collections come back in the same order, whatever order the lines above are written
			// in.
			GroundSnowLoadLocationPropsLocNameComparer locationNameComparer = new GroundSnowLoadLocationPropsLocNameComparer();
			groundSnowLoadLocPropsColl.Sort(locationNameComparer);
			return groundSnowLoadLocPropsColl;
		}

		/// <summary>
		/// Creates one category from metric inputs and appends it to the given collection. The
		/// distributed action is converted from kilopascals and the concentrated load from
		/// kilonewtons into internal units. The literal true is passed as the final constructor
		/// argument for every default entry. Arguments are not checked, so duplicate names are
		/// added as separate entries.
		/// </summary>
		private static void AddDefaultLoadingCategoryProps(string name, string description, float uniformDistributedAction, float concentratedFloorLiveLoad, LoadingCategoryPropsCollection loadCategoryPropsCollection)
		{
			LoadingCategoryProperties props = new LoadingCategoryProperties(name, description, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(uniformDistributedAction, PressureMeasurementUnit.KiloPascal), UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(concentratedFloorLiveLoad, ForceMeasurementUnit.KiloNewton), true);
			// Appends to the caller's collection. This helper keeps no state and returns nothing.
			loadCategoryPropsCollection.Add(props);
		}

		/// <summary>
		/// Creates one snow location from metric inputs. The altitude is converted from metres and
		/// the snow load value from kilopascals. The two trailing gradient and intercept values are
		/// passed through unconverted and default to 0. The helper's parameter order is not the
		/// constructor's order: the constructor takes the location name before the general region.
		/// A reordering mistake there between the two enum-typed values would not compile, but
		/// mixing up the float arguments (altitude, load, gradient, intercept) would.
		/// </summary>
		private static void AddDefaultGroundSnowLoadLocationProps(RegionGroundSnowLoadingProperties.GeneralRegionType generalRegion, string location, float altitude, RegionGroundSnowLoadingProperties.RegionType region, RegionGroundSnowLoadingProperties.SnowRegionType snowRegion, RegionGroundSnowLoadingProperties.TerrainCategoryType terrainCategory, float userOverrideGroundSnowLoadAPE20, GroundSnowLoadLocationPropsCollection groundSnowLoadLocPropsColl, float kpSnowLoadGradient = 0.0f, float kpSnowLoadYIntercept = 0.0f)
		{
			GroundSnowLoadLocationProperties props = new GroundSnowLoadLocationProperties(location, generalRegion, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(altitude, LengthMeasurementUnit.Meters), region, snowRegion, terrainCategory, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(userOverrideGroundSnowLoadAPE20, PressureMeasurementUnit.KiloPascal), true, kpSnowLoadGradient, kpSnowLoadYIntercept);
			// Appends in call order. Alphabetical order comes only from the Sort calls in the two
			// location builders.
			groundSnowLoadLocPropsColl.Add(props);
		}

		/// <summary>
		/// Creates one wind classification, converting the design speed from metres per second to
		/// internal units. The region type and the literal true are passed through unchanged.
		/// </summary>
		private static void AddDefaultWindLoadProps(WindClassificationType windClassification, float designWindSpeed, WindRegionType windRegion, WindLoadPropsCollection windLoadPropsColl)
		{
			WindLoadProperties props = new WindLoadProperties(windClassification, UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(designWindSpeed, SpeedMeasurementUnit.MeterPerSecond), windRegion, true);
			// Appends without checking for an existing entry of the same classification.
			windLoadPropsColl.Add(props);
		}
	}
}
