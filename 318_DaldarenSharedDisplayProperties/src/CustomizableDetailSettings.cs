using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.Foundation.Utilities;
using LormeNix.ModeledTruss.Details;
using LormeNix.Persistence.Utilities;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	///
	/// This is a complel repeat of the CustomizableDetailProperties.
	/// We had to make these extended get and set because the old serialized files are inside truss buildermanager file and we are not able to
	/// add new properties in later versions.
	/// So when all get upgraded to (25.0) and later we should drop this class and use CustomizableDetailPropertiies as
	/// we have done in newly introduced classes like RoofTrussDetailManagerSettings and RoofTrussDetail
	///
	/// </summary>
	[Serializable]
	public abstract class CustomizableDetailSettings : PropertiesBase, IRoofTrussDetailProperty
	{
		private CustomTrussDetailData _customDetailData;

		/// <summary>
		/// Derived classes have the same big pieces of code as this base class so we need to make
		/// sure each derived class has a springy version of this function
		/// </summary>
		/// <returns></returns>
		public abstract IRoofTrussDetailProperty Copy();

		#region Construction
		// Eliminate accidental? use of the default constructor
		protected CustomizableDetailSettings() { }

		/// <summary>
		/// Populate the data from source if it is a custom type
		/// </summary>
		/// <param name="src"></param>
		protected CustomizableDetailSettings(CustomizableDetailSettings src)
		{
			// NewInstance(source) returns the same reference, so the copy shares the pooled detail
			// data with the source rather than cloning it; this holds because pooled instances are
			// treated as shared, not edited in place.
			_customDetailData = CustomTrussDetailData.NewInstance(src.CustomDetailData);
			//clone the Point/Line loadsimulation proerties.
			if (src.PointLoadSimulationPropertiesList != null)
			{
				List<PointLoadTemplateProperties> copyList = new List<PointLoadTemplateProperties>();
				foreach (var item in src.PointLoadSimulationPropertiesList)
				{
					copyList.Add(new PointLoadTemplateProperties(item));
				}
				// An empty source list is not copied, so the new object keeps its own initial
				// empty list instead of taking the source's.
				if (copyList.Count > 0)
				{
					_pointLoadSimulationPropertiesList = copyList;
				}
			}

			if (src.LineLoadSimulationPropertiesList != null)
			{
				List<LineLoadTemplateProperties> copyList = new List<LineLoadTemplateProperties>();
				foreach (var item in src.LineLoadSimulationPropertiesList)
				{
					copyList.Add(new LineLoadTemplateProperties(item));
				}
				if (copyList.Count > 0)
				{
					_lineLoadSimulationPropertiesList = copyList;
				}
			}
		}

		/// <summary>
		/// For derived classes no need to do anything so don't need to override this
		/// </summary>

		public override void InitializeDefaultValues()
		{
		}
		#endregion

		/// <summary>
		/// Custom details compare only by their detail data, so two custom settings with different
		/// condition types are equal here when their data matches. When just one side is custom,
		/// SameProperties makes them unequal.
		/// </summary>
		public virtual bool SameDetailProperties(object obj)
		{
			if (obj == null || GetType() != obj.GetType()) return false;
			CustomizableDetailSettings p = (CustomizableDetailSettings)obj;
			//Both are Custom Details
			if (IsCustomDetail && p.IsCustomDetail) return p.CustomDetailData == null ? CustomDetailData == null : p.CustomDetailData.SameContents(CustomDetailData);
			//Both are NORMAL or other type Details
			return SameProperties(p);
		}

		/// <summary>
		/// Derived classes extend this with their own fields, and they should keep the
		/// IsCustomDetail and DetailConditionType checks by calling the base.
		/// </summary>
		private protected virtual bool SameProperties(CustomizableDetailSettings other)
		{
			return
				IsCustomDetail == other.IsCustomDetail &&
				DetailConditionType == other.DetailConditionType;
		}

		#region Serialization / Deserialization Code
		protected CustomizableDetailSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Deserialization builds a fresh CustomTrussDetailData, so it is swapped for the pooled
		/// instance with equal contents. Identical details loaded from a file then share one
		/// object.
		/// </summary>
		public virtual void OnDeserialization(object sender)
		{
			_customDetailData = CustomTrussDetailData.Intern(_customDetailData);
		}
		#endregion

		public CustomTrussDetailData CustomDetailData
		{
			get { return _customDetailData; }
			set { _customDetailData = value; }
		}

		public abstract bool IsCustomDetail { get; }

		public abstract CustomDetailCondition DetailConditionType { get; }
		//these two properties are moved to IRoofTrussDetailProperty and should not be serialized for this class
		List<PointLoadTemplateProperties> _pointLoadSimulationPropertiesList = new List<PointLoadTemplateProperties>();
		List<LineLoadTemplateProperties> _lineLoadSimulationPropertiesList = new List<LineLoadTemplateProperties>();

		public List<PointLoadTemplateProperties> PointLoadSimulationPropertiesList
		{
			get => _pointLoadSimulationPropertiesList;
			set => _pointLoadSimulationPropertiesList = value;
		}

		public List<LineLoadTemplateProperties> LineLoadSimulationPropertiesList
		{
			get => _lineLoadSimulationPropertiesList;
			set => _lineLoadSimulationPropertiesList = value;
		}

		/// <summary>
		/// A custom detail depends on the detail library entry with its name, so the library
		/// setting can be found and carried along with these settings.
		/// </summary>
		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			if(IsCustomDetail && CustomDetailData != null)
			{
				var libraryID = RuntimeSettingTypes.GetSettingTypeID(typeof(DisplayTrussDetailLibrary));
				yield return new SettingDependencyData(libraryID, CustomDetailData.DetailName, null);
			}
		}

		public bool ContainConsiderLists => false;

		/// <summary>
		/// If the detail is not custom, its data is cleared. If it is custom, the data is reloaded
		/// from the library by the current name; when there is no current data, the first template
		/// for the condition is used.
		/// </summary>
		public void UpdateCustomDetailFromLibrary(ILibrarySettingsAccessor librarySettingsAccessor)
		{
			if(!IsCustomDetail)
			{
				CustomDetailData = null;
				return;
			}

			List<PointLoadTemplateProperties> pointLoadList;
			List<LineLoadTemplateProperties> lineLoadList;
			if(CustomDetailData != null)
			{
				var data = DisplayCustomizableDetailSettings.LoadFromLibrary(librarySettingsAccessor, DetailConditionType, CustomDetailData.DetailName, out pointLoadList, out lineLoadList);
				// When the name is no longer in the library, the existing data and load lists are kept.
				CustomDetailData = data ?? CustomDetailData;
				if(data == null)
				{
					pointLoadList = PointLoadSimulationPropertiesList;
					lineLoadList = LineLoadSimulationPropertiesList;
				}
			}
			else
			{
				CustomDetailData = DisplayCustomizableDetailSettings.LoadFromLibrary(librarySettingsAccessor, DetailConditionType, string.Empty, out pointLoadList, out lineLoadList);
			}
			// LoadFromLibrary sets these to null when no template is found, so callers must accept
			// null lists as well as empty ones.
			PointLoadSimulationPropertiesList = pointLoadList;
			LineLoadSimulationPropertiesList = lineLoadList;
		}
	}

	/// <summary>
	/// Wraps a CustomizableDetailSettings for the property editor. For a custom detail it adds one
	/// child entry per editable variable and rebuilds the data whenever a variable changes.
	/// </summary>
	[Serializable]
	public abstract class DisplayCustomizableDetailSettings : CompositeDisplayProperties, ITrussDetailData, ILibrarySettingsAccessorConsumer
	{
		#region Members
		protected CustomizableDetailSettings _containedProperties;
		private List<DisplayVariableValueSettings> variables;
		private ILibrarySettingsAccessor librarySettingsAccessor;

		/// <summary>
		/// List of templates from the library
		/// </summary>
		private IEnumerable<TrussDetailTemplateProperties> libraryTemplates;
		[Browsable(false)]
		public abstract string CategoryName { get; }

		[Browsable(false)]
		public abstract int CategorySortHint { get; set; }
		#endregion

		#region Constructors
		public DisplayCustomizableDetailSettings() { }
		public DisplayCustomizableDetailSettings(CustomizableDetailSettings properties)
		{
			_containedProperties = properties;

			AddVariables(properties);
		}

		private void AddVariables(CustomizableDetailSettings properties)
		{
			// Variables are shown only when the design engine is loaded, because the engine
			// supplies the list of user-defined variables.
			if(IsCustomDetail && properties.CustomDetailData != null && TrussDesignEngineUtility.EngineExists)
			{
				ICreateCustomDetails detailCreator = TrussDesignEngineUtility.Engine.CustomDetailCreator;
				if(detailCreator != null)
				{
					ICustomDetailInformation details = properties.CustomDetailData.CustomDetailInfo;

					IEnumerable<ILineParameterVariable> enumerable = detailCreator.GetUserDefinedVariables(details);

					// The list is replaced on every call; RemoveVariables has to run first so
					// entries from an earlier call are not left in CompositeProperties.
					variables = DisplayVariableValueSettings.GetVariableDisplayItems(enumerable, 100, CategoryName, CategorySortHint).ToList();

					foreach(DisplayVariableValueSettings dvvs in variables)
					{
						CompositeProperties.Add(dvvs);
						dvvs.PropertyValueChanged += VariablePropertiesChanged;
					}
				}
			}
		}

		/// <summary>
		/// The order matters: the detail data is rebuilt from the new variable values first, so
		/// derived UpdateLocalProperties reads the updated data.
		/// </summary>
		private void VariablePropertiesChanged(IDisplayProperties displayProps)
		{
			HandleVariableValueChange();

			UpdateLocalProperties();
		}

		/// <summary>
		/// Remove the variables from Custom detail Controller
		/// </summary>
		private void RemoveVariables()
		{
			// This walks backwards so that removing an item does not shift entries that have not
			// been visited yet.
			for(int i = CompositeProperties.Count - 1; i >= 0; i--)
			{
				IDisplayProperties prop = CompositeProperties[i];

				if(prop is DisplayVariableValueSettings)
				{
					CompositeProperties.Remove(prop);
				}
			}
		}

		/// <summary>
		/// This method that removes and adds the variables to the 'CustomDetail' tree from the CompositeList.
		/// 
		/// We are using this approach because, the 'ResetCompositeProperties' method takes care of 
		/// updating UI after the variable values are updated (if the current detail is a custom detail).
		/// </summary>
		public void ResetCompositeProperties()
		{
			RemoveVariables();
			AddVariables(_containedProperties);
		}
		#endregion

		#region IsCustomDetail Property
		[Browsable(false)]
		public bool IsCustomDetail
		{
			get { return _containedProperties.IsCustomDetail; }
		}

		/// <summary>
		/// Derived classes call this after the detail type changes. Switching to custom loads the
		/// first library template only when there is no data, so an existing selection survives.
		/// </summary>
		protected void OnIsCustomDetailChange()
		{
			if(!IsCustomDetail)
			{
				_containedProperties.CustomDetailData = null;
				// When the object is only viewed as properties, the variable entries are left as
				// they are.
				if(!ViewedAsProperties)
					RemoveVariables();
			}
			else if(_containedProperties.CustomDetailData == null)
			{
				_containedProperties.CustomDetailData = LoadFromLibrary(LibrarySettingsAccessor, _containedProperties.DetailConditionType, string.Empty, out var pl, out var lol);
				_containedProperties.PointLoadSimulationPropertiesList = pl;
				_containedProperties.LineLoadSimulationPropertiesList = lol;

				//called when the user changes to a custom detail
				if(!ViewedAsProperties)
					AddVariables(_containedProperties);
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// List of variables used by this custom detail
		/// </summary>
		[Browsable(false)]
		public IEnumerable<DisplayVariableValueSettings> Variables
		{
			get { return variables; }
		}

		/// <summary>
		/// Helps update local properties when some properties are linked to and 
		/// are not immediate variables for the custom detail
		/// </summary>
		public virtual void UpdateLocalProperties() { }
		#endregion

		[Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get { return librarySettingsAccessor; }
			set { librarySettingsAccessor = value; }
		}

		[Browsable(false)]
		public string CustomDetailDisplayName
		{
			get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EngineeringForProperty, CategorySortHint); }
		}

		[DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicDisplayName(nameof(CustomDetailDisplayName))]
		[LocDescription(Strings.ID.DetailTypeDesc)]
		[DynamicBrowsable(nameof(DisplayCustomizableDetailSettings.IsCustomDetail))]
		public StringPicker DisplayCustomDetailName
		{
			get
			{
				string detailName = _containedProperties.CustomDetailData == null ? string.Empty :
																					_containedProperties.CustomDetailData.DetailName;
				return CustomDetailPicker(detailName);
			}
			set
			{
				string detailName = _containedProperties.CustomDetailData == null ? string.Empty :
																					_containedProperties.CustomDetailData.DetailName;

				// Nothing is reloaded when the same name is picked again, so edited variable
				// values are kept. Picking a name that is not in the library sets the data and the
				// lists to null.
				if(detailName != value.CurrentData as string)
				{
					_containedProperties.CustomDetailData = LoadFromLibrary(LibrarySettingsAccessor, _containedProperties.DetailConditionType, value.CurrentData as string, out var pl, out var lol);
					_containedProperties.PointLoadSimulationPropertiesList = pl;
					_containedProperties.LineLoadSimulationPropertiesList = lol;

					if(!ViewedAsProperties)
					{
						RemoveVariables();
						AddVariables(_containedProperties);
					}

					UpdateLocalProperties();
				}
			}
		}

		/// <summary>
		/// Creates an return a EnumPicker that either contains all of the descriptions 
		/// of the passed in enum type, or only the standard one if there are no library
		/// templates available
		/// </summary>
		/// <param name="typeEnum"></param>
		/// <returns></returns>
		[Browsable(false)]
		protected EnumPicker DetailTypePicker(Enum typeEnum)
		{
			// With no library templates the custom option is removed. Enum values are matched by
			// comparing their names with a localized string, so this depends on that text being
			// the same as the enum member name.
			if(TemplatesFromLibrary.Count() > 0)
				return new EnumPicker(typeEnum);

			//Else there should only be NORMAL and MANUAL options
			List<Enum> items = new List<Enum>();

			string customOption = Strings.Text(Strings.ID.CustomDetailOption);

			foreach(Enum enumValue in Enum.GetValues(typeEnum.GetType()))
			{
				if(enumValue.ToString() != customOption)
					items.Add(enumValue);
			}

			return new EnumPicker(typeEnum, items.ToArray());
		}

		protected StringPicker CustomDetailPicker(string selectedDetail)
		{
			List<string> detailNameList = TemplatesFromLibrary.Select(d => d.DetailName).ToList();

			// add the detail name we loaded from a settings file, if it's not already in the list
			if(!detailNameList.Contains(selectedDetail))
				detailNameList.Add(selectedDetail);

			return IsCustomDetail ? new StringPicker(detailNameList, selectedDetail) : null;
		}

		/// <summary>
		///  Read the available templates from the library
		/// </summary>
		/// <param name="libraryAccessor"></param>
		/// <param name="condition"></param>
		/// <returns></returns>

		public static IEnumerable<TrussDetailTemplateProperties> ReadTemplatesFromLibrary(ILibrarySettingsAccessor libraryAccessor, CustomDetailCondition condition)
		{
			TrussDetailLibrary library = libraryAccessor.GetLibrarySetting(typeof(DisplayTrussDetailLibrary)) as TrussDetailLibrary;
			if(library != null)
			{
				//For custom detail type we need both CutomDetail_Option and Custom_Option templates to be added in the dropdown
				if(condition == CustomDetailCondition.CustomDetail_Option || condition == CustomDetailCondition.Custom_Option)
				{
					IEnumerable<TrussDetailTemplateProperties> customDetailTemplates = library.GetDetailTemplateProperties(TrussType.Jack, CustomDetailCondition.CustomDetail_Option);

					IEnumerable<TrussDetailTemplateProperties> customTemplates = library.GetDetailTemplateProperties(TrussType.Jack, CustomDetailCondition.Custom_Option);

					return customDetailTemplates.Concat(customTemplates);
				}
				else
					return library.GetDetailTemplateProperties(TrussType.Jack, condition);
			}
			return Enumerable.Empty<TrussDetailTemplateProperties>();
		}

		public static TrussDetailTemplateProperties GetTemplateFromLibrary(ILibrarySettingsAccessor libraryAccessor, string detailName, CustomDetailCondition condition)
		{
			return ReadTemplatesFromLibrary(libraryAccessor, condition).FirstOrDefault(d => d.DetailName == detailName);
		}

		public static CustomTrussDetailData LoadFromLibrary(ILibrarySettingsAccessor libraryAccessor, CustomDetailCondition detailType, string detailName, out List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList, out List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList)
		{
			// An empty or null name means the first template for the condition is used; when the
			// library has none, null is returned together with null load lists.
			var template = string.IsNullOrEmpty(detailName) ? ReadTemplatesFromLibrary(libraryAccessor, detailType).FirstOrDefault() :
																GetTemplateFromLibrary(libraryAccessor, detailName, detailType);

			// The template's lists are handed over by reference, not copied.
			pointLoadSimulationPropertiesList = template?.PointLoadSimulationPropertiesList;
			lineLoadSimulationPropertiesList = template?.LineLoadSimulationPropertiesList;
			return template == null ? null : CustomTrussDetailData.NewInstance(template.DetailName, template.DesignInformation);

		}

		private IEnumerable<TrussDetailTemplateProperties> TemplatesFromLibrary
		{
			get
			{
				// The template list is read once and cached for this object's lifetime, keyed to
				// the condition type at first access; later library or condition changes are not
				// picked up.
				if(libraryTemplates == null)
					libraryTemplates = ReadTemplatesFromLibrary(LibrarySettingsAccessor, _containedProperties.DetailConditionType);

				return libraryTemplates;
			}
		}

		/// <summary>
		/// 
		/// Update the custom detail variable's value, if dependent data is changed.
		/// 
		/// For example, the seat cut variables change, if the overall depth changes.
		/// </summary>
		public void HandleVariableValueChange()
		{
			CustomizableDetailSettings detailProps = _containedProperties;

			if(detailProps.IsCustomDetail && detailProps.CustomDetailData != null
				&& variables != null
				&& variables.Any() && DisplayVariableValueSettings.HandleVariableUpdates(detailProps.CustomDetailData.CustomDetailInfo, variables, out ICustomDetailInformation newCustomData))
			{
				// A new pooled instance replaces the old one, so pooled data is never changed in
				// place and other holders of the old instance are unaffected.
				detailProps.CustomDetailData = CustomTrussDetailData.NewInstance(detailProps.CustomDetailData.DetailName, newCustomData);
			}
		}
	}

	/// <summary>
	/// Capsulates the custom detail data, so that it can stored in a instance pool of flywheel pattern
	/// </summary>
	[Serializable]
	[FlyweightApproved]
	public class CustomTrussDetailData : ICustomTrussDetailData, ISpecializedUndoRedoMemento
	{
		private ICustomDetailInformation customDetailData;

		/// <summary>
		/// Name of the detail file, saved in detail section of truss builder settings file.
		/// 
		/// Detail name is used in RoofTrussDetailLibrary and viewback set option.
		/// </summary>
		private string name;

		#region Constructors

		/// <summary>
		/// private constructor 
		/// </summary>
		/// <param name="detailName"></param>
		/// <param name="detailInfo"></param>
		private CustomTrussDetailData(string detailName, ICustomDetailInformation detailInfo)
		{
			name = detailName;
			customDetailData = detailInfo;
		}
		#endregion

		#region Public methods

		public bool IsDesignDataAvailable
		{
			get { return CustomDetailInfo != null; }
		}

		public virtual ICustomDetailInformation CustomDetailInfo
		{
			get { return customDetailData; }
		}
		/// <summary>
		/// Name of the detail file, saved in detail section of truss builder settings file.
		/// 
		/// Detail name is used in RoofTrussDetailLibrary and viewback set option.
		/// </summary>
		public string DetailName
		{
			get { return name; }
		}

		public override string ToString()
		{
			return DetailName;
		}
		#endregion

		#region Serialization/Deserialization Methods
		protected CustomTrussDetailData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#region Pool For Flywheel pattern

		/// <summary>
		/// Hashing uses only DetailName, while equality also compares the detail information. Equal
		/// instances therefore always share a hash, and entries with the same name fall into the
		/// same bucket.
		/// </summary>
		static FlyweightPool<CustomTrussDetailData> pool = new FlyweightPool<CustomTrussDetailData>(new FlyweightComparer(), false);

		private class FlyweightComparer : IEqualityComparer<CustomTrussDetailData>
		{
			public bool Equals(CustomTrussDetailData x, CustomTrussDetailData y)
			{
				return x.SameContents(y);
			}

			public int GetHashCode(CustomTrussDetailData detailSelection)
			{
				return detailSelection.DetailName.GetHashCode();
			}
		}

		public bool SameContents(CustomTrussDetailData other)
		{
			if(other != null)
			{
				bool nameEqual = string.Equals(DetailName, other.DetailName);
				// Variable values are ignored in this comparison. Two details that differ only in
				// variable values count as equal, and Intern can return an instance with the other
				// values.
				bool detailInfoEqual = CustomDetailInfo == other.CustomDetailInfo || (CustomDetailInfo != null && other.CustomDetailInfo != null
																					  && CustomDetailInfo.IsEquivalentIgnoringVariableValues(other.CustomDetailInfo, false));

				return nameEqual && detailInfoEqual;
			}
			return false;
		}

		/// <summary>
		/// Returns the pooled instance equal to the argument, or null for null. Callers must use
		/// the returned reference.
		/// </summary>
		public static CustomTrussDetailData Intern(CustomTrussDetailData instance)
		{
			if(instance == null)
				return null;

			instance = pool.Intern(instance);
			return instance;
		}

		/// <summary>
		/// Returns the source itself. Sharing is correct because instances are immutable and
		/// pooled.
		/// </summary>
		public static CustomTrussDetailData NewInstance(CustomTrussDetailData source)
		{
			return source;
		}

		public static CustomTrussDetailData NewInstance(string name, ICustomDetailInformation detailInfo)
		{
			return Intern(new CustomTrussDetailData(name, detailInfo));
		}
		#endregion

		/// <summary>
		/// Undo and redo store no state for this type. Undo restores earlier states by swapping the
		/// whole reference.
		/// </summary>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			return UndoRedoMemento.Empty;
		}

		public void SetData(UndoRedoMemento memento)
		{
		}
	}
}
