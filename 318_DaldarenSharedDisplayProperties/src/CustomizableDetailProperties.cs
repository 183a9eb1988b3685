using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	///  This class mostly resembles the CustomizableDetailSettings.
	///  
	///  The only difference is in the member variable of type CustomTrussDetailData.
	///  
	///  The CustomTrussDetailData has a CustomDetailInfo (ICustomDetailInformation) member variable which has the actual
	///  detail formula.
	/// </summary>
	[Serializable]
	public abstract class CustomizableDetailProperties : PropertiesBase, IRoofTrussDetailProperty
	{
		/// <summary>
		/// Reference to the custom detail data which is added to the DetailInformation list of
		/// truss structure, to show up the detail in the truss center.
		/// </summary>
		private CustomTrussDetailData customDetailData;
		/// <summary>
		/// Each derived class must return a full copy of its own type.
		/// </summary>
		public abstract IRoofTrussDetailProperty Copy();

		#region Construction
		// Eliminate accidental? use of the default constructor
		protected CustomizableDetailProperties() { }

		/// <summary>
		/// A detail read from the design engine keeps its custom detail when it is one.
		/// </summary>
		protected CustomizableDetailProperties(LormeNix.ModeledTruss.Details.ITrussDetailData detailData)
		{
			if (detailData is LormeNix.ModeledTruss.Details.ICustomTrussDetailData custom)
				this.customDetailData = CustomTrussDetailData.NewInstance(custom.DetailName, custom.CustomDetailInfo);
		}

		/// <summary>
		/// Populate the data from source if it is a custom type
		/// </summary>
		/// <param name="src"></param>
		protected CustomizableDetailProperties(CustomizableDetailProperties src)
		{
			// The pooled detail data is shared with the source, not cloned; only the load template
			// lists are copied item by item.
			this.customDetailData = CustomTrussDetailData.NewInstance(src.CustomDetailData);
			this.includeVariableProperties = src.includeVariableProperties;
			//clone the Point/Line loadsimulation proerties.
			if(src.PointLoadSimulationPropertiesList != null)
			{
				List<PointLoadTemplateProperties> copyList = new List<PointLoadTemplateProperties>();
				foreach(var item in src.PointLoadSimulationPropertiesList)
				{
					copyList.Add(new PointLoadTemplateProperties(item));
				}
				// When the source list is empty, this object keeps its own initial empty list
				// instead of taking the source's.
				if(copyList.Count > 0)
				{
					this.pointLoadSimulationPropertiesList = copyList;
				}
			}

			if(src.LineLoadSimulationPropertiesList != null)
			{
				List<LineLoadTemplateProperties> copyList = new List<LineLoadTemplateProperties>();
				foreach(var item in src.LineLoadSimulationPropertiesList)
				{
					copyList.Add(new LineLoadTemplateProperties(item));
				}
				if(copyList.Count > 0)
				{
					this.lineLoadSimulationPropertiesList = copyList;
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

		#region Serialization / Deserialization Code
		protected CustomizableDetailProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public virtual void OnDeserialization(object sender)
		{
			// Replaces the deserialized instance with the pooled equal one so that identical
			// details share one object.
			customDetailData = CustomTrussDetailData.Intern(customDetailData);
		}
		#endregion
		/// <summary>
		/// This defaults to true and is copied by the copy constructor; whether it is kept through
		/// serialization depends on SerializeHelper.
		/// </summary>
		private bool includeVariableProperties = true;
		//these two properties are moved to IRoofTrussDetailProperty and should not be serialized for this class
		private List<PointLoadTemplateProperties> pointLoadSimulationPropertiesList = new List<PointLoadTemplateProperties>();
		private List<LineLoadTemplateProperties> lineLoadSimulationPropertiesList = new List<LineLoadTemplateProperties>();
		public bool IncludeVariableProperties
		{
			get => includeVariableProperties;
			set => includeVariableProperties = value;
		}

		public CustomTrussDetailData CustomDetailData
		{
			get { return customDetailData; }
			set { customDetailData = value; }
		}

		public List<PointLoadTemplateProperties> PointLoadSimulationPropertiesList
		{
			get => pointLoadSimulationPropertiesList;
			set => pointLoadSimulationPropertiesList = value;
		}

		public List<LineLoadTemplateProperties> LineLoadSimulationPropertiesList
		{
			get => lineLoadSimulationPropertiesList;
			set => lineLoadSimulationPropertiesList = value;
		}

		public abstract bool IsCustomDetail { get; }

		public abstract CustomDetailCondition DetailConditionType { get; }

		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			if(IsCustomDetail && CustomDetailData != null)
			{
				var libraryID = RuntimeSettingTypes.GetSettingTypeID(typeof(DisplayTrussDetailLibrary));
				yield return new SettingDependencyData(libraryID, CustomDetailData.DetailName, null);
			}
		}

		public bool ContainConsiderLists => false;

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
				var data = DisplayCustomizableDetailProperties.LoadFromLibrary(librarySettingsAccessor, DetailConditionType, CustomDetailData.DetailName, out pointLoadList, out lineLoadList);
				// If the library no longer has this name, the current data and load lists are kept.
				CustomDetailData = data ?? CustomDetailData;
				if(data == null)
				{
					pointLoadList = PointLoadSimulationPropertiesList;
					lineLoadList = LineLoadSimulationPropertiesList;
				}
			}
			else
			{
				CustomDetailData = DisplayCustomizableDetailProperties.LoadFromLibrary(librarySettingsAccessor, DetailConditionType, string.Empty, out pointLoadList, out lineLoadList);
			}
			PointLoadSimulationPropertiesList = pointLoadList;
			LineLoadSimulationPropertiesList = lineLoadList;
		}
		public virtual bool SameDetailProperties(object obj)
		{
			if(obj == null || this.GetType() != obj.GetType()) return false;
			CustomizableDetailProperties p = (CustomizableDetailProperties)obj;
			//Both are Custom Details
			if(this.IsCustomDetail && p.IsCustomDetail) return p.CustomDetailData == null || this.CustomDetailData == null ? p.CustomDetailData == this.CustomDetailData : p.CustomDetailData.SameContents(this.CustomDetailData);
			//Both are NORMAL or other type Details
			return SameProperties(p);
		}

		/// <summary>
		/// Unlike CustomizableDetailSettings, this does not compare the condition type, so two
		/// details that are not custom are equal when their type and IsCustomDetail match.
		/// </summary>
		private protected virtual bool SameProperties(CustomizableDetailProperties other)
		{
			return
				other.IsCustomDetail == IsCustomDetail
				;
		}
	}
}
